namespace NORREFEN.A2L
{
    /// <summary>
    /// Represents an axis rescale layout.
    /// </summary>
    [System.Serializable]
    public class AxisRescaleLayout : A2LObject, ICloneableA2LObject, System.ICloneable
    {
        #region Private Fields
        /// <summary>
        /// The position of this object.
        /// </summary>
        private short mPosition;

        /// <summary>
        /// The data type of this object.
        /// </summary>
        private DataTypes mDataType;

        /// <summary>
        /// The maximum number of rescale pairs of this object.
        /// </summary>
        private short mMaxNumberOfRescalePairs;

        /// <summary>
        /// The index order of this object.
        /// </summary>
        private IndexOrders mIndexOrder;

        /// <summary>
        /// The address type of this object.
        /// </summary>
        private AddressTypes mAddressType;
        #endregion Private Fields

        #region Public Properties
        /// <summary>
        /// Gets or sets the position of this object.
        /// </summary>
        public short Position
        {
            get
            {
                return mPosition;
            }
            set
            {
                mPosition = value;
            }
        }

        /// <summary>
        /// Gets or sets the data type of this object.
        /// </summary>
        public DataTypes DataType
        {
            get
            {
                return mDataType;
            }
            set
            {
                mDataType = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum number of rescale pairs of this object.
        /// </summary>
        public short MaxNumberOfRescalePairs
        {
            get
            {
                return mMaxNumberOfRescalePairs;
            }
            set
            {
                mMaxNumberOfRescalePairs = value;
            }
        }

        /// <summary>
        /// Gets or sets the index order of this object.
        /// </summary>
        public IndexOrders IndexOrder
        {
            get
            {
                return mIndexOrder;
            }
            set
            {
                mIndexOrder = value;
            }
        }

        /// <summary>
        /// Gets or sets the address type of this object.
        /// </summary>
        public AddressTypes AddressType
        {
            get
            {
                return mAddressType;
            }
            set
            {
                mAddressType = value;
            }
        }
        #endregion Public Properties

        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        public AxisRescaleLayout()
            : base()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="position">The position of this axis.</param>
        public AxisRescaleLayout(short position)
            : this()
        {
            mPosition = position;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="position">The position of this axis.</param>
        /// <param name="dataType">The data type of this axis.</param>
        public AxisRescaleLayout(short position, DataTypes dataType)
            : this(position)
        {
            mDataType = dataType;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="position">The position of this axis.</param>
        /// <param name="dataType">The data type of this axis.</param>
        /// <param name="maxNumberOfRescalePairs">The maximum number of rescale pairs of this axis.</param>
        public AxisRescaleLayout(short position, DataTypes dataType, short maxNumberOfRescalePairs)
            : this(position, dataType)
        {
            // Only the stored maximum is kept here. No range check is made, so zero or negative
            // counts are accepted.
            mMaxNumberOfRescalePairs = maxNumberOfRescalePairs;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="position">The position of this axis.</param>
        /// <param name="dataType">The data type of this axis.</param>
        /// <param name="maxNumberOfRescalePairs">The maximum number of rescale pairs of this axis.</param>
        /// <param name="indexOrder">The index order of this axis.</param>
        public AxisRescaleLayout(short position, DataTypes dataType, short maxNumberOfRescalePairs, IndexOrders indexOrder)
            : this(position, dataType, maxNumberOfRescalePairs)
        {
            mIndexOrder = indexOrder;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="position">The position of this axis.</param>
        /// <param name="dataType">The data type of this axis.</param>
        /// <param name="maxNumberOfRescalePairs">The maximum number of rescale pairs of this axis.</param>
        /// <param name="indexOrder">The index order of this axis.</param>
        /// <param name="addressType">The address type of this axis.</param>
        public AxisRescaleLayout(short position, DataTypes dataType, short maxNumberOfRescalePairs,
            IndexOrders indexOrder, AddressTypes addressType)
            : this(position, dataType, maxNumberOfRescalePairs, indexOrder)
        {
            mAddressType = addressType;
        }
        #endregion Constructors

        #region ICloneable Members
        /// <summary>
        /// Clones the axis rescale layout.
        /// </summary>
        /// <param name="module">The module under which the clone should be registered.</param>
        /// <returns>A deep copy of the axis rescale layout.</returns>
        public AxisRescaleLayout Clone(Module module)
        {
            // A Clone(null) call goes through FillClone in the same way as a call with a module.
            AxisRescaleLayout axisRescaleLayout = new AxisRescaleLayout();

            // The copy is always a new instance, and only value fields are copied, so nothing is
            // registered under the module.
            FillClone(axisRescaleLayout, module);

            axisRescaleLayout.mPosition = mPosition;
            axisRescaleLayout.mDataType = mDataType;
            axisRescaleLayout.mMaxNumberOfRescalePairs = mMaxNumberOfRescalePairs;
            axisRescaleLayout.mIndexOrder = mIndexOrder;
            axisRescaleLayout.mAddressType = mAddressType;
            return axisRescaleLayout;
        }

        object ICloneableA2LObject.Clone(Module module)
        {
            return Clone(module);
        }

        object System.ICloneable.Clone()
        {
            return Clone(null);
        }
        #endregion ICloneable Members
    }
}
