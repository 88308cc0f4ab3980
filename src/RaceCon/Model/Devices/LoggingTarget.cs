/*
 * Byte-sized logging destination: partition 1 together with USB, or partition 2.
 */
using System.ComponentModel;

namespace RaceCon.Model.Devices
{
    public enum LoggingTarget : byte
    {
        [Description("Partition 1 and USB")]
        Part1AndUsb = 0,

        [Description("Partition 2")]
        Part2 = 1
    }
}
