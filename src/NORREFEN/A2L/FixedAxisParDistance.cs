using System;

namespace NORREFEN.A2L
{
    /// <summary>
    /// The A2L FixedAxisParDist element.
    /// Use objects of this class to fully describe a fixed axis.
    /// </summary>
    [Serializable]
    public class FixedAxisParDistance : A2LObject, ICloneableA2LObject, ICloneable
    {
        /// <summary>
        /// The offset.
        /// </summary>
        public short Offset
        {
            get { return mOffset; }
            set { mOffset = value; }
        }
        /// <summary>
        /// All three axis values are 16-bit, each ranging from -32768 to 32767. Each is 0 unless
        /// set.
        /// </summary>
        private short mOffset;

        /// <summary>
        /// The distance between two axis points.
        /// </summary>
        public short Distance
        {
            get { return mDistance; }
            set { mDistance = value; }
        }
        /// <summary>
        /// The step between neighbouring points. For example, Offset 0, Distance 10 and 5 points
        /// give 0, 10, 20, 30, 40, if Offset is taken as the first point.
        /// </summary>
        private short mDistance;

        /// <summary>
        /// The number of axis points.
        /// </summary>
        public short NumberOfAxisPoints
        {
            get { return mNumberOfAxisPoints; }
            set { mNumberOfAxisPoints = value; }
        }
        /// <summary>
        /// The count is not checked. Zero or a negative value is stored as given.
        /// </summary>
        private short mNumberOfAxisPoints;

        /// <summary>
        /// Creates a new instance of the <see cref="FixedAxisParDistance"/> class.
        /// </summary>
        public FixedAxisParDistance()
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="FixedAxisParDistance"/> class.
        /// </summary>
        /// <param name="offset">
        /// The offset (<see cref="Offset"/>).
        /// </param>
        public FixedAxisParDistance(short offset)
            : this()
        {
            mOffset = offset;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="FixedAxisParDistance"/> class.
        /// </summary>
        /// <param name="offset">
        /// The offset (<see cref="Offset"/>).
        /// </param>
        /// <param name="distance">
        /// The distance between two axis points (<see cref="Distance"/>).
        /// </param>
        public FixedAxisParDistance(short offset, short distance)
            : this(offset)
        {
            // Chains through the offset constructor, so the offset is set first.
            mDistance = distance;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="FixedAxisParDistance"/> class.
        /// </summary>
        /// <param name="offset">
        /// The offset (<see cref="Offset"/>).
        /// </param>
        /// <param name="distance">
        /// The distance between two axis points (<see cref="Distance"/>).
        /// </param>
        /// <param name="numberOfAxisPoints">
        /// The number of axis points (<see cref="NumberOfAxisPoints"/>).
        /// </param>
        public FixedAxisParDistance(short offset, short distance, 
            short numberOfAxisPoints)
            : this(offset, distance)
        {
            // Chains through the offset and distance constructor, so all three fields end up set.
            mNumberOfAxisPoints = numberOfAxisPoints;
        }

        #region Methods
        /// <summary>
        /// Creates a deep copy of the current instance of the <see cref="FixedAxisParDistance"/> class.
        /// </summary>
        /// <param name="module">
        /// The A2L <see cref="Module"/>.
        /// </param>
        /// <returns>
        /// A deep copy of the current instance of the <see cref="FixedAxisParDistance"/> class.
        /// </returns>
        public FixedAxisParDistance Clone(Module module)
        {
            FixedAxisParDistance clone = new FixedAxisParDistance();
            // The inherited fields are filled first. The three shorts are copied afterwards, and
            // the clone shares nothing with this instance.
            FillClone(clone, module);
            clone.mOffset = mOffset;
            clone.mDistance = mDistance;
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
            return Clone(null);
        }

        #endregion
    }
}
