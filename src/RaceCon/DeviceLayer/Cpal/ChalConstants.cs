namespace RaceCon.DeviceLayer.Cpal
{
    /// <summary>
    /// Constants required by CHAL.
    /// </summary>
    internal static class ChalConstants
    {
        /// <summary>
        /// Same limit as CPAL_MAX_CANID_COUNT, but typed as int.
        /// </summary>
        internal const int CHAL_MAX_CANID_COUNT = 255;
    }
}
