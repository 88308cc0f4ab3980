/*
 * Maps the six memory-type keywords to MemoryTypes members through the EnumTranslator base, and
 * exposes the one filled instance through Default.
 */
namespace NORREFEN.A2L.Data.Parser
{
    /// <summary>
    /// convert memory type
    /// </summary>
    class MemoryTypesTranslator : EnumTranslator
    {
        private MemoryTypesTranslator()
        {
            Add("RAM", MemoryTypes.RAM);
            // EEPROM, EPROM and ROM are added as separate keywords, each with its own member.
            Add("EEPROM", MemoryTypes.EEPROM);
            Add("EPROM", MemoryTypes.EPROM);
            Add("ROM", MemoryTypes.ROM);
            Add("REGISTER", MemoryTypes.Register);
            Add("FLASH", MemoryTypes.Flash);
        }
        static MemoryTypesTranslator mDefault = new MemoryTypesTranslator();
        public static MemoryTypesTranslator Default
        {
            get
            {
                return mDefault;
            }
        }
    }
}
