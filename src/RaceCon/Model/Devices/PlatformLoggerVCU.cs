/*
 * Defines the VCU variant of the C65 platform logger. A factory extracts the program archive into
 * the VCULogger folder and builds the device from the DLP's PID. Overrides supply licensing,
 * resource images, a sort level and a device description path under DeviceDescriptions\VCULogger.
 * On project load it assigns a fresh part GUID when none is stored and passes it on to the
 * vehicle's DeviceVCU elements.
 */
using RaceCon.Common;
using static RaceCon.Common.MS6DeviceDescription;
using RaceCon.GuiLayer;
using RaceCon.Model.Signals;
using System;
using System.Drawing;
using System.IO;

namespace RaceCon.Model.Devices
{
    public class PlatformLoggerVCU : PlatformLoggerC65
    {
        const string strVCULoggerPath = "\\VCULogger";

        public static string getDisplayTypeName()
        {
            return App.Properties.Resources.strVCULoggerName;
        }

        /// <summary>
        /// Extraction runs before the constructor, so the PaExtractor handed to the base has
        /// already run Extract. ProgramArchive is the source file name without extension, e.g.
        /// "abc.pst" gives "abc".
        /// </summary>
        public static PlatformLoggerVCU CreatePlatformLoggerVCU(string ipAddress, DLP dlpDef, string srcPath, string targetPath, OutingCounterModes outingCtr, Guid devicePartGuid)
        {
            PaExtractor paEx = new PaExtractor();
            
            paEx.Extract(srcPath, dlpDef.DataPath, targetPath,
                                                            strVCULoggerPath, Licensing.FileTypeCategory.A2lMain);


            PlatformLoggerVCU pl = new PlatformLoggerVCU(ipAddress, paEx, dlpDef, outingCtr, devicePartGuid);
            pl.ProgramArchive = Path.GetFileNameWithoutExtension(srcPath);

            return pl;
        }

        public PlatformLoggerVCU()
        {
            mName = getTypeName();
        }

        /// <summary>
        /// The device PID is not passed in but comes from the DLP definition, cast to DevicePids.
        /// </summary>
        private PlatformLoggerVCU(string ipAddress, PaExtractor ex, DLP dlpDef, OutingCounterModes outingCounterMode, Guid devicePartGuid)
            : base((DevicePids)dlpDef.PID, ipAddress, ex, dlpDef, outingCounterMode, devicePartGuid)
        {
        }

        private protected override string PstLockName
        {
            get { return "VCUL"; }
        }

        protected internal override Exception LicenseIssueException
        {
            get
            {
                // Returns null when the VCU license flag is set and an RcLicenseException naming
                // this type otherwise; the exception is returned to the caller, not thrown here.
                if (!RaceCon.Common.LicenseVerifier.LicenseProperties.LicenseVCU) // consider license
                {
                    return new RcLicenseException(this, String.Format(App.Properties.Resources.strDeviceLicenseException, getTypeName()));
                }
                return null;
            }
        }

        internal override bool supportsPinFreqHardwareSelection()
        {
            return true;
        }

        protected internal override string getDeviceDescriptionPath()
        {
            return Path.Combine("\\DeviceDescriptions\\VCULogger", DLP.DataPath);
        }

        public override Image getImageRibbonLarge()
        {
            return App.Properties.Resources.rcfl_device_c55_up_32px;
        }

        public override Image getImageDevice2D()
        {
            return App.Properties.Resources.c55_48x48;
        }

        public override Image getImageSmall2D()
        {
            return App.Properties.Resources.c55_16;
        }

        public override Image getImageSmall3D()
        {
            return App.Properties.Resources.c55_48;
        }

        [System.Xml.Serialization.XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public override int SortLevel
        {
            get { return 3030; }
        }

        protected override bool checkProjectLoadState(Licensing.ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            bool changed = false;

            // An empty GUID means the loaded project carries no part GUID; one new GUID is shared
            // by this logger and every DeviceVCU directly under the vehicle so they stay linked.
            if (DevicePartGuid == Guid.Empty)
            {
                var partGuid = Guid.NewGuid();

                DevicePartGuid = partGuid;

                foreach (var device in getVehicle().getDirectBoxElementList<DeviceVCU>())
                {
                    device.DevicePartGuid = partGuid;
                }

                changed = true;
            }

            // The base check comes first in the OR, so it always runs even when changed is already
            // true; the result reports a change from either step.
            return base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport) || changed;
        }
    }
}
