/*
 * Maps four CAN baud rates, each with display text, to codes from 0x00 to 0x05 rather than to bit
 * rates; 0x02 and 0x04 are unused.
 */
using System.ComponentModel;

namespace RaceCon.Common
{
   public enum CanBusBaudRate
   {
      [Description("1 MBaud")]
      _1000 = 0x00,
      [Description("500 kBaud")]
      _500 = 0x01,
      [Description("250 kBaud")]
      _250 = 0x03,
      [Description("125 kBaud")]
      _125 = 0x05
   };
}
