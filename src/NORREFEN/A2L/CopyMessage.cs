/*
 * Holds one diagnostic text with a severity that starts as Information. It can absorb other
 * messages so that the more severe one wins, and it writes itself to System.Diagnostics.Trace at
 * the matching level.
 */
#region Using Directives

using System;
using System.Diagnostics;

#endregion
namespace NORREFEN.A2L
{
  public class CopyMessage
  {
    #region Members

    private CopyMessageTypes mType = CopyMessageTypes.Information;
    private string mMessage;

    #endregion

    #region Properties

    public CopyMessageTypes Type { get { return mType; } set { mType = value; } }
    public string Message { get { return mMessage; } }

    #endregion

    #region Constructors

    public CopyMessage()
      : base()
    {
    }

    public CopyMessage(string message)
      : this()
    {
      mMessage = message;
    }

    public CopyMessage(string message, CopyMessageTypes type)
      : this(message)
    {
      mType = type;
    }

    #endregion

    /// <summary>
    /// Raises the stored type only when the incoming one ranks higher in CopyMessageTypes' order,
    /// then takes the text only if the two types now match. Merging a lower type changes nothing,
    /// while an equal or higher one replaces the text.
    /// </summary>
    public void Merge(string message, CopyMessageTypes type)
    {
      if (mType < type) mType = type;
      if (mType == type) mMessage = message;
    }

    public void Merge(CopyMessage message)
    {
      Merge(message.mMessage, message.mType);
    }

    /// <summary>
    /// A type outside these three cases writes nothing.
    /// </summary>
    public void Trace()
    {
      switch (mType)
      {
        case CopyMessageTypes.Information:
          System.Diagnostics.Trace.TraceInformation(mMessage);
          break;
        case CopyMessageTypes.Warning:
          System.Diagnostics.Trace.TraceWarning(mMessage);
          break;
        case CopyMessageTypes.Error:
          System.Diagnostics.Trace.TraceError(mMessage);
          break;
      }
    }
  }
}
