/*
 * Maps string keys to characteristics and can clone itself.
 */
using System;
using System.Collections.Generic;

using RaceCon.A2L;

namespace RaceCon.Model
{
    public sealed class A2LCharacteristicDict : Dictionary<string, A2LCharacteristic>, ICloneable
    {
        public A2LCharacteristicDict()
        {
        }

        public A2LCharacteristicDict(int capacity) : base(capacity)
        {
        }

        public object Clone()
        {
            // Capacity is Count plus 20%, truncated, so 10 entries give 12. The copy shares the
            // characteristic objects and uses the default comparer.
            var newCharDict = new A2LCharacteristicDict((int) (Count + Count * 0.2));

            foreach (var item in this)
            {
                newCharDict[item.Key] = item.Value;
            }

            return newCharDict;
        }
    }
}
