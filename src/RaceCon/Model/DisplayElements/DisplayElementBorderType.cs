/*
 * Border styles for a display element, from none to single-side.
 */
namespace RaceCon.Model.DisplayElements
{
    public enum DisplayElementBorderType
    {
        No,
        SingleLine,
        DoubleLine,
        SingleTop,
        SingleSide
    }
}
