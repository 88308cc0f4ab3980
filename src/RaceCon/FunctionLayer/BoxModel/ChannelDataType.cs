/*
 * Names the numeric formats a channel value can have, from 8 to 64 bits, whether unsigned, signed
 * or floating point, each with a Description text; UNKNOWN sits last at 8.
 */
using System.ComponentModel;

namespace RaceCon.FunctionLayer.BoxModel
{
  public enum ChannelDataType
  {
    [Description("8 Bit unsigned")]
    BYTE = 0,
    [Description("8 Bit signed")]
    SBYTE = 1,
    [Description("16 Bit unsigned")]
    WORD = 2,
    [Description("16 Bit signed")]
    SWORD = 3,
    [Description("32 Bit unsigned")]
    LONG = 4,
    [Description("32 Bit signed")]
    SLONG = 5,
    [Description("32 Bit float")]
    FLOAT32 = 6,
    [Description("64 Bit float")]
    FLOAT64 = 7,
    [Description("Unkown")]
    UNKNOWN = 8
  }
}
