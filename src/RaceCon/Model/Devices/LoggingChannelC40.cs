using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;
using RaceCon.Common;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.GuiLayer;
using RaceCon.Model.Signals;
using App.Properties;

namespace RaceCon.Model.Devices
{
    /// <summary>
    /// Class for recording channel of c40 devices.
    /// Wraps a reference to a rec channel of the underlying device.
    /// </summary>
    [XmlType("LoggingChannel")]
    public class LoggingChannelC40 : LoggingChannel, IImportElement
    {
        /// <summary>
        /// Gets the localized display name of this recording channel.
        /// </summary>
        /// <returns> The localized display name. </returns>
        public static string getDisplayTypeName()
        {
            return Resources.strDisplayTypeLoggingChannel;
        }

        /// <summary>
        /// Parameterless constructor for serialization.
        /// </summary>
        public LoggingChannelC40() { }

        /// <summary>
        /// Create instance of this type by adding channel to BoxModel.
        /// </summary>
        /// <param name="channel">the channel to add</param>
        public LoggingChannelC40(RaceCon.Model.Signals.Channel channel)
            : base(channel)
        {


        }

        /// <summary>
        /// Gets the prefix for the pretrigger of a channel.
        /// </summary>
        /// <returns>The prefix of the pretrigger.</returns>
        public override string GetPreTriggerTableValue()
        {
            // The pretrigger is read from the parent group, so all channels in one group show the
            // same value. Without a LoggingGroupC60ECU ancestor the cell stays empty.
            var parentGroup = getParent<LoggingGroupC60ECU>();
            if (parentGroup == null) return string.Empty;
            uint preTrigger = parentGroup.PreTriggerRateSwitch;
            // A pretrigger of zero is shown as an empty cell rather than "0 ms"; any other value
            // is shown in milliseconds, e.g. 200 gives "200 ms".
            return preTrigger == 0 ? string.Empty : string.Format("{0} ms", preTrigger);
        }

        /// <summary>
        /// Gets the sampling rate of the logging group.
        /// <para> Eg. 100 ms / 10 ms </para>
        /// </summary>
        /// <returns> String combining the set rate and the true rate of the logging group. </returns>
        public override string getCombinedRateString()
        {
            // Rate, condition and condition source are all properties of the group, not of the
            // channel. Under any other parent an empty string is returned, not null as in the base
            // class.
            return Parent is LoggingGroupC60ECU ? ((LoggingGroupC60ECU)Parent).getCombinedRateString() : string .Empty;
        }

        /// <summary>
        /// Gets the condition name.
        /// </summary>
        /// <returns>The condition name.</returns>
        public override string getConditionName()
        {
            return Parent is LoggingGroupC60ECU ? ((LoggingGroupC60ECU)Parent).getConditionName() : string.Empty;
        }

        /// <summary>
        /// Gets the condition source name.
        /// </summary>
        /// <returns>The condition source name.</returns>
        public override string getConditionSourceName()
        {
            return Parent is LoggingGroupC60ECU ? ((LoggingGroupC60ECU)Parent).getConditionSourceName() : string.Empty;
        }

        /// <summary>
        /// Edit Channel.
        /// </summary>
        /// <param name="flatView">The flat view.</param>
        public override void editChannel(bool flatView)
        {
            // Only a channel that sits in a LoggingGroupC60ECU can be edited; any other parent
            // makes this call do nothing.
            var parentGroup = Parent as LoggingGroupC60ECU;
            if (parentGroup == null) return;

            using (var recordingChannelC40Dlg = new LoggingChannelC40Dlg(flatView, parentGroup, this))
            {
                // abort dialog if abort button pressed
                if (recordingChannelC40Dlg.ShowDialog(GuiLayer.TaskDialog.MainFormHandle) != DialogResult.OK) return;


                // The dialog can change only the link, the telemetry mode and the group. Rate,
                // condition, true rate and pretrigger are passed as null or 0, so getCommands
                // leaves them unchanged.
                List<ICmd> commands = getCommands(recordingChannelC40Dlg.RefChannel, null, null, null, 0, recordingChannelC40Dlg.TeleMode, recordingChannelC40Dlg.Group, true);

                // If nothing was changed, no entry is pushed, so the undo stack gets no empty
                // step.
                if (commands.Count > 0)
                {
                    var cmdActions = new CmdActionList(commands, Resources.strEditRecChn);
                    CmdStack.add(cmdActions);
                }
            }
        }

