/*
 * Models a condition block that compares an input channel with a second channel, a single
 * constant, a list of constants or a min/max range. It turns its settings into two device forms:
 * CreateAWM builds an AWM configuration, and CreateCharacteristics packs the settings into an
 * OPERAND_PARAM array whose slot order depends on the compare mode. getFormula renders the
 * condition as readable text, which the Description property shows. On project load,
 * checkProjectLoadState removes input links that the mode does not allow. All settings live in
 * private fields, and each property setter passes its change through SetValue tagged as
 * SensorConfig.
 */
using RaceCon.A2L;
using App.Properties;
using RaceCon.Common;
using static RaceCon.Common.DLPToXML.AWMConfig;
using RaceCon.GuiLayer;
using RaceCon.Licensing;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals.Transformations;
using RaceCon.Core.Variables;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace RaceCon.Model.Signals
{
    public sealed class ConditionSourceEvaluation
        : ConditionSourceBase
    {
        /// <summary>
        /// Parameter names. CreateAWM passes them as AWM input names, and CreateCharacteristics
        /// appends each to the module prefix to find its characteristic.
        /// </summary>
        private const string parOPERAND1 = "OPERAND1";
        private const string parOPERAND2 = "OPERAND2";
        private const string parCOMPARE_MODE = "COMPARE_MODE";
        private const string parOPERATOR = "OPERATOR";
        private const string parOPERAND_PARAM = "OPERAND_PARAM";

        /// <summary>
        /// The numeric values are cast directly to AWM.ConditionCompareMode.Mode and written as raw
        /// characteristic values (Channel 0, Const 1, MultiConst 2, Range 3), so reordering the
        /// members changes what the device receives.
        /// </summary>
        public enum CompareModes
        {
            Channel = 0,
            Const,
            MultiConst,
            Range
        }

        /// <summary>
        /// The Description text is what getFormula prints for each operator. The numeric values are
        /// cast to AWM.ConditionOperator.OpType and written raw, so their order matters as much as
        /// in CompareModes.
        /// </summary>
        public enum Operators
        {
            [Description("==")]
            Equals = 0,
            [Description("!=")]
            NotEquals,
            [Description(">=")]
            GreaterAs,
            [Description("<=")]
            SmallerAs,
            [Description(">")]
            Greater,
            [Description("<")]
            Smaller,
            [Description("Bit-Test")]
            BitAnd,
        }

        public static string getDisplayTypeName()
        {
            return Resources.strDisplayTypeSensorCondition;
        }

        private CompareModes mCompareMode;
        private Operators mCompareOperator;
        private double mTurnOffDelay;
        /// <summary>
        /// The step up and step down times default to 1000 ms, matching the DefaultValue(1000) on
        /// AdvanceTime and ReduceTime. They are only emitted in MultiConst mode.
        /// </summary>
        private double mAdvanceTime = 1000.0;// ms
        private double mReduceTime = 1000.0;    // ms
        /// <summary>
        /// The debounce time is emitted in every mode and always takes the first slot of the
        /// parameter array.
        /// </summary>
        private double mDebounceTime;
        private double mSingleConst;
        /// <summary>
        /// Starts as an empty list rather than null, so getFormula and both export methods can
        /// enumerate it without a check.
        /// </summary>
        private List<double> mMultiConst = new List<double>();
        private double mRangeMinValue;
        private double mRangeMaxValue;

        /// <summary>
        /// Adds no child elements of its own, unlike the named constructors below.
        /// </summary>
        public ConditionSourceEvaluation()
        {
        }

        internal ConditionSourceEvaluation(bool doNotCreateId)
            : base(doNotCreateId)
        { }

        /// <summary>
        /// Adds only the input and compare references, with no default pin. The mode and operator
        /// keep their zero defaults, Channel and Equals.
        /// </summary>
        internal ConditionSourceEvaluation(
            Platform logger,
            string name,
            string description
        )
            : base(logger, name, description)
        {
            AddBoxElement(new BoxElement[] { new ConditionChannelRef() }); // Input input channel
            AddBoxElement(new BoxElement[] { new CompareChannelRef() });   // Input compare channel
        }

        /// <summary>
        /// Range condition: the private constructor creates the children, and this one switches the
        /// mode to Range. The operator stays Equals because Range does not use it.
        /// </summary>
        internal ConditionSourceEvaluation(
            string name,
            double minValue,
            double maxValue,
            uint turnOffDelay
        )
            : this(name, turnOffDelay)
        {
            mCompareMode = CompareModes.Range;
            mRangeMinValue = minValue;
            mRangeMaxValue = maxValue;
        }

        /// <summary>
        /// Single-constant condition, comparing the input with value through the given operator.
        /// </summary>
        public ConditionSourceEvaluation(
            string name,
            double value,
            Operators compareOperator,
            uint turnOffDelay
        )
            : this(name, turnOffDelay)
        {
            mCompareOperator = compareOperator;
            mCompareMode = CompareModes.Const;
            mSingleConst = value;
        }

        /// <summary>
        /// Gives the block and each of its three children a fresh Id, makes this block their Parent
        /// and adds them straight to mChildElements in a fixed order: input reference, compare
        /// reference, then a default pin of ChannelType.Other. The uint turn-off delay is stored as
        /// a double.
        /// </summary>
        private ConditionSourceEvaluation(
            string name,
            uint turnOffDelay
        )
        {
            Id = BoxElement.getNewId();
            mName = name;
            mTurnOffDelay = turnOffDelay;

            var condRef = new ConditionChannelRef { Id = BoxElement.getNewId(), Parent = this };
            mChildElements.Add(condRef); // Input input channel

            var cmpRef = new CompareChannelRef { Id = BoxElement.getNewId(), Parent = this };
            mChildElements.Add(cmpRef);   // Input compare channel

            // Default mapping
            var pin = new PinChannelMsi(ChannelType.Other) { Id = BoxElement.getNewId(), Parent = this };
            mChildElements.Add(pin);
        }

        /// <summary>
        /// Built from getFormula on every read. The setter discards assignments, and XmlIgnore
        /// keeps the text out of saved projects.
        /// </summary>
        [XmlIgnore]
        [ReadOnly(true)]
        public override string Description
        {
            get
            {
                return string.Format(Resources.strConditionSourceDesc, getFormula());
            }
            set
            {
            }
        }

        /// <summary>
        /// Always returns 12. CreateCharacteristics also uses this value to build the prefix of
        /// every characteristic name.
        /// </summary>
        public override int getEvaluationModule(Platform logger, Pin pin)
        {
            return 12;
        }

        /// <summary>
        /// Starts from the base AWM, resets its config to ascii and binds the input channel as
        /// OPERAND1. It then adds the parameters for the current mode, a debounce time for every
        /// mode, and, except in MultiConst, the turn-off delay and output mode.
        /// </summary>
        protected internal override AWM CreateAWM(Platform platform, Pin pin, int idx, IDictionary<Pin, hwConfig> configDict, IList<BoxElement> inputChannels)
        {
            var awm = base.CreateAWM(platform, pin, idx, configDict, inputChannels);
            awm.config.SetToDefault(Unit, RaceCon.Common.DLPToXML.ConfigBase.DataType.ascii);

            InitInputEx<ConditionChannelRef>(awm, true, parOPERAND1);

            // These casts depend on CompareModes and Operators having the same numeric values as
            // the AWM enums.
            awm.compareMode = new AWM.ConditionCompareMode { value = (AWM.ConditionCompareMode.Mode)mCompareMode };
            awm.operator_ = new AWM.ConditionOperator { value = (AWM.ConditionOperator.OpType)mCompareOperator };

            switch (CompareMode)
            {
                case CompareModes.Channel:
                    // Only Channel mode binds a second input. The other modes supply their
                    // operands as variable parameters.
                    InitInputEx<CompareChannelRef>(awm, true, parOPERAND2);
                    break;
                case CompareModes.Const:
                    AddVariableParameter(awm, "CONSTVAR", mSingleConst);
                    break;
                case CompareModes.Range:
                    AddVariableParameter(awm, "RANGE_LEFT", mRangeMinValue);
                    AddVariableParameter(awm, "RANGE_RIGHT", mRangeMaxValue);
                    break;
                case CompareModes.MultiConst:

                    AddVariableParameter(awm, "ADVANCE_TIME", mAdvanceTime);
                    AddVariableParameter(awm, "REDUCE_TIME", mReduceTime);

                    // The lambda increments i as AddRange enumerates the sequence, so i equals the
                    // element count once num is assigned. For constants [5, 7, 9] this gives idx
                    // 0, 1, 2 and num 3. The values are physical, converted to float.
                    var operandArray = new AWM.ArrayType(parOPERAND_PARAM);
                    var i = 0;
                    operandArray.value.AddRange(mMultiConst.Select(x => new AWM.ArrayType.ArrayValue { idx = i++, value = Convert.ToSingle(x) }));
                    operandArray.num = i;
                    awm.array = new AWM.ArrayType[] { operandArray };
                    break;
            }

            AddVariableParameter(awm, "DEBOUNCE_TIME", mDebounceTime);

            // MultiConst uses step up and down times in place of a turn-off delay and output mode,
            // so both are left out here.
            if (CompareMode != CompareModes.MultiConst)
            {
                AddVariableParameter(awm, "TURN_OFF_DELAY", (ValueOrVariableReference)mTurnOffDelay);

                addOutputMode(awm);
            }

            return awm;
        }

        /// <summary>
        /// Fills the characteristics list from base under the module-12 prefix. The mode-specific
        /// operands and timings go into one zero-padded raw OPERAND_PARAM array, and its used
        /// length goes into OPERAND_PARAM_NUM.
        /// </summary>
        override internal CharacteristicDynamicList CreateCharacteristics(Platform logger, out uint sensorSizeInBytes, List<BoxElement> channelCache = null)
        {

            CharacteristicDynamicList ret = base.CreateCharacteristics(logger, out sensorSizeInBytes);
            string prefix = getPrefix(this.getEvaluationModule(logger, null));

            // The returned channel can be null. convertToRawValue uses it for scaling and width.
            Channel inputChannel = InitInputEx<ConditionChannelRef>(this, ret, prefix, parOPERAND1, false);

            // Turns a physical operand into the raw integer the device compares against. With an
            // input channel, toRaw scales the value, a cast truncates it to the channel's width (a
            // raw 12.9 on a WORD channel becomes 12), and a FLOAT32 value becomes its IEEE bit
            // pattern (1.0 gives 1065353216). Any other data type throws NotSupportedException.
            Func<double, uint> convertToRawValue = (double physicalValue) =>
            {
                double physicalValueTemp2 = physicalValue;

                if (inputChannel != null) {
                    physicalValueTemp2 = inputChannel.toRaw(physicalValue);
                    switch (inputChannel.DataType) {
                        case DataTypes.BYTE:
                        case DataTypes.SBYTE:
                            physicalValueTemp2 = (byte)physicalValueTemp2;
                            break;
                        case DataTypes.WORD:
                        case DataTypes.SWORD:
                            physicalValueTemp2 = (UInt16)physicalValueTemp2;
                            break;
                        case DataTypes.LONG:
                        case DataTypes.SLONG:
                            physicalValueTemp2 = (UInt32)physicalValueTemp2;
                            break;
                        case DataTypes.FLOAT32:
                            physicalValueTemp2 = BitConverter.ToUInt32(BitConverter.GetBytes((float)physicalValueTemp2), 0);
                            break;
                        default:
                            throw new NotSupportedException(inputChannel.DataType.ToString());
                    }
                }

                // With no input channel, the physical value goes here unscaled. Convert.ToUInt32
                // rounds to nearest-even and throws OverflowException for negative or too-large
                // values.
                return Convert.ToUInt32(physicalValueTemp2);
            };

            if (CompareMode != CompareModes.Channel)
            {
                /*Unused, just for not having any intentional invalid characteristics is a ConditionSourceNodeEval input*/
                SetInputChannelCharacteristics(ret, prefix, parOPERAND2, null, false, 0);
            }

            // find results are used without a null check, so the base list must already contain
            // the COMPARE_MODE, OPERATOR, OPERAND_PARAM and OPERAND_PARAM_NUM characteristics.
            CharacteristicDynamic c = ret.find(prefix + parCOMPARE_MODE);
            c.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, (double)(int)CompareMode);

            c = ret.find(prefix + parOPERATOR);
            c.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, (double)(int)CompareOperator);

            SetOutputCoeffs(ret, prefix, 0, ECC.StandardCoeffs);

            // The whole array is zeroed first, so slots the current mode does not fill carry no
            // values from earlier settings.
            var paramArray = ret.find(prefix + parOPERAND_PARAM);
            var array = paramArray.ValueWP.getValues(ValueObjectFormat.Raw, ValueRequestType.FncValues) as double[];
            for (int i = array.Length - 1; i >= 0; i--)
            {
                array[i] = 0.0;
            }

            // ctr is both the next slot and the final count. Range gives [debounce, rawMin,
            // rawMax, turnOff, OnTime, OffTime, OutputType], so ctr is 7. Channel gives 5 and
            // Const gives 6.
            uint ctr = 0;
            array[ctr++] = mDebounceTime;

            switch (CompareMode)
            {
                case CompareModes.Channel:
                    array[ctr++] = mTurnOffDelay;
                    array[ctr++] = OnTime;
                    array[ctr++] = OffTime;
                    array[ctr++] = (int)OutputType;
                    // Here OPERAND2 is bound to the real compare channel. The other modes only set
                    // the placeholder shown earlier.
                    InitInputEx<CompareChannelRef>(this, ret, prefix, parOPERAND2, true);
                    break;
                case CompareModes.Const:
                    array[ctr++] = convertToRawValue(mSingleConst);
                    array[ctr++] = mTurnOffDelay;
                    array[ctr++] = OnTime;
                    array[ctr++] = OffTime;
                    array[ctr++] = (int)OutputType;
                    break;
                case CompareModes.Range:
                    array[ctr++] = convertToRawValue(mRangeMinValue);
                    array[ctr++] = convertToRawValue(mRangeMaxValue);
                    array[ctr++] = mTurnOffDelay;
                    array[ctr++] = OnTime;
                    array[ctr++] = OffTime;
                    array[ctr++] = (int)OutputType;
                    break;
                // MultiConst fills 3 + N slots. The constants must fit in what remains of the
                // array, or the write throws IndexOutOfRangeException.
                case CompareModes.MultiConst:
                    array[ctr++] = mAdvanceTime;
                    array[ctr++] = mReduceTime;
                    foreach (var cnst in mMultiConst)
                    {
                        array[ctr++] = convertToRawValue(cnst);
                    }
                    break;
            }
            paramArray.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, array);

            c = ret.find(prefix + "OPERAND_PARAM_NUM");
            // Tells the device how many leading slots of OPERAND_PARAM are valid.
            c.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, (double)ctr);

            return ret;
        }

        /// <summary>
        /// Hides the step times in Channel and Const mode and the turn-off delay in MultiConst
        /// mode. Range keeps every property. The loops run backwards so that RemoveAt never shifts
        /// an index that has not been checked yet.
        /// </summary>
        public override PropertyDescriptorCollection getPrintProperties()
        {
            var properties = base.getPrintProperties();
            switch (mCompareMode)
            {
                case CompareModes.Channel:
                case CompareModes.Const:
                    for (int i = properties.Count - 1; i >= 0; i--)
                    {
                        PropertyDescriptor property = properties[i];
                        if (property.Name == nameof(AdvanceTime) || property.Name == nameof(ReduceTime))
                        {
                            properties.RemoveAt(i);
                        }
                    }
                    break;
                case CompareModes.MultiConst:
                    for (int i = properties.Count - 1; i >= 0; i--)
                    {
                        PropertyDescriptor property = properties[i];
                        if (property.Name == nameof(TurnOffDelay))
                        {
                            properties.RemoveAt(i);
                        }
                    }
                    break;
            }
            return properties;
        }

        /// <summary>
        /// Runs on project load. In Channel mode the compare reference keeps only its first link.
        /// The input reference keeps only links to Channel sources. Each removal logs a warning,
        /// and the method returns true if base or this method reported or changed anything.
        /// </summary>
        override protected bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            bool messageWritten = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);
            bool fixed_ = false;
            var parent = getBox();

            switch (CompareMode)
            {
                case CompareModes.Channel:
                    var compare_elem = getDirectBoxElement<CompareChannelRef>();
                    if (compare_elem != null)
                    {
                        var links = compare_elem.getLinks();
                        // Starts at 1 so that the first link is kept and every further one is
                        // removed as ambiguous.
                        for (var i = 1; i < links.Count; i++)
                        {
                            var link = links[i];
                            var source = parent.getBoxElement(link.getLinkedId(compare_elem.Id));
                            parent.removeLink(compare_elem, source);
                            MessageModel.AddLogMessage(LogLevel.Warning,
                                string.Format(Resources.strRemovedAmbigousLinkMsg, source.getLogMessageName()),
                                this, false);

                            fixed_ = true;
                        }
                    }
                    break;
            }

            var input_elem = getDirectBoxElement<ConditionChannelRef>();
            if (input_elem != null)
            {
                var links = input_elem.getLinks();
                for (var i = 0; i < links.Count; i++)
                {
                    var source = parent.getBoxElement(links[i].getLinkedId(input_elem.Id));
                    // Links whose source cannot be resolved are skipped rather than removed.
                    if (source == null || source is Channel)
                    {
                        // Only channels are allowed
                        continue;
                    }

                    parent.removeLink(input_elem, source);
                    MessageModel.AddLogMessage(LogLevel.Warning,
                        string.Format(Resources.strRemovedAmbigousLinkMsg, source.getLogMessageName()),
                        this, false);

                    fixed_ = true;
                }
            }

            return messageWritten || fixed_;
        }

        /// <summary>
        /// Returns an empty string when there is no input reference. Unlinked channels appear as
        /// strNoLink. For example, Range with 0 and 10 on Speed gives "0 &lt;= Speed &lt;= 10", and
        /// MultiConst [1, 2, 3] with Equals gives "Speed == (1 or 2 or 3)".
        /// </summary>
        override internal string getFormula()
        {
            if (InputChannelRef == null)
            {
                return String.Empty;
            }

            StringBuilder strBuilder = new StringBuilder();
            var inputName = this.InputChannelRef?.getRefElement<Channel>()?.Name ?? App.Properties.Resources.strNoLink;

            switch (CompareMode)
            {
                case CompareModes.Range:
                    var range_min = mRangeMinValue.ToString(CultureInfo.InvariantCulture);
                    var range_max = mRangeMaxValue.ToString(CultureInfo.InvariantCulture);
                    strBuilder.Append($"{range_min} <= {inputName} <= {range_max}");
                    break;
                case CompareModes.Channel:
                    var compareName = this.CompareChannelRef?.getRefElement<Channel>()?.Name ?? App.Properties.Resources.strNoLink;
                    strBuilder.Append($"{inputName} {EnumDesc.GetDescription(mCompareOperator)} {compareName}");
                    break;
                case CompareModes.Const:
                    // Converted to raw and cast to ulong for every Const operator, although only
                    // the BitAnd branch uses it.
                    var constant = (ulong)(this.InputChannelRef?.getRefElement<Channel>()?.toRaw(mSingleConst) ?? mSingleConst);
                    switch (mCompareOperator)
                    {
                        case Operators.BitAnd:
                            // Passes twice the channel's byte width to toHex, or 8 when no channel
                            // is linked.
                            var bytes = (this.InputChannelRef?.getRefElement<Channel>()?.getDataWidthInBytes() ?? 4) * 2;
                            strBuilder.Append($"{inputName} {EnumDesc.GetDescription(mCompareOperator)} {Conversion.toHex((long)constant, bytes, true)}");
                            break;
                        default:
                            var inputChannel = this.InputChannelRef?.getRefElement<Channel>();
                            object valueString = mSingleConst.ToString(CultureInfo.InvariantCulture);
                            // The verbal text replaces the value only when the constant parses as
                            // a long and that key exists in the channel's verbal table. A value of
                            // 2 is looked up, while 2.5 fails to parse and stays "2.5".
                            if (inputChannel != null && inputChannel.isVerbalConversion()
                                && long.TryParse(valueString.ToString(), out long integerConstant)
                                && inputChannel.getVerbalDict().TryGetValue(integerConstant, out string verbalValue))
                            {
                                valueString = verbalValue;
                            }

                            strBuilder.Append($"{inputName} {EnumDesc.GetDescription(mCompareOperator)} {valueString}");
                            break;
                    }
                    break;
                case CompareModes.MultiConst:
                    StringBuilder multiConst = new StringBuilder();
                    for (int i = 0; i < mMultiConst.Count; i++)
                    {
                        // The constants are formatted with the current culture, unlike the
                        // invariant formatting in the Range and Const branches.
                        multiConst.Append($"{mMultiConst[i]}{((i + 1) < mMultiConst.Count ? " or " : String.Empty)}");
                    }

                    strBuilder.Append($"{inputName} {EnumDesc.GetDescription(mCompareOperator)} ({multiConst})");
                    break;
            }

            return strBuilder.ToString();
        }

        /// <summary>
        /// The settings properties are hidden from the property grid. Their setters go through
        /// SetValue, so each change is attributed to the sensor configuration.
        /// </summary>
        [Browsable(false)]
        public CompareModes CompareMode
        {
            get { return mCompareMode; }
            set { SetValue<CompareModes>(ref mCompareMode, value, DeviceConfigPart.SensorConfig); }
        }

        [Browsable(false)]
        public Operators CompareOperator
        {
            get { return mCompareOperator; }
            set { SetValue<Operators>(ref mCompareOperator, value, DeviceConfigPart.SensorConfig); }
        }

        [PrintAttribute("Debounce time [ms]")]
        [Browsable(false)]
        [DefaultValue(0.0)]
        public double DebounceTime
        {
            get { return mDebounceTime; }
            set { SetValue<double>(ref mDebounceTime, value, DeviceConfigPart.SensorConfig); }
        }

        [PrintAttribute("Turn off delay [ms]")]
        [Browsable(false)]
        [DefaultValue(0.0)]
        public double TurnOffDelay
        {
            get { return mTurnOffDelay; }
            set { SetValue<double>(ref mTurnOffDelay, value, DeviceConfigPart.SensorConfig); }
        }

        [PrintAttribute("Step up time [ms]")]
        [Browsable(false)]
        [DefaultValue(1000)]
        public double AdvanceTime
        {
            get
            {
                return mAdvanceTime;
            }
            set
            {
                SetValue<double>(ref mAdvanceTime, value, DeviceConfigPart.SensorConfig);
            }
        }

        [PrintAttribute("Step down time [ms]")]
        [Browsable(false)]
        [DefaultValue(1000)]
        public double ReduceTime
        {
            get
            {
                return mReduceTime;
            }
            set
            {
                SetValue<double>(ref mReduceTime, value, DeviceConfigPart.SensorConfig);
            }
        }

        [Browsable(false)]
        public double RangeMinValue
        {
            get { return mRangeMinValue; }
            set { SetValue<double>(ref mRangeMinValue, value, DeviceConfigPart.SensorConfig); }
        }

        [Browsable(false)]
        public double RangeMaxValue
        {
            get { return mRangeMaxValue; }
            set { SetValue<double>(ref mRangeMaxValue, value, DeviceConfigPart.SensorConfig); }
        }

        [Browsable(false)]
        public double SingleConst
        {
            get { return mSingleConst; }
            set { SetValue<double>(ref mSingleConst, value, DeviceConfigPart.SensorConfig); }
        }

        /// <summary>
        /// Only assigning a new list goes through SetValue. Editing the returned list in place does
        /// not.
        /// </summary>
        [Browsable(false)]
        public List<double> MultiConst
        {
            get { return mMultiConst; }
            set { SetValue<List<double>>(ref mMultiConst, value, DeviceConfigPart.SensorConfig); }
        }

        /// <summary>
        /// Looked up among the direct children on each read rather than cached, and excluded from
        /// XML because the child itself is serialized.
        /// </summary>
        [XmlIgnore]
        public ConditionChannelRef InputChannelRef
        {
            get
            {
                return getDirectBoxElement<ConditionChannelRef>();
            }
        }

        [XmlIgnore]
        public CompareChannelRef CompareChannelRef
        {
            get
            {
                return getDirectBoxElement<CompareChannelRef>();
            }
        }
    }
}
