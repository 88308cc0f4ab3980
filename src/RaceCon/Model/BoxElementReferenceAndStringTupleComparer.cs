/*
 * Gives equality for pairs of a box element and a string, in both the reference Tuple and the
 * value tuple form. Two pairs match only when they hold the very same element instance and equal
 * strings. The shared Comparer instance can be handed to dictionaries or sets keyed by such pairs.
 */
using System;
using System.Collections.Generic;

namespace RaceCon.Model
{
    /// <summary>
    /// Comparer for Tuple<BoxElement, string> by reference comparison on BoxElement only - basically turns a
    /// Tuple to a weak dictionary key (matching string content only)
    /// </summary>
    public class BoxElementReferenceAndStringTupleComparer: IEqualityComparer<Tuple<BoxElement, string>>,
                                                            IEqualityComparer<(BoxElement, string)> // tuple version
    {
        public static IEqualityComparer<Tuple<BoxElement, string>>
            Comparer = new BoxElementReferenceAndStringTupleComparer();

        #region IEqualityComparer<Tuple<BoxElement,string>> Members

        public bool Equals(Tuple<BoxElement, string> x, Tuple<BoxElement, string> y)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }

            if (ReferenceEquals(x, null))
            {
                return false;
            }

            if (ReferenceEquals(y, null))
            {
                return false;
            }

            // Rejects tuples whose runtime types differ, such as a Tuple subclass compared with a
            // plain Tuple.
            if (x.GetType() != y.GetType())
            {
                return false;
            }

            return ReferenceEquals(x.Item1, y.Item1) && x.Item2 == y.Item2;
        }

        public int GetHashCode(Tuple<BoxElement, string> obj)
        {
            unchecked
            {
                // The multiply by 397 before the XOR mixes the two halves, and unchecked lets the
                // product wrap instead of throwing. Both items must be non-null here, or the
                // GetHashCode call throws.
                return (obj.Item1.GetHashCode() * 397) ^ obj.Item2.GetHashCode();
            }
        }

        #endregion
        
        #region IEqualityComparer<(BoxElement, string)> Members

        /// <summary>
        /// Value tuples cannot be null, so only the element reference and the string content are
        /// compared.
        /// </summary>
        public bool Equals((BoxElement, string) x, (BoxElement, string) y) =>
            ReferenceEquals(x.Item1, y.Item1) && x.Item2 == y.Item2;

        public int GetHashCode((BoxElement, string) obj)
        {
            unchecked
            {
                return (obj.Item1.GetHashCode() * 397) ^ obj.Item2.GetHashCode();
            }
        }

        #endregion
    }
}
