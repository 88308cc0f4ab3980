/*
 * Keeps a working set of sensor boxes, one per device ID, and mirrors it into a caller's
 * collection. exchange adds or replaces boxes and stamps when each was last seen,
 * removeInvalidDevices drops boxes whose stamp falls outside the expiry window, and invalidate
 * empties everything. update then syncs the collection: boxes missing from the set are removed,
 * and boxes that are new or differ in PID or Epk replace their old entries. A dirty flag, set by
 * every change and cleared by update, makes repeated update calls do nothing until the set changes
 * again.
 */
using System.Collections.Generic;
using System.Linq;

using RaceCon.Common;

namespace RaceCon.DeviceLayer
{
    /// <summary>
    /// Doubles as its own ID comparer, so a fresh instance can be passed to LINQ Contains to match
    /// boxes by device ID alone.
    /// </summary>
    public class PlatformSensorBoxList : List<PhysicalPlatformSensorBox>, IEqualityComparer<PhysicalPlatformSensorBox>
    {
        /// <summary>
        /// Returns the boxes of outputCollection whose device ID appears nowhere in
        /// inputCollection; the results list also serves as the comparer while it fills.
        /// </summary>
        public static PlatformSensorBoxList getRemovedDevices(IList<PhysicalPlatformSensorBox> inputCollection, IList<PhysicalPlatformSensorBox> outputCollection)
        {
            PlatformSensorBoxList results = new PlatformSensorBoxList();

            foreach (PhysicalPlatformSensorBox device in outputCollection)
            {
                if (inputCollection.Contains(device, results) == false)
                {
                    results.Add(device);
                }
            }

            return results;
        }

        /// <summary>
        /// Returns the boxes of outputCollection with no match in inputCollection on ID, PID and
        /// Epk together, so both unknown IDs and boxes with a changed PID or Epk come back.
        /// </summary>
        public static PlatformSensorBoxList getChangedDevices(IList<PhysicalPlatformSensorBox> inputCollection, IList<PhysicalPlatformSensorBox> outputCollection)
        {
            PlatformSensorBoxList results = new PlatformSensorBoxList();

            foreach (PhysicalPlatformSensorBox device in outputCollection)
            {
                PhysicalPlatformSensorBox inputDevice = null;
                for (int i = 0; i < inputCollection.Count; ++i)
                {
                    inputDevice = inputCollection[i];
                    if (isContentEqual(inputDevice, device))
                    {
                        break;
                    }
                    // Reset so that finishing the loop without a match leaves null, marking the
                    // device as changed.
                    inputDevice = null;
                }

                if (inputDevice == null)
                {
                    results.Add(device);
                }
            }

            return results;
        }

        /// <summary>
        /// Two nulls are equal and one null is unequal, so getDeviceID is only called when both
        /// boxes exist.
        /// </summary>
        public static bool IsEqual(PhysicalPlatformSensorBox x, PhysicalPlatformSensorBox y)
        {
            if (x == null && y == null)
            {
                return true;
            }
            else if (x == null && y != null || x != null && y == null)
            {
                return false;
            }

            return x.getDeviceID() == y.getDeviceID();
        }

        public static bool isContentEqual(PhysicalPlatformSensorBox x, PhysicalPlatformSensorBox y)
        {
            return IsEqual(x, y) && x.PID == y.PID && x.Epk == y.Epk;
        }

        public bool Equals(PhysicalPlatformSensorBox x, PhysicalPlatformSensorBox y)
        {
            return IsEqual(x, y);
        }

        public int GetHashCode(PhysicalPlatformSensorBox obj)
        {
            return obj.getDeviceID().GetHashCode();
        }

        protected PhysicalPlatformSensorBox getDevice(string id)
        {
            foreach (PhysicalPlatformSensorBox device in this)
            {
                if (device.getDeviceID() == id)
                {
                    return device;
                }
            }

            return null;
        }
    }

    public sealed class PlatformSensorBoxUpdateList : PlatformSensorBoxList, IComparer<PhysicalPlatformSensorBox>
    {
        internal PlatformSensorBoxUpdateList(long invalidateTime)
        {
            mInvalidateTime = invalidateTime;
        }

        /// <summary>
        /// Orders by PID, with boxes of the same ID tied at zero.
        /// </summary>
        public int Compare(PhysicalPlatformSensorBox x, PhysicalPlatformSensorBox y)
        {
            if (Equals(x, y))
            {
                return 0;
            }

            return x.PID - y.PID;
        }

        internal void update(IList<PhysicalPlatformSensorBox> collection)
        {
            // Nothing changed since the last sync, so the collection is already current.
            if (mIsUpdated)
            {
                return;
            }

            if (Count > 0)
            {
                // Sorting first means changed boxes are appended to the collection in ascending
                // PID order.
                Sort(this);
            }

            // Boxes in the collection whose ID is no longer in this set are dropped.
            PlatformSensorBoxList removed = getRemovedDevices(this, collection);
            foreach (PhysicalPlatformSensorBox device in removed)
            {
                collection.Remove(device);
            }

            // Each box here that is new or differs replaces the collection entry with its ID, or
            // is appended; e.g. set {A pid 2} and collection {A pid 1, B} end as {A pid 2}.
            PlatformSensorBoxList changed = getChangedDevices(collection, this);
            foreach (PhysicalPlatformSensorBox changedDevice in changed)
            {
                if (collection.Contains(changedDevice, changed))
                {
                    PhysicalPlatformSensorBox itemRemovedDevice = collection.First(x => x.getDeviceID() == changedDevice.getDeviceID());
                    collection.Remove(itemRemovedDevice);
                }
                collection.Add(changedDevice);
            }

            mIsUpdated = true;
        }

        /// <summary>
        /// Keeps one box per ID and records timestamp as its last-seen time.
        /// </summary>
        internal void exchange(PhysicalPlatformSensorBox device, long timestamp)
        {
            string id = device.getDeviceID();

            PhysicalPlatformSensorBox oldDevice = getDevice(id);
            if (oldDevice != null)
            {
                Remove(oldDevice);
            }
            Add(device);

            // Compared later with GetTickCount64, so timestamp must use that same millisecond tick
            // clock.
            mAlive[id] = timestamp;
            mIsUpdated = false;
        }

        /// <summary>
        /// After this the next update strips every box from the collection.
        /// </summary>
        internal void invalidate()
        {
            mAlive.Clear();
            Clear();
            mIsUpdated = false;
        }

        internal void removeInvalidDevices()
        {
            if (Count == 0)
            {
                return;
            }

            // E.g. tick 10000 and window 3000 give 7000, so a box stamped 6500 is removed and one
            // stamped 7200 stays.
            long expireTime = (long)Kernel32Imports.GetTickCount64() - mInvalidateTime;

            RemoveAll(device =>
            {
                string id = device.getDeviceID();
                // A box with no timestamp entry is kept.
                if (mAlive.TryGetValue(id, out long alive) && alive < expireTime)
                {
                    mAlive.Remove(id);
                    // Marks the set dirty so the next update also removes the box from the
                    // collection.
                    mIsUpdated = false;
                    return true;
                }

                return false;
            });
        }

        private readonly long mInvalidateTime;
        /// <summary>
        /// Last-seen time per device ID, written by exchange.
        /// </summary>
        private readonly Dictionary<string, long> mAlive = new Dictionary<string, long>();

        private bool mIsUpdated = false;
    }
}
