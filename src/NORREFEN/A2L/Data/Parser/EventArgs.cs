using System;

namespace NORREFEN.A2L.Data.Parser
{
  /// <summary>Class to store additional argument with events when needed</summary>
  /// <typeparam name="T">The Value type, usually a struct</typeparam>
  public class EventArgs<T> : EventArgs
  {
    /// <summary>Value</summary>
    private T mValue;
    /// <summary>Value</summary>
    public T Value
    {
      get { return mValue; }
      // The setter stays public so handlers can replace the value after the event is raised.
      set { mValue = value; }
    }

    /// <summary>Constructor</summary>
    public EventArgs()
      : base()
    {
    }

    /// <summary>Constructor</summary>
    /// <param name="value">The event value</param>
    public EventArgs(T value) 
      : this()
    {
      // No copy is made, so a reference-type value is shared with the caller and later changes to
      // it show through.
      mValue = value;
    }
  }
}
