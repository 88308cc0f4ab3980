/*
 * Byte codes for how a CAN output value is formed; no member takes 0x02.
 */
using RaceCon.A2L;
using System.Xml.Serialization;

namespace RaceCon.Model.Signals
{
    public enum CANOutType : byte
    {
        Linked = 0x00,
        Constant = 0x01,
        Counter = 0x03,
        Checksum = 0x04
    }
}
