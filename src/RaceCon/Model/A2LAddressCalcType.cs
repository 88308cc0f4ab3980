using System.ComponentModel;

namespace RaceCon.Model
{
    /// <summary>
    /// Defines where the A2L address calculation is done.
    /// </summary>
    public enum A2LAddressCalcType
    {
        /// <summary>
        /// Values 0 and 1 are explicit, since they may be stored; UseWPAddress means the tool
        /// computes addresses.
        /// </summary>
        [Description("By RaceCon")]
        UseWPAddress = 0,

        /// <summary>
        /// The control unit computes addresses itself.
        /// </summary>
        [Description("By ECU")]
        UseRPAddress = 1,
    }
}
