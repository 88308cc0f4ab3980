/*
 * Nine text alignments in three rows by three columns, numbered row by row from 0.
 */
namespace RaceCon.Model.DisplayElements
{
    public enum DeTextAlignment
    {
        TopLeft, TopCenter, TopRight,
        MiddleLeft, MiddleCenter, MiddleRight,
        BottomLeft, BottomCenter, BottomRight
    }
}
