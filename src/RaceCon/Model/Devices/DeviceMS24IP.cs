using System;
using System.IO;
using RaceCon.Common;
using RaceCon.Licensing;
using static RaceCon.Common.MS6DeviceDescription;

namespace RaceCon.Model.Devices
{
    /// <summary>
    /// MS24 reached over IP: built and programmed like the MS24 from its program archive, under
    /// its own licence right.
    /// </summary>
    public sealed class DeviceMS24IP : DeviceMS24PPM2
    {
        public static new string getDisplayTypeName()
        {
            return App.Properties.Resources.strMS24IPName;
        }

        /// <summary>
        /// Returns a new box element for one ECU or master entry of a device description; the
        /// caller adds it to the vehicle.
        /// </summary>
        public static new EcuArchiveBased CreateDevicePart(string hostIP, ECU ecuDef, string pstFile, Guid devicePartGuid, OutingCounterModes outingCtr = OutingCounterModes.RaceTrack)
        {
            switch (ecuDef.DeviceType)
            {
                case DEVICETYPE.ECU:
                case DEVICETYPE.MASTER:
                    var extractor = new PaExtractor();
                    extractor.Extract(pstFile, ecuDef.DataPath, ((Box)BoxElement.mBox).ExpandedFilesPath, strMS24Path, FileTypeCategory.DeviceDescription);
                    return new DeviceMS24IP(ecuDef, hostIP, extractor, devicePartGuid) { ProgramArchive = Path.GetFileNameWithoutExtension(pstFile) };

                default:
                    return DeviceMS24PPM2.CreateDevicePart(hostIP, ecuDef, pstFile, devicePartGuid, outingCtr);
            }
        }

        public DeviceMS24IP()
        {
        }

        public DeviceMS24IP(ECU ecuDef, string ipAddress, PaExtractor ex, Guid devicePartGuid)
            : base(ecuDef, ipAddress, ex, devicePartGuid)
        {
        }

        protected internal override Exception LicenseIssueException
        {
            get
            {
                if (!LicenseVerifier.LicenseProperties.LicenseMS24IP)
                {
                    return new RcLicenseException(this, string.Format(App.Properties.Resources.strDeviceLicenseException, getTypeName()));
                }

                return null;
            }
        }
    }
}
