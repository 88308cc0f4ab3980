namespace NORREFEN.A2L.Data.Parser
{
    /// <summary>
    /// convert address type
    /// </summary>
    class AddressTypesTranslator : EnumTranslator
    {
        /// <summary>
        /// The three pointer widths plus direct addressing are mapped, each to its same-named
        /// member.
        /// </summary>
        private AddressTypesTranslator()
        {
            Add("PBYTE", AddressTypes.PBYTE);
            Add("PWORD", AddressTypes.PWORD);
            Add("PLONG", AddressTypes.PLONG);
            Add("DIRECT", AddressTypes.DIRECT);
        }

        /// <summary>
        /// Shared single instance, built when the class is first used.
        /// </summary>
        static AddressTypesTranslator mDefault = new AddressTypesTranslator();
        public static AddressTypesTranslator Default
        {
            get
            {
                return mDefault;
            }
        }
    }
}
