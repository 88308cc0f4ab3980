/*
 * Holds one measurement's description: its format, refresh rate, precision, value range,
 * conversion name, array shape, data type, byte order and addresses. The paired properties
 * Byteorder and ByteOrder share one field, as do Address and EcuAddress, so a write through either
 * name is seen through both. DDUAddress falls back to the ECU address while its own field is 0.
 * A2LMeasurementDict reads ArraySize, ArrayDimX and ArrayDimY to build and match array channel
 * names.
 */
using RaceCon.A2L;

namespace RaceCon.Model
{
	using RaceCon.FunctionLayer.BoxModel;

	/// <summary>
	/// contains all necessary data for a measurement
	/// </summary>
	public class A2LMeasurement
	{
		/// <summary>
		/// Every caller gets the same shared instance, so a change made through its setters is seen
		/// wherever Default is used.
		/// </summary>
		public static A2LMeasurement Default
		{
			get { return A2LMeasurement.mDefault; }
		}

		public A2LMeasurement()
		{
			// Bitmask starts with every bit set, and the three strings start empty rather than
			// null; Name, PhysUnit and RefCompuMethod stay null.
			this.mBitmask = uint.MaxValue;
			this.mFormat = this.mDescription = this.mCompuMethodName = string.Empty;
		}

		/// <summary>
		/// Every field is taken as given, so the -1 defaults of EventChannelPreset and the array
		/// dimensions are overwritten here.
		/// </summary>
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

		private uint mMaxRefreshRate;
		public uint MaxRefreshRate
		{
			get { return this.mMaxRefreshRate; }
			set { this.mMaxRefreshRate = value; }
		}

		private double mPrecision;
		public double Precision
		{
			get { return this.mPrecision; }
			set { this.mPrecision = value; }
		}

		private short mResolution;
		public short Resolution
		{
			get { return this.mResolution; }
			set { this.mResolution = value; }
		}

		private uint mBitmask;
		public uint Bitmask
		{
			get { return this.mBitmask; }
			set { this.mBitmask = value; }
		}

		private string mFormat;
		public string Format
		{
			get { return this.mFormat; }
			set { this.mFormat = value; }
		}

		private ChannelDataType mDataType;
		public ChannelDataType DataType
		{
			get { return this.mDataType; }
			set { this.mDataType = value; }
		}

		private ByteOrders mByteOrder;
		public ByteOrders Byteorder
		{
			get { return this.mByteOrder; }
			set { this.mByteOrder = value; }
		}

		private string mDescription;
		public string Description
		{
			get { return mDescription; }
			set { mDescription = value; }
		}

		private double mMin;
		public double Min
		{
			get { return this.mMin; }
			set { this.mMin = value; }
		}

		private double mMax;
		public double Max
		{
			get { return this.mMax; }
			set { this.mMax = value; }
		}

		private uint mEcuAddress;
		public uint Address
		{
			get { return this.mEcuAddress; }
			set { this.mEcuAddress = value; }
		}

		private uint mDDUAddress;
		public uint DDUAddress
		{
			get
			{
				// Zero counts as no DDU address, for example mDDUAddress 0 with mEcuAddress 0x1000
				// returns 0x1000.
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

		private string mCompuMethodName;
		public string CompuMethodName
		{
			get { return this.mCompuMethodName; }
			set { this.mCompuMethodName = value; }
		}

		/// <summary>
		/// In ContainsMeasurement, 0 lets any name that starts with the key match; a larger value
		/// checks only the generated names for indices 1 through ArraySize.
		/// </summary>
		private int mArraySize;
		public int ArraySize
		{
			get { return this.mArraySize; }
			set { this.mArraySize = value; }
		}

		private int mEventChannelPreset = -1;
		public int EventChannelPreset
		{
			get { return this.mEventChannelPreset; }
			set { this.mEventChannelPreset = value; }
		}

		/// <summary>
		/// While ArrayDimY is -1, names are key_NNN, so index 7 gives key_007. Otherwise the
		/// zero-based index is split across X: ArrayDimX 4 and index 6 give i = 5, so x = 5 % 4 = 1
		/// and y = 5 / 4 = 1, which gives key_1_1.
		/// </summary>
		private int mArrayDimX = -1;
		public int ArrayDimX
		{
			get { return this.mArrayDimX; }
			set { this.mArrayDimX = value; }
		}

		private int mArrayDimY = -1;
		public int ArrayDimY
		{
			get { return this.mArrayDimY; }
			set { this.mArrayDimY = value; }
		}

		/// <summary>
		/// The name the description gives the measurement.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// The byte order of the values (Byteorder under the reader's name).
		/// </summary>
		public ByteOrders ByteOrder
		{
			get { return this.mByteOrder; }
			set { this.mByteOrder = value; }
		}

		/// <summary>
		/// The address in the ECU (Address under the reader's name); 0xFFFFFFFF until the
		/// interface data gives one.
		/// </summary>
		public uint EcuAddress
		{
			get { return this.mEcuAddress; }
			set { this.mEcuAddress = value; }
		}

		/// <summary>
		/// The conversion CompuMethodName names, once the reader has resolved it.
		/// </summary>
		public A2LCompuMethod RefCompuMethod { get; set; }

		/// <summary>
		/// The physical unit the description gives; it overrides the conversion's unit.
		/// </summary>
		public string PhysUnit { get; set; }

		/// <summary>
		/// Built once by the parameterless constructor, so it carries that constructor's defaults.
		/// </summary>
		private static readonly A2LMeasurement mDefault = new A2LMeasurement();
	}
}
