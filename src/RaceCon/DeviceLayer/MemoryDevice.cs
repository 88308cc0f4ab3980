using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Model;
using RaceCon.Model.Devices;

// ReSharper disable InconsistentNaming
// ReSharper disable IdentifierTypo
namespace RaceCon.DeviceLayer
{
    #region Module A: Common part
    /// <summary>
    /// This class wraps the BFS MS6 interface. The communication is established in RaceCon with the help of
    /// the FlashApplication. The communication can be:
    /// - USB: USB access through boss.dll
    /// - FunkLAN: WLAN connection of the tablet (tablet -> dlogger)
    /// - LAN: LAN connection using the wifibox (tablet -> wifibox -> dlogger)
    /// 
    /// Important note: BOSS.dll may wait endlessly in function .NET runtime if you close the software e.g. before format or read/write
    /// is finished. However the tablet's USB port can never be used again. The next RaceCon startup shows then an error message that
    /// it is still in use by a different process. The only possible workaround is to restart the tablet manually.
    /// </summary>
    public abstract class MemoryDevice : DeviceController
    {
        private readonly System.Type logType = typeof(MemoryDevice);

        /// <summary>
        /// A machine-wide mutex, so only one process at a time uses the FlashApi; the Global prefix
        /// makes it visible across sessions.
        /// </summary>
        private const string GlobalMutexName = @"Global\CWatchguard::EnableDrives::Mutex";

        private readonly System.Threading.Thread mCardPluginThread;

        /// <summary>
        /// Event for connect and disconnect of a device. is used in communication thread
        /// </summary>
        private System.Threading.ManualResetEvent mCardEvent = new System.Threading.ManualResetEvent(false);

        /// <summary>
        /// Event for cancelation of communication
        /// </summary>
        private readonly System.Threading.ManualResetEvent CancelEvent = new System.Threading.ManualResetEvent(false);

        /// <summary>
        /// the size of physically available memory device
        /// </summary>
        private ulong mCardSize64 = 0;

        private bool mBlockingCallDone = false;

        public override bool startMeasurement()
        {
            return true;
        }

        public override bool stopMeasurement()
        {
            return true;
        }

        public override bool close()
        {
            // ReSharper disable once RedundantCast
            this.DeviceState = DeviceState.Opened;

            // Once the plugin thread has ended, the FlashApi has already been shut down in its
            // finally block, so nothing is left to cancel.
            if (!mCardPluginThread.IsAlive)
            {
                return true;
            }

            try
            {
                if (mBlockingCallDone)
                {
                    // Ends the blocking FunkLAN status wait so the plugin thread can see
                    // CancelEvent and be joined. This is only needed once that call has been
                    // started.
                    FlashApi.GetFunkLANStatusTerminate();
                }
            }
            catch (Exception e)
            {
                RcLogger.Error(logType, "close", e);
            }
            finally
            {
                CancelEvent.Set();
                // Waits for the thread's finally block to finish, which releases the FlashApi and
                // the mutex.
                mCardPluginThread.Join();
            }

            return true;
        }

        #region public methods

        public MemoryDevice(EventHandler onBlockedFlashApi)
            : base(null)
        {
            DeviceState = DeviceState.Opened;
            this.mCardPluginThread = new Thread(cardPluginThread) { IsBackground = true, Name = "CardPlugin" };
            this.mCardPluginThread.Start(onBlockedFlashApi);
        }

        /// <summary>
        /// Use this method to cleanup before exit application
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            this.mCardEvent?.Dispose();
            this.mCardEvent = null;
            this.CancelEvent.Dispose();
        }

        #endregion

        #region private memberfunctions

