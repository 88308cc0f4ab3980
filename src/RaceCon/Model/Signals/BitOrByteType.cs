/*
 * Whether a representation counts in bytes or in bits.
 */
using System.ComponentModel;

namespace RaceCon.Model.Signals
{
    public enum BitOrByteType
    {
        [Description("Byte")]
        BYTE,
        [Description("Bit")]
        BIT
    }
}
