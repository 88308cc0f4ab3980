/*
 * Compares objects by identity only, hashing with the runtime identity hash so that any overridden
 * Equals or GetHashCode is ignored.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Common
{
    public class ReferenceEqualityComparer : IEqualityComparer<object>
    {
        bool IEqualityComparer<object>.Equals(object x, object y)
        {
            return ReferenceEquals(x, y);
        }

        int IEqualityComparer<object>.GetHashCode(object obj)
        {
            return RuntimeHelpers.GetHashCode(obj);
        }
    }
}
