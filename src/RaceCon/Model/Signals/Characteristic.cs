using System;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using RaceCon.A2L;
using RaceCon.Common;
using RaceCon.Model.Devices;

namespace RaceCon.Model.Signals
{
    using A2LAnnotation = RaceCon.A2L.A2LAnnotation;
    using A2LAxisDescription = RaceCon.A2L.A2LAxisDescription;
    using A2LCharacteristic = RaceCon.A2L.A2LCharacteristic;
    using A2LCompuMethod = RaceCon.A2L.A2LCompuMethod;

    /// <summary>
    /// A calibration item of a device: a value, value block, curve or map described by an entry
    /// of the device's description file and stored in the device's calibration memory.
    /// </summary>
    public abstract partial class Characteristic : MeasuredSource, IDragDropCharacteristicType
    {
        protected string mA2LName = string.Empty;
        protected A2LCompuMethod mA2LCompuMethod;
        private byte[] mAdaptiveData;

        protected Characteristic()
        {
        }

        /// <summary>Name of the characteristic in the device's description file.</summary>
        [Browsable(false)]
        public string A2LName
        {
            get => mA2LName;
            set => mA2LName = value ?? string.Empty;
        }

        [XmlIgnore]
        public override string Name
        {
            get => mA2LName;
            set { }
        }

        /// <summary>The description entry; null when the device's description has none.</summary>
        public A2LCharacteristic getA2LCharacteristic() => getDevice()?.getA2LCharacteristic(mA2LName);

        /// <summary>The annotations the device's description gives the characteristic.</summary>
        public A2LAnnotation[] getAnnotations() => getDevice()?.GetA2LAnnotations(mA2LName) ?? Array.Empty<A2LAnnotation>();

        public virtual A2LCompuMethod getA2LCompuMethod()
        {
            if (mA2LCompuMethod != null)
            {
                return mA2LCompuMethod;
            }
            return getA2LCharacteristic()?.RefCompuMethod ?? A2LCompuMethod.Default;
        }

        /// <summary>The description of an axis (0: X, 1: Y); null when the characteristic has no such axis.</summary>
        public A2LAxisDescription getAxisDescription(int index)
        {
            A2LAxisDescription[] axes = getA2LCharacteristic()?.AxisDescription;
            return axes != null && index >= 0 && index < axes.Length ? axes[index] : null;
        }

        /// <summary>
        /// The channel of the device that measures an axis's input quantity (0: X, 1: Y); null for
        /// an axis without one.
        /// </summary>
        public Channel getAxisChannel(int index)
        {
            string input = getAxisDescription(index)?.Measurement;
            return string.IsNullOrEmpty(input) || input == A2LAxisDescription.NoInputQuantity
                ? null
                : getDevice()?.getBoxElementList<ChannelA2L>().Find(c => c.A2LName == input);
        }

        /// <summary>
        /// Physical step of one raw count of an axis (0: X, 1: Y): the axis step kept with the
        /// project where set, else that of the axis's conversion.
        /// </summary>
        public double getIncrements(int axis)
        {
            double set = axis == 0 ? StepSizeX : StepSizeY;
            if (set > 0.0)
            {
                return set;
            }
            A2LCompuMethod method = getAxisDescription(axis)?.RefCompuMethod ?? A2LCompuMethod.Default;
            return Math.Abs(method.ToPhysical(1.0) - method.ToPhysical(0.0));
        }

        /// <summary>How the characteristic is dragged onto measurement pages, by its description type.</summary>
        public DragType getDragType()
        {
            switch (Type)
            {
                case A2LCharacteristicType.ASCII:
                    return DragType.String;
                case A2LCharacteristicType.VAL_BLK:
                    return DragType.ValueBlock;
                case A2LCharacteristicType.CURVE:
                    return DragType.Curve;
                case A2LCharacteristicType.MAP:
                    return DragType.Map;
                case A2LCharacteristicType.CUBOID:
                case A2LCharacteristicType.CUBE_4:
                case A2LCharacteristicType.CUBE_5:
                    return DragType.Cuboid;
                default:
                    return DragType.SingleValue;
            }
        }

