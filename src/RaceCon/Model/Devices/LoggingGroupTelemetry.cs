/*
 * Defines a telemetry logging group: a group under a TelemetryFM40 that holds TelemetryChannel
 * nodes linked to source channels. Drag-and-drop, the add-channel dialog and clipboard paste all
 * validate their input against the logger's available telemetry channels and against channels
 * already recorded. Each then builds a list of ICmd objects and pushes it as one CmdActionList
 * onto CmdStack, rather than changing the tree directly. The static paste routine is shared with
 * other LoggingGroupAny types and branches on whether the target is a telemetry group or a
 * ProtectedLoggingGroup. Channels that could not be added are reported afterwards through
 * announceFailedChannels.
 */
namespace RaceCon.Model.Devices
{
    #region Using
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using App.Properties;
    using Common;
    using GuiLayer;
    using GuiLayer.Excel;
    using Signals;

    #endregion

    public sealed class LoggingGroupTelemetry : LoggingGroupAny, IImportElement
    {
        #region Constructors

        /// <summary>
        /// Constructor provided for IO purpose. Not for general usage
        /// </summary>
        public LoggingGroupTelemetry()
        { }

        /// <summary>
        /// Internal construtor.
        /// </summary>
        internal LoggingGroupTelemetry(string name)
            : base(name)
        { }
        #endregion

        #region Implementation of I...Client
        public override bool canDropFromGui(DragDropEffects effect, IDataObject data)
        {
            // Drops are refused outright for a protected group, for a disallowed effect, or when
            // the payload is not a BoxElementSet.
            if (IsProtected() || !isEffectAllowed(effect, data) || !data.GetDataPresent(typeof(BoxElementSet)))
                return false;

            BoxElementSet recorderBESet = data.GetData(typeof(BoxElementSet)) as BoxElementSet;
            // A single dragged telemetry group means reordering. It is accepted only among
            // siblings with the same parent and never onto itself. Because this branch is taken
            // whenever the set is exactly one group, a group from another parent falls through to
            // the final false without testing the other cases.
            if (recorderBESet.Count == 1 && recorderBESet.contains<LoggingGroupTelemetry>())
            {
                LoggingGroupTelemetry logGroup = recorderBESet.getElements<LoggingGroupTelemetry>()[0];
                if (Parent.Equals(logGroup.Parent) && !Equals(logGroup, this))
                    return true;
            }
            else if (recorderBESet.contains<Channel>() && canRecord(recorderBESet.getElements<Channel>().ToArray()))
                return true;
            else if (recorderBESet.contains<TelemetryChannel>())
            {
                // Moving telemetry channels is allowed only if every dragged channel belongs to
                // the same device as this group; one foreign channel rejects the whole drop. At
                // least one channel must also come from outside this group, so dropping a group's
                // own channels back onto it is refused.
                Device selfDevice = getDevice();
                bool anyFromElsewhere = false;
                foreach (TelemetryChannel recorderChannel in recorderBESet.getElements<TelemetryChannel>())
                    if (Equals(recorderChannel?.getDevice(), selfDevice))
                    {
                        if (recorderChannel?.Parent?.Equals(this) != true)
                            anyFromElsewhere = true;
                    }
                    else
                        return false;
                return anyFromElsewhere;
            }
            return false;
        }

