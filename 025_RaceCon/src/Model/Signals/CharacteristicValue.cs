using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using RaceCon.A2L;
using RaceCon.FunctionLayer.BoxModel;

namespace RaceCon.Model.Signals
{
    public abstract partial class Characteristic
    {
        /// <summary>
        /// The values of a characteristic on one page of the device: function values and axis
        /// points, held raw and converted to physical through the characteristic's conversion.
        /// They are read from the device's memory image on first use and written back by write2ECU.
        /// </summary>
        public class CharacteristicValue
        {
            protected readonly Characteristic mOwner;
            private readonly DevicePage mPage;
            private double[] mFncValues;
            private double[] mXAxis = new double[0];
            private double[] mYAxis = new double[0];

            public CharacteristicValue(Characteristic owner, DevicePage page)
            {
                mOwner = owner;
                mPage = page;
            }

            public DevicePage Page => mPage;

            /// <summary>The characteristic whose value this is.</summary>
            public Characteristic Characteristic => mOwner;

            private bool IsText => mOwner.Type == RaceCon.A2L.A2LCharacteristicType.ASCII;

            private bool IsScalar => mOwner.Type != RaceCon.A2L.A2LCharacteristicType.ASCII && mOwner.Number <= 1
                && (mOwner.Type == RaceCon.A2L.A2LCharacteristicType.VALUE || mOwner.Type == RaceCon.A2L.A2LCharacteristicType.Unknown);

            private int Count => Math.Max(1, (int)mOwner.Number);

            /// <summary>Raw function values, read from the device's memory image when not yet set.</summary>
            private double[] FncValues
            {
                get
                {
                    if (mFncValues == null)
                    {
                        mFncValues = decode(mOwner.getDevice()?.DeviceMemory?.getData(mOwner.getDevice(), mPage, mOwner.Address, mOwner.getSize()))
                            ?? new double[Count];
                    }
                    return mFncValues;
                }
            }

            private double[] rawOf(ValueRequestType type) =>
                type == ValueRequestType.XAxis ? mXAxis : type == ValueRequestType.YAxis ? mYAxis : FncValues;

            private double toPhysical(double raw) => mOwner.getA2LCompuMethod().ToPhysical(raw);

            private double toRaw(double physical) => mOwner.getA2LCompuMethod().ToRaw(physical, isFloat());

            private bool isFloat() => dataType().StartsWith("FLOAT", StringComparison.Ordinal);

            private string dataType() => mOwner.getA2LRecordLayout()?.FncValues.DataType.ToString() ?? "FLOAT64";

            private int elementSize() => Math.Max(1, mOwner.getSize() / Count);

            /// <summary>
            /// The values: a double for a single value, a string for a physical text, else an array
            /// of doubles; with points, only the values at those indices (x = column).
            /// </summary>
            public object getValues(ValueObjectFormat format = ValueObjectFormat.Physical, ValueRequestType type = ValueRequestType.FncValues,
                bool throwNonNumerical = false, IList<Point> points = null)
            {
                double[] raw = rawOf(type);
                if (type == ValueRequestType.XAxisCount)
                {
                    return (double)mXAxis.Length;
                }
                if (type == ValueRequestType.YAxisCount)
                {
                    return (double)mYAxis.Length;
                }
                if (type == ValueRequestType.FncValues && IsText && format == ValueObjectFormat.Physical)
                {
                    if (throwNonNumerical)
                    {
                        throw new InvalidOperationException($"{mOwner.Name} holds text, not numbers.");
                    }
                    return new string(raw.TakeWhile(c => c != 0).Select(c => (char)(byte)c).ToArray());
                }
                double[] values = format != ValueObjectFormat.Raw ? raw.Select(toPhysical).ToArray() : (double[])raw.Clone();
                if (format == ValueObjectFormat.PhysicalFormatted)
                {
                    int decimals = (int)mOwner.getFormatValueDecimalCount();
                    values = values.Select(v => RaceCon.Common.Conversion.round(v, decimals)).ToArray();
                }
                if (points != null)
                {
                    values = points.Select(p => values[p.X]).ToArray();
                }
                return type == ValueRequestType.FncValues && (IsScalar || points?.Count == 1) && values.Length > 0 ? (object)values[0] : values;
            }

            public double[] getAxisPtsX(ValueObjectFormat format) => (double[])getValues(format, ValueRequestType.XAxis);

            public double[] getAxisPtsY(ValueObjectFormat format) => (double[])getValues(format, ValueRequestType.YAxis);

