/*
 * Pin capabilities as bit flags, so one int can combine several. None is 0, and no member takes
 * 0x40 to 0x100.
 */
using System;

namespace RaceCon.Model.Signals
{
    [Flags]
    public enum PinType : int
    {
        Analog = 0x01,
        AnalogDual = 0x02,
        Digital = 0x04,
        Frequency = 0x08,
        PWMOut = 0x10,
        AWM2 = 0x20,
        GroupAdjustment = 0x200,
        LapTrigger = 0x400,
        LVDT = 0x800,
        ChargeAmplifierInput = 0x1000,
        Voltage = 0x2000,
        Current = 0x4000,
        Ohmeter = 0x8000,
        Unknown = 0x10000,
        None = 0x00
    }
}
