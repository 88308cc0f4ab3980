namespace ValreRex.ASAP2.Parser
{
  /// <summary>
  /// Severity of a message the parser reports through OnError.
  /// </summary>
  public enum MessageSeverity
  {
    MS_Information = 0,
    MS_Warning = 1,
    MS_Error = 2
  }
}
