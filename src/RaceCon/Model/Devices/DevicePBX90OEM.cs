//==============================<Software Description>=========================
//! @file DevicePBX90OEM.cs
//!  Implementation of a device class for the Power Box X90 OEM.
//==============================<Using directives>=============================
using System;
using System.Linq;
using System.Windows.Forms;

namespace RaceCon.Model.Devices
{
    /// <summary>
    /// Data class. Device that represents a Power Box X90 OEM device controller.
    /// </summary>
    public class DevicePBX90OEM : Platform, IPPM2DeviceConfiguration, IDeviceDataExchangeSupport
    {
        #region Constants
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// The default constructor of device.
        /// It is needed for reconstruction from
        /// xml project file.
        /// </summary>
        public DevicePBX90OEM()
        {
        }

        /// <summary>
        /// Device constructor initializing a new device to a definite configuration.
        /// </summary>
        /// <param name="ipAddress"></param>
        /// <param name="ecu"></param>
        /// <param name="ex"></param>
        protected internal DevicePBX90OEM(string ipAddress, PaExtractor ex, RaceCon.Common.MS6DeviceDescription.ECU ecu)
            : base(
                  (DevicePids)ecu.PID,
                  ex.A2LFile, ex.HexFile, null, /* EccFile */ ex.SeedFile, ex.ErrorTextFile, Guid.NewGuid(), ex.PathToStaticFiles)
        {
            // Records the caller's address and takes the display name from the ECU description;
            // measuring goes over UDP from the start.
            mIPAddress = ipAddress;
            mName = ecu.Description;
            mCurrentMeasuringMedia = A2L.MediaTypes.XCPonUDP;
            ECU = ecu;
        }

        #endregion

        #region Device type naming, icons

        /// <summary>
        /// Gets the device type's display name.
        /// </summary>
        /// <returns>Type's name of device as readable string.</returns>
        public static string getDisplayTypeName()
        {
            return App.Properties.Resources.strPBX90Name;
        }

        #endregion

        #region Sub-structures

        #endregion

        #region Public methods

        #endregion Public methods

        #region Private methods

        private protected override string PstLockName => "PBX90A";

        #endregion Private methods

        #region Public members

        #endregion

        internal sealed override ImportResult InitializeBaseConfigurationFromImport(string a2lPoolPath, Box targetBox) { return ImportResult.Ok; }

        #region Type naming, icons

        /// <summary>
        /// Opens the wizard on the owning vehicle; only an OK result applies the first host's
        /// archive, with the merge and preserve choices made in the dialog.
        /// </summary>
        void IPPM2DeviceConfiguration.SelectNewProgramArchive()
        {
            using (var dlg = new GuiLayer.PPM2DeviceWizard(getVehicle(), this))
            {
                if(dlg.ShowDialog(RaceCon.GuiLayer.TaskDialog.MainFormHandle) == DialogResult.OK)
                    SetNewProgramArchiveWithDialog(() => SetNewProgramArchive(dlg.Hosts.First().Pst, dlg.MergeCharacteristics, dlg.PreserveDataset));
            }
        }

        /// <summary>
        /// Gets a list of all context menu items of this device
        /// overriden from device class.
        /// </summary>
        /// <returns>List of all context menu items.</returns>
        [CoverageExclude]
        public override System.Collections.Generic.List<System.Windows.Forms.ToolStripItem> getCMItems(RibbonPageType ribbonView)
        {
            var ret = base.getCMItems(ribbonView);

            // The manager entry is offered when either of the two licences is present, not only
            // the one this device checks in LicenseIssueException.
            if (RaceCon.Common.LicenseVerifier.LicenseProperties.LicensePBX90OEM ||
                RaceCon.Common.LicenseVerifier.LicenseProperties.LicensePBX190)
            {
                ToolStripMenuItem miPBXManager = null;

                // Every insert goes to index 0, so the final order is separator, manager item,
                // separator, separator, then the base items.
                ret.Insert(0, new ToolStripSeparator());
                ret.Insert(0, new ToolStripSeparator());

                miPBXManager = new ToolStripMenuItem(App.Properties.Resources.strPbxManagerName, App.Properties.Resources.pbx, this.OnStartPBXManager);
                miPBXManager.Enabled = true;
                ret.Insert(0, miPBXManager);

                ret.Insert(0, new ToolStripSeparator());
            }

            return ret;
        }

