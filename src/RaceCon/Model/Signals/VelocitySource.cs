/*
 * Models a velocity sensor computed from a revolution signal. Its wizard constructor builds a
 * chain: frequency input times increments, then wheel circumference, then saturation, then output
 * type, then the physical channel, plus a raw path from the same input. createChannels attaches
 * the measurement channels to those two connectors. Configuration export (CreateAWM and
 * CreateCharacteristics) writes a frequency offset of 0 and the wheel circumference under a prefix
 * derived from the evaluation module. updateAfterSave reads those values back into the elements.
 * Wizard edits are collected into one command list, and older projects are restructured on load.
 */
namespace RaceCon.Model.Signals
{
    using System.Drawing;
    using System.Xml.Serialization;
    using A2L;
    using App.Properties;
    using Common;
    using static Common.DLPToXML.AWMConfig;
    using Core.Variables;
    using Devices;
    using GuiLayer;
    using Licensing;
    using Model.Signals.Transformations;

    public sealed class VelocitySource : RevolutionSource
    {
        /// <summary>
        /// These names serve both as AWM parameter names and, after the module prefix, as
        /// characteristic names, so lookups in CreateCharacteristics, getItemsForMeasPage and
        /// updateAfterSave depend on them matching.
        /// </summary>
        private const string ParFreqOffs = "FREQ_OFFS";
        private const string ParCircumference = "CIRCUMFERENCE";
        /// <summary>
        /// Used as the upper saturation bound when older projects are migrated in
        /// checkProjectLoadState.
        /// </summary>
        internal const double UpperLimitVel = 400d;

        public static string getDisplayTypeName()
        {
            return Resources.strDisplayTypeSensorVelocity;
        }
        public VelocitySource()
            : base()
        {
        }
        public VelocitySource(PinType type, string name, string description)
            : base(type, name, description)
        {
            this.mUnitGroup = RcSettings.Default.strDefUnitGroupVelocity;
            this.mUnit = RcSettings.Default.strDefUnitVelocity;
        }

        /// <summary>
        /// The element named frequencyOffset is a Concentrator marked as an input, not a
        /// FrequencyOffset element. That is why updateAfterSave must tolerate a missing
        /// FrequencyOffset. The physical path ends at cPhys and the raw path at cRawFiltered, and
        /// both are handed to createChannels.
        /// </summary>
        internal VelocitySource(VelocitySourceWizardData wizardData, PinType type, string name, string description)
            : base(type, name, description)
        {
            this.mXAxisUnit = wizardData.XAxisUnit;
            this.mUnitGroup = wizardData.UnitGroup.Name;
            this.mUnit = wizardData.Unit.Name;
            this.mMeasSheet = wizardData.MeasSheet;
            TransformationItem increments, wheelCircumference, product;
            TransformationItem cRaw, frequencyOffset, outputDataType;
            TransformationItem cPhys, cRawFiltered;
            TransformationItem saturation;

            outputDataType = new OutputDataType(wizardData.OutputType, new Rectangle(264, 127, 50, 50));
            saturation = new Saturation(wizardData.Min, wizardData.Max, new Rectangle(194, 127, 50, 50));
            product = new Product(new Rectangle(88, 142, 20, 20));
            wheelCircumference = new WheelCircumference(wizardData.WheelCircumferenceValue, new Rectangle(124, 127, 50, 50));
            increments = new Increments(wizardData.NumberOfIncrements, new Rectangle(124, 183, 50, 50));
            frequencyOffset = new Concentrator(new Rectangle(50, 150, 0, 0));
            frequencyOffset.Input = true;
            cPhys = new Concentrator(new Rectangle(346, 150, 0, 0));
            cRaw = new Concentrator(new Rectangle(50, 274, 0, 0));
            cRawFiltered = new Concentrator(new Rectangle(346, 274, 0, 0));

            this.AddBoxElement(new BoxElement[] { 
                increments,
                product,
                wheelCircumference,
                saturation,
                frequencyOffset,
                cPhys,
                cRaw,
                cRawFiltered,
                outputDataType
            }, false);

            this.addLink(frequencyOffset, product);
            this.addLink(increments, product);
            this.addLink(product, wheelCircumference);
            // The Saturation element limits the speed between wheelCircumference and outputDataType.
            this.addLink(wheelCircumference, saturation);
            this.addLink(saturation, outputDataType);
            this.addLink(outputDataType, cPhys);
            this.addLink(frequencyOffset, cRaw);
            this.addLink(cRaw, cRawFiltered);

            this.createChannels(wizardData.Pin, cPhys, cRawFiltered);
        }

