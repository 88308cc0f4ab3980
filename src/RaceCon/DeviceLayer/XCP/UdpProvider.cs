namespace RaceCon.DeviceLayer.XCP
{
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Net.Sockets;
    using System.Threading;

    using RaceCon.A2L;

    /// <summary>
    /// XCP on UDP: each packet travels in one datagram behind a four-byte header, the packet
    /// length and a counter (both 16 bit, least significant byte first), to the device's address
    /// and port from the configuration.
    /// </summary>
    public sealed class UdpProvider : IDataProvider
    {
        private const int HeaderLength = 4;

        private readonly UdpClient mClient;
        private readonly IPEndPoint mDevice;
        private readonly Thread mReceiver;
        private ushort mCounter;
        private volatile bool mDisposed;

        public UdpProvider(XCPConfiguration config)
        {
            // Parse takes a literal address only; host names throw here.
            mDevice = new IPEndPoint(IPAddress.Parse(config.IPAddress), config.Port);
            // Bound to any local address of the device's family, on a port the system picks.
            mClient = new UdpClient(new IPEndPoint(mDevice.AddressFamily == AddressFamily.InterNetworkV6 ? IPAddress.IPv6Any : IPAddress.Any, 0));
            // Background, so the receive loop does not keep the process alive.
            mReceiver = new Thread(Receive) { IsBackground = true, Name = "XCP on UDP " + mDevice };
            mReceiver.Start();
        }

        public event EventHandler<DataArgs> OnReceived;

        public int PayloadOffset => HeaderLength;

        public string Src => mClient.Client.LocalEndPoint?.ToString() ?? string.Empty;

        public string Dst => mDevice.ToString();

        public Frame Send(IList<byte> data, XCPConfiguration config, uint idOffset = 0)
        {
            var datagram = new byte[HeaderLength + data.Count];
            // The length counts the packet without its header, e.g. an 8-byte packet starts 08 00.
            datagram[0] = (byte)data.Count;
            datagram[1] = (byte)(data.Count >> 8);
            datagram[2] = (byte)mCounter;
            datagram[3] = (byte)(mCounter >> 8);
            // Counts 65535, 0, 1 on the wire.
            mCounter++;
            data.CopyTo(datagram, HeaderLength);
            mClient.Send(datagram, datagram.Length, mDevice);
            // The frame keeps the header so readers find the counter in the two bytes before
            // offset 4.
            return new Frame(datagram, HeaderLength);
        }

        /// <summary>A datagram may hold several packets, each behind its own header.</summary>
        private void Receive()
        {
            var from = new IPEndPoint(IPAddress.Any, 0);
            while (!mDisposed)
            {
                byte[] datagram;
                try
                {
                    datagram = mClient.Receive(ref from);
                }
                catch (Exception) when (mDisposed)
                {
                    return;
                }
                catch (SocketException)
                {
                    // Other socket errors skip to the next datagram instead of ending the thread.
                    continue;
                }
                var frames = new List<Frame>();
                // A zero length or a packet running past the end stops parsing the rest of the
                // datagram; e.g. 4+8+4+2 bytes give frames of 12 and 6.
                for (int i = 0; i + HeaderLength < datagram.Length;)
                {
                    int length = datagram[i] | datagram[i + 1] << 8;
                    if (length == 0 || i + HeaderLength + length > datagram.Length)
                        break;
                    // Each frame gets its own copy with its header, so offset 4 holds for every
                    // packet.
                    var packet = new byte[HeaderLength + length];
                    Array.Copy(datagram, i, packet, 0, packet.Length);
                    frames.Add(new Frame(packet, HeaderLength));
                    i += packet.Length;
                }
                if (frames.Count > 0)
                    OnReceived?.Invoke(this, new DataArgs(frames));
            }
        }

        public void Dispose()
        {
            // Set before Close, so the exception Close causes is recognised as shutdown.
            mDisposed = true;
            mClient.Close();
        }
    }
}
