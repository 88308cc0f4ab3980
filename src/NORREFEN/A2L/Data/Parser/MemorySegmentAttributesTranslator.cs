/*
 * Maps the INTERN and EXTERN segment-attribute keywords to MemorySegmentAttributes members; the
 * private constructor and static field leave Default as the only instance.
 */
namespace NORREFEN.A2L.Data.Parser
{
    /// <summary>
    /// convert memory segment attribute
    /// </summary>
    class MemorySegmentAttributesTranslator : EnumTranslator
    {
        private MemorySegmentAttributesTranslator()
        {
            // This constructor registers just these two keywords.
            Add("INTERN", MemorySegmentAttributes.Intern);
            Add("EXTERN", MemorySegmentAttributes.Extern);
        }
        static MemorySegmentAttributesTranslator mDefault = new MemorySegmentAttributesTranslator();
        public static MemorySegmentAttributesTranslator Default
        {
            get
            {
                return mDefault;
            }
        }
    }
}
