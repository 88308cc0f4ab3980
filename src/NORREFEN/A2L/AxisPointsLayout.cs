namespace NORREFEN.A2L
{
    /// <summary>
    /// Represents an axis points layout.
    /// </summary>
    [System.Serializable]
    public class AxisPointsLayout : A2LObject, ICloneableA2LObject, System.ICloneable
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
        public AxisPointsLayout()
            : base()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="position">The position of this axis.</param>
        public AxisPointsLayout(short position)
            : this()
        {
            // Each constructor chains to the shorter one and sets one more field. Fields that are
            // not given keep their default enum or zero values.
            mPosition = position;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="position">The position of this axis.</param>
        /// <param name="dataType">The data type of this axis.</param>
        public AxisPointsLayout(short position, DataTypes dataType)
            : this(position)
        {
            mDataType = dataType;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="position">The position of this axis.</param>
        /// <param name="dataType">The data type of this axis.</param>
        /// <param name="indexOrder">The index order of this axis.</param>
        public AxisPointsLayout(short position, DataTypes dataType, IndexOrders indexOrder)
            : this(position, dataType)
        {
            mIndexOrder = indexOrder;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="position">The position of this axis.</param>
        /// <param name="dataType">The data type of this axis.</param>
        /// <param name="indexOrder">The index order of this axis.</param>
        /// <param name="addressType">The address type of this axis.</param>
        public AxisPointsLayout(short position, DataTypes dataType, IndexOrders indexOrder, AddressTypes addressType)
            : this(position, dataType, indexOrder)
        {
            mAddressType = addressType;
        }
        #endregion Constructors

        #region ICloneable Members
        /// <summary>
        /// Clones the axis points layout.
        /// </summary>
        /// <param name="module">The module under which the clone should be registered.</param>
        /// <returns>A deep copy of the axis points layout.</returns>
        public AxisPointsLayout Clone(Module module)
        {
            // This always returns a new instance and never reuses an object from the module,
            // unlike AxisPoints.Clone.
            AxisPointsLayout axisPointsLayout = new AxisPointsLayout();

            // The layout holds only value fields and references nothing by name, so no entries are
            // added to the module.
            FillClone(axisPointsLayout, module);

            axisPointsLayout.mPosition = mPosition;
            axisPointsLayout.mDataType = mDataType;
            axisPointsLayout.mIndexOrder = mIndexOrder;
            axisPointsLayout.mAddressType = mAddressType;
            return axisPointsLayout;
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
