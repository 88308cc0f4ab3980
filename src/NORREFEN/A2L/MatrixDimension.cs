/*
 * Holds up to three matrix axis sizes as shorts and derives the total number of values from them.
 * The constructors each add one more axis. Clone copies all three sizes into a new instance after
 * passing that instance to FillClone with the module.
 */
#region Using Directives

using System;
using System.Reflection;

#endregion

namespace NORREFEN.A2L
{
  [Serializable]
  public class MatrixDimension : A2LObject, ICloneableA2LObject, ICloneable
  {
    #region Members

    /// <summary>
    /// X gets no substitution for 0, so the sizes (0,4,3) yield 0 values. A negative size yields a
    /// negative count, for example (-2,3) gives -6.
    /// </summary>
    private short mXDimension;
    private short mYDimension;
    private short mZDimension;

    #endregion
    #region Properties

    public short XDimension { get { return mXDimension; } set { mXDimension = value; } }
    public short YDimension { get { return mYDimension; } set { mYDimension = value; } }
    public short ZDimension { get { return mZDimension; } set { mZDimension = value; } }

    /// <summary>
    /// The product of the three axes. An unset Y or Z axis (0) counts as 1, so (5,4) without Z
    /// yields 20 values. The product is computed in long, so it does not overflow.
    /// </summary>
    public long NumberOfValues { get { return (long)mXDimension * (mYDimension == 0 ? 1 : mYDimension) * (mZDimension == 0 ? 1 : mZDimension); } }

    #endregion
    #region Constructors

    public MatrixDimension() : base()
    {
    }

    public MatrixDimension(short xDimension)
      : this()
    {
      mXDimension = xDimension;
    }

    public MatrixDimension(short xDimension, short yDimension)
      : this(xDimension)
    {
      mYDimension = yDimension;
    }

    public MatrixDimension(short xDimension, short yDimension, short zDimension)
      : this(xDimension, yDimension)
    {
      mZDimension = zDimension;
    }

    #endregion

    #region ICloneableA2LObject Implementation

    /// <summary>
    /// The ICloneable form calls this with a null module, and the three sizes are copied by value.
    /// </summary>
    new public MatrixDimension Clone(Module module)
    {
      MatrixDimension clone = new MatrixDimension();
      FillClone(clone, module);
      clone.mXDimension = mXDimension;
      clone.mYDimension = mYDimension;
      clone.mZDimension = mZDimension;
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
