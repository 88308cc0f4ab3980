using System;

namespace NORREFEN.A2L
{
	/// <summary>
	/// Gets and sets the attributes for additives memory.
	/// </summary>
	[Serializable]
	public enum MemorySegmentAttributes
	{
		/// <summary>
		/// The memory within the tool equals to the binary file. 
		/// </summary>
		Intern,
		/// <summary>
		/// The memory data deviates from the binary file due to a checksum calculation or automatically conversion.
		/// </summary>
		Extern
	}
}
