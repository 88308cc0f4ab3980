/*
 * Packs a directed pair of sId values into one 64-bit number, with the source in the upper 32 bits
 * and the target in the lower 32, and reads them back through Source, Target and getLinkedId.
 * Equality and hashing ignore direction, so a link and its reverse compare equal. XML
 * serialization writes only the packed Value attribute.
 */
using System;
using System.Xml.Serialization;

namespace RaceCon.Model
{
	[Serializable]
	public sealed class Link
	{
		private UInt64 mSrcDst;

		/// <summary>
		/// Two nulls are equal, a null on the left never equals a non-null right, and otherwise
		/// Equals decides.
		/// </summary>
		public static bool operator ==(Link Id1, Link Id2)
		{
			if (ReferenceEquals(Id1, null))
				return ReferenceEquals(Id2, null);
			return Id1.Equals(Id2);
		}

		public static bool operator !=(Link Id1, Link Id2)
		{
			return !(Id1 == Id2);
		}

		public Link(sId source, sId target)
		{
			if(source == sId.Empty || target == sId.Empty) {
				throw new ArgumentException("One of the parameters is empty");
			}
			// Example: source 0x1 and target 0x2 give 0x0000000100000002.
			UInt64 m1 = source.Id;
			m1 <<= 32;
			this.mSrcDst = m1 + target.Id;
		}

		/// <summary>
		/// The packed value stays zero, so Source and Target both read as Empty until Value is set.
		/// </summary>
		internal Link()
		{
		}

        [XmlIgnore]
        public sId Source
        {
            get
            {
                return new sId((UInt32)(mSrcDst >> 32));
            }
            set
            {
                if (value == sId.Empty)
                    throw new ArgumentException("source may not be empty");
                ulong mask1 = ((UInt64) value.Id) << 32;
                // Keeps the lower half (the target) and replaces only the upper half.
                mSrcDst = mask1 | (UInt64)(0xffffffff & mSrcDst);
            }
        }

        [XmlIgnore]
        public sId Target
        {
            get
            {
                return new sId((UInt32)(mSrcDst));
            }
            set
            {
                if (value == sId.Empty)
                    throw new ArgumentException("target may not be empty");
                // Clears the lower 32 bits, then adds the new target into them.
                this.mSrcDst = ( mSrcDst & unchecked((UInt64)(0xffffffff00000000)))+value.Id;
            }
        }

        [XmlAttribute]
        public UInt64 Value
        {
            get { return this.mSrcDst; }
            set { this.mSrcDst = value; }
        }

        /// <summary>
        /// Returns the other id, that includes other than idCards
        /// </summary>
        public sId getLinkedId(sId idCard)
        {
            var source = (UInt32)(mSrcDst >> 32);
            var target = (UInt32)mSrcDst;
            // For link 3 -> 7, idCard 3 yields 7 and idCard 7 yields 3; an id that is neither end
            // yields the target.
            if (idCard.Id != target)
                return new sId(target);
            return new sId(source);
        }

        public override int GetHashCode()
		{
			UInt64 a = (UInt32)(mSrcDst >> 32);
			UInt64 b = (UInt32)mSrcDst;
			// Symmetric in the two halves: 2 -> 5 and 5 -> 2 both give 5*7 + 2*11 = 57, matching
			// Equals.
			return (int)(a > b ? (a * 7 + b * 11) : (b * 7 + a * 11));
		}
        public override bool Equals(object obj)
        {
            if (!(obj is Link))
                return false;
            // Swaps the halves, so the reversed link also matches.
            UInt64 id = (mSrcDst << 32) + (mSrcDst >> 32);
            Link l = (Link)obj;
            return ((this.mSrcDst == l.mSrcDst) || (id == l.mSrcDst));
        }

		public override string ToString()
		{
			return string.Format("{0:x} -> {1:x}", (UInt32)(mSrcDst >> 32), (UInt32)mSrcDst);
		}
	}
}
