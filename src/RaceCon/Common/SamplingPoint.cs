using System;
using System.Xml.Serialization;

namespace RaceCon.Common
{
    /// <summary>
    /// This class represents an entry of the sampling points list. A sampling point contains
    /// an x and an y value.
    /// </summary>
    public sealed class SamplingPoint
    {
        /// <summary>
        /// One x/y pair of a sampling point list; x is the ordering key.
        /// </summary>
        private double mXValue;
        private double mYValue;


        /// <summary>
        /// Orders only by x, so two points with equal x and different y compare as equal in
        /// sorting.
        /// </summary>
        public static int compare(SamplingPoint sp1, SamplingPoint sp2) 
            { return sp1.mXValue.CompareTo(sp2.mXValue); }           

        public SamplingPoint()  // constructor is necessary, otherwise a tool will give warning
        {
        }

        public SamplingPoint(double xValue, double yValue)
        {
            mXValue = xValue;
            mYValue = yValue;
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
            SamplingPoint sp = obj is SamplingPoint ? obj as SamplingPoint : null;
            // Both coordinates must match exactly.
            return (sp != null && sp.mXValue == mXValue && sp.mYValue == mYValue);
        }

        /// <summary>
        ///    Serves as a hash function for a particular type. GetHashCode is suitable
        ///    for use in hashing algorithms and data structures like a hash table.
        /// </summary>
        /// <returns>A hash code for the current Object.</returns>
        public override int GetHashCode()
        {
            // The hash is reference based, so equal points generally hash differently.
            return base.GetHashCode();
        }

        #endregion


        [XmlAttribute()]
        public double XValue
        {
            get { return mXValue; }
            set { mXValue = value; }
        }

        [XmlAttribute()]
        public double YValue
        {
            get { return mYValue; }
            set { mYValue = value; }
        }


        #region public methods

        /// <summary>
        /// Returns a new point with the same values, so a change to the copy leaves the source
        /// unchanged.
        /// </summary>
        public object Clone()
        {
            return new SamplingPoint(this.XValue, this.YValue);
        }

        #endregion /public methods
    }
}
