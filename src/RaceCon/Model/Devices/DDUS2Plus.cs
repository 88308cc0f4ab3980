/*
 * Models a display device that derives from Platform directly, so it has no discovery lookup and
 * starts at a fixed default address. The archive-taking constructor adds a group display and a
 * computed-channels container. The sensor and calibration handlers forward to the platform's ECU
 * read and write handlers, and getHTMLRepresentation appends a channel table to the report. A
 * nested builder extends the platform configuration files with measurement-by-name and display
 * files.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using App.Properties;
using RaceCon.Common;
using RaceCon.Common.Licensing;
using RaceCon.Core.ProgramArchive;
using RaceCon.Core.RemoteFileConfiguration;
using RaceCon.GuiLayer;
using RaceCon.Model.Signals;

namespace RaceCon.Model.Devices
{
    public sealed class DDUS2Plus : Platform, ISensorSupport, ICalibrationDataSupport
    {
        #region Constants 

        /// <summary>
        /// Both constructors assign this as the starting address.
        /// </summary>
        private const string DEFAULT_DEVICE_IP = "10.10.0.208";
        #endregion Constants 
        #region Properties
        public static string getDisplayTypeName()
        {
            return Resources.strDDUS2PlusName;
        }

        private protected override Validation.Options MakeValidationOptions()
        {
            return base.MakeValidationOptions() with {
                SupportedA2LEcuTypes = new System.Collections.Generic.List<string>{ "DSP" }
            };
        }

        #endregion Properties 
        #region Construction

        /// <summary>
        /// Adds no child elements, unlike the constructor that takes an extractor.
        /// </summary>
        public DDUS2Plus() : base()
        {
            mName = getTypeName();
            mIPAddress = DEFAULT_DEVICE_IP;
        }

        /// <summary>
        /// Registers as DevicePids.DDUS2Plus, matching MsiType, and fills the box with a DDU7-type
        /// group display and a computed channels container.
        /// </summary>
        public DDUS2Plus(PaExtractor ex)
            : base(DevicePids.DDUS2Plus, ex)
        {
            mName = getTypeName();
            mIPAddress = DEFAULT_DEVICE_IP;
            AddBoxElement(new GroupDisplay(this, DisplayTypes.DDU7, DisplaySwitches.Channel));
            AddBoxElement(new ComputedChannelsContainer());
        }
        #endregion Construction

        #region Implementation of ISensorSupport

        /// <summary>
        /// Forwards sender and arguments unchanged to the platform's generic ECU write handler; the
        /// read handler below does the same.
        /// </summary>
        public void onWriteCalibrationDataToECU(object sender, EventArgs e)
        {
            onWriteDataToECU(sender, e);
        }

        public void onReadCalibrationDataFromECU(object sender, EventArgs e)
        {
            onReadDataFromECU(sender, e);
        }

        #endregion

        #region Overrides of PlatformLoggerPPM2

        private protected sealed override uint[] ReservedCanIds
        {
            get { return GroupDisplay.PPM1ReservedCanIds; }
        }

        /// <summary>
        /// Builds a new array on each get with four switch descriptions; Channel is included,
        /// matching SupportsChannelBasedDisplaySwitch returning true.
        /// </summary>
        public override string[] SupportedDisplaySwitches
        {
            get {
                return new string[] {
                    DisplaySwitches.RotarySwitch.GetDescription(),
                    DisplaySwitches.UpdownButton.GetDescription(),
                    DisplaySwitches.UpdownButtonWithWrapAround.GetDescription(),
                    DisplaySwitches.Channel.GetDescription()
                };
            }
        }
        public override bool SupportsChannelBasedDisplaySwitch
        {
            get { return true; }
        }
        public override bool SupportsChannelBasedBrightnessSwitch
        {
            get { return true; }
        }

        public override DevicePids MsiType
        {
            get { return DevicePids.DDUS2Plus; }
        }
        protected internal override Exception LicenseIssueException
        {
            get
            {
                if (!LicenseProperties.LicenseDDUS2Plus)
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
        #endregion Overrides of PlatformLoggerPPM2

        #region Overrides of Platform 

        protected internal override string getDeviceDescriptionPath()
        {
            // Fixed path; unlike DDU9, it is not combined with the logger's DataPath.
            return "\\DeviceDescriptions\\DDUS2Plus";
        }
        public override Image getImageRibbonLarge()
        {
            return Resources.rcfl_device_ddu7_up_32px;
        }
        public override Image getImageDevice2D()
        {
            return Resources.ddu7_48x48;
        }
        public override Image getImageSmall2D()
        {
            return Resources.ddu9_16;
        }
        public override Image getImageSmall3D()
        {
            return Resources.ddu7_48;
        }
        #endregion Overrides of Platform 

        #region ILogReport Members 
        /// <summary>
        /// Appends the base output first, then a table of the channels visible in the data view,
        /// sorted by boxElementCompare.
        /// </summary>
        public override void getHTMLRepresentation(StringBuilder htmlRepresentation)
        {
            base.getHTMLRepresentation(htmlRepresentation);
            List<PinChannelMsi> channels = removeInvisibleObjectsForGUI(VisibilityType.DataView,
                getBoxElementList<PinChannelMsi>());
            // With no visible channels, no table markup is written at all.
            if (channels.Count == 0)
            {
                return;
            }
            channels.Sort(boxElementCompare);
            htmlRepresentation.Append("<br><div>" + Resources.strHTMLTableStart);
            htmlRepresentation.Append(buildHTMLTableHeader("Name", "Pin", "Connector", "Evaluation module"));
            foreach (PinChannelMsi channel in channels)
            {
                var measurement = channel.getParent<MeasurementSourceBase>();
                // Only filtered physical or raw channels, or channels under a computed measurement
                // source, get a row; isComputedSource is evaluated only when the type test fails.
                if (channel.Type == ChannelType.PhysicalFiltered || channel.Type == ChannelType.RawFiltered || measurement.isComputedSource())
                {
                    // A channel whose data is hidden still gets a row with its name, but its pin,
                    // connector and module cells are left empty.
                    bool isChannelDataVisible = channel.isDataVisible(true);
                    Pin parentPin = isChannelDataVisible ? channel.getParent<Pin>() : null;
                    // The module image file is named after the measurement's runtime type, so a
                    // source of type Foo gives Foo.png.
                    htmlRepresentation.AppendFormat(buildHTMLTableRow(channel.getHTMLNameRepresentation(),
                        parentPin != null ? parentPin.getHTMLNameRepresentation() : string.Empty,
                        isChannelDataVisible ? channel.getConnectorName() : string.Empty,
                        isChannelDataVisible ? getHTMLImageRepresentation((measurement.GetType().Name) + ".png",
                            channel.EvalModuleType) : string.Empty));
                }
            }
            // Closes the table and div opened before the header.
            htmlRepresentation.Append("</table></div><br>");
        }
        #endregion

        #region Configuration Files

        /// <summary>
        /// A new builder is created on each access.
        /// </summary>
        private protected override IConfigurationFileBuilder LegacyConfigurationFileBuilder
        {
            get { return new DDUS2PlusConfigurationFileBuilder(this); }
        }

        private class DDUS2PlusConfigurationFileBuilder : PlatformConfigurationFileBuilder<DDUS2Plus>
        {
            public DDUS2PlusConfigurationFileBuilder(DDUS2Plus device) : base(device)
            {
            }

            /// <summary>
            /// Base files come first, then measurement-by-name files, then the display script and
            /// its images.
            /// </summary>
            public override void BuildConfig(List<IConfigurationFileBuilder.LocationInfo> files, bool onlyForChecksums = true)
            {
                base.BuildConfig(files, onlyForChecksums);
                BuildMeasByNameConfiguration(files, onlyForChecksums);
                BuildDisplayConfiguration(files, onlyForChecksums);
            }
            private void BuildDisplayConfiguration(IList<IConfigurationFileBuilder.LocationInfo> files, bool onlyForChecksums)
            {
                GroupDisplay groupDisplay = this.Device.getDirectBoxElement<GroupDisplay>();
                // Without a direct GroupDisplay child, no display files are added.
                if (groupDisplay == null) { 
                    return;
                }
                // SerializeTo always runs; a failure is logged as a warning only when real files
                // are built, not in checksum-only mode.
                if (!groupDisplay.SerializeTo(files, false) && !onlyForChecksums)
                {
                    MessageModel.AddLogMessage(LogLevel.Warning, Resources.strFailedToBuildScript, this.Device);
                }
                // Images are listed even when serialization failed, each mapped to its bare file
                // name, so dir\a.png becomes a.png.
                foreach (string file in groupDisplay.getUsedImageFiles())
                {
                    files.Add(new IConfigurationFileBuilder.LocationInfo(file, System.IO.Path.GetFileName(file)));
                }
            }
        }
        #endregion
    }
}
