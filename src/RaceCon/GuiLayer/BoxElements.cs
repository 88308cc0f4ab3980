/*
 * Lists the device and element kinds that can appear in a box. No member has an explicit value, so
 * each value is its zero-based position: BT60 is 0 and C50 is 1. Inserting or reordering members
 * shifts the value of every later member.
 */
using System.ComponentModel;

namespace RaceCon.GuiLayer
{
    public enum BoxElements
    {
        BT60,

        C50,

        C60,

        C65,

        C70,

        C80,

        MS15,

        MS15Sport,

        MS3Sport,

        MS4Sport,

        MS50,

        MS52,

        MS24,

        MS51,

        /// <summary>
        /// The Description attribute supplies a dotted display name, MS5.5, that the identifier
        /// cannot contain.
        /// </summary>
        [Description("MS5.5")]
        MS55,

        [Description("MS5.6")]
        MS56,
        MS6,
        MS7,
        MS58,

        CustomEcu,

        DDU7,

        DDU8,

        Telemetry,

        M60,

        [Description("MSI-60")]
        MSI60,

        AnalogMeasurement,

        MultiPointAdjustment,

        Revolution,

        Speed,

        Distance,

        DigitalInput,

        GroupAdjustment,

        NumericMedium,

        NumericLarge,

        Bargraph,

        LT4,

        PDBDevice,

        PSU_F1,

        PSU,

        BypassECU,

        PBX90,

        PBX190,

        DDUS2Plus,

        MS25Sport,

        DDU9,

        DDU10,

        DDU11,

        CG65,

        MS46,

        [Description("CAS-M3")]
        CASM3,
        VCU,
        [Description("MS24-IP")]
        MS24IP,
        SimDevice,

        ED350,

        MCU4,
        CG3,
    };
}
