using System;
using System.Collections.ObjectModel;

namespace NORREFEN.A2L
{
	/// <summary>
	/// Gets and sets a identification character(s) for a variant criterion.
	/// </summary>
	[Serializable]
	public class VariantCharacteristic : A2LObject
	{
		#region Private Member

		private string mName;
		/// <summary>
		/// The criterion names and addresses are kept as parallel lists with no link between them
		/// in the code; only names are resolved.
		/// </summary>
		private Collection<string> mCriterion = new Collection<string>();
		private Collection<int> mAddresses = new Collection<int>();
		/// <summary>
		/// Criteria are resolved through the parent coding, not through the module, so Parent must
		/// be set for GetCriterion to return anything.
		/// </summary>
		private VariantCoding mParent;

		#endregion

		#region Public Property

		/// <summary>
		/// Gets or sets the characteristic name.
		/// </summary>
		public string Name
		{
			get { return mName; }
			set { mName = value; }
		}

		/// <summary>
		/// Collection of variant criterion names.
		/// </summary>
		public Collection<string> Criterion
		{
			get { return mCriterion; }
		}

		/// <summary>
		/// Collection of external memory addresses.
		/// </summary>
		public Collection<int> Addresses
		{
			get { return mAddresses; }
		}

		/// <summary>
		/// Gets or set the variant coding as parent.
		/// </summary>
		public VariantCoding Parent
		{
			get { return mParent; }
			set { mParent = value; }
		}

		#endregion

		#region Creator

		/// <summary>
		/// Creator.
		/// </summary>
		public VariantCharacteristic()
		: base()
		{
		}

		/// <summary>
		/// Creator.
		/// </summary>
		/// <param name="name">Name of characteristic.</param>
		public VariantCharacteristic(string name)
				: this()
		{
			mName = name;
		}

		#endregion

		#region Public Extended Methods

		/// <summary>
		/// Returns a list of variant criterions.
		/// </summary>
		public System.Collections.Generic.Dictionary<string, VariantCriterion> GetCriterion()
		{
			// This returns null when there is no parent.
			if (mParent == null || mCriterion == null) return null;
			System.Collections.Generic.Dictionary<string, VariantCriterion> temps = new System.Collections.Generic.Dictionary<string, VariantCriterion>();
			foreach (string item in mCriterion)
			{
				VariantCriterion temp;
				// A name with no match in the parent adds a null entry. A name listed twice makes
				// Add throw.
				mParent.Criterion.TryGetValue(item, out temp);
				temps.Add(item, temp);
			}
			return temps;
		}

		/// <summary>
		/// Returns a reference of the object from the module with a defined name.
		/// </summary>
		public UniqueA2LObject GetCharacteristic()
		{
			// Characteristics are searched before axis points, so if a name exists in both, the
			// characteristic wins.
			if (Module == null || mName == null) return null;
			Characteristic characteristic;
			Module.Characteristics.TryGetValue(mName, out characteristic);
			if (characteristic != null) return characteristic;
			AxisPoints axisPoints;
			Module.AxisPoints.TryGetValue(mName, out axisPoints);
			if (axisPoints != null) return axisPoints;
			return null;
		}

		#endregion
	}
}
