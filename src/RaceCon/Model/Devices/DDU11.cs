/*
 * Builds and describes one display device model on top of DDU10. The static Create factory
 * resolves the device address, extracts the program archive, constructs the instance with that
 * extractor and then copies storyboard engine DLLs into the new instance's plugin path. The
 * remaining members override fixed display, licensing, lock-name and visitor behaviour.
 */
using System.Drawing;
using System.Xml.Serialization;
using App.Properties;
using RaceCon.Common;
using RaceCon.Common.Licensing;
using RaceCon.Core.ProgramArchive;

namespace RaceCon.Model.Devices
{
    public class DDU11 : DDU10
    {
        #region Construction

        /// <summary>
        /// Order matters here: the extractor must have run before it is handed to the constructor,
        /// and the DLL copy needs the constructed instance's path properties.
        /// </summary>
        public static PlatformLoggerPPM2 Create(MS6DeviceDescription devDesc, DevicePids pid, string srcPath, string targetPath, OutingCounterModes outingCtr)
        {
            MS6DeviceDescription.DLP device = devDesc.getLogger();
            // Falls back to the description's HostIP when the logger has no Discover object or
            // when its lookup yields null.
            var ip = device.Discover?.GetIP((byte)pid) ?? devDesc.HostIP;
            PaExtractor ex = new PaExtractor();
            ex.Extract(srcPath, device.DataPath, targetPath, "");
            DDU11 platform = new DDU11(pid, ip, ex, device, outingCtr);
            platform.CopyInstalledStoryBoardEngineDlls(platform.InstalledPluginsPath, platform.PluginsDirectorySource);
            return platform;
        }

        public DDU11() : base()
        {
        }

        private DDU11(DevicePids pid, string ipAddress, PaExtractor ex, MS6DeviceDescription.DLP ecuDef, OutingCounterModes outingCounterMode)
            : base(pid, ipAddress, ex, ecuDef, outingCounterMode)
        {
        }

        #endregion Construction

        #region Overrides 

        public sealed override Point GetDisplayBackgroundOffset()
        {
            return new Point(179, 144);
        }

        public override bool IsUploadConfigurationAllowed()
        {
            return LicenseProperties.AllowUploadFromDisplayDevice;
        }

        #endregion

        #region Properties

        public static string getDisplayTypeName()
        {
            return Resources.strDDU11Name;
        }

        #endregion Properties

        #region Protected Members

        /// <summary>
        /// Reports a missing licence by returning the exception rather than throwing it; null means
        /// the device is licensed.
        /// </summary>
        protected internal override System.Exception LicenseIssueException
        {
            get
            {
                if (!LicenseProperties.LicenseDDU11)
                {
                    return new RcLicenseException(this, string.Format(Resources.strDeviceLicenseException, getTypeName()));
                }
                return null;
            }
        }

        #endregion Protected Members

        #region PstLock protected members
        private protected override string PstLockName
        {
            get { return "DDU11"; }
        }
        #endregion
        #region Implementation of IImportElement

        /// <summary>
        /// Overriding here lets overload resolution pick the visitor's Visit for DDU11, because
        /// this has that static type.
        /// </summary>
        public override T Accept<T>(IImportVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        #endregion Implementation of IImportElement
    }
}
