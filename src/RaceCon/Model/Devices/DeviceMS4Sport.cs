/*
 * Names a sealed MS4 Sport controller on top of DeviceMS40, inheriting its A2L type, channels,
 * images and firmware service, and adding only its license check, description path and hex id
 * override.
 */
using RaceCon.Common;
using System;

namespace RaceCon.Model.Devices
{
    public sealed class DeviceMS4Sport : DeviceMS40, IDeviceSyncSupport, IDeviceA2LBased, IDeviceDataExchangeSupport
    {
        public static String getDisplayTypeName()
        {
            return App.Properties.Resources.strMS4SportName;
        }

        public DeviceMS4Sport()
        {
        }

        /// <summary>
        /// The protected base constructor first lets the name MS4.0 be set and then replaces it
        /// with MS4 Sport.
        /// </summary>
        internal DeviceMS4Sport(string a2lFile, string hexFile, Guid devicePartGuid)
            : base("MS4 Sport", a2lFile, hexFile, devicePartGuid)
        {
        }

        protected internal override Exception LicenseIssueException
        {
            get
            {
                if (!LicenseVerifier.LicenseProperties.LicenseMS4Sport)
                    return new RcLicenseException(this, String.Format(App.Properties.Resources.strDeviceLicenseException, getTypeName()));

                return null;
            }
        }

        protected internal override string getDeviceDescriptionPath()
        {
            return "\\DeviceDescriptions\\MS4Sport";
        }

        public override Device.HexIds getHexId()
        {
            // Returns the same hex id that DeviceMS40 returns.
            return Device.HexIds.HEXID_MS40;
        }
    }
}
