using System;
using System.Collections.Generic;
using System.Drawing;
using RaceCon.Common;
using RaceCon.Licensing;

namespace RaceCon.Model.Devices
{
    /// <summary>
    /// An ECU of any type, described only by the description and data file the user picks; no ECU
    /// type check applies to it.
    /// </summary>
    public sealed class CustomEcu : Ecu
    {
        /// <summary>No restriction: every ECU type of a description file is accepted.</summary>
        internal static List<string> getSupportedA2LECUTypes() => null;

        public static new string getDisplayTypeName() => App.Properties.Resources.strCustomECUName;

        public CustomEcu()
        {
        }

        public CustomEcu(string a2lFile, string hexFile, Guid devicePartGuid)
            : base(DevicePids.UK, getDisplayTypeName(), a2lFile, hexFile, string.Empty, devicePartGuid)
        {
        }

        protected internal override Exception LicenseIssueException =>
            LicenseVerifier.LicenseProperties.LicenseCustomECU
                ? null
                : new RcLicenseException(this, string.Format(App.Properties.Resources.strDeviceLicenseException, getTypeName()));

        public override Image getImageSmall2D() => App.Properties.Resources.CustomECU_16;

        public override Image getImageSmall3D() => App.Properties.Resources.CustomECU_48;

        public override Image getImageDevice2D() => App.Properties.Resources.CustomECU_48;

        protected internal override string getDeviceDescriptionPath() => @"\DeviceDescriptions\CustomEcu";

        public override T Accept<T>(IImportVisitor<T> visitor) => visitor.Visit(this);
    }
}
