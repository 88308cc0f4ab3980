using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace NORREFEN.A2L
{
	/// <summary>
	/// Represents an AxisDescription.
	/// </summary>
	[System.Serializable()]
	public class AxisDescription : A2LObject, ICloneableA2LObject, System.ICloneable
	{
		#region fields

		private AxisDescriptionTypes mAttribute;
		private string mInputQuantity;
		private string mConversion;
		private short mMaximumAxisPoints;
		/// <summary>
		/// The limits start at the full double range, so an axis with no limits set never clamps
		/// the hard limits through the NaN/Infinity fallback.
		/// </summary>
		private double mLowerLimit = double.MinValue;
		private double mUpperLimit = double.MaxValue;
		private bool mReadOnly;
		private string mFormat;
		private Collection<Annotation> mAnnotations = new Collection<Annotation>();
		private string mAxisPointsReference;
		private double mMaximumGradient;
		private Monotonies mMonotony;
		private ByteOrders mByteOrder;
		private FixedAxisParShift mFixedAxisPar;
		private FixedAxisParDistance mFixedAxisParDistance;
		/// <summary>
		/// Callers see only the read-only wrapper; SetFixAxisParList changes the contents in place,
		/// so the wrapper created in the constructor stays valid.
		/// </summary>
		private Collection<double> FixAxisParListInternal = new Collection<double> ();
		private ReadOnlyCollection<double> mFixAxisParList;
		private DepositTypes mDepositType;
		private ExtendedLimits mExtendedLimits;
		private string mCurveAxisReference;

		private object[] mValue;

		#endregion

		#region properties

		/// <summary>
		/// Gets or sets the attribute.
		/// </summary>
		/// <value>The attribute.</value>
		public AxisDescriptionTypes Attribute
		{
			get
			{
				return this.mAttribute;
			}
			set
			{
				this.mAttribute = value;
			}
		}

		/// <summary>
		/// Gets or sets the input quantity.
		/// </summary>
		/// <value>The input quantity.</value>
		public string InputQuantity
		{
			get
			{
				return this.mInputQuantity;
			}
			set
			{
				this.mInputQuantity = value;
			}
		}

		/// <summary>
		/// Gets or sets the conversion.
		/// </summary>
		/// <value>The conversion.</value>
		public string Conversion
		{
			get
			{
				return this.mConversion;
			}
			set
			{
				this.mConversion = value;
			}
		}

		/// <summary>
		/// Gets or sets the maximum axis points.
		/// </summary>
		/// <value>The maximum axis points.</value>
		public short MaximumAxisPoints
		{
			get
			{
				return this.mMaximumAxisPoints;
			}
			set
			{
				this.mMaximumAxisPoints = value;
			}
		}

		/// <summary>
		/// Gets or sets the lower limit.
		/// </summary>
		/// <value>The lower limit.</value>
		public double LowerLimit
		{
			get
			{
				return this.mLowerLimit;
			}
			set
			{
				this.mLowerLimit = value;
			}
		}

		/// <summary>
		/// Gets or sets the upper limit.
		/// </summary>
		/// <value>The upper limit.</value>
		public double UpperLimit
		{
			get
			{
				return this.mUpperLimit;
			}
			set
			{
				this.mUpperLimit = value;
			}
		}

		/// <summary>
		/// Gets or sets the read only.
		/// </summary>
		/// <value>The read only.</value>
		public bool ReadOnly
		{
			get
			{
				return this.mReadOnly;
			}
			set
			{
				this.mReadOnly = value;
			}
		}

		/// <summary>
		/// Gets or sets the format.
		/// </summary>
		/// <value>The format.</value>
		public string Format
		{
			get
			{
				return this.mFormat;
			}
			set
			{
				this.mFormat = value;
			}
		}

		/// <summary>
		/// Gets the annotations.
		/// </summary>
		/// <value>The annotations.</value>
		public Collection<Annotation> Annotations
		{
			get
			{
				return this.mAnnotations;
			}
		}

		/// <summary>
		/// Gets or sets the axis points reference.
		/// </summary>
		/// <value>The axis points reference.</value>
		public string AxisPointsReference
		{
			get
			{
				return this.mAxisPointsReference;
			}
			set
			{
				this.mAxisPointsReference = value;
			}
		}

		/// <summary>
		/// Gets or sets the gradient.
		/// </summary>
		/// <value>The gradient.</value>
		public double MaximumGradient
		{
			get
			{
				return this.mMaximumGradient;
			}
			set
			{
				this.mMaximumGradient = value;
			}
		}

		/// <summary>
		/// Gets or sets the monotony.
		/// </summary>
		/// <value>The monotony.</value>
		public Monotonies Monotony
		{
			get
			{
				return this.mMonotony;
			}
			set
			{
				this.mMonotony = value;
			}
		}

		/// <summary>
		/// Gets or sets the byte order.
		/// </summary>
		/// <value>The byte order.</value>
		public ByteOrders ByteOrder
		{
			get
			{
				return this.mByteOrder;
			}
			set
			{
				this.mByteOrder = value;
			}
		}

		/// <summary>
		/// Gets or sets the fix axis.
		/// </summary>
		/// <value>The fix axis.</value>
		public FixedAxisParShift FixedAxisPar
		{
			get
			{
				return this.mFixedAxisPar;
			}
			set
			{
				this.mFixedAxisPar = value;
			}
		}

		/// <summary>
		/// Gets or sets the fixed axis par distance.
		/// </summary>
		/// <value>The fixed axis par distance.</value>
		public FixedAxisParDistance FixedAxisParDistance
		{
			get
			{
				return this.mFixedAxisParDistance;
			}
			set
			{
				this.mFixedAxisParDistance = value;
			}
		}

		/// <summary>
		/// Gets the fix axis par list.
		/// </summary>
		/// <value>The fix axis par list.</value>
		public ReadOnlyCollection<double> FixAxisParList
		{
			get
			{
				return this.mFixAxisParList;
			}
		}

		/// <summary>
		/// Gets or sets the deposit mode.
		/// </summary>
		/// <value>The deposit mode.</value>
		public DepositTypes DepositType
		{
			get
			{
				return this.mDepositType;
			}
			set
			{
				this.mDepositType = value;
			}
		}

		/// <summary>
		/// Gets or sets the extended limits.
		/// </summary>
		/// <value>The extended limits.</value>
		public ExtendedLimits ExtendedLimits
		{
			get
			{
				return this.mExtendedLimits;
			}
			set
			{
				this.mExtendedLimits = value;
			}
		}

		/// <summary>
		/// Gets or sets the curve axis reference.
		/// </summary>
		/// <value>The curve axis reference.</value>
		public string CurveAxisReference
		{
			get
			{
				return this.mCurveAxisReference;
			}
			set
			{
				this.mCurveAxisReference = value;
			}
		}

		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		/// <value>The value.</value>
		public Object[] Value
		{
			get
			{
				return this.mValue;
			}
			set
			{
				this.mValue = value;
			}
		}

		/// <summary>
		/// Gets the increment.
		/// </summary>
		/// <value>The increment.</value>
		public double Increment
		{
			get
			{
				CompuMethod compuMethod = this.GetConversion();

				if (compuMethod != null)
				{
					// Quantisation can be NaN when the conversion does not define it; the default
					// step of 1 is used then.
					double incrementValue = compuMethod.Quantisation;
					
					if (!double.IsNaN(incrementValue))
					{
						return incrementValue;
					}
				}

				return 1;
			}
		}

		#endregion

		#region constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="AxisDescription"/> class.
		/// </summary>
		public AxisDescription ()
		{
			// The wrapper holds this internal collection, so it must be created in the constructor
			// that every other constructor chains to.
			this.mFixAxisParList = new ReadOnlyCollection<double>(this.FixAxisParListInternal);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AxisDescription"/> class.
		/// </summary>
		/// <param name="attribute">The attribute.</param>
		public AxisDescription (AxisDescriptionTypes attribute) : this()
		{
			this.mAttribute = attribute;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AxisDescription"/> class.
		/// </summary>
		/// <param name="attribute">The attribute.</param>
		/// <param name="inputQuantity">The input quantity.</param>
		public AxisDescription (AxisDescriptionTypes attribute, string inputQuantity) : this(attribute)
		{
			this.mInputQuantity = inputQuantity;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AxisDescription"/> class.
		/// </summary>
		/// <param name="attribute">The attribute.</param>
		/// <param name="inputQuantity">The input quantity.</param>
		/// <param name="conversion">The conversion.</param>
		public AxisDescription (AxisDescriptionTypes attribute, string inputQuantity, string conversion) : this(attribute, inputQuantity)
		{
			this.mConversion = conversion;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AxisDescription"/> class.
		/// </summary>
		/// <param name="attribute">The attribute.</param>
		/// <param name="inputQuantity">The input quantity.</param>
		/// <param name="conversion">The conversion.</param>
		/// <param name="maximumAxisPoints">The maximum axis points.</param>
		public AxisDescription (AxisDescriptionTypes attribute, string inputQuantity, string conversion, short maximumAxisPoints) : this(attribute, inputQuantity, conversion)
		{
			this.mMaximumAxisPoints = maximumAxisPoints;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AxisDescription"/> class.
		/// </summary>
		/// <param name="attribute">The attribute.</param>
		/// <param name="inputQuantity">The input quantity.</param>
		/// <param name="conversion">The conversion.</param>
		/// <param name="maximumAxisPoints">The maximum axis points.</param>
		/// <param name="lowerLimit">The lower limit.</param>
		public AxisDescription (AxisDescriptionTypes attribute, string inputQuantity, string conversion, short maximumAxisPoints, double lowerLimit) : this(attribute, inputQuantity, conversion, maximumAxisPoints)
		{
			this.mLowerLimit = lowerLimit;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AxisDescription"/> class.
		/// </summary>
		/// <param name="attribute">The attribute.</param>
		/// <param name="inputQuantity">The input quantity.</param>
		/// <param name="conversion">The conversion.</param>
		/// <param name="maximumAxisPoints">The maximum axis points.</param>
		/// <param name="lowerLimit">The lower limit.</param>
		/// <param name="upperLimit">The upper limit.</param>
		public AxisDescription (AxisDescriptionTypes attribute, string inputQuantity, string conversion, short maximumAxisPoints, double lowerLimit, double upperLimit) : this(attribute, inputQuantity, conversion, maximumAxisPoints, lowerLimit)
		{
			this.mUpperLimit = upperLimit;
		}

		#endregion

		#region methods

		/// <summary>
		/// Calculates the fixed axis.
		/// </summary>
		/// <returns>True on success, false otherwise.</returns>
		public bool CalculateFixedAxis ()
		{
			if (this.mAttribute != AxisDescriptionTypes.FixedAxis)
			{
				return false;
			}

			CompuMethod conversion = this.GetConversion();
			if (conversion == null)
			{
				return false;
			}

			// FixedAxisParDistance takes precedence over FixedAxisPar, and the explicit list is
			// used only when neither is set.
			if (this.mFixedAxisParDistance != null)
			{
				// The array has MaximumAxisPoints slots. If NumberOfAxisPoints is larger, the loop
				// below throws IndexOutOfRangeException; if it is smaller, the remaining slots
				// stay null.
				this.mValue = new Object[this.mMaximumAxisPoints];
				for (short x = 0; x < this.mFixedAxisParDistance.NumberOfAxisPoints; x++)
				{
					if (conversion.ConversionType == ConversionTypes.TableVerbal)
					{
						this.mValue[x] = conversion.ToVerbal(this.mFixedAxisParDistance.Offset + x * this.mFixedAxisParDistance.Distance);
					}
					else
					{
						this.mValue[x] = conversion.ToPhysical(this.mFixedAxisParDistance.Offset + x * this.mFixedAxisParDistance.Distance);
					}
				}
			}
			else if (this.mFixedAxisPar != null)
			{
				this.mValue = new Object[this.mMaximumAxisPoints];
				// The step is 2 to the power of Shift; for example Shift 3 with Offset 10 gives
				// raw points 10, 18, 26 and so on.
				uint distance = (uint)(1 << this.mFixedAxisPar.Shift);
				for (short x = 0; x < this.mFixedAxisPar.NumberOfAxisPoints; x++)
				{
					if (conversion.ConversionType == ConversionTypes.TableVerbal)
					{
						this.mValue[x] = conversion.ToVerbal(this.mFixedAxisPar.Offset + x * distance);
					}
					else
					{
						this.mValue[x] = conversion.ToPhysical(this.mFixedAxisPar.Offset + x * distance);
					}
				}
			}
			else
			{
				this.mValue = new Object[this.mFixAxisParList.Count];
				for (short x = 0; x < this.mFixAxisParList.Count; x++)
				{
					if (conversion.ConversionType == ConversionTypes.TableVerbal)
					{
						this.mValue[x] = conversion.ToVerbal(this.mFixAxisParList[x]);
					}
					else
					{
						this.mValue[x] = conversion.ToPhysical(this.mFixAxisParList[x]);
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Sets the fix axis par list.
		/// </summary>
		/// <param name="fixAxisParList">The fix axis par list.</param>
		public void SetFixAxisParList (IEnumerable<double> fixAxisParList)
		{
			if (fixAxisParList == null)
			{
				throw new ArgumentNullException("fixAxisParList");
			}

			// The list is replaced, not appended to; the values are copied, so later changes to
			// the source sequence have no effect.
			this.FixAxisParListInternal.Clear();
			foreach (double value in fixAxisParList)
			{
				this.FixAxisParListInternal.Add(value);
			}
		}

		/// <summary>
		/// Gets the input quantity.
		/// </summary>
		/// <returns>The input quantity.</returns>
		public Measurement GetInputQuantity ()
		{
			if ((this.mAttribute == AxisDescriptionTypes.GroupAxis) || (this.mAttribute == AxisDescriptionTypes.RescaleAxis))
			{
				AxisPoints axisPoints = this.GetAxisPointsReference();
				if (axisPoints == null)
				{
					return null;
				}

				return axisPoints.GetInputQuantity();
			}

			if (this.mAttribute == AxisDescriptionTypes.CurveAxis)
			{
				throw new NotImplementedException("AxisDescriptionTypes.CurveAxis is not implemented.");
			}

			if ((this.Module == null) || string.IsNullOrEmpty(this.mInputQuantity))
			{
				return null;
			}

			// The reserved name marks an axis without an input measurement; it is answered before
			// the dictionary lookup.
			if (string.Compare("NO_INPUT_QUANTITY", this.mInputQuantity, StringComparison.Ordinal) == 0)
			{
				return null;
			}

			Measurement measurement;
			this.Module.Measurements.TryGetValue(this.mInputQuantity, out measurement);

			return measurement;
		}

		/// <summary>
		/// Gets the conversion method.
		/// </summary>
		/// <returns>The conversion method.</returns>
		public CompuMethod GetConversion ()
		{
			if ((this.mAttribute == AxisDescriptionTypes.GroupAxis) || (this.mAttribute == AxisDescriptionTypes.RescaleAxis))
			{
				AxisPoints axisPoints = this.GetAxisPointsReference();
				if (axisPoints == null)
				{
					return null;
				}

				return axisPoints.GetConversion();
			}

			if (this.mAttribute == AxisDescriptionTypes.CurveAxis)
			{
				throw new NotImplementedException("AxisDescriptionTypes.CurveAxis is not implemented.");
			}

			if ((this.Module == null) || string.IsNullOrEmpty(this.mConversion))
			{
				return null;
			}

			// The reserved name maps to the shared identity conversion instead of null, so callers
			// still get a usable CompuMethod.
			if (string.Compare("NO_COMPU_METHOD", this.mConversion, StringComparison.Ordinal) == 0)
			{
				return CompuMethod.Empty;
			}

			CompuMethod compuMethod;
			this.Module.ConversionMethods.TryGetValue(this.mConversion, out compuMethod);

			return compuMethod;
		}

		/// <summary>
		/// Gets the axis points reference.
		/// </summary>
		/// <returns>The axis points reference.</returns>
		public AxisPoints GetAxisPointsReference ()
		{
			if ((this.Module == null) || string.IsNullOrEmpty(this.mAxisPointsReference))
			{
				return null;
			}

			AxisPoints axisPoints;
			this.Module.AxisPoints.TryGetValue(this.mAxisPointsReference, out axisPoints);

			return axisPoints;
		}

		/// <summary>
		/// Gets the curve axis reference.
		/// </summary>
		/// <returns>The curve axis reference.</returns>
		public Characteristic GetCurveAxisReference ()
		{
			if ((this.Module == null) || string.IsNullOrEmpty(this.mCurveAxisReference))
			{
				return null;
			}

			Characteristic characteristic;
			this.Module.Characteristics.TryGetValue(this.mCurveAxisReference, out characteristic);

			return characteristic;
		}

		/// <summary>
		/// Gets the unit.
		/// </summary>
		/// <returns>The unit.</returns>
		public string GetUnit ()
		{
			CompuMethod compuMethod = null;
			// GetConversion already redirects group and rescale axes; this branch repeats that
			// redirect but returns null when the reference is missing.
			if ((this.mAttribute == AxisDescriptionTypes.GroupAxis) || (this.mAttribute == AxisDescriptionTypes.RescaleAxis))
			{
				AxisPoints axisPoints = this.GetAxisPointsReference();
				if (axisPoints == null)
				{
					return null;
				}

				compuMethod = axisPoints.GetConversion();
			}
			else if (this.mAttribute == AxisDescriptionTypes.CurveAxis)
			{
				throw new NotImplementedException("AxisDescriptionTypes.CurveAxis is not implemented.");
			}
			else
			{
				compuMethod = this.GetConversion();
			}

			if (compuMethod == null)
			{
				return null;
			}

			return compuMethod.Unit;
		}

		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <returns>The value.</returns>
		public object[] GetValue ()
		{
			if ((this.mAttribute == AxisDescriptionTypes.GroupAxis) || (this.mAttribute == AxisDescriptionTypes.RescaleAxis))
			{
				AxisPoints axisPoints = this.GetAxisPointsReference();
				if (axisPoints == null)
				{
					return null;
				}

				return axisPoints.Value;
			}

			if (this.mAttribute == AxisDescriptionTypes.CurveAxis)
			{
				throw new NotImplementedException("AxisDescriptionTypes.CurveAxis is not implemented.");
			}

			return this.mValue;
		}

		/// <summary>
		/// Gets the hard limits.
		/// </summary>
		/// <param name="characteristic">The characteristic.</param>
		/// <param name="physical">if set to <c>true</c> [physical].</param>
		/// <param name="lower">The lower.</param>
		/// <param name="upper">The upper.</param>
		/// <returns>True on success, false otherwise.</returns>
		public bool GetHardLimits (Characteristic characteristic, bool physical, ref double lower, ref double upper)
		{
			// The axis must belong to the characteristic as its X or Y axis; the matching record
			// layout entry supplies the data type used for the limits.
			RecordLayout recordLayout = characteristic.GetDeposit();
			if (recordLayout == null)
			{
				return false;
			}

			AxisPointsLayout axisPointsLayout = null;

			if (ReferenceEquals(characteristic.XAxisDescription, this))
			{
				axisPointsLayout = recordLayout.AxisPointsX;
				if (axisPointsLayout == null)
				{
					return false;
				}
			}
			else if (ReferenceEquals(characteristic.YAxisDescription, this))
			{
				axisPointsLayout = recordLayout.AxisPointsY;
				if (axisPointsLayout == null)
				{
					return false;
				}
			}
			else
			{
				return false;
			}

			return this.GetHardLimits(axisPointsLayout.DataType, physical, ref lower, ref upper);
		}

		/// <summary>
		/// Gets the hard limits.
		/// </summary>
		/// <param name="dataType">Type of the data.</param>
		/// <param name="physical">if set to <c>true</c> [physical].</param>
		/// <param name="lower">The lower.</param>
		/// <param name="upper">The upper.</param>
		/// <returns>True on success, false otherwise.</returns>
		public bool GetHardLimits (DataTypes dataType, bool physical, ref double lower, ref double upper)
		{
			// The soft limits passed here are used only as a fallback when a converted hard limit
			// ends up NaN or Infinity.
			return A2LObject.GetHardLimits(GetConversion(), dataType, this.mLowerLimit, this.mUpperLimit, mExtendedLimits, physical, ref lower, ref upper);
		}

		/// <summary>
		/// Checks the monotony.
		/// </summary>
		/// <param name="characteristic">The characteristic.</param>
		/// <returns>True on success, false otherwise.</returns>
		public bool CheckMonotony (Characteristic characteristic)
		{
			return this.CheckMonotony(characteristic, this.mValue);
		}

		/// <summary>
		/// Checks the monotony.
		/// </summary>
		/// <param name="characteristic">The characteristic.</param>
		/// <param name="value">The value.</param>
		/// <returns>True on success, false otherwise.</returns>
		public bool CheckMonotony (Characteristic characteristic, Object[] value)
		{
			RecordLayout recordLayout = characteristic.GetDeposit();
			if (recordLayout == null)
			{
				return false;
			}

			AxisPointsLayout axisPointsLayout = null;

			if (ReferenceEquals(characteristic.XAxisDescription, this))
			{
				axisPointsLayout = recordLayout.AxisPointsX;
				if (axisPointsLayout == null)
				{
					return false;
				}
			}
			else if (ReferenceEquals(characteristic.YAxisDescription, this))
			{
				axisPointsLayout = recordLayout.AxisPointsY;
				if (axisPointsLayout == null)
				{
					return false;
				}
			}
			else
			{
				return false;
			}

			return this.CheckMonotony(axisPointsLayout.DataType, value);
		}

		/// <summary>
		/// Checks the monotony.
		/// </summary>
		/// <param name="dataType">Type of the data.</param>
		/// <returns>True on success, false otherwise.</returns>
		public bool CheckMonotony (DataTypes dataType)
		{
			return this.CheckMonotony(dataType, this.mValue);
		}

		/// <summary>
		/// Checks the monotony.
		/// </summary>
		/// <param name="dataType">Type of the data.</param>
		/// <param name="value">The value.</param>
		/// <returns>True on success, false otherwise.</returns>
		public bool CheckMonotony (DataTypes dataType, Object[] value)
		{
			if (value == null)
			{
				return false;
			}

			// get the hard limits
			double lowerHardLimit = double.NaN;
			double upperHardLimit = double.NaN;
			// The return value is ignored. Without a conversion both limits stay NaN, the
			// comparison below is false and decreasing order is assumed, and the lower-level check
			// then fails anyway because the conversion is null.
			GetHardLimits(dataType, true, ref lowerHardLimit, ref upperHardLimit);

			// set the expected monotony
			Monotonies monotony = ((lowerHardLimit < upperHardLimit) ? Monotonies.MonotonyIncrease : Monotonies.MonotonyDescrease);

			return A2LObject.CheckMonotony(value, this.GetConversion(), dataType, monotony);
		}

		/// <summary>
		/// Gets the format.
		/// </summary>
		/// <returns>The format.</returns>
		public string GetFormat ()
		{
			// A format set on the axis takes priority; otherwise the conversion's format is used.
			// When neither exists the null or empty field is returned.
			if (string.IsNullOrEmpty(this.mFormat))
			{
				CompuMethod compuMethod = this.GetConversion();

				if (compuMethod != null)
				{
					return compuMethod.Format;
				}
			}

			return this.mFormat;
		}

		#region ICloneable implementation

		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		/// <returns>A new object that is a copy of this instance.</returns>
		public AxisDescription Clone (Module module)
		{
			AxisDescription retValue = new AxisDescription();
			this.FillClone(retValue, module);

			retValue.mAttribute = this.mAttribute;
			retValue.mInputQuantity = this.mInputQuantity;
			retValue.mConversion = this.mConversion;
			// The returned clone is discarded; the copy keeps only the conversion name and
			// resolves it again in the target module.
			ICloneableA2LObjectHelper.Clone(module, this.GetConversion());
			retValue.mMaximumAxisPoints = this.mMaximumAxisPoints;
			retValue.mLowerLimit = this.mLowerLimit;
			retValue.mUpperLimit = this.mUpperLimit;
			retValue.mReadOnly = this.mReadOnly;
			retValue.mFormat = this.mFormat;
			foreach (Annotation annotation in this.mAnnotations)
			{
				retValue.mAnnotations.Add(annotation.Clone(module));
			}
			retValue.mAxisPointsReference = this.mAxisPointsReference;
			// As with the conversion, only the reference name is carried over to the copy.
			ICloneableA2LObjectHelper.Clone(module, this.GetAxisPointsReference());
			retValue.mMaximumGradient = this.mMaximumGradient;
			retValue.mMonotony = this.mMonotony;
			retValue.mByteOrder = this.mByteOrder;
			if (this.mFixedAxisPar != null)
			{
				retValue.mFixedAxisPar = this.mFixedAxisPar.Clone(module);
			}
			if (this.mFixedAxisParDistance != null)
			{
				retValue.mFixedAxisParDistance = this.mFixedAxisParDistance.Clone(module);
			}
			foreach (double value in this.FixAxisParListInternal)
			{
				retValue.FixAxisParListInternal.Add(value);
			}
			retValue.mDepositType = this.mDepositType;
			if (this.mExtendedLimits != null)
			{
				retValue.mExtendedLimits = this.mExtendedLimits.Clone(module);
			}
			retValue.mCurveAxisReference = this.mCurveAxisReference;
			if (this.mValue != null)
			{
				// Array.Clone is shallow: the copy gets its own array, but it shares the same
				// element objects.
				retValue.mValue = this.mValue.Clone() as Object[];
			}

			return retValue;
		}

		object ICloneableA2LObject.Clone(Module module)
		{
			return this.Clone(module);
		}

		object System.ICloneable.Clone ()
		{
			return this.Clone(null);
		}

		#endregion

		/// <summary>
		/// Sets the value.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="i">The index.</param>
		/// <param name="characteristic">The characteristic.</param>
		/// <param name="copyMode">The copy mode.</param>
		/// <param name="message">The message.</param>
		/// <returns>True on success, false otherwise.</returns>
		public bool SetValue (Object value, int i, Characteristic characteristic, CopyModes copyMode, out CopyMessage message)
		{
			return this.SetValue(value, i, characteristic, this.mValue, copyMode, out message);
		}

		/// <summary>
		/// Sets the value.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="i">The index.</param>
		/// <param name="characteristic">The characteristic.</param>
		/// <param name="destinationValue">The destination value.</param>
		/// <param name="copyMode">The copy mode.</param>
		/// <param name="message">The message.</param>
		/// <returns>True on success, false otherwise.</returns>
		public bool SetValue (Object value, int i, Characteristic characteristic, Object[] destinationValue, CopyModes copyMode, out CopyMessage message)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}

			if (characteristic == null)
			{
				throw new ArgumentNullException("characteristic");
			}

			if (destinationValue == null)
			{
				throw new ArgumentNullException("destinationValue");
			}

			if ((copyMode != CopyModes.Exact) && (copyMode != CopyModes.Tolerant) && (copyMode != CopyModes.Calculated))
			{
				throw new NotSupportedException("The copy mode '" + copyMode.ToString() + "' is not supported.");
			}

			// The success message is created first so that it can be filled with errors by Merge,
			// or replaced by the AxisPoints call below.
			message = new CopyMessage("The value was successfully set at " + i.ToString(System.Globalization.CultureInfo.CurrentCulture));

			if ((this.mAttribute == AxisDescriptionTypes.GroupAxis) || (this.mAttribute == AxisDescriptionTypes.RescaleAxis))
			{
				AxisPoints axisPoints = this.GetAxisPointsReference();
				if (axisPoints == null)
				{
					return false;
				}

				return axisPoints.SetValue(value, i, destinationValue, copyMode, out message);
			}

			if (this.mAttribute == AxisDescriptionTypes.CurveAxis)
			{
				throw new NotImplementedException("AxisDescriptionTypes.CurveAxis is not implemented.");
			}

			if (this.mAttribute == AxisDescriptionTypes.FixedAxis)
			{
				throw new NotSupportedException("The value of a fixed axis can't be set.");
			}

			if (this.mAttribute == AxisDescriptionTypes.StandardAxis)
			{
				if (this.mReadOnly)
				{
					message.Merge("The axis description is read only.", CopyMessageTypes.Error);
					return false;
				}

				CompuMethod compuMethod = this.GetConversion();
				if (compuMethod == null)
				{
					message.Merge("The axis description has no conversion method.", CopyMessageTypes.Error);
					return false;
				}

				RecordLayout recordLayout = characteristic.GetDeposit();
				if (recordLayout == null)
				{
					message.Merge("The characteristic has no record layout.", CopyMessageTypes.Error);
					return false;
				}

				AxisPointsLayout axisPointsLayout = null;
				if (ReferenceEquals(characteristic.XAxisDescription, this))
				{
					axisPointsLayout = recordLayout.AxisPointsX;
					if (axisPointsLayout == null)
					{
						message.Merge("The characteristic has no x-axis points layout in the record layout.", CopyMessageTypes.Error);
						return false;
					}
				}
				else if (ReferenceEquals(characteristic.YAxisDescription, this))
				{
					axisPointsLayout = recordLayout.AxisPointsY;
					if (axisPointsLayout == null)
					{
						message.Merge("The characteristic has no y-axis points layout in the record layout.", CopyMessageTypes.Error);
						return false;
					}
				}
				else
				{
					message.Merge("The characteristic doesn't contain the axis description.", CopyMessageTypes.Error);
					return false;
				}

				// The index is checked only after the layout lookup, so a wrong characteristic is
				// reported through the message before a bad index causes an exception.
				if (i < 0 || i >= destinationValue.Length)
				{
					throw new ArgumentOutOfRangeException("i", "Index was out of range. Must be non-negative and less than the size of the value.");
				}
				bool dataTypeFloat = IsDataTypeFloat(axisPointsLayout.DataType);
				object valueInternal = Characteristic.CopyAxisDescriptionSingleValue(this, axisPointsLayout.DataType, compuMethod, compuMethod, value, dataTypeFloat, copyMode, message, true);
				if (valueInternal == null)
				{
					return false;
				}

				// The candidate value goes into a copy first, so the destination is left unchanged
				// when the monotony check fails.
				Object[] newValue = destinationValue.Clone() as Object[];
				newValue[i] = valueInternal;
				// The check runs on the new array that was passed in, not on mValue, so it also
				// works for destination arrays that are not this axis's own values.
				if (!this.CheckMonotony(characteristic, newValue))
				{
					message.Merge("The monotony is violated.", CopyMessageTypes.Error);
					return false;
				}

				destinationValue[i] = valueInternal;

				return true;
			}

			// Attribute values other than the ones handled above are not supported and return
			// false, with the success message still set.
			return false;
		}

		#endregion
	}
}
