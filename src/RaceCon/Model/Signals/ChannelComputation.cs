using System;
using System.ComponentModel;
using System.Xml.Serialization;
using RaceCon.A2L;
using RaceCon.Common;
using RaceCon.GuiLayer;

namespace RaceCon.Model.Signals
{
    /// <summary>
    /// This channel is locally defined. No A2l entry
    /// The computation formula c.g. "VFZG_N/3,6" is directly stored in the database 
    /// </summary>
    [CoverageExcludeAttribute]
    public sealed class ChannelComputation : Channel
    {
        public enum ComputationType
        {
            [Description("Computation")]
            Computation = 0,
            [Description("Conditional function")]
            ConditionalFunction = 1,
            [Description("Limit")]
            Alert = 2
        }

        [CoverageExcludeAttribute]
        public sealed class ConditionalFunction : ICloneable
        {
            /// <summary>
            /// The four parts start out empty rather than null, so a new function can be read part
            /// by part without a null check.
            /// </summary>
            private string[] mConditionalFuncArray = new string[] {string.Empty, string.Empty, string.Empty, string.Empty };

            public ConditionalFunction()
            {
                
            }

            /// <summary>
            /// The array is kept as given, not copied, so the new instance shares its parts with
            /// the caller.
            /// </summary>
            private ConditionalFunction(string[] conditionalParts)
            {
                mConditionalFuncArray = conditionalParts;
            }

            /// <summary>
            /// Shallow clone: the clone and the source hold the same parts array, so editing an
            /// element of one shows in the other.
            /// </summary>
            public object Clone()
            {
                return new ConditionalFunction(mConditionalFuncArray);
            }

            /// <summary>
            /// The setter takes the array as given, so it may be null or have a length other than
            /// four.
            /// </summary>
            public string[] ConFunParts
            {
                get { return mConditionalFuncArray; }
                set { mConditionalFuncArray = value; }
            }
        }

        private string mName = string.Empty;
        private string mDescription = string.Empty;
        private string mConversion = string.Empty;
        private ComputationType mType;
        /// <summary>
        /// Every channel starts with a conditional function object, even when Type is Computation
        /// or Alert.
        /// </summary>
        private ConditionalFunction mConditionalFunction = new ConditionalFunction();
        private string mLimitExpression = string.Empty; 

        /// <summary>
        /// Constructs a new ChannelComputation.
        /// </summary>
        public ChannelComputation()
        {
        }

        /// <summary>
        /// Name of the channel
        /// </summary>
        public override string Name
        {
            get { return mName; }
            set
            {
                mName = value;
            }
        }
        /// <summary>
        /// Description of the channel
        /// </summary>
        [DefaultValue("")]
        public override string Description
        {
            get { return mDescription; }
            set
            {
                mDescription = value;
            }
        }
 
        #region dataconversion
        /// <summary>
        /// No external address available. c.g. 0
        /// </summary>
        [XmlIgnore]
        public override uint Address
        {
            // Reads always give 0 and writes are ignored, so the address is never stored or
            // serialized.
            get { return 0x00; }
            set { }
        }

        /// <summary>
        /// No external address available. c.g. 0
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public override string StrAddress => base.StrAddress;
        /// <summary>
        /// No external minimal limit.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public override double Min
        {
            // The limits are the float range widened to double, not double.MinValue and
            // double.MaxValue, and they match the SingleFloat data type below.
            get { return float.MinValue; }
            set { }
        }
        /// <summary>
        /// No external maximal limit.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public override double Max
        {
            get { return float.MaxValue; }
            set { }
        }

        /// <summary>
        /// Data type of the channel. c.g. single float
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public override DataTypes DataType
        {
            // Fixed at SingleFloat whatever is assigned; the empty setter lets shared code that
            // sets the property run without effect.
            get { return DataTypes.FLOAT32; }
            set { }
        }

        /// <summary>
        /// CAN messages byte order. c.g. MSB_LAST
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public override ByteOrders ByteOrder
        {
            get { return ByteOrders.LittleEndian; }
            set {}
        }
        /// <summary>
        /// The unit group
        /// </summary>
        [XmlIgnore]
        public override string UnitGroup
        {
            // The unit group and unit come from the current settings on each read, so changing the
            // defaults changes them for every computed channel.
            get { return RcSettings.Default.strDefUnitGroupDefault; }
            set { }
        }

        /// <summary>
        /// The unit
        /// </summary>
        [XmlIgnore]
        public override string Unit
        {
            get { return Common.RcSettings.Default.strDefUnitDefault; }
            set { }
        }

        /// <summary>
        /// Expression that is converted
        /// </summary>
        [Filter]
        [DisplayName("Formula")]
        [Description("The formula of the channel.")]
        public override string ConversionStr
        {
            get
            {
                return mConversion;
            }
            set
            {
                mConversion = value;
            }
        }

        /// <summary>
        /// Quantisation of the channel
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public override string Quantisation => string.Empty;
        #endregion
          
        /// <summary>
        /// Callers must not request a tooltip for this channel type, because this always throws.
        /// </summary>
        public override string toToolTipText()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Type of the channel computation
        /// </summary>
        [Browsable(false)]
        public ComputationType Type
        {
            // Without a stored value this is Computation (0), which the migration turns into a
            // math source.
            get { return mType; }
            set
            {
                mType = value;
            }
        }
        /// <summary>
        /// Conditional function
        /// </summary>
        [Browsable(false)]
        public ConditionalFunction ConditionalFunc
        {
            get { return mConditionalFunction; }
            set
            {
                mConditionalFunction = value;

            }
        }
        /// <summary>
        /// Expression that is converted
        /// </summary>
        [Filter]
        [ReadOnly(true)]
        [Description("The formula of the channel.")]
        [DisplayName("Formula")]
        [Category("Channel properties")]
        public string LimitExpression
        {
            get
            {
                return mLimitExpression;
            }
            set
            {
                mLimitExpression = value;
            }
        }
    }
}
