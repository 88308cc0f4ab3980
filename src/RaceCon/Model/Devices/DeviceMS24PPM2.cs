using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using RaceCon.Common;
using RaceCon.Core.ProgramArchive;
using RaceCon.Licensing;
using static RaceCon.Common.MS6DeviceDescription;

namespace RaceCon.Model.Devices
{
    /// <summary>
    /// MS24 engine control unit programmed from a program archive whose device description lists
    /// its parts (ECU and master), each a DeviceMS24PPM2 sharing the host's device-part GUID.
    /// </summary>
    public class DeviceMS24PPM2 : DeviceMS6
    {
        /// <summary>
        /// Subfolder under the expanded-files path into which MS24 archives are extracted.
        /// </summary>
        internal const string strMS24Path = @"\MS24";

        public static new string getDisplayTypeName()
        {
            return App.Properties.Resources.strMS24Name;
        }

        /// <summary>
        /// Returns a new box element for one ECU or master entry of a device description; the
        /// caller adds it to the vehicle. Other entries are built as by the MS6.
        /// </summary>
        public static new EcuArchiveBased CreateDevicePart(string hostIP, ECU ecuDef, string pstFile, Guid devicePartGuid, OutingCounterModes outingCtr = OutingCounterModes.RaceTrack)
        {
            switch (ecuDef.DeviceType)
            {
                case DEVICETYPE.ECU:
                case DEVICETYPE.MASTER:
                    var extractor = new PaExtractor();
                    extractor.Extract(pstFile, ecuDef.DataPath, ((Box)BoxElement.mBox).ExpandedFilesPath, strMS24Path, FileTypeCategory.DeviceDescription);
                    return new DeviceMS24PPM2(ecuDef, hostIP, extractor, devicePartGuid) { ProgramArchive = Path.GetFileNameWithoutExtension(pstFile) };

                default:
                    return DeviceMS6.CreateDevicePart(hostIP, ecuDef, pstFile, devicePartGuid, outingCtr);
            }
        }

        private protected override Validation.Options MakeValidationOptions() => base.MakeValidationOptions() with
        {
            SupportedA2LEcuTypes = new List<string> { "MS24" },
        };

        public DeviceMS24PPM2()
        {
        }

        public DeviceMS24PPM2(ECU ecuDef, string ipAddress, PaExtractor ex, Guid devicePartGuid)
            : base((DevicePids)ecuDef.PID, ecuDef, ipAddress, ex, devicePartGuid)
        {
        }

        private protected override string PstLockName => "MS24";

        protected internal override Exception LicenseIssueException
        {
            get
            {
                if (!LicenseVerifier.LicenseProperties.LicenseMS24)
                {
                    return new RcLicenseException(this, string.Format(App.Properties.Resources.strDeviceLicenseException, getTypeName()));
                }

                return null;
            }
        }

        protected internal override string getDeviceDescriptionPath()
        {
            return Path.Combine("\\DeviceDescriptions\\MS24", ECU.DataPath);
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
