/*
 * Which values are requested: function values, X or Y axis values, or their counts.
 */
namespace RaceCon.Model.Signals
{
    public enum ValueRequestType
    {
        FncValues,
        XAxis,
        YAxis,
        XAxisCount,
        YAxisCount,
    }

}
