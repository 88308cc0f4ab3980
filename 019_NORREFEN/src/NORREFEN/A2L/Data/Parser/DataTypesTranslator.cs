namespace NORREFEN.A2L.Data.Parser
{
    /// <summary>
    /// convert data type
    /// </summary>
    class DataTypesTranslator : EnumTranslator
    {
        private DataTypesTranslator()
        {
            // Signed and unsigned integers come in 8, 16 and 32 bits. The two floats are IEEE
            // single and double precision.
            Add("UBYTE", DataTypes.UBYTE);
            Add("SBYTE", DataTypes.SBYTE);
            Add("UWORD", DataTypes.UWORD);
            Add("SWORD", DataTypes.SWORD);
            Add("ULONG", DataTypes.ULONG);
            Add("SLONG", DataTypes.SLONG);
            Add("FLOAT32_IEEE", DataTypes.FLOAT32_IEEE);
            Add("FLOAT64_IEEE", DataTypes.FLOAT64_IEEE);
        }
        /// <summary>
        /// One shared instance. The constructor is private, so this is the only way to get a
        /// translator.
        /// </summary>
        static DataTypesTranslator mDefault = new DataTypesTranslator();
        public static DataTypesTranslator Default
        {
            get
            {
                return mDefault;
            }
        }


    }
}