        /// <summary>
        /// Builds a nameless source whose only content is the template channels for the wizard's
        /// pin.
        /// </summary>
        internal VelocitySource(VelocitySourceWizardData wizardData, PinType type)
            : base(type, string.Empty, string.Empty)
        {
            CreateTemplateChannels(wizardData.Pin);
        }

        public override string Unit
        {
            get
            {
                return this.mUnit;
            }
            set
            {
                // The change goes through SetValue and is tagged as part of the sensor
                // configuration.
                this.SetValue(ref this.mUnit, value, DeviceConfigPart.SensorConfig, false);
            }
        }

        /// <summary>
        /// Returns the fixed module number 5 whatever logger or pin is passed, so every prefix from
        /// getPrefix is the same for this type.
        /// </summary>
        public override int getEvaluationModule(Devices.Platform logger, Pin pin)
        {
            return 5;
        }
        /// <summary>
        /// The channel is declared with the signed type of the chosen output width. Without an
        /// OutputDataType element the default is A_UWORD, and any other output type throws.
        /// </summary>
        internal override DataTypes getDataType(UserChannel channel)
        {
            OutputDataType outputDataType = getDirectBoxElement<OutputDataType>();
            if (outputDataType == null)
            {
                return DataTypes.WORD;
            }
            switch (outputDataType.OutputType)
            {
                case OutputDataTypes.SBYTE: return DataTypes.SBYTE;
                case OutputDataTypes.SSHORT: return DataTypes.SWORD;
                case OutputDataTypes.SLONG: return DataTypes.SLONG;
                default: throw new System.NotSupportedException(outputDataType.OutputType.ToString());
            }
        }
        public override WizardMeasurementSourceBase getWizard(BoxElement be)
        {
            return new WizardVelocitySource(this, be);
        }

        /// <summary>
        /// The base parameters are discarded and replaced by exactly two: FREQ_OFFS fixed at 0, and
        /// the circumference taken from the WheelCircumference child. Both a WheelCircumference and
        /// an OutputDataType child must exist. mCoeffs starts from a clone so that dividing
        /// mCoeffs[1] leaves ECC.StandardCoeffs unchanged. The division runs after
        /// CalcAndSetOutputCoeffs; for example, a coefficient of 3.6 becomes 1.0.
        /// </summary>
        protected internal override AWM CreateAWM(Platform platform, Pin pin, int idx, System.Collections.Generic.IDictionary<Pin, hwConfig> configDict, System.Collections.Generic.IList<BoxElement> inputChannels)
        {
            AWM awm = base.CreateAWM(platform, pin, idx, configDict, inputChannels);
            awm.parameter.Clear();
            awm.parameter.Add(new AWM.Parameter(VelocitySource.ParFreqOffs, 0d));
            int circ = getDirectBoxElement<WheelCircumference>().WheelCircumferenceValue;
            AddVariableParameter(awm, ParCircumference, (double)circ);

            mCoeffs = (double[])ECC.StandardCoeffs.Clone();
            InputDataTypes idt = getDirectBoxElement<OutputDataType>().ExOutputType;
            CalcAndSetOutputCoeffs(awm, idt, Min, Max);
            mCoeffs[1] /= 3.6;

            return awm;
        }

