/*
 * Collects the unsigned numeric constants of the CPAL layer: a cap on CAN identifiers, consecutive
 * error codes, driver state values and CAN bit rates. Being internal const, their values are built
 * into each use at compile time.
 */
namespace RaceCon.DeviceLayer.Cpal
{
    /// <summary>
    /// Description for Constants.
    /// </summary>
    internal static class CpalConstants
    {
        /// <summary>
        /// Equals the 255-element length that tPcalClient marshals for arCanIds, and the largest
        /// value its byte-typed nCanIdCount can hold.
        /// </summary>
        internal const uint CPAL_MAX_CANID_COUNT = 255;

        /// <summary>
        /// Error codes run from 1 through 13 with no gaps, and none of them is 0.
        /// </summary>
        internal const uint CPAL_ERR_INVALID_PROTINST = 1; 
        internal const uint CPAL_ERR_DRV_DLL_NOT_FORUND = 2; 
        internal const uint CPAL_ERR_DRV_INOPERABLE = 3; 
        internal const uint CPAL_ERR_DRV_HW_OR_DRIVER_NOT_FORUND = 4; 
        internal const uint CPAL_ERR_DRV_OPEN_TIME_OUT = 5; 
        internal const uint CPAL_ERR_DRV_CLOSE_TIME_OUT = 6; 
        internal const uint CPAL_ERR_DRV_STILL_NEEDED = 7; 
        internal const uint CPAL_ERR_DRV_CLOSED = 8; 
        internal const uint CPAL_ERR_CLIENT_PROT_MISMATCH = 9; 
        internal const uint CPAL_ERR_INVALID_CLIENT = 10; 
        internal const uint CPAL_ERR_INVALID_PARAM = 11; 
        internal const uint CPAL_ERR_UNDEFINED = 12; 
        internal const uint CPAL_ERR_NO_MORE_CLIENTS = 13; 

        internal const uint CPAL_DRV_CAN_XXX = 0x1100;
        internal const uint CPAL_DRV_KLINE_XXX = 0x110000;
        internal const uint CPAL_DRV_FATAL = 0x0;
        internal const uint CPAL_DRV_INOPERABLE = 0x1;
        internal const uint CPAL_DRV_INACTIVE = 0x2;
        internal const uint CPAL_DRV_CAN_ACTIVE = 0x100;
        internal const uint CPAL_DRV_KLINE_ACTIVE = 0x10000;

        // CAN Bus speeds
        internal const uint CAN_SPEED_10 = 10000;
        internal const uint CAN_SPEED_20 = 20000;
        /// <summary>
        /// 50 kbit/s; callers get 50000.
        /// </summary>
        internal const uint CAN_SPEED_50 = 50000;
        /// <summary>
        /// Speed names keep only the whole kbit/s part, while the values are in bit/s: CAN_SPEED_62
        /// is 62500 and CAN_SPEED_83 is 83300.
        /// </summary>
        internal const uint CAN_SPEED_62 = 62500;
        internal const uint CAN_SPEED_75 = 75000;
        internal const uint CAN_SPEED_83 = 83300;
        internal const uint CAN_SPEED_100 = 100000;
        internal const uint CAN_SPEED_125 = 125000;
        internal const uint CAN_SPEED_250 = 250000;
        internal const uint CAN_SPEED_500 = 500000;
        internal const uint CAN_SPEED_800 = 800000;
        internal const uint CAN_SPEED_1000 = 1000000;
    }
}
