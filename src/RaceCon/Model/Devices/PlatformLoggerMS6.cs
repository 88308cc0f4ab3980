/*
 * Defines the MS6 platform logger, which belongs to a device part together with an MS6 ECU that
 * has the same DevicePartGuid. Clone extract and apply, choosing a new program archive, firmware
 * updates and syslog upload are passed on to that ECU, which GetECU looks up. createDLPMS6
 * extracts the archive under "\MS6" and builds the logger. Disconnect frees the resources of every
 * part device and returns an action that restores them. When a project loads,
 * checkProjectLoadState adds a missing part Guid and copies it to an ECU.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using RaceCon.Common;
using static RaceCon.Common.MS6DeviceDescription;
using static RaceCon.Core.ProgramArchive.Validation;
using RaceCon.GuiLayer;
using RaceCon.Licensing;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;
using DXBarItem = DevExpress.XtraBars.BarItem;
using DXBarSubItem = DevExpress.XtraBars.BarSubItem;

namespace RaceCon.Model.Devices
{
    public class PlatformLoggerMS6 : PlatformLoggerPPM2
    {
        /// <summary>
        /// Get the type display name
        /// </summary>
        public static new string getDisplayTypeName()
        {
            return App.Properties.Resources.strMS6LoggerName;
        }

        public static PlatformLoggerMS6 createDLPMS6(string ipAddress, DLP dlpDef, string srcPath, string targetPath, OutingCounterModes outingCtr, Guid devicePartGuid)
        {
            // NOTE: It is called only in CreateDevicePartDlg.setItem
            // after program archive is validated and copied into
            // temporary folder

            // Extract from archive
            PaExtractor ex = new PaExtractor();
            // Same extraction as for MS7, but into the "\MS6" sub-path.
            ex.Extract(srcPath, dlpDef.DataPath, targetPath, "\\MS6", FileTypeCategory.ProgramArchive);

            return new PlatformLoggerMS6(ipAddress, ex, dlpDef, outingCtr, devicePartGuid);
        }

        /// <summary>
        /// Replaces the supported A2L ECU types in a copy of the base options with "LPI" alone.
        /// </summary>
        private protected override Options MakeValidationOptions() => base.MakeValidationOptions() with { SupportedA2LEcuTypes = new List<string>() { "LPI" } };

        public PlatformLoggerMS6()
        {
            mName = getTypeName();
        }

        /* only used to create DLPs */
        protected internal PlatformLoggerMS6(string ipAddress, PaExtractor ex, DLP DLPDef, OutingCounterModes outingCounterMode, Guid devicePartGuid) :
            base((DevicePids)DLPDef.PID, ipAddress, ex, outingCounterMode, devicePartGuid, DLPDef)
        {
        }

        /// <summary>
        /// Returns the first part device whose type is ECU, if it is a DeviceMS6. Otherwise it logs
        /// an error and returns null, which the callers below then receive.
        /// </summary>
        private DeviceMS6 GetECU()
        {
            var ecu = GetDeviceParts(false).FirstOrDefault(x => x.ECU.DeviceType == DEVICETYPE.ECU) as DeviceMS6;
            if (ecu == null)
            {
                RcLogger.Error(this, $"Unable to get the ECU in MS6/MS7 Part:{DevicePartGuid}.");
            }

            return ecu;
        }

        private protected override string PstLockName => "MS6A"; // take "complete PST part" which contains no A2L

        // minimum value for a basic device type in new box (code 3000) to be on top of potential OBD list entry
        [XmlIgnore, System.ComponentModel.Browsable(false)]
        public override int SortLevel => 3020;

        /// <summary>
        /// Builds a new array of the four switch descriptions each time it is read.
        /// </summary>
        public sealed override string[] SupportedDisplaySwitches =>
            new string[] { EnumDesc.GetDescription(DisplaySwitches.RotarySwitch),
                           EnumDesc.GetDescription(DisplaySwitches.UpdownButton),
                           EnumDesc.GetDescription(DisplaySwitches.UpdownButtonWithWrapAround),
                           EnumDesc.GetDescription(DisplaySwitches.Channel) };

        protected internal override Exception LicenseIssueException
        {
            get
            {
                if (!LicenseVerifier.LicenseProperties.LicenseMS6)
                {
                    return new RcLicenseException(this, string.Format(App.Properties.Resources.strDeviceLicenseException, getTypeName()));
                }
                return null;
            }
        }

        public sealed override void onCloneExtract(object sender, EventArgs e)
        {
            // The ECU, not the logger, is cloned.
            Ecu.doCloneECU(GetECU(), CloneAction.CLONE_EXTRACT);
        }

        public sealed override void onCloneApply(object sender, EventArgs e)
        {
            Ecu.doCloneECU(GetECU(), CloneAction.CLONE_APPLY);
        }

        /// <summary>
        /// Call Disconnect first and keep the returned action. Invoking it later puts back each
        /// device's measuring media text and then recreates its resources. With no parts the action
        /// does nothing.
        /// </summary>
        public override Action Disconnect()
        {
            var devicePartsMedia = new Dictionary<Device, string>();
            foreach (var currentDevice in GetDeviceParts(false))
            {
                // The media text is saved before freeResources runs, so the action can restore it
                // afterwards.
                devicePartsMedia[currentDevice] = currentDevice.CurrentMeasuringMediaStr;
                currentDevice.freeResources();
            }

            return () =>
            {
                if (devicePartsMedia.Count > 0)
                {
                    foreach (var item in devicePartsMedia)
                    {
                        item.Key.CurrentMeasuringMediaStr = item.Value;
                        item.Key.recreateResources();
                    }
                }
            };
        }

        #region virtuals from component (and inherited from device)

        /* RIBBON */
        public sealed override System.Drawing.Image getImageRibbonLarge()
        {
            return App.Properties.Resources.rcfl_device_c55_up_32px;
        }

        /* DEVICE PLAN */
        public sealed override System.Drawing.Image getImageDevice2D()
        {
            return App.Properties.Resources.c55_48x48;
        }

        /* TREELIST */
        public sealed override System.Drawing.Image getImageSmall2D()
        {
            return App.Properties.Resources.c55_16;
        }

        public sealed override System.Drawing.Image getImageSmall3D()
        {
            return App.Properties.Resources.c55_48;
        }

        #endregion

        public override void SelectNewProgramArchive()
        {
            // Call onChangeProgramArchive for the master device of this part,
            // i.e. the ECU device
            GetECU()?.onChangeProgramArchive(null, EventArgs.Empty);
        }

        #region device types

        protected internal override string getDeviceDescriptionPath()
        {
            return System.IO.Path.Combine(@"\DeviceDescriptions\MS6", DLP.DataPath);
        }

        #endregion

        /// <summary>
        /// Each read builds a new service. Its callback looks up the ECU again, sets the new
        /// archive with the update's merge and dataset options, and reports the whole configuration
        /// as changed.
        /// </summary>
        public override Core.FirmwareUpdate.IFirmwareUpdateService FirmwareUpdateService => new Core.FirmwareUpdate.FileAndShellUpdateService(GetECU(),
            (res) =>
            {
                var ecu = GetECU();
                if (ecu != null)
                {
                    var changes = ecu.SetNewProgramArchive(res.PstFile, res.MergeCharacteristics, res.PreserveDataset);
                    deviceConfigurationChanged(DeviceConfigPart.All);
                }
            }
            );

        protected override bool checkProjectLoadState(Licensing.ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            // Since RaceCon 2.11, each device needs a unique DeviceGuid.
            // Devices can belong to a device part,
            // i.e. MS6/MS7 and their DLPs have the same device part Guid
            var partGuidAdded = false;
            // A logger without a part Guid gets a new one. The vehicle's last direct DeviceMS6 of
            // type ECU gets the same Guid, so the two form one part.
            if (DevicePartGuid == Guid.Empty)
            {
                var devicePartGuid = Guid.NewGuid();
                DevicePartGuid = devicePartGuid;

                // .. and set it for ECU as well
                var ecu = getVehicle().getDirectBoxElementList<Device>().LastOrDefault(e => e is DeviceMS6 && ((DeviceMS6)e).ECU.DeviceType == DEVICETYPE.ECU);
                if (ecu != null)
                {
                    ecu.DevicePartGuid = devicePartGuid;
                }

                partGuidAdded = true;
            }

            // The base check is on the left of "||", so it always runs. The result is true if it
            // reports true or a Guid was added here.
            return base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport) || partGuidAdded;
        }

        internal sealed override void OnUploadSyslog(object sender, EventArgs e)
        {
            RcLogger.InfoFormat(this, "Upload syslog...");
            // Logs the start, then shows the upload dialog for the ECU until the user closes it.
            using (var dlg = new UploadSyslogDlg(GetECU()))
            {
                dlg.ShowDialog(TaskDialog.MainFormHandle);
            }
        }
    }
}