        /// <summary>
        /// Thread checks if a card is plugged to usb port
        /// </summary>
        private void cardPluginThread(object state)
        {
            RcLogger.Info(logType, "Waiting for card plugin");

            bool releaseMutex = false;
            bool wasConnected = false;
            SecurityIdentifier everyone = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
            MutexSecurity mSec = new MutexSecurity();
            // Everyone gets full rights so processes running as other users can open and wait on
            // the same named mutex.
            mSec.AddAccessRule(new MutexAccessRule(everyone, MutexRights.FullControl, AccessControlType.Allow));

            Mutex mutex = new Mutex(false, GlobalMutexName, out bool createdNew, mSec);
            try
            {
                // Polls every millisecond. After one connection attempt the loop only waits for
                // cancellation, so the card is probed once per instance.
                while (!CancelEvent.WaitOne(1))
                {
                    if (wasConnected) continue;
                    try
                    {
                        // A non-blocking check. If another process holds the mutex, the caller is
                        // told via onBlockedFlashApi and the thread stops without releasing a
                        // mutex it does not own.
                        if (!mutex.WaitOne(0))
                        {
                            RcLogger.Warn(logType, "FlashApi in use by another process!");
                            releaseMutex = false;
                            (state as EventHandler)?.Invoke(this, EventArgs.Empty);
                            CancelEvent.Set();
                            continue;
                        }
                    }
                    catch (AbandonedMutexException)
                    {
                    }

                    releaseMutex = true;
                    FlashApi.InitFlashApiService(true);
                    FlashApi.StartFunkLANCommunication();
                    mBlockingCallDone = true;

                    ushort funkLanStatus = 0;
                    // This call can block for a long time; close() relies on mBlockingCallDone to
                    // end it.
                    if (FlashApi.GetFunkLANStatus(ref funkLanStatus))
                    {
                        FlashApi.GetMCardImageSize64(ref mCardSize64);
                        DeviceState = DeviceState.Connected;
                        mCardEvent.Set();
                    }
                    wasConnected = true;
                }
            }
            catch (Exception e)
            {
                RcLogger.Error(logType, "cardPluginThread", e);
            }
            finally
            {
                // Transmission is ended only when a connection was actually made.
                if (mCardEvent.WaitOne(0))
                {
                    FlashApi.EndDataTransmit();
                    FlashApi.EndFunkLANCommunication();
                }

                FlashApi.InitFlashApiService(false);
                if (releaseMutex)
                {
                    mutex.ReleaseMutex();
                }
                mutex.Dispose();
            }
        }

        private protected override bool onCheckConnectivity()
        {
            // Returns false after Dispose has set mCardEvent to null.
            return mCardEvent?.WaitOne(0, false) == true;
        }

