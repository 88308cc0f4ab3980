using System;
using System.Runtime.CompilerServices;
using System.Windows;


namespace RaceCon.Common
{
	/// <summary>
	/// A DataObject that doesn't replicate anything in data object and only keeps a weak
	/// reference to its payload, so it can be garbage collected if that is the only held
	/// reference.
	/// </summary>
	public class WeakDataObject : System.Windows.Forms.IDataObject
	{
		private readonly WeakReference reference;
		/// <summary>
		/// The table ties the wrapping DataObject to the payload's lifetime, so the wrapper is only
		/// held while the payload itself is reachable elsewhere.
		/// </summary>
		private readonly ConditionalWeakTable<object, System.Windows.Forms.DataObject> table = new ConditionalWeakTable<object, System.Windows.Forms.DataObject>();

		public WeakDataObject(object data)
		{
			this.reference = new WeakReference(data);
			// Add throws if data is null, so a null payload cannot be wrapped.
			this.table.Add(data, new System.Windows.Forms.DataObject(data));
		}

		public object GetData(string format, bool autoConvert) =>
			MaybeExecute(default(object), (d) => d.GetData(format, autoConvert));

		public object GetData(string format) =>
			MaybeExecute(default(object), (d) => d.GetData(format));

		public object GetData(Type format) => MaybeExecute(default(object), (d) => d.GetData(format));

		public bool GetDataPresent(string format, bool autoConvert) =>
			MaybeExecute(false, (d) => d.GetDataPresent(format, autoConvert));

		public bool GetDataPresent(string format) => MaybeExecute(false, (d) => d.GetDataPresent(format));

		public bool GetDataPresent(Type format) => MaybeExecute(false, (d) => d.GetDataPresent(format));

		public string[] GetFormats(bool autoConvert) =>
			MaybeExecute(new string[] { }, (d) => d.GetFormats(autoConvert));

		public string[] GetFormats() => MaybeExecute(new string[] { }, (d) => d.GetFormats());

		/// <summary>
		/// Setters only act while the payload is alive; once it is collected they are silently
		/// ignored.
		/// </summary>
		public void SetData(string format, bool autoConvert, object data) => MaybeExecute((d) => d.SetData(format, autoConvert, data));

		public void SetData(string format, object data) => MaybeExecute((d) => d.SetData(format, data));

		public void SetData(Type format, object data) => MaybeExecute((d) => d.SetData(format, data));

		public void SetData(object data) => MaybeExecute((d) => d.SetData(data));

		/// <summary>
		/// Return value if the reference is alive and the reference is found in the table.
		/// Otherwise return the default value.
		/// </summary>
		private T MaybeExecute<T>(T defaultValue, Func<System.Windows.Forms.DataObject, T> f)
		{
			// Target is read into a local first so the payload stays reachable between the IsAlive
			// check and the table lookup.
			var r = this.reference.Target;
			if (this.reference.IsAlive && this.table.TryGetValue(r, out System.Windows.Forms.DataObject d))
			{
				return f(d);
			}
			return defaultValue;
		}

		/// <summary>
		/// Execute the action if the reference is alive and the reference is found in the table.
		/// </summary>
		private void MaybeExecute(Action<System.Windows.Forms.DataObject> f) =>
			MaybeExecute<object>(default(object), (d) => { f(d); return null; });
	}
}
