using System;
using System.Runtime.InteropServices;

namespace NORREFEN.A2L
{
    public partial class CompuVTabRange
    {
        /// <summary>
        /// Represents a conversion table input-output value triple.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential)]
        public struct ValueTriple
        {
            /// <summary>
            /// Conversion table input value minimum.
            /// </summary>
            public double InValueMin
            {
                get => mInValueMin;
                set => mInValueMin = value;
            }

            /// <summary>
            /// Nothing enforces InValueMin &lt;= InValueMax. Both bounds are stored exactly as
            /// given.
            /// </summary>
            private double mInValueMin;

            /// <summary>
            /// Conversion table input value maximum.
            /// </summary>
            public double InValueMax
            {
                get => mInValueMax;
                set => mInValueMax = value;
            }

            /// <summary>
            /// A maximum below the minimum is kept as is, by both the constructor and the setter.
            /// </summary>
            private double mInValueMax;

            /// <summary>
            /// Conversion table output value.
            /// </summary>
            public string OutValue
            {
                get => mOutValue;
                set => mOutValue = value;
            }

            /// <summary>
            /// Null in default(ValueTriple). An explicit null is stored as well.
            /// </summary>
            private string mOutValue;

            /// <summary>
            /// Creates a new instance of the <see cref="CompuVTabRange.ValueTriple"/> structure.
            /// </summary>
            /// <param name="inValueMin">
            /// Conversion table input value minimum (<see cref="InValueMin"/>).
            /// </param>
            /// <param name="inValueMax">
            /// Conversion table input value maximum (<see cref="InValueMax"/>).
            /// </param>
            /// <param name="outValue">
            /// Conversion table output value (<see cref="OutValue"/>).
            /// </param>
            public ValueTriple(double inValueMin, double inValueMax, string outValue)
            {
                mInValueMin = inValueMin;
                mInValueMax = inValueMax;
                // All three fields must be assigned in a struct constructor. None of them is
                // validated.
                mOutValue = outValue;
            }

            /// <summary>
            /// Provides a hash function for the 
            /// <see cref="NORREFEN.A2L.CompuVTabRange.ValueTriple"/> structure.
            /// </summary>
            /// <returns>
            /// A 32-bit signed integer that is the hash code for this
            /// instance.
            /// </returns>
            public override int GetHashCode()
            {
                // The hash comes from ValueType's default implementation and is not built from the
                // == operator below.
                return base.GetHashCode();
            }

            /// <summary>
            /// Tests whether this <see cref="NORREFEN.A2L.CompuVTabRange.ValueTriple"/> structure is
            /// equal to a specified object.
            /// </summary>
            /// <param name="obj">
            /// An object to compare to this instance.
            /// </param>
            /// <returns>
            /// <b>true</b> if <i>obj</i> is a 
            /// <see cref="NORREFEN.A2L.CompuVTabRange.ValueTriple"/> structure equivalent 
            /// to this instance; otherwise, <b>false</b>.
            /// </returns>
            public override bool Equals(object obj)
            {
                // A boxed ValueTriple is compared by value. Any other object, or null, falls to
                // ValueType.Equals and yields false.
                if (obj is ValueTriple)
                {
                    // Unboxing makes a copy, so the comparison leaves both operands unchanged.
                    return this == (ValueTriple)obj;
                }
                return base.Equals(obj);
            }

            /// <summary>
            /// Tests if two <see cref="NORREFEN.A2L.CompuVTabRange.ValueTriple"/> structures
            /// are equal.
            /// </summary>
            /// <param name="left">
            /// A <see cref="NORREFEN.A2L.CompuVTabRange.ValueTriple"/> structure.
            /// </param>
            /// <param name="right">
            /// A <see cref="NORREFEN.A2L.CompuVTabRange.ValueTriple"/> structure.
            /// </param>
            /// <returns>
            /// <b>true</b> if <i>left</i> and <i>right</i> represent 
            /// the same <see cref="NORREFEN.A2L.CompuVTabRange.ValueTriple"/> structure; 
            /// otherwise, <b>false</b>.
            /// </returns>
            public static bool operator ==(ValueTriple left, ValueTriple right)
            {
                // All three fields must match. The bounds use exact double equality and the text
                // uses ordinal, case-sensitive string equality. (0, 10, "LOW") equals (0, 10,
                // "LOW"), but (0, 10.0000001, "LOW") does not, and a triple with a NaN bound is
                // not equal to itself.
                return left.InValueMin == right.InValueMin
                    && left.InValueMax == right.InValueMax
                    && left.OutValue == right.OutValue;
            }

            /// <summary>
            /// Tests if two <see cref="NORREFEN.A2L.CompuVTabRange.ValueTriple"/> structures
            /// are not equal.
            /// </summary>
            /// <param name="left">
            /// A <see cref="NORREFEN.A2L.CompuVTabRange.ValueTriple"/> structure.
            /// </param>
            /// <param name="right">
            /// A <see cref="NORREFEN.A2L.CompuVTabRange.ValueTriple"/> structure.
            /// </param>
            /// <returns>
            /// <b>true</b> if <i>left</i> and <i>right</i> do not represent
            /// the same <see cref="NORREFEN.A2L.CompuVTabRange.ValueTriple"/> structure; 
            /// otherwise, <b>false</b>.
            /// </returns>
            public static bool operator !=(ValueTriple left, ValueTriple right)
            {
                // The exact negation of ==, so a triple with a NaN bound is != to itself.
                return !(left == right);
            }
        }
    }
}
