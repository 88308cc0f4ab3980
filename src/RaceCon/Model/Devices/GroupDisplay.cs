using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using RaceCon.Core.RemoteFileConfiguration;
using RaceCon.FileWriter.DDUXMLSupport;
using RaceCon.Model.DisplayElements;
using static RaceCon.FunctionLayer.BoxModel.Definitions.Xml.DisplayXmlDefinition;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;

namespace RaceCon.Model.Devices
{
    /// <summary>
    /// The display of a device: its pages, the channels that reset alarms, switch pages and set the
    /// brightness, and the brightness levels. The page count comes from the device description.
    /// </summary>
    public class GroupDisplay : BoxElement, IDisplayPageHandler, IImportElement
    {
        /// <summary>
        /// The CAN ids that a display on a PPM1 platform keeps for itself, so CAN channels may not
        /// use them. The devices name no ids, so none is kept.
        /// </summary>
        public static readonly uint[] PPM1ReservedCanIds = new uint[0];

        /// <summary>
        /// Editor geometry per display type (indexed by <see cref="DisplayTypes"/>): pixel size,
        /// snap grid and the factor from editor to display pixels. The sizes are those the device
        /// code states: 800x600 for DDU7, 800x480 for DDU10 (its device resolution) and the
        /// 1280x1024 the device overview gives for the other types. Elements give their sizes in
        /// the program's display grid (8x8, the DisplayGridSize setting's default); factor 1.
        /// </summary>
        public static readonly DisplayDefinition[] mDisplayDefinition =
        {
            Definition(0, 0),        // Unknown
            Definition(1280, 1024),  // DDU4
            Definition(1280, 1024),  // DDU5
            Definition(1280, 1024),  // DDU6
            Definition(1280, 1024),  // DDU8
            Definition(800, 600),    // DDU7
            Definition(1280, 1024),  // DDU9
            Definition(800, 480),    // DDU10
        };

        private static DisplayDefinition Definition(int width, int height) => new DisplayDefinition
        {
            size = new Size(width, height),
            sizeGrid = new Size(8, 8),
            Factor = new PointF(1f, 1f),
        };

        private string mName = "Display";
        private DisplayTypes mDisplayType;
        private DisplaySwitches mDisplaySwitch;
        private DisplayBrightness[] mBrightness = DisplayBrightness.getDefaultBrightnessList();

        public GroupDisplay()
        {
        }

        /// <summary>A display with a page, the all-pages page, the alarms and the LEDs, the elements its sheets open (DisplayView).</summary>
        public GroupDisplay(Device device, DisplayTypes displayType, DisplaySwitches displaySwitch)
            : this(device, displayType, displaySwitch, new DisplayPage(), new DisplayPageAll(), new DisplayAlarmContainer(), new LEDSource())
        {
        }

        protected GroupDisplay(Device device, DisplayTypes displayType, DisplaySwitches displaySwitch, params BoxElement[] sheetElements)
        {
            Parent = device;
            mDisplayType = displayType;
            mDisplaySwitch = displaySwitch;
            AddBoxElement(new BoxElement[]
            {
                new ConditionChannelRef(),
                new PageSwitchChannelRef(),
                new BrightnessChannelRef(),
            }.Concat(sheetElements).ToArray(), false);
        }

        public override string Name
        {
            get => mName;
            set => SetValue(ref mName, value, true);
        }

        [Browsable(false)]
        public DisplayTypes DisplayType
        {
            get => mDisplayType;
            set => mDisplayType = value;
        }

        [Browsable(false)]
        public DisplaySwitches DisplaySwitch
        {
            get => mDisplaySwitch;
            set => SetValue(ref mDisplaySwitch, value, DeviceConfigPart.RecordingOrDisplayConfig);
        }

        /// <summary>Background and LED brightness levels.</summary>
        [Browsable(false)]
        public DisplayBrightness[] Brightness
        {
            get => mBrightness;
            set => mBrightness = value ?? DisplayBrightness.getDefaultBrightnessList();
        }

        [XmlIgnore, Browsable(false)]
        public Size Size => mDisplayDefinition[(int)mDisplayType].size;

        #region channels

