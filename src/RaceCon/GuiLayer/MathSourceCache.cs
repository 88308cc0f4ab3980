/*
 * Keeps a list of string pairs for each string key. Every instance shares one lock, so calls on
 * any instance run one at a time. Add merges pairs into a key's list, Remove drops a key, and
 * Contains checks whether a pair is present under a key.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RaceCon.GuiLayer
{
    internal sealed class MathSourceCache
    {
        private readonly Dictionary<string, List<(string, string)>> internalCache = new Dictionary<string, List<(string, string)>>();
        
        /// <summary>
        /// Because this is static, all instances contend for the same lock.
        /// </summary>
        private static readonly object mSync = new object();
        
        public void Clear()
        {
            lock (mSync)
            {
                internalCache.Clear();
            }
        }

        public void Add(string key, List<(string, string)> value)
        {
            lock (mSync)
            {
                if (internalCache.ContainsKey(key))
                {
                    if (value != null)
                    {
                        internalCache[key].AddRange(value);
                    }
                    // Value tuples compare by their components, so Distinct collapses repeats. For
                    // example, (a,b),(a,b),(c,d) becomes (a,b),(c,d). This also runs when value is
                    // null.
                    internalCache[key] = internalCache[key].Distinct().ToList();  // removing duplicates without overriding the equals method
                }
                else
                {
                    // A new key stores the caller's list as given, without removing duplicates. A
                    // null value becomes an empty list.
                    internalCache[key] = value ?? new List<(string, string)>();
                }
            }
        }

        public void Remove(string key)
        {
            lock (mSync)
            {
                internalCache.Remove(key);
            }
        }

        public bool Contains(string key, (string, string) value)
        {
            lock (mSync)
            {
                if (internalCache.ContainsKey(key))
                {
                    var found = internalCache[key].FirstOrDefault(x => x.Item1.Equals(value.Item1) && x.Item2.Equals(value.Item2));
                    // FirstOrDefault returns (null, null) when nothing matches, so a non-null
                    // component means a hit.
                    return found.Item1 != null || found.Item2 != null;
                }

                return false;
            }
        }
    }
}
