/*
 * Receives UDP datagrams sent to one multicast group on a fixed port and raises each one as a
 * DatagramReceived event. Start binds a socket on all interfaces with address reuse, joins the
 * group on every active local address that NetworkChangeHelper reports, and arms one asynchronous
 * receive. Each completed receive raises the event and arms the next one while _Run is set. When
 * the active local addresses change, the socket is closed, the code waits for the port to leave
 * the UDP listener table, and a new socket is bound and joined. Stop clears _Run, leaves the group
 * and closes the socket, and Dispose calls Stop.
 */
using System.Net.NetworkInformation;

namespace NORREFEN.Common.Net
{
    # region Using-Directives

    using NORREFEN.Common.Runtime;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Net;
    using System.Net.Sockets;
    using System.Threading;

    #endregion Using-Directives

    public sealed class UdpMulticastReceiveClient : IDisposable
    {
        #region Fields

        /// <summary>
        /// Default for WaitUntilUdpPortFreeTimeout, in milliseconds.
        /// </summary>
        private const int CLIENT_DEFAULT_WAITTIMEOUT = 5000;

        /// <summary>
        /// Local addresses on which the last join pass succeeded; the list is cleared and rebuilt
        /// on every pass.
        /// </summary>
        private List<IPAddress> _JoinedIPAddresses;
        private IPEndPoint _Me;
        private UdpClient _Connection;
        /// <summary>
        /// Set by Start and cleared by Stop; receive callbacks check it to decide whether to read
        /// the datagram and arm the next receive.
        /// </summary>
        private bool _Run;

        #endregion Fields

        #region Constructors

        public UdpMulticastReceiveClient(IPAddress multicastAddress, int port)
        {
            if (multicastAddress == null) throw new ArgumentNullException("multicastAddress");
            if (port < 0 || port > 65535) throw new ArgumentOutOfRangeException("port");

            MulticastAddress = multicastAddress;
            Port = port;
            // Binding to IPAddress.Any means unicast datagrams sent to this port arrive as well as
            // the group traffic.
            _Me = new IPEndPoint(IPAddress.Any, Port);
        }

        [Obsolete("Die Funktionalität lokale Telegramme zu ignorieren wird nicht mehr unterstützt. " +
                  "Die Entscheidung ob diese Telegramme verarbeitet werden sollen, muss von der übergeordneten Schicht getätigt werdnen.",
                  false)]
        public UdpMulticastReceiveClient(IPAddress multicastAddress, int port, bool ignoreLocalTelegrams) : this(multicastAddress, port)
        {
            // ignoreLocalTelegrams is ignored, cannot remove parameter without breaking api
        }

        #endregion Constructors

        #region Events

        public event EventHandler<DatagramReceivedEventArgs> DatagramReceived;

        #endregion Events

        #region Properties

        [Obsolete("Die Funktionalität lokale Telegramme zu ignorieren wird nicht mehr unterstützt. " +
                  "Die Entscheidung ob diese Telegramme verarbeitet werden sollen, muss von der übergeordneten Schicht getätigt werdnen.",
                  false)]
        public bool IgnoreLocalTelegrams { get; }
        public IPAddress MulticastAddress { get; }
        public int Port { get; }

        /// <summary>
        /// Gets or sets the waiting-timeout in ms after the port has been occupied by the last use of the port
        /// </summary>
        public int WaitUntilUdpPortFreeTimeout { get; set; } = CLIENT_DEFAULT_WAITTIMEOUT;

        #endregion Properties

        #region Methods

        private void OnDatagramReceived(byte[] datagram, IPEndPoint sender)
        {
            DatagramReceived?.Invoke(this, new DatagramReceivedEventArgs(datagram, sender));
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!disposing) return;

            Stop();
        }

        /// <summary>
        /// Rebuilds the socket for the new address set: the old one is closed, StartUdpConnection
        /// waits up to WaitUntilUdpPortFreeTimeout ms for the port to leave the listener table, and
        /// the new client is created without subscribing again. Reset then arms a receive on the
        /// new socket; if _Connection was null, Reset swallows the NullReferenceException and
        /// nothing is armed.
        /// </summary>
        private void NetworkChangeHelper_ActiveLocalIPAddressesChanged(object sender, EventArgs e)
        {
            if (_Connection != null)
            {
                _Connection.Close();
                StartUdpConnection(_Me.Port, WaitUntilUdpPortFreeTimeout);
                CreateUdpClient(false);
            }
            Reset();
        }

        public void Start()
        {
            _Run = true;

            // The flag is true when no socket exists yet, so a second Start on a running client
            // only sets _Run again.
            bool hasConnection = (_Connection == null);

            // already connected
            if (!hasConnection) return;

            CreateUdpClient(true);
            Reset();
        }

        public void Stop()
        {
            _Run = false;

            if (_Connection == null) return;

            // Unsubscribing first keeps a network change from rebuilding the socket that is about
            // to be closed.
            NetworkChangeHelper.Instance.ActiveLocalIPAddressesChanged -= NetworkChangeHelper_ActiveLocalIPAddressesChanged;

            // A failure to leave the group is ignored so that the socket is still closed.
            try
            {
                _Connection.DropMulticastGroup(MulticastAddress);
            }
            catch (Exception) { }
            _Connection.Close();
            // Null marks the client as stopped, so a later Start creates a fresh socket.
            _Connection = null;
        }

        private void CreateUdpClient(bool registerForNetworkChanges)
        {
            _Connection = new UdpClient();
            if (!RuntimeEnvironment.IsRunningOnUnix)
            {
                _Connection.ExclusiveAddressUse = false;
            }

            // ReuseAddress must be set before Bind so that other sockets, including one just
            // closed during a rebuild, can share the port.
            _Connection.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);

