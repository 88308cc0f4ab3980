/*
 * Models a display device that is created from a device description and an extracted program
 * archive, and that starts with one channel-switched group display when built through the factory.
 * Create resolves the address from discovery or the host IP, extracts into the DDU9 subfolder and
 * calls the protected constructor. That constructor passes a fresh GUID to the base and adds the
 * group display. Other members narrow validation to one A2L ECU type, gate the channel display
 * switch on SupportsChannelBasedDisplaySwitch, check the licence and supply paths and images.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;
using App.Properties;
using RaceCon.Common;
using RaceCon.Common.Licensing;
using RaceCon.Core.ProgramArchive;
using RaceCon.GuiLayer;

namespace RaceCon.Model.Devices
{
    public class DDU9 : PlatformLoggerPPM2Discover
    {
        #region Declarations 

        /// <summary>
        /// Passed as the subfolder argument of Extract in Create.
        /// </summary>
        private const string strDDU9Path = "\\DDU9";

        #endregion Declarations 

        #region Construction

        public static PlatformLoggerPPM2 Create(MS6DeviceDescription devDesc, DevicePids pid, string srcPath, string targetPath,
            OutingCounterModes outingCtr)
        {
            MS6DeviceDescription.DLP device = devDesc.getLogger();
            var ip = device.Discover?.GetIP((byte)pid) ?? devDesc.HostIP;
            PaExtractor ex = new PaExtractor();
            ex.Extract(srcPath, device.DataPath, targetPath, strDDU9Path);
            return new DDU9(pid, ip, ex, device, outingCtr);
        }

        /// <summary>
        /// The with expression copies the base options and replaces only SupportedA2LEcuTypes, so
        /// every other base setting is kept; a new list is built on each call.
        /// </summary>
        private protected override Validation.Options MakeValidationOptions()
        {
            return base.MakeValidationOptions() with
            {
                SupportedA2LEcuTypes = new System.Collections.Generic.List<string> { "DSL" }
            };
        }

        public static string getDisplayTypeName()
        {
            return Resources.strDDU9Name;
        }

        /// <summary>
        /// Unlike the protected constructor, this one adds no group display.
        /// </summary>
        public DDU9() : base()
        {
        }

        protected internal DDU9(DevicePids pid, string ipAddress, PaExtractor ex, MS6DeviceDescription.DLP ecuDef, OutingCounterModes outingCounterMode)
            : base(pid, ipAddress, ex, ecuDef, outingCounterMode, Guid.NewGuid())
        {
            // CreateGroupDisplay is virtual, so an override in a derived class runs here, before
            // that class's constructor body.
            CreateGroupDisplay(DisplaySwitches.Channel);
        }
        #endregion Construction

        #region PstLock Private Members
        private protected override string PstLockName
        { get { return "DSL2"; } }
        #endregion

        #region Overrides 

        /// <summary>
        /// Yields an empty array, not null, when channel-based switching is unsupported.
        /// </summary>
        public sealed override string[] SupportedDisplaySwitches
        {
            get
            {
                if (SupportsChannelBasedDisplaySwitch)
                {
                    return new string[] { DisplaySwitches.Channel.GetDescription() };
                }
                return new string[] { };
            }
        }
        #endregion Overrides 

        #region Properties 

        protected internal override Exception LicenseIssueException
        {
            get
            {
                if (!LicenseProperties.LicenseDDU9)
                {
                    return new RcLicenseException(this, string.Format(Resources.strDeviceLicenseException, getTypeName()));
                }
                return null;
            }
        }

        public override bool IsUploadConfigurationAllowed()
        {
            return LicenseProperties.AllowUploadFromDisplayDevice;
        }



        protected internal override string getDeviceDescriptionPath()
        {
            // For example, a DataPath of X gives \DeviceDescriptions\DDU9\X; a rooted DataPath
            // makes Path.Combine drop the prefix.
            return System.IO.Path.Combine("\\DeviceDescriptions\\DDU9", this.DLP.DataPath);
        }

        public override Image getImageRibbonLarge()
        {
            return Resources.rcfl_device_ddu7_up_32px;
        }

        internal sealed override bool supportsPinFreqHardwareSelection()
        {
            return true;
        }

        public override Image getImageDevice2D()
        {
            return Resources.ddu7_48x48;
        }

        public override Image getImageSmall2D()
        {
            // Chosen through GetDiscoverImage from ResourceBase with a _16 suffix, instead of from
            // a fixed resource.
            return GetDiscoverImage(ResourceBase, "_16");
        }

        public override Image getImageSmall3D()
        {
            return Resources.ddu7_48;
        }

        #endregion Properties

        #region Methods

        public virtual void CreateGroupDisplay(DisplaySwitches displaySwitch)
        {
            AddBoxElement(new BoxElement[] { new GroupDisplay(this, DisplayTypes.DDU9, displaySwitch) });
        }

        #endregion Methods
        #region Implementation of IImportElement

        public override T Accept<T>(IImportVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        #endregion Implementation of IImportElement

    }
}
