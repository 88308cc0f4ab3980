using System;

namespace NORREFEN.A2L
{
    /// <summary>
    /// The A2L ExtendedLimits element.
    /// Use objects of this class to construct extended limits.
    /// </summary>
    /// <remarks>
    /// <seealso cref="NORREFEN.A2L.Characteristic"/>.
    /// <seealso cref="NORREFEN.A2L.Measurement"/>.
    /// </remarks>
    [Serializable]
    public class ExtendedLimits : A2LObject, ICloneableA2LObject, ICloneable
    {
        /// <summary>
        /// The lower limit.
        /// </summary>
        public double LowerLimit
        {
            get { return mLowerLimit; }
            set { mLowerLimit = value; }
        }
        /// <summary>
        /// The default lower limit is the most negative finite double, and the default upper limit
        /// is the largest. Together they span every finite double, not infinity.
        /// </summary>
        private double mLowerLimit = double.MinValue;

        /// <summary>
        /// The upper limit.
        /// </summary>
        public double UpperLimit
        {
            get { return mUpperLimit; }
            set { mUpperLimit = value; }
        }
        private double mUpperLimit = double.MaxValue;

        /// <summary>
        /// Creates a new instance of the <see cref="ExtendedLimits"/> class.
        /// </summary>
        public ExtendedLimits()
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="ExtendedLimits"/> class.
        /// </summary>
        /// <param name="lowerLimit">
        /// The lower limit (<see cref="LowerLimit"/>).
        /// </param>
        /// <param name="upperLimit">
        /// The upper limit (<see cref="UpperLimit"/>).
        /// </param>
        public ExtendedLimits(double lowerLimit, double upperLimit)
            : this()
        {
            mLowerLimit = lowerLimit;
            // No ordering check is made. A lower limit above the upper limit is stored as given.
            mUpperLimit = upperLimit;
        }

        #region Methods
        /// <summary>
        /// Creates a deep copy of the current instance of the <see cref="ExtendedLimits"/> class.
        /// </summary>
        /// <param name="module">
        /// The A2L <see cref="Module"/>.
        /// </param>
        /// <returns>
        /// A deep copy of the current instance of the <see cref="ExtendedLimits"/> class.
        /// </returns>
        public ExtendedLimits Clone(Module module)
        {
            ExtendedLimits clone = new ExtendedLimits();
            // The inherited fields are filled first, then both limits, which are plain doubles.
            FillClone(clone, module);
            clone.mLowerLimit = mLowerLimit;
            clone.mUpperLimit = mUpperLimit;
            return clone;
        }
        #endregion

        #region ICloneableA2LObject Members

        object ICloneableA2LObject.Clone(Module module)
        {
            return Clone(module);
        }

        #endregion

        #region ICloneable Members

        object ICloneable.Clone()
        {
            // ICloneable offers no module, so the copy is made with a null module.
            return Clone(null);
        }

        #endregion
    }
}
