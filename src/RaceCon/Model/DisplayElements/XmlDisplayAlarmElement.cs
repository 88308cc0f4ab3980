namespace RaceCon.Model.DisplayElements
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Xml.Serialization;

    using RaceCon.Common;
    using RaceCon.DisplayRenderer;
    using RaceCon.FileWriter.DDUXMLSupport;
    using RaceCon.GuiLayer;
    using RaceCon.Model.Devices;
    using RaceCon.Model.Signals;


    /// <summary>
    /// Alarm area element of the formatting area.
    /// </summary>
    [Serializable()]
    [XmlInclude(typeof(XmlDisplayAlarmElement.ValueChannelRef))]
    public sealed class XmlDisplayAlarmElement : XmlDisplayAlphaNumericElement
    {
        /// <summary>
        /// Creates a new alarm element with the correct bounds depending on the display.
        /// </summary>
        /// <param name="displayType">Display for which alarm element should be edited.</param>
        public XmlDisplayAlarmElement(DisplayTypes displayType)
        {
            // Starts from an empty title; the alarm text lives in the format string, set below
            // from the localized alarm text resource.
            mTitle = string.Empty;
            // The alarm spans the full display width and three grid rows, anchored at the display
            // origin.
            mBounds = DisplayAlarmElement.getInitialSize(displayType);
            mAlignment = ContentAlignment.MiddleCenter;
            mFontSize = FontSize.normal;
            BackGround = Color.Red;
            // The format is the text shown while the condition channel is active; getFormat
            // returns it unchanged whether or not the element is linked.
            mFormat = App.Properties.Resources.strAlarmtext;
            // New alarms default to the resettable limit mode, matching the DefaultValue on
            // VisMode, so XML serialization omits the attribute for them.
            mVisMode = DDUXMLDisplay.VisMode.limit_resetable;
        }

        /// <summary>
        /// Converts the the model based alarm to a XML based alarm.
        /// </summary>
        /// <param name="srcElement"></param>
        public XmlDisplayAlarmElement(DisplayAlarmElement srcElement) : base(srcElement)
        {
            mTitle = string.Empty;
            mAlignment = ContentAlignment.MiddleCenter;
            mFontSize = FontSize.normal;
            // Legacy alarms carried their message as LimitString; it becomes the format string
            // here.
            mFormat = srcElement.LimitString;
            mBounds = srcElement.BoundsPixel;
            // Converted legacy alarms get the plain limit mode, not the resettable default, so
            // after an upgrade the value differs from the DefaultValue and is written to XML.
            mVisMode = DDUXMLDisplay.VisMode.limit;
        }

        /// <summary>
        /// Empty standard constructor needed for XML serialisation.
        /// </summary>
        public XmlDisplayAlarmElement()
        {
        }

        #region Properties

        /// <summary>
        /// Returns the linked number reference of the element.
        /// In case of an alarm element but we need to return the value of the link.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public override Channel LinkedChannel
        {
            get => base.LinkedChannel;
            set => base.LinkedChannel = value;
        }

        /// <summary>
        /// Shows whether the limit display is resetting every time, 
        /// only the first time or is showing always.
        /// </summary>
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

        #endregion

        /// <summary>
        /// Retrieves all boolean channels, which can be used for the alarm element.
        /// </summary>
        /// <returns>All possible "limit" boolean channels for the alarm element</returns>
        public override IList<BoxElement> getLinkableChannels()
        {
            // Without a parent platform there is no channel list, and the base implementation's
            // list is returned instead.
            var currPlatform = this.getParent<Platform>();
            var boolChannelList = currPlatform?.getAvailableInputBooleanChannels(
                AvailableChannelsMode.AllButMasterDeviceChannels, true, true);

            return boolChannelList ?? base.getLinkableChannels();
        }

        /// <summary>
        /// Get the format.
        /// </summary>
        /// <param name="isLinked">This parameter is not relevant for the alarm element.</param>
        /// <returns>The Format.</returns>
        public sealed override string getFormat(bool isLinked)
        {
            return mFormat;
        }


        /// <summary>
        /// Links the new condition channel by an undoable command.
        /// </summary>
        /// <param name="newChannel">The new channel.</param>
        public override void addChannelLink(Channel newChannel)
        {
            var cmdList = new List<ICmd>();

            // Only asks for confirmation when a condition channel is already linked; declining
            // leaves the link unchanged and pushes no command.
            if ((LimitChannel != null) && (DialogResult.Yes != TaskDialog.MessageBox(TaskDialog.MainFormHandle,
                                                  Application.ProductName,
                                                  "Replace condition channel",
                                                  string.Format(App.Properties.Resources.strReplaceChannel, LimitChannel.Name, newChannel.Name), TaskDialogButtons.YesNo)))
            {
                return;
            }

            // The change goes through a command on the undo stack instead of assigning
            // LimitChannel directly, so the user can undo it.
            cmdList.Add(new CmdValueChanged(this, "LimitChannel", LimitChannel, newChannel, null));

            if (cmdList.Count > 0)
            {
                var actionList = new CmdActionList(cmdList, string.Format(App.Properties.Resources.strLinkChannel2DisplayElement, Name, newChannel.Name));
                CmdStack.add(actionList);
            }
        }

        /// <summary>
        /// Gets the value channel.
        /// </summary>
        /// <returns>The <see cref="Channel"/></returns>
        public override Channel getValueChannel()
        {
            // The value channel is separate from the condition channel held in LinkedChannel;
            // reading ValChannelRef creates the reference child on first access.
            return ValChannelRef.Channel;
        }

        /// <summary>
        /// Retrieves the image which visualizes an alarm element.
        /// </summary>
        /// <returns>The image.</returns>
        public override Image getImageSmall2D()
        {
            return App.Properties.Resources.alert_16;
        }

        /// <summary>
        /// Retrieves the image which visualizes an alarm element.
        /// </summary>
        /// <returns>The image</returns>
        public override Image getImageSmall3D()
        {
            return App.Properties.Resources.alert_48;
        }

        /// <summary>
        /// Returns true, if the element is required to be linked.
        /// </summary>
        /// <returns>The required state of linking.</returns>
        public override bool isLinkRequired()
        {
            // A link is required exactly while no condition channel is linked.
            return !isLinked();
        }

        /// <summary>
        /// Returns the String representations for the properties grid.
        /// </summary>
        /// <returns>A list of name value pairs for all visible properties.</returns>
        public override List<string[]> getPropertiesStringRepresentations()
        {
            var propList = new List<string[]>();
            string formatStr = string.Empty;
            string chName = string.Empty;
            string decimals = string.Empty;

            // The text, channel and decimal values stay empty when the data is hidden, but their
            // rows are still added so the grid layout does not change.
            if (isDataVisible(true))
            {
                var linkCh = this.ValChannelRef.Channel;

                formatStr = getFormatStringWithPlaceHolder();
                chName = (linkCh == null) ? string.Empty : linkCh.Name;
                if (mDispMode == UserDisplayMode.value)
                {
                    // Only the decimal-place count is used here; the integer part is discarded.
                    getIntAndDecPlaces(mFormat, out var iCount);
                    decimals = iCount.ToString();
                }
            }

            propList.Add(new string[] { "Text", formatStr });
            propList.Add(new string[] { "Channel", chName });

            // The decimal row is shown only in value mode, even when its value stays empty because
            // the data is hidden.
            if (mDispMode == UserDisplayMode.value)
            {
                propList.Add(new string[] { "Decimal places", decimals });
            }

            propList.AddRange(base.getPropertiesStringRepresentations());

            return propList;
        }


        /// <summary>
        /// Set the properties from the link.
        /// </summary>
        /// <param name="linkedElement">The linked element.</param>
        /// <param name="action">Is new or replaced.</param>
        private protected override void setPropsFromNewLink(IDragDropChannelType linkedElement, LinkAction action)
        {
            switch (action)
            {
                case LinkAction.New:
                case LinkAction.Replace:
                    // The base link handling can overwrite the title, so it is saved before the
                    // call and restored afterwards. The alarm keeps its own title when a channel
                    // is linked or replaced.
                    string tmpText = mTitle;

                    base.setPropsFromNewLink(linkedElement, action);

                    mTitle = tmpText;
                    break;

                default:
                    base.setPropsFromNewLink(linkedElement, action);
                    break;
            }
        }

        /// <summary>
        /// Does nothing.
        /// </summary>
        /// <param name="newChannel">The new limit channel.</param>
        internal override void valueLinkChanged(Channel newChannel)
        {
            // We don't use this Event here
        }

        /// <summary>
        /// Creates the XML element in the XML display.
        /// </summary>
        /// <param name="displayElementsList">List of the xml display elements</param>
        /// <param name="factor">For scaling from gui display to xmldisplay</param>
        internal override void createInXMLDisplay(List<DDUXMLDisplay.BaseElement> displayElementsList, PointF factor)
        {
            // An alarm with no condition channel is not exported; it only produces a warning in
            // the message log.
            var linkedChannel = getLinkedElement<Channel>();

            if (linkedChannel == null)
            {
                MessageModel.AddLogMessage(LogLevel.Warning,
                                           App.Properties.Resources.strNoChannelSourceConfigured,
                                           this);
            }
            else
            {
                int tmpId = getElementId();
                DDUXMLDisplay.VisMode tmpVisMode = mVisMode;
                Point tmpLocation = mBounds.Location;
                Size tmpSize = mBounds.Size;
                FontSize tmpFontSize = mFontSize;
                string tmpTitle = toXMLDisplayString(mTitle);
                ContentAlignment tmpAlignment = mAlignment;
                DDUXMLDisplay.DispMode tmpDispMode = convertToXMLDispMode();
                DDUXMLDisplay.BlinkModes tmpBlinkMode = mBlinkMode;
                // Times that are not enabled are exported as 0. Enabled times are cast to ushort,
                // so they must fit in 0..65535 ms.
                ushort tmpAutoResetTime = mIsAutoResetTimeChecked ? getTimeInMs(mAutoResetTime) : (ushort)0;
                ushort tmpRetriggerTime = mIsRetriggterTimeChecked ? getTimeInMs(mRetriggerTime) : (ushort)0;
                ushort tmpMinDispTime = mIsMinDispChecked ? getTimeInMs(mMinDispTime) : (ushort)0;
                string tmpFormat = toXMLDisplayString(mFormat);

                // Limit decorations are passed only when their limit is enabled; otherwise null is
                // passed for them.
                var element = new DDUXMLDisplay.AlphaNumeric(tmpId, tmpVisMode, tmpLocation, tmpSize, tmpFontSize, tmpTitle, tmpAlignment, tmpDispMode, tmpBlinkMode, tmpAutoResetTime, tmpRetriggerTime, tmpMinDispTime, tmpFormat, ValChannelRef.Channel, linkedChannel, mDeco, mUseLowerLimit ? mLowerLimitDeco : null, mUseUpperLimit ? mUpperLimitDeco : null);
                // Scaling happens after construction, because the bounds are in GUI display
                // pixels.
                element.scale(factor);
                displayElementsList.Add(element);
            }
        }

        #region Model Wrapping

        [XmlIgnore]
        public ValueChannelRef ValChannelRef
        {
            get
            {
                // Lazily creates and attaches the value reference, so this getter can add a child
                // element as a side effect.
                var valRef = getDirectBoxElement<ValueChannelRef>();
                if (valRef == null)
                {
                    valRef = new ValueChannelRef();
                    AddBoxElement(new BoxElement[] { valRef }, false, -1);
                }

                return valRef;
            }
        }

        /// <summary>
        /// Returns the linked number reference of the element.
        /// In case of an alarm element but we need to return the value of the link.
        /// </summary>
        [PrintAttribute("Condition")]
        [XmlIgnore]
        [Browsable(false)]
        public Channel LimitChannel
        {
            // LimitChannel and LinkedChannel share the same storage in the base class; the
            // condition channel is the element's primary link.
            get => base.LinkedChannel;
            set => base.LinkedChannel = value;
        }
        #endregion

        public sealed class ValueChannelRef : global::RaceCon.Model.Signals.Transformations.BaseChannelRef
        {
            #region Overrides

            /// <summary>
            /// Gets the readable name of the node.
            /// </summary>
            [XmlIgnore]
            [Browsable(false)]
            public override string Name
            {
                // The name is fixed, and any value assigned to it is discarded.
                get { return "ChannelRef"; }
                set { }
            }

            /// <summary>
            /// Retrieve the current <see cref="DeviceConfigurationPart"/> for this element class.
            /// </summary>
            /// <returns>Returns <see cref="DeviceConfigurationPart.Display"/>.</returns>
            public override SingleChannelReference.DeviceConfigurationPart getDeviceConfigurationPart()
            {
                return SingleChannelReference.DeviceConfigurationPart.Display;
            }

            /// <summary>
            /// React on the change of the link for <see cref="RefElementList"/>.
            /// </summary>
            /// <param name="linkedElement">Changed link element.</param>
            /// <param name="linkAction">Action on the reference list.</param>
            public override void linkChanged(BoxElement linkedElement, LinkAction linkAction)
            {
                switch (linkAction)
                {
                    case LinkAction.Replace:
                    case LinkAction.New:
                        // A new or replaced value channel refreshes the owning alarm's format
                        // before the base link handling runs. Without an owning alarm, nothing is
                        // refreshed.
                        var root = this.getParent<XmlDisplayAlarmElement>();
                        root?.updateFormatProperties(linkedElement as Channel);
                        break;
                }

                base.linkChanged(linkedElement, linkAction);
            }
            #endregion
        }
    }
}
