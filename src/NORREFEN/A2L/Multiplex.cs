/*
 * Holds a start bit, data size and tag; each constructor chains to the previous one and sets one
 * more field, so any field not passed stays 0.
 */
using System;

namespace NORREFEN.A2L
	{
	[Serializable]
	public class Multiplex : A2LObject
		{
		#region F I E L D S

		/// <summary>
		/// Start bit and data size are shorts and the tag an int; none of them is checked against
		/// the others.
		/// </summary>
		short mStartbit;
		short mDataSize;
		int mTag;

		#endregion

		#region P R O P E R T I E S

		public short Startbit
			{
			get { return this.mStartbit; }
			set { this.mStartbit = value; }
			}

		public short DataSize
			{
			get { return this.mDataSize; }
			set { this.mDataSize = value; }
			}

		public int Tag
			{
			get { return this.mTag; }
			set { this.mTag = value; }
			}

		#endregion

		#region C O N S T R U C T O R S

		public Multiplex ()
			:
			base ()
			{
			}

		public Multiplex (short startbit)
			:
			this ()
			{
			this.mStartbit = startbit;
			}

		public Multiplex (short startbit, short dataSize)
			:
			this (startbit)
			{
			this.mDataSize = dataSize;
			}

		public Multiplex (short startbit, short dataSize, int tag)
			:
			this (startbit, dataSize)
			{
			this.mTag = tag;
			}

		#endregion
		}
	}
