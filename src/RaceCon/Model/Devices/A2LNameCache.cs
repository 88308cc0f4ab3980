/*
 * Counts how many elements share each A2L name so that getDefaultA2lName can tell duplicates
 * apart. updateCacheAdded and updateCacheRemoved walk an element and everything
 * BoxElement.enumerate yields, counting only resources with A2LIndex of 1 or less.
 * synchronizeFromA2l adjusts counts for flat lists, counting only A2LIndex of 0 or less. A name is
 * removed once its count would drop to zero, so every stored count is at least 1. Add and remove
 * calls must be paired for the counts to stay correct.
 */
using System.Collections.Generic;
using RaceCon.Model.Signals;

namespace RaceCon.Model.Devices
{
    public sealed class A2LNameCache
    {
        /// <summary>
        /// Deliver the correct A2L names for element with default index (0).
        /// A2L name will be extended with device name if duplicates on structure level exist.
        /// </summary>
        private readonly Dictionary<string, int> mCache = new Dictionary<string, int>();

        public void updateCacheAdded(BoxElement element)
        {
            foreach (var item in BoxElement.enumerate(element))
            {
                if (item is IA2LResource a2l_res && a2l_res.A2LIndex <= 1)
                {
                    // A repeated name raises its count, so adding two resources named "Speed"
                    // leaves the count at 2.
                    if (mCache.TryGetValue(a2l_res.A2LName, out var value))
                    {
                        mCache[a2l_res.A2LName] = ++value;
                    }
                    else
                    {
                        mCache.Add(a2l_res.A2LName, 1);
                    }
                }
            }
        }

        public void updateCacheRemoved(BoxElement element)
        {
            foreach (var item in BoxElement.enumerate(element))
            {
                // Names missing from the cache are skipped, so removing an uncounted element never
                // creates or lowers an entry.
                if (item is IA2LResource a2l_res && a2l_res.A2LIndex <= 1 && mCache.TryGetValue(a2l_res.A2LName, out var value))
                {
                    if (value > 1)
                    {
                        mCache[a2l_res.A2LName] = --value;
                    }
                    else
                    {
                        mCache.Remove(a2l_res.A2LName);
                    }
                }
            }
        }

        public void synchronizeFromA2l(List<BoxElement> elementsToRemove, List<BoxElement> elementsToAdd)
        {
            foreach (var item in elementsToRemove)
            {
                // The remove list is processed before the add list, so a name removed and re-added
                // in one call ends with an unchanged count.
                if (item is IA2LResource a2l_res && a2l_res.A2LIndex <= 0 && mCache.TryGetValue(a2l_res.A2LName, out var value))
                {
                    if (value > 1)
                    {
                        mCache[a2l_res.A2LName] = --value;
                    }
                    else
                    {
                        mCache.Remove(a2l_res.A2LName);
                    }
                }
            }

            foreach (var item in elementsToAdd)
            {
                if (item is IA2LResource a2l_res && a2l_res.A2LIndex <= 0)
                {
                    if (mCache.TryGetValue(a2l_res.A2LName, out var value))
                    {
                        mCache[a2l_res.A2LName] = ++value;
                    }
                    else
                    {
                        mCache.Add(a2l_res.A2LName, 1);
                    }
                }
            }
        }

        public string getDefaultA2lName(BoxElement element)
        {
            int count;
            // For a ChannelA2L the lookup key is its A2LName, but the returned text is always
            // built from element.Name.
            ChannelA2L cA2L = element as ChannelA2L;
            string type = element.Name;
            if (cA2L != null)
            {
                type = cA2L.A2LName;
            }

            // With a count of 2 for "Speed" and device "Dev1", the result is "Speed_Dev1". A count
            // of 1, or no entry, returns "Speed" unchanged.
            if (mCache.TryGetValue(type, out count) && count > 1)
            {
                return string.Format("{0}_{1}", element.Name, element.getDevice().Name);
            }
            else
            {
                return element.Name;
            }
        }
    }
}
