/*
 * Drives a USB CAN adapter through a natively loaded CAN library and turns its traffic into
 * CANFrame events. The outer device class keeps the lifecycle state under the Sync lock. It
 * creates the inner wrapper on first open, delegates open, close and send to it, and timestamps
 * every sent or received frame before raising it. The wrapper binds the native exports and
 * configures the channel for classic or FD operation. After a successful open it runs a
 * long-running receive task that waits on an event handle registered with the driver. The task
 * drains queued frames into the callback until Close signals the cancel event.
 */
namespace RaceCon.DeviceLayer
{
    using Model;
    using Model.Signals;
    using App.Properties;
    using Common;
    using static Common.Conversion;
    using GuiLayer;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Threading.Tasks;

    internal sealed class Peak : CANDevice
    {
        /// <summary>
        /// Created lazily by the first open() and kept for the device's lifetime; null until then,
        /// which is why close() and Dispose() use null-conditional calls.
        /// </summary>
        Peak.PeakHw                    mPeakLib;

        #region IDevice Members
        public override CANConfiguration.HWType Type
        {
            get { return CANConfiguration.HWType.Peak; }
        }

        private protected override string USBDeviceID
        {
            get
            {
                return "USB\\\\\\\\VID_0C72&";
            }
        }

        /// <summary>
        /// Moves the state back to Registered and raises the status change before the channel is
        /// closed, so listeners see the state change first. The result is true whenever the state
        /// ends at or below Registered, including when the device was never opened.
        /// </summary>
        public override bool close()
        {
            lock (Sync)
            {
                if (DeviceState >= DeviceState.Opened)
                {
                    DeviceState = DeviceState.Registered;
                    RaiseStatusChanged(this);
                    mPeakLib?.Close();
                }
                return DeviceState <= DeviceState.Registered;
            }
        }

        public override void Dispose()
        {
            // The base is disposed first; disposing the wrapper then also closes the channel if it
            // is still initialized.
            base.Dispose();
            mPeakLib?.Dispose();
        }

        /// <summary>
        /// The first call checks that the native library file exists, creates the wrapper and moves
        /// from Unknown to Registered; later calls skip that step. An already opened device returns
        /// true without touching the hardware. Otherwise the wrapper's Open result decides the
        /// outcome: null or empty means success and leads to Opened plus a status event, any other
        /// string is logged as a warning. The return value reflects the state after the attempt.
        /// </summary>
        public override bool open()
        {
            lock (Sync)
            {
                if (DeviceState == DeviceState.Unknown)
                {
                    if (!IsInstalled())
                    {
                        return false;
                    }
                    mPeakLib = new Peak.PeakHw(this, ReceiveMessage);
                    DeviceState = DeviceState.Registered;
                }
                if (DeviceState > DeviceState.Registered)
                {
                    return true;
                }

                // Try to open device
                var error = mPeakLib.Open(GetCfg());

                // Check for success openening device
                if (string.IsNullOrEmpty(error))
                {
                    DeviceState = DeviceState.Opened;
                    RaiseStatusChanged(this);
                }

                // Log any error
                if (!string.IsNullOrEmpty(error))
                {
                    MessageModel.AddLogMessage(LogLevel.Warning, error);
                }
            }

            return DeviceState >= DeviceState.Opened;
        }

        /// <summary>
        /// Refuses to send below Opened. After a successful send, the frame is stamped with the
        /// shared stopwatch and raised through the same event path as received frames, so
        /// transmitted traffic shows up alongside incoming traffic. A send that times out or fails
        /// raises nothing and returns false.
        /// </summary>
        public override bool writeMessage(CANFrame frame)
        {
            lock (Sync)
            {
                if (DeviceState < DeviceState.Opened)
                {
                    return false;
                }

                bool sucess = mPeakLib.Send(frame);

                if (sucess)
                {
                    frame.Timestamp = Stopwatch.ElapsedTicks;
                    RaiseCANEvent(this, frame);
                }

                return sucess;
            }
        }

        /// <summary>
        /// Only checks that the library file exists in the system folder; any exception from the
        /// path lookup or file check counts as not installed.
        /// </summary>
        public override bool IsInstalled()
        {
            try
            {
                return File.Exists(Peak.PeakHw.PEAK_DLL_PATH);
            }
            catch
            {
                return false;
            }
        }
        #endregion IDevice Members

