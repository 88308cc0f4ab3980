namespace NORREFEN.A2L.Data.Parser
{
    /// <summary>
    /// convert address type
    /// </summary>
    class AddressTypesTranslator : EnumTranslator
    {
        /// <summary>
        /// The three pointer widths plus direct addressing are mapped, each to its own
        /// member.
        /// </summary>
        private AddressTypesTranslator()
        {
            Add("PBYTE", AddressTypes.PByte);
            Add("PWORD", AddressTypes.PWord);
            Add("PLONG", AddressTypes.PLong);
            Add("DIRECT", AddressTypes.Direct);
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
