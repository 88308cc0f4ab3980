namespace NORREFEN.A2L.Data.Parser
{
    /// <summary>
    /// convert monotony
    /// </summary>
    class MonotoniesTranslator : EnumTranslator
    {
        private MonotoniesTranslator()
        {
            // Monotonic and strictly monotonic variants are mapped, each in both increasing and
            // decreasing directions.
            Add("MON_INCREASE", Monotonies.MON_INCREASE);
            Add("MON_DECREASE", Monotonies.MON_DECREASE);
            Add("STRICT_INCREASE", Monotonies.STRICT_INCREASE);
            Add("STRICT_DECREASE", Monotonies.STRICT_DECREASE);

        }
        /// <summary>
        /// Shared single instance, built when the class is first used.
        /// </summary>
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
