using System;

namespace NORREFEN.A2L
{
	/// <summary>
	/// Unit.
	/// </summary>
	[Serializable]
	public class Unit : UniqueA2LObject, ICloneableA2LObject
	{
		#region Private Member

		private string mText;
		private UnitTypes mUnitType;
		private SIExponents mSIExponents;
		private string mReferenceUnit;
		private UnitConversion mUnitConversion;

		#endregion

		#region Public Property

		/// <summary>
		/// Gets and set an unit text.
		/// </summary>
		public string Text
		{
			get { return mText; }
			set { mText = value; }
		}

		/// <summary>
		/// Gets and set an unit type.
		/// </summary>
		public UnitTypes UnitType
		{
			get { return mUnitType; }
			set { mUnitType = value; }
		}

		/// <summary>
		/// Gets and sets the seven SI-base unit exponents.
		/// </summary>
		public SIExponents SIExponents
		{
			get { return mSIExponents; }
			set { mSIExponents = value; }
		}

		/// <summary>
		/// Gets and sets a valid unit.
		/// </summary>
		public string ReferenceUnit
		{
			get { return mReferenceUnit; }
			set { mReferenceUnit = value; }
		}

		/// <summary>
		/// Gets and sets the conversion from the unit to another
		/// </summary>
		public UnitConversion UnitConversion
		{
			get { return mUnitConversion; }
			set { mUnitConversion = value; }
		}

		#endregion

		#region Creator

		/// <summary>
		/// Creator.
		/// </summary>
		public Unit()
			: base()
		{
		}

		/// <summary>
		/// Creator.
		/// </summary>
		public Unit(string name)
			: base(name)
		{
		}
				
		/// <summary>
		/// Creator.
		/// </summary>
		public Unit(string name, string description)
			: base(name, description)
		{
		}

		/// <summary>
		/// Creator.
		/// </summary>
		public Unit(string name, string description, string text)
			: this(name, description)
		{
			mText = text;
		}

		/// <summary>
		/// Creator.
		/// </summary>
		public Unit(string name, string description, string text, UnitTypes unitType)
			: this(name, description, text)
		{
			mUnitType = unitType;
		}

		#endregion

		#region Public Extended Methods

		/// <summary>
		/// Returns the assigned reference unit under the unit. If it doesn't exists it returns null.
		/// </summary>
		public Unit GetReferenceUnit()
		{
			// The lookup returns null when the unit is detached from any module or names no
			// reference unit. Otherwise it returns null when that name is missing from Units.
			if (Module == null || String.IsNullOrEmpty(mReferenceUnit)) return null;
			Unit referenceUnit;
			Module.Units.TryGetValue(mReferenceUnit, out referenceUnit);
			return referenceUnit;
		}

		#endregion
		
		#region Implemented from ICloneableA2LObject

		/// <summary>
		/// Clones this object.
		/// </summary>
		public Unit Clone(Module module)
		{
			Unit clone;
			// If the target module already holds a unit with this name, that unit is returned and
			// nothing else is copied, so repeated clones share one instance.
			if (module != null && module.Units.TryGetValue(Name, out clone))
			{
				return clone;
			}

			clone = new Unit();
			// The clone is registered before its fields are filled. A cycle of reference units
			// that leads back here finds it in Units and stops, instead of recursing without end.
			// Add throws if Name is null.
			if (module != null) module.Units.Add(Name, clone);

			FillClone(clone, module);
			clone.mText = mText;
			clone.mUnitType = mUnitType;
			if (mSIExponents != null)
			{
				clone.mSIExponents = mSIExponents.Clone(module);
			}
			clone.mReferenceUnit = mReferenceUnit;

			// The reference unit is cloned into the target module by name. The returned copy is
			// not stored, because the clone keeps only the reference name.
			ICloneableA2LObjectHelper.Clone(module, GetReferenceUnit());

			if (mUnitConversion != null)
			{
				clone.mUnitConversion = mUnitConversion.Clone(module);
			}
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
