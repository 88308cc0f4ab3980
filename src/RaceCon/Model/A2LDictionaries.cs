using RaceCon.A2L;

namespace RaceCon.Model
{
	using RaceCon.FunctionLayer.BoxModel;
	using System;
	using System.Collections.Generic;



	/// <summary>
	/// dictionary for measurements
	/// key: measurement name from a2l (without index)
	/// value: measurement description
	/// </summary>
	public sealed class A2LMeasurementDict : Dictionary<string, A2LMeasurement>
	{
		/// <summary>
		/// Gets the name of the array channel.
		/// </summary>
		/// <param name="a2LName">The A2L name.</param>
		/// <param name="a2LIndex">The A2L index.</param>
		/// <param name="a2lMeas">The A2L measurement.</param>
		private string getArrayChannelName(string a2LName, int a2LIndex, A2LMeasurement a2lMeas)
		{
			// Only 2-D arrays (ArrayDimY set) get an X/Y index suffix; a measurement left at the
			// default ArrayDimY of -1 gets a flat index.
			if ((a2lMeas != null) && (a2lMeas.ArrayDimY != -1))
			{
				// The incoming index is 1-based; the 2-D suffixes are 0-based, so the index is
				// shifted before splitting it into X and Y.
				int i = a2LIndex - 1;
				// The digit count of each suffix follows the size of its dimension: up to 10 gives
				// 1 digit, up to 100 gives 2, up to 1000 gives 3, otherwise 4.
				string dxDim = string.Format("1:D{0}", a2lMeas.ArrayDimX <= 10 ? 1 : a2lMeas.ArrayDimX <= 100 ? 2 : a2lMeas.ArrayDimX <= 1000 ? 3 : 4);
				string dyDim = string.Format("2:D{0}", a2lMeas.ArrayDimY <= 10 ? 1 : a2lMeas.ArrayDimY <= 100 ? 2 : a2lMeas.ArrayDimY <= 1000 ? 3 : 4);
				// X varies fastest. For example, with ArrayDimX = 4, ArrayDimY = 3 and index 6, i
				// = 5 gives "Name_1_1". With ArrayDimX = 20 and index 25, i = 24 gives X = 4 and Y
				// = 1, shown as "Name_04_1". ArrayDimX must not be 0 here, or the division throws.
				return string.Format("{0}_{" + dxDim + "}_{" + dyDim + "}", a2LName, i % a2lMeas.ArrayDimX, i / a2lMeas.ArrayDimX);
			}
			else
			{
				// The flat form always pads to 3 digits and keeps the 1-based index, so index 7
				// gives "Name_007". Indexes of 1000 or more simply print wider.
				return string.Format("{0}_{1:D3}", a2LName, a2LIndex);
			}
		}

		/// <summary>
		/// Determines whether the measurement specified by name is contained in this instance.
		/// </summary>
		/// <param name="measurementName">Name of the measurement.</param>
		/// <returns>
		/// 	<c>true</c> if [contains] [the specified measurement name]; otherwise, <c>false</c>.
		/// </returns>
		public bool ContainsMeasurement(string measurementName)
		{
			// This is a linear scan over all keys, because the name passed in may carry an array
			// suffix and so cannot be looked up directly.
			foreach (KeyValuePair<string, A2LMeasurement> measmt in this)
			{
				// This is a prefix match. A plain measurement is reported as contained whenever
				// its key is a prefix of the name, even if the rest of the name is extra text.
				if (measurementName.StartsWith(measmt.Key))
				{
					// When ArraySize is 0 the prefix match alone decides the result.
					if (measmt.Value.ArraySize == 0)
					{
						return true;
					}
					else
					{
						// Array measurements are matched only by rebuilding every element name
						// from 1 to ArraySize and comparing for equality. The cost grows with the
						// array size.
						for (int i = 1; i <= measmt.Value.ArraySize; ++i)
						{
							if (getArrayChannelName(measmt.Key, i, measmt.Value) == measurementName)
							{
								return true;
							}
						}
					}
				}
			}
			// A null measurementName throws in StartsWith unless the dictionary is empty.
			return false;
		}
	}

	#region A2L Record Layouts for Characteristics

