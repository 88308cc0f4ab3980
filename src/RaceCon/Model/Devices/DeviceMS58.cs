/*
 * Configures a sealed DeviceMS5x controller for MS58 A2L files, with its own license flag and
 * MS5.8 description folder; it overrides no images, so those come from the base chain.
 */
using RaceCon.Common;
using RaceCon.GuiLayer;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RaceCon.Model.Devices
{
    public sealed class DeviceMS58 : DeviceMS5x
    {
        /// <summary>
        /// Replaces the base A2L types with the single entry MS58.
        /// </summary>
        private protected override Core.ProgramArchive.Validation.Options MakeValidationOptions()
            => base.MakeValidationOptions() with { SupportedA2LEcuTypes = new List<string> { "MS58" } };

        public static String getDisplayTypeName()
        {
            return App.Properties.Resources.strMS58Name;
        }

        public DeviceMS58()
        {
        }

        public DeviceMS58(string name, string a2lFilename, string hexFile, string seedFilename, string iniFile, string errorTextFile, Guid devicePartGuid)
            : base(name, a2lFilename, hexFile, seedFilename, iniFile, errorTextFile, devicePartGuid)
        {
        }

        protected internal override Exception LicenseIssueException
        {
            get
            {
                // Null when the MS58 license is present; otherwise an exception object for the
                // caller.
                if (!LicenseVerifier.LicenseProperties.LicenseMS58)
                    return new RcLicenseException(this, String.Format(App.Properties.Resources.strDeviceLicenseException, getTypeName()));
                return null;
            }
        }

        public override Device.HexIds getHexId()
        {
            // Reports the same hex id as DeviceMS50.
            return Device.HexIds.HEXID_MS50;
        }

        protected internal override string getDeviceDescriptionPath()
        {
            return "\\DeviceDescriptions\\MS5.8";
        }
    }
}
