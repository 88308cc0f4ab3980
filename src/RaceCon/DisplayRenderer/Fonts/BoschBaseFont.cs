/*
 * Base for bitmap fonts whose glyphs are packed side by side as bit columns in rows of
 * FontBytesPerLine bytes, with FontOffsets marking where each glyph starts. Subclasses supply the
 * tables; the methods here measure text by dividing native pixel sizes by the caller's scale
 * factor, and DrawTextView reads the same tables to rasterise.
 */
using System;
using System.Drawing;
using System.Text;

namespace RaceCon.DisplayRenderer.Fonts
{

    internal abstract class BoschBaseFont
    {

        #region Members
        protected byte[] mCachedFontData;
        #endregion

        #region Track-able Font members

        internal abstract byte[] FontData { get; }
        /// <summary>
        /// Bit-column start of each glyph from FontFirstChar on; entry i + 1 ends glyph i, so a
        /// glyph's width is the difference of neighbouring entries.
        /// </summary>
        internal abstract ushort[] FontOffsets { get; }

        internal abstract byte FontType { get; }
        internal abstract byte FontAscent { get; }
        internal abstract byte FontDescent { get; }
        internal abstract Int32 FontHeight { get; }
        internal abstract UInt16 FontBytesPerLine { get; }
        internal abstract UInt16 FontFirstChar { get; }
        internal abstract UInt16 FontLastChar { get; }
        #endregion

        #region Track-able Font methods

        /// <summary>
        ///  Height of text.
        /// </summary>
        /// <param name="text"></param>
        internal float GetTextHeight(string text, PointF factor)
        {

            // The text is not examined: every string, even an empty one, measures FontHeight /
            // factor.Y, e.g. 16 at factor 2 gives 8.
            return FontHeight / factor.Y;
        }
        /// <summary>
        /// Width of text.
        /// </summary>
        /// <param name="text"></param>
        internal float GetTextWidth(string text, PointF factor)
        {

            if(string.IsNullOrEmpty(text))
                return 0;
            int width = 0;

            // loop
            for(int i=0;i<text.Length;i++)
            {
                ushort c = text[i];
                // Characters below FontFirstChar wrap to large unsigned indices and, like those
                // past the table, add no width.
                ushort offset_index = (ushort)(c - FontFirstChar);
                if(offset_index < FontOffsets.Length-1)
                {
                    width += FontOffsets[offset_index+1] - FontOffsets[offset_index];
                }
            }

            // Example: glyphs 5 and 6 bits wide at factor.X 2 give 11 / 2 = 5.5.
            return width / factor.X;
        }
        /// <summary>
        /// Width of text.
        /// </summary>
        /// <param name="text">StringBuilder</param>
        internal float GetTextWidth(StringBuilder text, PointF factor)
        {

            // Same measurement as the string overload, for the builder that DrawTextView renders
            // from.
            if(text.Length == 0)
                return 0;
            int width = 0;

            // loop
            for(int i=0;i<text.Length;i++)
            {
                ushort c = text[i];
                ushort offset_index = (ushort)(c - FontFirstChar);
                if(offset_index < FontOffsets.Length-1)
                {
                    width += FontOffsets[offset_index+1] - FontOffsets[offset_index];
                }
            }

            return width / factor.X;
        }

        #endregion
    }
}
