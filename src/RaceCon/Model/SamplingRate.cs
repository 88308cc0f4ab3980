/*
 * Keeps one fixed table of sampling rates keyed by SamplingRateTypesLog, each with a frequency in
 * events per second and a Time or Synchro mode, and offers static helpers around it. Rates is
 * built once when the type is first used, and every helper reads that table. A rate's display name
 * is derived from its frequency on each call and follows the unit setting at that moment. Names
 * are parsed back into rates by normalised comparison, and rates are filtered by frequency
 * divisibility. Bandwidth and frequency are estimated, and a raw frequency is mapped back to a
 * rate; several helpers step the enum by bit shifts, so each rate must be the next bit after the
 * one before it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using App.Properties;
using RaceCon.Common;

namespace RaceCon.Model
{
    /// <summary>
    /// represents a target data rate on the MS6 fieldbus, all rates are defined here, code uses index from type member
    /// sampling rates are used for measurement channels, calibration channels, extern channels, CANAbstractions, xcp configs, kwp configs, destination elements
    /// </summary>
    public sealed class SamplingRate
    {
        #region [ PUBLIC METHODS ]

        /// <summary>
        /// returns a string representation for the sampling type
        /// </summary>
        public static String toRateToString(SamplingRateTypesLog rate)
        {
            // The unit setting is read on every call and cast to RateUnitTypes. A stored value
            // other than ms or Hz makes the overload below throw NotSupportedException.
            return toRateToString(rate, (RateUnitTypes)RcSettings.Default.SamplingRateUnit);
        }

        /// <summary>
        /// returns a string representation for the sampling type
        /// </summary>
        public static String toRateToString(SamplingRateTypesLog rate, RateUnitTypes unitType)
        {
            // 0 means no rate and gives null. Any other value that is not a key of Rates, such as
            // two flags or-ed together, makes the indexer throw KeyNotFoundException.
            if (rate == 0) return null;
            var sampledRate = Rates[rate];
            // Synchro and Rate_off are answered from resources before the unit switch. Rate_off
            // has Time mode and Freq 0, so without its check it would print as "1 s" in ms and "0
            // Hz" in Hz.
            if (sampledRate.Mode == SamplingModeTypes.Synchro) return Resources.strSync;
            if (rate == SamplingRateTypesLog.Rate_off) return Resources.strOff;

            uint value;
            string unit;
            switch (unitType)
            {
                case RateUnitTypes.ms:
                    // The divisions run in uint before the double conversion; every table
                    // frequency divides evenly. Examples: Freq 200000 gives 1000000 / 200000 = 5,
                    // shown as "5 µs"; Freq 200 gives 1000 / 200 = 5, shown as "5 ms"; Freq 1
                    // falls to the last branch, shown as "1 s".
                    value = (uint)(sampledRate.Freq > 1000 ? 1000 * 1000 / sampledRate.Freq : sampledRate.Freq > 1 ? 1000 / sampledRate.Freq : 1D);
                    unit = sampledRate.Freq > 1000 ? "µs" : sampledRate.Freq > 1 ? "ms" : "s";
                    break;
                case RateUnitTypes.Hz:
                    // The boundaries are inclusive here, unlike the ms case. For example, 1000000
                    // gives "1 MHz", 500000 gives "500 kHz", 1000 gives "1 kHz" and 100 gives "100
                    // Hz".
                    value = sampledRate.Freq >= 1000 * 1000 ? sampledRate.Freq / (1000 * 1000) : sampledRate.Freq >= 1000 ? sampledRate.Freq / 1000 : sampledRate.Freq;
                    unit = sampledRate.Freq >= 1000 * 1000 ? "MHz" : sampledRate.Freq >= 1000 ? "kHz" : "Hz";
                    break;
                default:
                    throw new NotSupportedException(string.Format("{0}", unitType));
            }
            // Value and unit are joined with one space, for example "10 ms". The name lookups
            // below strip that space before they compare.
            return string.Format("{0} {1}", value, unit);
        }

        /// <summary>
        /// Returns 0 for a rate missing from the table and for Rate_off. Other rates are computed
        /// by mode, and an unknown mode throws.
        /// </summary>
        public static double GetKbPerSecRate(SamplingRateTypesLog rate, uint payLoad, double overhead, int? meanEngineSpeed, int? synchrosPerRotation)
        {
            SamplingRate sr;
            if (!Rates.TryGetValue(rate, out sr) || SamplingRateTypesLog.Rate_off == rate) return 0;
            switch (sr.Mode)
            {
                case SamplingModeTypes.Time:
                    // Time mode scales the payload by Freq / 1000 and adds the overhead / 1000
                    // once. For example, Freq 100, payload 8 and overhead 4 give 0.1 × 8 + 0.004 =
                    // 0.804.
                    return (sr.Freq / 1000.0) * payLoad + (overhead / 1000.0);
                case SamplingModeTypes.Synchro:
                    var kbPerSec = 0d;
                    // A missing or non-positive engine speed or synchro count leaves the result at
                    // 0 and avoids a division by zero.
                    if (meanEngineSpeed != null && meanEngineSpeed > 0 && synchrosPerRotation != null && synchrosPerRotation > 0)
                    {
                        // Trace with 6000 rpm, 2 synchros and Freq 1: 6000 / 60 × 2 / 1 = 200,
                        // then 1000 / 200 = 5. The next line then gives 1 / 5 × (payload +
                        // overhead), so payload 8 and overhead 4 give 2.4.
                        var updatesPerSec = 1000d / ((((meanEngineSpeed.Value / 60d) * synchrosPerRotation.Value) / sr.Freq));
                        kbPerSec = 1d / updatesPerSec * (payLoad + overhead);
                    }
                    return kbPerSec;
                default:
                    throw new NotSupportedException(string.Format("{0}", sr.Mode));
            }
        }

        public static double GetFrequency(SamplingRateTypesLog rate, int? engineSpeed, int? synchrosPerRotation)
        {
            SamplingRate sr;
            // Unlike getRate, a rate missing from the table returns 1 here instead of throwing.
            if (!Rates.TryGetValue(rate, out sr)) return 1; // should actually never happen
            switch (sr.Mode)
            {
                case SamplingModeTypes.Time:
                    // Time mode returns the stored events per second unchanged, for example 100
                    // for Rate_10_ms.
                    return sr.Freq;
                case SamplingModeTypes.Synchro:
                    // Unlike GetKbPerSecRate, nothing is checked here. A null speed converts to 0,
                    // which gives a frequency of 0. For example, 6000 rpm with 2 synchros and Freq
                    // 1 gives 100 × 2 / 1 = 200.
                    return Convert.ToDouble(engineSpeed) / 60d * Convert.ToDouble(synchrosPerRotation) / sr.Freq;
                default:
                    throw new NotSupportedException(string.Format("{0}", sr.Mode));
            }
        }

        /// <summary>
        /// This is the Freq of getRate, so it throws for the same keys as getRate.
        /// </summary>
        public static uint GetRateFreq(SamplingRateTypesLog rate)
        {
            return getRate(rate).Freq;
        }

        public static SamplingRate getRate(SamplingRateTypesLog rateType)
        {
            // The indexer throws KeyNotFoundException for 0, for combined flags and for any other
            // value that is not a table key.
            return Rates[rateType];
        }

        public static SamplingRate getSamplingRate(String name)
        {
            if (!String.IsNullOrEmpty(name))
            {
                // Spaces and underscores are removed, and then the case-sensitive "segsync" is
                // turned into "sync". For example, "10_ms" becomes "10ms", and "1 segsync" becomes
                // "1sync".
                var cleanedName = name.Replace(" ", string.Empty).Replace("_", string.Empty).Replace("segsync", "sync");
                foreach (var sr in Rates.Values)
                {
                    // The match is against Name, so it depends on the current unit setting. Under
                    // ms, "10ms" matches Rate_10_ms, but "100Hz" matches nothing. Values are
                    // walked in ascending key order, and the first match wins.
                    if (string.Equals(sr.Name.Replace(" ", string.Empty), cleanedName, StringComparison.CurrentCultureIgnoreCase))
                        return sr;
                }
            }
            // Null, empty and unmatched names fall back to Rate_10_ms without any signal to the
            // caller; the overload below reports this fallback.
            return getRate(SamplingRateTypesLog.Rate_10_ms);
        }

        public static SamplingRate getSamplingRateRegardlessOfUnit(String name, out bool isDefault)
        {
            if (!String.IsNullOrEmpty(name))
            {
                // No "segsync" replacement is made here, unlike getSamplingRate.
                var cleanedName = name.Replace(" ", string.Empty).Replace("_", string.Empty);
                foreach (var sr in Rates.Values)
                {
                    // Both spellings are accepted whatever the setting, for example "1000ms"…
                    // rather "1s" or "1Hz" for Rate_1000_ms, and "1ms" or "1kHz" for Rate_1_ms.
                    // The ms and Hz names of one entry never equal those of another, so the order
                    // of the walk does not matter.
                    if (string.Equals(sr.NameMs.Replace(" ", string.Empty), cleanedName, StringComparison.CurrentCultureIgnoreCase)
                        || string.Equals(sr.NameHz.Replace(" ", string.Empty), cleanedName, StringComparison.CurrentCultureIgnoreCase))
                    {
                        isDefault = false;
                        return sr;
                    }
                }
            }
            // isDefault is true only when this Rate_10_ms fallback is used.
            isDefault = true;
            return getRate(SamplingRateTypesLog.Rate_10_ms);
        }

        public static SamplingRateTypesLog getSamplingRateType(String name)
        {
            // This never throws for unknown names, because getSamplingRate falls back to
            // Rate_10_ms.
            return getSamplingRate(name).Type;
        }

        public static List<SamplingRate> getCompatibleRates(IEnumerable<SamplingRate> availableRates, SamplingRate masterRate)
        {
            var rateList = new List<SamplingRate>();
            foreach (var sr in availableRates)
            {
                // The mode is tested first, so Rate_off, which has Time mode, is never listed for
                // a Synchro master. A Rate_off master, on the other hand, accepts every Time rate.
                if (sr.Mode == masterRate.Mode)
                {
                    //special handling in case of: the "off" sampling type (Freq == 0)
                    if (sr.Freq == 0 || masterRate.Freq == 0)
                    {
                        rateList.Add(sr);
                        continue;
                    }

                    // The larger frequency must be a multiple of the smaller. For a master of 50
                    // Hz (20 ms), 200 Hz passes because 200 % 50 = 0, but 20 Hz (50 ms) fails
                    // because 50 % 20 = 10.
                    uint rest = (sr.Freq >= masterRate.Freq) ? sr.Freq % masterRate.Freq : masterRate.Freq % sr.Freq;
                    if (rest == 0)
                    {
                        rateList.Add(sr);
                    }
                }
            }
            return rateList;
        }

        public static List<String> getCompatibleSamplingRateSubset(List<String> rateNames, String masterRateName)
        {
            SamplingRateTypesLog rates = 0;
            var masterRate = getSamplingRate(masterRateName);
            // A master faster than 1 ms (above 1000 Hz) reduces the result to the off entry alone.
            // A master name that cannot be resolved is treated as 10 ms.
            if (masterRate.Freq > 1000)
            {
                rates = SamplingRateTypesLog.Rate_off;
            }
            else
            {
                foreach (var rateName in rateNames)
                {
                    var sr = getSamplingRate(rateName);
                    // Unlike getCompatibleRates, this branch does not compare modes. An off entry
                    // is kept even for a synchro master, and with an off master every resolvable
                    // name is kept, sync included.
                    if (sr.Freq == 0 || masterRate.Freq == 0)
                    {
                        //special handling in case of: the "off" sampling type (Freq == 0)
                        rates = rates | sr.Type;
                    }
                    else if (sr.Freq <= 1000 && masterRate.Freq > 0)
                    {
                        // Candidates above 1000 Hz are skipped before this point. Trace with
                        // master "20 ms" (50 Hz): "10 ms" passes because 100 % 50 = 0, while "50
                        // ms" fails because 50 % 20 = 10.
                        if (sr.Mode == masterRate.Mode)
                        {
                            uint rest = (sr.Freq >= masterRate.Freq) ? sr.Freq % masterRate.Freq : masterRate.Freq % sr.Freq;
                            if (rest == 0)
                            {
                                rates = rates | sr.Type;
                            }
                        }
                    }
                }
            }

            // The result is gathered as or-ed flags, so duplicate or equivalent input names appear
            // once. The names come back in enum order, spelled in the current unit, and not in
            // input order.
            return ToStringList(rates);
        }

        public static List<String> ToStringList(SamplingRateTypesLog rates)
        {
            var list = new List<String>();
            // The loop doubles a single bit from Rate_off up to Rate_1_sync. Every bit in that
            // range must be a table key, or getRate throws. Bits outside the range are ignored,
            // and 0 gives an empty list.
            for (var rate = SamplingRateTypesLog.Rate_off; rate <= SamplingRateTypesLog.Rate_1_sync; rate = (SamplingRateTypesLog)((uint)rate << 1))
            {
                if ((rate & rates) != 0)
                    list.Add(getRate(rate).Name);
            }
            return list;
        }

        public static SamplingRateTypesLog GetRecordingRate(uint frequency)
        {
            // A frequency of 0 maps to the synchro rate.
            if (frequency < 1) { return SamplingRateTypesLog.Rate_1_sync; }
            var currentValue = 1000 * 1000D;
            // Each pass covers one decade, starting at 1000000 Hz for Rate_1_us. A shift of 3 bits
            // moves to the next decade, and the loop ends after Rate_1000_ms at 1 Hz.
            for (var recordingRate = SamplingRateTypesLog.Rate_1_us; recordingRate < SamplingRateTypesLog.Rate_1_sync; recordingRate = (SamplingRateTypesLog)((uint)recordingRate << 3))
            {
                if (frequency == currentValue) { return recordingRate; }
                // Within a decade, one fifth of the value is two bits up and one half is one bit
                // up. Trace for 50 Hz: the decade reaches 100 at Rate_10_ms, and 100 / 2 = 50
                // returns Rate_10_ms << 1, which is Rate_20_ms.
                if (frequency == currentValue / 5) { return (SamplingRateTypesLog)((uint)recordingRate << 2); }
                if (frequency == currentValue / 2) { return (SamplingRateTypesLog)((uint)recordingRate << 1); }
                currentValue /= 10;
            }
            // Frequencies with no exact match, such as 3 or 300, map to Rate_10_ms.
            return SamplingRateTypesLog.Rate_10_ms;
        }

        #endregion // PUBLIC METHODS

        #region [ CONSTRUCTORS ]

        /// <summary>
        /// The constructor is private and is used only by the Rates initializer, so the table
        /// entries are the only instances. Freq is in events per second, for example 100 for 10 ms.
        /// Rate_1_sync has Freq 1 with Synchro mode, and Rate_off has Freq 0 with Time mode.
        /// </summary>
        private SamplingRate(SamplingRateTypesLog rateType)
        {
            Type = rateType;
            Mode = SamplingModeTypes.Time;
            switch (rateType)
            {
                case SamplingRateTypesLog.Rate_1_us:
                    Freq = 1000 * 1000;
                    break;
                case SamplingRateTypesLog.Rate_2_us:
                    Freq = 500 * 1000;
                    break;
                case SamplingRateTypesLog.Rate_5_us:
                    Freq = 200 * 1000;
                    break;
                case SamplingRateTypesLog.Rate_10_us:
                    Freq = 100 * 1000;
                    break;
                case SamplingRateTypesLog.Rate_20_us:
                    Freq = 50 * 1000;
                    break;
                case SamplingRateTypesLog.Rate_50_us:
                    Freq = 20 * 1000;
                    break;
                case SamplingRateTypesLog.Rate_100_us:
                    Freq = 10 * 1000;
                    break;
                case SamplingRateTypesLog.Rate_200_us:
                    Freq = 5 * 1000;
                    break;
                case SamplingRateTypesLog.Rate_500_us:
                    Freq = 2 * 1000;
                    break;
                case SamplingRateTypesLog.Rate_1_ms:
                    Freq = 1000;
                    break;
                case SamplingRateTypesLog.Rate_2_ms:
                    Freq = 500;
                    break;
                case SamplingRateTypesLog.Rate_5_ms:
                    Freq = 200;
                    break;
                case SamplingRateTypesLog.Rate_10_ms:
                    Freq = 100;
                    break;
                case SamplingRateTypesLog.Rate_20_ms:
                    Freq = 50;
                    break;
                case SamplingRateTypesLog.Rate_50_ms:
                    Freq = 20;
                    break;
                case SamplingRateTypesLog.Rate_100_ms:
                    Freq = 10;
                    break;
                case SamplingRateTypesLog.Rate_200_ms:
                    Freq = 5;
                    break;
                case SamplingRateTypesLog.Rate_500_ms:
                    Freq = 2;
                    break;
                case SamplingRateTypesLog.Rate_1000_ms:
                    Freq = 1;
                    break;
                case SamplingRateTypesLog.Rate_1_sync:
                    Freq = 1;
                    Mode = SamplingModeTypes.Synchro;
                    break;
                case SamplingRateTypesLog.Rate_off:
                    Freq = 0;
                    break;
                default:
                    throw new NotSupportedException(string.Format("{0}", rateType));
            }
        }

        #endregion // CONSTRUCTORS

        #region [ PRIVATE FIELDS ]

        /// <summary>
        /// Twenty-one entries are built at type initialisation. SortedDictionary keeps them in
        /// ascending enum order, and that order decides the first match in the name lookups.
        /// </summary>
        private static readonly SortedDictionary<SamplingRateTypesLog, SamplingRate> Rates = new SortedDictionary<SamplingRateTypesLog, SamplingRate>
                                                                                            {
                                                                                                {SamplingRateTypesLog.Rate_off, new SamplingRate(SamplingRateTypesLog.Rate_off)},
                                                                                                {SamplingRateTypesLog.Rate_1_us, new SamplingRate(SamplingRateTypesLog.Rate_1_us)},
                                                                                                {SamplingRateTypesLog.Rate_2_us, new SamplingRate(SamplingRateTypesLog.Rate_2_us)},
                                                                                                {SamplingRateTypesLog.Rate_5_us, new SamplingRate(SamplingRateTypesLog.Rate_5_us)},
                                                                                                {SamplingRateTypesLog.Rate_10_us, new SamplingRate(SamplingRateTypesLog.Rate_10_us)},
                                                                                                {SamplingRateTypesLog.Rate_20_us, new SamplingRate(SamplingRateTypesLog.Rate_20_us)},
                                                                                                {SamplingRateTypesLog.Rate_50_us, new SamplingRate(SamplingRateTypesLog.Rate_50_us)},
                                                                                                {SamplingRateTypesLog.Rate_100_us, new SamplingRate(SamplingRateTypesLog.Rate_100_us)},
                                                                                                {SamplingRateTypesLog.Rate_200_us, new SamplingRate(SamplingRateTypesLog.Rate_200_us)},
                                                                                                {SamplingRateTypesLog.Rate_500_us, new SamplingRate(SamplingRateTypesLog.Rate_500_us)},
                                                                                                {SamplingRateTypesLog.Rate_1_ms, new SamplingRate(SamplingRateTypesLog.Rate_1_ms)},
                                                                                                {SamplingRateTypesLog.Rate_2_ms, new SamplingRate(SamplingRateTypesLog.Rate_2_ms)},
                                                                                                {SamplingRateTypesLog.Rate_5_ms, new SamplingRate(SamplingRateTypesLog.Rate_5_ms)},
                                                                                                {SamplingRateTypesLog.Rate_10_ms, new SamplingRate(SamplingRateTypesLog.Rate_10_ms)},
                                                                                                {SamplingRateTypesLog.Rate_20_ms, new SamplingRate(SamplingRateTypesLog.Rate_20_ms)},
                                                                                                {SamplingRateTypesLog.Rate_50_ms, new SamplingRate(SamplingRateTypesLog.Rate_50_ms)},
                                                                                                {SamplingRateTypesLog.Rate_100_ms, new SamplingRate(SamplingRateTypesLog.Rate_100_ms)},
                                                                                                {SamplingRateTypesLog.Rate_200_ms, new SamplingRate(SamplingRateTypesLog.Rate_200_ms)},
                                                                                                {SamplingRateTypesLog.Rate_500_ms, new SamplingRate(SamplingRateTypesLog.Rate_500_ms)},
                                                                                                {SamplingRateTypesLog.Rate_1000_ms, new SamplingRate(SamplingRateTypesLog.Rate_1000_ms)},
                                                                                                {SamplingRateTypesLog.Rate_1_sync, new SamplingRate(SamplingRateTypesLog.Rate_1_sync)}
                                                                                            };

        #endregion // PRIVATE FIELDS

        #region [ OVERRIDES ]

        public override String ToString()
        {
            // Because this returns Name, the text follows the current unit setting.
            return Name;
        }

        #endregion // OVERRIDES

        #region [ PUBLIC PROPERTIES ]

        /// <summary>
        /// name of index
        /// </summary>
        public String Name
        {
            get
            {
                // Name is not stored; it is recomputed from the unit setting on each read, so a
                // change of setting changes every name and what the name lookup will match.
                return toRateToString(Type);
            }
        }

        /// <summary>
        /// type of index
        /// </summary>
        public SamplingRateTypesLog Type { get; }


        /// <summary>
        /// mode of index
        /// </summary>
        public SamplingModeTypes Mode { get; }

        /// <summary>
        /// frequency
        /// </summary>
        public uint Freq { get; }

        #endregion // PUBLIC PROPERTIES

        #region [ PRIVATE PROPERTIES ]

        private String NameMs
        {
            get
            {
                // Name in ms units regardless of the setting, for example "1 s" for Rate_1000_ms.
                return toRateToString(Type, RateUnitTypes.ms);
            }
        }

        private String NameHz
        {
            get
            {
                // Name in Hz units regardless of the setting, for example "1 Hz" for Rate_1000_ms.
                return toRateToString(Type, RateUnitTypes.Hz);
            }
        }

        #endregion // PRIVATE PROPERTIES

    }
}
