/*
 * Models a computed sensitivity/offset source as a small diagram of child elements. The wizard
 * constructor copies the settings and places nine elements at fixed positions. It links them from
 * the input channel through sensitivity and offset, saturation and output type into a concentrator
 * that also receives the adjustment-offset branch, then builds channels from that concentrator.
 * CreateAWM and CreateCharacteristics extend the base results with the "IN" input and with output
 * coefficients taken from the output type, Min, Max and the quantization fields. Wizard edits come
 * back through GetCommands, which compares wizard data with current state, and updateFromWizard
 * pushes the resulting commands as one undoable list.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using RaceCon.Model.Signals.Transformations;
using RaceCon.GuiLayer;
using RaceCon.Core.Variables;
using RaceCon.Model.Devices;
using RaceCon.Common;
using RaceCon.Licensing;
using AWMConfig = RaceCon.Common.DLPToXML.AWMConfig;

namespace RaceCon.Model.Signals
{
    /// <summary>
    /// Class for computed sensor/offset source.
    /// </summary>
    public sealed class ComputedSensOffsetSource : SensOffsetSource
    {
        // Default size
        private static readonly Size mDefaultSize = new Size(574, 239);

        #region Construction and Initialization

        /// <remarks>This constructor must not be used by application's code (required for Xml-Serialization).</remarks>
        public ComputedSensOffsetSource()
        {
        }

        /// <summary>
        /// creates a new instance of <see cref="ComputedSensOffsetSource"/> by specifying a name and description
        /// </summary>
        /// <param name="name">name of new object.</param>
        /// <param name="description">description of new object.</param>
        public ComputedSensOffsetSource(string name, string description) :
            base(PinType.None, name, description)
        {
        }

        /// <summary>
        /// initialize the <see cref="ComputedSensOffsetSource"/> variable by a wizard parameter object.
        /// </summary>
        internal ComputedSensOffsetSource(BoxElement parent, SensOffsetSourceWizardData wizardData, PinType type, string name, string description)
            : base(type, name, description)
        {
            // Unit group and unit are stored by name, so the wizard's UnitGroup and Unit objects
            // must be non-null here.
            mXAxisUnit = wizardData.XAxisUnit;
            mUnitGroup = wizardData.UnitGroup.Name;
            mUnit = wizardData.Unit.Name;
            mMeasSheet = wizardData.MeasSheet;
            mForceQuantization = wizardData.ForceQuantization;
            mFactor = wizardData.Factor;
            mOffset = wizardData.Offset;

            // The rectangles place the elements inside mDefaultSize (574 x 239): the lowest row
            // starts at y 183 with height 50, ending at 233, within the height of 239.
            InputChannelRef channelRef = new InputChannelRef(wizardData.InputChannel, new Rectangle(10, 127, 140, 50));
            Sensitivity sensitivity = new Sensitivity(wizardData.SensitivityValue, new Rectangle(213, 127, 50, 50));
            Offset offset = new Offset(wizardData.OffsetValue, new Rectangle(213, 183, 50, 50));
            Saturation saturation = new Saturation(wizardData.Min, wizardData.Max, new Rectangle(277, 127, 50, 50));
            OutputDataType outputType = new OutputDataType(wizardData.OutputType, new Rectangle(341, 127, 50, 50));
            AdjustmentOffsetSwitch adjustOffsetSwitch = new AdjustmentOffsetSwitch(wizardData.UseAdjustmentOffset, new Rectangle(341, 183, 50, 50));
            AdjustmentOffset adjustmentOffset = new AdjustmentOffset(wizardData.AdjustmentOffsetValue, new Rectangle(277, 183, 50, 50));

            // Concentrators
            Concentrator concSens = new Concentrator(new Rectangle(192, 150, 0, 0));
            // Both concentrators have zero-size rectangles, so they act only as join points at
            // (192, 150) and (408, 150).
            Concentrator concAdjusted = new Concentrator(new Rectangle(408, 150, 0, 0));

            // The adjustment offset and its switch are hidden from the pin-to-channel view when
            // created; checkProjectLoadState applies the same setting when it migrates older
            // projects.
            adjustOffsetSwitch.VisibleInPinToChannel = adjustmentOffset.VisibleInPinToChannel = false;

            // Append all BoxElements in one big Call
            AddBoxElement(new BoxElement[] {
                channelRef,
                sensitivity,
                offset,
                saturation,
                outputType,
                adjustOffsetSwitch,
                adjustmentOffset,
                concSens,
                concAdjusted
                },
                false);

            // Add links for computed part.
            addLink(channelRef, concSens);
            // The chain built here is: channelRef and offset both feed concSens, then sensitivity,
            // saturation and outputType lead to concAdjusted. adjustmentOffset reaches
            // concAdjusted through adjustOffsetSwitch, so concAdjusted is the single point where
            // both branches meet.
            addLink(concSens, sensitivity);
            addLink(offset, concSens);
            addLink(sensitivity, saturation);
            addLink(saturation, outputType);
            addLink(outputType, concAdjusted);
            addLink(adjustmentOffset, adjustOffsetSwitch);
            addLink(adjustOffsetSwitch, concAdjusted);

            // Generate new channels
            CreateChannels(parent, concAdjusted);
        }

        /// <summary>
        /// This method creates the needed pins and channels
        /// </summary>
        internal ComputedSensOffsetSource(BoxElement parent)
            : base(PinType.None, string.Empty, string.Empty)
        {
            // Only the template channels are built here; none of the processing elements or links
            // created by the wizard constructor exist on an instance made this way.
            CreateTemplateChannels(parent);
        }

        #endregion Construction and Initialization

        #region Attributes

        /// <inheritdoc/>
        [System.ComponentModel.Browsable(false)]
        public override Size ExpandedSize
        {
            get
            {
                // The expanded size is fixed and does not depend on the child elements; the layout
                // rectangles in the wizard constructor are chosen to fit inside it.
                return mDefaultSize;
            }
        }

        /// <inheritdoc/>
        [Print]
        [Category("Quantization")]
        [DisplayName("Force quantization")]
        [Description("Force the quantization.")]
        [Filter(FilterKind.Out)]
        public override bool ForceQuantization
        {
            // Delegates to the base value; the override exists to attach the Quantization category
            // and print attributes.
            get { return base.ForceQuantization; }
            set { base.ForceQuantization = value; }
        }

        /// <inheritdoc/>
        [Print]
        [Category("Quantization")]
        [DisplayName("Factor [x/inc]")]
        [Description("Factor on forced quantization.")]
        [Filter(FilterKind.Out)]
        public override double Factor
        {
            // Delegates to the base; getPrintProperties removes this entry from print output when
            // forced quantization is off.
            get { return base.Factor; }
            set { base.Factor = value; }
        }

        /// <inheritdoc/>
        [Print]
        [Category("Quantization")]
        [DisplayName("Offset")]
        [Description("Offset on forced quantization.")]
        [Filter(FilterKind.Out)]
        public override double Offset
        {
            // Delegates to the base; like Factor, it is dropped from print output unless forced
            // quantization is on.
            get { return base.Offset; }
            set { base.Offset = value; }
        }

        /// <inheritdoc/>
        [System.ComponentModel.Browsable(false)]
        [System.Xml.Serialization.XmlIgnore()]
        public override string SensorTemplate
        {
            // The sensor template does not apply to this source: the getter returns an empty
            // string, the setter discards the value, and XmlIgnore keeps it out of serialization.
            get { return string.Empty; }
            set { }
        }

        /// <inheritdoc/>
        [System.ComponentModel.Browsable(false)]
        [System.Xml.Serialization.XmlIgnore()]
        public override string SensorTemplateType
        {
            // Returns an empty string and ignores writes, the same as SensorTemplate.
            get { return string.Empty; }
            set { }
        }

        /// <inheritdoc/>
        [System.ComponentModel.Browsable(false)]
        [System.Xml.Serialization.XmlIgnore()]
        public override string SensorTemplateBNumber
        {
            // Returns an empty string and ignores writes, the same as SensorTemplate.
            get { return string.Empty; }
            set { }
        }

        #endregion Attributes

        #region MeasurementSourceBase

        /// <inheritdoc />
        public override int getEvaluationModule(Platform logger, Pin pin)
        {
            // Returns a constant evaluation module of 1 for any logger and pin;
            // CreateCharacteristics passes it to getPrefix to name the characteristics.
            return 1;
        }

        /// <inheritdoc />
        public override bool isComputedSource()
        {
            return true;
        }

        /// <inheritdoc />
        public override WizardMeasurementSourceBase getWizard(BoxElement be)
        {
            // Each call creates a new wizard bound to this source and to the given element.
            return new WizardComputedSensOffsetSource(this, be);
        }

        /// <inheritdoc />
        protected internal override AWMConfig.AWM CreateAWM(Platform platform, Pin pin, int idx, IDictionary<Pin, AWMConfig.hwConfig> configDict, IList<BoxElement> inputChannels)
        {
            AWMConfig.AWM awm = base.CreateAWM(platform, pin, idx, configDict, inputChannels);

            // The base AWM is extended with the input taken from the InputChannelRef child under
            // the "IN" label.
            InitInput<InputChannelRef>(awm, true, true, "IN", -1);
            return awm;
        }

        /// <inheritdoc />
        internal override CharacteristicDynamicList CreateCharacteristics(Platform logger, out uint sensorSizeInBytes, List<BoxElement> channelCache)
        {
            CharacteristicDynamicList ret = base.CreateCharacteristics(logger, out sensorSizeInBytes, channelCache);

            // The pin argument is null here, which this override's getEvaluationModule ignores, so
            // the prefix always comes from module 1.
            string prefix = getPrefix(getEvaluationModule(logger, null));
            InitInput<InputChannelRef>(ret, prefix, "IN", true, true);

            // Set output for computed part
            OutputDataType outputType = getDirectBoxElement<OutputDataType>();
            // The output coefficients come from the output type chosen in the OutputDataType
            // child, combined with Min and Max and the forced-quantization fields.
            CalcAndSetOutputCoeffs(ret, prefix, (int)outputType.OutputType, Min, Max, mForceQuantization, mFactor, mOffset);

            return ret;
        }

        /// <inheritdoc />
        public override PropertyDescriptorCollection getPrintProperties()
        {
            PropertyDescriptorCollection ret = base.getPrintProperties();
            // The loop runs backwards so that RemoveAt(i) only shifts entries that were already
            // checked. With five entries and Factor at index 2, removing it moves indices 3 and 4
            // down, and those were already visited.
            for (int i = ret.Count - 1; i >= 0; i--)
            {
                PropertyDescriptor e = ret[i];
                // Remove Factor- and Offset-property if not forced quantization
                if (e.Name == nameof(Factor) || e.Name == nameof(Offset))
                {
                    // When forced quantization is on, nothing is removed and Factor and Offset
                    // appear in print output.
                    if (!mForceQuantization)
                    {
                        ret.RemoveAt(i);
                    }
                }
            }
            return ret;
        }

        #endregion MeasurementSourceBase

        #region IImportable

        /// <inheritdoc />
        public override Image getImageSmall2D()
        {
            return App.Properties.Resources.rcfl_cs_sensoffset_16px;
        }

        /// <inheritdoc/>
        public override Image getImageSmall3D()
        {
            return App.Properties.Resources.rcfl_cs_sensoffset_48px;
        }

        /// <inheritdoc />
        public override FilterElementType getFilterType()
        {
            return FilterElementType.SensorComputed;
        }

        #endregion IImportable

        /// <inheritdoc />
        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            bool ret = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

            // Projects written by versions up to mRCVersion1_7_0_18 get the adjustment offset
            // reset: value 0, switch off, and both elements hidden from the pin-to-channel view.
            if (versionLastWritten <= mRCVersion1_7_0_18)
            {
                AdjustmentOffsetSwitch offswitch = getDirectBoxElement<AdjustmentOffsetSwitch>();
                AdjustmentOffset offset = getDirectBoxElement<AdjustmentOffset>();

                // adjustment offset was introduced with SW 1.7.0.19
                offset.OffsetValue = 0d;
                offswitch.AdjustmentOffset = false;
                offswitch.VisibleInPinToChannel = false;
                offset.VisibleInPinToChannel = false;
            }

            // Adapt ids if necessary (multiple components with invalid id)
            foreach (BoxElement e in ChildElements)
            {
                // Each child that still has sId.Invalid gets a fresh id, and ret becomes true so
                // the caller learns the loaded project was changed.
                if (e.Id == sId.Invalid)
                {
                    e.Id = getNewId();
                    ret = true;
                }
            }

            return ret;
        }

        /// <summary>
        /// Update computed sensor from wizard changes.
        /// </summary>
        internal override void updateFromWizard(WizardData wizardData)
        {
            // GetCommands only collects the commands; nothing changes until they are wrapped and
            // added to the command stack.
            var commands = GetCommands(wizardData);

            // The command list is pushed only when it is non-empty, so a wizard closed with no
            // changes adds no entry to the command stack.
            if (commands.Count > 0)
            {
                CmdStack.add(new CmdActionList(commands, $"Changed computed sensitivity/offset source \"{Name}\"."));
            }
        }

        /// <summary>
        /// Returns a list of <see cref="ICmd"/>-objects that are executed when the business object <see cref="ComputedSensOffsetSource"/> must be updated.
        /// </summary>
        internal override List<ICmd> GetCommands(WizardData wizardData)
        {
            SensOffsetSourceWizardData data = wizardData as SensOffsetSourceWizardData;
            var commands = base.GetCommands(wizardData);

            // Each setting is compared with its current value, and a CmdValueChanged records both
            // the old and new value only when they differ. Doubles are compared exactly, so any
            // change in value produces a command.
            if (data.ForceQuantization != mForceQuantization)
            {
                commands.Add(new CmdValueChanged(this, nameof(ForceQuantization), ForceQuantization, data.ForceQuantization));
            }

            if (data.Factor != mFactor)
            {
                commands.Add(new CmdValueChanged(this, nameof(Factor), Factor, data.Factor));
            }

            if (data.Offset != mOffset)
            {
                commands.Add(new CmdValueChanged(this, nameof(Offset), Offset, data.Offset));
            }

            InputChannelRef channelRef = getDirectBoxElement<InputChannelRef>();
            if (data.InputChannel != channelRef.Channel)
            {
                // The input channel change is recorded on the InputChannelRef child, not on this
                // source, because that child owns the Channel property.
                commands.Add(new CmdValueChanged(channelRef, nameof(InputChannelRef.Channel), channelRef.Channel, data.InputChannel));
            }

            return commands;
        }
    }
}
