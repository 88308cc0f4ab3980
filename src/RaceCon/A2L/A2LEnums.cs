using System;
using System.ComponentModel;

namespace RaceCon.A2L
{
	/// <summary>
	/// MEASUREMENT. DATA_SIZE does not exist on MEASUREMENTS, since the data size depends on the DATA_SIZE and RESOLUTION of the linked 
	/// COMPU_METHOD. But more important compu methods used on measurements can be FORM compu methods using the expression BYTE-ORDER 
	/// to specify the byte order of measurement outcomes (but not those of calibrations).
	/// </summary>
	public enum ByteOrders
	{
		/// <summary>
		/// MSB first
		/// </summary>
		[Description("Big endian")]
		BigEndian,
		/// <summary>
		/// LSB first
		/// </summary>
		[Description("Little endian")]
		LittleEndian,
		// Elements without a byte order of their own.
		UNKNOWN,
	};
	/// <summary>
	/// Available axis (MODULE CHARACTERISTIC AXIS_DESCR) types
	/// </summary>
	public enum A2LAxisType
	{
		STD_AXIS,
		COM_AXIS,
		FIX_AXIS,
		CURVE_AXIS,
		RES_AXIS,
	};
	/// <summary>
	/// The duality is specified by units in PHYS unit. E.g. 1/360deg or 1/720deg
	/// </summary>
	public enum A2LScalingUnit
	{
		SU_Unknown = -1,
		SU_1USEC = 0,
		SU_10USEC = 1,
		SU_100USEC = 2,
		SU_1MSEC = 3,
		SU_10MSEC = 4,
		SU_100MSEC = 5,
		SU_1SEC = 6,
		SU_10SEC = 7,
		SU_1MIN = 8,
		SU_1HOUR = 9,
		SU_1DAY = 10,
		SU_ANGULAR_DEGREES = 100,
		SU_REVOLUTIONS_360DEGREES = 101,
		/// <summary>
		/// Numbered in a separate range from 100 for angle-based units; 998 to 1000 mark
		/// event-driven or non-periodic updates instead of a period.
		/// </summary>
		SU_CYCLE_720_DEGREES = 102,           /*  latest revolution  */
		SU_CYLINDER_SEGMENT = 103,
		SU_WHEN_FRAME_AVAILABLE = 998,
		SU_ALWAYS_ON_NEW_VALUE = 999,
		SU_NON_DETERMINISTIC = 1000,
	};
	/// <summary>
	/// MEASUREMENT UPDATE_TIME data type description
	/// </summary>
	public enum Epoch
	{
		ATOMIC_TIME,
		UNIVERSAL_COORDINATED_TIME,
		ARBITRARY,
	};
	/// <summary>
	/// The <see cref="SynchronizationFeatures"/> parameter of the <see cref="TimestampSize"/> UPDATE_TIME.
	/// </summary>
	public enum SynchronizationFeatures
	{
		SYN_UNSUPPORTED,
		/// <summary>
		/// synchronization
		/// </summary>
		SYNCHRONIZATION_ONLY,
		/// <summary>
		/// syntonization
		/// </summary>
		SYNTONIZATION_ONLY,
		SYN_ALL,
	};
	/// <summary>
	/// The following settings will be used if a XCP masters needs to synchronize a clock domain using 
	/// the GET_SYNCH_INFO command (and SYNCH).
	/// </summary>
	public enum Compensation
	{
		OFF,
		ON,
	};
	/// <summary>
	/// The reference frequency of the clock
	/// </summary>
	public enum Clock
	{
		/// <summary>
		/// The numeric values are explicit because they are the encoded values in the file;
		/// renumbering would break the mapping.
		/// </summary>
		XCP_SLAVE_CLOCK = 0,
		ECU_CLOCK = 1,
		XCP_SLAVE_GRANDMASTER_CLOCK = 2,
		ECU_GRANDMASTER_CLOCK = 3,
	};
	/// <summary>
	/// Specifies whether the DAQ_CLOCK should use the RELATIVE_TIMESTAMP or the absolute timestamps of another clock domain 
	/// </summary>
	public enum DaqTimestampsRelateTo
	{
		XCP_SLAVE_CLOCK = 0,
		ECU_CLOCK = 1,
	};
	/// <summary>
	/// A_TIMESTAMP attribute of TRANSPORT_LAYER_MODULE
	/// </summary>
	public enum TimestampSize : byte
	{
		/// <summary>
		/// The value equals the timestamp width in bytes, so it can be used directly as a length,
		/// and zero means no timestamp is sent.
		/// </summary>
		NO_TIME_STAMP = 0,
		SIZE_BYTE = 1,
		SIZE_WORD = 2,
		SIZE_DWORD = 4,
	};
	/// <summary>
	/// The granularity of the timestamp on the ECU.
	/// </summary>
	/// <remarks>
	/// Current valid solution with Autosar OS specific number series that seems to be changed in XCPv1.8 - hence the enum is not named OS_TIME_XXX anymore..
	/// </remarks>
	public enum TimeUnit : byte
	{
		/// <summary>
		/// The order is fixed by the numeric series in the comments: UNIT_1US must stay at 3, so
		/// new entries only go at the end, as the picosecond units do.
		/// </summary>
		UNIT_1NS,    /** Autosar OS specific constant */
		UNIT_10NS,
		UNIT_100NS,
		UNIT_1US,    /** #define OS_TIME_UNIT_1US 3   */
		UNIT_10US,
		UNIT_100US,
		UNIT_1MS,
		UNIT_10MS,
		UNIT_100MS,
		UNIT_1S,
		UNIT_1PS,
		UNIT_10PS,
		UNIT_100PS,
	};
	/// <summary>
	/// The native size of a timestamp in the ECU clock domain.
	/// </summary>
	public enum NativeTimestampSize
	{
		/// <summary>
		/// The value is the size in bytes, so it can be used directly as a byte count.
		/// </summary>
		SIZE_FOUR_BYTE = 4,
		SIZE_EIGHT_BYTE = 8,
	}
	/// <summary>
	/// Clock edge
	/// </summary>
	public enum Edge
	{
		SINGLE,
		DUAL,
	};
	/// <summary>
	/// Enumeration to hold information about the master protocol layer of an A2L file
	/// </summary>
	[Flags]
	public enum DeviceConfigurationType
	{
		/// <summary>
		/// The single-protocol values must stay distinct powers of two; Create steps through them
		/// by doubling from XCP up to KWP.
		/// </summary>
		NONE = 0,
		/// <summary>
		/// XCPonCAN, XCPonFlexRay, XCPonUSB and XCPonUSB
		/// </summary>
		XCP = 1,
		/// <summary>
		/// XCPplusOnUDP and XCPplusOnCAN
		/// </summary>
		XCPplus = 2,
		/// <summary>
		/// CCP.
		/// </summary>
		CCP = 4,
		/// <summary>
		/// K-Line KWPonSCI 7-byte keyword 2000 protocol and k-line kWP-UDS (with modification "UDSonKWP").
		/// </summary>
		KWP = 8,
		/// <summary>
		/// All is the bitwise union 1|2|4|8 and acts as a request to detect interfaces from the
		/// file; AllXCP1 is 1|4|8 and AllXCP2 is 2|4|8.
		/// </summary>
		All = 15, //!< Device implements at least one interface
		AllXCP1 = 13, //!< Device implements CCP, KWP and XCP (v1 - but not XCPplus)
		AllXCP2 = 14, //!< Device implements CCP, KWP and XCPplus
	};
	/// <summary>
	/// Type of available layout of measurement DATA.
	/// </summary>
	public enum A2LAddrType
	{
		PBYTE = 0,
		PWORD = 1,
		PLONG = 2,
		PLONGLONG = 3,
		DIRECT = 4,
	};
	/// <summary>
	/// Supported charastics (MODULE characteristic) document types.
	/// </summary>
	public enum A2LCharacteristicType
	{
		Unknown = 0,
		/// <summary>
		/// Single value
		/// </summary>
		[Description("Single value")]
		VALUE,
		/// <summary>
		/// String
		/// </summary>
		[Description("String")]
		ASCII,
		/// <summary>
		/// Value block
		/// </summary>
		[Description("Value block")]
		VAL_BLK,
		/// <summary>
		/// Curve
		/// </summary>
		[Description("Curve")]
		CURVE,
		/// <summary>
		/// Map
		/// </summary>
		[Description("Map")]
		MAP,
		/// <summary>
		/// Cuboid
		/// </summary>
		[Description("Cuboid")]
		CUBOID,
		/// <summary>
		/// 4-dimensional (not supported in o.g. version)
		/// </summary>
		CUBE_4,
		/// <summary>
		/// 5-dimensional (not supported in o.g. version)
		/// </summary>
		CUBE_5,
	};
	/// <summary>
	/// Supported CompuMethods
	/// </summary>
	public enum A2LCompuMethodType
	{
		IDENTICAL,
		RAT_FUNC,
		TAB_VERB,
		LINEAR,
		/// <summary>
		/// Deprecated, but seen in legacy ASAM 1.3 files.
		/// </summary>
		TAB_INTP,
		TAB_NOINTP,
		FORM,
	};
	/// <summary>
	/// Deposit mode of axis points.
	/// </summary>
	public enum A2LDepositType
	{
		ABSOLUTE,
		DIFFERENCE,
	};
	/// <summary>
	/// Monotony declations of AXIS_PTS in RecordLayout.
	/// </summary>
	public enum MonotonyType
	{
		/// <summary>
		/// Values not strictly monotonic increasing, i.e. not necessarily orthogonal.
		/// </summary>
		MON_INCREASE,
		/// <summary>
		/// Values not strictly monotonic decreasing, i.e. not necessarily orthogonal.
		/// </summary>
		MON_DECREASE,
		/// <summary>
		/// Values strictly decreasing.
		/// </summary>
		STRICT_DECREASE,
		/// <summary>
		/// Values strictly increasing.
		/// </summary>
		STRICT_INCREASE,
		MONOTONOUS,
		STRICT_MON,
		NOT_MON,
	};
	/// <summary>
	/// Media types of a device
	/// </summary>
	public enum MediaTypes
	{
		/// <summary>
		/// K-Line session specified with IF_DATA ASAP1B_KWP2000.
		/// </summary>
		KWPOnKLine,
		/// <summary>
		/// ASAP1b CCP with protocol layer ASAP1a_CCP data records specified with IF_DATA ASAP1B_CCP.
		/// </summary>
		CCPonCAN,
		/// <summary>
		/// ASAM XCPplusOnUDP with transport layer multiple XCP packets can be transmitted within a UDP packet
		/// </summary>
		XCPonUDP,
		/// <summary>
		/// ASAM XCPonCAN
		/// </summary>
		XCPonCAN,
		/// <summary>
		/// No media chosen yet (a master device before it measures).
		/// </summary>
		None = -1,
	};
	/// <summary>
	/// Supported axis types.
	/// Check Chapter 4 in for definitions and use cases.
	/// </summary>
	public enum A2LFixAxisType
	{
		FixAxisPar,
		FixAxisParDist,
		FixAxisParList,
		Deposit,
	};
	/// <summary>
	/// Page numbers of the CCP DEFINED_PAGES entries: the reference page (EPK) and the working page.
	/// </summary>
	public enum A2LPageType : ushort
	{
		EPK = 1,
		WORK = 2,
	};
	/// <summary>
	/// Index mode option on map and cuboids
	/// </summary>
	public enum A2LIndexMode
	{
		COLUMN_DIR,
		ROW_DIR,
		ALTERNATE_CURVES,
		ALTERNATE_WITH_X,
		ALTERNATE_WITH_Y,
		// index modes the reader recognises and refuses
		INDEX_DIAG_COL_MAJOR,
		INDEX_DIAG_COL_MAJOR_UX,
		INDEX_ROW_MAJ_CYCLIC,
	};
	/// <summary>
	/// Index order option on map and cuboids
	/// </summary>
	public enum A2LIndexOrder
	{
		INDEX_INCR,
		INDEX_DECR,
	};
	/// <summary>
	/// Direction of memory access.
	/// </summary>
	public enum A2LAttribute
	{
		INTERN,
		EXTERN,
	};
	/// <summary>
	/// Type definition of axis.
	/// </summary>
	public enum A2LRequestType
	{
		/// <summary>
		/// Request function values. (x-axis points first, then y-axis points and the function values at these points)
		/// </summary>
		FncValues,
		/// <summary>
		/// Request only x-axis points. If there is also a counter on the x-axis it will be requested too.
		/// </summary>
		XAxis,
		/// <summary>
		/// Request only y-axis points. If there is also a counter on the y-axis it will be requested too.
		/// </summary>
		YAxis,
		/// <summary>
		/// Request only z-axis points(not yet supported).
		/// </summary>
		ZAxis,
		/// <summary>
		/// Request x-axis points without counter.
		/// </summary>
		XAxisNo,
		/// <summary>
		/// Request y-axis points without counter.
		/// </summary>
		YAxisNo,
		/// <summary>
		/// Request z-axis points without counter(not yet supported).
		/// </summary>
		ZAxisNo,
		// the names the data set converter asks the record layout's parts by
		AxisPtsX = XAxis,
		AxisPtsY = YAxis,
		NoAxisPtsX = XAxisNo,
		NoAxisPtsY = YAxisNo,
	};
	/// <summary>
	/// Memory type
	/// </summary>
	public enum A2LMemoryType
	{
		/// <summary>
		/// Random acccess memory
		/// </summary>
		RAM,
		/// <summary>
		/// electrical erasable digital memory
		/// </summary>
		EEPROM,
		/// <summary>
		/// electrical programmable digital memory
		/// </summary>
		EPROM,
		ROM,
		REGISTER,
		FLASH,
		/// <summary>
		/// Memory not directly accessable.
		/// </summary>
		NOT_IN_ECU,
	};
	/// <summary>
	/// Program type attribute of MODULE MODULE_PROPERTIES.
	/// </summary>
	public enum A2LPrgType
	{
		/// <summary>
		/// Memory part is used for program code (e.g. call specs for functions).
		/// </summary>
		CODE,
		/// <summary>
		/// Memory part is used as working area.
		/// </summary>
		DATA,
		/// <summary>
		/// Memory part contains reference data. (not volatile)
		/// </summary>
		OFFLINE_DATA,
		/// <summary>
		/// Memory part contains variables, which are maintained in RAM for performance.
		/// </summary>
		VARIABLES,
		SERAM,
		RESERVED,
		/// <summary>
		/// Memory part only contains calibration variables, which are maintained in RAM for performance.
		/// </summary>
		CALIBRATION_VARIABLES,
		EXCLUDE_FROM_FLASH,
	};
	/// <summary>
	/// Elements of A2L MODULE description.
	/// </summary>
	[Flags]
	public enum A2LContent
	{
		/// <summary>
		/// Measurements64 is 4, so All32 is 3 and leaves it out, and All is 7.
		/// </summary>
		None = 0,
		Characteristics = 1,
		Interfaces = 2,
		Measurements64 = 4,
		All32 = Characteristics | Interfaces,
		All = Characteristics | Interfaces | Measurements64,
	};
	/// <summary>
	/// DATA_SIZE and DATA_TYPE are fix (i.e. 1, 2, 4, 8 bytes)
	/// </summary>
	public enum DataTypes
	{
		/// <summary>
		/// 8 Bit unsigned
		/// </summary>
		[Description("8 Bit unsigned")]
		BYTE,
		/// <summary>
		/// 8 Bit signed
		/// </summary>
		[Description("8 Bit signed")]
		SBYTE,
		/// <summary>
		/// 16 Bit unsigned
		/// </summary>
		[Description("16 Bit unsigned")]
		WORD,
		/// <summary>
		/// 16 Bit signed
		/// </summary>
		[Description("16 Bit signed")]
		SWORD,
		/// <summary>
		/// 32 Bit unsigned
		/// </summary>
		[Description("32 Bit unsigned")]
		LONG,
		/// <summary>
		/// 32 Bit signed
		/// </summary>
		[Description("32 Bit signed")]
		SLONG,
		/// <summary>
		/// 32 Bit float
		/// </summary>
		[Description("32 Bit float")]
		FLOAT32,
		/// <summary>
		/// 64 Bit float
		/// </summary>
		[Description("64 Bit float")]
		FLOAT64,
		/// <summary>
		/// 64 Bit unsigned
		/// </summary>
		[Description("64 Bit unsigned")]
		A_UINT64,
		/// <summary>
		/// 64 Bit signed
		/// </summary>
		[Description("64 Bit signed")]
		A_INT64,
		/// <summary>
		/// Not known (-1, as the A2L enums mark it)
		/// </summary>
		Unknown = -1,
	};
	/// <summary>
	/// Designators in autosar-like A2L files.
	/// </summary>
	public enum PGMMode
	{
		/// <summary>
		/// Flash uploads using absolute access.
		/// </summary>
		ABSOLUTE,
		/// <summary>
		/// Flash uploads using functional access.
		/// </summary>
		FUNCTIONAL,
		/// <summary>
		/// Flash upload using absolute or functional access.
		/// </summary>
		ABSOLUTE_AND_FUNCTIONAL
	};
	/// <summary>
	/// Report the readability of A2L_FLOAT32_IEEE data type.
	/// </summary>
	public enum Readability
	{
		/// <summary>
		/// IF_DATA entry is declared for randomly readable bytes.
		/// </summary>
		RANDOMLY_READABLE,
		/// <summary>
		/// IDescribes bytes only readable in defined order.
		/// </summary>
		LIMITED_READABLE,
		/// <summary>
		/// IF_DATA entry is declared for non-readable bytes.
		/// </summary>
		NOT_READABLE,
	};
	/// <summary>
	/// Checksum types according ACKZ definitions
	/// </summary>
	public enum CalcChecksumType : byte
	{
		/// <summary>
		/// The values are explicit byte codes from 0x01 to 0x09 plus 0xff; keep them when adding
		/// entries.
		/// </summary>
		ADD_11 = 0x01,        /* Arbitrary 8 bit values */
		ADD_12 = 0x02,        /* 8 bit values - limited to start address odd, word length even ~ PAG_RR_ADD_24_EDC_16 */
		ADD_14 = 0x03,        /* 8 bit values - limited to start address odd, word length even */
		ADD_22 = 0x04,        /* 16 bit values - limited to address even */
		ADD_24 = 0x05,        /* 16 bit values - limited to address even */
		ADD_44 = 0x06,        /* 32 bit values - limited to address even */
		CRC_16 = 0x07,        /* 31 */
		CRC_16_CITT = 0x08,	  /* 32 */
		CRC_32 = 0x09,        /* 33 */
		USER_DEFINED = 0xff,  /* See function of ECU program documentation */
	};
	/// <summary>
	/// PAGE properties of the CHARACTERISTIC MODULE RecordLayout declaration.
	/// See chapter 4.13 Paging, very useful ...
	/// </summary>
	[Flags]
	public enum PAGProperties
	{
		/// <summary>
		/// Only one flag is defined, so any nonzero value means freeze is supported.
		/// </summary>
		NONE = 0x00,
		FREEZE_SUPPORTED = 0x01,
	};
}
