/*
 * Base class for device controllers: it keeps a process-wide registry of live controllers, runs
 * one background polling task per controller, and tells registered observers about state changes,
 * errors, transfer progress and completion. Each polling pass runs only while the application's
 * main view exists, the user is not working offline, this process holds a named global mutex that
 * other processes cannot also own, and polling is enabled. On each pass it runs a ping-based
 * fail-safe check and then the connectivity check supplied by the derived class. Transfers run on
 * a separate long-running task; abortTransfer signals a shared event, waits for that task to
 * finish, and then either disconnects or restarts measurement.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Net;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Model;
using RaceCon.Model.Devices;
using System.Windows.Forms;
using System.Net.NetworkInformation;

namespace RaceCon.DeviceLayer
{
    public abstract class DeviceController : IDeviceController, IDisposable
    {
        private static readonly Type logger = typeof(DeviceController);

        /// <summary>
        /// Holds an in-progress fail-safe check: the tick count in milliseconds when the check
        /// started and the device state it was started for; HandleFailSafeChecks discards it when
        /// the state changes.
        /// </summary>
        private sealed class CheckFailSafeData
        {
            public long Started;
            public DeviceState State;
        }

        /// <summary>
        /// Used both as the ping timeout in milliseconds and as the factor that turns
        /// FailsafeDetectionTimeout into milliseconds; for example a setting of 5 gives 5000 ms.
        /// </summary>
        private const int PingTimeout = 1000;

        #region Static Members

        /// <summary>
        /// Registry of every constructed controller that has not been disposed; it is always locked
        /// on itself, because constructors and Dispose may run on different threads.
        /// </summary>
        private protected static HashSet<DeviceController> mDevicesHash = new HashSet<DeviceController>();
        private CheckFailSafeData checkFailSafeData = null;
        /// <summary>
        /// Once it is set, the process keeps owning the mutex, so every later exclusivity check
        /// succeeds without trying again.
        /// </summary>
        private static Mutex mConnectionMutex = null;

        // Manage polling
        public static readonly int PollTime = RcSettings.Default.ConnectionPollingTime;
        /// <summary>
        /// Guards the cached main view and the creation of the mutex; both static, so shared by all
        /// controllers.
        /// </summary>
        private static readonly object PollSync = new object();
        private static IMainView mainView = null;
        private static bool PollEnabled = true;

        static DeviceController()
        {
            if (!UnitTestDetector.IsRunningFromUnitTest)
            {
                FlashApi.InitFlashApiService(false);
            }
        }

        /// <summary>
        /// Enabling is still applied when the mutex is not available; only a warning is logged, and
        /// each poll checks exclusivity again before doing any work.
        /// </summary>
        public static void setPolling(bool enable)
        {
            RcLogger.Info(logger, enable ? "Polling Enabled" : "Polling Disabled");
            if (enable == true && IsExclusiveConnectionAvailable() == false)
            {
                MessageModel.AddLogMessage(LogLevel.Warning, "No exclusive communication to devices possible. Maybe another RaceCon instance is already running.");
            }
            PollEnabled = enable;
        }

        private static bool IsExclusiveConnectionAvailable()
        {
            // Monitor locks are reentrant, so calling this method while isPollingAllowed already
            // holds PollSync does not deadlock.
            lock (PollSync)
            {
                if (mConnectionMutex != null)
                {
                    return true;
                }

                try
                {
                    // Try to ensure that RaceCon has exclusive device connections
                    // Only one application(process) can own a named (Global) mutex object
                    var mutex = new Mutex(true, @"Global\RaceCon::Connection::Mutex", out var created);
                    // created is false when another process already owns the name; the mutex is
                    // then not stored and the next call tries again.
                    if (created == true)
                    {
                        MessageModel.AddLogMessage(LogLevel.Message, "Successfully created exclusive communication to devices.");
                        mConnectionMutex = mutex;
                        return true;
                    }
                }
                catch (Exception e)
                {
                    RcLogger.Error(logger, "An error occured while creating the exclusive communication mutex", e);
                }

                return false;
            }
        }

        #endregion

        private readonly Task pollTaskHandle;
        private readonly ManualResetEvent CancelEvent = new ManualResetEvent(false);
        private readonly List<IDeviceControllerObserver> mObservers = new List<IDeviceControllerObserver>();

        private Task mTransferTask;
        private protected ManualResetEvent mStopTransferThread = new ManualResetEvent(false);
        private protected readonly Model.Devices.Device mDevice = null;
        private protected ConnectionState mConnectionState = ConnectionState.Offline;

        private DeviceState mDeviceState = DeviceState.Unknown;
        private uint mTransferErrorCode = 0;

        /// <summary>This variable retries the number of times when the connection to the device is lost.</summary>
        private protected int mDisconnectRetry = 0;

        /// <summary>
        /// Registers the controller before it starts its poll task, so the registry already
        /// contains it by the time any polling happens.
        /// </summary>
        internal DeviceController(Device device)
        {
            mDevice = device;

            lock (mDevicesHash)
            {
                RcLogger.Info(logger, $"{mDevice}: Adding DeviceController");
                mDevicesHash.Add(this);
            }

            // Under unit tests pollTaskHandle stays null, which is why Dispose uses
            // null-conditional calls on it.
            if (UnitTestDetector.IsRunningFromUnitTest)
            {
                // Don't create Task if it is a unit test
                return;
            }
            pollTaskHandle = Task.Factory.StartNew(() => PollTask(), TaskCreationOptions.LongRunning);
        }

        /// <summary>
        /// Adding the same observer twice has no effect, so it is notified only once per event.
        /// </summary>
        public void registerObserver(IDeviceControllerObserver observer)
        {
            if (mObservers.Contains(observer) == false)
            {
                mObservers.Add(observer);
            }
        }

        public void removeObserver(IDeviceControllerObserver observer)
        {
            mObservers.Remove(observer);
        }

        public DeviceState DeviceState
        {
            get
            {
                return mDeviceState;
            }
            private protected set
            {
                // Observers hear only about moves across the Opened boundary: going from a state
                // at or below Opened to one above it, or back. A change that stays on the same
                // side only updates the field.
                if (value == mDeviceState)
                {
                    return;
                }
                var isStateChanged = (value > DeviceState.Opened && mDeviceState <= DeviceState.Opened)
                                  || (value <= DeviceState.Opened && mDeviceState > DeviceState.Opened);
                mDeviceState = value;
                if (isStateChanged == false)
                {
                    return;
                }
                notifyOnChangedState(mDeviceState);
            }
        }

        public bool isTransferPending()
        {
            return DeviceState.Transferring == mDeviceState;
        }

        //-----------------------------------
        // Abstract functions to be
        // implemented by derived class
        // ----------------------------------

        public abstract bool startMeasurement();

        public abstract bool stopMeasurement();

        public abstract bool close();

        public abstract bool open();

        /// <summary>
        /// Runs the teardown at most once. Setting CancelEvent first ends the poll loop; the
        /// transfer is aborted with a disconnect before close runs. Disposing and clearing
        /// mStopTransferThread makes any later StartTransferThread call return without starting a
        /// task. Waiting on the poll task comes after these steps, so an exception from any of them
        /// skips the wait and is only logged.
        /// </summary>
        public virtual void Dispose()
        {
            if (Disposed == true)
            {
                return;
            }
            Disposed = true;

            try
            {
                CancelEvent.Set();
                abortTransfer(true);
                close();
                mObservers.Clear();

                lock (mDevicesHash)
                {
                    RcLogger.Info(logger, $"{mDevice}: Removing DeviceController ");
                    mDevicesHash.Remove(this);
                }
                mStopTransferThread?.Dispose();
                mStopTransferThread = null;
                pollTaskHandle?.Wait();
                pollTaskHandle?.Dispose();
                CancelEvent.Dispose();
            }
            catch (Exception exc)
            {
                RcLogger.Error(logger, "DeviceController Dispose threw an Exception. This is not supposed to happen. Please report this error.", exc);
            }
        }
        public bool Disposed { get; private set; }

        public virtual ConnectionState ConnectionState
        {
            get
            {
                // Relies on the order of the DeviceState values: every state below Connected
                // reports Offline, and every other state reports Connected.
                if (mDeviceState < DeviceState.Connected)
                {
                    return ConnectionState.Offline;
                }
                return ConnectionState.Connected;
            }
        }
        private protected uint TransferErrorCode
        {
            get
            {
                return mTransferErrorCode;
            }
            // Notifies observers only when the code actually changes, so setting the same error
            // twice raises one onError.
            set
            {
                if (value == mTransferErrorCode)
                {
                    return;
                }

                mTransferErrorCode = value;
                notifyOnError(mTransferErrorCode);
            }
        }

        //-----------------------------------
        // Timing by polling
        // ----------------------------------

        private ulong LastPollTick = 0;
        private void PollTask()
        {
            // Checks for cancellation every millisecond. The tick and state test below limits real
            // work to once per PollTime milliseconds: with PollTime 1000, polls land about one
            // second apart. LastPollTick starts at 0, so the first pass with an eligible state
            // polls at once.
            while (CancelEvent.WaitOne(1) == false)
            {
                try
                {
                    ulong tick = Kernel32Imports.GetTickCount64();
                    // Polling is skipped while the device state is below Opened or at or above
                    // Transferring, so a running transfer is never interrupted by connectivity
                    // checks.
                    if (tick - LastPollTick < (ulong)PollTime || DeviceState < DeviceState.Opened || DeviceState >= DeviceState.Transferring)
                    {
                        continue;
                    }
                    LastPollTick = tick;

                    bool isPollingAllowed()
                    {
                        lock (PollSync)
                        {
                            // The main view is looked up by form name until an initialized one is
                            // found, and then cached for all controllers.
                            if (mainView == null)
                            {
                                var mainViewFromOpenForm = Application.OpenForms["MainView"] as IMainView;
                                mainView = (mainViewFromOpenForm != null && mainViewFromOpenForm.IsInitialized ? mainViewFromOpenForm : null);
                            }

                            if (mainView == null || Box.Instance.WorkOffline || IsExclusiveConnectionAvailable() == false)
                            {
                                return false;
                            }
                            return PollEnabled;
                        }
                    }

                    if (isPollingAllowed())
                    {
                        HandleFailSafeChecks();

                        // Skip check when device is in FailSafe in order to avoid connecting to wrong DRIVER App
                        if (DeviceState != DeviceState.FailSafe)
                        {
                            onCheckConnectivity();
                        }
                    }
                }
                catch
                {
                    // This method is called in another thread without error handling. If an exception occurs, it is lost.
                    // This try/catch surrounds the byte code with an exception handler to display the exception in the IDE.
                }
            }
        }

        /// <summary>
        /// Runs as a small state machine over successive polls. The first eligible call only
        /// records a start time and the current state and does not ping. A later call discards the
        /// record if the state has changed. Otherwise it pings the device.
        /// </summary>
        private void HandleFailSafeChecks()
        {
            var ticks = (long)Kernel32Imports.GetTickCount64();

            if (checkFailSafeData == null)
            {
                if (!string.IsNullOrEmpty(mDevice?.IPAddress)
                    && mDevice?.IsFailSafeCheckAllowed() == true
                    && (this.DeviceState == DeviceState.Opened || this.DeviceState == DeviceState.FailSafe))
                {
                    checkFailSafeData = new CheckFailSafeData()
                    {
                        Started = ticks,
                        State = this.DeviceState
                    };
                }
                return;
            }

            // After the state is set to FailSafe below, the recorded state is still Opened, so the
            // next call discards the record. The call after that starts a new one for FailSafe.
            if (DeviceState != checkFailSafeData.State)
            {
                checkFailSafeData = null;
                return;
            }

            var status = IPStatus.Unknown;
            try
            {
                // Sends an empty payload with don't-fragment set and a TTL taken from the
                // settings.
                var pingOptions = new PingOptions(RcSettings.Default.PingTTL, true);
                status = new Ping().Send(mDevice.IPAddress, PingTimeout, new byte[] { }, pingOptions).Status;

                // The remote shell is asked only when the device answered, the check began in
                // Opened, and more than FailsafeDetectionTimeout seconds have passed. Resetting
                // Started means it is asked at most once per interval.
                if (status == IPStatus.Success
                    && checkFailSafeData.State == DeviceState.Opened
                    && (ticks - checkFailSafeData.Started) > RcSettings.Default.FailsafeDetectionTimeout * PingTimeout)
                {
                    checkFailSafeData.Started = ticks;

                    var remoteShellService = mDevice?.RemoteShellService;
                    if (remoteShellService != null)
                    {
                        var connectResult = remoteShellService.Connect();
                        if (connectResult != null && connectResult.IsSuccess)
                        {
                            using (var connection = connectResult.Force())
                            {
                                if (connection.IsFailsafeState())
                                {
                                    DeviceState = DeviceState.FailSafe;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {

            }

            // status stays Unknown when Send throws, so an exception during the ping counts as
            // unreachable. An exception after a successful ping leaves the state alone. An
            // unreachable device drops back to Opened, including from FailSafe.
            if (status != IPStatus.Success)
            {
                this.DeviceState = DeviceState.Opened;
                DeleteARPCache(mDevice.IPAddress);
            }
        }

        /// <summary>
        /// Deletes ARP cache for the given IP address
        /// </summary>
        private static void DeleteARPCache(string address)
        {
            if (!IPAddress.TryParse(address, out var parsedAddress))
            {
                return;
            }

            var bytes = parsedAddress.GetAddressBytes();
            var destPointer = (uint)(bytes[3] << 24 | bytes[2] << 16 | bytes[1] << 8 | bytes[0]);

            FlashApi.DeleteArpCache(destPointer);
        }

        //-----------------------------------
        // Connect Disconnect, etc
        // ----------------------------------

        private protected void StartTransferThread(ParameterizedThreadStart callback, object threadState)
        {
            // A null stop event means Dispose has already run, so no new transfer task is started.
            if (mStopTransferThread == null)
            {
                return;
            }

            // Writes the backing field directly, so clearing the previous error does not raise
            // onError.
            mTransferErrorCode = 0;
            mTransferTask = Task.Factory.StartNew(() =>
            { callback.Invoke(threadState); }, TaskCreationOptions.LongRunning);
        }

        private protected void stopTransferThread(Boolean disconnectDevice)
        {
            mTransferTask = null;
            if (disconnectDevice)
            {
                disconnect();
                return;
            }

            // Drops any state above Connected back to Connected before measurement is restarted.
            if ((DeviceState > DeviceState.Connected))
            {
                DeviceState = DeviceState.Connected;
            }     
            startMeasurement();
        }

        //-----------------------------------
        // Notification to observers
        // ----------------------------------

        public void notifyOnTransferProgress(uint maxCount, uint currentCount, string message = "")
        {
            // Iterating from the end means an observer that removes itself during its callback
            // does not cause the others to be skipped.
            for (int i = mObservers.Count - 1; i >= 0; i--)
            {
                mObservers[i].onTransferProgress(this, maxCount, currentCount, message);
            }
        }

        public void NotifyOnIndeterminateTransferProgress(string message)
        {
            // Passes a maximum of 0 and a current count of 1 instead of real counts.
            notifyOnTransferProgress(0, 1, message);
        }

        protected void notifyOnError(uint deviceErrorCode)
        {
            for (int i = mObservers.Count - 1; i >= 0; i--)
            {
                mObservers[i].onError(this, deviceErrorCode);
            }
        }

        private protected void notifyOnChangedState(DeviceState deviceState)
        {
            for (int i = mObservers.Count - 1; i >= 0; i--)
            {
                mObservers[i].onChangedState(this, deviceState);
            }
        }

        private protected void notifyOnFinish()
        {
            for (int i = mObservers.Count - 1; i >= 0; i--)
            {
                mObservers[i].OnFinish(this);
            }
        }
        
        //-----------------------------------
        // Connect Disconnect, etc
        // ----------------------------------

        public void abortTransfer(bool disconnectDevice)
        {
            // Does nothing unless a transfer is running and its task exists, so repeated calls,
            // including the one from Dispose, are harmless.
            if (DeviceState.Transferring != mDeviceState || mTransferTask == null)
            {
                return;
            }
            mStopTransferThread?.Set();
            // Blocks until the transfer callback returns; only after that does stopTransferThread
            // change the state or disconnect.
            mTransferTask.Wait();
            stopTransferThread(disconnectDevice);
        }

        public virtual bool disconnect() { return true; }

        protected virtual bool connect(bool setToTransfering) { return true; }

        private protected abstract bool onCheckConnectivity();
    }
}
