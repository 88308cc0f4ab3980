/*
 * Defines the largest font of the set from the IxdalinFontXXLarge resource, with height and ascent
 * of 200 and no descent. An ascent of 200 still fits the byte return type of FontAscent, whose
 * upper limit is 255. FontData loads the resource on first use and caches it in mCachedFontData,
 * and FontOffsets returns a static table shared by all instances. BoschFonts puts separate
 * BoschFontXXLarge instances at both of the last two positions of its array, so two font sizes
 * resolve to this same font data.
 */
using System;
using App.Properties;

namespace RaceCon.DisplayRenderer.Fonts
{
    internal sealed class BoschFontXXLarge : BoschBaseFont
    {
        internal override byte[] FontData
        {
            // The resource is assigned only while mCachedFontData is null; each later call returns
            // the cached array.
            get { return mCachedFontData ?? (mCachedFontData = Resources.IxdalinFontXXLarge); }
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
        /// Ascent matches FontHeight at 200 and descent is 0, so the full height sits above the
        /// baseline.
        /// </summary>
        internal override byte FontAscent
        {
            get { return 200; }
        }

        internal override byte FontDescent
        {
            get { return 0; }
        }

        internal override int FontHeight
        {
            get { return 200; }
        }

        /// <summary>
        /// 3518 bytes hold 3518 × 8 = 28144 bits, which exactly equals the table's last value.
        /// </summary>
        internal override UInt16 FontBytesPerLine
        {
            get { return 3518; }
        }

        internal override UInt16 FontFirstChar
        {
            get { return 0; }
        }

        /// <summary>
        /// The character range from 0 to 255 covers all 256 byte values.
        /// </summary>
        internal override UInt16 FontLastChar
        {
            get { return 255; }
        }

        /// <summary>
        /// The values rise from 0 to 28144. The first entries step by 60 (0, 60, 120, …); later
        /// steps vary, for example 1920 → 2041 is 121 and 2415 → 2607 is 192.
        /// </summary>
        private static readonly UInt16[] mOffsetTable = new UInt16[]
        {
            0, 60, 120, 180, 240, 300, 360, 420, 480, 540, 600, 660, 720, 780, 840, 900, 960, 1020, 1080, 1140, 1200, 1260,
            1320, 1380, 1440, 1500, 1560, 1620, 1680, 1740, 1800, 1860, 1920, 2041, 2101, 2177, 2296, 2415, 2607, 2751,
            2792, 2864, 2936, 3020, 3141, 3200, 3321, 3381, 3462, 3583, 3704, 3825, 3946, 4067, 4188, 4309, 4430, 4551,
            4672, 4732, 4792, 4917, 5043, 5168, 5289, 5509, 5653, 5798, 5954, 6111, 6255, 6387, 6555, 6712, 6773, 6882,
            7026, 7146, 7326, 7483, 7652, 7796, 7965, 8121, 8266, 8398, 8554, 8697, 8901, 9045, 9189, 9321, 9385, 9466,
            9530, 9631, 9751, 9823, 9944, 10065, 10173, 10294, 10414, 10477, 10596, 10716, 10764, 10824, 10932, 10980,
            11160, 11280, 11400, 11521, 11642, 11714, 11822, 11883, 12003, 12111, 12267, 12375, 12482, 12590, 12665, 12721,
            12796, 12922, 12982, 13103, 13163, 13211, 13332, 13404, 13619, 13740, 13861, 13933, 14150, 14294, 14367, 14584,
            14644, 14776, 14836, 14896, 14944, 14992, 15063, 15135, 15210, 15331, 15565, 15637, 15852, 15960, 16032, 16236,
            16296, 16404, 16548, 16608, 16679, 16799, 16920, 17040, 17160, 17216, 17337, 17409, 17568, 17649, 17769, 17895,
            17967, 18125, 18196, 18282, 18401, 18473, 18545, 18617, 18742, 18859, 18919, 18991, 19063, 19141, 19261, 19441,
            19621, 19801, 19933, 20077, 20221, 20365, 20509, 20653, 20797, 21012, 21168, 21312, 21456, 21600, 21744, 21804,
            21868, 21931, 21997, 22153, 22309, 22477, 22645, 22813, 22981, 23150, 23277, 23446, 23602, 23758, 23914, 24070,
            24214, 24358, 24490, 24610, 24730, 24850, 24970, 25090, 25210, 25402, 25510, 25630, 25750, 25870, 25990, 26050,
            26110, 26170, 26234, 26355, 26475, 26595, 26715, 26835, 26955, 27075, 27194, 27327, 27447, 27567, 27687, 27807,
            27915, 28036, 28144
        };
    }
}
