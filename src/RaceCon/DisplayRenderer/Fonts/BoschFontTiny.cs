/*
 * Defines the tiniest font of the set, built from the IxdalinFontTiny resource and constant
 * metrics of height 27, ascent 27 and descent 0. FontData fetches the resource lazily and keeps it
 * in mCachedFontData, and later reads reuse that array. FontOffsets exposes a static table, so
 * every instance sees the same values. BoschFonts creates one instance of this class and places it
 * at index 0, where GetFont looks it up with (int)fontSize.
 */
using System;
using App.Properties;

namespace RaceCon.DisplayRenderer.Fonts
{
    internal sealed class BoschFontTiny : BoschBaseFont
    {
        internal override byte[] FontData
        {
            // The resource is read only on the first access, while mCachedFontData is still null;
            // after that the cached array is returned.
            get { return mCachedFontData ?? (mCachedFontData = Resources.IxdalinFontTiny); }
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
        /// Ascent equals FontHeight at 27 and descent is 0, so nothing extends below the baseline.
        /// </summary>
        internal override byte FontAscent
        {
            get { return 27; }
        }

        internal override byte FontDescent
        {
            get { return 0; }
        }

        internal override int FontHeight
        {
            get { return 27; }
        }

        /// <summary>
        /// 411 bytes hold 411 × 8 = 3288 bits; the table's last value, 3282, stays below that.
        /// </summary>
        internal override UInt16 FontBytesPerLine
        {
            get { return 411; }
        }

        internal override UInt16 FontFirstChar
        {
            get { return 0; }
        }

        /// <summary>
        /// FontFirstChar 0 and FontLastChar 255 together span 256 character codes.
        /// </summary>
        internal override UInt16 FontLastChar
        {
            get { return 255; }
        }

        /// <summary>
        /// The values rise from 0 to 3282. The first entries step by 7 (0, 7, 14, …); later steps
        /// vary, for example 224 → 239 is 15 and 284 → 304 is 20.
        /// </summary>
        private static readonly UInt16[] mOffsetTable = new UInt16[]
        {
            0, 7, 14, 21, 28, 35, 42, 49, 56, 63, 70, 77, 84, 91, 98, 105, 112, 119, 126, 133, 140, 147, 154, 161, 168,
            175, 182, 189, 196, 203, 210, 217, 224, 239, 246, 257, 271, 284, 304, 321, 327, 335, 343, 352, 367, 374, 389,
            395, 405, 420, 435, 450, 465, 480, 495, 510, 525, 540, 555, 563, 572, 586, 600, 614, 628, 651, 668, 685, 702,
            719, 734, 749, 768, 786, 794, 808, 825, 839, 860, 878, 896, 912, 930, 947, 962, 977, 995, 1011, 1033, 1049,
            1065, 1080, 1089, 1099, 1108, 1122, 1136, 1144, 1158, 1173, 1187, 1202, 1216, 1225, 1240, 1256, 1264, 1273,
            1287, 1295, 1317, 1332, 1347, 1362, 1377, 1387, 1400, 1408, 1423, 1436, 1454, 1467, 1480, 1492, 1501, 1508,
            1517, 1532, 1539, 1553, 1560, 1566, 1579, 1590, 1614, 1628, 1642, 1650, 1673, 1689, 1697, 1721, 1728, 1743,
            1750, 1757, 1763, 1769, 1780, 1791, 1800, 1814, 1840, 1848, 1873, 1886, 1894, 1917, 1924, 1936, 1952, 1959,
            1968, 1982, 1995, 2008, 2022, 2029, 2043, 2052, 2070, 2079, 2092, 2107, 2115, 2133, 2141, 2151, 2164, 2172,
            2180, 2188, 2201, 2214, 2220, 2227, 2235, 2243, 2256, 2276, 2297, 2317, 2331, 2348, 2365, 2382, 2399, 2416,
            2433, 2457, 2474, 2490, 2506, 2522, 2538, 2546, 2554, 2562, 2572, 2589, 2606, 2625, 2644, 2663, 2682, 2701,
            2716, 2734, 2751, 2768, 2785, 2802, 2818, 2834, 2849, 2862, 2875, 2888, 2901, 2914, 2927, 2949, 2963, 2976,
            2989, 3002, 3015, 3022, 3030, 3038, 3047, 3062, 3077, 3092, 3107, 3122, 3137, 3152, 3166, 3181, 3196, 3211,
            3226, 3241, 3254, 3269, 3282
        };
    }
}
