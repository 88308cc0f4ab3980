using System;

namespace NORREFEN.A2L
{
	/// <summary>
	/// Gets or sets max data size.
	/// </summary>
	[Serializable]
	public enum DataSizes
	{
		/// <summary>
		/// 1 Byte.
		/// </summary>
		Byte,
		/// <summary>
		/// 2 Byte.
		/// </summary>
		Word,
		/// <summary>
		/// 4 Byte.
		/// </summary>
		Long
	}
}
