/*
 * Maps the characteristic keywords VALUE, CURVE, MAP, CUBOID, VAL_BLK and ASCII to
 * CharacteristicTypes members, one member per keyword, with a single shared instance exposed
 * through Default.
 */
namespace NORREFEN.A2L.Data.Parser
{
    /// <summary>
    /// convert characteristic type
    /// </summary>
    class CharacteristicTypesTranslator : EnumTranslator
    {
        private CharacteristicTypesTranslator()
        {
            Add("VALUE", CharacteristicTypes.Value);
            Add("CURVE", CharacteristicTypes.Curve);
            Add("MAP", CharacteristicTypes.Map);
            Add("CUBOID", CharacteristicTypes.Cuboid);
            // VAL_BLK is the keyword text and ValueBlock is its member, so the two spellings
            // differ.
            Add("VAL_BLK", CharacteristicTypes.ValueBlock);
            Add("ASCII", CharacteristicTypes.ASCII);
        }
        static CharacteristicTypesTranslator mDefault = new CharacteristicTypesTranslator();
        public static CharacteristicTypesTranslator Default
        {
            get
            {
                return mDefault;
            }
        }
    }
}