	/// <summary>
	/// dictionary for characteristics
	/// key: record layout from a2l
	/// value: record layout description
	/// </summary>
	public sealed class A2LRecordLayoutDict : Dictionary<string, A2LRecordLayout>
	{
	}

	#endregion

	#region A2L memory segments for ECU programming

	/// <summary>
	/// A memory segment description: the reader fills it in, and a device may move its Address
	/// (its PID in the top byte) in place.
	/// </summary>
	public sealed class A2LMemorySegment
	{
		public A2LMemorySegment()
		{
		}

		public A2LMemorySegment(
			string name, string description,
			A2LPrgType prgType, A2LMemoryType memoryType, A2LAttribute attribute,
			uint address, uint size, int[] offset, uint userData)
		{
			mName = name;
			mDescription = description;
			mPrgType = prgType;
			mMemoryType = memoryType;
			mAttribute = attribute;
			mAddress = address;
			mSize = size;
			// The array reference is stored as given, so changes to its contents are visible
			// through Offset.
			mOffset = offset;
			mUserData = userData;
		}

		private string mName;
		public string Name
		{
			get { return mName; }
			set { mName = value; }
		}

		private string mDescription;
		public string Description
		{
			get { return mDescription; }
			set { mDescription = value; }
		}

		private A2LPrgType mPrgType;
		public A2LPrgType PrgType
		{
			get { return mPrgType; }
			set { mPrgType = value; }
		}

		private A2LMemoryType mMemoryType;
		public A2LMemoryType MemoryType
		{
			get { return mMemoryType; }
			set { mMemoryType = value; }
		}

		private A2LAttribute mAttribute;
		public A2LAttribute Attribute
		{
			get { return mAttribute; }
			set { mAttribute = value; }
		}

		private uint mAddress;
		public uint Address
		{
			get { return mAddress; }
			set { mAddress = value; }
		}

		private uint mSize;
		public uint Size
		{
			get { return mSize; }
			set { mSize = value; }
		}

		private int[] mOffset;
		public int[] Offset
		{
			get { return mOffset; }
			set { mOffset = value; }
		}

		private uint mUserData;
		public uint UserData
		{
			get { return mUserData; }
			set { mUserData = value; }
		}
	}



	/// <summary>
	/// The key is a uint chosen by the caller.
	/// </summary>
	public sealed class A2LMemorySegmentDict : Dictionary<uint, A2LMemorySegment>
	{
	}

	#endregion

	/// <summary>
	/// this structure contains all general ecu informations from the a2l
	/// </summary>
	public struct A2LModule
	{
		public A2LModule(string name, string description) : this()
		{
			Name = name;
			Description = description;
		}

		/// <summary>
		/// Each access builds a new value with empty strings and default sub-structs, so callers
		/// can compare fields against it instead of handling nulls.
		/// </summary>
		public static A2LModule Empty
		{
			get
			{
				return new A2LModule()
				{
					Name = string.Empty, Description = string.Empty, ModPar = new A2LModulePar(),
					ModCommon = new A2LModuleCommon(), UserData = 0
				};
			}
		}

		/// <summary>
		/// name of the module
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// description of the module
		/// </summary>
		public string Description { get; set; }

		/// <summary>
		/// common module informations
		/// </summary>
		public A2LModuleCommon ModCommon { get; set; }

		/// <summary>
		/// module parameters
		/// </summary>
		public A2LModulePar ModPar { get; set; }

		/// <summary>
		/// user data from a2l
		/// </summary>
		public uint UserData { get; set; }
	}

	/// <summary>
	/// this structure contains all common ecu informations from the a2l
	/// </summary>
	public struct A2LModuleCommon
	{
		public A2LModuleCommon(string description, string recordLayout, A2LDepositType depositType, ByteOrders byteOrder) : this()
		{
			Description = description;
			RecordLayout = recordLayout;
			DepositType = depositType;
			ByteOrder = byteOrder;
		}

		/// <summary>
		/// description of the module
		/// </summary>
		public string Description { get; set; }

		/// <summary>
		/// name of the module data record layout
		/// </summary>
		public string RecordLayout { get; set; }

		/// <summary>
		/// deposit reference in ram or rom
		/// </summary>
		public A2LDepositType DepositType { get; set; }

		/// <summary>
		/// byte order of the ECU (module)
		/// </summary>
		public ByteOrders ByteOrder { get; set; }