        #region Events
        /// <summary>
        /// Invoked from the wrapper's receive task, not under the Sync lock. The driver timestamp
        /// is discarded; received frames get the same stopwatch time base as sent ones.
        /// </summary>
        private void ReceiveMessage(CANFrame msg)
        {
            msg.Timestamp = Stopwatch.ElapsedTicks;
            RaiseCANEvent(this, msg);
        }
        #endregion Events

        #region Internal Classes
        /// <summary>
        /// Binds the native functions once in the constructor. mCANHandle is the open-state flag:
        /// 0xFFFF means not initialized, and Open, Close and Send all test it first. UseCANFD is
        /// fixed at each Open and selects the classic or FD message layout for both sending and
        /// receiving.
        /// </summary>
        private sealed class PeakHw : DLLWrapper
        {
            #region Nested Types

            /// <summary>
            /// Sequential layout with Pack = 1 so the fields line up byte for byte with the buffer
            /// the classic Read and Write delegates pass to the native library.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            struct CANMsg
            {
                internal uint           Id;
                internal CANMsgType     MsgType;
                internal byte           Len;
                internal UInt64         Data;

                /// <summary>
                /// The identifier is masked to 29 bits, and the extended marker bit of CANFrame is
                /// turned into the EXTENDED message type instead of staying in the Id.
                /// </summary>
                internal CANMsg(CANFrame frame)
                {
                    Id = frame.Id & 0x1FFFFFFF;
                    Len = (byte)frame.Data.Length;
                    Data = getDataFromArray(frame.Data);
                    MsgType = CANMsgType.STANDARD;
                    if ((frame.Id & CANFrame.extendedId) > 0)
                    {
                        MsgType = CANMsgType.EXTENDED;
                    }
                }

                /// <summary>
                /// Packs the bytes so that data[0] ends up in the lowest byte. Example: {0x11,
                /// 0x22} gives 0x22 at i = 1, is shifted to 0x2200, then ORed with 0x11 at i = 0 to
                /// give 0x2211. The shift is skipped for i = 0 so the last byte is not pushed out
                /// of place; an empty array yields 0.
                /// </summary>
                private static UInt64 getDataFromArray(Byte[] data)
                {
                    UInt64 returnData = 0;

                    for (int i = data.Length - 1; i >= 0; i--)
                    {
                        returnData |= data[i];
                        if (i > 0)
                        {
                            returnData <<= 8;
                        }
                    }
                    return returnData;
                }
            }


            /// <summary>
            /// FD layout for ReadFD and WriteFD; the data field is marshalled as a fixed 64-byte
            /// inline array, so the managed array must have exactly that size.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            struct CANFDMsg
            {
                internal UInt32  Id;
                internal CANMsgType MsgType;
                internal Byte DLC;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst=64)]
                public byte[] Data;

                /// <summary>
                /// Data is always allocated at 64 bytes, and only the frame's bytes are copied in;
                /// the length travels as a DLC code produced by lengthToDLC. A CAN20 frame keeps
                /// only STANDARD or EXTENDED, FD adds the FD flag, and FD_BRS adds both FD and BRS.
                /// </summary>
                internal CANFDMsg(CANFrame frame)
                {
                    Id = frame.Id & 0x1FFFFFFF;
                    DLC = lengthToDLC(frame.Data.Length);
                    Data = new byte[64];
                    System.Buffer.BlockCopy(frame.Data, 0, Data, 0, frame.Data.Length);

                    MsgType = CANMsgType.STANDARD;
                    if ((frame.Id & CANFrame.extendedId) > 0)
                    {
                        MsgType = CANMsgType.EXTENDED;
                    }

                    switch (frame.Type)
                    {
                        case FrameType.FD:
                            MsgType |= CANMsgType.FD;
                            break;
                        case FrameType.FD_BRS:
                            MsgType |= CANMsgType.FD | CANMsgType.BRS;
                            break;
                    }
                }
            }

            #endregion

            /// <summary>
            /// Resolved once from the system folder; the outer IsInstalled checks this same path,
            /// and the base class is constructed with it.
            /// </summary>
            internal static readonly string PEAK_DLL_PATH = Path.Combine(ApplicationPaths.GetSystemFolder(), "PCANBasic.dll");


