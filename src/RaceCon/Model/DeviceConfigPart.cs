using System;

namespace RaceCon.Model
{
    /// <summary>
    /// Parts of a device configuration.
    /// </summary>
    [Flags]
    public enum DeviceConfigPart
    {
        /// <summary>
        /// Flags. CompleteDataConfig is 7, the first three parts combined, and All is 15, all four
        /// combined.
        /// </summary>
        None = 0,
        SensorConfig = 1,
        CANInConfig = 2,
        MasterConfig = 4,
        CompleteDataConfig = 7,
        RecordingOrDisplayConfig = 8,
        All = 15,
    }
}
