using System;

namespace NORREFEN.A2L
{
	/// <summary>
	/// Gets and sets the program type of a memory segment.
	/// </summary>
	[Serializable]
	public enum MemorySegmentProgramTypes
	{
		/// <summary>
		/// Segment assigned for ROM code.
		/// </summary>
		Code,
		/// <summary>
		/// Segment assigned for RAM data.
		/// </summary>
		Data,
		/// <summary>
		/// Same as <see cref="Data"/> but this data not directly programmed as a result offline calibration.
		/// </summary>
		OfflineData,
		/// <summary>
		/// Segement assigned for RAM variables
		/// </summary>
		Variables,
		/// <summary>
		/// Segment assigned for seram code.
		/// </summary>
		Seram,
		/// <summary>
		/// Flash memory area for GENERIC_FLASH_KERNEL.
		/// </summary>
		Reserved,
		/// <summary>
		/// Calibration variables handled less like variables than like characteristic values..
		/// </summary>
		CalibrationVariables,
		/// <summary>
		/// This segment doesn't need to be written to the flash.
		/// </summary>
		ExcludeFromFlash
	}
}