        /// <summary>
        /// Handles the start of the pbx manager.
        /// </summary>
        /// <param name="sender">Sender of the action.</param>
        /// <param name="e">Data container for the action invokation.</param>
        private void OnStartPBXManager(object sender, EventArgs e)
        {
            // Looks the main view up by form name; if no open form has that name or it is not an
            // IMainView, the click does nothing.
            var mainView = Application.OpenForms["MainView"] as RaceCon.GuiLayer.IMainView;
            if (mainView != null)
                mainView.StartPBXManager();
        }

        #endregion Type naming, icons

        public static DevicePBX90OEM createDevice(string ipAddress, RaceCon.Common.MS6DeviceDescription.ECU ecuDef, string srcPath, string targetPath)
        {
            var fileExtractionService = new PaExtractor();
            // Extraction goes into the "\PBX90OEM" subfolder of the target path, and the
            // constructor then reads the file paths from this extractor.
            fileExtractionService.Extract(srcPath, ecuDef.DataPath, targetPath, @"\PBX90OEM", RaceCon.Licensing.FileTypeCategory.Unknown);

            return new DevicePBX90OEM(ipAddress, fileExtractionService, ecuDef)
            {
                ProgramArchive = System.IO.Path.GetFileNameWithoutExtension(srcPath),
            };
        }

        /// <summary>
        /// When no ECU is set, for example straight after XML reconstruction, the type falls back
        /// to UK instead of throwing.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override DevicePids MsiType => ECU != null ? (DevicePids)this.ECU.PID : DevicePids.UK;

        public sealed override void onCreateAndDownloadDataVersion(object sender, System.EventArgs e)
        {
            // Without time master support nothing is downloaded here; the device is only flagged
            // for a later synchronise.
            if (SupportsTimeMaster)
                base.onCreateAndDownloadDataVersion(sender, e);
            else
                mDeviceActions |= DeviceActions.Synchronize;
        }

        /// <summary>
        /// Gets information if a 2.1 archive is required or not.
        /// </summary>
        /// <returns>A boolean value if a 2.1 archive is required or not.</returns>
        public sealed override bool requiresV21Archive() => false;

        /// <summary>
        /// This method sets a new software archive for this device.
        /// Exceptions should be thrown in case of errors.
        /// </summary>
        /// <param name="programArchive">Transport-database-file (.pst)</param>
        /// <param name="dataPath"></param>
        /// <param name="mergeCharacteristics"></param>
        /// <param name="checkCanOutConsistency"></param>
        /// <returns>true, if successful</returns>
        /// <remarks>
        /// Reconfigure the device instance. This updates the
        /// device description and the configuration file. This method is
        /// called for new PPM2 devices during the device creation. It is also
        /// called periodical from the dispatcher for existing device instances
        /// if the A2L path has been changed.
        /// </remarks>
        internal sealed override bool setProgramArchive(string programArchive, string dataPath, bool mergeCharacteristics, bool checkCanOutConsistency)
            => SetNewProgramArchive(programArchive, mergeCharacteristics, false);


        /// <summary>
        /// Adds a CAN device container to this collector box.
        /// </summary>
        public sealed override bool AddDeviceContainer() => false;

        /// <summary>
        /// Setup the can container according to the current configuration, e.g. after A2L rebuild.
        /// </summary>
        protected internal sealed override void SetupCanContainerAfterA2LRebuild() { }

        /// <summary>
        /// Returns the license exception, if license is missing.
        /// </summary>
        protected internal override Exception LicenseIssueException
        {
            get
            {
                if (!RaceCon.Common.LicenseVerifier.LicenseProperties.LicensePBX90OEM)
                    return new Common.RcLicenseException(this, string.Format(App.Properties.Resources.strDeviceLicenseException, getTypeName()));
                return null;
            }
        }

