/*
 * Provides the extra-large bitmap font through the base-class interface. Glyph pixels come from an
 * embedded resource that the FontData getter loads into the inherited cache field on first use,
 * and glyph widths come from a static table of start bits. The drawing and measuring code use both
 * together: the table finds a glyph's bits inside a row, and FontBytesPerLine steps from one row
 * to the next.
 */
using Properties = App.Properties;

namespace RaceCon.DisplayRenderer.Fonts
{
    /// <summary>
    /// The extra-large font: 167-pixel rows, 256 glyphs starting at character 0.
    /// </summary>
    internal sealed class BoschFontExtraLarge : BoschBaseFont
    {
        /// <summary>
        /// DrawTextView reads row r of a glyph from byte (start bit &gt;&gt; 3) + r * 2426 of these
        /// bytes, so the strip is stored row by row, not glyph by glyph.
        /// </summary>
        internal override byte[] FontData
        {
            get
            {
                // The resource bytes are loaded on first use and kept for later calls.
                return mCachedFontData ?? (mCachedFontData = Properties.Resources.IxdalinFontExtraLarge);
            }
        }
        /// <summary>
        /// All instances share this table. With FontFirstChar 0 a character code indexes it
        /// directly, so code 65 spans bits 3798 to 3897 and is 99 pixels wide. Its first row begins
        /// at byte 474 with bit mask 2.
        /// </summary>
        internal override ushort[] FontOffsets { get { return mOffsetTable; } }
        internal override byte FontType { get { return 9; } }
        internal override byte FontAscent { get { return 167; } }
        internal override byte FontDescent { get { return 0; } }
        /// <summary>
        /// GetTextHeight divides this by factor.Y, so at factor 1 a line is 167 pixels tall and
        /// DrawTextView reads 167 rows per glyph.
        /// </summary>
        internal override int FontHeight { get { return 167; } }
        /// <summary>
        /// Each row of the strip takes 2426 bytes, enough for the 19408 bits the last offset gives.
        /// </summary>
        internal override ushort FontBytesPerLine { get { return 2426; } }
        /// <summary>
        /// Codes above 255 index past Length-2 of the table, so drawing skips them and measuring
        /// adds no width.
        /// </summary>
        internal override ushort FontFirstChar { get { return 0; } }
        internal override ushort FontLastChar { get { return 255; } }

        /// <summary>
        /// Holds 257 start bits; entry n+1 minus entry n is the width of glyph n, so the first
        /// glyph is 41 pixels wide.
        /// </summary>
        private static readonly ushort[] mOffsetTable =
            new ushort[]{    0,  41,  82, 123, 164, 205, 246, 287, 
                    328, 369, 410, 451, 492, 533, 574, 615, 
                    656, 697, 738, 779, 820, 861, 902, 943, 
                    984, 1025, 1066, 1107, 1148, 1189, 1230, 1271, 
                    1312, 1396, 1437, 1491, 1574, 1657, 1789, 1888, 
                    1917, 1966, 2015, 2074, 2158, 2199, 2283, 2325, 
                    2380, 2464, 2548, 2632, 2716, 2800, 2884, 2968, 
                    3052, 3136, 3220, 3262, 3303, 3390, 3477, 3564, 
                    3647, 3798, 3897, 3996, 4103, 4211, 4311, 4402, 
                    4518, 4625, 4667, 4742, 4842, 4924, 5048, 5156, 
                    5272, 5371, 5487, 5595, 5695, 5786, 5894, 5994, 
                    6134, 6233, 6333, 6424, 6468, 6524, 6569, 6639, 
                    6723, 6772, 6854, 6937, 7010, 7093, 7176, 7219, 
                    7302, 7385, 7419, 7461, 7535, 7569, 7693, 7776, 
                    7858, 7941, 8024, 8074, 8149, 8191, 8274, 8349, 
                    8457, 8531, 8605, 8680, 8732, 8770, 8822, 8909, 
                    8950, 9033, 9074, 9107, 9191, 9240, 9389, 9472, 
                    9555, 9604, 9754, 9853, 9903, 10052, 10093, 10184, 
                    10225, 10266, 10299, 10332, 10381, 10430, 10482, 10565, 
                    10726, 10775, 10923, 10998, 11048, 11190, 11231, 11306, 
                    11405, 11446, 11495, 11578, 11661, 11744, 11828, 11866, 
                    11950, 12001, 12111, 12166, 12249, 12336, 12386, 12495, 
                    12544, 12604, 12686, 12736, 12786, 12836, 12921, 13001, 
                    13043, 13093, 13142, 13197, 13280, 13404, 13528, 13653, 
                    13744, 13843, 13942, 14041, 14140, 14239, 14338, 14487, 
                    14594, 14693, 14792, 14891, 14990, 15031, 15076, 15119, 
                    15165, 15272, 15380, 15496, 15612, 15728, 15844, 15960, 
                    16047, 16163, 16271, 16379, 16487, 16595, 16694, 16793, 
                    16884, 16967, 17050, 17133, 17216, 17299, 17382, 17514, 
                    17588, 17671, 17754, 17837, 17920, 17961, 18002, 18043, 
                    18089, 18172, 18255, 18338, 18421, 18504, 18587, 18670, 
                    18752, 18843, 18926, 19009, 19092, 19175, 19250, 19333, 
                    19408};
    }
}
