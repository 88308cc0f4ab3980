using System;

namespace RaceCon.Common
{
	/// <summary>
	/// CRC-16/CCITT of a memory range, started at 0xFFFF (Crc16 on the range).
	/// </summary>
	public static class Crc16CCITT
	{
		public static ushort CRC16(byte[] data, int offset, int length)
		{
			var range = new byte[length];
			Buffer.BlockCopy(data, offset, range, 0, length);
			return Crc16.CRC16(range, (uint)length, 0xFFFF);
		}
	}
}
