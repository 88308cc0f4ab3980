using System;

namespace NORREFEN.A2L
{
	/// <summary>
	/// Layout information in cuboid.
	/// </summary>
	[Serializable]
	public class SourceAddressLayout : A2LObject, ICloneableA2LObject
	{
		#region Private Member

		private short mPosition;
		private DataTypes mDataType;

		#endregion

		#region Public Property

		/// <summary>
		/// Order position (starts at 0).
		/// </summary>
		public short Position
		{
			get { return mPosition; }
			set { mPosition = value; }
		}

		/// <summary>
		/// Gets or sets the data type of the source address within the GET_ and SET_POINTER operations.
		/// </summary>
		public DataTypes DataType
		{
			get { return mDataType; }
			set { mDataType = value; }
		}

		#endregion

		#region Creator

		/// <summary>
		/// Creator.
		/// </summary>
		public SourceAddressLayout()
			: base()
		{
		}

		/// <summary>
		/// Creator.
		/// </summary>
		public SourceAddressLayout(short position)
			: this()
		{
			mPosition = position;
		}

		/// <summary>
		/// Creator.
		/// </summary>
		public SourceAddressLayout(short position, DataTypes dataType)
			: this(position)
		{
			mDataType = dataType;
		}

		#endregion

		#region Implemented from ICloneableA2LObject

		/// <summary>
		/// Clones this object.
		/// </summary>
		/// <param name="module">Module of clone.</param>
		public SourceAddressLayout Clone(Module module)
		{
			SourceAddressLayout clone = new SourceAddressLayout();
			FillClone(clone, module);
			clone.mPosition = mPosition;
			clone.mDataType = mDataType;

			return clone;
		}

		object ICloneableA2LObject.Clone(Module module)
		{
			return Clone(module);
		}

		#endregion

		#region Implemented from System.ICloneable

		object System.ICloneable.Clone()
		{
			return Clone(null);
		}

		#endregion
	}
}
