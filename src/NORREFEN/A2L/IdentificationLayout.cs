/*
 * Describes an identification field by position and data type, built through chained constructors
 * that each set one more field.
 */
#region Using Directives

using System;
using System.Reflection;

#endregion

namespace NORREFEN.A2L
{
  [Serializable]
  public class IdentificationLayout : A2LObject, ICloneableA2LObject, ICloneable
  {
    #region Members

    /// <summary>
    /// Both fields keep their default values when the constructor that sets them isn't used.
    /// </summary>
    private short mPosition;
    private DataTypes mDataType;

    #endregion
    #region Properties

    public short Position { get { return mPosition; } set { mPosition = value; } }
    public DataTypes DataType { get { return mDataType; } set { mDataType = value; } }

    #endregion

    #region Constructors

    public IdentificationLayout()
      : base()
    {
    }

    public IdentificationLayout(short position)
      : this()
    {
      mPosition = position;
    }

    public IdentificationLayout(short position, DataTypes dataType)
      : this(position)
    {
      mDataType = dataType;
    }

    #endregion

    #region ICloneableA2LObject Implementation

    /// <summary>
    /// Creates an empty instance, hands it to FillClone with the module, then copies position and
    /// data type. The ICloneable form passes a null module.
    /// </summary>
    new public IdentificationLayout Clone(Module module)
    {
      IdentificationLayout clone = new IdentificationLayout();
      FillClone(clone, module);
      clone.mPosition = mPosition;
      clone.mDataType = mDataType;
      return clone;
    }

    object ICloneableA2LObject.Clone(Module module)
    {
      return Clone(module);
    }

    object ICloneable.Clone()
    {
      return Clone(null);
    }

    #endregion
  }
}
