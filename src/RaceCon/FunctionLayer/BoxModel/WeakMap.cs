/*
 * Maps a key to the elements held through WeakReference, so the map does not keep elements alive.
 * Keys come from getKey when an element is added. Reads skip collected elements and any element
 * whose current key no longer equals the stored key, which hides elements whose key changed after
 * Add. A key's list is compacted only when it is full.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RaceCon.FunctionLayer.BoxModel
{
    public class WeakMap<TKey, TElement> where TElement : class
    {
        private readonly Func<TElement, TKey> getKey;
        private readonly Dictionary<TKey, List<WeakReference>> backend = new Dictionary<TKey, List<WeakReference>>();

        public WeakMap(Func<TElement, TKey> getKey)
        {
            this.getKey = getKey ?? throw new ArgumentNullException("getKey");
        }

        public void Add(TElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            // Computed once at Add time; the Dictionary does not accept a null key.
            var key = getKey(element);
            backend.TryGetValue(key, out List<WeakReference> references);
            if (references == null)
            {
                references = new List<WeakReference>();
                this.backend[key] = references;

                references.Add(new WeakReference(element));
            }
            else if (references.Capacity == references.Count)
            {
                // Compact the entries if we hit the maximum of the list.
                HashSet<Tuple<WeakReference, TElement>> newReferences = new HashSet<Tuple<WeakReference, TElement>>(Enumerate(references, key), EnumerateComparer.Instance);
                // Duplicates are matched by element identity, so during compaction an element
                // already present stays once. Outside compaction, adding it again stores a second
                // entry that reads return twice.
                newReferences.Add(Tuple.Create(new WeakReference(element), element));
                // Leaves room to double. For example, 1 live element plus the new one gives 2,
                // which is raised to the minimum of 4.
                int capacity = newReferences.Count * 2;
                if (capacity < 4)
                {
                    capacity = 4;
                }

                references = new List<WeakReference>(capacity);
                references.AddRange(newReferences.Select(t => t.Item1));
                this.backend[key] = references;
            }
            else
            {
                references.Add(new WeakReference(element));
            }
        }

        public IEnumerable<TElement> GetValues(TKey key)
        {
            backend.TryGetValue(key, out List<WeakReference> references);
            if (references != null)
            {
                // Evaluated lazily, so each enumeration reflects collections and key changes at
                // that moment.
                return Enumerate(references, key).Select(t => t.Item2);
            }

            return Enumerable.Empty<TElement>();
        }

        private IEnumerable<Tuple<WeakReference, TElement>> Enumerate(IList<WeakReference> weakReferences, TKey key)
        {
            // Target is read once per entry into the tuple, so the null check and getKey see the
            // same object.
            return
                Enumerable.Range(0, weakReferences.Count)
                    .Select(i => Tuple.Create(weakReferences[i], (TElement)weakReferences[i].Target))
                    .Where(t => t.Item2 != null && getKey(t.Item2).Equals(key));
        }

        public void Clear()
        {
            backend.Clear();
        }

        private sealed class EnumerateComparer : EqualityComparer<Tuple<WeakReference, TElement>>
        {
            public static readonly EnumerateComparer Instance = new EnumerateComparer();

            private EnumerateComparer()
            {
            }

            /// <summary>
            /// Compares by reference identity, matching the RuntimeHelpers hash used below.
            /// </summary>
            public override bool Equals(Tuple<WeakReference, TElement> x, Tuple<WeakReference, TElement> y)
            {
                return ((TElement)x?.Item2) == (TElement)y?.Item2;
            }

            public override int GetHashCode(Tuple<WeakReference, TElement> obj)
            {
                var element = (TElement)obj?.Item2;
                if (element != null)
                {
                    return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj.Item2);
                }

                return 0;
            }
        }
    }
}
