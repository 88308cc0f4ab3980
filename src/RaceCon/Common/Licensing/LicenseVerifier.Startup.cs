using System.IO;
using RaceCon.Licensing;

namespace RaceCon.Common.Licensing
{
    public partial class LicenseVerifier
    {
        /// <summary>
        /// Puts the licence file named in the settings (in the licence store) in use if it is
        /// valid, else the standard licence; a refused file is cleared from the settings.
        /// </summary>
        public static global::RaceCon.Licensing.LicensingState LoadStartupLicense()
        {
            string fileName = RcSettings.Default.LicenseFile;
            if (string.IsNullOrEmpty(fileName))
            {
                return LoadStandardLicense();
            }
            var license = GetAndCheckLicense(Path.Combine(ApplicationPaths.LicensePath, fileName));
            if (license == null)
            {
                RcSettings.Default.LicenseFile = null;
                LoadStandardLicense();
                return global::RaceCon.Licensing.LicensingState.LicenseInvalid;
            }
            SetLicense(license, fileName);
            return global::RaceCon.Licensing.LicensingState.LicenseValid;
        }
    }
}
