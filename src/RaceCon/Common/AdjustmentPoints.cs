using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using static RaceCon.Common.ECC;

namespace RaceCon.Common
{
    /// <summary>
    /// This class represents the adjustment points of a table instance.
    /// </summary>
    public sealed class AdjustmentPoints : System.Collections.Generic.List<double>, ICloneable
    {
        /// <summary>
        /// Lists of plain doubles; the parameterless constructor is also what XML serialization
        /// needs.
        /// </summary>
        public AdjustmentPoints() // constructor is necessary, otherwise a tool will give warning
        {
        }

        public AdjustmentPoints(double[] points)
        {
            this.Clear();
            this.AddRange(points);
        }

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
        public override bool Equals(object obj)
        {
            // Equality is element-wise in order, using exact double comparison, so NaN entries
            // never compare equal.
            if (!(obj is AdjustmentPoints))
            {
                return false;
            }
            AdjustmentPoints o = obj as AdjustmentPoints;
            if (o.Count != this.Count)
            {
                return false;
            }
            for (int i=0; i<o.Count; i++)
            {
                if (o[i] != this[i])
                {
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
        public override int GetHashCode()
        {
            // The hash is built from the values in order, so two lists that are Equals hash alike.
            int hash = this.Count;
            unchecked
            {
                for (int i=0; i<this.Count; i++)
                {
                    hash = hash * 31 + (this[i] == 0 ? 0 : this[i].GetHashCode());
                }
            }
            return hash;
        }

        #endregion /Overriding Object class methods

        #region ICloneable methods

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        public object Clone()
        {
            AdjustmentPoints apClone = new AdjustmentPoints();
            apClone.AddRange(this);
            return apClone;
        }

        #endregion ICloneable member

        #region public methods

        public double getMin()
        {
            // Starts from the float maximum, so values above that range are never returned as the
            // minimum.
            double retVal = Single.MaxValue;
            for (int i=this.Count-1; i>=0; i--)
            {
                if (this[i]<retVal)
                {
                    retVal = this[i];
                }
            }
            // An empty list returns the float minimum, the opposite extreme, so callers can see
            // that no value exists.
            return (this.Count>0) ? retVal : Single.MinValue;
        }

        public double getMax()
        {
            double retVal = Single.MinValue;
            for (int i=this.Count - 1; i>=0; i--)
            {
                if (this[i]>retVal)
                {
                    retVal = this[i];
                }
            }
            // An empty list returns the float maximum.
            return (this.Count>0) ? retVal : Single.MaxValue;
        }

        #endregion /public methods

    }

}
