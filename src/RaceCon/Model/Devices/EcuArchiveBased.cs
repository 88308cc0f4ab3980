/*
 * Base for ECUs whose description, data and seed files come from a program archive (PST/PSV) or
 * directly from an A2L/A2V file. The user picks an archive in SelectPstArchive, which runs
 * setProgramArchive. That method extracts the archive, can merge the current calibration into the
 * new data, frees device resources, swaps in the new files and recreates the resources in its
 * finally block. Discoverable ECUs get their address from mMsiType through SetLocation and
 * BuildIpFromPID. Remote file and shell access use SFTP/SSH or FTP/Telnet according to the
 * description's RemoteShell value, and ValidateProgramArchive adds per-call settings to
 * MakeValidationOptions, which subclasses extend.
 */
using RaceCon.Common;
using RaceCon.Core.FirmwareUpdate;
using RaceCon.Core.ProgramArchive;
using RaceCon.DeviceLayer;
using RaceCon.DeviceLayer.FlashEcu;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.GuiLayer;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace RaceCon.Model.Devices {
    /// <summary>
    /// based on EcuArchive
    /// </summary>
    /// <exclude />
    public abstract class EcuArchiveBased : Ecu, IDeviceSyncSupport, IDeviceA2LBased, IDeviceDataExchangeSupport {
        #region Fields

        internal const string strPSTPath = "racecon";
        /// <summary>
        /// Cached FTP client. RemoteFileService reuses it while its host matches IPAddress and
        /// disposes and replaces it when the address changes.
        /// </summary>
        private FTPApiSocket FtpApiSocket;

        #endregion Fields

        #region Constructors

        /// <exclude />
        private protected EcuArchiveBased(EcuArchiveBased ecu) : base(ecu) { }

        /// <exclude />
        protected EcuArchiveBased() : base() { }

        /// <exclude />
        private protected EcuArchiveBased(DevicePids pid, string name, string a2lFilename, string hexFilename, string seedFilename, string errorTextFile, Guid devicePartGuid)
            : base(pid, name, a2lFilename, hexFilename, errorTextFile, devicePartGuid) {
            // Keeps the name returned by copyFileToLocalStore for the seed file, not the caller's
            // path.
            mSeedFilename = copyFileToLocalStore(seedFilename);
        }

        #endregion Constructors

        #region Properties

        /// <exclude />
        protected internal string mProgramArchive = string.Empty;

        /// <exclude />
        [Browsable(false)]
        public virtual string ProgramArchive {
            get { return mProgramArchive; }
            set {
                // Goes through SetValue, whereas setProgramArchive writes the mProgramArchive
                // field directly.
                SetValue(ref mProgramArchive, value);
            }
        }
        /// <summary>
        /// Returns false when extraction fails, the archive holds no A2L, or any step throws (then
        /// logged). An A2L/A2V path replaces only the description file and clears the archive name.
        /// </summary>
        internal virtual bool setProgramArchive(string programArchive, string dataPath, bool mergeCharacteristics, bool checkCanOutConsistency) {
            RcLogger.Debug(this, $"> {this}: setProgramArchive from {programArchive} (merge:{mergeCharacteristics})");
            // Resources exist only when an A2L is set, so only then does finally rebuild them; the
            // flag is taken before anything changes.
            bool needsRecreation = !string.IsNullOrEmpty(A2LFile);
            string mergedFileX = string.Empty;
            string mergedFileZ = string.Empty;
            var ex = new PaExtractor();
            try {
                string toUpper = Path.GetExtension(programArchive).ToUpper();
                ValidationResult r;
                // Keeps the current description entry so its PID can be carried over to the new
                // archive's description further down.
                var previousEcu = ECU;
                // The extension is compared upper-case, so "x.pst" and "X.PST" both take this
                // branch.
                if (toUpper == ".PST" || toUpper == ".PSV") {
                    r = ex.Extract(programArchive, dataPath, FileUsage);
                    if (!r.IsValid) {
                        MessageModel.AddLogMessage(LogLevel.Error, string.Format(App.Properties.Resources.strExtractPstError, r.Message));
                        return false;
                    }
                    // Right after extraction ECU becomes the first described device; further down
                    // it is replaced by the entry that matches the previous PID.
                    ECU = r.DeviceDescription?.Devices.FirstOrDefault();
                }
                else if (toUpper == ".A2L" || toUpper == ".A2V") {
                    // Resources are freed before A2LFile changes; finally recreates them when an
                    // A2L was set before.
                    freeResources();
                    A2LFile = programArchive;
                    mProgramArchive = string.Empty;
                    return true;
                }
                else {
                    // This throw is caught below, logged as a failed archive change and turned
                    // into false.
                    throw new ApplicationException("unsupported archive type '" + toUpper + "'");
                }

                // An archive with no A2L yields false; the finally block still runs.
                if (string.IsNullOrEmpty(ex.A2LFile)) {
                    return false;
                }

                // The merge reads the current device data through Dataset.FromDevice and runs
                // before freeResources.
                if (mergeCharacteristics) {
                    syncDataFileWithLocalData(ex.A2LFile, ex.HexFile, out mergedFileX, out mergedFileZ);
                }

                freeResources();

                // A template file, when the archive has one, takes precedence over the A2L as the
                // description.
                A2LFile = string.IsNullOrEmpty(ex.TplFile) ? ex.A2LFile : ex.TplFile;

                // Merged files are used instead of the archive's own data; two different names go
                // to pages X and Z, one name for both goes to the common page.
                if (!string.IsNullOrEmpty(mergedFileX)) {
                    if (mergedFileX != mergedFileZ) {
                        importFromDataFile(mergedFileX, DevicePage.X, false);
                        importFromDataFile(mergedFileZ, DevicePage.Z, false);
                    }
                    else {
                        importFromDataFile(mergedFileX, DevicePage.Common, false);
                    }
                }
                else if (!string.IsNullOrEmpty(ex.HexFile)) {
                    importFromDataFile(ex.HexFile, DevicePage.Common, false);
                }

                // Clears the old seed first, so an archive without a seed leaves none behind.
                mSeedFilename = string.Empty;

                if (!string.IsNullOrEmpty(ex.SeedFile)) {
                    mSeedFilename = copyFileToLocalStore(ex.SeedFile);
                }

                // Stores only the file name without extension; the full path is not kept.
                mProgramArchive = Path.GetFileNameWithoutExtension(programArchive);

                InitFaultMemInfo(ex.ErrorTextFile);

                setStatusBlockIniFile(ex.IniFile);

                // The pattern binds and null-checks the description. With a previous ECU the entry
                // with the same PID is chosen, otherwise the first entry.
                if (r.DeviceDescription is var description && description != null) {
                    var ecu = previousEcu != null ?
                        description.Devices.FirstOrDefault(x => x.PID == previousEcu.PID):
                        description.Devices[0];
                    // Runs before ECU is replaced, so SetLocation still works with the previous
                    // description.
                    if (previousEcu?.IsDiscoverable == true && !ecu.IsDiscoverable) {
                        SetLocation((DevicePids)ecu.PID);
                    }
                    ECU = ecu;
                }
            }
            catch {
                // Every exception from the steps above ends here: it is logged with the archive's
                // file name and reported as false.
                MessageModel.AddLogMessage(LogLevel.Error, string.Format(App.Properties.Resources.strErrorSettingProgramArchive, Path.GetFileName(programArchive)), this);
                return false;
            }
            finally {
                // The extraction folder is the A2L's directory; it is deleted whether or not the
                // change succeeded, after its files were imported or copied.
                if (!string.IsNullOrEmpty(ex?.A2LFile)) {
                    IOOperation.SaveDirectoryDelete(IOOperation.GetDirectoryName(ex.A2LFile), 3);
                }
                if (!string.IsNullOrEmpty(mergedFileX)) {
                    IOOperation.SaveFileDelete(mergedFileX, 3);
                }
                if (!string.IsNullOrEmpty(mergedFileZ)) {
                    IOOperation.SaveFileDelete(mergedFileZ, 3);
                }
                // Resources are rebuilt even after a failure, so a device that had an A2L is set
                // up again with whatever description is set now.
                if (needsRecreation) {
                    recreateResources();
                }
                RcLogger.Debug(this, $"< {this}: setProgramArchive");
            }
            return true;
        }

        /// <summary>
        /// A project written before the description named its data path keeps the device's files
        /// (description, data, seed) outside the folder of that path: they move there. An import
        /// copies them there already. True when a file moved.
        /// </summary>
        private protected bool CorrectFileLocation(bool calledFromImport, string dataPath) {
            // Nothing to do for imports, for an empty data path, or when the device is not in a
            // box.
            if (calledFromImport || string.IsNullOrEmpty(dataPath) || mBox == null) {
                return false;
            }
            // Stored names are relative to the box's expanded files path, so store + file gives
            // the full path.
            string store = ((Box)mBox).ExpandedFilesPath;
            string folder = getDeviceDescriptionPath();
            bool moved = false;
            // Example: "\old\a.a2l" with folder "data\ed" becomes "\data\ed\a.a2l" after the move.
            // An empty name, a file already in the folder, a missing file or a failed move returns
            // the name unchanged.
            string correct(string file) {
                if (string.IsNullOrEmpty(file)
                    || string.Equals(Path.GetDirectoryName(file)?.Trim('\\', '/'), folder.Trim('\\', '/'), StringComparison.OrdinalIgnoreCase)
                    || !File.Exists(store + file)) {
                    return file;
                }
                string target = Path.Combine(Path.DirectorySeparatorChar + folder.TrimStart('\\', '/'), Path.GetFileName(file));
                // Creates the target folder before the move into it.
                Directory.CreateDirectory(Path.GetDirectoryName(store + target));
                if (!IOOperation.SaveFileMove(store + file, store + target).IsSuccess) {
                    return file;
                }
                // The local function captures moved, so a move of any one of the three files makes
                // the method return true.
                moved = true;
                return target;
            }
            mA2lFilename = correct(mA2lFilename);
            mHexFilename = correct(mHexFilename);
            mSeedFilename = correct(mSeedFilename);
            return moved;
        }

        /// <summary>
        /// Merges the local calibration into the new program archive's data, as the dataset
        /// manager merges datasets: one data file for the work page and one for the reference
        /// page (temporary files the caller deletes). Empty names when there is no local data to
        /// merge or the merge failed.
        /// </summary>
        private protected void syncDataFileWithLocalData(string newA2LFile, string newDataFile, out string workPageFile, out string refPageFile) {
            // The two merges are independent; one may yield a file while the other yields an empty
            // name.
            workPageFile = mergeLocalData(newA2LFile, newDataFile, DevicePage.WorkPage, "WP");
            refPageFile = mergeLocalData(newA2LFile, newDataFile, DevicePage.RefPage, "RP");
        }

        private string mergeLocalData(string newA2LFile, string newDataFile, DevicePage page, string name) {
            // No valid device data, or no data file in the archive: there is nothing to merge.
            if (!mDeviceMemory.isDataValid() || !File.Exists(newDataFile)) {
                return string.Empty;
            }
            // Merges into a temporary copy with the data file's extension, leaving the extracted
            // file as it is.
            string file = Path.ChangeExtension(ApplicationPaths.GetTemporaryFile(), Path.GetExtension(newDataFile));
            IOOperation.SaveFileCopy(newDataFile, file, true);
            // Takes a snapshot of the device page named WP or RP, stamped with the current time as
            // a binary DateTime.
            var dataset = new DatasetTransfer(Dataset.FromDevice(this, DateTime.Now.ToBinary(), name), page, false);
            if (DatasetManager.MergeCharacteristics(dataset, file, newA2LFile, this).IsSuccess) {
                return file;
            }
            // A failed merge deletes its copy, so only successful results reach the caller.
            IOOperation.SaveFileDelete(file);
            return string.Empty;
        }

        [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "Event Handler")]
        [CoverageExclude]
        public virtual void onChangeProgramArchive(object sender, EventArgs e) {
            // Devices that implement IPPM2DeviceConfiguration use their own selection; all others
            // go through the PST dialog.
            if (this is IPPM2DeviceConfiguration pPM2DeviceConfiguration) {
                pPM2DeviceConfiguration.SelectNewProgramArchive();
            }
            else {
                // When the import manager triggers the change, the option to preserve the dataset
                // is switched off.
                bool allowPreserveDataset = !(sender is ImportManager);
                SelectPstArchive(allowPreserveDataset);
            }
        }


        internal protected void SelectPstArchive(bool allowPreserveDataset = true, bool checkCanOutConsistency = false) {
            // Without a temp drive for extraction, no dialog is shown.
            if (!ApplicationPaths.IsTempDriveAvailable()) {
                return;
            }
            try {
                // Connection attempts are paused for the duration of RunDialog and resumed in
                // finally, even if the dialog throws.
                DisableTryConnect.Set();
                // The EPK of the connected device, or empty when the controller is not a
                // MeasuringDeviceController or reports none.
                string deviceEpk = (GetDeviceController() as MeasuringDeviceController)?.Identification ?? string.Empty;
                DialogUtils.RunDialog(() => new PstSelectionDlg(this, EPK, deviceEpk, allowPreserveDataset), (result, dlg) => {
                    // Cancel or an empty selection changes nothing.
                    if (result != DialogResult.OK || string.IsNullOrEmpty(dlg.ProgramArchive)) {
                        return;
                    }
                    if (allowPreserveDataset && dlg.PreserveDataset) {
                        SaveLastActiveDataset();
                    }
                    // The data path is read from the description that is current before the
                    // change.
                    string dataPath = ECU?.DataPath ?? string.Empty;
                    // setProgramArchive is handed over as a delegate and runs inside
                    // SetNewProgramArchiveWithDialog.
                    SetNewProgramArchiveWithDialog(() => setProgramArchive(dlg.ProgramArchive, dataPath, dlg.MergeCharacteristics, checkCanOutConsistency));
                }, TaskDialog.MainFormHandle);

            }
            finally {
                DisableTryConnect.Reset();
            }
        }

        /// <summary>
        /// the program archive display string
        /// </summary>
        [Print]
        [XmlIgnore]
        [Filter]
        [System.ComponentModel.Category("Ecu properties")]
        [DisplayName("Program archive")]
        [Description("The program archive of the ecu")]
        public string ProgramArchiveNoPath {
            get {
                if (!string.IsNullOrEmpty(mProgramArchive)) {
                    // Shows "None" when no archive is set, for example after an A2L was loaded
                    // directly.
                    return Path.GetFileName(mProgramArchive);
                }
                return "None";
            }
        }

        /// <exclude />
        private protected string ResourceBase => GetType().Name.ToLower();

        #endregion Properties

        #region Remote Methods

        /// <exclude />
        [Browsable(false)]
        public override Core.RemoteFileConfiguration.IRemoteFileService RemoteFileService {
            get {
                // With no address there is no remote service.
                if (string.IsNullOrEmpty(IPAddress)) {
                    return null;
                }
                MS6DeviceDescription.ECU ecu = ECU;
                // With an SSH description each call creates a new SFTP service; otherwise the
                // cached FTP socket is returned.
                if (ecu?.RemoteShell == MS6DeviceDescription.RemoteShellType.SSH) {
                    return new Core.RemoteFileConfiguration.SftpRemoteFileService(IPAddress);
                }
                if (FtpApiSocket == null || FtpApiSocket.Host != IPAddress) {
                    FtpApiSocket?.Dispose();
                    FtpApiSocket = new FTPApiSocket(IPAddress);
                }
                return FtpApiSocket;
            }
        }

        /// <exclude />
        [Browsable(false)]
        public override IRemoteShellService RemoteShellService {
            get {
                if (string.IsNullOrEmpty(IPAddress)) {
                    return null;
                }
                MS6DeviceDescription.ECU ecu = ECU;
                // Creates a new client on every call; anything other than SSH, including a missing
                // description, uses Telnet.
                return ecu?.RemoteShell != MS6DeviceDescription.RemoteShellType.SSH ?
                    new TelnetClient(IPAddress) :
                    new SshRemoteShellService(IPAddress);
            }
        }
        #endregion Remote Methods

        #region Methods

        /// <exclude />
        private protected virtual string PstLockName { get; }
        #endregion Methods

        #region Overrides

        /// <exclude />
        public sealed override string getImageKey() {
            // The key is the lower-case runtime type name followed by the PID name, so an M60
            // device at M60_FL gives "m60M60_FL".
            return ResourceBase + mMsiType.ToString();
        }
        #endregion Overrides

        /// <summary>
        /// Get IP address of discoverable ECU depending on its PID
        /// </summary>
        /// <param name="pid">PID of the ECU</param>
        /// <returns>IP address</returns>
        public static string BuildIpFromPID(DevicePids pid) {
            // Only the eight CHAIN10 PIDs (40 to 47, the discover positions M60_FL to M60_GB) map to
            // an address; anything else throws.
            if (pid < DevicePids.M60_FL || pid > DevicePids.M60_GB) {
                throw new ArgumentOutOfRangeException();
            }

            // The offset from M60_FL sets the last octet: M60_FL gives 211 and M60_GB, the eighth
            // PID, gives 218, appended to the configured subnet.
            int a = 211 + ((int)pid - (int)DevicePids.M60_FL);
            return RcSettings.Default.IXDALINSubnetwork + $".{a}";
        }

        private protected void SetLocation(DevicePids pid) {
            // Same PID: nothing changes.
            if (pid == mMsiType) {
                return;
            }

            // The PID is stored even while deserializing or for devices that are not discoverable;
            // only the address and memory updates are skipped.
            mMsiType = pid;

            if (IsDeserializing || !IsDiscoverable) {
                return;
            }

            // The description's discover entry is asked first; the PID formula is the fallback
            // when it yields no address.
            mIPAddress = ECU?.Discover?.GetIP((byte)mMsiType);
            if (string.IsNullOrEmpty(mIPAddress)) {
                mIPAddress = BuildIpFromPID(pid);
            }

            // Memory segment addresses are converted for the new PID while resources are freed.
            freeResources();
            mDeviceMemory.ConvertSegmentsAddresses((byte)mMsiType);
            recreateResources();

            // Loggers and listeners are told only after the device has been rebuilt.
            getVehicle()?.TellAllPlatformLoggersToUpdateConfigurations();

            changedBoxElementValue(new[] { this });
            configurationChanged();
        }

        /// <summary>
        /// Only M60 and MSI60 devices map to a discover type; any other subclass gets None unless
        /// it overrides this.
        /// </summary>
        internal protected virtual MS6DeviceDescription.DiscoverTypes GetDiscoverType() => this switch {
            M60 => MS6DeviceDescription.DiscoverTypes.M60,
            MSI60 => MS6DeviceDescription.DiscoverTypes.MSI60,
            _ => MS6DeviceDescription.DiscoverTypes.None
        };

        private protected Image GetDiscoverImage(string typeName, string defaultSuffix) {
            // Example: PID M60_FL gives suffix "_fl", so typeName "m60" looks up resource
            // "m60_fl"; a PID name without an underscore uses defaultSuffix. Returns null when the
            // resource is missing or is not an Image.
            var pidStr = mMsiType.ToString().ToLower();
            var i = pidStr.IndexOf('_');
            var suffix = i >= 0 ? pidStr.Substring(i) : defaultSuffix;

            return App.Properties.Resources.ResourceManager.GetObject(typeName + suffix) as Image;
        }

        /// <summary>
        /// Gets Device Configuration with current parameters.
        /// This will update the <see cref="XCPConfiguration"/> IP address to the current IP address.
        /// </summary>
        /// <returns>Device configuration.</returns>
        public override A2L.DeviceConfiguration GetDeviceConfiguration() {
            A2L.DeviceConfiguration config = base.GetDeviceConfiguration();
            // The IP is updated only for an XCP configuration with a parseable address; otherwise
            // the base configuration is returned unchanged.
            if (config is A2L.XCPConfiguration xcpConfig && System.Net.IPAddress.TryParse(mIPAddress, out _)) {
                xcpConfig.IPAddress = mIPAddress;
            }
            return config;
        }

        /// <summary>
        /// Validate the given program archive file.
        /// </summary>
        /// <param name="wnd">Window handle to be used for dialogs</param>
        /// <param name="programArchive">The program archive file used</param>
        /// <param name="checkForUniqueIps"></param>
        /// <returns>Returns with success if validation was successful</returns>
        public override ValidationResult ValidateProgramArchive(IWin32Window wnd, string programArchive, bool checkForUniqueIps = true) {
            // Starts from the subclass options and adds per-call settings, among them the PID and
            // address for the PPM1 unique-IP check.
            var options = MakeValidationOptions() with {
                PstLockName = this.PstLockName,
                WindowHandleToUseForDialogs = wnd,
                CheckForUniqueIPs = checkForUniqueIps,
                DevicePidToUseForPPM1UniqueIPsCheck = (byte)mMsiType,
                IpAddressToUseForPPM1UniqueIPsCheck = mIPAddress
            };

            // A device without a parent is not passed on for PPM validation.
            var deviceBasedToUseForPpmValidation = Parent is null ? null : this;

            var result = Validation.Validate(options, programArchive, deviceBasedToUseForPpmValidation);

            return result;
        }

        private protected override Validation.Options MakeValidationOptions() {
            // The device description inside the archive is ignored and the allowed extensions come
            // from FileUsage; subclasses extend these options with a 'with' copy, as DeviceED350
            // does.
            return new Validation.Options {
                PstLockName = this.PstLockName,
                AllowedFileExtensions = FileUsage,
                ObjectToUseAsErrorSource = this,
                DeviceTypeName = getTypeName(),
                IgnoreDeviceDescription = true,
            };
        }
    }
}
