/*
 * Describes a configuration as a tree of public fields that XmlSerializer turns into XML: an
 * AWMConfig root holds a version attribute, a list of AWM entries and a hardware configuration
 * table. Each AWM has generic attributes and a Config element, plus optional type-dependent parts
 * such as curves, UPN math, arrays, lookup tables and condition settings, each written only when
 * set. Nested records offer constructors that fill their fields from doubles or strings, and
 * DefaultValue attributes keep untouched settings out of the output. Serialize passes the one
 * shared serializer to the base class and returns its stream.
 */
namespace RaceCon.Common.DLPToXML
{
    using System;
    using System.Linq;
    using System.Text;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Xml.Serialization;

    [XmlRoot]
    public sealed record AWMConfig : ConfigBase
    {
        /// <summary>
        /// Built once for the AWMConfig type, reflecting over the whole nested tree, and shared by
        /// every Serialize call on any instance.
        /// </summary>
        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(AWMConfig));

        // Generic Types
        [XmlAttribute]
        public int version;
        /// <summary>
        /// Without an XmlElement attribute the list is written as an AWMs wrapper element holding
        /// one AWM element per entry.
        /// </summary>
        public List<AWM> AWMs;
        /// <summary>
        /// The constructor leaves this null, and XmlSerializer then writes no hwConfigTable
        /// element.
        /// </summary>
        public hwConfigtable hwConfigTable;

        /// <summary>
        /// Any field of an AWM left null is omitted from the XML, so only the type-dependent parts
        /// actually assigned appear. Record equality compares the list fields by reference, not by
        /// their items.
        /// </summary>
        public record AWM
        {
            // Generic Types
            [XmlAttribute]
            public int awm_type;
            [XmlAttribute]
            public int vc_idx;
            [XmlAttribute]
            public string name;
            public Config config;

            // Type dependent
            [XmlElement(typeof(Input))]
            public List<Input> input = new List<Input>();
            /// <summary>
            /// The input list above is written as bare repeated input elements directly inside the
            /// AWM. This one instead wraps its inputs in an inputList element that has its own
            /// parName and num attributes.
            /// </summary>
            public InputList inputList;
            public Curve curve;
            [XmlElement(typeof(MathUPN))]
            public List<MathUPN> upn;
            /// <summary>
            /// XmlElement writes each ArrayType as a repeated array element with no wrapper, and a
            /// null array writes none.
            /// </summary>
            [XmlElement(typeof(ArrayType))]
            public ArrayType[] array;
            [XmlElement(typeof(LookupTable))]
            public LookupTable lookupTable;
            public ConditionCompareMode compareMode;
            /// <summary>
            /// The element is renamed to operator because that C# keyword cannot serve as the field
            /// name.
            /// </summary>
            [XmlElement("operator")]
            public ConditionOperator operator_;
            public ConditionOutput outputMode;
            [XmlElement(typeof(ConditionOrVec))]
            public ConditionOrVec orVecs;

            // Optional
            [XmlElement(typeof(Parameter))]
            public List<Parameter> parameter = new List<Parameter>();

            /// <summary>
            /// The initializers match the DefaultValue attributes, so a Config left unchanged
            /// writes no hwChannelIdx, adjIndex or raster attribute. When read back, an absent
            /// attribute keeps -1 or OnDemand.
            /// </summary>
            public record Config
            {
                // Generic Types
                [XmlAttribute]
                [DefaultValue(-1)]
                public int hwChannelIdx = -1;
                [XmlAttribute]
                [DefaultValue(-1)]
                public int adjIndex = -1;
                [XmlAttribute]
                public string unit;
                [XmlAttribute]
                public DataType type;
                [XmlAttribute]
                public float fact;
                [XmlAttribute]
                public float offs;
                [XmlAttribute]
                [DefaultValue(RasterType.OnDemand)]
                public RasterType raster = RasterType.OnDemand;

                /// <summary>
                /// Sets only type, unit and a factor of 1; offs, raster and both index fields keep
                /// whatever they already hold.
                /// </summary>
                public void SetToDefault(string _unit, DataType _type)
                {
                    type = _type;
                    unit = _unit;
                    fact = 1.0f;
                }

            }

