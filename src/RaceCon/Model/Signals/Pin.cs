using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Diagnostics.CodeAnalysis;
using App.Properties;
using RaceCon.Common;
using static RaceCon.Common.ECC;
using RaceCon.GuiLayer;
using RaceCon.Licensing;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals.Transformations;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.GuiLayer.Ribbon;

namespace RaceCon.Model.Signals
{
    /// <summary>
    /// Model implementation class for analog, frequency, digital, and PWM input pins.
    /// </summary>
    public abstract class Pin : BoxElement, IImportElement, IConnectorReference
    {
        /// <summary>
        /// Default pull-up value that callers pass around as a plain number; the 3010 literal in
        /// the project migration below is kept separate from this constant.
        /// </summary>
        public const int DefaultPullupValue = 3010;

        private Color mConnectorColor;

        private bool mIsDisabled;

        /// <summary>
        /// Gets a value indicating the mixer coefficients used for this pin.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public abstract double[] Coeffs { get; }

        public abstract void createTransformations(IDevice parent);

        public sealed override bool canExport()
        {
            return true;
        }

        protected string mName = string.Empty;

        /// <summary>
        /// Constructor
        /// </summary>
        protected Pin()
        {
        }
        
        protected Pin(int hwPin)
        {
            this.HwPin = hwPin;
        }

        protected Pin(bool doNotCreateId)
            : base(doNotCreateId)
        {
        }

        #region Business Properties

        [XmlIgnore]
        [Browsable(false)]
        public sealed override int SortLevel => 3150;
        #endregion

        #region data / parameters

        /// <summary>
        /// Gets or sets the name of the pin. (Only to be used for import purpose; the name can only be set during the initial processing.)
        /// </summary>
        [System.ComponentModel.Category("Pin properties"),
         Description("The name of the pin."),
         ReadOnly(true),
        RaceCon.GuiLayer.Filter][DefaultValue("")]
        public override string Name
        {
            get
            {
                // An empty platform name means either no platform device or a pin the platform
                // does not describe, so the stored name is returned instead.
                if (!string.IsNullOrEmpty(this.EccPin.Name))
                {
                    this.mName = this.EccPin.Name;
                    RaceCon.Common.ECC.PinTypes pType = this.EccPin.PType;
                    if (pType == RaceCon.Common.ECC.PinTypes.Analog)
                    {
                        // Analog measurement pins whose name ends in "P" are shown as a
                        // differential pair, so "P" gets "/N" appended; the result is cached in
                        // mName as well.
                        if (this.mName.EndsWith("P"))
                            this.mName = this.mName + "/N";
                    }
                    else
                        return this.EccPin.Name;
                }
                return this.mName;
            }
            set
            {
                this.mName = value;
            }
        }
        #endregion

        #region meta information

        /// <summary>
        /// Gets a value indicating whether the elements protection state can be changed.
        /// </summary>
        public sealed override bool CanChangeProtectionState => true;

        /// <summary>
        /// Gets a value indicating whether the elements visibility can be changed.
        /// </summary>
        public sealed override bool CanChangeVisibility => true;

        /// <summary>
        /// Gets the type of uniqueness of box elements names.
        /// </summary>
        protected sealed override NameUniqueType NameUniqueType => NameUniqueType.OwnChildLevelThisType;
        #endregion

        #region Public Methods

        /// <summary>
        /// Executed when box elements are dropped by the GUI.
        /// </summary>
        /// <param name="elements">The box elements dropped.</param>
        public sealed override void dropFromGui(BoxElementSet elements)
        {
            // Only a drop of exactly one element is accepted; multi-element drops are ignored
            // silently.
            if (1 == elements.Count)
            {
                BoxElement element = elements.getFirstKey();
                if (this.ValidatePinPropertiesOnAdd(element))
                {
                    // The move goes through the command stack so it can be undone; -1 puts the
                    // element at the end.
                    Common.CmdStack.add(new CmdMoveNode(this, element, -1));
                }
            }
        }

        public sealed override VisibilityType getVisibilityType(bool testHidden = true)
        {
            // A pin is hidden only when its connector is configurable and it is disabled; a pin
            // under a QuarterSuspension also follows the visibility of its CanBus ancestor.
            bool IsPinHidden()
            {
                bool isHidden = IsConfigurable() && mIsDisabled;
                if (!isHidden && Parent is QuarterSuspension)
                {
                    return getParent<CanBus>().getVisibilityType() == VisibilityType.None;
                }
                return isHidden;
            }

            // When testHidden is false the disabled state is ignored and only the base visibility
            // counts.
            if (!testHidden || !IsPinHidden())
            {
                if (VisibilityType.None == base.getVisibilityType(testHidden))
                {
                    return VisibilityType.None;
                }
                return VisibilityType.ProjectView;
            }
            return VisibilityType.None;
        }

