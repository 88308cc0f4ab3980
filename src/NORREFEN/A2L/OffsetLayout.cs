/*
 * Stores a position and a data type. Cloning creates a new OffsetLayout each time, fills inherited
 * state through FillClone and copies the two fields.
 */
using System;

namespace NORREFEN.A2L
	{
	[Serializable]
	public class OffsetLayout : A2LObject, ICloneableA2LObject, ICloneable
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

		public OffsetLayout ()
			:
			base ()
			{
			}

		public OffsetLayout (short position)
			:
			this ()
			{
			this.mPosition = position;
			}

		public OffsetLayout (short position, DataTypes dataType)
			:
			this (position)
			{
			this.mDataType = dataType;
			}

		#endregion

		#region M E T H O D S

		public OffsetLayout Clone (Module module)
			{
			OffsetLayout nRecord = new OffsetLayout ();

			// FillClone copies the inherited state first; then the two own fields are assigned, so
			// the copy matches the source in both.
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
			// Without a module argument the copy is made with module set to null.
			return this.Clone (null);
			}
		#endregion


		#endregion
		}
	}
