using System;

namespace NORREFEN.A2L
{
	/// <summary>
	/// Layout information in cuboid.
	/// </summary>
	[Serializable]
	public class ResultOfInterpolationLayout : A2LObject, ICloneableA2LObject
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
		/// Gets or sets the data type of the result of the interpolation.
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
		public ResultOfInterpolationLayout()
			: base()
		{
		}

		/// <summary>
		/// Creator.
		/// </summary>
		public ResultOfInterpolationLayout(short position)
			: this()
		{
			mPosition = position;
		}

		/// <summary>
		/// Creator.
		/// </summary>
		public ResultOfInterpolationLayout(short position, DataTypes dataType)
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
		public ResultOfInterpolationLayout Clone(Module module)
		{
			// The base state is filled before the position and data type, the same order as in the
			// other layout classes.
			ResultOfInterpolationLayout clone = new ResultOfInterpolationLayout();
			FillClone(clone, module);
			// Both fields are value types, so changing the clone never touches the source object.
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
			// Cloning without a module leaves the copy detached from any module.
			return Clone(null);
		}

		#endregion
	}
}
