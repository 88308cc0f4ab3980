/*
 * Maps the EXTENDED_SI and DERIVED unit-type keywords to UnitTypes members, with one shared
 * instance built by the static initializer and returned by Default.
 */
namespace NORREFEN.A2L.Data.Parser
{
    /// <summary>
    /// convert unit type for unit group
    /// </summary>
    class UnitTypesTranslator : EnumTranslator
    {
        private UnitTypesTranslator() {
            Add("EXTENDED_SI", UnitTypes.ExtendedSI);
            Add("DERIVED", UnitTypes.Derived);
        }
        static UnitTypesTranslator mDefault = new UnitTypesTranslator();
        public static UnitTypesTranslator Default { 
            get {
                return mDefault;
            } 
        }
    }
}
