namespace NORREFEN.A2L.Data.Parser
{
    /// <summary>
    /// convert axis type
    /// </summary>
    class AxisDescriptionTypesTranslator : EnumTranslator
    {
        private AxisDescriptionTypesTranslator()
        {
            // Each axis keyword maps to the enum member with the identical name.
            Add("STD_AXIS", AxisDescriptionTypes.STD_AXIS);
            Add("FIX_AXIS", AxisDescriptionTypes.FIX_AXIS);
            Add("COM_AXIS", AxisDescriptionTypes.COM_AXIS);
            Add("RES_AXIS", AxisDescriptionTypes.RES_AXIS);
            Add("CURVE_AXIS", AxisDescriptionTypes.CURVE_AXIS);
        }
        /// <summary>
        /// One shared instance. The constructor is private, so this is the only way to get a
        /// translator.
        /// </summary>
        static AxisDescriptionTypesTranslator mDefault = new AxisDescriptionTypesTranslator();
        public static AxisDescriptionTypesTranslator Default
        {
            get
            {
                return mDefault;
            }
        }
    }
}
