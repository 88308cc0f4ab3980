// Enumerations of the NORREFEN measurement controls library (NORREFEN.Ixdalin.Controls).
namespace NORREFEN.Ixdalin.Controls
{
    /// <summary>How a control formats the value it shows and which form of the value an edit asks for.</summary>
    public enum ValueObjectTypes
    {
        // Numbered as the model's ValueObjectType (Physical, Decimal, Hex, Binary, Ascii), which the
        // measurement controls cast to these (NORREFENBase.getDisplayFormat maps them back).
        PHYS = 0, RAW = 1, BIT = 3, UNDEFINED = 4, NUM, Double, Numeric, Text,
        Physical = PHYS, PHYSICAL = PHYS,
    }

    /// <summary>The measurement state a control shows; the state colours its frame.</summary>
    public enum MeasurementStateTypes { None, Valid, Invalid, Disconnected, Red, NotInit, SampleContinue, NoMeasurement, eStandard, eMeasurementRunning }

    /// <summary>Which value of a characteristic a control asks its owner for.</summary>
    public enum ValueRequestTypes { Default, Physical, Raw, XIndex, YIndex }

    /// <summary>Axes of a characteristic curve or map.</summary>
    public enum AxisTypes { X, Y, XAxis = X }

    /// <summary>Which limits an edited value crosses.</summary>
    public enum ViolationType { None, SoftLimit, HardLimit, Both, Soft = SoftLimit, SoftLimits = SoftLimit, HardSoftLimit = Both }

    /// <summary>Arrow shown beside an edited value against its reference value.</summary>
    public enum ReferenceIndicator { None, Up, Down, NoIndicator = None, TopArrow = Up, BottomArrow = Down }

    public enum AxisOrders { Normal, Reverse }
    public enum AxisStates { Normal, Editable, ReadOnly, Fix, Locked, Dependent }
    public enum ValueStyles { Line, Arrow }
    public enum RotateTypes { None, Rotate90, Rotate180, Rotate270 }
    public enum AlarmFrontierStyles { Solid, Dashed }
    public enum SegmentShapes { Rectangle, Trapeze }
    public enum OperationPointStyles { None, Cross, Circle }
    public enum NSCSizeMode { Normal, StretchImage, Zoom, CenterImage }
    public enum KnobIndicatorStyles { Pointer, Line, Dot }
    public enum DrawingModes { Normal, Fast }
    public enum ColorSchemes { Default, Yellow }
}
