/*
 * Defines the C50 platform logger. It fixes the default network address and the device description
 * folder, limits A2L validation to ECU type "LSL", checks the C50 license flag and supplies the
 * C50 images. Both constructors set the name and default address in their own body, which runs
 * after the base constructor.
 */
namespace RaceCon.Model.Devices {
    using System;
    using System.Collections.Generic;
    using System.Drawing;

    using App.Properties;

    using RaceCon.Api;
    using RaceCon.Common;
    using static RaceCon.Core.ProgramArchive.Validation;


    public sealed class PlatformLoggerC50 : PlatformLogger {
        #region static methods
        /// <summary>
        /// Default address that both constructors assign. It is internal, so other code in the
        /// assembly can read it.
        /// </summary>
        internal const string DEFAULT_IP = "10.10.0.205";

        public static string getDisplayTypeName() {
            return App.Properties.Resources.strC50Name;
        }
        #endregion

        /// <summary>
        /// Copies the base validation options with a with-expression and replaces only the
        /// supported A2L ECU types. Every other base setting carries over unchanged.
        /// </summary>
        private protected override Options MakeValidationOptions()
            => base.MakeValidationOptions() with { SupportedA2LEcuTypes = new List<string>() { "LSL" } };

        #region constructors
        public PlatformLoggerC50() {
            mName = getTypeName();
            mIPAddress = DEFAULT_IP;
        }

        /// <summary>
        /// Builds the logger from its project files with the C50 PID. Guid.NewGuid() gives each
        /// instance made this way its own device part GUID.
        /// </summary>
        public PlatformLoggerC50(string a2lFile, string hexFile, string eccFile, string seedFilename, string errorTextFile, OutingCounterModes outingCounterMode, string pathToStaticFiles)
        : base(DevicePids.C50, a2lFile, hexFile, eccFile, seedFilename, errorTextFile, outingCounterMode, Guid.NewGuid(), pathToStaticFiles) {
            mName = getTypeName();
            mIPAddress = DEFAULT_IP;
        }
        #endregion

        #region implemented abstract members of Device


        /// <summary>
        /// Null means the C50 license is present. Otherwise an RcLicenseException naming this
        /// device type is returned, not thrown, for the caller to act on.
        /// </summary>
        protected internal override Exception LicenseIssueException {
            get {
                return RaceCon.Common.LicenseVerifier.LicenseProperties.LicenseC50 ? null : new RcLicenseException(this, String.Format(App.Properties.Resources.strDeviceLicenseException, getTypeName()));
            }
        }
        #endregion

        #region implemented abstract members of RCElement
        /// <summary>
        /// Fixed device description folder for this logger. It starts with a backslash and does not
        /// depend on any loaded files.
        /// </summary>
        protected internal override string getDeviceDescriptionPath() {
            return @"\DeviceDescriptions\C50";
        }
        #endregion

        #region static properties
        public override Image getImageDevice2D() {
            return Resources.c50_48x48;
        }

        public override Image getImageSmall2D() {
            return Resources.c50_16;
        }

        public override Image getImageSmall3D() {
            return Resources.c50_48;
        }

        public override Image getImageRibbonLarge() {
            return App.Properties.Resources.rcfl_device_c50_up_32px;
        }


        #endregion

    }
}
