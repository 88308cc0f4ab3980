namespace RaceCon.Model
{
  /// <summary>
  /// The order matters: the hex formatting in MacroAction_SetValue compares members with &lt;= to
  /// choose the digit width.
  /// </summary>
  public enum A2LDataType
  {
    /// <summary>
    /// UNKNOWN (-1) sorts below UBYTE, so it gets the byte width in that comparison.
    /// </summary>
    UNKNOWN = -1,
    UBYTE = 0,
    SBYTE = 1,
    UWORD = 2,
    SWORD = 3,
    ULONG = 4,
    SLONG = 5,
    UTRIPLE = 6,
    STRIPLE = 7,
    FLOAT32_IEEE = 8,
    FLOAT64_IEEE = 9,

    STRING = 10,
  }
}
