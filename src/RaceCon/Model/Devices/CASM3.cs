/*
 * Defines a display device type built on DDU9 that changes only fixed settings: no LED sheet
 * configuration, no channel-based display switch, a single display page, its own images and
 * license flag, and validation without the DCP compatibility check. Create resolves the device
 * address, extracts the program archive into a CASM3 subfolder, and then passes the filled
 * extractor to the private constructor.
 */
using System;
using System.Drawing;
using System.IO;
using App.Properties;
using RaceCon.Common;
using RaceCon.Common.Licensing;
using static RaceCon.Core.ProgramArchive.Validation;
using RaceCon.GuiLayer;
using RaceCon.Licensing;

namespace RaceCon.Model.Devices
{
    public class CASM3 : DDU9
    {
        /// <summary>
        /// Subfolder name passed to PaExtractor.Extract in Create, so extracted files land below
        /// the target path in this folder.
        /// </summary>
        private const string strCASM3Path = "\\CASM3";

        /// <summary>
        /// Extraction runs before construction because the extractor is handed to the base
        /// constructor. The address comes from the discover data for this pid when the logger has
        /// any; otherwise it falls back to the description's host IP.
        /// </summary>
        public static PlatformLoggerPPM2 Create(MS6DeviceDescription devDesc, DevicePids pid, string srcPath, string targetPath, OutingCounterModes outingCtr)
        {
            MS6DeviceDescription.DLP ecu = devDesc.getLogger();
            var ip = ecu.Discover?.GetIP((byte)pid) ?? devDesc.HostIP;
            var ex = new PaExtractor();
            ex.Extract(srcPath, ecu.DataPath, targetPath, strCASM3Path, FileTypeCategory.Shared);
            return new CASM3(pid, ip, ex, ecu, outingCtr);
        }

        public static string getDisplayTypeName()
        {
            return Resources.strCASM3Name;
        }

        /// <summary>
        /// Only sets the display name; no extractor, address or logger definition is set up here,
        /// unlike the path through Create.
        /// </summary>
        public CASM3()
        {
            this.mName = this.getTypeName();
        }

        private CASM3(DevicePids pid, string ipAddress, PaExtractor ex, MS6DeviceDescription.DLP ecuDef, OutingCounterModes outingCounterMode) : base(pid, ipAddress, ex, ecuDef, outingCounterMode)
        {

        }

        public override bool SupportsLedSheetConfiguration => false;

        private protected override string PstLockName => "CASM3";

        public override bool SupportsChannelBasedDisplaySwitch => false;

        /// <summary>
        /// Null means the device is licensed; otherwise the exception carries the formatted type
        /// name.
        /// </summary>
        protected internal override Exception LicenseIssueException
        {
            get
            {
                if (!LicenseProperties.LicenseCASM3)
                {
                    return new RcLicenseException(this, string.Format(Resources.strDeviceLicenseException, getTypeName()));
                }
                return null;
            }
        }
        public override bool IsUploadConfigurationAllowed()
        {
            return LicenseProperties.AllowUploadFromDisplayDevice;
        }

        protected internal override string getDeviceDescriptionPath()
        {
            // Example: a DataPath of "X" gives "\DeviceDescriptions\CASM3\X"; if DataPath were
            // rooted, Path.Combine would return it alone.
            return System.IO.Path.Combine("\\DeviceDescriptions\\CASM3", DLP.DataPath);
        }

        public override void CreateGroupDisplay(DisplaySwitches displaySwitch)
        {
            AddBoxElement(new BoxElement[] { new GroupDisplayCASM3(this, displaySwitch) });
        }

        public override int GetMaxDisplayPages()
        {
            return 1;
        }

        public override System.Drawing.Image getImageDevice2D()
        {
            return Resources.CAS_M3_48x48;
        }

        public override System.Drawing.Image getImageSmall2D()
        {
            return Resources.CAS_M3_16x16;
        }

        public override System.Drawing.Image getImageSmall3D()
        {
            return Resources.CAS_M3_48x48;
        }

        /// <summary>
        /// The with-expression copies the base options and changes only CheckDcpCompatibility.
        /// </summary>
        private protected override Options MakeValidationOptions() => base.MakeValidationOptions() with { CheckDcpCompatibility = false };

        public override Image getImageRibbonLarge()
        {
            return Resources.CASM3_up_32;
        }

        /// <inheritdoc />
        public override T Accept<T>(IImportVisitor<T> visitor) => visitor.Visit(this);
    }
}
