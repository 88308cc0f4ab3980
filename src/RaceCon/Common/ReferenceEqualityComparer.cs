/*
 * Equality comparer for hash collections that treats two values as equal only when they are the
 * same reference, ignoring any Equals or GetHashCode overrides on T.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace RaceCon.Common
{
    public class ReferenceEqualityComparer<T> : IEqualityComparer<T>
    {
        public static readonly ReferenceEqualityComparer<T> Comparer = new ReferenceEqualityComparer<T>();

        bool IEqualityComparer<T>.Equals(T x, T y) => (object)x == (object)y;

        int IEqualityComparer<T>.GetHashCode(T obj) => RuntimeHelpers.GetHashCode(obj);
    }

    public class ReferenceEqualityComparer : ReferenceEqualityComparer<object>
    {
    }
}
