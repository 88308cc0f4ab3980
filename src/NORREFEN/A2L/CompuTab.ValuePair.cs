using System;
using System.Runtime.InteropServices;

namespace NORREFEN.A2L
{
    public partial class CompuTab
    {
        /// <summary>
        /// Represents a conversion table input-output value pair.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential)]
        public struct ValuePair
        {
            /// <summary>
            /// Conversion table input value.
            /// </summary>
            public double InValue
            {
                get => mInValue;
                set => mInValue = value;
            }

            /// <summary>
            /// Sequential layout keeps the two 8-byte doubles in declaration order, InValue then
            /// OutValue, 16 bytes in all.
            /// </summary>
            private double mInValue;

            /// <summary>
            /// Conversion table output value.
            /// </summary>
            public double OutValue
            {
                get => mOutValue;
                set => mOutValue = value;
            }

            private double mOutValue;

            /// <summary>
            /// Creates a new instance of the <see cref="CompuTab.ValuePair"/> structure.
            /// </summary>
            /// <param name="inValue">
            /// Conversion table input value (<see cref="InValue"/>).
            /// </param>
            /// <param name="outValue">
            /// Conversion table output value (<see cref="OutValue"/>).
            /// </param>
            public ValuePair(double inValue, double outValue)
            {
                mInValue = inValue;
                // A struct constructor has to assign every field. default(ValuePair) holds 0.0 for
                // both values.
                mOutValue = outValue;
            }

            /// <summary>
            /// Provides a hash function for the 
            /// <see cref="NORREFEN.A2L.CompuTab.ValuePair"/> structure.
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
            /// Tests whether this <see cref="NORREFEN.A2L.CompuTab.ValuePair"/> structure is
            /// equal to a specified object.
            /// </summary>
            /// <param name="obj">
            /// An object to compare to this instance.
            /// </param>
            /// <returns>
            /// <b>true</b> if <i>obj</i> is a 
            /// <see cref="NORREFEN.A2L.CompuTab.ValuePair"/> structure equivalent 
            /// to this instance; otherwise, <b>false</b>.
            /// </returns>
            public override bool Equals(object obj)
            {
                // A boxed ValuePair is compared through the == operator. Any other object, null
                // included, goes to ValueType.Equals, which returns false for a different type.
                if (obj is ValuePair)
                {
                    // Unboxing copies the struct, so the comparison cannot change either operand.
                    return this == (ValuePair)obj;
                }
                return base.Equals(obj);
            }

            /// <summary>
            /// Tests if two <see cref="NORREFEN.A2L.CompuTab.ValuePair"/> structures
            /// are equal.
            /// </summary>
            /// <param name="left">
            /// A <see cref="NORREFEN.A2L.CompuTab.ValuePair"/> structure.
            /// </param>
            /// <param name="right">
            /// A <see cref="NORREFEN.A2L.CompuTab.ValuePair"/> structure.
            /// </param>
            /// <returns>
            /// <b>true</b> if <i>left</i> and <i>right</i> represent 
            /// the same <see cref="NORREFEN.A2L.CompuTab.ValuePair"/> structure; 
            /// otherwise, <b>false</b>.
            /// </returns>
            public static bool operator ==(ValuePair left, ValuePair right)
            {
                // Both values must match with exact double equality. A pair holding
                // 0.30000000000000004 does not equal one holding 0.3, and a pair containing NaN is
                // not equal to itself.
                return left.InValue == right.InValue
                    && left.OutValue == right.OutValue;
            }

            /// <summary>
            /// Tests if two <see cref="NORREFEN.A2L.CompuTab.ValuePair"/> structures
            /// are not equal.
            /// </summary>
            /// <param name="left">
            /// A <see cref="NORREFEN.A2L.CompuTab.ValuePair"/> structure.
            /// </param>
            /// <param name="right">
            /// A <see cref="NORREFEN.A2L.CompuTab.ValuePair"/> structure.
            /// </param>
            /// <returns>
            /// <b>true</b> if <i>left</i> and <i>right</i> do not represent
            /// the same <see cref="NORREFEN.A2L.CompuTab.ValuePair"/> structure; 
            /// otherwise, <b>false</b>.
            /// </returns>
            public static bool operator !=(ValuePair left, ValuePair right)
            {
                // Defined as the exact negation of ==, so a pair containing NaN is != to itself.
                return !(left == right);
            }
        }
    }
}
