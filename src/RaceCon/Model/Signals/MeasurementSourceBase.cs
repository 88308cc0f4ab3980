using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Xml.Serialization;
using RaceCon.A2L;
using RaceCon.Model.Devices;
using RaceCon.Common.DLPToXML;
using RaceCon.Core.Variables;

namespace RaceCon.Model.Signals
{
    /// <summary>
    /// Base class of the sensors and computed sources a platform evaluates: a source is computed by
    /// an evaluation module of the platform, configured through its characteristics, and shows on
    /// measurement sheets and in adjustment groups.
    /// </summary>
    public abstract partial class MeasurementSourceBase : MeasuredSource, IImportElement, IMeasSheetDefinition, RaceCon.GuiLayer.IToolboxItem
    {
        protected string mName = string.Empty;
        protected string mDescription = string.Empty;
        protected string mMeasSheet = string.Empty;
        protected string mSensorTemplate = string.Empty;
        protected PinType mTypeSet;
        protected double[] mCoeffs = (double[])RaceCon.Common.ECC.StandardCoeffs.Clone();
        protected int mCategoryIndex;
        private GroupAdjustNamesList mGANames = new GroupAdjustNamesList();

        /// <summary>Orders channels by their channel type (physical before filtered before raw).</summary>
        public static readonly Comparison<UserChannel> channelTypeSorter = (a, b) => a.Type.CompareTo(b.Type);

        protected MeasurementSourceBase()
        {
        }

        protected MeasurementSourceBase(string name, string description)
        {
            mName = name;
            mDescription = description;
        }

        #region properties

        [Browsable(false)]
        public override string Name
        {
            get => mName;
            set => SetValue(ref mName, value, true);
        }

        [Browsable(false)]
        public virtual string Description
        {
            get => mDescription;
            set => SetValue(ref mDescription, value);
        }

        /// <summary>Measurement sheet the source's channels are shown on.</summary>
        [Browsable(false)]
        public virtual string MeasSheet
        {
            get => mMeasSheet;
            set => SetValue(ref mMeasSheet, value);
        }

        /// <summary>Name of the sensor template the source was created from.</summary>
        [Browsable(false)]
        public virtual string SensorTemplate
        {
            get => mSensorTemplate;
            set => mSensorTemplate = value;
        }

        /// <summary>Pin types the source can be connected to.</summary>
        [Browsable(false)]
        public virtual PinType TypeSet
        {
            get => mTypeSet;
            set => mTypeSet = value;
        }

        /// <summary>Output conversion coefficients (rational function, 6 values).</summary>
        [Browsable(false)]
        public virtual double[] Coeffs
        {
            get => mCoeffs;
            set => mCoeffs = value;
        }

        [Browsable(false)]
        public virtual string UnitGroup { get; set; } = string.Empty;

        [Browsable(false)]
        public virtual string XAxisUnit { get; set; } = string.Empty;

        /// <summary>Index of the source's calibration data on the platform (65535: none).</summary>
        [Browsable(false)]
        public int CalibIndex { get; set; } = 65535;

        /// <summary>False when the user switched the source off; inactive sources are not configured.</summary>
        [Browsable(false)]
        public bool IsMarkedAsActive { get; set; } = true;

        [Browsable(false)]
        public virtual bool UseWithGroupAdjustment { get => false; set { } }

        [XmlIgnore, Browsable(false)]
        public virtual Size CollapsedSize => new Size(574, 40);

        [XmlIgnore, Browsable(false)]
        public virtual Size ExpandedSize => new Size(574, 239);

        #endregion

        #region IToolboxItem (a sensor template in the toolbox)

        int RaceCon.GuiLayer.IToolboxItem.getCategoryIndex() => mCategoryIndex;

        void RaceCon.GuiLayer.IToolboxItem.setCategoryIndex(int index) => mCategoryIndex = index;

        void RaceCon.GuiLayer.IToolboxItem.setToolboxItemName(string newName) => mName = GetValidName(newName, Parent);

        /// <summary>The description, or the name where there is none (the title then stays empty).</summary>
        string RaceCon.GuiLayer.IToolboxItem.getToolTipText() => string.IsNullOrEmpty(mDescription) ? mName : mDescription;

