/*
 * Configures a DeviceMS5x controller for MS51 A2L files with its own license flag, hex id, MS5.1
 * description folder and all four images. The class is not sealed: DeviceMS55MS56Base derives from
 * it, so DeviceMS55 and DeviceMS56 inherit whatever they do not override themselves.
 */
using RaceCon.Common;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace RaceCon.Model.Devices
{
    public class DeviceMS51 : DeviceMS5x
    {
        /// <summary>
        /// Subclasses call this through base and then replace the list: DeviceMS55 sets MS51 again,
        /// and DeviceMS56 sets MS56.
        /// </summary>
        private protected override Core.ProgramArchive.Validation.Options MakeValidationOptions()
            => base.MakeValidationOptions() with { SupportedA2LEcuTypes = new List<string> { "MS51" } };

        public static String getDisplayTypeName()
        {
            return App.Properties.Resources.strMS51Name;
        }

        public DeviceMS51()
        {
        }

        public DeviceMS51(string name, string a2lFilename, string hexFile, string seedFilename, string iniFile, string errorTextFile, Guid devicePartGuid)
            : base(name, a2lFilename, hexFile, seedFilename, iniFile, errorTextFile, devicePartGuid)
        {
        }

        protected internal override Exception LicenseIssueException
        {
            get
            {
                // Null when the MS51 license is present; subclasses override this with their own
                // flags.
                if (!LicenseVerifier.LicenseProperties.LicenseMS51)
                    return new RcLicenseException(this, String.Format(App.Properties.Resources.strDeviceLicenseException, getTypeName()));
                return null;
            }
        }

        public override Device.HexIds getHexId()
        {
            return Device.HexIds.HEXID_MS51;
        }

        protected internal override string getDeviceDescriptionPath()
        {
            return "\\DeviceDescriptions\\MS5.1";
        }

        public override Image getImageSmall2D()
        {
            return App.Properties.Resources.ms51_16;
        }

        public override Image getImageSmall3D()
        {
            return App.Properties.Resources.ms51_48;
        }

        public override Image getImageDevice2D()
        {
            return App.Properties.Resources.ms51_48x48;
        }

        public override Image getImageRibbonLarge()
        {
            // Also used by DeviceMS55, which does not override the ribbon image.
            return App.Properties.Resources.rcfl_device_ms51_up_32px;
        }
    }
}
