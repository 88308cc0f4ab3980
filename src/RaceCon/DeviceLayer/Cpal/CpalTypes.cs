/*
 * Declares the enums and structs shared by the CPAL device code: interface and protocol kinds,
 * group IDs, CAN kind flags, return codes, and a client record with a fixed 255-slot CAN
 * identifier array for native marshalling.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace RaceCon.DeviceLayer.Cpal
{
    /// <summary>
    /// Communication interface types.
    /// </summary>
    public enum EBmsComIntType
    {
        UNKNOWN = -1,

        [Description("ELRONEX Card")]
        ELRONEX_CARD = 0,

        [Description("ELRONEX Box")]
        ELRONEX_BOX = 1,
    }

    /// <summary>
    /// Protocol types.
    /// </summary>
    internal enum EBmsProtType
    {
        UNKNOWN = -1,
        BMS_CCP = 1,
        CCP = 2,
        KWP2000 = 3,
        KWP7 = 4,
        NATIVECAN = 5,
    }

    public enum GroupId
    {
        LX_GID_DRIVER = 0,
        LX_GID_DIRACCESS = 1,
        LX_GID_GLOBAL = 2,
        LX_GID_CANL2 = 3,
        LX_GID_KLINE = 4,
        LX_GID_LAST = 5,
    }

    internal struct KwpHeaderDefinition
    {
        internal byte Format;
        internal byte Target;
        internal byte Source;
        internal bool LengthByte;
    }

    /// <summary>
    /// Each value is a single bit, so kinds combine: RX | CCP is 5.
    /// </summary>
    [Flags]
    public enum T_CANKIND
    {
        RX = 1,
        TX = 2,
        CCP = 4,
        DAQ = 8,
    }

    public enum eCAN_RETURN_VALUE
    {
        CAN_SUCCESS = 0,
        CAN_ERROR = 1,
        CAN_PROT_INST_INVALID = 2,
    }

    public struct tPcalClient
    {
        internal EBmsProtType eProtocol;
        internal EBmsComIntType eInterface;
        internal uint dwClientId;
        internal KwpHeaderDefinition kwpHeader;
        internal byte nCanIdCount;

        /// <summary>
        /// ByValArray with SizeConst 255 marshals 255 uint values inline, so arCanIds needs 255
        /// elements before the struct is marshalled; the byte nCanIdCount can't go past that.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 255, ArraySubType = UnmanagedType.U4)]
        internal uint[] arCanIds;
    }
}
