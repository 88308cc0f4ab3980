/*
 * Which rate set is requested: standard, Hsl or both.
 */
namespace RaceCon.Model.Devices
{
    public enum RateRequestType
    {
        Standard,
        Hsl,
        Both
    }
}
