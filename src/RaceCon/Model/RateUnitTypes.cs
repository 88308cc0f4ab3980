/*
 * Unit a rate is given in: time in µs or ms, or frequency in Hz.
 */
using System.ComponentModel;

namespace RaceCon.Model
{
    public enum RateUnitTypes
    {
        [Description("Time [µs/ms]")]
        ms,
        [Description("Frequency [Hz]")]
        Hz
    }
}
