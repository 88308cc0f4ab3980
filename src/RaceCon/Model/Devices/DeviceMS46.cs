/*
 * Models a variant of DeviceMS25Sport that keeps its archive-based configuration reading and
 * reflash handling, but accepts only MED17_1_11 A2L files and has its own license flag, images and
 * description path.
 */
using RaceCon.Common;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace RaceCon.Model.Devices
{
    public sealed class DeviceMS46 : DeviceMS25Sport
    {
        /// <summary>
        /// base.MakeValidationOptions() has already narrowed the types to MS251_SPORT; this copy
        /// replaces that list again.
        /// </summary>
        private protected override Core.ProgramArchive.Validation.Options MakeValidationOptions()
            => base.MakeValidationOptions() with { SupportedA2LEcuTypes = new List<string> { "MED17_1_11" } };
        
        public static String getDisplayTypeName()
        {
            return App.Properties.Resources.strMS46Name;
        }

        public DeviceMS46()
        {
            // The base default constructor has already set this value and cleared the IP address.
            mCCPAddressCalcType = A2LAddressCalcType.UseRPAddress;
        }


        /// <summary>
        /// Passes the program archive on, so the base constructor reads its configuration text.
        /// </summary>
        internal DeviceMS46(string name, string a2lFilename, string hexFile, string seedFilename, string iniFile, string errorTextFile, string programArchive, Guid devicePartGuid)
            : base(name, a2lFilename, hexFile, seedFilename, iniFile, errorTextFile, programArchive, devicePartGuid)
        {
        }

        protected internal override Exception LicenseIssueException
        {
            get
            {
                // Null when the MS46 license is present; otherwise an exception object.
                if (!LicenseVerifier.LicenseProperties.LicenseMS46)
                    return new RcLicenseException(this, String.Format(App.Properties.Resources.strDeviceLicenseException, getTypeName()));
                return null;
            }
        }

        public override Image getImageSmall2D()
        {
            return App.Properties.Resources.MS4_6_16x16;
        }

        public override Image getImageSmall3D()
        {
            return App.Properties.Resources.MS4_6_48x48_3D;
        }

        public override Image getImageDevice2D()
        {
            return App.Properties.Resources.MS4_6_48x48;
        }

        public override Image getImageRibbonLarge()
        {
            return App.Properties.Resources.MS4_6_32x32;
        }

        protected internal override string getDeviceDescriptionPath()
        {
            return "\\DeviceDescriptions\\MS46Sport";
        }
    }
}
