/*
 * Provides the shared base for device controllers that measure and calibrate. It holds the
 * device's page layout and per-segment checksums, caches fault memory and MIL state, and runs
 * background uploads and downloads of reference, work and calibration page segments. It also packs
 * measurement channels into DAQ lists of ODTs by rate and byte width, reassembles received ODT
 * payloads into samples, estimates CAN bus load and manages the static, process-wide recording.
 * Derived classes supply the protocol steps (page switching, synchronous reads and writes, segment
 * transfers, fault memory, measurement start). Transfers run on a thread from StartTransferThread
 * under mReadWriteLockObject and end with stopTransferThread and notifyOnFinish. Starting a
 * measurement is deferred: startMeasurement only flags a request, and checkAndStartMeasurements,
 * called from derived classes, carries it out and refreshes adaptive characteristics.
 */
using RaceCon.A2L;
using RaceCon.Common;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.GuiLayer;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace RaceCon.DeviceLayer
{
    // Abstract base class for devices with measuring capabilities, such as ECU or XCP slaves.
    public abstract class MeasuringDeviceController : DeviceController, IMeasuringDeviceController
    {
        /// A2L-related configuration (e.g. memory layout).
        private protected readonly DeviceConfiguration mDeviceConfiguration;

        /// Currently activ memory page of device.
        private protected DevicePage mActivePage;

        /// The measurements this device is assigned to.
        private protected readonly MeasurementRefDict mMeasurementDict;

        /// List of memory segments of reference page that should be mmapped to full view on device.
        /// @note This is a list for backward compatibility with devices without memory pages.
        ///     Newer devices do not need a list since they have a reference page at a fixed address.
        private protected readonly ulong[] mRefPageSegments;

        /// List of memory segments of work page that should be mmapped to full view on device.
        /// @note This is a list for backward compatibility with devices without memory pages.
        ///     Newer devices do not need a list since they have a work page at a fixed address.
        private protected readonly ulong[] mWorkPageSegments;

        /// List of memory segments of calibration data areas that have to be downloaded to device.
        /// @note This is a list for backward compatibility with devices without memory pages.
        ///     Newer devices do not need a list since they have a work page at a fixed address.
        private protected readonly ulong[] mCalibrationPageSegments;

        /// Polling counter used for polling of periodic tasks.
        private protected uint mPollingCounter;

        /// <summary>
        /// Each flag stays Unknown until the device has answered the matching request.
        /// SetDateTimeAvailable is true only for Available, so Unknown reads as unavailable there.
        /// MILState reports MILNotSupported only for NotAvailable.
        /// </summary>
        private protected FeatureAvailability mSetDateTimeAvailable = FeatureAvailability.Unknown,
            mMILStateAvailable = FeatureAvailability.Unknown,
            mFaultMemReadAvailable = FeatureAvailability.Unknown,
            mFaultMemVersionAvailable = FeatureAvailability.Unknown;
        /// <summary>
        /// setFaultBuffer reads these two values together: from version 1.7 on, sizeOrCount is a
        /// fault count; below that it is a byte size divided by 7.
        /// </summary>
        private protected int mMajorVersion;
        private protected int mMinorVersion;
        /// <summary>
        /// A value above 0 makes setFaultBuffer parse each fault with SingleFaultV17 and turns on
        /// IsAdditionalFaultMemAvailable.
        /// </summary>
        private protected byte mFaultMemoryVersion;
        /// <summary>
        /// Set once in the constructor, true when the configured byte order is BigEndian.
        /// </summary>
        private protected readonly bool changeEndianess;
        /// <summary>
        /// Tick count of the last start request or executed start; checkAndStartMeasurements starts
        /// only when more than 500 ms have passed since this value.
        /// </summary>
        private ulong mLastStartMeas;
        /// <summary>
        /// Each checksum array has one entry per segment of the matching segment array and is null
        /// when that segment array was null. CopyRef2Work copies RPCheckSums into WPCheckSums.
        /// </summary>
        public readonly uint[] RPCheckSums;
        public readonly uint[] WPCheckSums;
        public readonly uint[] CalibCheckSums;
        /// <summary>
        /// Block name built from the device id and the DAQ index, e.g. device id 3 and DAQ index 2
        /// give "3_2". addFileBlocksToBMSSchema and setODTsFromDarabBlocks must build the same name
        /// for the same DAQ, or the block lookup misses.
        /// </summary>
        private protected const string mRecBlockID = "{0}_{1}";

        /// <summary>
        /// Tri-state result of probing an optional device service; Unknown is the zero value, so
        /// fields start in that state.
        /// </summary>
        private protected enum FeatureAvailability
        {
            Unknown = 0,
            Available,
            NotAvailable
        }

        /// @bug This should be part of the DeviceFaultStore.
        /// The current MIL state of the device.
        private protected readonly RaceCon.Model.BoxElement.DeviceDataType mDeviceData = new RaceCon.Model.BoxElement.DeviceDataType();
        /// <summary>
        /// MILState casts this value to the nested MILStateType, which keeps the underlying number,
        /// so each model value shows as the nested member with the same number.
        /// </summary>
        private protected Model.Devices.MILStateType mMILState = Model.Devices.MILStateType.unknown;

        /// <summary>
        /// The malfunction indicator lamp as the sheets show it: the device's state, or
        /// MILNotSupported when the device answered that it has no MIL state service.
        /// </summary>
        public enum MILStateType : byte
        {
            Off = 0,
            On = 1,
            Flashing = 2,
            MILNotSupported = 0xFE,
            Unknown = 0xFF
        }

        /// <summary>
        /// NotAvailable takes precedence over whatever mMILState holds; in every other case,
        /// including Unknown availability, the stored state is cast and returned.
        /// </summary>
        public MILStateType MILState => mMILStateAvailable == FeatureAvailability.NotAvailable ? MILStateType.MILNotSupported : (MILStateType)mMILState;

        /// Dictionary holding all added adaptive characteristics with optional read timestamps.
        private protected readonly Dictionary<Characteristic, ulong> mAdaptiveCharacteristics = new Dictionary<Characteristic, ulong>();
        /// <summary>
        /// Both transfer threads lock this object for their whole run, so an upload and a download
        /// never overlap on one controller.
        /// </summary>
        private protected readonly object mReadWriteLockObject = new object();
        /// <summary>
        /// Starts empty so Identification never returns null before a derived class sets it.
        /// </summary>
        private string mIdentification = string.Empty;

        /// Switch device mapping to work page.
        public abstract TransferResult Switch2WorkPage();
        /// Switch device mapping to reference page.
        public abstract TransferResult Switch2RefPage();
        /// Copy current work page to reference page.
        public abstract TransferResult CopyWork2Ref();
        /// Copy the reference page checksums to the work page checksums.
        public virtual TransferResult CopyRef2Work()
        {
            // When either array is missing, or the reference array is shorter, nothing is copied
            // and Success is still returned. Otherwise exactly WPCheckSums.Length entries are
            // copied, e.g. 3 reference and 2 work checksums copy the first two.
            if (RPCheckSums == null || WPCheckSums == null || RPCheckSums.Length < WPCheckSums.Length)
                return TransferResult.Success();
            Array.Copy(RPCheckSums, WPCheckSums, WPCheckSums.Length);
            return TransferResult.Success();
        }

        /// <summary>
        /// Protocol-specific fault memory clear; clearFaultMemory exposes it publicly.
        /// </summary>
        internal abstract bool ClearFaultMemory();

        /// Switch device to required page.
        public abstract TransferResult Switch2Page(DevicePage page);

        /// Synchronous write operation to the device.
        public abstract bool writeDataSync(byte[] buffer, uint address/*physical*/);

        /// Synchronous read operation from the device with bytewise offset.
        public abstract bool readDataSync(byte[] buffer, uint address/*physical*/, uint offset = 0, int length = 0);

        /// Redistributes the measurements on the known sources of the device.
        public abstract bool redistributeMeasurements();
        /// <summary>
        /// Both transfer loops stop at the first false return from these segment transfers. The ref
        /// progress value is shared across all segments of one run and counts toward
        /// completeProgressValue.
        /// </summary>
        protected abstract bool uploadMemorySegment(DevicePage page, DeviceMemorySegment memSeg, uint completeProgressValue, ref uint actualProgressValue);
        protected abstract bool downloadMemorySegment(DevicePage page, DeviceMemorySegment memSeg, uint completeProgressValue, ref uint actualProgressValue);
        private protected abstract bool disableMeasurement();
        public abstract TransferResult QueryChecksums();
        /// <summary>
        /// Called by checkAndStartMeasurements once a pending start request has waited long enough.
        /// </summary>
        private protected abstract void startMeasurements();

        /// <summary>
        /// Type used as the logging category for every RcLogger call in this class.
        /// </summary>
        private static readonly Type logger = typeof(MeasuringDeviceController);

        /// ExchangeId to identify device by its serial number
        public string ExchangeID { get; private protected set; } = string.Empty;

        /// The list of memory segments that a component has to offer.
        /// A memory segment consists of a start address on the device and an array containing the size of memory orSignal to be uploaded
        private protected MeasuringDeviceController(
            RaceCon.Model.Devices.Device device,
            DeviceConfiguration deviceConfiguration,
            string seedFile,
            RaceCon.Model.MeasurementRefDict measurementDict,
            ulong[] refPageSegments,
            ulong[] workPageSegments,
            ulong[] calibrationPageSegments)
            : base(device)
        {
            // The next line reads ByteOrder, so deviceConfiguration must not be null.
            mDeviceConfiguration = deviceConfiguration;
            changeEndianess = this.mDeviceConfiguration.ByteOrder == ByteOrders.BigEndian;
            SeedFile = seedFile;
            mMeasurementDict = measurementDict;
            mRefPageSegments = refPageSegments;
            mWorkPageSegments = workPageSegments;
            mCalibrationPageSegments = calibrationPageSegments;
            // Checksum arrays are allocated only for segment arrays that are present and match
            // their length, so derived code can index them with the segment index.
            if (mRefPageSegments != null)
                RPCheckSums = new uint[mRefPageSegments.Length];
            if (mWorkPageSegments != null)
                WPCheckSums = new uint[mWorkPageSegments.Length];
            if (mCalibrationPageSegments != null)
                CalibCheckSums = new uint[mCalibrationPageSegments.Length];
        }

        /// <summary>
        /// Adds one block per DAQ in list order, including DAQs without measurements, so the
        /// running index matches the DAQ position. A missing DAQ list makes the lock throw;
        /// startRecording catches any exception from this call and fails the start.
        /// </summary>
        internal virtual void addFileBlocksToBMSSchema(BMSXMLFile bmsFile)
        {
            lock (mDAQList)
            {
                int i = 0;
                foreach (DAQ daq in mDAQList)
                {
                    BMSXMLFile.BLOCK block = daq.AddChannelsToBlock(string.Format(mRecBlockID, mDevice.Id, i++));
                    bmsFile.FileBase.Blocks.Add(block);
                }
            }
        }

        /// <summary>
        /// Rebuilds each block name from the same index as addFileBlocksToBMSSchema and stores the
        /// writer's block handle on the DAQ. DAQs without measurements keep whatever Block they
        /// had, which starts as IntPtr.Zero.
        /// </summary>
        public virtual void setODTsFromDarabBlocks(IntPtr writer)
        {
            for (int i = 0; i < mDAQList.Count; i++)
            {
                DAQ daq = mDAQList[i];
                if (daq.Measurements.Any())
                    daq.Block = BMSFileWriterWrapper.Instance.GetBlock(writer, string.Format(mRecBlockID, mDevice.Id, i));
            }
        }

        /// Requests the start of the measurement.
        public sealed override bool startMeasurement()
        {
            // Only stamps the request time and sets the flag; the protocol start happens later in
            // checkAndStartMeasurements, and this method always returns true.
            mLastStartMeas = Kernel32Imports.GetTickCount64();
            PendingStartMeasurement = true;
            return true;
        }

        /// <summary>
        /// Raised by derived classes through OnMeasurementsReceived with one decoded value set per
        /// DAQ.
        /// </summary>
        internal event EventHandler<MeasurementsReceivedEventArgs> MeasurementsReceived;

        internal class MeasurementsReceivedEventArgs : EventArgs
        {
            public readonly DateTime Timestamp;
            public readonly uint DAQNumber;
            public readonly List<double> Values;

            public MeasurementsReceivedEventArgs(DateTime timestamp, uint daqNumber, List<double> values)
            {
                Timestamp = timestamp;
                DAQNumber = daqNumber;
                Values = values;
            }
        }

        internal void OnMeasurementsReceived(MeasurementsReceivedEventArgs e) => MeasurementsReceived?.Invoke(this, e);
        /// <summary>
        /// Lets callers skip building the event arguments when nobody is subscribed.
        /// </summary>
        internal bool MeasurementsReceivedEventEnabled => MeasurementsReceived != null;

        /// <summary>
        /// Set by startMeasurement and cleared by checkAndStartMeasurements when the start is
        /// executed. startRecording refuses a bin recording while any device still has this set.
        /// </summary>
        protected internal bool PendingStartMeasurement { get; private set; }

        internal event EventHandler<MeasurementsStartingEventArgs> MeasurementsStarting;

        internal class MeasurementsStartingEventArgs : EventArgs
        {
            public readonly DAQList DaqList;

            public MeasurementsStartingEventArgs(DAQList daqList)
            {
                DaqList = daqList;
            }
        }

        /// <summary>
        /// Raised by derived classes with the DAQ list about to be started.
        /// </summary>
        internal void OnMeasurementsStarting(MeasurementsStartingEventArgs e) => MeasurementsStarting?.Invoke(this, e);

        /// Path that points to seeds&keys-file for ECUserial device communication.
        public string SeedFile { get; }

        /// Flag indicating if DateTime setting is available.
        public bool SetDateTimeAvailable => mSetDateTimeAvailable == FeatureAvailability.Available;

        /// Disconnect this device.
        /// @note This only invalidates connection without final release of the device.
        /// @return true upon success.
        public override bool disconnect()
        {
            // Cached faults and MIL state are cleared before the base disconnect, so they do not
            // outlive the connection.
            clearFaultMem();
            return base.disconnect();
        }

        /// <summary>The faults last read from the device.</summary>
        public Model.SingleFault[] FaultMemory { get; private set; } = new Model.SingleFault[0];

        /// <summary>The device keeps date, time and occurrences with each fault (fault memory version above 0).</summary>
        public bool IsAdditionalFaultMemAvailable => mFaultMemoryVersion > 0;

        /// <summary>
        /// Public entry that forwards to the protocol-specific ClearFaultMemory.
        /// </summary>
        public bool clearFaultMemory() => ClearFaultMemory();

        /// <summary>
        /// Resets the cached fault state: MIL back to unknown and an empty fault array, and the
        /// device model's faults are reset when the device is an Ecu. disconnect relies on this.
        /// </summary>
        private protected void clearFaultMem()
        {
            mMILState = Model.Devices.MILStateType.unknown;
            FaultMemory = new Model.SingleFault[0];
            (mDevice as Ecu)?.ResetFaults();
        }

        /// Set the time of day clock of the device.
        public abstract bool setDateTime(DateTime dateTime);

        /// Get the current time of day clock of the device.
        public abstract DateTime getDateTime();


        /// Shared implementation for device MIL status (=Malfunction Indication Light).
        /// @return true upon success.
        private protected abstract bool updateMILState();

        /// Shared implementation for requesting fault memory logs of the device.
        private protected abstract void getFaultMemory();

        /// <summary>
        /// Set by derived classes; null until then. The recording and block code locks and iterates
        /// it.
        /// </summary>
        internal DAQList mDAQList { get; private protected set; }

        public RaceCon.Model.BoxElement.DeviceDataType DeviceData => mDeviceData;

        /// ID from EPK of device to access data.
        public string Identification
        {
            get
            {
                return mIdentification;
            }
            private protected set
            {
                // Only non-empty values are logged; an empty or null value is still stored.
                if (!String.IsNullOrEmpty(value))
                    RcLogger.Info(logger, $"{mDevice}({mDeviceConfiguration}): Device EPK is: {value}");
                mIdentification = value;
            }
        }
        /// Convert a password for seeds&keys-based device access.
        /// @param password The cleartext numerical device password (recipe from customer or generated from serial number).
        /// @return true upon success.
        public ResultConvertPassword convertPassword(string password)
        {
            // The result starts invalid and IsValid is set only after the wrapper returns a valid
            // password. An ArgumentException from the wrapper becomes the error message; other
            // exceptions propagate to the caller.
            ResultConvertPassword result = new ResultConvertPassword();
            try
            {
                using (PepWrapper pepWrapper = new PepWrapper(SeedFile))
                {
                    PepWrapper.ConvertPasswordResult ret = pepWrapper.convertToCrcPassword(password);
                    if (!ret.IsValid)
                    {
                        result.ErrorMessage = "Got no password from SAK-DLL /nReason:" + ret.ErrorMessage;
                        return result;
                    }

                    result.Password = ret.Password;
                    result.IsValid = true;
                }
            }
            catch (ArgumentException e)
            {
                result.ErrorMessage = "PEP DLL failed '" + e.Message + "'";
                return result;
            }

            return result;
        }

        /// Upload program or data file from device.
        /// @param[in] file2Write2 Abstraxt base memory representation of a data file.
        /// @param[in] upLoadRefPage Flag indicating that the reference page should be uploaded.
        /// @param[in] uploadWorkPage Flag indicating that the work page should be uploaded.
        /// @param[in] uploadCalibPage Flag indicating that tables should be uploaded (only relevant to XCP/CCP devices).
        /// @return true upon success.
        public bool uploadDataFromDevice(BaseMemory file2Write2, bool upLoadRefPage, bool uploadWorkPage, bool uploadCalibPage)
        {
            // Returns true as soon as the thread is started; the actual outcome is reported
            // through TransferErrorCode and notifyOnFinish.
            StartTransferThread(uploadDataFileWPRPThread, new DownUploadData(file2Write2, upLoadRefPage, uploadWorkPage, uploadCalibPage));
            return true;
        }

        /// Download program or data file to device.
        /// @param[in] memory2ReadFrom Abstraxt base memory representation of a data file.
        /// @param[in] downloadRefPage Flag indicating that the reference page should be downloaded.
        /// @param[in] downloadWorkPage Flag indicating that the work page should be downloaded.
        /// @return true upon success.
        public bool downloadDataToDevice(BaseMemory memory2ReadFrom, bool downloadRefPage, bool downloadWorkPage)
        {
            // The calibration flag is always false here, so downloads cover only reference and
            // work page segments.
            StartTransferThread(downloadDataFileWPRPThread, new DownUploadData(memory2ReadFrom, downloadRefPage, downloadWorkPage, false));
            return true;
        }

        /// <summary>
        /// Addresses outside the reference page range, with the end exclusive, are returned
        /// unchanged, and so are addresses inside it while the reference page is active. Otherwise
        /// the address is rebased by its offset from the reference page start onto the work page
        /// start. For example, RefPage at 0x1000 with length 0x100 and WorkPage at 0x5000 maps
        /// 0x1010 to 0x5010, while 0x1100 lies outside and stays 0x1100.
        /// </summary>
        private protected virtual uint getLocalAddress(uint address)
        {
            if (address < mDeviceConfiguration.RefPage.Address
             || address >= mDeviceConfiguration.RefPage.Address + mDeviceConfiguration.RefPage.Length)
                return address;
            // RP is mmapped to WP => must be transferred to WP and requires mode RAM only
            if (mActivePage == DevicePage.RefPage)
                return address;
            // Device has a paged architecture => must be transferred to reference page
            // Translate RP symbol addresses from memory with RAM page and A2L hex assumption:
            //  WP: 0x80000000 - 0x800E0000
            //  RP: 0x80800000 - 0x808E0000
            // But note that computing the offert directly does not work for all devices: 
            // e.g. TKG RP starts at 0xA0000000, whereas WP starts at 0x80000000.
            uint offset = address - mDeviceConfiguration.RefPage.Address;
            return mDeviceConfiguration.WorkPage.Address + offset;
        }

        /// <summary>
        /// Order of steps: connect, disable measurements, size the transfer, then work page,
        /// calibration and reference segments as requested. The page active on entry is captured
        /// first so the finally block can switch back to it after success, failure or exception.
        /// </summary>
        private void uploadDataFileWPRPThread(object state)
        {
            lock (mReadWriteLockObject)
            {
                DevicePage prevMode = mActivePage;
                try
                {
                    // A failed connect reports uint.MaxValue as error code. The return still
                    // passes through finally, which restores the page and notifies listeners.
                    if (!connect(true))
                    {
                        this.TransferErrorCode = uint.MaxValue;
                        return;
                    }
                    // Disable measurements
                    disableMeasurement();

                    // Determine total size of work page and RAM page segments
                    DownUploadData downUploadData = (DownUploadData)state;
                    System.Collections.Generic.List<DeviceMemorySegment> rpSegs;
                    // completeProgressValue is the sum of the sizes getSegsList returns for the
                    // three pages and is used as the denominator for every segment transfer.
                    uint completeProgressValue = downUploadData.Memory.getSegsList(DevicePage.RefPage, out rpSegs);
                    System.Collections.Generic.List<DeviceMemorySegment> wpSegs;
                    completeProgressValue += downUploadData.Memory.getSegsList(DevicePage.WorkPage, out wpSegs);
                    System.Collections.Generic.List<DeviceMemorySegment> calibSegs;
                    completeProgressValue += downUploadData.Memory.getSegsList(DevicePage.CalibPage, out calibSegs);

                    // Clears any earlier stop request before the segment loops start.
                    mStopTransferThread.Reset();
                    uint currentProgressValue = 0;

                    // Uload calibration changes from device side (if any)
                    if (downUploadData.DoWP)
                    {
                        if (!Switch2WorkPage().IsSuccess)
                        {
                            this.TransferErrorCode = uint.MaxValue;
                            return;
                        }

                        foreach (DeviceMemorySegment memSeg in wpSegs)
                        {
                            if (!uploadMemorySegment(DevicePage.WorkPage, memSeg, completeProgressValue, ref currentProgressValue))
                                return;
                        }
                    }

                    // Calibration segments are read with DevicePage.WorkPage as page argument and
                    // without a page switch of their own, so they use whichever page the work page
                    // step left active.
                    if (downUploadData.DoCalib)
                    {
                        foreach (DeviceMemorySegment memSeg in calibSegs)
                        {
                            if (!uploadMemorySegment(DevicePage.WorkPage, memSeg, completeProgressValue, ref currentProgressValue))
                                return;
                        }
                    }

                    // Upload reference page from device to RaceCon
                    if (downUploadData.DoRP)
                    {
                        // The reference page is read last, after switching the mapping to it; the
                        // finally block switches back to the page captured on entry.
                        if (!Switch2RefPage().IsSuccess)
                        {
                            this.TransferErrorCode = uint.MaxValue;
                            return;
                        }

                        foreach (DeviceMemorySegment memSeg in rpSegs)
                        {
                            if (!uploadMemorySegment(DevicePage.RefPage, memSeg, completeProgressValue, ref currentProgressValue))
                                return;
                        }
                    }
                }
                catch (Exception e)
                {
                    RcLogger.Fatal(logger, $"{mDevice}: Data file upload failed.", e);
                    this.TransferErrorCode = uint.MaxValue;
                }
                finally
                {
                    // Runs on every exit path: the page is restored before the thread is stopped
                    // and listeners are notified.
                    Switch2Page(prevMode);

                    stopTransferThread(false);
                    notifyOnFinish();
                }
            }
        }

        /// <summary>
        /// Order of steps: connect, disable measurements, switch to the work page, write reference
        /// data through the work page and copy it to the reference page, disconnect, then reconnect
        /// and write the work page. Every failing step sets TransferErrorCode to uint.MaxValue and
        /// leaves through finally.
        /// </summary>
        private void downloadDataFileWPRPThread(object state)
        {
            lock (mReadWriteLockObject)
            {
                DownUploadData downUploadData = (DownUploadData)state;
                try
                {
                    if (!connect(true))
                    {
                        this.TransferErrorCode = uint.MaxValue;
                        return;
                    }
                    // Disable measurements
                    disableMeasurement();

                    // Determine total size of work page and RAM page segments
                    uint completeProgressValue = 0;
                    System.Collections.Generic.List<DeviceMemorySegment> rpSegs;
                    uint rpProgressValue = downUploadData.Memory.getSegsList(DevicePage.RefPage, out rpSegs);
                    // Reference progress is capped at the configured reference page length when a
                    // configuration exists, e.g. segments totalling 0x120000 bytes with a page
                    // length of 0x100000 count as 0x100000.
                    if (mDeviceConfiguration != null)
                        rpProgressValue = Math.Min(rpProgressValue, mDeviceConfiguration.RefPage.Length);
                    completeProgressValue += rpProgressValue;
                    System.Collections.Generic.List<DeviceMemorySegment> wpSegs;
                    uint wpProgressValue = downUploadData.Memory.getSegsList(DevicePage.WorkPage, out wpSegs);
                    if (mDeviceConfiguration != null)
                        wpProgressValue = Math.Min(wpProgressValue, mDeviceConfiguration.RefPage.Length);
                    completeProgressValue += wpProgressValue;

                    uint currentProgressValue = 0;

                    // switch to work page
                    if (!Switch2WorkPage().IsSuccess)
                    {
                        this.TransferErrorCode = uint.MaxValue;
                        return;
                    }
                    // Reset stop requst
                    mStopTransferThread.Reset();

                    // first RP write if requested
                    if (downUploadData.DoRP)
                    {
                        // One extra progress unit is reserved for CopyWork2Ref, so the bar reaches
                        // its end only after the copy.
                        completeProgressValue += 1; // +1 for CopyWork2Ref
                        foreach (DeviceMemorySegment memSeg in rpSegs)
                        {
                            // Reference segments are written through the work page mapping;
                            // CopyWork2Ref then moves the work page content into the reference
                            // page.
                            if (!downloadMemorySegment(DevicePage.WorkPage, memSeg, completeProgressValue, ref currentProgressValue))
                            {
                                this.TransferErrorCode = uint.MaxValue;
                                return;
                            }
                        }

                        if (!CopyWork2Ref().IsSuccess)
                        {
                            this.TransferErrorCode = uint.MaxValue;
                            return;
                        }

                        currentProgressValue++; // +1 for CopyWork2Ref
                        // This override also clears cached fault memory. The work page branch
                        // below has to reconnect before it can write.
                        disconnect();
                    }

                    // after RP write => WP write
                    if (downUploadData.DoWP)
                    {
                        // workaround because dspace is failing to reconnect slider hence try over 5 seconds
                        ulong start = Kernel32Imports.GetTickCount64();
                        // Retries connect once a second until it succeeds or 5000 ms have passed.
                        // The state check below then decides, because the loop can also end by
                        // timeout without a connection.
                        while (Kernel32Imports.GetTickCount64() - start < 5 * 1000)
                        {
                            if (connect(true))
                                break;
                            System.Threading.Thread.Sleep(1000);
                        }
                        if (this.DeviceState < DeviceLayer.DeviceState.Connected)
                        {
                            this.TransferErrorCode = uint.MaxValue;
                            return;
                        }

                        if (!Switch2WorkPage().IsSuccess)
                        {
                            this.TransferErrorCode = uint.MaxValue;
                            return;
                        }

                        foreach (DeviceMemorySegment memSeg in wpSegs)
                        {
                            if (!downloadMemorySegment(DevicePage.WorkPage, memSeg, completeProgressValue, ref currentProgressValue))
                            {
                                this.TransferErrorCode = uint.MaxValue;
                                return;
                            }
                        }
                    }

                }
                catch (Exception e)
                {
                    RcLogger.Fatal(logger, $"{mDevice}: Data file download failed.", e);
                    this.TransferErrorCode = uint.MaxValue;
                }
                finally
                {
                    // always keep device connected to getting working spec writes
                    stopTransferThread(downUploadData.DoRP);
                    // stopTransferThread gets DoRP as its argument, so a download that wrote the
                    // reference page passes true.
                    notifyOnFinish();
                }
            }
        }

        /// <summary>
        /// Carries the memory image and the page flags into the transfer thread, which receives
        /// them boxed as object state.
        /// </summary>
        private struct DownUploadData
        {
            internal readonly BaseMemory Memory;
            internal readonly bool DoRP;
            internal readonly bool DoWP;
            internal readonly bool DoCalib;

            internal DownUploadData(BaseMemory memory, bool uploadRP, bool uploadWP, bool uploadCalib)
            {
                Memory = memory;
                DoRP = uploadRP;
                DoWP = uploadWP;
                DoCalib = uploadCalib;
            }
        }

        /// <summary>
        /// Returns at once when there is no device or it is not connected; a pending start then
        /// stays pending. Otherwise a pending start runs only after more than 500 ms since the
        /// request: a request at tick 10000 waits at 10400 and starts at 10501. Then each adaptive
        /// characteristic whose last read plus its max refresh rate has passed is read again.
        /// </summary>
        private protected void checkAndStartMeasurements()
        {
            // FIRST: if connection is interrupted stop measurement
            if ((mDevice == null) || (mDevice.ConnectionState != ConnectionState.Connected))
                return;

            ulong tickCount = Kernel32Imports.GetTickCount64();
            if (this.PendingStartMeasurement && (tickCount - mLastStartMeas) > 500)
            {
                this.PendingStartMeasurement = false;
                mLastStartMeas = tickCount;
                startMeasurements();
            }

            IEnumerable<Characteristic> requests = null;
            lock (mAdaptiveCharacteristics)
            {
                // Due characteristics are copied to a list under the lock, so the slow device
                // reads below run without holding it. A characteristic read at tick 2000 with
                // refresh rate 100 is due once the tick exceeds 2100.
                requests = mAdaptiveCharacteristics.Where(x => tickCount > (ulong)((long)x.Value + x.Key.getMaxRefreshRate())).Select(x => x.Key).ToList();
            }

            foreach (Characteristic adChar in requests)
            {

                byte[] buffer = new byte[adChar.getSize()];
                // The first failed read ends this poll; the remaining characteristics keep their
                // old timestamps and are still due on the next call.
                if (!readDataSync(buffer, adChar.Address))
                    return;

                lock (mAdaptiveCharacteristics)
                {
                    // The timestamp is written back only if the characteristic is still
                    // registered, since initAdaptiveCharacteristics may have replaced the set
                    // during the read.
                    if (mAdaptiveCharacteristics.ContainsKey(adChar))
                        mAdaptiveCharacteristics[adChar] = tickCount;
                }
                adChar.setAdaptiveData(buffer);
            }
        }

        /// <summary>
        /// Replaces the whole set. Timestamp 0 makes each characteristic due on the next
        /// checkAndStartMeasurements call. A duplicate entry makes Dictionary.Add throw.
        /// </summary>
        private protected void initAdaptiveCharacteristics(IEnumerable<Characteristic> adaptiveChars)
        {
            lock (mAdaptiveCharacteristics)
            {
                mAdaptiveCharacteristics.Clear();

                foreach (Characteristic characteristic in adaptiveChars)
                    mAdaptiveCharacteristics.Add(characteristic, 0);
            }
        }

        /// Is periodic update of Device properties required?.
        /// @return true upon success.
        public bool updateDeviceProperties()
        {
            // Anything other than Connected resets the cached device data and returns false
            // without asking the device.
            if (DeviceState != DeviceLayer.DeviceState.Connected)
            {
                mDeviceData.reset();
                return false;
            }
            return readDeviceProperties();
        }
        /// Is periodic update of Device properties required?.
        /// @return true upon success.
        private protected abstract bool readDeviceProperties();

        /// <summary>
        /// Parses faults one after another, each createFromBuffer advancing the shared offset. With
        /// firmware 1.6, sizeOrCount 21 gives 21 / 7 = 3 faults; with 1.7 or later, 21 means 21
        /// faults.
        /// </summary>
        private protected void setFaultBuffer(int sizeOrCount, byte[] buffer)
        {
            List<Model.SingleFault> faults = new List<Model.SingleFault>();
            int faultCount = (mMajorVersion > 1 || (mMajorVersion == 1 && mMinorVersion >= 7)) ? sizeOrCount : sizeOrCount / 7;
            int offset = 0;
            for (int i = 0; i < faultCount; i++)
            {
                Model.SingleFault fault = (mFaultMemoryVersion > 0)
                    ? SingleFaultV17.createFromBuffer(buffer, mDevice, ref offset)
                    : Model.SingleFault.createFromBuffer(buffer, mDevice, ref offset);
                // Entries with LocationID 0 still consume buffer bytes but are left out of the
                // result.
                if (fault.LocationID != 0)
                    faults.Add(fault);
            }
            // FaultMemory is replaced as a whole, and an Ecu device also receives the faults
            // together with the current MIL state.
            FaultMemory = faults.ToArray();
            (mDevice as Ecu)?.SetFaultMemory(mMILState, faults);
        }

        /// <summary>
        /// Rebuilds the DAQ assignment from the measurement dictionary. Entries that are not
        /// channels become adaptive characteristics. Channels have their actual rate reset to -1
        /// and are then placed widest first, so large entries get space before small ones fragment
        /// the ODTs.
        /// </summary>
        private protected void distribute2DAQList()
        {
            List<Characteristic> adaptiveChars = new List<Characteristic>();
            List<Channel> measurementChannels = new List<Channel>();
            // The dictionary is locked only while it is copied into local lists; the placement
            // below runs on those copies.
            lock (mMeasurementDict)
            {
                foreach (var m in mMeasurementDict.Measurements)
                {
                    Channel chn = m as Channel;
                    if (chn == null)
                    {
                        adaptiveChars.Add(m as Characteristic);
                        continue;
                    }

                    chn.ActualMeasurementRate = -1;
                    measurementChannels.Add(chn);
                }
            }

            // Distribute measurements according to priority of signals
            foreach (var chn in measurementChannels.OrderByDescending(x => x.getDAQEntryWidthInByte()))
            {
                // A rate below -1 from getMeasRate skips the channel; -1 lets
                // DAQList.AddMeasurement choose any DAQ.
                int fallbackRate = mMeasurementDict.getMeasRate(chn);
                int dummy;
                if (fallbackRate >= -1)
                {
                    // The first channel that fits nowhere ends the distribution; it and every
                    // narrower channel after it stay unassigned, and a single warning is logged.
                    if (!mDAQList.AddMeasurement(chn, out dummy, fallbackRate))
                    {
                    MessageModel.AddLogMessage(LogLevel.Warning, App.Properties.Resources.strMaxSignalsReached, chn);
                    break;
                    }
                }
            }

            initAdaptiveCharacteristics(adaptiveChars);
        }
        /// <summary>
        /// Derived classes return a fresh, empty DAQ list for trial placements. With this base
        /// version GetDAQListSize reports int.MaxValue.
        /// </summary>
        private protected virtual DAQList CreateDAQList()
        {
            return null;
        }
        /// <summary>
        /// Places the given channels into a throwaway DAQ list, widest first, and returns that
        /// list's bus load, leaving mDAQList untouched. Entries with rate -2 or lower are left out,
        /// and a failed placement is ignored.
        /// </summary>
        public float GetBusLoad(IDictionary<Channel, int> measurements)
        {
            DAQList aDAQList = CreateDAQList();
            foreach (var chn in measurements.Where(x => x.Value > -2).OrderByDescending(x => x.Key.getDAQEntryWidthInByte()))
                aDAQList.AddMeasurement(chn.Key, out var dummy, chn.Value);

            return aDAQList.GetBusLoad();
        }
        public int GetDAQListSize()
        {
            // The DAQ count is the number of rates offered; a null list yields int.MaxValue.
            return CreateDAQList()?.Count ?? int.MaxValue;
        }
        /// <summary>
        /// Describes one conflict found by CheckRateAvailablility: the selected channel, the
        /// existing channels that would have to give up its rate, and the desired and granted rate
        /// names.
        /// </summary>
        public sealed class AvailabilityResult
        {
            public AvailabilityResult(Channel selectedChannel, IList<Channel> replacedChannels, string targetRateStr, int fallbackRate, string fallbackRateStr)
            {
                SelectedChannel = selectedChannel;
                ReplacedChannels = replacedChannels;
                TargetRateStr = targetRateStr;
                FallbackRateStr = fallbackRateStr;
                FallbackRate = fallbackRate;
            }

            public override string ToString()
            {
                // With nothing to replace, the text says no more rate resources are left.
                // Otherwise the replaced channels are joined with commas and the trailing comma is
                // removed, e.g. A and B give "A,B".
                if (ReplacedChannels.Count == 0)
                    return string.Format(App.Properties.Resources.strNoMoreMeasRateResources, SelectedChannel);
                var str = new System.Text.StringBuilder();
                foreach (var channel in ReplacedChannels)
                    str.Append($"{channel},");
                str.Remove(str.Length - 1, 1);
                return string.Format(App.Properties.Resources.strMeasRateReplaceChnnels, str, SelectedChannel, TargetRateStr);
            }
            public Channel SelectedChannel { get; }
            public IList<Channel> ReplacedChannels { get; }
            public string TargetRateStr { get; }
            public int FallbackRate { get; }
            public string FallbackRateStr { get; }
        }

        /// <summary>
        /// Working copy of the existing channel-to-rate pairs, kept in the source dictionary's
        /// enumeration order. Picking channels removes them, so later passes of
        /// CheckRateAvailablility see fewer existing channels.
        /// </summary>
        private sealed class SortedChannelMeasurements : List<KeyValuePair<Channel, int>>
        {
            public SortedChannelMeasurements(IDictionary<Channel, int> src) : base(src) { }
            /// <summary>
            /// Walks from the end, skips the selected channel itself and channels at other rates,
            /// and removes channels until their widths sum to at least the selected width. A
            /// selected width of 4 with same-rate widths 2, 1, 2 from the end takes all three (2 +
            /// 1 = 3 is not enough, 5 is). When the widths never reach it, every matching channel
            /// is taken and removed.
            /// </summary>
            public IList<Channel> ComputeChannelsToReplace(KeyValuePair<Channel, int> selected)
            {
                var providedWidth = selected.Key.getDAQEntryWidthInByte();
                var channels = new List<Channel>();
                uint summedWidth = 0;
                for (int i = Count - 1; i >= 0; i--)
                {
                    var chn = this[i];
                    if (selected.Key == chn.Key || selected.Value != chn.Value)
                        continue;

                    summedWidth += chn.Key.getDAQEntryWidthInByte();
                    channels.Add(chn.Key);
                    RemoveAt(i);
                    if (summedWidth >= providedWidth)
                        break;
                }
                return channels;
            }
        }

        /// <summary>
        /// Repeats trial placements until the selected channels all get their desired rates. Each
        /// pass builds a fresh list with the remaining existing channels, then adds the selected
        /// ones widest first. A selected channel that fits nowhere, or whose granted rate differs
        /// while no existing channel can make room, ends the check with null. Otherwise the
        /// conflict is recorded, the chosen existing channels are dropped, and the pass repeats. An
        /// empty result means no conflicts.
        /// </summary>
        public virtual IEnumerable<AvailabilityResult> CheckRateAvailablility(IDictionary<Channel, int> existingChannels, IDictionary<Channel, int> selectedChannels)
        {
            var r = new List<AvailabilityResult>();
            var existingMeas = new SortedChannelMeasurements(existingChannels);
            bool listhasSpace;
            do
            {
                // add the existing chnls again
                var daqList = CreateDAQList();
                foreach (var chn in existingMeas.Where(x => x.Value > -2).OrderByDescending(x => x.Key.getDAQEntryWidthInByte()))
                    daqList.AddMeasurement(chn.Key, out int dummy, chn.Value);

                listhasSpace = true;
                foreach (var chn in selectedChannels.Where(x => x.Value > -2).OrderByDescending(x => x.Key.getDAQEntryWidthInByte()))
                {
                    // now if adding selected chnl fails we are done => return
                    if (!daqList.AddMeasurement(chn.Key, out var actualRate, chn.Value))
                        return null;

                    // desired rate was granted, nothing to replace
                    if (actualRate == chn.Value)
                        continue;

                    // Each conflict removes at least one existing channel, otherwise the method
                    // has already returned null, so the loop ends after at most as many passes as
                    // there are existing channels.
                    var chnSelectedBeforeContained = existingMeas.ComputeChannelsToReplace(chn);
                    if (chnSelectedBeforeContained.Count == 0)
                        return null;

                    r.Add(new AvailabilityResult(chn.Key, chnSelectedBeforeContained, mDeviceConfiguration.GetDesiredMeasurementRateName(chn.Value), actualRate, mDeviceConfiguration.GetDesiredMeasurementRateName(actualRate)));
                    listhasSpace = false;
                }
            } while (!listhasSpace);

            return r;
        }

        /// Synchronizes all spec files on device to a single data block
        public bool Synchronize()
        {
            Device device = mDevice;
            bool removedAsObserver = false;

            try
            {
            // Check if there is anything to Synchronize
                var specSegs = device.DeviceMemory.getPages(DevicePage.RefPage).Where(x => x.IsDataValid).ToArray();
                // No valid reference page data means nothing has to be downloaded.
                if (specSegs.Length == 0)
                    return true;

                var allStandardSegs = new List<DeviceMemorySegment>() { new DeviceMemorySegment(device.DeviceMemory.getSegment(DevicePage.WorkPage), DevicePage.RefPage) };
                var workPage = new BaseMemory(specSegs);

            // Save data to a temporary hex file
            string path2DataFile = Path.Combine(ApplicationPaths.GetTemporaryDirectory(), device.Name + "_Data.hex");
            workPage.save2File(path2DataFile, DevicePage.RefPage, device.A2LDataProvider.Module.ModPar.Epk, 16);

            // Feature meas sheets dwnld automatically
            if (RcSettings.Default.ShCreateMeasSheetsAutomatically)
            {
                Vehicle vehicle = device.getParent<Vehicle>();
                if (vehicle != null)
                {
                    if (DialogResult.Yes ==TaskDialog.MessageBox(TaskDialog.MainFormHandle,
                                        device.Name,
                                        App.Properties.Resources.strAutoCreateMeasurementSheetsWarningTitle,
                                        App.Properties.Resources.strAutoCreateMeasurementSheetsWarningContent, TaskDialogButtons.YesNo))
                    vehicle.OnCreateMeasuringViews(null, EventArgs.Empty);
                }
            }

                // This device is not predterministc anymore until the data is down there this is alsmost an exclusive threaded operation
                removedAsObserver = true;
                // The flag is set before the call, so finally registers the observer again even if
                // removeObserver throws.
                device.DeviceController.removeObserver(device);

            // Ask for download
                using (EcuDataDlg dlg = new EcuDataDlg(device,
                                                        string.Format(App.Properties.Resources.strDataDownloadText, device.Name),
                                                        App.Properties.Resources.strDataDownload,
                                                        App.Properties.Resources.strDataDownloadDetailed,
                                                        device.DeviceController.downloadDataToDevice, workPage, true, false))
                    switch (dlg.ShowDialog(TaskDialog.TopmostFormHandle))
                    {
                        case DialogResult.Cancel:
                            MessageModel.AddLogMessage(LogLevel.Warning, App.Properties.Resources.strDataDownloadCancelled, device);
                            return false;
                        case DialogResult.Abort:
                            MessageModel.AddLogMessage(LogLevel.Error, App.Properties.Resources.strDataDownloadFailed, device);
                            return false;
                        default:
                            return true;
                    }
            }
            finally
            {
                // Any transfer still running is aborted before the observer is registered again;
                // as the existing note says, reconnecting with a live transfer thread yields
                // errors.
                device.DeviceController?.abortTransfer(true);
                // Reconnect device, transfer thread must be explicitly aborted before calling! Otherwise reconnect will yield errors
                if (removedAsObserver)
                device.DeviceController?.registerObserver(device);
            }
        }

        /// Event that is fired when recording has stopped/started.
        public static event EventHandler RecordingStateChanged;

        internal static readonly DateTime mDateTimeBase = new DateTime(1970, 01, 01);

        internal enum RecordingState
        {
            Stopped = 0,
            Running,
        }

        /// <summary>
        /// Holds the current recording and its state; the static recording methods use the shared
        /// instance as their lock object.
        /// </summary>
        internal sealed class RecordingSync
        {
            internal RecordingBase Recording;
            private RecordingState mState;
            internal RecordingState State { get => mState; set => mState = value; }
        }
        internal static RecordingSync mRecordingSync = new RecordingSync();

        /// Represents a place where measurement data may be copied to.
        internal abstract class RecordingBase
        {
            private string mUrl;
            protected internal RecordingBase(string destinationPath, string projectName, string sheetName, string url)
            {
                DestinationRecordingPath = destinationPath;
                ProjectName = projectName;
                SheetName = sheetName;
                mUrl = url;
            }

            internal string RecordedFile => mUrl.Substring(mUrl.IndexOf("://") + 3);
            internal string DestinationRecordingPath { get; }
            internal string ProjectName { get; }
            internal string SheetName { get; }
            internal virtual void close() { }
        }

        /// <summary>
        /// Binary recording through the native writer. The constructor opens the writer at the URL
        /// and throws ApplicationException after logging when that fails; startRecording catches
        /// it.
        /// </summary>
        internal sealed class RecordingBMS : RecordingBase
        {
            private readonly IntPtr mWriter;
            internal RecordingBMS(string destinationPath, string projectName, string sheetName, string url, IntPtr writer) : base(destinationPath, projectName, sheetName, url)
            {
                mWriter = writer;

                if (!BMSFileWriterWrapper.Instance.Open(mWriter, url))
                {
                    MessageModel.AddLogMessage(LogLevel.Error, string.Format(App.Properties.Resources.strErrorOpenDarabWriterToUrl, url));
                    throw new ApplicationException();
                }
            }

            internal override void close()
            {
                // Closes the native writer; stopRecording or copyRecording2Destination calls this
                // once the recording has stopped.
                BMSFileWriterWrapper.Instance.Close(mWriter, false);
            }
        }

        /// <summary>
        /// MDF recording holds only the paths; close keeps the base no-op.
        /// </summary>
        internal sealed class RecordingMDF : RecordingBase
        {
            internal RecordingMDF(string destinationPath, string projectName, string sheetName, string url) : base(destinationPath, projectName, sheetName, url) { }
        }

        /// <summary>
        /// One object descriptor table: a byte budget and an entry limit, both 7 by default.
        /// FreeBytes is what is left, and ExpectedBytes is how many payload bytes of this ODT
        /// belong to its channels.
        /// </summary>
        internal sealed class ODT
        {
            private const int MaxBytesPerCCPDAQ = 7;

            private readonly byte MaxODTEntries;
            internal int FreeBytes;
            internal int ExpectedBytes;
            internal int CountEntries = 0;
            internal readonly List<Channel> Measurements = new List<Channel>();

            internal ODT(byte maxODTEntries = MaxBytesPerCCPDAQ, int freeBytes = MaxBytesPerCCPDAQ)
            {
                this.MaxODTEntries = maxODTEntries;
                this.FreeBytes = freeBytes;
            }
            /// <summary>
            /// Fails when no bytes or entries are left. Without overlap, a channel must fit
            /// completely. With overlap, it is accepted and FreeBytes may go negative, while
            /// ExpectedBytes counts only the bytes inside this ODT. Example: FreeBytes 3 and width
            /// 4 give FreeBytes -1 and ExpectedBytes +4 - 1 = +3; DAQ.AddODT then carries the
            /// missing byte into the next ODT.
            /// </summary>
            public bool AddMeasurement(Channel measurement, bool allowOverlap)
            {
                if ((FreeBytes <= 0) || (CountEntries >= MaxODTEntries))
                    return false;
                int width = (int)measurement.getDAQEntryWidthInByte();
                if (!allowOverlap && ((FreeBytes - width) < 0))
                    return false;
            CountEntries++;
                Measurements.Add(measurement);
                FreeBytes -= width;
                ExpectedBytes += width;
                if (FreeBytes < 0)
                    ExpectedBytes += FreeBytes;
                return true;
            }
        }

        /// <summary>
        /// One DAQ list of the device, i.e. one rate slot: its protocol limits, its ODTs filled in
        /// order, and the reassembly state for received ODT packets.
        /// </summary>
        internal sealed class DAQ
        {
            private readonly DAQList DAQList;

            internal readonly ushort MaxDTO;
            internal readonly byte MaxODT;
            internal readonly int IDFieldSize;
            internal readonly int TsSize;
            internal readonly ushort Number; // number of DAQ list
            internal readonly long Rate;
            internal readonly byte Priority;
            internal readonly uint CanId;
            internal readonly byte MaxODTEntries;
            internal readonly ushort EventChannel;
            internal readonly bool IsFixed;
            /// <summary>
            /// Channels in ODT order, then insertion order, which is the byte order AddSamples
            /// decodes.
            /// </summary>
            internal IEnumerable<Channel> Measurements => ODTs.SelectMany(x => x.Measurements);
            internal readonly List<ODT> ODTs = new List<ODT>();
            /// <summary>
            /// Protocol number of this DAQ's first ODT, set outside these constructors; received
            /// ODT numbers are taken relative to it.
            /// </summary>
            internal int FirstODT;
            /// <summary>
            /// Keyed and sorted by ODT number, so concatenating the values gives the payload in ODT
            /// order.
            /// </summary>
            private readonly SortedDictionary<byte, IEnumerable<byte>> RcvODTs = new SortedDictionary<byte, IEnumerable<byte>>();
            private DateTime RcvTs;
            internal int RateIdx = -1;
            internal IntPtr Block = IntPtr.Zero;

            public DAQ(DAQList daqList, CCPConfiguration.DAQSource source)
            {
                DAQList = daqList;
                Number = source.Source;
                EventChannel = source.Number;
                Rate = (uint)source.Rate;
                CanId = source.CanID;
                MaxDTO = 8;
                // CCP uses fixed 8-byte DTOs and 7 entries per ODT; the source length is capped at
                // 253 ODTs.
                MaxODT = (byte)Math.Min(source.Length, 253);
                MaxODTEntries = 7;
            }

            public DAQ(DAQList daqList, XCPConfiguration config, XCPConfiguration.DAQSource source, DeviceLayer.XCP.RespGetDAQListInfo deviceDAQInfo)
            {
                DAQList = daqList;
                MaxDTO = config.MaxDto;
                IDFieldSize = (int)config.IDField;
                TsSize = (int)config.TimestampSize;
                // Absolute ODT numbering caps the ODT count at 251 for every DAQ; otherwise the
                // smaller of configured and device-reported counts is used.
                MaxODT = (byte)((config.IDField != XCPConfiguration.IDFieldType.ABSOLUTE) ? Math.Min(source.MaxODTs, deviceDAQInfo.MaxODT) : 251);
                if (config.IDField == XCPConfiguration.IDFieldType.ABSOLUTE)
                    MaxODT = Math.Min((byte)251, MaxODT);
                Number = source.DaqNumber;
                EventChannel = source.EventChannelNumber;
                var frequency = config.GetRasterFrequencyEvtChn(EventChannel);
                // Rate holds the period in milliseconds, e.g. 100 Hz gives 10; a frequency of 0 or
                // less gives 0, which GetBusLoad skips.
                Rate = (int)(frequency > 0 ? 1000 / frequency : 0);
                Priority = (byte)source.Priority;
                CanId = source.CANId;
                IsFixed = source.IsFixed;
                MaxODTEntries = Math.Min(source.MaxODTEntries, deviceDAQInfo.MaxODTEntries);
            }

            /// <summary>
            /// Builds one recording block with a channel entry per measurement, taking type, bit
            /// width, factor and offset, view range and display format from the channel.
            /// </summary>
            internal BMSXMLFile.BLOCK AddChannelsToBlock(string blockName)
            {
                BMSXMLFile.BLOCK b = new BMSXMLFile.BLOCK(blockName);
                foreach (Channel c in Measurements)
                {
                    int bitCount = c.DataType.GetDataWidthInBits();
                    double factor = c.GetFactorOffset(out var offset);
                    b.Channels.Add(new BMSXMLFile.CHANNEL(c.Name, c.Unit, toChannelType(c.DataType), bitCount)
                    {
                        Quantization = new BMSXMLFile.QUANTISATION(factor, offset),
                        View = new BMSXMLFile.VIEW(c.Min, c.Max),
                        Format = toChannelFormat(c.Format)
                    });
                }
                return b;
            }

            /// <summary>
            /// Reassembles one sample set from ODT packets. Packets after the first ODT are dropped
            /// until the first ODT arrives, whose timestamp is kept for the whole set. With
            /// FirstODT 5 and three ODTs, packet 6 alone is dropped, then 5, 6 and 7 complete the
            /// set. Only ExpectedBytes bytes after offset are kept per ODT, and a repeated ODT
            /// number overwrites the earlier one. Returns true only when a full set has been
            /// decoded.
            /// </summary>
            internal bool AddSamples(byte odtNo, bool changeEndianess, byte[] data, int offset, ref DateTime timeStamp, bool isMasterTimestamp = false)
            {
                if ((odtNo > FirstODT) && (RcvODTs.Count == 0))
                    return false;
                if (odtNo == FirstODT)
                    RcvTs = timeStamp;
                int odtIdx = odtNo - FirstODT;
                if (odtIdx < 0 || odtIdx >= ODTs.Count)
                    return false;
                ODT odt = ODTs[odtIdx];
                RcvODTs[odtNo] = data.Skip(offset).Take(odt.ExpectedBytes);
                if (RcvODTs.Count < ODTs.Count)
                    return false;
                // The sorted values are joined into one byte array and the buffer is cleared, so
                // the next set starts empty; each channel then reads its bytes from the shared
                // running index.
                byte[] rcvdSamples = RcvODTs.Values.Aggregate((s1, s2) => s1.Concat(s2)).ToArray();
                RcvODTs.Clear();
                int bytesIdx = 0;
                foreach (var m in Measurements)
                    m.AddSample(rcvdSamples, ref bytesIdx, changeEndianess, ref RcvTs, isMasterTimestamp);
                return true;
            }

            /// <summary>
            /// Appends an ODT. Outside CAN, the budget is MaxDTO minus one byte minus the ID field,
            /// minus the timestamp only for the first ODT: MaxDTO 8, ID field 1 and timestamp 4
            /// give 2 bytes first and 6 for later ODTs. On CAN the 7-byte default is used. A
            /// negative reduceBytes is the overflow of the previous ODT and is pre-booked as one
            /// entry.
            /// </summary>
            private void AddODT(MediaTypes type, int reduceBytes = 0)
            {
                ODT newODT = (type != MediaTypes.XCPonCAN) ? new ODT(MaxODTEntries, MaxDTO - 1 - IDFieldSize - ((ODTs.Count == 0) ? TsSize : 0)) : new ODT();
                if (reduceBytes < 0)
                {
                    newODT.FreeBytes += reduceBytes;
                    newODT.ExpectedBytes -= reduceBytes;
                    ++newODT.CountEntries;
                }
                ODTs.Add(newODT);
                // With a zero ID field size, ODTs are counted list-wide, because the absolute ODT
                // limit is shared by every DAQ in the list.
                if (IDFieldSize == 0) ++DAQList.CountAbsoluteODTs;
            }

            /// <summary>
            /// First-fit over the existing ODTs, creating the first ODT when none exists. Only the
            /// last ODT may trigger a new one, and only while the ODT limit allows it. When that
            /// last ODT rejects the channel, a new ODT is appended and the loop reaches it because
            /// Count grew.
            /// </summary>
            internal bool AddMeasurement(Channel measurement, MediaTypes type)
            {
                if (ODTs.Count == 0)
                    AddODT(type);
                for (int i = 0; i < ODTs.Count; i++)
                {
                    ODT odt = ODTs[i];
                    var dynamicAlloc = ((i == ODTs.Count - 1)
                        && (IDFieldSize == 0
                          ? (MaxODT - DAQList.CountAbsoluteODTs) > 0
                          : (i + 1) < MaxODT));
                    // Splitting a channel across ODTs is never allowed on XCPonCAN, so there every
                    // channel fits inside a single ODT.
                    var allowOverlap = dynamicAlloc && type != MediaTypes.XCPonCAN;
                    if (odt.AddMeasurement(measurement, allowOverlap))
                    {
                        // A newly placed channel starts without a last valid raw value.
                        measurement.LastValidRawValue = double.NaN;
                        // An overflow moves the remaining bytes into a new ODT right away, so the
                        // next channel starts after the split value.
                        if (odt.FreeBytes < 0)
                            AddODT(type, odt.FreeBytes);
                        return true;
                    }
                    else if (dynamicAlloc)
                        AddODT(type);
                }
                return false;
            }
        }

        /// <summary>
        /// The device's DAQ lists in rate order; a channel's rate value is used as the index into
        /// this list.
        /// </summary>
        internal sealed class DAQList : List<DAQ>
        {
            private readonly DeviceConfiguration Config;
            internal int CountAbsoluteODTs;

            internal readonly IDictionary<ushort, DAQ> DaqNumber2Daq = new Dictionary<ushort, DAQ>();
            internal readonly IDictionary<UInt32, IList<DAQ>> CANID2Daq = new Dictionary<uint, IList<DAQ>>();

            internal DAQList(CCPConfiguration config)
            {
                Config = config;
                foreach (var src in config.DAQSources)
                {
                    var daq = new DAQ(this, src);
                    this.Add(daq);
                    // Each CAN id maps to one DAQ here; a later source with the same id replaces
                    // the earlier entry.
                    CANID2Daq[src.CanID] = new List<DAQ> { daq };
                }
            }

            internal DAQList(XCPConfiguration config, IDictionary<ushort, DeviceLayer.XCP.RespGetDAQListInfo> deviceDAQInfoDict)
            {
                Config = config;
                foreach (var src in config.DAQSources)
                {
                    // 255 for both limits leaves the configured limits in charge when the device
                    // has reported nothing.
                    DeviceLayer.XCP.RespGetDAQListInfo deviceDAQInfo = new DeviceLayer.XCP.RespGetDAQListInfo() { MaxODT = 255, MaxODTEntries = 255 };
                    if (deviceDAQInfoDict.Count > 0)
                        deviceDAQInfoDict.TryGetValue(src.DaqNumber, out deviceDAQInfo);
                    var daq = new DAQ(this, config, src, deviceDAQInfo);
                    Add(daq);
                    // Only absolute ID fields on CAN need the CAN id lookup; several DAQs may
                    // share one id there.
                    if (config.IDField == XCPConfiguration.IDFieldType.ABSOLUTE && config.Media == MediaTypes.XCPonCAN)
                    {
                        IList<DAQ> daqs;
                        if (!CANID2Daq.TryGetValue(src.CANId, out daqs))
                            daqs = CANID2Daq[src.CANId] = new List<DAQ>();
                        daqs.Add(daq);
                    }
                }
            }
            /// <summary>
            /// Uses desiredRate if given, otherwise the channel's own desired rate. A rate not
            /// below Count means any DAQ. With three DAQs, a rate of 5 therefore tries DAQ 0, then
            /// 1, then 2. On success fallbackRate is the index of the DAQ used. Without any DAQ it
            /// returns false at once.
            /// </summary>
            internal bool AddMeasurement(Channel measurement, out int fallbackRate, int desiredRate = -1, bool force = false)
            {
                fallbackRate = desiredRate;
                if (Count == 0)
                    return false;
                int targetRate = ((desiredRate > -1) ? desiredRate : (measurement.DesiredMeasurementRate > -1 ? measurement.DesiredMeasurementRate : -1));
                if (targetRate >= Count)
                    targetRate = -1;
                for (int i = 0; i < Count; i++)
                {
                    if (targetRate > -1 && targetRate != i)
                        continue;
                    var daq = this[i];
                    if (daq.AddMeasurement(measurement, Config.Media))
                    {
                        fallbackRate = i;
                        return true;
                    }
                }
                // An explicit desired rate that found no room logs a warning and retries once with
                // any rate; force suppresses this retry.
                if (!force && desiredRate > -1)
                {
                    var rateName = Config.GetDesiredMeasurementRateName(targetRate);
                    MessageModel.AddLogMessage(LogLevel.Warning, string.Format(App.Properties.Resources.strMeasurementListFull, rateName), measurement);
                    return AddMeasurement(measurement, out fallbackRate);
                }
                return false;
            }

            /// <summary>
            /// Returns the fixed frame bit count for a payload size; payloads below 8 count as 8.
            /// CAN FD rounds the size up to the next valid FD length (e.g. 10 bytes to 12), or uses
            /// the configured maximum DLC. A size missing from the table throws
            /// NotSupportedException.
            /// </summary>
            private static int GetFrameBits(XCPConfiguration xcpCfg, bool isExt, bool isFD, int payloadLen)
            {
                int tmp = Math.Max(8, payloadLen);
                if (isFD)
                {
                    // Note: it is impossible to transmit a frame with 9 payload byte data. (Protocol Gap?!)
                    // The minimum DLC of DATA frame is 0001, that is 8 payload bytes
                    // So we round up to multiple of 4 by using DLC conversion.
                    ushort payloadLenRnd = xcpCfg.MaxDLCRequired
                        ? xcpCfg.CANFd.MaxDLC
                        : CANDevice.dlcToLength(CANDevice.lengthToDLC(payloadLen));
                    tmp = Math.Max((int)payloadLenRnd, 8);
                }

                switch (tmp)
                {
                    case 8: return isFD ? (isExt ? 150 : 130) : (isExt ? 140 : 120);
                    case 12: return isExt ? 195 : 170;
                    case 16: return isExt ? 230 : 210;
                    case 20: return isExt ? 265 : 245;
                    case 24: return isExt ? 300 : 280;
                    case 32: return isExt ? 340 : 320;
                    case 48: return isExt ? 515 : 495;
                    case 64: return isExt ? 660 : 640;
                }

                throw new NotSupportedException();
            }

            /**********************************************************************************************************
            *Bestimmt die Busbelastung durch den XCP-Kanal din Prozent
            *bitrate: Baudrate des CAN-Kanals
            *return: min. 0.0f, max: device.MaxBusLoad aus XCP- oder CCP-Kofigurationsfile (.dcf);
            *Bei nicht unterstützter Konfiguration wird -1 zurückgeliefert
            *Rechenbeispiel: 
            *1 XCP-Kanal mit 3 Messungen von je 1 Byte mit Messrate von 10ms
            *PID 1Byte, Wert 1 Byte, Zeitstempel 4 Byte, Versand eines XCP-DAQ -> 7 Bytes
            *Versand von 7 Bytes -> 100 Bits (Standard CAN, 0 Bit-Stuffing) [http://www.ni.com/white-paper/5561/en/#toc5]
            *Anzahl Telegramme / Takt: 1/(100Hz) = 10ms bei einer Baudrate von 500Kb/s entspricht 100Bits (0.2ms) 5% Belastung
            ***********************************************************************************************************/
            public float GetBusLoad()
            {
                // Any configuration other than XCP on CAN, or a MaxBusLoad of uint.MaxValue,
                // yields -1.
                if ((Config is XCPConfiguration) == false
                    || Config.Media != MediaTypes.XCPonCAN // Only works for MediaTypes.XCPonCAN
                    || Config.MaxBusLoad == uint.MaxValue)
                {
                    return -1;
                }

                var xcpCfg = Config as XCPConfiguration;
                var isFD = xcpCfg?.CANFd != null;
                // For CAN FD, bits in the data phase shrink by nominal over data baudrate, e.g.
                // 500000 / 2000000 = 0.25; classic CAN does not use this factor.
                double bitstuffFactor = isFD ? (double)xcpCfg.Baudrate / xcpCfg.CANFd.DataBaudrate : 0.0;

                float FreqSum = 0.0f;

                // DAQs without ODTs or without a period add no load.
                foreach (var daq in this.Where(x => x.ODTs.Count > 0 && x.Rate > 0))
                {
                    // Get frequency
                    long frequency = daq.Rate;

                    // Get IDs
                    var isExt = ((daq.CanId & 0x80000000) != 0);

                    // CAN ids with the top bit set count as extended and get the larger ID
                    // overhead.
                    int ID_OVERHEAD_BITS_ESTIMATE = isExt ? 50 : 30;
                    int bitcount = 0;
                    foreach (var odt in daq.ODTs)
                    {
                        // Negative FreeBytes counts as a full ODT, so usedSize never exceeds
                        // MaxDto.
                        var usedSize = xcpCfg.MaxDto - Math.Max(0, odt.FreeBytes);

                        if (!isFD)
                        {
                            // No bitstuffing information available for 8 byte payload.
                            // Use directly an approximation.
                            bitcount += GetFrameBits(xcpCfg, isExt, isFD, usedSize);
                        }
                        else
                        {
                            // estimate ID bits that may be subject to bitstuffing
                            // Assumption: for 8 byte payloads no bitstuffing information is available -> use worst case estimate.
                            bitcount += ID_OVERHEAD_BITS_ESTIMATE + Convert.ToInt32(bitstuffFactor * (GetFrameBits(xcpCfg, isExt, isFD, usedSize) - ID_OVERHEAD_BITS_ESTIMATE)) + 1;
                        }
                    }
                    // Rate is a period in ms, so 1000 / Rate is frames per second. One DAQ with a
                    // 120-bit frame every 10 ms adds 100 × 120 = 12000 bit/s.
                    FreqSum += (1000f / frequency) * bitcount; // ms / Hz = bit
                }

                // maxBitsAllowed = maximum Load Percent * maximum channel bits per second
                var maxBitsAllowed = ((float)((xcpCfg?.MaxBusLoad ?? 100) / 100.0f) * (float)(xcpCfg?.Baudrate ?? 0));

                // Calucaltion of bus load: bits used / bits allowed
                // bits used: (FreqSum [bits per second overall] *100)
                // bits allowed: maxBitsAllowed per second for one channel * 1000 (because FreqSum is calculated with 1/ms)
                // Rationale for 32 bit version: 
                // actual max value for FreqSum (32 bit version): 2*10^9
                // max value for maxBitsAllowed (32 bit version): 1*10^9
                // max value for FreqSum *100 = 2*10^11
                // min value for Freqsum to get an int not rounded to zero: 2 
                // max value for maxBitsAllowed *1000 = 10^12
                // required to normalize to bit per second: 1000 (1000ms = 1s)

                return FreqSum * 100 / maxBitsAllowed;
            }
        }
        /// <summary>
        /// Read under the same lock that start and stop use, so it matches the state they set.
        /// </summary>
        public static bool IsRecording
        {
            get
            {
                lock (mRecordingSync)
                {
                    return (mRecordingSync.State == RecordingState.Running);
                }
            }
        }

        /// <summary>
        /// Returns a file URL for a new recording, or null after logging when the base directory
        /// cannot be created or free space is too low. The file name comes from the configured
        /// pattern, and the advanced counter is written back to the settings so the next recording
        /// gets the next number.
        /// </summary>
        private static string BuildAndCheckRecordingPath(string projectName, string sheetName)
        {
            string recordingsBaseUrl = Path.Combine(ApplicationPaths.UnversionedAppDataPath, RcSettings.Default.strRecordingsDir);
            if (!Directory.Exists(recordingsBaseUrl))
            {
                RcLogger.InfoFormat(typeof(MeasuringDeviceController), "Recording base directory {0} does not exist. Directory will be created.", recordingsBaseUrl);
                DirectoryInfo info = Directory.CreateDirectory(recordingsBaseUrl);
                if (!info.Exists)
                {
                    RaceCon.Model.MessageModel.AddLogMessage(LogLevel.Error, string.Format(App.Properties.Resources.strRecordingDirNotCreated, recordingsBaseUrl));
                    return null;
                }
                RcLogger.InfoFormat(typeof(MeasuringDeviceController), "Recording base directory {0} successfully created.", recordingsBaseUrl);
            }
            // The drive is taken from the first character of the path root, i.e. its drive letter.
            DriveInfo driveInfo = new DriveInfo(Path.GetPathRoot(recordingsBaseUrl).Substring(0, 1));
            // MinFreeSpaceForRecording is in megabytes; a value of 500 requires 500 × 1024 × 1024
            // bytes free.
            if (driveInfo.AvailableFreeSpace < RcSettings.Default.MinFreeSpaceForRecording * 1024 * 1024)
            {
                MessageModel.AddLogMessage(LogLevel.Error, string.Format(App.Properties.Resources.strRecordingStartFailed, driveInfo.Name, RcSettings.Default.MinFreeSpaceForRecording));
                return null;
            }

            UInt32 counter = (UInt32)RcSettings.Default.RecordingCount;
            string recordingFullyQualifiedPath = Path.Combine("file://" + recordingsBaseUrl, PatternGenerator.createFilenameFromPattern(RcSettings.Default.RecordingFilePattern, ref counter, ((RecordingType)RcSettings.Default.RecordingFormat).ToString(), projectName, sheetName));
            RcSettings.Default.RecordingCount = counter;

            if (!Directory.Exists(ApplicationPaths.AppLastRecordingPath))
                Directory.CreateDirectory(ApplicationPaths.AppLastRecordingPath);

            return recordingFullyQualifiedPath;
        }
        /// Records all measured values to a source that is defined by destinationPath
        /// @param[in] destinationPath The destination where then recorded values are persisted to.
        /// @param[in] projectName
        /// @param[in] sheetName
        /// @return true upon succes of setting up the resources for recording.
        public static bool startRecording(string destinationPath, string projectName, string sheetName)
        {
            // Streaming uses the last used server URL. Otherwise a local file path is built, and
            // an empty result fails the start before any state changes. With no connected device
            // that has measurements, it returns true without starting anything.
            bool streamMdfToWds = RcSettings.Default.UseWdsServerStreamForRecording;
            string url = "wds://" + RcSettings.Default.LastUsedRecordingUrl;
            if (!streamMdfToWds)
            {
                if (string.IsNullOrEmpty(url = BuildAndCheckRecordingPath(projectName, sheetName)))
                    return false;
            }

            List<MeasuringDeviceController> recordingDevices = getRecordingControllers();
            if (recordingDevices.Count == 0)
                return true;

            // Under the recording lock: a bin recording builds one schema with a block per DAQ of
            // every device plus a master time channel, sets it on a new writer, fetches the block
            // handles and opens the writer. An mdf recording only stores its paths. Afterwards the
            // state is Running and RecordingStateChanged is raised.
            lock (mRecordingSync)
            {
                RaceCon.Model.MessageModel.AddLogMessage(LogLevel.Message, string.Format(App.Properties.Resources.strRecordingStarted, Path.GetFileName(url)));
                RecordingType recordingFormat = (RecordingType)RcSettings.Default.RecordingFormat;
                switch (recordingFormat)
                {
                    case RecordingType.bin:
                        BMSXMLFile fileSchema = new BMSXMLFile(Application.ProductName, RcSettings.Default.RecordingComment);

                        for (int i = 0; i < recordingDevices.Count; i++)
                        {
                            MeasuringDeviceController recordingDevice = recordingDevices[i];
                            // A device with a start still pending fails the whole start before the
                            // writer is created.
                            if (recordingDevice.PendingStartMeasurement)
                                return false;
                            try
                            {
                                recordingDevice.addFileBlocksToBMSSchema(fileSchema);
                            }
                            catch
                            {
                                // Device has just been dc: recording will fail due to empty dictionary
                                return false;
                            }
                        }

                        IntPtr writer = BMSFileWriterWrapper.Instance.Create();
                        fileSchema.FileBase.MasterBlock = new BMSXMLFile.MASTERBLOCK("Master");
                        // The master channel stores millisecond counts as 32-bit unsigned values,
                        // shown in seconds through the 0.001 factor.
                        BMSXMLFile.CHANNEL tsChn = new BMSXMLFile.CHANNEL("xtime", "s", BMSXMLFile.CHANNEL_TYPE.UNSIGNED, 32) { Quantization = new BMSXMLFile.QUANTISATION(0.001, 0.0) };
                        fileSchema.FileBase.MasterBlock.Channels.Add(tsChn);
                        string xmlSchema = fileSchema.serialize();
                        // A rejected schema throws ApplicationException, which this method does
                        // not catch.
                        if (!BMSFileWriterWrapper.Instance.SetSchema(writer, xmlSchema))
                            throw new ApplicationException();

                        // Block handles are fetched only after the schema is set, because the
                        // writer resolves block names from it.
                        foreach (MeasuringDeviceController recordingDevice in recordingDevices)
                            recordingDevice.setODTsFromDarabBlocks(writer);

                        try
                        {
                            mRecordingSync.Recording = new RecordingBMS(destinationPath, projectName, sheetName, url, writer);
                        }
                        catch (System.ApplicationException e)
                        {
                            RcLogger.Error(typeof(MeasuringDeviceController), "Caught Exception", e);
                            return false;
                        }
                        break;
                    case RecordingType.mdf:
                        mRecordingSync.Recording = new RecordingMDF(destinationPath, projectName, sheetName, url);
                        break;
                }

                mRecordingSync.State = RecordingState.Running;
                RecordingStateChanged?.Invoke(null, EventArgs.Empty);
            }
            return true;
        }

        /// Stops an ongoing recording
        /// @return true upon success.
        public static bool stopRecording()
        {
            // Stopping when not running succeeds without doing anything. The state switches to
            // Stopped and listeners are notified before the file is closed.
            lock (mRecordingSync)
            {
                if (mRecordingSync.State != RecordingState.Running)
                    return true;

                List<MeasuringDeviceController> recordingDevices = getRecordingControllers();
                mRecordingSync.State = RecordingState.Stopped;

                RecordingStateChanged?.Invoke(null, EventArgs.Empty);

                string recordingLocalPath = Path.Combine(ApplicationPaths.UnversionedAppDataPath, RcSettings.Default.strRecordingsDir);
                // Streamed recordings, and recordings whose destination is the local recordings
                // folder, are closed in place. Others are closed, copied and deleted on a
                // long-running background task.
                if (RcSettings.Default.UseWdsServerStreamForRecording || mRecordingSync.Recording.DestinationRecordingPath == recordingLocalPath)
                {
                    mRecordingSync.Recording.close();
                }
                else
                {
                    System.Threading.Tasks.Task.Factory.StartNew(() => copyRecording2Destination(mRecordingSync.Recording), System.Threading.Tasks.TaskCreationOptions.LongRunning);
                }
            }

            return true;
        }

        /// <summary>
        /// Unsigned and signed integer types map to their kinds; FLOAT32 and every type not listed
        /// map to FLOAT.
        /// </summary>
        private protected static BMSXMLFile.CHANNEL_TYPE toChannelType(A2L.DataTypes dataType)
        {
            switch (dataType)
            {
                case DataTypes.WORD:
                case DataTypes.LONG:
                case DataTypes.BYTE:
                    return BMSXMLFile.CHANNEL_TYPE.UNSIGNED;

                case DataTypes.SWORD:
                case DataTypes.SLONG:
                case DataTypes.SBYTE:
                    return BMSXMLFile.CHANNEL_TYPE.SIGNED;

                case DataTypes.FLOAT32:
                default:
                    return BMSXMLFile.CHANNEL_TYPE.FLOAT;
            }
        }

        /// <summary>
        /// Reads a printf-like format after any leading '%': "%8.3" gives width 8 and 3 decimals,
        /// and "%5" gives width 5 and 0 decimals. Each part must parse as an integer, or int.Parse
        /// throws.
        /// </summary>
        private protected static BMSXMLFile.FORMAT toChannelFormat(string format)
        {
            string[] specString = format.TrimStart('%').Split('.');
            if (specString.Length <= 1)
                return new BMSXMLFile.FORMAT(int.Parse(specString[0]), 0);
            return new BMSXMLFile.FORMAT(int.Parse(specString[0]), int.Parse(specString[1]));
        }

        /// <summary>
        /// Selects from the static controller registry those measuring controllers with at least
        /// one measurement whose device is connected.
        /// </summary>
        private static List<MeasuringDeviceController> getRecordingControllers()
        {
            List<MeasuringDeviceController> recordingDevices = new List<MeasuringDeviceController>();
            recordingDevices.Clear();
            foreach (DeviceController dc in DeviceController.mDevicesHash)
            {
                MeasuringDeviceController downloadRecordingController = dc as MeasuringDeviceController;
                if ((downloadRecordingController != null)
                   && (downloadRecordingController.mMeasurementDict.Count != 0)
                   && (downloadRecordingController.mDevice.ConnectionState == ConnectionState.Connected))
                    recordingDevices.Add(downloadRecordingController);
            }
            return recordingDevices;
        }

        /// <summary>
        /// Closes the recording first so the file is complete, returns silently if no file was
        /// written, then copies it into the destination (creating the folder) and deletes the local
        /// file. Any failure is logged with the file name instead of being thrown.
        /// </summary>
        private static void copyRecording2Destination(MeasuringDeviceController.RecordingBase recording)
        {
            string fileName = Path.GetFileName(recording.RecordedFile);
            try
            {
                recording.close();
                if (!File.Exists(recording.RecordedFile))
                    return;

                if (!Directory.Exists(recording.DestinationRecordingPath))
                    Directory.CreateDirectory(recording.DestinationRecordingPath);

                IOOperation.SaveFileCopy(recording.RecordedFile, Path.Combine(recording.DestinationRecordingPath, fileName), false);
                IOOperation.SaveFileDelete(recording.RecordedFile);
                RaceCon.Model.MessageModel.AddLogMessage(LogLevel.Message, string.Format(App.Properties.Resources.strRecordingSuccessful, fileName));
            }
            catch (Exception exc)
            {
                RaceCon.Model.MessageModel.AddLogMessage(LogLevel.Error, string.Format(App.Properties.Resources.strRecordingFailed, fileName, exc));
            }
        }
    }
}
