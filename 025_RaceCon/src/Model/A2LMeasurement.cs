using RaceCon.A2L;

namespace RaceCon.Model
{
	using RaceCon.FunctionLayer.BoxModel;

	/// <summary>
	/// contains all necessary data for a measurement
	/// </summary>
	public class A2LMeasurement
	{
		public static A2LMeasurement Default
		{
			get { return A2LMeasurement.mDefault; }
		}

		public A2LMeasurement()
		{
			// With no ECU bitmask given, all bits are kept by default. The strings default to
			// empty rather than null.
			this.mBitmask = uint.MaxValue;
			this.mFormat = this.mDescription = this.mCompuMethodName = string.Empty;
		}

		public A2LMeasurement(
		   string description,
		   string format,
		   uint maxRefreshRate,
		   double precition,
		   short resolution,
		   uint bitmask,
		   double min,
		   double max,
		   string compuMethodName,
		   int arraySize,
		   ChannelDataType dataType,
		   ByteOrders byteOrder,
		   uint ecuAddress,
		   uint dduAddress,
		   int eventChannelPreset,
		   int arrayDimX,
		   int arrayDimY)
		{
			this.mDescription = description;
			this.mFormat = format;
			this.mMaxRefreshRate = maxRefreshRate;
			this.mPrecision = precition;
			this.mResolution = resolution;
			this.mBitmask = bitmask;
			this.mMin = min;
			this.mMax = max;
			this.mCompuMethodName = compuMethodName;
			this.mArraySize = arraySize;
			this.mDataType = dataType;
			this.mByteOrder = byteOrder;
			this.mEcuAddress = ecuAddress;
			this.mDDUAddress = dduAddress;
			this.mEventChannelPreset = eventChannelPreset;
			this.mArrayDimX = arrayDimX;
			this.mArrayDimY = arrayDimY;
		}

		private readonly uint mMaxRefreshRate;
		public uint MaxRefreshRate
		{
			get { return this.mMaxRefreshRate; }
		}

		private readonly double mPrecision;
		public double Precision
		{
			get { return this.mPrecision; }
		}

		private readonly short mResolution;
		public short Resolution
		{
			get { return this.mResolution; }
		}

		private readonly uint mBitmask;
		public uint Bitmask
		{
			get { return this.mBitmask; }
		}

		private readonly string mFormat;
		public string Format
		{
			get { return this.mFormat; }
		}

		private readonly ChannelDataType mDataType;
		public ChannelDataType DataType
		{
			get { return this.mDataType; }
		}

		private readonly ByteOrders mByteOrder;
		public ByteOrders Byteorder
		{
			get { return this.mByteOrder; }
		}

		private readonly string mDescription;
		public string Description
		{
			get { return mDescription; }
		}

		private readonly double mMin;
		public double Min
		{
			get { return this.mMin; }
		}

		private readonly double mMax;
		public double Max
		{
			get { return this.mMax; }
		}

		private readonly uint mEcuAddress;
		public uint Address
		{
			get { return this.mEcuAddress; }
		}

		private readonly uint mDDUAddress;
		public uint DDUAddress
		{
			get
			{
				// An unset DDU address of 0 falls back to the ECU address, so 0 can never be
				// returned as a real DDU address unless the ECU address is also 0.
				if (mDDUAddress == 0)
				{
					return mEcuAddress;
				}
				else
				{
					return mDDUAddress;
				}
			}
		}

		private readonly string mCompuMethodName;
		public string CompuMethodName
		{
			get { return this.mCompuMethodName; }
		}

		private readonly int mArraySize;
		public int ArraySize
		{
			get { return this.mArraySize; }
		}

		/// <summary>
		/// The -1 defaults apply only to the parameterless constructor; the full constructor
		/// overwrites them. A2LMeasurementDict uses ArrayDimY = -1 to mean "not 2-D".
		/// </summary>
		private readonly int mEventChannelPreset = -1;
		public int EventChannelPreset
		{
			get { return this.mEventChannelPreset; }
		}

		private readonly int mArrayDimX = -1;
		public int ArrayDimX
		{
			get { return this.mArrayDimX; }
		}

		private readonly int mArrayDimY = -1;
		public int ArrayDimY
		{
			get { return this.mArrayDimY; }
		}

		/// <summary>The measurement's own unit (PHYS_UNIT); empty falls back to its conversion method's.</summary>
		public string PhysUnit { get; set; }

		/// <summary>The conversion method that CompuMethodName names.</summary>
		public A2LCompuMethod RefCompuMethod { get; set; }

		private static readonly A2LMeasurement mDefault = new A2LMeasurement();
	}
}
