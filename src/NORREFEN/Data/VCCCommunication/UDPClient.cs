using System;
using System.Net;
using System.Net.Sockets;

namespace NORREFEN.Data.VCCCommunication
{
    /// <summary>
    /// A UDP socket on one communication port, shared by UDPConnectionHandling; it raises
    /// DatagramReceived for every datagram that arrives.
    /// </summary>
    internal sealed class UDPClient : IDisposable
    {
        private readonly UdpClient _client;

        public int CommunicationPort { get; }

        public event EventHandler<UdpReceivedDataEventArgs> DatagramReceived;

        public bool DatagramReceivedHandlersAttached { get { return DatagramReceived != null; } }

        public UDPClient(int communicationPort, bool useMulticast)
        {
            CommunicationPort = communicationPort;
            _client = new UdpClient();
            // ReuseAddress is set before Bind, so other sockets can bind the same port alongside
            // this one.
            _client.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            _client.EnableBroadcast = useMulticast;
            _client.Client.Bind(new IPEndPoint(IPAddress.Any, communicationPort));
            _client.BeginReceive(OnReceive, null);
        }

        private void OnReceive(IAsyncResult result)
        {
            IPEndPoint remote = null;
            byte[] data;
            try
            {
                data = _client.EndReceive(result, ref remote);
            }
            catch (ObjectDisposedException)
            {
                // Dispose closes the socket, which ends the pending receive with
                // ObjectDisposedException; the loop stops here without asking for another
                // datagram.
                return;
            }
            catch (SocketException)
            {
                // A failed receive drops only this datagram; the receive below is still started,
                // so listening goes on.
                data = null;
            }
            if (data != null)
                DatagramReceived?.Invoke(this, new UdpReceivedDataEventArgs(data, remote));
            try
            {
                // Only one receive is pending at a time, so handlers run one after another and a
                // slow handler delays the next datagram.
                _client.BeginReceive(OnReceive, null);
            }
            catch (ObjectDisposedException)
            {
            }
        }

        public void Dispose()
        {
            _client.Close();
        }
    }
}
