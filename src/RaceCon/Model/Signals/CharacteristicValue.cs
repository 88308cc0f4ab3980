using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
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

            private bool IsGrid => mOwner.Type == RaceCon.A2L.A2LCharacteristicType.CURVE || mOwner.Type == RaceCon.A2L.A2LCharacteristicType.MAP
                || mOwner.Type == RaceCon.A2L.A2LCharacteristicType.CUBOID;

            /// <summary>Values as getValues gives them (a number, an array or the cells of a curve or map), in the order they are held.</summary>
            internal static double[] toFlat(object values)
            {
                switch (values)
                {
                    case double[] array:
                        return array;
                    case double[,,] cells:
                        var flat = new List<double>(cells.Length);
                        for (int z = 0; z < cells.GetLength(2); z++)
                        {
                            for (int y = 0; y < cells.GetLength(1); y++)
                            {
                                for (int x = 0; x < cells.GetLength(0); x++)
                                {
                                    flat.Add(cells[x, y, z]);
                                }
                            }
                        }
                        return flat.ToArray();
                    default:
                        return new[] { Convert.ToDouble(values, CultureInfo.InvariantCulture) };
                }
            }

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
                    values = points.Select(p => values[p.Y * Math.Max(1, mXAxis.Length) + p.X]).ToArray();
                }
                else if (type == ValueRequestType.FncValues && IsGrid && values.Length > 0)
                {
                    // Curves and maps come as cells [x, y, 0]; x runs fastest in the held values.
                    int columns = mXAxis.Length > 0 && values.Length % mXAxis.Length == 0 ? mXAxis.Length : values.Length;
                    var cells = new double[columns, values.Length / columns, 1];
                    for (int i = 0; i < values.Length; i++)
                    {
                        cells[i % columns, i / columns, 0] = values[i];
                    }
                    return cells;
                }
                return type == ValueRequestType.FncValues && (IsScalar || points?.Count == 1) && values.Length > 0 ? values[0] : values;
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
                        values = toFlat(cells);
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

            /// <summary>
            /// Physical values from a data file's entries: numbers as they stand, texts through the
            /// verbal table of <paramref name="compuMethod"/> (whose raw value is its physical one).
            /// </summary>
            public static double[] convertToDouble(RaceCon.A2L.A2LCompuMethod compuMethod, object[] values) =>
                values.Select(value => value is string text && compuMethod is A2LCompuMethodVerbal verbal
                    ? verbal.ToRaw(text) : Convert.ToDouble(value, CultureInfo.InvariantCulture)).ToArray();

            /// <summary>A curve's or map's values [x, y, 0], row by row as the values are held (x = column).</summary>
            public static double[] convertToDouble(RaceCon.A2L.A2LCompuMethod compuMethod, object[,,] values)
            {
                var rows = new List<object>();
                for (int y = 0; y < values.GetLength(1); y++)
                {
                    for (int x = 0; x < values.GetLength(0); x++)
                    {
                        rows.Add(values[x, y, 0]);
                    }
                }
                return convertToDouble(compuMethod, rows.ToArray());
            }

            /// <summary>Drops the values read so far; the next read takes them from the memory image again.</summary>
            internal void reload() => mFncValues = null;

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

            /// <summary>
            /// Formats a raw value as a control shows it: physical (rounded to the decimal places,
            /// a verbal conversion's text), raw decimal, hexadecimal or binary (as wide as the data
            /// type; floating point values as their bit pattern). doubleValue is the value in that form.
            /// </summary>
            public static void toRoundedFormattedString(double rawValue, RaceCon.A2L.DataTypes dataType, RaceCon.A2L.A2LCompuMethod method,
                ValueObjectType dataFormat, int decimalPlaces, out double doubleValue, out string stringValue)
            {
                var verbal = method as A2LCompuMethodVerbal;
                doubleValue = rawValue;
                if (double.IsNaN(rawValue))
                {
                    stringValue = rawValue.ToString();
                    return;
                }
                switch (dataFormat)
                {
                    case ValueObjectType.Physical:
                        if (verbal != null)
                        {
                            stringValue = verbal.ToPhysical((long)rawValue);
                            break;
                        }
                        doubleValue = RaceCon.Common.Conversion.round(method.ToPhysical(rawValue), decimalPlaces);
                        stringValue = doubleValue.ToString("F" + decimalPlaces);
                        break;
                    case ValueObjectType.Decimal:
                        stringValue = isFloat(dataType) ? rawValue.ToString() : ((long)rawValue).ToString();
                        break;
                    case ValueObjectType.Hex:
                        stringValue = RaceCon.Common.Conversion.toHex(bitPattern(rawValue, dataType), RaceCon.A2L.A2LExtensions.GetDataWidthInBits(dataType) / 4);
                        break;
                    case ValueObjectType.Binary:
                        stringValue = RaceCon.Common.Conversion.toBinary((ulong)bitPattern(rawValue, dataType), (uint)RaceCon.A2L.A2LExtensions.GetDataWidthInBits(dataType));
                        break;
                    default:
                        throw new NotSupportedException($"unsupported: {dataFormat}");
                }
            }

            /// <summary>
            /// Reads a value a user typed in the given form (physical, raw decimal, hexadecimal with
            /// or without 0x, binary; a verbal conversion's text) into the value in that form, its
            /// physical and its raw value; NaN where the text gives none. Hex and binary text that
            /// does not fit the data type throws.
            /// </summary>
            public static void ParseEditedString(string editText, RaceCon.A2L.DataTypes dataType, RaceCon.A2L.A2LCompuMethod method,
                ValueObjectType dataFormat, int decimalPlaces, out double doubleValue, out double phyDoubleValue, out double rawDoubleValue)
            {
                var verbal = method as A2LCompuMethodVerbal;
                phyDoubleValue = rawDoubleValue = double.NaN;
                switch (dataFormat)
                {
                    case ValueObjectType.Physical:
                        if (verbal != null && verbal.VerbsDict.ContainsValue(editText))
                        {
                            doubleValue = rawDoubleValue = verbal.ToRaw(editText);
                            phyDoubleValue = rawDoubleValue;
                            return;
                        }
                        if (!double.TryParse(editText, NumberStyles.Any, CultureInfo.CurrentCulture, out doubleValue))
                        {
                            doubleValue = double.NaN;
                            return;
                        }
                        phyDoubleValue = doubleValue;
                        rawDoubleValue = method.ToRaw(doubleValue, isFloat(dataType));
                        return;
                    case ValueObjectType.Decimal:
                        if (!double.TryParse(editText, NumberStyles.Any, CultureInfo.CurrentCulture, out doubleValue))
                        {
                            doubleValue = double.NaN;
                            return;
                        }
                        break;
                    case ValueObjectType.Hex:
                        if (editText.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                        {
                            editText = editText.Substring(2);
                        }
                        doubleValue = fromBitPattern(editText, 16, dataType);
                        break;
                    case ValueObjectType.Binary:
                        doubleValue = fromBitPattern(editText, 2, dataType);
                        break;
                    default:
                        throw new NotSupportedException($"unsupported: {dataFormat}");
                }
                rawDoubleValue = doubleValue;
                phyDoubleValue = method.ToPhysical(doubleValue);
            }

            private static bool isFloat(RaceCon.A2L.DataTypes dataType) =>
                dataType == RaceCon.A2L.DataTypes.FLOAT32 || dataType == RaceCon.A2L.DataTypes.FLOAT64;

            private static long bitPattern(double rawValue, RaceCon.A2L.DataTypes dataType)
            {
                switch (dataType)
                {
                    case RaceCon.A2L.DataTypes.FLOAT32: return BitConverter.ToUInt32(BitConverter.GetBytes((float)rawValue), 0);
                    case RaceCon.A2L.DataTypes.FLOAT64: return BitConverter.DoubleToInt64Bits(rawValue);
                    default:
                        int bits = RaceCon.A2L.A2LExtensions.GetDataWidthInBits(dataType);
                        return bits == 64 ? (long)rawValue : (long)rawValue & ((1L << bits) - 1);
                }
            }

            private static double fromBitPattern(string text, int numberBase, RaceCon.A2L.DataTypes dataType)
            {
                switch (dataType)
                {
                    case RaceCon.A2L.DataTypes.BYTE: return Convert.ToByte(text, numberBase);
                    case RaceCon.A2L.DataTypes.SBYTE: return Convert.ToSByte(text, numberBase);
                    case RaceCon.A2L.DataTypes.WORD: return Convert.ToUInt16(text, numberBase);
                    case RaceCon.A2L.DataTypes.SWORD: return Convert.ToInt16(text, numberBase);
                    case RaceCon.A2L.DataTypes.LONG: return Convert.ToUInt32(text, numberBase);
                    case RaceCon.A2L.DataTypes.SLONG: return Convert.ToInt32(text, numberBase);
                    case RaceCon.A2L.DataTypes.A_UINT64: return Convert.ToUInt64(text, numberBase);
                    case RaceCon.A2L.DataTypes.A_INT64: return Convert.ToInt64(text, numberBase);
                    case RaceCon.A2L.DataTypes.FLOAT32: return BitConverter.ToSingle(BitConverter.GetBytes(Convert.ToUInt32(text, numberBase)), 0);
                    case RaceCon.A2L.DataTypes.FLOAT64: return BitConverter.Int64BitsToDouble(Convert.ToInt64(text, numberBase));
                    default: throw new NotSupportedException(dataType.ToString());
                }
            }

            public override string ToString()
            {
                object value = getValues(ValueObjectFormat.Physical, ValueRequestType.FncValues);
                return value is double[] || value is double[,,]
                    ? string.Join("; ", toFlat(value).Select(v => v.ToString(CultureInfo.InvariantCulture)))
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
}
