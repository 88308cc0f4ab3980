namespace RaceCon.A2L
{
  /// <summary>
  /// Representation of A2l information from the L section
  /// </summary>
  public struct A2LAlignment
  {
    public readonly short Byte;
    public readonly short Word;
    public readonly short Long;
    public readonly short Float32IEEE;
    public readonly short Float64IEEE;

    /// <summary>
    /// Alignment for each data width as read from the file, in the order byte, word, long, float32,
    /// float64.
    /// </summary>
    internal A2LAlignment(short _byte, short word, short _long, short float32, short float64)
    {
      Byte = _byte;
      Word = word;
      Long = _long;
      Float32IEEE = float32;
      Float64IEEE = float64;
    }
  }
}