            private readonly CANDevice             Device;
            private const string                   PEAK_DLL_NAME = "PCANBasic.dll";
            /// <summary>
            /// Nominal bit-timing values per classic rate, used only to build the FD bitrate
            /// string. Positions 0 to 3 fill nom_brp, nom_tseg1, nom_tseg2 and nom_sjw in mBRFmt.
            /// </summary>
            private static readonly IDictionary<CANDevice.Baudrate, int[]> mBR = new Dictionary<CANDevice.Baudrate, int[]>()
            {
                { Baudrate._10,   new [] {16, 248,1,1} },
                { Baudrate._20,   new [] { 8, 248,1,1} },
                { Baudrate._50,   new [] { 4, 198,1,1} },
                { Baudrate._100,  new [] { 2, 198,1,1} },
                { Baudrate._125,  new [] { 2, 158,1,1} },
                { Baudrate._250,  new [] {10, 11,4,1} },
                { Baudrate._500,  new [] { 5, 11,4,1} },
                { Baudrate._800,  new [] { 1, 48,1,1} },
                { Baudrate._1M,   new [] { 5, 5,2,1} }
            };

            /// <summary>
            /// Data-phase bit-timing values per FD data rate, in the same position order; they fill
            /// data_brp, data_tseg1, data_tseg2 and data_sjw.
            /// </summary>
            private static readonly IDictionary<CANDevice.BaudrateData, int[]> mBRFD = new Dictionary<CANDevice.BaudrateData, int[]>()
            {
                { BaudrateData._125,  new [] { 2,  158,1,1} },
                { BaudrateData._250,  new [] {10,   11,4,1} },
                { BaudrateData._500,  new [] { 5,   11,4,1} },
                { BaudrateData._1M,   new [] { 5,    5,2,1} },
                { BaudrateData._2M,   new [] { 4,    3,1,1} },
                { BaudrateData._4M,   new [] { 1,    7,2,2} },
                { BaudrateData._5M,   new [] { 1,    5,2,2} },
                { BaudrateData._8M,   new [] { 1,    2,2,2} }
            };
            /// <summary>
            /// Nine placeholders: the clock in MHz, then four nominal and four data-phase values,
            /// in the order BuildFDBaudrate supplies them.
            /// </summary>
            private const string mBRFmt = "f_clock_mhz={0},nom_brp={1},nom_tseg1={2},nom_tseg2={3},nom_sjw={4},data_brp={5},data_tseg1={6},data_tseg2={7},data_sjw={8}";

            private readonly byte                  HardwareClock;
            /// <summary>
            /// Upper bound for retrying a send while the driver reports a full transmit queue.
            /// </summary>
            private readonly int                   SendTimeout;              // in ms
            private readonly Initialize            initialize;
            private readonly Uninitialize          unInitialize;
            private readonly Read                  read;
            private readonly Write                 write;
            private readonly InitializeFD          initializeFD;
            private readonly ReadFD                readFD;
            private readonly WriteFD               writeFD;
            private readonly SetValue              setValue;
            private readonly Uninitialize          reset;

            /// <summary>
            /// 0xFFFF marks an uninitialized channel; any other value is the channel the native
            /// calls are issued on.
            /// </summary>
            private          ushort                mCANHandle                    = 0xFFFF;
            /// <summary>
            /// Its native handle is registered with the driver as the receive event, so the driver
            /// can wake the receive task.
            /// </summary>
            private          AutoResetEvent        mReceiveEvent                 = new AutoResetEvent(false);
            /// <summary>
            /// Set by Close to end the receive task, and reset by Open before a new task starts.
            /// </summary>
            private          ManualResetEvent      mCancelEvent                  = new ManualResetEvent(false);
            private          bool                  UseCANFD;

            // referenced from delegates
            private readonly RcvMsgDelgate         RcvMsg;

            internal delegate void RcvMsgDelgate   (CANFrame msg);

