/*
 * Maps the five conversion keywords to ConversionTypes members through the EnumTranslator base;
 * one instance, built by the static initializer, is shared through Default.
 */
namespace NORREFEN.A2L.Data.Parser
{
    /// <summary>
    /// convert conversion type
    /// </summary>
    class ConversionTypesTranslator : EnumTranslator
    {
        private ConversionTypesTranslator()
        {
            // TAB_INTP and TAB_NOINTP map to two distinct members, so interpolation and no
            // interpolation stay apart after translation.
            Add("TAB_INTP", ConversionTypes.TableInterpolation);
            Add("TAB_NOINTP", ConversionTypes.TableNoInterpolation);
            Add("TAB_VERB", ConversionTypes.TableVerbal);
            Add("RAT_FUNC", ConversionTypes.RationalFunction);
            Add("FORM", ConversionTypes.Formula);
        }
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
