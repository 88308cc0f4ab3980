using System;
using System.Collections.ObjectModel;

namespace NORREFEN.A2L
{
	/// <summary>
	/// Defines a virtual characteristic.
	/// </summary>
	[Serializable]
	public class VirtualCharacteristic : A2LObject, ICloneableA2LObject
	{
		#region Private Member

		private string mFormula;
		/// <summary>
		/// The characteristics are stored as names and are resolved only on request, so a clone
		/// keeps the names even when its module lacks them.
		/// </summary>
		private Collection<string> mCharacteristics = new Collection<string>();

		#endregion

		#region Public Property

		/// <summary>
		/// Gets and sets the assivated formula.
		/// </summary>
		public string Formula
		{
			get { return mFormula; }
			set { mFormula = value; }
		}
				
		/// <summary>
		/// Gets and sets the list of assigned charcaterisitcs.
		/// </summary>
		public Collection<string> Characteristics
		{
			get { return mCharacteristics; }
		}

		#endregion

		#region Creator

		/// <summary>
		/// Creator.
		/// </summary>
		public VirtualCharacteristic()
			: base()
		{
		}

		/// <summary>
		/// Creator.
		/// </summary>
		public VirtualCharacteristic(string formula)
			: this()
		{
			mFormula = formula;
		}

		/// <summary>
		/// Creator.
		/// </summary>
		public VirtualCharacteristic(string formula, params string[] characteristics)
			: this(formula)
		{
			// Passing null for characteristics throws in the loop.
			foreach (string item in characteristics)
			{
				mCharacteristics.Add(item);
			}
		}

		#endregion

		#region Public Extended Methods
				
		/// <summary>
		/// Gets a dictionary of defined group.
		/// </summary>
		public System.Collections.Generic.Dictionary<string, Characteristic> GetCharacteristics()
		{
			// This returns null when no module is attached.
			if (Module == null || mCharacteristics == null) return null;
			System.Collections.Generic.Dictionary<string, Characteristic> temps = new System.Collections.Generic.Dictionary<string, Characteristic>();
			foreach (string item in mCharacteristics)
			{
				Characteristic temp;
				// A name that does not resolve is kept as a null value. A duplicate name makes Add
				// throw.
				Module.Characteristics.TryGetValue(item, out temp);
				temps.Add(item, temp);
			}
			return temps;
		}

		#endregion

		#region Implemented from ICloneableA2LObject

		/// <summary>
		/// Clones this object.
		/// </summary>
		public VirtualCharacteristic Clone(Module module)
		{
			VirtualCharacteristic clone = new VirtualCharacteristic();
			FillClone(clone, module);
			clone.mFormula = mFormula;
			// The names are copied into the clone's own collection, so later edits to either list
			// do not affect the other.
			foreach (string item in mCharacteristics)
			{
				clone.mCharacteristics.Add(item);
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
			// A clone with no module has GetCharacteristics return null.
			return Clone(null);
		}

		#endregion
	}
}
