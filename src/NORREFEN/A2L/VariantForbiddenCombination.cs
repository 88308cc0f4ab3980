using System;

namespace NORREFEN.A2L
{
	/// <summary>
	/// Gets and sets forbidden combinations in variant characteristics.
	/// </summary>
	[Serializable]
	public class VariantForbiddenCombination : A2LObject
	{
		#region Private Member

		/// <summary>
		/// Name holds the criterion name and Value holds one of its values; the pair marks a
		/// combination that is not allowed.
		/// </summary>
		private string mName;
		private string mValue;

		#endregion

		#region Public Property

		/// <summary>
		/// Name of criterion.
		/// </summary>
		public string Name
		{
			get { return mName; }
			set { mName = value; }
		}

		/// <summary>
		/// Criterion Value.
		/// </summary>
		public string Value
		{
			get { return mValue; }
			set { mValue = value; }
		}

		#endregion

		#region Creator

		/// <summary>
		/// Creator.
		/// </summary>
		public VariantForbiddenCombination()
			: base()
		 {
		}

		/// <summary>
		/// Creator.
		/// </summary>
		public VariantForbiddenCombination(string name)
			: this()
		 {
			// Neither field is checked against the criteria of the coding.
			mName = name;
		}

		/// <summary>
		/// Creator.
		/// </summary>
		public VariantForbiddenCombination(string name, string value)
			: this(name)
		 {
			mValue = value;
		}
		
		#endregion
	}
}
