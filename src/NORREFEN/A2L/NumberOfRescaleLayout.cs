/*
 * Position-and-data-type entry with the same cloning scheme as its sibling layouts: FillClone
 * copies the inherited state, then Position and DataType are copied over.
 */
using System;

namespace NORREFEN.A2L
	{
	[Serializable]
	public class NumberOfRescaleLayout : A2LObject, ICloneableA2LObject, ICloneable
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

		public NumberOfRescaleLayout ()
			:
			base ()
			{
			}

		public NumberOfRescaleLayout (short position)
			:
			this ()
			{
			this.mPosition = position;
			}

		public NumberOfRescaleLayout (short position, DataTypes dataType)
			:
			this (position)
			{
			this.mDataType = dataType;
			}

		#endregion

		#region M E T H O D S

		/// <summary>
		/// The module is passed only to FillClone; a null module still yields a full copy of both
		/// fields.
		/// </summary>
		public NumberOfRescaleLayout Clone (Module module)
			{
			NumberOfRescaleLayout nRecord = new NumberOfRescaleLayout ();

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
			// Routes ICloneable to the typed clone with a null module.
			return this.Clone (null);
			}

		#endregion

		#endregion
		}
	}