            /// <summary>
            /// num is a separate attribute, and nothing here sets it from value.Count.
            /// </summary>
            public record Curve
            {
                // Generic Types
                [XmlAttribute]
                public string parName = "CURVE";
                [XmlAttribute]
                public ushort num;

                // Type dependent
                [XmlElement(typeof(Value))]
                public List<Value> value = new List<Value>();

                public record Value
                {
                    // Generic Types
                    [XmlAttribute]
                    public ushort idx;
                    [XmlAttribute]
                    public float x;
                    [XmlAttribute]
                    public float y;

                    /// <summary>
                    /// Being private, it cannot be called from outside Value, so other code must
                    /// use the constructor below.
                    /// </summary>
                    private Value()
                    {
                    }

                    /// <summary>
                    /// Takes doubles and narrows them to the float fields through ToSingle; idx is
                    /// stored as given.
                    /// </summary>
                    public Value(ushort _idx, double _x, double _y)
                    {
                        idx = _idx;
                        x = ToSingle(_x);
                        y = ToSingle(_y);
                    }
                }
            }

            public record InputList
            {
                // Generic Types
                [XmlAttribute]
                public string parName = "IN";
                [XmlAttribute]
                public ushort num;

                // Type dependent
                [XmlElement(typeof(Input))]
                public List<Input> input = new List<Input>();
            }

            public record MathUPN
            {
                // Generic Types
                [XmlAttribute]
                public string parName = "UPN";
                [XmlAttribute]
                public string upn;
                [XmlAttribute]
                public int num;

                private MathUPN()
                {
                }

                public MathUPN(string _parName, double[] upnValues)
                {
                    parName = _parName;
                    // num counts input values, not characters: three values give num 3 and a
                    // six-character upn. A null array throws here.
                    num = upnValues.Length;
                    var upnBuilder = new System.Text.StringBuilder();
                    foreach (double value in upnValues)
                    {
                        // The cast drops the fraction before formatting, so 10.7 becomes 0A. Each
                        // value in byte range yields exactly two uppercase hex digits, for example
                        // 1, 255 and 16 give 01FF10.
                        upnBuilder.Append(string.Format("{0:X2}", (byte)value));
                    }
                    upn = upnBuilder.ToString();
                }
            }

            /// <summary>
            /// The two public constructors fill either variable or value. Because value starts at
            /// float.MaxValue, equal to its DefaultValue, a parameter built from a variable name
            /// writes no value attribute. The null variable of a numeric parameter is likewise left
            /// out.
            /// </summary>
            public record Parameter
            {
                // Generic Types
                [XmlAttribute]
                public string parName;
                [XmlAttribute]
                [DefaultValue(float.MaxValue)]
                public float value = float.MaxValue;
                [XmlAttribute]
                public string variable;
                [XmlAttribute]
                [DefaultValue(0)]
                public int num;
                [XmlAttribute]
                public string upn;

                private Parameter()
                {
                }

                public Parameter(string name, string _variable)
                {
                    parName = name;
                    variable = _variable;
                }

                public Parameter(string name, double _value)
                {
                    parName = name;
                    value = ToSingle(_value);
                }
            }

            /// <summary>
            /// Nests condition inputs two levels deep: the outer record lists andVec groups, and
            /// each group lists condIn entries. Both num attributes are set apart from the list
            /// sizes.
            /// </summary>
            public record ConditionOrVec
            {
                // Generic Types
                [XmlAttribute]
                public int num;

                // Type dependent
                [XmlElement(typeof(AndVec))]
                public List<AndVec> andVec = new List<AndVec>();

                public record AndVec
                {
                    // Generic Types
                    [XmlAttribute]
                    public int num;

                    // Type dependent
                    [XmlElement(typeof(CondIn))]
                    public List<CondIn> condIn = new List<CondIn>();

                    public record CondIn
                    {
                        // Generic Types
                        [XmlAttribute]
                        public int idx;
                        [XmlAttribute]
                        public int inputIdx;
                        /// <summary>
                        /// Written as true or false.
                        /// </summary>
                        [XmlAttribute]
                        public bool neg;
                    }
                }
            }

