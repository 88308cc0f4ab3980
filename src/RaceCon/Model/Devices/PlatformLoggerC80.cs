/*
 * Defines the C80 logger on the discovering PPM2 base. CreateC80 resolves the address, extracts
 * DCP-only files into a C80 subfolder and builds the logger through a private constructor that
 * assigns a new device part GUID. The class supplies its lock name, license check, description
 * folder and small image. It also routes import visitors to their C80-specific overload.
 */
namespace RaceCon.Model.Devices {
    using System;
    using System.Drawing;
    using System.IO;
    using System.Xml.Serialization;

    using App.Properties;

    using RaceCon.Api;
    using RaceCon.Common;
    using static RaceCon.Core.ProgramArchive.Validation;
    using RaceCon.Licensing;


    public class PlatformLoggerC80 : PlatformLoggerPPM2Discover {

        #region static methods

        private const string strC80Path = @"\C80";

        public static PlatformLoggerPPM2 CreateC80(MS6DeviceDescription devDesc, DevicePids pid, string srcPath, string targetPath, OutingCounterModes outingCtr) {
            MS6DeviceDescription.DLP ecuDef = devDesc.getLogger();

            // Uses the discovery address for the pid when one is available, otherwise the host IP.
            string ip = ecuDef.Discover?.GetIP((byte) pid) ?? devDesc.HostIP;

            PaExtractor ex = new PaExtractor();
            ex.Extract(srcPath, ecuDef.DataPath, targetPath, strC80Path, FileTypeCategory.DcpOnly);

            return new PlatformLoggerC80(pid, ip, ex, ecuDef, outingCtr);
        }




        public static string getDisplayTypeName() {
            return App.Properties.Resources.strC80Name;
        }


        #endregion

        /// <summary>
        /// Lock name reported to the base class for C80 devices.
        /// </summary>
        private protected override string PstLockName => "LPM3";

        #region implemented abstract members of Device
        protected internal override Exception LicenseIssueException {
            get {
                return LicenseVerifier.LicenseProperties.LicenseC80 ? null : new RcLicenseException(this, String.Format(App.Properties.Resources.strDeviceLicenseException, getTypeName()));
            }
        }

        #endregion

        #region implemented abstract members of RCElement
        protected internal override string getDeviceDescriptionPath() {
            return Path.Combine(@"\DeviceDescriptions\C80", DLP.DataPath);
        }

        #endregion

        #region static properties


        /// <summary>
        /// Gets the small image from the base helper by prefix and suffix instead of a fixed
        /// resource field.
        /// </summary>
        public override Image getImageSmall2D() {
            return GetDiscoverImage("c60", "_16");
        }


        #endregion

        #region constructors
        /// <summary>
        /// Unlike the other loggers here, this constructor sets no name or address itself.
        /// </summary>
        public PlatformLoggerC80() { }

        private PlatformLoggerC80(DevicePids pid, string ipAddress, PaExtractor ex, MS6DeviceDescription.DLP ecuDef, OutingCounterModes outingCounterMode)
        : base(pid, ipAddress, ex, ecuDef, outingCounterMode, Guid.NewGuid()) {
        }

        /// <summary>
        /// Double dispatch: the static type of this selects the visitor's overload for C80 loggers.
        /// </summary>
        public override T Accept<T>(IImportVisitor<T> visitor) => visitor.Visit(this);
        #endregion

    }
}
