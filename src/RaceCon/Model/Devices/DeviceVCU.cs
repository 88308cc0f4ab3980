/*
 * Implements the VCU device on top of DeviceMS24PPM2 and a factory that turns each device in a
 * program archive into a device part. ECU and EVC entries are extracted into the VCU device folder
 * and wrapped as DeviceVCU; DLP entries are handed to PlatformLoggerVCU. The wizard and the
 * firmware update service both reach PrepareAndSetNewProgramArchive. It validates a temporary copy
 * of the PST, updates the matching parts that share this device's IP and creates the missing ones.
 * It then removes non-logger parts that the new description no longer lists, and it deletes the
 * temporary copy on every path.
 */
using RaceCon.Common;
using static RaceCon.Common.MS6DeviceDescription;
using RaceCon.Core;
using RaceCon.Core.FirmwareUpdate;
using RaceCon.Core.ProgramArchive;
using RaceCon.GuiLayer;
using RaceCon.Model.Vehicles;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace RaceCon.Model.Devices
{
    public sealed class DeviceVCU : DeviceMS24PPM2
    {
        /// <summary>
        /// The leading backslash is kept; the value is passed to Extract as the target subfolder.
        /// </summary>
        private const string strDeviceVCUPath = "\\VCUDevice";

        public static string getDisplayTypeName()
        {
            return App.Properties.Resources.strVCUName;
        }

        public static EcuArchiveBased CreateDevicePart(string hostIP, ECU ecuDef, string pstFile, Guid devicePartGuid, OutingCounterModes outingCtr = OutingCounterModes.RaceTrack)
        {
            // The work directory comes from the static box reference, so every part created here
            // extracts under the same expanded files path.
            var devWorkDir = ((Box)BoxElement.mBox).ExpandedFilesPath;

            switch (ecuDef.DeviceType)
            {
                case DEVICETYPE.ECU:
                // ECU and EVC entries share this branch, and both become DeviceVCU.
                case DEVICETYPE.EVC:
                    {
                        var programHandler = new PaExtractor();
                        // Extraction runs before construction, and the filled extractor is handed
                        // to the new device.
                        programHandler.Extract(pstFile, ecuDef.DataPath, devWorkDir, strDeviceVCUPath, Licensing.FileTypeCategory.DeviceDescription);

                        // ProgramArchive holds only the file name, e.g. "C:\a\vcu_1.pst" becomes
                        // "vcu_1".
                        return new DeviceVCU(ecuDef, hostIP, programHandler, devicePartGuid)
                        {
                            ProgramArchive = Path.GetFileNameWithoutExtension(pstFile),
                        };
                    }

                case DEVICETYPE.DLP:
                    return PlatformLoggerVCU.CreatePlatformLoggerVCU(hostIP, (DLP)ecuDef, pstFile, devWorkDir, outingCtr, devicePartGuid);

                default:
                    // Any other device type throws, with the enum name as the message.
                    throw new NotSupportedException(ecuDef.DeviceType.ToString());
            }
        }

        /// <summary>
        /// The with-expression copies the base options and replaces only the supported A2L ECU
        /// types, which become just "VCU".
        /// </summary>
        private protected override Validation.Options MakeValidationOptions() => base.MakeValidationOptions() with
        {
            SupportedA2LEcuTypes = new List<string> { "VCU" },
        };

        public DeviceVCU() { }

        public DeviceVCU(ECU ecuDef, string ipAddress, PaExtractor ex, Guid devicePartGuid)
            : base(ecuDef, ipAddress, ex, devicePartGuid) { }

        #region IDevice members
        [XmlIgnore]
        [Browsable(false)]
        public override int SortLevel => 3031;
        #endregion

        private protected override string PstLockName => "VCU";

        protected internal override System.Exception LicenseIssueException
        {
            get
            {
                // The exception is returned, not thrown; null means the VCU license is present.
                if (!LicenseVerifier.LicenseProperties.LicenseVCU)
                {
                    return new RcLicenseException(this, string.Format(App.Properties.Resources.strDeviceLicenseException, getTypeName()));
                }

                return null;
            }
        }

        public override bool isEngineController()
        {
            // Only parts whose description type is ECU report true; EVC parts report false.
            return ECU.DeviceType == DEVICETYPE.ECU;
        }

        public override System.Drawing.Image getImageSmall2D()
        {
            return App.Properties.Resources.ms24_16;
        }

        public override System.Drawing.Image getImageSmall3D()
        {
            return App.Properties.Resources.ms24_48;
        }

        public override System.Drawing.Image getImageDevice2D()
        {
            return App.Properties.Resources.ms24_48x48;
        }

        public override System.Drawing.Image getImageRibbonLarge()
        {
            return App.Properties.Resources.rcfl_device_ms24_32px;
        }

        protected internal override string getDeviceDescriptionPath()
        {
            // Path.Combine returns DataPath alone when DataPath is rooted.
            return Path.Combine("\\DeviceDescriptions\\VCUDevice", ECU.DataPath);
        }


        public override void SelectNewProgramArchive()
        {
            using (var dlg = new GuiLayer.PPM2DeviceWizard(getVehicle(), this))
            {
                // Nothing changes unless the wizard closes with OK.
                if (dlg.ShowDialog(GuiLayer.TaskDialog.MainFormHandle) == System.Windows.Forms.DialogResult.OK)
                {
                    // Only the first host's PST is used; the call is wrapped in a lambda so
                    // SetNewProgramArchiveWithDialog decides when it runs.
                    SetNewProgramArchiveWithDialog(() => SetNewProgramArchive(dlg.Hosts.First().Pst, dlg.MergeCharacteristics, dlg.PreserveDataset));
                }
            }
        }

        public override IFirmwareUpdateService FirmwareUpdateService =>
            new FileAndShellUpdateService(
                this,
                res =>
                {
                    // All three update options are forwarded, and the success flag is discarded.
                    PrepareAndSetNewProgramArchive(res.PstFile, res.MergeCharacteristics, res.PreserveDataset);
                })
            ;

        /// <summary>
        /// Sets a new program archive
        /// </summary>
        /// <param name="pstFile">The path to the PST file</param>
        /// <param name="mergeCharacteristics">True, if the characteristic list should be merged</param>
        /// <param name="preserveDataset">True, if the values of the measurement variables with appropriate names should be preserved</param>
        /// <returns>True on success, False on failure</returns>
        protected override bool PrepareAndSetNewProgramArchive(string pstFile, bool mergeCharacteristics, bool preserveDataset)
        {
            // Stays empty if the copy throws before assigning it; the finally block still passes
            // it on.
            var targetDir = String.Empty;
            try
            {
                var validationResult = PaExtractor.CopyProgramArchiveToTempFolder(pstFile, out targetDir, FileUsage, null);
                // An invalid result or a missing device description is logged and returns false;
                // the finally block still runs.
                if (!validationResult.IsValid || validationResult.DeviceDescription == null)
                {
                    RcLogger.Error(this, validationResult.Message);
                    return false;
                }

                var devDesc = validationResult.DeviceDescription;

                // Remove all devices that are not anymore in the new programming data set
                var vehicle = getVehicle();
                var deviceParts = GetDeviceParts(false);
                // Deferred query, evaluated only at the ToArray call after the loop. DLP parts are
                // never removed; any other part is removable when no described device shares its
                // DataPath.
                var removableDeviceParts = deviceParts.Where(x => x.ECU.DeviceType != DEVICETYPE.DLP && devDesc.Devices.FirstOrDefault(y => y.DataPath == x.ECU.DataPath) == null);

                // Create or update devices
                foreach (var exDevice in devDesc.Devices)
                {
                    // When no part has this DataPath, or the matching part is not a DeviceVCU, the
                    // else branch creates a new part.
                    if (deviceParts.FirstOrDefault(x => x.ECU.DataPath == exDevice.DataPath) is DeviceVCU dev)
                    {
                        // A matching part with a different IP address is neither updated nor
                        // replaced.
                        if (dev.IPAddress == mIPAddress)  // Update device
                        {
                            dev.SetNewProgramArchive(devDesc.HostIP, exDevice, pstFile, mergeCharacteristics, preserveDataset);
                            dev.ProgramArchive = Path.GetFileNameWithoutExtension(pstFile);
                        }
                    }
                    else // Create device
                    {
                        // The new part is built from the original PST file, and it reuses this
                        // device's DevicePartGuid so it is grouped with the existing parts.
                        var deviceToAdd = CreateDevicePart(devDesc.HostIP, exDevice, pstFile, DevicePartGuid);
                        // A null part is logged as a warning and skipped, so the remaining devices
                        // are still processed.
                        if (deviceToAdd == null)
                        {
                            RcLogger.Warn(this, "Unable to create the device part \"" + exDevice.DataPath + "\", defined in the device description.");
                            continue;
                        }

                        vehicle.AddBoxElement(deviceToAdd);
                    }
                }

                // Removal happens after every update and addition has been made.
                removeBoxElement(removableDeviceParts.ToArray());
            }
            catch (Exception ex)
            {
                // Any exception is logged and returns false; parts already updated or added are
                // not rolled back.
                RcLogger.Error(this, "Failed to set a new program archive to \"" + mName + "\"", ex);
                return false;
            }
            finally
            {
                // Runs on success, on an early false and on an exception.
                PaExtractor.DeleteTempProgramArchive(targetDir);
            }

            return true;
        }
    }
}
