using System.Collections.Generic;
using System.Linq;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;

namespace RaceCon.Model
{
    /// <summary>
    /// Class of a measurement reference dictionary of <see cref="RaceCon.Model.Devices.Device"/> measurements that
    /// have a dummy profile or normal profile as start mode. 
    /// </summary>
    public sealed class MeasurementRefDict
    {
        /// <summary>
        ///  Data structure that holds the reference count and the measurement rate
        /// </summary>
        private sealed class RefAndRateValue
        {
            /// <summary>
            /// Number of add calls not yet matched by a remove; the entry is dropped when it falls
            /// below 1.
            /// </summary>
            internal int RefCount;
            internal int MeasRate;

            /// <summary>
            /// The reference count starts at 0; add increments it right after construction, so a
            /// new entry holds 1.
            /// </summary>
            internal RefAndRateValue(int measRate)
            {
                MeasRate = measRate;
            }
        }

        private readonly Dictionary<IMeasurement, RefAndRateValue> mRefDict = new Dictionary<IMeasurement, RefAndRateValue>();

        /// <summary>
        /// Gets the number of entries in this class
        /// </summary>
        public int Count
        {
            get { return mRefDict.Count; }
        }


        /// <summary>
        /// Gets all measurements which are currently hold by this class.
        /// </summary>
        public IEnumerable<IMeasurement> Measurements
        {
            get
            {
                lock (mRefDict)
                {
                    // Returns a copy so callers can enumerate while other threads add or remove
                    // entries under the lock.
                    return mRefDict.Keys.ToList();
                }
            }
        }

        /// <summary>
        /// Change the measurement rate of the measurement
        /// </summary>
        /// <param name="channel">the channel which should get a new measurement rate</param>
        /// <param name="newMeasRate">the new measurement rate</param>
        public void changeMeasRate(IMeasurement channel, int newMeasRate)
        {
            lock (mRefDict)
            {
                // Unknown channels are ignored; a rate is only kept for measurements already
                // referenced through add.
                if (!mRefDict.TryGetValue(channel, out var val))
                {
                    return;
                }

                val.MeasRate = newMeasRate;
            }
        }

        /// <summary>
        /// Only measurements in automatic start mode are counted; any other mode returns false and
        /// leaves the dictionary unchanged.
        /// </summary>
        public bool add(MeasChannelAndRate measAndRate)
        {
            if (measAndRate.Measurement.getMode() != MeasurementStartMode.StartAutomatic)
            {
                return false;
            }

            lock (mRefDict)
            {
                bool rateChanged = true;
                // A first add creates the entry with the given rate, and the method returns true.
                if (!mRefDict.TryGetValue(measAndRate.Measurement, out var val))
                {
                    mRefDict[measAndRate.Measurement] = val = new RefAndRateValue(measAndRate.MeasRate);
                }
                else
                {
                    // For an existing entry the result is true when the new rate differs from the stored
                    // one; the stored rate is overwritten either way.
                    rateChanged = val.MeasRate != measAndRate.MeasRate;
                    val.MeasRate = measAndRate.MeasRate;
                }

                val.RefCount++;

                return rateChanged;
            }
        }

        /// <summary>Decreases the reference count of a specified measurement object
        /// and remove the measurement object when the reference count reached its minimum 
        /// </summary>
        /// <param name="measurement">The measurement object</param>
        /// <returns>true when the object was removed because the reference count reached its minimum</returns>
        public bool remove(IMeasurement measurement)
        {
            lock (mRefDict)
            {
                // Removing an unknown measurement is a no-op and never drives a count negative.
                if (!mRefDict.TryGetValue(measurement, out var val))
                {
                    return false;
                }

                val.RefCount--;

                //when reference counter reached zero remove it from the dictionary
                if (val.RefCount >= 1)
                {
                    return false;
                }

                mRefDict.Remove(measurement);
                return true;
            }
        }

        public int getMeasRate(IMeasurement channel)
        {
            lock (mRefDict)
            {
                // -1 marks a channel that is not in the dictionary, which can also happen when
                // another thread removed it after it was listed.
                return mRefDict.TryGetValue(channel, out var val) ? val.MeasRate : -1;
            }
        }

        /// <summary>
        /// Only Channel keys whose measuring device is this exact instance are returned; equality
        /// by value is not enough.
        /// </summary>
        public IDictionary<Channel, int> GetMeasuredChannels(IDevice device)
        {
            lock (mRefDict)
            {
                Dictionary<Channel, int> res = new Dictionary<Channel, int>();
                foreach (var keyVal in mRefDict)
                {
                    if (!(keyVal.Key is Channel c) ||
                         !ReferenceEquals(c.GetMeasuringDevice(), device))
                    {
                        continue;
                    }

                    res[c] = keyVal.Value.MeasRate;
                }

                return res;
            }
        }

        /// <summary>
        /// Resets the dictionary
        /// </summary>
        public void Clear()
        {
            lock (mRefDict)
            {
                mRefDict.Clear();
            }
        }

        /// <summary>
        /// Get a collection of devices and channels which are currently measured.
        /// <note type="warning">
        /// <para> DUMMY and NORMAL channels from one device will be collected to a set. It is possible that a device has one PROTOCOL channel and this method returns also this channel</para>
        /// <para>This method is only useful for <see cref="PROTOCOL"/>device because the API doesnt know which channels are protocol channesl and will anyway also be measured by the API.</para>
        /// </note>
        /// </summary>
        /// <returns>A collection of devices and the measured channels</returns>
        public Dictionary<Device, List<MeasChannelAndRate>> GetMeasuringDevices()
        {
            var res = new Dictionary<Device, List<MeasChannelAndRate>>();
            // Takes a snapshot; each rate is then read under a separate lock, so the dictionary
            // may change in between.
            var measuredChannels = Measurements;

            foreach (var channel in measuredChannels)
            {
                // Measurements without a concrete Device are skipped.
                if (!(channel.GetMeasuringDevice() is Device device))
                {
                    continue;
                }

                if (!res.TryGetValue(device, out var channels))
                {
                    channels = res[device] = new List<MeasChannelAndRate>();
                }

                //add the channel to the result
                channels.Add(new MeasChannelAndRate(channel, getMeasRate(channel)));
            }

            return res;
        }
    }
}
