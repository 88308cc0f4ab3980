/*
 * Holds the connection and data-acquisition settings of an XCP device over TCP or UDP; the
 * constructor fills them in and callers read them as public fields. The measurement-rate methods
 * translate between positions in the DAQSources array and their long or short names, and the
 * short-name list can start with a not-set entry. GetRasterFrequency turns one source's cycle
 * count and time unit into a frequency in Hz. AddressMapping rewrites addresses through the first
 * map entry that covers them.
 */
using RaceCon.A2L;
using RaceCon.SasLibWrapper;
using System;
using System.Collections.Generic;

namespace RaceCon.Model
{
    public sealed class XCPConfiguration : DeviceConfiguration
    {
        public XCPConfiguration(string epk, ushort protocolVersion, string ipAddress, ushort port, XCPConfiguration.DAQSource[] daqSources,
                                XCPConfiguration.AddressMapping addressMaps, XCPConfiguration.Protocol protocol, bool requestSeed, uint[] timeouts,
                                ulong tsTicksPerSec, ulong tsWrapCount, byte maxCto, ushort maxDto, bool blockSlave, bool blockMaster,
                                int addressGranularity, ByteOrderType byteOrder, CalcChecksumType checkSumType, sPage refPage,
                                sPage workPage, ModuleIfDataXCP.TimeCorrelation timeCorrelation,
                                uint tsTicks, uint tsSize, uint tsRsltn) : base(epk)
        {
            this.ProtocolVersion = protocolVersion;
            this.IPAddress = ipAddress;
            this.Port = port;
            this.DAQSources = daqSources;
            this.AddressMaps = addressMaps;
            this.IPProtocol = protocol;
            this.RequestSeed = requestSeed;
            // The array passed in replaces the seven-element default from the field initializer,
            // so its length is whatever the caller supplies.
            this.Timeouts = timeouts;
            this.TsTicksPerSec = tsTicksPerSec;
            this.TsWrapCount = tsWrapCount;
            this.MaxCto = maxCto;
            this.MaxDto = maxDto;
            this.BlockSlave = blockSlave;
            this.BlockMaster = blockMaster;
            this.AddressGranularity = addressGranularity;
            // Byte order and checksum type go into mByteOrder and mChecksumType, which this sealed
            // class does not declare, so they come from DeviceConfiguration.
            this.mByteOrder = byteOrder;
            this.mChecksumType = checkSumType;
            this.RefPage = refPage;
            this.WorkPage = workPage;
            this.TimeCorrelation = timeCorrelation;
            this.TimestampTicks = tsTicks;
            this.TimestampSize = tsSize;
            this.TimestampResolution = tsRsltn;
        }

        public override string[] GetMeasurementShortRates(bool allowNoSource)
        {
            if (this.DAQSources == null)
            {
                return new string[0];
            }

            // With allowNoSource the list gets one extra slot at the front for the not-set text,
            // so entry i then names source i - 1. Three sources give four entries.
            var shortRates = new string[allowNoSource ? this.DAQSources.Length + 1 : this.DAQSources.Length];
            int i = 0;

            if (allowNoSource)
            {
                shortRates[0] = App.Properties.Resources.strNotSet;
                i = 1;
            }

            // i runs one ahead of j when the not-set slot is present, and level with it otherwise.
            for (int j = 0; j < this.DAQSources.Length; j++, i++)
            {
                shortRates[i] = this.DAQSources[j].ShortName;
            }

            return shortRates;
        }

        public override string[] GetMeasurementRates()
        {
            if (this.DAQSources == null)
            {
                return new string[0];
            }

            var rates = new string[this.DAQSources.Length];
            for (int i = 0; i < this.DAQSources.Length; i++)
            {
                rates[i] = this.DAQSources[i].Name;
            }
            return rates;
        }

