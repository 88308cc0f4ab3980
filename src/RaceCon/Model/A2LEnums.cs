/*
 * Declares the enumerations used to describe A2L content, such as characteristic, axis, memory,
 * address, index and byte-order kinds, plus two interfaces for checking CAN input and output
 * configurations. Most enumerations put their unknown member at -1, but A2LIndexOrder and
 * A2LIndexMode use 0, and many members carry Description strings for EnumDesc.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using RaceCon.Common;
using RaceCon.Model.Signals;
using RaceCon.Model.Devices;



namespace RaceCon.Model
{
  /// <summary>
  /// Values fall in three separate ranges: 0 to 10 are time steps from a microsecond to a day, 100
  /// to 103 are angle or engine-cycle based, and 998 to 1000 are event-driven; a numeric loop from
  /// the lowest to highest value therefore passes many undefined numbers.
  /// </summary>
  public enum A2LScalingUnit
  {
    [Description("Unkown")]
    SU_Unknown = -1,
    [Description("1 microsecond")]
    SU_1USEC = 0,
    [Description("10 microsecond")]
    SU_10USEC = 1,
    [Description("100 microseconds")]
    SU_100USEC = 2,
    [Description("1 millisecond")]
    SU_1MSEC = 3,
    [Description("10 milliseconds")]
    SU_10MSEC = 4,
    [Description("100 milliseconds")]
    SU_100MSEC = 5,
    [Description("1 second")]
    SU_1SEC = 6,
    [Description("10 seconds")]
    SU_10SEC = 7,
    [Description("1 minute")]
    SU_1MIN = 8,
    [Description("1 hour")]
    SU_1HOUR = 9,
    [Description("1 day")]
    SU_1DAY = 10,

    [Description("Angular degrees")]
    SU_ANGULAR_DEGREES = 100,
    [Description("Revolutions 360 degrees")]
    SU_REVOLUTIONS_360DEGREES = 101,
    [Description("Cycle 720 degrees")]
    SU_CYCLE_720_DEGREES = 102,
    [Description("Cylinder segment")]
    SU_CYLINDER_SEGMENT = 103,

    [Description("When frame available")]
    SU_WHEN_FRAME_AVAILABLE = 998,
    [Description("Always if there is new value")]
    SU_ALWAYS_ON_NEW_VALUE = 999,
    [Description("Non deterministic")]
    SU_NON_DETERMINISTIC = 1000,
  }

  /// <summary>
  /// Two members mean unknown, UNKNOWN at -1 and UNKNWN at 0, so default(A2LAddrType) is UNKNWN; a
  /// test against only one of them misses the other.
  /// </summary>
  public enum A2LAddrType
  {
    UNKNOWN = -1,
    UNKNWN = 0,
    PBYTE = 1,
    PWORD = 2,
    PLONG = 3,
    DIRECT = 4,
    INDIRECT = 5,
  }

  /// <summary>
  /// Value is 0, so an uninitialized field of this type reads as a single value, not as Unknown.
  /// </summary>
  public enum A2LCharacteristicType
  {
    [Description("Unknown")]
    Unknown = -1,     // undefined
    [Description("Single value")]
    Value = 0,        // Single value
    [Description("Curve")]
    Curve = 1,
    [Description("Map")]
    Map = 2,
    [Description("Cuboid")]
    Cuboid = 3,
    [Description("Value block")]
    ValBlk = 4,
    [Description("String")]
    Ascii = 5,        // String
    [Description("No characteristic")]
    NoCharacteristic = 6,
  }

  public enum A2LAttribute
  {
    Unknown = -1,
    Intern = 0,
    Extern = 1,
  }

  public enum A2LDepositType
  {
    [Description("Unknown deposit type")]
    Unknown = -1,
    [Description("Difference deposit type")]
    Difference = 0,
    [Description("Absolute deposit type")]
    Absolute = 1,
  }

  public enum A2LPrgType
  {
    Unknown = -1,
    Code = 0,
    Data = 1,
    OfflineData = 2,
    Variables = 3,
    Seram = 4,
    Reserved = 5,
    Calibration = 6,
  }

  public enum A2LMemoryType
  {
    Unknown = -1,
    Ram = 0,
    Eeprom = 1,
    Eprom = 2,
    Rom = 3,
    Register = 4,
    Flash = 5,
  }

  public enum A2LAxisPtsType
  {
    [Description("")]
    Unknown = -1, // undefined
    [Description("")]
    Deposit = 0,     // Standard axis with fix axis points
    [Description("")]
    FixAxisPar = 1,       // axis with fix axis points: defined by start value and step count
    [Description("")]
    FixAxisParDist = 2,   // axis with fix axis points: defined by start, step and end value
  }

  public enum A2LAxisType
  {
    [Description("Unkown")]
    Unkown = -1,   //     keine Axis
    [Description("Standard axis points")]
    StdAxis = 0,   //     Standard Axis
    [Description("Com axis points")]
    ComAxis = 1,   //     Common Axis
    [Description("Fix axis points")]
    FixAxis = 2,   //     Fix Axis
  }

  public enum A2LRequestType
  {
    FncValues = 0,
    XAxis = 1,
    YAxis = 2,
    XAxisNo = 3,
    YAxisNo = 4
  }

  /// <summary>
  /// Here zero is Unknwn, so a field left at its default reads as unknown, unlike the enums that
  /// put Unknown at -1.
  /// </summary>
  public enum A2LIndexOrder
  {
    [Description("Unkown index order.")]
    Unknwn = 0,
    [Description("Increasing index with increasing addresses.")]
    IndexIncr = 1,
    [Description("Decreasing index with increasing addresses.")]
    IndexDecr = 2
  }

  public enum A2LCompuMethodType
  {
    Default = 0,
    Rational = 1,
    Verbal = 2,
  }

  public enum A2LIndexMode
  {
    UNKNWN = 0,
    COLUMN_DIR = 1,
    ROW_DIR = 2,
  }

  public enum ByteOrderType
  {
    LittleEndian = 0,
    BigEndian = 1,
  }

  /// <summary>
  /// This enum and ByteOrderType number their members the opposite way (LittleEndian is 0 there and
  /// 1 here), so a numeric cast between them swaps the byte order; convert by member name.
  /// </summary>
  public enum ByteOrders
  {
    [Description("Big endian")]
    BigEndian = 0,
    [Description("Little endian")]
    LittleEndian = 1,
    // Elements without a byte order of their own.
    UNKNOWN = 2,
  }
}



namespace RaceCon.Model
{
  public interface ICanInCheck
  {
    BoxElement Container { get; }
    int MaxCanInIds { get; }
    int MaxCanInChannels { get; }

    bool checkCanConfig(bool isOutputInfoMessages);
    /// <summary>
    /// The per-channel checks hand back their messages in a list returned through an out parameter.
    /// </summary>
    bool checkToBeAddedCanChannel(BoxElement canChannel, bool isOutputInfoMessages, out List<string> infoMessages);
    bool checkToBeModifiedCanChannel(BoxElement canChannel, bool isOutputInfoMessages, out List<string> infoMessages);
    bool checkToBeModifiedMultiplexer(BoxElement newCanChannel, bool isOutputInfoMessages, out List<string> infoMessages);
  }

  public interface ICanOutCheck
  {
    BoxElement Container { get; }
    int MaxCanOutIds { get; }
    int MaxCanOutRows { get; }
    int MaxCanOutChannels { get; }

    bool checkCanConfig(bool isOutputInfoMessages);
    /// <summary>
    /// Unlike ICanInCheck, these checks take the message list as an ordinary parameter, so messages
    /// go into a list the caller supplies.
    /// </summary>
    bool checkToBeModifiedMultiplexer(BoxElement canMessage, bool isOutputInfoMessages, List<string> infoMessages);
    bool checkDataOverlaps(BoxElement canMessage, bool isOutputInfoMessages, List<string> infoMessages);
  }
}
