/*
 * Defines the CAN Calibration Protocol types used by the device layer: resource flags, command
 * return codes with readable descriptions, and the layouts of command, acknowledge and data
 * acquisition packets. The byte-array fields are marshalled as fixed-length inline arrays, so each
 * struct has a set payload size. The constants give those payload lengths, and the return-value
 * enum lists the outcomes of protocol calls.
 */
using RaceCon.Common;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace RaceCon.DeviceLayer.Cpal
{
    /// <summary>
    /// Flag values combine bitwise, so CAL | DAQ is 0x03 and means both resources.
    /// </summary>
    [Flags]
    public enum ResourceType : byte
    {
        NONE = 0x00,
        CAL = 0x01,
        DAQ = 0x02,
        PGM = 0x40,
    }

    /// <summary>
    /// The byte base type lets a raw error byte cast straight to a code, and the Description texts
    /// give readable messages for each code.
    /// </summary>
    public enum CMDResult : byte
    {
        [Description("Ok")]
        OK = 0x00,
        [Description("DAQ processor overload")]
        DAQProcOverload = 0x01,
        [Description("Command processor busy")]
        CMDProcBusy = 0x10,
        [Description("DAQ processor busy")]
        DAQActive = 0x11,
        [Description("Internal timeout")]
        InternalTimeout = 0x12,
        [Description("Key request")]
        KeyRequest = 0x18,
        [Description("Session status request")]
        SessionStateRequest = 0x19,
        [Description("Cold start request")]
        ColdStartRequest = 0x20,
        [Description("Cal. data init. request")]
        CALDataInitRequest = 0x21,
        [Description("DAQ list init. request")]
        DAQListInitRequest = 0x22,
        [Description("Code update request")]
        CodeUpdateRequest = 0x23,
        [Description("Unknown command")]
        UnknownCommand = 0x30,
        [Description("Command syntax")]
        CommandSyntax = 0x31,
        [Description("Parameter(s) out of range")]
        ParOutOfRange = 0x32,
        [Description("Access denied")]
        AccessDenied = 0x33,
        [Description("Overload")]
        Overload = 0x34,
        [Description("Access locked")]
        AccessLocked = 0x35,
        [Description("Resource/Function not available")]
        ResFuncNotAvailable = 0x36
    }

    /// <summary>
    /// Command object: a command byte, a data length and a payload marshalled as exactly six bytes,
    /// matching CCPOBJ_SIZE_REQDATA.
    /// </summary>
    internal struct tCcpCmdObj
    {
        internal byte btCmd;

        internal byte btDataLength;

        //CRO-Paket
        [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.U1, SizeConst = 6)]
        internal byte[] btDataAr;
    }

    /// <summary>
    /// Acknowledge object whose payload is marshalled as five bytes, matching CCPOBJ_SIZE_ACKDATA.
    /// </summary>
    public struct tCcpCmdObjAck
    {
             //PID                   //Size     //Info
        internal byte btPid;                  //1        //must be 0xFF
        /// <summary>
        /// Typed as CMDResult, which is byte-sized, so the error byte reads directly as a return
        /// code.
        /// </summary>
        internal CMDResult btErr;
        internal byte btCtr;                  //Last cmd
        [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.U1, SizeConst = 5)]
        internal byte[] btDataAr;             //5        //B0, B1, B2, B3, B4
        internal UInt16 dwTimeStamp;
    }

    /// <summary>
    /// Data acquisition object: a packet id, seven payload bytes matching CCPOBJ_SIZE_DAQDATA, a
    /// timestamp and the CAN id.
    /// </summary>
    internal struct tCcpDaqObj
    {
        internal byte pid;            //0-255    //Paket-ID

        //DAQ-Paket
        [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.U1, SizeConst = 7)]
        internal byte[] data;

        internal long timeStamp;

        internal UInt16 uwCanId;
    }

    /// <summary>
    /// Holds an extension byte and a 32-bit address, with the byte order given beside each field.
    /// </summary>
    internal struct tCcpGetActiveCalPageAck
    {
        internal Byte addrExt;             // B0   MTA0 extension
        internal UInt32 addr;              // B4..B3..B2..B1  MTA0 32-bit address
    }

    internal struct tCcpProgram6BytesAck
    {            
        internal Byte mtaExt;              // B0   MTA0 extension
        internal UInt32 mtaAddr;           // B4..B3..B2..B1  MTA0 32-bit address
    }

    /// <summary>
    /// The three payload sizes match the SizeConst values of the structs above, so a change to
    /// either must be made to both.
    /// </summary>
    internal static class CcpConstants
    {
        public const byte CCPDIS_MODE_END = 0x01;

        internal const byte CCPOBJ_SIZE_ACKDATA = 5;

        internal const byte CCPOBJ_SIZE_REQDATA = 6;

        internal const byte CCPOBJ_SIZE_DAQDATA = 7;

        internal const byte CCPMTA_00 = 0x00;

        internal const byte CCPMTA_01 = 0x01;

    }

    /// <summary>
    /// SUCCESS is 0 and the later members count upward from it in declaration order, so reordering
    /// them changes their values.
    /// </summary>
    public enum CCPRetVal
    {
        SUCCESS = 0,
        WAIT_FOR_ACK_FAILED,
        SEND_FAILED,
        NEGATIVE_RESPONSE,
        SECURIY_ACCESS_DENIED, 
        ERROR,/**< generic error - do not use a more specific enum */
        NOT_INIT,/**<Driver or Protocol are NOT initialized */
        INITIALIZED,/**<Driver or Protocol are already initialized */
        PROT_INST_INVALID,/**<Protocol instance not valid */
        PROT_BUSY, 
        INVALID_PARAM,/**< function called with an illegal parameter */
    }
}