        /// <summary>
        /// The conversion and the stored data type of the X (AxisPtsX) or Y axis points: those of
        /// the shared axis points a common axis refers to, else of the characteristic's own layout.
        /// </summary>
        public void GetAxisDescProperties(A2LRequestType requestType, out A2LCompuMethod compuMethod, out DataTypes dataType)
        {
            int index = requestType == A2LRequestType.AxisPtsY ? 1 : 0;
            A2LAxisDescription axis = getAxisDescription(index);
            compuMethod = axis?.RefCompuMethod ?? A2LCompuMethod.Default;
            A2LRecordLayout layout = axis?.RefAxisPts != null ? axis.RefAxisPts.RefRecordLayout : getA2LRecordLayout();
            dataType = layout == null ? DataTypes.FLOAT64
                : axis?.RefAxisPts != null || index == 0 ? layout.AxisPtsX.DataType : layout.AxisPtsY.DataType;
        }

        /// <summary>Whether the physical conversion is verbal: raw values stand for texts.</summary>
        public bool isVerbalConversion() => getA2LCompuMethod().Type == RaceCon.A2L.A2LCompuMethodType.TAB_VERB;

        public bool IsVerbal => isVerbalConversion();

        public virtual A2LRecordLayout getA2LRecordLayout()
        {
            return getA2LCharacteristic()?.RefRecordLayout ?? A2LRecordLayout.Default;
        }

        /// <summary>Description of an axis (0 = x, 1 = y) of a curve or map.</summary>
        public A2LAxisDescription getA2LAxisDescription(int axis)
        {
            A2LAxisDescription[] axes = getA2LCharacteristic()?.AxisDescription;
            return axes != null && axis >= 0 && axis < axes.Length ? axes[axis] : null;
        }

        [XmlIgnore, Browsable(false)]
        public virtual string Description
        {
            get => getA2LCharacteristic()?.Description ?? string.Empty;
            set { }
        }

        [XmlIgnore, Browsable(false)]
        public virtual string Format
        {
            get => getA2LCharacteristic()?.Format ?? getA2LCompuMethod().Format;
            set { }
        }

        [XmlIgnore, Browsable(false)]
        public virtual A2LCharacteristicType Type => getA2LCharacteristic()?.A2LCharacteristicType ?? A2LCharacteristicType.Unknown;

        /// <summary>Number of values of a value block or characters of a string.</summary>
        [XmlIgnore, Browsable(false)]
        public virtual ushort Number => getA2LCharacteristic()?.Number ?? 0;

        [XmlIgnore, Browsable(false)]
        public virtual bool ReadOnly
        {
            get => getA2LCharacteristic()?.Readonly ?? true;
            set { }
        }

        public bool isReadOnly() => ReadOnly || IsProtected();

        private double mStepSize;

        /// <summary>
        /// The increment the controls change the value by, kept with the project; 0 stands for the
        /// description's step.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public double StepSize
        {
            get => mStepSize > 0 ? mStepSize : getA2LCharacteristic()?.StepSize ?? 0.0;
            set => mStepSize = value;
        }

        /// <summary>StepSize as set, in the project file.</summary>
        [XmlElement(nameof(StepSize)), Browsable(false), DefaultValue(0.0)]
        public double StepSizeSet
        {
            get => mStepSize;
            set => mStepSize = value;
        }

        /// <summary>The increment of the X axis values, kept with the project.</summary>
        [Browsable(false), DefaultValue(0.0)]
        public double StepSizeX { get; set; }

        /// <summary>The increment of the Y axis values, kept with the project.</summary>
        [Browsable(false), DefaultValue(0.0)]
        public double StepSizeY { get; set; }

        [XmlIgnore, Browsable(false)]
        public virtual string ConversionStr
        {
            get => getA2LCompuMethod().ToString();
            set { }
        }

