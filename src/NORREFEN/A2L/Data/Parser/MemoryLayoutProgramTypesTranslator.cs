namespace NORREFEN.A2L.Data.Parser
{
    /// <summary>
    /// convert program type for memory layout
    /// </summary>
    class MemoryLayoutProgramTypesTranslator : EnumTranslator
    {
        /// <summary>
        /// The keyword strings must match the file's spelling exactly; each one maps to its enum
        /// member.
        /// </summary>
        private MemoryLayoutProgramTypesTranslator()
        {
            Add("PRG_CODE", MemoryLayoutProgramTypes.Code);
            Add("PRG_DATA", MemoryLayoutProgramTypes.Data);
            Add("PRG_RESERVED", MemoryLayoutProgramTypes.Reserved);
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
