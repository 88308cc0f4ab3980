/*
 * Input data types: signed and unsigned integers of 8, 16 and 32 bits, plus 32-bit float. Their
 * values run from 0 to 6 in the order declared.
 */
using RaceCon.A2L;
using App.Properties;
using System.ComponentModel;
using System.Windows.Forms;

namespace RaceCon.Model.Signals
{
    public enum InputDataTypes
    {
        [Description("8 Bit signed")] SBYTE,
        [Description("8 Bit unsigned")] UBYTE,
        [Description("16 Bit signed")] SSHORT,
        [Description("16 Bit unsigned")] USHORT,
        [Description("32 Bit signed")] SLONG,
        [Description("32 Bit unsigned")] ULONG,
        [Description("32 Bit float")] FLOAT,
    }
}
