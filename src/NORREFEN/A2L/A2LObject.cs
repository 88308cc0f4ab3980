using System;
using System.ComponentModel;

namespace NORREFEN.A2L
{
	/// <summary>
	/// Represents an A2L-Object.
	/// </summary>
	[System.Serializable(), TypeConverter(typeof(ExpandableObjectConverter))]
	public abstract class A2LObject
	{
		#region fields

		private Module mModule;
		private bool mDeleted;

		#endregion

		#region properties

		/// <summary>
		/// Gets or sets module.
		/// </summary>
		/// <value>The module.</value>
		public Module Module
		{
			get
			{
				return this.mModule;
			}
			set
			{
				this.mModule = value;
			}
		}

		/// <summary>
		/// Gets or sets the deleted.
		/// </summary>
		/// <value>The deleted.</value>
		public bool Deleted
		{
			get
			{
				return this.mDeleted;
			}
			set
			{
				this.mDeleted = value;
			}
		}

		#endregion

		#region methods

		#region static methods

		/// <summary>
		/// Gets the size of the data type in bits.
		/// </summary>
		/// <param name="dataType">The data type.</param>
		/// <returns>The size in bits.</returns>
		public static int GetDataTypeSizeInBits (DataTypes dataType)
		{
			switch (dataType)
			{
				case DataTypes.UByte:
				case DataTypes.SByte:
					return 8;
				case DataTypes.UWord:
				case DataTypes.SWord:
					return 16;
				case DataTypes.ULong:
				case DataTypes.SLong:
				case DataTypes.Float32:
					return 32;
				case DataTypes.Float64:
					return 64;
				default:
					throw new NotSupportedException("The dataType '" + dataType.ToString() + "' is not supported.");
			}
		}

		/// <summary>
		/// Gets the size of the data type in byte.
		/// </summary>
		/// <param name="dataType">The data type.</param>
		/// <returns>The size in byte.</returns>
		public static int GetDataTypeSizeInBytes (DataTypes dataType)
		{
			// Integer division of the bit size, so Float64 gives 64 / 8 = 8 bytes; unsupported
			// types throw from GetDataTypeSizeInBits before the division.
			return GetDataTypeSizeInBits (dataType) / 8;
		}

