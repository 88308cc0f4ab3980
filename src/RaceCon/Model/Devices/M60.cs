using System;
using System.Drawing;
using App.Properties;
using RaceCon.Common;

namespace RaceCon.Model.Devices
{
    /// <summary>
    /// The M60 sensor box: a platform mounted at one of the M60 positions of the car (its pid,
    /// M60_FL to M60_GB) that evaluates its sensors and sends them on.
    /// </summary>
    public class M60 : PlatformSensorBox
    {
        public new static string getDisplayTypeName() => Resources.strM60Name;

        public M60()
        {
        }

        public M60(DevicePids location, PaExtractor ex) : base(location, ex)
        {
        }

        protected internal override Exception LicenseIssueException =>
            LicenseVerifier.LicenseProperties.LicenseM60 ? null : new RcLicenseException(this, string.Format(Resources.strDeviceLicenseException, getTypeName()));

        public override Image getImageSmall2D() => Resources.m60_16;

        public override Image getImageSmall3D() => Resources.m60_48;

        /// <summary>The image of its mounting position (m60_fl ...), else the plain one.</summary>
        public override Image getImageDevice2D() => GetDiscoverImage("m60", "_48x48") ?? Resources.m60_48x48;

        public override Image getImageRibbonLarge() => getImageDevice2D();
    }
}
