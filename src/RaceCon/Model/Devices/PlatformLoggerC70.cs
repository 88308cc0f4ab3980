/*
 * Defines the C70 logger as a variant of the C65 logger. CreateC70 follows the same import steps
 * as the C65 factory but extracts into a C70 subfolder. Its private constructor takes the PID from
 * the logger definition rather than from the caller. The class changes the lock name, license flag
 * and description folder, turns on pin frequency hardware selection and shows the C50 image set.
 */
namespace RaceCon.Model.Devices {
    using System;
    using System.Drawing;
    using System.IO;

    using App.Properties;

    using RaceCon.Api;
    using RaceCon.Common;
    using static RaceCon.Core.ProgramArchive.Validation;
    using RaceCon.Licensing;


    public class PlatformLoggerC70 : PlatformLoggerC65 {
        #region static methods
        private const string strC70Path = @"\C70";

        public static string getDisplayTypeName() {
            return App.Properties.Resources.strC70Name;
        }

        /// <summary>
        /// Here the pid argument only selects the discovered address. The device's own PID is read
        /// from ecuDef inside the constructor.
        /// </summary>
        public static PlatformLoggerPPM2 CreateC70(MS6DeviceDescription devDesc, DevicePids pid, string srcPath, string targetPath, OutingCounterModes outingCtr) {
            MS6DeviceDescription.DLP ecuDef = devDesc.getLogger();

            // Falls back to the description's host IP when discovery data is absent or returns
            // null.
            string ip = ecuDef.Discover?.GetIP((byte) pid) ?? devDesc.HostIP;

            PaExtractor ex = new PaExtractor();
            // Extracts DCP-only files into the C70 subfolder of targetPath.
            ex.Extract(srcPath, ecuDef.DataPath, targetPath, strC70Path, FileTypeCategory.DcpOnly);

            return new PlatformLoggerC70(ip, ex, ecuDef, outingCtr);
        }
        #endregion

        #region constructors
        public PlatformLoggerC70() {
            mName = getTypeName();
        }

        /// <summary>
        /// Casts the definition's PID to DevicePids and creates a new device part GUID for each
        /// instance.
        /// </summary>
        private PlatformLoggerC70(string ipAddress, PaExtractor ex, MS6DeviceDescription.DLP dlpDef, OutingCounterModes outingCounterMode)
        : base((DevicePids) dlpDef.PID, ipAddress, ex, dlpDef, outingCounterMode, Guid.NewGuid()) {
        }
        #endregion

        private protected override string PstLockName => "LSL2";

        #region implemented abstract members of Device
        protected internal override Exception LicenseIssueException {
            get {
                return LicenseVerifier.LicenseProperties.LicenseC70 ? null : new RcLicenseException(this, String.Format(App.Properties.Resources.strDeviceLicenseException, getTypeName()));
            }
        }

        /// <summary>
        /// Always true for this type, so pin frequencies can be chosen by hardware on every C70
        /// logger.
        /// </summary>
        internal override bool supportsPinFreqHardwareSelection() => true;

        #endregion

        #region implemented abstract members of RCElement
        /// <summary>
        /// Same path scheme as the C65 logger, but under the C70 folder.
        /// </summary>
        protected internal override string getDeviceDescriptionPath() {
            return Path.Combine(@"\DeviceDescriptions\C70", DLP.DataPath);
        }
        #endregion

        #region static properties
        public override Image getImageRibbonLarge() {
            return App.Properties.Resources.c50_32;
        }

        public override Image getImageDevice2D() {
            return Resources.c50_48x48;
        }

        public override Image getImageSmall2D() {
            return Resources.c50_16;
        }

        public override Image getImageSmall3D() {
            return Resources.c50_48;
        }
        #endregion

    }
}
