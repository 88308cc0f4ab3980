/*
 * Math output widths whose values step by 2; FLOAT at 6 goes past OutputDataTypes, which stops at
 * 32-bit integers.
 */
using RaceCon.A2L;
using App.Properties;
using System.ComponentModel;

namespace RaceCon.Model.Signals
{
    public enum OutputDataTypeMath
    {
        [Description("8 Bit")] SBYTE = 0,
        [Description("16 Bit")] SSHORT = 2,
        [Description("32 Bit")] SLONG = 4,
        [Description("32 Bit Float")] FLOAT = 6
    }
}
