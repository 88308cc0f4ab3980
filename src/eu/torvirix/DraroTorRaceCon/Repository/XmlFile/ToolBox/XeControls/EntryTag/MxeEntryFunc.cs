/*
 * Immutable pair of an event name and an event format with value equality. Two instances are equal
 * when both strings match under ordinal comparison, and two nulls count as a match.
 */
using System;

namespace eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.EntryTag
{
    public class MxeEntryFunc: IEquatable<MxeEntryFunc>
    {
        public MxeEntryFunc(string mxaEventName, string mxaEventFormat)
        {
            MxaEventName = mxaEventName;
            MxaEventFormat = mxaEventFormat;
        }

        public bool Equals(MxeEntryFunc other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            if (!string.Equals(MxaEventName, other.MxaEventName) || !string.Equals(MxaEventFormat, other.MxaEventFormat))
                return false;
            return true;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;
            // An exact type check rather than is, so an instance of a subclass never equals an
            // instance of the base class.
            if (obj.GetType() != GetType())
                return false;
            return Equals((MxeEntryFunc) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Computes (name hash * 397) xor format hash inside unchecked, so overflow wraps
                // instead of throwing. A null string counts as 0, so two null fields give 0. Equal
                // instances hash alike because both methods use the same two read-only fields.
                var hashCode = (MxaEventName != null ? MxaEventName.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ (MxaEventFormat != null ? MxaEventFormat.GetHashCode() : 0);
                return hashCode;
            }
        }

        public string MxaEventName { get; }

        public string MxaEventFormat { get; }

    }
}