        /// <summary>
        /// Mirrors CreateAWM for the characteristics list. The two prefixed characteristics must
        /// already exist in the base result, because find results are used without a null check.
        /// The raw values set are 0 for the offset and the circumference, e.g. 2000 if
        /// WheelCircumferenceValue is 2000.
        /// </summary>
        internal override CharacteristicDynamicList CreateCharacteristics(Devices.Platform logger, out uint sensorSizeInBytes, System.Collections.Generic.List<BoxElement> channelCache = null)
        {
            string prefix = getPrefix(getEvaluationModule(logger, null));
            CharacteristicDynamicList retList = base.CreateCharacteristics(logger, out sensorSizeInBytes, channelCache);

            int circ = getDirectBoxElement<WheelCircumference>().WheelCircumferenceValue;
            CharacteristicDynamic item = retList.find(prefix + ParFreqOffs);
            item.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, 0.0, false);
            item = retList.find(prefix + ParCircumference);
            item.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, (double)circ, false);

            InputDataTypes idt = getDirectBoxElement<OutputDataType>().ExOutputType;
            mCoeffs = (double[])ECC.StandardCoeffs.Clone();
            CalcAndSetOutputCoeffs(retList, prefix, (int)idt, Min, Max);
            mCoeffs[1] /= 3.6;

