/*
 * Counts how many elements share each A2L name, so that a default name can be told apart by its
 * device when it is not unique.
 */
using System.Collections.Generic;
using System.Linq;

namespace RaceCon.Model.Signals
{
    sealed internal class A2LNameCache
    {
        /// <summary>
        /// Maps A2L channel names to the number of A2L channels this channel is used in.
        /// </summary>
        private readonly Dictionary<string, int> mCache = new Dictionary<string, int>();

        private void UpdateCache(IEnumerable<BoxElement> elements, bool added)
        {
            // Only elements with A2LIndex of 1 or less are counted. Removing a name that is not in
            // the cache does nothing.
            foreach (var element in elements.OfType<IA2LResource>().Where(x => x.A2LIndex <= 1))
            {
                var key = element.A2LName;

                if (mCache.TryGetValue(key, out var previousValue))
                {
                    var newValue = added ? previousValue + 1 : previousValue - 1;

                    // A count that falls below one drops the key, so every stored count is at
                    // least one.
                    if (newValue < 1)
                    {
                        mCache.Remove(key);
                    }
                    else
                    {
                        mCache[key] = newValue;
                    }
                }
                else if (added)
                {
                    mCache.Add(key, 1);
                }
            }
        }

        public void updateCache(BoxElement element, bool added = true)
        {
            UpdateCache(BoxElement.enumerate(element), added);
        }

        public void synchronizeFromA2l(List<BoxElement> elementsToRemove, List<BoxElement> elementsToAdd)
        {
            UpdateCache(elementsToAdd, true);
            UpdateCache(elementsToRemove, false);
        }

        public string getDefaultA2lName(BoxElement element)
        {
            var name = (element as ChannelA2L)?.A2LName ?? element.Name;

            // The lookup key is the A2L name for ChannelA2L and the plain Name otherwise, but the
            // result is built from Name. If two elements share the key, the result is Name + "_" +
            // the device's name; a count of one or a missing key gives the plain Name.
            if (mCache.TryGetValue(name, out var value) && value > 1)
            {
                return element.Name + "_" + element.getDevice().Name;
            }

            return element.Name;
        }
    }
}
