namespace NORREFEN.A2L
{
    /// <summary>
    /// Represents a bit operation.
    /// </summary>
    [System.Serializable]
    public class BitOperation : A2LObject
    {
        #region Private Fields
        /// <summary>
        /// The leftShift of this object.
        /// </summary>
        private int mLeftShift;

        /// <summary>
        /// The rightShift of this object.
        /// </summary>
        private int mRightShift;

        /// <summary>
        /// Indicates whether the memory is signed and the most significant bit
        /// is handled like signed.
        /// </summary>
        private bool mSignExtend;
        #endregion Private Fields

        #region Public Properties
        /// <summary>
        /// Gets or sets the left shift of this object.
        /// The value should be non-negative.
        /// </summary>
        public int LeftShift
        {
            get
            {
                return mLeftShift;
            }
            set
            {
                // No check is made here, so a negative shift is stored as it is.
                mLeftShift = value;
            }
        }

        /// <summary>
        /// Gets or sets the right shift of this object.
        /// The value should be non-negative.
        /// </summary>
        public int RightShift
        {
            get
            {
                return mRightShift;
            }
            set
            {
                // The setter does not enforce the non-negative rule mentioned above.
                mRightShift = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the sign should be extended.
        /// Indicates whether the memory is signed and the most significant bit
        /// is handled like signed.
        /// </summary>
        public bool SignExtend
        {
            get
            {
                return mSignExtend;
            }
            set
            {
                // This value is only stored. Nothing in this class applies any shift or sign
                // extension.
                mSignExtend = value;
            }
        }
        #endregion Public Properties

        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        public BitOperation()
            : base()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="leftShift">The left shift of this operation.</param>
        public BitOperation(int leftShift)
            : this()
        {
            mLeftShift = leftShift;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="leftShift">The left shift of this operation.</param>
        /// <param name="rightShift">The right shift of this operation.</param>
        public BitOperation(int leftShift, int rightShift)
            : this(leftShift)
        {
            mRightShift = rightShift;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="leftShift">The left shift of this operation.</param>
        /// <param name="rightShift">The right shift of this operation.</param>
        /// <param name="signExtend">Indicates whether the sign should be extended.</param>
        public BitOperation(int leftShift, int rightShift, bool signExtend)
            : this(leftShift, rightShift)
        {
            // Constructors chain left shift first, then right shift, then sign extension. Values
            // that are not given default to zero and false.
            mSignExtend = signExtend;
        }
        #endregion Constructors
    }
}
