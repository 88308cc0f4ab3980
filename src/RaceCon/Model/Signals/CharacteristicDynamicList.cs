/*
 * Indexes dynamic characteristics by their A2L name so they can be looked up by name.
 */
using System.Collections.Generic;

namespace RaceCon.Model.Signals
{
    public sealed class CharacteristicDynamicList : Dictionary<string, CharacteristicDynamic>
    {
        public CharacteristicDynamicList(List<CharacteristicDynamic> characteristics)
        {
            foreach (CharacteristicDynamic c in characteristics)
            {
                // Uses the indexer rather than Add, so when two characteristics share an A2L name
                // the later one replaces the earlier.
                this[c.A2LName] = c;
            }
        }

        public CharacteristicDynamic find(string nodeName)
        {
            CharacteristicDynamic node;
            // An unknown name gives null instead of throwing.
            if (!TryGetValue(nodeName, out node))
            {
                return null;
            }

            return node;
        }
    }
}
