/*
 * Describes a bypass ECU device on top of DeviceMS5x. It reports the BYPASS PID and narrows
 * archive validation to the "BYP" A2L ECU type while keeping every other base option. It returns a
 * licence exception when the bypass licence flag is off. Both constructors set the address to
 * DEFAULT_IP after the base constructor has run, and the remaining members supply its images and
 * description folder.
 */
using RaceCon.Common;
using System;
using System.Drawing;
using RaceCon.Core.ProgramArchive;

namespace RaceCon.Model.Devices {
    public sealed class BypassECU : DeviceMS5x {
        /// <summary>
        /// Used by both constructors; deserialization may later replace it.
        /// </summary>
        private const string DEFAULT_IP = "10.10.0.200";

        /// <summary>
        /// The record with-expression copies the base options and replaces only
        /// SupportedA2LEcuTypes, so "BYP" is the one accepted A2L ECU type.
        /// </summary>
        private protected override Validation.Options MakeValidationOptions() {
            return base.MakeValidationOptions() with {
                SupportedA2LEcuTypes = new System.Collections.Generic.List<string> { "BYP" }
            };
        }

        /// <exclude/>
        public static new string getDisplayTypeName() {
            return App.Properties.Resources.strBypassECUName;
        }

        public BypassECU() : base() {
            // Set after base() returns, so it replaces any address the base constructor assigned.
            mIPAddress = DEFAULT_IP;
        }

        public BypassECU(string name, string a2lFilename, string hexFile, string seedFilename, string iniFile, string errorTextFile, Guid devicePartGuid)
            : base(name, a2lFilename, hexFile, seedFilename, iniFile, errorTextFile, devicePartGuid) {
            mIPAddress = DEFAULT_IP;
        }

        public override DevicePids MsiType => DevicePids.BYPASS;

        /// <exclude />
        protected internal override Exception LicenseIssueException {
            get {
                // Returns an exception rather than throwing; null means the licence allows this
                // device.
                if (!LicenseVerifier.LicenseProperties.LicenseBypassECU) {
                    return new RcLicenseException(this, string.Format(App.Properties.Resources.strDeviceLicenseException, getTypeName()));
                }
                return null;
            }
        }

        /// <exclude />
        public override bool isEngineController() {
            return false;
        }

        /// <exclude />
        public override HexIds getHexId() => HexIds.HEXID_NONE;

        /// <exclude />
        protected internal override string getDeviceDescriptionPath() {
            // Relative folder, with a leading backslash, for this device's description files.
            return @"\DeviceDescriptions\BypassECU";
        }

        /// <exclude />
        public override Image getImageSmall2D() => App.Properties.Resources.c60_16;

        /// <exclude />
        public override Image getImageSmall3D() => App.Properties.Resources.c60_48;

        /// <exclude />
        public override Image getImageDevice2D() => App.Properties.Resources.c60_48x48;

        /// <exclude />
        public override Image getImageRibbonLarge() => App.Properties.Resources.rcfl_device_c60_up_32px;
    }
}
