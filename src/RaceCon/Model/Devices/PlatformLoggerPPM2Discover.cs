using RaceCon.Common;
using static RaceCon.Common.MS6DeviceDescription;
using RaceCon.GuiLayer;
using RaceCon.Model.Signals;
using System;

namespace RaceCon.Model.Devices
{
    /// <summary>
    /// Base class for the PlatformLogger based PPM2 Discover device
    /// </summary>
    public abstract class PlatformLoggerPPM2Discover : PlatformLoggerC65
    {
        /// <summary>
        /// Parameterless constructor only sets the display name; it is used when the device is
        /// created without a description.
        /// </summary>
        public PlatformLoggerPPM2Discover()
        {
            mName = getTypeName();
        }

        protected internal PlatformLoggerPPM2Discover(DevicePids pid, string ipAddress, PaExtractor ex, DLP dlpDef, OutingCounterModes outingCounterMode, Guid devicePartGuid) : base(pid, ipAddress, ex, dlpDef, outingCounterMode, devicePartGuid)
        {

        }

        [System.ComponentModel.Browsable(false)] // this is to hide the name of this property in the property sheet
        public override DevicePids MsiType
        {
            get { return mMsiType; }
            set { SetLocation(value); } // use this to set the device type
        }

        /// <summary>
        /// For Discover only on ethernet connection platform logger types
        /// </summary>
        /// <param name="hostIP">Host IP-adress of the Discover</param>
        /// <param name="ecuDef">ecu definition</param>
        /// <param name="pstFile">path to source pst-file</param>
        /// <param name="mergeCharacteristics">if true existing characteristic values will be kept and added to the new dataset</param>
        /// <param name="preserveDataset">if cleared flags will copied for corresponding values</param>
        override public bool SetNewProgramArchive(string hostIP, ECU ecuDef, string pstFile, bool mergeCharacteristics, bool preserveDataset)
        {
            // The hostIP argument is ignored; the archive is always set up for this device's own
            // IPAddress.
            return base.SetNewProgramArchive(IPAddress, ecuDef, pstFile, mergeCharacteristics, preserveDataset);
        }

        /// <summary>
        /// Sealed so derived Discover types cannot skip the memory patch that must run before the
        /// controllers are built.
        /// </summary>
        private protected sealed override void createCommunicationControllers()
        {
            // for Discover this is needed to allow end-customer use of special symbols
            PatchDeviceMemoryWithDiscoverPID();
            base.createCommunicationControllers();
        }

        /// <summary>
        /// Falls back to NONE when the device description defines no Discover section.
        /// </summary>
        protected internal sealed override DiscoverTypes GetDiscoverType()
        {
            // it can be only set defined by the dld name
            return DLP.Discover?.groupname ?? DiscoverTypes.NONE;
        }

        public override T Accept<T>(IImportVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
