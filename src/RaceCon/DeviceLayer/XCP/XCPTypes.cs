/*
 * Enumerations that name the byte codes used in XCP commands and responses: packet identifiers,
 * error codes, mode and property bitmasks, event codes and DAQ start/stop modes. Enums marked
 * Flags are bitmasks whose members can be OR-ed into one value; the others hold exactly one value
 * each.
 */
namespace RaceCon.DeviceLayer.XCP
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Bits of the calibration page mode; ECU | XCP gives 0x03 and selects both, while ALL is the
    /// separate top bit 0x80.
    /// </summary>
    [Flags]
    public enum CALPageMode : byte
    {
        ECU = 0x01,
        XCP = 0x02,

        ALL = 0x80
    }

    /// <summary>
    /// Negative values are local send or timeout failures, zero is success, and positive values are
    /// the error codes an XCP slave reports; the Description text serves as a readable message.
    /// </summary>
    public enum CMDResult
    {
        //Local error codes
        [Description("Send command failed")] SEND_FAILED = -2,
        [Description("Timeout")] TIMEOUT = -1,
        [Description("Ok")] OK = 0,
        //XCP error codes
        [Description("Command was not executed")] CMD_BUSY = 0x10,
        [Description("Command rejected because DAQ is running")] DAQ_ACTIVE = 0x11,
        [Description("Command rejected because PGM is running")] PGM_ACTIVE = 0x12,
        [Description("Unknown command or not implemented optional command")] CMD_UNKNOWN = 0x20,
        [Description("Command syntax invalid")] CMD_SYNTAX = 0x21,
        [Description("Command parameter(s) out of range")] OUT_OF_RANGE = 0x22,
        [Description("The memory location is write protected")] WRITE_PROTECTED = 0x23,
        [Description("The memory location is not accessible")] ACCESS_DENIED = 0x24,
        [Description("Access denied, Seed & Key is required")] ACCESS_LOCKED = 0x25,
        [Description("Selected page not available")] PAGE_NOT_VALID = 0x26,
        [Description("Selected page mode not available")] MODE_NOT_VALID = 0x27,
        [Description("Selected segment not valid")] SEGMENT_NOT_VALID = 0x28,
        [Description("Sequence error")] SEQUENCE = 0x29,
        [Description("DAQ configuration not valid")] DAQ_CONFIG = 0x2A,
        [Description("Memory overflow error")] MEMORY_OVERFLOW = 0x30,
        [Description("Generic error")] GENERIC = 0x31,
        [Description("The slave internal program verify routine detects an error")] VERIFY = 0x32,
        [Description("Access to the requested resource is temporary not possible")] RESOURCE_TEMPORARY_NOT_ACCESSIBLE = 0x33,
        [Description("Unknown sub command or not implemented optional subcommand")] SUBCMD_UNKNOWN = 0x34
    }

    [Flags]
    public enum ComModePgm : byte
    {
        // mask
        MasterBlockMode = 0x01,
        Interleaved = 0x02,
        SlaveBlockMode = 0x40
    }

    /// <summary>
    /// NotSet is zero, so a byte with no bits set reads as NotSet, and HasFlag(NotSet) is true for
    /// every value.
    /// </summary>
    [Flags]
    public enum CommModeBasic : byte
    {
        NotSet = 0x00,
        BigEndian = 0x01,
        AddressGranularityWORD = 0x02,
        AddressGranularityDWORD = 0x04,
        SlaveBlockMode = 0x40,
        Optional = 0x80
    }

    /// <summary>
    /// AbsoluteODT is zero, so test it by equality; HasFlag(AbsoluteODT) holds for any value.
    /// </summary>
    [Flags]
    enum DAQKeyByte : byte
    {
        AbsoluteODT = 0x00,
        RelODT_DAQByte = 0x01,
        RelODT_DAQWord = 0x02,
        RelODT_DAQWordAligned = 0x04
    }

    /// <summary>
    /// Unlike the other bitmasks this enum is int-based, so it needs a cast to fit a byte field;
    /// 0x04 has no member.
    /// </summary>
    [Flags]
    public enum DAQListMode
    {
        None = 0x0,
        Alternating = 0x01,
        Direction = 0x02,
        DtoCtr = 0x08,
        Timestamp = 0x10,
        PidOff = 0x20
    }

    [Flags]
    public enum DAQListProperties : byte
    {
        predefined = 0x01,
        event_fixed = 0x02,
        daq = 0x04,
        stim = 0x08
    }

    [Flags]
    public enum DAQProperties : byte
    {
        Dynamic = 0x01,
        Prescalar = 0x02,
        Resume = 0x04,
        Stim = 0x08,
        Timestamp = 0x10,
        PIDOff = 0x20,
        OverloadMSB = 0x40,
        OverloadEVT = 0x80
    }

    /// <summary>
    /// 0x04 has no member, so casting a raw byte can give an unnamed value.
    /// </summary>
    enum EventCode : byte
    {
        RESUME_MODE = 0x00,
        CLEAR_DAQ = 0x01,
        STORE_DAQ = 0x02,
        STORE_CAL = 0x03,
        CMD_PENDING = 0x05,
        DAQ_OVERLOAD = 0x06,
        SESSION_TERMINATED = 0x07,
        TIME_SYNC = 0x08,
        STIM_TIMEOUT = 0x09,
        SLEEP = 0x0A,
        WAKE_UP = 0x0B,
        ECU_STATE_CHANGE = 0x0C,
        USER = 0xFE,
        TRANSPORT = 0xFF
    }

    public enum GetIDMode : byte
    {
        ASCIIText = 0x00,
        FilenameWithoutPathExt = 0x01,
        Filename = 0x02,
        URL = 0x03,
        FileToUpload = 0x04
    }

    /// <summary>
    /// Values a slave puts in the first byte of a packet: RES for a positive response, ERR for an
    /// error, EV for an event, SERV for a service request.
    /// </summary>
    public enum PIDSlave : byte
    {
        RES = 0xFF,
        ERR = 0xFE,
        EV = 0xFD,
        SERV = 0xFC
    }

    [Flags]
    public enum ResourceType : byte
    {
        None = 0x00,

        CAL_PAG = 0x01,
        DAQ = 0x04,
        STIM = 0x08,
        PGM = 0x10
    }

    [Flags]
    public enum SETRequestMode : byte
    {
        //SetMode
        StoreCALReq = 0x01,
        StoreDAQReqNoResume = 0x02,
        StoreDAQResResume = 0x04,
        ClearDAQRequest = 0x08
    }

    [Flags]
    public enum SessionState : byte
    {
        StoreCALReq = 0x01,

        //DAQ-mode dependant return-value
        StoreDAQReq = 0x04,
        ClearDAQReq = 0x08,

        DAQRunning = 0x40,
        Resume = 0x80
    }

    /// <summary>
    /// Size0 to Size2 fill bits 0 to 2 and Unit0 to Unit3 fill bits 4 to 7, so each group is read
    /// as a small number; for example, Unit0 | Unit2 gives 0x50.
    /// </summary>
    [Flags]
    public enum TimestampMode : byte
    {
        Size0 = 0x01,
        Size1 = 0x02,
        Size2 = 0x04,

        TimestampFixed = 0x08,

        Unit0 = 0x10,
        Unit1 = 0x20,
        Unit2 = 0x40,
        Unit3 = 0x80
    }

    public enum XCPDAQ_MODE : byte
    {
        STOP = 0x00,
        START = 0x01,
        SELECT = 0x02
    }
}
