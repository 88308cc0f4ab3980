/*
 * Drives a CAN interface box through the native Cpal library: open() checks installation,
 * registers a native client, opens the driver, applies the configured bit rate and hooks two
 * native callbacks, while close() undoes these steps in reverse. Outgoing frames are packed into a
 * 64-bit data word and handed to CpalApi_WriteMessage, and received or echoed frames arrive
 * through receiveCanData, which turns them into CANFrame events. The native handle mCANInstance,
 * the client struct and DeviceState are shared by these methods, and all but the callbacks run
 * under the Sync lock. txTick, set after a write, supplies the timestamp of the next
 * transmitted-frame echo.
 */
using System;
using System.Text;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.GuiLayer;
using System.IO;
using RaceCon.DeviceLayer.Cpal;
using static RaceCon.DeviceLayer.Cpal.Wrapper;
using App.Properties;

namespace RaceCon.DeviceLayer
{
    /// <summary>
    /// ELRONEX Box CAN device
    /// </summary>
    internal sealed class ELRONEXBox : CANDevice
    {
        #region Private data

        /// <summary>
        /// Sequential layout so the field order and sizes match the native CAN record passed by
        /// reference to and from Cpal.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct T_CAN_DATA
        {
            // CAN identifier
            public UInt32 Id;

            // Pointer to CAN Data (length varies with can.len) 
            public UInt64 Data;

            // CAN kind RX / TX 
            public T_CANKIND Kind;

            // Length of CAN data
            public UInt32 Len;

            // Timestamp of received CAN frame. Time starts when driver is opened. 
            private Int64 Timestamp;

            /// <summary>
            /// Returns the first Len bytes of the 64-bit Data word in BitConverter byte order. On a
            /// little-endian machine, Data 0x2211 with Len 2 yields {0x11, 0x22}, which reverses
            /// the packing done in writeMessage.
            /// </summary>
            internal byte[] getBytes()
            {
                byte[] value = new byte[Len];
                byte[] val64 = BitConverter.GetBytes(this.Data);
                Buffer.BlockCopy(val64, 0, value, 0, value.Length);
                return value;
            }
        }

        internal enum T_CANKIND
        {
            RX = 1,
            TX = 2
        }

        private enum CANResult
        {
            SUCCESS = 0,
            ERROR = 1,
            PROT_INST_INVALID = 2
        }
        
        private enum GroupId
        {
            LX_GID_DRIVER = 0,
            LX_GID_DIRACCESS = 1,
            LX_GID_GLOBAL = 2,
            LX_GID_CANL2 = 3,
            LX_GID_KLINE = 4,
            LX_GID_LAST = 5
        }

        private enum ElronexBoxBaudrates
        {
            LXCAN_SPEED_1000 = 1000000,
            LXCAN_SPEED_800 = 800000,
            LXCAN_SPEED_500 = 500000,
            LXCAN_SPEED_250 = 250000,
            LXCAN_SPEED_125 = 125000,
            LXCAN_SPEED_100 = 100000,
            LXCAN_SPEED_83 = 83300,
            LXCAN_SPEED_75 = 75000,
            LXCAN_SPEED_62 = 62500,     //62.5 in old interface-API
            LXCAN_SPEED_50 = 50000,
            LXCAN_SPEED_20 = 20000,     //20.0 in old interface
            LXCAN_SPEED_10 = 10000
        }

        private const int mErrorGeneral = 0xFF;
        private const int mErrorShortCircuit = 0x30;

        private delegate void CanCallback(ref T_CAN_DATA pCANData);
        private delegate void ErrorCodeCallback(GroupId groupId, int errorCode);
        
        /// <summary>
        /// The delegates are kept in fields so they stay reachable, and are not collected, while
        /// native code holds function pointers to them between open() and close().
        /// </summary>
        private readonly CanCallback mCANCb;
        private readonly ErrorCodeCallback mErrorCodeCb;
        private IntPtr mCANInstance;
        private tPcalClient client;

