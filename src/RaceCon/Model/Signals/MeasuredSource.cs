/*
 * Keeps a per-source list of timestamped raw samples that derived types fill through AddSample and
 * Add2HistoryValue, and that readers such as getValue, GetHistoryValues and isMeasuredValueValid
 * take under lock(this). Samples flagged as master set a clock shared statically by every source,
 * and the other samples are shifted onto that clock when they drift too far from it. The rate
 * properties turn rate indexes into names through the device configuration, and changing the
 * desired rate of a source that is being measured asks the controller to redistribute
 * measurements.
 */
using RaceCon.A2L;
using RaceCon.Common;
using RaceCon.DeviceLayer;
using RaceCon.GuiLayer;
using RaceCon.Model.MeasurementElements;
using RaceCon.Model.Devices;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Linq;

namespace RaceCon.Model.Signals
{
    /// <summary>Base class of all measured sources (signals, characteristics)</summary>
    public abstract class MeasuredSource : BoxElement, IMeasurement
    {
        #region variables
        /// <summary>
        /// Milliseconds of GetTickCount64 for which the last master timestamp still counts as
        /// current when a non-master sample is aligned to it.
        /// </summary>
        private const int ValidMasterTimestampRange = 120;
        /// <summary>
        /// Largest gap in milliseconds allowed between an offset-adjusted non-master time and the
        /// master time before the offset is computed again.
        /// </summary>
        private const double NonMasterDiffRangeAllowed = 200;
        private protected HistoryValues mHistoryValues;
        protected int mActualMeasurementRate = -1;
        protected int mDesiredMeasurementRate = -1;

        /// <summary>
        /// Static, so a master sample from any source steers how every other source aligns its
        /// non-master samples.
        /// </summary>
        static long LastMasterTimeSet;
        static DateTime CurrentMasterTime = DateTime.MinValue;
        /// <summary>
        /// Per-instance shift added to each non-master timestamp; it stays zero until the first
        /// re-anchor in Add2HistoryValue.
        /// </summary>
        TimeSpan CurrentTimeOffset;
        /// <summary>
        /// Capacity of the history list; UpdateHistorySize sets it to 1 or 10000.
        /// </summary>
        internal int allowedHVCount = 1;
        /// <summary>
        /// Volatile because GetSampleCounter and ResetSampleCounter read and write it without
        /// taking the lock.
        /// </summary>
        volatile uint SampleCounter = 0;
        #endregion

        #region construction

        protected MeasuredSource()
            : base()
        {
        }

        protected MeasuredSource(bool doNotCreateId)
            : base(doNotCreateId)
        {
        }

        #endregion construction

        /// <summary>Gets the address of the variable and the pid value.</summary>
        /// <param name="adr">The address.</param>
        /// <param name="pid">The pid.</param>
        /// <param name="ecu">The ECU.</param>
        internal void GetAddressAndPid(out uint adr, out int pid, out Ecu ecu)
        {
            ecu = getDevice() as Ecu;
            GetAddressAndPid(ecu, out adr, out pid);
        }

