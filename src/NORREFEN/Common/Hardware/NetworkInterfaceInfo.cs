using NORREFEN.Common.Net;
using NORREFEN.Common.Threading;
using NORREFEN.Common.Assistant;
using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;

namespace NORREFEN.Common.Hardware
{
    /// <summary>
    /// Monitors single network interface utilization.
    /// </summary>
    public sealed class NetworkInterfaceInfo : IDisposable
    {
        #region Public members

        /// <summary>
        /// Gets received bytes per last second.
        /// </summary>
        public long BytesReceivedPerSecond { get; private set; }

        /// <summary>
        /// Gets sent bytes per last second.
        /// </summary>
        public long BytesSentPerSecond { get; private set; }

        /// <summary>
        /// Network interface.
        /// </summary>
        public NetworkInterface Interface { get; private set; }

        /// <summary>
        /// Current IP address.
        /// </summary>
        public IPAddress IpAddress { get; private set; }

        /// <summary>
        /// Name of instance.
        /// </summary>
        public string Name
        {
            get { return Interface.Description; }
        }

        /// <summary>
        /// MAC address.
        /// </summary>
        public PhysicalAddress PhysicalAddress
        {
            get { return Interface.GetPhysicalAddress(); }
        }

        /// <summary>
        /// Gets receive bandwidth percentage.
        /// </summary>
        public float ReceiveBandwidthPercentage { get; private set; }

        /// <summary>
        /// Gets send bandwidth percentage.
        /// </summary>
        public float SendBandwidthPercentage { get; private set; }

        /// <summary>
        /// Current network interface speed in bits.
        /// <para />
        /// Keep in mind that this is the MAXIMUM speed. The card may be
        /// dynamically changing speeds to deal with changing network conditions.
        /// </summary>
        public long Speed { get { return Interface.Speed; } }

        /// <summary>
        /// Object construction.
        /// </summary>
        /// <param name="networkInterface">Network interface to monitor.</param>
        public NetworkInterfaceInfo(NetworkInterface networkInterface)
        {
            // Interface must be non-null. Name, Speed and PhysicalAddress all read it, and the
            // thread name uses Name.
            if (networkInterface == null)
            {
                throw new ArgumentNullException("networkInterface");
            }

            Interface = networkInterface;

            // This runs after Interface is assigned, because StartRefreshThread reads Name.
            InitializeNetworkInformation();
        }

        /// <summary>
        /// Gets interface name.
        /// </summary>
        public override string ToString() { return Name; }

        #endregion

        #region Private members

        /// <summary>
        /// Calculates percentage from given value according to information
        /// network interface bandwidth.
        /// </summary>
        private float CalculatePercentage(long value)
        {
            // Speed is in bits per second and value is in bytes, hence the factor of 8. Example:
            // Speed 100,000,000 and value 1,250,000 give 1.25 * 8 = 10%. When Speed is 0, float
            // division gives infinity or NaN instead of an exception.
            return (100F / Speed * value) * 8;
        }

        /// <summary>
        /// Initializes NetworkInformation class.
        /// </summary>
        private void InitializeNetworkInformation()
        {
            // Obtaining IP address
            IpAddress_ActiveLocalIPAddressesChanged(this, EventArgs.Empty);

            // Start a thread that runs constantly until disposing.
            StartRefreshThread();
        }

        /// <summary>
        /// Obtains single network interface IP address.
        /// </summary>
        private void IpAddress_ActiveLocalIPAddressesChanged(object sender, EventArgs e)
        {
            // This method is also the event handler. Removing it before adding keeps exactly one
            // subscription however often it runs.
            NetworkChangeHelper.Instance.ActiveLocalIPAddressesChanged -= IpAddress_ActiveLocalIPAddressesChanged;

            NetworkChangeHelper.Instance.ActiveLocalIPAddressesChanged += IpAddress_ActiveLocalIPAddressesChanged;

            try
            {
                // First throws on an empty list. The catch then sets IPAddress.None.
                IpAddress = NetworkChangeHelper.Instance.ActiveLocalIPAddresses.First();
            }
            catch (Exception ex)
            {
                IpAddress = IPAddress.None;
                Trace.TraceWarning(MessageAssistant.ToErrorMessage("Cannot get IP address of single network interface.", ex));
            }
        }

        private Thread refreshingThread;

        /// <summary>
        /// Represents a thread that is updating network interface values
        /// periodically.
        /// </summary>
        private void StartRefreshThread()
        {
            refreshingThread = new Thread(RefreshThreadEntryPoint);
            refreshingThread.Name = "Hardware NetworkInterfaceInfo refresh thread. Computer hardware " + Name;
            refreshingThread.Priority = ThreadPriority.BelowNormal;
            utilizationRefreshThreadRunning = true;
            refreshingThread.Start();
        }

        bool utilizationRefreshThreadRunning = false;

        /// <summary>
        /// Thread entry point.
        /// </summary>
        private void RefreshThreadEntryPoint()
        {
            IPv4InterfaceStatistics statisticsOld;
            IPv4InterfaceStatistics statisticsNew;
            const int msRefreshInterval = 1000;

            while (true)
            {
                try
                {
                    // These are cumulative counters. Two snapshots taken one interval apart give
                    // bytes per second as their difference.
                    statisticsOld = Interface.GetIPv4Statistics();

                    Thread.Sleep(msRefreshInterval);

                    statisticsNew = Interface.GetIPv4Statistics();

                    BytesReceivedPerSecond = statisticsNew.BytesReceived - statisticsOld.BytesReceived;
                    BytesSentPerSecond = statisticsNew.BytesSent - statisticsOld.BytesSent;

                    ReceiveBandwidthPercentage = CalculatePercentage(BytesReceivedPerSecond);
                    SendBandwidthPercentage = CalculatePercentage(BytesSentPerSecond);
                }
                catch (Exception e)
                {
                    // Any failure ends the thread for good, with no retry. Rates and percentages
                    // then read 0.
                    utilizationRefreshThreadRunning = false;

                    BytesReceivedPerSecond = 0;
                    BytesSentPerSecond = 0;

                    ReceiveBandwidthPercentage = 0;
                    SendBandwidthPercentage = 0;

                    Trace.TraceWarning("NetworkInterfaceInfo:RefreshThreadEntryPoint()" + MessageAssistant.ToErrorMessage(ResourceStrings.HardwareInfoRefreshThreadError, e));
                }

                // The flag is checked after every pass. Once Dispose clears it, the loop ends
                // within about one interval.
                if (utilizationRefreshThreadRunning == false)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Object destruction.
        /// </summary>
        public void Dispose()
        {
            // Unsubscribing first stops the shared NetworkChangeHelper from calling into this
            // instance after disposal. It also stops it holding a reference to this instance.
            NetworkChangeHelper.Instance.ActiveLocalIPAddressesChanged -= IpAddress_ActiveLocalIPAddressesChanged;

            // The flag is cleared before waiting, because the loop only exits once it sees false.
            utilizationRefreshThreadRunning = false;

            CommonThreadAssistant.WaitForStatus(refreshingThread, System.Threading.ThreadState.Stopped | System.Threading.ThreadState.Aborted);

            refreshingThread = null;

            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
