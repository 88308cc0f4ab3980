using System;

namespace NORREFEN.A2L
{
    /// <summary>
    /// The A2L DistanceOperandLayout element. 
    /// Use objects of this class to construct a discriptor of a 1D stimulus in a TTool experiment.
    /// </summary>
    [Serializable]
    public class DistanceOperandLayout : A2LObject, ICloneableA2LObject, ICloneable
    {
        /// <summary>
        /// The position of the stimulus operand in the modifier segment.
        /// </summary>
        public short Position
        {
            get { return mPosition; }
            set { mPosition = value; }
        }
        /// <summary>
        /// A 16-bit value, so positions run from -32768 to 32767. The parameterless constructor
        /// leaves 0.
        /// </summary>
        private short mPosition;

        /// <summary>
        /// The data type.
        /// </summary>
        public DataTypes DataType
        {
            get { return mDataType; }
            set { mDataType = value; }
        }
        /// <summary>
        /// Left at the enum's default value unless the two-argument constructor or the setter
        /// assigns it.
        /// </summary>
        private DataTypes mDataType;

        /// <summary>
        /// Creates a new instance of the <see cref="DistanceOperandLayout"/> class.
        /// </summary>
        public DistanceOperandLayout()
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="DistanceOperandLayout"/> class.
        /// </summary>
        /// <param name="position">
        /// The position of the stimulus operand in the modifier segment (<see cref="Position"/>).
        /// </param>
        public DistanceOperandLayout(short position)
            : this()
        {
            // Only the position is set here. DataType keeps its default.
            mPosition = position;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="DistanceOperandLayout"/> class.
        /// </summary>
        /// <param name="position">
        /// The position of the stimulus operand in the modifier segment (<see cref="Position"/>).
        /// </param>
        /// <param name="dataType">
        /// The data type (<see cref="DataType"/>).
        /// </param>
        public DistanceOperandLayout(short position, DataTypes dataType)
            : this(position)
        {
            // Chains through the position constructor, so both fields are set in that order.
            mDataType = dataType;
        }

        #region Methods
        /// <summary>
        /// Creates a deep copy of the current instance of the <see cref="DistanceOperandLayout"/> class.
        /// </summary>
        /// <param name="module">
        /// The A2L <see cref="Module"/>.
        /// </param>
        /// <returns>
        /// A deep copy of the current instance of the <see cref="DistanceOperandLayout"/> class.
        /// </returns>
        public DistanceOperandLayout Clone(Module module)
        {
            DistanceOperandLayout clone = new DistanceOperandLayout();
            // The inherited fields are filled first. The two value fields are copied after them.
            FillClone(clone, module);
            clone.mPosition = mPosition;
            clone.mDataType = mDataType;
            // Both fields are value types, so the clone shares nothing with this instance.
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
