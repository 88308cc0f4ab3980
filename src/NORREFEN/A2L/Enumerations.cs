using System;
using System.ComponentModel;

namespace NORREFEN.A2L
{
	#region Address

	/// <summary>
	/// Describe the data location in the memory.
	/// </summary>
	[Serializable]
	public enum AddressLocations
	{
		/// <summary>
		/// Address location is intern.
		/// </summary>
		Intern,
		/// <summary>
		/// Address location is extern.
		/// </summary>
		Extern
	}

	/// <summary>
	/// Defines the type of the address.
	/// </summary>
	[Serializable]
	public enum AddressTypes
	{
		/// <summary>
		/// 1 byte pointer.
		/// </summary>
		[Description("1 Byte Pointer")]
		PByte,
		/// <summary>
		/// 2 byte pointer.
		/// </summary>
		[Description("2 Byte Pointer")]
		PWord,
		/// <summary>
		/// 4 byte pointer.
		/// </summary>
		[Description("4 Byte Pointer")]
		PLong,
		/// <summary>
		/// 4 byte.
		/// </summary>
		Direct
	}

	#endregion

	#region Axis, Characteristic

	/// <summary>
	/// Defines the type of the dimension.
	/// </summary>
	[Serializable]
	public enum AxisDescriptionTypes
	{
		/// <summary>
		/// Standard axis.
		/// </summary>
		[Description("Standard Axis")]
		StandardAxis,
		/// <summary>
		/// Fixed axis.
		/// </summary>
		[Description("Fixed Axis")]
		FixedAxis,
		/// <summary>
		/// Group axis.
		/// </summary>
		[Description("Group Axis")]
		GroupAxis,
		/// <summary>
		/// Rescale axis.
		/// </summary>
		[Description("Rescale Axis")]
		RescaleAxis,
		/// <summary>
		/// Curve axis.
		/// </summary>
		[Description("Curve Axis")]
		CurveAxis
	}

	/// <summary>
	/// Describes the order of the bytes.
	/// </summary>
	[Serializable]
	public enum ByteOrders
	{
		/// <summary>
		/// Little endian.
		/// </summary>
		[Description("Little Endian")]
		LittleEndian,
		/// <summary>
		/// Big endian.
		/// </summary>
		[Description("Big Endian")]
		BigEndian
	}
	
	/// <summary>
	/// Defines the calibration access.
	/// </summary>
	[Serializable]
	public enum CalibrationAccesses
	{
		/// <summary>
		/// Characteristic can be calibrated.
		/// </summary>
		Calibration,
		/// <summary>
		/// The value of the characteristic only can be read and not changed.
		/// </summary>
		[Description("No Calibration")]
		NoCalibration,
		/// <summary>
		/// Data is handled as dummy in the MCD-System.
		/// </summary>
		[Description("Not In MCD System")]
		NotInMcdSystem,
		/// <summary>
		/// No calibration is allowed in online mode but calibration is with the help from the description file alloxed.
		/// </summary>
		[Description("Offline Calibration")]
		OfflineCalibration
	}

	/// <summary>
	/// Describes the type of the characteristics.
	/// </summary>
	[Serializable]
	public enum CharacteristicTypes
	{
		/// <summary>
		/// The members have no explicit values, so they count from 0 in the order listed.
		/// Reordering them changes the stored numbers.
		/// </summary>
		Value,
		Curve,
		Map,
		Cuboid,
		ValueBlock,
		/// <summary>
		/// ASCII has the value 5.
		/// </summary>
		ASCII,
		CurveByPoints
	}

	/// <summary>
	/// Types of conversion.
	/// </summary>
	[Serializable]
	public enum ConversionTypes
	{
		/// <summary>
		/// This conversion calculates the axis break values of curve and map by an intermediate function.
		/// </summary>
		[Description("Table Interpolation")]
		TableInterpolation,
		/// <summary>
		/// This conversion calculates the axis break values of curve and map by an intermediate function.
		/// </summary>
		[Description("Table No Interpolation")]
		TableNoInterpolation,
		/// <summary>
		/// This conversion calculates the axis break values of curve and map by an intermediate function.
		/// </summary>
		[Description("Table Verbal")]
		TableVerbal,
		/// <summary>
		/// Rational function.
		/// </summary>
		[Description("Rational Function")]
		RationalFunction,
		/// <summary>
		/// Formula with a additional inverse formula.
		/// </summary>
		Formula
	}

