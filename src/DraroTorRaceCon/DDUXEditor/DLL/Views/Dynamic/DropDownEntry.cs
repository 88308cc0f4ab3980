/*
 * Immutable key/value pair for drop-down lists. ToString returns the value, so a list control
 * shows that text, while callers read the key back through Key.
 */
using System;

namespace DraroTorRaceCon.DDUXEditor.DLL.Views.Dynamic
{
    internal class DropDownEntry : IEquatable<DropDownEntry>
    {
        private readonly string key;
        private readonly string value;

        public DropDownEntry(string key, string value)
        {
            this.key = key;
            this.value = value;
        }

        public string Key
        {
            get { return key; }
        }

        /// <summary>
        /// Two entries are equal only when both key and value match by ordinal string comparison; a
        /// null key matches only another null key.
        /// </summary>
        public bool Equals(DropDownEntry other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return string.Equals(key, other.key) && string.Equals(value, other.value);
        }

        public override string ToString()
        {
            return value;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // An exact type match is required, so an instance of a derived type never equals a
            // base instance.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((DropDownEntry) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Combines the same two fields that Equals compares, using 397 as the multiplier
                // and 0 for a null field; unchecked lets the product wrap instead of throwing.
                return ((key != null ? key.GetHashCode() : 0) * 397) ^ (value != null ? value.GetHashCode() : 0);
            }
        }
    }
}