        #region Type naming, icons

        /// <summary>
        /// Gets the device icon.
        /// </summary>
        /// <returns>Image embedded in ressource file.</returns>
        public override System.Drawing.Image getImageSmall2D()
        {
            return global::App.Properties.Resources.PBX90_16x16;
        }

        /// <summary>
        /// Gets the small 3D device icon.
        /// </summary>
        /// <returns>Image embedded in ressource file.</returns>
        public override System.Drawing.Image getImageSmall3D()
        {
            return global::App.Properties.Resources.PBX90_48x48_3D;
        }

        /// <summary>
        /// Gets the big 2D icon.
        /// </summary>
        /// <returns>Image embedded in ressource file.</returns>
        public override System.Drawing.Image getImageDevice2D()
        {
            return global::App.Properties.Resources.PBX90_48x48;
        }

        /// <summary>
        /// Gets the large device icon for ribbon controls.
        /// </summary>
        /// <returns>Image embedded in ressource file.</returns>
        public override System.Drawing.Image getImageRibbonLarge()
        {
            return App.Properties.Resources.PBX90_32x32_3D;
        }
        #endregion

        /// <summary>
        /// Check if PEP is supported.
        /// </summary>
        /// <returns>If PEP is supported.</returns>
        public sealed override bool isPepSupported()
        {
            // Throws if ECU is null, so this may only be called once an ECU description has been
            // assigned.
            return ECU.PepAuthEnabled == RaceCon.Common.ECC.BoolType.Yes;
        }

        private protected override Core.ProgramArchive.Validation.Options MakeValidationOptions()
        {
            var vehicle = getParent<Vehicles.Vehicle>();
            // Copies the base options with the record "with" syntax; a missing A2L fails
            // validation, a missing HEX does not, and UDP IPs are checked only when the device
            // sits under a vehicle.
            return base.MakeValidationOptions() with
            {
                FailIfHexFileIsMissing = false,
                IgnoreDeviceDescription = false,
                ValidateA2L = true,
                ValidateTpl = false,
                FailIfA2LFileIsMissing = true,
                FailIfEccFileIsMissing = false,
                ValidateEccFile = false,
                ValidateXCP_ON_UDP_IPs = vehicle != null,
            };
        }

        /// <summary>
        /// Returns no characteristics for merging, so callers must accept a null sequence.
        /// </summary>
        private protected sealed override System.Collections.Generic.IEnumerable<Signals.Characteristic> MergeCharacteristics() => null;

        public override Core.FirmwareUpdate.IFirmwareUpdateService FirmwareUpdateService =>
                               new Core.FirmwareUpdate.FileAndShellUpdateService(
                                   this,
                                   res => SetNewProgramArchive(IPAddress, ECU, res.PstFile, res.MergeCharacteristics, res.PreserveDataset));

        private protected sealed override string getECCFileName() => null;

        private protected sealed override bool activateDataset(Dataset dataSet) => base.activateDataset(dataSet);

