using System;

namespace NORREFEN.A2L
{
    /// <summary>
    /// The A2L FixedAxisParShift element.
    /// Use objects of this class to fully describe a fixed axis.
    /// </summary>
    [Serializable]
    public class FixedAxisParShift : A2LObject, ICloneableA2LObject, ICloneable
    {
        /// <summary>
        /// The A2L Offset attribute.
        /// </summary>
        public short Offset
        {
            get { return mOffset; }
            set { mOffset = value; }
        }
        /// <summary>
        /// All three values are 16-bit, each ranging from -32768 to 32767. Each is 0 unless set.
        /// </summary>
        private short mOffset;

        /// <summary>
        /// The shift.
        /// </summary>
        public short Shift
        {
            get { return mShift; }
            set { mShift = value; }
        }
        /// <summary>
        /// Stored as given. Nothing here restricts its range beyond that of short.
        /// </summary>
        private short mShift;

        /// <summary>
        /// The numer of axis points.
        /// </summary>
        public short NumberOfAxisPoints
        {
            get { return mNumberOfAxisPoints; }
            set { mNumberOfAxisPoints = value; }
        }
        /// <summary>
        /// The count is not validated. Zero or a negative value is kept.
        /// </summary>
        private short mNumberOfAxisPoints;

        /// <summary>
        /// Creates a new instance of the <see cref="FixedAxisParShift"/> class.
        /// </summary>
        public FixedAxisParShift()
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="FixedAxisParShift"/> class.
        /// </summary>
        /// <param name="offset">
        /// The offset (<see cref="Offset"/>).
        /// </param>
        public FixedAxisParShift(short offset)
            : this()
        {
            mOffset = offset;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="FixedAxisParShift"/> class.
        /// </summary>
        /// <param name="offset">
        /// The offset (<see cref="Offset"/>).
        /// </param>
        /// <param name="shift">
        /// The shift (<see cref="Shift"/>).
        /// </param>
        public FixedAxisParShift(short offset, short shift)
            : this(offset)
        {
            // Chains through the offset constructor, so the offset is set first.
            mShift = shift;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="FixedAxisParShift"/> class.
        /// </summary>
        /// <param name="offset">
        /// The offset (<see cref="Offset"/>).
        /// </param>
        /// <param name="shift">
        /// The shift (<see cref="Shift"/>).
        /// </param>
        /// <param name="numberOfAxisPoints">
        /// The number of axis points (<see cref="NumberOfAxisPoints"/>).
        /// </param>
        public FixedAxisParShift(short offset, short shift, 
            short numberOfAxisPoints)
            : this(offset, shift)
        {
            // Chains through the offset and shift constructor, so all three fields end up set.
            mNumberOfAxisPoints = numberOfAxisPoints;
        }

        #region Methods
        /// <summary>
        /// Creates a deep copy of the current instance of the <see cref="FixedAxisParShift"/> class.
        /// </summary>
        /// <param name="module">
        /// The A2L <see cref="Module"/>.
        /// </param>
        /// <returns>
        /// A deep copy of the current instance of the <see cref="FixedAxisParShift"/> class.
        /// </returns>
        public FixedAxisParShift Clone(Module module)
        {
            FixedAxisParShift clone = new FixedAxisParShift();
            // The inherited fields are filled first. The three shorts are copied after them, and
            // the clone shares nothing with this instance.
            FillClone(clone, module);
            clone.mOffset = mOffset;
            clone.mShift = mShift;
            clone.mNumberOfAxisPoints = mNumberOfAxisPoints;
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
