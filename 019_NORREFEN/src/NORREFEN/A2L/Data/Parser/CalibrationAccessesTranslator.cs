namespace NORREFEN.A2L.Data.Parser
{
    /// <summary>
    /// convert calibration type
    /// </summary>
    class CalibrationAccessesTranslator : EnumTranslator
    {
        /// <summary>
        /// Each access keyword maps to the enum member with the identical name.
        /// </summary>
        private CalibrationAccessesTranslator()
        {
            Add("CALIBRATION", CalibrationAccesses.CALIBRATION);
            Add("NO_CALIBRATION", CalibrationAccesses.NO_CALIBRATION);
            Add("NOT_IN_MCD_SYSTEM", CalibrationAccesses.NOT_IN_MCD_SYSTEM);
            Add("OFFLINE_CALIBRATION", CalibrationAccesses.OFFLINE_CALIBRATION);
        }
        /// <summary>
        /// One shared instance. The constructor is private, so this is the only way to get a
        /// translator.
        /// </summary>
        static CalibrationAccessesTranslator mDefault = new CalibrationAccessesTranslator();
        public static CalibrationAccessesTranslator Default
        {
            get
            {
                return mDefault;
            }
        }
    }
}
