/*
 * Maps the axis-description keywords, such as STD_AXIS or COM_AXIS, to AxisDescriptionTypes
 * members through the EnumTranslator base, and shares one filled instance through Default.
 */
namespace NORREFEN.A2L.Data.Parser
{
    /// <summary>
    /// convert axis type
    /// </summary>
    class AxisDescriptionTypesTranslator : EnumTranslator
    {
        /// <summary>
        /// Private, so Default, built once by the static initializer, holds the only instance.
        /// </summary>
        private AxisDescriptionTypesTranslator()
        {
            // Each axis keyword maps to its enum member.
            Add("STD_AXIS", AxisDescriptionTypes.StandardAxis);
            Add("FIX_AXIS", AxisDescriptionTypes.FixedAxis);
            Add("COM_AXIS", AxisDescriptionTypes.GroupAxis);
            Add("RES_AXIS", AxisDescriptionTypes.RescaleAxis);
            Add("CURVE_AXIS", AxisDescriptionTypes.CurveAxis);
        }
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
