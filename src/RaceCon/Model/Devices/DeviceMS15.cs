using System;
using System.Collections.Generic;
using System.Drawing;
using RaceCon.Common;
using RaceCon.Core.FirmwareUpdate;
using RaceCon.DeviceLayer;
using RaceCon.DeviceLayer.FlashEcu;
using RaceCon.Model.Signals;

namespace RaceCon.Model.Devices
{
    /// <summary>
    /// MS15 engine controller (the toolbox offers it as MS 151 and MS 152); accepts A2L files of
    /// type MS15.1 or MS15.2 and updates firmware over KWP with the MS15 flash sequence.
    /// </summary>
    public class DeviceMS15 : Ecu, IDeviceSyncSupport, IDeviceA2LBased, IDeviceDataExchangeSupport
    {
        /// <summary>
        /// A new list on each call, so callers may change it without affecting other callers.
        /// </summary>
        internal static List<string> getSupportedA2LECUTypes() { return new List<string> { "MS15.1", "MS15.2" }; }

        public static String getDisplayTypeName()
        {
            return App.Properties.Resources.strMS15Name;
        }

        public DeviceMS15()
        {
        }

        internal DeviceMS15(string a2lFile, string hexFile, Guid devicePartGuid)
            : this("MS15", a2lFile, hexFile, devicePartGuid)
        {
        }

        protected DeviceMS15(string name, string a2lFile, string hexFile, Guid devicePartGuid)
            : base(DevicePids.UK, name, a2lFile, hexFile, "", devicePartGuid)
        {
        }

        public override List<Channel> GetLoggerMeasurableChannels(AvailableChannelsMode mode, bool elementsForMeasurementSheet)
        {
            switch (mode)
            {
                // GPS serves as the lap trigger, so no ECU channel is offered for it.
                case AvailableChannelsMode.LapTrigger:
                    return new List<Channel>();
            }
            return base.GetLoggerMeasurableChannels(mode, elementsForMeasurementSheet);
        }

        /// <summary>Either of the two MS15 licences (MS 151, MS 152) admits the device.</summary>
        protected internal override Exception LicenseIssueException
        {
            get
            {
                if (!LicenseVerifier.LicenseProperties.LicenseMS15 && !LicenseVerifier.LicenseProperties.LicenseMS15_2)
                    return new RcLicenseException(this, String.Format(App.Properties.Resources.strDeviceLicenseException, getTypeName()));
                return null;
            }
        }

        public override bool isEngineController()
        {
            return true;
        }

        protected internal override string getDeviceDescriptionPath()
        {
            return "\\DeviceDescriptions\\MS15";
        }

        public override Image getImageSmall2D()
        {
            return App.Properties.Resources.ms15_16;
        }

        public override Image getImageSmall3D()
        {
            return App.Properties.Resources.ms15_48;
        }

        public override Image getImageDevice2D()
        {
            return App.Properties.Resources.ms15_48x48;
        }

        public override Image getImageRibbonLarge()
        {
            return App.Properties.Resources.rcfl_device_ms15_32px;
        }

        public override IFirmwareUpdateService FirmwareUpdateService => new KWPFirmwareUpdateService(this, KWPFwFlash.EcuType.MS15);

        /// <summary>
        /// Archives are accepted only if their A2L declares one of the types listed above.
        /// </summary>
        private protected override Core.ProgramArchive.Validation.Options MakeValidationOptions()
            => base.MakeValidationOptions() with { SupportedA2LEcuTypes = getSupportedA2LECUTypes() };
    }
}