        private const string REG_KEY_VALUE_NAME = "Dll";

        /// <summary>
        /// On a 64-bit OS, 32-bit software entries sit under WOW6432Node, so this part is inserted
        /// into the key path; on a 32-bit OS it is empty.
        /// </summary>
        private static readonly string Path64Part = Environment.Is64BitOperatingSystem ? "WOW6432Node\\" : string.Empty;
        private static readonly string DLL_REG_KEY = "HKEY_LOCAL_MACHINE\\SOFTWARE\\" + Path64Part + "Ixdalin Motorsport\\LevelX\\Interfaces\\LXN4atxs";
        private const string mCpalDLL = "Cpal.dll";
        #endregion

        #region Private function prototypes

        [DllImport(mCpalDLL, EntryPoint = "CanApi_SetCANDataCallback")]
        private static extern CANResult CanApi_SetCANDataCallback(IntPtr pProtInst,CanCallback canCallback);

        [DllImport(mCpalDLL, EntryPoint = "CanApi_SetErrorCodeCallback")]
        private static extern CANResult CanApi_SetErrorCodeCallback(IntPtr pProtInst, ErrorCodeCallback errorCodeCallback);

        [DllImport(mCpalDLL, EntryPoint = "CpalApi_SetTransferSpeed")]
        private static extern bool CpalApi_SetTransferSpeed(IntPtr pProtInst, ElronexBoxBaudrates baudRate);

        [DllImport(mCpalDLL, EntryPoint = "CpalApi_GetTransferSpeed")]
        private static extern ElronexBoxBaudrates CpalApi_GetTransferSpeed(IntPtr pProtInst);

        [DllImport(mCpalDLL, EntryPoint = "CpalApi_WriteMessage")]
        private static extern bool CpalApi_WriteMessage(IntPtr pProtInst, ref T_CAN_DATA canMessage);
        #endregion

        #region Public and internal functions

        /// <summary>
        /// ctor
        /// </summary>
        internal ELRONEXBox()
        {
            mCANCb = receiveCanData;
            mErrorCodeCb = errorCodeCallback;
        }

        public override Common.CANConfiguration.HWType Type => Common.CANConfiguration.HWType.ELRONEXBox;

        private protected override string USBDeviceID => @"USB\\\\\\\\VID_103A&";