        public override void dropFromGui(BoxElementSet set)
        {
            if (IsProtected() || set == null)
                return;

            // Every branch below assumes this group sits under a TelemetryFM40. That FM40 supplies
            // the child order, the available channels and the default telemetry mode.
            TelemetryFM40 fm40 = getParent<TelemetryFM40>();
            if (set.contains<LoggingGroupTelemetry>() && set.Count == 1)
            {
                LoggingGroupTelemetry otherGroup = set.getElements<LoggingGroupTelemetry>()[0];
                // Reordering is a single index change that moves the dragged group to this group's
                // position in the FM40's child list.
                CmdStack.add(new CmdIndexChanged(otherGroup, fm40.ChildElements.IndexOf(otherGroup), fm40.ChildElements.IndexOf(this)), true);
                return;
            }
            else if (set.contains<Channel>())
            {
                List<Channel> notAddedChannels = new List<Channel>();
                TelemetryChannel telemetry = null;
                List<ICmd> commands = new List<ICmd>();
                // Without an FM40 or a logger the available set is empty, so every dropped channel
                // is silently skipped.
                IEnumerable<BoxElement> availableTeleChannels = fm40?.Logger?.getAvailableTeleChannels() ?? Enumerable.Empty<BoxElement>();
                foreach (Channel dropElement in set.getElements<Channel>())
                {
                    // Channels the logger does not offer for telemetry are ignored rather than
                    // reported. Only channels rejected by canAdd end up in the failure
                    // announcement.
                    if (availableTeleChannels.Contains(dropElement) == false)
                        continue;
                    if (dropElement is ChannelMasterDevice masterChannel && masterChannel.Address == 0)
                        continue;
                    else if (canAdd(dropElement) == false)
                    {
                        // canAdd returned false, meaning the channel is already recorded elsewhere
                        // under this FM40. It is collected for the warning after the loop.
                        notAddedChannels.Add(dropElement);
                        continue;
                    }
                    else if (dropElement is ChannelMasterDevice item && item.Address == 0)
                    {
                        List<string> rates = (dropElement.getDevice() as MasterDeviceBase)?.GetAvailableMasterRates();
                        if (rates?.Count > 0)
                            commands.Add(new CmdValueChanged(item, "RateStr", item.RateStr, rates[0]));
                        else
                        {
                            notAddedChannels.Add(dropElement);
                            continue;
                        }
                    }
                    // A new telemetry channel starts with the FM40's mode for that source,
                    // defaulting to Slow. It is added as a node and then linked, both inside the
                    // same command list.
                    telemetry = new TelemetryChannel(dropElement, fm40.GetTeleMode(dropElement, TeleModes.Slow));
                    commands.Add(new CmdAddNode(this, telemetry));
                    commands.Add(new CmdAddLink(telemetry, dropElement));
                }
                // All additions go onto CmdStack as one CmdActionList, so a multi-channel drop
                // forms a single entry. Nothing is pushed when every channel was skipped.
                if (commands.Count > 0)
                {
                    string text = commands.Count >= 2 ? string.Format(Resources.strNewRecChn, telemetry.Name) : string.Format(Resources.strNewRecChns);
                    CmdStack.add(new CmdActionList(commands, text), true);
                }
                announceFailedChannels(notAddedChannels, null, null, null);
            }
            // This check is independent of the earlier branches, so a mixed set can add new
            // channels and also move existing ones.
            if (set.contains<TelemetryChannel>())
            {
                List<ICmd> commands = new List<ICmd>();
                foreach (TelemetryChannel item in set.getElements<TelemetryChannel>())
                    if (item.getParent<LoggingGroup>() != this)
                        commands.Add(new CmdMoveNode(this, item, -1));
                CmdStack.add(new CmdActionList(commands, string.Format(Resources.strMoveRecChns, mName)), true);
            }
        }

        public override string getDescriptionLine1()
        {
            return string.Format("{0} channels", getCountRecordingChannels());
        }
        #endregion

        #region Implementation of ILoggingGroupTelemetryClient
        /// <summary>
        /// Returns true as soon as any one channel is available for telemetry on this group's FM40,
        /// so a partly usable selection still counts as recordable.
        /// </summary>
        public override bool canRecord(Channel[] channels)
        {
            IEnumerable<BoxElement> availableTeleChannels = getParent<TelemetryFM40>()?.Logger?.getAvailableTeleChannels() ?? Enumerable.Empty<BoxElement>();
            foreach (Channel channel in channels)
                if (availableTeleChannels.Contains(channel))
                    return true;
            return false;
        }

