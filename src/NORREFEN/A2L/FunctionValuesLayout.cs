/*
 * Describes where and how function values are stored: a position, a data type, an index mode and
 * an address type. Chained constructors each set one more of these fields. Clone builds a fresh
 * instance, passes it to FillClone with the module, then copies the four fields.
 */
#region Using Directives

using System;
using System.Reflection;

#endregion
namespace NORREFEN.A2L
{
  [Serializable]
  public class FunctionValuesLayout : A2LObject, ICloneableA2LObject, ICloneable
  {
    #region Members

    /// <summary>
    /// Any field left out of the chosen constructor keeps its default value.
    /// </summary>
    private short mPosition;
    private DataTypes mDataType;
    private IndexModes mIndexMode;
    private AddressTypes mAddressType;

    #endregion

    #region Properties

    public short Position { get { return mPosition; } set { mPosition = value; } }
    public DataTypes DataType { get { return mDataType; } set { mDataType = value; } }
    public IndexModes IndexMode { get { return mIndexMode; } set { mIndexMode = value; } }
    public AddressTypes AddressType { get { return mAddressType; } set { mAddressType = value; } }

    #endregion

    #region Constructors

    public FunctionValuesLayout() : base()
    {
    }

    public FunctionValuesLayout(short position)
      : this()
    {
      mPosition = position;
    }

    public FunctionValuesLayout(short position, DataTypes dataType)
      : this(position)
    {
      mDataType = dataType;
    }

    public FunctionValuesLayout(short position, DataTypes dataType, IndexModes indexMode)
      : this(position, dataType)
    {
      mIndexMode = indexMode;
    }

    public FunctionValuesLayout(short position, DataTypes dataType, IndexModes indexMode, AddressTypes addressType)
      : this(position, dataType, indexMode)
    {
      mAddressType = addressType;
    }

    #endregion

    #region ICloneableA2LObject Implementation

    /// <summary>
    /// Hides the inherited Clone(Module), so callers holding this type get a FunctionValuesLayout
    /// without casting.
    /// </summary>
    new public FunctionValuesLayout Clone(Module module)
    {
      FunctionValuesLayout clone = new FunctionValuesLayout();
      FillClone(clone, module);
      clone.mPosition = mPosition;
      clone.mDataType = mDataType;
      clone.mIndexMode = mIndexMode;
      clone.mAddressType = mAddressType;
      return clone;
    }

    object ICloneableA2LObject.Clone(Module module)
    {
      return Clone(module);
    }

    /// <summary>
    /// Plain ICloneable cloning has no module to offer, so it passes null to Clone(Module).
    /// </summary>
    object ICloneable.Clone()
    {
      return Clone(null);
    }

    #endregion
  }
}
