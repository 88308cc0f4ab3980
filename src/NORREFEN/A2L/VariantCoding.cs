using System;
using System.Collections.ObjectModel;

namespace NORREFEN.A2L
{
	/// <summary>
	/// Gets and sets the variant-coding object only features. Expect when no variant addresses are specified, this item must exist
	/// </summary>
	[Serializable]
	public class VariantCoding : A2LObject
	{
		#region Private Member

		private string mSeparator;
		private VariantExtensionFormats mNaming;
		/// <summary>
		/// The criteria are stored by name, and VariantCharacteristic.GetCriterion looks them up
		/// here.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, VariantCriterion> mCriterion =
			new System.Collections.Generic.Dictionary<string, VariantCriterion>();
		private Collection<VariantForbiddenCombination> mForbiddenCombinations =
			new Collection<VariantForbiddenCombination>();
		/// <summary>
		/// Adding a characteristic here does not set its Parent; that has to be assigned
		/// separately.
		/// </summary>
		private Collection<VariantCharacteristic> mCharacteristics =
			new Collection<VariantCharacteristic>();

		#endregion

		#region Public Property

		/// <summary>
		/// Gets or sets the variant extension separator.
		/// </summary>
		public string Separator
		{
			// Separator and Naming are stored without any check, and nothing in this class builds
			// variant names from them.
			get { return mSeparator; }
			set { mSeparator = value; }
		}

		/// <summary>
		/// Gets or sets the naming scheme.
		/// </summary>
		public VariantExtensionFormats Naming
		{
			get { return mNaming; }
			set { mNaming = value; }
		}

		/// <summary>
		/// Dictionary of variant criterion.
		/// </summary>
		public System.Collections.Generic.Dictionary<string, VariantCriterion> Criterion
		{
			get { return mCriterion; }
		}

		/// <summary>
		/// Collection of forbidden combinations.
		/// </summary>
		public Collection<VariantForbiddenCombination> ForbiddenCombinations
		{
			get { return mForbiddenCombinations; }
		}

		/// <summary>
		/// Collection of characteristics.
		/// </summary>
		public Collection<VariantCharacteristic> Characteristics
		{
			get { return mCharacteristics; }
		}

		#endregion

		#region Creator

		/// <summary>
		/// Creator.
		/// </summary>
		public VariantCoding()
		: base()
		{
		}

		#endregion
	}
}
