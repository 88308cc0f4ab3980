/*
 * Maps the BYTE, WORD and LONG size keywords to DataSizes members, and shares the one filled
 * instance through Default.
 */
namespace NORREFEN.A2L.Data.Parser
{
    /// <summary>
    /// convert data format
    /// </summary>
    class DataSizesTranslator : EnumTranslator
    {
        /// <summary>
        /// Private, so Default holds the only instance.
        /// </summary>
        private DataSizesTranslator()
        {
            Add("BYTE", DataSizes.Byte);
            Add("WORD", DataSizes.Word);
            Add("LONG", DataSizes.Long);
        }
        static DataSizesTranslator mDefault = new DataSizesTranslator();
        public static DataSizesTranslator Default
        {
            get
            {
                return mDefault;
            }
        }
    }
}
