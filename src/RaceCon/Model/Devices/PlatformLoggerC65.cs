/*
 * Defines the C65 logger, a PPM2-family logger built from a device description rather than from
 * individual files. CreateC65 reads the logger definition and resolves the device address. It then
 * extracts the DCP-only program archive files into a C65 subfolder of the target and passes the
 * extractor and definition to the protected constructor. The class also sets its validation rules,
 * license check and lock name, and builds its description folder from the logger definition's data
 * path. The C70 logger derives from it and reuses this constructor.
 */
namespace RaceCon.Model.Devices {
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Xml.Serialization;

    using App.Properties;

    using RaceCon.Api;
    using RaceCon.Common;
    using static RaceCon.Core.ProgramArchive.Validation;
    using RaceCon.Licensing;


    public class PlatformLoggerC65 : PlatformLoggerPPM2 {
        #region static methods

        /// <summary>
        /// Subfolder name passed to the extractor, so the C65 files land in their own folder under
        /// the target path.
        /// </summary>
        private const string strC65Path = @"\C65";

        public static string getDisplayTypeName() {
            return App.Properties.Resources.strC65Name;
        }

        /// <summary>
        /// Import factory. The pid both selects the discovered address and becomes the device's
        /// PID.
        /// </summary>
        public static PlatformLoggerPPM2 CreateC65(MS6DeviceDescription devDesc, DevicePids pid, string srcPath, string targetPath, OutingCounterModes outingCtr) {
            MS6DeviceDescription.DLP ecuDef = devDesc.getLogger();

            // Looks up the discovery address for this pid, cast to a byte. When there is no
            // discovery data, or the lookup yields null, the description's host IP is used.
            string ip = ecuDef.Discover?.GetIP((byte) pid) ?? devDesc.HostIP;

            PaExtractor ex = new PaExtractor();
            // Extracts only DCP-category files, taken from the definition's data path under
            // srcPath, into targetPath plus the C65 subfolder.
            ex.Extract(srcPath, ecuDef.DataPath, targetPath, strC65Path, FileTypeCategory.DcpOnly);

            return new PlatformLoggerC65(pid, ip, ex, ecuDef, outingCtr, Guid.NewGuid());
        }
        #endregion

        #region constructors
        public PlatformLoggerC65() {
            mName = getTypeName();
        }

        /// <summary>
        /// Protected internal so that the factory and subclasses can supply their own PID and GUID.
        /// </summary>
        protected internal PlatformLoggerC65(DevicePids pid, string ipAddress, PaExtractor ex, MS6DeviceDescription.DLP dlpDef, OutingCounterModes outingCounterMode, Guid devicePartGuid)
        : base(pid, ipAddress, ex, outingCounterMode, devicePartGuid, dlpDef) {
        }
        #endregion

        /// <summary>
        /// Lock name reported to the base class; the C70 logger replaces it.
        /// </summary>
        private protected override string PstLockName => "LPM2";

        #region implemented abstract members of Device
        protected internal override Exception LicenseIssueException {
            get {
                return LicenseVerifier.LicenseProperties.LicenseC65 ? null : new RcLicenseException(this, String.Format(App.Properties.Resources.strDeviceLicenseException, getTypeName()));
            }
        }

        /// <summary>
        /// Starts from the base options. Requires and validates an A2L file of type "LPM", requires
        /// a DLP part, checks DCP compatibility and uses the device description. ECC and TPL
        /// validation are off, and a missing ECC file is allowed.
        /// </summary>
        private protected override Options MakeValidationOptions()
            => base.MakeValidationOptions() with
            {
                SupportedA2LEcuTypes = new List<string>() { "LPM" },
                DLPPartRequired = true,
                CheckDcpCompatibility = true,
                IgnoreDeviceDescription = false,
                ValidateA2L = true,
                FailIfEccFileIsMissing = false,
                ValidateEccFile = false,
                FailIfA2LFileIsMissing = true,
                ValidateTpl = false
            };

        /// <summary>
        /// No hex id applies to this logger.
        /// </summary>
        public override HexIds getHexId() {
            return HexIds.HEXID_NONE;
        }
        #endregion

        #region implemented abstract members of RCElement
        /// <summary>
        /// Appends the logger definition's data path to the fixed C65 folder. If that data path is
        /// itself rooted, Path.Combine returns it alone.
        /// </summary>
        protected internal override string getDeviceDescriptionPath() {
            return Path.Combine(@"\DeviceDescriptions\C65", DLP.DataPath);
        }
        #endregion

        #region static properties
        public override Image getImageRibbonLarge() {
            return App.Properties.Resources.rcfl_device_c60_up_32px;
        }
        #endregion

    }
}
