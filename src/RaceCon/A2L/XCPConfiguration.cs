/*
 * Holds the XCP connection settings for a device: CAN or UDP transport parameters, DAQ and
 * timestamp limits, address maps and a list of DAQ sources. It answers its base class's
 * measurement-rate queries from that list, reading names, short names, indices and frequencies
 * from DAQSources by position. Helpers turn cycle and resolution units into hertz and ticks per
 * second. The copy constructor duplicates the DAQ source list and the timeout array, but both
 * copies share one AddressMaps object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaceCon.A2L.Properties;


namespace RaceCon.A2L
{
  public sealed class XCPConfiguration : DeviceConfiguration
  {
    // ==========
    // FIELDS START
    public uint CANIdCmd { get; internal set; } = uint.MaxValue;
    public uint CANIdRsp { get; internal set; } = uint.MaxValue;
    // ==========================
    // TRANSPORT_LAYOUT_RESPONSE
    //
    public string IPAddress { get; set; } // for UDP
    public ushort Port { get; set; } // for UDP
    public uint Baudrate { get; internal set; } // for CAN
    public byte SamplePoint { get; internal set; } // for CAN
    public byte BTLCycles { get; internal set; } // for CAN
    public byte SJW { get; internal set; } // for CAN
    public Edge SyncEdge { get; internal set; } // for CAN
    public bool MaxDLCRequired { get; internal set; } // for CAN
    // ==============
    // MODE_RESPONSE
    //
    public DAQ_TYPE DAQType { get; internal set; }
    // ==============
    // INFO_RESPONSE
    //
    public ushort MaxDAQ { get; internal set; }
    public ushort MaxEVT { get; internal set; }
    public byte MinDAQ { get; internal set; }
    // ========================
    // PROCESSOR_INFO_RESPONSE
    //
    public byte MaxODTEntrySizeDAQ { get; internal set; } // in bytes
    // ==============================
    // DAQ_RESOLUTION_INFO_RESPONSE
    //
    public ulong TsWrapCount
    {
      // Number of distinct timestamp values before wrap-around: 2^8, 2^16 or 2^32 for byte, word
      // and dword sizes, and 0 for any other size.
      get
      {
        switch (TimestampSize)
        {
          case TimestampSize.SIZE_BYTE: return 256ul;
          case TimestampSize.SIZE_WORD: return 65536ul;
          case TimestampSize.SIZE_DWORD: return 4294967296ul;
          default: return 0ul;
        }
      }
    }
    // ==========
    public IDFieldType IDField { get; internal set; }
    public byte MaxCto { get; internal set; }
    public ushort MaxDto { get; internal set; }


    // additional information not related to a command
    public TimeCorrelation TimeCorrelation { get; internal set; }
    public uint TimestampTicks { get; internal set; }
    public TimestampSize TimestampSize { get; internal set; }
    public TimeUnit TimestampResolution { get; internal set; }
    public bool TimestampFixed { get; internal set; }
    public ushort ProtocolVersion { get; internal set; }
    public string TransportLayerInstance { get; internal set; }
    public int TransportLayerIdx { get; internal set; }
    public BMConfig BlockMode { get; internal set; }
    public PAG PAG { get; internal set; }
    public PGM PGM { get; internal set; }
    public bool CANIdCmdIncremental { get; internal set; }
    public CAN_FD CANFd { get; internal set; }

    public AddressMapping AddressMaps { get; internal set; }
    public bool RequestSeed { get; internal set; }
    public uint[] Timeouts { get; internal set; }
    /// <summary>
    /// Starts as an empty list, so the rate lookups and the copy constructor can enumerate it
    /// without a null check.
    /// </summary>
    public List<DAQSource> DAQSources { get; internal set; } = new List<DAQSource>();

    // FIELDS END
    // ========
    #region  Is Serialized
    [Flags]
    public enum BMType
    {
      /// <summary>
      /// Values are bit flags and combine, e.g. Master | Interleaved is 0x05.
      /// </summary>
      None = 0,
      Master = 0x01,
      Slave = 0x02,
      Interleaved = 0x04,
    }

    public struct BMConfig
    {
      public BMType Support { get; internal set; }
      public byte MaxBS { get; internal set; }
      public byte MinST { get; internal set; }
      public byte QueueSize { get; internal set; }
    };

    public enum DAQ_TYPE
    {
      DYNAMIC = 0x00,
      STATIC = 0x01,
    }

    public enum IDFieldType
    {
      ABSOLUTE = 0x00,
      RELATIVE_BYTE = 0x01,
      RELATIVE_WORD = 0x02,
      RELATIVE_WORD_ALIGNED = 0x03,
    }

    /// <summary>
    /// DAQ source definition
    /// </summary>
    public sealed class DAQSource
    {
      public string Name { get; internal set; }
      public string ShortName { get; internal set; }
      public ushort DaqNumber { get; internal set; }
      public ushort EventChannelNumber { get; internal set; }
      /// <summary>
      /// maximum available ODTs per DAQ list; also if DAQ list is dynamic
      /// </summary>
      public byte MaxODTs { get; set; }
      /// <summary>
      /// maximum ODT entries per ODT
      /// </summary>
      public byte MaxODTEntries { get; set; }
      /// <summary>
      /// source cycle time
      /// </summary>
      public uint TimeCyle { get; internal set; }
      /// <summary>
      /// unit of cycle time (measurement event)
      /// time for one cycle=TIME_CYCLE*TIME_UNIT
      /// </summary>
      public TimeUnit TimeUnit { get; internal set; }
      public uint Priority { get; internal set; }
      /// <summary>
      /// Flag indicates that ODT placement into DAQ list is fixed
      /// </summary>
      public bool IsFixed { get; internal set; }
      public uint CANId { get; internal set; } = uint.MaxValue;

      /// <summary>
      /// Frequency in hz calculated from <see cref="TimeCyle"/> with <see cref="TimeUnit"/>.
      /// </summary>
      public uint Frequency
      {
        get
        {
          // Divides units per second by the cycle length, e.g. TimeCyle 10 with UNIT_1MS gives
          // 1000 / 10 = 100 Hz; a zero cycle or an unlisted unit leaves 0.
          double frequency = 0.0;
          uint timeCycle = TimeCyle;
          if (timeCycle > 0)
          {
            switch (TimeUnit)
            {
              case TimeUnit.UNIT_1PS: frequency = 1E+12 / (1d * timeCycle); break;
              case TimeUnit.UNIT_10PS: frequency = 1E+12 / (10d * timeCycle); break;
              case TimeUnit.UNIT_100PS: frequency = 1E+12 / (100d * timeCycle); break;
              case TimeUnit.UNIT_1NS: frequency = 1E+09 / (1d * timeCycle); break;
              case TimeUnit.UNIT_10NS: frequency = 1E+09 / (10d * timeCycle); break;
              case TimeUnit.UNIT_100NS: frequency = 1E+09 / (100d * timeCycle); break;
              case TimeUnit.UNIT_1US: frequency = 1E+06 / (1d * timeCycle); break;
              case TimeUnit.UNIT_10US: frequency = 1E+06 / (10d * timeCycle); break;
              case TimeUnit.UNIT_100US: frequency = 1E+06 / (100d * timeCycle); break;
              case TimeUnit.UNIT_1MS: frequency = 1E+03 / (1d * timeCycle); break;
              case TimeUnit.UNIT_10MS: frequency = 1E+03 / (10d * timeCycle); break;
              case TimeUnit.UNIT_100MS: frequency = 1E+03 / (100d * timeCycle); break;
              case TimeUnit.UNIT_1S: frequency = 1d / timeCycle; break;
            }
          }
          // Convert.ToUInt32 rounds to the nearest integer with ties to even, so a 30 ms cycle
          // gives 33.33 and then 33, and a 2 s cycle (0.5 Hz) becomes 0.
          return Convert.ToUInt32(frequency);
        }
      }

      internal DAQSource()
      {
      }

      /// <summary>
      /// Copies each property one by one, letting the outer copy constructor build its own
      /// DAQSource objects instead of sharing them.
      /// </summary>
      internal DAQSource(DAQSource src)
      {
        Name = src.Name;
        ShortName = src.ShortName;
        DaqNumber = src.DaqNumber;
        EventChannelNumber = src.EventChannelNumber;
        MaxODTs = src.MaxODTs;
        MaxODTEntries = src.MaxODTEntries;
        TimeCyle = src.TimeCyle;
        TimeUnit = src.TimeUnit;
        Priority = src.Priority;
        IsFixed = src.IsFixed;
        CANId = src.CANId;
      }
    }


    /// <summary>
    /// Represents an address mapping
    /// </summary>
    public struct AddressMap : IComparable<AddressMap>
    {
      public readonly uint SourceAddress;
      public readonly uint DestinationAddress;
      public readonly uint Length;
      public readonly byte Segment;

      #region IComparable<AddressMap> Members

      /// <summary>
      /// Orders by SourceAddress only, so maps that differ just in destination, length or segment
      /// compare as equal.
      /// </summary>
      public int CompareTo(AddressMap other)
      {
        if (SourceAddress > other.SourceAddress)
          return 1;
        else if (SourceAddress < other.SourceAddress)
          return -1;
        else
          return 0;
      }

      #endregion

      internal AddressMap(uint sourceAddress, uint destinationAddress, uint length, byte segment)
      {
        SourceAddress = sourceAddress;
        DestinationAddress = destinationAddress;
        Length = length;
        Segment = segment;
      }
    }

    public sealed class AddressMapping : List<AddressMap>
    {
      public uint Translate(uint address, byte segment, byte page)
      {
        // Scans the maps in list order and returns on the first match, so where maps overlap the
        // earlier entry wins.
        for (int i = 0; i < Count; ++i)
        {
          AddressMap m = this[i];
          // A match needs an equal segment and the address inside [SourceAddress, SourceAddress +
          // Length), e.g. source 0x1000, length 0x100 and destination 0x8000 map 0x1010 to 0x8010.
          if (address >= m.SourceAddress && address < (m.SourceAddress + m.Length) && segment == m.Segment)
            return (address - m.SourceAddress + m.DestinationAddress);
        }

        // An address that no map covers is returned unchanged.
        return address;
      }
    }
    #endregion  Is Serialized

    #region  Required

    /// <summary>
    /// Timestamp ticks per second, e.g. TimestampTicks 1 with UNIT_1US gives 1000000 and
    /// TimestampTicks 10 gives 100000; an unhandled unit counts as one second per unit.
    /// </summary>
    public ulong TsTicksPerSec
    {
      get
      {
        ulong multiplier = 1;
        switch (TimestampResolution)
        {
          case TimeUnit.UNIT_1NS: multiplier *= 1000000000; break;
          case TimeUnit.UNIT_10NS: multiplier *= 100000000; break;
          case TimeUnit.UNIT_100NS: multiplier *= 10000000; break;
          case TimeUnit.UNIT_1US: multiplier *= 1000000; break;
          case TimeUnit.UNIT_10US: multiplier *= 100000; break;
          case TimeUnit.UNIT_100US: multiplier *= 10000; break;
          case TimeUnit.UNIT_1MS: multiplier *= 1000; break;
          case TimeUnit.UNIT_10MS: multiplier *= 100; break;
          case TimeUnit.UNIT_100MS: multiplier *= 10; break;
          case TimeUnit.UNIT_1PS: multiplier *= 1000000000000; break;
          case TimeUnit.UNIT_10PS: multiplier *= 100000000000; break;
          case TimeUnit.UNIT_100PS: multiplier *= 10000000000; break;
        }

        // Integer division drops any remainder, e.g. 3 ticks at UNIT_1US gives 333333, and a zero
        // tick count returns 0 instead of dividing by zero.
        return TimestampTicks == 0 ? 0 : multiplier / TimestampTicks;
      }
    }

    #endregion  Required

    /// <summary>
    /// Only the epk string goes to the base; every other setting keeps its default.
    /// </summary>
    internal XCPConfiguration(string epk)
     : base(epk)
    {
    }

    internal XCPConfiguration(XCPConfiguration src)
      : base(src)
    {
      Media = src.Media;
      CANIdCmd = src.CANIdCmd;
      CANIdRsp = src.CANIdRsp;
      IPAddress = src.IPAddress;
      Port = src.Port;
      Baudrate = src.Baudrate;
      SamplePoint = src.SamplePoint;
      BTLCycles = src.BTLCycles;
      SJW = src.SJW;
      SyncEdge = src.SyncEdge;
      MaxDLCRequired = src.MaxDLCRequired;
      TransportLayerIdx = src.TransportLayerIdx;
      ProtocolVersion = src.ProtocolVersion;
      TransportLayerInstance = src.TransportLayerInstance;
      MaxCto = src.MaxCto;
      MaxDto = src.MaxDto;
      TimestampTicks = src.TimestampTicks;
      TimestampSize = src.TimestampSize;
      TimestampResolution = src.TimestampResolution;
      TimestampFixed = src.TimestampFixed;
      RequestSeed = src.RequestSeed;
      BlockMode = src.BlockMode;
      CANIdCmdIncremental = src.CANIdCmdIncremental;
      // Cloning reads src.Timeouts, so a null array there throws NullReferenceException.
      Timeouts = (uint[])src.Timeouts.Clone();
      DAQType = src.DAQType;
      MaxDAQ = src.MaxDAQ;
      MaxEVT = src.MaxEVT;
      MinDAQ = src.MinDAQ;
      MaxODTEntrySizeDAQ = src.MaxODTEntrySizeDAQ;
      IDField = src.IDField;
      // Each DAQ source is copied, so changing MaxODTs or MaxODTEntries on the copy leaves the
      // original list untouched.
      foreach (DAQSource daqSrc in src.DAQSources)
        DAQSources.Add(new DAQSource(daqSrc));
      // AddressMapping is a class, so this assignment makes both configurations share one mapping
      // list.
      AddressMaps = src.AddressMaps;
      TimeCorrelation = src.TimeCorrelation;
      CANFd = src.CANFd;
      PGM = src.PGM;
      PAG = src.PAG;
    }

    #region Implementation of IA2LMasterConfiguration

    public override IList<string> GetMeasurementShortRates(bool allowNoSource)
    {
      List<string> list = new List<string>();
      // With allowNoSource the not-set entry takes index 0, so each short name sits one place
      // after its DAQSources index.
      if (allowNoSource)
        list.Add(Resources.strNotSet);
      list.AddRange(DAQSources.Select(x => x.ShortName));
      return list;
    }

    public override IList<string> GetMeasurementRates()
    {
      return DAQSources.Select(x => x.Name).ToList();
    }

    public override int GetIndexFromMeasurementRateName(string name)
    {
      // Returns -1 when no source has that name.
      return DAQSources.FindIndex(x => x.Name == name);
    }

    public override string GetDesiredMeasurementRateShortName(int index, bool allowNoSource)
    {
      if (DAQSources.Count == 0)
        return string.Empty;

      // A negative index with allowNoSource gives the not-set text; any other out-of-range index
      // falls back to the first source, e.g. index 7 with three sources returns
      // DAQSources[0].ShortName.
      if (allowNoSource && index < 0)
        return Resources.strNotSet;
      else if (index >= 0 && index < DAQSources.Count)
        return DAQSources[index].ShortName;
      else
        return DAQSources[0].ShortName;
    }

    public override int GetIndexFromMeasurementRateShortName(string shortName)
    {
      return DAQSources.FindIndex(x => x.ShortName == shortName);
    }

    public override string GetMeasurementRateName(int index)
    {
      // Unlike GetDesiredMeasurementRateName, an out-of-range index gives an empty string rather
      // than the first source.
      if (index >= 0 && index < DAQSources.Count)
        return DAQSources[index].Name;
      else
        return string.Empty;
    }

    public override string GetDesiredMeasurementRateName(int index)
    {
      if (DAQSources.Count == 0)
        return string.Empty;

      if (index >= 0 && index < DAQSources.Count)
        return DAQSources[index].Name;
      else
        return DAQSources[0].Name;
    }

    public override uint GetRasterFrequency(int rasterIdx)
    {
      // Clamps the index into 0..Count-1, so -1 from a failed lookup reads source 0; with an empty
      // list the clamp gives 0 and the indexer throws ArgumentOutOfRangeException.
      rasterIdx = Math.Max(0, Math.Min(DAQSources.Count - 1, rasterIdx));
      return DAQSources[rasterIdx].Frequency;
    }

    public override uint GetRasterFrequencyEvtChn(int evtChn)
    {
      // An event channel that no source uses gives index -1, which the clamp turns into the first
      // source's frequency.
      return GetRasterFrequency(DAQSources.FindIndex(x => x.EventChannelNumber == evtChn));
    }

    protected override int MeasurementRatesCount => DAQSources.Count;

    #endregion Implementation of IA2LMasterConfiguration

    #region Overridden from DeviceConfiguration

    public override string ToString()
    {
      switch (Media)
      {
        case MediaTypes.XCPonUDP: return Resources.strMediaXCP;
        case MediaTypes.XCPonCAN: return Resources.strMediaXCPCAN;
        // Any media other than XCP on UDP or XCP on CAN throws NotSupportedException.
        default: throw new NotSupportedException(Media.ToString());
      }
    }

    public override string ToMasterMediaString()
    {
      // A non-empty instance name becomes a suffix in parentheses; otherwise nothing is added.
      string instanceSuffix = string.IsNullOrEmpty(TransportLayerInstance) ? string.Empty : string.Format(" ({0})", TransportLayerInstance);
      switch (Media)
      {
        case MediaTypes.XCPonUDP: return string.Format(Resources.strMasterXCPUDP, instanceSuffix, IPAddress, Port);
        case MediaTypes.XCPonCAN:
          {
            // Rates of 1000000 or more are passed divided by 1e6 with 'M', smaller ones divided by
            // 1e3 with 'k', e.g. 500000 gives 500 and 'k'. For each CAN identifier the ExCANIdFlag
            // bit is masked out of the number and, when set, adds ExStr.
            return string.Format(Resources.strMasterXCPCAN, instanceSuffix, Baudrate >= 1000000d ? Baudrate / 1000000d : Baudrate / 1000d, Baudrate >= 1000000d ? 'M' : 'k', CANIdCmd & ~ExCANIdFlag, (CANIdCmd & ExCANIdFlag) > 0 ? ExStr : string.Empty, CANIdRsp & ~ExCANIdFlag, (CANIdRsp & ExCANIdFlag) > 0 ? ExStr : string.Empty);
          }
        default: throw new NotImplementedException(Media.ToString());
      }
    }

    #endregion Overridden from DeviceConfiguration

    #region  Helper Methodes

    /// <summary>
    /// Sorting function to put unknown Datarates to the end of the list
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    internal int SortDAQSources(DAQSource x, DAQSource y)
    {
      // Sorts ascending by frequency with 0 Hz sources last, e.g. 10, 0, 100 sorts to 10, 100, 0;
      // equal frequencies, including two zeros, compare as 0.
      uint frequencyLeft = x.Frequency;
      uint frequencyRight = y.Frequency;
      if (frequencyLeft == frequencyRight)
        return 0;
      if (frequencyLeft == 0)
        return 1;
      if (frequencyRight == 0)
        return -1;
      return frequencyLeft.CompareTo(frequencyRight);
    }

    #endregion  Helper Methodes

    // ==============
    // CMD_TYPES
    //
    public enum CmdCodes : byte
    {
      /* Standard Commands */
      CONNECT = 0xFF,
      DISCONNECT = 0xFE,
      GET_STATUS = 0xFD,
      SYNCH = 0xFC,
      GET_COMM_MODE_INFO = 0xFB,
      GET_ID = 0xFA,
      SET_REQUEST = 0xF9,
      GET_SEED = 0xF8,
      UNLOCK = 0xF7,
      SET_MTA = 0xF6,
      UPLOAD = 0xF5,
      SHORT_UPLOAD = 0xF4,
      BUILD_CHECKSUM = 0xF3,
      TRANSPORT_LAYER_CMD = 0xF2,
      USER_CMD = 0xF1,

      /* Calibration Commands */
      DOWNLOAD = 0xF0,
      DOWNLOAD_NEXT = 0xEF,
      DOWNLOAD_MAX = 0xEE,
      SHORT_DOWNLOAD = 0xED,
      MODIFY_BITS = 0xEC,

      /* Page Switching Commands */
      SET_CAL_PAGE = 0xEB,
      GET_CAL_PAGE = 0xEA,
      GET_PAG_PROCESSOR_INFO = 0xE9,
      GET_SEGMENT_INFO = 0xE8,
      GET_PAGE_INFO = 0xE7,
      SET_SEGMENT_MODE = 0xE6,
      GET_SEGMENT_MODE = 0xE5,
      COPY_CAL_PAGE = 0xE4,

      /* Basic Data Acquisition and Stimulation Commands */
      CLEAR_DAQ_LIST = 0xE3,
      SET_DAQ_PTR = 0xE2,
      WRITE_DAQ = 0xE1,
      /// <summary>
      /// Values fall from 0xFF group by group, except this one, which sits at 0xC7 between
      /// PROGRAM_VERIFY and TIME_CORRELATION_PROPERTIES.
      /// </summary>
      WRITE_DAQ_MULTIPLE = 0xC7,
      SET_DAQ_LIST_MODE = 0xE0,
      GET_DAQ_LIST_MODE = 0xDF,
      START_STOP_DAQ_LIST = 0xDE,
      START_STOP_SYNCH = 0xDD,
      GET_DAQ_CLOCK = 0xDC,
      READ_DAQ = 0xDB,
      GET_DAQ_PROCESSOR_INFO = 0xDA,
      GET_DAQ_RESOLUTION_INFO = 0xD9,
      GET_DAQ_LIST_INFO = 0xD8,
      GET_DAQ_EVENT_INFO = 0xD7,

      /* Dynamic DAQ Configuration Commands */
      FREE_DAQ = 0xD6,
      ALLOC_DAQ = 0xD5,
      ALLOC_ODT = 0xD4,
      ALLOC_ODT_ENTRY = 0xD3,

      /* Non-Volatile Memory Programming Commands */
      PROGRAM_START = 0xD2,
      PROGRAM_CLEAR = 0xD1,
      PROGRAM = 0xD0,
      PROGRAM_RESET = 0xCF,
      GET_PGM_PROCESSOR_INFO = 0xCE,
      GET_SECTOR_INFO = 0xCD,
      PROGRAM_PREPARE = 0xCC,
      PROGRAM_FORMAT = 0xCB,
      PROGRAM_NEXT = 0xCA,
      PROGRAM_MAX = 0xC9,
      PROGRAM_VERIFY = 0xC8,

      /* Timestamp Supported Commands */
      TIME_CORRELATION_PROPERTIES = 0xC6,

      /* Supported for Dto Header Type 3 */
      DTO_CTR_PROPERTIES = 0xC5,
    };
  };

}
