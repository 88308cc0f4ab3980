/*
 * Enums for telemetry settings: modes, hardware types, baud rates and communication types.
 */
using RaceCon.Common;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.Model.Signals;
using System.ComponentModel;

namespace RaceCon.Model.Devices
{
    #region Enums
    public enum TeleModes
    {
        Fast,
        Slow,
        None
    }

    public enum TelemetryType
    {
        FM40,
        Generic,
        LTE65
    }

    public enum TelemetryBaudRates
    {
        /// <summary>
        /// Each baud rate's value is its bits per second, and its Description shows that number
        /// divided by 1000, so 9600 reads 9.6.
        /// </summary>
        [Description("9.6")]
        Baudrate_9600 = 9600,

        [Description("19.2")]
        Baudrate_19200 = 19200,

        [Description("38.4")]
        Baudrate_38400 = 38400,

        [Description("57.6")]
        Baudrate_57600 = 57600,

        [Description("115.2")]
        Baudrate_115200 = 115200,
    }

    public enum TelemetryCommType
    {
        RS232,
        /// <summary>
        /// GSM is the only communication type that carries a Description.
        /// </summary>
        [Description("GSM via RS232")]
        GSM,
        Ethernet,
        PPM2
    }
    #endregion

}
