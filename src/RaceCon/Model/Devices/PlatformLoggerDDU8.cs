/*
 * Defines the DDU8 display logger on the C60 logger. It matches the DDU7 logger except for its A2L
 * type "DLP", license flag, images and description folder. It also has an extra constructor that
 * builds it from an existing C60 logger. Channel-based display and brightness switching depend on
 * an A2L constant equal to 1.0, which also adds the channel option to the display switch list. The
 * file-based constructor adds a display group set to the given switch.
 */
namespace RaceCon.Model.Devices {
    using System;
    using System.Drawing;

    using App.Properties;

    using RaceCon.Api;
    using RaceCon.Common;
    using static RaceCon.Core.ProgramArchive.Validation;
    using RaceCon.Licensing;


    public sealed class PlatformLoggerDDU8 : PlatformLoggerC60 {
        /// <summary>
        /// A2L constant that marks channel-based display control as available.
        /// </summary>
        private const string SYS_DISP_CTRL_AVAILABLE = "SYS_DISP_CTRL_AVAILABLE";
        /// <summary>
        /// Compared as a boxed double, so only a stored double 1.0 counts as enabled.
        /// </summary>
        private const double SYS_DISP_CTRL_AVAILABLE_TRUE_VAL = 1.0;

        /// <summary>
        /// Only the supported A2L ECU types differ from the C60 options.
        /// </summary>
        private protected override Options MakeValidationOptions()
            => base.MakeValidationOptions() with { SupportedA2LEcuTypes = new System.Collections.Generic.List<string>() { "DLP" } };

        #region static methods
        public static string getDisplayTypeName() {
            return App.Properties.Resources.strDDU8Name;
        }
        #endregion

        #region constructors
        /// <summary>
        /// Sets the type name and a fixed default address written inline here.
        /// </summary>
        public PlatformLoggerDDU8() {
            mName = getTypeName();
            mIPAddress = "10.10.0.207";
        }

        /// <summary>
        /// Passes the DDU8 PID and the files to the C60 base, then sets the name and address.
        /// </summary>
        public PlatformLoggerDDU8(string a2lFile, string hexFile, string eccFile, string seedFilename, string errorTextFile, OutingCounterModes outingCounterMode, DisplaySwitches displaySwitch, string pathToStaticFiles)
        : base(DevicePids.DDU8, a2lFile, hexFile, eccFile, seedFilename, errorTextFile, outingCounterMode, pathToStaticFiles) {
            mName = getTypeName();
            mIPAddress = "10.10.0.207";

            // Each DDU8 built from files starts with one DDU8 display group that uses
            // displaySwitch.
            AddBoxElement(new BoxElement[] { new GroupDisplay(this, DisplayTypes.DDU8, displaySwitch) }, false, -1);
        }

        /// <summary>
        /// Hands everything to the C60 copying constructor. Name, address and display group are not
        /// set here, so they stay as that constructor leaves them.
        /// </summary>
        public PlatformLoggerDDU8(PlatformLoggerC60 logger)
        : base(logger) {

        }
        #endregion

        #region properties
        /// <summary>
        /// Returns a fresh array on each read.
        /// </summary>
        public override string[] SupportedDisplaySwitches {
            get {
                // Offers the four switch descriptions, including the channel option, only when the
                // A2L constant enables channel control. Otherwise the base list is used.
                if ( SupportsChannelBasedDisplaySwitch ) {
                    return new string[] {
                        RaceCon.GuiLayer.EnumDesc.GetDescription(DisplaySwitches.RotarySwitch),
                        RaceCon.GuiLayer.EnumDesc.GetDescription(DisplaySwitches.UpdownButton),
                        RaceCon.GuiLayer.EnumDesc.GetDescription(DisplaySwitches.UpdownButtonWithWrapAround),
                        RaceCon.GuiLayer.EnumDesc.GetDescription(DisplaySwitches.Channel)
                };
                }

                return base.SupportedDisplaySwitches;
            }
        }

        /// <summary>
        /// Sealed, so subclasses keep the display group's PPM1 reserved CAN ids.
        /// </summary>
        private protected sealed override uint[] ReservedCanIds { get { return GroupDisplay.PPM1ReservedCanIds; } }

        public override bool SupportsChannelBasedDisplaySwitch {
            // False when A2L data, its constants or the key are missing, or when the value is not
            // the double 1.0. No step throws on missing data.
            get { return mA2LDataProvider != null && mA2LDataProvider.A2lConstants != null && mA2LDataProvider.A2lConstants.ContainsKey(SYS_DISP_CTRL_AVAILABLE) && object.Equals(mA2LDataProvider.A2lConstants[SYS_DISP_CTRL_AVAILABLE], SYS_DISP_CTRL_AVAILABLE_TRUE_VAL); }
        }

        public override bool SupportsChannelBasedBrightnessSwitch {
            // Tied to the same A2L constant as display switching.
            get { return SupportsChannelBasedDisplaySwitch; }
        }
        #endregion

        #region implemented abstract members of Device
        /// <summary>
        /// Returns, not throws, a license exception when the DDU8 license flag is off.
        /// </summary>
        protected internal override Exception LicenseIssueException {
            get {
                return LicenseVerifier.LicenseProperties.LicenseDDU8 ? null : new RcLicenseException(this, String.Format(App.Properties.Resources.strDeviceLicenseException, getTypeName()));
            }
        }

        public override Image getImageDevice2D() {
            return Resources.ddu8_48x48;
        }

        public override Image getImageSmall2D() {
            return Resources.ddu8_16;
        }

        public override Image getImageSmall3D() {
            return Resources.ddu8_48;
        }

        /// <summary>
        /// Decided only by the license flag for uploading from display devices.
        /// </summary>
        public override bool IsUploadConfigurationAllowed() {
            return LicenseVerifier.LicenseProperties.AllowUploadFromDisplayDevice;
        }
        #endregion

        #region implemented abstract members of RCElement
        protected internal override string getDeviceDescriptionPath() {
            return @"\DeviceDescriptions\DDU8";
        }
        #endregion

        #region static properties
        public override Image getImageRibbonLarge() {
            return App.Properties.Resources.rcfl_device_ddu8_up_32px;
        }
        #endregion
    }
}
