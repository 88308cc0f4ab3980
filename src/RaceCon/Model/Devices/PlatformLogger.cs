/*
 * Abstract base for the datalogger devices. It builds the default child tree (a logger group
 * holding one recording container, then a computed channels container) and copies fragmentation,
 * application and display settings out of the merged characteristics into its properties. It
 * derives capability answers such as condition count, pretrigger, telemetry, DCP storage and
 * configuration file format from the DLP device description features, falling back to A2L
 * constants where there is no DLP description. It also links the vehicle's telemetry model to the
 * logger, builds the HTML channel table, and deletes recording files over the remote file service,
 * reporting errors in a single dialog at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using RaceCon.A2L;
using RaceCon.Common;
using static RaceCon.Common.MS6DeviceDescription;
using RaceCon.Core.RemoteFileConfiguration;
using RaceCon.GuiLayer;
using RaceCon.Licensing;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;

namespace RaceCon.Model.Devices
{
	/// <summary>
	/// Platform datalogger abstract base class
	/// </summary>
	public abstract class PlatformLogger
        : Platform
        , ICalibrationDataSupport
        , ISensorSupport
    {
        /// <summary>
        /// GetLogCfgFilename indexes this array by the integer value of a RecType, so the order of
        /// the entries must follow that enum's numbering.
        /// </summary>
        private static readonly string[] DatTypeFileNames = { "rec", "m02", "m01", "m03" };

		/// <summary>
		/// A non-DLP description counts as having a second status block only when its A2L constants
		/// contain this name (see IsSecondStblAv).
		/// </summary>
		private const string StrSecondStblConstant = "second_stbl_av";

        /// <summary>
        /// A2L constant read by getSystemDataRateMax; when it is missing, that method returns NaN.
        /// </summary>
        private const string mStrSYS_LDL_DATARATE_SYSTEM_MAX = "SYS_LDL_DATARATE_SYSTEM_MAX";
        
        /// <summary>
        /// Partition prefix: the 1-based partition number is appended, so index 0 yields
        /// "MEAS_MAXFILECNT_PART1", the same name as strCharMaxFilesPart1.
        /// </summary>
        private const string MAXFILECNT_CHAR_NAME = "MEAS_MAXFILECNT_PART";

        internal const string strCharTELEMETRY_MODE = "TELEMETRY_MODE";
        /// <summary>
        /// Characteristic that MergeCharacteristics casts into OutingCounterMode.
        /// </summary>
        private const string OUTINGCTR_MODE = "OUTINGCTR_MODE";
        /// <summary>
        /// Characteristic that MergeCharacteristics copies into FileFragmentationSize, whose setter
        /// clamps it to the range 0 to 99.
        /// </summary>
        private const string FILEFRAGMENTATION_SIZE = "FILEFRAGMENTATION_SIZE";
        /// <summary>
        /// Characteristic that MergeCharacteristics copies into FileFragmentationTime, whose setter
        /// clamps it to the range 0 to 65535.
        /// </summary>
        private const string FILEFRAGMENTATION_TIME = "FILEFRAGMENTATION_TIME";
        /// <summary>
        /// Copied into GroupDisplay.DisplaySwitch only when the logger has a direct display group
        /// child.
        /// </summary>
        private protected const string DISPLAY_SWITCH = "DISPLAY_SWITCH";

        /// <summary>
        /// The telemetry that sends this logger's data; with createIfNotExisting a new one is added
        /// to the vehicle for this logger when there is none and the logger's description has
        /// telemetry features (as Platform.GetAvailableTeleDevices asks); else null, no telemetry.
        /// </summary>
        public TelemetryFM40 GetTelemetry(bool createIfNotExisting)
        {
            Vehicle vehicle = getVehicle();
            TelemetryFM40 telemetry = vehicle?.getBoxElementList<TelemetryFM40>().FirstOrDefault(t => t.Logger == this);
            if (telemetry == null && createIfNotExisting && vehicle != null && (ECU as DLP)?.Features.Telemetry != null)
            {
                telemetry = new TelemetryFM40();
                vehicle.AddBoxElement(telemetry);
                telemetry.Logger = this;
            }
            return telemetry;
        }

        /// <summary>
        /// The conditions a recording may use: 64 from the description's DCP compatibility 2.4 on
        /// (the level a description without one has), else 32.
        /// </summary>
        public int MaxConditionCount => (ECU as DLP)?.Features.Logger?.DcpCompat >= LOGGER.Use64Conditions ? 64 : 32;

        /// <summary>Whether the logger takes pretrigger values: its description's DCP compatibility is 2.5 or higher.</summary>
        public bool IsPreTriggerSupported() => (ECU as DLP)?.Features.Logger?.DcpCompat >= LOGGER.SupportsPreTrigger;

        /// <summary>The work page value of the named characteristic among the merged ones; null when it is not there.</summary>
        private static double? GetECUValue(IEnumerable<Characteristic> values, string name) =>
            values?.FirstOrDefault(c => c.A2LName == name)?.ValueWP.getValues() as double?;
        internal const string strCharTELE_UDP_PORT = "TELE_UDP_PORT";
        internal const string strCharTELE_UDP_IP = "TELE_UDP_IP";

        /// <summary>
        /// Logging 2 target partition
        /// </summary>
        internal const string strCharLogging2TargetPartition = "LOGGING2_TARGET_PARTITION";

        /// <summary>
        /// Maximum files on partition 1
        /// </summary>
        internal const string strCharMaxFilesPart1 = "MEAS_MAXFILECNT_PART1";

        /// <summary>
        /// Maximum files on partition 2
        /// </summary>
        internal const string strCharMaxFilesPart2 = "MEAS_MAXFILECNT_PART2";

		/// <summary>
		/// Passed as the user name to IRemoteFileService.Connect when recording files are deleted.
		/// </summary>
		internal const string WinDCPUser = "WinDCP";

        #region Protecteds

        /// <summary>
        /// Set by the init constructor, carried over by the copy constructor, and overwritten by
        /// MergeCharacteristics whenever OUTINGCTR_MODE is present.
        /// </summary>
        protected OutingCounterModes mOutingCounterMode;
        /// <summary>
        /// The initial "---" equals the DefaultValue declared on StatusBlockIniFile.
        /// </summary>
        protected string mStatusBlockIniFile = "---";
        #endregion

        #region Privates
        /// <summary>
        /// Fixed at 2 and carried over by the copy constructor.
        /// </summary>
        private readonly int mSynchrosPerRotation = 2;
        /// <summary>
        /// Initial values 20 and 300 match the DefaultValue attributes on FileFragmentationSize and
        /// FileFragmentationTime.
        /// </summary>
        private int mFileFragmentationSize = 20;
        private int mFileFragmentationTime = 300;
        /// <summary>
        /// The stored value is read only when SupportsTimeMaster is true; otherwise EnableLogging
        /// derives its value from the vehicle's system logger.
        /// </summary>
        private bool enableLogging = true;
        #endregion

        #region Constructors

        /// <summary>
        /// Builds no child elements, unlike the init constructor.
        /// </summary>
        protected PlatformLogger()
        {
        }

        private protected PlatformLogger(DevicePids pid, string a2lFile, string hexFile, string eccFile, string seedFilename, string errorTextFile, OutingCounterModes outingCounterMode, Guid devicePartGuid, string pathToStaticFiles)
            : base(pid, a2lFile, hexFile, eccFile, seedFilename, errorTextFile, devicePartGuid, pathToStaticFiles)
        {
            mOutingCounterMode = outingCounterMode;

            // The logger group and its recording container are created only when a base
            // configuration exists; the computed channels container below is added in every case.
            if (BaseConfig != null)
            {
                var loggerGroup = new GroupLogger() { Parent = this };
                // The first recording gets index 0 and type DatFile_m01, and its Parent is set to
                // the group so the tree links both ways.
                loggerGroup.ChildElements.Add(new LoggingContainer(0, null, RecType.DatFile_m01, App.Properties.Resources.strRecName) { Parent = loggerGroup });
                this.mChildElements.Add(loggerGroup);
            }

            // add display group with hulls
            this.mChildElements.Add(new Signals.ComputedChannelsContainer() { Parent = this });
        }

        /// <summary>
        /// After base copying, copies the synchro, fragmentation, outing mode and status block
        /// settings from the source logger.
        /// </summary>
        private protected PlatformLogger(PlatformLogger logger)
            : base(logger)
        {
            this.mSynchrosPerRotation = logger.mSynchrosPerRotation;
            this.mFileFragmentationSize = logger.mFileFragmentationSize;
            this.mFileFragmentationTime = logger.mFileFragmentationTime;

            this.mOutingCounterMode = logger.mOutingCounterMode;
            this.mStatusBlockIniFile = logger.mStatusBlockIniFile;
        }
        #endregion

        /// <summary>
        /// onWriteCalibrationDataToECU
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void onWriteCalibrationDataToECU(object sender, EventArgs e)
        {
            // Implements ICalibrationDataSupport by forwarding to the platform's generic write
            // handler.
            this.onWriteDataToECU(sender, e);
        }

        /// <summary>
        /// onReadCalibrationDataFromECU
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void onReadCalibrationDataFromECU(object sender, EventArgs e)
        {
            // Implements ICalibrationDataSupport by forwarding to the platform's generic read
            // handler.
            this.onReadDataFromECU(sender, e);
        }

		/// <summary>
		/// Returns the sort level of the device. The higher the value, the later the device is
		/// compared.
		/// </summary>
		[XmlIgnore]
		[System.ComponentModel.Browsable(false)]
		public override int SortLevel
		{
			get
			{
				// Loggers sort after any device with a lower level.
				return 3000;
			}
		}

		/// <summary>
		/// Gets or sets the device pid.
		/// </summary>
		[XmlIgnore]
		[System.ComponentModel.Browsable(false)]
		public override DevicePids MsiType
        {
            get
            {
                // The pid is derived from the runtime type, so for example a PlatformLoggerC60
                // reports C50; types not listed report UK.
                if (this is PlatformLoggerMS55 || this is PlatformLoggerMS56)
                {
                    return DevicePids.PLMS55;
                }
                else if (this is PlatformLoggerDDU8 || this is PlatformLoggerDDU7)
                {
                    return DevicePids.DDU8;
                }
                else if (this is PlatformLoggerC50 || this is PlatformLoggerC60)
                {
                    return DevicePids.C50;
                }
                else
                {
                    return DevicePids.UK;
                }
            }
            // Assignments are discarded, because the getter always derives the value from the
            // type.
            set
            {
            }
        }

        /// <summary>
        /// getDeviceTypeName - ToString
        /// </summary>
        /// <returns></returns>
        public sealed override string GetDeviceTypeName()
        {
            // Sealed, so every derived logger reports the same type name.
            return "Logger";
        }

        /// <summary>
        /// getHTMLRepresentation
        /// </summary>
        /// <param name="htmlRepresentation"></param>
        public sealed override void getHTMLRepresentation(StringBuilder htmlRepresentation)
        {
            // The base HTML comes first; the pin channel table is appended after it only when
            // there are channels to list.
            base.getHTMLRepresentation(htmlRepresentation);

            // Channels hidden in the data view are dropped before the count check, so a logger
            // whose channels are all hidden adds no table.
            var pms = removeInvisibleObjectsForGUI(VisibilityType.DataView, this.getBoxElementList<PinChannelMsi>());
            if (pms.Count == 0)
            {
                return;
            }
            pms.Sort(boxElementCompare);

            htmlRepresentation.Append("<br><div>" + App.Properties.Resources.strHTMLTableStart);
            htmlRepresentation.Append(buildHTMLTableHeader(new string[] { "Name", "Pin", "Connector", "Evaluation module" }));

            foreach (PinChannelMsi pm in pms)
            {
                MeasurementSourceBase measurementSource = pm.getParent<MeasurementSourceBase>();
                // Only filtered physical or raw channels, and channels of a computed source,
                // become rows.
                if (pm.Type == ChannelType.PhysicalFiltered || pm.Type == ChannelType.RawFiltered || measurementSource.isComputedSource())
                {
                    // When the data is not visible the row still shows the channel name, but its
                    // pin, connector and evaluation module cells are left empty.
                    bool dataVisible = pm.isDataVisible(true);
                    Pin pin = dataVisible ? pm.getParent<Pin>() : null;
                    htmlRepresentation.AppendFormat(buildHTMLTableRow(new string[] {
                        pm.getHTMLNameRepresentation(),
                        pin != null ? pin.getHTMLNameRepresentation() : string.Empty,
                        dataVisible ? pm.getConnectorName() : string.Empty,
                        dataVisible ? getHTMLImageRepresentation(measurementSource.GetType().Name + ".png", pm.EvalModuleType) : string.Empty
                        }));
                }
            }

            htmlRepresentation.Append("</table></div><br>");
        }

        public override System.Drawing.Image getImageDevice2D()
        {
            // The three image methods return C60 resources for every logger that does not override
            // them.
            return App.Properties.Resources.c60_48x48;
        }

        public override System.Drawing.Image getImageSmall2D()
        {
            return App.Properties.Resources.c60_16;
        }

        public override System.Drawing.Image getImageSmall3D()
        {
            return App.Properties.Resources.c60_48;
        }

        internal sealed override bool setProgramArchive(string programArchive, string dataPath, bool mergeCharacteristics, bool checkCanOutConsistency)
        {
            // Lap trigger modules are refreshed only after the base accepted the archive, so their
            // availability follows that archive's A2L.
            if (base.setProgramArchive(programArchive, dataPath, mergeCharacteristics, checkCanOutConsistency))
            {
                Vehicle vehicle = getVehicle();
                if (vehicle != null)
                {
                    // The vehicle may have no LapTrigger; UpdateLaptriggerModules returns at once
                    // on null.
                    UpdateLaptriggerModules(vehicle.getBoxElement<LapTrigger>());
                }

                return true;
            }

            return false;
        }

        private protected sealed override IEnumerable<Characteristic> MergeCharacteristics()
        {
            // Each setting below is applied only when its characteristic is present and its work
            // page value is a double; otherwise the current property value stays.
            IEnumerable<Characteristic> values = base.MergeCharacteristics();

            // OutingCounterMode
            double value;
            double? temp = GetECUValue(values, OUTINGCTR_MODE);
            if (temp != null)
            {
                value = (double)temp;
                // The double is converted to the enum's numeric value, so 1.0 selects the member
                // whose value is 1.
                OutingCounterMode = (OutingCounterModes)value;
            }

            // FileFragmentationSize
            temp = GetECUValue(values, FILEFRAGMENTATION_SIZE);
            if (temp != null)
            {
                value = (double)temp;
                // Assigning through the property applies its clamp and the cast truncates: 150.7
                // becomes 150 and is then stored as 99.
                FileFragmentationSize = (int)value;
            }

            // FileFragmentationTime
            temp = GetECUValue(values, FILEFRAGMENTATION_TIME);
            if (temp != null)
            {
                value = (double)temp;
                FileFragmentationTime = (int)value;
            }

            // The display switch is only written when a display group is a direct child of the
            // logger.
            GroupDisplay group = this.getDirectBoxElement<GroupDisplay>();
            if (group != null)
            {
                temp = GetECUValue(values, DISPLAY_SWITCH);
                if (temp != null)
                {
                    value = (double)temp;
                    group.DisplaySwitch = (DisplaySwitches)value;
                }
            }

            // The merged list is passed on unchanged; this override only reads from it.
            return values;
        }

        internal sealed override uint GetConfigurationFlag(Vehicle vehicle)
        {
            // Bit 0 is the logging state. A system logger with logging enabled yields 3; a
            // non-system logger with logging disabled yields 0.
            uint configurationFlag = EnableLogging ? 1u : 0u;

            // This logger here is in the "master" role
            if (Equals(vehicle?.SystemLogger, this))
            {
                configurationFlag |= 0x2; // bit '1' indicates the command to start/stop telemetry
            }

            return configurationFlag;
        }

        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            // The base result is returned unchanged on both paths below; this override only
            // adjusts the telemetry link.
            var isProjectLoaded = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

            var vehicle = getVehicle();
            // Only a telemetry that is a direct child of the vehicle is examined.
            var telemetry = vehicle?.getDirectBoxElement<TelemetryFM40>();
            var telemetryLoggerReference = telemetry?.GetByName<TelemetryFM40.TelemetryLoggerReference>("ConfigDevice");
            var telemetryLoggerId = telemetry?.TelemetryLoggerId;

            // On import, a telemetry with neither an ID nor a "ConfigDevice" reference is attached
            // to this logger if this logger is the vehicle's system logger; no migration is
            // attempted.
            if (calledFromImport)
            {
                // If ID is not set, check if refernce is also set.
                // If not, and the system logger is this logger, set it in the new telemetry model.
                if (telemetryLoggerId == sId.Empty && telemetryLoggerReference == null)
                {
                    if (vehicle?.SystemLogger == this)
                    {
                        telemetry.Logger = this;
                    }
                }
                return isProjectLoaded;
            }

            if ((telemetryLoggerId == sId.Empty && telemetryLoggerReference == null && vehicle?.SystemLogger == this)
                           || (versionLastWritten < BoxElement.rCVersion2_8_1_1 && telemetry?.Logger == this))
            {
                telemetry.TryMigrateFromSystemLogger(this);
            }

            return isProjectLoaded;
        }

        #region Properties

        /// <summary>
        /// False when the description is not DLP or has no telemetry feature.
        /// </summary>
        public bool SupportsTelemetryCondition
            => (ECU as RaceCon.Common.MS6DeviceDescription.DLP)?.Features.Telemetry?.SupportsCondition ?? false;

        public bool IsSecondStblAv
        {
            get
            {
                // Without a DLP description the answer comes from the A2L constants, and it is
                // false when no A2L provider or constant table is loaded.
                if (!(ECU is DLP dlp))
                {
                    return mA2LDataProvider?.A2lConstants?.ContainsKey(StrSecondStblConstant) ?? false;
                }

                return dlp.Features.Logger?.Stbl2Av == ECC.BoolType.True;
            }
        }

        /// <summary>
        /// Gets or sets the floating state for the status of the main sensor group (i.e. its direct
        /// child elements, nested child elements are updated individually)
        /// </summary>
        /// <remarks>
        /// The property is required for dynamic dropdowns, for example, it handles the dynamic
        /// option for the "Recording format" option within the logger. It is "floating" since the
        /// format can change at runtime (account change, new license present, etc.) and has to be
        /// updated and re-evaluated accordingly.
        /// </remarks>
        [XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DefaultValue(RecordingFormats.WinDarabV6)]
        [Print("Recording format")]
        [System.ComponentModel.Description("The Recording format for WinDARAB")]
        public RecordingFormats RecordingFormat
        {
            get
            {
                // A license that forces V6 or V7 overrides everything; any other forced value
                // falls through to the password check.
                var forceRecordingFormat = LicenseVerifier.LicenseProperties.ForceRecordingFormat;
                if (forceRecordingFormat is RecordingFormats.WinDarabV6 or RecordingFormats.WinDarabV7)
                {
                    return forceRecordingFormat;
                }

                // Any direct recording container with a non-empty password selects V7; no logger
                // group or no passwords gives V6.
                IEnumerable<LoggingContainer> loggingContainers = getDirectBoxElement<GroupLogger>()?.getDirectBoxElementList<LoggingContainer>() ?? Enumerable.Empty<LoggingContainer>();
                if (loggingContainers.Any(x => !string.IsNullOrEmpty(x.Password)))
                {
                    return RecordingFormats.WinDarabV7;
                }
                else
                {
                    return RecordingFormats.WinDarabV6;
                }
            }
        }

        /// <summary>
        /// Gets or sets the datarecording enabled state (only possible if there is more than one
        /// logger in the box-configuration).
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        [Print("Enable logging")]
        [System.ComponentModel.DisplayName("Enable logging")]
        [System.ComponentModel.Description("Enables or disables the recording of channels.")]
        [System.ComponentModel.Browsable(false)]
        public bool EnableLogging
        {
            get
            {
                // Without time master support the stored flag is ignored and logging is on exactly
                // for the vehicle's system logger; the setter still stores the value.
                if (!SupportsTimeMaster)
                {
                    return getVehicle()?.SystemLogger == this;
                }

                return enableLogging;
            }
            set
            {
                SetValue(ref enableLogging, value, DeviceConfigPart.All);
            }
        }

        /// <summary>
        /// Gets or sets the file fragment size of the datalogger
        /// </summary>
        [Print]
        [System.ComponentModel.Category("Datalogger properties")]
        [System.ComponentModel.DefaultValue(20)]
        [RaceCon.GuiLayer.Filter(FilterKind.A2lReadValue)]
        [System.ComponentModel.DisplayName("File fragment size [MB]")]
        [System.ComponentModel.Description("The file fragmentation size of the datalogger")]
        public int FileFragmentationSize
        {
            get
            {
                return mFileFragmentationSize;
            }
            set
            {
                // Clamped to 0..99, so -5 is stored as 0 and 120 as 99.
                SetValue(ref mFileFragmentationSize, Math.Max(0, Math.Min(99, value)), DeviceConfigPart.RecordingOrDisplayConfig);
            }
        }

        /// <summary>
        /// Gets or sets the file fragment time of the datalogger
        /// </summary>
        [Print]
        [System.ComponentModel.Category("Datalogger properties")]
        [System.ComponentModel.DefaultValue(300)]
        [RaceCon.GuiLayer.Filter(FilterKind.A2lReadValue)]
        [System.ComponentModel.DisplayName("File fragment time [sec]")]
        [System.ComponentModel.Description("The file fragmentation time of the datalogger")]
        public int FileFragmentationTime
        {
            get
            {
                return mFileFragmentationTime;
            }
            set
            {
                // Clamped to 0..65535, so 70000 is stored as 65535.
                SetValue(ref mFileFragmentationTime, Math.Max(0, Math.Min(65535, value)), DeviceConfigPart.RecordingOrDisplayConfig);
            }
        }

        /// <summary>
        /// Gets or sets the target partition for second recording
        /// </summary>
        [Print("Target partition for second recording")]
        [System.ComponentModel.Category("Datalogger properties")]
        [RaceCon.GuiLayer.Filter(FilterKind.A2lReadValue)]
        [System.ComponentModel.DisplayName("Target partition for second recording")]
        public LoggingTarget Logging2TargetPartition
        {
            get
            {
                return this.logging2TargetPartition;
            }

            set
            {
                SetValue(ref this.logging2TargetPartition, value, DeviceConfigPart.All);
            }
        }
        private LoggingTarget logging2TargetPartition;

        /// <summary>
        /// Gets or sets the Maximum files in directory for partition 1 of the datarecording
        /// </summary>
        [Print("Maximum files in directory for partition 1")]
        [System.ComponentModel.Category("Datalogger properties")]
        [RaceCon.GuiLayer.Filter(FilterKind.A2lReadValue)]
        [System.ComponentModel.DisplayName("Maximum files in directory for partition 1")]
        public uint MaxFileCntPart1
        {
            get
            {
                return this.maxFileCntPart1;
            }

            set
            {
                this.SetValue(ref this.maxFileCntPart1, value, DeviceConfigPart.All);
            }
        }
        /// <summary>
        /// Default 679, the same value GetMaxFilesOnMeasPartition returns when the characteristic
        /// is missing.
        /// </summary>
        private uint maxFileCntPart1 = 679;

        /// <summary>
        /// Gets or sets the Maximum files in directory for partition 2 of the datarecording
        /// </summary>
        [Print("Maximum files in directory for partition 2")]
        [System.ComponentModel.Category("Datalogger properties")]
        [RaceCon.GuiLayer.Filter(FilterKind.A2lReadValue)]
        [System.ComponentModel.DisplayName("Maximum files in directory for partition 2")]
        public uint MaxFileCntPart2
        {
            get
            {
                return this.maxFileCntPart2;
            }

            set
            {
                this.SetValue(ref this.maxFileCntPart2, value, DeviceConfigPart.All);
            }
        }
        private uint maxFileCntPart2 = 679;

        /// <summary>
        /// Gets or sets the applicationtype of the datalogger
        /// </summary>
        [Print]
        [System.ComponentModel.Category("Datalogger properties")]
        [System.ComponentModel.DefaultValue(OutingCounterModes.RaceTrack)]
        [RaceCon.GuiLayer.Filter]
        [System.ComponentModel.TypeConverter(typeof(EnumDesc))]
        [System.ComponentModel.DisplayName("Application")]
        [System.ComponentModel.Description("The application type of the datalogger")]
        public OutingCounterModes OutingCounterMode
        {
            get
            {
                return mOutingCounterMode;
            }
            set
            {
                SetValue(ref mOutingCounterMode, value, DeviceConfigPart.RecordingOrDisplayConfig);
            }
        }

        /// <summary>
        /// Gets or sets the statusblock initialisation file of the datalogger
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DefaultValue("---")]
        public string StatusBlockIniFile
        {
            get
            {
                return mStatusBlockIniFile;
            }
            set
            {
                // Assigns the field directly, unlike the other setters, which go through SetValue.
                mStatusBlockIniFile = value;
            }
        }

        #endregion

        /// <summary>
        /// Only fills commandList; nothing in the tree changes until the caller executes the
        /// commands.
        /// </summary>
        internal void addCommandsOnEcuAdded(List<ICmd> commandList, Ecu ecu)
        {
            GroupLogger loggerGroup = this.getDirectBoxElement<GroupLogger>();
            if (loggerGroup == null)
            {
                return;
            }
            List<LoggingContainer> loggingContainers = loggerGroup.getDirectBoxElementList<LoggingContainer>();
            // A DLS ECU removes every C60 ECU logging group from all recording containers instead
            // of adding any.
            if (ecu.isDLSEcu())
            {
                IEnumerable<LoggingGroupC60ECU> c60ECUs = loggingContainers
                    .SelectMany(x => x.getDirectBoxElementList<LoggingGroupC60ECU>());
                foreach (LoggingGroupC60ECU c60ECU in c60ECUs)
                {
                    commandList.Add(new CmdRemoveNode(c60ECU, c60ECU.Parent, false));
                }
                return;
            }

            // If any container already holds C60 ECU groups, nothing is added, so repeated calls
            // do not duplicate them.
            if (loggingContainers.SelectMany(x => x.getDirectBoxElementList<LoggingGroupC60ECU>()).Any())
            {
                return;
            }

            // Only the first container of type m01 or Dynamic receives the groups; with no such
            // container nothing is added.
            LoggingContainer rec = loggingContainers.FirstOrDefault(x => x.DatFile == RecType.DatFile_m01 || x.DatFile == RecType.Dynamic);
            if (rec == null)
            {
                return;
            }

            // Eight groups, numbered 0 to 7, are each added with position argument -1.
            for (int i = 0; i < 8; ++i)
            {
                commandList.Add(new CmdAddNode(rec, new LoggingGroupC60ECU(i), -1));
            }
        }
        /// <summary>
        /// A recording can be added only to an unprotected logger with a logger group that holds
        /// fewer than two containers: one existing gives true, two give false.
        /// </summary>
        public bool canAddRecording()
        {
            if (this.IsProtected(false))
            {
                return false;
            }

            GroupLogger loggerGroup = this.getDirectBoxElement<GroupLogger>();
            if (loggerGroup == null)
            {
                return false;
            }

            return (loggerGroup.getDirectBoxElementList<LoggingContainer>().Count < 2);
        }

        public string getPstName()
        {
            // Stays "unknown" when there is no engine controller, it is not an Ecu, it is a DLS
            // ECU, or its EPK has no "//".
            string pstName = "unknown";

            Ecu ecu = this.GetEngineController() as Ecu;
            if (ecu != null && !ecu.isDLSEcu())
            {
                string epk = ecu.EPK;
                int startIndex = epk.IndexOf("//");
                if (startIndex >= 0)
                {
                    // Takes the eight characters after the first "//": "ABC//12345678XYZ" gives
                    // "12345678". Substring throws when fewer than eight characters follow.
                    pstName = epk.Substring(startIndex + 2, 8);
                }
            }

            return pstName;
        }

        /// <summary>
        /// The base version ignores forHslRates and returns the A2L system maximum, or NaN when
        /// that constant is missing.
        /// </summary>
        public virtual double getSystemDataRateMax(bool forHslRates)
        {
            if (!this.mA2LDataProvider.A2lConstants.TryGetValue(mStrSYS_LDL_DATARATE_SYSTEM_MAX, out double dSysLdlDatarate))
            {
                return Double.NaN;
            }

            return dSysLdlDatarate;
        }

        /// <summary>
        /// Returns true, if the logger supports DCP file storage for single recordings.
        /// </summary>
        public bool SupportsDcpFileStorage
        {
            get
            {
                // True when the DLP description flags HST_DCP_store, or for a C60 that has no
                // display group.
                return (ECU as DLP)?.Features.Logger?.HST_DCP_store == ECC.BoolType.True
                    || (this is PlatformLoggerC60 && getDirectBoxElement<GroupDisplay>() == null);
            }
        }

        internal static string GetLogCfgFilename(LogCfgFormat fmt, RecType datFile, int idx)
        {
            // idx matters only for PPM4. Examples: DAT gives the type name plus ".dat", XML gives
            // it plus ".xml", and PPM4 with idx 3 gives "rec03.xml".
            switch (fmt)
            {
                case LogCfgFormat.DAT:
                    var ext = ".dat";
                    return DatTypeFileNames[(int)datFile] + ext;

                case LogCfgFormat.XML:
                    return DatTypeFileNames[(int)datFile] + ".xml";

                case LogCfgFormat.PPM4:
                    if (datFile != RecType.DatFile_m02)
                    {
                        return string.Format("rec{0:d2}.xml", idx);
                    }
                    else
                    {
                        // In PPM4 format the DatFile_m02 type always maps to "tel.xml", whatever
                        // idx is.
                        return "tel.xml";
                    }
            }

            // Formats not handled above yield null.
            return null;
        }

        private void UpdateLaptriggerModules(LapTrigger lapTrigger)
        {
            if (null == lapTrigger)
            {
                return;
            }

            // The characteristic names are looked up with the prefix of the lap trigger's
            // evaluation module for this logger.
            string prefix = MeasurementSourceBase.getPrefix(lapTrigger.getEvaluationModule(this, null));
            // The GPS lap trigger child exists exactly when the prefixed GPS_LAPTRIG_DIST
            // characteristic exists; it is added once and removed when the characteristic
            // disappears.
            if (getA2LCharacteristic(prefix + "GPS_LAPTRIG_DIST") != null)
            {
                if (lapTrigger.getDirectBoxElement<Signals.Transformations.GpsLaptrigger>() == null)
                {
                    lapTrigger.AddBoxElement(new Signals.Transformations.GpsLaptrigger(), false, -1);
                }
            }
            else
            {
                BoxElement gpsLaptrigger = lapTrigger.getDirectBoxElement<Signals.Transformations.GpsLaptrigger>();
                if (gpsLaptrigger != null)
                {
                    lapTrigger.removeBoxElement(gpsLaptrigger);
                }
            }

            // The predicted laptime child follows the prefixed LAPTIMESEG_PRED characteristic in
            // the same add-once, remove-when-missing way.
            if (getA2LCharacteristic(prefix + "LAPTIMESEG_PRED") != null)
            {
                if (lapTrigger.getDirectBoxElement<Signals.Transformations.PredictedLaptime>() == null)
                {
                    lapTrigger.AddBoxElement(new Signals.Transformations.PredictedLaptime(), false, -1);
                }
            }
            else
            {
                BoxElement predictedLaptime = lapTrigger.getDirectBoxElement<Signals.Transformations.PredictedLaptime>();
                if (predictedLaptime != null)
                {
                    lapTrigger.removeBoxElement(predictedLaptime);
                }
            }
        }

        #region Overrides of bnd files (s. CR 60281)

        /// <summary>
        /// In multi device configurations this property returns 0 if the GPS is not in the target stream
        /// and 1 if it is.
        /// </summary>
        /// <returns>The in burst enabled state.</returns>
        internal int getBurstEnabled()
        {
            Vehicle vehicle = this.getVehicle();
            // Returns 1 only when this is the vehicle's system logger and a DeviceBT60 is a direct
            // child of the vehicle; without a vehicle it returns 0.
            return (this == vehicle?.SystemLogger) && vehicle.getDirectBoxElement<DeviceBT60>() != null ? 1 : 0;
        }

        #endregion  // bnd file overrids

        /// <summary>
        /// Deletes all recording-files in the recording partition on the logger.
        /// </summary>
        /// <param name="sender">The parameter is not used.</param>
        /// <param name="e">The parameter is not used.</param>
        internal void onDeleteRecordingData(object sender, EventArgs e)
        {
            RcLogger.Info(this, "Clean out recording partition on " + this.mName);

            Form mainForm = Application.OpenForms["MainView"];

            // Failures are collected here and shown in one error dialog at the end; an empty
            // string means no error.
            string errMsg = string.Empty;
            IRemoteFileService remoteFileService = this.RemoteFileService;
            if (remoteFileService == null)
            {
                MessageModel.AddLogMessage(LogLevel.Error, "Remote file service has not been configured");
                errMsg = string.Format(App.Properties.Resources.strConnErr, mName);
            }
            else
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                // Every outcome other than a successful connection is reported with the connection
                // error text.
                var result = remoteFileService.Connect(WinDCPUser);
                if (!result.IsSuccess)
                {
                    errMsg = string.Format(App.Properties.Resources.strConnErr, mName);
                }
                else
                {
                    // The connection is disposed when the method leaves this block, after the
                    // finally below has run.
                    using var connection = result.Force();
                    try
                    {
                        if (connection.ChangeToRecordingDirectory())
                        {
                            List<string> files = connection.GetFiles();
                            if (files.Count > 0)
                            {
                                // Deletion needs an explicit Yes; any other answer returns without
                                // deleting and shows no error dialog.
                                if (System.Windows.Forms.DialogResult.Yes
                                    != GuiLayer.TaskDialog.MessageBox(
                                        GuiLayer.TaskDialog.MainFormHandle,
                                        Application.ProductName,
                                        App.Properties.Resources.strDeleteRecordingDataQueryMain,
                                        App.Properties.Resources.strDeleteRecordingDataQueryDesc,
                                        GuiLayer.TaskDialogButtons.None,
                                        GuiLayer.SysIcons.Information))
                                {
                                    return;
                                }

                                int count = 0;
                                // Deletion continues past failed files; count holds only the
                                // successes, so the message can report, for example, 5 of 7
                                // deleted.
                                for (int i = 0; i < files.Count; ++i)
                                {
                                    if (connection.DeleteFile(files[i]))
                                    {
                                        ++count;
                                    }
                                }

                                MessageModel.AddLogMessage(LogLevel.Message, string.Format(App.Properties.Resources.strDeleteRecordingDataSuccess, count, files.Count), this);
                            }
                            else
                            {
                                MessageModel.AddLogMessage(LogLevel.Message, App.Properties.Resources.strDeleteRecordingDataPartEmpty, this);
                            }
                        }
                        else
                        {
                            errMsg = string.Format(App.Properties.Resources.strDeleteRecordingDataFailedToChangeDir, mName);
                        }
                    }
                    finally
                    {
                        // Runs after every successful connection, including a declined prompt or
                        // an exception: custom commands are sent first, then quit.
                        connection.SendCustomCommandsAfterConfigurationUpload();
                        connection.SendQuitCmdAndWait();
                    }
                }
            }

            // Only failures of the connection or the directory change produce this dialog.
            if (!string.IsNullOrEmpty(errMsg))
            {
                GuiLayer.TaskDialog.MessageBox(
                    GuiLayer.TaskDialog.MainFormHandle,
                    Application.ProductName,
                    string.Format(App.Properties.Resources.strDeleteRecordingDataFailed, mName),
                    string.Format(App.Properties.Resources.strDetailsLine, errMsg),
                    GuiLayer.TaskDialogButtons.OK,
                    GuiLayer.SysIcons.Error);
            }
        }

        public void GetPartitionCharacteristics(
            out Characteristic charLogggingTargetPart,
            out Characteristic charMaxFileCntPart1,
            out Characteristic charMaxFileCntPart2)
        {
            // When there is no calibration items container, all three outputs are null.
            var coll = getDirectBoxElement<CalibrationItemsContainer>()?.ChildElements;
            charLogggingTargetPart = coll?.find<Characteristic>(strCharLogging2TargetPartition);
            charMaxFileCntPart1 = coll?.find<Characteristic>(strCharMaxFilesPart1);
            charMaxFileCntPart2 = coll?.find<Characteristic>(strCharMaxFilesPart2);
        }

        public uint GetMaxFilesOnMeasPartition(uint measPartitionIndex)
        {
            // measPartitionIndex is 0-based: 0 looks up MEAS_MAXFILECNT_PART1.
            var charName = MAXFILECNT_CHAR_NAME + (measPartitionIndex + 1).ToString();

            var charMaxFileCntPart =
                getDirectBoxElement<CalibrationItemsContainer>().ChildElements.find<CharacteristicECU>(charName);
            if (charMaxFileCntPart == null)
            {
                // A missing characteristic gives the default count of 679.
                return 679;
            }

            var value = (double)charMaxFileCntPart.ValueWP.getValues(ValueObjectFormat.Raw, ValueRequestType.FncValues);
            // Convert.ToUInt32 rounds to the nearest integer and throws OverflowException for
            // negative values or values above the uint range.
            var ret = Convert.ToUInt32(value);

            return ret;
        }

        /// <summary>
        /// The allowed counts are the keys of the characteristic's verbal computation method, in
        /// dictionary order.
        /// </summary>
        public uint[] GetMeasPartitionMaxFileCounts(uint measPartitionIndex)
        {
            var ret = new List<uint>();

            var charName = MAXFILECNT_CHAR_NAME + (measPartitionIndex + 1).ToString();

            var charMaxFileCntPart =
                getDirectBoxElement<CalibrationItemsContainer>().ChildElements.find<CharacteristicECU>(charName);
            var compMethodVerbal = charMaxFileCntPart?.getA2LCompuMethod() as A2LCompuMethodVerbal;
            if (compMethodVerbal != null)
            {
                ret.AddRange(compMethodVerbal.VerbsDict.Select(verb => Convert.ToUInt32(verb.Key)));
            }

            // With no characteristic or no verbal method, the single default 679 is returned.
            if (ret.Count == 0)
            {
                ret.Add(679);
            }

            return ret.ToArray();
        }

        public LogCfgFormat GetLoggerFileFormat()
        {
            // DAT is the answer for non-DLP descriptions and DLP descriptions without a logger
            // feature.
            var result = LogCfgFormat.DAT;
            if (ECU is DLP dlp)
            {
                var logger = dlp.Features.Logger;
                if (logger != null)
                {
                    if (IsPreTriggerSupported())
                    {
                        result = LogCfgFormat.XML;
                    }

                    // PPM4 takes precedence over XML: a logger feature with no Recordings list and
                    // a positive MaxRecordings gives PPM4 even when pretrigger is supported.
                    if (logger.Recordings == null && logger.MaxRecordings > 0)
                    {
                        result = LogCfgFormat.PPM4;
                    }
                }
            }

            return result;
        }

        #region Implementation of Visitor Pattern

        public override T Accept<T>(IImportVisitor<T> visitor)
        {
            // Double dispatch: the visitor's overload for PlatformLogger is chosen.
            return visitor.Visit(this);
        }

        #endregion

        /// <summary>
        /// A new builder bound to this logger is created on every read of the property.
        /// </summary>
        private protected override IConfigurationFileBuilder LegacyConfigurationFileBuilder => new PlatformLoggerConfigurationFileBuilder<PlatformLogger>(this);
    }
}
