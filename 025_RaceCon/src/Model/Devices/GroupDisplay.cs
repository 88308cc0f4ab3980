using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Xml.Serialization;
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
        /// 1280x1024 the device overview gives for the other types. Elements are placed pixel by
        /// pixel (grid 1, factor 1).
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
            sizeGrid = new Size(1, 1),
            Factor = new PointF(1f, 1f),
        };

        private string mName = "Display";
        private DisplayTypes mDisplayType;
        private DisplaySwitches mDisplaySwitch;
        private DisplayBrightness[] mBrightness = DisplayBrightness.getDefaultBrightnessList();

        public GroupDisplay()
        {
        }

        public GroupDisplay(Device device, DisplayTypes displayType, DisplaySwitches displaySwitch)
        {
            Parent = device;
            mDisplayType = displayType;
            mDisplaySwitch = displaySwitch;
            AddBoxElement(new BoxElement[]
            {
                new ConditionChannelRef(),
                new PageSwitchChannelRef(),
                new BrightnessChannelRef(),
            }, false);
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

        public override DocumentType getDocumentType() => DocumentType.TabbedDocument;

        public virtual T Accept<T>(IImportVisitor<T> visitor) => visitor.Visit(this);
    }
}