        private bool PrepareAndSetNewProgramArchive(string pstFile, bool mergeCharacteristics, bool preserveDataset)
        {
            string programArchiveAsTempFolder = string.Empty;
            try
            {
                // The archive is unpacked into a temporary folder just to read its device
                // description; an invalid result or one without a description is logged and
                // returns false.
                var copyResult = PaExtractor.CopyProgramArchiveToTempFolder(pstFile, out programArchiveAsTempFolder, FileUsage, null);
                if (!copyResult.IsValid || copyResult.DeviceDescription == null)
                {
                    Common.RcLogger.Error(this, copyResult.Message);
                    return false;
                }

                var deviceDesc = copyResult.DeviceDescription;
                // Only the first device in the description is used, together with the host IP the
                // archive declares.
                return SetNewProgramArchive(deviceDesc.HostIP, deviceDesc.Devices[0], pstFile, mergeCharacteristics, preserveDataset);
            }
            catch (Exception e)
            {
                Common.RcLogger.Error(this, @"Failed to set a new program archive to """ + mName + @"""", e);
                return false;
            }
            finally
            {
                // Runs on every path, including early returns and exceptions; it is given an empty
                // string when the copy failed before a folder was created.
                PaExtractor.DeleteTempProgramArchive(programArchiveAsTempFolder);
            }
        }

        void IPPM2DeviceConfiguration.SetIPAddress(string ipAddress) => SetValue(ref mIPAddress, ipAddress, false);

        public bool SetNewProgramArchive(string pstFile, bool mergeCharacteristics, bool preserveDataset) =>
            this.PrepareAndSetNewProgramArchive(pstFile, mergeCharacteristics, preserveDataset);

        /// <summary>
        ///  Do the initialization from program archive download
        /// </summary>
        /// <param name="pstFile">Name of the program archive. This is normally a pstx file, but just to be sure we support also ZIP files.</param>
        public bool SetNewProgramArchive(
            string hostIP,
            Common.MS6DeviceDescription.ECU ecuDef,
            string pstFile,
            bool mergeCharacteristics,
            bool preserveDataset)
        {
            // Reconfigures the device from an archive: extract, optionally merge data, reload A2L
            // and data pages, then refresh seed, fault memory, status block and static files.
            Common.RcLogger.DebugFormat(this, "> {0}: setProgramArchive from {1} (merge:{2})", this, pstFile, mergeCharacteristics);
            // The last active dataset is saved before anything is replaced, so it can be restored
            // afterwards.
            if (preserveDataset)
                this.SaveLastActiveDataset(null);

            mIPAddress = hostIP;
            this.ECU = ecuDef;

            string curEeprom = string.Empty;
            string newEeprom = string.Empty;
            PaExtractor paExtract = new PaExtractor();

            // Resources are rebuilt in finally only when an A2L was already loaded; a first setup
            // has nothing to recreate.
            bool resetTaskBuffer = !string.IsNullOrEmpty(this.A2LFile);

            try
            {
                // extract new A2L and HEX file
                var extractionResult = paExtract.Extract(pstFile, ecuDef.DataPath, FileUsage);
                if (!extractionResult.IsValid)
                {
                    MessageModel.AddLogMessage(LogLevel.Error, string.Format(App.Properties.Resources.strExtractPstError, extractionResult.Message));
                    return false;
                }

                if (mergeCharacteristics)
                    syncDataFileWithLocalData(paExtract.A2LFile, paExtract.HexFile, out curEeprom, out newEeprom);

                freeResources();

                // A TPL file takes precedence over the A2L when the archive contains one.
                this.A2LFile = string.IsNullOrEmpty(paExtract.TplFile) ? paExtract.A2LFile : paExtract.TplFile;

                if (!string.IsNullOrEmpty(curEeprom))
                {
                    // If the merged EEPROM file differs from the current one, the current data
                    // goes to the working page and the new data to the EEPROM page; if they match,
                    // one file fills all pages.
                    if (curEeprom != newEeprom)
                    {
                        importFromDataFile(curEeprom, RaceCon.FunctionLayer.BoxModel.DevicePage.WORKING, false);
                        importFromDataFile(newEeprom, RaceCon.FunctionLayer.BoxModel.DevicePage.EEPROM, false);
                    }
                    else
                        importFromDataFile(curEeprom, RaceCon.FunctionLayer.BoxModel.DevicePage.ALL, false);
                }
                else if (!string.IsNullOrEmpty(paExtract.HexFile))
                    importFromDataFile(paExtract.HexFile, RaceCon.FunctionLayer.BoxModel.DevicePage.ALL, false);

                // Cleared first so that an archive without a seed file leaves no stale seed from
                // the previous archive.
                mSeedFilename = string.Empty;
                if (!string.IsNullOrEmpty(paExtract.SeedFile))
                {
                    mSeedFilename = copyFileToLocalStore(paExtract.SeedFile);
                }

                InitFaultMemInfo(paExtract.ErrorTextFile);
                setStatusBlockIniFile(paExtract.IniFile);

                // Update Program Archive
                ProgramArchive = System.IO.Path.GetFileNameWithoutExtension(pstFile);

                UpdateStaticFilesFromProgramArchive(paExtract);

                return true;
            }
            catch (Exception Ex)
            {
                Common.RcLogger.Fatal(this, "caught exception:", Ex);
                return false;
            }
            finally
            {
                if (!string.IsNullOrEmpty(paExtract.A2LFile))
                {
                    // The extracted A2L's folder is a temporary location and is deleted even on
                    // failure, with up to 3 attempts. This is why data is copied or imported
                    // before it.
                    Common.IOOperation.SaveDirectoryDelete(Common.IOOperation.GetDirectoryName(paExtract.A2LFile), 3);
                }

                if (resetTaskBuffer)
                {
                    // This runs after a failed extraction as well, so a device that had an A2L
                    // gets its resources back on every path.
                    recreateResources();
                }
                Common.RcLogger.DebugFormat(this, "< {0}: setProgramArchive", this);
            }
        }

        public override T Accept<T>(IImportVisitor<T> visitor) => visitor.Visit(this);

        #region Characteristic configuration service
        [System.ComponentModel.Browsable(false)]
        public override Core.CharacteristicConfigurationService.ICharacteristicConfigurationService CharacteristicConfigurationService =>
            new PBXCharacteristicConfigurationService(this);

        sealed class PBXCharacteristicConfigurationService : Core.CharacteristicConfigurationService.PlatformCharacteristicConfigurationService
        {
            public PBXCharacteristicConfigurationService(Platform device) : base(device) { }

            public override bool createConfiguration(out bool downloadWillFormatPartition, bool onlyForChecksums = true)
            {
                downloadWillFormatPartition = false;
                // Nothing is generated here: it always reports success and never formats a
                // partition.
                return true;
            }
        }
        #endregion

        #region DeviceSyncService
        [System.ComponentModel.Browsable(false)]
        public override Core.ConfigSyncChecker.IDeviceSyncService DeviceSyncService => new PBXSynchronization(this);

        sealed class PBXSynchronization : Synchronization.PlatformSynchronization<DevicePBX90OEM>
        {
            public PBXSynchronization(DevicePBX90OEM device) : base(device) { }

            public override RaceCon.Model.Devices.Device.ConfigurationState SynchronizeWithDevice()
            {
                var ecuSyncResult = new RaceCon.Model.Devices.Synchronization.EcuSynchronization(Device).SynchronizeWithDevice();
                // ECU synchronisation always runs first; the platform synchronisation runs only
                // for time master devices whose ECU result is Ok. Otherwise the ECU result is
                // returned.
                if (Device.SupportsTimeMaster && ecuSyncResult == RaceCon.Model.Devices.Device.ConfigurationState.Ok)
                    return base.SynchronizeWithDevice();
                return ecuSyncResult;
            }
        }
        #endregion

        #region Remote config file builder
        private protected override Core.RemoteFileConfiguration.IConfigurationFileBuilder LegacyConfigurationFileBuilder => new PBXConfigurationFileBuilder(this);

        sealed class PBXConfigurationFileBuilder : Core.RemoteFileConfiguration.PlatformConfigurationFileBuilder<DevicePBX90OEM>
        {
            public PBXConfigurationFileBuilder(DevicePBX90OEM device) : base(device) { }

            public sealed override void BuildConfig(System.Collections.Generic.List<Core.RemoteFileConfiguration.IConfigurationFileBuilder.LocationInfo> files, bool onlyForChecksums = true)
            {
                base.BuildConfig(files, onlyForChecksums);
                // Time master configuration files are appended after the platform files, in the
                // same list.
                BuildTimeMasterConfiguration(files, onlyForChecksums);
            }
        }
        #endregion
    }
}
