using System;
using System.Collections.ObjectModel;

namespace NORREFEN.A2L
{
	/// <summary>
	/// Gets and sets a variant criterion.
	/// </summary>
	[Serializable]
	public class VariantCriterion : UniqueA2LObject
	{
		#region Private Members

		private Collection<string> mValues = new Collection<string>();
		private string mMeasurement;
		private string mCharacteristic;

		#endregion

		#region Public Properties

		/// <summary>
		/// Collection of values.
		/// </summary>
		public Collection<string> Values
		{
			get { return mValues; }
		}

		/// <summary>
		/// Gets or sets the Measurement.
		/// </summary>
		public string Measurement
		{
			get { return mMeasurement; }
			set { mMeasurement = value; }
		}

		/// <summary>
		/// Gets or sets the characteristic name.
		/// </summary>
		public string Characteristic
		{
			get { return mCharacteristic; }
			set { mCharacteristic = value; }
		}

		#endregion

		#region Creator

		/// <summary>
		/// Creator.
		/// </summary>
		public VariantCriterion()
		: base()
		{
		}

		/// <summary>
		/// Creator.
		/// </summary>
		/// <param name="name">Name of criterion.</param>
		public VariantCriterion(string name)
				: base()
		{
			// Unlike the other constructors, this one assigns Name through the property, which
			// gives the same result as base(name).
			Name = name;
		}

		/// <summary>
		/// Creator.
		/// </summary>
		/// <param name="name">Name of criterion.</param>
		/// <param name="description">Description of criterion.</param>
		public VariantCriterion(string name, string description)
				: base(name)
		{
			Description = description;
		}

		#endregion

		#region Public Extended Methods

		/// <summary>
		/// Returns the assigned measurement under the criterion. If it doesn't exists it returns null.
		/// </summary>
		public Measurement GetMeasurement()
		{
			// An empty or null measurement name returns null without a lookup, and so does a
			// missing module or an unknown name.
			if (Module == null || String.IsNullOrEmpty(mMeasurement)) return null;
			Measurement temp;
			Module.Measurements.TryGetValue(mMeasurement, out temp);
			return temp;
		}

		/// <summary>
		/// Returns a reference of the characteristic from the module with a defined name.
		/// </summary>
		public Characteristic GetCharacteristic()
		{
			// The same rules apply as in GetMeasurement, checked against the module's
			// Characteristics.
			if (Module == null || String.IsNullOrEmpty(mCharacteristic)) return null;
			Characteristic temp;
			Module.Characteristics.TryGetValue(mCharacteristic, out temp);
			return temp;
		}

		#endregion
	}
}
