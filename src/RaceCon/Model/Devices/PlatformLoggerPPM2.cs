/*
 * Builds and keeps in step a logger device whose configuration comes from a DLP device
 * description: the DLP property holds it and the ECU property returns it, so every ECU.Features
 * query here reads the DLP. The constructor loads data files, rebuilds the base ECC from the
 * description and creates child elements such as CAN buses, the group logger, master devices,
 * events and variables. A new program archive takes the path PrepareAndSetNewProgramArchive, then
 * the five-argument SetNewProgramArchive. That method extracts the archive, imports data, swaps in
 * the new DLP and base configuration, resynchronizes the children and deletes the temporary files.
 * CreateECCFromDeviceDescriptionContent reads ECU, so DLP must be set before each rebuild of
 * BaseConfig.
 */
using App.Properties;
using RaceCon.Common;
using static RaceCon.Common.ECC;
using static RaceCon.Common.MS6DeviceDescription;
using RaceCon.Core.CharacteristicConfigurationService;
using RaceCon.Core.FirmwareUpdate;
using RaceCon.Core.RemoteFileConfiguration;
using RaceCon.FileWriter;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.GuiLayer;
using RaceCon.Licensing;
using RaceCon.Model.Devices.Events;
using RaceCon.Model.Signals;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace RaceCon.Model.Devices
{
    /// <summary>
    /// XmlInclude tells the XML serializer about the ConnectorContainer child type. Most feature
    /// getters in this class fall back to 0, 2, null or NaN when the description lacks that
    /// feature.
    /// </summary>
    [XmlInclude(typeof(ConnectorContainer))]
    public abstract class PlatformLoggerPPM2 : PlatformLogger, IPPM2DeviceConfiguration
    {
        #region Constants

        /// <summary>
        /// The id of toggle switch evalution module
        /// </summary>
        private const int ToggleSwitchId = 21;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PlatformLoggerPPM2"/> class.
        /// </summary>
        public PlatformLoggerPPM2()
        {
        }

        /// <summary>
        /// Creator of device
        /// </summary>
        /// <param name="ipAddress"></param>
        /// <param name="ex">Extractor</param>
        /// <param name="outingCounterMode"></param>
        /// <param name="devicePartGuid"></param>
        /// <param name="dlp">dlp of logger</param>
        private protected PlatformLoggerPPM2(DevicePids pid, string ipAddress, PaExtractor ex,
            OutingCounterModes outingCounterMode, Guid devicePartGuid, DLP dlp) :
            base(pid, string.IsNullOrEmpty(ex.TplFile) ? ex.A2LFile : ex.TplFile, ex.HexFile, null, ex.SeedFile,
                ex.ErrorTextFile,
                outingCounterMode, devicePartGuid, ex.PathToStaticFiles)
        {
            // store ECU description of ELF (or PCode)
            DLP = dlp;
            // Set name in field to avoiding getECCFile
            mName = dlp.Description;
            // Writes the field directly, so the IPAddress setter's copying of the address to
            // device parts does not run during construction.
            mIPAddress = ipAddress;

            // Data is loaded into the calibration page only when a hex file was extracted and the
            // PID lies in 40..47. PID 41 with a hex file loads it; PID 48 skips loading. A file
            // that cannot be opened as a data file throws an ApplicationException naming the file.
            if (!string.IsNullOrEmpty(ex.HexFile))
                if ((int)pid >= 40 && (int)pid <= 47)
                {
                    IDataFile hexFile = DataFileBase.openDataFile(ex.HexFile);
                    if (hexFile == null) throw new ApplicationException(String.Format(Resources.strFileWrongFormatFailedMsg, ex.HexFile));
                    // The PID is passed narrowed to a byte; it fits because the range check above
                    // caps it at 47.
                    mDeviceMemory.initializeFromData(this, hexFile, DevicePage.Calibration, (byte)pid);
                }

            // only for PCode init when logger is in RAM structure because of BOOT ECC currently
            SetupLogging2TargetPartitionByCharacteristic();

            // Post-processing plugin
            PostProcessingPlugin postProcPlugin = ECU.Features.PostProcessingPlugin;
            // The plugin path is relative to the A2L directory. An A2L at root/a/b/x.a2l resolves
            // to root/a/b/../../DLP/PostProcessingPlugins/<plugin>, which is
            // root/DLP/PostProcessingPlugins.
            if (postProcPlugin != null)
            {
                string pluginFile = Path.Combine(Path.GetDirectoryName(ex.A2LFile), @"../../DLP/PostProcessingPlugins", postProcPlugin.PluginFile);
                PostProcessingPluginFileBuilder.DecryptPostProcessingPlugin(this, pluginFile, new PostProcessingPluginFileBuilder(this).BaseDirectory);
            }

            // establish connector references
            getDirectBoxElement<ConnectorContainer>().Resynchronize(dlp);

            // Set new base configuration
            ECC newBaseConfiguration = CreateECCFromDeviceDescriptionContent();
            // Pins are carried over from the old base configuration only when the new pin
            // dictionary has entries. A null or empty dictionary makes the comparison false and
            // skips the merge.
            if (newBaseConfiguration.BaseCon.PinDict?.Count > 0)
                resynchronizePins(BaseConfig, newBaseConfiguration);
            // The assignment comes after resynchronizePins because that call still reads the
            // previous BaseConfig.
            BaseConfig = newBaseConfiguration;

            // Logging Extension
            var logger = ECU.Features.Logger;
            // A GroupLogger child exists only when the description has a logger feature. The
            // constructor adds children straight to mChildElements and sets Parent by hand.
            if (logger != null)
            {
                BaseConfig.BaseCon.PCode = logger.PCode;

                // Create GroupLogger
                var groupLogger = new GroupLogger(DLP);
                mChildElements.Add(groupLogger);
                groupLogger.Parent = this;
            }

            // Creates one CanBus per CAN interface in the description.
            InitializeCanInterfaces(this.DLP);

            // Group adjustment and containers are resynchronized only after the logger and CAN
            // children above exist.
            resynchronizeGroupAdjustment(false);
            resynchronizeContainers();

            // Masterdevice
            if (GetNumCCPMrDevices() > 0 || GetNumXCPMrDevices() > 0)
                mChildElements.Add(new MasterDeviceGroup { Parent = this });

            // Events
            if (ECU.Features.Events != null)
                mChildElements.Add(new EventContainer { Parent = this });

            // The initial connector pass must run after the CAN buses and connector container
            // exist, because GetConnectorRefs collects references from both.
            SynchronizeConnectorReference(false);

            // A VariableContainer is added only when variables are supported and none is present
            // yet, so no duplicate is created.
            if (SupportsVariables() && getDirectBoxElement<VariableContainer>() == null)
            {
                mChildElements.Add(new VariableContainer { Id = getNewId(), Parent = this });
            }
        }
        #endregion

        #region Attributes

        /// <summary>
        /// Sets the PCode when it is known from the configuration
        /// </summary>
        /// <returns>true if switch is found</returns>
        private bool SetupLogging2TargetPartitionByCharacteristic()
        {
            // Looks up the partition characteristic in the calibration items and reads its raw
            // value through double into a byte. Returns true only when a defined LoggingTarget
            // differs from the current one and is adopted. An undefined value logs an error and
            // keeps the setting. An equal value, or a missing characteristic or container, returns
            // false.
            if (getDirectBoxElement<CalibrationItemsContainer>()?.ChildElements.find<Characteristic>(strCharLogging2TargetPartition, false) is Characteristic characteristic)
            {
                byte characteristicValue = (byte)(double)characteristic.ValueWP.getValues(ValueObjectFormat.Raw, ValueRequestType.FncValues);
                // Example: a raw value of 2.0 becomes byte 2. If that differs from the current
                // partition and 2 is a defined LoggingTarget, a warning is logged and the
                // partition switches to it.
                if (characteristicValue != (byte)Logging2TargetPartition)
                {
                    if (!Enum.IsDefined(typeof(LoggingTarget), characteristicValue))
                    {
                        MessageModel.AddLogMessage(LogLevel.Error, string.Format(Resources.strErrorMappingTargetPartitionValue, characteristicValue, this.Logging2TargetPartition), getDirectBoxElement<GroupLogger>());
                    }
                    else
                    {
                        MessageModel.AddLogMessage(LogLevel.Warning, string.Format(Resources.strLoggingSettingTargetPartitionMissmatch, this.Logging2TargetPartition, (LoggingTarget)characteristicValue), getDirectBoxElement<GroupLogger>());
                        Logging2TargetPartition = (LoggingTarget)characteristicValue;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Ensures the existence of CAN bus elements
        /// </summary>
        /// <param name="dlpInfo">Device description</param>
        private protected virtual void InitializeCanInterfaces(DLP dlpInfo)
        {
            // Without a CAN_IO feature no bus is added. Interface numbers are 1-based and bus
            // indexes 0-based, so interface Num 1 becomes CanBus(0, true).
            var canIo = dlpInfo.Features.CAN_IO;
            if (canIo != null)
            {
                foreach (var canInterface in canIo.CANInterfaces)
                {
                    var canBus = new CanBus(canInterface.Num - 1, true);
                    mChildElements.Add(canBus);
                    canBus.Parent = this;
                }
            }
        }

        #endregion

        /// <summary>
        /// A2L Description Block
        /// </summary>
        [Browsable(false)]
        public DLP DLP { get; set; }

        /// <summary>
        /// A2L Description Block
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public sealed override ECU ECU
        {
            // The getter always returns DLP. The setter stores the value in the base class only,
            // so it does not change what ECU reads back unless DLP is also set.
            get { return DLP; }
            set
            {
                base.ECU = value;
            }
        }

        #region IPPM2DeviceConfiguration

        /// <summary>
        /// While deserializing, only the field is written; the base setter and the propagation to
        /// parts are skipped.
        /// </summary>
        public override string IPAddress
        {
            get => base.IPAddress;
            set
            {
                // On deserialization
                if (BoxElement.IsDeserializing)
                {
                    mIPAddress = value;
                    return;
                }

                base.IPAddress = value;
                // For every logger type except PlatformLoggerVCU, the address is copied to each
                // device part. The All lambda returns true, so All visits every part and works as
                // a loop.
                if (!(this is PlatformLoggerVCU))
                {
                    // Set IP address of each device parts
                    GetDeviceParts(true).All(x =>
                    {
                        ((IPPM2DeviceConfiguration)x).SetIPAddress(value);
                        return true;
                    });
                }
            }
        }

        /// <summary>
        /// Writes the field and raises a change notification without going through the IPAddress
        /// setter, so a part receiving the address does not propagate it again.
        /// </summary>
        void IPPM2DeviceConfiguration.SetIPAddress(string ipAddress)
        {
            mIPAddress = ipAddress;
            changedBoxElementValue(this);
        }

        #endregion

        #region Overridden Methods and Properties

        /// <summary>
        /// generates base config from device description content, only use initially
        /// </summary>
        /// <returns></returns>
        internal sealed override ImportResult InitializeBaseConfigurationFromImport(string a2lPoolPath, Box targetBox)
        {
            // Ignores both arguments and rebuilds the base configuration from the current DLP; it
            // reports Ok unless that rebuild throws.
            BaseConfig = CreateECCFromDeviceDescriptionContent();
            return ImportResult.Ok;
        }

        /// <summary>
        /// The PID comes from the description, with UK when no DLP is set.
        /// </summary>
        [XmlIgnore]
        public override DevicePids MsiType =>
                 DLP != null ? (DevicePids) DLP.PID : DevicePids.UK;

        public override bool SupportsChannelBasedDisplaySwitch => true;

        public override bool SupportsChannelBasedBrightnessSwitch => true;

        /// <summary>
        /// Opens the selection of a new program archive if the temporary drive is available
        /// </summary>
        public override void onChangeProgramArchive(object sender, EventArgs e)
        {
            // Without an available temporary drive the request ends silently, with no dialog.
            if (!ApplicationPaths.IsTempDriveAvailable(null))
            {
                return;
            }

            SelectNewProgramArchive();
        }

        /// <summary>
        /// True only when the description has a logger feature and its EventLogging flag is TRUE.
        /// </summary>
        internal bool IsEventConfigurationSupported
        { 
            get
            {
                var logger = ECU.Features.Logger;
                if (logger == null)
                {
                    return false;
                }

                return logger.EventLogging == BoolType.TRUE;
            }
        }

        /// <summary>
        /// Scans only the vehicle's direct Device children. It keeps those that implement
        /// IPPM2DeviceConfiguration and share this logger's DevicePartGuid, keyed by ECU.DataPath.
        /// The first device for a path wins and later ones with the same path are skipped.
        /// </summary>
        public Dictionary<string, IPPM2DeviceConfiguration> GetAllDeviceParts(BoxElement rootElement = null)
        {
            var deviceParts = new Dictionary<string, IPPM2DeviceConfiguration>();

            var vehicle = getVehicle();
            foreach (var device in vehicle.getDirectBoxElementList<Device>())
            {
                var ppm = device as IPPM2DeviceConfiguration;

                if (ppm != null &&
                    !deviceParts.ContainsKey(device.ECU.DataPath) &&
                    device.DevicePartGuid == DevicePartGuid)
                    deviceParts.Add(device.ECU.DataPath, ppm);
            }

            return deviceParts;
        }

        /// <summary>
        /// adds commands to delete, error void if we selected the own toplevel
        /// </summary>
        /// <param name="commandList">Command List</param>
        /// <param name="selectedElements">selected elements</param>
        public sealed override void addCommandsOnDelete(List<ICmd> commandList, BoxElementList selectedElements)
        {
            // Each part not yet selected is added to selectedElements before its own delete
            // commands are requested. A part running this same method then sees the others as
            // selected and does not recurse back. Base commands are added last.
            foreach (var device in GetDeviceParts(true))
            {
                if (!selectedElements.Contains(device))
                {
                    selectedElements.Add(device);
                    device.addCommandsOnDelete(commandList, selectedElements);
                }
            }

            base.addCommandsOnDelete(commandList, selectedElements);
        }

        /// <summary>
        /// Opens the device wizard dialog to select a new program archive
        /// </summary>
        public virtual void SelectNewProgramArchive()
        {
            // Workaround, select a PST file for a PPM2 device
            using (var dlg = new PPM2DeviceWizard(getVehicle(), this))
            {
                // The dialog is modal. The new archive is applied only on OK, using the first
                // host's program archive and the merge and preserve choices.
                dlg.ShowDialog(TaskDialog.MainFormHandle);
                if (dlg.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    SetNewProgramArchiveWithDialog(() =>
                        SetNewProgramArchive(dlg.Hosts.First().Pst, dlg.MergeCharacteristics, dlg.PreserveDataset));
                }
            }
        }

        /// <summary>
        /// Sets the new program archive
        /// </summary>
        /// <param name="pstFile">Program archive to use</param>
        /// <param name="mergeCharacteristics">Merge Characteristics</param>
        /// <param name="preserveDataset">Copy dataset</param>
        /// <returns>If the export is successful</returns>
        public bool SetNewProgramArchive(string pstFile, bool mergeCharacteristics, bool preserveDataset)
        {
            // Delegates to PrepareAndSetNewProgramArchive, which reads the host IP and logger
            // description out of the archive first.
            return PrepareAndSetNewProgramArchive(pstFile, mergeCharacteristics, preserveDataset);
        }

        /// <summary>
        /// Sets a new program archive
        /// </summary>
        /// <param name="hostIP">IP of the host connected</param>
        /// <param name="ecuDef">DLP from the program archive</param>
        /// <param name="pstFile">program archive</param>
        /// <param name="mergeCharacteristics">If characteristics should be merged</param>
        /// <param name="preserveDataset">If dataset should be preserved</param>
        /// <returns></returns>
        public virtual bool SetNewProgramArchive(string hostIP, ECU ecuDef, string pstFile, bool mergeCharacteristics, bool preserveDataset)
        {
            // The steps run in order: extract, optionally merge, free resources, import data,
            // build the new ECC under the old DLP, resynchronize connectors, CAN and pins, commit
            // the new DLP and ECC, then resynchronize the dependent children. Returns true only if
            // every step completes.
            RcLogger.Debug(this, $"> {mName}: setProgramArchive (merge:{mergeCharacteristics})");

            // Set new ip
            mIPAddress = hostIP;

            // A previous local A2L decides whether resources are freed before the swap and
            // recreated in the finally block.
            bool oldWasLocal = !String.IsNullOrEmpty(A2LFile);

            // These two stay empty unless a merge produces data files; the finally block passes
            // both to SaveFileDelete either way.
            String dataFileToKeep = String.Empty;
            String dataFileToDiscard = String.Empty;

            // Extrahieren
            PaExtractor ex = new PaExtractor();
            try
            {
                // Files are extracted for the description's data path; an invalid extraction logs
                // the message and returns false before anything changes.
                var extraction = ex.Extract(pstFile, ecuDef.DataPath, FileUsage);

                if (!extraction.IsValid)
                {
                    MessageModel.AddLogMessage(LogLevel.Error, string.Format(Resources.strExtractPstError, extraction.Message));
                    return false;
                }

                // Merge Characteristics
                if (mergeCharacteristics)
                {
                    // Merging needs both the A2L and the data file. If either is missing, a
                    // warning names which one and the merge is skipped, but the archive is still
                    // applied.
                    if (string.IsNullOrEmpty(ex.A2LFile))
                    {
                        MessageModel.AddLogMessage(LogLevel.Warning, string.Format(Resources.strPSTFailedToMerge, "A2L"), this);
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(ex.HexFile))
                        {
                            MessageModel.AddLogMessage(LogLevel.Warning, string.Format(Resources.strPSTFailedToMerge, "data"), this);
                        }
                        else
                        {
                            syncDataFileWithLocalData(ex.A2LFile,
                                ex.HexFile,
                                out dataFileToKeep,
                                out dataFileToDiscard);
                        }
                    }
                }

                // If previous program archive existing, then free temporary resources and save new state
                if (oldWasLocal)
                {
                    freeResources();
                }

                // The TPL file takes precedence over the A2L file, the same rule the constructor
                // passes to its base.
                A2LFile = string.IsNullOrEmpty(ex.TplFile) ? ex.A2LFile : ex.TplFile;

                if (!string.IsNullOrEmpty(dataFileToKeep))
                {
                    // If the merge produced two different files, the kept one goes to the Par page
                    // and the other to the AsicFunc page. If both name the same file, it goes to
                    // the Calibration page. MergeCharacteristics is not called on this path.
                    if (dataFileToKeep != dataFileToDiscard)
                    {
                        importFromDataFile(dataFileToKeep, DevicePage.Par, false);
                        importFromDataFile(dataFileToDiscard, DevicePage.AsicFunc, false);
                    }
                    else
                    {
                        importFromDataFile(dataFileToKeep, DevicePage.Calibration, false);
                    }
                }
                else if (!string.IsNullOrEmpty(ex.HexFile))
                {
                    // Import data
                    importFromDataFile(ex.HexFile, DevicePage.Calibration, false);

                    MergeCharacteristics();
                }

                InitFaultMemInfo(ex.ErrorTextFile);

                // The seed file name is cleared first, so an archive without a seed file leaves
                // none from the previous archive.
                mSeedFilename = string.Empty;
                if (!string.IsNullOrEmpty(ex.SeedFile))
                {
                    // Move seed file to local store
                    mSeedFilename = copyFileToLocalStore(ex.SeedFile);
                }

                // The new DLP is swapped in only while the new ECC is built, because that method
                // reads ECU, which returns DLP. It is swapped back so the old description stays
                // current while pins are merged from the old base configuration. A non-DLP ecuDef
                // throws here, and the catch returns false.
                DLP tmpNewDlp = (DLP)ecuDef;
                DLP tmpOldDlp = DLP;
                // set new dlp to get correct information to new config. oldConfig needed for merging pins
                DLP = tmpNewDlp;
                var newBaseConfiguration = CreateECCFromDeviceDescriptionContent();
                DLP = tmpOldDlp;

                // Synchronize connectors first
                getDirectBoxElement<ConnectorContainer>()?.Resynchronize(tmpNewDlp);

                // CAN buses are matched against the new description explicitly, before the new DLP
                // becomes current.
                ResynchronizeCANIO(tmpNewDlp);

                // Pins move from the old BaseConfig to the new one before BaseConfig is replaced
                // below.
                resynchronizePins(BaseConfig, newBaseConfiguration);

                // From here on ECU returns the new description, so the checks and
                // resynchronizations below use the new features.
                DLP = tmpNewDlp;
                BaseConfig = newBaseConfiguration;

                SynchronizeConnectorReference(true);

                // Add/ Remove state
                var variables = getDirectBoxElement<VariableContainer>();
                // The variable container is removed or added to match SupportsVariables under the
                // new description.
                if (!SupportsVariables() && variables != null)
                {
                    removeBoxElement(variables);
                }
                else if (SupportsVariables() && variables == null)
                {
                    AddBoxElement(new VariableContainer(), false, -1);
                }

                resynchronizeMasterDevices();

                resynchronizeGroupAdjustment(false);
                resynchronizeContainers();

                // for configured sensors
                resynchronizeSensors(BaseConfig, getConfiguredSensors(notPresentOnly: false, channelsOnly: true));

                ResynchronizeLogger();

                ResynchronizeToolbox(ex.ToolboxXml);

                changedBoxElementValue(this);

                UpdateSensorsCache();

                // The characteristic configuration is regenerated only when a previous local
                // archive existed; a null service is skipped.
                if (oldWasLocal)
                {
                    CharacteristicConfigurationService?.createConfiguration(out _, true);
                }

                // Events
                var eventContainer = getDirectBoxElement<EventContainer>();
                // With events in the new description, a missing container is created, or extra
                // events are trimmed. Example: 5 events and a count of 3 removes the last 2.
                // Without events, the whole container is removed.
                if (ecuDef.Features.Events != null)
                {
                    if (eventContainer == null)
                    {
                        AddBoxElement(new EventContainer(), false, -1);
                    }
                    else
                    {
                        var removers = eventContainer.getDirectBoxElementList<Event>().Skip(ecuDef.Features.Events.Count);
                        if (removers.Any())
                        {
                            eventContainer.removeBoxElement(removers.ToArray());
                        }
                    }
                }
                else
                {
                    if (eventContainer != null)
                    {
                        removeBoxElement(eventContainer);
                    }
                }

                // Rebuild Channels
                var importedSignalGroups = getVehicle().getDirectBoxElementList<VehicleMeasurementSource>().Where(vms => this == vms.ConfigDevice);
                foreach (var vehicleMeasurementSource in importedSignalGroups)
                {
                    vehicleMeasurementSource.RebuildChannels().Execute();

                    var validName = vehicleMeasurementSource.GetValidName(vehicleMeasurementSource.Name, vehicleMeasurementSource.Parent);
                    if (!string.Equals(validName, vehicleMeasurementSource.Name))
                    {
                        vehicleMeasurementSource.setNewName(validName);
                    }
                }

                // Only the file name without extension is stored; abc.pst becomes abc.
                ProgramArchive = Path.GetFileNameWithoutExtension(pstFile);

                // Post-processing plugin
                PostProcessingPlugin postProcPlugin = ecuDef.Features.PostProcessingPlugin;
                if (postProcPlugin != null)
                {
                    // Here the plugin is looked up in a PostProcessingPlugins folder beside the
                    // extracted toolbox XML.
                    string pluginFile = Path.Combine(Path.GetDirectoryName(ex.ToolboxXml), "PostProcessingPlugins", postProcPlugin.PluginFile);
                    PostProcessingPluginFileBuilder.DecryptPostProcessingPlugin(this, pluginFile, new PostProcessingPluginFileBuilder(this).BaseDirectory);
                }

                UpdateStaticFilesFromProgramArchive(ex);
                return true;
            }
            catch (Exception exception)
            {
                // Any exception is logged and reported as false; steps completed before it are not
                // undone here.
                RcLogger.Error(this, "Caught exception:" + ExceptionAnalyzer.GetExceptionInformation(exception), exception);
                return false;
            }
            finally
            {
                // Runs on success, early return and failure. Resources are recreated whenever a
                // local archive existed, then the extraction folder and merge data files are
                // deleted.
                if (oldWasLocal)
                {
                    recreateResources();
                }
                RcLogger.Debug(this, $"< {mName}: setProgramArchive");
                // Clean up extracted files
                IOOperation.SaveDirectoryDelete(IOOperation.GetDirectoryName(ex.A2LFile));
                IOOperation.SaveFileDelete(dataFileToKeep);
                IOOperation.SaveFileDelete(dataFileToDiscard);
            }
        }

        /// <summary>
        /// This method contains special procedures for devices which need to setup the CAN node container
        /// after the A2L file has been rebuilt.
        /// </summary>
        protected internal sealed override void SetupCanContainerAfterA2LRebuild()
        {
            //nothing to do here.
        }

        public sealed override bool SupportsChannelConfiguratioXmlFileAsZippedAndEncrypted => true;

        /// <summary>
        /// Maximum allowed count of evaluation module
        /// </summary>
        /// <param name="evalModuleNum">Id of evaluation module</param>
        public sealed override int GetEvalModuleMaxCount(int evalModuleNum)
        {
            // Evaluation modules with an id below the toggle switch id are unlimited. For id 21
            // and above, the limit comes from the base configuration's AWM entry. No entry gives
            // 0, MaxInstances 0 means unlimited, and id 25 with MaxInstances 2 returns 2.
            if (evalModuleNum < ToggleSwitchId)
            {
                return int.MaxValue;
            }

            var awm = BaseConfig?.GetAWM(evalModuleNum);
            if (awm == null)
            {
                return 0;
            }

            if (awm.MaxInstances != 0)
            {
                return awm.MaxInstances;
            }

            return int.MaxValue;
        }

        public override double getSystemDataRateMax(bool forHslRates)
        {
            // NaN signals a description without a logger feature.
            return ECU.Features.Logger?.getSystemDataRateMax(forHslRates) ?? double.NaN;
        }

        /// <summary>
        /// Recreates the devices resources
        /// </summary>
        public sealed override void recreateResources()
        {
            // When Ecu.PreventCreatingResources is set, neither the ECC nor the base resources are
            // rebuilt.
            if (Ecu.PreventCreatingResources)
            {
                return;
            }

            // Recreate ECC
            BaseConfig = CreateECCFromDeviceDescriptionContent();

            // The ECC is rebuilt from the description before the base recreates the other
            // resources.
            base.recreateResources();
        }

        /// <summary>Extracts the clone data of this logger (loggers with an ECU part clone that instead).</summary>
        public virtual void onCloneExtract(object sender, EventArgs e) => Ecu.doCloneECU(this, CloneAction.CLONE_EXTRACT);

        /// <summary>Applies clone data to this logger (loggers with an ECU part apply it there instead).</summary>
        public virtual void onCloneApply(object sender, EventArgs e) => Ecu.doCloneECU(this, CloneAction.CLONE_APPLY);

        /// <summary>Uploads the logger's system log through the upload dialog.</summary>
        internal virtual void OnUploadSyslog(object sender, EventArgs e)
        {
            // The upload dialog is shown modally and disposed when it closes.
            using (var dlg = new UploadSyslogDlg(this))
            {
                dlg.ShowDialog(TaskDialog.MainFormHandle);
            }
        }

        /// <summary>
        /// Checks if use of pep is possible
        /// </summary>
        /// <returns>True if possible, false if not</returns>
        public sealed override bool isPepSupported()
        {
            // PEP is supported only when the description flags PepAuthEnabled as TRUE.
            return ECU.PepAuthEnabled == BoolType.TRUE;
        }

        /// <summary>
        /// Gives a list of characteristic names which should be ignored on configuration merge
        /// </summary>
        /// <returns>List of names of characteristics</returns>
        internal sealed override List<string> GetCharacteristicNamesToIgnoreOnMerge()
        {
            // The display switch characteristic is excluded from configuration merges.
            return new List<string> { DISPLAY_SWITCH };
        }

        public sealed override short getNumCanInMessages()
        {
            // Counts come from the CAN_IO description and are narrowed to short; a missing CAN_IO
            // or CANin section gives 0.
            return (short) (ECU.Features.CAN_IO?.CANin?.Ids ?? 0);
        }

        public sealed override short getNumCanOutMessages()
        {
            return (short)(ECU.Features.CAN_IO?.CANOut?.Ids ?? 0);
        }

        public sealed override short getNumCanOutChannels()
        {
            return (short)(ECU.Features.CAN_IO?.CANOut?.Channels ?? 0);
        }

        public sealed override short getNumCanInChannels()
        {
            return (short)(ECU.Features.CAN_IO?.CANin?.Channels ?? 0);
        }

        public sealed override int getCanInVersion()
        {
            // Defaults to version 2 when the ECU or CAN_IO is absent; GetCanOutVersion below
            // tolerates only a missing CAN_IO.
            return ECU?.Features.CAN_IO?.Version ?? 2;
        }

        /// <summary>
        /// Null when the description has no CAN_IO or no bus timing parameter.
        /// </summary>
        public sealed override string getCanBusTimingCharName() => ECU?.Features.CAN_IO?.CanBusTimingPar;

        public sealed override int GetCanOutVersion()
        {
            return ECU.Features.CAN_IO?.Version ?? 2;
        }

        protected internal sealed override bool GetCanOutFloatSupport()
        {
            // Float values on CAN out need version 3 or higher, so the default version 2 gives
            // false.
            return GetCanOutVersion() >= 3;
        }

        /// <summary>
        /// Each read creates a new service. Its callback applies the chosen archive and signals a
        /// full configuration change only when that succeeds.
        /// </summary>
        public override IFirmwareUpdateService FirmwareUpdateService =>
                new FileAndShellUpdateService(this, res =>
                {
                    if (PrepareAndSetNewProgramArchive(res.PstFile, res.MergeCharacteristics, res.PreserveDataset))
                    {
                        deviceConfigurationChanged(DeviceConfigPart.All);
                    }
                });

        /// <summary>
        /// No ECC file name exists here; the base configuration is built from the DLP content
        /// instead.
        /// </summary>
        private protected sealed override string getECCFileName()
        {
            return null;
        }

        #endregion

        private protected sealed override Dictionary<string, double> GetDefaultSystemConstants()
        {
            // The empty dictionary compares keys case-insensitively, so later lookups ignore case.
            return new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase);
        }

        internal sealed override int getNumCanInterfaces()
        {
            // Counts CAN interfaces in the description, 0 when CAN_IO or its interface list is
            // missing.
            return ECU.Features.CAN_IO?.CANInterfaces?.Length ?? 0;
        }

        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            // result accumulates whether loading changed anything, starting with the file location
            // correction.
            bool result = CorrectFileLocation(calledFromImport, ECU.DataPath);

            result |= base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

            // Outside imports, the ECC is rebuilt from the description and group adjustment,
            // containers and the sensor cache are refreshed.
            if (!calledFromImport)
            {
                BaseConfig = CreateECCFromDeviceDescriptionContent();

                result |= resynchronizeGroupAdjustment(true);
                result |= resynchronizeContainers();

                UpdateSensorsCache();
            }

             // Projects last written before rCVersion2_6_1_3, and not being imported, have their
             // logging partition taken from the characteristic.
             if (versionLastWritten < BoxElement.rCVersion2_6_1_3 && !calledFromImport)
             {
                 result |= SetupLogging2TargetPartitionByCharacteristic();
             }

            // A version above 3 can only come from a present CAN_IO, since a missing one gives 2,
            // so CAN_IO is not null here. Missing checksum definitions are filled with seven
            // built-in algorithms and the load counts as changed.
            if (GetCanOutVersion() > 3 && this.ECU.Features.CAN_IO.CANOutChecksums == null)
            {
                ECU.Features.CAN_IO.CANOutChecksums = new CANOutChecksum[]
                {
                            new CANOutChecksum
                            {
                                id = (int)CAN_OUT_CHECKSUM_ALGORITHM_ID.SAE_J1850_XOR,
                                name = "XOR Checksum",
                                descr = "checksum = b0 xor b1 .. bn"
                            },
                            new CANOutChecksum
                            {
                                id = (int)CAN_OUT_CHECKSUM_ALGORITHM_ID.SAE_J1850_XOR_INVERTED,
                                name = "XOR Checksum inverted",
                                descr = "checksum = ~(b0 xor b1 .. bn)"
                            },
                            new CANOutChecksum
                            {
                                id = (int)CAN_OUT_CHECKSUM_ALGORITHM_ID.SUM,
                                name = "SUM Checksum",
                                descr = "checksum = b0 + b1 .. bn"
                            },
                            new CANOutChecksum
                            {
                                id = (int)CAN_OUT_CHECKSUM_ALGORITHM_ID.SUM_INVERTED,
                                name = "SUM Checksum inverted",
                                descr = "checksum = ~(b0 + b1 .. bn)"
                            },
                            new CANOutChecksum
                            {
                                id = (int)CAN_OUT_CHECKSUM_ALGORITHM_ID.SUM_WITH_OVERFLOW,
                                name = "SUM Checksum with overflow",
                                descr = "checksum = b0 + b1 .. bn (overflow over 8 Bit is added to the sum)"
                            },
                            new CANOutChecksum
                            {
                                id = (int)CAN_OUT_CHECKSUM_ALGORITHM_ID.SAE_J1850_CRC8,
                                name = "CRC8 (SAE J1850)",
                                descr = "8 Bit CRC with polynom 0x1D"
                            },
                            new CANOutChecksum
                            {
                                id = (int)CAN_OUT_CHECKSUM_ALGORITHM_ID._8H2F_CRC8,
                                name = "CRC8 (8H2F)",
                                descr = "8 Bit CRC with polynom 0x2F"
                            }
                };
                result = true;
            }

            // Makes sure the connector container exists and adds its outcome to the result.
            result |= AddDeviceContainer();

            return result;
        }

        public sealed override bool initializeFromImport(
            string eccFile,
            string[] binFiles,
            string errorTextFile,
            bool copyFromImport)
        {
            // The partition check runs only after a successful base import.
            bool result = base.initializeFromImport(eccFile, binFiles, errorTextFile, copyFromImport);

            if (result)
            {
                SetupLogging2TargetPartitionByCharacteristic();
            }

            return result;
        }

        #region MasterDevice

        /// <summary>
        /// The constructor adds a MasterDeviceGroup when either the CCP or XCP instance count is
        /// above 0; a missing feature counts as 0.
        /// </summary>
        public override int GetNumCCPMrDevices()
        {
            return ECU.Features.CCPMaster?.InstanceNum ?? 0;
        }

        internal sealed override int GetNumCCPMrDAQs()
        {
            return ECU.Features.CCPMaster?.MaxDAQ ?? 0;
        }

        internal sealed override int GetNumCCPMrCHNs()
        {
            return ECU.Features.CCPMaster?.MaxChannel ?? 0;
        }

        public override int GetNumXCPMrDevices()
        {
            return ECU.Features.XCPMaster?.InstanceNum ?? 0;
        }

        internal sealed override int GetNumXCPMrDAQs()
        {
            return ECU.Features.XCPMaster?.MaxDAQ ?? 0;
        }

        internal sealed override int GetNumXCPMrCHNs()
        {
            return ECU.Features.XCPMaster?.MaxChannel ?? 0;
        }

        #endregion

        /// <summary>
        /// Creates the connector container with a new id only if none exists.
        /// </summary>
        public sealed override bool AddDeviceContainer()
        {
            bool result = false;
            if (getDirectBoxElement<ConnectorContainer>() == null)
            {
                var deviceContainer = new ConnectorContainer
                {
                    Id = getNewId()
                };
                mChildElements.Add(deviceContainer);
                deviceContainer.Parent = this;
                result = true;
            }

            // The base call is the left operand, so it runs even when a container was just added
            // here. The result is true if either side added something.
            return base.AddDeviceContainer() || result;
        }

        public virtual int GetMaxDisplayPages()
        {
            // Returns 0 when the description has no display feature.
            DISPLAY display = ECU.Features.Display;
            return display?.PageCount ?? 0;
        }

        /// <summary>
        /// The archive is copied to a temporary folder only to read its device description. An
        /// invalid result or a missing description logs the message and returns false. The host IP
        /// and logger description are passed on for the full extraction.
        /// </summary>
        private protected bool PrepareAndSetNewProgramArchive(string pstFile, bool mergeCharacteristics, bool preserveDataset)
        {
            string tempDir = string.Empty;
            try
            {
                // Extract logger description
                var result = PaExtractor.CopyProgramArchiveToTempFolder(pstFile, out tempDir, FileUsage); 
                if (!result.IsValid || result.DeviceDescription == null)
                {
                    RcLogger.Error(this, result.Message);
                    return false;
                }
                var deviceDescription = result.DeviceDescription;

                // Set new program archive as new logger
                return SetNewProgramArchive(deviceDescription.HostIP, deviceDescription.getLogger(), pstFile, mergeCharacteristics, preserveDataset);
            }
            catch (Exception exc)
            {
                RcLogger.Error(this, "Failed to set a new program archive to \"" + mName + "\"", exc);
                return false;
            }
            finally
            {
                // The temporary folder is deleted on success, failure and exception alike.
                PaExtractor.DeleteTempProgramArchive(tempDir);
            }
        }

        /// <summary>
        /// Only for CCP directly connected PPM2 for resynchronize
        /// </summary>
        /// <param name="toolboxXmlPath"></param>
        private protected virtual void ResynchronizeToolbox(string toolboxXmlPath)
        {

        }

        /// <summary>
        /// Gives pin dictionary
        /// </summary>
        /// <param name="canBus">CanBus element to filter</param>
        /// <returns></returns>
        private protected virtual Dictionary<int, IOPin> GetPinDictFromDeviceDescriptionContent(CanBus canBus = null)
        {
            // Falls back to an empty dictionary, so callers can count pins without a null check.
            return ECU.Features.PinDict ?? new Dictionary<int, IOPin>();
        }

        /// <summary>
        /// Creates an ECC from the content
        /// </summary>
        /// <returns>ECC</returns>
        private ECC CreateECCFromDeviceDescriptionContent()
        {
            // Builds a fresh ECC from the current description, replacing missing pin, evaluation
            // module and conversion rule dictionaries with empty ones. PCode is set only when a
            // logger feature exists.
            ECC eccFromDlp = new ECC();
            eccFromDlp.BaseCon.PinDict = GetPinDictFromDeviceDescriptionContent();
            eccFromDlp.BaseCon.EvalModulesDict = ECU.Features.EvalModulesDict ?? new Dictionary<int, EvaluationModulesType>();
            eccFromDlp.BaseCon.ConversionRulesDict = ECU.Features.ConversionRulesDict ?? new Dictionary<int, BCUmr>();
            var logger = ECU.Features.Logger;
            if (logger != null)
            {
                eccFromDlp.BaseCon.PCode = logger.PCode;
            }

            return eccFromDlp;
        }

        /// <summary>
        /// Updates the logger
        /// </summary>
        private void ResynchronizeLogger()
        {
            try
            {
                RcLogger.Debug(this, "> " + mName + " resynchronizeLogger");

                // Three cases: a group without a logger feature is removed; a missing group is
                // created when the feature exists; otherwise the existing group's logging
                // containers are reconciled below.
                var logger = getDirectBoxElement<GroupLogger>();
                var newDef = ECU.Features.Logger;

                if (logger != null && newDef == null)
                {
                    // After removing the current dlp does not support the logger functionality
                    removeBoxElement(logger);
                    return;
                }
                else if (logger == null)
                {
                    if (newDef != null)
                    {
                        // Create GroupLogger
                        BaseConfig.BaseCon.PCode = newDef.PCode; // set new pcode from device description
                        logger = new GroupLogger(DLP);
                        AddBoxElement(logger, false, -1);
                    }

                    return;
                }

                List<LoggingContainer> toAdd = new List<LoggingContainer>();
                List<LoggingContainer> toRemove = new List<LoggingContainer>();

                List<LoggingContainer> logConts = logger.getDirectBoxElementList<LoggingContainer>();
                var streamTargets = ECU.Features.LoggingStream?.Targets;
                var streamTarget = streamTargets?.FirstOrDefault();

                // With named recordings, containers whose DatFile, read as a recording type, has
                // no matching recording are removed; none are added here.
                if (newDef.Recordings != null) // Multi recording
                {
                    // Remove non existing recording names
                    var removedRecordings = logConts.Where(x => newDef.GetRecording((MS6DeviceDescription.RECORDINGTYPE)x.DatFile) == null);
                    foreach (LoggingContainer logCont in removedRecordings)
                    {
                        toRemove.Add(logCont);
                    }
                }
                else
                {
                    // Remove configuration slots
                    int countToRemove = logConts.Count - newDef.MaxRecordings;
                    if (countToRemove > 0)
                        toRemove.AddRange(logConts.Skip(newDef.MaxRecordings).Take(countToRemove));
                    else if (countToRemove < 0)
                    {
                        // Delta count configurations to add
                        for (int i = logConts.Count; i < newDef.MaxRecordings; i++)
                            toAdd.Add(new LoggingContainer(i, streamTarget, RecType.Dynamic, null));
                    }
                }

                if (toRemove.Count > 0)
                {
                    // Removed containers are dropped from logConts first, so only survivors get
                    // their stream settings synchronized. The newly added containers are not in
                    // that list.
                    logConts = logConts.Except(toRemove).ToList();
                    logger.removeBoxElement(toRemove.ToArray());
                }



                if (toAdd.Count > 0)
                {
                    logger.AddBoxElement(toAdd.ToArray(), false, -1);
                }

                // Synchronize existing logging containers
                foreach(var logCont in logConts)
                {
                    // Each surviving container receives the full target list, which is null when
                    // the description has no logging stream.
                    logCont.SynchronizeStreamSettings(streamTargets);
                }
            }
            finally
            {
                // The exit message is logged on early returns too.
                RcLogger.Debug(this, "< " + mName + " resynchronizeLogger");
            }
        }

        /// <summary>
        /// Updates the CAN_IO
        /// </summary>
        private void ResynchronizeCANIO(DLP newDlp)
        {
            // Existing buses are matched to the new interfaces by ConnectorId. A matched interface
            // is removed from the list so it is not added again, and an unmatched bus is removed.
            // Example: buses A and B against interfaces A and C keeps A, removes B and adds C.
            RcLogger.Debug(this, $"> {this} resynchronizeCAN_IO");

            List<CANINTERFACE> newCanInterfaces = newDlp.Features.CAN_IO?.CANInterfaces?.ToList() ?? new List<CANINTERFACE>();
            List<CanBus> canBusesToAdd = new List<CanBus>();
            List<CanBus> canBusesToRemove = new List<CanBus>();

            foreach (CanBus canBus in getDirectBoxElementList<CanBus>())
            {
                var foundCanIface = newCanInterfaces.FirstOrDefault(x => x.ConnectorId == canBus.ConnectorId);
                if (foundCanIface != null)
                {
                    newCanInterfaces.Remove(foundCanIface);
                }
                else
                {
                    canBusesToRemove.Add(canBus);
                }
            }

            foreach (var canInterface in newCanInterfaces)
            {
                canBusesToAdd.Add(new CanBus(canInterface.Num - 1, true));
            }

            // New buses are added before the stale ones are removed.
            if (canBusesToAdd.Count > 0)
                AddBoxElement(canBusesToAdd.ToArray(), false, -1);

            if (canBusesToRemove.Count > 0)
                removeBoxElement(canBusesToRemove.ToArray());

            RcLogger.Debug(this, $"< {this} resynchronizeCAN_IO");
        }

        /// <summary>
        /// Updates the Logger
        /// </summary>
        public void UpdateLoggingRates()
        {
            // Does nothing when there is no group logger; otherwise each logging container updates
            // its own rates.
            GroupLogger logger = getDirectBoxElement<GroupLogger>();
            if (logger != null)
            {
                foreach (var loggingCont in logger.getDirectBoxElementList<LoggingContainer>())
                {
                    loggingCont.UpdateLoggingRates();
                }
            }
        }

        public List<IConnectorReference> GetConnectorRefs()
        {
            // References are collected in order: input channel pins, CAN buses, then connector
            // container references. A ConnectorContainer child is expected to be present.
            var connRefs = new List<IConnectorReference>();
            var inputChannels = getDirectBoxElement<InputChannelsContainer>();
            if (inputChannels != null)
            {
                connRefs.AddRange(inputChannels.getDirectBoxElementList<Pin>().Cast<IConnectorReference>());
            }

            connRefs.AddRange(getDirectBoxElementList<CanBus>().Cast<IConnectorReference>());
            connRefs.AddRange(getDirectBoxElement<ConnectorContainer>().getDirectBoxElementList<ConnectorContainer.ConnectorReference>().Cast<IConnectorReference>());
            return connRefs;
        }

        public bool IsLapTriggerPinDisabled(out string connectorId)
        {
            // Picks the first connector child whose name starts with the lap trigger text,
            // ignoring case. With no match, or a child that is not a connector reference,
            // connectorId is null and the result is false.
            var connector = getDirectBoxElement<ConnectorContainer>()?.ChildElements?.Find(x =>
                x.Name.StartsWith(Resources.strLapTrigger, StringComparison.OrdinalIgnoreCase)) as IConnectorReference;
            connectorId = connector?.ConnectorId;
            return connector?.IsDisabled == true;
        }

        private void SynchronizeConnectorReference(bool update)
        {
            // The same set of disabled ids is passed to every IsConnectorUsed call in one pass.
            var disabledIds = new HashSet<string>();

            var connRefs = GetConnectorRefs();

            var connectors = ECU.Features.GetConnectors();
            var usedBy = ECU.Features.GetConfigurableConnectors();
            if (update)
            {
                // When no connector is configurable, the update pass only shows all references and
                // leaves their disabled flags as they are.
                if (usedBy.Count == 0)
                {
                    // No replacements which are free-able, so we are fine.
                    shownBoxElement(connRefs.Cast<BoxElement>().ToArray());
                    return;
                }

                // Sort to viable connection first in the list
                connRefs.Sort((x, y) => x.IsDisabled ? 1 : (y.IsDisabled ? -1 : 0));
                foreach (var connectorRef in connRefs)
                {
                    // A reference is disabled only when one of its constraint's used connectors is
                    // a configurable key and IsConnectorUsed reports it used; otherwise it is
                    // enabled. First throws if no description connector has the reference's id.
                    var iConstraint = connectors.First(x => x.ConnectorId == connectorRef.ConnectorId);

                    var connectorIdsToCheck = iConstraint.GetUsedConnectors();
                    bool anyReplacementOverlapsWith = usedBy.Count(yy => connectorIdsToCheck.FindIndex(y => y == yy.Key) > -1) > 0;

                    connectorRef.IsDisabled = anyReplacementOverlapsWith
                        ? iConstraint.IsConnectorUsed(disabledIds)
                        : false;
                }
            }
            else
            {
                // initial setting phase

                // correct if disabled is false but for instance no constraints are provided
                foreach (var connector in connectors)
                {
                    // The initial pass walks the description's connectors instead and finds the
                    // matching reference by id, applying the same overlap rule.
                    var iConstraint = connector;

                    var connectorIdsToCheck = iConstraint.GetUsedConnectors();
                    bool anyReplacementOverlapsWith = usedBy.Count(yy => connectorIdsToCheck.FindIndex(y => y == yy.Key) > -1) > 0;

                    var connectorRef = connRefs.First(x => x.ConnectorId == connector.ConnectorId);
                    connectorRef.IsDisabled = anyReplacementOverlapsWith
                        ? connector.IsConnectorUsed(disabledIds)
                        : false;
                }
            }
        }

        /// <summary>
        /// Each dlp is different! Which canOut message is an used (for CanOutChannels). For instance sometimes the fastest Out frame R2 is the actually used message for an FC.
        /// I.e. HL_FT_FAST_OUT, refer to the targeted DLP for details.
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public sealed override CanOutCheck getCanOutCheck(BoxElement element)
        {
            // Returns null when the element is not inside a CanOutChannelContainer.
            CanOutChannelContainer coCont = element.getParent<CanOutChannelContainer>();
            if(coCont == null) return null;

            Dictionary<BoxElement, IEnumerable<uint>> dict = new Dictionary<BoxElement, IEnumerable<uint>>();

            // CAN ids used by the ABS menu are reserved only when that menu is configured on the
            // same CAN bus that owns the container. Otherwise the check gets an empty dictionary.
            var menuAbsUsedIds = MenuABS.GetUsedCANIds(DLP);
            if (menuAbsUsedIds != null)
            {
                MenuABS menuAbs = getDirectBoxElement<GroupDisplay>()?.getDirectBoxElement<Menu>()?.getBoxElement<MenuABS>();
                if (menuAbs != null && menuAbs.GetConfiguredCANBus() == coCont.Parent)
                {
                    dict[menuAbs] = menuAbsUsedIds;
                }
            }

            return new CanOutCheck(coCont, dict);
        }

        public override T Accept<T>(IImportVisitor<T> visitor)
        {
            // Double dispatch: the visitor's overload for this type handles the import.
            return visitor.Visit(this);
        }

        /// <summary>
        /// A new configuration file builder is created on each read.
        /// </summary>
        private protected override IConfigurationFileBuilder LegacyConfigurationFileBuilder =>
            new PlatformLoggerPPM2ConfigurationFileBuilder<PlatformLoggerPPM2>(this);
    }
}
