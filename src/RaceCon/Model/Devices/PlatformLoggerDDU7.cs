/*
 * Defines the DDU7 display logger on the C60 logger. The file-based constructor adds a display
 * group set to the chosen display switch. A constant read from the loaded A2L data decides whether
 * channel-based display and brightness switching are offered, and that also widens the list of
 * display switches. The class limits A2L validation to "DSL", reserves the display group's CAN ids
 * and checks the DDU7 license. It allows configuration upload only when the license permits upload
 * from display devices.
 */
namespace RaceCon.Model.Devices {
    using System;
    using System.Drawing;

    using App.Properties;

    using RaceCon.Common;
    using static RaceCon.Core.ProgramArchive.Validation;


    public sealed class PlatformLoggerDDU7 : PlatformLoggerC60 {
        /// <summary>
        /// A2L constant whose value marks channel-based display control as available.
        /// </summary>
        private const string SYS_DISP_CTRL_AVAILABLE = "SYS_DISP_CTRL_AVAILABLE";
        /// <summary>
        /// Value the constant must equal. object.Equals compares it as a boxed double, so a stored
        /// double 1.0 matches but a stored int 1 does not.
        /// </summary>
        private const double SYS_DISP_CTRL_AVAILABLE_TRUE_VAL = 1.0;

        private protected override Options MakeValidationOptions()
            => base.MakeValidationOptions() with { SupportedA2LEcuTypes = new System.Collections.Generic.List<string>() { "DSL" } };

        #region static methods
        /// <summary>
        /// Default address assigned by both constructors.
        /// </summary>
        internal const string DEFAULT_IP = "10.10.0.207";

        public static string getDisplayTypeName() {
            return App.Properties.Resources.strDDU7Name;
        }
        #endregion

        #region constructors
        public PlatformLoggerDDU7() {
            mName = getTypeName();
            mIPAddress = DEFAULT_IP;
        }

        /// <summary>
        /// Passes the files to the C60 base, then sets the name and the default address.
        /// </summary>
        public PlatformLoggerDDU7(string a2lFile, string hexFile, string eccFile, string seedFilename, string errorTextFile, OutingCounterModes outingCounterMode, DisplaySwitches displaySwitch, string pathToStaticFiles)
        : base(DevicePids.DDU8, a2lFile, hexFile, eccFile, seedFilename, errorTextFile, outingCounterMode, pathToStaticFiles) {
            mName = getTypeName();
            mIPAddress = DEFAULT_IP;

            // Every DDU7 built from files starts with one DDU7 display group that uses
            // displaySwitch.
            AddBoxElement(new BoxElement[] { new GroupDisplay(this, DisplayTypes.DDU7, displaySwitch) }, false, -1);
        }
        #endregion

        #region properties
        /// <summary>
        /// A new array is built on every read.
        /// </summary>
        public override string[] SupportedDisplaySwitches {
            get {
                // When the A2L data enables channel control, four switch descriptions are
                // returned, including the channel option. Otherwise the base list is used.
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
        /// Sealed, so no subclass can change the reserved CAN ids. They are taken from the display
        /// group's PPM1 set.
        /// </summary>
        private protected sealed override uint[] ReservedCanIds { get { return GroupDisplay.PPM1ReservedCanIds; } }

        public override bool SupportsChannelBasedDisplaySwitch {
            // True only when A2L data is loaded, has constants, contains the key and its value
            // equals 1.0. Each missing step yields false instead of throwing.
            get { return mA2LDataProvider != null && mA2LDataProvider.A2lConstants != null && mA2LDataProvider.A2lConstants.ContainsKey(SYS_DISP_CTRL_AVAILABLE) && object.Equals(mA2LDataProvider.A2lConstants[SYS_DISP_CTRL_AVAILABLE], SYS_DISP_CTRL_AVAILABLE_TRUE_VAL); }
        }

        public override bool SupportsChannelBasedBrightnessSwitch {
            // Brightness switching follows the same A2L constant as display switching.
            get { return SupportsChannelBasedDisplaySwitch; }
        }
        #endregion

        #region implemented abstract members of Device
        /// <summary>
        /// Null means the DDU7 license is present; otherwise a license exception naming this type
        /// is returned.
        /// </summary>
        protected internal override Exception LicenseIssueException {
            get {
                return LicenseVerifier.LicenseProperties.LicenseDDU7 ? null : new RcLicenseException(this, String.Format(App.Properties.Resources.strDeviceLicenseException, getTypeName()));
            }
        }

        public override Image getImageDevice2D() {
            return Resources.ddu7_48x48;
        }

        public override Image getImageSmall2D() {
            return Resources.ddu9_16;
        }

        public override Image getImageSmall3D() {
            return Resources.ddu7_48;
        }

        /// <summary>
        /// Upload permission comes only from the license flag for display devices, not from any
        /// device state.
        /// </summary>
        public override bool IsUploadConfigurationAllowed() {
            return LicenseVerifier.LicenseProperties.AllowUploadFromDisplayDevice;
        }
        #endregion

        #region implemented abstract members of RCElement
        protected internal override string getDeviceDescriptionPath() {
            return @"\DeviceDescriptions\DDU7";
        }
        #endregion

        #region static properties
        public override Image getImageRibbonLarge() {
            return App.Properties.Resources.rcfl_device_ddu7_up_32px;
        }
        #endregion
    }
}
