/*
 * Time display formats: none, or one of three numbered styles.
 */
namespace RaceCon.Model.DisplayElements
{
    public enum TimeDisplayFormat
    {
        None, Time1, Time2, Time3
    }
}
