using RaceCon.Common;

namespace RaceCon.Model
{
  /// <summary>
  /// The checksum algorithm used for a calculated checksum.
  /// </summary>
  public enum CalcChecksumType
  {
    ADD16 = 0, 
    ADD32 = 1, 
    CRC16 = 2, 
    CRC32 = 3,
    // the names the memory segments switch on
    Add16Bit = ADD16,
    Add32Bit = ADD32,
    Crc16 = CRC16,
    Crc32 = CRC32,
    Crc16CittXModem = 4,
  }
}