		/// <summary>
		/// Check whether the DataType is unsigned.
		/// </summary>
		/// <param name="dataType">The data type.</param>
		/// <returns>True if so, false otherwise.</returns>
		public bool IsDataTypeUnsigned (DataTypes dataType)
		{
			switch (dataType)
			{
				case DataTypes.UByte:
				case DataTypes.ULong:
				case DataTypes.UWord:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Check whether the DataType is a float.
		/// </summary>
		/// <param name="dataType">The data type.</param>
		/// <returns>True if so, false otherwise.</returns>
		public static bool IsDataTypeFloat (DataTypes dataType)
		{
			return ((dataType == DataTypes.Float32) || (dataType == DataTypes.Float64));
		}

		/// <summary>
		/// Gets the type of the dot net.
		/// </summary>
		/// <param name="dataType">The data type.</param>
		/// <returns>The .NET type.</returns>
		public Type GetDotNetType (DataTypes dataType)
		{
			switch (dataType)
			{
				case DataTypes.UByte:
					return typeof(byte);
				case DataTypes.SByte:
					return typeof(sbyte);
				case DataTypes.UWord:
					return typeof(ushort);
				case DataTypes.SWord:
					return typeof(short);
				case DataTypes.ULong:
					return typeof(uint);
				case DataTypes.SLong:
					return typeof(int);
				case DataTypes.Float32:
					return typeof(float);
				case DataTypes.Float64:
					return typeof(double);
				default:
					throw new NotSupportedException("The dataType '" + dataType.ToString() + "' is not supported.");
			}
		}

		/// <summary>
		/// Try to convert the given <see cref="System.String"/> to decimal places for use with <see cref="System.String.ToString()"/>.
		/// </summary>
		/// <param name="format">The format.</param>
		/// <param name="decimalPlaces">The decimal places.</param>
		/// <returns>True if the format could be converted, false otherwise.</returns>
		public static bool TryGetDecimalPlaces (string format, out int decimalPlaces)
		{
			// Stays -1 whenever false is returned early, so callers can tell "no format" apart
			// from zero decimal places.
			decimalPlaces = -1;

			if (string.IsNullOrEmpty(format))
			{
				return false;
			}

			// Only a format with exactly one dot is accepted; "%8.3" gives 3, while "8" or "1.2.3"
			// give false.
			string[] formatParts = format.Split('.');
			if (formatParts.Length != 2)
			{
				return false;
			}

			// The part after the dot must be a whole integer, so "%8.3f" fails to parse and
			// returns false.
			return int.TryParse(formatParts[1], out decimalPlaces);
		}

		/// <summary>
		/// Gets the hard limits.
		/// </summary>
		/// <param name="compuMethod">The conversion.</param>
		/// <param name="dataType">Type of the data.</param>
		/// <param name="lowerSoftLimit">The lower soft limit.</param>
		/// <param name="upperSoftLimit">The upper soft limit.</param>
		/// <param name="extendedLimits">The extended limits.</param>
		/// <param name="physical">if set to <c>true</c> [physical].</param>
		/// <param name="lowerHardLimit">The lower hard limit.</param>
		/// <param name="upperHardLimit">The upper hard limit.</param>
		/// <returns>True on success, false otherwise.</returns>
		internal static bool GetHardLimits (CompuMethod compuMethod, DataTypes dataType, double lowerSoftLimit, double upperSoftLimit, ExtendedLimits extendedLimits, bool physical, ref double lowerHardLimit, ref double upperHardLimit)
		{
			if (compuMethod == null)
			{
				return false;
			}

			// Extended limits are physical values and take priority over the data type range; they
			// are converted to raw only when raw limits are requested.
			if (extendedLimits != null)
			{
				lowerHardLimit = extendedLimits.LowerLimit;
				upperHardLimit = extendedLimits.UpperLimit;

				if (!physical)
				{
					bool dataTypeFloat = IsDataTypeFloat(dataType);

					double temp_lowerHardLimit = compuMethod.ToRaw(lowerHardLimit, dataTypeFloat);
					double temp_upperHardLimit = compuMethod.ToRaw(upperHardLimit, dataTypeFloat);

					// The conversion may be falling, so ToRaw can swap the ends; Min and Max put
					// the pair back in order.
					lowerHardLimit = Math.Min(temp_lowerHardLimit, temp_upperHardLimit);
					upperHardLimit = Math.Max(temp_lowerHardLimit, temp_upperHardLimit);
				}
			}
			else
			{
				// A data type outside this switch leaves the caller's lower and upper values
				// unchanged, and true is still returned.
				switch (dataType)
				{
					case DataTypes.UByte:
						lowerHardLimit = byte.MinValue;
						upperHardLimit = byte.MaxValue;
						break;
					case DataTypes.SByte:
						lowerHardLimit = sbyte.MinValue;
						upperHardLimit = sbyte.MaxValue;
						break;
					case DataTypes.UWord:
						lowerHardLimit = ushort.MinValue;
						upperHardLimit = ushort.MaxValue;
						break;
					case DataTypes.SWord:
						lowerHardLimit = short.MinValue;
						upperHardLimit = short.MaxValue;
						break;
					case DataTypes.ULong:
						lowerHardLimit = uint.MinValue;
						upperHardLimit = uint.MaxValue;
						break;
					case DataTypes.SLong:
						lowerHardLimit = int.MinValue;
						upperHardLimit = int.MaxValue;
						break;
					case DataTypes.Float32:
						lowerHardLimit = float.MinValue;
						upperHardLimit = float.MaxValue;
						break;
					case DataTypes.Float64:
						lowerHardLimit = double.MinValue;
						upperHardLimit = double.MaxValue;
						break;
				}
				
				// A verbal table has no numeric physical range, so its raw data type limits are
				// returned unchanged even when physical limits are requested.
				if (physical && (compuMethod.ConversionType != ConversionTypes.TableVerbal))
				{
					double temp_lowerHardLimit = compuMethod.ToPhysical(lowerHardLimit);
					double temp_upperHardLimit = compuMethod.ToPhysical(upperHardLimit);

					// A conversion with a negative factor swaps the ends, for example raw 0..255
					// might become physical 25.5..0, so the pair is reordered.
					lowerHardLimit = Math.Min(temp_lowerHardLimit, temp_upperHardLimit);
					upperHardLimit = Math.Max(temp_lowerHardLimit, temp_upperHardLimit);
				}
			}

			// ensure not NaN and not Infinity
			if (double.IsNaN(lowerHardLimit) || double.IsInfinity(lowerHardLimit))
			{
				lowerHardLimit = lowerSoftLimit;
			}
			if (double.IsNaN(upperHardLimit) || double.IsInfinity(upperHardLimit))
			{
				upperHardLimit = upperSoftLimit;
			}

			return true;
		}

		/// <summary>
		/// Checks the monotony of a rectangular function in the axis description.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="compuMethod">The conversion.</param>
		/// <param name="dataType">Type of the data.</param>
		/// <param name="monotony">The monotony.</param>
		/// <returns>True on success, false otherwise.</returns>
		internal static bool CheckMonotony (Object[] value, CompuMethod compuMethod, DataTypes dataType, Monotonies monotony)
		{
			if (value == null)
			{
				return false;
			}

			if (compuMethod == null)
			{
				return false;
			}

			// convert the value
			double[] convValue = new double[value.Length];
			for (int j = 0; j < convValue.Length; j++)
			{
				if (value[j] is string)
				{
					convValue[j] = compuMethod.ToRaw((string)value[j]);
				}
				else if (value[j] is double)
				{
					convValue[j] = compuMethod.ToRaw((double)value[j], IsDataTypeFloat(dataType));
				}
				else
				{
					// Any entry that is neither a string nor a double, a null entry included,
					// makes the check fail.
					return false;
				}
			}

			// check for monotony:
			double temp = double.NaN;
			for (int i = 0; i < convValue.Length; i++)
			{
				if (i == 0)
				{
					temp = convValue[i];
					continue;
				}
				// Monotony values other than the four handled here impose no rule, but the
				// previous value is still moved forward.
				if (monotony == Monotonies.MonotonyIncrease)
				{
					if (convValue[i] < temp)
					{
						return false;
					}
				}
				else if (monotony == Monotonies.MonotonyDescrease)
				{
					if (convValue[i] > temp)
					{
						return false;
					}
				}
				else if (monotony == Monotonies.StrictIncrease)
				{
					if (convValue[i] <= temp)
					{
						return false;
					}
				}
				else if (monotony == Monotonies.StrictDecrease)
				{
					if (convValue[i] >= temp)
					{
						return false;
					}
				}
				temp = convValue[i];
			}

			return true;
		}

		#endregion

		/// <summary>
		/// Fills the clone.
		/// </summary>
		/// <param name="clone">The cloned object.</param>
		/// <param name="module">The module.</param>
		protected virtual void FillClone (object clone, Module module)
		{
			// Only the base state is copied; derived classes copy their own fields after calling
			// this.
			if (clone == null)
			{
				throw new ArgumentNullException("clone");
			}

			A2LObject a2LObject = clone as A2LObject;
			if (a2LObject != null)
			{
				// The clone is attached to the given module, which may be a different module,
				// rather than to this object's module.
				a2LObject.mModule = module;
				a2LObject.mDeleted = this.mDeleted;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="A2LObject"/> class.
		/// </summary>
		protected A2LObject ()
		{
		}

		#endregion
	}
}