            public record ArrayType
            {
                // Generic Types
                [XmlAttribute]
                public string parName;
                [XmlAttribute]
                public int num;
                [XmlElement(typeof(ArrayValue))]
                public List<ArrayValue> value = new List<ArrayValue>();

                private ArrayType()
                {
                }

                /// <summary>
                /// Sets only parName; num stays 0 and the value list starts empty until the caller
                /// fills both.
                /// </summary>
                public ArrayType(string _parName)
                {
                    parName = _parName;
                }

                public record ArrayValue
                {
                    [XmlAttribute]
                    public int idx;
                    [XmlAttribute]
                    public float value;
                }
            }

            public record LookupTable
            {
                // Generic Types
                [XmlAttribute]
                public string parName;
                [XmlAttribute]
                public int num;
                [XmlElement(typeof(EntryValue))]
                public List<EntryValue> entry = new List<EntryValue>();

                private LookupTable()
                {
                }

                /// <summary>
                /// Like ArrayType, only parName is set here, leaving num at 0 and entry empty.
                /// </summary>
                public LookupTable(string _parName)
                {
                    parName = _parName;
                }

                public record EntryValue
                {
                    [XmlAttribute]
                    public int key;
                    /// <summary>
                    /// A byte, so each entry holds 0 to 255, unlike the float values of ArrayValue.
                    /// </summary>
                    [XmlAttribute]
                    public byte value;
                }
            }

            /// <summary>
            /// XmlSerializer writes enum values by member name, for example value="BLINK", next to
            /// the parName attribute.
            /// </summary>
            public record ConditionOutput
            {
                public enum OutType : int
                {
                    STATIC,
                    BLINK,
                    PULSE,
                    TOGGLE,
                }

                // Generic Types
                [XmlAttribute]
                public string parName = "output";
                [XmlAttribute]
                public OutType value;
            }

            public record ConditionCompareMode
            {
                public enum Mode : int
                {
                    AGAINST_2ND_OP,
                    AGAINST_CONST,
                    AGAINST_LIST,
                    AGAINST_RANGE,
                }

                // Generic Types
                [XmlAttribute]
                public string parName = "comp";
                [XmlAttribute]
                public Mode value;
            }

            /// <summary>
            /// The chosen OpType is written by name, such as GREATERorEQUAL, under the parName op.
            /// </summary>
            public record ConditionOperator
            {
                public enum OpType : int
                {
                    EQUAL,
                    UNEQUAL,
                    GREATERorEQUAL,
                    LESSorEQUAL,
                    GREATER,
                    LESS,
                    BITTEST,
                }

                // Generic Types
                [XmlAttribute]
                public string parName = "op";
                [XmlAttribute]
                public OpType value;
            }

        }

        /// <summary>
        /// rangeMonMin and rangeMonMax start at 0, their DefaultValue, so they are written only
        /// when set to something else.
        /// </summary>
        public record hwConfig
        {
            // Generic Types
            [XmlAttribute]
            public int hwChannelIdx;
            [XmlAttribute]
            public int channelIdx;
            [XmlAttribute]
            public int hwType;
            [XmlAttribute]
            public ushort value;
            // Optional
            [XmlAttribute]
            [DefaultValue(0)]
            public int rangeMonMin = 0;
            [XmlAttribute]
            [DefaultValue(0)]
            public int rangeMonMax = 0;
        }

        /// <summary>
        /// XmlElement makes each entry a repeated hwConfig element directly inside this one; num is
        /// not derived from the list.
        /// </summary>
        public record hwConfigtable
        {
            // Generic Types
            [XmlAttribute]
            public int num;

            // Type dependent
            [XmlElement(typeof(hwConfig))]
            public List<hwConfig> hwConfig = new List<hwConfig>();
        }

        /// <summary>
        /// Starts at version 1 with an empty AWM list, so serializing a fresh instance writes an
        /// empty AWMs element.
        /// </summary>
        public AWMConfig()
        {
            version = 1;

            // Type dependent
            AWMs = new List<AWM>();
        }

        /// <summary>
        /// Hands the shared static serializer to the base implementation so no new serializer is
        /// built per call.
        /// </summary>
        public override System.IO.MemoryStream Serialize()
        {
            return base.Serialize(serializer);
        }
    }
}
