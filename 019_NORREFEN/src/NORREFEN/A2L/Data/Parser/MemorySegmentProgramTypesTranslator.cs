namespace NORREFEN.A2L.Data.Parser
{
    /// <summary>
    /// convert program type
    /// </summary>
    class MemorySegmentProgramTypesTranslator : EnumTranslator
    {
        /// <summary>
        /// These are the segment-level program types. The memory-layout keywords use a PRG_ prefix
        /// and are mapped by a separate translator.
        /// </summary>
        private MemorySegmentProgramTypesTranslator()
        {
            Add("CODE", MemorySegmentProgramTypes.CODE);
            Add("DATA", MemorySegmentProgramTypes.DATA);
            Add("OFFLINE_DATA", MemorySegmentProgramTypes.OFFLINE_DATA);
            Add("VARIABLES", MemorySegmentProgramTypes.VARIABLES);
            Add("SERAM", MemorySegmentProgramTypes.SERAM);
            Add("RESERVED", MemorySegmentProgramTypes.RESERVED);
            Add("CALIBRATION_VARIABLES", MemorySegmentProgramTypes.CALIBRATION_VARIABLES);
            Add("EXCLUDE_FROM_FLASH", MemorySegmentProgramTypes.EXCLUDE_FROM_FLASH);
        }
        /// <summary>
        /// One shared instance. The constructor is private, so this is the only way to get a
        /// translator.
        /// </summary>
        static MemorySegmentProgramTypesTranslator mDefault = new MemorySegmentProgramTypesTranslator();
        public static MemorySegmentProgramTypesTranslator Default
        {
            get
            {
                return mDefault;
            }
        }
    }
}
