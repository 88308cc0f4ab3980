/*
 * Represents a telemetry entry in a logging group. It links to a source Channel, carries a
 * telemetry mode (Slow by default) and can carry a special ChannelTypes value. The special type
 * adds a suffix to the shown names and adds a warning when the entry is deleted; the Time type
 * also blocks deletion and hiding. Editing runs through a dialog whose choices getCommands turns
 * into commands that are not yet run, and editChannel pushes them onto CmdStack as one action. The
 * mode drives both rate comparison and the rate text.
 */
namespace RaceCon.Model.Devices
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using RaceCon.Common;
    using RaceCon.GuiLayer;
    using RaceCon.Model.Signals;
    using App.Properties;
    using System.Xml.Serialization;
    using System.Drawing;

    public class TelemetryChannel : LoggingChannelBase, IMenuHandlerMessage, IImportElement
    {
        #region (private) Declarations

        // Type
        private ChannelTypes mChannelType;
        /// <summary>
        /// Html and NotDefined share the value of None, so a channel set through either alias
        /// counts as not special.
        /// </summary>
        public bool IsSpecialChannel => this.ChannelType != ChannelTypes.None;

        public static string getDisplayTypeName ()
        {
            return Resources.strDisplayTypeTelemetryChannel;
        }

        // Mode
        private TeleModes mTelemetryMode = TeleModes.Slow;

        /// <summary>
        /// Init channel
        /// </summary>
        public TelemetryChannel ()
        {
        }

        /// <summary>
        /// Only the link and the mode are set here, so ChannelType stays None.
        /// </summary>
        internal TelemetryChannel(Channel refChannel, TeleModes mode = TeleModes.Slow)
            : base(refChannel)
        {
            this.mTelemetryMode = mode;
        }

        /// <summary>
        /// Chains to the other constructor, so the link and the mode are set before the type is
        /// stored.
        /// </summary>
        internal TelemetryChannel(ChannelTypes type, TeleModes mode, Channel refChannel)
            : this(refChannel, mode)
        {
            this.mChannelType = type;
        }

        #endregion

        /// <summary>
        /// Gives a warning only for a special channel that still has a linked channel, filling in
        /// the link's name and the type's description; in every other case it returns null.
        /// </summary>
        string IMenuHandlerMessage.GetDeleteMessage()
        {
            if (this.ChannelType != ChannelTypes.None)
            {
                var nLinkedChannel = this.getLinkedChannel();
                if (nLinkedChannel != null)
                {
                    return string.Format(Resources.strTeleDelSpecial, nLinkedChannel.Name, EnumDesc.GetDescription(this.ChannelType));
                }
            }
            return null;
        }

        #region Properties

        /// <summary>
        /// Hidden from XML and the property grid. Reads and writes go through TelemetryMode, so its
        /// change check and configurationChanged apply here as well.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public sealed override TeleModes TeleMode
        {
            get { return this.TelemetryMode; }
            set { this.TelemetryMode = value; }
        }

        [XmlIgnore]
        [Browsable(true)]
        public override string NameTable
        {
            get
            {
                // The suffix needs both a link and a special type. For example, a LapTime channel
                // named Speed shows as "Speed (Lap time)", while an unlinked one falls back to the
                // base name.
                if (this.getLinkedChannel() != null && this.mChannelType != ChannelTypes.None)
                {
                    return this.mName + " (" + EnumDesc.GetDescription(this.mChannelType) + ")";
                }
                else
                {
                    return base.NameTable;
                }
            }
        }

        public override string DisplayName
        {
            get
            {
                // Special channels only!
                if (!this.IsSpecialChannel)
                {
                    return base.DisplayName;
                }

                // Unlike NameTable, this adds the type suffix even when there is no linked
                // channel.
                return this.mName + " (" + EnumDesc.GetDescription(this.mChannelType) + ")";
            }
        }

        public override VisibilityType getVisibilityType(bool testHidden = true)
        {
            // A Time channel reports VisibilityType.None whatever testHidden is.
            if (this.ChannelType == ChannelTypes.Time)
            {
                // Mandatory link
                return VisibilityType.None;
            }
            return base.getVisibilityType(testHidden);
        }

        public override void linkChanged(BoxElement linkedElement, LinkAction linkAction)
        {
            base.linkChanged(linkedElement, linkAction);

            // When the changed element is a Channel, each LoggingChannel linked to it is told its
            // value changed, walking the list from last to first. configurationChanged then runs
            // once after all of them.
            if (linkedElement is Channel)
            {
                // Bubble up changed value
                var tDependendTelemetryItems = this.getLinkedElements<LoggingChannel>(linkedElement);
                for (var i = tDependendTelemetryItems.Count - 1; i >= 0; i--)
                {
                    this.changedBoxElementValue(tDependendTelemetryItems[i]);
                }

                this.configurationChanged();
            }
        }

        public override FilterElementType getFilterType() { return FilterElementType.TelemetryChannel; }

        /// <summary>
        /// A channel can be deleted only if it is not protected and is not a Time channel.
        /// </summary>
        public override bool canDelete()
        {
            // Mandatory channels cannot be deleted
            return !IsProtected(false) && !this.isFix();
        }

        public override Image getImageSmall2D()
        {
            return Resources.channel_tele_16;
        }

        public override string GetTableValue(LogColumn column, bool isDataVisible)
        {
            switch (column)
            {
                case LogColumn.GroupName:
                    return Parent?.Name;
                case LogColumn.Name:
                    return this.NameTable;
                case LogColumn.Source:
                    return DeviceName;
                case LogColumn.RateTrueRate:
                    return this.TelemetryMode.ToString();
                case LogColumn.Datatype:
                    // Stays empty when data is hidden or nothing is linked; otherwise it shows the
                    // description of the linked channel's data type.
                    return (!isDataVisible ? string.Empty : LinkedChannel == null ? string.Empty : EnumDesc.GetDescription (LinkedChannel.DataType));
                case LogColumn.Description:
                    return LinkedChannel?.Description ?? string.Empty;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Only builds commands and does not run them. The rate, condition, pretrigger, logged and
        /// reduction factor arguments are not used here. The commands come in this order: rename,
        /// remove the old link, add the new link, change the mode, reset the type, move.
        /// </summary>
        internal override List<ICmd> getCommands(Channel newLinkedChannel, string newRateString, BoxElement newCondition, string newTrueRateString, uint pretrigger, object newTeleMode, LoggingGroup newGroup, bool newLogged, ushort rateRedFactor = 0)
        {
            var retVal = new List<ICmd>();

            var linkedChannel = this.getLinkedChannel();

            // Change channel
            if (newLinkedChannel != null && newLinkedChannel != linkedChannel)
            {
                // Set name first in case it isn't valid and will be renmaed
                var tNewName = GetValidName(newLinkedChannel.Name, Parent);
                // The rename uses the name that GetValidName returns for the new channel's name
                // within the current parent.
                retVal.Add(new CmdValueChanged(this, "Name", this.Name, tNewName, null));

                if (linkedChannel != null)
                {
                    retVal.Add(new CmdRemoveLink(this, linkedChannel, null));
                }

                retVal.Add(new CmdAddLink(this, newLinkedChannel, null));
            }

            var itemParent = this.Parent as LoggingGroup;
            var tFlatview = itemParent.getParent<TelemetryFM40>();

            // Mode
            if (newTeleMode != null && newLinkedChannel != null)    // Send mode changed command only if a channel is selected. 
                // Otherwise (mode changed and channel not changed) no mode changed command needed, because the channel changed command update the mode automatically.
            {
                retVal.Add(new CmdValueChanged(this, "TeleMode", this.TeleMode, (TeleModes)newTeleMode, null));
            }

            if (newGroup != null && newGroup != itemParent)
            {
                // Leaving a ProtectedLoggingGroup resets the type to None before the move, so the
                // channel stops being special in its new group.
                if (itemParent is ProtectedLoggingGroup)
                {
                    retVal.Add(new CmdValueChanged(this, "ChannelType", this.mChannelType, ChannelTypes.None, null));
                }
                retVal.Add(new CmdMoveNode(newGroup, this, -1));
            }

            return retVal;
        }

        /// <summary>
        /// Does nothing unless the parent is a LoggingGroup and the dialog ends with OK. Rates,
        /// condition and logging are passed empty, so only the link, mode and group can change.
        /// </summary>
        public override void editChannel(bool flatView)
        {
            var tGroup = this.Parent as LoggingGroup;
            if (tGroup == null)
            {
                return;
            }

            using (var dlg = new FM40ChannelDlg(this, tGroup, flatView))
            {
                if (dlg.ShowDialog(TaskDialog.MainFormHandle) != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }

                // Create commands!
                var tIcmds = this.getCommands(dlg.RefChannel, null, null, null, 0, dlg.TeleMode, dlg.Group, false);
                // If nothing changed, nothing goes onto the stack.
                if (tIcmds.Count == 0)
                {
                    return;
                }

                // All commands are grouped into one action named after the channel, so they act as
                // a single step on CmdStack.
                var Cmdlist = new CmdActionList(tIcmds, string.Format(Resources.strEditedTelemetryChannel, Name));
                CmdStack.add(Cmdlist, true);
            }

            return;
        }

        /// <summary>
        /// This channel has no rate to set from the UI; it returns null, not an empty list.
        /// </summary>
        public override List<ICmd> SetNewRateFromUi(string newSelectedItem, Channel linkedChannel = null, ushort rateRedFactor = 0)
        {
            return null;
        }

        #endregion
        #region Teleme out

        /// <summary>
        /// The type of the channel, needed for certain conditions
        /// </summary>
        public enum ChannelTypes
        {
            /// <summary>
            /// Html and NotDefined are aliases for None with equal values, and they are marked
            /// XmlIgnore.
            /// </summary>
            [Description("")]
            None,
            [Description("Time")]
            Time,
            [Description("Distance")]
            Dist,
            [Description("Lap number")]
            LapNo,
            [Description("Lap fuel")]
            LapFuel,
            [Description("Lap time")]
            LapTime,
            /// <summary>
            /// This member has no Description attribute, unlike the others.
            /// </summary>
            LapDistance,
            [Description("GPS Latitude")]
            GPSLatitude,
            [Description("GPS Longitude")]
            GPSLongitude,
            // a plain channel of a telemetry group (no special type), under the callers' other names
            [XmlIgnore] Html = None,
            [XmlIgnore] NotDefined = None,
        }

        #region GUI Interface

        [Print]
        [Filter]
        [Category("Channel properties")]
        [DisplayName("Mode")]
        [Description("Mode of telemetry")]
        public TeleModes TelemetryMode
        {
            get { return this.mTelemetryMode; }
            set
            {
                // When SetValue returns false, configurationChanged is skipped.
                if (!this.SetValue(ref this.mTelemetryMode, value))
                {
                    return;
                }

                this.configurationChanged();
            }
        }

        /// <summary>
        /// Type of the telemetry channel
        /// </summary>
        [Print("Type")]
        public ChannelTypes ChannelType
        {
            get { return this.mChannelType; }
            // Unlike TelemetryMode, changing the type does not call configurationChanged.
            set { this.SetValue(ref this.mChannelType, value); }
        }

        /// <summary>
        /// Is this channel one that has static logging mode? These channels can NOT have their logging mode changed by the user.
        /// </summary>
        /// <returns></returns>
        public bool isFix()
        {
            // Only the Time type is fixed; this is also what makes canDelete return false.
            return this.mChannelType == ChannelTypes.Time;
        }

        #endregion

        public sealed override int CompareRateStringTo(LoggingChannelBase loggingChannel)
        {
            // Compares the two modes by their enum order. If the other entry is not a
            // TelemetryChannel, the argument is null and Enum.CompareTo returns 1.
            return this.mTelemetryMode.CompareTo((loggingChannel as TelemetryChannel)?.TelemetryMode);
        }

        public sealed override string getCombinedRateString()
        {
            // The mode name is the rate text, as also shown in the rate column of GetTableValue.
            return this.TelemetryMode.ToString();
        }
        #endregion

        public override T Accept<T>(IImportVisitor<T> visitor)
        {
            // Double dispatch: the visitor's overload for TelemetryChannel is the one that runs.
            return visitor.Visit(this);
        }
    }
}
