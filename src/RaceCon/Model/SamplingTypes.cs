/*
 * Sampling by time or by sync, and single sampling rates whose values match the bits of
 * SamplingRateTypesLog.
 */
namespace RaceCon.Model
{
    public enum SamplingModeTypes
    {
        Time,
        Synchro
    }

    /// <summary>
    /// This enum has no microsecond rates, and Rate_not_logged is -1, which falls outside every bit
    /// value.
    /// </summary>
    public enum SamplingRateTypes
    {
        Rate_not_logged = -1,
        Rate_off = 0x0001,
        Rate_1_ms = 0x0400,
        Rate_2_ms = 0x0800,
        Rate_5_ms = 0x1000,
        Rate_10_ms = 0x2000,
        Rate_20_ms = 0x4000,
        Rate_50_ms = 0x8000,
        Rate_100_ms = 0x10000,
        Rate_200_ms = 0x20000,
        Rate_500_ms = 0x40000,
        Rate_1000_ms = 0x80000,
        Rate_1_sync = 0x100000,
        Rate_2_sync = 0x200000,
        Rate_5_sync = 0x400000,
        Rate_10_sync = 0x800000,
        Rate_12_sync = 0x1000000,
        Rate_24_sync = 0x2000000
    }
}
