using System;
using System.Runtime.InteropServices;

namespace NORREFEN.A2L
{
    public partial class CompuVTab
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
            public long InValue
            {
                get => mInValue;
                set => mInValue = value;
            }

            /// <summary>
            /// A long input value, so verbal table keys are whole numbers. default(ValuePair) has
            /// InValue 0.
            /// </summary>
            private long mInValue;

            /// <summary>
            /// Conversion table output value.
            /// </summary>
            public string OutValue
            {
                get => mOutValue;
                set => mOutValue = value;
            }

            /// <summary>
            /// Null in default(ValuePair). The constructor stores whatever string it is given, null
            /// included.
            /// </summary>
            private string mOutValue;

            /// <summary>
            /// Creates a new instance of the <see cref="CompuVTab.ValuePair"/> structure.
            /// </summary>
            /// <param name="inValue">
            /// Conversion table input value (<see cref="InValue"/>).
            /// </param>
            /// <param name="outValue">
            /// Conversion table output value (<see cref="OutValue"/>).
            /// </param>
            public ValuePair(long inValue, string outValue)
            {
                mInValue = inValue;
                // Both fields must be assigned in a struct constructor. Neither value is checked.
                mOutValue = outValue;
            }

            /// <summary>
            /// Provides a hash function for the 
            /// <see cref="NORREFEN.A2L.CompuVTab.ValuePair"/> structure.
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
            /// Tests whether this <see cref="NORREFEN.A2L.CompuVTab.ValuePair"/> structure is
            /// equal to a specified object.
            /// </summary>
            /// <param name="obj">
            /// An object to compare to this instance.
            /// </param>
            /// <returns>
            /// <b>true</b> if <i>obj</i> is a 
            /// <see cref="NORREFEN.A2L.CompuVTab.ValuePair"/> structure equivalent 
            /// to this instance; otherwise, <b>false</b>.
            /// </returns>
            public override bool Equals(object obj)
            {
                // A boxed ValuePair is compared by value through ==. Any other object, or null,
                // goes to ValueType.Equals and yields false.
                if (obj is ValuePair)
                {
                    // Unboxing copies the struct, so neither operand is modified by the
                    // comparison.
                    return this == (ValuePair)obj;
                }
                return base.Equals(obj);
            }

            /// <summary>
            /// Tests if two <see cref="NORREFEN.A2L.CompuVTab.ValuePair"/> structures
            /// are equal.
            /// </summary>
            /// <param name="left">
            /// A <see cref="NORREFEN.A2L.CompuVTab.ValuePair"/> structure.
            /// </param>
            /// <param name="right">
            /// A <see cref="NORREFEN.A2L.CompuVTab.ValuePair"/> structure.
            /// </param>
            /// <returns>
            /// <b>true</b> if <i>left</i> and <i>right</i> represent 
            /// the same <see cref="NORREFEN.A2L.CompuVTab.ValuePair"/> structure; 
            /// otherwise, <b>false</b>.
            /// </returns>
            public static bool operator ==(ValuePair left, ValuePair right)
            {
                // String == is an ordinal, case-sensitive comparison that treats two nulls as
                // equal. (1, "ON") equals (1, "ON"), but (1, "ON") does not equal (1, "On"), and
                // (1, null) does not equal (1, "").
                return left.InValue == right.InValue
                    && left.OutValue == right.OutValue;
            }

            /// <summary>
            /// Tests if two <see cref="NORREFEN.A2L.CompuVTab.ValuePair"/> structures
            /// are not equal.
            /// </summary>
            /// <param name="left">
            /// A <see cref="NORREFEN.A2L.CompuVTab.ValuePair"/> structure.
            /// </param>
            /// <param name="right">
            /// A <see cref="NORREFEN.A2L.CompuVTab.ValuePair"/> structure.
            /// </param>
            /// <returns>
            /// <b>true</b> if <i>left</i> and <i>right</i> do not represent
            /// the same <see cref="NORREFEN.A2L.CompuVTab.ValuePair"/> structure; 
            /// otherwise, <b>false</b>.
            /// </returns>
            public static bool operator !=(ValuePair left, ValuePair right)
            {
                // The exact negation of ==, so the same case and null rules apply.
                return !(left == right);
            }
        }
    }
}