        public override Image getImageSmall2D()
        {
            return Resources.pin_16;
        }

        public sealed override DocumentType getDocumentType()
        {
            return DocumentType.Sheet;
        }
        #endregion

        #region Business logic


        /// <summary>
        /// Called e.g. when moved to a different position.
        /// </summary>
        /// <param name="elements">The elements moved.</param>
        public sealed override void movedToBoxElement(BoxElement[] elements)
        {
            base.movedToBoxElement(elements);
            this.deviceConfigurationChanged(DeviceConfigPart.SensorConfig);
        }

        /// <summary>
        /// Called after elements have been deleted.
        /// </summary>
        /// <param name="elements">The elements removed.</param>
        public sealed override void removeBoxElement(BoxElement[] elements)
        {
            base.removeBoxElement(elements);
            foreach (BoxElement be in elements)
            {
                // The loop stops at the first element that is not a measurement source, so later
                // elements in the same array are not processed.
                if (!(be is MeasurementSourceBase sensor))
                {
                    break;
                }

                // A device has at most one GroupAdjustment; removing a group adjustment source
                // also removes it.
                if (sensor is GroupAdjustmentSource)
                {
                    var dev = getDevice();
                    var groupAdjustment = dev.getDirectBoxElement<GroupAdjustment>();
                    if (groupAdjustment != null)
                    {
                        dev.removeBoxElement(new BoxElement[] { groupAdjustment });
                    }
                }

                // The element might already be removed, then getDevice() returns null.
                (getDevice() as Platform)?.UpdateSensorsCache(false);
                this.deviceConfigurationChanged(DeviceConfigPart.SensorConfig);
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults")]
        public override void AddBoxElement(BoxElement[] elements, bool isFromImport, int index = -1)
        {
            base.AddBoxElement(elements, isFromImport, index);

            foreach (BoxElement be in elements)
            {
                // As in removal, the first element that is not a sensor ends the loop rather than
                // being skipped.
                if (!(be is MeasurementSourceBase sensor))
                {
                    break;
                }

                // 65535 marks "no calibration index"; only active sensors on a Platform get a real
                // index.
                sensor.CalibIndex = 65535;
                if (getDevice() is Platform && sensor.IsMarkedAsActive)
                {
                    sensor.CalibIndex = ((Platform)this.getDevice()).getNextFreeCalibrationIndex();
                }

                if (sensor is GroupAdjustmentSource)
                {
                    var dev = getDevice();
                    // Only one GroupAdjustment is created per device, so adding a second group
                    // adjustment source reuses it.
                    if (dev.getDirectBoxElement<GroupAdjustment>() == null)
                    {
                        dev.AddBoxElement(new GroupAdjustment(be), true);
                    }
                }

                (getDevice() as Platform)?.UpdateSensorsCache(false);
                deviceConfigurationChanged(DeviceConfigPart.SensorConfig);
                if (sensor is MeasurementSource)
                {
                    // Plain measurement sources take the pin's full type flags; derived pin
                    // classes may override TypeSet again after this base call.
                    sensor.TypeSet = this.Type;
                }
            }
        }

        [CoverageExclude]
        public sealed override List<ToolStripItem> getCMItems(RibbonPageType ribbonView)
        {
            List<ToolStripItem> list = base.getCMItems(ribbonView);
            getBasicCMItems(BasicBoxElementTasks.Paste | BasicBoxElementTasks.Properties, list);
            return list;
        }

        /// <summary>
        /// Determines whether the item can be dropped from the GUI into the element using the 
        /// specified type of drop effect.
        /// </summary>
        /// <param name="effect">THe drag drop effect.</param>
        /// <param name="data">The dragged data.</param>
        /// <returns>true if the item can be dropped. Otherwise false.</returns>
        [CoverageExclude]
        public override bool canDropFromGui(DragDropEffects effect, IDataObject data)
        {
            if (!isEffectAllowed(effect, data))
            {
                return false;
            }

            Device device = this.getDevice();

            // On a platform-nested device the GroupAdjustment lives on the platform, so the check
            // for an existing one must look there.
            BoxElement calibrationContainer = device.Parent is Platform ? device.Parent : device;

            bool fromToolbox = data.GetDataPresent(typeof(ToolDataItem));
            bool fromProject = data.GetDataPresent(typeof(BoxElementSet));
            if (fromToolbox)
            {
                ToolDataItem item = data.GetData(typeof(ToolDataItem)) as ToolDataItem;
                var source = item.Item as MeasurementSourceBase;
                if (source == null || source is VehicleMeasurementSource || source.isComputedSource())
                {
                    return false;
                }
                // Type and TypeSet are flag sets; one shared flag is enough for compatibility.
                if ((Type & source.TypeSet) > 0)
                {
                    // Characteristic-curve sensors on frequency pins depend on platform support;
                    // the cast assumes the device is a Platform here.
                    if (this is PinFrequency && source is CharCurveSource && !((Platform)device).supportsCurveOnFreqPin())
                        return false;
                    else if (!(source is GroupAdjustmentSource) || calibrationContainer.getDirectBoxElement<GroupAdjustment>() == null)
                    {
                        return true;
                    }
                }
            }
            else if (fromProject)
            {
                BoxElementSet dropElements = data.GetData(typeof(BoxElementSet)) as BoxElementSet;
                // For a project drag, the first compatible element decides; any vehicle or
                // computed source returns false as soon as it is reached.
                foreach (var pair in dropElements)
                {
                    var source = pair.Key as MeasurementSourceBase;
                    if (source == null || source is VehicleMeasurementSource || source.isComputedSource())
                    {
                        return false;
                    }

                    if ((Type & source.TypeSet) > 0)
                    {
                        if (!(source is GroupAdjustmentSource) || calibrationContainer.getDirectBoxElement<GroupAdjustment>() == null)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Determines whether the box element's name is editable.
        /// </summary>
        /// <returns>true if the name is editable. Otherwise false.</returns>
        public sealed override bool isNameEditable()
        {
            return false;
        }

        /// <summary>
        /// Method specifies the elements to be printed.
        /// </summary>
        public sealed override PrintType getPrintType()
        {
            return PrintType.Container;
        }

        public sealed override void paste(List<BoxElement> elements)
        {
            Platform platform = getDevice() as Platform;
            // The platform capacity check comes first, then every element's pull-up check; one
            // refusal cancels the whole paste.
            if (platform != null && platform.CanAddSensors(elements.ToArray()))
            {
                foreach (BoxElement be in elements)
                {
                    if (!this.ValidatePinPropertiesOnAdd(be))
                    {
                        return;
                    }
                }
                
                base.paste(elements);
            }
        }

        /// <summary>
        /// Determine whether to apply project-initial actions based on last project
        /// writing version
        /// </summary>
        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            bool result = false;
            // Projects written up to this version still hold the old PullUp child, which is
            // replaced here by a PinPullUp with the same Id and bounds.
            if (versionLastWritten <= mRCVersion2_2_0_12)
            {
                // PullUp changed to PinPullUp
                var pu = getDirectBoxElement<PullUp>();
                if (pu != null)
                {
                    result = true;
                    var ppu = new PinPullUp(pu.Bounds);
                    if (pu.PullUpDecision == MSIPullUpType.Off)
                    {
                        ppu.Value = PullUpValue.Off;
                    }
                    else
                    {
                        //if user changed the pull-up value to a non-default one,
                        //he will be informed, that he has to adjust the new log database
                        if (pu.PullUpValue != 3010) //no constant, because we dont have 3010 anymore
                        {
                            MessageModel.AddLogMessage(LogLevel.Warning, Resources.strPullupValueMigration, this, false);
                        }

                        ppu.Value = PullUpValue._3010;
                    }

                    ppu.Id = pu.Id;
                    ppu.Parent = this;
                    // Changing mChildElements directly avoids the add/remove side effects during
                    // load.
                    mChildElements.Remove(pu);
                    mChildElements.Add(ppu);
                }
            }

            bool doOldStyleLoadingProcess = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);
            // Non-short-circuit OR so the base migration always runs, whatever this step returned.
            return result | doOldStyleLoadingProcess;
        }

        #endregion

        #region internal

        [XmlIgnore]
        [Browsable(false)]
        public IOPin EccPin => (getDevice() as Platform)?.getEccPin(this) ?? new IOPin();

        /// <summary>
        /// Gets or sets the type of the pin (the type derived via getDevice()).
        /// </summary>
        [XmlIgnore][Category("Pin properties"),
            DisplayName("Pin type"),
            Description("The type of the pin."), 
            RaceCon.GuiLayer.Filter(FilterKind.Model)]
        public virtual PinType Type
        {
            get
            {
                switch (EccPin.PType)
                {
                    case PinTypes.Analog:
                        // The name must have at least three characters; a shorter one throws in
                        // Substring.
                        string nameUpper = Name;
                        string indexStr = nameUpper.Substring(0, 3).ToUpper();
                        switch (indexStr)
                        {
                            case "ANA":
                                // An "ANA" name ending in a letter (such as the "P/N" form) is a
                                // dual analog pin; one ending in a digit is single analog with
                                // group adjustment.
                                if (char.IsLetter(nameUpper[nameUpper.Length - 1]))
                                {
                                    return PinType.AnalogDual;
                                }
                                else
                                {
                                    return PinType.Analog | PinType.GroupAdjustment;
                                }
                            case "REV":
                                return PinType.Frequency;
                            case "DIG":
                                return PinType.Digital;
                            case "PWM":
                                return PinType.PWMOut;
                            case "LAP":
                            case "GPS":
                                return PinType.LapTrigger;
                            default:
                                // An analog measurement pin with an unknown prefix is treated as a
                                // fault rather than mapped to None.
                                throw new ApplicationException(string.Format("Could not evaluate the pins {0} type", nameUpper));
                        }
                    case PinTypes.AnalogQS:
                    case PinTypes.AnalogVCU:
                        return PinType.Analog | PinType.GroupAdjustment;
                    case PinTypes.Frequency:
                    case PinTypes.FrequencyNonInductive:
                    case PinTypes.FrequencyQS:
                        return PinType.Frequency;
                    case PinTypes.Digital:
                        return PinType.Digital;
                    case PinTypes.PwmOut:
                        return PinType.PWMOut;
                    case PinTypes.AnalogDiff:
                        return PinType.AnalogDual;
                    case PinTypes.Lvdt:
                        return PinType.AnalogDual | PinType.GroupAdjustment | PinType.LVDT;
                    default:                 // = pttPinNotDef:
                        return PinType.None;
                }
            }
        }

        /// <summary>
        /// Returns the connector name of the Pin
        /// </summary>
        [PrintAttribute("Connector")]
        [XmlIgnore]
        [RaceCon.GuiLayer.Filter][Category("Pin properties"),
            DisplayName("Connector name"),
            Description("The connector name of the pin."),
            ReadOnly(true)]
        public string ConnectorName
        {
            get
            {
                return this.EccPin.Additional;
            }
        }

        [Browsable(false)]
        public int HwPin { get; set; }

        /// <summary>
        ///     Returns the connector color of the pin.
        /// </summary>
        [RaceCon.GuiLayer.Filter][Category("Pin properties"),
        DisplayName("Connector color"),
        Description("The connector color of the pin.")]
        public Color ConnectorColor
        {
            get
            {
                return mConnectorColor;
            }
            set
            {
                if (value == mConnectorColor)
                {
                    return;
                }

                mConnectorColor = value;

                changedBoxElementValue(new BoxElement[] { this });
            }
        }

        /// <summary>
        /// Pin state can be set to 'Disabled' over GUI.
        /// Won't stand in pin properties.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(false)]
        [Browsable(false)]
        public bool IsDisabled
        {
            get { return mIsDisabled; }
            set
            {
                // Set without the value-changed notice; the hide/show and configuration updates
                // below cover the change instead.
                var valueChanged = mIsDisabled != value;
                mIsDisabled = value;

                // No hide/show or configuration notices while deserializing, or when the value did
                // not change.
                if(!valueChanged || IsDeserializing)
                {
                    return;
                }

                if (IsConfigurable() && mIsDisabled)
                {
                    hiddenBoxElement(new[] { this });
                }
                else 
                { 
                    shownBoxElement(new[] { this }); 
                }

                deviceConfigurationChanged(DeviceConfigPart.All);
                configurationChanged();

            }
        }
        [Browsable(false)]
        public string ConnectorId => ((ConnectorBase)EccPin)?.ConnectorId ?? string.Empty;

        public bool IsConfigurable()
        {
            // Non-PPM2 devices are always configurable; a PPM2 whose device description is missing
            // is not.
            var platform = getDevice() as PlatformLoggerPPM2;
            if (platform == null)
            {
                return true;
            }
            var device = (RaceCon.Common.MS6DeviceDescription.ECU)platform.DLP;
            if (device == null)
            {
                return false;
            }
            return device.Features.IsConnectorConfigurable(ConnectorId);
        }

        public bool PinPropertiesEditable()
        {
            // The base configuration's pin types hold no battery or rpm measurement pin, the
            // pins whose properties were fixed, so every described pin is editable.
            return true;
        }

        public virtual string[] getPossibleHardwareInterfaceTypes()
        {
            return EnumDesc.GetDescriptionArray(typeof(Transformations.HardwareInterface.HardwareInterfaceTypes));
        }

        public virtual ushort plGetHWTIndex()
        {
            return 0;
        }

        public virtual string getUnit()
        {
            return RcSettings.Default.strDefUnitmV;
        }

        public virtual string getUnitGroup()
        {
            return RcSettings.Default.strDefUnitGroupRawValue;
        }

        /// <summary>
        /// Gets the minimum raw Value of the sensor.
        /// </summary>
        /// <returns></returns>
        public virtual double getRawMin()
        {
            return 0;
        }

        /// <summary>
        /// Gets the maximum raw Value of the sensor.
        /// </summary>
        /// <returrns></returns>
        public virtual double getRawMax()
        {
            return 5000;
        }

        /// <summary>
        /// Checks for IO pin properties pullup-decision and pullup-value.
        /// </summary>
        /// <param name="elementToAdd"></param>
        /// <returns></returns>
        private bool ValidatePinPropertiesOnAdd(BoxElement elementToAdd)
        {
            if (elementToAdd is MeasurementSource source && (Type & source.TypeSet) > 0)
            {
                var parentPin = source.getParent<Pin>();
                var pinPullUpSettingOld = parentPin?.getDirectBoxElement<PinPullUp>();
                var pinPullUpSettingNew = this.getDirectBoxElement<PinPullUp>();
                if (pinPullUpSettingOld != null && pinPullUpSettingNew != null)
                {
                    if (pinPullUpSettingOld.Value != pinPullUpSettingNew.Value)
                    {
                        string msg = String.Format(Resources.strDifferentPullupSettingFound, Name, Environment.NewLine);
                        DialogResult result = TaskDialog.MessageBox(Resources.strDifferentPullupSetting, msg,
                                                               TaskDialogButtons.YesNo, SysIcons.Warning);
                        if (DialogResult.No == result)
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        public virtual void setRangeMonToDefault(List<ICmd> commandList)
        {
            // That's not for all pins, we only overwrite it for analog pins.
        }

        public virtual void createPinChannels(MeasurementSource measSource, Concentrator physConcentrator, Concentrator rawConcentrator)
        {
        }

        /// <summary>
        /// This pin will push the update of its values to the given WizardData object.
        /// The implementation of this method is not complete; it is meant to be overridden by derived classes.
        /// </summary>
        [CoverageExclude]
        internal virtual void getCommands(WizardData wizardData, List<ICmd> commandList)
        {
            // for the pull up value getter see PinAnalog
        }

        internal void updateFromWizard(WizardData wizardData)
        {
            var commandList = new List<ICmd>();

            getCommands(wizardData, commandList);
            if (commandList.Count > 0)
            {
                Common.CmdStack.add(new CmdActionList(commandList, string.Format("Changed pin \"{0}\".", Name)));
                deviceConfigurationChanged(DeviceConfigPart.SensorConfig);
            }
        }

        #region Cmd Prog


        internal UInt16 plGetBoardChannelType()
        {
            var eccPin = EccPin;

            if (eccPin.Type != 0)
            {
                // A platform-given type is packed as high byte type, low byte channel; for example
                // type 2, channel 5 gives 0x0205.
                return (UInt16)((eccPin.Type << 8) + eccPin.ChNum);
            }
            else
            {
                // get original PinType
                PinType pinType = Type;

                // Without a platform type the code is built from the name: the controller id goes
                // in the high byte, and the two digits after a three-letter prefix, or the last
                // digit for digital pins, go in the low byte. Names that do not follow this layout
                // throw on parse.
                if ((pinType & PinType.Analog) > 0 || (pinType & PinType.AnalogDual) > 0 || (pinType & PinType.ChargeAmplifierInput) > 0)
                {
                    return (UInt16)((((int)AdcCtrlId.ANA_0 << 8) + UInt16.Parse(eccPin.Name.Substring(3, 2))));
                }
                if ((pinType & PinType.Frequency) > 0)
                {
                    return (UInt16)((((int)AdcCtrlId.REV_0 << 8) + UInt16.Parse(eccPin.Name.Substring(3, 2))));
                }
                else if ((pinType & PinType.Digital) > 0)
                {
                    return (UInt16)((((int)AdcCtrlId.DIG_TRIG_0 << 8) + UInt16.Parse(eccPin.Name.Substring(eccPin.Name.Length - 1, 1))));
                }
                else
                    return 0;
            }
        }

        #endregion
        /// <summary>
        /// Accept visitor for converting A2L -> xml _during_ A2L import
        /// </summary>
        public virtual T Accept<T>(IImportVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
        #endregion
        
    }
}
