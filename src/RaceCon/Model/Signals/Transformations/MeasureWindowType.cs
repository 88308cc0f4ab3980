/*
 * Measurement windows of 5, 10 and 20 ms, coded as 0x200, 0x300 and 0x400.
 */
using System.ComponentModel;

namespace RaceCon.Model.Signals.Transformations
{
    public enum MeasureWindowType
    {
        [Description("5 ms")]
        _5 = 0x200,
        [Description("10 ms")]
        _10 = 0x300,
        [Description("20 ms")]
        _20 = 0x400
    }
}
