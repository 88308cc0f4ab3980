/*
 * Maps the ABSOLUTE and DIFFERENCE deposit keywords to DepositTypes members; the private
 * constructor fills the table once and Default returns that single instance.
 */
namespace NORREFEN.A2L.Data.Parser
{
    /// <summary>
    /// convert deposit type
    /// </summary>
    class DepositTypesTranslator : EnumTranslator
    {
        private DepositTypesTranslator()
        {
            Add("ABSOLUTE", DepositTypes.Absolute);
            Add("DIFFERENCE", DepositTypes.Difference);
        }
        static DepositTypesTranslator mDefault = new DepositTypesTranslator();
        public static DepositTypesTranslator Default
        {
            get
            {
                return mDefault;
            }
        }
    }
}
