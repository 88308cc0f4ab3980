namespace NORREFEN.A2L.Data.Parser
{
    /// <summary>
    /// convert program type for memory layout
    /// </summary>
    class MemoryLayoutProgramTypesTranslator : EnumTranslator
    {
        /// <summary>
        /// The keyword strings must match the file's spelling exactly; each one maps to the enum
        /// member of the same name.
        /// </summary>
        private MemoryLayoutProgramTypesTranslator()
        {
            Add("PRG_CODE", MemoryLayoutProgramTypes.PRG_CODE);
            Add("PRG_DATA", MemoryLayoutProgramTypes.PRG_DATA);
            Add("PRG_RESERVED", MemoryLayoutProgramTypes.PRG_RESERVED);
        }

        /// <summary>
        /// Built once when the class is first used and shared by every caller.
        /// </summary>
        static MemoryLayoutProgramTypesTranslator mDefault = new MemoryLayoutProgramTypesTranslator();
        public static MemoryLayoutProgramTypesTranslator Default
        {
            get
            {
                return mDefault;
            }
        }
    }
}
