using System;

namespace NORREFEN.A2L
{
	/// <summary>
	/// Gets or sets the deposit mode.
	/// </summary>
	[Serializable]
	public enum DepositTypes
	{
		/// <summary>
		/// The specified address (direct or via pointer) receives the new value.
		/// </summary>
		Absolute,
		/// <summary>
		/// The calculation of the new value is handled by the remaining part of the command.
		/// </summary>
		Difference
	}
}
