/*
 * Maps the eight data-type keywords, signed and unsigned integers of three widths plus two IEEE
 * float sizes, to DataTypes members; Default returns the one shared instance.
 */
namespace NORREFEN.A2L.Data.Parser
{
    /// <summary>
    /// convert data type
    /// </summary>
    class DataTypesTranslator : EnumTranslator
    {
        private DataTypesTranslator()
        {
            Add("UBYTE", DataTypes.UByte);
            Add("SBYTE", DataTypes.SByte);
            Add("UWORD", DataTypes.UWord);
            Add("SWORD", DataTypes.SWord);
            Add("ULONG", DataTypes.ULong);
            Add("SLONG", DataTypes.SLong);
            // The float keywords carry an _IEEE suffix that the member names Float32 and Float64
            // drop.
            Add("FLOAT32_IEEE", DataTypes.Float32);
            Add("FLOAT64_IEEE", DataTypes.Float64);
        }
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
