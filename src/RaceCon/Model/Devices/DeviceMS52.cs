/*
 * Configures a sealed DeviceMS5x controller for MS52 A2L files with its own license, hex id, MS5.2
 * description folder and images. XmlType gives it the serialized name DeviceMS5, so project files
 * refer to it by that name rather than by the class name.
 */
using RaceCon.Common;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;

namespace RaceCon.Model.Devices
{
    [XmlType("DeviceMS5")]
    public sealed class DeviceMS52 : DeviceMS5x
    {
        /// <summary>
        /// Static and building a new list on each call, so the types can be read without an
        /// instance.
        /// </summary>
        internal static List<string> getSupportedA2LECUTypes() { return new List<string> {  "MS52" }; }
        /// <summary>
        /// Replaces the base A2L types with this class's single MS52 entry.
        /// </summary>
        private protected override Core.ProgramArchive.Validation.Options MakeValidationOptions()
            => base.MakeValidationOptions() with { SupportedA2LEcuTypes = getSupportedA2LECUTypes() };

        public static String getDisplayTypeName()
        {
            return App.Properties.Resources.strMS52Name;
        }

        public DeviceMS52()
        {
        }

        /// <summary>
        /// Fixes the device name to MS5.2; the other public constructor takes the name from the
        /// caller.
        /// </summary>
        public DeviceMS52(string a2lFile, string hexFile, string seedFilename, string iniFile, string errorTextFile, Guid devicePartGuid)
            : base("MS5.2", a2lFile, hexFile, seedFilename, iniFile, errorTextFile, devicePartGuid)
        {
        }

        public DeviceMS52(string name, string a2lFile, string hexFile, string seedFilename, string iniFile, string errorTextFile, Guid devicePartGuid)
            : base(name, a2lFile, hexFile, seedFilename, iniFile, errorTextFile, devicePartGuid)
        {
        }

        protected internal override Exception LicenseIssueException
        {
            get
            {
                // Null when the MS52 license is present; otherwise an exception object.
                if (!LicenseVerifier.LicenseProperties.LicenseMS52)
                    return new RcLicenseException(this, String.Format(App.Properties.Resources.strDeviceLicenseException, getTypeName()));
                return null;
            }
        }

        protected internal override string getDeviceDescriptionPath()
        {
            return "\\DeviceDescriptions\\MS5.2";
        }

        public override Device.HexIds getHexId()
        {
            return Device.HexIds.HEXID_MS52;
        }

        public override Image getImageSmall2D()
        {
            return App.Properties.Resources.ms52_16;
        }

        public override Image getImageSmall3D()
        {
            return App.Properties.Resources.ms52_48;
        }

        public override Image getImageDevice2D()
        {
            return App.Properties.Resources.ms52_48x48;
        }

        public override Image getImageRibbonLarge()
        {
            return App.Properties.Resources.rcfl_device_ms52_32px;
        }
    }
}