            /// <summary>
            /// Binds each export by name from the loaded library. CAN_Reset uses the Uninitialize
            /// delegate type because it takes the same single channel argument. The 40 default for
            /// the hardware clock becomes f_clock_mhz in the FD bitrate string.
            /// </summary>
            internal PeakHw(CANDevice device, RcvMsgDelgate rcvMsg, int sendTimeout = 50, byte hardwareClock = 40) : base(PEAK_DLL_PATH)
            {
                this.Device         = device;
                this.RcvMsg         = rcvMsg;
                this.SendTimeout    = sendTimeout;
                this.HardwareClock  = hardwareClock;

                initialize          = CreateDelegate<Initialize>("CAN_Initialize");
                unInitialize        = CreateDelegate<Uninitialize>("CAN_Uninitialize");
                reset               = CreateDelegate<Uninitialize>("CAN_Reset");
                setValue            = CreateDelegate<SetValue>("CAN_SetValue");
                read                = CreateDelegate<Read>("CAN_Read");
                write               = CreateDelegate<Write>("CAN_Write");
                initializeFD        = CreateDelegate<InitializeFD>("CAN_InitializeFD");
                readFD              = CreateDelegate<ReadFD>("CAN_ReadFD");
                writeFD             = CreateDelegate<WriteFD>("CAN_WriteFD");
            }

            /// <summary>
            /// Returns null on success or when the channel is already initialized, and a formatted
            /// error message otherwise. The channel number is the USB base type plus the configured
            /// port: port 1 gives 0x51 + 1 = 0x52. A nonzero DataRate selects FD initialization
            /// with a bitrate string. Otherwise the classic baudrate code is used, and
            /// ToCANType(USBBUS) yields NotSet.
            /// </summary>
            internal string Open(CANConfiguration cfg)
            {
                if (this.mCANHandle < 0xFFFF)              // test whether the device has been initialized
                {
                  return null;
                }
                CANResult           res;
                var                 hwType           = PeakHWType.USBBUS;
                ushort              peakHardwareType = ToPeakHardwareType((int)hwType, cfg.Port);                   // Port address
                var                 nomBaudrate      = (Baudrate)cfg.NomRate;
                UseCANFD                             = (cfg.DataRate > 0);
                if (UseCANFD)
                {
                    var             dataBaudrate     = (BaudrateData)cfg.DataRate;
                    string          btr              = BuildFDBaudrate(nomBaudrate, dataBaudrate);
                    if ((res = initializeFD(peakHardwareType, btr)) != CANResult.OK)
                    {
                        return string.Format(Resources.strPeakInitFD, hwType, cfg.Port, nomBaudrate.GetDescription(), dataBaudrate.GetDescription(), res);
                    }
                }
                else if ((res = initialize(peakHardwareType, ToPeakBaudrate(nomBaudrate), ToCANType((int)hwType), (uint)cfg.Port, 0)) != CANResult.OK)
                {
                    return string.Format(Resources.strPeakInit, hwType, cfg.Port, nomBaudrate.GetDescription(), res);
                }

                // The controller is reset before the capture options are applied. The return value
                // of reset is not checked.
                reset(peakHardwareType);           // reset the CAN controller
                // 0 turns off capture of error, RTR and status frames, and 1 turns on automatic
                // recovery after bus-off. The first setValue that fails aborts Open with a message
                // naming the parameter.
                uint param = 0;
                if ((res = setValue(peakHardwareType, CANParam.ALLOW_ERROR_FRAMES   , ref param, sizeof(uint))) != CANResult.OK) { return string.Format(Resources.strPeakSetVal, CANParam.ALLOW_ERROR_FRAMES   , res); }
                if ((res = setValue(peakHardwareType, CANParam.ALLOW_RTR_FRAMES     , ref param, sizeof(uint))) != CANResult.OK) { return string.Format(Resources.strPeakSetVal, CANParam.ALLOW_RTR_FRAMES     , res); }
                if ((res = setValue(peakHardwareType, CANParam.ALLOW_STATUS_FRAMES  , ref param, sizeof(uint))) != CANResult.OK) { return string.Format(Resources.strPeakSetVal, CANParam.ALLOW_STATUS_FRAMES  , res); }
                param = 1;
                if ((res = setValue(peakHardwareType, CANParam.BUSOFF_AUTORESET     , ref param, sizeof(uint))) != CANResult.OK) { return string.Format(Resources.strPeakSetVal, CANParam.BUSOFF_AUTORESET     , res); }

                // The event's native handle is passed to the driver as a 32-bit value through the
                // same SetValue call used for the other parameters.
                uint eventHandle = (uint)mReceiveEvent.SafeWaitHandle.DangerousGetHandle().ToInt32();
                if ((res = setValue(peakHardwareType, CANParam.RECEIVE_EVENT, ref eventHandle, sizeof(uint))) == CANResult.OK)
                {
                    // The cancel event must be cleared before the task starts; a Set left over
                    // from an earlier Close would otherwise make WaitAny return index 0 and end
                    // the new task at once. The handle is stored only after the event is
                    // registered.
                    mCancelEvent.Reset();
                    mCANHandle    = peakHardwareType;
                    Task.Factory.StartNew(()=> ReceiveThread(), TaskCreationOptions.LongRunning);
                    return null;
                }
                return string.Format(Resources.strPeakEvent, res);
            }

