using System;

namespace NORREFEN.A2L
{
	/// <summary>
	/// Layout information in cuboid.
	/// </summary>
	[Serializable]
	public class ShiftOperandLayout : A2LObject, ICloneableA2LObject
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
		/// Gets or sets the data type.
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
		public ShiftOperandLayout()
			: base()
		{
		}

		/// <summary>
		/// Creator.
		/// </summary>
		public ShiftOperandLayout(short position)
			: this()
		{
			mPosition = position;
		}

		/// <summary>
		/// Creator.
		/// </summary>
		public ShiftOperandLayout(short position, DataTypes dataType)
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
		public ShiftOperandLayout Clone(Module module)
		{
			// FillClone runs before the layout fields are copied, as in the other layout classes.
			ShiftOperandLayout clone = new ShiftOperandLayout();
			FillClone(clone, module);
			// Both values are copied directly, since they are value types with no module
			// references to resolve.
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
			// With no module, the copy is not attached to any module.
			return Clone(null);
		}

		#endregion
	}
}
