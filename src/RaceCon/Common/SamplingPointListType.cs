/*
 * Holds a table's sampling points as an ordered list of X/Y pairs and answers range, spacing and
 * precision queries over them. The X minimum and maximum are read from the first and last entries,
 * so these queries rely on the points being in ascending X order. On an empty list, the range
 * queries return float extremes as sentinels, with minimums giving Single.MinValue and maximums
 * giving Single.MaxValue. The two conversion methods deep-clone the list and rewrite X through
 * Units.convert, switching it between ohm and mV while Y stays the same.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using static RaceCon.Common.ECC;

namespace RaceCon.Common {
    /// <summary>
    /// This class represents the sampling points list of a table instance. 
    /// The sampling points list contains entries of type SamplingPoint.
    /// </summary>
    public sealed class SamplingPointListType : List<SamplingPoint>, ICloneable {
        public SamplingPointListType() // constructor is necessary, otherwise a tool will give warning
        {
        }

        public SamplingPointListType(SamplingPoint[] samplingPoints) {
            Clear();
            AddRange(samplingPoints);
        }

        #region ICloneable methods

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        public object Clone() {
            // The copy is deep: each point is rebuilt, so changing a point in the clone leaves
            // this list untouched.
            SamplingPointListType spltClone = new SamplingPointListType();
            for (int i = 0; i < Count; i++)
                spltClone.Add(new SamplingPoint(this[i].XValue, this[i].YValue));
            return spltClone;
        }

        #endregion ICloneable member

        #region Overriding Object class methods

        /// <summary>
        ///    Overrides Object.Equals(). Determines whether two Object instances are
        ///    equal.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>
        ///    True if the specified Object is equal to the current Object;
        ///    False otherwise.
        /// </returns>
        public override bool Equals(object obj) {
            if (!(obj is SamplingPointListType)) {
                return false;
            }
            SamplingPointListType o = obj as SamplingPointListType;
            if (o.Count != Count) {
                return false;
            }
            // Points are compared pairwise with SamplingPoint.Equals, which needs exact X and Y
            // equality, so the same points in a different order are not equal.
            for (int i = 0; i < o.Count; i++) {
                if (!o[i].Equals(this[i])) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        ///    Serves as a hash function for a particular type. GetHashCode is suitable
        ///    for use in hashing algorithms and data structures like a hash table.
        /// </summary>
        /// <returns>A hash code for the current Object.</returns>
        public override int GetHashCode() {
            return base.GetHashCode();
        }

        #endregion /Overriding Object class methods

        #region public methods

        public double getMinXValue() {
            // On an empty list this returns Single.MinValue, so isXAxisSigned reports true for an
            // empty list.
            return Count > 0 ? this[0].XValue : Single.MinValue;
        }

        public double getMaxXValue() {
            return Count > 0 ? this[this.Count - 1].XValue : Single.MaxValue;
        }

        public double getMaxXValueNoInfinity() {
            // The list is scanned from the end, so this returns the largest finite X if the points
            // are sorted by X. Single.MaxValue is returned when every X is infinite or the list is
            // empty.
            for (int i = Count - 1; i >= 0; i--) {
                if (!Double.IsInfinity(this[i].XValue)) {
                    return this[i].XValue;
                }
            }
            return Single.MaxValue;
        }

        public double getMinYValue() {
            if (Count > 0) {
                double retVal = Single.MaxValue;
                foreach (SamplingPoint sp in this) {
                    if (sp.YValue < retVal) {
                        retVal = sp.YValue;
                    }
                }
                return retVal;
            }
            return Single.MinValue;
        }

        public double getMaxYValue() {
            if (Count > 0) {
                double retVal = Single.MinValue;
                foreach (SamplingPoint sp in this) {
                    if (sp.YValue > retVal) {
                        retVal = sp.YValue;
                    }
                }
                return retVal;
            }
            return Single.MaxValue;
        }

        public double getMaxYValueNoInfinity() {
            if (Count > 0) {
                double retVal = Single.MinValue;
                bool found = false;
                foreach (SamplingPoint sp in this) {
                    // A point is counted only if its X is finite; if no point qualifies,
                    // Single.MaxValue is returned just as for an empty list.
                    if (sp.YValue > retVal && !Double.IsInfinity(sp.XValue)) {
                        retVal = sp.YValue;
                        found = true;
                    }
                }
                if (found) {
                    return retVal;
                }
            }
            return Single.MaxValue;
        }

        public bool isXAxisSigned() {
            return (getMinXValue() < 0);
        }

        public bool isYAxisSigned() {
            return (getMinYValue() < 0);
        }


        /// <summary>
        /// The entry at index is skipped, so a caller can test whether giving that point this X
        /// would duplicate another point; an index outside the list checks all points.
        /// </summary>
        public bool containsXValue(double xValue, int index) {
            for (int i = 0; i < this.Count; i++) {
                if (i != index && this[i].XValue == xValue) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Only neighbouring points are compared, so for X values 0, 2, 3 the result is 1. With
        /// fewer than two points the loop does not run and Single.MaxValue is returned.
        /// </summary>
        public double getMinDeltaX() {
            double retVal = Single.MaxValue;

            for (int i = 0; i < Count - 1; i++) {
                var diff = Math.Abs(this[i + 1].XValue - this[i].XValue);
                if (diff < retVal) { retVal = diff; }
            }
            return retVal;
        }

        public double getMinDeltaY() {
            double retVal = Single.MaxValue;

            for (int i = 0; i < Count - 1; i++) {
                var diff = Math.Abs(this[i + 1].YValue - this[i].YValue);
                if (diff < retVal) { retVal = diff; }
            }
            return retVal;
        }

        /// <summary>
        /// colIndex 0 selects X and any other value selects Y. The count is the number of digits
        /// after the invariant '.', so 1.25 gives 2 and 3 gives 0. A value printed in exponent
        /// form, such as 1E-05, has no '.' and counts as 0.
        /// </summary>
        public int getNumDecimalPlaces(int colIndex) {
            int maxDecimalPlaces = 0;
            foreach (SamplingPoint sp in this) {
                double val = (colIndex == 0) ? sp.XValue : sp.YValue;
                string[] splitted = val.ToString(CultureInfo.InvariantCulture).Split('.');
                int decimalPlaces = (splitted.Length > 1) ? splitted[1].Length : 0;
                if (decimalPlaces > maxDecimalPlaces) {
                    maxDecimalPlaces = decimalPlaces;
                }
            }
            return maxDecimalPlaces;
        }

        public SamplingPointListType getNewSamplingPointListMv(uint pullUpValue, double uRange) {
            // The input is read from this list and written into the clone, so the original keeps
            // its ohm values. With pull-up 1000 and uRange 5000, 1000 ohm becomes
            // 1000*5000/(1000+1000) = 2500 mV.
            SamplingPointListType newSpl = this.Clone() as SamplingPointListType;
            for (int i = 0; i < newSpl.Count; i++) {
                newSpl[i].XValue = Units.convert(XAxisUnits.ohm, XAxisUnits.mV, pullUpValue, uRange, this[i].XValue);
            }
            return newSpl;
        }

        public SamplingPointListType getNewSamplingPointListOhm(uint pullUpValue, double uRange) {
            // This is the inverse of the mV conversion: with pull-up 1000 and uRange 5000, 2500 mV
            // becomes 2500*1000/(5000-2500) = 1000 ohm.
            SamplingPointListType newSpl = this.Clone() as SamplingPointListType;
            for (int i = 0; i < newSpl.Count; i++) {
                newSpl[i].XValue = Units.convert(XAxisUnits.mV, XAxisUnits.ohm, pullUpValue, uRange, this[i].XValue);
            }
            return newSpl;
        }
        #endregion /public methods
    }
}