            /// <summary>
            /// Signals the receive task and waits briefly so it can leave WaitAny before the
            /// channel is uninitialized. The sentinel is then restored so a later Open can
            /// initialize again. It returns true on both paths, and the uninitialize result is not
            /// checked.
            /// </summary>
            internal bool Close()
            {
                if (mCANHandle == 0xFFFF)           // test whether the device has been initialized
                {
                    return true;
                }
                mCancelEvent .Set();
                Thread.Sleep(10);
                unInitialize(mCANHandle);
                mCANHandle    = 0xFFFF;
                return true;
            }

            /// <summary>
            /// The message struct is rebuilt each iteration from the current UseCANFD mode. Only an
            /// exact OK counts as sent. An exact QXMTFULL is retried without any pause until
            /// SendTimeout milliseconds have passed since the first attempt. Any other result,
            /// including combined flags, returns false immediately. The elapsed time is computed as
            /// an int difference of TickCount values, which stays correct across a TickCount
            /// wraparound.
            /// </summary>
            internal bool Send(CANFrame frame)
            {
                if (mCANHandle == 0xFFFF)           // test whether the device has been initialized
                {
                    return false;
                }
                int starttime = Environment.TickCount;
                while (true)
                {
                    CANResult res = CANResult.OK;
                    if (UseCANFD)
                    {
                        var msg = new CANFDMsg(frame);
                        res = writeFD(mCANHandle, ref msg);
                    }
                    else
                    {
                        var msg = new CANMsg(frame);
                        res = write(mCANHandle, ref msg);
                    }
                    switch (res)
                    {
                        case CANResult.OK:
                            return true;
                        // set timeout if queue is full
                        case CANResult.QXMTFULL:
                            if (Environment.TickCount - starttime >= SendTimeout)
                            {
                                return false;
                            }
                            break;
                        default:
                            return false;
                    }
                }
            }

            #region Receive Thread
            private void ReceiveThread()
            {
                try
                {
                    // The order matters: WaitAny reports the lowest index when several handles are
                    // signaled, so cancel at index 0 wins over a pending receive. An index of 0
                    // fails the loop condition and ends the task.
                    WaitHandle[] handles = new WaitHandle[2] { mCancelEvent, mReceiveEvent };
                    int          handleIndex;
                    while ((handleIndex = WaitHandle.WaitAny(handles)) > 0)
                    {
                        if (handleIndex == 1)
                        {
                            try
                            {
                                // One auto-reset signal can stand for several queued frames, so
                                // reading continues until ReadFrame returns false. An exception
                                // while reading is logged, and the task then goes back to waiting.
                                while (ReadFrame(out CANFrame frame))
                                {
                                    RcvMsg(frame);
                                }
                            }
                            catch (Exception ex)
                            {
                                MessageModel.AddLogMessage(LogLevel.Warning, ex.Message);
                            }
                        }
                    }
                }
                catch {}
            }

