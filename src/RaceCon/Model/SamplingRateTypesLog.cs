/*
 * Logging sampling rates with one bit each, so one uint can hold any set of rates.
 */
using System;

namespace RaceCon.Model
{
    [Flags]
    public enum SamplingRateTypesLog : uint
    {
        /// <summary>
        /// Bits run from 0 for off up to 25. Rate_1_ms is 1 &lt;&lt; 10, which is 0x400, the same
        /// value SamplingRateTypes gives it.
        /// </summary>
        Rate_off = 1 << 0,
        Rate_1_us = 1 << 1,
        Rate_2_us = 1 << 2,
        Rate_5_us = 1 << 3,
        Rate_10_us = 1 << 4,
        Rate_20_us = 1 << 5,
        Rate_50_us = 1 << 6,
        Rate_100_us = 1 << 7,
        Rate_200_us = 1 << 8,
        Rate_500_us = 1 << 9,
        Rate_1_ms = 1 << 10,
        Rate_2_ms = 1 << 11,
        Rate_5_ms = 1 << 12,
        Rate_10_ms = 1 << 13,
        Rate_20_ms = 1 << 14,
        Rate_50_ms = 1 << 15,
        Rate_100_ms = 1 << 16,
        Rate_200_ms = 1 << 17,
        Rate_500_ms = 1 << 18,
        Rate_1000_ms = 1 << 19,
        Rate_1_sync = 1 << 20,
        Rate_2_sync = 1 << 21,
        Rate_5_sync = 1 << 22,
        Rate_10_sync = 1 << 23,
        Rate_12_sync = 1 << 24,
        Rate_24_sync = 1 << 25,

        /// <summary>
        /// Group masks: standard covers the ten millisecond rates in bits 10 to 19, Hsl covers the
        /// nine microsecond rates in bits 1 to 9, and sync holds only the 1-sync bit.
        /// </summary>
        RatesStandard = Rate_1_ms | Rate_2_ms | Rate_5_ms | Rate_10_ms | Rate_20_ms | Rate_50_ms |
            Rate_100_ms | Rate_200_ms | Rate_500_ms | Rate_1000_ms,
        RatesSync = Rate_1_sync,
        RatesHsl = Rate_1_us | Rate_2_us | Rate_5_us | Rate_10_us | Rate_20_us | Rate_50_us |
            Rate_100_us | Rate_200_us | Rate_500_us,
    }
}
