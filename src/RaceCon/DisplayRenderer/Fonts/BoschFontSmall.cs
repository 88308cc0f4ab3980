/*
 * Defines the small member of the fixed bitmap font set: its glyph bytes come from the
 * IxdalinFontSmall resource, and all of its metrics are constants. The resource is read once, on
 * the first FontData access, and is then cached in mCachedFontData. The offset table is static, so
 * every instance shares it. BoschFonts keeps a single instance of this class at index 1. Height
 * and ascent are 49 and descent is 0.
 */
using App.Properties;

namespace RaceCon.DisplayRenderer.Fonts
{
    internal sealed class BoschFontSmall : BoschBaseFont
    {
        internal override byte[] FontData
        {
            // The resource is assigned only while the cache is null, so repeated calls return the
            // same byte array.
            get { return mCachedFontData ?? (mCachedFontData = Resources.IxdalinFontSmall); }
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
        /// An ascent of 49 equal to FontHeight with a descent of 0 puts the full glyph height above
        /// the baseline.
        /// </summary>
        internal override byte FontAscent
        {
            get { return 49; }
        }

        internal override byte FontDescent
        {
            get { return 0; }
        }

        internal override int FontHeight
        {
            get { return 49; }
        }

        /// <summary>
        /// 744 bytes give 744 × 8 = 5952 bits, above 5947, the largest offset in the table.
        /// </summary>
        internal override ushort FontBytesPerLine
        {
            get { return 744; }
        }

        internal override ushort FontFirstChar
        {
            get { return 0; }
        }

        /// <summary>
        /// The character range 0 to 255 spans every byte value.
        /// </summary>
        internal override ushort FontLastChar
        {
            get { return 255; }
        }

        /// <summary>
        /// The values rise from 0 to 5947. The early entries step by 12 (0, 12, 24, …); from 384
        /// onward the steps vary, for example 384 → 410 is 26 and 531 → 563 is 32.
        /// </summary>
        private static readonly ushort[] mOffsetTable = new ushort[]
        {
            0, 12, 24, 36, 48, 60, 72, 84, 96, 108, 120, 132, 144, 156, 168, 180, 192, 204, 216, 228, 240, 252, 264, 276,
            288, 300, 312, 324, 336, 348, 360, 372, 384, 410, 424, 444, 468, 492, 531, 563, 574, 590, 606, 623, 649, 661,
            687, 699, 718, 744, 770, 796, 822, 848, 874, 900, 926, 952, 978, 992, 1006, 1032, 1057, 1083, 1110, 1153,
            1186, 1217, 1249, 1281, 1311, 1339, 1373, 1405, 1418, 1442, 1474, 1501, 1538, 1570, 1604, 1633, 1667, 1698,
            1728, 1755, 1787, 1816, 1857, 1886, 1916, 1943, 1958, 1977, 1992, 2018, 2043, 2057, 2081, 2108, 2132, 2159,
            2184, 2200, 2227, 2254, 2267, 2282, 2307, 2320, 2359, 2386, 2413, 2440, 2467, 2484, 2509, 2525, 2552, 2577,
            2611, 2636, 2661, 2683, 2700, 2713, 2730, 2756, 2768, 2793, 2805, 2817, 2841, 2863, 2907, 2932, 2957, 2971,
            3015, 3044, 3058, 3102, 3114, 3141, 3153, 3165, 3177, 3189, 3211, 3233, 3248, 3273, 3321, 3337, 3381, 3405,
            3419, 3461, 3473, 3495, 3524, 3536, 3551, 3575, 3600, 3625, 3650, 3663, 3687, 3703, 3735, 3751, 3776, 3802,
            3816, 3848, 3863, 3881, 3905, 3919, 3934, 3948, 3974, 3998, 4010, 4026, 4040, 4057, 4082, 4119, 4155, 4192,
            4219, 4251, 4283, 4315, 4347, 4379, 4411, 4455, 4487, 4516, 4545, 4574, 4603, 4616, 4629, 4643, 4659, 4691,
            4723, 4757, 4791, 4825, 4859, 4893, 4918, 4952, 4984, 5016, 5048, 5080, 5109, 5138, 5165, 5189, 5213, 5237,
            5261, 5285, 5309, 5349, 5373, 5397, 5421, 5445, 5469, 5482, 5495, 5509, 5525, 5552, 5579, 5606, 5633, 5660,
            5687, 5714, 5737, 5764, 5791, 5818, 5845, 5872, 5896, 5923, 5947
        };
    }
}
