/*
 * Defines a pinless measurement source that works from three formulas, IF, THEN and OTHER, plus a
 * reset value, and compiles each formula into a 200-entry UPN array for the logger. The formulas
 * are stored in channel-reference form. Display and compilation first turn them back into the
 * hashtag pattern through MathSourceModelConverter. On project load, any missing set of four
 * channel-reference children is created, filled from the channels its formula names, and the
 * formula text is rewritten to point at them. CreateAWM and CreateCharacteristics both compile all
 * three formulas, log failures without stopping, and finish by deriving output coefficients from
 * Min, Max and the quantization settings. Renames of other elements are pushed into all three
 * formulas through IDependingOnNameChange.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RaceCon.Common;
using RaceCon.Common.DLPToXML;
using static RaceCon.Common.DLPToXML.AWMConfig;
using App.Properties;
using GardeVik;
using RaceCon.Licensing;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals.Transformations;
using RaceCon.Core.MathSourceModule;

namespace RaceCon.Model.Signals
{
    /// <summary>
    /// Reports itself as the ConditionalFunction evaluation module. It receives rename
    /// notifications so that channel names used inside its formulas stay current.
    /// </summary>
    public class ConditionalSourceFunction : PinLessMeasurementSource, IDependingOnNameChange
    {
        /// <summary>
        /// Parameter keys for the three compiled UPN arrays and the reset value. CreateAWM uses
        /// them as they are, while CreateCharacteristics prefixes them with the module prefix from
        /// getEvaluationModule.
        /// </summary>
        private const string ParIfUPN = "IF_UPN";

        private const string ParThenUPN = "THEN_UPN";

        private const string ParElseUPN = "ELSE_UPN";

        private const string ParResetValue = "RESETVALUE";
        /// <summary>
        /// Cast to InputDataTypes in CreateAWM and to int in CreateCharacteristics when output
        /// coefficients are set, and mapped to the A2L data type by getDataType.
        /// </summary>
        private OutputDataTypeMath mMathOutputType = OutputDataTypeMath.FLOAT;

        /// <summary>
        /// Written into the AWM config as ConfigBase.RasterType and into the raster characteristic
        /// as a raw double, so the two enums must share numeric values.
        /// </summary>
        private GridTypesMath mMathRaster = GridTypesMath._10;

        /// <summary>
        /// Min and Max default to the Int32 range, -2147483648 to 2147483647. They are returned as
        /// physical limits and fed into the output coefficient calculation.
        /// </summary>
        private double mMin = -2.147483648E+09;

        private double mMax = 2147483647;

        /// <summary>
        /// Exposed as Factor; passed to CalcAndSetOutputCoeffs together with mQOffset and
        /// mForceQuantization.
        /// </summary>
        private double mQFactor = 1;

        /// <summary>
        /// Reset value. Parsed from the fourth template part, written to the AWM as a float, which
        /// drops precision beyond single, and to the characteristics as a double.
        /// </summary>
        private double mDefaultValue = 0;
        /// <summary>
        /// Formula texts in channel-reference form; every consumer converts them to the hashtag
        /// pattern before use.
        /// </summary>
        private string mFormulaIF = string.Empty;
        private string mFormulaTHEN = string.Empty;
        private string mFormulaOTHER = string.Empty;
        /// <summary>
        /// Quantization flag handed, together with factor and offset, to both output coefficient
        /// calculations.
        /// </summary>
        private bool mForceQuantization = false;
        private double mQOffset = 0;

        /// <summary>
        /// Translation to Display Name, defined here.
        /// </summary>
        /// <returns></returns>
        public static string getDisplayTypeName()
        {
            // Returns the localized resource string used as this type's display name.
            return Resources.strDisplayTypeSensorConditionalFunction;
        }

        /// <summary>
        /// Leaves every field at its initializer and creates no child channels.
        /// </summary>
        public ConditionalSourceFunction()
        {
        }

        /// <summary>
        /// Constructor to create a measurement for the measurement template.
        /// </summary>
        /// <param name="compChannel"></param>
        public ConditionalSourceFunction(ChannelComputation compChannel)
            : base(compChannel)
        {

            // Only a ConditionalFunction computation is accepted; any other type throws
            // NotSupportedException carrying the type name.
            switch (compChannel.Type)
            {
                case ChannelComputation.ComputationType.ConditionalFunction:
                    // ConFunParts is read as IF, THEN, ELSE and reset value at indexes 0 to 3;
                    // fewer than four parts makes the indexing throw.
                    mFormulaIF = compChannel.ConditionalFunc.ConFunParts[0];
                    mFormulaTHEN = compChannel.ConditionalFunc.ConFunParts[1];
                    mFormulaOTHER = compChannel.ConditionalFunc.ConFunParts[2];
                    // The parse result is ignored, so the reset value is whatever the parser
                    // writes to the out field.
                    GardeVik.Parsers.TryParse(compChannel.ConditionalFunc.ConFunParts[3], out this.mDefaultValue);
                    break;
                default:
                    throw new NotSupportedException(compChannel.Type.ToString());
            }

            // Adds one physical output channel that reuses the template channel's Id and has this
            // element as its parent.
            var outC = new PinChannelMsi(ChannelType.Physical);
            outC.Id = compChannel.Id;
            outC.Parent = this;
            ChildElements.Add(outC);
        }

        /// <summary>
        /// Forwards the flag to the base constructor; no fields or children are set here.
        /// </summary>
        internal ConditionalSourceFunction(bool doNotCreateId)
            : base(doNotCreateId)
        { }

        /// <summary>
        /// Builds the output pins from channels the platform provides for this module. A physical
        /// output is always added; the "_boolean" Other output is added only when the platform
        /// returns one.
        /// </summary>
        public ConditionalSourceFunction(Platform logger, string name, string description)
        {
            mName = name;
            mDescription = description;
            // getEvaluationModule ignores both arguments, so passing a null pin is harmless here.
            int modId = getEvaluationModule(logger, null);

            Common.ECC.BCOutput output = logger.getOutputChannel(modId, ChannelType.Physical, String.Empty, String.Empty);
            var pinMsi_out = new PinChannelMsi(ChannelType.Physical, output);
            AddBoxElement(new BoxElement[] { pinMsi_out }, false, -1);

            output = logger.getOutputChannel(modId, ChannelType.Other, "_boolean", String.Empty);
            // Without a boolean output the constructor stops, leaving only the physical pin.
            if (output == null)
            {
                return;
            }
            pinMsi_out = new PinChannelMsi(ChannelType.Other, output);
            AddBoxElement(new BoxElement[] { pinMsi_out }, false, -1);
        }

        /// <summary>
        /// Sets name and description only; no output pins are created.
        /// </summary>
        public ConditionalSourceFunction(string name, string description)
        {
            mName = name;
            mDescription = description;
        }


        /// <summary>
        /// Each formula is passed by ref and rewritten for the rename. All three calls run as
        /// separate statements, so every formula is updated even when an earlier one already
        /// changed.
        /// </summary>
        void IDependingOnNameChange.adjustDependentNames(BoxElement sourceElement, string oldName, string newName)
        {
            // Tells the adjuster whether the renamed element is still a device.
            bool sourceObjectIsStillDevice = sourceElement is IDevice;

            bool IFScriptChanged = MathSourceModule.AdjustDependentNames(sourceElement, sourceObjectIsStillDevice, oldName, newName, ref mFormulaIF);
            bool THENScriptChanged = MathSourceModule.AdjustDependentNames(sourceElement, sourceObjectIsStillDevice, oldName, newName, ref mFormulaTHEN);
            bool OTHERScriptChanged = MathSourceModule.AdjustDependentNames(sourceElement, sourceObjectIsStillDevice, oldName, newName, ref mFormulaOTHER);

            // At most one change notification is raised, however many of the formulas were
            // rewritten.
            if (IFScriptChanged || THENScriptChanged || OTHERScriptChanged)
            {
                changedBoxElementValue(new BoxElement[] { this });
            }
        }

        /// <summary>
        /// Pasting is redirected to the parent through an undoable command, so pasted elements
        /// become siblings of this source instead of children.
        /// </summary>
        public override void paste(List<BoxElement> elements)
        {
            CmdStack.add(new CmdPasteNode(Parent, elements), true);
        }

        /// <summary>
        /// Computed on every read and not serialized; the setter discards any value assigned to it.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        [System.ComponentModel.ReadOnly(true)]
        public override string Description
        {
            get
            {

                // Each formula is converted to hashtag form and shortened with a limit of 20. The
                // format receives IF, THEN, OTHER and the reset value in that order.
                int shortDescriptionMaxLength = 20;
                return String.Format(Resources.strConditionFunctionDesc, 
                    MathSourceModule.getShortDescription(MathSourceModelConverter.ReplaceMathChannelRefsToHashtagPattern(this, mFormulaIF, typeof(ConditionSourceFunctionIFChannelRef)), shortDescriptionMaxLength, true),
                    MathSourceModule.getShortDescription(MathSourceModelConverter.ReplaceMathChannelRefsToHashtagPattern(this, mFormulaTHEN, typeof(ConditionSourceFunctionTHENChannelRef)), shortDescriptionMaxLength, true),
                    MathSourceModule.getShortDescription(MathSourceModelConverter.ReplaceMathChannelRefsToHashtagPattern(this, mFormulaOTHER, typeof(ConditionSourceFunctionOTHERChannelRef)), shortDescriptionMaxLength, true),
                    mDefaultValue);
            }
            set
            {
            }
        }


        /// <summary>
        /// Offers delete, cut/copy, paste and properties, plus an Edit entry when the element is
        /// editable.
        /// </summary>
        public override List<ToolStripItem> getCMItems(RibbonPageType ribbonView)
        {
            List<ToolStripItem> items = new List<ToolStripItem>();
            this.getBasicCMItems(
                       BasicBoxElementTasks.Delete |
                       BasicBoxElementTasks.CutAndCopy |
                       BasicBoxElementTasks.Paste |
                       BasicBoxElementTasks.Properties, items);


            // Edit appears only when the element is not protected and its data is visible.
            if (!this.IsProtected(false) && isDataVisible(true))
            {
                // Both inserts go to index 0, so the final order is Edit, separator, then the
                // basic items.
                items.Insert(0, new ToolStripSeparator());
                items.Insert(0, new ToolStripMenuItem(Resources.strEdit, Resources.MathEdit, onEditConfiguration));
            }
            return items;
        }
        /// <summary>
        /// Defines the Module to which the Condition Source Function should be assigned to.
        /// </summary>
        /// <param name="logger">RaceCon.Model.Devices.Platform</param>
        /// <param name="pin">Pin</param>
        /// <returns>Evaluations Module</returns>
        public override int getEvaluationModule(Platform logger, Pin pin)
        {
            // Always returns the ConditionalFunction module id, whatever platform or pin is
            // passed.
            return (int)MeasurementSourceBase.ModulIds.ConditionalFunction;
        }

        /// <summary>
        /// Migrates loaded projects. A formula whose kind of channel reference has no children yet
        /// is treated as unconverted, and the method reports true when the base or any of the three
        /// formulas changed the data.
        /// </summary>
        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            bool projectRawDataHaveBeenChanged = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

            Platform platform = getParent<Device>() as Platform;
            platform.AddDeviceContainer();

            // Order matters for each kind: create the four empty containers, assign the channels
            // the formula names, then rewrite the formula to point at those containers.
            var currentChannelRefCount = getDirectBoxElementList<ConditionSourceFunctionIFChannelRef>().Count;

            if (currentChannelRefCount == 0)
            {
                //take 4 IF ChannelRef containers
                InitializeChannelReferences(typeof(ConditionSourceFunctionIFChannelRef));

                //write the used measurement
                SetChannelReferencesFromSource(platform, FormulaIF, typeof(ConditionSourceFunctionIFChannelRef));

                FormulaIF = MathSourceModelConverter.ReplaceHashtagPatternToMathChannelRefs(this, FormulaIF, typeof(ConditionSourceFunctionIFChannelRef));
                projectRawDataHaveBeenChanged = true;
            }


            // The same migration for the OTHER formula; the three kinds are independent, so their
            // order does not affect the result.
            currentChannelRefCount = getDirectBoxElementList<ConditionSourceFunctionOTHERChannelRef>().Count;

            if (currentChannelRefCount == 0)
            {
                //take 4 OTHER ChannelRef containers
                InitializeChannelReferences(typeof(ConditionSourceFunctionOTHERChannelRef));

                //write the used measurement
                SetChannelReferencesFromSource(platform, FormulaOTHER, typeof(ConditionSourceFunctionOTHERChannelRef));

                FormulaOTHER = MathSourceModelConverter.ReplaceHashtagPatternToMathChannelRefs(this, FormulaOTHER, typeof(ConditionSourceFunctionOTHERChannelRef));
                projectRawDataHaveBeenChanged = true;
            }



            // The same migration for the THEN formula.
            currentChannelRefCount = getDirectBoxElementList<ConditionSourceFunctionTHENChannelRef>().Count;

            if (currentChannelRefCount == 0)
            {
                //take 4 THEN ChannelRef containers
                InitializeChannelReferences(typeof(ConditionSourceFunctionTHENChannelRef));

                //write the used measurement
                SetChannelReferencesFromSource(platform, FormulaTHEN, typeof(ConditionSourceFunctionTHENChannelRef));

                FormulaTHEN = MathSourceModelConverter.ReplaceHashtagPatternToMathChannelRefs(this, FormulaTHEN, typeof(ConditionSourceFunctionTHENChannelRef));
                projectRawDataHaveBeenChanged = true;
            }

            return projectRawDataHaveBeenChanged;
        }

        /// <summary>
        /// Creates exactly four references of the given type through its int constructor, passing
        /// -1. Each gets a new id, this element as parent and no channel, then is added as a child.
        /// </summary>
        public void InitializeChannelReferences(Type channelRefType)
        {
            for (int i = 0; i < 4; i++)
            {
                // The type must derive from BaseChannelRef and have a constructor taking an int;
                // otherwise creation or the cast fails.
                var item = Activator.CreateInstance(channelRefType, new object[] { -1 }) as BaseChannelRef;
                item.Id = getNewId();
                item.Parent = this;
                item.Channel = null;
                AddBoxElement(new BoxElement[] { item }, false, -1);
            }
        }

        /// <summary>
        /// Fills the existing references of one kind with the channels the formula names. When the
        /// formula cannot be parsed nothing is changed.
        /// </summary>
        public void SetChannelReferencesFromSource(Platform logger, string formula, Type channelRefType)
        {
            // Candidates are all input channels except those of the master device; the formula is
            // resolved against these and the box's math constants.
            var availableChannels = logger.getAvailableInputChannels(AvailableChannelsMode.AllButMasterDeviceChannels, true, true);
            var availableMathConstants = ((Box)logger.getBox()).MathConstants;

            List<MathSourceChannelModel> referencedChannelModels;
            string errorStr;
            if (MathSourceModule.getFormulaReferencedChannels(new string[] { formula }, out referencedChannelModels, MathSourceModelConverter.getVehicleSourceChannelNames(logger.getDirectBoxElement<MathSourceContainer>()), out errorStr, availableChannels, availableMathConstants))
            {
                var previousDefinedChannels = new List<ConditionSourceFunctionBaseChannelRef>();
                foreach (var formulaInput in getDirectBoxElementList<ConditionSourceFunctionBaseChannelRef>())
                {
                    // The exact type is compared, so references of the other two formula kinds are
                    // excluded even though they share the base class.
                    if (formulaInput.GetType() == channelRefType)
                    {
                        previousDefinedChannels.Add(formulaInput);
                    }
                }

                List<BoxElement> childReferences = new List<BoxElement>();
                foreach (var ch in referencedChannelModels)
                {
                    // Referenced models are matched to available channels by id; models with no
                    // match are dropped, so later channels shift up.
                    var be = availableChannels.Find(x => x.Id.Id == ch.BoxModelId);
                    if (be != null)
                    {
                        childReferences.Add(be);
                    }
                }

                // Channels and containers are paired by position, up to the shorter list. For
                // example, three found channels with four containers fill containers 0 to 2 and
                // leave container 3 empty; a fifth found channel is never stored.
                for (int i = 0; i < childReferences.Count && i < previousDefinedChannels.Count; i++)
                {
                    var currentChannel = childReferences[i];
                    // A channel that belongs to this element is not assigned, and its container
                    // keeps its earlier value.
                    if (!currentChannel.isChild(this))
                    {
                        var availableContainer = previousDefinedChannels[i];

                        availableContainer.Channel = currentChannel as Channel;
                    }
                    else
                    {
                        referencedChannelModels.RemoveAt(i);
                    }
                }
            }

        }

        /// <summary>
        /// Extends the base AWM with the raster, three compiled UPN arrays, the reset value and the
        /// output coefficients.
        /// </summary>
        protected internal override AWM CreateAWM(Platform platform, Pin pin, int idx, IDictionary<Pin, hwConfig> configDict, IList<BoxElement> inputChannels)
        {
            var awm = base.CreateAWM(platform, pin, idx, configDict, inputChannels);
            awm.config.raster = (ConfigBase.RasterType)mMathRaster;

            var container = getParent<MathSourceContainer>();
            // All three formulas go into one array; each getUpnString call below selects its
            // formula by index 0, 1 or 2.
            string[] formulaStrings = { MathSourceModelConverter.ReplaceMathChannelRefsToHashtagPattern(this, mFormulaIF, typeof(ConditionSourceFunctionIFChannelRef)), MathSourceModelConverter.ReplaceMathChannelRefsToHashtagPattern(this, mFormulaTHEN, typeof(ConditionSourceFunctionTHENChannelRef)), MathSourceModelConverter.ReplaceMathChannelRefsToHashtagPattern(this, mFormulaOTHER, typeof(ConditionSourceFunctionOTHERChannelRef)) };
            awm.upn = new List<AWM.MathUPN>();
            // Fixed 200-entry buffer that getUpnString fills in place.
            double[] upnIf = new double[200];
            List<string> measurementSourceVehicleSignalNames = MathSourceModelConverter.getVehicleSourceChannelNames(container);
            var availableMathConstants = ((Box)platform.getBox()).MathConstants;
            string outErrorStr;
            // A compile failure is only logged; the UPN parameter is still added, so the AWM
            // always carries all three arrays.
            if (!MathSourceModule.getUpnString(Name, formulaStrings, 0, true, out List<MathSourceChannelModel> outReferencedChannels, measurementSourceVehicleSignalNames, upnIf, out bool containsNegativeConstants, out outErrorStr, inputChannels, availableMathConstants))
                MessageModel.AddLogMessage(LogLevel.Error, String.Format(Resources.strFormulaError, outErrorStr), this, false);
            awm.upn.Add(new AWM.MathUPN(ParIfUPN, upnIf));
            // Input setup for each formula kind follows right after that formula's UPN array is
            // added.
            InitInputEx<ConditionSourceFunctionIFChannelRef>(awm);
            double[] upnThen = new double[200];
            if (!MathSourceModule.getUpnString(Name, formulaStrings, 1, true, out outReferencedChannels, measurementSourceVehicleSignalNames, upnThen, out containsNegativeConstants, out outErrorStr, inputChannels, availableMathConstants))
                MessageModel.AddLogMessage(LogLevel.Error, String.Format(Resources.strFormulaError, outErrorStr), this, false);
            awm.upn.Add(new AWM.MathUPN(ParThenUPN, upnThen));
            InitInputEx<ConditionSourceFunctionTHENChannelRef>(awm);
            double[] upnElse = new double[200];
            if (!MathSourceModule.getUpnString(Name, formulaStrings, 2, true, out outReferencedChannels, measurementSourceVehicleSignalNames, upnElse, out containsNegativeConstants, out outErrorStr, inputChannels, availableMathConstants))
                MessageModel.AddLogMessage(LogLevel.Error, String.Format(Resources.strFormulaError, outErrorStr), this, false);
            awm.upn.Add(new AWM.MathUPN(ParElseUPN, upnElse));
            InitInputEx<ConditionSourceFunctionOTHERChannelRef>(awm);

            // The reset value is stored as a float, which rounds values that need more than single
            // precision.
            AddVariableParameter(awm, ParResetValue, (float)this.mDefaultValue);

            // Output coefficients come from the output type, Min, Max and the quantization
            // settings.
            CalcAndSetOutputCoeffs(awm, (InputDataTypes)mMathOutputType, Min, Max, mForceQuantization, mQFactor, mQOffset);
            return awm;
        }

        /// <summary>
        /// Writes the same configuration into the characteristics list, using characteristics that
        /// the base list already contains.
        /// </summary>
        internal override CharacteristicDynamicList CreateCharacteristics(Platform logger, out uint sensorSizeInBytes, List<BoxElement> channelCache = null)
        {
            var dl = base.CreateCharacteristics(logger, out sensorSizeInBytes);
            string ecuModuleName = MeasurementSourceBase.getPrefix(getEvaluationModule(logger, null));

            // Characteristic names are the module prefix followed by the parameter key.
            CharacteristicDynamic cd = dl.find(ecuModuleName + ParRaster);
            cd.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, (double)mMathRaster, false);

            string[] formulaStrings = { 
                MathSourceModelConverter.ReplaceMathChannelRefsToHashtagPattern(this, mFormulaIF, typeof(ConditionSourceFunctionIFChannelRef)),
                MathSourceModelConverter.ReplaceMathChannelRefsToHashtagPattern(this, mFormulaTHEN, typeof(ConditionSourceFunctionTHENChannelRef)),
                MathSourceModelConverter.ReplaceMathChannelRefsToHashtagPattern(this, mFormulaOTHER, typeof(ConditionSourceFunctionOTHERChannelRef))
            };
            cd = dl.find(ecuModuleName + ParIfUPN);
            // Each existing UPN array is read, refilled in place by getUpnString and written back.
            double[] upnIf = cd.ValueWP.getValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, throwNonNumerical: true) as double[];
            List<string> measurementSourceVehicleSignalNames = MathSourceModelConverter.getVehicleSourceChannelNames(getParent<MathSourceContainer>());
            var availableMathConstants = ((Box)logger.getBox()).MathConstants;
            string errorStr;
            // Formula errors are logged and do not stop the remaining characteristics from being
            // written.
            if (!MathSourceModule.getUpnString(Name, formulaStrings, 0, true, out List<MathSourceChannelModel> referencedChannels, measurementSourceVehicleSignalNames, upnIf, out bool containsNegativeConstants, out errorStr, channelCache, availableMathConstants))
                MessageModel.AddLogMessage(LogLevel.Error, String.Format(Resources.strFormulaError, errorStr), this, false);
            cd.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, upnIf, false);

            cd = dl.find(ecuModuleName + ParThenUPN);
            double[] upnThen = cd.ValueWP.getValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, throwNonNumerical: true) as double[];
            if (!MathSourceModule.getUpnString(Name, formulaStrings, 1, true, out referencedChannels, measurementSourceVehicleSignalNames, upnThen, out containsNegativeConstants, out errorStr, channelCache, availableMathConstants))
                MessageModel.AddLogMessage(LogLevel.Error, String.Format(Resources.strFormulaError, errorStr), this, false);
            cd.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, upnThen, false);

            cd = dl.find(ecuModuleName + ParElseUPN);
            double[] upnElse = cd.ValueWP.getValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, throwNonNumerical: true) as double[];
            if (!MathSourceModule.getUpnString(Name, formulaStrings, 2, true, out referencedChannels, measurementSourceVehicleSignalNames, upnElse, out containsNegativeConstants, out errorStr, channelCache, availableMathConstants))
                MessageModel.AddLogMessage(LogLevel.Error, String.Format(Resources.strFormulaError, errorStr), this, false);
            cd.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, upnElse, false);

            cd = dl.find(ecuModuleName + ParResetValue);
            // Unlike the AWM path, the reset value is written as a double.
            cd.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, this.mDefaultValue, false);


            // More than four referenced channels is logged as an error with the count found and
            // the limit of four.
            if (referencedChannels != null && referencedChannels.Count > 4)
                MessageModel.AddLogMessage(LogLevel.Error, String.Format(Resources.strTooManyInputChannels, referencedChannels.Count, 4), this, false);

            List<BoxElement> childReferences = new List<BoxElement>();
            foreach (var ch in referencedChannels)
            {
                // Referenced models are resolved against the channel cache by id; unmatched models
                // are skipped.
                var be = channelCache.Find(x => x.Id.Id == ch.BoxModelId);
                if (be != null)
                {
                    childReferences.Add(be);
                }
            }

            // All four input slots IN1 to IN4 are always written. For example, with two resolved
            // channels IN1 and IN2 get them, and IN3 and IN4 are set to null.
            for(int i=0; i<4; ++i)
            {
                MeasurementSourceBase.SetInputChannelCharacteristics(dl, ecuModuleName, String.Format("IN{0}", i + 1), i < childReferences.Count? childReferences[i] as Channel : null, false );
            }


            // The same output coefficient calculation as CreateAWM, with the output type passed as
            // int.
            CalcAndSetOutputCoeffs(dl, ecuModuleName, (int)mMathOutputType, Min, Max, mForceQuantization, mQFactor, mQOffset);
            return dl;
        }

        /// <summary>
        /// A hidden element stays hidden; every other base visibility is reported as DataView.
        /// </summary>
        public override VisibilityType getVisibilityType(bool testHidden = true)
        {
            VisibilityType baseVisibility = base.getVisibilityType(testHidden);
            switch (baseVisibility)
            {
                case VisibilityType.None:
                    return VisibilityType.None;
            }
            return VisibilityType.DataView;
        }

        internal override RaceCon.A2L.DataTypes getDataType(UserChannel channel)
        {
            // The data type follows the configured math output type, whatever channel is passed.
            return MeasurementSourceBase.toDataType(mMathOutputType);
        }

        /// <summary>
        /// Returns the configured Min, the same value used for output scaling.
        /// </summary>
        public override double GetMinPhys()
        {
            return mMin;
        }

        /// <summary>
        /// Returns the configured Max, the same value used for output scaling.
        /// </summary>
        public override double GetMaxPhys()
        {
            return mMax;
        }

        public override LinkType getLinkType()
        {
            // Reports this source as a link destination.
            return LinkType.Destination;
        }

        /// <summary>
        /// Double dispatch: the visitor's overload for this concrete type is called.
        /// </summary>
        public override T Accept<T>(IImportVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }


        /// <summary>
        /// Setter goes through SetValue tagged SensorConfig; the attribute default matches the
        /// field initializer.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DefaultValue(2147483647)]
        public double Max
        {
            get
            { return this.mMax; }
            set
            {
                SetValue(ref mMax, value, DeviceConfigPart.SensorConfig);
            }
        }

        /// <summary>
        /// The attribute default equals the field initializer -2.147483648E+09, the Int32 minimum.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DefaultValue(-2147483648)]
        public double Min
        {
            get
            { return this.mMin; }
            set
            {
                SetValue(ref mMin, value, DeviceConfigPart.SensorConfig);
            }
        }

        /// <summary>
        /// After load migration this holds the channel-reference form, not the hashtag text the
        /// user typed.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string FormulaIF
        {
            get
            { return this.mFormulaIF; }
            set
            {
                SetValue(ref mFormulaIF, value, DeviceConfigPart.SensorConfig);
            }
        }

        [System.ComponentModel.Browsable(false)]
        public string FormulaTHEN
        {
            get
            { return this.mFormulaTHEN; }
            set
            {
                SetValue(ref mFormulaTHEN, value, DeviceConfigPart.SensorConfig);
            }
        }

        [System.ComponentModel.Browsable(false)]
        public string FormulaOTHER
        {
            get
            { return this.mFormulaOTHER; }
            set
            {
                SetValue(ref mFormulaOTHER, value, DeviceConfigPart.SensorConfig);
            }
        }



        /// <summary>
        /// The reset value written to the AWM and to the reset characteristic.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DefaultValue(0d)]
        public double DefaultValue
        {
            get
            { return this.mDefaultValue; }
            set
            {
                SetValue(ref mDefaultValue, value, DeviceConfigPart.SensorConfig);
            }
        }

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DefaultValue(false)]
        public bool ForceQuantization
        {
            get
            { return mForceQuantization; }
            set
            {
                SetValue(ref mForceQuantization, value, DeviceConfigPart.SensorConfig);
            }
        }

        /// <summary>
        /// Scale factor for output quantization, stored in mQFactor.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DefaultValue(1d)]
        public double Factor
        {
            get
            { return mQFactor; }
            set
            {
                SetValue(ref mQFactor, value, DeviceConfigPart.SensorConfig);
            }
        }

        /// <summary>
        /// Offset for output quantization, stored in mQOffset.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DefaultValue(0d)]
        public double Offset
        {
            get
            { return mQOffset; }
            set
            {
                SetValue(ref mQOffset, value, DeviceConfigPart.SensorConfig);
            }
        }

        /// <summary>
        /// Drives both the output coefficient type and the A2L data type.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DefaultValue(OutputDataTypeMath.FLOAT)]
        public OutputDataTypeMath MathOutputType
        {
            get { return mMathOutputType; }
            set
            {
                SetValue(ref mMathOutputType, value, DeviceConfigPart.SensorConfig);
            }
        }

        /// <summary>
        /// Raster used in the AWM config and the raster characteristic.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DefaultValue(GridTypesMath._10)]
        public GridTypesMath MathRaster
        {
            get
            {
                return mMathRaster;
            }
            set
            {
                this.SetValue(ref mMathRaster, value, DeviceConfigPart.SensorConfig);
            }
        }
    }
}
