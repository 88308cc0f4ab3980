namespace RaceCon.Common
{
	/// <summary>
	/// CRC-16/CCITT (polynomial 0x1021, most significant bit first) from a given start value, as
	/// the flash routines and the DAT file headers use it; a previous result continues it.
	/// </summary>
	public static class Crc16
	{
		public static ushort CRC16(byte[] data, uint length, ushort crc)
		{
			return Crc16CCITT.Compute(data, 0, (int)length, crc);
		}
	}

	/// <summary>
	/// CRC-16/CCITT of a memory range, started at 0xFFFF.
	/// </summary>
	public static class Crc16CCITT
	{
		public static ushort CRC16(byte[] data, int offset, int length)
		{
			return Compute(data, offset, length, 0xFFFF);
		}

		internal static ushort Compute(byte[] data, int offset, int length, ushort crc)
		{
			for (int i = offset; i < offset + length; i++)
			{
				crc ^= (ushort)(data[i] << 8);
				for (int bit = 0; bit < 8; bit++)
				{
					crc = (crc & 0x8000) != 0 ? (ushort)((crc << 1) ^ 0x1021) : (ushort)(crc << 1);
				}
			}
			return crc;
		}
	}
}
