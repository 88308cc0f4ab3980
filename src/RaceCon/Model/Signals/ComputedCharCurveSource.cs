/*
 * Builds a curve sensor whose input is another channel instead of a pin. The wizard constructor
 * wires a chain of input channel reference, curve, saturation and output data type into an output
 * concentrator, and the adjustment offset joins that concentrator through its switch. For the
 * device, the base CreateAWM and CreateCharacteristics output is extended: the referenced channel
 * is connected as input "IN", and output coefficients are computed from the range and the
 * forced-quantization settings. Wizard edits become undoable commands through GetCommands, which
 * adds quantization and input-channel changes to the base comparison. On project load, projects
 * written at or before mRCVersion1_7_0_18 get their adjustment offset reset and hidden, and
 * children without a valid id get new ones.
 */
namespace RaceCon.Model.Signals
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Xml.Serialization;
    using RaceCon.Common;
    using static RaceCon.Common.DLPToXML.AWMConfig;
    using RaceCon.GuiLayer;
    using RaceCon.Licensing;
    using RaceCon.Model.Devices;
    using RaceCon.Model.Signals.Transformations;

    /// <summary>
    /// Curve sensor fed by another channel instead of a pin, with optional forced quantization of
    /// the output.
    /// </summary>
    public sealed class ComputedCharCurveSource : CharCurveSource
    {
        /// <summary>
        /// Fixed size returned by ExpandedSize for every instance, whatever the chain holds.
        /// </summary>
        private static readonly Size mDefaultSize = new Size(574, 182);

        /// <summary>
        /// Creates an empty source with no processing chain or channels.
        /// </summary>
        public ComputedCharCurveSource()
        {
        }

        /// <summary>
        /// PinType.None because the source has no pin. The base constructor sets mCategoryIndex to
        /// 1 but builds no chain.
        /// </summary>
        public ComputedCharCurveSource(string name, string description)
            : base(PinType.None, name, description)
        {
        }

        /// <summary>
        /// Unlike the pin version, Min and Max are not put in order here, and the sensor template
        /// fields are not set.
        /// </summary>
        internal ComputedCharCurveSource(BoxElement parent, CharCurveSourceWizardData wizardData, PinType type, string name, string description)
            : base(type, name, description)
        {
            mXAxisUnit = wizardData.XAxisUnit;
            mUnitGroup = wizardData.UnitGroup.Name;
            mUnit = wizardData.Unit.Name;
            mMeasSheet = wizardData.MeasSheet;
            // The quantization settings are used later in CreateCharacteristics for the output
            // coefficients and in GetCommands for change detection.
            mForceQuantization = wizardData.ForceQuantization;
            mFactor = wizardData.Factor;
            mOffset = wizardData.Offset;

            // Fixed layout positions in the chain diagram. The input channel reference takes the
            // place of the pin version's input concentrators.
            InputChannelRef inputChannelReference = new InputChannelRef(wizardData.InputChannel, new Rectangle(10, 127, 140, 50));
            Curve curve = new Curve(wizardData.SamplingPointList, new Rectangle(190, 127, 50, 50));
            Saturation saturation = new Saturation(wizardData.Min, wizardData.Max, new Rectangle(277, 127, 50, 50));
            OutputDataType outputDataType = new OutputDataType(wizardData.OutputType, new Rectangle(341, 127, 50, 50));
            AdjustmentOffsetSwitch useAdjOffset = new AdjustmentOffsetSwitch(wizardData.UseAdjustmentOffset, new Rectangle(341, 183, 50, 50));
            AdjustmentOffset adjustmentOffset = new AdjustmentOffset(wizardData.AdjustmentOffsetValue, new Rectangle(277, 183, 50, 50));
            Concentrator concentratorOutput = new Concentrator(new Rectangle(408, 150, 0, 0));

            // The adjustment offset stays in the chain but is hidden in the pin-to-channel view.
            useAdjOffset.VisibleInPinToChannel = adjustmentOffset.VisibleInPinToChannel = false;

            // Seven blocks, with no input concentrators, so there is no raw pass-through path.
            AddBoxElement(new BoxElement[]
                {
                    inputChannelReference,
                    curve,
                    saturation,
                    outputDataType,
                    useAdjOffset,
                    adjustmentOffset,
                    concentratorOutput
                });

            // Main path: referenced channel -> curve -> saturation -> output type -> output
            // concentrator.
            addLink(inputChannelReference, curve);
            addLink(curve, saturation);
            addLink(saturation, outputDataType);
            addLink(outputDataType, concentratorOutput);

            // As in the pin version, the offset reaches the output only through its switch block.
            addLink(adjustmentOffset, useAdjOffset);
            addLink(useAdjOffset, concentratorOutput);

            // The output type block serves as the output, and there is no direct raw channel.
            CreateChannels(parent, outputDataType, null);
        }

        /// <summary>
        /// Builds only template channels under the given parent element, with no chain, name or
        /// description.
        /// </summary>
        internal ComputedCharCurveSource(BoxElement parent)
            : base(PinType.None, string.Empty, string.Empty)
        {
            CreateTemplateChannels(parent);
        }

        /// <summary>
        /// Hidden from the property grid because the size is fixed and not user-editable.
        /// </summary>
        [Browsable(false)]
        public override Size ExpandedSize
        {
            get
            {
                return mDefaultSize;
            }
        }

        /// <summary>
        /// The quantization properties only add attributes here and keep their values in the base.
        /// Because they carry Print, getPrintProperties drops Factor and Offset when forced
        /// quantization is off.
        /// </summary>
        [Print]
        [Category("Quantization")]
        [DisplayName("Force quantization")]
        [Description("Force the quantization.")]
        [Filter(FilterKind.Visible)]
        public override bool ForceQuantization
        {
            get
            {
                return base.ForceQuantization;
            }

            set
            {
                base.ForceQuantization = value;
            }
        }

        [Print]
        [Category("Quantization")]
        [DisplayName("Factor [x/inc]")]
        [Description("Factor on forced quantization.")]
        [Filter(FilterKind.Visible)]
        public override double Factor
        {
            get
            {
                return base.Factor;
            }

            set
            {
                base.Factor = value;
            }
        }

        [Print]
        [Category("Quantization")]
        [DisplayName("Offset")]
        [Description("Offset on forced quantization.")]
        [Filter(FilterKind.Visible)]
        public override double Offset
        {
            get
            {
                return base.Offset;
            }

            set
            {
                base.Offset = value;
            }
        }

        /// <summary>
        /// Computed sources have no sensor template. The getters return empty, setters ignore
        /// values, and the fields are neither saved nor shown.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public override string SensorTemplate
        {
            get
            {
                return string.Empty;
            }

            // The setter discards the value, so the template stays empty even after an assignment.
            set
            {
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public override string SensorTemplateType
        {
            get
            {
                return string.Empty;
            }

            set
            {
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public override string SensorTemplateBNumber
        {
            get
            {
                return string.Empty;
            }

            set
            {
            }
        }

        /// <summary>
        /// Always module 2, since there is no pin to choose by.
        /// </summary>
        public override int getEvaluationModule(Platform logger, Pin pin)
        {
            return 2;
        }

        /// <summary>
        /// Returning true makes the inherited getCMItems leave out the SDF export menu entry.
        /// </summary>
        public override bool isComputedSource()
        {
            return true;
        }

        public override WizardMeasurementSourceBase getWizard(BoxElement be)
        {
            return new WizardComputedCharCurveSource(this, be);
        }

        /// <summary>
        /// The base call already adds the curve points. The referenced channel is then registered
        /// as the "IN" input of the AWM entry.
        /// </summary>
        protected internal override AWM CreateAWM(Platform platform, Pin pin, int idx, IDictionary<Pin, hwConfig> configDict, IList<BoxElement> inputChannels)
        {
            AWM avmBase = base.CreateAWM(platform, pin, idx, configDict, inputChannels);
            InitInput<InputChannelRef>(avmBase, true, true, "IN", -1);
            return avmBase;
        }

        internal override CharacteristicDynamicList CreateCharacteristics(Platform logger, out uint sensorSizeInBytes, List<BoxElement> channelCache = null)
        {
            CharacteristicDynamicList characteristicsBase = base.CreateCharacteristics(logger, out sensorSizeInBytes, channelCache);

            // The pin argument is null because this override ignores it. The prefix therefore
            // always comes from evaluation module 2.
            string pre = getPrefix(getEvaluationModule(logger, null));

            // Connects the referenced input channel in the characteristics under the name "IN".
            InitInput<InputChannelRef>(this, characteristicsBase, pre, "IN", true, true, 0, 0);

            // The OutputType value is cast to int to select the output coefficient calculation for
            // that data type.
            OutputDataType outputDataType = getDirectBoxElement<OutputDataType>();
            // Output coefficients follow the output data type, the range, and the
            // forced-quantization factor and offset.
            CalcAndSetOutputCoeffs(characteristicsBase, pre, (int)outputDataType.OutputType, Min, Max, mForceQuantization, mFactor, mOffset);

            return characteristicsBase;
        }

        /// <summary>
        /// Factor and Offset are printed only when forced quantization is on. The loop runs
        /// backwards so RemoveAt does not skip entries.
        /// </summary>
        public override PropertyDescriptorCollection getPrintProperties()
        {
            PropertyDescriptorCollection propertyDescriptorCollection = base.getPrintProperties();
            for (int i = propertyDescriptorCollection.Count - 1; i >= 0; i--)
            {
                PropertyDescriptor d = propertyDescriptorCollection[i];
                if (d.Name == "Factor" || d.Name == "Offset")
                {
                    if (!mForceQuantization)
                    {
                        propertyDescriptorCollection.RemoveAt(i);
                    }
                }
            }

            return propertyDescriptorCollection;
        }

        public override Image getImageSmall2D()
        {
            return App.Properties.Resources.rcfl_cs_carcurve_16px;
        }

        public override Image getImageSmall3D()
        {
            return App.Properties.Resources.rcfl_cs_carcurve_48px;
        }

        public override FilterElementType getFilterType()
        {
            return FilterElementType.SensorComputed;
        }

        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            bool result = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

            // For projects last written at or before mRCVersion1_7_0_18, the offset value is set
            // to 0, the switch is turned off, and both blocks are hidden in the pin-to-channel
            // view. This matches the visibility the wizard constructor now sets.
            if (versionLastWritten <= mRCVersion1_7_0_18)
            {
                AdjustmentOffsetSwitch aos = getDirectBoxElement<AdjustmentOffsetSwitch>();
                AdjustmentOffset ao = getDirectBoxElement<AdjustmentOffset>();
                ao.OffsetValue = 0d;

                aos.VisibleInPinToChannel = ao.VisibleInPinToChannel = false;
                aos.AdjustmentOffset = false;
            }

            // Children with no valid id get a new one, and the project is then reported as
            // changed.
            foreach (BoxElement be in ChildElements)
            {
                if (be.Id == sId.Invalid)
                {
                    // Setting result to true reports the project as changed, so the new ids are
                    // saved.
                    be.Id = getNewId();
                    result = true;
                }
            }

            return result;
        }

        internal override void updateFromWizard(WizardData wizardData)
        {
            List<ICmd> commands = GetCommands(wizardData);
            if (commands.Count > 0)
            {
                // Same single undo action as the base version, but with its own description text.
                CmdStack.add(new CmdActionList(commands, string.Format("Changed computed characteristic curve \"{0}\".", Name)), true);
            }
        }

        internal override List<ICmd> GetCommands(WizardData wizardData)
        {
            CharCurveSourceWizardData data = wizardData as CharCurveSourceWizardData;
            // The base list already covers changes to XAxisUnit and the sampling points. The
            // checks below only add quantization and input-channel changes.
            List<ICmd> commands = base.GetCommands(wizardData);
            // Each changed value gets its own command, which holds the current property value as
            // the old value, so undo restores it.
            if (data.ForceQuantization != mForceQuantization)
            {
                commands.Add(new CmdValueChanged(this, "ForceQuantization", ForceQuantization, data.ForceQuantization));
            }

            // Exact double comparison: any difference in Factor or Offset, however small, creates
            // a command.
            if (data.Factor != mFactor)
            {
                commands.Add(new CmdValueChanged(this, "Factor", Factor, data.Factor));
            }

            if (data.Offset != mOffset)
            {
                commands.Add(new CmdValueChanged(this, "Offset", Offset, data.Offset));
            }

            // The chain is expected to hold exactly one InputChannelRef, the one created by the
            // wizard constructor.
            InputChannelRef inputChannelReference = getDirectBoxElement<InputChannelRef>();
            // Reference comparison: a different channel object counts as a change even if it is
            // equal by value.
            if ((object)data.InputChannel != (object)inputChannelReference.Channel)
            {
                commands.Add(new CmdValueChanged(inputChannelReference, "Channel", inputChannelReference.Channel, data.InputChannel));
            }

            return commands;
        }
    }
}