            return retList;
        }
        /// <summary>
        /// Appends the offset and circumference characteristics after the base items. Their
        /// ReadOnly flag follows the ShCreateReadonlyCharacteristics setting, and both must be
        /// present among the direct CharacteristicDynamic children.
        /// </summary>
        public override void getItemsForMeasPage(out System.Collections.Generic.List<PinChannelMsi> channels, out System.Collections.Generic.List<Characteristic> characteristics, ref CharacteristicECU calibrationDataArray, ref int arrayIndexIntoDataArray)
        {
            base.getItemsForMeasPage(out channels, out characteristics, ref calibrationDataArray, ref arrayIndexIntoDataArray);

            Platform platform = this.getDevice() as Platform;
            string prefix = getPrefix(getEvaluationModule(platform, this.getParent<Pin>()));
            CharacteristicDynamicList retList = new CharacteristicDynamicList(this.getDirectBoxElementList<CharacteristicDynamic>());
            CharacteristicDynamic item = retList.find(prefix + ParFreqOffs);
            item.ReadOnly = RcSettings.Default.ShCreateReadonlyCharacteristics;
            characteristics.Add(item);
            item = retList.find(prefix + ParCircumference);
            item.ReadOnly = RcSettings.Default.ShCreateReadonlyCharacteristics;
            characteristics.Add(item);
        }
        /// <summary>
        /// Pulls the saved characteristic values back into the matching elements. Each lookup is
        /// null-checked. A FrequencyOffset element is optional because wizard-built sources have
        /// none, but a found circumference characteristic requires a WheelCircumference child.
        /// </summary>
        internal override void updateAfterSave()
        {
            base.updateAfterSave();

            Platform platform = this.getDevice() as Platform;
            string prefix = getPrefix(getEvaluationModule(platform, this.getParent<Pin>()));

            CharacteristicDynamicList retList = new CharacteristicDynamicList(this.getDirectBoxElementList<CharacteristicDynamic>());

            CharacteristicDynamic item = retList.find(prefix + ParFreqOffs);
            if (item != null)
            {
                FrequencyOffset frequencyOffset = this.getDirectBoxElement<FrequencyOffset>();
                if (frequencyOffset != null)
                {
                    frequencyOffset.updateFromChar(item);
                }
            }
            item = retList.find(prefix + ParCircumference);
            if (item != null)
            {
                WheelCircumference wheelCircumference = this.getDirectBoxElement<WheelCircumference>();
                wheelCircumference.updateFromChar(item);
            }
        }

        /// <summary>
        /// Only a Pin parent gets all channel kinds; any other parent gets just the physical
        /// channel, drawn 50 units further right. Index 1 creates nothing and does not advance the
        /// layout. With a Pin parent the Y positions run 127, 183, 251, 307 for indices 0, 2, 3 and
        /// 4, and analysisElemPt.X runs 6, 137, 268, 399.
        /// </summary>
        protected override void createChannels(BoxElement parent, TransformationItem physConnector, TransformationItem rawConnector)
        {
            Platform platform = parent.getDevice() as Platform;
            int evalModule = getEvaluationModule(platform, null);
            bool createAll = parent is Pin;

            Rectangle txtInfoBounds = new Rectangle(createAll ? 399 : 449, 127, 150, 50);
            Point chanBBPt = new Point(createAll ? 399 : 449, 127);
            Point analysisElemPt = new Point(6, 27);
            for (int i = 0; i < (createAll ? 5 : 1); i++)
            {
                ChannelType cType;
                Common.ECC.BCOutput bcOut;
                PinChannelMsi msi;
                Filter filter;
                switch (i)
                {
                    case 0:
                        cType = ChannelType.Physical;
                        bcOut = platform.getOutputChannel(evalModule, cType, string.Empty, string.Empty);
                        msi = new PinChannelMsi(cType, bcOut, chanBBPt, analysisElemPt, txtInfoBounds);

                        this.AddBoxElement(new BoxElement[] { msi });
                        this.addLink(physConnector, msi);
                        break;
                    // Filtered channels get a Filter inserted between the connector and the
                    // channel. The flag passed to Filter is false for the physical path and true
                    // for the raw path.
                    case 2:
                        cType = ChannelType.PhysicalFiltered;
                        bcOut = platform.getOutputChannel(evalModule, cType, "_fi", string.Empty);
                        msi = new PinChannelMsi(cType, bcOut, chanBBPt, analysisElemPt, txtInfoBounds);

                        this.AddBoxElement(new BoxElement[] { msi });
                        filter = new Filter(new Rectangle(323, 183, 50, 50), false);
                        this.AddBoxElement(new BoxElement[] { filter });
                        this.addLink(physConnector, filter);
                        this.addLink(filter, msi);
                        break;
                    case 3:
                        cType = ChannelType.Raw;
                        // The raw outputs pass "freq_" as the last argument, and the filtered
                        // outputs also pass "_fi".
                        bcOut = platform.getOutputChannel(evalModule, cType, string.Empty, "freq_");
                        msi = new PinChannelMsi(cType, bcOut, chanBBPt, analysisElemPt, txtInfoBounds);

                        this.AddBoxElement(new BoxElement[] { msi });
                        this.addLink(rawConnector, msi);
                        break;
                    case 4:
                        cType = ChannelType.RawFiltered;
                        bcOut = platform.getOutputChannel(evalModule, cType, "_fi", "freq_");
                        msi = new PinChannelMsi(cType, bcOut, chanBBPt, analysisElemPt, txtInfoBounds);

                        this.AddBoxElement(new BoxElement[] { msi });
                        filter = new Filter(new Rectangle(323, 307, 50, 50), true);
                        this.AddBoxElement(new BoxElement[] { filter });
                        this.addLink(rawConnector, filter);
                        this.addLink(filter, msi);
                        break;
                    default:
                        break;
                }
                if (i != 1)
                {
                    txtInfoBounds.Y += i == 2 ? 68 : 56;
                    chanBBPt.Y += i == 2 ? 68 : 56;
                    analysisElemPt.X += 131;
                }
            }
        }

        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            bool ret = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);
            if (versionLastWritten < mRCVersion2_3_3_0 && this.getDevice() is Platform)
            {
                Quantization quan = getDirectBoxElement<Quantization>();
                if (quan != null)
                {
                    TransformationItem ti = getDirectBoxElement<OutputDataType>();
                    ti.Bounds = new Rectangle(264, 27, 50, 50);
                    ti = getDirectBoxElement<Product>();
                    ti.Bounds = new Rectangle(88, 42, 20, 20);
                    ti = getDirectBoxElement<WheelCircumference>();
                    ti.Bounds = new Rectangle(124, 27, 50, 50);

                    FrequencyOffset fo = getDirectBoxElement<FrequencyOffset>();
                    Saturation saturation = new Saturation(0, VelocitySource.UpperLimitVel, new Rectangle(194, 27, 50, 50));
                    saturation.Id = fo.Id;
                    saturation.Parent = fo.Parent;
                    
                    this.mChildElements.Remove(quan);
                    this.mChildElements.Remove(fo);
                    this.mChildElements.Add(saturation);

                    System.Collections.Generic.List<CharacteristicDynamic> charList = getDirectBoxElementList<CharacteristicDynamic>();
                    foreach (CharacteristicDynamic cDynamic in charList)
                    {
                        this.mChildElements.Remove(cDynamic);
                    }
                    ret = true;
                }
            }
            return ret;
        }

        /// <summary>
        /// wizardData must be a VelocitySourceWizardData, because the cast result is used without a
        /// null check. Pin-level commands such as a pull-up change come first. All commands are
        /// pushed together as one action list, and only when at least one was collected.
        /// </summary>
        internal override void updateFromWizard(WizardData wizardData)
        {
            VelocitySourceWizardData revWizardData = wizardData as VelocitySourceWizardData;
            System.Collections.Generic.List<ICmd> commandList = new System.Collections.Generic.List<ICmd>();

            revWizardData.Pin.getCommands(revWizardData, commandList);

            if (revWizardData.MeasSheet != this.mMeasSheet)
            {
                commandList.Add(new CmdValueChanged(this, "MeasSheet", this.MeasSheet, revWizardData.MeasSheet, null));
            }

            foreach (TransformationItem ti in getDirectBoxElementList<TransformationItem>())
            {
                // This check stands outside the else-if chain, so Min and Max commands are added
                // even when the values are unchanged. As a result, any source with a Saturation
                // element always produces a non-empty list.
                if (ti is Saturation)
                {
                    Saturation var = (Saturation)ti;
                    commandList.Add(new CmdValueChanged(var, "Min", var.Min, revWizardData.Min, null));
                    commandList.Add(new CmdValueChanged(var, "Max", var.Max, revWizardData.Max, null));
                }
                if (ti is InputChannelRef)
                {
                    InputChannelRef var = ti as InputChannelRef;
                    if (revWizardData.InputChannel != var.Channel)
                    {
                        commandList.Add(new CmdValueChanged(var, "Channel", var.Channel, revWizardData.InputChannel, null));
                    }
                }
                else if (ti is Increments)
                {
                    Increments var = ti as Increments;
                    if (revWizardData.NumberOfIncrements != var.NumberOfIncrements)
                    {
                        commandList.Add(new CmdValueChanged(var, "NumberOfIncrements", var.NumberOfIncrements, revWizardData.NumberOfIncrements, null));
                    }
                }
                else if (ti is WheelCircumference)
                {
                    WheelCircumference var = ti as WheelCircumference;
                    if (revWizardData.WheelCircumferenceValue != var.WheelCircumferenceValue)
                    {
                        commandList.Add(new CmdValueChanged(var, "WheelCircumferenceValue", var.WheelCircumferenceValue, revWizardData.WheelCircumferenceValue, null));
                    }
                }
                else if (ti is OutputDataType)
                {
                    OutputDataType var = ti as OutputDataType;
                    if (revWizardData.OutputType != var.OutputType)
                    {
                        commandList.Add(new CmdValueChanged(var, "OutputType", var.OutputType, revWizardData.OutputType, null));
                    }
                }
            }

            if (commandList.Count > 0)
            {
                CmdStack.add(new CmdActionList(commandList, string.Format("Changed revolution source \"{0}\".", this.Name)), true);
            }
        }
    }
}
