/*
 * Configures a DeviceMS55MS56Base controller for MS56 A2L files with its own license flag,
 * MS5.6-ECU description folder and all four images, and inherits the logger-linked deletion from
 * its base.
 */
using RaceCon.Common;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace RaceCon.Model.Devices
{
    public class DeviceMS56 : DeviceMS55MS56Base
    {
        /// <summary>
        /// The base chain yields MS51 first; this copy replaces it with MS56.
        /// </summary>
        private protected override Core.ProgramArchive.Validation.Options MakeValidationOptions()
            => base.MakeValidationOptions() with { SupportedA2LEcuTypes = new List<string> { "MS56" } };

        public static String getDisplayTypeName() { return App.Properties.Resources.strMS56Name; }

        public DeviceMS56() { }

        public DeviceMS56(string name, string a2lFile, string hexFile, string seedFilename, string iniFile, string errorTextFile, Guid devicePartGuid)
            : base(name, a2lFile, hexFile, seedFilename, iniFile, errorTextFile, devicePartGuid)
        {
        }

        protected internal override Exception LicenseIssueException
        {
            get
            {
                // Null when the MS56 license is present; otherwise an exception object.
                if (!LicenseVerifier.LicenseProperties.LicenseMS56)
                    return new RcLicenseException(this, String.Format(App.Properties.Resources.strDeviceLicenseException, getTypeName()));
                return null;
            }
        }

        public override Device.HexIds getHexId()
        {
            // Reports the same hex id as DeviceMS55.
            return Device.HexIds.HEXID_MS55;
        }

        protected internal override string getDeviceDescriptionPath()
        {
            return "\\DeviceDescriptions\\MS5.6-ECU";
        }

        public override Image getImageSmall2D()
        {
            return App.Properties.Resources.ms56_16;
        }

        public override Image getImageSmall3D()
        {
            return App.Properties.Resources.ms56_48;
        }

        public override Image getImageDevice2D()
        {
            return App.Properties.Resources.ms56_48x48;
        }

        /// <summary>
        /// Unlike DeviceMS55, this class sets its own ribbon image instead of using DeviceMS51's.
        /// </summary>
        public override Image getImageRibbonLarge()
        {
            return App.Properties.Resources.rcfl_device_ms56_32px;
        }
    }
}
