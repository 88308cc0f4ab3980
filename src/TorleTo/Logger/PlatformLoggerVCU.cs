using App.Properties;
using RaceCon.Model.Devices;
using RaceCon.Resources;
using System;
using RaceCon.Common.SaveSystem;
using RaceCon.FileWriter;
using RaceCon.Common.Enums;
using RaceCon.Model.Signals;
using RaceCon.GuiLayer.Ribbon;
using System.IO;
using RaceCon.Common;
using RaceCon.Common.VersionInfo;
using System.Windows.Forms;
using RaceCon.Model.Events;
using RaceCon.Model.UndoRedo;
using System.Drawing;
using RaceCon.FunctionLayer.BoxModel;
using System.Xml.Serialization;
using System.ComponentModel;

using CssColor = System.Drawing.Color;
using eu.torvirix.TorleTo.FileWriter;
using TorleTo.ECUs;
using RaceCon.Licensing;
using RaceCon.Model;
using static RaceCon.Common.MS6DeviceDescription;

namespace TorleTo.Logger {
    /// <summary>
    /// VCU platform logger: a C65 platform logger with its own license check, file paths, images
    /// and ribbon position.
    /// </summary>
    public sealed class PlatformLoggerVCU : PlatformLoggerC65
    {
        #region Constants
        private const String DEFAULT_DEVICE_IP = "10.10.0.210";
        #endregion
        #region Static functions
        public new static string getDisplayTypeName() => Resources.strVCULoggerName;
        #endregion
        #region Constructors
        /// <summary>
        /// Parameterless constructor for serialization.
        /// </summary>
        public PlatformLoggerVCU() : base() => mName = getTypeName();
        public PlatformLoggerVCU(DevicePids pid, string ipAddress, string a2lFile, string hexFile, string eccFile, string seedFilename, string errorTextFile, RaceCon.Common.MS6DeviceDescription.DLP dlpDef, OutingCounterModes outingCounterMode, Guid devicePartGuid) : base(pid, ipAddress, a2lFile, hexFile, eccFile, seedFilename, errorTextFile, dlpDef, outingCounterMode, devicePartGuid)
        {
            mName = getTypeName();
            // An empty or null IP falls back to the device default address.
            mIPAddress = string.IsNullOrEmpty(ipAddress) ? DEFAULT_DEVICE_IP : ipAddress;
        }
        /// <summary>
        /// Static factory method for platform loggers, since the arguments list is huge.
        /// </summary>
        public static PlatformLoggerVCU CreatePlatformLoggerVCU(String ipAddress, RaceCon.Common.MS6DeviceDescription.DLP dlpDef, String srcPath, String targetPath, OutingCounterModes outingCtr, Guid devicePartGuid)
        {
            var pathExtractor = new PaExtractor();

            // Get the usage type of the VCU and pass it to the extract function
            FileUsageType FileUsage = PaExtractor.GetFileUsageForDevice(typeof(PlatformLoggerVCU));

            // Copies the device data files from the source to the target path; the constructor
            // below takes the resulting file paths.
            pathExtractor.Extract(srcPath, ((ECU)dlpDef).DataPath,
                targetPath, RcSettings.Default.strVCULoggerPath, FileUsage);

            // The PID goes through int to convert between the two PID enum types.
            var platformLogger = new PlatformLoggerVCU((RaceCon.Model.DevicePids)(int)((ECU)dlpDef).PID, ipAddress,
                pathExtractor.TplFile, pathExtractor.HexFile, pathExtractor.EccFile,
                pathExtractor.SeedFile, pathExtractor.ErrorTextFile, dlpDef, outingCtr, devicePartGuid);
            platformLogger.Name = ((ECU)platformLogger.DLP).Description;
            return platformLogger;
        }

        #endregion
        #region License
        public override string PstLockName => "VCUL";

        protected override Exception LicenseIssueException
        {
            get
            {
                var lic = RaceCon.Common.LicenseVerifier.LicenseProperties;
                // A master license covers every device; otherwise a missing VCU license gives an
                // exception, and null means the device is licensed.
                if (lic.IsMasterLicense) return null;
                if (!lic.LicenseVCU) return new LicenseException(this, String.Format(Resources.strDeviceLicenseException, getTypeName()));
                return null;
            }
        }
        #endregion

        #region Access to device specific xmls
        public override bool supportsPinFreqHardwareSelection() => true;
        /// <summary>
        /// Returns the path of the xml definition folder for this device
        /// </summary>
        /// <returns></returns>
        protected internal override string getDeviceDescriptionPath()
        {
            // Plain string concatenation, so strDeviceDescriptionPath has to end with a separator.
            var basePath = RcSettings.Default.strDeviceDescriptionPath + RcSettings.Default.strVCULoggerPath;
            return Path.Combine(basePath, ((ECU)DLP).DataPath);
        }
        #endregion
        #region Gui

        public override Image getImageRibbonLarge() => Resources.rcfl_device_c55_up_32px;

        public override Image getImageDevice3D() => Resources.c55_hdr;

        public override Image getImageDevice2D() => Resources.c55_48x48;

        public override Image getImageSmall2D() => Resources.c55_16;
        public override Image getImageSmall3D() => Resources.c55_48;
        public override string getImageKey() => "vcu";
        #endregion
        #region Properties
        /// <summary>
        /// Overridden to set the position of the VCU platform logger in the ribbon
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public override int SortLevel => 3030;

        #endregion

        public override Boolean IsAdditionalDevice() => true;

        /// <summary>
        /// Does a check for logs written with versions older than 2.1.1.0.
        /// VCU platform logger have a new attribute called "DevicePartGuid" which should be the same for all platform loggers and VCU devices that are in the same vehicle.
        /// Before versions >=2.1.1.0 the multimode platform logger VCU and C65 had this same attribute, but the guid was not set for either of them, so it remained Guid.Empty.
        /// That's why this additional check is added to make sure, the Guid of the VCU is a valid one. 
        /// </summary>
        /// <param name="versionLastWritten"></param>
        /// <param name="parentElement"></param>
        /// <param name="calledFromImport"></param>
        /// <returns></returns>
        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            var stateViolationFound = false;

            // An empty Guid marks a project saved before the shared part Guid existed; a fresh one
            // is made and spread to every VCU so they stay linked.
            if (DevicePartGuid == System.Guid.Empty)
            {
                // Generate one Guid for all VCUs
                var newDevicePartGuid = System.Guid.NewGuid();
                DevicePartGuid = newDevicePartGuid;
                
                // Get all VCUs in the vehicle and copy the Guid of the platform logger
                var VCUDevices = getVehicle().getDirectBoxElementList<DeviceVCU>();
                foreach(var VCU in VCUDevices)
                {
                    VCU.DevicePartGuid = newDevicePartGuid;
                }

                stateViolationFound = true;
            }

            // The base check always runs, and a repaired Guid counts as a state violation.
            return base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport) || stateViolationFound;
        }
    }
}
