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
  }
}
