using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using RaceCon.A2L;
using RaceCon.Common;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;
using static RaceCon.Common.ECC;
using RaceCon.GuiLayer;

namespace RaceCon.Model.Devices
{
    /// <summary>
    /// A configurable platform device (logger, display, power box): its base configuration (ECC)
    /// with the evaluation modules and pins, its sensors, CAN in/out configuration and program
    /// archive.
    /// </summary>
    public abstract partial class Platform : EcuArchiveBased
    {
        private ECC mBaseConfig;
        private string mEccFilename = string.Empty;
        private readonly List<MeasurementSourceBase> mSensorsCache = new List<MeasurementSourceBase>();
        private readonly List<ChannelCan> mCanInCache = new List<ChannelCan>();
        private readonly List<CanMessage> mCanOutCache = new List<CanMessage>();
        internal int mSensorConfigurationPercentFillSize = -1;

        protected Platform()
        {
        }

        private protected Platform(Platform platform) : base(platform)
        {
            mBaseConfig = platform.mBaseConfig;
            mEccFilename = platform.mEccFilename;
            mProgramArchive = platform.mProgramArchive;
        }

        /// <summary>Creates the platform from the files of an extracted program archive.</summary>
        private protected Platform(DevicePids pid, PaExtractor ex)
            : this(pid, ex.A2LFile, ex.HexFile, ex.EccFile, ex.SeedFile, ex.ErrorTextFile, Guid.NewGuid(), ex.PathToStaticFiles)
        {
        }

        private protected Platform(DevicePids pid, string a2lFile, string hexFile, string eccFile, string seedFilename,
            string errorTextFile, Guid devicePartGuid, string pathToStaticFiles)
            : base(pid, string.Empty, a2lFile, hexFile, seedFilename, errorTextFile, devicePartGuid)
        {
            if (!string.IsNullOrEmpty(eccFile) && File.Exists(eccFile))
            {
                mBaseConfig = ECC.deserialize(eccFile);
                mEccFilename = copyFileToLocalStore(eccFile, false);
            }
            PathToStaticFiles = pathToStaticFiles;
            resynchronizeContainers();
        }

        #region base configuration

        /// <summary>Evaluation modules, pins and units of the platform.</summary>
        [XmlIgnore, Browsable(false)]
        public ECC BaseConfig
        {
            get
            {
                if (mBaseConfig == null && !string.IsNullOrEmpty(mEccFilename) && mBox != null)
                {
                    string file = ((Box)mBox).ExpandedFilesPath + mEccFilename;
                    if (File.Exists(file))
                    {
                        mBaseConfig = ECC.deserialize(file);
                    }
                }
                return mBaseConfig;
            }
            set => mBaseConfig = value;
        }

        [Browsable(false)]
        public string EccFile
        {
            get => mEccFilename;
            set => mEccFilename = value;
        }

        [Browsable(false)]
        public string PathToStaticFiles { get; set; }

        /// <summary>
        /// The static files copied to the device are taken from a program archive's folder
        /// (CopyToDevice); a folder that does not exist leaves the current ones.
        /// </summary>
        public void UpdateStaticFilesFromProgramArchive(string staticFilesPath)
        {
            if (Directory.Exists(staticFilesPath))
            {
                PathToStaticFiles = staticFilesPath;
            }
        }

        public void UpdateStaticFilesFromProgramArchive(PaExtractor extractor) => UpdateStaticFilesFromProgramArchive(extractor.PathToStaticFiles);

        private protected virtual string getECCFileName() => mEccFilename;

        /// <summary>The device's files and its base configuration, which the project keeps with it.</summary>
        public override List<string> getReferencedFiles(string expandedFilesPath)
        {
            var files = base.getReferencedFiles(expandedFilesPath);
            if (!string.IsNullOrEmpty(getECCFileName()))
            {
                files.Add(getECCFileName());
            }
            return files;
        }

        /// <summary>Outputs of an evaluation module, as the base configuration defines them.</summary>
        public OutputsList getOutputChannels(int evaluationModule)
        {
            var outputs = new OutputsList();
            if (BaseConfig?.BaseCon.EvalModulesDict != null
                && BaseConfig.BaseCon.EvalModulesDict.TryGetValue(evaluationModule, out EvaluationModulesType module)
                && module.Outputs != null)
            {
                outputs.AddRange(module.Outputs);
            }
            return outputs;
        }

