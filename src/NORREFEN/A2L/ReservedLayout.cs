using System;

namespace NORREFEN.A2L
{
	/// <summary>
	/// Optional layout information.
	/// </summary>
	[Serializable]
	public class ReservedLayout : A2LObject, ICloneableA2LObject
	{
		#region Private Member

		private short mPosition;
		private DataSizes mDataSize;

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
		/// Gets or sets the maximum datatype len of the reserved layout.
		/// </summary>
		public DataSizes DataSize
		{
			get { return mDataSize; }
			set { mDataSize = value; }
		}

		#endregion

		#region Creator

		/// <summary>
		/// Creator.
		/// </summary>
		public ReservedLayout()
			: base()
		{
		}

		/// <summary>
		/// Creator.
		/// </summary>
		public ReservedLayout(short position)
			: this()
		{
			mPosition = position;
		}

		/// <summary>
		/// Creator.
		/// </summary>
		public ReservedLayout(short position, DataSizes dataSize)
			: this(position)
		{
			mDataSize = dataSize;
		}

		#endregion

		#region Implemented from ICloneableA2LObject

		/// <summary>
		/// Clones this object.
		/// </summary>
		/// <param name="module">Module of clone.</param>
		public ReservedLayout Clone(Module module)
		{
			// FillClone runs before the fields are copied, so anything the base class sets on the
			// clone is set first and the layout values are written last.
			ReservedLayout clone = new ReservedLayout();
			FillClone(clone, module);
			// Position and data size are value types, so the clone shares no state with this
			// object.
			clone.mPosition = mPosition;
			clone.mDataSize = mDataSize;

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
			// A null module means the clone belongs to no module, and any module-based lookup on
			// it will find nothing.
			return Clone(null);
		}

		#endregion
	}
}
