/*
 * Pairs a scaling unit with an integer rate, both set by chained constructors, and copies both
 * into a new instance when cloned.
 */
#region Using Directives

using System;
using System.Reflection;

#endregion

namespace NORREFEN.A2L
{
  [Serializable]
  public class MaxRefresh : A2LObject, ICloneableA2LObject, ICloneable
  {
    #region Members

    private ScalingUnits mScalingUnit;
    private int mRate;

    #endregion
    #region Properties

    public ScalingUnits ScalingUnit { get { return mScalingUnit; } set { mScalingUnit = value; } }
    public int Rate { get { return mRate; } set { mRate = value; } }

    #endregion

    #region Constructors

    public MaxRefresh()
      : base()
    {
    }

    public MaxRefresh(ScalingUnits scalingUnit)
      : this()
    {
      mScalingUnit = scalingUnit;
    }

    public MaxRefresh(ScalingUnits scalingUnit, int rate)
      : this(scalingUnit)
    {
      mRate = rate;
    }

    #endregion

    #region ICloneableA2LObject Implementation

    /// <summary>
    /// Copies through the properties rather than the fields; both accessors are plain, so the
    /// effect is the same as a field copy. FillClone receives the new instance and the module
    /// first.
    /// </summary>
    new public MaxRefresh Clone(Module module)
    {
      MaxRefresh clone = new MaxRefresh();
      FillClone(clone, module);
      clone.ScalingUnit = ScalingUnit;
      clone.Rate = Rate;
      return clone;
    }

    object ICloneableA2LObject.Clone(Module module)
    {
      return Clone(module);
    }

    /// <summary>
    /// No module is available here, so Clone(module) receives null.
    /// </summary>
    object ICloneable.Clone()
    {
      return Clone(null);
    }

    #endregion
  }
}
