/*
 * Maps the five index-mode keywords, two direction modes and three alternate modes, to IndexModes
 * members; one instance built by the static initializer is shared through Default.
 */
namespace NORREFEN.A2L.Data.Parser
{
    /// <summary>
    /// convert index mode
    /// </summary>
    class IndexModesTranslator : EnumTranslator
    {
        private IndexModesTranslator()
        {
            Add("COLUMN_DIR", IndexModes.ColumnDirection);
            Add("ROW_DIR", IndexModes.RowDirection);
            // Each ALTERNATE keyword has its own member, so WITH_X and WITH_Y stay distinct.
            Add("ALTERNATE_WITH_X", IndexModes.AlternateWithX);
            Add("ALTERNATE_WITH_Y", IndexModes.AlternateWithY);
            Add("ALTERNATE_CURVES", IndexModes.AlternateCurves);
        }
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
