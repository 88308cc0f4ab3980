using System.Globalization;
namespace NORREFEN.A2L
{
    /// <summary>
    /// Represents an axis offset.
    /// </summary>
    internal struct AxisOffset
    {
        #region Private Members
        /// <summary>
        /// The index of this struct.
        /// </summary>
        private int mIndex;

        /// <summary>
        /// The offset of this struct.
        /// </summary>
        private double mOffset;
        #endregion

        #region Public Members
        /// <summary>
        /// Gets or sets the index.
        /// </summary>
        public int Index
        {
            get
            {
                return mIndex;
            }
            set
            {
                mIndex = value;
            }
        }

        /// <summary>
        /// Gets or sets the offset.
        /// </summary>
        public double Offset
        {
            get
            {
                return mOffset;
            }
            set
            {
                mOffset = value;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="index">The index to set.</param>
        /// <param name="offset">The offset to set.</param>
        public AxisOffset(int index, double offset)
        {
            // A struct has no reference identity, so copies are independent. A default instance
            // holds index 0 and offset 0.
            mIndex = index;
            mOffset = offset;
        }
        #endregion

        #region Object
        /// <summary>
        /// Returns a String that represents the current Object.
        /// </summary>
        /// <returns>A String that represents the current Object.</returns>
        public override string ToString()
        {
            // The invariant culture keeps the output the same on every locale. For example, index
            // 3 and offset 1.5 always print as "{ Index: 3, Offset: 1.5 }".
            return "{ Index: " + mIndex.ToString(CultureInfo.InvariantCulture) + ", Offset: " +
                mOffset.ToString(CultureInfo.InvariantCulture) + " }";
        }
        #endregion
    }
}