            _Connection.Client.Bind(_Me);

            JionMulticastGroups(NetworkChangeHelper.Instance.ActiveLocalIPAddresses);

            // Only the first creation from Start subscribes; rebuilds pass false so the handler is
            // not added twice.
            if (!registerForNetworkChanges) return;

            NetworkChangeHelper.Instance.ActiveLocalIPAddressesChanged += NetworkChangeHelper_ActiveLocalIPAddressesChanged;
        }

        private void JionMulticastGroups(IEnumerable<IPAddress> addresses)
        {
            if (_JoinedIPAddresses == null) _JoinedIPAddresses = new List<IPAddress>();

            _JoinedIPAddresses.Clear();

            SocketError socketError;
            const int MAX_DELAY_PER_TRY_SECS = 5;

            foreach (var localAddress in addresses)
            {
                try
                {
                    socketError = SocketError.SocketError;
                    int secondsToWait = 0;

                    // Each address gets up to six attempts, the first without delay and the rest
                    // after sleeps of 1, 2, 3, 4 and 5 seconds. An address that keeps failing
                    // therefore blocks this thread for 15 seconds in total.
                    while (secondsToWait <= MAX_DELAY_PER_TRY_SECS)
                    {
                        bool mustSleep = (secondsToWait > 0);
                        if (mustSleep) Thread.Sleep(secondsToWait * 1000);

                        bool success = JoinMulticastGroup(localAddress, out socketError);

                        if (success)
                        {
                            break;
                        }

                        secondsToWait++;
                    }

                    // After a success the loop breaks with socketError set to Success; after six
                    // failures it holds the last error code and the address is not recorded.
                    if (socketError == SocketError.Success) _JoinedIPAddresses.Add(localAddress);
                }
                catch (Exception)
                {
                    // Ignore exceptions while adding a group. If it fails, we still want to listen
                    // for unicast packages.
                }
            }
        }

        /// <summary>
        /// Join multicast group.
        /// </summary>
        /// <param name="localAddress"></param>
        /// <param name="socketError"></param>
        /// <returns>Returns <c>True</c>, if joining the multicast group was successfull.</returns>
        private bool JoinMulticastGroup(IPAddress localAddress, out SocketError socketError)
        {
            // Only a SocketException is turned into an error code; any other exception reaches the
            // caller's catch, and that address is skipped.
            socketError = SocketError.Success;

            try
            {
                _Connection.JoinMulticastGroup(MulticastAddress, localAddress);
            }
            catch (SocketException exc)
            {
                socketError = exc.SocketErrorCode;
            }

            return (socketError == SocketError.Success);
        }

        private void Reset()
        {
            try
            {
                // The client is passed as state so the callback ends the receive on the socket
                // that started it, even after _Connection has been replaced. Exceptions for a
                // closed or null client are swallowed so that Reset can be called while stopped.
                _Connection.BeginReceive(new AsyncCallback(DataReceived), _Connection);
            }

            catch (ObjectDisposedException) { }
            catch (NullReferenceException) { }
        }

        private void DataReceived(IAsyncResult ar)
        {
            UdpClient connection = ar.AsyncState as UdpClient;

            if (connection == null) return;

            // After Stop, the pending receive completes and is dropped here without calling
            // EndReceive or arming another receive.
            if (!_Run) return;

            bool isDisposed = false;
            try
            {
                IPEndPoint sender = null;

                // EndReceive fills sender with the remote endpoint of the datagram.
                byte[] msg = connection.EndReceive(ar, ref sender);

                OnDatagramReceived(msg, sender);
            }
            catch (ObjectDisposedException)
            {
                /* Occurs when stopping the listener otherwise no action required */
                isDisposed = true;
                return;
            }
            catch (Exception exception)
            {
                // Other failures, including exceptions thrown by event handlers, are traced only
                // while running; the finally block still arms the next receive.
                if (_Run)
                {
                    Trace.TraceError("UdpMulticastReceiveClient DataReceived Exception: " + exception.ToString());
                    return;
                }
                else
                {
                    return;
                }
            }

            finally
            {
                // Arms exactly one new receive per completed one, unless the client has stopped or
                // this socket was closed.
                if (_Run && !isDisposed) Reset();
            }
        }

        /// <summary>
        /// Blocks the calling thread until no active UDP listener on the machine uses the port, or
        /// until maxWaitTimeMs has elapsed.
        /// </summary>
        private static void StartUdpConnection(int port, int maxWaitTimeMs)
        {
            if (port < 0 || port > 65535) throw new ArgumentOutOfRangeException("port");

            Stopwatch sw = null;
            bool startSw = (maxWaitTimeMs > 0);
            if (startSw) sw = Stopwatch.StartNew();

            IPGlobalProperties properties = IPGlobalProperties.GetIPGlobalProperties();

            while (true)
            {
                IPEndPoint[] udpConnections = properties.GetActiveUdpListeners();

                bool isPortFree = true;

                for (int i = 0; (i < udpConnections.Length && isPortFree); i++)
                {
                    IPEndPoint connection = udpConnections[i];

                    // A listener on this port counts as occupied whatever local address it is
                    // bound to.
                    if (connection.Port != port) continue;

                    /* no more polling required, another service is running on the local machine */
                    isPortFree = false;
                    continue;
                }

                if (isPortFree) break;

                // Polls the listener table every millisecond until the port no longer appears or
                // maxWaitTimeMs has passed; with maxWaitTimeMs of zero or less there is no
                // stopwatch and the loop does not keep waiting.
                Thread.Sleep(1);

                if (!startSw) break;
                if (sw.ElapsedMilliseconds >= maxWaitTimeMs) break;
            } // while (true)

            if (startSw) sw.Stop();
        }

        #endregion Methods
    }
}
