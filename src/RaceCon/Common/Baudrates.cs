/*
 * Lists CAN bit rates as enum values equal to bits per second. Each value carries a Description
 * attribute that holds its display text.
 */
using System.ComponentModel;

namespace RaceCon.Common
{
   public enum Baudrates : int
   {
      [Description("1 MBit/s")]
      LXCAN_SPEED_1000 = 1000000,

      [Description("800 KBit/s")]
      LXCAN_SPEED_800 = 800000,

      [Description("500 KBit/s")]
      LXCAN_SPEED_500 = 500000,

      [Description("250 KBit/s")]
      LXCAN_SPEED_250 = 250000,

      [Description("125 KBit/s")]
      LXCAN_SPEED_125 = 125000,

      [Description("100 KBit/s")]
      LXCAN_SPEED_100 = 100000,

      /// <summary>
      /// The label truncates the value, so 83300 bit/s shows as 83 KBit/s.
      /// </summary>
      [Description("83 KBit/s")]
      LXCAN_SPEED_83 = 83300,

      [Description("75 KBit/s")]
      LXCAN_SPEED_75 = 75000,

      /// <summary>
      /// Likewise, 62500 bit/s is labelled 62 KBit/s.
      /// </summary>
      [Description("62 KBit/s")]
      LXCAN_SPEED_62 = 62500,

      [Description("50 KBit/s")]
      LXCAN_SPEED_50 = 50000,

      [Description("20 KBit/s")]
      LXCAN_SPEED_20 = 20000,

      [Description("10 KBit/s")]
      LXCAN_SPEED_10 = 10000
   }
}
