namespace RaceCon.Model.DisplayElements
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Xml.Serialization;

    using RaceCon.Common;
    using RaceCon.FileWriter.DDUXMLSupport;
    using RaceCon.GuiLayer;
    using RaceCon.Model.Devices;
    using RaceCon.Model.Signals;

    /// <summary>
    /// An alarm shown as a picture: the image appears while its boolean condition channel is set,
    /// with the alarm element's reset mode, blink mode and times.
    /// </summary>
    public sealed class XmlDisplayAlarmIconElement : XmlDisplayPictureElement
    {
        #region Fields

        /// <summary>
        /// Each time below has a Checked flag. The time is kept while its flag is off, but it is
        /// exported as 0.
        /// </summary>
        private DDUXMLDisplay.BlinkModes mBlinkMode = DDUXMLDisplay.BlinkModes.off;
        private int mMinDispTime;
        private bool mIsMinDispChecked;
        private int mAutoResetTime;
        private bool mIsAutoResetTimeChecked;
        private int mRetriggerTime;
        private bool mIsRetriggerTimeChecked;

        #endregion

        public XmlDisplayAlarmIconElement()
        {
            mName = "Alarm icon";
            // A load with no VisMode attribute leaves this constructor value, so it must stay
            // equal to the DefaultValue on VisMode. XmlSerializer also skips writing a value equal
            // to that default.
            mVisMode = DDUXMLDisplay.VisMode.limit_resetable;
        }

        #region Model Wrapping

        [XmlIgnore]
        [Browsable(false)]
        public override Channel LinkedChannel
        {
            // Overridden only to add XmlIgnore and hide the property from the property grid. Reads
            // and writes go straight to the base.
            get => base.LinkedChannel;
            set => base.LinkedChannel = value;
        }

        /// <summary>
        /// The condition channel; it shares the element's link with LinkedChannel.
        /// </summary>
        [PrintAttribute("Condition")]
        [XmlIgnore]
        [Browsable(false)]
        public Channel LimitChannel
        {
            get => base.LinkedChannel;
            set => base.LinkedChannel = value;
        }

        [PrintAttribute("Reset mode")]
        [XmlAttribute]
        [DefaultValue(DDUXMLDisplay.VisMode.limit_resetable)]
        [Browsable(false)]
        [TypeConverter(typeof(EnumDesc))]
        public override DDUXMLDisplay.VisMode VisMode
        {
            get => base.VisMode;
            set => base.VisMode = value;
        }

        [XmlAttribute]
        [DefaultValue(DDUXMLDisplay.BlinkModes.off)]
        [Browsable(false)]
        public DDUXMLDisplay.BlinkModes BlinkMode
        {
            get => mBlinkMode;
            set => SetValue(ref mBlinkMode, value, DeviceConfigPart.RecordingOrDisplayConfig);
        }

        [XmlAttribute]
        [DefaultValue(0)]
        [Browsable(false)]
        public int MinDispTime
        {
            get => mMinDispTime;
            set => SetValue(ref mMinDispTime, value, DeviceConfigPart.RecordingOrDisplayConfig);
        }

        [XmlAttribute]
        [DefaultValue(0)]
        [Browsable(false)]
        public int AutoResetTime
        {
            get => mAutoResetTime;
            set => SetValue(ref mAutoResetTime, value, DeviceConfigPart.RecordingOrDisplayConfig);
        }

        [XmlAttribute]
        [DefaultValue(0)]
        [Browsable(false)]
        public int RetriggerTime
        {
            get => mRetriggerTime;
            set => SetValue(ref mRetriggerTime, value, DeviceConfigPart.RecordingOrDisplayConfig);
        }

        /// <summary>
        /// The property name is the XML attribute name, so renaming it would stop existing files
        /// from loading this value.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(false)]
        [Browsable(false)]
        public bool IsAutoResetTimeCheckted
        {
            get => mIsAutoResetTimeChecked;
            set => SetValue(ref mIsAutoResetTimeChecked, value, DeviceConfigPart.RecordingOrDisplayConfig);
        }

        [XmlAttribute]
        [DefaultValue(false)]
        [Browsable(false)]
        public bool IsMinDispTimeChecked
        {
            get => mIsMinDispChecked;
            set => SetValue(ref mIsMinDispChecked, value, DeviceConfigPart.RecordingOrDisplayConfig);
        }

        [XmlAttribute]
        [DefaultValue(false)]
        [Browsable(false)]
        public bool IsRetriggerTimeChecked
        {
            get => mIsRetriggerTimeChecked;
            set => SetValue(ref mIsRetriggerTimeChecked, value, DeviceConfigPart.RecordingOrDisplayConfig);
        }

        #endregion

        #region Overrides

        /// <summary>
        /// The boolean channels of the platform, as for the alarm element.
        /// </summary>
        public override IList<BoxElement> getLinkableChannels()
        {
            // getParent yields null outside a platform, and ?. then makes the whole call null, so
            // the base list is used.
            var boolChannelList = getParent<Platform>()?.getAvailableInputBooleanChannels(
                AvailableChannelsMode.AllButMasterDeviceChannels, true, true);

            return boolChannelList ?? base.getLinkableChannels();
        }

        public override bool isLinkRequired()
        {
            // A link is required only while the icon is unlinked, which matches the export: an
            // icon without a condition channel is dropped there.
            return !isLinked();
        }

        public override Image getImageSmall2D()
        {
            return App.Properties.Resources.alert_16;
        }

        public override Image getImageSmall3D()
        {
            return App.Properties.Resources.alert_48;
        }

        internal override void createInXMLDisplay(List<DDUXMLDisplay.BaseElement> displayElementsList, PointF factor)
        {
            // As with the alarm element, an icon without a condition channel is not exported but
            // logged.
            var conditionChannel = getLinkedElement<Channel>();
            if (conditionChannel == null)
            {
                MessageModel.AddLogMessage(LogLevel.Warning, App.Properties.Resources.strNoChannelSourceConfigured, this);
                return;
            }

            // AlarmIcon takes auto reset, retrigger and minimum display time in that order, which
            // differs from the field order.
            var element = new DDUXMLDisplay.AlarmIcon(getElementId(), mVisMode, mBounds.Location, mBounds.Size, FileName, PaintImage, mBlinkMode,
                mIsAutoResetTimeChecked ? getTimeInMs(mAutoResetTime) : (ushort)0,
                mIsRetriggerTimeChecked ? getTimeInMs(mRetriggerTime) : (ushort)0,
                mIsMinDispChecked ? getTimeInMs(mMinDispTime) : (ushort)0,
                conditionChannel);
            // The bounds go in unscaled. scale applies factor afterwards, before the element joins
            // the list.
            element.scale(factor);
            displayElementsList.Add(element);
        }

        #endregion
    }
}
