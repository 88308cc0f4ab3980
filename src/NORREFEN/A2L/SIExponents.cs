using System;

namespace NORREFEN.A2L
{
	/// <summary>
	/// Gets and sets the seven SI-base unit exponents.
	/// </summary>
	[Serializable]
	public class SIExponents : A2LObject, ICloneableA2LObject
	{
		#region Private Member

		/// <summary>
		/// Each exponent is a signed short because SI exponents can be negative. For example, speed
		/// is length 1 and time -1.
		/// </summary>
		private short mLength;
		private short mMass;
		private short mTime;
		private short mElectricCurrent;
		private short mTemperature;
		private short mAmountOfSubstance;
		private short mLuminousIntensity;

		#endregion

		#region Public Property

		/// <summary>
		/// Gets or sets the length.
		/// </summary>
		public short Length
		{
			get { return mLength; }
			set { mLength = value; }
		}

		/// <summary>
		/// Gets or sets the mass.
		/// </summary>
		public short Mass
		{
			get { return mMass; }
			set { mMass = value; }
		}

		/// <summary>
		/// Gets or sets the time.
		/// </summary>
		public short Time
		{
			get { return mTime; }
			set { mTime = value; }
		}

		/// <summary>
		/// Gets or sets the electric current.
		/// </summary>
		public short ElectricCurrent
		{
			get { return mElectricCurrent; }
			set { mElectricCurrent = value; }
		}

		/// <summary>
		/// Gets or sets the temperature.
		/// </summary>
		public short Temperature
		{
			get { return mTemperature; }
			set { mTemperature = value; }
		}

		/// <summary>
		/// Gets or sets the amount of substance.
		/// </summary>
		public short AmountOfSubstance
		{
			get { return mAmountOfSubstance; }
			set { mAmountOfSubstance = value; }
		}

		/// <summary>
		/// Gets or sets the luminous intensity.
		/// </summary>
		public short LuminousIntensity
		{
			get { return mLuminousIntensity; }
			set { mLuminousIntensity = value; }
		}

		#endregion

		#region Creator

		/// <summary>
		/// Creator.
		/// </summary>
		public SIExponents()
			: base()
		{
		}

		/// <summary>
		/// Creator.
		/// </summary>
		public SIExponents(short length, short mass, short time, short electricCurrent,
							short temperature, short amountOfSubstance, short luminousIntensity)
			: this()
		{
			// The constructor takes the seven base units in a fixed order: length, mass, time,
			// current, temperature, amount of substance, luminous intensity. Swapping two
			// arguments of the same type compiles but gives the wrong unit.
			mLength = length;
			mMass = mass;
			mTime = time;
			mElectricCurrent = electricCurrent;
			mTemperature = temperature;
			mAmountOfSubstance = amountOfSubstance;
			mLuminousIntensity = luminousIntensity;
		}

		#endregion

		#region Implemented from ICloneableA2LObject

		/// <summary>
		/// Clones this object.
		/// </summary>
		/// <param name="module">Module of clone.</param>
		public SIExponents Clone(Module module)
		{
			// The base state is filled first, then all seven exponents are copied. If a new
			// exponent field is added, it must be copied here as well.
			SIExponents clone = new SIExponents();
			FillClone(clone, module);
			clone.mLength = mLength;
			clone.mMass = mMass;
			clone.mTime = mTime;
			clone.mElectricCurrent = mElectricCurrent;
			clone.mTemperature = mTemperature;
			clone.mAmountOfSubstance = mAmountOfSubstance;
			clone.mLuminousIntensity = mLuminousIntensity;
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
			// A clone made without a module stays detached.
			return Clone(null);
		}

		#endregion
	}
}