            /// <summary>
            /// Sets values from a number, a text or an array; false when the value is of no usable
            /// kind or doesn't fit. With notify, the characteristic reports the change.
            /// </summary>
            public bool setValues(ValueObjectFormat format, ValueRequestType type, object value, bool notify = true)
            {
                double[] values;
                switch (value)
                {
                    case string text when IsText:
                        values = new double[Count];
                        for (int i = 0; i < text.Length && i < values.Length; i++)
                        {
                            values[i] = (byte)text[i];
                        }
                        format = ValueObjectFormat.Raw;
                        break;
                    case string text:
                        if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double parsed))
                        {
                            return false;
                        }
                        values = new[] { parsed };
                        break;
                    case double[] array:
                        values = (double[])array.Clone();
                        break;
                    case double[,,] cells:
                        values = flatten(cells, v => v);
                        break;
                    case IConvertible single:
                        values = new[] { single.ToDouble(CultureInfo.InvariantCulture) };
                        break;
                    default:
                        return false;
                }
                if (format != ValueObjectFormat.Raw)
                {
                    values = values.Select(toRaw).ToArray();
                }
                switch (type)
                {
                    case ValueRequestType.XAxis:
                        mXAxis = values;
                        break;
                    case ValueRequestType.YAxis:
                        mYAxis = values;
                        break;
                    case ValueRequestType.FncValues:
                        if (values.Length > Count)
                        {
                            return false;
                        }
                        Array.Copy(values, FncValues, values.Length);
                        break;
                    default:
                        return false;
                }
                if (notify)
                {
                    mOwner.changedBoxElementValueNoDB(new BoxElement[] { mOwner });
                }
                return true;
            }

            /// <summary>Sets the first <paramref name="count"/> points of an axis.</summary>
            public bool setAxisPtsValue(ValueObjectFormat format, ValueRequestType type, double[] values, int count)
            {
                if (values == null || count < 0 || count > values.Length)
                {
                    return false;
                }
                return setValues(format, type, values.Take(count).ToArray(), false);
            }

            /// <summary>Moves the raw function value at <paramref name="index"/> by <paramref name="delta"/>.</summary>
            public bool stepRaw(int index, double delta)
            {
                if (index < 0 || index >= FncValues.Length)
                {
                    return false;
                }
                FncValues[index] += delta;
                mOwner.changedBoxElementValueNoDB(new BoxElement[] { mOwner });
                return true;
            }

            /// <summary>Number of x axis points: the columns of a map.</summary>
            public int XCount => mXAxis.Length;

            /// <summary>The raw function values as the device stores them.</summary>
            public byte[] encode()
            {
                int size = elementSize();
                var data = new byte[FncValues.Length * size];
                for (int i = 0; i < FncValues.Length; i++)
                {
                    byte[] item = toBytes(FncValues[i], size);
                    if (mOwner.ByteOrder == RaceCon.A2L.ByteOrders.BigEndian)
                    {
                        Array.Reverse(item);
                    }
                    Array.Copy(item, 0, data, i * size, size);
                }
                return data;
            }

            private byte[] toBytes(double value, int size)
            {
                switch (dataType())
                {
                    case "FLOAT32": return BitConverter.GetBytes((float)value);
                    case "FLOAT64": return BitConverter.GetBytes(value);
                    default: return BitConverter.GetBytes((long)Math.Round(value)).Take(size).ToArray();
                }
            }

            private double[] decode(byte[] data)
            {
                int size = elementSize();
                if (data == null || data.Length < Count * size)
                {
                    return null;
                }
                var values = new double[Count];
                for (int i = 0; i < Count; i++)
                {
                    var item = new byte[size];
                    Array.Copy(data, i * size, item, 0, size);
                    if (mOwner.ByteOrder == RaceCon.A2L.ByteOrders.BigEndian)
                    {
                        Array.Reverse(item);
                    }
                    switch (dataType())
                    {
                        case "BYTE": values[i] = item[0]; break;
                        case "SBYTE": values[i] = (sbyte)item[0]; break;
                        case "WORD": values[i] = BitConverter.ToUInt16(item, 0); break;
                        case "SWORD": values[i] = BitConverter.ToInt16(item, 0); break;
                        case "LONG": values[i] = BitConverter.ToUInt32(item, 0); break;
                        case "SLONG": values[i] = BitConverter.ToInt32(item, 0); break;
                        case "FLOAT32": values[i] = BitConverter.ToSingle(item, 0); break;
                        default: values[i] = BitConverter.ToDouble(item, 0); break;
                    }
                }
                return values;
            }