            /// <summary>
            /// Returns false, leaving frame null, when the read result is not OK, the length or DLC
            /// is 0, or the type carries RTR, ESI, error or status flags; the caller stops draining
            /// on false. The driver timestamp is read into a discard.
            /// </summary>
            private bool ReadFrame(out CANFrame frame)
            {
                frame = null;

                if (UseCANFD)
                {
                    if (readFD(mCANHandle, out CANFDMsg msg, out CANTimestamp _) != CANResult.OK || msg.DLC == 0 || !IsDataFrame(msg.MsgType))
                    {
                        return false;
                    }

                    // The EXTENDED type flag is folded back into the Id as CANFrame's extended
                    // marker, the reverse of what the message constructors do.
                    if ((msg.MsgType & CANMsgType.EXTENDED) > 0)
                    {
                        msg.Id |= CANFrame.extendedId;
                    }
                    // The 64-byte buffer is trimmed to the length decoded from the DLC. At exactly
                    // 64 bytes the marshalled array is used as is.
                    var dataLength = dlcToLength(msg.DLC);
                    var framebytes = msg.Data;
                    if (dataLength < 64)
                    {
                        framebytes = new byte[dataLength];
                        System.Buffer.BlockCopy(msg.Data, 0, framebytes, 0, framebytes.Length);
                    }
                    FrameType frameType = FrameType.CAN20;
                    // BRS is checked first because FD_BRS frames carry both FD and BRS. A frame
                    // with neither flag is reported as CAN20.
                    if ((msg.MsgType & CANMsgType.BRS) > 0) frameType = FrameType.FD_BRS;
                    else if ((msg.MsgType & CANMsgType.FD) > 0) frameType = FrameType.FD;

                    frame = new CANFrame(Device, msg.Id, Direction.RX, framebytes, frameType);
                }
                else
                {
                    if (read(mCANHandle, out CANMsg msg, out CANTimestamp _) != CANResult.OK || msg.Len == 0 || !IsDataFrame(msg.MsgType))
                    {
                        return false;
                    }

                    if ((msg.MsgType & CANMsgType.EXTENDED) > 0)
                    {
                        msg.Id |= CANFrame.extendedId;
                    }

                    // The classic path hands the packed 64-bit data and the length to CANFrame,
                    // which unpacks them.
                    frame  = new CANFrame(Device, msg.Id, Direction.RX, msg.Data, msg.Len);
                }

                return true;
            }
            #endregion

            /// <summary>
            /// Close runs before the events are disposed so the receive task is told to stop while
            /// its handles are still valid.
            /// </summary>
            public override void Dispose()
            {
                Close();
                mCancelEvent.Dispose();
                mReceiveEvent.Dispose();
                base.Dispose();
            }

            /// <summary>
            /// Covers the same nine rates as mBR; any other value throws NotSupportedException,
            /// which propagates out of Open.
            /// </summary>
            private static CANBaudrate ToPeakBaudrate(CANDevice.Baudrate baudrate)
            {
                switch(baudrate)
                {
                    case Baudrate._10    : return CANBaudrate._10K;
                    case Baudrate._20    : return CANBaudrate._20K;
                    case Baudrate._50    : return CANBaudrate._50K;
                    case Baudrate._100   : return CANBaudrate._100K;
                    case Baudrate._125   : return CANBaudrate._125K;
                    case Baudrate._250   : return CANBaudrate._250K;
                    case Baudrate._500   : return CANBaudrate._500K;
                    case Baudrate._800   : return CANBaudrate._800K;
                    case Baudrate._1M    : return CANBaudrate._1M ;
                    default: throw new NotSupportedException($"Baudrate '{baudrate}' not supported!");
                }
            }

            /// <summary>
            /// Classic bit-timing codes passed as the Btr0Btr1 argument of Initialize.
            /// </summary>
            private enum CANBaudrate : ushort
            {
                _1M                 = 0x14,                     // 1 MBit/sec
                _800K               = 0x16,                     // 800 kBit/sec
                _500K               = 0x1C,                     // 500 kBit/sec
                _250K               = 0x11C,                    // 250 kBit/sec
                _125K               = 0x31C,                    // 125 kBit/sec
                _100K               = 0x432F,                   // 100 kBit/sec
                _95K                = 0xC34E,                   //  95,238 kBit/sec
                _83K                = 0x852B,                   //  83,333 kBit/sec
                _50K                = 0x472F,                   //  50 kBit/sec
                _47K                = 0x141C,                   //  47,619 kBit/sec
                _33K                = 0x8B2F,                   //  33,333 kBit/sec
                _20K                = 0x532F,                   //  20 kBit/sec
                _10K                = 0x672F,                   //  10 kBit/sec
                _5K                 = 0x7F1C,                   //   5 kBit/sec
            }

            /// <summary>
            /// Adds the port to the bus base value. Example: USBBUS 0x51 with port 2 gives 0x53.
            /// </summary>
            private static ushort ToPeakHardwareType(int hwType, int channel)
            {
                return (ushort)(hwType + channel);
            }

            /// <summary>
            /// Only the ISA and dongle bus types map to a controller type. Every other bus,
            /// including the USB one Open uses, gives NotSet.
            /// </summary>
            private static CANType ToCANType(int hwType)
            {
                switch((PeakHWType)hwType)
                {
                    case PeakHWType.ISABUS: return CANType.ISA;
                    case PeakHWType.DNGBUS: return CANType.DNG;
                    default               : return CANType.NotSet;
                }
            }

