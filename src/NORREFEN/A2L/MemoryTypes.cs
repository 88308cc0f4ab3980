using System;

namespace NORREFEN.A2L
{
	/// <summary>
	/// Gets or sets the memory type.
	/// </summary>
	[Serializable]
	public enum MemoryTypes
	{
		/// <summary>
		/// Random access memory.
		/// </summary>
		RAM,
		/// <summary>
		/// Electrical erasable programmable memory.
		/// </summary>
		EEPROM,
		/// <summary>
		/// Erasable programmable memory.
		/// </summary>
		EPROM,
		/// <summary>
		/// Read only memory.
		/// </summary>
		ROM,
		/// <summary>
		/// Processor register
		/// </summary>
		Register,
		/// <summary>
		/// Flash memory.
		/// </summary>
		Flash
	}
}
