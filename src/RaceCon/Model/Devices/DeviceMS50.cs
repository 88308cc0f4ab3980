/*
 * Configures a sealed DeviceMS5x controller that accepts A2L files of ECU type MS5 or MS50 and is
 * tied to the MS50 license flag, hex id and description folder. Only the large ribbon image is
 * overridden; the other images come from the base chain.
 */
using RaceCon.Common;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace RaceCon.Model.Devices
{
    public sealed class DeviceMS50 : DeviceMS5x
    {
        /// <summary>
        /// A copy of the base options with the A2L list set to both MS5 and MS50, so either type
        /// passes validation.
        /// </summary>
        private protected override Core.ProgramArchive.Validation.Options MakeValidationOptions()
            => base.MakeValidationOptions() with { SupportedA2LEcuTypes = new List<string> { "MS5", "MS50" } };
        
        public static String getDisplayTypeName()
        {
            return App.Properties.Resources.strMS50Name;
        }
        
        public DeviceMS50()
        {
        }

        public DeviceMS50(string name, string a2lFilename, string hexFile, string seedFilename, string iniFile, string errorTextFile, Guid devicePartGuid)
            : base(name, a2lFilename, hexFile, seedFilename, iniFile, errorTextFile, devicePartGuid)
        {
        }

        protected internal override Exception LicenseIssueException
        {
            get
            {
                // Null when licensed; otherwise an exception object that the caller receives.
                if (!LicenseVerifier.LicenseProperties.LicenseMS50)
                    return new RcLicenseException(this, String.Format(App.Properties.Resources.strDeviceLicenseException, getTypeName()));
                return null;
            }
        }

        public override Device.HexIds getHexId()
        {
            return Device.HexIds.HEXID_MS50;
        }

        protected internal override string getDeviceDescriptionPath()
        {
            return "\\DeviceDescriptions\\MS5.0";
        }

        public override Image getImageRibbonLarge()
        {
            return App.Properties.Resources.rcfl_device_ms50_up_32px;
        }
    }
}
