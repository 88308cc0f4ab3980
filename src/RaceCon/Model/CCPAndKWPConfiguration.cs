namespace RaceCon.Model
{
	using System;
	using global::App.Properties;
	using RaceCon.FunctionLayer.BoxModel;

	public sealed class CCPConfiguration : DeviceConfiguration
	{
		public enum CmdCodes
		{
			/// <summary>
			/// Command to open a logical communication connection
			/// to the slave and to request a slave polling id to conntrol the data
			/// transmit cycle (if supported)
			/// </summary>
			CONNECT = 0x01,
			/// <summary>
			/// Command to retrieve the version number of the used
			/// CCP version to ensure proper tool slave
			/// communication ( available in CCP V2 only )
			/// </summary>
			GET_CCP_VERSION = 0x1b,
			/// <summary>
			/// Command to get slave identification information
			/// and the seed value for an unlock algorithm
			/// </summary>
			EXCHANGE_ID = 0x17,
			/// <summary>
			/// Command to retrieve a key value from a seed
			/// for an unlock algorithm that can be executed by the slave
			/// </summary>
			GET_SEED = 0x12,
			/// <summary>
			/// Command to unlock and do not lock protected features
			/// of a slave
			/// </summary>
			UNLOCK = 0x13,
			/// <summary>
			/// Command to define the memory transfer address pointer on the slave
			/// </summary>
			SET_MTA = 0x02,
			/// <summary>
			/// Command to dnload up to 5 data bytes to the slave memory location
			/// pointed to by the slaves memory transfer address (MTA0)
			/// </summary>
			DNLOAD = 0x03,
			/// <summary>
			/// Command to dnload up to 6 data bytes to the slave memory location
			/// pointed to by the slaves memory transfer address (MTA0)
			/// (available in CCP Version 2.0 only )
			/// </summary>
			DNLOAD_6 = 0x23,
			/// <summary>
			/// Command to upload up to N data bytes from N consecutive
			/// memory locations
			/// </summary>
			UPLOAD = 0x04,

			SHORT_UP = 0x0f,
			/// <summary>
			/// Command to switch a memory block to its calibration page
			/// </summary>
			SELECT_CAL_PAGE = 0x11,
			/// <summary>
			/// Command to test the slaves data transmit cycle connection status
			/// </summary>
			GET_DAQ_SIZE = 0x14,
			SET_DAQ_PTR = 0x15,
			WRITE_DAQ = 0x16,
			/// <summary>
			/// Command to stop and start the transmission of
			/// one or more continuous transmit messages from the slave
			/// </summary>
			START_STOP = 0x06,
			/// <summary>
			/// Command to close a logical communication connection to the slave
			/// </summary>
			DISCONNECT = 0x07,
			/// <summary>
			/// SET_S_STATUS¦ Command to set the desired communication mode
			/// </summary>
			SET_S_STATUS = 0x0c,
			/// <summary>
			/// GET_S_STATUS¦ Command to get slave status and protection information
			/// </summary>
			GET_S_STATUS = 0x0d,
			/// <summary>
			/// computes a checksum value for the specified memory block
			/// (fast algorithm 16-bit or 32-bit)
			/// </summary>
			BUILD_CHKSUM = 0x0e,
			/// <summary>
			/// Command to clear the specified memory segment before flashing data (available as of CCP V2.1 only)
			/// </summary>
			CLEAR_MEMORY = 0x10,
			/// <summary>
			/// Command to program specified flash memory locations
			/// and toggle from calibration page 1 to page 2 and vice versa (available as of CCP V2.1 only)
			/// </summary>
			PROGRAM = 0x18,
			/// <summary>
			/// Command to program six data bytes the specified flash memory locations
			/// and toggle from calibration page 1 to page 2 and vice versa (available as of CCP V2.1 only)
			/// </summary>
			PROGRAM_6 = 0x22,
			/// <summary>
			/// Command to move a sequence of data blocks the specified flash memory locations
			/// and toggle from calibration page 1 to page 2 and vice versa (available as of CCP V2.1 only)
			/// </summary>
			MOVE = 0x19,
			/// <summary>
			/// dont't use
			/// </summary>
			TEST = 0x05,

			/// <summary>
			/// Command to get information about which calibration page is active
			/// </summary>
			GET_ACTIVE_CAL_PAGE = 0x09,
			/// <summary>
			/// Command to start DAQ measurement on all continous DAQ lists
			/// </summary>
			START_STOP_ALL = 0x08,
			/// <summary>
			/// This function allows two specific kinds of DTO replies for diagnostic purpose:
			/// - CRM_CMD = 0x20 The DTO reply is a CRM. This can be useful for software developement to acknowledge the
			/// reception of the DTO.
			/// - CRM_CMD = 0x40 RFU CAN only: This permits to read data from the origentontrol registers of the on chip CAN
			/// controller.
			/// </summary>
			DIAG_SERVICE = 0x20,
			/// <summary>
			/// This function is used by the master to get an action. The action has been selected during an earlier DIAG
			/// protocoll message. If the sumbit function return 0x20 the Action Service should be send. Also the compaine
			/// functions of the Diagnostics services are DIAG_SERVICE/ACTION_SERVICE used.
			/// </summary>
			ACTION_SERVICE = 0x21,
			/// <summary>
			/// programs up to 4 continous bytes to slave memory
			/// </summary>
			PROGRAM_4 = 0x0100,
		}

		/// <summary>
		/// The constructor stores byte order and checksum type in base fields. DAQSources may be
		/// null; the rate helpers check for that.
		/// </summary>
		public CCPConfiguration(
			string epk, ByteOrderType byteOrder, uint stationAddress,
			uint[] ccpCanIDs, DAQSource[] daqSources, sPage refPage, sPage workPage, bool requestSeed, CalcChecksumType checksumType)
				: base(epk)
		{
			mByteOrder = byteOrder;
			this.StationAddress = stationAddress;
			this.CCPCanIDs = ccpCanIDs;
			this.DAQSources = daqSources;
			this.RefPage = refPage;
			this.WorkPage = workPage;
			this.RequestSeed = requestSeed;
			mChecksumType = checksumType;
		}



		public override string[] GetMeasurementRates()
		{
			if (this.DAQSources == null)
			{
				return new string[0];
			}
			// The output has one entry per DAQ source, in the same order, so an array index equals
			// the source index.
			string[] rates = new string[this.DAQSources.Length];
			for (int i = 0; i < this.DAQSources.Length; ++i)
			{
				rates[i] = this.DAQSources[i].Name;
			}
			return rates;
		}

		public override string[] GetMeasurementShortRates(bool allowNoSource)
		{
			if (this.DAQSources == null)
			{
				return new string[0];
			}
			string[] rates;
			int offset;
			if (allowNoSource)
			{
				// With allowNoSource, slot 0 holds the "not set" text and every source shifts by
				// one. Callers must subtract 1 to get a source index.
				rates = new string[this.DAQSources.Length + 1];
				rates[0] = Resources.strNotSet;
				offset = 1;
			}
			else
			{
				rates = new string[this.DAQSources.Length];
				offset = 0;
			}
			for (int i = 0; i < this.DAQSources.Length; ++i)
			{
				rates[offset + i] = this.DAQSources[i].ShortName;
			}
			return rates;
		}

		public override string GetMeasurementRateName(int index)
		{
			// DAQSources is null-checked here, as in the sibling methods.
			if (this.DAQSources == null) return string.Empty;
			if ((index < 0) || (index >= this.DAQSources.Length))
			{
				return string.Empty;
			}
			return DAQSources[index].Name;
		}

		public override string GetDesiredMeasurementRateName(int index)
		{
			if (DAQSources == null) return string.Empty;
			if ((index < 0) || (index >= this.DAQSources.Length))
			{
				// An index out of range falls back to the first source. This throws if the array
				// is empty.
				return this.DAQSources[0].Name;
			}
			else
			{
				return this.DAQSources[index].Name;
			}
		}

		public override int GetIndexFromMeasurementRateName(string name)
		{
			if (DAQSources == null)
			{
				return -1;
			}
			// Searching from the end returns the last source when names are duplicated.
			for (int i = DAQSources.Length - 1; i >= 0; --i)
			{
				if (name == DAQSources[i].Name)
				{
					return i;
				}
			}
			return -1;
		}

		public override string ToString()
		{
			return Resources.strMediaCCP;
		}

		public override uint GetRasterFrequency(int rasterIdx)
		{
			// rasterIdx is not range-checked, and DAQSources must not be null here.
			DAQSource daqSource = this.DAQSources[rasterIdx];
			double frequenz = 0;
			int attlist_CYCLE = daqSource.Rate;
			// A Rate of 0 or less gives frequency 0.
			if (attlist_CYCLE > 0)
			{
				switch ((ScalingUnit)(daqSource.ScalingUnit))
				{
					// The frequency is 1 s divided by Rate × unit. For example, Rate 10 with _1MS
					// gives 100 Hz, and Rate 5 with _100US gives 2000 Hz.
					case ScalingUnit._1US:
						frequenz = 1000000d / (1d * attlist_CYCLE);
						break;
					case ScalingUnit._10US:
						frequenz = 1000000d / (10d * attlist_CYCLE);
						break;
					case ScalingUnit._100US:
						frequenz = 1000000d / (100d * attlist_CYCLE);
						break;
					case ScalingUnit._1MS:
						frequenz = 1000d / (1d * attlist_CYCLE);
						break;
					case ScalingUnit._10MS:
						frequenz = 1000d / (10d * attlist_CYCLE);
						break;
					case ScalingUnit._100MS:
						frequenz = 1000d / (100d * attlist_CYCLE);
						break;
					case ScalingUnit._1S:
						// At _1S, any Rate above 1 gives less than 1 Hz, which rounds to 0 or 1
						// when converted to uint.
						frequenz = 1d / attlist_CYCLE;
						break;
				}
			}
			// Units from _10S up, and the angle or event units, are not handled and leave
			// frequency at 0. Convert.ToUInt32 rounds to the nearest whole number, with halves
			// going to the nearest even value.
			return Convert.ToUInt32(frequenz);
		}

		private enum ScalingUnit
		{
			/// <summary>
			/// Numbering is implicit from 0, so the order of these entries sets the value compared
			/// with DAQSource.ScalingUnit.
			/// </summary>
			_1US, _10US, _100US, _1MS, _10MS, _100MS, _1S, _10S, _1MIN, _1HOUR, _1DAY,
			AngularDegrees = 100, Revolutions360Degrees, Cycle720Degrees, CylinderSegment,
			Event = 998,
			OnValueChanged = 999,
			NonDeterministic = 1000,
		}

		/// <summary>
		/// data container for all daq sources of a ecu
		/// </summary>
		public struct DAQSource
		{
			public DAQSource(string name, string shortName, uint canId, uint number, int rate, int scalingUnit, uint length)
				: this()
			{
				this.Name = name;
				this.ShortName = shortName;
				this.CanID = canId;
				// A number above 65535 is truncated to 16 bits.
				this.Number = (ushort)number;
				this.Rate = rate;
				this.ScalingUnit = scalingUnit;
				this.Length = length;
			}

			/// <summary>
			/// full name of the daq source
			/// </summary>
			public string Name { get; set; }

			/// <summary>
			/// short name with cycle time
			/// </summary>
			public string ShortName { get; set; }

			/// <summary>
			/// main CAN-ID of the daq source
			/// </summary>
			public uint CanID { get; set; }

			public ushort Number { get; set; }

			public int Rate { get; set; }

			public int ScalingUnit { get; set; }

			/// <summary>
			/// length of pdu data in bytes
			/// </summary>
			public uint Length { get; set; }
		}



		/// <summary>
		/// the custom ecu address of the ecu
		/// </summary>
		public uint StationAddress { get; set; }

		/// <summary>
		/// all CAN-IDs of the ecu
		/// </summary>
		public uint[] CCPCanIDs { get; set; }

		/// <summary>
		/// hold configured measurement lists
		/// </summary>
		public DAQSource[] DAQSources { get; set; }

		public bool RequestSeed { get; set; }

		public string GetDesiredMeasurementRateShortName(int index, bool allowNoSource)
		{
			if (DAQSources == null)
			{
				return string.Empty;
			}
			// A negative index means no source only when allowNoSource is true. Otherwise it falls
			// back to the first source.
			if (allowNoSource && index < 0) return global::App.Properties.Resources.strNotSet;
			if ((index < 0) || (index >= this.DAQSources.Length))
			{
				return this.DAQSources[0].ShortName;
			}
			else
			{
				return this.DAQSources[index].ShortName;
			}
		}

		public int GetIndexFromMeasurementRateShortName(string shortName)
		{
			if (DAQSources == null)
			{
				return -1;
			}
			// Searching from the end returns the last match when short names are duplicated.
			for (int i = DAQSources.Length - 1; i >= 0; --i)
			{
				if (shortName == DAQSources[i].ShortName)
				{
					return i;
				}
			}
			return -1;
		}
	}


	public sealed class KWPConfiguration : DeviceConfiguration
	{
		public enum LocalRoutine
		{
			RequestUnknown = -1,
			Request = 0,
			Start = 1
		}

		public struct BaudRateType
		{
			public byte DiagMode;
			public byte BaudId;
			public uint BaudRate;

			public BaudRateType(byte diagMode, byte baudId, uint baudRate)
			{
				this.DiagMode = diagMode;
				this.BaudId = baudId;
				this.BaudRate = baudRate;
			}
		}

		public struct SecurityAccessType
		{
			public uint AccessMode;
			public uint SeedAndKeyMethod;
			public uint DelayTime;

			public SecurityAccessType(uint accessMode, uint seedAndKeyMethod, uint delayTime)
			{
				this.AccessMode = accessMode;
				this.SeedAndKeyMethod = seedAndKeyMethod;
				this.DelayTime = delayTime;
			}
		}

		public struct TimeDefType
		{
			public uint P1Max;
			public uint P2Min;
			public uint P2Max;
			public uint P3Min;
			public uint P3Max;
			public uint P4Min;

			public TimeDefType(
				uint p1Max,
				uint p2Min,
				uint p2Max,
				uint p3Min,
				uint p3Max,
				uint p4Min)
			{
				this.P1Max = p1Max;
				this.P2Min = p2Min;
				this.P2Max = p2Max;
				this.P3Min = p3Min;
				this.P3Max = p3Max;
				this.P4Min = p4Min;
			}
		}

		public struct KWPSource
		{
			public string Name;
			public uint MaxSignals;
			public byte BlockModeId;

			public KWPSource(string name, uint maxSignals, uint blockModeId)
			{
				this.Name = name;
				this.MaxSignals = maxSignals;
				// The value is truncated to 8 bits.
				this.BlockModeId = (byte)blockModeId;
			}
		}

		public KWPConfiguration(
			string epk, LocalRoutine checkSumRoutine, byte numberLocalRoutine,
			byte[] rncResult, ByteOrderType byteOrder, byte ecuAddress, byte testerAddress,
			byte diagMode, BaudRateType[] baudrates, SecurityAccessType[] securityAccesses,
			TimeDefType[] timeDefs, KWPSource[] kwpSources, sPage refPage, sPage workPage)
			: base(epk)
		{
			this.CheckSumRoutine = checkSumRoutine;
			this.NumberLocalRoutine = numberLocalRoutine;
			this.RncResult = rncResult;
			mByteOrder = byteOrder;
			this.EcuAddress = ecuAddress;
			this.TesterAddress = testerAddress;
			this.DiagMode = diagMode;
			this.BaudRates = baudrates;
			this.SecurityAccesses = securityAccesses;
			this.TimeDefs = timeDefs;
			this.KWPSources = kwpSources;
			this.RefPage = refPage;
			this.WorkPage = workPage;
		}


		public override string[] GetMeasurementRates()
		{
			if (this.KWPSources == null)
			{
				return new string[0];
			}
			string[] rates = new string[this.KWPSources.Length];
			for (int i = 0; i < this.KWPSources.Length; ++i)
			{
				rates[i] = this.KWPSources[i].Name;
			}
			return rates;
		}

		public override string GetMeasurementRateName(int index)
		{
			// Only -1 is handled. Other out-of-range values and a null KWPSources throw.
			if (-1 == index) return string.Empty;
			return this.KWPSources[index].Name;
		}

		public override string GetDesiredMeasurementRateName(int index)
		{
			if (KWPSources == null) return string.Empty;
			// Other negative values besides -1 are not caught here and throw when indexing.
			if ((index == -1) || (index >= this.KWPSources.Length))
			{
				return this.KWPSources[0].Name;
			}
			else
			{
				return this.KWPSources[index].Name;
			}
		}

		public override int GetIndexFromMeasurementRateName(string name)
		{
			if (KWPSources == null)
			{
				return -1;
			}
			for (int i = KWPSources.Length - 1; i >= 0; --i)
			{
				if (name == KWPSources[i].Name)
				{
					return i;
				}
			}
			return -1;
		}

		public override string ToString()
		{
			return Resources.strMediaKWP;
		}

		/// <summary>
		/// KWP sources carry no rate, so no raster frequency can be worked out.
		/// </summary>
		public override uint GetRasterFrequency(int rasterIdx)
		{
			throw new NotSupportedException();
		}

		public byte NumberLocalRoutine { get; private set; }

		public byte[] RncResult { get; private set; }

		public LocalRoutine CheckSumRoutine { get; private set; }

		public byte EcuAddress { get; set; }

		public byte TesterAddress { get; set; }

		public byte DiagMode { get; set; }

		public int SelectedBaudRate { get; set; }

		public BaudRateType[] BaudRates { get; set; }

		public SecurityAccessType[] SecurityAccesses { get; set; }

		public TimeDefType[] TimeDefs { get; set; }

		public KWPSource[] KWPSources { get; set; }
	}

	public struct sPage
	{
		[Flags]
		public enum Flags
		{
			RAM = 0x01,
			ROM = 0x02,
			NVRAM = 0x04
		}

		public enum InitByType
		{
			Unknown,
			Ecu,
			Tool
		}

		public DevicePage PageType;
		public byte AddressExtension;
		public uint Address, Length;
		public InitByType InitBy;

		public byte SegmentNumber;
		public byte PageNumber;
		public Flags PageFlags;

		public sPage(
		   DevicePage pageType,
		   InitByType initBy,
		   byte addressExtension,
		   uint address,
		   uint length)
		{
			PageType = pageType;
			AddressExtension = addressExtension;
			Address = address;
			Length = length;
			InitBy = initBy;
			SegmentNumber = 0;
			PageNumber = 0;
			// The 5-argument form leaves segment, page and flags at 0. Use the longer overload to
			// set them.
			PageFlags = 0;
		}

		public sPage(
		   DevicePage pageType,
		   InitByType initBy,
		   byte addressExtension,
		   uint address,
		   uint length,
		   byte segmentNumber,
		   byte pageNumber,
		   Flags flags)
			: this(pageType, initBy, addressExtension, address, length)
		{
			SegmentNumber = segmentNumber;
			PageNumber = pageNumber;
			PageFlags = flags;
		}
	}
}
