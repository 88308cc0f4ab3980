/*
 * Pairs a position with a data type and can copy itself. The typed Clone runs the inherited
 * FillClone on a fresh instance, then copies both fields. The two interface Clone methods forward
 * to it.
 */
using System;

namespace NORREFEN.A2L
	{
	[Serializable]
	public class NumberOfAxisPointsLayout : A2LObject, ICloneableA2LObject, ICloneable
		{
		#region F I E L D S

		short mPosition;
		DataTypes mDataType;

		#endregion

		#region P R O P E R T I E S

		public short Position
			{
			get { return this.mPosition; }
			set { this.mPosition = value; }
			}

		public DataTypes DataType
			{
			get { return this.mDataType; }
			set { this.mDataType = value; }
			}

		#endregion

		#region C O N S T R U C T O R S

		public NumberOfAxisPointsLayout ()
			:
			base ()
			{
			}

		public NumberOfAxisPointsLayout (short position)
			:
			this ()
			{
			this.mPosition = position;
			}

		public NumberOfAxisPointsLayout (short position, DataTypes dataType)
			:
			this (position)
			{
			this.mDataType = dataType;
			}

		#endregion

		#region M E T H O D S

		public NumberOfAxisPointsLayout Clone (Module module)
			{
			// A new instance every call; unlike RecordLayout.Clone, no module is searched for an
			// existing one.
			NumberOfAxisPointsLayout nRecord = new NumberOfAxisPointsLayout ();

			this.FillClone (nRecord, module);

			nRecord.mPosition = this.mPosition;
			nRecord.mDataType = this.mDataType;

			return nRecord;
			}

		#region Interface Implementations

		object ICloneableA2LObject.Clone (Module module)
			{
			return this.Clone (module);
			}

		object ICloneable.Clone ()
			{
			// Plain ICloneable has no module to offer, so the copy is made with a null module.
			return this.Clone (null);
			}

		#endregion

		#endregion
		}
	}