        string RaceCon.GuiLayer.IToolboxItem.getToolTipTitle() => string.IsNullOrEmpty(mDescription) ? string.Empty : mName;

        System.Windows.Forms.ToolTipIcon RaceCon.GuiLayer.IToolboxItem.getToolTipIcon() => System.Windows.Forms.ToolTipIcon.Info;

        System.Windows.Forms.ToolStripMenuItem[] RaceCon.GuiLayer.IToolboxItem.getContextMenuItems() => null;

        #endregion

        #region evaluation

        /// <summary>Prefix of the characteristics of an evaluation module: "Axx_0D_" for module 0x0D.</summary>
        public static string getPrefix(int evaluationModule) => $"Axx_{evaluationModule:X2}_";

        /// <summary>Evaluation module of the platform that computes the source.</summary>
        public virtual int getEvaluationModule(Platform logger, Pin pin = null) => -1;

        /// <summary>The platform (or ECU) that computes the source.</summary>
        public virtual Ecu getLoggerDevice() => getParent<Ecu>();

        /// <summary>Index of the source among the platform's measurements.</summary>
        public virtual short getMeasurementIndex() => (getLoggerDevice() as Platform)?.getMeasurementIndex(this) ?? 0;

        public virtual bool isComputedSource() => false;

        public virtual bool IsConfigurable(bool addLogMsg = false, bool includeDisabled = false) => includeDisabled || IsMarkedAsActive;

        public virtual double GetMinPhys() => Min;

        public virtual double GetMaxPhys() => Max;

        internal virtual RaceCon.A2L.DataTypes getDataType(UserChannel channel) => default;

        private double mRangeMin = float.MinValue;
        private double mRangeMax = float.MaxValue;

        /// <summary>
        /// Physical range of the computed value, unbounded (the float range, as the channels mark
        /// it) until set; sources with a range of their own override it or GetMinPhys/GetMaxPhys.
        /// </summary>
        [XmlIgnore]
        public override double Min
        {
            get => mRangeMin;
            set => SetValue(ref mRangeMin, value, DeviceConfigPart.SensorConfig);
        }

        [XmlIgnore]
        public override double Max
        {
            get => mRangeMax;
            set => SetValue(ref mRangeMax, value, DeviceConfigPart.SensorConfig);
        }

        /// <summary>The wizard that edits the source; null for a source that has none.</summary>
        public virtual RaceCon.GuiLayer.WizardMeasurementSourceBase getWizard(BoxElement be) => null;

        /// <summary>Takes what the source's wizard edited; a source without a wizard has nothing to take.</summary>
        internal virtual void updateFromWizard(WizardData wizardData)
        {
        }

        /// <summary>
        /// The source's characteristics: one for each template of its evaluation module in the
        /// platform's description ("Axx_0D_..."); the size is what they take together.
        /// </summary>
        internal virtual CharacteristicDynamicList CreateCharacteristics(Platform logger, out uint sensorSizeInBytes, List<BoxElement> channelCache = null)
        {
            string prefix = getPrefix(getEvaluationModule(logger, getParent<Pin>()));
            var list = new CharacteristicDynamicList(logger.getA2LTemplates(prefix).Keys
                .Select(name => new CharacteristicDynamic(this, name)).ToList());
            sensorSizeInBytes = (uint)list.Values.Sum(c => c.getDataWidthInBytes());
            return list;
        }

        /// <summary>Names (after the module prefix) of the parameters that several sources share.</summary>
        protected internal const string ParAdjVal = "ADJ_VAL";
        protected internal const string ParCurve = "CURVE";
        protected internal const string ParMax = "MAX";

        /// <summary>The description file's data type of an input or output type.</summary>
        public static RaceCon.A2L.DataTypes toDataType(InputDataTypes type)
        {
            switch (type)
            {
                case InputDataTypes.SBYTE: return RaceCon.A2L.DataTypes.SBYTE;
                case InputDataTypes.UBYTE: return RaceCon.A2L.DataTypes.BYTE;
                case InputDataTypes.SSHORT: return RaceCon.A2L.DataTypes.SWORD;
                case InputDataTypes.USHORT: return RaceCon.A2L.DataTypes.WORD;
                case InputDataTypes.SLONG: return RaceCon.A2L.DataTypes.SLONG;
                case InputDataTypes.ULONG: return RaceCon.A2L.DataTypes.LONG;
                default: return RaceCon.A2L.DataTypes.FLOAT32;
            }
        }

