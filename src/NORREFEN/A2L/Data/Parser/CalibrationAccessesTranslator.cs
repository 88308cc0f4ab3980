/*
 * Maps the calibration-access keywords to CalibrationAccesses members through the EnumTranslator
 * base; the private constructor fills the table once and Default shares it.
 */
namespace NORREFEN.A2L.Data.Parser
{
    /// <summary>
    /// convert calibration type
    /// </summary>
    class CalibrationAccessesTranslator : EnumTranslator
    {
        /// <summary>
        /// Each access keyword maps to its enum member.
        /// </summary>
        private CalibrationAccessesTranslator()
        {
            Add("CALIBRATION", CalibrationAccesses.Calibration);
            Add("NO_CALIBRATION", CalibrationAccesses.NoCalibration);
            Add("NOT_IN_MCD_SYSTEM", CalibrationAccesses.NotInMcdSystem);
            Add("OFFLINE_CALIBRATION", CalibrationAccesses.OfflineCalibration);
        }
        /// <summary>
        /// The static initializer builds the single instance before Default is first read, so every
        /// caller gets the same filled table.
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