        private Channel GetChannel<T>() where T : BaseChannelRef => getDirectBoxElement<T>()?.Channel;

        private void SetChannel<T>(Channel channel) where T : BaseChannelRef, new()
        {
            T channelRef = getDirectBoxElement<T>();
            if (channelRef == null)
            {
                channelRef = new T();
                AddBoxElement(channelRef, false);
            }
            if (!Equals(channelRef.Channel, channel))
            {
                channelRef.Channel = channel;
                changedBoxElementValue(new BoxElement[] { this });
            }
        }

        /// <summary>Channel that resets the alarms.</summary>
        [XmlIgnore, Browsable(false)]
        public Channel LinkedConditionChannel
        {
            get => GetChannel<ConditionChannelRef>();
            set => SetChannel<ConditionChannelRef>(value);
        }

        [XmlIgnore, Browsable(false)]
        public Channel PageSwitchChannel
        {
            get => GetChannel<PageSwitchChannelRef>();
            set => SetChannel<PageSwitchChannelRef>(value);
        }

        [XmlIgnore, Browsable(false)]
        public Channel BrightnessChannel
        {
            get => GetChannel<BrightnessChannelRef>();
            set => SetChannel<BrightnessChannelRef>(value);
        }

        [XmlIgnore, Browsable(false)]
        public Channel VehicleSpeedChannel
        {
            get => GetChannel<VehicleSpeedChannelRef>();
            set => SetChannel<VehicleSpeedChannelRef>(value);
        }

        [XmlIgnore, Browsable(false)]
        public Channel YawRateChannel
        {
            get => GetChannel<YawRateChannelRef>();
            set => SetChannel<YawRateChannelRef>(value);
        }

        #endregion

        #region capabilities

        private Platform Platform => Parent as Platform;

        private RaceCon.Common.MS6DeviceDescription.DISPLAY DisplayDescription => Platform?.ECU?.Features.Display;

        public virtual bool SupportsChannelBasedDisplaySwitch => Platform?.SupportsChannelBasedDisplaySwitch ?? false;

        public virtual bool SupportsChannelBasedBrightnessSwitch => Platform?.SupportsChannelBasedBrightnessSwitch ?? false;

        /// <summary>Pages are switched by a channel only in the channel based mode.</summary>
        public bool SupportsDisplaySwitch => mDisplaySwitch == DisplaySwitches.Channel;

        public virtual bool SupportsAlarmResetChannel => true;

        public virtual bool SupportsVehicleSpeedChannel => false;

        public virtual bool SupportsYawRateChannel => false;

        /// <summary>True for devices that drive LEDs but have no display pages.</summary>
        [XmlIgnore, Browsable(false)]
        public bool IsLedConfigOnly => Platform?.ECU != null && DisplayDescription == null;

        /// <summary>Pages the device can show; 8 when its description gives no count.</summary>
        public int GetMaxPages() => DisplayDescription?.PageCount > 0 ? DisplayDescription.PageCount : 8;

        public bool IsMaxDisplayPageCountExceeded() => getBoxElementList<DisplayPage>().Count > GetMaxPages();

        /// <summary>Appends a page as an undoable change, unless the device's page count is reached.</summary>
        public void OnAddPage(object sender, EventArgs e)
        {
            var pages = getDirectBoxElementList<DisplayPage>();
            if (pages.Count >= GetMaxPages())
            {
                MessageModel.AddLogMessage(LogLevel.Message, App.Properties.Resources.strTooManyDisplayPagesDefined, this, false);
                return;
            }
            RaceCon.Common.CmdStack.add(new CmdAddNode(this, new DisplayPage(), pages.Count), true);
        }

        #endregion

        #region display configuration