        /// <summary>The description's characteristics whose names start with the template's (an evaluation module's prefix).</summary>
        public IDictionary<string, A2LCharacteristic> getA2LTemplates(string baseTemplate) =>
            (A2LDataProvider?.Characteristics ?? Enumerable.Empty<KeyValuePair<string, A2LCharacteristic>>())
                .Where(c => c.Key.StartsWith(baseTemplate, StringComparison.Ordinal))
                .ToDictionary(c => c.Key, c => c.Value);

        public A2LCharacteristic getTemplateCharacteristic(string templateName) => getA2LCharacteristic(templateName);

        /// <summary>The functions that the formulas of the platform's computed sources may call.</summary>
        public FormulaEvaluator.DefinedFunctionDict getDefinedFunctions() => RaceCon.Core.MathSourceModule.MathSourceModule.getDefinedFunctions();

        /// <summary>
        /// The output of an evaluation module with the given prefix and suffix (callers pass the raw
        /// prefix and filtered suffix of raw and filtered channels themselves). Null when the
        /// module has no such output.
        /// </summary>
        public BCOutput getOutputChannel(int evaluationModule, ChannelType type, string suffix, string prefix = null)
        {
            return getOutputChannels(evaluationModule).FirstOrDefault(o =>
                (o.Prefix ?? string.Empty) == (prefix ?? string.Empty) && (o.Suffix ?? string.Empty) == (suffix ?? string.Empty));
        }

        /// <summary>Name of the evaluation module a pin channel is computed by.</summary>
        public string getEvalModuleName(PinChannelMsi channel)
        {
            MeasurementSourceBase source = channel.getParent<MeasurementSourceBase>();
            Pin pin = channel.getParent<Pin>();
            int module = source?.getEvaluationModule(this, pin) ?? -1;
            return BaseConfig?.BaseCon.EvalModulesDict != null && BaseConfig.BaseCon.EvalModulesDict.TryGetValue(module, out EvaluationModulesType type)
                ? type.Name_ENG
                : string.Empty;
        }

