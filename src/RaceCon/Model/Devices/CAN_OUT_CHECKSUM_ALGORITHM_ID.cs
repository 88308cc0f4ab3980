namespace RaceCon.Model.Devices
{
    /// <summary>
    /// The checksum algorithms a logger offers for CAN out messages when its description lists
    /// none. The ids go to the logger with each message; 0 (a message's default) is no checksum.
    /// The numbers are this build's own, in the order the loggers list the algorithms.
    /// </summary>
    public enum CAN_OUT_CHECKSUM_ALGORITHM_ID
    {
        SAE_J1850_XOR = 1,
        SAE_J1850_XOR_INVERTED = 2,
        SUM = 3,
        SUM_INVERTED = 4,
        SUM_WITH_OVERFLOW = 5,
        SAE_J1850_CRC8 = 6,
        _8H2F_CRC8 = 7,
    }
}
