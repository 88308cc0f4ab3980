/*
 * MathSource models a computed channel whose value comes from a formula over up to four input
 * channels, and keeps the formula, output type, raster, min/max and quantization factor/offset as
 * sensor configuration. Both export paths, CreateAWM and CreateCharacteristics, rewrite the
 * formula's channel references into the hashtag pattern and compile it with
 * MathSourceModule.getUpnString into an rpn array of doubles. They then write that array together
 * with the raster, the input channel slots and the output coefficients. The import constructor
 * builds a source from a ChannelComputation and adds a physical child channel to hold the measured
 * values. On project load, UpgradeFormula converts legacy formulas: it prefixes plain channel
 * names with their device name in hashtags and creates MathChannelRef children bound to the
 * referenced channels.
 */
using App.Properties;
using RaceCon.Common;
using RaceCon.Common.DLPToXML;
using static RaceCon.Common.DLPToXML.AWMConfig;
using RaceCon.Core.MathSourceModule;
using RaceCon.Licensing;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals.Transformations;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using static RaceCon.Core.MathSourceModule.MathSourceModule;

namespace RaceCon.Model.Signals
{
    public class MathSource : PinLessMeasurementSource, IDependingOnNameChange
    {
        #region Fields and Properties

        //Declarations for the export
        private OutputDataTypeMath mMathOutputType = OutputDataTypeMath.FLOAT;
        private string mFormula = string.Empty;

        /// <summary>
        /// Has no initializer, so it starts at the enum's zero value; CreateAWM casts it to
        /// RasterType and CreateCharacteristics writes its integer value.
        /// </summary>
        private GridTypesMath mMathRaster;

        // Defines if a channel is force quantized (=1) or not (=0)
        private bool mForceQuantization = false;
        /// <summary>
        /// Min and max default to the full int range but are stored as double; they are reported by
        /// GetMinPhys/GetMaxPhys and fed to CalcAndSetOutputCoeffs on both export paths.
        /// </summary>
        private double mMin = int.MinValue;
        private double mMax = int.MaxValue;

        /// <summary>
        /// Factor and offset are only consumed by CalcAndSetOutputCoeffs along with min/max and the
        /// force-quantization flag.
        /// </summary>
        private double mQFactor = 1.0;
        private double mQOffset = 0;    // hidden in UI

        /// <summary>
        /// Every setter here goes through SetValue tagged with DeviceConfigPart.SensorConfig,
        /// unlike the constructors and the rename handler, which write fields directly.
        /// </summary>
        [Browsable(false)]
        public string Formula
        {
            get { return mFormula; }
            set { SetValue(ref mFormula, value, DeviceConfigPart.SensorConfig); }
        }
        [Browsable(false)]
        [DefaultValue(false)]
        public bool ForceQuantization
        {
            get { return mForceQuantization; }
            set { SetValue(ref mForceQuantization, value, DeviceConfigPart.SensorConfig); }
        }

        [Browsable(false)]
        [DefaultValue(1.0)]
        public double Factor
        {
            get { return mQFactor; }
            set { SetValue(ref mQFactor, value, DeviceConfigPart.SensorConfig); }
        }

        [Browsable(false)]
        [DefaultValue(0.0)]
        public double Offset
        {
            get { return mQOffset; }
            set { SetValue(ref mQOffset, value, DeviceConfigPart.SensorConfig); }
        }

        [Browsable(false)]
        [DefaultValue(OutputDataTypeMath.FLOAT)]
        public OutputDataTypeMath MathOutputType
        {
            get { return mMathOutputType; }
            set { SetValue(ref mMathOutputType, value, DeviceConfigPart.SensorConfig); }
        }

        [Browsable(false)]
        [DefaultValue(GridTypesMath._1)]
        public GridTypesMath MathRaster
        {
            get { return mMathRaster; }
            set { SetValue(ref mMathRaster, value, DeviceConfigPart.SensorConfig); }
        }



        [Browsable(false)]
        [DefaultValue(2147483647)] //max int value
        public double Max
        {
            get { return mMax; }
            set { SetValue(ref mMax, value, DeviceConfigPart.SensorConfig); }
        }
        [Browsable(false)]
        [DefaultValue(-2147483648)] //min int value
        public double Min
        {
            get { return mMin; }
            set { SetValue(ref mMin, value, DeviceConfigPart.SensorConfig); }
        }

        #endregion Fields and Properties
        #region Constructors

        public MathSource()
        {
        }

        /// <summary>
        /// Name and description are assigned to the fields directly, bypassing SetValue.
        /// </summary>
        public MathSource(String name, String description)
        {
            mName = name;
            mDescription = description;
        }

        
        #endregion Constructors