            /// <summary>
            /// A message counts as data only if none of the RTR, ESI, error-frame or status bits
            /// are set. An FD frame whose transmitter reported error passive is therefore dropped.
            /// </summary>
            private static bool IsDataFrame(CANMsgType type)
            {
                return (type & (CANMsgType.RTR | CANMsgType.ESI | CANMsgType.ERRFRAME | CANMsgType.STATUS)) == 0;
            }

            /// <summary>
            /// Base channel values; the port is added to them by ToPeakHardwareType.
            /// </summary>
            private enum PeakHWType
            {
                    ISABUS                  = 0x21,
                    DNGBUS                  = 0x31,
                    PCIBUS                  = 0x41,
                    USBBUS                  = 0x51,
                    PCCBUS                  = 0x61,
                    PCAN_VIRTUAL            = 0x701,
                    LANBUS                  = 0x801
            }

            private enum CANType : byte
            {
                NotSet                      = 0x00,         // CAN device not set
                ISA                         = 0x01,         // ISA Bus CAN devices using 82C200 or SJA1000 CAN controller
                ISA_SJA                     = 0x09,         // ISA Bus CAN devices using SJA1000 CAN controller
                ISA_PHYTEC                  = 0x04,         // ISA Bus PHYTEC PEC-PC/i Plus
                DNG                         = 0x02,         // Dongle Parallel Port CAN devices using 82C200 or SJA1000 CAN controller
                DNG_EPP                     = 0x03,         // Dongle EPP Port CAN devices using 82C200 or SJA1000 CAN controller
                DNG_SJA                     = 0x05,         // Dongle Parallel Port CAN devices using SJA1000 CAN controller
                DNG_SJA_EPP                 = 0x06,         // Dongle EPP Port CAN devices using SJA1000 CAN controller
            }

            /// <summary>
            /// Declared as flags, but Open and Send compare results for equality; a combination
            /// such as CAUTION plus another bit is treated as a failure.
            /// </summary>
            [Flags]
            private enum CANResult : uint
            {
                OK                          = 0x00,         // No error
                XMTFULL                     = 0x01,         // Transmit buffer in CAN controller is full
                OVERRUN                     = 0x02,         // CAN controller was read too late
                BUSLIGHT                    = 0x04,         // Bus error: an error counter reached the 'light' limit
                BUSHEAVY                    = 0x08,         // Bus error: an error counter reached the 'heavy' limit
                BUSWARNING                  = BUSHEAVY,     // Bus error: an error counter reached the 'warning' limit
                BUSPASSIVE                  = 0x40000,      // Bus error: the CAN controller is error passive
                BUSOFF                      = 0x10,         // Bus error: the CAN controller is in bus-off state
                ANYBUSERR                   = (BUSWARNING | BUSLIGHT | BUSHEAVY | BUSOFF | BUSPASSIVE),
                QRCVEMPTY                   = 0x20,         // Receive queue is empty
                QOVERRUN                    = 0x40,         // Receive queue was read too late
                QXMTFULL                    = 0x80,         // Transmit queue is full
                REGTEST                     = 0x100,        // Test of CAN controller hardware registers failed (no hardware found)
                NODRIVER                    = 0x200,        // Driver not loaded
                HWINUSE                     = 0x400,        // Hardware already in use by a Net
                NETINUSE                    = 0x800,        // a Client is already connected to the Net
                ILLHW                       = 0x1400,       // Hardware handle is invalid
                ILLNET                      = 0x1800,       // Net handle is invalid
                ILLCLIENT                   = 0x1C00,       // Client handle is invalid
                ILLHANDLE                   = (ILLHW | ILLNET | ILLCLIENT),
                RESOURCE                    = 0x2000,       // Resource (FIFO, Client, timeout) cannot be created
                ILLPARAMTYPE                = 0x4000,       // Invalid parameter
                ILLPARAMVAL                 = 0x8000,       // Invalid parameter value
                UNKNOWN                     = 0x10000,      // Unknown error
                ILLDATA                     = 0x20000,      // Invalid data, function, or action
                CAUTION                     = 0x2000000,    // An operation was successfully carried out, however, irregularities were registered
                INITIALIZE                  = 0x4000000,    // Channel is not initialized
                ILLOPERATION                = 0x8000000,    // Invalid operation
            }