	#endregion

	#region Measurements

	/// <summary>
	/// Gives additional information of the measurement.
	/// </summary>
	[Serializable]
	public enum IndexModes
	{
		/// <summary>
		/// Axis points/axis values are ordered in column direction.
		/// </summary>
		[Description("Column Direction")]
		ColumnDirection,
		/// <summary>
		/// Axis points/axis values are ordered in row direction.
		/// </summary>
		[Description("Row Direction")]
		RowDirection,
		/// <summary>
		/// Alternate with x.
		/// </summary>
		[Description("Alternate With X")]
		AlternateWithX,
		/// <summary>
		/// Alternate with y.
		/// </summary>
		[Description("Alternate With Y")]
		AlternateWithY,
		/// <summary>
		/// Curves are alternating.
		/// </summary>
		[Description("Alternate Curves")]
		AlternateCurves
	}

	#endregion

	#region Others

	/// <summary>
	/// Order of the axis values.
	/// </summary>
	[Serializable]
	public enum IndexOrders
	{
		/// <summary>
		/// axis points in ascending order.
		/// </summary>
		IndexIncrease,
		/// <summary>
		/// axis points in descending order.
		/// </summary>
		IndexDecrease
	}

	/// <summary>
	/// Monotony of axis points.
	/// </summary>
	[Serializable]
	public enum Monotonies
	{
		/// <summary>
		/// values are increasing.
		/// </summary>
		MonotonyIncrease,
		/// <summary>
		/// values are decreasing.
		/// </summary>
		MonotonyDescrease,
		/// <summary>
		/// values are strictly increasing.
		/// </summary>
		StrictIncrease,
		/// <summary>
		/// values are strictly decreasing.
		/// </summary>
		StrictDecrease
	}

	#endregion

	#region Scaling, Compu Method

	/// <summary>
	/// Gets and sets the scaling units.
	/// </summary>
	[Serializable]
	public enum ScalingUnits
	{
		/// <summary>
		/// Second.
		/// </summary>
		SecondQuestionMark = 0,	// ?s
		/// <summary>
		/// 10 seconds.
		/// </summary>
		Seconds10QuestionMark = 1,	// ?ss
		/// <summary>
		/// 100 seconds.
		/// </summary>
		Seconds100QuestionMark = 2,	// ?sss
		/// <summary>
		/// Millisecond.
		/// </summary>
		Millisecond = 3,
		/// <summary>
		/// 10 millisecond.
		/// </summary>
		Milliseconds10 = 4,
		/// <summary>
		/// 100 millisecond.
		/// </summary>
		Milliseconds100 = 5,
		/// <summary>
		/// Second.
		/// </summary>
		Second = 6,
		/// <summary>
		/// 10 seconds.
		/// </summary>
		Seconds10 = 7,
		/// <summary>
		/// Minute.
		/// </summary>
		Minute = 8,
		/// <summary>
		/// Hour.
		/// </summary>
		Hour = 9,
		/// <summary>
		/// Day.
		/// </summary>
		Day = 10,
		/// <summary>
		/// 0-359 degree.
		/// </summary>
		AngularDegrees = 100,
		/// <summary>
		/// 0-359 degree.
		/// </summary>
		Revolution360Degrees = 101,
		/// <summary>
		/// 0-719 degree.
		/// </summary>
		Cycle720Degrees = 102,
		/// <summary>
		/// cylinder segment.
		/// </summary>
		CylinderSegment = 103,
		/// <summary>
		/// frame available.
		/// </summary>
		FrameAvailable = 998,
		/// <summary>
		/// Only if new value.
		/// </summary>
		IfNewValue = 999,
		/// <summary>
		/// No unit.
		/// </summary>
		None = 1000
	}

	/// <summary>
	/// Gets and sets the group type.
	/// </summary>
	[Serializable]
	public enum UnitTypes
	{
		/// <summary>
		/// Base unit or a unit composed from seven SI-base units.
		/// </summary>
		ExtendedSI,
		/// <summary>
		/// Derived unit.
		/// </summary>
		Derived
	}

	/// <summary>
	/// Gives the naming of the respective variants.
	/// </summary>
	[Serializable]
	public enum VariantExtensionFormats
	{
		/// <summary>
		/// 1,2,3
		/// </summary>
		Numeric,
		/// <summary>
		/// A,B,C
		/// </summary>
		Alpha,
	}

	#endregion
}
