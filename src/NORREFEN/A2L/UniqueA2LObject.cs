using System;

namespace NORREFEN.A2L
{
	/// <summary>
	/// Object with a Name.
	/// </summary>
	[Serializable]
	public abstract class UniqueA2LObject : A2LObject
	{
		#region Private Member

		/// <summary>
		/// Subclasses reach these fields only through the properties or through FillClone.
		/// </summary>
		private string mName;
		private string mDescription;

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
		/// Description of construct.
		/// </summary>
		public string Description
		{
			get { return mDescription; }
			set { mDescription = value; }
		}

		#endregion

		#region Creator

		/// <summary>
		/// Creator.
		/// </summary>
		protected UniqueA2LObject() 
			: base() 
		{
		}

		/// <summary>
		/// Creator.
		/// </summary>
		protected UniqueA2LObject(string name) 
			: this() 
		{
			mName = name;
		}

		/// <summary>
		/// Creator.
		/// </summary>
		protected UniqueA2LObject(string name, string description) 
			: this(name) 
		{
			mDescription = description;
		}

		#endregion

		#region Implemented from A2LObject

		/// <summary>
		/// Copies the name and the description into the clone.
		/// </summary>
		protected override void FillClone(object clone, Module module)
		{
			// The base state is filled first. The cast to UniqueA2LObject protects against a clone
			// that does not derive from this class; in that case the name and description are
			// skipped without error.
			base.FillClone(clone, module);
			UniqueA2LObject uniqueClone = clone as UniqueA2LObject;
			if (uniqueClone != null)
			{
				uniqueClone.mName = mName;
				uniqueClone.mDescription = mDescription;
			}
		}

		#endregion

		#region Overrides System.Object

		/// <summary>
		/// Returns the name of this identifier.
		/// </summary>
		public override string ToString()
		{
			// This returns null when no name was set, so display code must handle null.
			return mName;
		}

		#endregion
	}
}
