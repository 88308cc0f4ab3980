/*
 * GPS trigger source as a ushort: 0x01 for parameter, 0x02 for macro.
 */
namespace RaceCon.Model.Signals.Transformations
{
    public enum GpsTriggerMode : ushort
    {
        Parameter = 0x01,
        Macro = 0x02
    }
}
