/*
 * Packs three 32-bit values (on/off flag, idle time before the first probe, probe interval) into a
 * 12-byte buffer and passes it to Socket.IOControl with KeepAliveValues. The TcpClient overload
 * forwards its underlying socket.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Net.Sockets;
using System;

namespace NORREFEN.Common.Net
{
    public static class SocketExtensions
    {
        public static void SetSocketKeepAliveValues(this Socket socket, bool active, int keepAliveTime, int keepAliveInterval)
        {
            // Trying to set TCP keep alive value through socket options
            uint dummy = 0;
            // 3 dwords: on, timeout, interval
            byte[] outValue = new byte[Marshal.SizeOf(dummy) * 3];

            // Values are written in machine byte order at offsets 0, 4 and 8. A negative time
            // wraps to a large unsigned value through the cast.
            BitConverter.GetBytes((uint)(active ? 1 : 0)).CopyTo(outValue, 0);
            BitConverter.GetBytes((uint)keepAliveTime).CopyTo(outValue, Marshal.SizeOf(dummy));
            BitConverter.GetBytes((uint)keepAliveInterval).CopyTo(outValue, Marshal.SizeOf(dummy) * 2);

            // No output buffer is passed because this control code returns no data.
            socket.IOControl(IOControlCode.KeepAliveValues, outValue, null);
        }

        public static void SetSocketKeepAliveValues(this TcpClient client, bool active, int keepAliveTime, int keepAliveInterval)
        {
            SetSocketKeepAliveValues(client.Client, active, keepAliveTime, keepAliveInterval);
        }
    }
}
