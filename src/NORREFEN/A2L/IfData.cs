/*
 * A named DynamicObject that can be cloned, and restored through a serialization constructor that
 * passes its data straight to the base.
 */
#region Using Directives

using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

#endregion

namespace NORREFEN.A2L
{
  [Serializable()]
  public class IfData : DynamicObject, ICloneable
  {
    #region Constructors

    public IfData() : base()
    {
    }

    public IfData(string name)
      : base(name)
    {
    }

    protected IfData(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }

    #endregion

    /// <summary>
    /// Builds an empty IfData and lets the base Clone fill it, so the copy keeps the IfData type.
    /// </summary>
    new public IfData Clone()
    {
      IfData clone = new IfData();
      base.Clone(clone);
      return clone;
    }

    object ICloneable.Clone()
    {
      return Clone();
    }
  }
}