        #region Import
        /// <summary>
        /// Computation channels take their formula from ConversionStr and Alert channels from
        /// LimitExpression; any other computation type throws NotSupportedException carrying the
        /// type name.
        /// </summary>
        public MathSource(ChannelComputation compChannel) : base(compChannel)
        {
            switch (compChannel.Type)
            {
                case ChannelComputation.ComputationType.Computation:
                    mFormula = compChannel.ConversionStr;
                    break;
                case ChannelComputation.ComputationType.Alert:
                    mFormula = compChannel.LimitExpression;
                    break;
                default:
                    throw new NotSupportedException(compChannel.Type.ToString());
            }

            // we need a physical channel to store the measured values
            var physChannel = new PinChannelMsi(ChannelType.Physical)
            {
                Id = compChannel.Id,
                Parent = this,
            };
            // The physical child reuses the imported channel's Id, so measured values stay tied to
            // the imported identity.
            ChildElements.Add(physChannel);
        }

        #endregion Import

        #region Interface Functions (from IDependingOnNameChange)

        /// <summary>
        /// Called when another element is renamed. mFormula is rewritten in place by ref, bypassing
        /// the Formula setter, so changedBoxElementValue is raised explicitly, and only when
        /// something was actually replaced.
        /// </summary>
        void IDependingOnNameChange.adjustDependentNames(BoxElement sourceElement, string oldName, string newName)
        {
            bool updated = AdjustDependentNames(sourceElement, (sourceElement is IDevice), oldName, newName, ref mFormula);

            if (updated)
            {
                changedBoxElementValue(this);
            }
        }

        #endregion Interface Functions (from IDependingOnNameChange)

        #region Virtual Functions

        public override void paste(List<BoxElement> elements)
        {
            // Pasting onto a math source inserts into its parent, recorded on CmdStack so it can
            // be undone as one command.
            CmdStack.add(new CmdPasteNode(Parent, elements), true);
        }

        public override List<ToolStripItem> getCMItems(RibbonPageType ribbonView)
        {
            List<ToolStripItem> items = new List<ToolStripItem>();

            getBasicCMItems(BasicBoxElementTasks.Delete | BasicBoxElementTasks.CutAndCopy | BasicBoxElementTasks.Paste | BasicBoxElementTasks.Properties, items);

            // Both inserts go to index 0, so the final order is Edit, separator, then the basic
            // items; the Edit entry is offered only when the source is unprotected and its data is
            // visible.
            if (!IsProtected() && isDataVisible())
            {
                items.Insert(0, new ToolStripSeparator());
                items.Insert(0, new ToolStripMenuItem(Resources.strEdit, Resources.MathEdit, onEditConfiguration));
            }

            return items;
        }

        public override int getEvaluationModule(Platform logger, Pin pin)
        {
            // The fixed module number also determines the characteristic prefix via getPrefix in
            // CreateCharacteristics.
            return 16;
        }

        protected internal override AWM CreateAWM(Platform platform, Pin pin, int idx, IDictionary<Pin, hwConfig> configDict, IList<BoxElement> inputChannels)
        {
            AWM awm = base.CreateAWM(platform, pin, idx, configDict, inputChannels);
            awm.config.raster = (ConfigBase.RasterType)mMathRaster;

            List<string> channelNames = MathSourceModelConverter.getVehicleSourceChannelNames(getParent<MathSourceContainer>());
            Box box = (Box)platform.getBox();
            ConstantItemCollection constants = box.MathConstants;

            // The compiler receives a one-element array holding the formula with MathChannelRef
            // references replaced by the hashtag pattern.
            String[] upn = { MathSourceModelConverter.ReplaceMathChannelRefsToHashtagPattern(this, mFormula, typeof(MathChannelRef)) };

            String message;
            List<MathSourceChannelModel> channels;
            bool isAlert;
            // Fixed buffer of 200 doubles that getUpnString fills with the compiled formula.
            double[] rpn = new double[200];
            // A compile failure is only logged; the AWM still receives the rpn buffer as it stands
            // after the call.
            if (!MathSourceModule.getUpnString(Name, upn, 0, true, out channels, channelNames, rpn, out isAlert, out message, inputChannels, constants, true))
            {
                MessageModel.AddLogMessage(LogLevel.Error, string.Format(Resources.strFormulaError, message), this);
            }
            awm.upn = new List<AWM.MathUPN>() { new AWM.MathUPN("UPN", rpn) };

            // Input wiring comes from this source's MathChannelRef children under the "IN" name
            // prefix.
            InitInputEx<MathChannelRef>(awm, false, "IN");

            CalcAndSetOutputCoeffs(awm, (InputDataTypes)mMathOutputType, Min, Max, mForceQuantization, mQFactor, mQOffset);
            
            return awm;
        }

