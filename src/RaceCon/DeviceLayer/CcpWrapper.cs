/*
 * Declares the managed side of a native CCP protocol library: constants, device result codes,
 * byte-packed structs that mirror the native command, acknowledgement and DAQ records, and the
 * P/Invoke entry points, plus the diagnostic service numbers sent through it. Every command import
 * takes the protocol instance handle and a ref acknowledgement that the native side fills, and
 * returns a CCPRetVal for the call itself. Measurement data arrives instead through the callback
 * registered with CcpApi_SetDaqCallback. The wrapper holds no state of its own.
 */
using RaceCon.Common;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace RaceCon.DeviceLayer
{
    /// <summary>
    /// Static holder only: it keeps no instance data, so every call goes straight to the native
    /// library with no managed locking or tracking of the protocol handle.
    /// </summary>
    internal static class CcpWrapper
    {
        #region Consts

        /// <summary>
        /// Each DllImport resolves its entry point by this file name at first call, so the library
        /// must be on the process's DLL search path.
        /// </summary>
        private const string mCpalDLL = "Cpal.dll";


        internal static class CcpConstants
        {
            public const byte CCPDIS_MODE_END = 0x01;

            /// <summary>
            /// Each size matches a fixed array below: 5 for tCcpCmdObjAck.btDataAr, 6 for
            /// tCcpCmdObj.btDataAr, 7 for tCcpDaqObj.data. Changing one without the matching
            /// SizeConst breaks that agreement.
            /// </summary>
            internal const byte CCPOBJ_SIZE_ACKDATA = 0x05;
            internal const byte CCPOBJ_SIZE_REQDATA = 0x06;
            internal const byte CCPOBJ_SIZE_DAQDATA = 0x07;

            /// <summary>
            /// CCP keeps two memory transfer address pointers, and these select which one
            /// CcpApi_SetMemTransAddr sets through its mtaX argument.
            /// </summary>
            internal const byte CCPMTA_00 = 0x00;
            internal const byte CCPMTA_01 = 0x01;
        }

        #endregion

        #region Typedef

        /// <summary>
        /// Status of the native call as a whole, separate from the CMDResult byte the device puts
        /// into the acknowledgement's btErr.
        /// </summary>
        internal enum CCPRetVal
        {
            SUCCESS = 0x0,
            WAIT_FOR_ACK_FAILED = 0x1,
            SEND_FAILED = 0x2,
            NEGATIVE_RESPONSE = 0x3,
            SECURIY_ACCESS_DENIED = 0x4,
            ERROR = 0x5,
            NOT_INIT = 0x6,
            INITIALIZED = 0x7,
            PROT_INST_INVALID = 0x8,
            PROT_BUSY = 0x9,
            INVALID_PARAM = 0x0A
        };

        /// <summary>
        /// Unassigned members count up from the previous value, so DAQProcOverload is 0x01,
        /// DAQActive 0x11, InternalTimeout 0x12, SessionStateRequest 0x19, CALDataInitRequest 0x21
        /// through CodeUpdateRequest 0x23, and CommandSyntax 0x31 through ResFuncNotAvailable 0x36.
        /// Inserting a member shifts every later one.
        /// </summary>
        internal enum CMDResult : byte
        {
            [Description("Ok")]
            OK = 0x00,
            [Description("DAQ processor overload")]
            DAQProcOverload,
            [Description("Command processor busy")]
            CMDProcBusy = 0x10,
            [Description("DAQ processor busy")]
            DAQActive,
            [Description("Internal timeout")]
            InternalTimeout,
            [Description("Key request")]
            KeyRequest = 0x18,
            [Description("Session status request")]
            SessionStateRequest,
            [Description("Cold start request")]
            ColdStartRequest = 0x20,
            [Description("Cal. data init. request")]
            CALDataInitRequest,
            [Description("DAQ list init. request")]
            DAQListInitRequest,
            [Description("Code update request")]
            CodeUpdateRequest,
            [Description("Unknown command")]
            UnknownCommand = 0x30,
            [Description("Command syntax")]
            CommandSyntax,
            [Description("Parameter(s) out of range")]
            ParOutOfRange,
            [Description("Access denied")]
            AccessDenied,
            [Description("Overload")]
            Overload,
            [Description("Access locked")]
            AccessLocked,
            [Description("Resource/Function not available")]
            ResFuncNotAvailable
        };

        /// <summary>
        /// Pack = 1 gives 1 + 1 + 6 = 8 bytes with no padding, the size of one CAN frame. btDataAr
        /// must hold six bytes, since the marshaler copies a fixed six.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct tCcpCmdObj
        {
            internal byte btCmd;
            internal byte btDataLength;
            [MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst = 6)]
            internal byte[] btDataAr;
        };

        /// <summary>
        /// Packed to 1 + 1 + 1 + 5 + 2 = 10 bytes. btErr is typed as the byte-sized CMDResult, so
        /// the device's error byte reads directly as a named code.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct tCcpCmdObjAck
        {
            internal byte btPid;
            internal CMDResult btErr;
            internal byte btCtr;
            [MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst = 5)]
            internal byte[] btDataAr;
            internal UInt16 dwTimeStamp;
        };

        /// <summary>
        /// Packed to 1 + 4 = 5 bytes, the same as CCPOBJ_SIZE_ACKDATA, with the 32-bit address
        /// straight after the extension byte and no alignment gap.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct tCcpGetActiveCalPageAck
        {
            internal byte addrExt;
            internal uint addr;
        };

        /// <summary>
        /// Same 5-byte packed layout as tCcpGetActiveCalPageAck: extension byte, then 32-bit
        /// address.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct tCcpProgram6BytesAck   // For Download6Byte, Clear6Byte
        {
            internal byte mtaExt;
            internal uint mtaAddr;
        };

        /// <summary>
        /// Packed to 1 + 7 + 8 + 2 = 18 bytes. The pid byte and seven data bytes make up eight
        /// bytes, followed by a 64-bit timestamp and a 16-bit CAN identifier.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct tCcpDaqObj
        {
            internal byte pid;
            [MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst = 7)]
            internal byte[] data;
            internal Int64 timeStamp;
            internal UInt16 uwCanId;
        };

        /// <summary>
        /// Bits combine, so CAL | DAQ is 0x03. PGM here is 0x40, not the 0x04 used by ProtSections
        /// and PEPResource, so values have to be mapped rather than cast between these enums.
        /// </summary>
        [Flags()]
        internal enum ResourceType : byte
        {
            NONE = 0x00,
            CAL = 0x01,
            DAQ = 0x02,
            PGM = 0x40
        };

        #endregion

        #region Prototypes
        // Command-CallBacks

        [DllImport(mCpalDLL, EntryPoint = "CcpApi_Connect")]
        internal static extern CCPRetVal CcpApi_Connect(IntPtr protInst, ref tCcpCmdObjAck ackObj, uint addr);

        /// <summary>
        /// Like CcpApi_Connect, each import here passes the handle first and a ref acknowledgement.
        /// Because the ack holds a ByValArray, the marshaler copies it in and back out, so the
        /// caller reads the result from its own variable after the call returns.
        /// </summary>
        [DllImport(mCpalDLL, EntryPoint = "CcpApi_ForceFlash")]
        internal static extern CCPRetVal CcpApi_ForceFlash(IntPtr protInst, ref tCcpCmdObjAck ackObj, uint addr);

        /// <summary>
        /// The mode byte takes CcpConstants.CCPDIS_MODE_END. No other mode value is defined here.
        /// </summary>
        [DllImport(mCpalDLL, EntryPoint = "CcpApi_Disconnect")]
        internal static extern CCPRetVal CcpApi_Disconnect(IntPtr protInst, ref tCcpCmdObjAck ackObj, uint addr, byte mode);

        [DllImport(mCpalDLL, EntryPoint = "CcpApi_GetSessionStatus")]
        internal static extern CCPRetVal CcpApi_GetSessionStatus(IntPtr protInst, ref tCcpCmdObjAck ackObj);

        /// <summary>
        /// mtaX picks the pointer (CCPMTA_00 or CCPMTA_01). The target is given as an extension
        /// byte plus a 32-bit address.
        /// </summary>
        [DllImport(mCpalDLL, EntryPoint = "CcpApi_SetMemTransAddr")]
        internal static extern CCPRetVal CcpApi_SetMemTransAddr(IntPtr protInst, ref tCcpCmdObjAck ackObj, byte mtaX, byte adrExt, uint addr);

        /// <summary>
        /// size travels apart from data, so the caller keeps it within data.Length. The byte array
        /// is passed as a pointer to its first element.
        /// </summary>
        [DllImport(mCpalDLL, EntryPoint = "CcpApi_Download")]
        internal static extern CCPRetVal CcpApi_Download(IntPtr protInst, ref tCcpCmdObjAck ackObj, byte size, byte[] data);

        /// <summary>
        /// There is no buffer argument, so uploaded bytes can only come back in ackObj.btDataAr,
        /// which holds five.
        /// </summary>
        [DllImport(mCpalDLL, EntryPoint = "CcpApi_Upload")]
        internal static extern CCPRetVal CcpApi_Upload(IntPtr protInst, ref tCcpCmdObjAck ackObj, byte size);

        /// <summary>
        /// Here the address is 16-bit, unlike the 32-bit addresses of the other imports.
        /// </summary>
        [DllImport(mCpalDLL, EntryPoint = "CcpApi_TestAvailability")]
        internal static extern CCPRetVal CcpApi_TestAvailability(IntPtr protInst, ref tCcpCmdObjAck ackObj, ushort addr);

        /// <summary>
        /// One call both starts and stops a single DAQ list. mode selects the action, and rate is a
        /// 16-bit prescaler value.
        /// </summary>
        [DllImport(mCpalDLL, EntryPoint = "CcpApi_StartStop")]
        internal static extern CCPRetVal CcpApi_StartStop(IntPtr protInst, ref tCcpCmdObjAck ackObj, byte daqNr, byte lastOdt, byte eventCh, ushort rate, byte mode);

        [DllImport(mCpalDLL, EntryPoint = "CcpApi_StartStopAll")]
        internal static extern CCPRetVal CcpApi_StartStopAll(IntPtr protInst, ref tCcpCmdObjAck ackObj, byte mode);

        [DllImport(mCpalDLL, EntryPoint = "CcpApi_GetActiveCalPage")]
        internal static extern CCPRetVal CcpApi_GetActiveCalPage(IntPtr protInst, ref tCcpCmdObjAck ackObj);

        [DllImport(mCpalDLL, EntryPoint = "CcpApi_SetSessionStatus")]
        internal static extern CCPRetVal CcpApi_SetSessionStatus(IntPtr protInst, ref tCcpCmdObjAck ackObj, byte status);

        [DllImport(mCpalDLL, EntryPoint = "CcpApi_BuildChecksum")]
        internal static extern CCPRetVal CcpApi_BuildChecksum(IntPtr protInst, ref tCcpCmdObjAck ackObj, uint size);

        /// <summary>
        /// Address and size go in the same command, so no prior CcpApi_SetMemTransAddr is needed.
        /// The result again fits the five ack data bytes.
        /// </summary>
        [DllImport(mCpalDLL, EntryPoint = "CcpApi_ShortUpload")]
        internal static extern CCPRetVal CcpApi_ShortUpload(IntPtr protInst, ref tCcpCmdObjAck ackObj, byte size, byte AdrExt, uint addr);

        [DllImport(mCpalDLL, EntryPoint = "CcpApi_ClearMemory")]
        internal static extern CCPRetVal CcpApi_ClearMemory(IntPtr protInst, ref tCcpCmdObjAck ackObj, uint memSize);

        [DllImport(mCpalDLL, EntryPoint = "CcpApi_SelectCalPage")]
        internal static extern CCPRetVal CcpApi_SelectCalPage(IntPtr protInst, ref tCcpCmdObjAck ackObj);

        /// <summary>
        /// The ResourceType mask is marshalled as its underlying byte, so flags combined with | go
        /// out as one value.
        /// </summary>
        [DllImport(mCpalDLL, EntryPoint = "CcpApi_GetSeed")]
        internal static extern CCPRetVal CcpApi_GetSeed(IntPtr protInst, ref tCcpCmdObjAck ackObj, ResourceType mask);

        /// <summary>
        /// keyData holds the key computed from the seed returned by CcpApi_GetSeed, with size
        /// giving its length.
        /// </summary>
        [DllImport(mCpalDLL, EntryPoint = "CcpApi_Unlock")]
        internal static extern CCPRetVal CcpApi_Unlock(IntPtr protInst, ref tCcpCmdObjAck ackObj, byte size, byte[] keyData);

        [DllImport(mCpalDLL, EntryPoint = "CcpApi_GetDaqSize")]
        internal static extern CCPRetVal CcpApi_GetDaqSize(IntPtr protInst, ref tCcpCmdObjAck ackObj, byte daqNr, uint canId);

        [DllImport(mCpalDLL, EntryPoint = "CcpApi_SetDaqPtr")]
        internal static extern CCPRetVal CcpApi_SetDaqPtr(IntPtr protInst, ref tCcpCmdObjAck ackObj, byte daqNr, byte odtNr, byte elNr);

        [DllImport(mCpalDLL, EntryPoint = "CcpApi_WriteDaq")]
        internal static extern CCPRetVal CcpApi_WriteDaq(IntPtr protInst, ref tCcpCmdObjAck ackObj, byte size, byte adrExt, uint addr);

        [DllImport(mCpalDLL, EntryPoint = "CcpApi_ExchangeId")]
        internal static extern CCPRetVal CcpApi_ExchangeId(IntPtr protInst, ref tCcpCmdObjAck ackObj, byte size, byte[] masterId);

        [DllImport(mCpalDLL, EntryPoint = "CcpApi_Program")]
        internal static extern CCPRetVal CcpApi_Program(IntPtr protInst, ref tCcpCmdObjAck ackObj, byte size, byte[] data);

        [DllImport(mCpalDLL, EntryPoint = "CcpApi_Move")]
        internal static extern CCPRetVal CcpApi_Move(IntPtr protInst, ref tCcpCmdObjAck ackObj, uint size);

        [DllImport(mCpalDLL, EntryPoint = "CcpApi_GetCcpVersion")]
        internal static extern CCPRetVal CcpApi_GetCcpVersion(IntPtr protInst, ref tCcpCmdObjAck ackObj);

        /// <summary>
        /// DIAG_S values go through this same call, so they have to be cast to DIAG first. param
        /// may carry parSize bytes of service arguments.
        /// </summary>
        [DllImport(mCpalDLL, EntryPoint = "CcpApi_DiagService")]
        internal static extern CCPRetVal CcpApi_DiagService(IntPtr protInst, ref tCcpCmdObjAck ackObj, DIAG diagSrv, byte parSize, byte[] param);

        [DllImport(mCpalDLL, EntryPoint = "CcpApi_ActionService")]
        internal static extern CCPRetVal CcpApi_ActionService(IntPtr protInst, ref tCcpCmdObjAck ackObj, ushort actSrv, byte parSize, byte[] param);

        /// <summary>
        /// Neither 6Byte import takes a size, so the array is expected to hold six bytes. The new
        /// transfer address can be read with the tCcpProgram6BytesAck layout.
        /// </summary>
        [DllImport(mCpalDLL, EntryPoint = "CcpApi_Program6Byte")]
        internal static extern CCPRetVal CcpApi_Program6Byte(IntPtr protInst, ref tCcpCmdObjAck ackObj, byte[] prgData);

        [DllImport(mCpalDLL, EntryPoint = "CcpApi_Download6Byte")]
        internal static extern CCPRetVal CcpApi_Download6Byte(IntPtr protInst, ref tCcpCmdObjAck ackObj, byte[] data);

        /// <summary>
        /// The caller builds the whole command object here, including btCmd and btDataLength,
        /// instead of having the library compose it.
        /// </summary>
        [DllImport(mCpalDLL, EntryPoint = "CcpApi_SendUserCommand")]
        internal static extern CCPRetVal CcpApi_SendUserCommand(IntPtr protInst, ref tCcpCmdObj cmdObj, ref tCcpCmdObjAck ackObj, uint timeOut);

        #region Callback
        /// <summary>
        /// Invoked from native code with a count and an unmanaged pointer. The pointed-to data can
        /// only be read during the call.
        /// </summary>
        internal delegate void DaqCallback(int count, IntPtr pCcpDaqObj);

        /// <summary>
        /// The caller must keep a reference to the delegate for as long as native code may call it,
        /// or the garbage collector can reclaim it. The bool result is marshalled as a 4-byte Win32
        /// BOOL.
        /// </summary>
        [DllImport(mCpalDLL, EntryPoint = "CcpApi_SetDaqCallback")]
        internal static extern bool CcpApi_SetDaqCallback(IntPtr protInst, DaqCallback daqCallback);

        #endregion

        #endregion
    }

    /// <summary>
    /// Each member is the 16-bit service number passed to CcpApi_DiagService. The members are not
    /// in numeric order, for example 0x8004 is listed before 0x8002, so nothing may rely on
    /// declaration order.
    /// </summary>
    public enum DIAG : ushort
    {
        // Diagnostic Services
        GET_MSD_VERSION = 0x8000,	    // Diagnostics 
        GET_EPK = 0x8004,	            // "
        GET_B_NUMBER = 0x8002,	        // "
        GET_SERIAL = 0x8003,	        // "
        GET_PRGVERSION = 0x8005,
        GET_DATAVERSION = 0x8006,
        GET_LIFETIME = 0x8007,          // Diagnostics 
        /// <summary>
        /// SET_DONE is the only diagnostics member here with a Description, so lookups of a display
        /// text fall back for the others.
        /// </summary>
        [Description("Transaction")]
        SET_DONE = 0x8020,	            // "
        SET_LIFETIME = 0x8027,

        FAULT_MEM_READ = 0x800a,
        GET_MIL_STATE = 0x800b,
        FAULT_MEM_VER = 0x800c,
        FAULT_MEM_CLEAR = 0x8040,

        GET_DATE_TIME = 0x808b,
        SET_DATE_TIME = 0x808c,
       
        GET_INFO = 0x8008,
        GET_MAX_TEMPERATURE = 0x8009,

        // PIN-Administration
        PEP_FEATURE_STATUS_READ = 0x8080,
        PEP_FEATURE_READ = 0x8082,
        PEP_FEATURE_WRITE = 0x8083,

        PEP_PIN_READ = 0x8086,
        PEP_PIN_WRITE = 0x8087,
        /// <summary>
        /// Each description names the service its wire value selects.
        /// </summary>
        [Description("Unlock")]
        PEP_PIN_UNLOCK_WRITE = 0x8088,
        [Description("Lock")]
        PEP_PIN_LOCK_WRITE = 0x8089,

        PEP_VERSION_READ = 0x808a,

        // ESIB-Services
        ESIB_GETCFGNAME = 0x0100,
        ESIB_GETJUSTAGE_ADDRESS = 0x0101,
        ESIB_GETJUSTAGE_SIZE = 0x0102
    };

    /// <summary>
    /// Services beside DIAG that go through the same diagnostic call. PEP_APPLY makes the data
    /// written after a PEP write service take effect; its number is this build's choice, in the
    /// gap of the PIN administration block.
    /// </summary>
    public enum DIAG_S : ushort
    {
        PEP_APPLY = 0x8081
    }
}
