using System;
using System.Collections.ObjectModel;

namespace NORREFEN.A2L
{
	/// <summary>
	/// Gets and sets the user rights.
	/// </summary>
	[Serializable]
	public class UserRights : A2LObject
	{
		#region Private Member

		private string mUserLevelId;
		/// <summary>
		/// The list is created here and has no setter, so Groups is never null on an instance;
		/// callers add to it in place.
		/// </summary>
		private Collection<string> mGroups = new Collection<string>();
		private bool mReadOnly;

		#endregion

		#region Public Property

		/// <summary>
		/// Gets or sets the identifier (IDENTIFIER ConstantString)
		/// </summary>
		public string UserLevelId
		{
			get { return mUserLevelId; }
			set { mUserLevelId = value; }
		}

		/// <summary>
		/// Gets a Collection of names userrights.
		/// </summary>
		public Collection<string> Groups
		{
			get { return mGroups; }
		}

		/// <summary>
		/// Gets or sets the readonly indicator.
		/// </summary>
		public bool ReadOnly
		{
			get { return mReadOnly; }
			set { mReadOnly = value; }
		}

		#endregion

		#region Creator

		/// <summary>
		/// Creator.
		/// </summary>
		public UserRights()
			: base()
		 {
		}

		/// <summary>
		/// Creator.
		/// </summary>
		public UserRights(string userLevelId)
			: this()
		 {
			mUserLevelId = userLevelId;
		}

		/// <summary>
		/// Creator.
		/// </summary>
		public UserRights(string userLevelId, bool readOnly)
			: this(userLevelId)
		 {
			mReadOnly = readOnly;
		}

		/// <summary>
		/// Creator.
		/// </summary>
		public UserRights(string userLevelId, bool readOnly, params string[] groups)
			: this(userLevelId, readOnly)
		{
			// Passing null for groups throws in the loop. Duplicate names are kept in the list.
			foreach (string item in groups)
			{
				mGroups.Add(item);
			}
		}
		
		#endregion

		#region Public Extended Methods
				
		/// <summary>
		/// Gets a dictionary of defined groups.
		/// </summary>
		public System.Collections.Generic.Dictionary<string, Group> GetGroups()
		{
			// This returns null when no module is attached.
			if (Module == null || mGroups == null) return null;
			System.Collections.Generic.Dictionary<string, Group> temps = new System.Collections.Generic.Dictionary<string, Group>();
			foreach (string item in mGroups)
			{
				Group temp;
				// A missing group is kept as a null value under its name, so the caller can see
				// which names did not resolve.
				Module.Groups.TryGetValue(item, out temp);
				// Add throws if the same group name appears twice in Groups.
				temps.Add(item, temp);
			}
			return temps;
		}

		#endregion
	}
}