        /// <summary>
        /// Gets the commands.
        /// </summary>
        /// <param name="newLinkedChannel">The new linked channel.</param>
        /// <param name="newRateString">New rate string.</param>
        /// <param name="newCondition">The new condition.</param>
        /// <param name="newTrueRateString">New true rate string.</param>
        /// <param name="pretrigger">The pretrigger.</param>
        /// <param name="newTeleMode">New tele mode.</param>
        /// <param name="newGroup">The new group.</param>
        /// <param name="newLogged">if set to <c>true</c> [new logged].</param>
        /// <returns>List of commands.</returns>
        internal override List<ICmd> getCommands(Channel newLinkedChannel, string newRateString, BoxElement newCondition, string newTrueRateString, uint pretrigger, Object newTeleMode, LoggingGroup newGroup, bool newLogged, ushort rateRedFactor = 0)
        {
            List<ICmd> commands = new List<ICmd>();

            Channel oldLinkedChannel = getLinkedChannel();
            // The name is changed only when the link really points at a different channel object.
            // Passing the current channel again, or null, keeps both the name and the link as they
            // are.
            if (newLinkedChannel != null && !ReferenceEquals(newLinkedChannel, oldLinkedChannel))
            {
                // apply validation on name
                string validName = GetValidName(newLinkedChannel.Name, Parent);

                // The rename is queued before the link swap, so undo reverts the name and the link
                // in reverse order as one unit.
                commands.Add(new CmdValueChanged(this, nameof(Name), Name, validName));
                if (oldLinkedChannel != null)
                    commands.Add(new CmdRemoveLink(this, oldLinkedChannel));
                commands.Add(new CmdAddLink(this, newLinkedChannel));
            }

            LoggingGroup oldGroup = Parent as LoggingGroup;
            // The old mode is read from the telemetry device directly, not through the TeleMode
            // property. That getter returns None while deserializing, and this reads the mode for
            // the link as it was before the edit.
            TelemetryFM40 tele = oldGroup.getParent<PlatformLogger>().GetTelemetry(false);
            TeleModes oldTeleMode = tele?.GetTeleMode(oldLinkedChannel, TeleModes.None) ?? TeleModes.None;
            // change telemode
            if (newTeleMode != null && (TeleModes)newTeleMode != oldTeleMode)
            {
                // The command changes the TeleMode property, whose setter creates, updates or
                // removes the telemetry channel. So undo restores that channel too.
                commands.Add(new CmdValueChanged(this, nameof(TeleMode), oldTeleMode, (TeleModes)newTeleMode));
            }

            // change group
            if (newGroup != null && !ReferenceEquals(newGroup, oldGroup))
                commands.Add(new CmdMoveNode(newGroup, this));

            return commands;
        }

        /// <summary>
        /// Call this function when the linked BoxElement has changed.
        /// </summary>
        public override void linkChanged(BoxElement linkedElement, LinkAction linkAction)
        {
            base.linkChanged(linkedElement, linkAction);

            if (linkedElement is Channel)
            {
                // Any link changes have impact on the configuration file.
                configurationChanged();

                // Enables realtime-calculation of preview-value
                changedBoxElementValue(Parent);
            }
        }

        /// <summary>
        /// This function implements the Visitor-Pattern.
        /// This element visits the passed visitor.
        /// </summary>
        /// <typeparam name="T">the return type.</typeparam>
        /// <param name="visitor">the visitor.</param>
        /// <returns>the target s visited result.</returns>
        public override T Accept<T>(IImportVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