        public override int GetIndexFromMeasurementRateName(string name)
        {
            if (this.DAQSources == null)
            {
                return -1;
            }

            // Searches from the end, so when names repeat the highest index wins; no match gives
            // -1.
            for (int i = (this.DAQSources.Length - 1); i >= 0; i--)
            {
                if (name == this.DAQSources[i].Name)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// A negative or too large index, or a missing source array, gives an empty name instead of
        /// throwing.
        /// </summary>
        public override string GetMeasurementRateName(int index)
        {
            if (this.DAQSources != null && index >= 0 && index < this.DAQSources.Length)
            {
                return this.DAQSources[index].Name;
            }

            return string.Empty;
        }

        public override string GetDesiredMeasurementRateName(int index)
        {
            if (this.DAQSources == null)
            {
                return string.Empty;
            }

            // An index outside the array falls back to the first source's name rather than an
            // empty string.
            if (index < 0 || index >= this.DAQSources.Length)
            {
                return this.DAQSources[0].Name;
            }
            else
            {
                return this.DAQSources[index].Name;
            }
        }

        public override string ToString()
        {
            return App.Properties.Resources.strMediaXCP;
        }

        /// <summary>
        /// Frequency in Hz: the unit's count per second is divided by the unit multiplier times the
        /// cycle count. For example, a cycle of 10 in the 1MS unit gives 1000 / (1 × 10) = 100. A
        /// cycle of 0, or a unit value the switch does not list, leaves the result at 0. rasterIdx
        /// indexes DAQSources directly.
        /// </summary>
        public override uint GetRasterFrequency(int rasterIdx)
        {
            var source = this.DAQSources[rasterIdx];
            var res = 0.0;

            var val = source.TimeCyle;

            if (val > 0)
            {
                // The stored uint unit is cast to the private TimeUnit enum. In that enum the
                // nanosecond units come first and the picosecond units last, so the case order
                // here does not follow the numeric values.
                switch ((TimeUnit)source.TimeUnit)
                {
                    case TimeUnit._1PS:
                        res = 1000000000000.0 / (1 * val);
                        break;
                    case TimeUnit._10PS:
                        // An int multiplier times the uint cycle is computed as long, so large
                        // cycles cannot overflow before the division in double.
                        res = 1000000000000.0 / (10 * val);
                        break;
                    case TimeUnit._100PS:
                        res = 1000000000000.0 / (100 * val);
                        break;
                    case TimeUnit._1NS:
                        res = 1000000000.0 / (1 * val);
                        break;
                    case TimeUnit._10NS:
                        res = 1000000000.0 / (10 * val);
                        break;
                    case TimeUnit._100NS:
                        res = 1000000000.0 / (100 * val);
                        break;
                    case TimeUnit._1US:
                        res = 1000000.0 / (1 * val);
                        break;
                    case TimeUnit._10US:
                        res = 1000000.0 / (10 * val);
                        break;
                    case TimeUnit._100US:
                        res = 1000000.0 / (100 * val);
                        break;
                    case TimeUnit._1MS:
                        res = 1000.0 / (1 * val);
                        break;
                    case TimeUnit._10MS:
                        res = 1000.0 / (10 * val);
                        break;
                    case TimeUnit._100MS:
                        res = 1000.0 / (100 * val);
                        break;
                    case TimeUnit._1S:
                        res = 1.0 / val;
                        break;
                }
            }

            // Convert.ToUInt32 rounds to the nearest integer and sends halves to the even
            // neighbour: 2.5 Hz reports 2 and 3.5 Hz reports 4, while a 3 s cycle (0.33 Hz)
            // reports 0.
            return Convert.ToUInt32(res);
        }


        /// <summary>
        /// Takes a DAQSources index, not a position in the short-rate list. A negative index means
        /// not set only when allowNoSource is true. Otherwise a negative index, like any index past
        /// the end, falls back to the first source.
        /// </summary>
        public string GetDesiredMeasurementRateShortName(int index, bool allowNoSource)
        {
            if (this.DAQSources == null)
            {
                return string.Empty;
            }

            if (allowNoSource && index < 0)
            {
                return App.Properties.Resources.strNotSet;
            }

            if (index >= 0 && index < this.DAQSources.Length)
            {
                return this.DAQSources[index].ShortName;
            }

            return this.DAQSources[0].ShortName;
        }

        /// <summary>
        /// Same backward search as for long names, so repeated short names resolve to the highest
        /// index.
        /// </summary>
        public int GetIndexFromMeasurementRateShortName(string shortName)
        {
            if (this.DAQSources == null)
            {
                return -1;
            }

            for (int i = (this.DAQSources.Length - 1); i >= 0; i--)
            {
                if (shortName == this.DAQSources[i].ShortName)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Single-byte command codes of the XCP protocol, keyed by command name.
        /// </summary>
        public enum CmdCodes : byte
        {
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
            DOWNLOAD = 0xF0,
            DOWNLOAD_NEXT = 0xEF,
            DOWNLOAD_MAX = 0xEE,
            SHORT_DOWNLOAD = 0xED,
            MODIFY_BITS = 0xEC,
            SET_CAL_PAGE = 0xEB,
            GET_CAL_PAGE = 0xEA,
            GET_PAG_PROCESSOR_INFO = 0xE9,
            GET_SEGMENT_INFO = 0xE8,
            GET_PAGE_INFO = 0xE7,
            SET_SEGMENT_MODE = 0xE6,
            GET_SEGMENT_MODE = 0xE5,
            COPY_CAL_PAGE = 0xE4,
            CLEAR_DAQ_LIST = 0xE3,
            SET_DAQ_PTR = 0xE2,
            WRITE_DAQ = 0xE1,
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
            FREE_DAQ = 0xD6,
            ALLOC_DAQ = 0xD5,
            ALLOC_ODT = 0xD4,
            ALLOC_ODT_ENTRY = 0xD3,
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
            PROGRAM_VERIFY = 0xC8
        }

        /// <summary>
        /// Transport chosen through the IPProtocol field.
        /// </summary>
        public enum Protocol : int
        {
            Tcp = 0,
            Udp = 1
        }

        public ushort Port;
        public XCPConfiguration.DAQSource[] DAQSources;
        public XCPConfiguration.AddressMapping AddressMaps;
        public XCPConfiguration.Protocol IPProtocol;
        public bool RequestSeed;
        public uint[] Timeouts = new uint[7];
        public ulong TsTicksPerSec;
        public ulong TsWrapCount;
        public byte MaxCto;
        public ushort MaxDto;
        public bool BlockSlave;
        public bool BlockMaster;
        public int AddressGranularity;
        public ModuleIfDataXCP.TimeCorrelation TimeCorrelation;
        public uint TimestampTicks;
        public uint TimestampSize;
        public uint TimestampResolution;
        public ushort ProtocolVersion;
        public string IPAddress = string.Empty;

        private enum TimeUnit : int
        {

            _1NS = 0,
            _10NS = 0x1,
            _100NS = 0x2,
            _1US = 0x3,
            _10US = 0x4,
            _100US = 0x5,
            _1MS = 0x6,
            _10MS = 0x7,
            _100MS = 0x8,
            _1S = 0x9,
            _1PS = 0xA,
            _10PS = 0xB,
            _100PS = 0xC
        }

        /// <summary>
        /// Entries are scanned in list order, and the first one whose range, segment and page cover
        /// the address is used. An address that no entry covers is returned unchanged.
        /// </summary>
        public sealed class AddressMapping : List<XCPConfiguration.AddressMap>
        {

            public uint Translate(uint address, byte segment, byte page)
            {
                for (int i = 0; i < this.Count; i++)
                {
                    var map = this[i];
                    if (address >= map.SourceAddress && address < (map.SourceAddress + map.Length) &&
                        segment == map.Segment)
                    {
                        // A map page of -1 matches any page.
                        if (page == map.Page || map.Page == -1)
                        {
                            // Keeps the offset within the range: with source 0x1000, length 0x100
                            // and destination 0x8000, address 0x1010 maps to 0x8010.
                            return (address - map.SourceAddress + map.DestinationAddress);
                        }
                    }
                }
                return address;
            }
        }

        public struct DAQSource
        {
            public string Name;
            public string ShortName;
            public ushort DaqNumber;
            public ushort EventChannelNumber;
            public byte MaxODTs;
            public byte MaxODTEntries;
            /// <summary>
            /// TimeCyle counts units given by TimeUnit, a raw value of the private enum above;
            /// GetRasterFrequency reads both.
            /// </summary>
            public uint TimeCyle;
            public uint TimeUnit;
            public uint Priority;

            public DAQSource(string name, string shortName, uint daqNnumber, uint eventChannelNumber, uint maxODTs, uint maxODTEntries,
                             uint timeCycle, uint timeUnit, uint priority)
            {
                this.Name = name;
                this.ShortName = shortName;
                // In the default unchecked context these casts keep only the low bits: the DAQ and
                // event numbers keep 16 bits and the ODT counts keep 8, so 300 ODTs would be
                // stored as 44.
                DaqNumber = (ushort)daqNnumber;
                EventChannelNumber = (ushort)eventChannelNumber;
                MaxODTs = (byte)maxODTs;
                MaxODTEntries = (byte)maxODTEntries;
                this.TimeCyle = timeCycle;
                this.TimeUnit = timeUnit;
                this.Priority = priority;
            }
        }

        public struct AddressMap : IComparable<XCPConfiguration.AddressMap>
        {
            public uint SourceAddress;
            public uint DestinationAddress;
            public uint Length;
            public byte Segment;
            public short Page;

            public AddressMap(uint sourceAddress, uint destinationAddress, uint length, byte segment, short page)
            {
                this.SourceAddress = sourceAddress;
                this.DestinationAddress = destinationAddress;
                this.Length = length;
                this.Segment = segment;
                this.Page = page;
            }

            /// <summary>
            /// Orders by SourceAddress only, so maps with the same start but a different segment or
            /// page compare equal. Sorting an AddressMapping with this comparison reorders the scan
            /// that Translate performs, and List.Sort may leave entries with equal starts in any
            /// order.
            /// </summary>
            public int CompareTo(XCPConfiguration.AddressMap other)
            {
                if (this.SourceAddress > other.SourceAddress)
                {
                    return 1;
                }
                else if (this.SourceAddress < other.SourceAddress)
                {
                    return -1;
                }

                return 0;
            }
        }
    }
}
