/*
 * Read-only layout of a CAN output signal: name, bit or byte representation, signal type, start
 * position, length and byte order.
 */
using RaceCon.A2L;
using System;

namespace RaceCon.Model.Signals
{
    interface ICanOutElement
    {
        string Name { get; }
        BitOrByteType Representation { get; }
        CanBus.CanSignalTypes SignalType { get; }
        UInt16 StartPosition { get; }
        byte DataLength { get; }
        ByteOrders ByteOrder { get; }
    }
}
