namespace NORREFEN.A2L.Data.Parser
{
    /// <summary>
    /// convert byte order
    /// </summary>
    class ByteOrdersTranslator : EnumTranslator
    {
        private ByteOrdersTranslator()
        {
            Add("LITTLE_ENDIAN", ByteOrders.LITTLE_ENDIAN);
            Add("BIG_ENDIAN", ByteOrders.BIG_ENDIAN);
            // Both spellings are accepted: MSB_LAST maps to LITTLE_ENDIAN and MSB_FIRST maps to
            // BIG_ENDIAN, so the enum has only two members.
            Add("MSB_LAST", ByteOrders.LITTLE_ENDIAN);
            Add("MSB_FIRST", ByteOrders.BIG_ENDIAN);
        }

        /// <summary>
        /// Shared single instance, built when the class is first used.
        /// </summary>
        static ByteOrdersTranslator mDefault = new ByteOrdersTranslator();
        public static ByteOrdersTranslator Default
        {
            get
            {
                return mDefault;
            }
        }
    }
}
