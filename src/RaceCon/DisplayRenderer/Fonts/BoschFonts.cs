namespace RaceCon.DisplayRenderer.Fonts
{
    /// <summary>
    /// Holds one shared instance of each font. The font data is loaded once for each instance and
    /// then reused.
    /// </summary>
    public static class BoschFonts
    {
        private static readonly BoschBaseFont[] mFonts;

        /// <summary>
        /// Retrieves the font types correcsponding to the <see cref="FontSize"/>
        /// </summary>
        /// <param name="fontSize">The desired size.</param>
        /// <returns>A <see cref="BoschBaseFont"/> instance that represents the desired font size.</returns>
        internal static BoschBaseFont GetFont(FontSize fontSize)
        {
            // The array index is the integer value of FontSize, so the order of the array must
            // match the order of the enum members. A value outside the array throws
            // IndexOutOfRangeException.
            return mFonts[(int)fontSize];
        }

        static BoschFonts()
        {
            // The order here maps FontSize values to fonts, from the smallest upward.
            mFonts = new BoschBaseFont[]
            {
                new BoschFontTiny(),
                new BoschFontSmall(),
                new BoschFontNormal(),
                new BoschFontLarge(),
                new BoschFontExtraLarge(),
                new BoschFontXXLarge(),
                new BoschFontXXLarge(),
            };
        }
    }
}
