namespace NORREFEN.A2L.Data.Parser
{
    /// <summary>
    /// convert index mode
    /// </summary>
    class IndexModesTranslator : EnumTranslator
    {
        /// <summary>
        /// Five layouts are mapped here, covering column and row direction plus the alternating
        /// modes.
        /// </summary>
        private IndexModesTranslator()
        {
            Add("COLUMN_DIR", IndexModes.COLUMN_DIR);
            Add("ROW_DIR", IndexModes.ROW_DIR);
            Add("ALTERNATE_WITH_X", IndexModes.ALTERNATE_WITH_X);
            Add("ALTERNATE_WITH_Y", IndexModes.ALTERNATE_WITH_Y);
            Add("ALTERNATE_CURVES", IndexModes.ALTERNATE_CURVES);
        }
        /// <summary>
        /// One shared instance. The constructor is private, so this is the only way to get a
        /// translator.
        /// </summary>
        static IndexModesTranslator mDefault = new IndexModesTranslator();
        public static IndexModesTranslator Default
        {
            get
            {
                return mDefault;
            }
        }
    }
}
