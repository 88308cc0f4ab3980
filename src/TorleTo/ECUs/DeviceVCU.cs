using System;
using System.IO;
using App.Properties;

using TorleTo.Logger;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;
using System.ComponentModel;

using Common.Logging;
using Ionic.Zip;
using RaceCon.Common;
using static RaceCon.Common.ECC;
using static RaceCon.Common.MS6DeviceDescription;
using RaceCon.FunctionLayer;
using RaceCon.GuiLayer;
using RaceCon.Licensing;
using RaceCon.Model;
using RaceCon.Model.Devices;
using System.Linq;
using System.Windows.Forms;
using RaceCon.Model.CalibrationManagement;

namespace TorleTo.ECUs
{
    /// <summary>
    /// VCU variant of the PPM2-based device. It differs from its base in licence check, archive
    /// extraction path, image set and how it decides whether it is an additional device.
    /// </summary>
    public sealed class DeviceVCU : DeviceMS24PPM2
    {
        #region static members

        /// <summary>
        /// Return the display type name
        /// </summary>
        /// <returns>Returns the type name of the device.</returns>
        new public static string getDisplayTypeName()
        {
            return Resources.strVCUName;
        }

        /// <summary>
        /// Create a VCU device from the program archive and the given ip address
        /// </summary>
        public static DeviceVCU CreateDeviceVCU(string ipAddress, ECU ecuDef, string srcPath, string targetPath, Guid devicePartGuid)
        {
            // Extraction must finish before the constructor runs, because the device is built from
            // the file paths the extractor has just resolved.
            PaExtractor Extractor = new PaExtractor();
            FileUsageType mFileUsage = PaExtractor.GetFileUsageForDevice(typeof(DeviceVCU));
            // Files land under the VCU-specific subfolder of the target path, selected by the data
            // path of this ECU definition.
            Extractor.Extract(srcPath, ecuDef.DataPath, targetPath, RcSettings.Default.strDeviceVCUPath, mFileUsage);
            DeviceVCU newDev = new DeviceVCU(ipAddress, Extractor.A2LFile, Extractor.HexFile, Extractor.SeedFile, Extractor.IniFile, Extractor.ErrorTextFile, ecuDef, devicePartGuid);
            return newDev;
        }

        /// <summary>
        /// Builds the part that matches the ECU definition's device type. Any other device type
        /// returns null, so callers must handle a null result.
        /// </summary>
        public static Ecu CreateDevicePart(string hostIP, ECU ecuDef, string pstFile, Guid devicePartGuid, OutingCounterModes outingCtr = OutingCounterModes.RaceTrack)
        {
            Ecu devPart = null;
            switch (ecuDef.DeviceType)
            {
                case DEVICETYPE.VehicleControlUnit:
                case DEVICETYPE.AdditionalVehicleControlUnit:
                    // Main and additional VCUs are both built as DeviceVCU. The archive name is
                    // stored without its extension, so "abc.pst" is stored as "abc".
                    devPart = CreateDeviceVCU(hostIP, ecuDef, pstFile, BoxElement.mBox.ExpandedFilesPath, devicePartGuid);
                    if (devPart != null)
                    {
                        (devPart as EcuArchiveBased).ProgramArchive = Path.GetFileNameWithoutExtension(pstFile);
                    }
                    break;
                // The platform logger needs the definition as DLP. The cast throws if the
                // definition for this device type is of a different class.
                case DEVICETYPE.PlatformLoggerVCU:
                    devPart = PlatformLoggerVCU.CreatePlatformLoggerVCU(hostIP, (DLP)ecuDef, pstFile, BoxElement.mBox.ExpandedFilesPath, outingCtr, devicePartGuid) as PlatformLoggerVCU;
                    if (devPart != null)
                    {
                        (devPart as PlatformLoggerVCU).ProgramArchive = Path.GetFileNameWithoutExtension(pstFile);
                    }
                    break;

            }
            return devPart;
        }

        /// <summary>
        /// Lists the ECU type names accepted in an A2L file for this device. Currently only "VCU"
        /// is accepted.
        /// </summary>
        internal static List<string> getSupportedA2LECUTypes()
        {
            return new List<string>(new string[] {
                                                    "VCU",
                });
        }
        #endregion

        #region ctor
        /// <summary>
        /// Creater a new device in box
        /// </summary>
        public DeviceVCU()
            : base()
        {
        }
        /// <summary>
        /// Creater a new device in box with the given ip address
        /// </summary>
        /// <param name="ipAddress">ip address of the device</param>
        public DeviceVCU(string ipAddress, string a2lFilename, string hexFilename, string seedFilename, string iniFile, string errorTextFile, ECU ecuDef, Guid devicePartGuid)
            : base(ipAddress, a2lFilename, hexFilename, seedFilename, iniFile, errorTextFile, ecuDef, devicePartGuid)
        {
        }
        #endregion

