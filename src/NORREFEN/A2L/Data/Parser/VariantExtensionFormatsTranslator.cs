/*
 * Maps the NUMERIC and ALPHA variant-extension format keywords to VariantExtensionFormats members;
 * the private constructor fills the table once and Default returns that instance.
 */
namespace NORREFEN.A2L.Data.Parser
{
    /// <summary>
    /// convert data type for variant extension
    /// </summary>
    class VariantExtensionFormatsTranslator : EnumTranslator
    {
        private VariantExtensionFormatsTranslator()
        {
            Add("NUMERIC", VariantExtensionFormats.Numeric);
            Add("ALPHA", VariantExtensionFormats.Alpha);
        }
        /// <summary>
        /// Built once, before Default is first read.
        /// </summary>
        static VariantExtensionFormatsTranslator mDefault = new VariantExtensionFormatsTranslator();
        public static VariantExtensionFormatsTranslator Default
        {
            get
            {
                return mDefault;
            }
        }
    }
}