        /// <summary>Unit group of the value; the description names none.</summary>
        [XmlIgnore, Browsable(false)]
        public virtual string UnitGroup
        {
            get => string.Empty;
            set { }
        }

        /// <summary>Physical step per raw count, with the unit: "0.5 [bar]/inc".</summary>
        [XmlIgnore, Browsable(false)]
        public virtual string Quantisation => getQuantisationStr();

        protected string getQuantisationStr()
        {
            string unit = Unit;
            return unit != RcSettings.Default.strDefUnitDefault && !string.IsNullOrEmpty(unit)
                ? string.Format("{0:G} [{1}]/inc", (float)getIncrements(), unit)
                : string.Format("{0:G}/inc", (float)getIncrements());
        }

        [XmlIgnore, Browsable(false)]
        public override string Unit
        {
            get => getA2LCompuMethod().Unit;
            set { }
        }

        [XmlIgnore, Browsable(false)]
        public override uint Address
        {
            get => getDevice()?.BuildDeviceAddress(getA2LCharacteristic()?.Address ?? 0) ?? 0;
            set { }
        }

        [XmlIgnore, Browsable(false)]
        public override double Min
        {
            get => getA2LCharacteristic()?.Min ?? 0.0;
            set { }
        }

        [XmlIgnore, Browsable(false)]
        public override double Max
        {
            get => getA2LCharacteristic()?.Max ?? 0.0;
            set { }
        }

        /// <summary>Decimal places given by the format ("%8.3" has 3).</summary>
        public virtual uint getFormatValueDecimalCount()
        {
            var match = mFormatMatcher.Match(Format ?? string.Empty);
            return match.Success ? uint.Parse(match.Groups[2].Value) : 0u;
        }

        /// <summary>Limits of the value; physical limits go through the conversion.</summary>
        public virtual void getHardLimits(bool physical, ValueRequestType requestType, ref double lower, ref double upper)
        {
            A2LCharacteristic a2l = getA2LCharacteristic();
            if (a2l == null)
            {
                return;
            }
            lower = a2l.Min;
            upper = a2l.Max;
            if (!physical)
            {
                A2LCompuMethod method = getA2LCompuMethod();
                lower = method.ToRaw(lower, false);
                upper = method.ToRaw(upper, false);
            }
        }

        /// <summary>The limits of the description (physical) as text: "0.00 .. 100.00".</summary>
        [XmlIgnore, Browsable(false)]
        public string StrSoftLimits =>
            Conversion.toRoundedFormattedString(Min, Format) + " .. " + Conversion.toRoundedFormattedString(Max, Format);

        /// <summary>
        /// Smallest and largest of the values (function values or an axis), physical or raw; NaN
        /// when there are none.
        /// </summary>
        public void getMinMax(bool physical, ValueRequestType requestType, out double min, out double max)
        {
            object values = CurrentValue.getValues(physical ? ValueObjectFormat.Physical : ValueObjectFormat.Raw, requestType, true);
            double[] flatValues = CharacteristicValue.toFlat(values);
            min = flatValues.Length == 0 ? double.NaN : flatValues.Min();
            max = flatValues.Length == 0 ? double.NaN : flatValues.Max();
        }

        /// <summary>Removes the links between the characteristic and the elements linked to it.</summary>
        public void unlink()
        {
            foreach (BoxElement element in getLinkedElements())
            {
                if (!removeLink(this, element))
                {
                    removeLink(element, this);
                }
            }
        }

        public override uint getDataWidthInBytes()
        {
            A2LCharacteristic a2l = getA2LCharacteristic();
            return a2l == null ? 0u : (uint)(Math.Max(1, (int)Number) * a2l.GetFncValueSingleSize(getA2LRecordLayout()));
        }

        public int getSize() => (int)getDataWidthInBytes();

        public override MeasurementStartMode getMode() =>
            getA2LCharacteristic()?.MaxRefreshRate > 0 ? MeasurementStartMode.StartAutomatic : MeasurementStartMode.NotSupported;

        public virtual long getMaxRefreshRate() => getA2LCharacteristic()?.MaxRefreshRate ?? 0;

