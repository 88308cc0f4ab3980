using System;

namespace NORREFEN.A2L
{
	/// <summary>
	/// Gets and sets the program type.
	/// </summary>
	[Serializable]
	public enum MemoryLayoutProgramTypes
	{
		/// <summary>
		/// Memory segment is code.
		/// </summary>
		Code,
		/// <summary>
		/// Memory segment is data.
		/// </summary>
		Data,
		/// <summary>
		/// Memory area for address calculations needs to be reserved. Without parameter: no reservation.
		/// </summary>
		Reserved
	}
}