        public override bool canAdd(Channel channel)
        {
            // A channel is blocked if it is already linked to a TelemetryChannel under the same
            // FM40 that is not in a ProtectedLoggingGroup. Being in the protected group therefore
            // does not stop it from also being recorded in a normal group.
            return !channel.LinkedElements.OfType<TelemetryChannel>().Any((x) => x.getParent<TelemetryFM40>() == Parent && !(x.Parent is ProtectedLoggingGroup));
        }

        public override void pasteFromExcel(string text, bool isGroupView, char columnSeparator)
        {
            pasteFromChannelExcel(this, text, isGroupView, columnSeparator);
        }

        private static DialogResult CheckPasteOverwrite(ClipboardParserResult pasteResult, Dictionary<string, TelemetryChannel> existingReferences)
        {
            // Column 5 of each parsed row holds the telemetry channel name, the same key used by
            // existingTelemetries. Each row whose name already exists counts as one overwrite.
            int overwriteCount = pasteResult.ChannelParams.Count(x => existingReferences.ContainsKey(x[5].ToString()));
            if (overwriteCount > 0)
            {
                return TaskDialog.MessageBox(
                    string.Format(Resources.strLCExists, overwriteCount, pasteResult.ChannelParams.Count),
                    Resources.strLCExistsDesc,
                    TaskDialogButtons.YesNo,
                    SysIcons.Warning);
            }
            // With no conflicts the answer is No, so the paste loop treats existing names as
            // "keep" without asking the user.
            return DialogResult.No;
        }

