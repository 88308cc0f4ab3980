/*
 * Signed output widths of 8, 16 and 32 bits, valued 0, 2 and 4.
 */
using RaceCon.A2L;
using System.ComponentModel;

namespace RaceCon.Model.Signals
{
    public enum OutputDataTypes
    {
        [Description("8 Bit")] SBYTE = 0,
        [Description("16 Bit")] SSHORT = 2,
        [Description("32 Bit")] SLONG = 4
    }
}