        #region properties   
        [XmlIgnore]
        [Browsable(false)]
        public override int SortLevel
        {
            get
            {
                // The tree view sorts elements by this value.
                return 3031;
            }
        }

        /// <summary>
        /// This name is used when locking the program archive for this device type.
        /// </summary>
        public override string PstLockName
        {
            get
            {
                return "VCU";
            }
        }

        /// <summary>
        /// Overrides the default license issue exception provider.
        /// </summary>
        protected override Exception LicenseIssueException
        {
            get
            {
                // A master licence overrides the VCU licence. Null means there is no licence
                // issue.
                if (LicenseVerifier.LicenseProperties.IsMasterLicense)
                {
                    return null;
                }
                // Without the VCU licence an exception is returned rather than thrown, and the
                // caller decides what to do with it.
                if (!LicenseVerifier.LicenseProperties.LicenseVCU)
                {
                    return new LicenseException(this, string.Format(Resources.strDeviceLicenseException, getTypeName()));
                }
                return null;
            }
        }
        #endregion

        #region methods

        public override bool isEngineController()
        {
            // Only the main VCU counts as engine controller. Additional VCUs and platform loggers
            // do not.
            return ECU.DeviceType == DEVICETYPE.VehicleControlUnit;
        }
        
        /// <summary>
        /// VCU archives are not required to describe an engine-ECU part.
        /// </summary>
        protected override bool IsEngECUPartInDeviceDescriptionRequired()
        {
            return false;
        }       

        #region rcIBox

        /// <summary>
        /// Return the small image for the 2D view in object tree with dimension 16x16
        /// </summary>
        /// <returns>Returns the type specific image</returns>
        public override Image getImageSmall2D()
        {
            return Resources.ms24_16;
        }

        /// <summary>
        /// Return the small image for the 3D view in object tree with dimension 48x48
        /// </summary>
        /// <returns>Returns the type specific image</returns>
        public override Image getImageSmall3D()
        {
            return Resources.ms24_48;
        }

        /// <summary>
        /// Return the image for the 3D view in object tree with dimension 233x24
        /// </summary>
        /// <returns>Returns the type specific image</returns>
        public override Image getImageDevice3D()
        {
            return Resources.ms24_hdr;
        }

        /// <summary>
        /// Return the image for the 2D view in object tree with dimension 233x24
        /// </summary>
        /// <returns>Returns the type specific image</returns>
        public override Image getImageDevice2D()
        {
            return Resources.ms24_48x48;
        }

        public override Image getImageRibbonLarge()
        {
            return Resources.rcfl_device_ms24_32px;

        }
        #endregion

        protected internal override string getDeviceDescriptionPath()
        {
            // The path is a plain string concatenation of the two settings, so the settings
            // themselves must supply any separator. The ECU data path is then combined onto the
            // result.
            string folder = RcSettings.Default.strDeviceDescriptionPath + RcSettings.Default.strDeviceVCUPath;
            return Path.Combine(folder, ECU.DataPath);
        }

        /// <summary>
        /// Opens a new program archive selection dialog and replaces the current ASWs with the one of the program archive file.
        /// </summary>
        public override void SelectNewProgramArchive()
        {
            // The wizard is disposed when the using block ends. Its results are read inside the
            // lambda before that happens, because the lambda runs synchronously inside
            // SetNewProgramArchiveWithDialog.
            using (PPM2DeviceWizard dlg = new PPM2DeviceWizard(this, GetType(), null, BoxElements.MS24, getVehicle() as IVehicle, GetDeviceIdsToIgnoreOnPSTChange()))
            {
                if (dlg.ShowDialog(TaskDialog.MainFormHandle) == DialogResult.OK)
                {
                    SetNewProgramArchiveWithDialog(() => SetNewProgramArchive(dlg.MainProgramArchive, dlg.MergeCharacteristics, dlg.PreserveDataset));;
                }
            }
        }

        public override bool IsAdditionalDevice()
        {
            // The main VCU is never an additional device, whatever MainDevice says.
            if (ECU.DeviceType == DEVICETYPE.VehicleControlUnit)
            {
                return false;
            }
            if (!string.IsNullOrEmpty(ECU.MainDevice))
            {
                // Enum.Parse throws if MainDevice is not a BoolType name, and the match is
                // case-sensitive. A value of FALSE marks an additional device.
                return ((BoolType)Enum.Parse(typeof(BoolType), ECU.MainDevice)) == BoolType.FALSE;  // MainDevice is a string of a boolean otherwise there might be a problem with the station ids
            }
            // here is a fall back solution if the MAINDEVICE is missing
            // The default behavior is that if the DataPath is not ECU than the device is treated as an additional device
            return ECU.DataPath != "ECU";
        }

        protected override BoxElement CreateTypeDependentDevicePart(string hostIP, ECU ecuDef, string pstFile, Guid devicePartGuid, 
                                                                    OutingCounterModes outingCtr = OutingCounterModes.RaceTrack)
        {
            return CreateDevicePart(hostIP, ecuDef, pstFile, devicePartGuid, outingCtr);
        }

