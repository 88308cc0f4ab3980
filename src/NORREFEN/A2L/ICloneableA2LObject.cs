using System;

namespace NORREFEN.A2L
{
	/// <summary>
	/// Provide the ability to copy an instance of an object.
	/// </summary>
	public interface ICloneableA2LObject : ICloneable
	{
		/// <summary>
		/// Create a new object that is a copy of the current instance.
		/// </summary>
		object Clone(Module module);
	}
}
