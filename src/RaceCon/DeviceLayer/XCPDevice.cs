/*
 * Controls a measurement and calibration device over the XCP protocol on UDP or CAN, building on
 * the shared measuring-device controller base. The constructor picks a transport from the
 * configured media, wraps it in an XCPLayer and subscribes to that layer's quality, error and DAQ
 * events. Most command traffic runs under the base class's read/write lock, so that two commands
 * never interleave, e.g. a memory transfer and a diagnostic request each setting and using the
 * memory transfer address. Periodic connectivity checks poll GET_STATUS and, at most every five
 * seconds, read device properties, MIL state and fault memory through user-command diagnostic
 * services. Measurements start by stopping all DAQ lists, building a new DAQ list, syncing to the
 * device clock, writing DAQ/ODT entries and starting synchronously; incoming frames are then
 * decoded into timestamped samples for recording and listeners.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using RaceCon.Common;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.GuiLayer;
using RaceCon.Model;
using RaceCon.Model.Signals;
using RaceCon.DeviceLayer.XCP;
using static RaceCon.GuiLayer.EnumDesc;
using RaceCon.A2L;
using RaceCon.Model.Devices;
using App.Properties;
using System.Runtime.CompilerServices;
using RaceCon.Licensing;

namespace RaceCon.DeviceLayer
{
    /// <summary>
    /// Members marked private protected (the XCP layer, the CONNECT response, the last GET_STATUS
    /// result and the diagnostic, DAQ and page helpers) can be reached by derived classes in the
    /// same assembly.
    /// </summary>
    public class XCPDevice : MeasuringDeviceController
    {
        /// <summary>
        /// First byte of every USER_CMD payload built by CmdDiagService; the two-byte diagnostic
        /// service number and any command data follow it.
        /// </summary>
        private const byte DiagServiceNo = 0x20;
        /// <summary>
        /// Filled by initDAQ with GET_DAQ_LIST_INFO responses keyed by DAQ list number, keeping
        /// only lists whose properties carry the daq flag; CreateDAQList hands it to each new
        /// DAQList.
        /// </summary>
        private readonly Dictionary<UInt16, RespGetDAQListInfo> mDeviceDAQInfo = new Dictionary<UInt16, RespGetDAQListInfo>();
        /// <summary>
        /// Chunk size in bytes for CAN uploads and downloads, where each chunk is checksum-compared
        /// before transfer. Example: a 2500-byte segment is processed as chunks of 1024, 1024 and
        /// 452 bytes.
        /// </summary>
        private const int XCPUpDownGranularity = 1024;
        /// <summary>
        /// Chooses the CopyWork2Ref path: true uses freeze mode plus STORE_CAL_REQ polling, false
        /// uses COPY_CAL_PAGE.
        /// </summary>
        private protected bool mFreezeSupported;
        /// <summary>
        /// Gate for ProcessDAQs: set just before a synchronous start and cleared on every stop, so
        /// frames arriving while DAQs are stopped are discarded.
        /// </summary>
        private bool mDAQWasStarted;
        /// <summary>
        /// CONNECT response; its resource bits decide HasPageSupport, and while it is null page
        /// support is reported as absent.
        /// </summary>
        private protected RespConnect mConnect;
        /// <summary>
        /// Refreshed by updateMILState with every GET_STATUS poll.
        /// </summary>
        private protected RespGetStatus mStatus;
        /// <summary>
        /// Clock reference captured by startMeasurements; ProcessDAQs uses it to turn device
        /// timestamp ticks into host DateTime values.
        /// </summary>
        private TsInfo mTsInfo;
        /// <summary>
        /// Tick count (milliseconds) of the last full MIL/fault-memory pass; updateMILState uses it
        /// to run that work at most once every 5000 ms.
        /// </summary>
        private ulong mLastFaultMemTime;
        /// <summary>
        /// Raised by readDeviceProperties and cleared by updateMILState, which then performs the
        /// actual reads on its next throttled pass.
        /// </summary>
        private bool RequestDeviceProperties;
        /// <summary>
        /// Created and owned by this controller; disposed in Dispose after the base class.
        /// </summary>
        private protected readonly XCPLayer xcp;
        private static readonly Type logger = typeof(XCPDevice);

        /// <summary>
        /// As-cast of the base configuration: if it is not an XCPConfiguration this is null and the
        /// constructor fails at its first use of config.Media.
        /// </summary>
        private protected XCPConfiguration config => mDeviceConfiguration as XCPConfiguration;
        /// <summary>
        /// True only after a CONNECT response whose resource mask has the CAL_PAG bit; page
        /// switching and COPY_CAL_PAGE are skipped without it.
        /// </summary>
        private protected bool HasPageSupport => mConnect != null && (mConnect.Resource & XCP.ResourceType.CAL_PAG) > 0;

        protected internal XCPDevice(Model.Devices.Device device, DeviceConfiguration deviceConfiguration, string seedFile, MeasurementRefDict measurementDict, UInt64[] refPageSegments, UInt64[] workPageSegments, UInt64[] calibrationPageSegments)
            : base(device, deviceConfiguration, seedFile, measurementDict, refPageSegments, workPageSegments, calibrationPageSegments)
        {
            // The transport depends only on the configured media; both providers receive the same
            // XCP configuration.
            IDataProvider provider;
            switch (config.Media)
            {
                case MediaTypes.XCPonUDP:
                    provider = new UdpProvider(config);
                    break;
                case MediaTypes.XCPonCAN:
                    provider = new CANProvider(config);
                    break;
                default:
                    // Any media other than XCP on UDP or CAN is rejected with the media name as
                    // the message.
                    throw new NotSupportedException($"{config.Media}");
            }
            // Handlers are attached once here and stay attached for the controller's lifetime.
            xcp = new XCPLayer(config, provider);
            xcp.OnQualityChanged += OnQualityChanged;
            xcp.OnErrorReceived += OnErrorReceived;
            // DAQ frame batches are decoded directly on whatever thread the layer raises the event
            // on.
            xcp.OnDAQReceived += (o, e) => ProcessDAQs(e.Frames);
        }

        /// <summary>
        /// Maps the public page enum onto the configured page descriptors; WorkPage selects the
        /// work page and every other accepted value the reference page.
        /// </summary>
        public override TransferResult Switch2Page(DevicePage page)
        {
            // Any page value ordered after RefPage in the enum is rejected with ArgumentException.
            if (page > DevicePage.RefPage)
                throw new ArgumentException(page.ToString());
            return Switch2Page(page == DevicePage.WorkPage ? config.WorkPage : config.RefPage);
        }

        /// <summary>
        /// Both shortcuts go through the sPage overload, which returns success without traffic when
        /// that page is already active or paging is unavailable.
        /// </summary>
        public override TransferResult Switch2WorkPage() => Switch2Page(config.WorkPage);
        public override TransferResult Switch2RefPage() => Switch2Page(config.RefPage);

        #region open / close / disconnect

        /// <summary>
        /// This name appears in the unsupported-command message logged by IsAllowedCmd.
        /// </summary>
        public sealed override string ToString() => "XCP";

        /// <summary>
        /// Only XCP on CAN is checked; the active CAN adapter's rates must equal the configured
        /// ones. Without CAN FD only the nominal rate is compared; with CAN FD the adapter must
        /// also support FD and match the data rate. Example: 500 kbit/s nominal with 2 Mbit/s data
        /// needs an FD-capable adapter configured to exactly those two rates. Every mismatch logs
        /// the same error and returns false.
        /// </summary>
        private bool CheckHardwareConfig()
        {
            if (config.Media != MediaTypes.XCPonCAN)
                return true;
            // The data rate is 0 when no CAN FD settings exist; the string only feeds the error
            // message.
            var strRates = CANDevice.ToBaudrateStr(config.Baudrate, config.CANFd?.DataBaudrate ?? 0);
            // Local helper so each failure branch logs the identical message naming the device,
            // the expected rates and the adapter configuration hint.
            void LogMsg() => MessageModel.AddLogMessage(LogLevel.Error, string.Format(Resources.strCANMisConfigured, mDevice, strRates, Resources.strCfgCANAdapter), mDevice);
            var canDev = CANDevice.GetActive();
            if (canDev == null)
            {
                LogMsg();
                return false;
            }
            var cfg = canDev.GetCfg();
            var fd = config.CANFd;
            if (fd != null)
            {
                if (!canDev.CanUseFD || cfg.NomRate != config.Baudrate || cfg.DataRate != fd.DataBaudrate)
                {
                    LogMsg();
                    return false;
                }
            }
            else
            {
                if (cfg.NomRate != config.Baudrate)
                {
                    LogMsg();
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Always returns true; the state moves to Opened only when the hardware check passes, so a
        /// misconfigured CAN adapter leaves the state unchanged with an error already logged.
        /// </summary>
        public sealed override bool open()
        {
            if (CheckHardwareConfig())
                DeviceState = DeviceState.Opened;
            return true;
        }

        /// <summary>
        /// From Connected upwards, running transfers are aborted and DISCONNECT sent before the
        /// state drops; Opened or higher then falls back to Unknown, lower states are left alone.
        /// </summary>
        public sealed override bool close()
        {
            if (DeviceState >= DeviceState.Connected)
            {
                abortTransfer(false);
                disconnect();
            }
            if (DeviceState >= DeviceState.Opened)
                DeviceState = DeviceState.Unknown;
            return true;
        }

        /// <summary>
        /// Base cleanup runs first; the XCP layer and its transport are disposed afterwards.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            xcp.Dispose();
        }

        public sealed override bool disconnect()
        {
            // Only states from Connected upwards send DISCONNECT; channel rates are reset to -1 in
            // every case.
            if (DeviceState >= DeviceState.Connected)
            {
                xcp.Disconnect();
                DeviceState = DeviceState.Opened;
            }
            // -1 lies outside the DAQ source indexes that writeAllDAQs assigns as
            // ActualMeasurementRate.
            lock (mMeasurementDict)
            {
                foreach (var m in mMeasurementDict.Measurements)
                {
                    if (m is Channel channel)
                        channel.ActualMeasurementRate = -1;
                }
            }
            // Adaptive characteristics are cleared under their own lock before the base class
            // finishes the disconnect.
            lock (mAdaptiveCharacteristics)
            {
                mAdaptiveCharacteristics.Clear();
            }
            return base.disconnect();
        }

        #endregion

        #region write / read

        /// <summary>
        /// An empty buffer succeeds without traffic; a null buffer is passed on to the layer. The
        /// address is translated for the active page by getLocalAddress before writing.
        /// </summary>
        public sealed override bool writeDataSync(byte[] buffer, UInt32 address)
        {
            if (buffer != null && buffer.Length == 0)
                return true;
            lock (mReadWriteLockObject)
            {
                var res = xcp.WriteData(buffer, getLocalAddress(address));
                // On failure the code is stored and the device's HandleTransferError decides the
                // outcome, so this can still return true if that handler reports success.
                if (res != CMDResult.OK)
                {
                    TransferErrorCode = (uint)res;
                    var r = mDevice.HandleTransferError(TransferResult.Error(TransferErrorCode, Resources.strWriteToDevFailed));
                    return r.IsSuccess;
                }
                return true;
            }
        }

        /// <summary>
        /// Reads into buffer starting at offset, first setting the MTA to address + offset; both
        /// commands run under one lock so no other command can move the MTA between them.
        /// </summary>
        public sealed override bool readDataSync(byte[] buffer, UInt32 address, uint offset = 0, int length = 0)
        {
            // Rejects a request whose offset plus length exceeds the buffer; with the default
            // length 0 only the offset is checked.
            if (length + offset > buffer.Length)
                throw new ArgumentException("Specified buffer too small!");
            lock (mReadWriteLockObject)
            {
                var cmdResult = xcp.SetMTA(0, getLocalAddress(address + offset));
                if (cmdResult != CMDResult.OK)
                {
                    // MTA failures store the error code but log nothing; read failures below are
                    // also logged.
                    TransferErrorCode = (uint)cmdResult;
                    return false;
                }
                cmdResult = xcp.ReadData(buffer, offset, length);
                if (cmdResult != CMDResult.OK)
                {
                    TransferErrorCode = (uint)cmdResult;
                    RcLogger.Info(logger, $"{mDevice}: {Resources.strReadFromDevFailed}");
                    return false;
                }
                return true;
            }
        }

        #endregion

        #region query checksum

        /// <summary>
        /// Queries reference, work and calibration checksums in that order, stopping at the first
        /// failure. A difference between reference and work checksums is only logged as a message.
        /// The finally block switches back to the page that was active on entry, on success, early
        /// return or exception alike.
        /// </summary>
        public sealed override TransferResult QueryChecksums()
        {
            var oldActivePage = mActivePage;
            try
            {
                TransferResult transferResult;
                transferResult = QueryChecksums(DevicePage.RefPage, mRefPageSegments, config.RefPage.AddressExtension, RPCheckSums);
                if (!transferResult.IsSuccess)
                    return transferResult;
                transferResult = QueryChecksums(DevicePage.WorkPage, mWorkPageSegments, config.WorkPage.AddressExtension, WPCheckSums);
                if (!transferResult.IsSuccess)
                    return transferResult;

                // memCmp compares the two checksum arrays; any non-zero result means at least one
                // segment differs.
                if (Conversion.memCmp(RPCheckSums, WPCheckSums) != 0)
                    MessageModel.AddLogMessage(LogLevel.Message, Resources.strDataDiffersOnECU, mDevice);
                // Calibration segments are queried while the work page is active but with the
                // reference page's address extension.
                return QueryChecksums(DevicePage.CalibPage, mCalibrationPageSegments, config.RefPage.AddressExtension, CalibCheckSums);
            }
            finally
            {
                Switch2Page(oldActivePage);
            }
        }
        #endregion

        #region start / stop

        public sealed override bool stopMeasurement()
        {
            RcLogger.Debug(logger, $"{mDevice}: Stop measurement requested.");
            return startMeasurement();
        }

        /// <summary>
        /// Recording parameters are copied under the recording lock before stopRecording, so a
        /// running recording can be restarted with the same path, project and sheet once
        /// measurement restarts. Without an active recording only the measurement restart happens.
        /// </summary>
        public sealed override bool redistributeMeasurements()
        {
            string recSession = null;
            string dbName = null;
            string sheetName = null;
            lock (mRecordingSync)
            {
                if (mRecordingSync.Recording != null)
                {
                    recSession = mRecordingSync.Recording.DestinationRecordingPath;
                    dbName = mRecordingSync.Recording.ProjectName;
                    sheetName = mRecordingSync.Recording.SheetName;
                }
            }
            stopRecording();
            var ret = startMeasurement();
            // An empty or missing destination path means no recording was active, so none is
            // restarted.
            if (!string.IsNullOrEmpty(recSession))
                startRecording(recSession, dbName, sheetName);
            return ret;
        }
        #endregion

        #region device commands

        /// <summary>
        /// Runs entirely under the read/write lock. With freeze support the work segment is
        /// switched to freeze mode, STORE_CAL_REQ is sent, and GET_STATUS is polled until the
        /// device clears the store request bit or the configured timeout expires. Otherwise
        /// COPY_CAL_PAGE copies work to reference, requiring the command to be configured; without
        /// page support that branch succeeds with no traffic.
        /// </summary>
        public sealed override TransferResult CopyWork2Ref()
        {
            lock (mReadWriteLockObject)
            {
                RcLogger.Debug(logger, $"> {mDevice} copyWPToRP");
                var refPage = config.RefPage;
                var workPage = config.WorkPage;
                if (mFreezeSupported)
                {
                    var cmdResult = xcp.SetSegmentMode(PAGProperties.FREEZE_SUPPORTED, workPage.SegmentNumber);
                    if (cmdResult != CMDResult.OK)
                    {
                        TransferErrorCode = (uint)cmdResult;
                        return TransferResult.Error(TransferErrorCode, GetDescription(cmdResult));
                    }

                    // Page number 0 is passed as the SET_REQUEST argument.
                    byte pageNumber = 0;
                    // While this method holds the lock, onCheckConnectivity cannot enter and
                    // reports DeviceState < Transferring, which is false from here on.
                    DeviceState = DeviceState.Transferring;
                    cmdResult = xcp.SetRequest(SETRequestMode.StoreCALReq, pageNumber);
                    if (cmdResult != CMDResult.OK)
                    {
                        TransferErrorCode = (uint)cmdResult;
                        return TransferResult.Error(TransferErrorCode, GetDescription(cmdResult));
                    }
                    // Deadline in milliseconds from the setting in seconds. Example: a setting of
                    // 30 puts the deadline 30000 ms after the current tick count.
                    var endTime = Kernel32Imports.GetTickCount64() + (ulong)RcSettings.Default.XCPTimeoutCopyWork2Ref * 1000;
                    while (Kernel32Imports.GetTickCount64() < endTime)
                    {
                        // Each pass waits the first configured timeout, reconnects if the layer
                        // reports no connection, then polls GET_STATUS; the loop exits once
                        // StoreCALReq is clear in the session state.
                        System.Threading.Thread.Sleep((int)config.Timeouts[0]);
                        if (xcp.IsConnected || xcp.Connect(out RespConnect _) == CMDResult.OK)
                        {
                            cmdResult = xcp.GetStatus(out RespGetStatus response);
                            if (cmdResult == CMDResult.OK && (response.SessionState & SessionState.StoreCALReq) == 0)
                                break;
                        }
                    }
                    // Reaching the deadline without a cleared request is reported as a timeout
                    // with error code uint.MaxValue.
                    if (Kernel32Imports.GetTickCount64() >= endTime)
                    {
                        MessageModel.AddLogMessage(LogLevel.Error, Resources.strCopyWP2RPTimeout, mDevice);
                        return TransferResult.Error(uint.MaxValue, Resources.strCopyWP2RPTimeout);
                    }
                    // Segment mode is returned to NONE after a successful store; the result of
                    // this call is not checked.
                    xcp.SetSegmentMode(PAGProperties.NONE, workPage.SegmentNumber);
                }
                else
                {
                    // COPY_CAL_PAGE must be listed in the configured optional commands;
                    // IsAllowedCmd logs the refusal at error level.
                    if (!IsAllowedCmd(XCPConfiguration.CmdCodes.COPY_CAL_PAGE, LogLevel.Error))
                    {
                        return TransferResult.Error(uint.MaxValue, "XCP Command COPY_CAL_PAGE (0xE4) not available.");
                    }
                    if (HasPageSupport)
                    {
                        var cmdResult = xcp.CopyCALPage(workPage.SegmentNumber, workPage.PageNumber, refPage.SegmentNumber, refPage.PageNumber);
                        if (cmdResult != CMDResult.OK)
                        {
                            TransferErrorCode = (uint)cmdResult;
                            return TransferResult.Error(TransferErrorCode, GetDescription(cmdResult));
                        }
                    }
                }
                RcLogger.Debug(logger, $"< {mDevice} copyWPToRP");
                return TransferResult.Success();
            }
        }

        /// <summary>
        /// The device-side copy from reference to work happens only with page support and a
        /// configured COPY_CAL_PAGE, and is skipped silently otherwise. base.CopyRef2Work runs
        /// afterwards in either case, then Success is returned.
        /// </summary>
        public sealed override TransferResult CopyRef2Work()
        {
            if (HasPageSupport && IsAllowedCmd(XCPConfiguration.CmdCodes.COPY_CAL_PAGE))
            {
                var refPage = config.RefPage;
                var workPage = config.WorkPage;
                var cmdResult = xcp.CopyCALPage(refPage.SegmentNumber, refPage.PageNumber, workPage.SegmentNumber, workPage.PageNumber);
                if (cmdResult != CMDResult.OK)
                {
                    TransferErrorCode = (uint)cmdResult;
                    return TransferResult.Error(TransferErrorCode, GetDescription(cmdResult));
                }
            }
            base.CopyRef2Work();
            return TransferResult.Success();
        }

        /// <summary>
        /// Requires the feature to be known as available and the state to be exactly Connected.
        /// SET_DATE_TIME is sent without auto-upload, the seconds since mDateTimeBase are written
        /// as a four-byte value, and SET_DONE completes the sequence; its result decides the return
        /// value.
        /// </summary>
        public sealed override bool setDateTime(DateTime dateTime)
        {
            lock (mReadWriteLockObject)
            {
                if (mSetDateTimeAvailable != FeatureAvailability.Available || DeviceState != DeviceState.Connected)
                    return false;
                var cmdResult = CmdDiagService(DIAG.SET_DATE_TIME, out RespGetMsdInfo _, out byte[] _, null, false);
                if (cmdResult != CMDResult.OK)
                {
                    // A positive result marks the feature NotAvailable for good; any other failure
                    // leaves it Unknown so it can be probed again.
                    mSetDateTimeAvailable = cmdResult > 0 ? FeatureAvailability.NotAvailable : FeatureAvailability.Unknown;
                    return false;
                }

                var ts = dateTime.Subtract(MeasuringDeviceController.mDateTimeBase);
                // Seconds are truncated to a uint and passed through changeEndianess, the same
                // conversion getDateTime applies when reading. Example: one hour after the base
                // gives 3600 before conversion.
                var data = BitConverter.GetBytes(((uint)ts.TotalSeconds).changeEndianess());
                // Uses the same uint.MaxValue address argument that downloadMemorySegment passes
                // after setting the MTA itself.
                if (xcp.WriteData(data, uint.MaxValue) != CMDResult.OK)
                    return mDevice.HandleTransferError(TransferResult.Error(TransferErrorCode, Resources.strWriteToDevFailed)).IsSuccess;
                return CmdDiagService(DIAG.SET_DONE, out RespGetMsdInfo _, out byte[] _, null, false) == CMDResult.OK;
            }
        }

        /// <summary>
        /// Returns DateTime.MinValue when the feature is not available, the device is not
        /// Connected, GET_DATE_TIME fails, or fewer than four bytes come back. Otherwise the first
        /// four bytes, after changeEndianess, are seconds added to mDateTimeBase.
        /// </summary>
        public sealed override DateTime getDateTime()
        {
            if (mSetDateTimeAvailable != FeatureAvailability.Available || DeviceState != DeviceState.Connected
                || CmdDiagService(DIAG.GET_DATE_TIME, out RespGetMsdInfo _, out byte[] data) != CMDResult.OK
                || data == null || data.Length < 4)
            {
                return DateTime.MinValue;
            }
            uint ts = BitConverter.ToUInt32(data, 0).changeEndianess();
            return MeasuringDeviceController.mDateTimeBase.Add(TimeSpan.FromSeconds(ts));
        }

        /// <summary>
        /// Requires fault-memory reading to be known as available and the state to be exactly
        /// Connected. Success and failure are both logged before the result is returned.
        /// </summary>
        internal sealed override bool ClearFaultMemory()
        {
            if (mFaultMemReadAvailable != FeatureAvailability.Available || DeviceState != DeviceState.Connected)
                return false;
            var res = CmdDiagService(DIAG.FAULT_MEM_CLEAR, out RespGetMsdInfo _, out byte[] _);
            if (res != CMDResult.OK)
            {
                MessageModel.AddLogMessage(LogLevel.Warning, Resources.strClearFaultMemoryFailed, mDevice);
            }
            else
            {
                MessageModel.AddLogMessage(LogLevel.Message, Resources.strClearFaultMemorySuccessful, mDevice);
            }
            return res == CMDResult.OK;
        }
        #endregion

        #region download / upload

        /// <summary>
        /// Expects the MTA to point at address already. BUILD_CHECKSUM over size bytes is compared
        /// with the local checksum of the same range in memSeg. If they differ, the MTA is set back
        /// to address so the caller can transfer that chunk. If they match, the MTA moves to the
        /// next chunk unless this chunk ends the segment. Example: segment 0x1000 of length 0x900,
        /// chunk 0x1800 of size 0x100, next address 0x1900 equals the end, so no SET_MTA. On a
        /// failed command it returns false with the failure in result, which callers check first.
        /// </summary>
        private bool IsChecksumDiff(DeviceMemorySegment memSeg, UInt32 address, int size, out CMDResult result)
        {
            result = CMDResult.OK;
            // Get the checksum of this segment
            result = xcp.BuildChecksum(out RespBuildChecksum _, out uint localChecksum, (uint)size);
            if (result != CMDResult.OK)
                return false;
            var checksum = memSeg.getChecksum(config.ChecksumType, (int)(address - memSeg.Address), size);
            var ret = localChecksum != checksum;
            if (ret)
                result = xcp.SetMTA(0, address);
            else
            {
                var nextaddress = address + size;
                if (nextaddress < memSeg.Address + memSeg.Data.Length)
                    result = xcp.SetMTA(0, (UInt32)nextaddress);
            }
            return ret;
        }

        /// <summary>
        /// Writes the whole segment to the device from its start address. On UDP one chunk covers
        /// the entire segment and is always written. On CAN the segment goes in 1024-byte chunks,
        /// and each chunk is written only when its device checksum differs from the local one.
        /// actualProgressValue advances by every chunk, skipped or written. Any command failure
        /// stores TransferErrorCode and returns false.
        /// </summary>
        protected sealed override bool downloadMemorySegment(DevicePage page, DeviceMemorySegment memSeg, uint completeProgressValue, ref uint actualProgressValue)
        {
            var address = memSeg.Address;

            int remainInSegment = memSeg.Data.Length;
            RcLogger.Info(logger, $"{mDevice}: Download Segment {address:X}, length {remainInSegment:X}");

            // The buffer starts at memSeg.Address, so chunk offsets below are address minus
            // memSeg.Address.
            var data = memSeg.getData(address, remainInSegment);
            var cmdResult = xcp.SetMTA(0, address);
            if (cmdResult != CMDResult.OK)
            {
                TransferErrorCode = (uint)cmdResult;
                return false;
            }

            // Forwards layer progress to listeners and sets Cancel once mStopTransferThread is
            // signalled, polled without waiting.
            xcp.ReadWriteProgress += (o, e) =>
            {
                notifyOnTransferProgress(e.TransferMax, e.Transferred, "");
                if (mStopTransferThread.WaitOne(0))
                    e.Cancel = true;
            };
            bool writeData = true;
            // chunkLen starts as the whole segment, which is the single chunk used when the media
            // is not CAN.
            int chunkLen = remainInSegment;
            // One progress object spans all chunks and starts from the caller's running progress
            // value.
            var ev = new XCPLayer.ProgressEventArgs(completeProgressValue)
            {
                Transferred = actualProgressValue
            };
            while (remainInSegment > 0)
            {
                if (config.Media == MediaTypes.XCPonCAN)
                {
                    chunkLen = Math.Min(remainInSegment, XCPUpDownGranularity);
                    writeData = IsChecksumDiff(memSeg, address, chunkLen, out cmdResult);
                    if (cmdResult != CMDResult.OK)
                    {
                        TransferErrorCode = (uint)cmdResult;
                        return false;
                    }
                }
                if (writeData)
                {
                    var wrData = new byte[chunkLen];
                    Buffer.BlockCopy(data, (int)(address - memSeg.Address), wrData, 0, chunkLen);
                    cmdResult = xcp.WriteData(wrData, uint.MaxValue, 0, ev);
                    if (cmdResult != CMDResult.OK)
                    {
                        TransferErrorCode = (uint)cmdResult;
                        return false;
                    }
                }
                // A cancellation requested during the write stops the segment with false.
                if (ev.Cancel)
                    return false;
                remainInSegment -= chunkLen;
                address += (UInt32)chunkLen;
                actualProgressValue += (uint)chunkLen;
            }
            RcLogger.Info(logger, $"{mDevice}: Download Segment {address:X}, length {remainInSegment:X} successful");
            return true;
        }

        /// <summary>
        /// Mirror of downloadMemorySegment: reads the segment from the device into memSeg. On CAN,
        /// chunks whose device checksum matches the local data are skipped and keep their local
        /// bytes. setDataValid(true) is called only after every chunk succeeded. A failed read logs
        /// and returns false, leaving the segment's valid flag untouched here.
        /// </summary>
        protected sealed override bool uploadMemorySegment(DevicePage page, DeviceMemorySegment memSeg, uint completeProgressValue, ref uint actualProgressValue)
        {
            var memAddress = memSeg.Address;

            // set memory transfer address
            var cmdResult = xcp.SetMTA(0, memAddress);
            if (cmdResult != CMDResult.OK)
            {
                TransferErrorCode = (uint)cmdResult;
                return false;
            }
            xcp.ReadWriteProgress += (o, e) =>
            {
                notifyOnTransferProgress(e.TransferMax, e.Transferred, "");
                if (mStopTransferThread.WaitOne(0))
                    e.Cancel = true;
            };

            int remainInSegment = memSeg.Data.Length;
            var readData = true;
            var chunkLen = remainInSegment;
            var ev = new XCPLayer.ProgressEventArgs(completeProgressValue)
            {
                Transferred = actualProgressValue
            };
            while (remainInSegment > 0)
            {
                if (config.Media == MediaTypes.XCPonCAN)
                {
                    chunkLen = Math.Min(remainInSegment, XCPUpDownGranularity);
                    readData = IsChecksumDiff(memSeg, memAddress, chunkLen, out cmdResult);
                    if (cmdResult != CMDResult.OK)
                    {
                        TransferErrorCode = (uint)cmdResult;
                        return false;
                    }
                }
                if (readData)
                {
                    var wrData = new byte[chunkLen];
                    var res = xcp.ReadData(wrData, 0, chunkLen, ev);
                    // TransferErrorCode is overwritten on every read, also with the success value.
                    TransferErrorCode = (uint)(cmdResult = res);
                    if (cmdResult != CMDResult.OK)
                    {
                        RcLogger.Info(logger, $"{mDevice}: {Resources.strReadFromDevFailed}");
                        return false;
                    }
                    // Each chunk is stored at its own address, so earlier chunks stay in place if
                    // a later one fails.
                    memSeg.setData(memAddress, wrData);
                }
                if (ev.Cancel)
                    return false;
                remainInSegment -= chunkLen;
                memAddress += (UInt32)chunkLen;
                actualProgressValue += (uint)chunkLen;
            }
            memSeg.setDataValid(true);
            RcLogger.Info(logger, $"{mDevice} Upload Segment {memSeg.Address:X}, length {remainInSegment:X} successful");
            return true;
        }

#endregion

        #region is_connected

        /// <summary>
        /// Reads nothing itself: when Connected it raises the request flag for updateMILState's
        /// next throttled pass. The return value only reports whether the device is Connected.
        /// </summary>
        private protected sealed override bool readDeviceProperties()
        {
            if (DeviceState == DeviceState.Connected)
                RequestDeviceProperties = true;
            return DeviceState == DeviceState.Connected;
        }

        /// <summary>
        /// Requires USER_CMD. The MSD version string must be at least 3 characters with at least
        /// two dot-separated parts; e.g. "1.7.2" gives major 1, minor 7, and a part that fails to
        /// parse becomes 0. Text properties are read next, then temperature and lifetime, and
        /// finally optional features are probed according to the version.
        /// </summary>
        private protected void ReadDeviceProperties()
        {
            if (!IsAllowedCmd(XCPConfiguration.CmdCodes.USER_CMD))
                return;
            var cmdResult = CmdDiagService(DIAG.GET_MSD_VERSION, out mDeviceData.MSDVersion);
            if (cmdResult != CMDResult.OK || mDeviceData.MSDVersion.Length < 3)
                return;
            var vers = mDeviceData.MSDVersion.Split('.');
            if (vers.Length < 2)
                return;
            int.TryParse(vers[0], out mMajorVersion);
            int.TryParse(vers[1], out mMinorVersion);
            // Results of these string reads are not checked; a failed read leaves an empty string
            // in its field.
            CmdDiagService(DIAG.GET_EPK, out mDeviceData.EPK);
            CmdDiagService(DIAG.GET_B_NUMBER, out mDeviceData.BNumber);
            CmdDiagService(DIAG.GET_SERIAL, out mDeviceData.Serial);
            CmdDiagService(DIAG.GET_PRGVERSION, out mDeviceData.ProgVersionName);
            CmdDiagService(DIAG.GET_DATAVERSION, out mDeviceData.DataVersionName);
            CmdDiagService(DIAG.GET_INFO, out mDeviceData.Info);
            // The first byte minus 40 gives the reported temperature. Example: a byte of 100 is
            // stored as "60".
            if (CmdDiagService(DIAG.GET_MAX_TEMPERATURE, out RespGetMsdInfo _, out byte[] data) == CMDResult.OK && data != null && data.Length != 0)
                mDeviceData.MaxTemperature = (data[0] - 40).ToString();
            if (CmdDiagService(DIAG.GET_LIFETIME, out RespGetMsdInfo _, out data) == CMDResult.OK && data != null && data.Length >= 4)
            {
                // Four bytes of seconds read with BitConverter and no endianness change, shown as
                // hours with one decimal. Example: 7200 seconds gives "2.0".
                var uval = BitConverter.ToUInt32(data, 0);
                mDeviceData.OperatingTime = $"{TimeSpan.FromSeconds(uval).TotalHours:F1}";
            }
            // For version 1.6 and later major 1 only probes while the date/time feature is still
            // Unknown; a major version above 1 probes on every call.
            if ((mSetDateTimeAvailable == FeatureAvailability.Unknown && mMajorVersion == 1 && mMinorVersion >= 6)
                || mMajorVersion > 1)
            {
                cmdResult = CmdDiagService(DIAG.GET_DATE_TIME, out RespGetMsdInfo _, out byte[] _);//check for support
                // OK marks Available, positive results NotAvailable, anything else keeps Unknown
                // for a later probe.
                mSetDateTimeAvailable = cmdResult == CMDResult.OK ? FeatureAvailability.Available : cmdResult > 0 ? FeatureAvailability.NotAvailable : FeatureAvailability.Unknown;
            }
            // The fault-memory version probe needs version 1.7 or higher and runs only while the
            // version's availability is Unknown.
            if ((mMajorVersion == 1 && mMinorVersion >= 7) || mMajorVersion > 1)
            {
                if (mFaultMemVersionAvailable == FeatureAvailability.Unknown)
                {
                    cmdResult = CmdDiagService(DIAG.FAULT_MEM_VER, out RespGetMsdInfo _, out data);
                    if (cmdResult == CMDResult.OK && data != null && data.Length != 0)
                    {
                        mFaultMemVersionAvailable = FeatureAvailability.Available;
                        // The first byte returned is the fault-memory version; getFaultMemory uses
                        // it to size entries.
                        mFaultMemoryVersion = data[0];
                    }
                    else
                    {
                        mFaultMemVersionAvailable = cmdResult > 0 ? FeatureAvailability.NotAvailable : FeatureAvailability.Unknown;
                    }
                }
            }
            // MIL state and fault-memory read are probed for version 1.4 or higher, each only
            // while still Unknown.
            if ((mMajorVersion == 1 && mMinorVersion >= 4) || mMajorVersion > 1)
            {
                if (mMILStateAvailable == FeatureAvailability.Unknown)
                {
                    cmdResult = CmdDiagService(DIAG.GET_MIL_STATE, out RespGetMsdInfo _, out byte[] _);//check for support
                    mMILStateAvailable = cmdResult == CMDResult.OK ? FeatureAvailability.Available : cmdResult > 0 ? FeatureAvailability.NotAvailable : FeatureAvailability.Unknown;
                }
                if (mFaultMemReadAvailable == FeatureAvailability.Unknown)
                {
                    cmdResult = CmdDiagService(DIAG.FAULT_MEM_READ, out RespGetMsdInfo _, out byte[] _);//check for support
                    mFaultMemReadAvailable = cmdResult == CMDResult.OK ? FeatureAvailability.Available : cmdResult > 0 ? FeatureAvailability.NotAvailable : FeatureAvailability.Unknown;
                }
            }
        }

        /// <summary>
        /// Method for checking and restoring ECU connection.
        /// </summary>
        private protected sealed override bool onCheckConnectivity()
        {
            // the read-write thread is probably busy transferring,
            // so we just wait until the next check if we actually need to
            // reconnect after this transfer has finished.
            if (!Monitor.TryEnter(mReadWriteLockObject))
                return DeviceState < DeviceState.Transferring;

            try
            {
                // The counter and the measurement check run only when this pass got the lock.
                mPollingCounter++;
                checkAndStartMeasurements();
                var deviceState = DeviceState;
                // In Connected state a failed status/MIL poll disconnects and reports failure at
                // once.
                if (deviceState == DeviceState.Connected)
                {
                    if (!updateMILState())
                    {
                        disconnect();
                        return false;
                    }
                }
                // The state is read before the MIL poll; connect(false) runs only for states below
                // Transferring, and its result is returned.
                return deviceState < DeviceState.Transferring && connect(false);
            }
            finally
            {
                Monitor.Exit(mReadWriteLockObject);
            }
        }
        #endregion

        #region protected method
        /// <summary>
        /// Applies the base translation, then maps the address through the configured address maps
        /// using the active page's segment and page. Any active page other than RefPage, including
        /// CalibPage, uses the work page.
        /// </summary>
        private protected sealed override uint getLocalAddress(uint address)
        {
            var page = mActivePage == DevicePage.RefPage ? config.RefPage : config.WorkPage;
            address = base.getLocalAddress(address);
            return config.AddressMaps.Translate(address, page.SegmentNumber, page.PageNumber);
        }

        /// <summary>
        /// Runs under the read/write lock and only while the device is Connected. Order: stop all
        /// DAQ lists, build a new DAQ list, sync the clock, distribute measurements, write DAQs to
        /// the device, raise MeasurementsStarting, start synchronously. If writeAllDAQs fails it
        /// returns before the event and the start, leaving DAQs stopped.
        /// </summary>
        private protected sealed override void startMeasurements()
        {
            lock (mReadWriteLockObject)
            {
                RcLogger.Debug(logger, $"{mDevice}: Start/Restart Measurements");
                if (mDevice.ConnectionState != ConnectionState.Connected)
                    return;
                startStopAllDAQs(XCPDAQ_MODE.STOP);
                mDAQList = CreateDAQList();

                // The host time is taken before GET_DAQ_CLOCK so the host and device clocks are
                // paired as closely as possible; timestamps stay disabled if the clock command
                // fails.
                mTsInfo = new TsInfo
                {
                    SyncTime = DateTime.Now
                };
                var _res = xcp.GetDAQClock(out RespGetDAQClock response);
                if (_res != CMDResult.OK)
                    MessageModel.AddLogMessage(LogLevel.Message, "GET_DAQ_CLOCK unavailable, using internal timestamps.", mDevice);
                else
                {
                    // The layer reports whether device values need their byte order swapped.
                    var ts = xcp.ChangeEndianess ? response.Timestamp.changeEndianess() : response.Timestamp;
                    mTsInfo.TsSyncTime = mTsInfo.TsCurrentTime = mTsInfo.LastTimestamp = ts;
                    // Milliseconds per tick from the configured tick rate. Example: 1,000,000
                    // ticks per second gives 0.001 ms per tick.
                    mTsInfo.TsMsPerTick = 1000d / config.TsTicksPerSec;
                    mTsInfo.TsWrapCount = config.TsWrapCount;
                    mTsInfo.TimestampEnabled = true;
                }
                distribute2DAQList();
                if (!writeAllDAQs())
                    return;
                OnMeasurementsStarting(new MeasurementsStartingEventArgs(mDAQList));
                startStopAllDAQs(XCPDAQ_MODE.START);
            }
        }

        private protected sealed override bool disableMeasurement() => startStopAllDAQs(XCPDAQ_MODE.STOP);

        /// <summary>
        /// Requires fault-memory reading to be available and the state to be exactly Connected.
        /// FAULT_MEM_READ is sent without auto-upload and the response's DataLen gives the number
        /// of entries. The buffer holds 12 bytes per entry for version 1.7+ with a fault-memory
        /// version above 0, 7 bytes for 1.7+ with version 0, and 1 byte per entry before 1.7.
        /// Example: 3 entries at version 1.7 with fault-memory version 1 need 36 bytes. A failed
        /// command or read returns without calling setFaultBuffer.
        /// </summary>
        private protected sealed override void getFaultMemory()
        {
            if (mFaultMemReadAvailable != FeatureAvailability.Available || DeviceState != DeviceState.Connected)
                return;
            int faultCnt = 0;
            byte[] faultMemBuffer = null;
            lock (mReadWriteLockObject)
            {
                var cmdResult = CmdDiagService(DIAG.FAULT_MEM_READ, out RespGetMsdInfo response, out byte[] _, null, false);
                if (cmdResult != CMDResult.OK)
                    return;
                faultCnt = (int)response.DataLen;
                // Zero entries are still passed on, with a null buffer, so the previous fault list
                // is replaced.
                if (faultCnt == 0)
                {
                    setFaultBuffer(faultCnt, faultMemBuffer);
                    return;
                }
                if (mMajorVersion > 1 || (mMajorVersion == 1 && mMinorVersion >= 7))
                    faultMemBuffer = new byte[faultCnt * (mFaultMemoryVersion > 0 ? 12 : 7)];
                else
                    faultMemBuffer = new byte[faultCnt];
                cmdResult = xcp.ReadData(faultMemBuffer, 0, 0);
                if (cmdResult != CMDResult.OK)
                    return;
            }
            setFaultBuffer(faultCnt, faultMemBuffer);
        }

        /// <summary>
        /// GET_STATUS runs on every call; only a negative result returns false, while positive
        /// error codes continue. The rest runs at most every 5000 ms: pending property reads, then
        /// the MIL state if available, then fault memory. The return value is the layer's
        /// connection state.
        /// </summary>
        private protected sealed override bool updateMILState()
        {
            var res = xcp.GetStatus(out mStatus);
            if (res < CMDResult.OK)
                return false;
            var actTime = Kernel32Imports.GetTickCount64();
            if (actTime - mLastFaultMemTime < 5000)//no necessary to manage all variables in a high speed
                return true;
            mLastFaultMemTime = actTime;
            if (RequestDeviceProperties)
            {
                RequestDeviceProperties = false;
                ReadDeviceProperties();
            }
            if (mMILStateAvailable != FeatureAvailability.Available)
                return xcp.IsConnected;
            if (CmdDiagService(DIAG.GET_MIL_STATE, out RespGetMsdInfo _, out byte[] data) != CMDResult.OK || data == null || data.Length < 1)
                return xcp.IsConnected;
            // The first returned byte is cast straight to the MIL state enum.
            mMILState = (Model.Devices.MILStateType)data[0];
            getFaultMemory();
            return xcp.IsConnected;
        }

        /// <summary>
        /// A positive result is returned with an empty string. Otherwise any uploaded bytes are
        /// decoded as UTF-8 and trimmed with the box property trim characters.
        /// </summary>
        private CMDResult CmdDiagService(DIAG serviceNo, out String response)
        {
            response = String.Empty;
            var res = CmdDiagService(serviceNo, out RespGetMsdInfo _, out byte[] respData);
            if (res > CMDResult.OK)
                return res;
            if (respData != null)
                response = Encoding.UTF8.GetString(respData).Trim(BoxElement.PropertyTrimChars);
            return res;
        }

        /// <summary>
        /// Builds the USER_CMD payload: DiagServiceNo, the service number as two bytes in host byte
        /// order from BitConverter, then any command data. Example: service 0x0102 on a
        /// little-endian host gives 0x20, 0x02, 0x01. With autoUpload, a successful response with
        /// DataLen &gt; 0 is followed by an UPLOAD of that many bytes into uploadedData. Callers
        /// that pass autoUpload false (setDateTime, getFaultMemory) read or write the data
        /// themselves.
        /// </summary>
        private protected CMDResult CmdDiagService(DIAG serviceNo, out RespGetMsdInfo response, out byte[] uploadedData, IList<byte> cmdData = null, bool autoUpload = true)
        {
            response = null;
            uploadedData = null;
            lock (mReadWriteLockObject)
            {
                var data = new List<byte>
                {
                    DiagServiceNo
                };
                data.AddRange(BitConverter.GetBytes((ushort)serviceNo));
                if (cmdData != null)
                {
                    data.AddRange(cmdData);
                }
                var res = xcp.Send(out response, XCPConfiguration.CmdCodes.USER_CMD, data, -1, 0, false);
                if (res == CMDResult.OK && response.DataLen > 0 && autoUpload)
                {
                    uploadedData = new byte[response.DataLen];
                    res = xcp.ReadData(uploadedData, 0, 0, null);
                    // An upload failure becomes the returned result; the array is already
                    // allocated, so callers must check the result rather than null.
                    if (res != CMDResult.OK)
                    {
                        TransferErrorCode = (uint)res;
                        RcLogger.Info(logger, $"{mDevice}: {Resources.strReadFromDevFailed}");
                    }
                }
                return res;
            }
        }

        /// <summary>
        /// A command counts as allowed only when its code is in the configured optional command
        /// list; with the default level no message is logged.
        /// </summary>
        private protected bool IsAllowedCmd(XCPConfiguration.CmdCodes cmd, LogLevel level = LogLevel.Unknown)
        {
            var ret = config.OptionalCMDs.Contains((byte)cmd);
            if (!ret && level > LogLevel.Unknown)
                MessageModel.AddLogMessage(level, string.Format(Resources.strUnsupportedCommand, ToString(), cmd), mDevice);
            return ret;
        }

        /// <summary>
        /// Returns true without traffic when GET_ID is not configured, leaving Identification
        /// untouched. Identification is cleared and true returned when the A2L module has no EPK.
        /// Otherwise GET_ID asks for the file name without path and extension; failure returns
        /// false, and a non-empty name is stored in both ExchangeID and Identification.
        /// </summary>
        private protected bool getEPK()
        {
            if (!IsAllowedCmd(XCPConfiguration.CmdCodes.GET_ID))
                return true;
            Identification = string.Empty;
            if (string.IsNullOrEmpty(mDevice?.GetA2LModule().ModPar.Epk))
                return true;
            lock (mReadWriteLockObject)
            {
                var cmdResult = xcp.GetID(out RespGetID _, out string filename, GetIDMode.FilenameWithoutPathExt);
                if (cmdResult != CMDResult.OK)
                    return false;
                if (!String.IsNullOrEmpty(filename))
                    ExchangeID = Identification = filename;
                return true;
            }
        }

        /// <summary>
        /// Queries list numbers 0 to MaxDAQ - 1 and stops at the first failure, keeping the entries
        /// gathered so far. Lists without the daq property bit are not stored.
        /// </summary>
        private protected void initDAQ()
        {
            if (!IsAllowedCmd(XCPConfiguration.CmdCodes.GET_DAQ_LIST_INFO))
                return;
            for (UInt16 i = 0; i < config.MaxDAQ; ++i)
            {
                var cmdResult = xcp.GetDAQListInfo(out RespGetDAQListInfo response, i);
                if (cmdResult != CMDResult.OK)
                    return;
                if ((response.Properties & DAQListProperties.daq) != 0)
                    mDeviceDAQInfo[i] = response;
            }
        }

        /// <summary>
        /// STOP sends a synchronous stop, clears the started flag and returns true whatever the
        /// device answers. For other modes, each DAQ list in the number map gets its mode set and
        /// is selected; only START then issues the synchronous start. Without a DAQ list nothing is
        /// sent.
        /// </summary>
        private protected bool startStopAllDAQs(XCPDAQ_MODE mode)
        {
            if (mode == XCPDAQ_MODE.STOP)
            {
                xcp.StartStopSync(mode);
                mDAQWasStarted = false;
                return true;
            }
            if (mDAQList == null)
                return true;
            // Prepare DAQ-list
            foreach (var daq in mDAQList.DaqNumber2Daq)
            {
                if (!prepareAndSelectDAQList(daq.Key, daq.Value))
                    return false;
            }
            // Start synchronised
            if (mode == XCPDAQ_MODE.START)
            {
                // The flag is set before the start command so frames that arrive right after the
                // device starts are already accepted.
                mDAQWasStarted = true;
                var cmdResult = xcp.StartStopSync(mode);
                if (cmdResult != CMDResult.OK)
                {
                    TransferErrorCode = (uint)cmdResult;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Sets the list's mode with its event channel and priority, enabling timestamps when a
        /// timestamp size is configured, then selects it with START_STOP_DAQ_LIST. With ABSOLUTE
        /// identification the response's FirstPID becomes the DAQ's FirstODT, which ProcessDAQs
        /// uses to map PIDs back to DAQ lists; relative identification uses 0.
        /// </summary>
        private bool prepareAndSelectDAQList(UInt16 daqNo, DAQ daq)
        {
            var cmdResult = xcp.SetDAQListMode(daqNo, daq.EventChannel, config.TimestampSize > 0 ? DAQListMode.Timestamp : 0, daq.Priority, 1);
            if (cmdResult != CMDResult.OK)
            {
                TransferErrorCode = (uint)cmdResult;
                return false;
            }
            cmdResult = xcp.StartStopDAQList(out RespStartStopDAQList response, daqNo, XCPDAQ_MODE.SELECT);
            if (cmdResult != CMDResult.OK)
            {
                TransferErrorCode = (uint)cmdResult;
                return false;
            }
            daq.FirstODT = config.IDField == XCPConfiguration.IDFieldType.ABSOLUTE ? response.FirstPID : 0;
            return true;
        }

        /// <summary>
        /// Succeeds without traffic when the page is already active, has length 0, or paging is
        /// unsupported. Otherwise SET_CAL_PAGE switches ECU and XCP access for all segments.
        /// mActivePage changes only on success, which in turn steers getLocalAddress.
        /// </summary>
        private TransferResult Switch2Page(sPage page)
        {
            if (mActivePage == page.PageType || page.Length == 0 || !HasPageSupport)
                return TransferResult.Success();
            var cmdResult = xcp.SetCalPage(CALPageMode.ECU | CALPageMode.XCP | CALPageMode.ALL,
                    page.SegmentNumber, page.PageNumber);
            if (cmdResult != CMDResult.OK)
            {
                TransferErrorCode = (uint)cmdResult;
                return TransferResult.Error(TransferErrorCode, $"Unable to switch to the page \"{page}\".");
            }
            RcLogger.Info(logger, $"{mDevice}: Active page is {page.PageType}");
            mActivePage = page.PageType;
            return TransferResult.Success();

        }
        #endregion

        #region DAQ I metoden

        /// <summary>
        /// Negative results drop the state back to Opened. START_STOP_DAQ_LIST errors are not
        /// reported. Other errors are formatted with any additional bytes as hex and go to the
        /// user-visible log with a master license, otherwise only to the file logger.
        /// </summary>
        private void OnErrorReceived(object sender, XCPLayer.ErrorEventArgs e)
        {
            if (e.Result < CMDResult.OK)
            {
                DeviceState = DeviceState.Opened;
                return;
            }
            if (e.Cmd == XCPConfiguration.CmdCodes.START_STOP_DAQ_LIST)
                return;
            var msg = new StringBuilder($"{string.Format(Resources.strXcpCmdFailed, e.Cmd, e.Result, GetDescription(e.Result))}");
            if (e.AdditionalData?.Count > 0)
                msg.Append($", {BitConverter.ToString(e.AdditionalData.ToArray())}");

            if (LicenseVerifier.LicenseProperties.IsMasterLicense)
                MessageModel.AddLogMessage(LogLevel.Error, msg.ToString(), mDevice);
            else
                RcLogger.Error(logger, $"{mDevice}: {msg}");
        }

        /// <summary>
        /// Ignored until DAQs are started and a DAQ list exists. The first byte of each frame is
        /// the ODT/PID number, followed by the DAQ identification selected by IDField: one byte, a
        /// two-byte word, or a word plus one fill byte (offset + 3). ABSOLUTE mode finds the DAQ by
        /// CAN id and PID range; e.g. FirstODT 4 with 3 ODTs covers PIDs 4 to 6. Decoded samples go
        /// to the recording writer and the MeasurementsReceived event.
        /// </summary>
        private void ProcessDAQs(IEnumerable<Frame> frames)
        {
            if (mDAQWasStarted == false || mDAQList == null)
                return;
            foreach (var f in frames)
            {
                int offset = f.Offset;
                UInt16 daqNo = 0xFFFF;
                DAQ daq = null;
                byte odtNo = f.Data[offset++];
                switch (config.IDField)
                {
                    case XCPConfiguration.IDFieldType.RELATIVE_BYTE:
                        daqNo = f.Data[offset++];
                        mDAQList.DaqNumber2Daq.TryGetValue(daqNo, out daq);
                        break;
                    case XCPConfiguration.IDFieldType.RELATIVE_WORD:
                        daqNo = BitConverter.ToUInt16(f.Data, offset);
                        if (changeEndianess)
                            daqNo = daqNo.changeEndianess();
                        offset += 2;
                        mDAQList.DaqNumber2Daq.TryGetValue(daqNo, out daq);
                        break;
                    case XCPConfiguration.IDFieldType.RELATIVE_WORD_ALIGNED:
                        daqNo = BitConverter.ToUInt16(f.Data, offset);
                        if (changeEndianess)
                            daqNo = daqNo.changeEndianess();
                        offset += 3;
                        mDAQList.DaqNumber2Daq.TryGetValue(daqNo, out daq);
                        break;
                    case XCPConfiguration.IDFieldType.ABSOLUTE:
                        // A CAN id without DAQ lists ends processing of the whole batch, not just
                        // this frame.
                        if (!mDAQList.CANID2Daq.TryGetValue(f.CanID, out IList<DAQ> dqs))
                            return;
                        daq = dqs.FirstOrDefault(x => odtNo >= x.FirstODT && odtNo < x.FirstODT + x.ODTs.Count);
                        break;
                }
                if (daq == null)
                {
                    // Can happen e.g. when XCP header comes twice due to too strict timers.
                    break;
                }
                // A DAQ without ODTs also ends processing of the remaining frames in the batch.
                if (daq.ODTs.Count == 0)
                    return;

                DateTime receivedTime = DateTime.Now;
                // Timestamp bytes are expected only when the frame's first byte is 0, with the
                // DAQ's own timestamp size.
                int tsSize = odtNo == 0 ? daq.TsSize : 0;
                // On first ODT, we have a timestamp and can resolve the receive time
                if (tsSize > 0)
                {
                    ulong tsCurrentTime, tsticks;
                    switch (config.TimestampSize)
                    {
                        case TimestampSize.SIZE_WORD:
                            var ts16 = BitConverter.ToUInt16(f.Data, offset);
                            if (changeEndianess)
                                ts16 = ts16.changeEndianess();
                            tsCurrentTime = ts16;
                            break;
                        case TimestampSize.SIZE_DWORD:
                            var ts32 = BitConverter.ToUInt32(f.Data, offset);
                            if (changeEndianess)
                                ts32 = ts32.changeEndianess();
                            tsCurrentTime = ts32;
                            break;
                        default:
                            tsCurrentTime = f.Data[offset];
                            break;
                    }
                    // Account for a wrap-around of the timestamp counter
                    tsticks = mTsInfo.TsSyncTime > tsCurrentTime ? mTsInfo.TsWrapCount - mTsInfo.TsSyncTime + tsCurrentTime : (tsCurrentTime - mTsInfo.TsSyncTime);
                    var timestamp = tsticks * mTsInfo.TsMsPerTick;
                    receivedTime = mTsInfo.SyncTime + TimeSpan.FromMilliseconds(timestamp);
                }

                // Skips the timestamp bytes; for later ODTs tsSize is 0 and the offset stays put.
                offset += tsSize;
                var dataReceived = daq.AddSamples(odtNo, xcp.ChangeEndianess, f.Data, offset, ref receivedTime, config.TimestampSize > 0);

                if (dataReceived)
                {
                    // Physical values are built only when a recording is running or listeners are
                    // enabled.
                    var writeBmsSignal = mRecordingSync.State == RecordingState.Running;
                    if (writeBmsSignal || MeasurementsReceivedEventEnabled)
                    {
                        var data = new List<double>();
                        foreach (var ch in daq.Measurements)
                        {
                            // NaN raw values are passed through unconverted; all others go through
                            // the channel's toPhysical.
                            var val = double.IsNaN(ch.LastValidRawValue) ? ch.LastValidRawValue : ch.toPhysical(ch.LastValidRawValue);
                            data.Add(val);
                        }
                        if (writeBmsSignal)
                            BMSFileWriterWrapper.Instance.SetValues(receivedTime, daq.Block, data.ToArray());
                        if (MeasurementsReceivedEventEnabled)
                            OnMeasurementsReceived(new MeasurementsReceivedEventArgs(receivedTime, daq.Number, data));
                    }
                }
            }
        }

        /// <summary>
        /// Value type, so startMeasurements replaces the whole clock reference at once; TsWrapCount
        /// is the modulus used for counter wrap-around.
        /// </summary>
        struct TsInfo
        {
            public double TsMsPerTick;
            public UInt64 TsWrapCount;
            public UInt64 TsCurrentTime;
            public DateTime SyncTime;
            public UInt64 TsSyncTime;
            public bool TimestampEnabled;
            public UInt32 LastTimestamp;
        }

        /// <summary>
        /// Reports lost frames for DAQ or response traffic with the expected and received counters
        /// and the layer's tracker.
        /// </summary>
        private void OnQualityChanged(object sender, XCPLayer.QualityEventArgs e)
        {
            MessageModel.AddLogMessage(LogLevel.Warning, string.Format(Resources.strLostFrames, e.IsDAQ ? "DAQ" : "RES", e.ExpectedCtr, e.ReceivedCtr, xcp.Tracker), mDevice, false);
        }

        /// <summary>
        /// Dynamic configurations need ALLOC_DAQ, ALLOC_ODT and ALLOC_ODT_ENTRY: they free all DAQ
        /// memory, allocate the lists, then allocate ODTs and entries per non-empty DAQ ordered by
        /// number. Static configurations clear each DAQ list in list order. In both cases non-fixed
        /// DAQs get consecutive numbers from 0 and fixed ones keep their Number; e.g. non-fixed A,
        /// B and fixed C with Number 5 become 0, 1, 5. Each non-empty DAQ is then registered under
        /// its number and written.
        /// </summary>
        private bool writeAllDAQs()
        {
            CMDResult cmdResult;
            byte fixDAQ;
            if (config.DAQType == XCPConfiguration.DAQ_TYPE.DYNAMIC)
            {
                if (!IsAllowedCmd(XCPConfiguration.CmdCodes.ALLOC_DAQ)
                    || !IsAllowedCmd(XCPConfiguration.CmdCodes.ALLOC_ODT)
                    || !IsAllowedCmd(XCPConfiguration.CmdCodes.ALLOC_ODT_ENTRY))
                {
                    MessageModel.AddLogMessage(LogLevel.Error, Resources.strUnableInitDaqListOnDevice, mDevice);
                    return false;
                }
                // The allocation count includes DAQs without ODTs, although only non-empty ones
                // get ODTs allocated.
                UInt16 numDaqList = (UInt16)mDAQList.Count;
                cmdResult = xcp.FreeDAQ();
                // The short-circuit keeps whichever of FREE_DAQ or ALLOC_DAQ failed in cmdResult.
                if (cmdResult != CMDResult.OK || (cmdResult = xcp.AllocDAQ(numDaqList)) != CMDResult.OK)
                {
                    TransferErrorCode = (uint)cmdResult;
                    return false;
                }
                fixDAQ = 0;
                foreach (var daq in mDAQList.Where(x => x.ODTs.Count > 0).OrderBy(x => x.Number))
                {
                    UInt16 daqNo;
                    if (!daq.IsFixed)
                    {
                        daqNo = fixDAQ;
                        fixDAQ++;
                    }
                    else
                        daqNo = daq.Number;
                    cmdResult = xcp.AllocODT(daqNo, (byte)daq.ODTs.Count);
                    if (cmdResult != CMDResult.OK)
                    {
                        TransferErrorCode = (uint)cmdResult;
                        return false;
                    }
                    byte fixOdt = 0;
                    foreach (var odt in daq.ODTs)
                    {
                        cmdResult = xcp.AllocODTEntry(daqNo, fixOdt++, (byte)odt.CountEntries);
                        if (cmdResult != CMDResult.OK)
                        {
                            TransferErrorCode = (uint)cmdResult;
                            return false;
                        }
                    }
                }
            }
            else
            {
                fixDAQ = 0;
                foreach (var daq in mDAQList)
                {
                    UInt16 daqNo;
                    if (!daq.IsFixed)
                    {
                        daqNo = fixDAQ;
                        fixDAQ++;
                    }
                    else
                        daqNo = daq.Number;

                    cmdResult = xcp.ClearDAQList(daqNo);
                    if (cmdResult != CMDResult.OK)
                    {
                        TransferErrorCode = (uint)cmdResult;
                        return false;
                    }
                }
            }

            byte odtOffset = 0;
            fixDAQ = 0;
            // Deferred query, evaluated again for each of the two loops below.
            var validDAQs = mDAQList.Where(x => x.ODTs.Count > 0).OrderBy(x => x.Number);
            foreach (var daq in validDAQs)
            {
                UInt16 daqNo;
                if (!daq.IsFixed)
                {
                    daqNo = fixDAQ;
                    fixDAQ++;
                }
                else
                    daqNo = daq.Number;
                // This number map is what startStopAllDAQs iterates and what
                // relative-identification frames are looked up in.
                mDAQList.DaqNumber2Daq[daqNo] = daq;
                if (!writeDAQ(daq, daqNo, ref odtOffset))
                    return false;
            }
            foreach (var daq in validDAQs)
            {
                foreach (var odt in daq.ODTs)
                {
                    // All is used only for its side effect; the lambda always returns true, so
                    // every measurement gets the DAQ's source index as its rate.
                    odt.Measurements.All(x =>
                    {
                        x.ActualMeasurementRate = daq.RateIdx;
                        return true;
                    });
                }
            }
            return true;
        }

        /// <summary>
        /// Per ODT, SET_DAQ_PTR points at entry 0 and WRITE_DAQ writes one entry per measurement.
        /// When an ODT has negative FreeBytes, its last measurement is split: the part that fits
        /// stays in this ODT and the remainder becomes the first entry of the next ODT at address +
        /// entrySize. Example: a 4-byte entry with FreeBytes -1 writes 3 bytes here and 1 byte at
        /// address + 3. The next ODT then skips its own SET_DAQ_PTR because it has already been
        /// issued.
        /// </summary>
        private bool writeDAQ(DAQ daq, UInt16 daqNo, ref byte odtOffset)
        {
            byte fixODT = 0;
            int fillUpBytes = 0;
            CMDResult cmdResult;
            foreach (var odt in daq.ODTs)
            {
                // The pointer for this ODT was already set while writing the previous ODT's
                // overflow.
                if (fillUpBytes > 0)
                {
                    fillUpBytes = 0;
                }
                else
                {
                    cmdResult = xcp.SetDAQPtr(daqNo, fixODT++, 0);
                    if (cmdResult != CMDResult.OK)
                    {
                        TransferErrorCode = (uint)cmdResult;
                        return false;
                    }
                }
                for (int i = 0; i < odt.Measurements.Count; i++)
                {
                    var meas = odt.Measurements[i];
                    int entrySize = (int)meas.getDAQEntryWidthInByte();
                    if (i == odt.Measurements.Count - 1
                        && odt.FreeBytes < 0)
                    {
                        fillUpBytes = -odt.FreeBytes;
                        entrySize -= fillUpBytes;
                    }
                    var address = meas.Address;
                    var extension = meas.GetAddressExtension();
                    cmdResult = xcp.WriteDAQ(0xFF, (byte)entrySize, extension, address);
                    if (cmdResult != CMDResult.OK)
                    {
                        TransferErrorCode = (uint)cmdResult;
                        return false;
                    }
                    if (fillUpBytes > 0)
                    {
                        cmdResult = xcp.SetDAQPtr(daqNo, fixODT++, 0);
                        if (cmdResult != CMDResult.OK)
                        {
                            TransferErrorCode = (uint)cmdResult;
                            return false;
                        }
                        address = address + (uint)entrySize;
                        cmdResult = xcp.WriteDAQ(0xFF, (byte)fillUpBytes, extension, address);
                        if (cmdResult != CMDResult.OK)
                        {
                            TransferErrorCode = (uint)cmdResult;
                            return false;
                        }
                    }
                }
            }
            // With ABSOLUTE identification the running PID offset advances by this DAQ's ODT
            // count.
            if (config.IDField == XCPConfiguration.IDFieldType.ABSOLUTE)
                odtOffset += (byte)daq.ODTs.Count;
            // The DAQ's event channel must match a configured DAQ source, otherwise First throws;
            // that source's index becomes the DAQ's RateIdx.
            var source = config.DAQSources.First(x => x.EventChannelNumber == daq.EventChannel);
            daq.RateIdx = config.DAQSources.IndexOf(source);
            return true;
        }

        /// <summary>
        /// A null checksum array succeeds without traffic. Reference queries use the reference
        /// page; work and calibration queries use the work page. Each segment value packs the
        /// address in the high 32 bits and the size in the low 32 bits, e.g. 0x0080000000001000 is
        /// address 0x00800000, size 0x1000. The array length drives the loop, so segments needs at
        /// least as many entries.
        /// </summary>
        private TransferResult QueryChecksums(DevicePage page,
            UInt64[] segments,
            byte adrExt,
            uint[] checksums)
        {
            if (checksums == null)
                return TransferResult.Success();
            switch (page)
            {
                case DevicePage.RefPage:
                    var transferResult = Switch2RefPage();
                    if (!transferResult.IsSuccess)
                        return transferResult;
                    break;
                case DevicePage.WorkPage:
                case DevicePage.CalibPage:
                    transferResult = Switch2WorkPage();
                    if (!transferResult.IsSuccess)
                        return transferResult;
                    break;
                default:
                    throw new NotSupportedException(page.ToString());
            }
            int i;
            for (i = 0; i < checksums.Length; i++)
            {
                // The lock is taken per segment, so other commands can run between segments but
                // not between SET_MTA and BUILD_CHECKSUM.
                lock (mReadWriteLockObject)
                {
                    var address = (UInt32)(segments[i] >> 32);
                    var size = (uint)segments[i];
                    var cmdResult = xcp.SetMTA(adrExt, address);
                    if (cmdResult != CMDResult.OK)
                    {
                        TransferErrorCode = (uint)cmdResult;
                        return TransferResult.Error(TransferErrorCode, "Unable to set the MTA.");
                    }
                    // Each checksum is written straight into its slot of the caller's array.
                    cmdResult = xcp.BuildChecksum(out RespBuildChecksum _, out checksums[i], size);
                    if (cmdResult != CMDResult.OK)
                    {
                        TransferErrorCode = (uint)cmdResult;
                        return TransferResult.Error(TransferErrorCode, $"Error while requesting checksums on the device for the {page}.");
                    }
                    RcLogger.Info(logger, $"{mDevice}: QueryChecksums on {page} ({address:X8}/{size:X}): Checksum: {checksums[i]:X}");
                }
            }
            return TransferResult.Success();
        }

        /// <summary>
        /// Each call builds a new DAQ list from the configuration and the DAQ list info collected
        /// by initDAQ.
        /// </summary>
        private protected sealed override DAQList CreateDAQList()
            => new DAQList(config, mDeviceDAQInfo);

        /// <summary>
        /// Slave block mode is enabled only when configured and reported by CONNECT; otherwise a
        /// warning is logged. Master block mode, when configured, is checked with
        /// GET_COMM_MODE_INFO if that command is allowed, and the configured parameters are clamped
        /// to the device's: MaxBS and QueueSize take the smaller value, MinST the larger. Example:
        /// configured MaxBS 32 and device 16 gives 16. It is enabled only when DOWNLOAD_NEXT is
        /// allowed. Returns false only if GET_COMM_MODE_INFO fails.
        /// </summary>
        private protected bool GetBlockModes(RespConnect response)
        {
            var useSBM = (config.BlockMode.Support & XCPConfiguration.BMType.Slave) > 0;
            // Slave asked for SBM, but not supported?
            if (useSBM && (response.CommModeBasic & CommModeBasic.SlaveBlockMode) == 0)
            {
                MessageModel.AddLogMessage(LogLevel.Warning, Resources.strSBMDiffers, mDevice);
                useSBM = false;
            }
            if (useSBM)
                xcp.BlockMode.Mode |= ComModePgm.SlaveBlockMode;
            var useMBM = (config.BlockMode.Support & XCPConfiguration.BMType.Master) > 0;
            // Block-mode limits start from the configuration and the layer's negotiated MaxCTO
            // before any device clamping.
            xcp.BlockMode.MaxCTO = xcp.MaxCTO;
            xcp.BlockMode.MaxBS = config.BlockMode.MaxBS;
            xcp.BlockMode.MinST = config.BlockMode.MinST;
            xcp.BlockMode.QueueSize = config.BlockMode.QueueSize;
            xcp.BlockMode.Incremental = config.CANIdCmdIncremental;
            // Without GET_COMM_MODE_INFO master block mode stays requested, using the unclamped
            // configured values.
            if (useMBM && IsAllowedCmd(XCPConfiguration.CmdCodes.GET_COMM_MODE_INFO))
            {
                var cmdResult = xcp.GetCommModeInfo(out RespGetCommModeInfo commModeInfo);
                if (cmdResult != CMDResult.OK)
                    return false;
                // Slave support MBM?
                if ((commModeInfo.Optional & ComModePgm.MasterBlockMode) == 0)
                {
                    MessageModel.AddLogMessage(LogLevel.Warning, Resources.strMBMDiffers, mDevice);
                    useMBM = false;
                }
                else
                {
                    xcp.BlockMode.MaxBS = Math.Min(xcp.BlockMode.MaxBS, commModeInfo.MaxBS);
                    xcp.BlockMode.MinST = Math.Max(xcp.BlockMode.MinST, commModeInfo.MinST);
                    xcp.BlockMode.QueueSize = Math.Min(xcp.BlockMode.QueueSize, commModeInfo.QueueSize);
                }
            }
            if (useMBM)
            {
                if (IsAllowedCmd(XCPConfiguration.CmdCodes.DOWNLOAD_NEXT))
                    xcp.BlockMode.Mode |= ComModePgm.MasterBlockMode;
                else
                    MessageModel.AddLogMessage(LogLevel.Warning, Resources.strMBFail, mDevice);
            }

            return true;
        }

        #endregion

        /// <summary>
        /// Passes the error handler, progress handler and code segments straight to the layer's
        /// programming routine, with fixed values for the remaining arguments.
        /// </summary>
        internal void Program(
            EventHandler<XCPLayer.ErrorEventArgs> onError,
            EventHandler<XCPLayer.PrgProgressEventArgs> onProgress,
            IEnumerable<RaceCon.FileWriter.MemorySegment> codeSegs)
        {
            xcp.Program(onError, onProgress, codeSegs, null, 0, true);
        }
    }
}
