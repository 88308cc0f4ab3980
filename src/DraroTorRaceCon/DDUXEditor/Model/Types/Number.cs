/*
 * A 16-bit unsigned value with a validity flag; equality, hashing and ordering use Value alone, so
 * IsValid never affects them, and CompareTo(object) throws for null or any non-Number instead of
 * sorting null first.
 */
using System;

namespace DraroTorRaceCon.DDUXEditor.Model.Types
{
    public struct Number : IEquatable<Number>, IComparable, IComparable<Number>
    {
        /// <summary>
        /// The defaults give 0 and valid, whereas default(Number) has IsValid false.
        /// </summary>
        public Number(ushort value = 0, bool isValid = true) : this()
        {
            Value = value;
            IsValid = isValid;
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            if (obj is Number number)
            {
                return Equals(number);
            }

            return false;
        }

        /// <inheritdoc />
        public bool Equals(Number other)
        {
            // Number(5, true) therefore equals Number(5, false).
            return Value.Equals(other.Value);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            var hashCode = -2039292397;
            hashCode = hashCode * -1521134295 + Value.GetHashCode();
            return hashCode;
        }

        /// <inheritdoc />
        public int CompareTo(object obj)
        {
            if (!(obj is Number))
            {
                throw new ArgumentException("Object must be of type Number");
            }
            return CompareTo((Number)obj);
        }

        /// <inheritdoc />
        public int CompareTo(Number other)
        {
            return Value.CompareTo(other.Value);
        }

        public bool IsValid { get; }
        public ushort Value { get; }
    }
}