        /// <summary>The math output types share the numbers of the input types.</summary>
        /// <summary>
        /// Starts the calibration of the source on the platform that evaluates it: gives that
        /// platform, and whether its working page must be copied to the reference page (for an
        /// active source with a calibration index) for the platform to take the adjustment.
        /// False when no platform evaluates the source.
        /// </summary>
        public bool startCalibration(out bool copyWorkToRefRequired, out Platform logger)
        {
            logger = getLoggerDevice() as Platform;
            copyWorkToRefRequired = logger != null && IsMarkedAsActive && CalibIndex != 65535;
            return logger != null;
        }

        public static RaceCon.A2L.DataTypes toDataType(OutputDataTypeMath type) => toDataType((InputDataTypes)(int)type);

        /// <summary>The signed math output type of a data type's width (floats stay float, 64 bits give 32).</summary>
        public static OutputDataTypeMath fromDataTypeToSigned(RaceCon.A2L.DataTypes type)
        {
            switch (type)
            {
                case RaceCon.A2L.DataTypes.BYTE:
                case RaceCon.A2L.DataTypes.SBYTE: return OutputDataTypeMath.SBYTE;
                case RaceCon.A2L.DataTypes.WORD:
                case RaceCon.A2L.DataTypes.SWORD: return OutputDataTypeMath.SSHORT;
                case RaceCon.A2L.DataTypes.FLOAT32:
                case RaceCon.A2L.DataTypes.FLOAT64: return OutputDataTypeMath.FLOAT;
                default: return OutputDataTypeMath.SLONG;
            }
        }

        /// <summary>
        /// The source's entry in the platform's evaluation configuration: its module, index, name,
        /// the hardware channel of its pin and its adjustment index; the sources add their type,
        /// inputs and parameters.
        /// </summary>
        protected internal virtual AWMConfig.AWM CreateAWM(Platform platform, Pin pin, int idx, IDictionary<Pin, AWMConfig.hwConfig> configDict, IList<BoxElement> inputChannels)
        {
            var awm = new AWMConfig.AWM
            {
                awm_type = getEvaluationModule(platform, pin),
                vc_idx = idx,
                name = Name,
                config = new AWMConfig.AWM.Config { unit = Unit, fact = 1.0f, adjIndex = CalibIndex == 65535 ? -1 : CalibIndex },
            };
            if (pin != null && configDict != null && configDict.TryGetValue(pin, out AWMConfig.hwConfig hw))
            {
                awm.config.hwChannelIdx = hw.hwChannelIdx;
            }
            return awm;
        }

        /// <summary>
        /// Sets the output coefficients (physical to raw, as Coeffs holds them) and the entry's
        /// raw-to-physical factor and offset: forced quantization takes the given factor and offset,
        /// a float output the standard coefficients, an integer output the 1-2-5 step that maps
        /// Min..Max onto the type's range.
        /// </summary>
        protected void CalcAndSetOutputCoeffs(AWMConfig.AWM awm, InputDataTypes type, double min, double max,
            bool forceQuantization = false, double qFactor = 1.0, double qOffset = 0.0)
        {
            double[] coeffs = (double[])RaceCon.Common.ECC.StandardCoeffs.Clone();
            if (forceQuantization && qFactor != 0.0)
            {
                coeffs[1] = 1.0 / qFactor;
                coeffs[2] = -qOffset / qFactor;
            }
            else if (type != InputDataTypes.FLOAT)
            {
                coeffs = RaceCon.Model.Extensions.CalculateQuantization(min, max,
                    CalcOutputType.GetInternalMinValue(type), CalcOutputType.GetInternalMaxValue(type), 1.0);
            }
            mCoeffs = coeffs;
            if (awm?.config != null && coeffs[1] != 0.0)
            {
                awm.config.fact = (float)(coeffs[5] / coeffs[1]);
                awm.config.offs = (float)(-coeffs[2] / coeffs[1]);
            }
        }

