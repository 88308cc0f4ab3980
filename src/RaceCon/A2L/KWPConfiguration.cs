/*
 * Holds the KWP-on-K-Line settings of one device: addresses, diagnostic mode, baud rates, security
 * access, timing and the named measurement sources. Only name-based rate lookups work. Raster
 * frequencies, short names and the master media string throw NotSupportedException.
 * MeasurementRatesCount is 0, so the base class's frequency search returns -1 without ever
 * reaching those members.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaceCon.A2L.Properties;
using RaceCon.Model;

namespace RaceCon.A2L {

    /// <summary>
    /// Derived class to hold KWPonKLine specific ECU configurations
    /// </summary>
    public sealed class KWPConfiguration : DeviceConfiguration {
        public enum LocalRoutine {
            RequestRoutineResults,
            StartRoutine,
        }

        public struct BaudRateType {
            public byte DiagMode { get; internal set; }
            public byte BaudId { get; internal set; }
            public uint BaudRate { get; internal set; }
        }

        /// <summary>
        /// AccessMode and SeedAndKeyMethod can be set from outside the assembly, while DelayTime
        /// can only be set internally.
        /// </summary>
        public struct SecurityAccessType {
            public uint AccessMode { get; set; }
            public uint SeedAndKeyMethod { get; set; }  // refers to the SEED_KEY_METHOD keyword
            public uint DelayTime { get; internal set; }
        }

        public struct TimeDefType {
            public uint P1Max { get; internal set; }
            public uint P2Min { get; internal set; }
            public uint P2Max { get; internal set; }
            public uint P3Min { get; internal set; }
            public uint P3Max { get; internal set; }
            public uint P4Min { get; internal set; }
        }

        public struct KWPSource {
            public readonly string Name;
            public readonly uint MaxSignals;
            public readonly byte BlockModeId;

            internal KWPSource(string name, uint maxSignals, uint blockModeId) {
                Name = name;
                MaxSignals = maxSignals;
                BlockModeId = (byte)blockModeId;
            }
        }

        #region Properties
        public byte EcuAddress { get; internal set; }
        public byte TesterAddress { get; internal set; }
        public byte DiagMode { get; internal set; }
        public int SelectedBaudRate;
        public BaudRateType[] BaudRates { get; internal set; }  //!< Supported baud rates.An ECU compliant with MidL must support a fallback to 9600 for D - p.7
        public SecurityAccessType[] SecurityAccesses { get; internal set; }
        public TimeDefType[] TimeDefs { get; internal set; }
        public byte NumberLocalRoutine { get; internal set; }
        public byte[] RncResult { get; internal set; }
        public LocalRoutine CheckSumRoutine { get; internal set; }
        public List<KWPSource> KWPSources { get; internal set; } = new List<KWPSource>();
        #endregion

        public override IList<string> GetMeasurementRates() => KWPSources.Select(x => x.Name).ToList();

        public override IList<string> GetMeasurementShortRates(bool allowNoSource) {
            var rates = new List<string>();
            if (allowNoSource) {
                rates.Add(Resources.strNotSet);
            }
            // KWPSource has no short name, so the short list also uses Name; with allowNoSource
            // the not-set entry shifts every position by one.
            rates.AddRange(KWPSources.Select(x => x.Name));
            return rates;
        }

        /// <summary>
        /// Only -1 counts as no selection; any other index outside the list throws from the List
        /// indexer.
        /// </summary>
        public override string GetMeasurementRateName(int index) => index != -1 ? KWPSources[index].Name : string.Empty;
        public override string GetDesiredMeasurementRateName(int index) {
            if (KWPSources.Count == 0) {
                return string.Empty;
            }

            // An index at or past the end falls back to the first source, and an empty list
            // returns an empty string.
            if (index != -1 && index < KWPSources.Count) {
                return KWPSources[index].Name;
            }
            return KWPSources[0].Name;
        }
        /// <summary>
        /// Returns -1 when no source has that name.
        /// </summary>
        public override int GetIndexFromMeasurementRateName(string name) => KWPSources.FindIndex(x => x.Name == name);

        public override string ToString() => Resources.strMediaKWP;

        /// <summary>
        /// These five members always throw, so callers must check the media type before asking for
        /// frequencies, short names or the master media string.
        /// </summary>
        public override uint GetRasterFrequency(int rasterIdx) => throw new NotSupportedException();
        public override uint GetRasterFrequencyEvtChn(int evtChn) => throw new NotSupportedException();
        public override int GetIndexFromMeasurementRateShortName(string shortName) => throw new NotSupportedException();
        public override string GetDesiredMeasurementRateShortName(int index, bool allowNoSource) => throw new NotSupportedException();
        public override string ToMasterMediaString() => throw new NotSupportedException();

        /// <summary>
        /// Zero keeps GetIndexFromMeasurementFrequency from calling GetRasterFrequency, which
        /// throws here.
        /// </summary>
        protected override int MeasurementRatesCount => 0;

        /// <summary>
        /// Only EPK and Media are set here; the remaining properties are filled in afterwards
        /// through internal setters.
        /// </summary>
        internal KWPConfiguration(string epk) : base(epk) {
            Media = MediaTypes.KWPOnKLine;
        }
    }
}
