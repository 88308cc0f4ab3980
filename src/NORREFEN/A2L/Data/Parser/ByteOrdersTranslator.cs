namespace NORREFEN.A2L.Data.Parser
{
    /// <summary>
    /// convert byte order
    /// </summary>
    class ByteOrdersTranslator : EnumTranslator
    {
        private ByteOrdersTranslator()
        {
            Add("LITTLE_ENDIAN", ByteOrders.LittleEndian);
            Add("BIG_ENDIAN", ByteOrders.BigEndian);
            // Both spellings are accepted: MSB_LAST maps to LittleEndian and MSB_FIRST maps to
            // BigEndian, so the enum has only two members.
            Add("MSB_LAST", ByteOrders.LittleEndian);
            Add("MSB_FIRST", ByteOrders.BigEndian);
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
