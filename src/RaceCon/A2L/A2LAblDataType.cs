namespace RaceCon.A2L
{
  /// <summary>
  /// Representation of A2l information from the L section
  /// </summary>
  public struct A2LAblDataType
  {
    /// <summary>
    /// Position of the item within the record layout.
    /// </summary>
    public short Position { get; internal set; }
    public DataTypes DataType { get; internal set; }
  }
}