        /// <summary>
        /// Opens the ELRONEX-Box interface.
        /// </summary>
        /// <returns>true if opened successfully. (otherwise false)</returns>
        public override bool open()
        {
            // The lock serialises open, close and writeMessage, which all read and change
            // mCANInstance and DeviceState.
            lock (Sync)
            {
                //dll registered?
                if(DeviceState == DeviceState.Unknown)
                {
                    // The installation check runs only while the state is Unknown; once it passes,
                    // later opens skip it, because close() returns to Registered rather than
                    // Unknown.
                    if(!IsInstalled())
                    {
                        return false;
                    }
                    DeviceState = DeviceState.Registered;
                }

                //already open?
                if(DeviceState > DeviceState.Registered)
                {
                    // Any state above Registered counts as already open, so a repeated call does
                    // nothing and reports success.
                    return true;
                }

                //create a new object
                client = new tPcalClient();
                client.eInterface = EBmsComIntType.ELRONEX_BOX;
                client.eProtocol = EBmsProtType.NATIVECAN;
                mCANInstance = Cpal.Wrapper.CpalApi_RegisterClient(ref client);

                //sanity check
                var type = typeof(ELRONEXBox);
                // A zero handle means registration failed; no native resources exist yet, so the
                // method can simply return.
                if(IntPtr.Zero == mCANInstance)
                {
                    RcLogger.Error(type,"failed to register CAN client");
                    return false;
                }

                // Receives the driver's error text when opening fails; it is appended to the
                // warning only when the driver wrote something.
                StringBuilder buffer = new StringBuilder(81);

                //try open
                if(!CpalApi_OpenDriver(mCANInstance,buffer))
                {
                    var msg = $"{this} - {App.Properties.Resources.strErrorDriverOpen} {(buffer.Length>0?buffer.ToString():string.Empty)}";
                    MessageModel.AddLogMessage(LogLevel.Warning,msg);
                    // The client registered above is released and the handle cleared so the next
                    // open() starts again from registration.
                    Cpal.Wrapper.CpalApi_DeregisterClient(ref client, mCANInstance);
                    mCANInstance = IntPtr.Zero;
                    return false;
                }

                //set baudrate
                var baudrate = RcSettings.Default.CANCfg[(int)Type].NomRate;
                // The configured nominal rate is cast straight to the enum without range checking,
                // so its integer value, e.g. 500000, is what reaches the driver.
                var baud = (ElronexBoxBaudrates)baudrate;

                // The transfer speed is set only for rates other than 1000000; for that rate no
                // call is made and the driver keeps its own setting.
                if(baud != ElronexBoxBaudrates.LXCAN_SPEED_1000
                   && !CpalApi_SetTransferSpeed(mCANInstance, baud))
                {
                    CpalApi_CloseDriver(this.mCANInstance);
                    this.mCANInstance = IntPtr.Zero;

                    MessageModel.AddLogMessage(LogLevel.Error, String.Format(App.Properties.Resources.strFailedToSetCANBaudrate,((Baudrate)baudrate).GetDescription(),this));
                    return false;
                }

                //register to receive messages and error codes
                CanApi_SetErrorCodeCallback(this.mCANInstance, this.mErrorCodeCb);
                // Callbacks are attached only after the driver is open and the speed is applied,
                // so no frames are delivered before the box is configured.
                CanApi_SetCANDataCallback(this.mCANInstance, this.mCANCb);

                //log box info
                tGlbDeviceInfo DrvDeviceInfo = new tGlbDeviceInfo();
                CpalApi_GetDrvFirmwareInfo(mCANInstance,ref DrvDeviceInfo);
                tIfBoardInfo DrvBoardInfo = new tIfBoardInfo();
                CpalApi_GetIfBoardInfo(mCANInstance,ref DrvBoardInfo);
                // Firmware and board details and the driver status are logged once per successful
                // open.
                RcLogger.Info(type, $"{DrvDeviceInfo}, {DrvBoardInfo}, State={CpalApi_GetDriverStatus(mCANInstance)}");
               
                DeviceState = DeviceState.Opened;

                //raise status (notify observers)
                RaiseStatusChanged(this);

                // DeviceState was just set to Opened, so this evaluates to true.
                return DeviceState >= DeviceState.Opened;
            }
        }

        /// <summary>
        /// Closes the ELRONEX-Box interface.
        /// </summary>
        /// <returns>true if closed successfully. (Otherwise false)</returns>
        public override  bool close()
        {
            lock (Sync)
            {
                // Nothing beyond Registered means no driver is open, so closing is a no-op that
                // reports success.
                if (DeviceState <= DeviceState.Registered)
                {
                    return true;
                }
                // Both callbacks are cleared before the driver is closed and the client
                // deregistered, so no callback uses the handle while it is being released.
                CanApi_SetCANDataCallback(this.mCANInstance, null);
                CanApi_SetErrorCodeCallback(this.mCANInstance, null);
                Cpal.Wrapper.CpalApi_CloseDriver(this.mCANInstance);
                Cpal.Wrapper.CpalApi_DeregisterClient(ref client, this.mCANInstance);
                this.mCANInstance = IntPtr.Zero;

                // Dropping back to Registered keeps the installation result, so reopening skips
                // the registry check.
                DeviceState = DeviceState.Registered;
                RaiseStatusChanged(this);
                return DeviceState <= DeviceState.Registered;
            }
        }

