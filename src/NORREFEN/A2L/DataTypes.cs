using System;

namespace NORREFEN.A2L
{
	/// <summary>
	/// Gives data types.
	/// </summary>
	[Serializable]
	public enum DataTypes
	{
		/// <summary>
		/// 8Bit unsigned integer.
		/// </summary>
		UByte,
		/// <summary>
		/// 8Bit signed integer.
		/// </summary>
		SByte,
		/// <summary>
		/// 16Bit unsigned integer.
		/// </summary>
		UWord,
		/// <summary>
		/// 16Bit signed integer.
		/// </summary>
		SWord,
		/// <summary>
		/// 32Bit unsigned integer.
		/// </summary>
		ULong,
		/// <summary>
		/// 32Bit signed integer.
		/// </summary>
		SLong,
		/// <summary>
		/// 32Bit signed floatingpoint.
		/// </summary>
		Float32,
		/// <summary>
		/// 64Bit signed floatingpoint.
		/// </summary>
		Float64,
		/// <summary>
		/// Binary block without a number type; the A2L design filters its characteristics out.
		/// </summary>
		BLOB
	}
}
