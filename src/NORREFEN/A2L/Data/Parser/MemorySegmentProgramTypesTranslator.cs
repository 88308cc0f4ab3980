/*
 * Maps the eight memory-segment program-type keywords, from CODE and DATA to EXCLUDE_FROM_FLASH,
 * to MemorySegmentProgramTypes members, one member per keyword; Default returns the single
 * instance built by the static initializer.
 */
namespace NORREFEN.A2L.Data.Parser
{
    /// <summary>
    /// convert program type
    /// </summary>
    class MemorySegmentProgramTypesTranslator : EnumTranslator
    {
        private MemorySegmentProgramTypesTranslator()
        {
            // Unprefixed keywords such as CODE here differ from the PRG_CODE form used for
            // memory-layout program types, which have their own translator.
            Add("CODE", MemorySegmentProgramTypes.Code);
            Add("DATA", MemorySegmentProgramTypes.Data);
            Add("OFFLINE_DATA", MemorySegmentProgramTypes.OfflineData);
            Add("VARIABLES", MemorySegmentProgramTypes.Variables);
            Add("SERAM", MemorySegmentProgramTypes.Seram);
            Add("RESERVED", MemorySegmentProgramTypes.Reserved);
            Add("CALIBRATION_VARIABLES", MemorySegmentProgramTypes.CalibrationVariables);
            Add("EXCLUDE_FROM_FLASH", MemorySegmentProgramTypes.ExcludeFromFlash);
        }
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
