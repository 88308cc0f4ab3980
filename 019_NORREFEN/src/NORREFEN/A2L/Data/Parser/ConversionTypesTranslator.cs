namespace NORREFEN.A2L.Data.Parser
{
    /// <summary>
    /// convert conversion type
    /// </summary>
    class ConversionTypesTranslator : EnumTranslator
    {
        private ConversionTypesTranslator()
        {
            // Table conversions with and without interpolation, verbal tables, rational functions
            // and formulas are mapped here.
            Add("TAB_INTP", ConversionTypes.TAB_INTP);
            Add("TAB_NOINTP", ConversionTypes.TAB_NOINTP);
            Add("TAB_VERB", ConversionTypes.TAB_VERB);
            Add("RAT_FUNC", ConversionTypes.RAT_FUNC);
            Add("FORM", ConversionTypes.FORM);
        }
        /// <summary>
        /// One shared instance. The constructor is private, so this is the only way to get a
        /// translator.
        /// </summary>
        static ConversionTypesTranslator mDefault = new ConversionTypesTranslator();
        public static ConversionTypesTranslator Default
        {
            get
            {
                return mDefault;
            }
        }
    }
}