		/// <summary>
		/// alignment for data items
		/// </summary>
		public A2LAlignment Alignment { get; set; }
	}

	/// <summary>
	/// this structure contains all ecu parameters from the a2l
	/// </summary>
	public struct A2LModulePar
	{
		/// <summary>
		/// module defined comment
		/// </summary>
		public string Comment { get; set; }

		/// <summary>
		/// ECU software version
		/// </summary>
		public string Version { get; set; }

		/// <summary>
		/// Address of the ECU identification
		/// </summary>
		public uint AddrEpk { get; set; }

		/// <summary>
		/// identifier that identifies the appropriate memory segment in the ECU ROM
		/// </summary>
		public string Epk { get; set; }

		/// <summary>
		/// name of the supplier
		/// </summary>
		public string Supplier { get; set; }

		/// <summary>
		/// name of the customer
		/// </summary>
		public string Customer { get; set; }

		/// <summary>
		/// customer number
		/// </summary>
		public string CustomerNo { get; set; }

		/// <summary>
		/// name of the calibration engineer
		/// </summary>
		public string User { get; set; }

		/// <summary>
		/// customer phone number
		/// </summary>
		public string PhoneNo { get; set; }

		/// <summary>
		/// ECU family and hardware version
		/// </summary>
		public string Ecu { get; set; }

		/// <summary>
		/// type of CPU (Motorola part number e.g. MCORE, MPC, C167)
		/// </summary>
		public string CpuType { get; set; }

		/// <summary>
		/// number of supported interfaces
		/// </summary>
		public ushort NoOfInterfaces { get; set; }

		/// <summary>
		/// overall offset of ecu
		/// </summary>
		public uint EcuCalibrationOffset { get; set; }
	}

	/// <summary>
	/// this structure desribes the record layout for calibration data
	/// </summary>
	public class A2LRecordLayout
	{
		/// <summary>
		/// This is a single shared instance built with the parameterless constructor, so all of its
		/// layout parts are left at their defaults.
		/// </summary>
		public static A2LRecordLayout Default
		{
			get { return mDefault; }
		}

		public A2LRecordLayout() { }

		/// <summary>
		/// The RECORD_LAYOUT name the description gives it, the key of the data provider's record layouts.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// A layout built this way is read-only, except for AxisPtsX and FncValues.
		/// </summary>
		public A2LRecordLayout(A2LFunctionValue functionValue, A2LAxisPtsRecordLayout axisPtsX, A2LAxisPtsRecordLayout axisPtsY, A2LAblDataType noAxisPtsX, A2LAblDataType noAxisPtsY)
		{
			mFncValues = functionValue;
			mAxisPtsX = axisPtsX;
			mAxisPtsY = axisPtsY;
			mNoAxisPtsX = noAxisPtsX;
			mNoAxisPtsY = noAxisPtsY;
		}

		/// <summary>
		/// data of the function values
		/// </summary>
		private A2LFunctionValue mFncValues;
		public A2LFunctionValue FncValues
		{
			get { return mFncValues; }
			set { mFncValues = value; }
		}

		/// <summary>
		/// The X and Y axis point layouts, as the reader lists them; a missing one has position 0.
		/// </summary>
		public A2LAxisPtsRecordLayout[] AxisPts
		{
			get { return new[] { mAxisPtsX, mAxisPtsY }; }
			set
			{
				mAxisPtsX = value.Length > 0 ? value[0] : default(A2LAxisPtsRecordLayout);
				mAxisPtsY = value.Length > 1 ? value[1] : default(A2LAxisPtsRecordLayout);
			}
		}

		/// <summary>
		/// Where the X and Y numbers of axis points stand, as the reader lists them; a missing one
		/// has position 0.
		/// </summary>
		public A2LAblDataType[] NoAxisPts
		{
			get { return new[] { mNoAxisPtsX, mNoAxisPtsY }; }
			set
			{
				mNoAxisPtsX = value.Length > 0 ? value[0] : default(A2LAblDataType);
				mNoAxisPtsY = value.Length > 1 ? value[1] : default(A2LAblDataType);
			}
		}

		/// <summary>
		/// record layout of the x axis points
		/// </summary>
		private A2LAxisPtsRecordLayout mAxisPtsX;
		public A2LAxisPtsRecordLayout AxisPtsX
		{
			get { return mAxisPtsX; }
			set { mAxisPtsX = value; }
		}