        [CoverageExcludeAttribute]
        protected override bool setNewConfigFromFlash(FlashDialogResult res)
        {
            // A flash result is applied the same way as a manually chosen archive.
            return PrepareAndSetNewProgramArchive(res.PstFile, res.MergeCharacteristics, res.PreserveDataset);
        }

        /// <summary>
        /// Prepares all VCU device parts for a PST file change.
        /// </summary>
        protected override bool PrepareAndSetNewProgramArchive(string pstFile, bool mergeCharacteristics, bool preserveDataset)
        {
            // This is set before the try block so the finally block always has a path to pass to
            // the temp cleanup, even when the copy fails early.
            string mainProgramArchivePath = string.Empty;
            try
            {
                // The extractor works on a temp copy, so the user's archive is never opened or
                // held. The finally block deletes the copy on every exit path.
                ValidationResult programArchiveValidationResult = PaExtractor.CopyProgramArchiveToTempFolder(pstFile, out mainProgramArchivePath, FileUsage);
                if (!programArchiveValidationResult.IsValid)
                {
                    RcLogger.Error(this, programArchiveValidationResult.Message);
                    return false;
                }
                List<BoxElement> elementsToBeRemoved = new List<BoxElement>();
                using (SafeZipFile zipFile = new SafeZipFile(mainProgramArchivePath))
                {
                    // Without a device description there is no way to know which parts to keep, so
                    // nothing is changed.
                    if (!zipFile.ContainsEntry(Common.Properties.Settings.Default.DeviceDescriptionFilename))
                    {
                        RcLogger.Error(this, String.Format("The PST file \"{0}\" does not contain a {1} file.", mainProgramArchivePath, Common.Properties.Settings.Default.DeviceDescriptionFilename));
                        return false;
                    }
                    // entry points to the device description 
                    ZipEntry entry = zipFile[Common.Properties.Settings.Default.DeviceDescriptionFilename];
                    using (MemoryStream entryData = new MemoryStream())
                    {
                        entry.Extract(entryData);
                        // Extract leaves the stream at its end, so it must be rewound before it is
                        // deserialized.
                        entryData.Position = 0;
                        MS6DeviceDescription desc = MS6DeviceDescription.deserialize(entryData);

                        // Now start the creation of the new devices
                        Dictionary<string, IPPM2DeviceConfiguration> devicePartList = GetAllDeviceParts(getVehicle());

                        foreach (IPPM2DeviceConfiguration existingDevice in devicePartList.Values)
                        {
                            // Parts whose data path is missing from the new description are only
                            // collected here. They are removed after the loop, so the dictionary
                            // being iterated is not changed. Platform loggers are never removed
                            // this way.
                            if (existingDevice.ECU.DeviceType != DEVICETYPE.PlatformLoggerVCU && !desc.DeviceDict.ContainsKey(existingDevice.ECU.DataPath))
                            {
                                elementsToBeRemoved.Add(existingDevice as BoxElement);
                            }
                        }

                        foreach (ECU newEcuDef in desc.DeviceDict.Values)
                        {
                            if (!devicePartList.ContainsKey(newEcuDef.DataPath))
                            {
                                // A data path that does not exist yet gets a new part built from
                                // the original archive. The returned instance is added to the
                                // vehicle, and no archive name is set on it here.
                                BoxElement newDevicePart = CreateTypeDependentDevicePart(desc.HostIP, newEcuDef, pstFile, DevicePartGuid);

                                if (newDevicePart == null)
                                {
                                    RcLogger.Warn(this, String.Format("Unable to create the device part \"{0}\", defined in the device description.", newEcuDef.DataPath));
                                    continue;
                                }
                                BoxElement vehicle = getVehicle();
                                if (vehicle != null)
                                {
                                    vehicle.AddBoxElement(newDevicePart);
                                }
                                continue;
                            }
                            // Existing parts receive the original archive path, not the temp copy.
                            // The archive name is recorded only when the switch succeeds.
                            bool success = devicePartList[newEcuDef.DataPath].SetNewProgramArchive(desc.HostIP, newEcuDef, pstFile, mergeCharacteristics, preserveDataset);
                            if (success)
                            {
                                devicePartList[newEcuDef.DataPath].ProgramArchive = Path.GetFileNameWithoutExtension(pstFile);
                            }
                        }
                    }
                }
                // Removal happens after all additions and updates, and only if no exception was
                // raised before it.
                removeBoxElement(elementsToBeRemoved.ToArray());
            }
            catch (Exception exp)
            {
                // Any failure is logged and reported as false. Changes made before the failure
                // stay in place.
                RcLogger.Error(this, String.Format("An error occurred while setting a new program archive to the VCU Ecu device \"{0}\"", mName), exp);
                return false;
            }
            finally
            {
                PaExtractor.DeleteTempProgramArchive(mainProgramArchivePath);
            }
            return true;

        }
        #endregion
    }
}