        public UInt64 CardSize64 => this.mCardSize64;
        #endregion
    }
    #endregion

    #region Module B: AdministratorDevice
    /// <summary>
    /// Udp-communication for getting and providing device informations and setting of location
    /// </summary>
    public static class AdministratorDevice
    {
        private static readonly int DiscoverProtUpdateInterval;
        private static readonly string DiscoverProtAddress;
        private static readonly int DiscoverProtPort;

        private static readonly object mUdpSync = new object(); // Synchronize mUdpClient and mCurrentLocalIP
        private static UdpClient mUdpClient;
        private static IPAddress mCurrentLocalIP;
        private static NetworkInterface mAdapter;

        private static readonly ManualResetEvent CancelEvent = new ManualResetEvent(false);

        public static ObservableCollection<PhysicalPlatformSensorBox> OnlineDevices { get; private set; } = new ObservableCollection<PhysicalPlatformSensorBox>();

        private static readonly PlatformSensorBoxUpdateList mOnlineDevices = new PlatformSensorBoxUpdateList(1000);

        // Will be raised after the network adapter or its address changed
        public static event EventHandler<EventArgs> NetworkStatusChanged;

        public static bool IsNetworkOnline
        {
            get
            {
                lock (mUdpSync)
                {
                    // Read under mUdpSync because the network-change handlers replace mAdapter
                    // from other threads.
                    return mAdapter?.OperationalStatus == OperationalStatus.Up;
                }
            }
        }

        /// <summary>
        /// Constructor reads global settings for default POC protocol values and
        /// inits a network change system event.
        /// It also starts the systems' components.
        /// </summary>
        static AdministratorDevice()
        {
            DiscoverProtUpdateInterval = RcSettings.Default.DiscoverProtUpdateInterval;
            DiscoverProtAddress = RcSettings.Default.DiscoverProtAddress;
            DiscoverProtPort = RcSettings.Default.DiscoverProtPort;

            lock (mUdpSync)
            {
                mAdapter = IPHelperAPI.GetIxdalinNetworkAdapter(out mCurrentLocalIP);
            }

            NetworkChange.NetworkAvailabilityChanged += NetworkChange_NetworkAvailabilityChanged;
            NetworkChange.NetworkAddressChanged += NetworkChange_NetworkAddressChanged;

            // Discovery starts as soon as the class is first used, on a long-running task that
            // lasts for the life of the process.
            Task.Factory.StartNew(delegate { sendAndreceiveThread();}, TaskCreationOptions.LongRunning);
        }
        #region protocol get_id [send's broadcast, receives returns]

        private static bool mShowedError;

        private static void checkConflicts()
        {
            lock (mOnlineDevices)
            {
                // Note: check would not be necessary if every ECU is connected to different wifi boxes (or direct lan).
                foreach (PhysicalPlatformSensorBox phyDevice in mOnlineDevices)
                {
                    // We could improve the check if we additionally consider the type, just in case WIFIs responses, too.
                    List<PhysicalPlatformSensorBox> devices = mOnlineDevices.FindAll(sensorBox => sensorBox.PID == phyDevice.PID );
                    if (devices.Count <= 1) continue;
                    // A conflict is reported once, until a scan finds no duplicates and resets the
                    // flag.
                    if (mShowedError) return;
                    // Report a conflict if we have two or more devices with equal pid in the device list.
                    MessageModel.AddLogMessage(true == existsAtProject(phyDevice) ? LogLevel.Warning : LogLevel.Error,
                        App.Properties.Resources.strUDPDiscoverConflict);
                    mShowedError = true;
                    return;
                }

                mShowedError = false;
            }
        }
        #endregion

        #region set location

        /// <summary>
        /// Registers observer
        /// </summary>
        public static void registerObserver(IAdminObserver adminObserver)
        {
            mAdminObserver = adminObserver;
        }

        /// <summary>
        /// Sends protocol packet set_id to multiple host devices concurrently.
        /// </summary>
        public static void setLocation(IEnumerable<PhysicalPlatformSensorBox> devices)
        {
            lock (mUdpSync)
            {
                UdpClient udpConnection = getUDPConnection();
                if (udpConnection == null) return;

                IPEndPoint sendEndPoint = new IPEndPoint(IPAddress.Parse(DiscoverProtAddress), DiscoverProtPort);
                foreach (PhysicalPlatformSensorBox box in devices)
                {
                    try
                    {
                        byte[] sendData = DiscoverProtocol.Packet.CreateSetID(box).GetBytes();
                        udpConnection.Send(sendData, sendData.Length, sendEndPoint);
                    }
                    catch (SocketException e)
                    {
                        RcLogger.Error(typeof(AdministratorDevice), "caught exception", e);
                        MessageModel.AddLogMessage(LogLevel.Error,
                            string.Format(App.Properties.Resources.strDiscoverSetLocationFailed, box.Location.Name));
                    }
                }
            }
        }

        // Interface to Model/BOXManager (IAdminObserver)
        private static IAdminObserver mAdminObserver;


        public static bool existsAtProject(PhysicalPlatformSensorBox device)
        {
            return mAdminObserver?.isDeviceConfigured(device) == true;
        }

        public static bool existsVehicle()
        {
            return mAdminObserver?.isVehicleConfigured() == true;
        }

        #endregion

        private static UdpClient getUDPConnection()
        {
            lock (mUdpSync)
            {
                if (!IsNetworkOnline) return null;

                try
                {
                    // The cached client is reused only while it is bound to the current local
                    // address, so it is rebuilt after an address change.
                    if (mUdpClient != null && mUdpClient.Client != null &&
                        ((IPEndPoint) mUdpClient.Client.LocalEndPoint).Address.Equals(mCurrentLocalIP))
                    {
                        return mUdpClient;
                    }

                    try
                    {
                        mUdpClient?.Close();
                    }
                    catch
                    {
                        // ignored
                    }

                    mUdpClient = new UdpClient
                    {
                        Ttl = RcSettings.Default.PingTTL
                    };
                    mUdpClient.Client
                        .SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastTimeToLive,
                            RcSettings.Default.PingTTL);
                    // Binds to the chosen adapter's address with an ephemeral port, so broadcasts
                    // go out on that network only.
                    mUdpClient.Client.Bind(new IPEndPoint(mCurrentLocalIP, 0));
                }
                catch (SocketException)
                {
                    // A failed bind leaves no client; callers treat null as offline and try again
                    // on the next loop.
                    mUdpClient = null;
                }
            }

            return mUdpClient;
        }

        private static void sendAndreceiveThread()
        {
            long lastSend = (long)Kernel32Imports.GetTickCount64();
            while (!CancelEvent.WaitOne(1))
            {
                try
                {
                    lock (mUdpSync)
                    {
                        // Protected access OnlineDevices
                        lock (mOnlineDevices)
                        {
                            // Old entries are dropped and the public collection is refreshed on
                            // every pass, even when the network is offline.
                            mOnlineDevices.removeInvalidDevices();
                            mOnlineDevices.update(OnlineDevices);
                        }

                        UdpClient udpConnection = getUDPConnection();
                        if (udpConnection == null)
                        {
                            continue;
                        }

                        // send get_id request if time has elapsed
                        long now = (long)Kernel32Imports.GetTickCount64();
                        // Both values come from GetTickCount64, so the difference is in
                        // milliseconds and does not wrap.
                        if (now - lastSend > DiscoverProtUpdateInterval)
                        {
                            IPEndPoint endPoint = new IPEndPoint(IPAddress.Parse(DiscoverProtAddress), DiscoverProtPort);
                            byte[] sendData = DiscoverProtocol.Packet.CreateGetID(MS6DeviceDescription.DiscoverTypes.All)
                                .GetBytes();
                            udpConnection.Send(sendData, sendData.Length, endPoint);
                            lastSend = now;
                        }

                        // receive get_id replies
                        bool hasDeviceChanges = false;
                        // Reads every queued datagram without blocking. Replies that are not
                        // get_id replies are skipped.
                        while (udpConnection.Available > 0)
                        {
                            IPEndPoint endPoint = new IPEndPoint(IPAddress.Any, 0);
                            byte[] receiveData = udpConnection.Receive(ref endPoint);
                            if (!(DiscoverProtocol.Packet.Parse(receiveData) is DiscoverProtocol.PacketGetReplyID replyID))
                                continue;

                            hasDeviceChanges = true;
                            PhysicalPlatformSensorBox box = new PhysicalPlatformSensorBox(replyID);

                            // Protected access OnlineDevices
                            lock (mOnlineDevices)
                            {
                                // The receive time goes with each box so that stale boxes can be
                                // removed later.
                                mOnlineDevices.exchange(box, (long)Kernel32Imports.GetTickCount64());
                            }
                        }

                        if( hasDeviceChanges)
                            checkConflicts();
                    }
                }
                catch (Exception)
                {
                    // ignored
                }
            }
        }

        #region network changed event handlers

        private static void NetworkChange_NetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
        {
            NetworkChange_NetworkAddressChanged(sender, System.EventArgs.Empty);
        }

        private static void NetworkChange_NetworkAddressChanged(object sender, EventArgs e)
        {
            lock(mUdpSync)
            {
                mAdapter = IPHelperAPI.GetIxdalinNetworkAdapter(out mCurrentLocalIP);
            }

            // Raised outside the lock so handlers can query IsNetworkOnline without deadlocking.
            NetworkStatusChanged?.Invoke(null, EventArgs.Empty);
        }
        #endregion

    }

    /// <summary>
    /// Holds details of a found Platform Sensorbox
    /// </summary>
    public sealed class PhysicalPlatformSensorBox
    {
        /// <summary>
        /// Where a unit is mounted; the number is its discover PID (the M60 positions as in
        /// DevicePids, the platform entries as the PID of their display or logger).
        /// </summary>
        public enum InstallLocations : ushort
        {
            [System.ComponentModel.Description("Platform")] DefaultC80 = (ushort)RaceCon.Model.DevicePids.C50,
            [System.ComponentModel.Description("Platform")] DefaultDDU10 = (ushort)RaceCon.Model.DevicePids.DDU10,
            [System.ComponentModel.Description("Platform")] DefaultDDU9 = (ushort)RaceCon.Model.DevicePids.DDU9,
            [System.ComponentModel.Description("Front left")] FrontLeft = (ushort)RaceCon.Model.DevicePids.M60_FL,
            [System.ComponentModel.Description("Front right")] FrontRight = (ushort)RaceCon.Model.DevicePids.M60_FR,
            [System.ComponentModel.Description("Rear left")] RearLeft = (ushort)RaceCon.Model.DevicePids.M60_RL,
            [System.ComponentModel.Description("Rear right")] RearRight = (ushort)RaceCon.Model.DevicePids.M60_RR,
            [System.ComponentModel.Description("Front")] Front = (ushort)RaceCon.Model.DevicePids.M60_F,
            [System.ComponentModel.Description("Rear")] Rear = (ushort)RaceCon.Model.DevicePids.M60_R,
            [System.ComponentModel.Description("Center")] Center = (ushort)RaceCon.Model.DevicePids.M60_C,
            [System.ComponentModel.Description("Gearbox")] Gearbox = (ushort)RaceCon.Model.DevicePids.M60_GB,
        }

        internal static readonly IEnumerable<LocationType> DiscoverLocations;
        static PhysicalPlatformSensorBox()
        {
            List<LocationType> locations = new List<LocationType>();
            // Add default values

            // Add default values for all "enum values", which are not inside a range delimited for our differently addressed A2L symbol groups.
            // enumerated values are being used as names (*)=> corresponding PID
            foreach (var xmlEcuIpAddress in ProfetFile.Instance.EcuIpAddresses)
            {
                int newEcuPid = xmlEcuIpAddress.DefaultPid;
                // Default PIDs inside the M60_FL..M60_RR range are skipped because the enum loop
                // below adds those locations with fixed names and IPs.
                if (newEcuPid >= 0 && ( newEcuPid < ((int)DevicePids.M60_FL) || newEcuPid > ((int)DevicePids.M60_RR) ) )
                {
                    locations.Add(new LocationType((byte)newEcuPid, xmlEcuIpAddress.IPAddress, xmlEcuIpAddress.DeviceType));
                }
            }

            // Add enum members of DevicePids for the range M60_FL..M60_RR
            //
            for (DevicePids loc = DevicePids.M60_FL; loc <= DevicePids.M60_RR; loc++)
            {
                locations.Add(new LocationType((byte)loc, EcuArchiveBased.BuildIpFromPID(loc), null, EnumDesc.GetDescription(loc)));
            }

            DiscoverLocations = locations;
        }

        internal PhysicalPlatformSensorBox(DiscoverProtocol.PacketGetReplyID replyID)
        {
            FNumber = replyID.FixData.FNumber;
            SNumber = replyID.FixData.SNumber;
            DiscoverType = replyID.Header.Type;
            Epk = new string(replyID.VarData.EPK);
            PID = (byte)replyID.Header.PID;
        }

        internal PhysicalPlatformSensorBox(PhysicalPlatformSensorBox src, byte pid)
        {
            FNumber = src.FNumber;
            SNumber = src.SNumber;
            DiscoverType = src.DiscoverType;
            Epk = src.Epk;
            PID = pid;
        }

        /// <summary>
        /// continuous byte stream, not null-terminated, 0-padded ... all 0-chars and nul-chars are trimmed
        /// </summary>
        public readonly byte[] FNumber;
        public string FNumberStr => Encoding.UTF8.GetString(FNumber).Trim(RaceCon.Model.BoxElement.PropertyTrimChars);

        /// <summary>
        /// continuous byte stream, not null-terminated, 0-padded
        /// </summary>
        public readonly byte[] SNumber;
        public string SNumberStr => Encoding.UTF8.GetString(SNumber).Trim(RaceCon.Model.BoxElement.PropertyTrimChars);

        /// <summary>
        /// no descriptive string comes along, therefore in RaceCon "morpheing" is needed
        /// sfr = sensor box
        /// </summary>
        public readonly MS6DeviceDescription.DiscoverTypes DiscoverType;

        /// <summary>
        /// Used to map protocol pid to description PID
        /// demux = data recorder
        /// chtr  = generates crash trigger
        /// dmux_chtr = can do both
        /// </summary>
        public readonly string Epk;

        public readonly byte PID;

        internal sealed class LocationType
        {
            public readonly byte PID;
            public readonly string IPAddress;
            // null: "all device types"
            public readonly string TypeStr;
            public readonly string Name;

            internal LocationType(byte pid, string ip, string typeStr = null, string name = "Default")
            {
                PID = pid;
                IPAddress = ip;
                TypeStr = typeStr;
                Name = name;
            }
        };
        internal LocationType Location
        {
            get
            {
                return DiscoverLocations.FirstOrDefault(x => x.PID == this.PID);
            }
        }
        internal IEnumerable<LocationType> GetAvailableLocations()
        {
            List<LocationType> compatibleLocations = new List<LocationType>();

            switch( DiscoverType )
            {
                case MS6DeviceDescription.DiscoverTypes.SNM8:
                case MS6DeviceDescription.DiscoverTypes.SNM8_WIFI:
                case MS6DeviceDescription.DiscoverTypes.SNM8M60_WIFI:
                    {
                        // The EPK part before the first underscore picks the matching location by
                        // device type. An EPK without an underscore gets no such location.
                        if (Epk.Contains("_"))
                        {
                            string[] items = Epk.Split('_');
                            string epkDeviceStr = items[0];

                            var result = DiscoverLocations.FirstOrDefault(x => x.TypeStr?.Contains(epkDeviceStr) ?? false);
                            if (result != null)
                            {
                                compatibleLocations.Add(result);
                            }
                        }
                        break;
                    }
                case MS6DeviceDescription.DiscoverTypes.M60:
                case MS6DeviceDescription.DiscoverTypes.M60_WIFI:
                case MS6DeviceDescription.DiscoverTypes.SNM8M60:
                    break;
                // Unknown discover types get no locations at all; the listed types also get every
                // M60 location.
                default:
                    return compatibleLocations;
            }
            foreach (var loc in DiscoverLocations)
            {
                if(loc.PID >= (int) DevicePids.M60_FL && loc.PID <= (int) DevicePids.M60_RR)
                    compatibleLocations.Add(loc);
            }
            return compatibleLocations;
        }

        internal byte GetPID(string location)
        {
            // If no fix protocol value is available we show everything we got
            var result = GetAvailableLocations().FirstOrDefault(x => x.Name == location);
            // 0 means the name is not a valid location for this box's type.
            if (result == null)
                return 0;

            return result.PID;
        }

        public string getDeviceID()
        {
            return $"{this.FNumberStr}{this.SNumberStr}{this.DiscoverType}";
        }
    }
    #endregion
}
