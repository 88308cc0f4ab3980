/*
 * CAN frame formats: CAN 2.0B, CAN FD, and CAN FD with BRS.
 */
using System.ComponentModel;

namespace RaceCon.Model.Signals
{
    public enum FrameType
    {
        [Description("CAN 2.0B")]
        CAN20,
        [Description("CAN FD")]
        FD,
        [Description("CAN FD (BRS)")]
        FD_BRS
    }
}