            /// <summary>
            /// STANDARD is 0, so it is never tested as a bit. Extended, FD and BRS are detected by
            /// masking.
            /// </summary>
            [Flags]
            internal enum CANMsgType : byte
            {
                STANDARD                    = 0x00,         // The PCAN message is a CAN Standard Frame (11-bit identifier)
                RTR                         = 0x01,         // The PCAN message is a CAN Remote-Transfer-Request Frame
                EXTENDED                    = 0x02,         // The PCAN message is a CAN Extended Frame (29-bit identifier)
                FD                          = 0x04,         // The PCAN message represents a FD frame in terms of CiA Specs
                BRS                         = 0x08,         // The PCAN message represents a FD bit rate switch (CAN data at a higher bit rate)
                ESI                         = 0x10,         // The PCAN message represents a FD error state indicator(CAN FD transmitter was error passive)
                ERRFRAME                    = 0x40,         // The PCAN message represents an error frame
                STATUS                      = 0x80,         // The PCAN message represents a PCAN status message
            }

            /// <summary>
            /// Pack = 1 keeps the 8-byte layout the Read and ReadFD delegates fill; the values are
            /// read but not used.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private  struct CANTimestamp
            {
              /// <summary>
              /// base-value: milliseconds: 0.. 2^32-1
              /// </summary>
              public UInt32 millis;
              /// <summary>
              /// roll-arounds of millis, base: * 0xFFFFFFFF milliseconds 
              /// </summary>
              public UInt16 millis_overflow;
              /// <summary>
              /// Microseconds: 0..999  
              /// </summary>
              public UInt16 micros;
            }

            /// <summary>
            /// Parameter codes passed to SetValue in Open; each is written as a 4-byte uint.
            /// </summary>
            private enum CANParam : byte
            {
                RECEIVE_EVENT               = 0x03,         // CAN receive-event handle --> set event handle to listen to CAN frames
                BUSOFF_AUTORESET            = 0x07,         // Auto-reset feature on CAN bus-off errors
                ALLOW_STATUS_FRAMES         = 0x1E,         // Allow capture status frames
                ALLOW_RTR_FRAMES            = 0x1F,         // Allow capture RTR frames
                ALLOW_ERROR_FRAMES          = 0x20,         // Allow capture Error frames
            }

            /// <summary>
            /// Signatures for the bound exports; the out and ref message parameters are marshalled
            /// using the packed struct layouts above.
            /// </summary>
            private delegate    CANResult Initialize    (ushort Channel, CANBaudrate Btr0Btr1, CANType HwType, uint IOPort, ushort Interrupt);
            private delegate    CANResult InitializeFD  (ushort Channel, string CANBitrateFD);

            private delegate    CANResult Uninitialize  (ushort Channel);

            private delegate    CANResult Read          (ushort Channel, out CANMsg             MessageBuffer,  out CANTimestamp TimestampBuffer);
            private delegate    CANResult ReadFD        (ushort Channel, out CANFDMsg           MessageBuffer,  out CANTimestamp TimestampBuffer);
            private delegate    CANResult Write         (ushort Channel, ref CANMsg             MessageBuffer);
            private delegate    CANResult WriteFD       (ushort Channel, ref CANFDMsg           MessageBuffer);

            private delegate    CANResult SetValue      (ushort Channel, CANParam param, ref uint Buffer, uint BufferLength );
            /// <summary>
            /// Looks up both timing rows and fills the format string. A rate missing from either
            /// table throws KeyNotFoundException. Example: nominal _500 with data _2M and a 40 MHz
            /// clock gives
            /// "f_clock_mhz=40,nom_brp=5,nom_tseg1=11,nom_tseg2=4,nom_sjw=1,data_brp=4,data_tseg1=3,data_tseg2=1,data_sjw=1".
            /// </summary>
            private string BuildFDBaudrate(Baudrate baudrate, BaudrateData fdBaudrate)
            {
                var nom = mBR[baudrate];
                var dat = mBRFD[fdBaudrate];
                return string.Format(mBRFmt, HardwareClock, nom[0], nom[1], nom[2],nom[3],dat[0],dat[1],dat[2],dat[3] );
            }
        }
        #endregion Internal Classes
    }
}
