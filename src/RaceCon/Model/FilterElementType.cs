/*
 * Holds combinable filter flags. Each member is a distinct power of two, from 1 up to 524288, for
 * example Channel | Macro = 4097.
 */
using System;

namespace RaceCon.Model
{
    /// <summary>
    /// Element types used for filtering.
    /// </summary>
    [Flags]
    public enum FilterElementType
    {
        /// <summary>
        /// Unfiltered is zero, so HasFlag(Unfiltered) is true for every value.
        /// </summary>
        Unfiltered = 0,
        Channel = 1,
        ChannelCANIN = 2,
        CANMessage = 4,
        PinChannelMsi = 8,
        CharacteristicSINGLE = 16,
        CharacteristicASCII = 32,
        CharacteristicVALBLK = 64,
        CharacteristicCURVE = 128,
        CharacteristicMAP = 256,
        SensorAnalog = 512,
        SensorFrequency = 1024,
        SensorComputed = 2048,
        Macro = 4096,
        DisplayElement = 8192,
        MeasurementElement = 16384,
        LoggingChannel = 32768,
        TelemetryChannel = 65536,
        MenuChannel = 131072,
        Event = 262144,
        EventChannel = 524288,
    }
}
