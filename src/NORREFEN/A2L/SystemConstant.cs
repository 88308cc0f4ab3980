using System;

namespace NORREFEN.A2L
{
	/// <summary>
	/// System constants.
	/// </summary>
	[Serializable]
	public class SystemConstant : A2LObject
	{
		#region Private Member

		/// <summary>
		/// Unlike UniqueA2LObject, this class keeps its own name field and has no description.
		/// </summary>
		private string mName;
		private string mValue;

		#endregion

		#region Public Property

		/// <summary>
		/// Name of construct.
		/// </summary>
		public string Name
		{
			get { return mName; }
			set { mName = value; }
		}

		/// <summary>
		/// Must be a string. The string value can be specified within quotes.
		/// </summary>
		public string Value
		{
			// The value is stored exactly as given, and quotes are neither added nor removed here.
			get { return mValue; }
			set { mValue = value; }
		}

		#endregion

		#region Creator

		/// <summary>
		/// Creator.
		/// </summary>
		public SystemConstant()
			: base()
		{
		}

		/// <summary>
		/// Creator.
		/// </summary>
		public SystemConstant(string name)
			: this()
		{
			mName = name;
		}

		/// <summary>
		/// Creator.
		/// </summary>
		public SystemConstant(string name, string value)
			: this(name)
		{
			mValue = value;
		}

		#endregion
	}
}
