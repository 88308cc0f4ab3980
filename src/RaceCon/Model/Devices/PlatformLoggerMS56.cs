/*
 * The MS5.6 logger reuses the shared MS55/MS56 base, which sets the name and default address and
 * ties deletion and the part guid to the vehicle's engine controller. This class only adds the A2L
 * ECU type, the license check, the description folder and the icons.
 */
namespace RaceCon.Model.Devices {
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Xml.Serialization;

    using App.Properties;

    using log4net;

    using RaceCon.Common;
    using static RaceCon.Core.ProgramArchive.Validation;
    using RaceCon.Licensing;


    public sealed class PlatformLoggerMS56 : PlatformLoggerMS55MS56Base {
        #region static methods
        public static string getDisplayTypeName() {
            return App.Properties.Resources.strMS56LoggerName;
        }
        #endregion

        /// <summary>
        /// Accepts only A2L files declaring LPI, the same type as MS55.
        /// </summary>
        private protected override Options MakeValidationOptions()
            => base.MakeValidationOptions() with { SupportedA2LEcuTypes = new List<string>() { "LPI" } };


        #region constructors
        /// <summary>
        /// The name and default address still come from the base's parameterless constructor.
        /// </summary>
        public PlatformLoggerMS56() {

        }

        /// <summary>
        /// The MS55 product id is passed to the base, so both loggers share that id.
        /// </summary>
        public PlatformLoggerMS56(string a2lFile, string hexFile, string eccFile, string seedFilename, string errorTextFile, OutingCounterModes outingCounterMode, Guid devicePartGuid, string pathToStaticFiles)
        : base(DevicePids.PLMS55, a2lFile, hexFile, eccFile, seedFilename, errorTextFile, outingCounterMode, devicePartGuid, pathToStaticFiles) {
        }
        #endregion

        /// <summary>
        /// Null when the MS56 license is present; otherwise an exception naming this type, for the
        /// caller to handle.
        /// </summary>
        protected internal override Exception LicenseIssueException {
            get {
                return LicenseVerifier.LicenseProperties.LicenseMS56 ? null : new RcLicenseException(this, String.Format(App.Properties.Resources.strDeviceLicenseException, getTypeName()));
            }
        }

        protected internal override string getDeviceDescriptionPath() {
            return @"\DeviceDescriptions\MS5.6-Logger";
        }

        /// <summary>
        /// Uses the C55 icons, matching the base ribbon image.
        /// </summary>
        public override Image getImageDevice2D() {
            return Resources.c55_48x48;
        }

        public override Image getImageSmall2D() {
            return Resources.c55_16;
        }

        public override Image getImageSmall3D() {
            return Resources.c55_48;
        }
    }
}
