/*
 * Presents one measurement channel whose properties are read from an A2L measurement that the
 * owning device looks up by A2LName. When nothing is loaded, each property falls back to a
 * base-class value or a fixed default. The measurement, the channel name and the function-group
 * string are cached lazily, and initFromA2l clears them so that the next read queries the device
 * again. The measurement's conversion method drives the rest: rational coefficients give factor
 * and offset, and verbal tables turn raw values into text. Setters of A2L-derived properties
 * discard their value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using RaceCon.A2L;
using RaceCon.Common;
using RaceCon.GuiLayer;
using Common;

namespace RaceCon.Model.Signals
{
    public abstract class ChannelA2L : Channel, IA2LResource
    {
        #region Members

        [Browsable(false)]
        public string A2LName { get; set; } = string.Empty;

        /// <summary>
        /// Lazily filled by getA2LMeasurement and cleared by initFromA2l; while the device finds
        /// nothing it stays null, so the lookup is repeated on every read.
        /// </summary>
        private A2LMeasurement mA2LMeasurement;
        
        /// <summary>
        /// Holds the last value the Unit getter computed; it is recomputed on each read, so it
        /// never acts as a cache.
        /// </summary>
        private string mUnit = string.Empty;

        /// <summary>
        /// Cache for the Name getter; an empty string means the name has not been built yet.
        /// </summary>
        private string name = string.Empty;

        /// <summary>
        /// Cache for the Functions getter; an empty string means not yet fetched.
        /// </summary>
        private string functions = string.Empty;

        #endregion

        #region Constructors

        public ChannelA2L()
        {
        }

        /// <summary>
        /// Type independent from A2L.
        /// </summary>
        /// <param name="a2LName">Referenced channel name of A2L.</param>
        /// <param name="a2LIndex">Index of A2L channel if it is an array.</param>
        private protected ChannelA2L(string a2LName, int a2LIndex)
            : base()
        {
            // Clears every cache and sets the stored measurement rate to -1 before name and index
            // are assigned, so the first reads derive their values from the A2L data.
            initFromA2l();

            A2LName = a2LName;
            A2LIndex = a2LIndex;
            // Runs last because it receives this channel with A2LName and A2LIndex already set.
            BoxElement.LicenseRolesController.InitializeA2LVisibilities(this);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Index within array in A2L.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(0)]
        public int A2LIndex { get; set; }
        
        [XmlIgnore]
        [Browsable(false)]
        public override double[] Coeffs
        {
            get
            {
                // Only a rational conversion supplies coefficients; for any other conversion type,
                // or with no measurement, the base coefficients are used.
                double[] coeffs = (getA2LCompuMethod() as A2LCompuMethodRational)?.Coeffs;
                if (coeffs == null)
                {
                    coeffs = base.Coeffs;
                }
                return coeffs;
            }
            set { }
        }

        [XmlIgnore]
        [Browsable(false)]
        public override string Functions
        {
            get
            {
                // An empty result is not cached, so the device is asked again on later reads until
                // it returns text.
                if (string.IsNullOrEmpty(functions))
                {
                    functions = getDevice()?.getFunctionGroupString(A2LName) ?? string.Empty;
                }
                return functions;
            }
        }

        [XmlIgnore]
        [FilterAttribute]
        [Category("Channel properties")]
        public override string Annotations
        {
            get
            {
                // Not cached: every read queries the device.
                return getDevice()?.GetAnnotationString(A2LName) ?? string.Empty;
            }
        }

        [XmlIgnore]
        [ReadOnly(true)]
        public sealed override string Description
        {
            get
            {
                A2LMeasurement a2lMeas = getA2LMeasurement();
                if (!string.IsNullOrEmpty(a2lMeas?.Description)) // a2lMeas = null occurs if nothing is loaded
                {
                    return a2lMeas.Description;
                }
                return string.Empty;
            }
            set { }
        }

        [XmlIgnore]
        [FilterAttribute]
        [ReadOnly(true)]
        [Category("Channel properties")]
        public sealed override string Name
        {
            get
            {
                // Built once per A2L load. A2LIndex 0 means a scalar and adds no suffix; for
                // example, index 5 on a one-dimensional array gives "Name_005".
                if (string.IsNullOrEmpty(name))
                {
                    name = Conversion.BuildValidIdentifier(A2LName);
                    if (A2LIndex > 0)
                    {
                        // If no measurement is found here, the name without suffix is cached and
                        // stays that way until initFromA2l clears it.
                        A2LMeasurement a2lMeas = getA2LMeasurement();
                        if (a2lMeas != null)
                        {
                            name = GetArrayChannelName(name, A2LIndex, a2lMeas);
                        }
                    }
                }
                return this.name;
            }
            set { }
        }

        [XmlIgnore]
        [ReadOnly(true)]
        public sealed override string Unit
        {
            get
            {
                // The measurement's own physical unit wins; the conversion method's unit is used
                // only when it is empty. With no measurement, the result is null.
                mUnit = getA2LMeasurement()?.PhysUnit;
                if (string.IsNullOrEmpty(mUnit))
                {
                    A2LCompuMethod a2lCompuMethod = this.getA2LCompuMethod();
                    if (a2lCompuMethod != null)
                    {
                        mUnit = a2lCompuMethod.Unit;
                    }
                }
                return mUnit;
            }
            set { }
        }

        [XmlIgnore]
        [Browsable(false)]
        public sealed override string UnitGroup { get { return string.Empty; } set { } }

        [XmlIgnore]
        [ReadOnly(true)]
        public sealed override double Min
        {
            get
            {
                A2LMeasurement a2lMeas = this.getA2LMeasurement();
                // Without a measurement the range is the float limits, widened to double.
                return a2lMeas?.Min ?? float.MinValue;
            }
            set { }
        }

        [XmlIgnore]
        [ReadOnly(true)]
        public sealed override double Max
        {
            get
            {
                A2LMeasurement a2lMeas = this.getA2LMeasurement();
                return a2lMeas?.Max ?? float.MaxValue;
            }
            set { }
        }

        [XmlIgnore]
        [ReadOnly(true)]
        public sealed override DataTypes DataType
        {
            get
            {
                A2LMeasurement a2lMeas = this.getA2LMeasurement();
                // Defaults to BYTE when nothing is loaded, which also makes getBitmask truncate to
                // 8 bits.
                return (DataTypes?)a2lMeas?.DataType ?? DataTypes.BYTE;
            }
            set { }
        }

        [XmlIgnore]
        public sealed override string ConversionStr
        {
            get
            {
                A2LCompuMethod cm = getA2LCompuMethod();
                if (cm != null)
                {
                    // For verbal (TAB_VERB) conversions the text is used as is; in every other conversion
                    // each "x" is replaced by the channel name, so that letter inside other parts
                    // of the text is replaced too.
                    return cm.Type == A2LCompuMethodType.TAB_VERB ?
                        cm.ToString() :
                        cm.ToString().Replace("x", Name);
                }
                return string.Empty;
            }
            set { }
        }

        /// <summary>
        /// Quantisation
        /// </summary>
        [XmlIgnore]
        [FilterAttribute]
        public sealed override string Quantisation => getA2LCompuMethod() is A2LCompuMethodVerbal ? RcSettings.Default.strDefUnitDefault : getQuantisationStr();

        /// <summary>
        /// Format
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public sealed override string Format
        {
            get
            {
                A2LMeasurement a2lMeas = getA2LMeasurement();
                // A format on the measurement takes precedence over the one on its conversion
                // method.
                if (a2lMeas != null && !string.IsNullOrEmpty(a2lMeas.Format))
                {
                    return a2lMeas.Format;
                }
                return getA2LCompuMethod()?.Format ?? string.Empty;
            }
            set { base.Format = value; }
        }

        /// <summary>
        /// Desired measurement rate is determined by A2L preset or A2L event channel.
        /// This resource helps to define if preset exists. 
        /// </summary>
        public sealed override int DesiredMeasurementRate
        {
            get
            {
                // -1 marks the rate as unresolved. A preset is turned into the index of the DAQ
                // source whose event number matches it: XCP compares EventChannelNumber and CCP
                // compares Number. For example, a preset of 3 with sources numbered 1, 3 and 7
                // stores 1. If nothing matches or the configuration is of another kind, the value
                // stays -1 and the search repeats on the next read.
                if (base.DesiredMeasurementRate == -1)
                {
                    A2LMeasurement a2lMeas = getA2LMeasurement();
                    if (a2lMeas != null)
                    {
                        if (a2lMeas.EventChannelPreset != -1)
                        {
                            int idx = -1;

                            switch (GetDeviceConfiguration())
                            {
                                case XCPConfiguration xcp:
                                    idx = xcp.DAQSources.FindIndex(x => x.EventChannelNumber == a2lMeas.EventChannelPreset);
                                    break;
                                case CCPConfiguration ccp:
                                    idx = ccp.DAQSources.FindIndex(x => x.Number == a2lMeas.EventChannelPreset);
                                    break;
                                default: break;
                            }
                            if (idx >= 0)
                            {
                                base.DesiredMeasurementRate = idx;
                            }
                        }
                    }
                }
                return base.DesiredMeasurementRate;
            }
            set
            {
                base.DesiredMeasurementRate = value;
            }
        }

        /// <summary>
        /// Static auto accepted for medium and acp names that are not valid identifiers.
        /// </summary>
        protected override bool NameValidationEnabled
        {
            get
            {
                return false;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// A2LIndex is 1-based. Two-dimensional arrays (ArrayDimY not -1) get zero-padded X and Y
        /// suffixes, each as wide as its dimension needs. For example, with X 20, Y 5 and index 23:
        /// index 22 gives x 2 and y 1, the format becomes "{0}_{1:D2}_{2:D1}", and the result is
        /// "Name_02_1". Other arrays get a three-digit suffix.
        /// </summary>
        private static string GetArrayChannelName(string a2LName, int a2LIndex, A2LMeasurement a2lMeas)
        {
            if (a2lMeas != null && a2lMeas.ArrayDimY != -1)
            {
                int x = a2lMeas.ArrayDimX;
                int y = a2lMeas.ArrayDimY;
                // The digit count follows the dimension's size: up to 10 needs 1 digit, up to 100
                // needs 2, up to 1000 needs 3, and anything larger gets 4.
                string fmtX = string.Format("1:D{0}", x <= 10   ? 1 : x <= 100   ? 2 : x <= 1000   ? 3 : 4);
                string fmtY = string.Format("2:D{0}", y <= 10   ? 1 : y <= 100   ? 2 : y <= 1000   ? 3 : 4);
                string fmt = "{0}_{" + fmtX + "}_{" + fmtY + "}";
                int index = a2LIndex - 1;
                return string.Format(fmt, a2LName, index % x, index / x);
            }
            return string.Format("{0}_{1:D3}", a2LName, a2LIndex);
        }
        /// <summary>
        /// Comparison delegate for sorting: orders by A2LName, then by A2LIndex for equal names.
        /// </summary>
        internal static int sortA2LNameAndIndex(ChannelA2L x, ChannelA2L y)
        {
            if (ReferenceEquals(x, y))
            {
                return 0;
            }
            int result = x.A2LName.CompareTo(y.A2LName);
            if (result == 0)
            {
                return x.A2LIndex.CompareTo(y.A2LIndex);
            }
            return result;
        }
        public sealed override double GetFactorOffset (out double offset)
        {
            // Only coefficients b, c and f are used: factor = f/b and offset = -c/b. For example,
            // coefficients [0,2,10,0,0,1] give factor 0.5 and offset -5. When b is 0 the base
            // factor and offset are used.
            if (getA2LCompuMethod() is A2LCompuMethodRational rational)
            {
                double[] coeffs = rational.Coeffs;
                if (coeffs != null && coeffs[1] != 0)
                {
                    offset = -1.0 * (coeffs[2] / coeffs[1]);
                    return coeffs[5] / coeffs[1];
                }
            }
            return base.GetFactorOffset(out offset);
        }
        public sealed override ulong getBitmask()
        {
            // With no measurement the mask is all ones, then truncated to the width of DataType: a
            // WORD channel gets 0xFFFF. FLOAT32 counts as 32-bit, and 64-bit or other types keep
            // the full value.
            ulong value = getA2LMeasurement()?.Bitmask ?? ulong.MaxValue;
            switch (DataType)
            {
                case DataTypes.BYTE:
                case DataTypes.SBYTE:
                    return (byte)value;
                case DataTypes.WORD:
                case DataTypes.SWORD:
                    return (ushort)value;
                case DataTypes.LONG:
                case DataTypes.SLONG:
                case DataTypes.FLOAT32:
                    return (uint)value;
                default:
                    return value;
            }
        }
        public sealed override FilterElementType getFilterType()
        {
            return FilterElementType.Channel;
        }
        public sealed override string getFormat()
        {
            return Format;
        }
        public sealed override uint getFormatValueDecimalCount()
        {
            // Uses the Format property, so it follows the same measurement-before-conversion
            // precedence.
            return Conversion.getDecimalCountFromFormat(Format);
        }
        // re-initialization of resource after A2L change
        internal sealed override void initFromA2l()
        {
            // Called after the A2L changes; clearing the caches forces the next reads of the
            // measurement, rate, unit, name and functions to query the device again.
            mA2LMeasurement = null;
            mDesiredMeasurementRate = -1;
            mUnit = string.Empty;
            name = string.Empty;
            functions = string.Empty;
        }
        public sealed override double toPhysical(double rawValue)
        {
            // Falls back to the base conversion without a compu method, whereas toRaw returns 0 in
            // that case.
            return getA2LCompuMethod()?.ToPhysical(rawValue) ?? base.toPhysical(rawValue);
        }
        public sealed override double toRaw(double physicalValue)
        {
            A2LCompuMethod a2lCompuMethod = getA2LCompuMethod();
            if (a2lCompuMethod == null)
            {
                return 0d;
            }
            // The conversion method is told whether the raw type is floating point, so it can
            // handle the float and integer cases differently.
            bool isIEEE754 = this.DataType == DataTypes.FLOAT32 || (DataType == DataTypes.FLOAT64);
            return a2lCompuMethod.ToRaw(physicalValue, isIEEE754);
        }
        /// <summary>
        /// This does NOT refer to A2L verbal conversions!
        /// Since there is a GUI inconsistency we need to dig through the conversion method to get a decimal instead of an ASCII code.
        /// (Measure/View show raw value, Logging shows values.)
        /// </summary>
        public sealed override object getValueObject(ValueObjectType valueType)
        {
            // Only a physical request on a verbal conversion returns text here; an invalid
            // measured value gives strNoEntry. Every other request goes to the base.
            if (valueType == ValueObjectType.Physical && getA2LCompuMethod() is A2LCompuMethodVerbal verbalConversion)
            {
                if (isMeasuredValueValid())
                {
                    return verbalConversion.ToPhysical(getValue(false));
                }
                return Channel.strNoEntry;
            }
            return base.getValueObject(valueType);
        }
        public sealed override bool getValueObject(ValueObjectType valueType, int decimalPlaces, out double doubleValue, out string stringValue)
        {
            if (valueType == ValueObjectType.Physical && getA2LCompuMethod() is A2LCompuMethodVerbal verbalConversion)
            {
                doubleValue = double.NaN;
                stringValue = strNoEntry;
                if (isMeasuredValueValid())
                {
                    doubleValue = getValue(false);
                    // doubleValue keeps the raw numeric value, while the text is looked up using
                    // its value truncated to long.
                    stringValue = verbalConversion.ToPhysical((long)doubleValue);
                    return true;
                }
                return false;
            }
            return base.getValueObject(valueType, decimalPlaces, out doubleValue, out stringValue);
        }
        public sealed override bool isNameEditable()
        {
            return false;
        }
        public sealed override string toToolTipText()
        {
            return Channel.ToToolTipText(this); ;
        }
        public sealed override bool isVerbalConversion()
        {
            return getA2LCompuMethod() is A2LCompuMethodVerbal;
        }
        internal sealed override string GetVerbalDictionaryKey()
        {
            if (!(getA2LCompuMethod() is A2LCompuMethodVerbal verbal))
            {
                return base.GetVerbalDictionaryKey();
            }
            // Prefixing the device PID keeps keys for the same table on different devices apart.
            return getDevicePid().ToString() + "_" + verbal.CompuTab;
        }
        internal sealed override string GetVerbalDictionaryDefaultValue()
        {
            if (!(getA2LCompuMethod() is A2LCompuMethodVerbal verbal))
            {
                return base.GetVerbalDictionaryDefaultValue();
            }
            return verbal.DefaultValue;
        }
        public sealed override Dictionary<long, string> getVerbalDict()
        {
            // Returns null when the conversion is not verbal.
            return (getA2LCompuMethod() as A2LCompuMethodVerbal)?.VerbsDict;
        }
        public sealed override bool showInImportGui()
        {
            return false;
        }

        #endregion

        #region Bitmask

        [XmlIgnore]
        [FilterAttribute(FilterKind.Extended)]
        [ReadOnly(true)]
        [Category("Channel properties")]
        [Description("The bitmask of the channel value.")]
        [DisplayName("Bitmask")]
        public string StrBitMask => string.Format("0x{0:x}", getBitmask());

        #endregion

        #region IA2LResource
        public override string GetMbnName()
        {
            // Array elements are addressed with a zero-based index, so A2LIndex 1 becomes
            // "Name[0]".
            if (getA2LMeasurement()?.ArraySize > 0)
            {
                return string.Format("{0}[{1}]", A2LName, A2LIndex - 1);
            }
            return A2LName;
        }

        public A2LAnnotation[] getAnnotations()
        {
            return getDevice()?.GetA2LAnnotations(A2LName) ?? Array.Empty<A2LAnnotation>();
        }

        public A2LCompuMethod getA2LCompuMethod()
        {
            return getA2LMeasurement()?.RefCompuMethod;
        }

        public A2LMeasurement getA2LMeasurement()
        {
            // Caches only a non-null result; a null device or missing measurement leaves the cache
            // empty, so the next call queries again.
            return mA2LMeasurement ?? (mA2LMeasurement = ((IDevice)getDevice())?.GetA2LMeasurement(A2LName));
        }
        #endregion

        #region ISamplingRate

        /// <summary>
        /// A2L preset is only available for XCP devices.
        /// For Active_X devices we respect default rate.
        /// </summary>
        public sealed override SamplingRateTypesLog GetPresetRecordingRate()
        {
            A2LMeasurement a2lMeas = getA2LMeasurement();
            // A negative preset or no measurement uses the base rate. With a preset but no device,
            // the rate is 10 ms.
            if (a2lMeas == null || a2lMeas.EventChannelPreset < 0)
            {
                return base.GetPresetRecordingRate();
            }
            return getDevice()?.GetPredefinedRecordingRate(a2lMeas) ?? SamplingRateTypesLog.Rate_10_ms;
        }

        #endregion
    }
}
