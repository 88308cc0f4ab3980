/*
 * Equality for (element, string, sId) triples, meant as a dictionary or set key: elements are
 * compared with ==, the strings by value, and the sIds through their Id. Hashing requires a
 * non-null string in the second slot.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;


namespace RaceCon.Model
{
    public class BoxElementStringSidValueTupleComparer : IEqualityComparer<(BoxElement, string, sId)>
    {
        public bool Equals((BoxElement, string, sId) x, (BoxElement, string, sId) y)
        {
            return x.Item1 == y.Item1 &&
                   x.Item2 == y.Item2 &&
                   x.Item3.Id.Equals(y.Item3.Id);
        }

        public int GetHashCode((BoxElement, string, sId) obj)
        {
            unchecked
            {
                // RuntimeHelpers.GetHashCode hashes the element by object identity, ignoring any
                // GetHashCode override; inside unchecked, the multiply by 397 wraps on overflow
                // instead of throwing.
                int hashCode = RuntimeHelpers.GetHashCode(obj.Item1);
                hashCode = (hashCode * 397) ^ obj.Item2.GetHashCode();
                hashCode = (hashCode * 397) ^ obj.Item3.Id.GetHashCode();
                return hashCode;
            }
        }
    }
}
