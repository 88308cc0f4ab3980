/*
 * Wraps a 32-bit unsigned id with value equality, ordering operators, hex formatting and an
 * implicit conversion to UInt32. Zero is the Empty value, and Invalid holds the same value.
 */
using System;
using System.Xml.Serialization;

namespace RaceCon.Model
{
	public struct sId : System.IComparable
	{
		private uint mId;

        [XmlAttribute]
        public uint Id
        {
            get { return mId; }
            set { mId = value; }
        }

		public static sId Empty			= new sId(0x00000000);
		public static sId MaxValue		= new sId(0xffffffff);
		public static sId Invalid		= Empty;

        public sId(uint id)
        {
            mId = id;
        }

		public static sId operator ++(sId id)
		{
			// In an unchecked context, incrementing MaxValue wraps to 0, which is Empty.
			return new sId(id.mId + 1);
		}

		public static implicit operator UInt32(sId id)
		{
			return id.mId;
		}

		public int CompareTo(object obj)
		{
			// Returns 1 when obj holds the larger Id, so sorting with CompareTo puts higher Ids
			// first; anything that is not an sId compares as 0.
			if(obj is sId)
			{
				sId id = (sId)obj;
				if(id.Id == this.Id)
					return 0;
				else if(id.Id > this.Id)
					return 1;
				else if(id.Id < this.Id)
					return -1;
			}
			return 0;
		}

		public static bool operator ==(sId Id1, sId Id2)
		{
			return Id1.mId == Id2.mId;
		}

		public static bool operator !=(sId Id1, sId Id2)
		{
			return !(Id1 == Id2);
		}

		public static bool operator <(sId Id1, sId Id2)
		{
		    return Id1.Id < Id2.Id;
		}

		public static bool operator >(sId Id1, sId Id2)
		{
		    return Id1.Id > Id2.Id;
		}

        public override string ToString()
        {
            // Lowercase hex with no prefix: 255 prints as "ff".
            return mId.ToString("x");
        }

		public override bool Equals(object obj)
		{
			if(obj is sId)
				return this == (sId)obj;
			else
				return base.Equals(obj);
		}

		public override int GetHashCode()
		{
			// Uses the bits as they are; 0xffffffff becomes -1 in an unchecked context.
			return (int)mId;
		}
    }
}