        internal override CharacteristicDynamicList CreateCharacteristics(Platform logger, out uint sensorSizeInBytes, List<BoxElement> channelCache = null)
        {
            // The base call is made without channelCache, which is used only for the formula
            // compile and the input lookup below.
            CharacteristicDynamicList list = base.CreateCharacteristics(logger, out sensorSizeInBytes);

            string prefix = MeasurementSourceBase.getPrefix(getEvaluationModule(logger, null));

            Platform parentPlatform = getDevice() as Platform;
            List<string> channelNames = MathSourceModelConverter.getVehicleSourceChannelNames(getParent<MathSourceContainer>());
            string[] upn = { MathSourceModelConverter.ReplaceMathChannelRefsToHashtagPattern(this, mFormula, typeof(MathChannelRef)) };

            CharacteristicDynamic chr = list.find(prefix + "UPN");
            // The buffer is taken from the existing UPN characteristic, so its length comes from
            // that characteristic; it is filled in place and written back afterwards.
            double[] rpn = chr.ValueWP.getValues(ValueObjectFormat.Raw, ValueRequestType.FncValues) as double[];
            String message;
            List<MathSourceChannelModel> channels;
            bool isAlert;
            Box box = (Box)logger.getBox();
            ConstantItemCollection constants = box.MathConstants;

            // Unlike CreateAWM, channelCache serves here as the list of available inputs, and the
            // referenced channels returned in channels drive the input slots below.
            if (!MathSourceModule.getUpnString(Name, upn, 0, true, out channels, channelNames, rpn, out isAlert, out message, channelCache, constants, true))
            {
                MessageModel.AddLogMessage(LogLevel.Error, string.Format(Resources.strFormulaError, message), this);
            }
            chr.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, rpn);

            #region GRID_MATH

            chr = list.find(prefix + ParRaster);
            chr.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, (double)((int)mMathRaster));


            #endregion GRID_MATH

           

            // More than four referenced inputs are logged as an error but export continues; only
            // the first four found are written to IN1..IN4.
            if (channels.Count > 4)
            {
                MessageModel.AddLogMessage(LogLevel.Error, string.Format(Resources.strTooManyInputChannels, channels.Count, 4), this);
            }

            List<BoxElement> inputSources = new List<BoxElement>();

            // Referenced channels are matched by BoxModelId against channelCache; unmatched ones
            // are skipped, so later inputs move up a slot.
            foreach (MathSourceChannelModel channelModel in channels)
            {
                BoxElement boxElement = channelCache.Find(x => x.Id.Id == channelModel.BoxModelId);
                if (boxElement != null)
                {
                    inputSources.Add(boxElement);
                }
            }
            // Always writes all four slots IN1..IN4; a slot with no input, or whose element is not
            // a Channel, gets null.
            for (int i = 0; i < 4; i++)
            {
                SetInputChannelCharacteristics(list, prefix, $"IN{i + 1}", i < inputSources.Count ? inputSources[i] as Channel : null,
                    forImport: false);
            }
            CalcAndSetOutputCoeffs(list, prefix, (int)mMathOutputType, Min, Max, mForceQuantization, mQFactor, mQOffset);

