/*
 * Maps INDEX_INCR and INDEX_DECR to the IndexOrders members IndexIncrease and IndexDecrease, with
 * the single filled instance shared through Default.
 */
namespace NORREFEN.A2L.Data.Parser
{
    /// <summary>
    /// convert index order
    /// </summary>
    class IndexOrdersTranslator : EnumTranslator
    {
        private IndexOrdersTranslator()
        {
            Add("INDEX_INCR", IndexOrders.IndexIncrease);
            Add("INDEX_DECR", IndexOrders.IndexDecrease);
        }
        /// <summary>
        /// Created once by the static initializer.
        /// </summary>
        static IndexOrdersTranslator mDefault = new IndexOrdersTranslator();
        public static IndexOrdersTranslator Default
        {
            get
            {
                return mDefault;
            }
        }
    }
}
