/*
 * Compass directions whose values are their angles in degrees, clockwise from north.
 */
using RaceCon.Common;
namespace RaceCon.Model.Devices
{
    public enum DirectionType
    {
        North = 0,
        East = 90,
        South = 180,
        West = 270
    }
}
