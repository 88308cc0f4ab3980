using System;
using System.Collections.Generic;
using System.Linq;
using RaceCon.Model;
using static RaceCon.A2L.CCPConfiguration.ScalingUnit;

namespace RaceCon.A2L {
    /// <summary>
    /// Abstract base class to handle a specific ECU configuration.
    /// Implementation depends on the media type (CCP, XCP, BypassCCP, ...)
    /// </summary>
    public abstract class DeviceConfiguration {
        #region Properties

        /// <summary>
        /// Electronic Part Number
        /// </summary>
        public string EPK { get; internal set; }

        /// <summary>
        /// Page type related to ECU reference addresses (e.g. ECU_ADDRESS)
        /// </summary>
        public sPage RefPage { get; set; }

        /// <summary>
        /// Page type related to ECU working addresses (e.g. ADDR_TYPE_DIRECT)
        /// </summary>
        public sPage WorkPage { get; set; }

        /// <summary>
        /// Data byte sequence
        /// </summary>
        public ByteOrders ByteOrder { get; protected internal set; }

        /// <summary>
        /// CCP checksum calculation mode
        /// https://www.asam.net/standards/detail/ccp/wiki/#subitem_343
        /// </summary>
        public CalcChecksumType ChecksumType { get; protected internal set; } = CalcChecksumType.ADD_12;

        /// <summary>
        /// Indicates the measurement transmission media, e.g. CCP on CAN
        /// </summary>
        public MediaTypes Media { get; internal set; }

        /// <summary>
        /// Maximal bus load in per mille
        /// </summary>
        public uint MaxBusLoad { get; internal set; } = uint.MaxValue;
        #endregion

        /// <summary>
        /// Bit 31 marks a CAN identifier as an extended 29-bit frame. It must be masked off (id
        /// &amp; ~flag) before the raw id is shown or sent.
        /// </summary>
        protected internal uint ExCANIdFlag = 0x1u << 31;   //!< Message is an extended CAN frame / message
        
        protected internal string ExStr = "(x)";    //!< format variable to indicate extended CAN frame

        /// <summary>
        /// The set is shared, not copied, by the copy constructor, so adding to a copy's set also
        /// changes the source's set.
        /// </summary>
        public readonly HashSet<byte> OptionalCMDs = new HashSet<byte>();

        public override string ToString() => EPK;

        /// <summary>
        /// The default returns an empty list. Subclasses that have measurement sources override it.
        /// </summary>
        public virtual IList<string> GetMeasurementShortRates(bool allowNoSource) {
            return new string[0];
        }

        public abstract string GetDesiredMeasurementRateShortName(int index, bool allowNoSource);
        public abstract int GetIndexFromMeasurementRateShortName(string shortName);
        public abstract uint GetRasterFrequency(int rasterIdx);
        public abstract uint GetRasterFrequencyEvtChn(int evtChn);
        public abstract IList<string> GetMeasurementRates();
        public abstract string GetMeasurementRateName(int index);
        public abstract string GetDesiredMeasurementRateName(int index);
        public abstract int GetIndexFromMeasurementRateName(string name);

        /// <summary>
        /// Returns the first raster index whose frequency equals the given value exactly, or -1 if
        /// none matches or there are no rates. Ranges over MeasurementRatesCount, so a subclass
        /// reporting 0 never calls GetRasterFrequency.
        /// </summary>
        public int GetIndexFromMeasurementFrequency(uint frequency) {
            return Enumerable.Range(0, MeasurementRatesCount).Select(i => (int?)i).FirstOrDefault(i => GetRasterFrequency(i.Value) == frequency) ?? -1;
        }

        #region Protected constructors
        protected internal DeviceConfiguration(string epk) {
            EPK = epk;
        }
        /// <summary>
        /// Shallow copy constructor
        /// </summary>
        /// <param name="src">Valid instance</param>
        protected internal DeviceConfiguration(DeviceConfiguration src) {
            EPK = src.EPK;
            ByteOrder = src.ByteOrder;
            ChecksumType = src.ChecksumType;
            OptionalCMDs = src.OptionalCMDs;
            RefPage = src.RefPage;
            WorkPage = src.WorkPage;
            Media = src.Media;
            MaxBusLoad = src.MaxBusLoad;
        }
        #endregion

        /// <summary>
        /// Get a string representation of the configured media,
        /// which can be used e.g. in dialogs to set up the logging.
        /// </summary>
        /// <returns></returns>
        public abstract string ToMasterMediaString();

        protected abstract int MeasurementRatesCount { get; }
    }
}