        /// <summary>Takes the value of an adaptive characteristic read from the device.</summary>
        public void setAdaptiveData(byte[] data)
        {
            mAdaptiveData = data;
            changedBoxElementValueNoDB(new BoxElement[] { this });
        }

        /// <summary>
        /// A measured sample of the characteristic: its bytes at <paramref name="offset"/> become the
        /// adaptive data; the offset moves past them.
        /// </summary>
        internal override double AddSample(byte[] data, ref int offset, bool changeEndianess, ref DateTime ts, bool isMasterTimestamp = false)
        {
            int size = getSize();
            if (offset + size > data.Length)
            {
                return double.NaN;
            }
            var sample = new byte[size];
            Array.Copy(data, offset, sample, 0, size);
            if (changeEndianess)
            {
                Array.Reverse(sample);
            }
            offset += size;
            setAdaptiveData(sample);
            return sample.Length >= 8 ? BitConverter.ToDouble(sample, 0) : sample[0];
        }

        public override DocumentType getDocumentType() => DocumentType.Sheet;

        /// <summary>Index of the first element: 1 for a device's characteristic unless its description says otherwise.</summary>
        [XmlIgnore, Browsable(false)]
        public int IndexBase => getA2LCharacteristic()?.IndexBase ?? 1;

        public string getExtendedA2lName() => getVehicle()?.GetA2lNameFromCache(this) ?? Name;

        uint IDragDropChannelType.getFormatValueLength() => (uint)Conversion.getFormatValueLength(Format);

        /// <summary>The single value in the given form: a double when physical, else its text.</summary>
        public object getValueObject(ValueObjectType valueType)
        {
            getValueObject(valueType, (int)getFormatValueDecimalCount(), out double doubleValue, out string stringValue);
            return valueType == ValueObjectType.Physical ? doubleValue : stringValue;
        }

        /// <summary>
        /// The single value in the given form and as text; false when the device holds no valid
        /// data for it or it isn't a single value.
        /// </summary>
        public bool getValueObject(ValueObjectType valueType, int decimalPlaces, out double doubleValue, out string stringValue)
        {
            doubleValue = double.NaN;
            stringValue = string.Empty;
            if (!isDataValid())
            {
                return false;
            }
            if (valueType == ValueObjectType.Ascii)
            {
                stringValue = Convert.ToString(CurrentValue.getValues(), System.Globalization.CultureInfo.CurrentCulture);
                return true;
            }
            if (!(CurrentValue.getValues(ValueObjectFormat.Raw) is double raw))
            {
                return false;
            }
            CharacteristicValue.toRoundedFormattedString(raw, DataType, getA2LCompuMethod(), valueType, decimalPlaces, out doubleValue, out stringValue);
            return true;
        }

        /// <summary>
        /// Whether the value lies within the limits (physical or raw, of the values or an axis); a
        /// value beyond them is set to the limit it crosses.
        /// </summary>
        public ValueValidState checkValue(ref double value, ValueRequestType req, ValueObjectFormat format)
        {
            double lower = double.MinValue;
            double upper = double.MaxValue;
            getHardLimits(format == ValueObjectFormat.Physical, req, ref lower, ref upper);
            double clamped = Math.Max(Math.Min(lower, upper), Math.Min(Math.Max(lower, upper), value));
            if (clamped == value)
            {
                return ValueValidState.Valid;
            }
            value = clamped;
            return ValueValidState.ViolatesHardLimit;
        }

        /// <summary>The shared axis points an axis (0: X, 1: Y) refers to; null for an axis of its own.</summary>
        public A2LAxisPts getCOMAxis(int index) => getAxisDescription(index)?.RefAxisPts;

        /// <summary>The device's characteristics whose axes refer to the shared axis points of that name.</summary>
        public IDragDropCharacteristicType[] getReferencedCharsFromCOMAxis(string comAxisName) =>
            (getDevice()?.getBoxElementList<Characteristic>() ?? new System.Collections.Generic.List<Characteristic>())
                .Where(c => (c.getA2LCharacteristic()?.AxisDescription ?? new A2LAxisDescription[0]).Any(a => a.RefAxisPts?.Name == comAxisName))
                .ToArray<IDragDropCharacteristicType>();

