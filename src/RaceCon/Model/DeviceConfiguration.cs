/*
 * Base for device configurations identified by an EPK string, which is also their text form.
 * Derived classes supply the measurement rate names and the raster frequency for each index.
 * GetPredefinedRecordingRate combines these: it checks a measurement's preset index against the
 * rate list, reads the frequency and maps it to a recording rate flag.
 */
using System.Collections.Generic;
using App;
using App.Properties;
using RaceCon.Common;

namespace RaceCon.Model
{
    /// <summary>
    /// This class is base class of all board configurations.
    /// </summary>
    public abstract class DeviceConfiguration
    {
        /// <summary>
        /// OptionalCMDs returns this same dictionary, so callers change it in place.
        /// </summary>
        protected Dictionary<uint, object> mOptionalCMDs = new Dictionary<uint, object>();

        /// <summary>
        /// This and mByteOrder are never set here; derived configurations assign them, and
        /// ChecksumType and ByteOrder read them.
        /// </summary>
        protected CalcChecksumType mChecksumType;

        protected ByteOrderType mByteOrder;

        /// <summary>
        /// Creates an instance of DeviceConfiguration.
        /// </summary>
        /// <param name="epk">The EPK.</param>
        protected DeviceConfiguration(string epk)
        {
            EPK = epk;
        }

        public string EPK { get; set; }

        public sPage RefPage { get; set; }

        public sPage WorkPage { get; set; }

        public Dictionary<uint, object> OptionalCMDs
        {
            get { return mOptionalCMDs; }
        }

        public ByteOrderType ByteOrder
        {
            get { return mByteOrder; }
        }

        public abstract uint GetRasterFrequency(int rasterIdx);

        public CalcChecksumType ChecksumType
        {
            get { return mChecksumType; }
        }

        public abstract string[] GetMeasurementRates();

        public abstract string GetMeasurementRateName(int index);

        public abstract string GetDesiredMeasurementRateName(int index);

        public abstract int GetIndexFromMeasurementRateName(string name);

        public virtual string[] GetMeasurementShortRates(bool allowNoSource)
        {
            return new string[0];
        }

        private static SamplingRateTypesLog GetRecordingRate(uint frequency)
        {
            // A frequency of 0 maps to Rate_1_sync.
            if (frequency < 1)
            {
                return SamplingRateTypesLog.Rate_1_sync;
            }
            else
            {
                double x = 1000000;
                SamplingRateTypesLog y = SamplingRateTypesLog.Rate_1_us;

                // Tries 1000000, 100000, 10000 and 1000 along with their fifths and halves,
                // shifting the flag by 3 per decade. For example, 200000 gives Rate_1_us shifted
                // by 1, and 5000 matches half of 10000 at shift 6+2 = 8.
                while (x >= 1000)
                {
                    if (frequency == x)
                    {
                        return y;
                    }

                    if (frequency == x/5)
                    {
                        return (SamplingRateTypesLog)((uint)y << 1);
                    }

                    if (frequency == x/2)
                    {
                        return (SamplingRateTypesLog)((uint)y << 2);
                    }

                    x = x/10;

                    y = (SamplingRateTypesLog)((uint)y << 3);
                }

                // Below 1000, only 1 has its own flag; every other unmatched frequency falls back
                // to Rate_10_ms.
                if (frequency == 1)
                {
                    return SamplingRateTypesLog.Rate_1000_ms;
                }
                else
                {
                    return SamplingRateTypesLog.Rate_10_ms;
                }
            }
        }

        public override string ToString()
        {
            return EPK;
        }

        public SamplingRateTypesLog GetPredefinedRecordingRate(A2LMeasurement measurement)
        {
            // GetMeasurementRates sets the valid index range, so GetRasterFrequency must accept
            // every index below its length. Out-of-range presets give Rate_10_ms.
            if (measurement.EventChannelPreset < 0 || measurement.EventChannelPreset >= GetMeasurementRates().Length)
            {
                return SamplingRateTypesLog.Rate_10_ms;
            }

            uint period = GetRasterFrequency(measurement.EventChannelPreset);
            return GetRecordingRate(period);
        }
    }
}
