using RaceCon.Common;
using RaceCon.Core;
using System;
using System.Linq;
using ProgramArchive = RaceCon.Core.ProgramArchive;

namespace RaceCon.Model.Devices
{
    public sealed class DevicePSU_F1 : DeviceMS5x
    {
        /// <summary>
        /// PSU-F1 struggles with different PSU and PSUH test platform PSUA ecu-files (due to deviation form standard of what's supposed to be there)
        /// Hence, we can't validate A2L files until the DXF's are rebuilt and configured like Onboard 3.21.7 (Channels starting from 1).
        /// Meanwhile, until additional production PSU-F1 devices and PSU-F1 coding on PSU machine, there are A2L's that are accepted so far. We add a guard to suppress validation errors.
        /// </summary>
        private protected override ProgramArchive.Validation.Options MakeValidationOptions() =>
            base.MakeValidationOptions() with { SupportedA2LEcuTypes = ["PSUA"] }; // ECU type as defined in a2l File

        public static string getDisplayTypeName()
        {
            return App.Properties.Resources.strPSUF1Name;
        }        
        #region Construction
        public DevicePSU_F1()
        {
            // The IP address is fixed for every PSU-F1 and is set in both constructors, so each
            // construction path ends up with the same address.
            mIPAddress = "10.10.0.201"; // a given for every PSU-F1 because of a fixed ethernet cable runtime (IP address must not be changable!)               
        }

        public DevicePSU_F1(string name, string a2lFilename, string hexFile, string seedFilename, string iniFile, string errorTextFile, Guid devicePartGuid) :
            base(name, a2lFilename, hexFile, seedFilename, iniFile, errorTextFile, devicePartGuid)
        {
            mIPAddress = "10.10.0.201";
        }
        #endregion

        #region Properties        
        public override DevicePids MsiType => DevicePids.PDB_PSUF1;
        #endregion

        #region Methods
        /// <summary>
        /// A null result means the PSU-F1 license is present. Otherwise a license exception naming
        /// the device type is returned.
        /// </summary>
        protected internal override Exception LicenseIssueException => LicenseVerifier.LicenseProperties.LicensePSU_F1 ? 
            null : 
            new RcLicenseException(this, String.Format(App.Properties.Resources.strDeviceLicenseException, getTypeName()));

        public override bool isEngineController()
        {
            return false;
        }

        public override HexIds getHexId()
        {
            return HexIds.HEXID_NONE;
        }

        /// <summary>
        /// The relative folder holding the PSU-F1 device descriptions. The leading backslash is
        /// part of the expected form.
        /// </summary>
        protected internal override string getDeviceDescriptionPath()
        {
            return "\\DeviceDescriptions\\PSU-F1";
        }
        #endregion

        #region Picturs
        public override System.Drawing.Image getImageSmall2D()
        {
            return App.Properties.Resources.psu_f1_16;
        }

        public override System.Drawing.Image getImageSmall3D()
        {
            return App.Properties.Resources.psu_f1_48;
        }

        public override System.Drawing.Image getImageDevice2D()
        {
            return App.Properties.Resources.psu_f1_48x48;
        }

        public override System.Drawing.Image getImageRibbonLarge()
        {
            return App.Properties.Resources.psu_f1_32;
        }
        #endregion
    }
}
