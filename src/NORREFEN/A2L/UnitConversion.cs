using System;

namespace NORREFEN.A2L
{
	/// <summary>
	/// Gets and sets the conversion from the unit to another.
	/// </summary>
	[Serializable]
	public class UnitConversion : A2LObject, ICloneableA2LObject
	{
		#region Private Member

		/// <summary>
		/// The conversion is read as value times Gradient plus Offset. For example, a gradient of
		/// 1.8 and an offset of 32 map 100 to 212.
		/// </summary>
		private double mGradient;
		private double mOffset;

		#endregion

		#region Public Property

		/// <summary>
		/// Gets and sets polynomial slope.
		/// </summary>
		public double Gradient
		{
			get { return mGradient; }
			set { mGradient = value; }
		}

		/// <summary>
		/// Gets and sets polynomial section.
		/// </summary>
		public double Offset
		{
			get { return mOffset; }
			set { mOffset = value; }
		}

		#endregion

		#region Creator

		/// <summary>
		/// Creator.
		/// </summary>
		public UnitConversion()
			: base()
		{
		}

		/// <summary>
		/// Creator.
		/// </summary>
		public UnitConversion(double gradient)
			: this()
		{
			mGradient = gradient;
		}

		/// <summary>
		/// Creator.
		/// </summary>
		public UnitConversion(double gradient, double offset)
			: this(gradient)
		{
			mOffset = offset;
		}

		#endregion

		#region Implemented from ICloneableA2LObject

		/// <summary>
		/// Clones this object.
		/// </summary>
		/// <param name="module">Module of clone.</param>
		public UnitConversion Clone(Module module)
		{
			UnitConversion clone = new UnitConversion();
			FillClone(clone, module);
			// Both fields are doubles, so the clone is fully independent of the source.
			clone.mGradient = mGradient;
			clone.mOffset = mOffset;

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
			// Without a module, the copy is not attached to any module.
			return Clone(null);
		}

		#endregion
	}
}