        /// <summary>Adds a numeric parameter of the evaluation.</summary>
        protected static void AddVariableParameter(AWMConfig.AWM awm, string name, double value) =>
            awm.parameter.Add(new AWMConfig.AWM.Parameter(name, value));

        /// <summary>Adds a parameter that is a value or, when it references one, a variable by name.</summary>
        protected static void AddVariableParameter(AWMConfig.AWM awm, string name, ValueOrVariableReference value)
        {
            ChannelVariable variable = value?.GetChannelVariableOrNullIfExplicit();
            awm.parameter.Add(variable != null
                ? new AWMConfig.AWM.Parameter(name, variable.Name)
                : new AWMConfig.AWM.Parameter(name, value?.GetExplicitValueOrVariableInitialValue() ?? 0.0));
        }

        /// <summary>The channel that carries the computed value: what is measured of the source.</summary>
        protected Channel getOutputChannel() => mChildElements.OfType<Channel>().FirstOrDefault();

        [XmlIgnore, Browsable(false)]
        public override uint Address
        {
            get => getOutputChannel()?.Address ?? 0;
            set
            {
                Channel channel = getOutputChannel();
                if (channel != null)
                {
                    channel.Address = value;
                }
            }
        }

        public override uint getDataWidthInBytes() => getOutputChannel()?.getDataWidthInBytes() ?? 0;

        public override MeasurementStartMode getMode() => getOutputChannel()?.getMode() ?? MeasurementStartMode.NotSupported;

        internal override double AddSample(byte[] data, ref int offset, bool changeEndianess, ref DateTime ts, bool isMasterTimestamp = false)
        {
            Channel channel = getOutputChannel();
            return channel == null ? double.NaN : channel.AddSample(data, ref offset, changeEndianess, ref ts, isMasterTimestamp);
        }

        /// <summary>Inverts rational function coefficients in place (physical to raw becomes raw to physical).</summary>
        public static void inverseCoeffs(double[] coeffs)
        {
            // f(x) = (a x^2 + b x + c) / (d x^2 + e x + f); for linear functions (a = d = 0) the
            // inverse swaps numerator and denominator roles: x = (f y - c) / (-e y + b).
            double b = coeffs[1], c = coeffs[2], e = coeffs[4], f = coeffs[5];
            coeffs[0] = 0;
            coeffs[1] = f;
            coeffs[2] = -c;
            coeffs[3] = 0;
            coeffs[4] = -e;
            coeffs[5] = b;
        }

        #endregion

        #region adjustment groups

        /// <summary>The adjustment groups the source takes part in.</summary>
        [Browsable(false)]
        public GroupAdjustNamesList GANames
        {
            get => mGANames;
            set => mGANames = value ?? new GroupAdjustNamesList();
        }

        public bool isAdjusted(string groupName) => mGANames.Contains(groupName);

        public void addToAdjustmentGroup(string groupName)
        {
            if (!mGANames.Contains(groupName))
            {
                mGANames.Add(groupName);
                changedBoxElementValue(new BoxElement[] { this });
            }
        }

        public void removeFromAdjustmentGroup(string groupName)
        {
            if (mGANames.Remove(groupName))
            {
                changedBoxElementValue(new BoxElement[] { this });
            }
        }

        #endregion

        #region measurement sheet

        public virtual Characteristic getMacroCharacteristic(Characteristic characteristic) => characteristic;

        /// <summary>The channels and characteristics the source contributes to a measurement page.</summary>
        public virtual void getItemsForMeasPage(out List<PinChannelMsi> channels, out List<Characteristic> characteristics,
            ref CharacteristicECU calibrationDataArray, ref int calibrationParaIndex)
        {
            channels = getBoxElementList<PinChannelMsi>();
            characteristics = getBoxElementList<Characteristic>();
        }

        internal virtual void updateAfterSave()
        {
        }

        #endregion

        public override DocumentType getDocumentType() => DocumentType.Sheet;

        public virtual T Accept<T>(IImportVisitor<T> visitor) => visitor.Visit(this);
    }
}