        /// <summary>
        /// Adds the display configuration (display.xml) to the files: the display type and size,
        /// the brightness levels, the input channels, the page sets and pages, the menu and the
        /// verbal tables their channels use. False when it could not be written.
        /// </summary>
        public bool SerializeTo(IList<IConfigurationFileBuilder.LocationInfo> files, bool onlyForChecksums)
        {
            try
            {
                using var ms = new MemoryStream();
                using (XmlWriter tw = XmlWriter.Create(ms, new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) }))
                {
                    tw.WriteStartElement(DisplayTag);
                    tw.WriteAttributeString(DisplayTypeAttribute, mDisplayType.ToString());
                    tw.WriteAttributeString(HorizontalResolutionAttribute, Size.Width.ToString());
                    tw.WriteAttributeString(VerticalResolutionAttribute, Size.Height.ToString());
                    foreach (DisplayBrightness brightness in Brightness)
                    {
                        tw.WriteStartElement(BrightnessTag);
                        tw.WriteAttributeString(PercentTag, brightness.Brightness.ToString());
                        tw.WriteEndElement();
                    }
                    BrightnessChannel?.SerializeChannel(tw, BrightnessInputTag);
                    PageSwitchChannel?.SerializeChannel(tw, PageInputTag);
                    LinkedConditionChannel?.SerializeChannel(tw, ResetInputTag);

                    int index = 0;
                    foreach (IDisplayXmlWriter writer in ChildElements.OfType<IDisplayXmlWriter>())
                    {
                        writer.SerializeTo(tw, index++);
                    }
                    Menu menu = getDirectBoxElement<Menu>();
                    menu?.SerializeTo(Platform?.ECU as RaceCon.Common.MS6DeviceDescription.DLP, files, tw, onlyForChecksums);

                    var verbals = new Dictionary<string, DDUXMLDisplay.VerbalValue>();
                    menu?.UpdateVerbalsDict(verbals);
                    foreach (Channel channel in new[] { BrightnessChannel, PageSwitchChannel, LinkedConditionChannel }.Where(c => c?.getVerbalDict() != null))
                    {
                        string key = channel.GetVerbalDictionaryKey();
                        if (!verbals.ContainsKey(key))
                            verbals[key] = new DDUXMLDisplay.VerbalValue(channel.GetVerbalDictionaryDefaultValue(), channel.getVerbalDict());
                    }
                    tw.WriteStartElement(VerbalTablesTag);
                    foreach (var verbal in verbals)
                    {
                        tw.WriteStartElement(VerbalTableTag);
                        tw.WriteAttributeString(NameAttribute, verbal.Key);
                        tw.WriteAttributeString(DefaultAttribute, verbal.Value.DefaultValue);
                        foreach (var entry in verbal.Value.Values)
                        {
                            tw.WriteStartElement(TableTag);
                            tw.WriteAttributeString(ValueAttribute, entry.Key.ToString());
                            tw.WriteAttributeString(StringAttribute, entry.Value);
                            tw.WriteEndElement();
                        }
                        tw.WriteEndElement();
                    }
                    tw.WriteEndElement();
                    tw.WriteEndElement();
                }
                files.Add(new IConfigurationFileBuilder.LocationInfo(IConfigurationFileBuilder.Checksum.DISPLAY, DisplayXmlFileName, onlyForChecksums, ms));
                return true;
            }
            catch (Exception ex)
            {
                RcLogger.Error(this, "The display configuration could not be written", ex);
                return false;
            }
        }

        /// <summary>
        /// The image files the display's pages show, with their full paths: the pictures in the
        /// project's Images folder and the style images of the display elements.
        /// </summary>
        public IEnumerable<string> getUsedImageFiles()
        {
            string expandedPath = (mBox as Box)?.ExpandedFilesPath;
            if (string.IsNullOrEmpty(expandedPath))
                return Enumerable.Empty<string>();
            var pictures = getBoxElementList<XmlDisplayPictureElement>()
                .Where(p => !string.IsNullOrEmpty(p.FileName))
                .Select(p => Path.Combine(expandedPath, "Images", p.FileName));
            var styleImages = getBoxElementList<DDUXElement>()
                .SelectMany(e => e.getReferencedFiles(expandedPath) ?? new List<string>())
                .Select(f => Path.Combine(expandedPath, f.TrimStart('\\', '/')));
            return pictures.Concat(styleImages).Where(File.Exists).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
        }

        #endregion

        public override DocumentType getDocumentType() => DocumentType.TabbedDocument;

        public virtual T Accept<T>(IImportVisitor<T> visitor) => visitor.Visit(this);
    }
}