        /// <summary>
        /// Paste channel from excel.
        /// </summary>
        /// <param name="lg">The group which should be get pasted. Loggiing group can be any type of LoggingGroupAny.
        /// Exception: Never_<see cref="ProtectedLoggingGroup"/> or <see cref="StatusVariablesLoggingGroup"/>.</param>
        /// <param name="text">The clipboard content to be pasted.</param>
        internal static void pasteFromChannelExcel(LoggingGroupAny lg, string text, bool isGroupView, char columnSeparator)
        {
            // Get the checked, parsed channels from clipboard
            ClipboardParserResult result = ClipboardParserLogger.PasteExcel(text, lg, columnSeparator);
            // Nothing happens for a failed parse or an empty result, and no failure announcement
            // is made either.
            if (!result.IsSuccess || result.ChannelParams.Count == 0)
                return;

            // Get existing telemetry channels
            Dictionary<Channel, TelemetryChannel> existingReferences = lg.Parent.getBoxElementList<TelemetryChannel>().Where((x) => x.getLinkedChannel() != null).GroupBy((x) => x.getLinkedChannel()).ToDictionary((g) => g.Key, (g) => g.First());
            // The name key is built the way a pasted row names the channel. A special channel is
            // keyed as parent name, device name and channel name joined by underscores, and a
            // normal channel by its name alone.
            Dictionary<string, TelemetryChannel> existingTelemetries = existingReferences.ToDictionary((entry) => entry.Value.IsSpecialChannel ? entry.Value.Parent.Name + "_" + entry.Value.DeviceName + "_" + entry.Value.Name : entry.Value.Name, (entry) => entry.Value);
            // Queues removal of the first existing special channel with the given type, so that a
            // pasted special channel replaces it instead of adding a second one of that type.
            void RemoveTheSameChannelType(Dictionary<Channel, TelemetryChannel> existingReferences, TelemetryChannel.ChannelTypes sourceChannelType, List<ICmd> commands)
            {
                TelemetryChannel reference = existingReferences.Values.FirstOrDefault((target) => target.IsSpecialChannel && target.ChannelType == sourceChannelType);
                if (reference != null)
                {
                    commands.Add(new CmdRemoveNode(reference, reference.Parent));
                }
            }

            // Check if there are conflicts
            DialogResult pasteOverwriteActive = CheckPasteOverwrite(result, existingTelemetries);
            if (pasteOverwriteActive == DialogResult.Cancel)
                return;

            // Prepare rest
            DialogResult createGroupForExcel = isGroupView ? DialogResult.None : DialogResult.No;
            // createdGroups keeps the groups made during this paste, so rows sharing a group name
            // land in the same new group.
            Dictionary<string, LoggingGroupTelemetry> createdGroups = new Dictionary<string, LoggingGroupTelemetry>();
            List<ICmd> commands = new List<ICmd>();

            // Add channels
            foreach (object[] channelParam in result.ChannelParams)
            {
                #region Get and analyze raw channel
                // Row layout: 0 group name, 1 unused here, 2 source channel, 3 telemetry mode, 4
                // channel type, 5 telemetry channel name.
                int i = 0;
                string group = channelParam[i++] as string;
                i++;
                Channel rawChannel = channelParam[i++] as Channel;
                TeleModes teleMode = (TeleModes)channelParam[i++];
                TelemetryChannel.ChannelTypes telemetryChannelType = (TelemetryChannel.ChannelTypes)channelParam[i++];
                string telemetryChannelName = channelParam[i].ToString();
                bool channelExisted = existingTelemetries.TryGetValue(telemetryChannelName, out TelemetryChannel targetTelemetry);
                #endregion Get and analyze raw channel

                if (!channelExisted) // New target
                {
                    #region Prepare to add channel
                    // The answer from CheckGroupPaste is stored and passed back in for the next
                    // row. A Cancel aborts the whole paste, and commands queued so far are not
                    // pushed.
                    if ((createGroupForExcel = lg.CheckGroupPaste(createGroupForExcel, group)) == DialogResult.Cancel)
                        return;
                    // A NotDefined type creates an ordinary channel from the source. Any other
                    // type uses the typed constructor.
                    targetTelemetry = telemetryChannelType == TelemetryChannel.ChannelTypes.NotDefined ? new TelemetryChannel(rawChannel, teleMode) : new TelemetryChannel(telemetryChannelType, teleMode, rawChannel);
                    #endregion Prepare to add channel

                    if (lg is LoggingGroupTelemetry)
                    {
                        #region _Telemetry_Case
                        if (createGroupForExcel == DialogResult.No)
                            RemoveTheSameChannelType(existingReferences, telemetryChannelType, commands);
                        // Special channels always go into the parent's ProtectedLoggingGroup,
                        // never into lg or a created group. In group view they are skipped unless
                        // the answer is No.
                        if (targetTelemetry.IsSpecialChannel)
                        {
                            if (isGroupView && createGroupForExcel != DialogResult.No)
                                continue;
                            ProtectedLoggingGroup pLoggingGroup = lg.Parent.getDirectBoxElement<ProtectedLoggingGroup>();
                            if (pLoggingGroup.IsProtected())
                                continue;
                            commands.Add(new CmdAddNode(pLoggingGroup, targetTelemetry));
                            commands.Add(new CmdAddLink(targetTelemetry, rawChannel));
                        }
                        else
                        {
                            // For example, with the answer No and a row whose group column is
                            // "Engine", the channel goes into the "Engine" group that
                            // CreateGroupIfRequired supplies. With any other answer it goes into
                            // lg itself.
                            LoggingGroupAny targetGroup = createGroupForExcel == DialogResult.No ? lg.CreateGroupIfRequired<LoggingGroupTelemetry>(createdGroups, group, commands) : lg;
                            if (targetGroup.IsProtected())
                                continue;
                            commands.Add(new CmdAddNode(targetGroup, targetTelemetry));
                            commands.Add(new CmdAddLink(targetTelemetry, rawChannel));
                        }
                        #endregion _Telemetry_Case
                    }
                    else if (lg is ProtectedLoggingGroup presetLoggingGroup)
                    {
                        #region _Presets_Case
                        // When pasting into the protected group, any existing special channel of
                        // the same type is always queued for removal, whatever the group answer.
                        RemoveTheSameChannelType(existingReferences, telemetryChannelType, commands);
                        if (targetTelemetry.IsSpecialChannel)
                        {
                            ProtectedLoggingGroup pLoggingGroup = lg.Parent.getDirectBoxElement<ProtectedLoggingGroup>();
                            if (!pLoggingGroup.IsProtected())
                            {
                                commands.Add(new CmdAddNode(pLoggingGroup, targetTelemetry));
                                commands.Add(new CmdAddLink(targetTelemetry, rawChannel));
                            }
                        }
                        else if (!isGroupView || createGroupForExcel == DialogResult.No)
                        {
                            LoggingGroupTelemetry targetGroup = lg.CreateGroupIfRequired<LoggingGroupTelemetry>(createdGroups, group, commands);
                            if (!targetGroup.IsProtected())
                            {
                                commands.Add(new CmdAddNode(targetGroup, targetTelemetry));
                                commands.Add(new CmdAddLink(targetTelemetry, rawChannel));
                            }
                        }
                        #endregion _Presets_Case
                    }
                }
                else if (pasteOverwriteActive == DialogResult.No) // Avoid overwriting and exclude channel from notification
                {
                    // When the user declines overwriting, the existing channel is kept. Its source
                    // is also removed from the fallback and extra-message lists, so it is not
                    // reported as a problem.
                    result.AdditionalMessages.Remove(rawChannel);
                    result.FallbackChannels.Remove(rawChannel);
                }
                else if (targetTelemetry.TeleMode != teleMode) // Excel, GroupView, Yes
                    commands.Add(new CmdValueChanged(targetTelemetry, nameof(TelemetryChannel.TeleMode), targetTelemetry.TeleMode, teleMode));
            }
            // Everything queued by the loop, including removals and created groups, is pushed as a
            // single action list.
            if (commands.Count > 0)
                CmdStack.add(new CmdActionList(commands, string.Format(Resources.strPastedChannelsFromExcel)), true);

            // The parser's not-added, not-found, fallback and extra-message lists are announced
            // even when no command was pushed.
            lg.announceFailedChannels(result.NotAddedChannels, result.NotFoundChannels, result.FallbackChannels, result.AdditionalMessages);
        }

