using RaceCon.Common;
using System;
using System.Drawing;

namespace RaceCon.Model.Devices
{
    /// <summary>
    /// MS15 Sport; adds only its own licence, name, images and description folder to the MS15.
    /// </summary>
    public sealed class DeviceMS15Sport : DeviceMS15
    {
        /// <summary>
        /// new hides DeviceMS15's static method. Static calls bind to the named type, so
        /// DeviceMS15.getDisplayTypeName() still runs the MS15 version.
        /// </summary>
        public static new String getDisplayTypeName()
        {
            return App.Properties.Resources.strMS15SportName;
        }

        public DeviceMS15Sport()
        {
        }

        internal DeviceMS15Sport(string a2lFile, string hexFile, Guid devicePartGuid)
            : base("MS15 Sport", a2lFile, hexFile, devicePartGuid)
        {
        }

        protected internal override Exception LicenseIssueException
        {
            get
            {
                // A missing licence yields an exception object that is returned, not thrown. null
                // means the device is licensed.
                if (!LicenseVerifier.LicenseProperties.LicenseMS15Sport)
                    return new RcLicenseException(this, String.Format(App.Properties.Resources.strDeviceLicenseException, getTypeName()));
                return null;
            }
        }

        protected internal override string getDeviceDescriptionPath()
        {
            return "\\DeviceDescriptions\\MS15Sport";
        }

        public override Image getImageSmall2D()
        {
            return App.Properties.Resources.ms15sport_16;
        }

        public override Image getImageSmall3D()
        {
            return App.Properties.Resources.ms15sport_48;
        }

        public override Image getImageDevice2D()
        {
            return App.Properties.Resources.ms15sport_48x48;
        }

        public override Image getImageRibbonLarge()
        {
            return App.Properties.Resources.rcfl_device_ms15sport_32px;
        }
    }
}
