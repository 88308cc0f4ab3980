/*
 * Serves as the abstract base for MS4.0-class engine controllers such as DeviceMS4Sport. It
 * accepts only the MS4.0 A2L ECU type and updates firmware through the KWP service with the MS3_4
 * ECU type, the same type DeviceMS3Sport uses. Subclasses pass a display name through the
 * protected constructor and add their own licensing and description paths.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using RaceCon.Core.FirmwareUpdate;
using RaceCon.DeviceLayer;
using RaceCon.DeviceLayer.FlashEcu;
using RaceCon.Model.Signals;

namespace RaceCon.Model.Devices
{
    public abstract class DeviceMS40 : Ecu, IDeviceSyncSupport, IDeviceA2LBased, IDeviceDataExchangeSupport
    {
        internal static List<string> getSupportedA2LECUTypes() { return new List<string> {  "MS4.0" }; }
        
        private protected override Core.ProgramArchive.Validation.Options MakeValidationOptions()
            => base.MakeValidationOptions() with { SupportedA2LEcuTypes = getSupportedA2LECUTypes() };

        public DeviceMS40()
        {
        }

        public DeviceMS40(string a2lFile, string hexFile,Guid devicePartGuid)
            : base(DevicePids.UK, "MS4.0", a2lFile, hexFile,"",devicePartGuid)
        {
        }

        /// <summary>
        /// Chains to the public constructor, which hands MS4.0 to the base, then overwrites mName,
        /// so the subclass's name wins.
        /// </summary>
        protected DeviceMS40(string name, string a2lFile, string hexFile,Guid devicePartGuid)
            : this(a2lFile, hexFile,devicePartGuid)
        {
            mName = name;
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
                    // LapTrigger yields an empty list; other modes go to the base.
                    return new List<Channel>();// we use gps als lap trigger
            }
            return base.GetLoggerMeasurableChannels(mode, elementsForMeasurementSheet);
        }

        public override Image getImageSmall2D()
        {
            return App.Properties.Resources.ms40_16;
        }

        public override Image getImageSmall3D()
        {
            return App.Properties.Resources.ms40_48;
        }

        public override Image getImageDevice2D()
        {
            return App.Properties.Resources.ms40_48x48;
        }

        public override Image getImageRibbonLarge()
        {
            return App.Properties.Resources.rcfl_device_ms40_32px;
        }

        /// <summary>
        /// Always true, so the guard in GetLoggerMeasurableChannels does not throw for this class
        /// or for subclasses that keep this override.
        /// </summary>
        public override bool isEngineController()
        {
            return true;
        }

        public override Device.HexIds getHexId()
        {
            return Device.HexIds.HEXID_MS40;
        }

        public override IFirmwareUpdateService FirmwareUpdateService => new KWPFirmwareUpdateService(this, KWPFwFlash.EcuType.MS3_4);
    }
}
