/*
 * Maps the four monotony keywords, two plain and two strict, to Monotonies members; a single
 * instance, filled once by the private constructor, is shared through Default.
 */
namespace NORREFEN.A2L.Data.Parser
{
    /// <summary>
    /// convert monotony
    /// </summary>
    class MonotoniesTranslator : EnumTranslator
    {
        private MonotoniesTranslator()
        {
            Add("MON_INCREASE", Monotonies.MonotonyIncrease);
            Add("MON_DECREASE", Monotonies.MonotonyDescrease);
            // The strict keywords map to their own members, separate from the MON_ pair.
            Add("STRICT_INCREASE", Monotonies.StrictIncrease);
            Add("STRICT_DECREASE", Monotonies.StrictDecrease);

        }
        static MonotoniesTranslator mDefault = new MonotoniesTranslator();
        public static MonotoniesTranslator Default
        {
            get
            {
                return mDefault;
            }
        }
    }
}
