/*
 * Maps device names to numeric ids. Several names share one value: 35, 36 and 37 each appear more
 * than once.
 */
using System.ComponentModel;

namespace RaceCon.Model
{
    /// <summary>
    /// Device ids.
    /// </summary>
    public enum DevicePids
    {
        UK = 0,
        MS24IP = 3,
        ED350 = 4,
        PBX90_B = 6,
        PBX90 = 7,
        BYPASS = 8,
        PDB_PSUF1 = 9,
        EngECU = 10,
        ECU1 = 11,
        ECU2 = 12,
        ECU3 = 13,
        ECU4 = 14,
        /// <summary>
        /// Because these values repeat, a switch cannot have case labels for both names. Turning
        /// the number back into a name returns only one of them.
        /// </summary>
        PLMS55 = 35,
        C50 = 34,
        DDU8 = 36,
        DDUS2Plus = 37,
        CASM3 = 38,
        MS6_MS7_LOGGER = 35,
        VCU_LOGGER = 39,
        DDU7 = 36,
        DDU9 = 37,
        DDU10 = 36,

        /// <summary>
        /// Descriptions give the mounting position text for each M60 id, from 40 to 47.
        /// </summary>
        [Description("Front left")]
        M60_FL = 40,

        [Description("Front right")]
        M60_FR = 41,

        [Description("Rear left")]
        M60_RL = 42,

        [Description("Rear right")]
        M60_RR = 43,

        [Description("Front")]
        M60_F = 44,

        [Description("Rear")]
        M60_R = 45,

        [Description("Center")]
        M60_C = 46,

        [Description("Gearbox")]
        M60_GB = 47,
    }
}
