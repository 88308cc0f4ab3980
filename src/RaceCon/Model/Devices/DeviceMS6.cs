using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;
using RaceCon.Core.FirmwareUpdate;
using RaceCon.Core.ProgramArchive;
using static RaceCon.Core.ProgramArchive.Validation;
using RaceCon.Licensing;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;
using RaceCon.Common;
using static RaceCon.Common.ECC;
using RaceCon.GuiLayer;
using RaceCon.FunctionLayer.BoxModel;

namespace RaceCon.Model.Devices
{
    /// <summary>
    /// Defines the <see cref="DeviceMS6" />
    /// </summary>
    public class DeviceMS6 : DeviceMS5x, IPPM2DeviceConfiguration
    {
        /// <summary>
        /// Subfolder under the expanded-files path into which MS6 archives are extracted.
        /// </summary>
        internal const string strMS6Path = @"\MS6";

        /// <summary>
        /// The getDisplayTypeName
        /// </summary>
        /// <returns>The <see cref="string" /></returns>
        public static string getDisplayTypeName()
        {
            return App.Properties.Resources.strMS6Name;
        }

        /// <summary>
        /// The CreateDevicePart
        /// </summary>
        /// <param name="hostIP">The hostIP<see cref="string" /></param>
        /// <param name="ecuDef">The ecuDef<see cref="RaceCon.Common.MS6DeviceDescription.ECU" /></param>
        /// <param name="pstFile">The pstFile<see cref="string" /></param>
        /// <param name="devicePartGuid">The devicePartGuid<see cref="Guid" /></param>
        /// <param name="outingCtr">The outingCtr<see cref="OutingCounterModes" /></param>
        /// <returns>The <see cref="EcuArchiveBased" /></returns>
        public static EcuArchiveBased CreateDevicePart(string hostIP, MS6DeviceDescription.ECU ecuDef, string pstFile, Guid devicePartGuid, OutingCounterModes outingCtr = OutingCounterModes.RaceTrack)
        {
            // ECU and DL parts are extracted and built here, and DLP parts are built by the logger
            // class. Any other device type returns null, which callers must handle.
            var exPath = ((Box)BoxElement.mBox).ExpandedFilesPath;
            var archiveName = Path.GetFileNameWithoutExtension(pstFile);
            EcuArchiveBased deviceMS6 = null;
            switch (ecuDef.DeviceType)
            {
                case MS6DeviceDescription.DEVICETYPE.ECU:
                case MS6DeviceDescription.DEVICETYPE.DL:
                    var archiveExtractor = new PaExtractor();
                    archiveExtractor.Extract(pstFile, ecuDef.DataPath, exPath, strMS6Path, FileTypeCategory.MS6);

                    deviceMS6 = new DeviceMS6((DevicePids) ecuDef.PID, ecuDef, hostIP, archiveExtractor, devicePartGuid) { ProgramArchive = archiveName};
                    break;
                case MS6DeviceDescription.DEVICETYPE.DLP:
                    deviceMS6 = PlatformLoggerMS6.createDLPMS6(hostIP, (MS6DeviceDescription.DLP) ecuDef, pstFile, exPath, outingCtr, devicePartGuid);
                    deviceMS6.ProgramArchive = archiveName;
                    break;
            }
            return deviceMS6;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceMS6" /> class.
        /// </summary>
        public DeviceMS6()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceMS6" /> class.
        /// </summary>
        /// <param name="pid">The pid<see cref="DevicePids" /></param>
        /// <param name="ecuDef">The ecuDef<see cref="RaceCon.Common.MS6DeviceDescription.ECU" /></param>
        /// <param name="ipAddress">The ipAddress<see cref="string" /></param>
        /// <param name="ex">The ex<see cref="PaExtractor" /></param>
        /// <param name="devicePartGuid">The devicePartGuid<see cref="Guid" /></param>
        protected internal DeviceMS6(DevicePids pid, MS6DeviceDescription.ECU ecuDef, string ipAddress, PaExtractor ex, Guid devicePartGuid)
            : base(pid, ipAddress, ecuDef.Description, ex.A2LFile, ex.HexFile, ex.SeedFile, ex.IniFile, ex.ErrorTextFile, devicePartGuid)
        {
            ECU = ecuDef;
        }

        private protected override string PstLockName => "MS6A";

        /// <summary>
        /// The SetIPAddress
        /// </summary>
        /// <param name="ipAddress">The ipAddress<see cref="string" /></param>
        void IPPM2DeviceConfiguration.SetIPAddress(string ipAddress)
        {
            // Writes the field, not the IPAddress property, so a part does not pass the address on
            // again to other parts.
            mIPAddress = ipAddress;
            changedBoxElementValue(this);
        }

        /// <summary>
        /// The SelectNewProgramArchive
        /// </summary>
        public virtual void SelectNewProgramArchive()
        {
            using (var dlg = new MS6Wizard(this))
            {
                if (dlg.ShowDialog(TaskDialog.MainFormHandle) == DialogResult.OK)
                {
                    SetNewProgramArchiveWithDialog(
                        () => SetNewProgramArchive(dlg.ProgramArchive, dlg.MergeCharacteristics, dlg.PreserveDataset));

                    // Remove MS6 related inchannels
                    if (dlg.RemoveLapTrigger)
                    {
                        var vhc = getVehicle();
                        var lapTrigger = vhc.getDirectBoxElement<LapTrigger>();
                        if (lapTrigger != null)
                            vhc.removeBoxElement(lapTrigger);
                    }
                }
            }
        }

        /// <summary>
        /// The SetNewProgramArchive
        /// </summary>
        /// <param name="pstFile">The pstFile<see cref="string" /></param>
        /// <param name="mergeCharacteristics">The mergeCharacteristics<see cref="bool" /></param>
        /// <param name="preserveDataset">The preserveDataset<see cref="bool" /></param>
        /// <returns>The <see cref="bool" /></returns>
        public bool SetNewProgramArchive(string pstFile, bool mergeCharacteristics, bool preserveDataset)
        {
            return PrepareAndSetNewProgramArchive(pstFile, mergeCharacteristics, preserveDataset);
        }

        /// <summary>
        /// The SetNewProgramArchive
        /// </summary>
        /// <param name="hostIP">The hostIP<see cref="string" /></param>
        /// <param name="ecuDef">The ecuDef<see cref="RaceCon.Common.MS6DeviceDescription.ECU" /></param>
        /// <param name="pstFile">The pstFile<see cref="string" /></param>
        /// <param name="mergeCharacteristics">The mergeCharacteristics<see cref="bool" /></param>
        /// <param name="preserveDataset">The preserveDataset<see cref="bool" /></param>
        /// <returns>The <see cref="bool" /></returns>
        public bool SetNewProgramArchive(string hostIP, MS6DeviceDescription.ECU ecuDef, string pstFile, bool mergeCharacteristics, bool preserveDataset)
        {
            RcLogger.Debug(this, $"> {this}: setProgramArchive from {pstFile} (merge:{mergeCharacteristics})");

            // The active dataset is saved before the ECU definition and files are replaced.
            if (preserveDataset)
                SaveLastActiveDataset(null);

            mIPAddress = hostIP;
            ECU = ecuDef;

            var mergedHexFilename = string.Empty;
            var mergedA2LFilename = string.Empty;
            var extractor = new PaExtractor();
            // Records whether an A2L was set before the change; it decides below whether resources
            // are recreated, even after a failure.
            var hasId = !string.IsNullOrEmpty(A2LFile);
            try
            {
                var validationResult = extractor.Extract(pstFile, ecuDef.DataPath, FileUsage);
                if (!validationResult.IsValid)
                {
                    MessageModel.AddLogMessage(LogLevel.Error, string.Format(App.Properties.Resources.strExtractPstError, validationResult.Message));
                    return false;
                }

                // Merging has to run before freeResources, because it combines the new files with
                // the current local data.
                if (mergeCharacteristics)
                    syncDataFileWithLocalData(extractor.A2LFile, extractor.HexFile, out mergedHexFilename, out mergedA2LFilename);

                freeResources();
                // A template file, when the archive has one, takes precedence over the plain A2L
                // file.
                A2LFile = string.IsNullOrEmpty(extractor.TplFile) ? extractor.A2LFile : extractor.TplFile;
                if (!string.IsNullOrEmpty(mergedHexFilename))
                {
                    // Two different merged files are loaded into separate ECU and EEPROM pages;
                    // one shared file is loaded as a unified image.
                    if (mergedHexFilename != mergedA2LFilename)
                    {
                        importFromDataFile(mergedHexFilename, DevicePage.ECU_MEMORY, false);
                        importFromDataFile(mergedA2LFilename, DevicePage.EEPROM, false);
                    }
                    else
                    {
                        importFromDataFile(mergedHexFilename, DevicePage.UNIFIED, false);
                    }
                }
                else if (!string.IsNullOrEmpty(extractor.HexFile))
                {
                    importFromDataFile(extractor.HexFile, DevicePage.UNIFIED, false);
                }

                // Cleared first so no seed file from the previous archive survives when the new
                // one has none.
                mSeedFilename = string.Empty;
                if (!string.IsNullOrEmpty(extractor.SeedFile))
                    mSeedFilename = copyFileToLocalStore(extractor.SeedFile);
                InitFaultMemInfo(extractor.ErrorTextFile);
                setStatusBlockIniFile(extractor.IniFile);

                // remember current archive name
                ProgramArchive = Path.GetFileNameWithoutExtension(pstFile);
                return true;
            }
            catch (Exception e)
            {
                RcLogger.Fatal(this, "caught exception:", e);
                return false;
            }
            finally
            {
                // The extraction folder is deleted on every path, including validation failure and
                // exceptions.
                if (!string.IsNullOrEmpty(extractor.A2LFile))
                    IOOperation.SaveDirectoryDelete(IOOperation.GetDirectoryName(extractor.A2LFile));
                if (hasId)
                    // in case of wizard for firmware update we must recreate resources,
                    // because the was is opend manually
                    recreateResources();
                RcLogger.Debug(this, $"< {this}: setProgramArchive");
            }
        }

        /// <see cref="BoxElement.SortLevel" />
        [XmlIgnore]
        [Browsable(false)]
        public override int SortLevel
        {
            get
            {
                // Gives 3021.
                var firstMS6 = 3020;
                // MS6 only
                return firstMS6 + 1;
            }
        }

        /// <see cref="EcuArchiveBased.IPAddress" />
        public override string IPAddress
        {
            set
            {
                // While deserializing, only the field is set, with no propagation to device parts.
                if (BoxElement.IsDeserializing)
                {
                    mIPAddress = value;
                    return;
                }

                // cdST534821 - set PPM IP of all device parts as well
                base.IPAddress = value;
                // Every device part except for DeviceVCU gets the same address. All(...) with a
                // constant true is used only to visit each part.
                if (!(this is DeviceVCU))
                {
                    GetDeviceParts(true).All(x =>
                    {
                        ((IPPM2DeviceConfiguration) x).SetIPAddress(value);
                        return true;
                    });
                }
            }
        }

        /// <see cref="EcuArchiveBased.MsiType" />
        [Browsable(false)]
        public override DevicePids MsiType
        {
            // returns the DevicePids enum with (PID_DL_400 | pidXXX  | PID_ECL)
            get { return IsDiscoverable ? mMsiType : (DevicePids) ECU.PID; }
            set { SetLocation(value); }
        }

        /// <summary>
        /// Checks if device has a valid license
        /// </summary>
        protected internal override Exception LicenseIssueException
        {
            get
            {
                // Null means the license allows MS6 devices.
                if (!LicenseVerifier.LicenseProperties.LicenseMS6)
                    return new RcLicenseException(this, string.Format(App.Properties.Resources.strDeviceLicenseException, getTypeName()));
                return null;
            }
        }

        /// <summary>
        /// Checks if the active device has limited measurement support
        /// </summary>
        /// <returns></returns>
        public override bool isEngineController()
        {
            return MS6DeviceDescription.DEVICETYPE.ECU == ECU.DeviceType;
        }

        /// <summary>
        /// The getHexId
        /// </summary>
        /// <returns>The <see cref="HexIds" /></returns>
        public override HexIds getHexId()
        {
            return (HexIds) ECU.ECU_TYPE;
        }

        protected internal override string getDeviceDescriptionPath()
        {
            return Path.Combine(@"\DeviceDescriptions\MS6", ECU.DataPath);
        }

        /// <summary>
        /// Adds the CmdRemoveNode for each VehicleMeasurementSource
        /// and all DeviceParts related to this DeviceMS6 to the commandList
        /// </summary>
        /// <param name="commandList"></param>
        /// <param name="selectedElements"></param>
        public sealed override void addCommandsOnDelete(List<ICmd> commandList, BoxElement.BoxElementList selectedElements)
        {
            // Measurement sources configured by this device are removed from the vehicle. Then
            // each device part is added to the selection before it is processed, so no part is
            // processed twice.
            var vehicle = getVehicle();
            // remove all device oriented signal calculations from this device in the existing configuration
            // Existing == last write
            // They are not needed to be removed in the new configuration.
            var vmsrcList = vehicle.getDirectBoxElementList<VehicleMeasurementSource>().Where(x => x.ConfigDevice == this);
            foreach (var vmsrc in vmsrcList)
                commandList.Add(new CmdRemoveNode(vmsrc, vmsrc.Parent, false));

            // Add related DeviceParts
            base.addCommandsOnDelete(commandList, selectedElements);
            foreach (var dev in GetDeviceParts(true))
            {
                if (!selectedElements.Contains(dev))
                {
                    selectedElements.Add(dev);
                    dev.addCommandsOnDelete(commandList, selectedElements);
                }
            }
        }

        private protected override Options MakeValidationOptions()
        {
            // MS6 archives must carry a device description and a template file, and their A2L must
            // declare the ECU type "MS6".
            return base.MakeValidationOptions() with
            {
                IgnoreDeviceDescription = false,
                FailIfTplFileIsMissing = true,
                SupportedA2LEcuTypes = new List<string>(1) { "MS6" }
            };
        }

        /// <summary>
        /// The isPepSupported
        /// </summary>
        /// <returns>The <see cref="bool" /></returns>
        public sealed override bool isPepSupported() { return (ECU.PepAuthEnabled == BoolType.True); }

        /// <summary>
        /// A new update service is created on each access; on completion it applies the chosen
        /// archive through SetNewProgramArchive.
        /// </summary>
        public override IFirmwareUpdateService FirmwareUpdateService => new FileAndShellUpdateService
            (this, res => SetNewProgramArchive(res.PstFile, res.MergeCharacteristics, res.PreserveDataset));

        private protected sealed override Dictionary<string, double> GetDefaultSystemConstants() { return new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase); }

        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            // CorrectFileLocation is called before the base check so it always runs; its result is
            // combined with the base result.
            var locationChanged = CorrectFileLocation(calledFromImport, ECU.DataPath);
            if (base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport) || locationChanged)
                return true;

