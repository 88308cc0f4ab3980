using RaceCon.A2L;
using RaceCon.Core.FirmwareUpdate;
using RaceCon.Core.ProgramArchive;
using static RaceCon.Core.ProgramArchive.Validation;
using RaceCon.GuiLayer;
using RaceCon.Licensing;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

using A2LProt = RaceCon.Common.MS6DeviceDescription;
using RcCommon = RaceCon.Common;
using RcResource = App.Properties.Resources;

namespace RaceCon.Model.Devices
{
    public sealed class SimDevice : DeviceMS6
    {
        private const string LocalHost = "127.0.0.1";

        public static string getDisplayTypeName()
        {
            return RcResource.strSimDeviceName;
        }

        public static SimDevice CreateDevice(string ipAddress, A2LProt.ECU ecuDef, string srcPath, string targetPath)
        {
            // Extraction happens before construction because the base constructor receives the
            // extractor. ProgramArchive is then set to the source file name without its extension,
            // so "archives/sim1.ext" gives "sim1".
            PaExtractor ex = new PaExtractor();
            ex.Extract(srcPath, ecuDef.DataPath, targetPath, string.Empty);
            SimDevice device = new SimDevice(ecuDef, ipAddress, ex)
            {
                ProgramArchive = System.IO.Path.GetFileNameWithoutExtension(srcPath)
            };
            return device;
        }

        private protected override Options MakeValidationOptions()
        {
            var options = base.MakeValidationOptions();
            // The base options are copied with a with-expression, and only the accepted A2L ECU
            // types are replaced, by the simulated device name alone.
            return options with
            {
                SupportedA2LEcuTypes = new List<string>(1) { RcResource.strSimDeviceName }
            };
        }

        /// <summary>
        /// Default XCP port. The private constructor overwrites it from the A2L XCP configuration,
        /// and it is serialized through Port.
        /// </summary>
        private ushort mPort = 1802;

        public SimDevice()
        {
            mIPAddress = LocalHost;
        }

        private SimDevice(A2LProt.ECU ecuDef, string ipAddress, PaExtractor ex) :
            base((DevicePids)ecuDef.PID, ecuDef, ipAddress, ex, Guid.NewGuid())
        {
            // If there is no XCP configuration, or its address does not parse, the address and
            // port stay as the base constructor and the field default of 1802 left them.
            var defaultConfig = this.mA2LDataProvider.DeviceConfigurations.FirstOrDefault(x => x is XCPConfiguration);
            if (defaultConfig is XCPConfiguration cfg && System.Net.IPAddress.TryParse(cfg.IPAddress, out var _))
            {
                this.mIPAddress = cfg.IPAddress;
                this.mPort = cfg.Port;
            }
        }

        public override bool IsCloningSupported => false;
        private protected override string PstLockName => RcResource.strSimDeviceName;
        [XmlIgnore]
        public override DevicePids MsiType => DevicePids.UK;

        protected internal override Exception LicenseIssueException
        {
            get
            {
                // When the license allows simulated devices this returns null. Otherwise it
                // returns the exception, naming the type, rather than throwing it.
                if (!RcCommon.LicenseVerifier.LicenseProperties.LicenseSimDevice)
                {
                    return new RcCommon.RcLicenseException(this, String.Format(RcResource.strDeviceLicenseException, getTypeName()));
                }
                return null;
            }
        }

        public override bool isEngineController()
        {
            return false;
        }

        public override Image getImageSmall2D()
        {
            return RcResource.CustomECU_16;
        }

        public override Image getImageSmall3D()
        {
            return RcResource.CustomECU_48;
        }

        public override Image getImageDevice2D()
        {
            return RcResource.unknown_48x48;
        }

        public override Image getImageRibbonLarge()
        {
            return RcResource.rcfl_device_unknown_32px;
        }

        public override void SelectNewProgramArchive()
        {
            this.SelectPstArchive(true, false);
        }

        protected internal override string getDeviceDescriptionPath()
        {
            return null;
        }

        public override A2L.DeviceConfiguration GetDeviceConfiguration()
        {
            A2L.DeviceConfiguration dc = base.GetDeviceConfiguration();
            // Address and port are copied together, and only when this device's IPAddress parses.
            // Otherwise the configuration keeps whatever the base returned.
            if (dc is XCPConfiguration cfg && System.Net.IPAddress.TryParse(this.IPAddress, out var _))
            {
                cfg.IPAddress = this.IPAddress;
                cfg.Port = this.mPort;
            }
            return dc;
        }

        public override ValidationResult ValidateProgramArchive(System.Windows.Forms.IWin32Window wnd, string programArchive, bool checkForUniqueIps = true)
        {
            // checkForUniqueIps is ignored and the base always receives false.
            return base.ValidateProgramArchive(wnd, programArchive, false);
        }

        [XmlAttribute]
        public ushort Port
        {
            get => this.mPort;
            set
            {
                // SetValue reports whether the value actually changed. The conflict check and ECU
                // synchronization run only on a real change and not while a project is loading.
                bool changed = this.SetValue(ref this.mPort, value);
                if (changed && BoxElement.IsDeserializing == false)
                {
                    ((Box)mBox).checkForIPAddressConflicts();
                    this.onSynchronizeWithECU(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Each access creates a new update service.
        /// </summary>
        public override IFirmwareUpdateService FirmwareUpdateService => new NotImplementedDialogUpdateService(this.getTypeName());
    }
}