		/// <summary>
		/// record layout of the y axis points
		/// </summary>
		private A2LAxisPtsRecordLayout mAxisPtsY;
		public A2LAxisPtsRecordLayout AxisPtsY
		{
			get { return mAxisPtsY; }
		}

		/// <summary>
		/// offset of the numer of x values
		/// </summary>
		private A2LAblDataType mNoAxisPtsX;
		public A2LAblDataType NoAxisPtsX
		{
			get { return mNoAxisPtsX; }
		}

		/// <summary>
		/// offset of the numer of y values
		/// </summary>
		private A2LAblDataType mNoAxisPtsY;
		public A2LAblDataType NoAxisPtsY
		{
			get { return mNoAxisPtsY; }
		}

		private static readonly A2LRecordLayout mDefault = new A2LRecordLayout();

		/// <summary>
		/// Gets the length of a value item (in bytes!!!)
		/// </summary>
		/// <param name="type">request value item</param>
		/// <returns>length in bytes</returns>
		public int GetSingleValueLength(A2LRequestType type)
		{
			// UNKNOWN is kept for any request type not listed below, and it ends in
			// NotSupportedException.
			DataTypes dataType = DataTypes.Unknown;
			switch (type)
			{
				case A2LRequestType.FncValues:
					// The parts are used without null checks, so a layout created with the
					// parameterless constructor, including Default, depends on what the part types
					// hold by default.
					dataType = mFncValues.DataType;
					break;
				case A2LRequestType.XAxis:
					dataType = mAxisPtsX.DataType;
					break;
				case A2LRequestType.YAxis:
					dataType = mAxisPtsY.DataType;
					break;
				case A2LRequestType.XAxisNo:
					dataType = mNoAxisPtsX.DataType;
					break;
				case A2LRequestType.YAxisNo:
					dataType = mNoAxisPtsY.DataType;
					break;
				default:
					break;
			}
			switch (dataType)
			{
				case DataTypes.BYTE:
				case DataTypes.SBYTE:
					return 1;
				case DataTypes.WORD:
				case DataTypes.SWORD:
					return 2;
				case DataTypes.LONG:
				case DataTypes.SLONG:
				case DataTypes.FLOAT32:
					return 4;
				case DataTypes.FLOAT64:
					return 8;
				// Any unmapped data type throws instead of returning a length.
				default:
					throw new NotSupportedException(dataType.ToString());
			}
		}

		/// <summary>
		/// Gets the type of the data.
		/// </summary>
		/// <param name="type">requested values item</param>
		/// <returns>returns item as open type </returns>
		public ChannelDataType GetDataType(A2LRequestType type)
		{
			// This is the same request-to-part selection as in GetSingleValueLength. Both switches
			// must be kept in step.
			DataTypes dataType = DataTypes.Unknown;
			switch (type)
			{
				case A2LRequestType.FncValues:
					dataType = mFncValues.DataType;
					break;
				case A2LRequestType.XAxis:
					dataType = mAxisPtsX.DataType;
					break;
				case A2LRequestType.YAxis:
					dataType = mAxisPtsY.DataType;
					break;
				case A2LRequestType.XAxisNo:
					dataType = mNoAxisPtsX.DataType;
					break;
				case A2LRequestType.YAxisNo:
					dataType = mNoAxisPtsY.DataType;
					break;
				default:
					break;
			}
			switch (dataType)
			{
				case DataTypes.SBYTE:
					return ChannelDataType.SBYTE;
				case DataTypes.BYTE:
					// The unsigned A2L types map to ChannelDataType names without a U prefix.
					return ChannelDataType.BYTE;
				case DataTypes.SWORD:
					return ChannelDataType.SWORD;
				case DataTypes.WORD:
					return ChannelDataType.WORD;
				case DataTypes.SLONG:
					return ChannelDataType.SLONG;
				case DataTypes.LONG:
					return ChannelDataType.LONG;
				case DataTypes.FLOAT32:
					return ChannelDataType.FLOAT32;
				case DataTypes.FLOAT64:
					return ChannelDataType.FLOAT64;
				default:
					throw new NotSupportedException(string.Format("requested type: {0}", dataType));
			}
		}
	}
}
