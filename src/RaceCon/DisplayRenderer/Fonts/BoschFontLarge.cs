/*
 * Provides the large bitmap font through the base-class interface. Glyph pixels come from an
 * embedded resource that the FontData getter loads into the inherited cache field on first use,
 * and glyph widths come from a static table of start bits. The drawing code finds a glyph's bits
 * through the table, then moves down its rows FontBytesPerLine bytes at a time.
 */
using Properties = App.Properties;

namespace RaceCon.DisplayRenderer.Fonts
{
    /// <summary>
    /// The large font: 86-pixel rows, 256 glyphs starting at character 0.
    /// </summary>
    internal sealed class BoschFontLarge : BoschBaseFont
    {
        /// <summary>
        /// DrawTextView pins these bytes and reads row r of a glyph from byte (start bit &gt;&gt;
        /// 3) + r * 1252.
        /// </summary>
        internal override byte[] FontData
        {
            get
            {
                // The resource bytes are loaded on first use and kept for later calls.
                return mCachedFontData ?? (mCachedFontData = Properties.Resources.IxdalinFontLarge);
            }
        }
        /// <summary>
        /// All instances share this table. Character code 65 spans bits 1960 to 2011 and is 51
        /// pixels wide. Because 1960 is a multiple of 8, its first row starts at byte 245 with mask
        /// 128.
        /// </summary>
        internal override ushort[] FontOffsets { get { return mOffsetTable; } }
        internal override byte FontType  { get { return 9; } }
        internal override byte FontAscent  { get { return 86; } }
        internal override byte FontDescent { get { return 0; } }
        /// <summary>
        /// At factor 2 GetTextHeight gives 43, and DrawTextView multiplies that back to an 86-row
        /// bitmap before scaling it down to 43 pixels.
        /// </summary>
        internal override int FontHeight { get { return 86; } }
        /// <summary>
        /// Each row of the strip takes 1252 bytes, which covers the 10011 bits the last offset
        /// gives.
        /// </summary>
        internal override ushort FontBytesPerLine { get { return 1252; } }
        /// <summary>
        /// A first character of 0 makes the character code the table index, and codes above 255
        /// fall outside the table and are skipped.
        /// </summary>
        internal override ushort FontFirstChar { get { return 0; } }
        internal override ushort FontLastChar { get { return 255; } }

        /// <summary>
        /// Holds 257 start bits, one per glyph plus an end entry; glyph 0 spans bits 0 to 21, so it
        /// is 21 pixels wide.
        /// </summary>
        private static readonly ushort[] mOffsetTable = new ushort[]{
                       0,   21,   42,   63,   84,  105,  126,  147,
              168,  189,  210,  231,  252,  273,  294,  315,
              336,  357,  378,  399,  420,  441,  462,  483,
              504,  525,  546,  567,  588,  609,  630,  651,
              672,  716,  737,  764,  808,  851,  919,  970,
              986, 1011, 1036, 1066, 1110, 1131, 1175, 1196,
             1224, 1268, 1312, 1356, 1400, 1444, 1488, 1532,
             1576, 1620, 1664, 1685, 1705, 1750, 1795, 1840,
             1883, 1960, 2011, 2063, 2119, 2174, 2225, 2272,
             2332, 2387, 2408, 2446, 2497, 2539, 2603, 2659,
             2719, 2770, 2830, 2886, 2938, 2985, 3041, 3092,
             3165, 3216, 3267, 3314, 3337, 3366, 3389, 3425,
             3468, 3493, 3536, 3578, 3616, 3658, 3701, 3724,
             3767, 3810, 3827, 3848, 3886, 3903, 3967, 4010,
             4052, 4094, 4136, 4161, 4199, 4221, 4264, 4302,
             4358, 4397, 4435, 4474, 4501, 4521, 4548, 4592,
             4613, 4656, 4677, 4694, 4737, 4763, 4840, 4883,
             4926, 4951, 5027, 5078, 5104, 5181, 5202, 5249,
             5270, 5291, 5308, 5325, 5352, 5378, 5406, 5449,
             5532, 5558, 5635, 5674, 5700, 5772, 5793, 5832,
             5883, 5904, 5929, 5972, 6015, 6058, 6101, 6121,
             6163, 6189, 6245, 6275, 6317, 6362, 6387, 6443,
             6468, 6499, 6541, 6566, 6591, 6616, 6661, 6703,
             6724, 6750, 6775, 6803, 6845, 6909, 6974, 7038,
             7086, 7137, 7188, 7239, 7290, 7341, 7392, 7468,
             7524, 7575, 7626, 7677, 7728, 7749, 7772, 7794,
             7817, 7872, 7928, 7988, 8048, 8108, 8168, 8228,
             8273, 8333, 8389, 8445, 8501, 8557, 8608, 8659,
             8706, 8749, 8792, 8835, 8878, 8921, 8964, 9032,
             9071, 9114, 9157, 9200, 9243, 9264, 9285, 9306,
             9329, 9372, 9415, 9458, 9501, 9544, 9587, 9630,
             9672, 9719, 9762, 9805, 9848, 9891, 9930, 9972,
            10011 };

    };

}
