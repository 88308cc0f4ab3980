/*
 * Describes one fixed bitmap font for the display renderer: the glyph bytes come from the
 * IxdalinFontNormal resource and every metric is a constant. FontData loads that resource on first
 * use and keeps it in mCachedFontData, and FontOffsets returns one static table shared by all
 * instances. BoschFonts.GetFont hands out a single shared instance of this class, stored at index
 * 2 of its array. Height and ascent are both 64 and descent is 0.
 */
using System;
using App.Properties;

namespace RaceCon.DisplayRenderer.Fonts
{
    internal sealed class BoschFontNormal : BoschBaseFont
    {
        internal override byte[] FontData
        {
            // The ?? assignment reads Resources only while mCachedFontData is null; later calls
            // return the same array.
            get { return mCachedFontData ?? (mCachedFontData = Resources.IxdalinFontNormal); }
        }

        internal override ushort[] FontOffsets
        {
            get { return mOffsetTable; }
        }

        internal override byte FontType // 0 == ASCII, 8 == Bit is byte, 9 = Bit is Bit
        {
            get { return 9; }
        }

        /// <summary>
        /// Ascent equals FontHeight and descent is 0, so the whole glyph height lies above the
        /// baseline.
        /// </summary>
        internal override byte FontAscent
        {
            get { return 64; }
        }

        internal override byte FontDescent
        {
            get { return 0; }
        }

        internal override int FontHeight
        {
            get { return 64; }
        }

        /// <summary>
        /// 934 bytes hold 934 × 8 = 7472 bits, one more than 7471, the last value in the offset
        /// table.
        /// </summary>
        internal override UInt16 FontBytesPerLine
        {
            get { return 934; }
        }

        internal override UInt16 FontFirstChar
        {
            get { return 0; }
        }

        /// <summary>
        /// FontFirstChar 0 through FontLastChar 255 covers all 256 byte values.
        /// </summary>
        internal override UInt16 FontLastChar
        {
            get { return 255; }
        }

        /// <summary>
        /// The values rise from 0 to 7471. The first entries step by 17 (0, 17, 34, …), and later
        /// steps vary, for example 544 → 560 is 16 and 660 → 711 is 51.
        /// </summary>
        private static readonly UInt16[] mOffsetTable = new UInt16[]
        {
            0, 17, 34, 51, 68, 85, 102, 119, 136, 153, 170, 187, 204, 221, 238, 255, 272, 289, 306, 323, 340, 357, 374,
            391, 408, 425, 442, 459, 476, 493, 510, 527, 544, 560, 576, 597, 629, 660, 711, 749, 761, 779, 797, 819, 852,
            868, 901, 917, 939, 972, 1005, 1038, 1071, 1104, 1137, 1170, 1203, 1236, 1269, 1285, 1301, 1335, 1368, 1402,
            1434, 1491, 1529, 1567, 1609, 1650, 1688, 1723, 1768, 1809, 1824, 1853, 1891, 1923, 1970, 2011, 2055, 2093,
            2137, 2177, 2215, 2250, 2291, 2328, 2382, 2420, 2458, 2492, 2509, 2530, 2547, 2573, 2604, 2623, 2655, 2687,
            2715, 2747, 2779, 2795, 2826, 2858, 2871, 2887, 2916, 2929, 2978, 3010, 3041, 3073, 3105, 3124, 3153, 3169,
            3201, 3229, 3271, 3300, 3329, 3358, 3377, 3392, 3411, 3443, 3460, 3492, 3509, 3521, 3553, 3572, 3630, 3661,
            3692, 3712, 3771, 3809, 3828, 3885, 3902, 3937, 3954, 3971, 3983, 3995, 4015, 4034, 4054, 4086, 4148, 4168,
            4226, 4255, 4274, 4328, 4345, 4374, 4412, 4428, 4447, 4478, 4510, 4542, 4573, 4588, 4621, 4639, 4681, 4703,
            4735, 4768, 4786, 4828, 4846, 4869, 4900, 4920, 4939, 4958, 4990, 5021, 5037, 5056, 5076, 5096, 5128, 5176,
            5224, 5270, 5304, 5342, 5380, 5418, 5456, 5494, 5532, 5588, 5630, 5668, 5706, 5744, 5782, 5798, 5815, 5831,
            5847, 5887, 5928, 5972, 6016, 6060, 6104, 6148, 6181, 6225, 6266, 6307, 6348, 6389, 6427, 6465, 6500, 6532,
            6564, 6596, 6628, 6660, 6692, 6742, 6771, 6803, 6835, 6867, 6899, 6915, 6931, 6947, 6962, 6994, 7026, 7058,
            7090, 7122, 7154, 7186, 7217, 7253, 7285, 7317, 7349, 7381, 7410, 7442, 7471
        };
    }
}
