namespace RaceCon.DeviceLayer.XCP
{
    using System;
    using System.Collections.Generic;

    using RaceCon.A2L;

    /// <summary>
    /// Transport abstraction for XCP over CAN or IP; replies arrive through OnReceived, not from
    /// Send.
    /// </summary>
    public interface IDataProvider : IDisposable
    {
        // destination address of message in CAN-ID or IP address
        Frame Send(IList<byte> data, XCPConfiguration config, uint idOffset = 0);

        // onReceive - processing method
        event EventHandler<DataArgs> OnReceived;

        /// <summary>
        /// The XCP payload begins this many bytes into the received frame, after the transport
        /// header.
        /// </summary>
        int PayloadOffset { get; } // Offset in PDU frame
        string Src { get; } // source address of message
        string Dst { get; } // destination address of message
    }
}