            /// <summary>The cells of a curve or map ([x, y, z]) in the order the values are held: x runs fastest.</summary>
            private static double[] flatten<T>(T[,,] cells, Func<T, double> convert)
            {
                var values = new List<double>(cells.Length);
                for (int z = 0; z < cells.GetLength(2); z++)
                {
                    for (int y = 0; y < cells.GetLength(1); y++)
                    {
                        for (int x = 0; x < cells.GetLength(0); x++)
                        {
                            values.Add(convert(cells[x, y, z]));
                        }
                    }
                }
                return values.ToArray();
            }

            /// <summary>
            /// Physical values read from a data file as numbers: a text of a verbal conversion
            /// becomes its raw code, another text its number (NaN when it is none).
            /// </summary>
            public static double[] convertToDouble(RaceCon.A2L.A2LCompuMethod method, object[] values) =>
                values?.Select(v => toDouble(method, v)).ToArray() ?? new double[0];

            /// <summary>The cells of a curve or map read from a data file, as numbers in the order the values are held.</summary>
            public static double[] convertToDouble(RaceCon.A2L.A2LCompuMethod method, object[,,] values) =>
                values == null ? new double[0] : flatten(values, v => toDouble(method, v));

            private static double toDouble(RaceCon.A2L.A2LCompuMethod method, object value)
            {
                switch (value)
                {
                    case string text when method is RaceCon.Model.A2LCompuMethodVerbal verbal && verbal.IsRawAvailable(text):
                        return verbal.ToRaw(text);
                    case string text:
                        return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double number) ? number : double.NaN;
                    case null:
                        return double.NaN;
                    default:
                        return Convert.ToDouble(value, CultureInfo.InvariantCulture);
                }
            }

            /// <summary>
            /// A raw value as the controls show it: physical (verbal conversions give their text),
            /// raw, hex or binary of the data type's width; the number is the physical value
            /// (raw for a verbal conversion).
            /// </summary>
            public static void toRoundedFormattedString(double rawValue, RaceCon.A2L.DataTypes dataType, RaceCon.A2L.A2LCompuMethod method,
                ValueObjectType dataFormat, int decimalPlaces, out double doubleValue, out string stringValue)
            {
                var verbal = method as RaceCon.Model.A2LCompuMethodVerbal;
                doubleValue = double.IsNaN(rawValue) || verbal != null ? rawValue : method.ToPhysical(rawValue);
                if (double.IsNaN(rawValue))
                {
                    stringValue = rawValue.ToString(CultureInfo.CurrentCulture);
                    return;
                }
                switch (dataFormat)
                {
                    case ValueObjectType.Physical:
                        stringValue = verbal != null ? verbal.ToPhysical((long)rawValue)
                            : RaceCon.Common.Conversion.round(doubleValue, decimalPlaces).ToString("F" + decimalPlaces, CultureInfo.CurrentCulture);
                        break;
                    case ValueObjectType.Decimal:
                        stringValue = ((long)rawValue).ToString(CultureInfo.CurrentCulture);
                        break;
                    case ValueObjectType.Hex:
                        stringValue = RaceCon.Common.Conversion.toHex(bitsOf(rawValue, dataType), dataType.GetDataWidthInBits() / 4);
                        break;
                    case ValueObjectType.Binary:
                        stringValue = RaceCon.Common.Conversion.toBinary((ulong)bitsOf(rawValue, dataType), (uint)dataType.GetDataWidthInBits());
                        break;
                    default:
                        throw new NotSupportedException($"unsupported: {dataFormat}");
                }
            }

            /// <summary>The bits a raw value has in the data type: floats give their IEEE pattern.</summary>
            private static long bitsOf(double rawValue, RaceCon.A2L.DataTypes dataType)
            {
                switch (dataType)
                {
                    case RaceCon.A2L.DataTypes.FLOAT32:
                        return (uint)BitConverter.ToInt32(BitConverter.GetBytes((float)rawValue), 0);
                    case RaceCon.A2L.DataTypes.FLOAT64:
                        return BitConverter.DoubleToInt64Bits(rawValue);
                    default:
                        long bits = (long)rawValue;
                        int width = dataType.GetDataWidthInBits();
                        return width < 64 ? bits & ((1L << width) - 1) : bits;
                }
            }

            /// <summary>
            /// Reads a value typed into a control in the given format: the value as typed, the
            /// physical and the raw value (NaN where the text is no number). A verbal conversion's
            /// text gives its raw code; hex and binary texts give the data type's bits.
            /// </summary>
            public static void ParseEditedString(string editText, RaceCon.A2L.DataTypes dataType, RaceCon.A2L.A2LCompuMethod method,
                ValueObjectType dataFormat, int decimalPlaces, out double doubleValue, out double phyDoubleValue, out double rawDoubleValue)
            {
                var verbal = method as RaceCon.Model.A2LCompuMethodVerbal;
                string text = (editText ?? string.Empty).Trim();
                switch (dataFormat)
                {
                    case ValueObjectType.Physical:
                    case ValueObjectType.Decimal:
                        if (!double.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out doubleValue))
                        {
                            doubleValue = double.NaN;
                        }
                        break;
                    case ValueObjectType.Hex:
                    case ValueObjectType.Binary:
                        int numberBase = dataFormat == ValueObjectType.Hex ? 16 : 2;
                        if (numberBase == 16 && text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                        {
                            text = text.Substring(2);
                        }
                        long bits = Convert.ToInt64(text, numberBase);
                        doubleValue = dataType == RaceCon.A2L.DataTypes.FLOAT32 ? BitConverter.ToSingle(BitConverter.GetBytes((int)bits), 0)
                            : dataType == RaceCon.A2L.DataTypes.FLOAT64 ? BitConverter.Int64BitsToDouble(bits)
                            : signedOf(bits, dataType);
                        break;
                    default:
                        throw new NotSupportedException($"unsupported: {dataFormat}");
                }
                if (verbal != null)
                {
                    if (verbal.IsRawAvailable(editText))
                    {
                        doubleValue = verbal.ToRaw(editText);
                    }
                    phyDoubleValue = doubleValue;
                    rawDoubleValue = doubleValue;
                }
                else if (dataFormat == ValueObjectType.Physical)
                {
                    phyDoubleValue = doubleValue;
                    rawDoubleValue = double.IsNaN(doubleValue) || double.IsInfinity(doubleValue) ? doubleValue
                        : method.ToRaw(doubleValue, dataType == RaceCon.A2L.DataTypes.FLOAT32 || dataType == RaceCon.A2L.DataTypes.FLOAT64);
                }
                else
                {
                    rawDoubleValue = doubleValue;
                    phyDoubleValue = double.IsNaN(doubleValue) ? doubleValue : method.ToPhysical(doubleValue);
                }
            }

            /// <summary>Bits of a signed data type read back as its (negative) number.</summary>
            private static double signedOf(long bits, RaceCon.A2L.DataTypes dataType)
            {
                switch (dataType)
                {
                    case RaceCon.A2L.DataTypes.SBYTE: return (sbyte)bits;
                    case RaceCon.A2L.DataTypes.SWORD: return (short)bits;
                    case RaceCon.A2L.DataTypes.SLONG: return (int)bits;
                    default: return bits;
                }
            }

            public override string ToString()
            {
                object value = getValues(ValueObjectFormat.Physical, ValueRequestType.FncValues);
                return value is double[] array
                    ? string.Join("; ", array.Select(v => v.ToString(CultureInfo.InvariantCulture)))
                    : Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>Data type of the values, as the record layout gives it (FLOAT64 without one).</summary>
        [System.Xml.Serialization.XmlIgnore, System.ComponentModel.Browsable(false)]
        public virtual RaceCon.A2L.DataTypes DataType
        {
            get => getA2LRecordLayout()?.FncValues.DataType ?? RaceCon.A2L.DataTypes.FLOAT64;
            set { }
        }

        private CharacteristicValue mValueWP;
        private CharacteristicValue mValueRP;

        /// <summary>The values on the device's working page.</summary>
        [System.Xml.Serialization.XmlIgnore, System.ComponentModel.Browsable(false)]
        public CharacteristicValue ValueWP => mValueWP ?? (mValueWP = new global::RaceCon.Model.Signals.ValueWP(this));

        /// <summary>The values on the device's reference page.</summary>
        [System.Xml.Serialization.XmlIgnore, System.ComponentModel.Browsable(false)]
        public CharacteristicValue ValueRP => mValueRP ?? (mValueRP = new CharacteristicValue(this, DevicePage.RefPage));

        [System.Xml.Serialization.XmlIgnore, System.ComponentModel.Browsable(false)]
        public CharacteristicValue CurrentValue => ValueWP;

        [System.Xml.Serialization.XmlIgnore, System.ComponentModel.Browsable(false)]
        public CharacteristicValue RefValue => ValueRP;

        /// <summary>
        /// Writes the working-page values into the device's memory image; false when the device
        /// has no image or the address lies outside it.
        /// </summary>
        public virtual bool write2ECU(IList<Point> points = null)
        {
            DeviceMemory memory = getDevice()?.DeviceMemory;
            return !isReadOnly() && memory != null && memory.setData(DevicePage.WorkPage, Address, ValueWP.encode());
        }

        public virtual bool writeValue(double value, ValueObjectFormat format) =>
            ValueWP.setValues(format, ValueRequestType.FncValues, value) && write2ECU();

        public virtual bool writeValue(string value) =>
            ValueWP.setValues(ValueObjectFormat.Physical, ValueRequestType.FncValues, value) && write2ECU();

        public bool writePhysicalValue(double value) => writeValue(value, ValueObjectFormat.Physical);

        /// <summary>Physical step of one raw count: the step size of the description where it gives one.</summary>
        public double getIncrements()
        {
            if (StepSize > 0.0)
            {
                return StepSize;
            }
            var method = getA2LCompuMethod();
            return Math.Abs(method.ToPhysical(1.0) - method.ToPhysical(0.0));
        }

        /// <summary>Steps a single value or a value block's first value one raw count up or down and writes it.</summary>
        public bool IncDecRawValueAndWrite(bool increase) => IncDecRawValueAndWrite(increase, -1, -1);

        /// <summary>
        /// Steps the raw value at a column (and row, for a map) one count up or down and writes
        /// it; -1 for both is the single value.
        /// </summary>
        public bool IncDecRawValueAndWrite(bool increase, int column, int row)
        {
            int index = row < 0 ? Math.Max(0, column) : row * Math.Max(1, ValueWP.XCount) + Math.Max(0, column);
            return !isReadOnly() && ValueWP.stepRaw(index, increase ? 1.0 : -1.0)
                && write2ECU(new List<Point> { new Point(Math.Max(0, column), Math.Max(0, row)) });
        }

        /// <summary>Whether the device's memory image holds the characteristic's data.</summary>
        public bool isDataValid() => getDevice()?.DeviceMemory?.isDataValid(Address) ?? false;
    }

    /// <summary>The values of a characteristic on the device's working page.</summary>
    public class ValueWP : Characteristic.CharacteristicValue
    {
        public ValueWP(Characteristic owner) : base(owner, DevicePage.WorkPage)
        {
        }
    }

    /// <summary>
    /// The points of a shared axis (an AXIS_PTS entry of the description) on one page of a
    /// device: set physical or raw, they are written into the device's memory image at the
    /// axis's address, in the data type and byte order its record layout gives.
    /// </summary>
    public class AxisValue
    {
        private readonly Devices.Device mDevice;
        private readonly A2LAxisPts mAxisPts;
        private readonly DevicePage mPage;

        public AxisValue(Devices.Device device, A2LAxisPts axisPts, DevicePage page)
        {
            mDevice = device;
            mAxisPts = axisPts;
            mPage = page;
        }

        /// <summary>Writes the points; false when there are more than the axis holds or the device has no image there.</summary>
        public bool setValues(double[] values, ValueObjectFormat format)
        {
            DeviceMemory memory = mDevice?.DeviceMemory;
            if (values == null || memory == null || mAxisPts.Readonly || values.Length > mAxisPts.MaxAxisPts)
            {
                return false;
            }
            DataTypes type = mAxisPts.RefRecordLayout?.AxisPtsX.DataType ?? DataTypes.FLOAT64;
            int size = type.GetDataWidthInBytes();
            var data = new byte[values.Length * size];
            for (int i = 0; i < values.Length; i++)
            {
                double raw = format == ValueObjectFormat.Raw ? values[i] : (mAxisPts.RefCompuMethod ?? A2LCompuMethod.Default)
                    .ToRaw(values[i], type == DataTypes.FLOAT32 || type == DataTypes.FLOAT64);
                byte[] item = type == DataTypes.FLOAT32 ? BitConverter.GetBytes((float)raw)
                    : type == DataTypes.FLOAT64 ? BitConverter.GetBytes(raw)
                    : BitConverter.GetBytes((long)Math.Round(raw)).Take(size).ToArray();
                if (mAxisPts.ByteOrder == ByteOrders.BigEndian)
                {
                    Array.Reverse(item);
                }
                Array.Copy(item, 0, data, i * size, size);
            }
            return memory.setData(mPage, mDevice.BuildDeviceAddress(mAxisPts.Address), data);
        }
    }
}
