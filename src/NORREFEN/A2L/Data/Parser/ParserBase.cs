using System;

namespace NORREFEN.A2L.Data.Parser
{
  /// <summary>
  /// Base of the A2L parsers: passes the messages of a parse on to their listeners and notes
  /// whether an error occured.
  /// </summary>
  public abstract class ParserBase
  {
    public event EventHandler<EventArgs<String>> Error;
    public event EventHandler<EventArgs<String>> Warning;
    public event EventHandler<EventArgs<String>> Information;

    /// <summary>
    /// Whether an error was reported since the parse began.
    /// </summary>
    public Boolean ErrorOccured { get; protected set; }

    protected void OnError(EventArgs<String> e)
    {
      OnError(e, true);
    }

    protected void OnError(EventArgs<String> e, Boolean setErrorOccured)
    {
      if (setErrorOccured)
      {
        ErrorOccured = true;
      }
      Error?.Invoke(this, e);
    }

    protected void OnWarning(EventArgs<String> e)
    {
      Warning?.Invoke(this, e);
    }

    protected void OnInformation(EventArgs<String> e)
    {
      Information?.Invoke(this, e);
    }
  }
}