            return list;
        }

        /// <summary>
        /// Any visibility other than None is reported as DataView.
        /// </summary>
        public override VisibilityType getVisibilityType(bool testHidden = true)
        {
            VisibilityType visibility = base.getVisibilityType(testHidden);
            if (visibility == VisibilityType.None)
            {
                return VisibilityType.None;
            }
            else
            {
                return VisibilityType.DataView;
            }
        }

        internal override A2L.DataTypes getDataType(UserChannel channel)
        {
            return toDataType(mMathOutputType);
        }

        public override double GetMinPhys()
        {
            return mMin;
        }

        public override double GetMaxPhys()
        {
            return mMax;
        }

        public override LinkType getLinkType()
        {
            return LinkType.Destination;
        }
        /// <summary>
        /// Without a Platform device the base result is returned unchanged. Otherwise, on a normal
        /// load (not import), the device container is added and the result becomes whether
        /// UpgradeFormula changed the formula.
        /// </summary>
        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            bool result = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

            Platform parentPlatform = getDevice() as Platform;
            if (parentPlatform == null)
            {
                return result; //no further checks possible
            }
            if (!calledFromImport)
            {
                parentPlatform.AddDeviceContainer();
                result = UpgradeFormula(parentPlatform);
            }
            return result;
        }

        /// <summary>
        /// Runs two passes over the formula and returns true if either changed it. Pass one
        /// prefixes bare channel names with "#Device#"; pass two, only when no MathChannelRef
        /// children exist, creates four refs and binds them to the channels the formula references.
        /// </summary>
        internal bool UpgradeFormula(Platform logger)
        {
            bool formulaNeedsUpgrade = false;
            List<BoxElement> channels = logger.getAvailableInputChannels(AvailableChannelsMode.AllButMasterDeviceChannels, true);
            Box box = (Box)logger.getBox();
            ConstantItemCollection constants = box.MathConstants;

            //..check plain channel names in formula
            string formula = this.Formula;
            // Channels whose parent is a VehicleMeasurementSource, and channels with null or empty
            // names, are not treated as plain names to upgrade.
            foreach (BoxElement channel in channels)
            {
                if (channel?.Parent is VehicleMeasurementSource)
                {
                    continue;
                }

                string channelName = channel?.Name;

                if (!string.IsNullOrEmpty(channelName))
                {
                    if (formula.Contains(channel.Name))
                    {
                        // Collects every occurrence, overlapping ones included, because the search
                        // resumes one character after each hit.
                        List<int> indices = new List<int>();
                        int pos = 0;
                        do
                        {
                            pos = formula.IndexOf(channel.Name, pos);
                            if (pos != -1)
                            {
                                indices.Add(pos);
                                pos++;
                            }
                        }
                        while (pos != -1);
                        // Walking the indices backwards keeps earlier positions valid after
                        // inserts. Example: "A+A" with name "A" gives indices 0 and 2; inserting
                        // at 2 first leaves index 0 correct.
                        for (int i = indices.Count - 1; i >= 0; i--)
                        {
                            pos = indices[i];
                            // A hit counts only at a name boundary: at formula start or after a
                            // character accepted by upgradeMatcher, and at formula end or before
                            // such a character.
                            if (pos == 0 || upgradeMatcher.IsMatch(formula.Substring(pos - 1, 1))) //channel could start with a number
                            {
                                if (formula.Length <= pos + channel.Name.Length || upgradeMatcher.IsMatch(formula.Substring(pos + channel.Name.Length, 1))) //channel could end up with a number
                                {
                                    // Names that are also math constants are left as they are.
                                    if (!constants.Contains(channel.Name))
                                    {
                                        // Example: "Speed*2" with Speed on device Log1 becomes
                                        // "#Log1#Speed*2"; each insert is pushed through the
                                        // Formula setter.
                                        formula = formula.Insert(pos, string.Format("#{0}#", channel.getDevice().Name));
                                        this.Formula = formula;
                                        formulaNeedsUpgrade = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // The hashtag-reference pass runs only once per source, as it stops applying after the
            // four refs exist.
            if (this.getDirectBoxElementList<MathChannelRef>().Count == 0)
            {
                //..check for channel references in hashtag pattern
                int mathSourceCount = 4;

                // Captures the formula after the plain-name pass, so the names wrapped above are
                // resolved here too.
                string legacyFormula = this.Formula;

                for (int i = 0; i < mathSourceCount; i++)
                {
                    // Refs are numbered 1 to 4 and start unbound.
                    MathChannelRef newMathChannelRef = new MathChannelRef(i + 1)
                    {
                        Id = getNewId(),
                        Parent = this,
                        Channel = null
                    };
                    AddBoxElement(newMathChannelRef);
                }

                //...and replace/parse input ref strings
                MathSourceContainer container = getParent<MathSourceContainer>();

                ConstantItemCollection consts = box.MathConstants;

                List<MathSourceChannelModel> channelRefs;
                if (MathSourceModule.getFormulaReferencedChannels(new string[] { legacyFormula }, out channelRefs, MathSourceModelConverter.getVehicleSourceChannelNames(container), out string _, channels, consts, true))
                {
                    List<MathChannelRef> newMathChannelRefList = this.getDirectBoxElementList<MathChannelRef>();

                    // references already point to an existing channel, now only set the pointer
                    for (int i = 0; i < channelRefs.Count && i < newMathChannelRefList.Count; i++)
                    {
                        Channel channel = channels.Find(x => x.Id.Id == channelRefs[i].BoxModelId) as Channel;
                        //math sources that are self-referencing would create a loop, hence not valid
                        if (!channel.isChild(this))
                        {
                            MathChannelRef newMathChannelRef = newMathChannelRefList[i];
                            newMathChannelRef.Channel = channel;
                        }
                        else
                        {
                            channelRefs.RemoveAt(i);
                            i--;
                        }
                    }
                    // The formula is converted from hashtag pattern to ref form and reported as
                    // upgraded whenever channel resolution succeeded.
                    this.Formula = MathSourceModelConverter.ReplaceHashtagPatternToMathChannelRefs(this, legacyFormula, typeof(MathChannelRef));
                    formulaNeedsUpgrade = true;
                }
            }

            return formulaNeedsUpgrade;
        }

        public override T Accept<T>(IImportVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        #endregion Virtual Functions
    }
}