            return false;
        }

        /// <summary>
        /// This routine extracts the given pst file and sets it as new program archive. Unwanted device parts will be removed,
        /// missing ones will be created. Devices that already exist will be modified if possible.
        /// </summary>
        /// <param name="pstFile">The program archive file</param>
        /// <returns>TRUE if successful</returns>
        protected virtual bool PrepareAndSetNewProgramArchive(string pstFile, bool mergeCharacteristics, bool preserveDataset)
        {
            var programArchiveRootPath = string.Empty;
            try
            {
                // first you must extract the archive, to be able to read the description.xml
                var extractorResult = PaExtractor.CopyProgramArchiveToTempFolder(pstFile, out programArchiveRootPath, FileUsage);
                if (!extractorResult.IsValid || extractorResult.DeviceDescription is null)
                {
                    RcLogger.Error(this, extractorResult.Message);
                    return false;
                }

                var devDesc = extractorResult.DeviceDescription;
                var vehicle = getVehicle();
                var myDeviceParts = GetDeviceParts(false);
                // Parts whose data path no longer appears in the new description are removed.
                var unwantedDevices = myDeviceParts.Where(x => devDesc.Devices.FirstOrDefault(y => y.DataPath == x.ECU.DataPath) == null);
                foreach (var device in unwantedDevices)
                {
                    removeBoxElement(device);
                    device?.Dispose();
                    // If a removed part was the system logger, another time master is chosen; this
                    // gives null when none is left.
                    if (device.Equals(vehicle.SystemLogger))
                        vehicle.SystemLogger = vehicle.GetAvailableTimeMasters(true).FirstOrDefault(d => !d.Equals(device));
                }

                // get describe devices
                foreach (var exDevice in devDesc.Devices)
                {
                    var existingDevice = myDeviceParts.FirstOrDefault(x => x.ECU.DataPath == exDevice.DataPath) as IPPM2DeviceConfiguration;
                    // An existing part with the same data path is updated in place. If there is no
                    // such part, or its update returns false, a new part is created instead.
                    if (existingDevice?.SetNewProgramArchive(mIPAddress, exDevice, pstFile, mergeCharacteristics, preserveDataset) == true)
                        ((EcuArchiveBased) existingDevice).ProgramArchive = Path.GetFileNameWithoutExtension(pstFile);
                    else
                    {
                        // New parts are built from the original PST file and take the host IP
                        // from the device description.
                        var addDevice = CreateDevicePart(devDesc.HostIP, exDevice, pstFile, DevicePartGuid);
                        if (addDevice is null)
                        {
                            RcLogger.Warn(this, $"Unable to create the device part \"{exDevice.DataPath}\", defined in the device description.");
                            continue;
                        }

                        // adding the new part of the ECU. It will be hooked into the same vehicle and platform as this MS6.
                        vehicle.AddBoxElement(addDevice, false);
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                RcLogger.Error(this, "Failed to set a new program archive to \"" + mName + "\"",  e);
                return false;
            }
            finally
            {
                // The temporary copy is deleted on every path; the path is still empty if copying
                // threw.
                PaExtractor.DeleteTempProgramArchive(programArchiveRootPath);
            }
        }

        protected internal sealed override MS6DeviceDescription.DiscoverTypes GetDiscoverType()
        {
            // Gives 0 when the description has no discover entry.
            return ECU.Discover?.groupname ?? 0;
        }

        /// <see cref="BoxElement.Accept{T}(IImportVisitor{T})" />
        public override T Accept<T>(IImportVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