        /// <summary>
        /// Write a CAN message.
        /// </summary>
        /// <param name="frame"> The CAN frame.</param>
        /// <returns>
        /// if the message was written successfully to the CAN bus (for the  Konvoi interface)
        /// or the message has been accepted by the driver (for CIC and the ELRONEX Box).
        /// </returns>
        public override bool writeMessage(CANFrame frame)
        {
            lock (Sync)
            {
                // Writes are refused until open() has completed.
                if (DeviceState < DeviceState.Opened)
                {
                    return false;
                }
                ulong data = 0;
                int packedBytes = 0;
                // Bytes are packed from last to first, shifting left before each new byte, so
                // Data[0] ends in the lowest byte: {0x11, 0x22} becomes 0x2211.
                for(int i=frame.Data.Length-1;i>=0;i-- )
                {
                    byte b = frame.Data[i];
                    if (packedBytes > 0)
                    {
                        data <<= 8;
                    }
                    data |= b;
                    packedBytes++;
                }

                var can_data = new T_CAN_DATA
                {
                    Id = frame.Id,
                    Kind = T_CANKIND.TX,
                    Data = data,
                    Len = (UInt32)frame.Data.Length,

                };

                var result = CpalApi_WriteMessage(mCANInstance,ref can_data);
                // Records when this write was handed over; receiveCanData uses it to timestamp the
                // echo of the transmitted frame.
                txTick = Conversion.Stopwatch.ElapsedTicks;
                return result;
            }
        }


        /// <summary>
        /// Is the ELRONEX Box connected?
        /// </summary>
        /// <returns></returns>
        public override bool IsInstalled()
        {
            // A missing key gives null from Registry.GetValue and File.Exists(null) gives false;
            // any exception also ends in false.
            try
            {
                //get registry key
                var regKey = Registry.GetValue(DLL_REG_KEY, REG_KEY_VALUE_NAME, null) as string;

                //does DLL exist?
                var installed = File.Exists(regKey);
                return installed;
            }
            catch {}
            return false;
        }
  

        /// <summary>
        /// Event raised, when we received an notification
        /// </summary>
        /// <param name="groupId">The group the error code belongs to.</param>
        /// <param name="errorCode">When 255, we got a general error event.</param>
        private void errorCodeCallback(GroupId groupId, int errorCode)
        {
            var msg = String.Empty;
            var logLevel = LogLevel.Message;

            switch (groupId)
            {
                case GroupId.LX_GID_GLOBAL:
                    // Only the general error code 0xFF in the global group is reported, as a
                    // warning.
                    if(errorCode == mErrorGeneral)
                    {
                        logLevel = LogLevel.Warning;
                        msg = App.Properties.Resources.strELRONEXGeneralError;
                    }
                    break;
                case GroupId.LX_GID_KLINE:
                    // Only the short-circuit code 0x30 in the K-line group is reported, as an
                    // error; every other group or code leaves msg empty and logs nothing.
                    if(errorCode == mErrorShortCircuit)
                    {
                        logLevel = LogLevel.Error;
                        msg = App.Properties.Resources.strELRONEXShortCircuitError;
                    }
                    break;
            }

            if(!String.IsNullOrEmpty(msg))
            {
                MessageModel.AddLogMessage(logLevel,msg);
            }
        }

        /// <summary>
        /// Read CAN frames from the ELRONEX box.
        /// </summary>
        /// <param name="canMsg"></param>
        private void receiveCanData(ref T_CAN_DATA canMsg)
        {
            //calculate timestamp
            var timestamp = canMsg.Kind == T_CANKIND.TX && txTick > 0 ? txTick : Conversion.Stopwatch.ElapsedTicks;
            
            // Every received frame clears txTick, RX frames included, so a stored write time is
            // used by at most one frame.
            txTick = 0;

            //create frame
            var frame = new CANFrame(this,ref canMsg,timestamp);

            //notify observers
            RaiseCANEvent(this,frame);
        }
        #endregion

        public override void Dispose()
        {
            base.Dispose();
            // The base is disposed first, then close() releases the callbacks, the driver and the
            // native client.
            close();
        }
    }
}
