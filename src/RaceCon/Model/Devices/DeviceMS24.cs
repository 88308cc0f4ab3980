using RaceCon.Common;
using RaceCon.Licensing;
using RaceCon.Model.Vehicles;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace RaceCon.Model.Devices
{
    /// <summary>
    /// MS24 engine controller set up from its description and data files, like the MS5x family;
    /// the MS24 from a program archive is DeviceMS24PPM2.
    /// </summary>
    public sealed class DeviceMS24 : DeviceMS5x
    {
        /// <summary>
        /// A new list on each call, so callers may change it freely.
        /// </summary>
        internal static List<string> getSupportedA2LECUTypes() { return new List<string> { "MS24" }; }
        private protected override Core.ProgramArchive.Validation.Options MakeValidationOptions()
            => base.MakeValidationOptions() with { SupportedA2LEcuTypes = getSupportedA2LECUTypes() };

        public static String getDisplayTypeName()
        {
            return App.Properties.Resources.strMS24Name;
        }

        /// <summary>
        /// The migration of a project's MS24 devices when it loads; true when one changed. The
        /// loading vehicle shows no step for any version, so nothing changes.
        /// </summary>
        internal static bool migrateMS24(Vehicle vehicle, ApplicationVersion versionLastWritten)
        {
            return false;
        }

        public DeviceMS24()
        {
        }

        /// <summary>
        /// Sets the name "MS24" when the caller gives none.
        /// </summary>
        public DeviceMS24(string a2lFile, string hexFile, string seedFilename, string iniFile, string errorTextFile, Guid devicePartGuid)
            : base("MS24", a2lFile, hexFile, seedFilename, iniFile, errorTextFile, devicePartGuid)
        {
        }

        protected internal override Exception LicenseIssueException
        {
            get
            {
                if (!LicenseVerifier.LicenseProperties.LicenseMS24)
                    return new RcLicenseException(this, String.Format(App.Properties.Resources.strDeviceLicenseException, getTypeName()));
                return null;
            }
        }

        protected internal override string getDeviceDescriptionPath()
        {
            return "\\DeviceDescriptions\\MS24";
        }

        public override Image getImageSmall2D()
        {
            return App.Properties.Resources.ms24_16;
        }

        public override Image getImageSmall3D()
        {
            return App.Properties.Resources.ms24_48;
        }

        public override Image getImageDevice2D()
        {
            return App.Properties.Resources.ms24_48x48;
        }

        public override Image getImageRibbonLarge()
        {
            return App.Properties.Resources.rcfl_device_ms24_32px;
        }
    }
}