        public override void addChannel()
        {
            if (IsProtected())
                return;

            using (FM40ChannelDlg dlg = new FM40ChannelDlg(null, this, false))
            {
                if (dlg.ShowDialog(TaskDialog.MainFormHandle) != DialogResult.OK)
                    return;
                TelemetryFM40 fm40 = getParent<TelemetryFM40>();
                Channel refChannel = dlg.RefChannel;
                // The channel is first created with the FM40 default mode, so that any differing
                // mode chosen in the dialog is recorded as its own value change inside the same
                // action list.
                TelemetryChannel telemetry = new TelemetryChannel(dlg.RefChannel, fm40.GetTeleMode(refChannel, TeleModes.Slow));
                List<ICmd> commands = new List<ICmd>()
                {
                    new CmdAddNode(this, telemetry),
                    new CmdAddLink(telemetry, refChannel),
                };
                TeleModes dlgTeleMode = dlg.TeleMode;
                if (dlgTeleMode != fm40.GetTeleMode(refChannel, TeleModes.Slow))
                    commands.Add(new CmdValueChanged(telemetry, nameof(TelemetryChannel.TeleMode), telemetry.TeleMode, dlgTeleMode));
                CmdStack.add(new CmdActionList(commands, string.Format(Resources.strNewRecChn, telemetry.Name)), true);
            }
        }
        #endregion

        #region Implementation of IContextmenueClient
        /// <summary>
        /// is move up allowed?
        /// </summary>
        /// <returns>allow or not</returns>
        public override bool canMoveUp()
        {
            // The group can move up only when unprotected and when
            // getParentIndex<LoggingGroupTelemetry>() returns a value above zero.
            return !IsProtected() && getParentIndex<LoggingGroupTelemetry>() > 0;
        }
        #endregion

        #region IMPORT

        /// <summary>
        /// Double dispatch for import: the visitor's overload for LoggingGroupTelemetry is chosen
        /// and its result returned unchanged.
        /// </summary>
        public T Accept<T>(IImportVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        #endregion
    }
}