        /// <summary>
        /// Whether the platform's evaluation modules have room for the sources among the elements
        /// (and below them) beside the sources it evaluates already: each module takes at most
        /// the instances its description gives. A refusal is logged when showdialog is set.
        /// </summary>
        public bool CanAddSensors(BoxElement[] elements, bool fromPaste = false, bool showdialog = true)
        {
            var counts = getConfiguredSensors(false, false)
                .GroupBy(s => s.getEvaluationModule(this, s.getParent<Pin>()))
                .ToDictionary(g => g.Key, g => g.Count());
            foreach (MeasurementSourceBase source in elements.SelectMany(e => e is MeasurementSourceBase own
                         ? new[] { own } : e.getBoxElementList<MeasurementSourceBase>().ToArray()))
            {
                int module = source.getEvaluationModule(this, source.getParent<Pin>());
                counts.TryGetValue(module, out int count);
                counts[module] = ++count;
                int max = GetEvalModuleMaxCount(module);
                if (count > max)
                {
                    if (showdialog)
                    {
                        string text = string.Format(App.Properties.Resources.strCountExceededMax, source.getTypeName(), count, max);
                        MessageModel.AddLogMessage(LogLevel.Error,
                            fromPaste ? string.Format(App.Properties.Resources.strCannotPasteDueToLimit, text) : text, this);
                    }
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// A computed or vehicle source from the toolbox is taken when the base configuration holds
        /// its evaluation module: the project view hands it to its wizard with the platform
        /// (ProjectViewController.addBoxElement).
        /// </summary>
        public override bool canDropFromGui(System.Windows.Forms.DragDropEffects effect, System.Windows.Forms.IDataObject data) =>
            isEffectAllowed(effect, data) && (data.GetData(typeof(ToolDataItem)) as ToolDataItem)?.Item is MeasurementSourceBase source
            && (source is VehicleMeasurementSource || source.isComputedSource()) && BaseConfig?.GetAWM(source.getEvaluationModule(this)) != null;

        public virtual int GetEvalModuleMaxCount(int evalModuleNum) =>
            BaseConfig?.BaseCon.EvalModulesDict != null && BaseConfig.BaseCon.EvalModulesDict.TryGetValue(evalModuleNum, out EvaluationModulesType module)
                ? module.MaxInstances
                : 0;

        /// <summary>Pin of the base configuration a project pin stands for.</summary>
        public IOPin getEccPin(Pin pin) =>
            BaseConfig?.BaseCon.PinDict != null && BaseConfig.BaseCon.PinDict.TryGetValue(pin.HwPin, out IOPin eccPin) ? eccPin : null;

        public A2LRecordLayout GetA2LRecordLayout(string name)
        {
            A2LRecordLayout layout = null;
            mA2LDataProvider?.RecordLayouts?.TryGetValue(name, out layout);
            return layout;
        }

        /// <summary>The calibration item of the platform with the given description name.</summary>
        public CharacteristicECU findCharacteristicECU(string a2lName) =>
            getBoxElementList<CharacteristicECU>().FirstOrDefault(c => c.A2LName == a2lName);

        /// <summary>
        /// The commands that remove the dynamic characteristics the platform holds for a source
        /// (when a vehicle source leaves it for another platform).
        /// </summary>
        public IEnumerable<ICmd> DeleteDynamicCharacteristics(MeasurementSourceBase source) =>
            getDirectBoxElementList<CharacteristicDynamic>().Where(c => getSensor(c) == source)
                .Select(c => (ICmd)new CmdRemoveNode(c, this)).ToList();

        /// <summary>
        /// Runs the device function behind a macro characteristic: writes setValue (which starts
        /// it), then resetValue (which re-arms it). False when the characteristic is missing or
        /// read only or a value can't be written.
        /// </summary>
        public bool runMacro(Characteristic characteristic, double setValue, double resetValue = 0.0) =>
            characteristic != null && !characteristic.isReadOnly()
            && characteristic.writeValue(setValue, ValueObjectFormat.Raw)
            && characteristic.writeValue(resetValue, ValueObjectFormat.Raw);

        #endregion

        #region capabilities

        /// <summary>True for platforms that record data; sensor boxes override it (false).</summary>
        [XmlIgnore, Browsable(false)]
        public virtual bool IsRealLoggerDevice => true;

        /// <summary>True when the platform can be the vehicle's time master.</summary>
        [XmlIgnore, Browsable(false)]
        public virtual bool SupportsTimeMaster => IsRealLoggerDevice;

        [XmlIgnore, Browsable(false)]
        public bool HasGroupDisplay => getDirectBoxElement<GroupDisplay>() != null;

        public virtual bool SupportsLedSheetConfiguration => HasGroupDisplay;

        public virtual bool SupportsChannelBasedDisplaySwitch => false;

        public virtual bool SupportsChannelBasedBrightnessSwitch => false;

        public virtual string[] SupportedDisplaySwitches => Enum.GetValues(typeof(DisplaySwitches)).Cast<DisplaySwitches>().Select(s => EnumDesc.GetDescription(s)).ToArray();

        public virtual bool SupportsChannelConfiguratioXmlFileAsZippedAndEncrypted => false;

        /// <summary>A platform not made from a program archive (as before version 2.1) needs one: opening its project migrates it.</summary>
        public virtual bool requiresV21Archive() => string.IsNullOrEmpty(ProgramArchive);

        /// <summary>
        /// True while the base configuration offers a module of a source whose adjustment value may
        /// be a variable (the analog sensors' offset and curve, the group adjustment channel).
        /// </summary>
        public virtual bool SupportsVariables() => Offers(MeasurementSourceBase.ModulIds.SensOffset, MeasurementSourceBase.ModulIds.CharCurve,
            MeasurementSourceBase.ModulIds.PLGroupAdjustmentChannel);

        private bool Offers(params MeasurementSourceBase.ModulIds[] modules) => modules.Any(m => GetEvalModuleMaxCount((int)m) > 0);

        /// <summary>The variables of the platform; with <paramref name="visibleOnly"/> only those the user may see.</summary>
        public IEnumerable<ChannelVariable> GetAvailableVariables(bool visibleOnly) =>
            (getDirectBoxElement<VariableContainer>()?.getDirectBoxElementList<ChannelVariable>() ?? new List<ChannelVariable>())
            .Where(v => !visibleOnly || v.isObjectVisible(true));

        public virtual bool supportsDiagRangeMonitoring() => BaseConfig?.Version.Major >= 2;

        public virtual bool supportsCurveOnFreqPin() => false;

        internal virtual bool supportsPinFreqHardwareSelection() => false;

        public bool supportsPLGroupAdjustment() => getDirectBoxElement<PLGroupAdjustmentContainer>() != null;

        public virtual bool hasSensorSupport(Type vehicleSensorType) => this is ISensorSupport;

        public bool HasLaptriggerPin() => getBoxElementList<LaptriggerPinDummy>().Any();

        public bool HasGpsLaptriggerPin() => getBoxElementList<GpsLaptriggerPinDummy>().Any();

        /// <summary>
        /// The vehicle's loggers that can configure a telemetry device (their description has
        /// telemetry features) and that no other telemetry device of the vehicle uses; with
        /// includeOwn, also the one <paramref name="telemetry"/> uses.
        /// </summary>
        public static IEnumerable<PlatformLogger> GetAvailableTeleDevices(Vehicle vehicle, TelemetryFM40 telemetry, bool includeOwn)
        {
            var used = vehicle?.getBoxElementList<TelemetryFM40>().Where(t => t != telemetry || !includeOwn).Select(t => t.Logger).ToList();
            return vehicle?.getBoxElementList<PlatformLogger>().Where(l => (l.ECU as RaceCon.Common.MS6DeviceDescription.DLP)?.Features.Telemetry != null && !used.Contains(l))
                ?? Enumerable.Empty<PlatformLogger>();
        }

        /// <summary>True when the platform reads measurements of other devices by name.</summary>
        public bool IsMeasByNameSink() => GetCanOutVersion() >= 2;

        public virtual bool AddDeviceContainer() => false;

        /// <summary>
        /// Tells the views that the platform's BT60 burst channels are shown (it became the
        /// vehicle's system logger, or a BT60 joined the vehicle) or hidden; their visibility
        /// itself follows from the vehicle (ChannelECU.getVisibilityType).
        /// </summary>
        internal void adjustBt60BurstElements(bool shown)
        {
            BoxElement[] burstChannels = getBoxElementList<ChannelECU>().Where(c => ChannelECU.IsBT60Burst(c.A2LName)).ToArray<BoxElement>();
            if (burstChannels.Length == 0)
            {
                return;
            }
            if (shown)
            {
                shownBoxElement(burstChannels);
            }
            else
            {
                hiddenBoxElement(burstChannels);
            }
        }

        #endregion

        #region CAN

        private protected virtual uint[] ReservedCanIds => new uint[0];

        public bool IsReservedCANId(uint canId) => ReservedCanIds.Contains(canId);

        [XmlIgnore, Browsable(false)]
        public IReadOnlyList<ChannelCan> CANInCache => mCanInCache;

        [XmlIgnore, Browsable(false)]
        public IReadOnlyList<CanMessage> CANOutCache => mCanOutCache;

        public void updateCANInCache()
        {
            mCanInCache.Clear();
            mCanInCache.AddRange(getCanChannelsSorted());
        }

        public void updateCANOutCache()
        {
            mCanOutCache.Clear();
            mCanOutCache.AddRange(getBoxElementList<CanMessage>().Where(m => m.getParent<CanOutChannelContainer>() != null));
        }

        /// <summary>CAN input channels in id order.</summary>
        public List<ChannelCan> getCanChannelsSorted() =>
            getBoxElementList<ChannelCan>().OrderBy(c => c.CanId).ThenBy(c => c.Name).ToList();

        public int getCanInChannelsCount() => getBoxElementList<ChannelCan>().Count;

        public int getCanInIdsCount() => getBoxElementList<ChannelCan>().Select(c => c.CanId).Distinct().Count();

        public int getCanOutChannelsCount() => getBoxElementList<CanOutChannel>().Count;

        public int getCanOutIdsCount() => getBoxElementList<CanMessage>().Where(m => m.getParent<CanOutChannelContainer>() != null).Select(m => m.CanId).Distinct().Count();

        /// <summary>Address the platform stores the value of a CAN input channel at: the platform's id in the top byte, then the channel's index.</summary>
        public uint getCanInChannelAddress(ChannelCan channel) => ((uint)MsiType << 24) | (uint)Math.Max(0, getCanChannelsSorted().IndexOf(channel));

        public virtual int getCanInVersion() => 1;

        /// <summary>Name of the characteristic that holds each CAN interface's baud rate; null where the description names none.</summary>
        public virtual string getCanBusTimingCharName() => null;

        /// <summary>
        /// A verbal timing characteristic holds the rate in kBaud (1000, 500, 250, 125), as the
        /// configuration writes it; this gives its baud rate code. Any other value is taken as the code.
        /// </summary>
        public CanBusBaudRate TranslateValueToCanBusBaudRate(double value)
        {
            switch ((int)value)
            {
                case 1000: return CanBusBaudRate._1000;
                case 500: return CanBusBaudRate._500;
                case 250: return CanBusBaudRate._250;
                case 125: return CanBusBaudRate._125;
                default: return (CanBusBaudRate)(int)value;
            }
        }

        protected internal virtual bool GetCanOutFloatSupport() => false;

        /// <summary>
        /// The CAN-in messages (ids) and channels the device takes, as its description's CAN limits
        /// (CAN_IO, CANin) give them. A device made from an archive without a description (the C50,
        /// C60, DDU7 and DDU8 loggers, the sensor boxes: an A2L and a base configuration, which names
        /// no CAN limits) has nothing that says them: this build takes 64 messages and 256 channels.
        /// </summary>
        public virtual short getNumCanInMessages() => (short)(ECU != null ? ECU.Features.CAN_IO?.CANin?.Ids ?? 0 : 64);

        public virtual short getNumCanInChannels() => (short)(ECU != null ? ECU.Features.CAN_IO?.CANin?.Channels ?? 0 : 256);

        public virtual short getNumCanOutMessages() => 0;

        public virtual short getNumCanOutChannels() => 0;

        internal virtual int getNumCanInterfaces() => 0;

        public virtual CanInCheck getCanInCheck(BoxElement container) => new CanInCheck((ChannelContainer)container);

        public virtual CanOutCheck getCanOutCheck(BoxElement container) => new CanOutCheck((CanOutChannelContainer)container);

        protected internal virtual void SetupCanContainerAfterA2LRebuild()
        {
        }

        #endregion

        #region master devices

        public virtual int GetNumCCPMrDevices() => 0;

        internal virtual int GetNumCCPMrDAQs() => 0;

        internal virtual int GetNumCCPMrCHNs() => 0;

        public virtual int GetNumXCPMrDevices() => 0;

        internal virtual int GetNumXCPMrDAQs() => 0;

        internal virtual int GetNumXCPMrCHNs() => 0;

        /// <summary>
        /// Whether the platform's master devices still fit their DAQ grids and the platform's
        /// CCP and XCP channel and DAQ limits when the given channels take the new rate.
        /// </summary>
        public bool CheckMasterDeviceChannels(string newRate, List<ChannelMasterDevice> changedChannels)
        {
            int ccpChannels = 0, ccpDaqs = 0, xcpChannels = 0, xcpDaqs = 0;
            foreach (MasterDeviceBase device in getBoxElementList<MasterDeviceBase>())
            {
                if (!device.CheckMasterDeviceChannels(true, false, changedChannels, newRate, out int channels, out int daqs))
                {
                    return false;
                }
                if (device is XCPMasterDevice)
                {
                    xcpChannels += channels;
                    xcpDaqs += daqs;
                }
                else
                {
                    ccpChannels += channels;
                    ccpDaqs += daqs;
                }
            }
            return ccpChannels <= GetNumCCPMrCHNs() && ccpDaqs <= GetNumCCPMrDAQs()
                && xcpChannels <= GetNumXCPMrCHNs() && xcpDaqs <= GetNumXCPMrDAQs();
        }

        #endregion

        #region sensors

        [XmlIgnore, Browsable(false)]
        public IReadOnlyList<MeasurementSourceBase> SensorsCache => mSensorsCache;

        /// <summary>Re-reads the sensors configured on the platform; optionally recomputes the fill size.</summary>
        public void UpdateSensorsCache(bool resetFillSize = false)
        {
            mSensorsCache.Clear();
            mSensorsCache.AddRange(getConfiguredSensors(false, false));
            if (resetFillSize)
            {
                mSensorConfigurationPercentFillSize = -1;
            }
        }

        /// <summary>
        /// The sensors that evaluate on this platform: those below it and the vehicle's sensors
        /// configured to it. <paramref name="notPresentOnly"/> keeps those not yet in the cache.
        /// </summary>
        public List<MeasurementSourceBase> getConfiguredSensors(bool notPresentOnly, bool channelsOnly)
        {
            IEnumerable<MeasurementSourceBase> sensors = getBoxElementList<MeasurementSourceBase>()
                .Concat(getVehicle()?.getDirectBoxElementList<VehicleMeasurementSource>()
                            .Where(s => s.getLoggerDevice() == this)
                            .Cast<MeasurementSourceBase>()
                        ?? Enumerable.Empty<MeasurementSourceBase>());
            if (channelsOnly)
            {
                sensors = sensors.Where(s => s.getBoxElementList<Channel>().Any());
            }
            if (notPresentOnly)
            {
                sensors = sensors.Where(s => !mSensorsCache.Contains(s));
            }
            return sensors.Distinct().ToList();
        }

        /// <summary>Percentage of the sensor configuration memory in use, as text.</summary>
        [XmlIgnore, Browsable(false)]
        public string SensorConfigurationPercentFillSize =>
            mSensorConfigurationPercentFillSize < 0 ? string.Empty : mSensorConfigurationPercentFillSize + " %";

        /// <summary>Index of a sensor among the platform's measurements.</summary>
        public short getMeasurementIndex(MeasurementSourceBase sensor) => (short)Math.Max(0, getConfiguredSensors(false, false).IndexOf(sensor));

        /// <summary>
        /// Extra time (ms) the platform needs after a sensor calibration; -1 when it reports
        /// none, so the configured calibration timeout applies.
        /// </summary>
        public virtual double getExtendedCalibrationTime() => -1;

        /// <summary>Lowest calibration index no computed source uses.</summary>
        public int getNextFreeCalibrationIndex()
        {
            var used = new HashSet<int>(getConfiguredSensors(false, false).Select(s => s.CalibIndex));
            int index = 0;
            while (used.Contains(index))
            {
                index++;
            }
            return index;
        }

        /// <summary>
        /// Address of a dynamic characteristic's value in the sensor configuration area
        /// (CfgMat_VC_config): the sources' characteristics lie there one after the other, in the
        /// order of the sensors cache and, within a source, of its module's templates, each as
        /// wide as its template (as CreateCharacteristics sizes them). 0 when the platform has no
        /// such area or the characteristic is no source's.
        /// </summary>
        public uint getCharacteristicAddress(CharacteristicDynamic characteristic)
        {
            A2LCharacteristic area = getA2LCharacteristic("CfgMat_VC_config");
            MeasurementSourceBase sensor = characteristic.getParent<MeasurementSourceBase>() ?? getSensor(characteristic);
            if (area == null || sensor == null)
            {
                return 0;
            }
            uint offset = 0;
            foreach (MeasurementSourceBase source in SensorsCache)
            {
                string prefix = MeasurementSourceBase.getPrefix(source.getEvaluationModule(this, source.getParent<Pin>()));
                foreach (KeyValuePair<string, A2LCharacteristic> template in getA2LTemplates(prefix))
                {
                    if (source == sensor && template.Key == characteristic.A2LName)
                    {
                        return BuildDeviceAddress(area.Address) + offset;
                    }
                    offset += (uint)(Math.Max(1, (int)template.Value.Number) * template.Value.GetFncValueSingleSize(template.Value.RefRecordLayout));
                }
            }
            return 0;
        }

        /// <summary>
        /// Address under which the platform measures an evaluation module output of a pin channel:
        /// like the master device channels', the platform's id in the top byte, then the measurement
        /// index of the channel's source and the output's index among its module's outputs.
        /// </summary>
        public uint getPinChannelAddress(PinChannelMsi channel)
        {
            MeasurementSourceBase sensor = channel.getParent<MeasurementSourceBase>();
            BCOutput output = channel.getBaseChannel();
            if (sensor == null || output == null)
            {
                return 0;
            }
            int outputIndex = getOutputChannels(sensor.getEvaluationModule(this, channel.getParent<Pin>())).IndexOf(output);
            return ((uint)MsiType << 24) | (((uint)getMeasurementIndex(sensor) & 0xFF) << 8) | ((uint)Math.Max(0, outputIndex) & 0xFF);
        }

        /// <summary>The sensor a dynamic characteristic belongs to.</summary>
        public MeasurementSourceBase getSensor(CharacteristicDynamic characteristic) =>
            getConfiguredSensors(false, false).FirstOrDefault(s => characteristic != null && characteristic.A2LName.StartsWith(s.Name, StringComparison.Ordinal));

        public TelemetryFM40 GetTelemetry() => getVehicle()?.getBoxElementList<TelemetryFM40>().FirstOrDefault(t => t.getLinkedElement<Platform>() == this);

        /// <summary>
        /// Adds a new source without pin (a condition to the conditional channels, any other to the
        /// math channels) through the command stack, so it can be undone.
        /// </summary>
        /// <param name="parent">The form the new source is asked for from.</param>
        /// <returns>The new source; null when the platform has no room or no container for it, or the dialog is cancelled.</returns>
        public T addPinlessSource<T>(System.Windows.Forms.Form parent) where T : PinLessMeasurementSource
        {
            var source = (T)Activator.CreateInstance(typeof(T));
            PinLessSourceContainer container = typeof(ConditionSourceBase).IsAssignableFrom(typeof(T))
                ? getBoxElementList<ConditionSourceContainer>().FirstOrDefault()
                : getBoxElementList<MathSourceContainer>().FirstOrDefault();
            if (container == null || !CanAddSensors(new BoxElement[] { source }, false, true))
            {
                return null;
            }
            // The new source is asked for in its dialog: the condition dialogs add it themselves,
            // the math and conditional function dialogs return it for adding.
            switch (source)
            {
                case ConditionSourceEvaluation _:
                    using (var dialog = new ConditionSourceDlg((ConditionSourceContainer)container))
                        return dialog.ShowDialog(parent) == System.Windows.Forms.DialogResult.OK ? dialog.Source as T : null;
                case ConditionSourceCombination _:
                    using (var dialog = new ConditionalCombinationSourceDlg((ConditionSourceContainer)container))
                        return dialog.ShowDialog(parent) == System.Windows.Forms.DialogResult.OK ? dialog.Source as T : null;
                case ConditionalSourceFunction _:
                    source = Core.MathSourceModule.ConditionalSourceFunctionConverter.showConditionalSourceFunctionDialog(new List<ICmd>(), null, (MathSourceContainer)container) as T;
                    break;
                default:
                    source = Core.MathSourceModule.MathSourceModelConverter.showMathSourceDialog(new List<ICmd>(), null, (MathSourceContainer)container) as T;
                    break;
            }
            if (source != null)
            {
                CmdStack.add(new CmdAddNode(container, source), true);
            }
            return source;
        }

        #endregion

        #region configuration

        /// <summary>Configuration bits of the vehicle's services for the logger.</summary>
        internal virtual uint GetConfigurationFlag(Vehicle vehicle) => 0;

        internal virtual void CreateCANRoutingAndQSConfiguration(BoxElementList characteristics)
        {
        }

        private protected virtual IEnumerable<Characteristic> MergeCharacteristics() => getBoxElementList<Characteristic>();

        internal virtual ImportResult InitializeBaseConfigurationFromImport(string a2lPoolPath, Box targetBox) => ImportResult.Ok;

        public virtual void onCreateAndDownloadDataVersion(object sender, EventArgs e)
        {
            mDeviceActions |= DeviceActions.Download;
        }

        public virtual void resynchronizePins(ECC currConfig, ECC newConfig)
        {
            mBaseConfig = newConfig;
        }

        /// <summary>
        /// Removes the pins below the container that the new configuration no longer offers: those
        /// not among its pin numbers and those whose pin type differs from the current one.
        /// </summary>
        private protected void resynchronizePinContainer(ECC currConfig, ECC newConfig, BoxElement container, List<int> pinNumbers)
        {
            PinTypes? pinType(ECC config, int pin) =>
                config?.BaseCon.PinDict != null && config.BaseCon.PinDict.TryGetValue(pin, out IOPin ioPin) ? ioPin.PType : null;
            foreach (Pin pin in container.getBoxElementList<Pin>().Where(p => !pinNumbers.Contains(p.HwPin)
                         || pinType(currConfig, p.HwPin) != pinType(newConfig, p.HwPin)).ToList())
            {
                pin.Parent.removeBoxElement(pin);
            }
        }

        /// <summary>
        /// The group adjustment container stands while the configuration offers the group
        /// adjustment module; true when it was added or removed (on a project's load that marks the
        /// project changed).
        /// </summary>
        private protected bool resynchronizeGroupAdjustment(bool projectLoad)
        {
            bool offered = GetEvalModuleMaxCount(new PLGroupAdjustmentChannelSource().getEvaluationModule(this)) > 0;
            var container = getDirectBoxElement<PLGroupAdjustmentContainer>();
            if (offered == (container != null))
            {
                return false;
            }
            if (offered)
            {
                AddBoxElement(new PLGroupAdjustmentContainer(), false, -1);
            }
            else
            {
                removeBoxElement(container);
            }
            return true;
        }

        /// <summary>
        /// The containers the platform's sheets work on stand: its calibration items and macros; the
        /// math and the condition containers while the base configuration offers a module of their
        /// sources; the variables while it supports them. True when one was added (on a project's
        /// load that marks the project changed); a saved project holds those it had.
        /// </summary>
        private protected bool resynchronizeContainers()
        {
            var parts = new (Type type, bool offered)[]
            {
                (typeof(CalibrationItemsContainer), true),
                (typeof(MathSourceContainer), Offers(MeasurementSourceBase.ModulIds.Math, MeasurementSourceBase.ModulIds.ConditionalFunction)),
                (typeof(ConditionSourceContainer), Offers(MeasurementSourceBase.ModulIds.ConditionEvaluation, MeasurementSourceBase.ModulIds.ConditionCombination)),
                (typeof(VariableContainer), SupportsVariables()),
                (typeof(MacroContainer), true),
            };
            BoxElement[] missing = parts.Where(p => p.offered && !mChildElements.Any(c => c.GetType() == p.type))
                .Select(p => (BoxElement)Activator.CreateInstance(p.type)).ToArray();
            if (missing.Length > 0)
            {
                AddBoxElement(missing, false, -1);
            }
            return missing.Length > 0;
        }

        protected override bool checkProjectLoadState(RaceCon.Licensing.ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            bool changed = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);
            return (!calledFromImport && resynchronizeContainers()) || changed;
        }

        /// <summary>The master device group stands while the description offers CCP or XCP master devices.</summary>
        private protected void resynchronizeMasterDevices()
        {
            bool offered = GetNumCCPMrDevices() > 0 || GetNumXCPMrDevices() > 0;
            var group = getDirectBoxElement<MasterDeviceGroup>();
            if (offered && group == null)
            {
                AddBoxElement(new MasterDeviceGroup(), false, -1);
            }
            else if (!offered && group != null)
            {
                removeBoxElement(group);
            }
        }

        /// <summary>The configured sensors bring their channels in line with the new configuration's outputs.</summary>
        private protected void resynchronizeSensors(ECC newConfig, List<MeasurementSourceBase> sensors)
        {
            foreach (MeasurementSourceBase sensor in sensors)
            {
                sensor.resynchronizeChannelsFromNewECC(this);
            }
        }

        #endregion
    }
}