        /// <summary>
        /// pid is MsiType cast to byte, or 0 with no ECU; a nonzero pid masks the address with
        /// mAdrPIDMask, while pid 0 returns Address unchanged.
        /// </summary>
        internal void GetAddressAndPid(Ecu ecu, out uint adr, out int pid)
        {
            pid = (byte)(ecu?.MsiType ?? 0);
            adr = Address;
            if (pid > 0)
            {
                adr = adr & mAdrPIDMask;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public abstract uint Address { get; set; }

        [XmlIgnore]
        [Filter]
        [Description("The unit of the channels value."), DisplayName("Physical unit"), Category("Channel properties")]
        public abstract string Unit { get; set; }

        /// <inheritdoc />
        public abstract uint getDataWidthInBytes();

        [XmlIgnore]
        [Filter]
        [Category("Channel properties")]
        [DisplayName("Physical minimum"), Description("The physical minimum value of the channel.")]
        public abstract double Min { get; set; }

        [XmlIgnore]
        [Filter]
        [Category("Channel properties")]
        [DisplayName("Physical maximum"), Description("The physical maximum value of the channel.")]
        public abstract double Max { get; set; }

        /// <inheritdoc />
        public abstract MeasurementStartMode getMode();

        /// <param name="changeEndianess">True to change endianess.</param>
        internal abstract double AddSample(byte[] data, ref int offset, bool changeEndianess, ref DateTime ts, bool isMasterTimestamp = false);

        [DefaultValue(-1)]
        [System.ComponentModel.Browsable(false)]
        public virtual int DesiredMeasurementRate
        {
            get { return mDesiredMeasurementRate; }
            set
            {
                // When SetValue returns true nothing else happens; otherwise redistribution runs
                // only if the source already has an actual rate of 0 or more and its controller is
                // an IMeasuringDeviceController.
                if (SetValue(ref mDesiredMeasurementRate, value))
                    return;
                if (mActualMeasurementRate > -1 && GetDeviceController() is IMeasuringDeviceController s)
                    s.redistributeMeasurements();
            }
        }

        [XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        [Category("Channel Measurement")]
        public int ActualMeasurementRate
        {
            get { return mActualMeasurementRate; }
            set
            {
                // Returning early on an equal value avoids a change notification when nothing
                // changed.
                if (mActualMeasurementRate == value)
                    return;
                mActualMeasurementRate = value;
                changedBoxElementValueNoDB(this);
            }
        }

        [XmlIgnore]
        [Filter]
        [ReadOnly(true)]
        [Category("Channel Measurement")]
        [DisplayName("Default measurement rate"), Description("The default measurement rate of the channel. If the value is \"not set\" the value will be filled anywhere to a free measurement container.")]
        public string DesiredMeasurementRateStr
        {
            get
            {
                var deviceConfig = GetDeviceConfiguration();
                if (deviceConfig == null)
                    return string.Empty;
                return deviceConfig.GetDesiredMeasurementRateName(DesiredMeasurementRate);
            }
            set
            {
                var deviceConfig = GetDeviceConfiguration();
                // Without a device configuration the setter does nothing; otherwise the name is
                // turned back into a rate index.
                if (deviceConfig != null)
                    this.DesiredMeasurementRate = deviceConfig.GetIndexFromMeasurementRateName(value);
            }
        }

        [XmlIgnore]
        [ReadOnly(true)]
        [DisplayName("Actual measurement rate"), Description("The actual measurement rate of the channel. Only valid if the value is currently measured online.")]
        public virtual string ActualMeasurementRateStr
        {
            get
            {
                var deviceConfig = GetDeviceConfiguration();
                if (deviceConfig == null)
                    return App.Properties.Resources.strNoMeasuringMediaDefined;

                return deviceConfig.GetMeasurementRateName(mActualMeasurementRate);
            }
        }

        /// <summary>
        /// Needs at least one element; the first one's measuring device supplies the rate list, and
        /// any later element that is not a MeasuredSource gives an empty list.
        /// </summary>
        public static IList<string> getAvailableMeasurementRates(IList<BoxElement> elements)
        {
            DeviceConfiguration deviceConfiguration = elements[0].GetMeasuringDevice()?.GetDeviceConfiguration();
            if (deviceConfiguration == null)
                return new List<string>();
            List<string> availableMeasurementRates = new List<string>(deviceConfiguration.GetMeasurementRates());
            for (int i = elements.Count - 1; i >= 1; i--)
                if (elements[i] is MeasuredSource ms)
                {
                    IList<string> measurementRates = deviceConfiguration.GetMeasurementRates();
                    for (int j = measurementRates.Count - 1; j >= 0; j--)
                        if (!availableMeasurementRates.Contains(measurementRates[j]))
                            availableMeasurementRates.Remove(measurementRates[j]);
                }
                else
                    return new List<string>();
            return availableMeasurementRates;
        }

        public static List<string> getAvailableMeasurementShortRates(BoxElement[] elements)
        {
            // The first element's device must be a MasterDeviceBase with a configuration, else the
            // result is empty; the "not set" entry is put in front of the short rates.
            var mdb = elements[0].getDevice() as MasterDeviceBase;
            if (mdb == null)
                return new List<string>();
            DeviceConfiguration deviceConfiguration = mdb.GetDeviceConfiguration();
            if (deviceConfiguration == null)
                return new List<string>();
            List<string> availableMeasurementRates = new List<string>(deviceConfiguration.GetMeasurementShortRates(false));
            for (int i = elements.Length - 1; i >= 1; i--)
                if (elements[i] is MeasuredSource ms)
                {
                    IList<string> measurementRates = deviceConfiguration.GetMeasurementShortRates(false);
                    for (int j = measurementRates.Count - 1; j >= 0; j--)
                        if (!availableMeasurementRates.Contains(measurementRates[j]))
                            availableMeasurementRates.Remove(measurementRates[j]);
                }
                else
                    return new List<string>();
            availableMeasurementRates.Insert(0, App.Properties.Resources.strNotSet);
            return availableMeasurementRates;
        }

        public byte GetAddressExtension() => 0;

        /// <inheritdoc />
        public virtual bool isMeasuredValueValid()
        {
            // Valid only when a rate is assigned, the device is connected and at least one sample
            // has been stored.
            if (mActualMeasurementRate < 0)
                return false;

            var d = getDevice();
            if (d == null || d.ConnectionState != ConnectionState.Connected)
                return false;

            lock (this)
            {
                return mHistoryValues?.Count > 0;
            }
        }

        internal void UpdateHistorySize()
        {
            // Only sources shown in a chart or used by a macro keep 10000 samples; all others keep
            // just the newest one.
            allowedHVCount = LinkedElements.Any(e => e.Parent is MeasurementZGChartElement || e.Parent is MacroAction) ? 10000 : 1;
        }

        private protected void Add2HistoryValue(double value, ref DateTime timeStamp, bool isMasterTimestamp = false)
        {
            lock (this)
            {
                // Works on a copy and writes the final time back through timeStamp at the end, so
                // the caller sees the aligned time.
                DateTime t = timeStamp;
                if (mHistoryValues == null)
                    mHistoryValues = new HistoryValues();
                long current = (long)Kernel32Imports.GetTickCount64();
                if (isMasterTimestamp)
                {
                    // The shared master time only moves forward, so an older master sample keeps
                    // it where it is but still refreshes LastMasterTimeSet.
                    CurrentMasterTime = timeStamp > CurrentMasterTime ? timeStamp : CurrentMasterTime;
                    LastMasterTimeSet = current;
                }
                else
                {
                    t = t.Add(CurrentTimeOffset);
                    // Alignment is checked only while a master sample arrived less than 120 ms
                    // ago.
                    if (current - LastMasterTimeSet < ValidMasterTimestampRange)
                    {
                        // Example: master 00.500 s, raw 05.000 s, offset 0 gives a gap of 4500 ms,
                        // so the offset becomes -4.5 s and t becomes 00.500 s; a later raw 05.100
                        // s then maps to 00.600 s, a 100 ms gap, and is kept.
                        if (Math.Abs(t.Subtract(CurrentMasterTime).TotalMilliseconds) > NonMasterDiffRangeAllowed)
                        {
                            CurrentTimeOffset = CurrentMasterTime.Subtract(timeStamp);
                            t = CurrentMasterTime;
                        }
                    }
                    // A non-master sample older than the last stored one is dropped and timeStamp
                    // stays unchanged; master samples skip this check.
                    if (mHistoryValues.Count > 0 && mHistoryValues[mHistoryValues.Count - 1].Time > t)
                        return;
                }
                {
                    // With capacity 1 the list is cleared before each add, so it holds one value;
                    // with capacity 10000 it drops the oldest 3000 when full, leaving 7000 before
                    // the add.
                    if (mHistoryValues.Count >= allowedHVCount)
                    {
                        if (mHistoryValues.Count > 3000)
                            mHistoryValues.RemoveRange(0, 3000);
                        else
                            mHistoryValues.Clear();
                    }
                    mHistoryValues.Add(new HistoryValue(t, value));
                    SampleCounter++;
                }
                timeStamp = t;
            }
        }

        /// <inheritdoc />
        public double getValue(bool asPhysical = true)
        {
            double d = 0;
            lock (this)
            {
                // Reads the newest raw value, or 0 when there are no samples, under the lock; the
                // physical conversion runs after the lock is released.
                d = (mHistoryValues?.Count > 0) ? mHistoryValues[mHistoryValues.Count - 1].Value : 0.0;
            }
            if (!asPhysical)
                return d;
            return toPhysical(d);
        }

        /// <summary>
        /// Gets the sample counter of gathered measurement data
        /// </summary>
        /// <returns></returns>
        public uint GetSampleCounter()
        {
            // Counts each stored sample; dropped samples are not counted.
            return SampleCounter;
        }

        /// <summary>
        /// Resets the sample counter of gathered measurement data.
        /// </summary>
        public void ResetSampleCounter()
        {
            SampleCounter = 0;
        }

        /// <inheritdoc />
        public HistoryValue[] GetHistoryValues(bool asPhysical, DateTime fromKey)
        {
            HistoryValue[] result = new HistoryValue[0];
            lock (this)
            {
                if (mHistoryValues == null)
                    return result;
                // The list itself is passed as comparer; DateTime.MinValue, or a key with no exact
                // match, yields a negative index, so the whole list is returned.
                int index = fromKey > DateTime.MinValue ? mHistoryValues.BinarySearch(new HistoryValue(fromKey, 0), mHistoryValues) : -1;
                if (index >= 0 && index < mHistoryValues.Count)
                {
                    // When the key matches the newest sample there is nothing newer, so the result
                    // is empty.
                    if (index == mHistoryValues.Count - 1)
                        return result;
                    result = new HistoryValue[mHistoryValues.Count - (index + 1)];
                    mHistoryValues.CopyTo(index + 1, result, 0, result.Length);
                }
                else
                    result = mHistoryValues.ToArray();
            }
            if (asPhysical) //-> convert to physical
            {
                // Conversion runs on the returned array outside the lock.
                for (int i = result.Length - 1; i >= 0; i--)
                    result[i].Value = toPhysical(result[i].Value);
            }
            return result;
        }

        /// <inheritdoc />
        public HistoryValue[] GetHistoryValues(bool asPhysical)
        {
            return GetHistoryValues(asPhysical, DateTime.MinValue);
        }

        /// <inheritdoc />
        public DateTime GetOldestHistoricValue()
        {
            lock (this)
            {
                // Returns DateTime.MinValue when no samples exist yet.
                return (mHistoryValues?.Count > 0) ? mHistoryValues[0].Time : DateTime.MinValue;
            }
        }
    }
}
