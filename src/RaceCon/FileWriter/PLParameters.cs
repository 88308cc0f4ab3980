/*
 * Defines three enums of numeric codes: raster codes grouped by multiples of 256, and two small
 * zero-based code lists for output devices and protocol types.
 */
using System.Diagnostics.CodeAnalysis;

namespace RaceCon.FileWriter
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public enum PLRasters: ushort
    {
        /// <summary>
        /// The upper byte selects a group and the lower byte an index within it. For example, R5ms
        /// = 256 + 3 = 259, which is upper byte 1 and lower byte 3. RSYNC is 768, RLAP and RLAP_SB
        /// are 1024 and 1025, and RBG is 1280, all within ushort range.
        /// </summary>
        RNone = 0,
        R1us = 1,
        R2us = 2,
        R5us = 3,
        R10us = 4,
        R20us = 5,
        R50us = 6,
        R100us = 7,
        R200us = 8,
        R500us = 9,
        R1ms = 256 + 1,
        R2ms = 256 + 2,
        R5ms = 256 + 3,
        R10ms = 256 + 4,
        R20ms = 256 + 5,
        R50ms = 256 + 6,
        R100ms = 256 + 7,
        R200ms = 256 + 8,
        R500ms = 256 + 9,
        R1s = 256 + 10,
        RSYNC = 512 + 256 + 0,
        RLAP = 512 + 256 + 256 + 0,
        RLAP_SB = 512 + 256 + 256 + 1,
        RBG = 512 + 256 + 256 + 256 + 0,
    }

    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public enum PLOutputDevices
    {
        FILE = 0,
        /// <summary>
        /// Takes the value 1 implicitly, following FILE = 0.
        /// </summary>
        SERIAL,
    }

    public enum PLProtocolTypes
    {
        FILE = 0,
        BOSCHFM,
        WRC
    }

}
