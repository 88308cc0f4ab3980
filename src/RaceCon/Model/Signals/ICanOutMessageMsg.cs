/*
 * Declares read-only views of a CAN output signal set up in a dialog. The base view carries the
 * source type, bit layout, byte order, name, constant value, checksum and counter range, and the
 * channel view adds a linked channel, factor, offset, sign and quantization flags.
 */
using System;
using System.Xml.Serialization;
using RaceCon.Common;
using RaceCon.FunctionLayer.BoxModel.Definitions.Xml;
using System.Windows.Forms;
using RaceCon.GuiLayer;
using RaceCon.A2L;
using RaceCon.DeviceLayer;

namespace RaceCon.Model.Signals
{
    /// <summary>
    /// Extends IDisposable, so whoever holds one disposes it after reading the values.
    /// </summary>
    public interface ICanOutBaseDlg : IDisposable
    {
        CANOutChannelSourceType SourceType { get; }

        BitOrByteType Representation { get; }

        CanBus.CanSignalTypes SignalType { get; }

        byte Start { get; }

        byte Length { get; }

        byte RightShift { get; }

        ByteOrders ByteOrder { get; }

        string CanOutName { get; }

        UInt64 CanOutValue { get; }

        Byte ChecksumId { get; }

        UInt32 CounterStart { get; }

        UInt32 CounterEnd { get; }
    }

    public interface ICanOutChannelDlg : ICanOutBaseDlg
    {
        Channel Channel { get; }
        Boolean ForceQuantization { get; }
        Double Factor { get; }
        Double Offset { get; }

        Boolean Signed { get; }
    }
}
