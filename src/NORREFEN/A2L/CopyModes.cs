using System;

namespace NORREFEN.A2L
{
	/// <summary>
	/// Gives the kind of copying.
	/// </summary>
	public enum CopyModes
	{
		/// <summary>
		/// Gives an exact copy with the same data type and address.
		/// </summary>
		Exact,
		/// <summary>
		/// Gives a tolerable copy.
		/// </summary>
		Tolerant,
		/// <summary>
		/// Gives a copy with a different data type, but with the same actual values.
		/// </summary>
		Calculated
	}

	/// <summary>
	/// Type of message.
	/// </summary>
	public enum CopyMessageTypes
	{
		/// <summary>
		/// Message about new created module element.
		/// </summary>
		Information,
		/// <summary>
		/// Message about a changed created module element.
		/// </summary>
		Warning,
		/// <summary>
		/// Message about a create module element attemp failure.
		/// </summary>
		Error
	}
}
