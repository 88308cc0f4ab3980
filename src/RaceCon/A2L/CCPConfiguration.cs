/*
 * Holds the CCP-on-CAN settings of one device, above all its list of DAQ event channels. Each
 * DAQSource turns its rate and scaling unit into a frequency in Hz. The rate-lookup overrides
 * index into DAQSources by position, name or short name, so an index returned by one of them is
 * meant for the others. RasterComparer orders sources by that frequency, and the base class's
 * frequency search walks the list through MeasurementRatesCount and GetRasterFrequency.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaceCon.A2L.Properties;
using RaceCon.Model;
using static RaceCon.A2L.CCPConfiguration.ScalingUnit;

namespace RaceCon.A2L {

    /// <summary>
    /// Derived class to hold CCP specific ECU configurations
    /// </summary>
    public sealed class CCPConfiguration : DeviceConfiguration {
        /// <summary>
        /// Each command is stored as its byte code; the values follow the protocol numbering, not
        /// declaration order.
        /// </summary>
        public enum CmdCodes : byte {
            CONNECT = 1,
            GET_CCP_VERSION = 27,
            EXCHANGE_ID = 23,
            GET_SEED = 18,
            UNLOCK = 19,
            SET_MTA = 2,
            DNLOAD = 3,
            DNLOAD_6 = 35,
            UPLOAD = 4,
            SHORT_UP = 15,
            SELECT_CAL_PAGE = 17,
            GET_DAQ_SIZE = 20,
            SET_DAQ_PTR = 21,
            WRITE_DAQ = 22,
            START_STOP = 6,
            DISCONNECT = 7,
            SET_S_STATUS = 12,
            GET_S_STATUS = 13,
            BUILD_CHKSUM = 14,
            CLEAR_MEMORY = 16,
            PROGRAM = 24,
            PROGRAM_6 = 34,
            MOVE = 25,
            TEST = 5,
            GET_ACTIVE_CAL_PAGE = 9,
            START_STOP_ALL = 8,
            DIAG_SERVICE = 32,
            ACTION_SERVICE = 33,
        }

        /// <summary>
        /// Values 0 to 10 are time bases and values from 100 up are angle- or event-driven; only
        /// _1US to _1S are turned into a frequency by DAQSource.Frequency, so every other unit
        /// yields 0.
        /// </summary>
        public enum ScalingUnit {
            _1US = 0,
            _10US = 1,
            _100US = 2,
            _1MS = 3,
            _10MS = 4,
            _100MS = 5,
            _1S = 6,
            _10S = 7,
            _1MIN = 8,
            _1HOUR = 9,
            _1DAY = 10,
            AngularDegrees = 100,
            Revolutions360Degrees = 101,
            Cycle720Degrees = 102,
            CylinderSegment = 103,
            Event = 998,
            OnValueChanged = 999,
            NonDeterministic = 1000,
        }

        #region Properties
        /// <summary>
        /// Station Addresses [ASAM CCP V2.1 p. 232..]
        /// </summary>
        public uint StationAddress { get; internal set; }

        /// <summary>
        /// CCP Command Receiver Object / CCP Command Transmit Object
        /// </summary>
        public uint[] CCPCanIDs { get; internal set; }

        /// <summary>
        /// Indicates if a Request Seed is required or not
        /// </summary>
        public bool RequestSeed { get; internal set; }

        /// <summary>
        /// Every index-based lookup below refers to a position in this list, so its order must stay
        /// stable.
        /// </summary>
        public List<DAQSource> DAQSources { get; internal set; } = new List<DAQSource>();
        #endregion

        #region Static functions
        /// <summary>
        /// Sort the STIM DAQS by raster. Sorts by rasterindex where the index is the corresponding EVENT Index.
        /// Therefore makes sure we get a signal event for the earliest sampled values first.
        /// </summary>
        internal static int RasterComparer(DAQSource x, DAQSource y) {
            uint xFrequency = x.Frequency;
            uint yFrequency = y.Frequency;
            if (xFrequency == yFrequency) {
                return 0;
            }
            // A frequency of 0 means unknown and sorts after every known one, while known
            // frequencies sort ascending: 100, 0 and 10 Hz become 10, 100, 0. Two sources with
            // equal frequency, including two with 0, compare equal.
            if (xFrequency == 0) { // ASAM CCP V2.1 p. 148: The cycle time depends upon the event which can only be defined through the As2l file
                return 1;
            }
            if (yFrequency == 0) {
                return -1;
            }
            return xFrequency.CompareTo(yFrequency);
        }
        #endregion

        /// <summary>
        /// Full names in list order, without the not-set entry.
        /// </summary>
        public override IList<string> GetMeasurementRates() => DAQSources.Select(x => x.Name).ToList();

        public override IList<string> GetMeasurementShortRates(bool allowNoSource) {
            var rates = new List<string>();
            // The not-set entry goes first, so with allowNoSource list position i corresponds to
            // DAQSources[i - 1].
            if (allowNoSource) {
                rates.Add(Resources.strNotSet);
            }
            rates.AddRange(DAQSources.Select(x => x.ShortName));
            return rates;
        }

        public override string GetMeasurementRateName(int index) {
            // An out-of-range index, including -1, yields an empty string instead of throwing.
            return index >= 0 && index < DAQSources.Count ? DAQSources[index].Name : string.Empty;
        }
        /// <summary>
        /// Unlike GetMeasurementRateName, an invalid index falls back to the first source; only an
        /// empty list gives an empty string.
        /// </summary>
        public override string GetDesiredMeasurementRateName(int index) {
            if (DAQSources.Count == 0) {
                return string.Empty;
            }

            if (index >= 0 && index < DAQSources.Count) {
                return DAQSources[index].Name;
            }
            return DAQSources[0].Name;
        }

        public override string GetDesiredMeasurementRateShortName(int index, bool allowNoSource) {
            if (DAQSources.Count == 0) {
                return string.Empty;
            }
            // A negative index means not set only when allowNoSource is true; otherwise it falls
            // through to the first source. An empty list returns an empty string even when
            // allowNoSource is set.
            if (allowNoSource && index < 0) {
                return Resources.strNotSet;
            }
            if (index >= 0 && index < DAQSources.Count) {
                return DAQSources[index].ShortName;
            }
            return DAQSources[0].ShortName;
        }

        /// <summary>
        /// Both return -1 when nothing matches; with duplicate names the first match wins.
        /// </summary>
        public override int GetIndexFromMeasurementRateName(string name) => DAQSources.FindIndex(x => x.Name == name);
        public override int GetIndexFromMeasurementRateShortName(string shortName) => DAQSources.FindIndex(x => x.ShortName == shortName);

        /// <summary>
        /// The index is clamped into range: with 3 sources, -1 reads source 0 and 7 reads source 2.
        /// The list must hold at least one source, because an empty list still clamps to 0 and the
        /// indexer then throws.
        /// </summary>
        public override uint GetRasterFrequency(int rasterIdx) => DAQSources[Math.Max(0, Math.Min(DAQSources.Count - 1, rasterIdx))].Frequency;

        /// <summary>
        /// An event channel number that matches no source makes FindIndex return -1, which the
        /// clamp turns into the first source's frequency.
        /// </summary>
        public override uint GetRasterFrequencyEvtChn(int evtChn) => GetRasterFrequency(DAQSources.FindIndex(x => x.Number == evtChn));

        public override string ToString() => Resources.strMediaCCP;

        public override string ToMasterMediaString() {
            // Bit 31 of each ID flags an extended frame: it is masked off for the printed ID and
            // shown as ExStr instead, so 0x80000123 prints as the value 0x123 followed by "(x)".
            // CCPCanIDs must hold at least the two entries [0] and [1].
            return string.Format(Resources.strMasterCCP, CCPCanIDs[0] & ~ExCANIdFlag, ((CCPCanIDs[0] & ExCANIdFlag) > 0) ? ExStr : string.Empty, CCPCanIDs[1] & ~ExCANIdFlag, ((CCPCanIDs[1] & ExCANIdFlag) > 0) ? ExStr : string.Empty);
        }

        /// <summary>
        /// Drives the base class's GetIndexFromMeasurementFrequency, which tries each index from 0
        /// up to this count minus one.
        /// </summary>
        protected override int MeasurementRatesCount => DAQSources.Count;

        /// <summary>
        /// Only EPK and Media are set here; the other properties are filled in afterwards through
        /// their internal setters.
        /// </summary>
        internal CCPConfiguration(string epk) : base(epk) {
            Media = MediaTypes.CCPonCAN;
        }

        /// <summary>
        /// Describes an event channel
        /// </summary>
        public sealed class DAQSource {
            public readonly string Name;
            public readonly string ShortName;   //!< Abbreviation
            public readonly uint CanID;         //!< CAN ID (event channel related)
            public readonly ushort Number;      //!< Event Number
            public readonly ushort Source;      //!< How to interpret the Rate
            public readonly int Rate;           //!< [ms]
            public readonly ScalingUnit ScalingUnit;
            public readonly uint Length;

            /// <summary>
            /// rate is counted in multiples of scalingUnit, and Frequency reads the two together;
            /// number is what GetRasterFrequencyEvtChn matches event channels against.
            /// </summary>
            internal DAQSource(string name, string shortName, uint canId, uint number, uint source, int rate, ScalingUnit scalingUnit, uint length) {
                Name = name;
                ShortName = shortName;
                CanID = canId;
                Number = (ushort)number;
                Source = (ushort)source;
                Rate = rate;
                ScalingUnit = scalingUnit;
                Length = length;
            }

            /// <summary>
            /// Returns the frequency of the DAQ list in Hz (or 0 when the frequency is not known)
            /// </summary>
            public uint Frequency {
                get {
                    var value = 0d;
                    // A rate of zero or below, or a unit beyond _1S, leaves value at 0, which
                    // stands for an unknown frequency.
                    if (Rate > 0) {
                        switch (ScalingUnit) {
                        case _1US:
                            value = 1 * 1e6 / (1d * Rate);
                            break;
                        case _10US:
                            value = 1 * 1e6 / (10d * Rate);
                            break;
                        case _100US:
                            value = 1 * 1e6 / (100d * Rate);
                            break;
                        case _1MS:
                            // E.g. _1MS with Rate 10 gives 1000 / 10 = 100 Hz, and _10MS with Rate
                            // 2 gives 1000 / 20 = 50 Hz.
                            value = 1 * 1e3 / (1d * Rate);
                            break;
                        case _10MS:
                            value = 1 * 1e3 / (10d * Rate);
                            break;
                        case _100MS:
                            value = 1 * 1e3 / (100d * Rate);
                            break;
                        case _1S:
                            value = 1 / (1d * Rate);
                            break;
                        }
                    }
                    // Convert.ToUInt32 rounds to the nearest integer with ties to even, so _1S
                    // with Rate 2 gives 0.5 and then 0, and Rate 3 gives 0.33 and then 0, both the
                    // same as unknown.
                    return Convert.ToUInt32(value);
                }
            }
        }
    }
}
