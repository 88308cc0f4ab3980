/*
 * Manages two kinds of logging group for the device model: a general group that holds
 * LoggingChannelC60 entries (with a master-device variant), and an ECU group that holds
 * LoggingChannelC40 entries and carries its own rate, logged flag and pretrigger settings. Every
 * user edit (add dialog, drag and drop, Excel paste, reordering) is turned into a list of ICmd
 * objects that is pushed to CmdStack as one undoable CmdActionList and executed at once. Master
 * logging channels get their rate string set directly on the channel only after that push has
 * executed the commands. The ECU group also converts an older rate field when a project is loaded
 * and estimates the CAN load its recording block causes.
 */
using App.Properties;
using NORREFEN.A2L;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.GuiLayer.Excel;
using RaceCon.Licensing;
using RaceCon.Model.Signals;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;


namespace RaceCon.Model.Devices
{
    /// <summary>
    /// Group of LoggingChannelC60 entries; it adds channels through a dialog, drag and drop or an
    /// Excel paste, and reorders itself among sibling groups of the same LoggingContainer.
    /// </summary>
    public sealed class LoggingGroupC60 : LoggingGroupIXDALIN, IImportElement
    {
        public LoggingGroupC60()
        {
        }


        /// <summary>
        /// Creates an empty group with the given name; the name is passed straight to the base
        /// class.
        /// </summary>
        internal LoggingGroupC60(string name)
            : base(name)
        {
        }


        /// <summary>
        /// Converts a LoggingGroupC55 into this type by taking over its name, Id, Parent and all of
        /// its children.
        /// </summary>
        internal LoggingGroupC60(LoggingGroupC55 lgC55)
             : base(lgC55.Name)
        {
            // Id and Parent are copied so the new group takes the old group's place in the tree.
            this.Id = lgC55.Id;
            this.Parent = lgC55.Parent;

            // add the children
            this.mChildElements.AddRange(lgC55.ChildElements);

            // update flat child element table to let it know, that there is a new parent.
            foreach (BoxElement element in this.mChildElements)
                element.Parent = this;

            // clear child elements from old parent => all children of lgC55 are moved.
            lgC55.ChildElements.Clear();
        }


        /// <summary>
        /// Opens the channel dialog and, on OK, builds one undoable action list that adds the
        /// channel, links it to its source and optionally sets a condition, a pretrigger and a tele
        /// mode.
        /// </summary>
        public override void addChannel()
        {
            // Protected groups ignore the request without opening the dialog.
            if (IsProtected())
                return;

            using (LoggingChannelC60Dlg dlg = new LoggingChannelC60Dlg(flatView: false, loggingGroup: this))
            {
                if (dlg.ShowDialog(TaskDialog.MainFormHandle) != DialogResult.OK)
                    return;

                var lCmds = new List<ICmd>();
                SamplingRateTypesLog rateType = SamplingRate.getSamplingRateType(dlg.RateString);
                // Without a condition, the rate on condition equals the normal rate, so both rate
                // types always hold a valid value.
                SamplingRateTypesLog trueRateType = (dlg.Condition != null) ? SamplingRate.getSamplingRateType(dlg.TrueRateString) : rateType;

                LoggingChannelC60 lc;
                bool resetNewRateStringOf_LC_master = false;

                // Channels from a MasterDeviceBase get the master subclass, whose rate string is
                // written again after the commands have run.
                if (dlg.RefChannel.getDevice() is MasterDeviceBase)
                {
                    lc = new LoggingChannelC60Master(channel: dlg.RefChannel, rateType: rateType, trueRateType: trueRateType, logged: dlg.Logged);
                    resetNewRateStringOf_LC_master = true;
                }
                else
                {
                    lc = new LoggingChannelC60(channel: dlg.RefChannel, rateType: rateType, trueRateType: trueRateType, logged: dlg.Logged);
                }
                // Index -1 appends the channel to the end of this group.
                lCmds.Add(new CmdAddNode(parent: this, elementToAdd: lc, insertIndex: -1));
                lCmds.Add(new CmdAddLink(source: lc, target: dlg.RefChannel));
                if (dlg.Condition != null)
                {
                    // The condition reference is a direct child of the new channel, so it can be
                    // linked before the add command has run.
                    var sensorCondition = lc.getDirectBoxElement<LoggingChannelC60.LCConditionRef>();
                    lCmds.Add(new CmdAddLink(source: sensorCondition, target: dlg.Condition, null));
                    lCmds.AddRange(dlg.Condition.SetPretriggerValue(lc, dlg.Pretrigger));
                }

                // Set Tele Mode
                var teleMode = dlg.TeleMode;
                // The tele mode command is only added when the dialog value differs from the new
                // channel's default, which keeps the undo list small.
                if (teleMode != lc.TeleMode)
                {
                    lCmds.Add(new CmdValueChanged(changedObject: lc, propertyName: nameof(LoggingChannelC60.TeleMode), oldValue: lc.TeleMode, newValue: teleMode));
                }

                var cmd = new CmdActionList(lCmds, String.Format(Resources.strNewRecChn, lc.Name));
                CmdStack.add(cmd, true);

                // Runs after CmdStack.add has executed the list, so the master channel is already
                // in the tree and linked when its rate string is set.
                if (resetNewRateStringOf_LC_master)
                {
                    lc.SetNewRateStringToProperty(dlg.RateString);
                }
            }
        }