        /// <summary>
        /// Sets the values (or an axis) at the points (x: column, y: row; all when null) back to the
        /// reference page's and writes them to the device.
        /// </summary>
        public void resetToReferenceValue(System.Collections.Generic.IList<System.Drawing.Point> points, A2LRequestType comAxis = A2LRequestType.FncValues)
        {
            ValueRequestType type = comAxis == A2LRequestType.XAxis ? ValueRequestType.XAxis
                : comAxis == A2LRequestType.YAxis ? ValueRequestType.YAxis : ValueRequestType.FncValues;
            double[] reference = toArray(RefValue.getValues(ValueObjectFormat.Raw, type));
            double[] current = toArray(CurrentValue.getValues(ValueObjectFormat.Raw, type));
            if (reference.Length != current.Length)
            {
                return;
            }
            if (points == null)
            {
                current = reference;
            }
            else
            {
                int xCount = Math.Max(1, CurrentValue.XCount);
                foreach (var point in points)
                {
                    int index = point.Y * xCount + point.X;
                    if (index >= 0 && index < current.Length)
                    {
                        current[index] = reference[index];
                    }
                }
            }
            if (CurrentValue.setValues(ValueObjectFormat.Raw, type, current))
            {
                write2ECU(points);
            }
        }

        private static double[] toArray(object values) => (double[])CharacteristicValue.toFlat(values).Clone();

        public virtual string toToolTipText()
        {
            var sb = new System.Text.StringBuilder();
            if (!string.IsNullOrEmpty(Description))
            {
                sb.Append(Description + "\n\n");
            }
            sb.Append(string.Format("Limits:\t{0}..{1}\n", Min, Max));
            sb.Append("Format:\t" + Format + "\n");
            sb.Append("Conversion:\t" + ConversionStr + "\n");
            sb.Append("Data type:\t" + RaceCon.GuiLayer.EnumDesc.GetDescription(DataType) + "\n");
            sb.Append("Address:\t0x" + Address.ToString("X8"));
            return Conversion.addStandardTabsstops(sb.ToString());
        }

        /// <summary>
        /// The cell a curve or map is working at: on each axis the point nearest to the value its
        /// input channel measures now. Returns the indices [x, y, 0] and the cell's value out of
        /// <paramref name="values"/> (a single value returns no indices and itself); the value is
        /// NaN when an axis has no measured input.
        /// </summary>
        public int[] GetOperatingPoint(CharacteristicValue characteristicValue, out double value, object values)
        {
            if (values is double single)
            {
                value = single;
                return new int[0];
            }
            var indices = new int[3];
            value = double.NaN;
            int axes = Type == A2LCharacteristicType.MAP ? 2 : 1;
            for (int axis = 0; axis < axes; axis++)
            {
                Channel input = getAxisChannel(axis);
                double[] points = axis == 0 ? characteristicValue.getAxisPtsX(ValueObjectFormat.Physical) : characteristicValue.getAxisPtsY(ValueObjectFormat.Physical);
                if (input == null || !input.isMeasuredValueValid() || points.Length == 0)
                {
                    return indices;
                }
                double measured = input.getValue(true);
                indices[axis] = Array.IndexOf(points, points.OrderBy(p => Math.Abs(p - measured)).First());
            }
            switch (values)
            {
                case double[,,] cells:
                    value = cells[indices[0], indices[1], indices[2]];
                    break;
                case double[] array:
                    int index = indices[1] * Math.Max(1, characteristicValue.XCount) + indices[0];
                    value = index < array.Length ? array[index] : double.NaN;
                    break;
            }
            return indices;
        }

        /// <summary>Result of checking a value against the characteristic's limits.</summary>
        public enum ValueValidState
        {
            Valid,
            ViolatesHardLimit
        }
    }
}
