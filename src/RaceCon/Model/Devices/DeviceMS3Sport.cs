/*
 * Describes a sealed engine controller that accepts A2L files of the MS3.5 and MS3.1 ECU types and
 * is updated through the KWP firmware service with the MS3_4 ECU type. It reports itself as an
 * engine controller, so the guard in its channel query always passes, and it offers no lap-trigger
 * channels. Its constructor fixes the product id, the name MS3 Sport and an empty fifth argument.
 * Licensing, hex id, description path and images are fixed per type.
 */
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
    public sealed class DeviceMS3Sport : Ecu, IDeviceSyncSupport, IDeviceA2LBased, IDeviceDataExchangeSupport
    {
        /// <summary>
        /// Static and building a new list on each call, so callers can read the types without an
        /// instance and may change the result freely.
        /// </summary>
        internal static List<string> getSupportedA2LECUTypes() { return new List<string> { "MS3.5", "MS3.1" }; }

        public static String getDisplayTypeName()
        {
            return App.Properties.Resources.strMS3SportName;
        }

        public DeviceMS3Sport()
        {
        }

        internal DeviceMS3Sport(string a2lFile, string hexFile, Guid devicePartGuid)
            : base(DevicePids.UK, "MS3 Sport", a2lFile, hexFile,"",devicePartGuid)
        {
        }

        public override List<Channel> GetLoggerMeasurableChannels(AvailableChannelsMode mode, bool elementsForMeasurementSheet)
        {
            if (!isEngineController())
            {
                throw new NotSupportedException("Unsupported call");
            }

            switch (mode)
            {
                case AvailableChannelsMode.LapTrigger:
                    // LapTrigger yields an empty list; every other mode, including measurement
                    // sheet requests, goes to the base.
                    return new List<Channel>();// we use gps als lap trigger
            }
            return base.GetLoggerMeasurableChannels(mode, elementsForMeasurementSheet);
        }

        protected internal override Exception LicenseIssueException
        {
            get
            {
                // Null when the MS3 Sport license is present; otherwise an exception object for
                // the caller.
                if (!LicenseVerifier.LicenseProperties.LicenseMS3Sport)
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
            return "\\DeviceDescriptions\\MS3Sport";
        }

        public sealed override Device.HexIds getHexId()
        {
            return Device.HexIds.HEXID_MS31;
        }

        public sealed override Image getImageSmall2D()
        {
            return App.Properties.Resources.ms31_16;
        }

        public sealed override Image getImageSmall3D()
        {
            return App.Properties.Resources.ms31_48;
        }

        public sealed override Image getImageDevice2D()
        {
            return App.Properties.Resources.ms3_48x48;
        }

        public override Image getImageRibbonLarge()
        {
            // The ribbon uses the same 48x48 image as the device image.
            return App.Properties.Resources.ms3_48x48;
        }

        public override IFirmwareUpdateService FirmwareUpdateService => new KWPFirmwareUpdateService(this, KWPFwFlash.EcuType.MS3_4);

        /// <summary>
        /// Replaces the base's A2L ECU types with the list from getSupportedA2LECUTypes.
        /// </summary>
        private protected override Core.ProgramArchive.Validation.Options MakeValidationOptions()
            => base.MakeValidationOptions() with { SupportedA2LEcuTypes = getSupportedA2LECUTypes() };
    }
}