        /// <summary>
        /// Accepts a drop in three cases: a single sibling group to reorder, plain channels that
        /// canRecord accepts, or logging channels of which at least one can be moved here.
        /// </summary>
        public override bool canDropFromGui(DragDropEffects effect, IDataObject data)
        {
            if (IsProtected())
                return false;
            if (!isEffectAllowed(effect, data))
                return false;

            if (data.GetDataPresent(typeof(BoxElementSet)) == false)
                return false;

            BoxElementSet set = (BoxElementSet)data.GetData(typeof(BoxElementSet));
            // A single group is accepted only if it shares this group's LoggingContainer and is
            // not this group itself.
            if (set.Count == 1 && set.contains<LoggingGroupC60>())
            {
                LoggingGroupC60 lg = set.getElements<LoggingGroupC60>()[0];

                if (lg.getParent<LoggingContainer>() == this.getParent<LoggingContainer>() && lg != this)
                    return true;

                return false;
            }

            if (set.contains<Channel>() && this.canRecord(channels: set.getElements<Channel>().ToArray()))
            {
                return true;
            }

            if (set.contains<LoggingChannelC60>() == false)
                return false;

            LoggingContainer loggingContainer = this.getParent<LoggingContainer>();
            // Returns true on the first logging channel that could be moved; channels already in
            // this group do not count.
            foreach (LoggingChannelC60 lc in set.getElements<LoggingChannelC60>())
            {
                if (lc.getParent<LoggingContainer>() == loggingContainer)
                {
                    if (lc.getParent<LoggingGroupC60>() != this)
                        return true; // group index can be changed.
                }
                else
                {
                    // A channel from another container only counts if its linked source channel
                    // may be added here.
                    if (this.canAdd(lc.LinkedChannel))
                        return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Carries out the drop that canDropFromGui allowed; each branch pushes its own undoable
        /// action list.
        /// </summary>
        public override void dropFromGui(BoxElementSet set)
        {
            if (IsProtected())
                return;

            if (set == null)
                return;

            // Reordering: the dragged group is moved to this group's index, e.g. a group at index
            // 3 dropped onto a group at index 1 ends up at index 1.
            if (set.contains<LoggingGroupC60>() && set.Count == 1)
            {
                LoggingContainer cont = this.getParent<LoggingContainer>();
                LoggingGroupC60 lg = set.getElements<LoggingGroupC60>()[0];

                if (lg.getParent<LoggingContainer>() != cont || lg == this)
                    return;

                CmdStack.add(new CmdIndexChanged(lg, cont.ChildElements.IndexOf(lg), cont.ChildElements.IndexOf(this)), execute: true);
                return;
            }

            // Channel drop; each accepted channel gets a new logging channel and a link, rejected
            // ones are collected and reported afterwards.
            if (set.contains<Channel>())
            {
                var cantAddChannels = new List<Channel>();
                LoggingChannelC60 lastAddedChannel = null;
                var commands = new List<ICmd>();

                // unique references without MDF profile group
                var supportedChannels = (getDevice() as Platform).getAvailableRecordableChannels(includeInvisibleObjects: true, loggingGroup: this, loggingChannel: null, samplingModeSynchro: false, removeUsedChannels: true).ToHashSet<object>(ReferenceEqualityComparer<object>.Comparer);
                // The set uses reference equality, so a channel is accepted only if it is the
                // exact object returned as recordable; removeUsedChannels excludes channels that
                // are already logged.
                foreach (var channel in set.getElements<Channel>())
                {
                    if (!supportedChannels.Contains(channel))
                    {
                        cantAddChannels.Add(channel);
                        continue;
                    }

                    // A master channel keeps its own rate string unless it is the not-set text;
                    // then the first available master rate of its device is used, and if the
                    // device is not a MasterDeviceBase the current string is kept.
                    if (channel is ChannelMasterDevice channelMaster)
                    {
                        MasterDeviceBase mb = channelMaster.getDevice() as MasterDeviceBase;
                        // Get first master rate for new calibration channel.
                        var lastUsedRate = !channelMaster.RateStr.Equals(Resources.strNotSet)
                            ? channelMaster.RateStr
                            : mb?.GetAvailableMasterRates(includeNotSet: false)[0] ?? channelMaster.RateStr;

                        SamplingRateTypesLog rate = SamplingRate.getSamplingRateType(lastUsedRate);
                        lastAddedChannel = new LoggingChannelC60Master(channel: channel, rateType: rate, trueRateType: rate, logged: true);
                        // The chosen rate is also written back to the source channel's RateStr, so
                        // the source and the new logging channel agree.
                        commands.Add(new CmdValueChanged(changedObject: channelMaster, propertyName: nameof(channelMaster.RateStr), oldValue: channelMaster.RateStr, newValue: lastUsedRate));
                    }
                    else
                    {
                        // Non-master channels use the constructor's default rates.
                        lastAddedChannel = new LoggingChannelC60(channel: channel);
                    }

                    commands.Add(new CmdAddNode(parent: this, elementToAdd: lastAddedChannel, insertIndex: -1));
                    commands.Add(new CmdAddLink(source: lastAddedChannel, target: channel));
                }
                if (commands.Count > 0)
                {
                    IDisposable restorePreviouslinksCache = null;
                    IDisposable suppressNotifyModelObservers = null;
                    // The two delegate commands bracket the adds: on execute the first opens the
                    // previous-links cache and suppresses model observer notifications and the
                    // last disposes both; on undo their roles swap, so the adds and removals run
                    // inside that scope when the list is undone in reverse.
                    commands.Insert(0, new DelegateCommand("", () =>
                    {
                        restorePreviouslinksCache = BoxElement.UseRestorePreviousLinksCache();
                        suppressNotifyModelObservers = ((Box)BoxElement.mBox).SuppressNotifyModelObservers();
                    }, () => { restorePreviouslinksCache.Dispose(); suppressNotifyModelObservers.Dispose(); }));
                    commands.Add(new DelegateCommand("", () => { restorePreviouslinksCache.Dispose(); suppressNotifyModelObservers.Dispose(); }, () =>
                    {
                        restorePreviouslinksCache = BoxElement.UseRestorePreviousLinksCache();
                        suppressNotifyModelObservers = ((Box)BoxElement.mBox).SuppressNotifyModelObservers();
                    }));
                    var cmdAdd = new CmdActionList(commands, (commands.Count < 4) ? String.Format(Resources.strNewRecChn, lastAddedChannel.Name) : String.Format(Resources.strNewRecChns));
                    CmdStack.add(command: cmdAdd, execute: true);
                }
                // Reports only the channels that were not in the supported set.
                announceFailedChannels(notAddedChannels: cantAddChannels);
            }

            // Logging channel drop; this runs independently of the channel branch above, so a
            // mixed set is handled by both.
            if (set.contains<LoggingChannelC60>())
            {
                LoggingContainer container = getParent<LoggingContainer>();
                var commands = new List<ICmd>();
                foreach (LoggingChannelC60 lc in set.getElements<LoggingChannelC60>())
                {
                    if (lc.getParent<LoggingContainer>() == container)
                    {
                        // Within the same container only channels from another group are moved;
                        // channels already here are skipped.
                        if (lc.getParent<LoggingGroupC60>() != this)
                            commands.Add(new CmdMoveNode(newParent: this, elementToMove: lc, dstIdx: -1));
                    }
                    else if (this.canAdd(lc.LinkedChannel))
                    {
                        commands.Add(new CmdMoveNode(newParent: this, elementToMove: lc, dstIdx: -1));
                        // A channel from another container also gets whatever fallback rate
                        // commands TestForFallbackRates returns for this container.
                        commands.AddRange(lc.TestForFallbackRates(lc: container));
                    }
                }
                var allCommands = new CmdActionList(commands, string.Format(Resources.strMoveRecChns, this.mName));
                CmdStack.add(allCommands, execute: true);
            }
        }

        /// <summary>
        /// Parses clipboard text into rows and turns each row into commands that create or update a
        /// logging channel; all commands become one undoable paste.
        /// </summary>
        public override void pasteFromExcel(string text, bool isGroupView, char columnSpearator)
        {
            // We need the option to insert more than one channel with each channel the according control of production code.

            //// Import by Excel
            ClipboardParserResult resultExcel = ClipboardParserLogger.PasteExcel(text, this, columnSpearator);
            // Nothing is done if parsing failed or produced no rows.
            if (!resultExcel.IsSuccess || resultExcel.ChannelParams.Count == 0)
                return;

            // Maps every referenced source channel to its existing logging channel under the
            // parent, so pasted rows update instead of duplicating.
            var existingChannels = BuildExistingReferences<LoggingChannelC60>(Parent);

            // Asks whether existing channels are overwritten; Cancel aborts before any command is
            // built.
            DialogResult overwriteChannels = CheckPasteOverwrite(resultExcel, existingChannels);
            if (overwriteChannels == DialogResult.Cancel)
                return;

            // In group view the pasted group names decide the target group (No); otherwise every
            // new channel goes into this group (Yes).
            DialogResult assignAlways = (isGroupView) ? DialogResult.No : DialogResult.Yes;
            var createdByNames = new Dictionary<string, LoggingGroupC60>();
            var resetLoggingChannelMaster_RateString = new Dictionary<LoggingChannelC60Master, string>();

            var commands = new List<ICmd>();
            foreach (var channelParam in resultExcel.ChannelParams)
            {
                // Excel names
                int i = 0;
                // Row layout read by the index i: 0 group name, 1 logged flag, 2 source channel, 3
                // rate, 4 rate on condition, 5 and 6 skipped, 7 condition, 8 pretrigger, 9
                // optional tele mode.
                var groupName = channelParam[i++] as string;
                var logged = (bool)channelParam[i++];
                var refChannel = channelParam[i++] as Channel;
                var device = refChannel.getDevice() as MasterDeviceBase;

                // Get or create logging channel
                if (!existingChannels.TryGetValue(refChannel, out LoggingChannelC60 loggingChannel))
                {
                    // not existing, create empty logging channel
                    assignAlways = CheckGroupPaste(assignAlways, groupName);
                    // Cancel from CheckGroupPaste abandons the whole paste; no command from
                    // earlier rows is pushed.
                    if (assignAlways == DialogResult.Cancel)
                        return;
                    // Groups created by name are cached in createdByNames, so several rows with
                    // the same group name share one new group.
                    LoggingGroupC60 creationGroup = (assignAlways == DialogResult.No)
                        ? CreateGroupIfRequired<LoggingGroupC60>(createdByNames, groupName, commands)
                        : this;
                    // A new master channel starts at 10 ms with logged set to false; the pasted
                    // rates and logged flag are applied by later commands in the same row.
                    loggingChannel = (device != null)
                        ? new LoggingChannelC60Master(refChannel, SamplingRateTypesLog.Rate_10_ms, SamplingRateTypesLog.Rate_10_ms, false)
                        : new LoggingChannelC60(refChannel);
                    // The add and link commands are only built when the target group is not
                    // protected.
                    if (!creationGroup.IsProtected())
                    {
                        commands.Add(new CmdAddNode(creationGroup, loggingChannel));
                        commands.Add(new CmdAddLink(loggingChannel, refChannel));
                    }
                }
                else
                {
                    // When overwriting was declined, the row is skipped and its pending messages
                    // are dropped so they are not reported.
                    if (overwriteChannels == DialogResult.No)
                    {
                        resultExcel.AdditionalMessages.Remove(refChannel);
                        resultExcel.FallbackChannels.Remove(refChannel);
                        continue;
                    }
                    // The existing condition link is removed first, so a pasted condition replaces
                    // it instead of adding a second one.
                    var condChannel = loggingChannel.GetConditionChannel();
                    if (condChannel != null)
                    {
                        var sensorCondition = loggingChannel.getDirectBoxElement<LoggingChannelC60.LCConditionRef>();
                        commands.Add(new CmdRemoveLink(sensorCondition, condChannel));
                    }
                }

                // Set rates
                string rate = channelParam[i++] as string;
                string trueRate = channelParam[i++] as string;

                // Master channels get a reduction factor command and a deferred rate string; other
                // channels get rate type commands.
                PasteChannelRates(device != null, loggingChannel, rate, trueRate, commands, resetLoggingChannelMaster_RateString);

                // Set logged flag
                commands.Add(new CmdValueChanged(changedObject: loggingChannel, propertyName: nameof(LoggingChannelC60.Logged), oldValue: loggingChannel.Logged, newValue: logged));

                // set condition
                i += 2; // skip 2 unused columns
                // Column 7 holds a Channel only when a condition was pasted; otherwise i still
                // advances past the pretrigger column so the tele mode stays at index 9.
                if (channelParam[i++] is Channel cond)
                {
                    var sensorCondition = loggingChannel.getDirectBoxElement<LoggingChannelC60.LCConditionRef>();
                    commands.Add(new CmdAddLink(sensorCondition, cond));
                    uint preTrigger = (uint)channelParam[i++];
                    // A pretrigger of 0 adds no pretrigger commands.
                    if (preTrigger != 0u)
                        commands.AddRange(cond.SetPretriggerValue(loggingChannel, preTrigger));
                }
                else
                    i++;

                // set Tele mode
                if (i < channelParam.Length)
                {
                    // The tele mode column is optional; a shorter row leaves the mode unchanged.
                    var pasteTeleMode = (TeleModes)channelParam[i++];
                    if (loggingChannel.TeleMode != pasteTeleMode)
                    {
                        commands.Add(new CmdValueChanged(changedObject: loggingChannel, propertyName: nameof(LoggingChannelC60.TeleMode), oldValue: loggingChannel.TeleMode, newValue: pasteTeleMode));
                    }
                }
            }

            // add the commands to the stack
            if (commands.Count > 0)
            {
                var cmd = new CmdActionList(commands, String.Format(Resources.strPastedChannelsFromExcel));
                CmdStack.add(cmd, true);
            }
            // Master rate strings are applied after the paste commands have executed, so the
            // channels exist in the tree.
            foreach (var param in resetLoggingChannelMaster_RateString)
            {
                param.Key.SetNewRateStringToProperty(param.Value);
            }
            // Show messages for wrong/unknown signals and duplicates.
            announceFailedChannels(resultExcel.NotAddedChannels, resultExcel.NotFoundChannels, resultExcel.FallbackChannels, resultExcel.AdditionalMessages);
        }

        /// <summary>
        /// Adds rate commands for one pasted row; for master channels the rate string is not set
        /// here but stored in resetRateToMasterChannel for the caller to apply later.
        /// </summary>
        private static void PasteChannelRates(bool isMasterDevice, LoggingChannelC60 lc, string rate, string trueRate, IList<ICmd> commands, IDictionary<LoggingChannelC60Master, string> resetRateToMasterChannel)
        {
            //// Set rates
            SamplingRateTypesLog rateType;
            // Master channel: the rate on condition becomes a reduction factor, which stays 0 when
            // that column is empty or equals the text of Rate_off.
            if (isMasterDevice)
            {
                // rate is master cycle string, e.g. "10ms"
                ushort rateRedFactor = 0;
                if (!string.IsNullOrEmpty(trueRate))
                {
                    string lower = SamplingRate.toRateToString(SamplingRateTypesLog.Rate_off);
                    if (trueRate != lower)
                    {
                        string roundTrip = trueRate;

                        // Only the text after the last space is parsed, e.g. a true rate of "4"
                        // with no space parses as factor 4.
                        int index = roundTrip.LastIndexOf(' '); // Get factor if present (like '5 x 100ms')
                        if (index > -1)
                            roundTrip = roundTrip.Substring(index + 1).Trim();
                        if (!ushort.TryParse(roundTrip, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out rateRedFactor))
                        {
                            rateRedFactor = 1; // just in case, but should never happen
                        }
                    }
                }
                // The factor command is added only when the value changes.
                if (rateRedFactor != lc.RateRedFactor)
                {
                    commands.Add(new CmdValueChanged(changedObject: lc, propertyName: nameof(LoggingChannelC60.RateRedFactor), oldValue: lc.RateRedFactor, newValue: rateRedFactor));
                }
                // A later row for the same channel overwrites the stored rate string.
                resetRateToMasterChannel[lc as LoggingChannelC60Master] = rate; // maybe not always normed
            }
            else
            {
                // Non-master channel: the rate command is always added, even when the value is
                // unchanged.
                rateType = SamplingRate.getSamplingRateType(rate);
                commands.Add(new CmdValueChanged(changedObject: lc, propertyName: nameof(LoggingChannelC60.RateTypeLog), oldValue: lc.RateTypeLog, newValue: rateType));

                // The rate on condition is only changed when the column is not empty.
                if (!string.IsNullOrEmpty(trueRate))
                {
                    SamplingRateTypesLog trueRateType = SamplingRate.getSamplingRateType(trueRate);
                    commands.Add(new CmdValueChanged(changedObject: lc, propertyName: nameof(LoggingChannelC60.TrueRateTypeLog), oldValue: lc.TrueRateTypeLog, newValue: trueRateType));
                }
            }
        }

        /// <summary>
        /// Passes this group to the import visitor's overload for LoggingGroupC60.
        /// </summary>
        public T Accept<T>(IImportVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }



    //Adapted from LoggingGroupC55 by using every string only once
    // and a type logging channel list to save the memory aquired by the redundant data
    public sealed class LoggingGroupC60ECU : LoggingGroup, IPretriggerRateSwitchSupport, IImportElement
    {
        /// <summary>
        /// Old rate on condition, kept so projects written before mRCVersion2_3_3_0 can be read;
        /// checkProjectLoadState copies it into mTrueRateTypeLog.
        /// </summary>
        [Obsolete("The sampling rate type 'not logged' is no longer supported.")]
        private SamplingRateTypes mTrueRateType = SamplingRateTypes.Rate_10_ms;

        /// <summary>
        /// Old normal rate; exposed only through the non-browsable RateType property.
        /// </summary>
        [Obsolete("The sampling rate type 'not logged' is no longer supported.")]
        private SamplingRateTypes mRateType = SamplingRateTypes.Rate_10_ms;

        /// <summary>
        /// Current rate on condition and normal rate; both start at 10 ms and are clamped by their
        /// property setters.
        /// </summary>
        private SamplingRateTypesLog mTrueRateTypeLog = SamplingRateTypesLog.Rate_10_ms;
        private SamplingRateTypesLog mRateTypeLog = SamplingRateTypesLog.Rate_10_ms;
        /// <summary>
        /// Group-wide logged flag; getCombinedRateString shows the not-logged text when it is
        /// false.
        /// </summary>
        private bool mLogged = true;
        /// <summary>
        /// Backing field for PreTriggerRateSwitch, 0 by default.
        /// </summary>
        private uint preTriggerRateSwitch = 0;
        public LoggingGroupC60ECU()
        {
        }


        /// <summary>
        /// Names the group after its one-based position, e.g. index 0 gives "ECU Group 1".
        /// </summary>
        internal LoggingGroupC60ECU(int index)
            : base("ECU Group " + (index + 1).ToString())
        {
            Index = index;
        }


        /// <summary>
        /// ECU groups sort by Index; comparison with any other element is left to the base class.
        /// </summary>
        public override int SortByElement(BoxElement element)
        {
            LoggingGroupC60ECU other = element as LoggingGroupC60ECU;
            if (other == null)
                return base.SortByElement(element);
            return Index.CompareTo(other.Index);
        }


        public override System.Drawing.Image getImageSmall2D()
        {
            return Resources.blue_folder_ECU_16;
        }



        /// <summary>
        /// Sort key is a letter counted from 'A', e.g. Index 0 gives "A" and Index 2 gives "C".
        /// </summary>
        private protected override string getSortString()
        {
            return (((char)('A' + Index)).ToString());
        }




        /// <summary>
        /// Adds one LoggingChannelC40 chosen in the dialog, plus a tele mode change when needed, as
        /// one undoable step.
        /// </summary>
        public override void addChannel()
        {
            if (IsProtected())
                return;

            using (LoggingChannelC40Dlg dlg = new LoggingChannelC40Dlg(flatView: false, loggingGroup: this))
            {
                if (dlg.ShowDialog(TaskDialog.MainFormHandle) != DialogResult.OK)
                    return;

                var lc = new LoggingChannelC40(dlg.RefChannel);
                var cmds = new List<ICmd>();

                // Without telemetry on the PlatformLogger the current mode counts as None; with
                // telemetry the channel's mode is looked up, falling back to Slow.
                TelemetryFM40 telemetry = getParent<PlatformLogger>().GetTelemetry(createIfNotExisting: false);
                TeleModes oldTeleMode = telemetry?.GetTeleMode(src: dlg.RefChannel, fallbackMode: TeleModes.Slow) ?? TeleModes.None;

                cmds.Add(new CmdAddNode(parent: this, elementToAdd: lc, insertIndex: -1));
                cmds.Add(new CmdAddLink(source: lc, target: dlg.RefChannel));
                // The tele mode command is only added when the dialog value differs from that
                // current mode.
                if (dlg.TeleMode != oldTeleMode)
                {
                    cmds.Add(new CmdValueChanged(changedObject: lc, propertyName: nameof(LoggingChannelC40.TeleMode), oldValue: oldTeleMode, newValue: dlg.TeleMode));
                }
                var cmd = new CmdActionList(cmds, String.Format(Resources.strNewRecChn, lc.Name));
                CmdStack.add(cmd, true);
            }
        }



        /// <summary>
        /// Accepts plain channels that canRecord allows, or LoggingChannelC40 entries of which at
        /// least one could move here; group reordering is not offered for ECU groups.
        /// </summary>
        public override bool canDropFromGui(DragDropEffects effect, IDataObject data)
        {
            if (IsProtected())
                return false;
            if (isEffectAllowed(effect, data) == false)
                return false;
            if (data.GetDataPresent(typeof(BoxElementSet)) == false)
                return false;

            BoxElementSet set = (BoxElementSet)data.GetData(typeof(BoxElementSet));
            if (set.contains<Channel>() && this.canRecord(channels: set.getElements<Channel>().ToArray()))
            {
                return true;
            }

            if (set.contains<LoggingChannelC40>() == false)
                return false;
            LoggingContainer loggingContainer = this.getParent<LoggingContainer>();
            foreach (LoggingChannelC40 lc in set.getElements<LoggingChannelC40>())
            {
                if (lc.getParent<LoggingContainer>() == loggingContainer)
                {
                    if (lc.getParent<LoggingGroupC60ECU>() != this)
                        return true; // group index can be changed.
                }
                else
                {
                    if (this.canAdd(lc.LinkedChannel))
                        return true;
                }
            }
            return false;
        }



        /// <summary>
        /// Adds dropped channels as LoggingChannelC40 entries or moves dropped logging channels
        /// into this group.
        /// </summary>
        public override void dropFromGui(BoxElementSet set)
        {
            if (IsProtected())
                return;

            if (set == null)
                return;

            if (set.contains<Channel>())
            {
                // The wait cursor covers the recordable-channel lookup and building of the
                // commands.
                Cursor.Current = Cursors.WaitCursor;
                var cantAddChannels = new List<Channel>();
                LoggingChannelC40 lastAddedChannel = null;
                var commands = new List<ICmd>();
                // Here used channels are not removed from the list, so canAdd below rejects
                // channels already logged in the parent.
                var supportedChannels = (getDevice() as Platform).getAvailableRecordableChannels(includeInvisibleObjects: true, loggingGroup: this, loggingChannel: null, samplingModeSynchro: false, removeUsedChannels: false);
                foreach (Channel channel in set.getElements<Channel>())
                {
                    // Channels not in the recordable list are skipped silently and are not
                    // reported.
                    if (supportedChannels.Contains(channel))
                    {
                        if (!canAdd(channel))
                        {
                            cantAddChannels.Add(channel);
                            continue;
                        }
                        lastAddedChannel = new LoggingChannelC40(channel);
                        commands.Add(new CmdAddNode(parent: this, elementToAdd: lastAddedChannel, insertIndex: -1));
                        commands.Add(new CmdAddLink(source: lastAddedChannel, target: channel));
                    }
                }
                if (commands.Count > 0)
                {
                    // Two commands mean exactly one channel (node and link), e.g. three channels
                    // give six commands and the plural text.
                    string name = (commands.Count == 2)
                        ? String.Format(Resources.strNewRecChn, lastAddedChannel.Name) : String.Format(Resources.strNewRecChns);
                    var cmd = new CmdActionList(commands, name);
                    CmdStack.add(cmd, true);
                }
                Cursor.Current = Cursors.Default;
                announceFailedChannels(cantAddChannels);
            }

            if (set.contains<LoggingChannelC40>() == true)
            {

                LoggingContainer container = this.getParent<LoggingContainer>();
                List<ICmd> commands = new List<ICmd>();
                foreach (LoggingChannelC40 lc in set.getElements<LoggingChannelC40>())
                {
                    // Same container: only channels from another group are moved.
                    if (lc.getParent<LoggingContainer>() == container)
                    {
                        // within view
                        if (lc.getParent<LoggingGroupC60ECU>() != this)
                            commands.Add(new CmdMoveNode(newParent: this, elementToMove: lc, dstIdx: -1));
                    }
                    else
                    {
                        // Element comes from external: Can occur only with a defect
                        if (this.canAdd(lc.LinkedChannel))
                        {
                            commands.Add(new CmdMoveNode(newParent: this, elementToMove: lc, dstIdx: -1));
                        }
                    }
                }
                var allCommands = new CmdActionList(commands: commands, description: String.Format(Resources.strMoveRecChns, this.mName));
                CmdStack.add(command: allCommands, execute: true);
            }
        }




        /// <summary>
        /// A channel can be added only if no logging channel under the parent is linked to it yet,
        /// which keeps each source channel logged once per parent.
        /// </summary>
        public override bool canAdd(Channel channel)
        {
            return (LoggingContainer.getLinkedLoggingChannel(Parent, channel) == null);
        }



        // overwrite LoggingGroup.linkChanged because there is no sensor link but the name can change.
        public override void linkChanged(BoxElement linkedElement, LinkAction linkAction)
        {
            // Runs the base handling first so channels are validated before this group reports its
            // change.
            base.linkChanged(linkedElement, linkAction); // validates channels

            // The group itself is reported as changed, so views showing its values are refreshed.
            changedBoxElementValue(new[] { this });

            // Marks the configuration as changed after the link update.
            configurationChanged();
        }



        /// <summary>
        /// Pastes rows into this group; only the source channel (column 2) and tele mode (column 9)
        /// are used, with no group, rate or condition columns.
        /// </summary>
        public override void pasteFromExcel(string text, bool isGroupView, char columnSeparator)
        {
            // We need the option to insert more than one channel with each channel the according control of production code.

            //// Import by Excel
            ClipboardParserResult resultExcel = ClipboardParserLogger.PasteExcel(text, this, columnSeparator);
            if (!resultExcel.IsSuccess || resultExcel.ChannelParams.Count == 0)
                return;

            // Existing logging channels under the parent are reused instead of duplicated.
            var existingChannels = BuildExistingReferences<LoggingChannelC40>(Parent);

            // Cancel in the overwrite question stops the paste before any command is built.
            DialogResult overwriteChannels = CheckPasteOverwrite(resultExcel, existingChannels);
            if (overwriteChannels == DialogResult.Cancel)
                return;

            var commands = new List<ICmd>();
            foreach (var channelParam in resultExcel.ChannelParams)
            {
                // Current name
                Channel refChannel = channelParam[2] as Channel;

                // Get or create logging channel
                if (!existingChannels.TryGetValue(refChannel, out LoggingChannelC40 loggingChannel))
                {
                    // not existing, create empty logging channel
                    loggingChannel = new LoggingChannelC40(refChannel);
                    // New channels always go into this group, unlike the C60 group, which can
                    // create groups by name.
                    commands.Add(new CmdAddNode(this, loggingChannel));
                    commands.Add(new CmdAddLink(loggingChannel, refChannel));
                }
                else if (overwriteChannels == DialogResult.No)
                {
                    // Declined rows are skipped and their pending messages dropped.
                    resultExcel.AdditionalMessages.Remove(refChannel);
                    resultExcel.FallbackChannels.Remove(refChannel);
                    continue;
                }

                // set Tele mode
                var pasteTeleMode = (TeleModes)channelParam[9];
                // The tele mode command is added for every row, including unchanged values.
                commands.Add(new CmdValueChanged(changedObject: loggingChannel, propertyName: nameof(LoggingChannelC40.TeleMode), oldValue: loggingChannel.TeleMode, newValue: pasteTeleMode));
            }

            // add the commands to the stack
            if (commands.Count > 0)
            {
                var cmd = new CmdActionList(commands, String.Format(Resources.strPastedChannelsFromExcel));
                CmdStack.add(cmd, true);
            }
            // Show messages for wrong/unknown signals and duplicates.
            announceFailedChannels(resultExcel.NotAddedChannels, resultExcel.NotFoundChannels, resultExcel.FallbackChannels, resultExcel.AdditionalMessages);
        }

        /// <summary>
        /// After the base load check, projects written before mRCVersion2_3_3_0 get their rate on
        /// condition from the old field; the returned true tells the caller defaults were reset.
        /// </summary>
        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            bool resetDefault = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);
            if (versionLastWritten < BoxElement.mRCVersion2_3_3_0)
            {
                // Rate_not_logged becomes 10 ms; other values are cast by number from the old enum
                // into the new one.
                mTrueRateTypeLog = (SamplingRateTypesLog)((mTrueRateType == SamplingRateTypes.Rate_not_logged) ? SamplingRateTypes.Rate_10_ms : mTrueRateType);
                resetDefault = true;
            }
            return resetDefault;
        }

        // The attributes are not needed for the interface, but all properties which shall appear in a dialog need them to be build.

        [XmlAttribute]
        [DefaultValue(0)]
        public uint PreTriggerRateSwitch
        {
            // DefaultValue(0) lets XmlSerializer omit the attribute when no pretrigger switch is
            // set.
            get { return preTriggerRateSwitch; }
            // SetValue updates the field and reports a RecordingOrDisplayConfig change.
            set { SetValue(ref preTriggerRateSwitch, value, DeviceConfigPart.RecordingOrDisplayConfig); }
        }

        //ECU LoggingGroup is not used to change triggered rates
        [Print("Rate")]
        [TypeConverter(typeof(LoggingChannelC60.TrueRateConverter))]
        [Browsable(false)]
        public SamplingRateTypesLog RateTypeLog
        {
            get { return mRateTypeLog; }
            set
            {
                // Values above 1048576 are clamped to 1048576 before being stored.
                SamplingRateTypesLog newRateType = (SamplingRateTypesLog)Math.Min(1048576u, (uint)value);
                SetValue(ref mRateTypeLog, newRateType, DeviceConfigPart.RecordingOrDisplayConfig);
            }
        }

        [XmlAttribute]
        [DefaultValue(true)]
        public bool Logged
        {
            // Stored as an XML attribute, omitted when true.
            get { return mLogged; }
            set { SetValue(ref mLogged, value, DeviceConfigPart.RecordingOrDisplayConfig); }
        }

        // Dummy-Property for excel export. Combination of rate properties.
        [XmlIgnore]
        public string RateString
        {
            // Display name of the normal rate only, not combined with the rate on condition.
            get { return SamplingRate.getRate(mRateTypeLog).Name; }
        }

        // Obsolete
        [Browsable(false)]
        public SamplingRateTypes TrueRateType
        {
            get { return mTrueRateType; }
            // Unlike the current rate properties, this setter writes the field directly without
            // SetValue.
            set { mTrueRateType = (SamplingRateTypes)Math.Min(1048576, (int)value); }
        }

        [Print("Rate on condition")]
        [TypeConverter(typeof(LoggingChannelC60.TrueRateConverter))]
        [Browsable(false)]
        public SamplingRateTypesLog TrueRateTypeLog
        {
            // Used as the second part of the combined rate string and by getFrequency when a
            // condition is linked.
            get { return mTrueRateTypeLog; }
            set
            {
                // Same clamp as RateTypeLog.
                SamplingRateTypesLog newTrueRateType = (SamplingRateTypesLog)Math.Min(1048576u, (uint)value);
                SetValue(ref mTrueRateTypeLog, newTrueRateType, DeviceConfigPart.RecordingOrDisplayConfig);
            }
        }


        // Getter-Methods

        public string getConditionName()
        {
            // Empty string when no condition channel is linked.
            Channel cond = getConditionChannel();
            return (cond != null) ? cond.Name : string.Empty;
        }


        public string getConditionSourceName()
        {
            Channel cond = getConditionChannel();
            // Name of the device that owns the condition channel, or empty without a condition.
            return (cond != null) ? cond.getDevice().Name : String.Empty;
        }


        /// <summary>
        /// Builds the rate text: not logged gives the not-logged text, with "/" and the rate on
        /// condition appended when a condition exists; logged gives the rate, or "rate/rate on
        /// condition" with a condition.
        /// </summary>
        public string getCombinedRateString()
        {
            if (mLogged == false)
            {
                if (getConditionChannel() != null)
                    return string.Format("{0}/{1}", Resources.strRecNotLogged, SamplingRate.getRate(mTrueRateTypeLog).Name);
                return Resources.strRecNotLogged;
            }
            if (getConditionChannel() != null)
                return SamplingRate.getRate(mRateTypeLog).Name + "/" + SamplingRate.getRate(mTrueRateTypeLog).Name;
            return SamplingRate.getRate(mRateTypeLog).Name;
        }

        /// <summary>
        /// With a condition, minimum picks whichever rate type has the larger numeric enum value
        /// and maximum the smaller; without one the normal rate is used.
        /// </summary>
        private double getFrequency(bool minimum)
        {
            SamplingRateTypesLog rateType;
            if (getConditionChannel() == null)
            {
                rateType = mRateTypeLog;
            }
            else
            {
                rateType = (minimum)
                    ? ((uint)mRateTypeLog < (uint)mTrueRateTypeLog) ? mTrueRateTypeLog : mRateTypeLog
                    : ((uint)mRateTypeLog > (uint)mTrueRateTypeLog) ? mTrueRateTypeLog : mRateTypeLog;
            }
            // Engine speed and synchros per rotation come from the PlatformLogger parent and are
            // null when there is none.
            var container = getParent<PlatformLogger>();
            return SamplingRate.GetFrequency(rate: rateType, engineSpeed: (int?)container?.MeanEngineSpeed, synchrosPerRotation: container?.SynchrosPerRotation);
        }



        public Channel getConditionChannel()
        {
            // The condition is whatever Channel this group is linked to.
            return getLinkedElement<Channel>();
        }



        /// <summary>
        /// Estimates CAN load from the recording block payload: e.g. a payload of 14 bytes gives 10
        /// allocated bytes, a factor of 1 + 12/7 ≈ 2.714, and at 100 Hz a result of 100 × 2.714 × 8
        /// / 160 ≈ 13.57.
        /// </summary>
        public double computeCANUtilization(bool minimum, out uint allocatedBytes)
        {
            var rbm = new RecordingBlockMap(this);
            uint rb_bytes = rbm.getPayload();
            allocatedBytes = (rb_bytes > 4) ? rb_bytes - 4 : 0; // TP 16 moves the damned 4 status bytes at the beginning of the recording channel list.
            // A payload of 4 bytes or less yields 0 allocated bytes and 0.0 load.
            if (allocatedBytes == 0)
                return 0.0;
            double factorToBytesPerSecond = 1.0 + (allocatedBytes + 2 /*Pseudo length of TP 16 status*/) / 7.0; // consider TP 16 conversion factor
            return (getFrequency(minimum) * factorToBytesPerSecond * 8 /*bits per byte*/) / 160;
        }


        public T Accept<T>(IImportVisitor<T> visitor)
        {
            // Passes this group to the import visitor's overload for LoggingGroupC60ECU.
            return visitor.Visit(this);
        }


        public override bool CanChangeVisibility
        {
            // ECU groups always allow their visibility to be changed.
            get { return true; }
        }


        [Browsable(false)]
        public SamplingRateTypes RateType
        {
            get { return mRateType; }
            // Clamps to 1048576 and stores the old rate directly, without change notification.
            set { mRateType = (SamplingRateTypes)Math.Min(1048576u, (uint)value); }
        }

        /// <summary>
        /// Set by the index constructor; it drives both the sort order and the sort letter.
        /// </summary>
        [Browsable(false)]
        public int Index { get; set; }
    }
}
