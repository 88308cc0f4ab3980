/*
 * Lets the user pick signals parsed from a DBC file and turn them into CAN input channels in a
 * chosen container. The parsed signals fill a virtual list view whose rows are built on demand
 * from the file's signal list. Picks go to a sorted list box, mirrored by a dictionary keyed by
 * signal name that also records which existing channel, if any, a signal will update. Adding a
 * batch matches it against the container's existing channels, asks whether to overwrite them, and
 * checks the platform's channel and message limits before accepting it. CreateImportCmdList turns
 * the final picks into add and update commands, and CheckForMultiplexerConflict logs multiplexer
 * mismatches.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Text;
using System.IO;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Common;
using GardeVik;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Every add or remove path changes lstImport and mSelectedChannels together and then calls
    /// buttonControl, so the buttons and status text follow the current picks.
    /// </summary>
    internal sealed class DbcChannelImportDlg : DialogForm
    {
        /// <summary>
        /// DBC-file to extract the channels from.
        /// </summary>
        readonly DBCFile mDBCFile;

        /// <summary>
        /// The context where the imported signals should be placed in.
        /// </summary>
        readonly ChannelContainer mContainer;

        /// <summary>
        /// The channels currently in the selected context.
        /// </summary>
        readonly IList<ChannelCan> existingChannels;

        /// <summary>
        /// The channels to imort with potential channels to update.
        /// </summary>
        readonly Dictionary<string, SignalAndChannel> mSelectedChannels =
                new Dictionary<string, SignalAndChannel>();

        System.ComponentModel.IContainer components;
        /// <summary>
        /// Sorted list box of picked signals; its items are the signal objects themselves, whose
        /// names are the keys of mSelectedChannels.
        /// </summary>
        GardeVik.MSRListBox lstImport;
        System.Windows.Forms.Button btnAddAll;
        System.Windows.Forms.Button btnAdd;
        System.Windows.Forms.Button btnRemove;
        System.Windows.Forms.Button btnRemoveAll;
        System.Windows.Forms.ToolTip tltTooltip;
        System.Windows.Forms.Label lblImportStatus;
        /// <summary>
        /// Virtual list view; row i always shows mDBCFile.Signals[i] in the list's current sort
        /// order.
        /// </summary>
        MSRListView lvImport;
        System.Windows.Forms.ImageList imageList;
        System.Windows.Forms.Label lblChannelsParsed;

        /// <summary>
        /// Only builds the designer controls; the other constructor chains here first, so imageList
        /// and the labels exist before it fills them.
        /// </summary>
        DbcChannelImportDlg() : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Create a new instance of 'DbcChannelImportDlg'.
        /// </summary>
        /// <param name="dbcFile">File to get channels from.</param>
        /// <param name="container">The parent where the signals should be inserted.</param>
        /// <param name="messagesParsed">Number of messages to be imported.</param>
        /// <param name="channelsParsed">Number of channels to be imported.</param>
        /// <param name="channelsSkipped">Number of skipped channels.</param>
        internal DbcChannelImportDlg(DBCFile dbcFile, ChannelContainer container,
                                     int messagesParsed, int channelsParsed, int channelsSkipped) :
                this()
        {
            // This icon becomes image index 0, which every real row of the list view uses.
            imageList.Images.Add(App.Properties.Resources.channel_canin_16);
            mDBCFile = dbcFile;
            mContainer = container;
            // Read once here; checkValues and moveListItem match against this list rather than
            // reading the container again.
            existingChannels = mContainer.getDirectBoxElementList<ChannelCan>();
            Text = String.Format(App.Properties.Resources.strImportFromDbcTitle,
                                 Path.GetFileNameWithoutExtension(dbcFile.SourceFile));
            lblImportStatus.Text = String.Format(App.Properties.Resources.strImportStatus,
                                                 channelsParsed, messagesParsed, channelsSkipped);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (DesignMode)
            {
                return;
            }

            // Column 0 sorts by name; the view then reads row i from Signals[i], so
            // VirtualListSize has to equal the signal count.
            DBCChannelSorter sorter = new DBCChannelSorter(0 /*ColumnHeader.Index: Name*/);
            mDBCFile.Signals.Sort(sorter);
            lvImport.VirtualListSize = mDBCFile.Signals.Count;

            try
            {
                lvImport.BeginUpdate();

                foreach (ColumnHeader c in lvImport.Columns)
                {
                    // -2 sizes each column to the wider of its content or header, which also
                    // overrides the zero widths the designer gives the Extended and Position
                    // columns.
                    c.Width = -2; //resize to max of column content or header
                }
            }
            finally
            {
                lvImport.EndUpdate();
            }

            buttonControl();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Closing is held back only when the dialog is being cancelled with picks pending and
            // the user then answers Cancel, the default button, in the prompt; because &&
            // short-circuits, the prompt is not shown in any other case.
            e.Cancel = DialogResult == DialogResult.Cancel && lstImport.Items.Count > 0 &&
                       DialogResult.Cancel == MessageBox.Show(this,
                                                              string.Format(App.Properties.Resources.strImportFromDbcCancelQuery,
                                                                            lstImport.Items.Count),
                                                              Text,
                                                              MessageBoxButtons.OKCancel,
                                                              MessageBoxIcon.Question,
                                                              MessageBoxDefaultButton.Button2);

            base.OnFormClosing(e);
        }

        /// <summary>
        /// Controlling the ui button.
        /// </summary>
        void buttonControl()
        {
            // Add all stays enabled while fewer signals are picked than the file holds; with 40
            // signals and 40 picks it is disabled.
            btnAddAll.Enabled = mDBCFile.Signals.Count != lstImport.Items.Count;
            btnAdd.Enabled = false;
            // Add is enabled as soon as one selected row names a signal not yet picked; the loop
            // stops at the first such row.
            for (int idx = lvImport.SelectedIndices.Count-1; idx >= 0; idx--)
            {
                if (mSelectedChannels.ContainsKey(mDBCFile.Signals[lvImport.SelectedIndices[idx]].Name) == false)
                {
                    btnAdd.Enabled = true;
                    break;
                }
            }

            btnRemoveAll.Enabled = lstImport.Items.Count > 0;
            btnRemove.Enabled = lstImport.SelectedItems.Count > 0;
            SetButtonState(ButtonsType.Ok, lstImport.Items.Count > 0);

            // update status message
            Dictionary<string, SignalAndChannel> mNewChannels = new Dictionary<string, SignalAndChannel>();
            int availableChannels, availableMessages;
            bool channels, message;
            checkValues(mNewChannels, out availableChannels, out availableMessages, out channels, out message);
            lblChannelsParsed.Text = string.Format(App.Properties.Resources.strChannelsImportStatusMessage,
                                                   availableChannels, availableMessages);
        }

        /// <summary>
        /// Counts channels and messages to determine if the current configuration of additional channels fits without overflow.
        /// </summary>
        /// <param name="newChannels">Channels to add.</param>
        /// <param name="availableChannels">Number of channels left after the operation.</param>
        /// <param name="availableMessages">Number of CAN in-messages left after the operation.</param>
        /// <param name="channelOverflow">True if channel count exceed availability.</param>
        /// <param name="messageOverflow">True if message count exceed availability.</param>
        /// <returns>True if there are no overflows.</returns>
        bool checkValues(Dictionary<string, SignalAndChannel> newChannels,
                         out int availableChannels, out int availableMessages,
                         out bool channelOverflow, out bool messageOverflow)
        {
            // Two tallies are kept: remainingChannels and remainingMessages cover existing
            // channels plus earlier picks, while newChannelsCount and newMessages also add the
            // pending batch. The available counts come from the first tally and the overflow flags
            // from the second. Example: limits of 10 channels and 5 messages, 4 existing channels
            // on ids 0x100, 0x100, 0x200, 0x300, 2 earlier picks on 0x400 and 3 batch signals on
            // 0x500 and 0x600 give remaining 6 channels and 4 messages, and new 9 channels and 6
            // messages. That makes availableMessages 1 and messageOverflow true.
            HashSet<uint> newMessages = new HashSet<uint>();
            HashSet<uint> remainingMessages = new HashSet<uint>();
            int newChannelsCount = 0;
            int remainingChannels = 0;
            foreach (ChannelCan existing in existingChannels)
            {
                remainingChannels++;
                SignalAndChannel overwriteData;
                // A channel that the pending batch overwrites is counted under the signal's
                // message id rather than its current id. It adds one to newChannelsCount here,
                // because the batch loop below skips signals that update a channel.
                if (newChannels.TryGetValue(existing.Name, out overwriteData) &&
                    overwriteData.ChannelToUpdate != null)
                {
                    newChannelsCount++;
                    newMessages.Add(overwriteData.Signal.Id);
                    remainingMessages.Add(overwriteData.Signal.Id);
                }
                else if (mSelectedChannels.TryGetValue(existing.Name, out overwriteData) &&
                         overwriteData.ChannelToUpdate != null)
                {
                    newChannelsCount++;
                    newMessages.Add(overwriteData.Signal.Id);
                    remainingMessages.Add(overwriteData.Signal.Id);
                }
                else
                {
                    // A channel left alone keeps its own raw CAN id; ids shared by several
                    // channels count once because the sets ignore duplicates.
                    newChannelsCount++;
                    uint canId = existing.getRawCANId();
                    newMessages.Add(canId);
                    remainingMessages.Add(canId);
                }
            }

            foreach (KeyValuePair<string, SignalAndChannel> pair in mSelectedChannels)
            {
                // Picks that update a channel were already counted in the first loop.
                if (pair.Value.ChannelToUpdate == null)
                {
                    newChannelsCount++;
                    remainingChannels++;
                    newMessages.Add(pair.Value.Signal.Id);
                    remainingMessages.Add(pair.Value.Signal.Id);
                }
            }

            // Both callers leave out names already in mSelectedChannels, so a batch signal is not
            // counted twice.
            foreach (KeyValuePair<string, SignalAndChannel> pair in newChannels)
            {
                if (pair.Value.ChannelToUpdate == null)
                {
                    newChannelsCount++;
                    newMessages.Add(pair.Value.Signal.Id);
                    // the remaining messages are tested above because it is a hash set
                    // and needs no clean up for the second set operation
                }
            }

            // The limits come from the Platform that owns the container.
            Platform target = mContainer.getParent<Platform>();
            short channels = target.getNumCanInChannels();
            short messages = target.getNumCanInMessages();
            // These go negative when the counted channels or messages exceed the limits.
            availableMessages = messages - remainingMessages.Count;
            availableChannels = channels - remainingChannels;
            channelOverflow = newChannelsCount > channels;
            messageOverflow = newMessages.Count > messages;
            return !channelOverflow && !messageOverflow;
        }

        /// <summary>
        /// move one DbcItem from a ListBox to another
        /// </summary>
        /// <param name="srcList">List of DBCFile.DBCSignal</param>
        /// <returns>successful ?</returns>
        bool moveListItem(List<DBCFile.DBCSignal> srcList)
        {
            // The batch is keyed by signal name, so a later signal with the same name replaces an
            // earlier one in it.
            Dictionary<string, SignalAndChannel> newChannels = new Dictionary<string, SignalAndChannel>();
            StringBuilder sb = new StringBuilder();
            int overwriteCount = 0;
            List<ChannelCan> protectedChannels = new List<ChannelCan>();
            foreach (DBCFile.DBCSignal signal in srcList)
            {
                // first find right channel by Name
                ChannelCan channel = (existingChannels.FirstOrDefault(x => x.Name == signal.Name) ??
                                      // then try by canId comparing the given signal name to the channel name
                                      // a channels name may be the same as the in-message data signals need to be distinguishable from each other
                                      existingChannels.FirstOrDefault(x => x.Name.StartsWith(signal.Name) && x.IsMappedBySignal(signal)));
                if (channel != null)
                {
                    // A matched channel that isObjectVisible(true) rejects is dropped, so the
                    // signal becomes a new channel and is left out of the overwrite summary and
                    // count.
                    if ( ! channel.isObjectVisible(true) )
                    {
                      channel = null;
                    }
                    else
                    {
                      bool isProtected = channel.IsProtected(false);
                      if (isProtected)
                      {
                          protectedChannels.Add(channel);
                      }

                      // Only the first 10 matches are listed. With 12 matches the text gets 10
                      // lines plus the '...' line added below; with exactly 10 there is no
                      // ellipsis.
                      if (overwriteCount < 10)
                      {
                          string protectionText = isProtected ? " (" + App.Properties.Resources.strProtected + ")" : string.Empty;
                          string logText = signal.Name == channel.Name ? "\t" + signal.Name + protectionText + "\n" : "\t" + signal.Name + protectionText + " as " + channel.Name + "\n";
                          sb.Append(logText);
                      }

                      overwriteCount += 1;
                    }
                }

                newChannels[signal.Name] = new SignalAndChannel(signal, channel);
            }

            DialogResult dr = DialogResult.None;
            // The summary is non-empty exactly when at least one visible channel matched, so the
            // question is skipped when nothing would be overwritten, and dr stays None.
            if (sb.Length > 0)
            {
                if (overwriteCount > 10)
                {
                    sb.AppendLine("\t...");
                }

                dr = MessageBox.Show(this,
                                     string.Format(App.Properties.Resources.strImportFromDbcUpdateQuery, overwriteCount, newChannels.Count, sb),
                                     Text,
                                     MessageBoxButtons.YesNoCancel,
                                     MessageBoxIcon.Question);
            }

            // Cancel drops the whole batch before anything has been changed.
            if (dr == DialogResult.Cancel)
            {
                return false;
            }

            // When protected channels are among the matches, Yes rejects the whole batch rather
            // than skipping just those channels; No still imports every signal as a new channel.
            if (dr == DialogResult.Yes && protectedChannels.Count > 0)
            {
                // if first message box ends with 'yes', protected channels can not be overwritten
                MessageBox.Show(this,
                                String.Format(App.Properties.Resources.strImportFromDbcProtectedMsg, protectedChannels.Count, overwriteCount),
                                Text,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Information);
                return false;
            }

            // Without Yes, matched signals become new channels, so they are counted as such.
            if (dr != DialogResult.Yes)
            {
                // ToList takes a copy of the keys so the loop can write back into the dictionary
                // it walks.
                foreach (string key in newChannels.Keys.ToList())
                {
                    newChannels[key] = new SignalAndChannel(newChannels[key].Signal);
                }
            }

            int availableChannels, availableMessages;
            bool channelsOverflown, messagesOverflown;
            // The check runs on the batch as it will be stored, after a No or None answer has
            // turned the matches into new channels.
            checkValues(newChannels, out availableChannels, out availableMessages,
                        out channelsOverflown, out messagesOverflown);
            // Message overflow is reported first; the figures shown are the room left before this
            // batch.
            if (channelsOverflown || messagesOverflown)
            {
                TaskDialog.MessageBox(this,
                                      App.Properties.Resources.strChannelsImportTitle,
                                      App.Properties.Resources.strChannelsImportInstruction,
                                      messagesOverflown ?
                                              string.Format(App.Properties.Resources.strChannelsImportMessagesExceeded, availableMessages) :
                                              string.Format(App.Properties.Resources.strChannelsImportChannelsExceeded, availableChannels),
                                      TaskDialogButtons.Ok,
                                      SysIcons.Error,
                                      false);
                return false;
            }

            try
            {
                lstImport.BeginUpdate();
                // The list box and the dictionary get the same entries, which keeps them in step
                // for the remove handlers.
                foreach (var pair in newChannels)
                {
                    lstImport.Items.Add(pair.Value.Signal);
                    mSelectedChannels[pair.Key] = new SignalAndChannel(pair.Value.Signal, dr == DialogResult.Yes ? pair.Value.ChannelToUpdate : null);
                }
                // Clearing the selection and refreshing redraws the rows, so the newly picked
                // signals turn blue.
                lvImport.SelectedIndices.Clear();
                lvImport.Refresh();
            }
            finally
            {
                lstImport.EndUpdate();
            }
            return true;
        }

        void lstImport_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only the first selected entry is followed.
            if (lstImport.SelectedItems.Count == 0)
            {
                return;
            }
            DBCFile.DBCSignal signal = lstImport.SelectedItems[0] as DBCFile.DBCSignal;
            // In virtual mode each Items[idx] access goes through RetrieveVirtualItem, which tags
            // the row with the same signal object, so the reference test finds its row. The
            // selection is then set to that signal's index in the sorted list.
            for (int idx = lvImport.Items.Count - 1; idx >= 0; idx--)
            {
                if (lvImport.Items[idx].Tag == signal)
                {
                    lvImport.Items[idx].EnsureVisible();
                    lvImport.SelectedIndices.Clear();
                    lvImport.SelectedIndices.Add(mDBCFile.Signals.IndexOf(signal));
                    break;
                }
            }
        }

        void btnAddAll_Click(object sender, EventArgs e)
        {
            // Every signal not yet picked goes in one batch, so a single prompt and a single
            // capacity check cover them all.
            List<DBCFile.DBCSignal> newList = new List<DBCFile.DBCSignal>(
                    mDBCFile.Signals.Where(x => mSelectedChannels.ContainsKey(x.Name) == false));
            if (moveListItem(newList))
            {
                buttonControl();
            }
        }

        void btnAdd_Click(object sender, EventArgs e)
        {
            List<DBCFile.DBCSignal> newList = new List<DBCFile.DBCSignal>();
            // SelectedIndices are positions in the current sort order of Signals, so each is
            // mapped back through that list.
            for (int idx = 0; idx < lvImport.SelectedIndices.Count; idx++)
            {
                DBCFile.DBCSignal temp = mDBCFile.Signals[lvImport.SelectedIndices[idx]];
                if (mSelectedChannels.ContainsKey(temp.Name) == false)
                {
                    newList.Add(temp);
                }
            }
            // buttonControl runs only on success; a rejected batch leaves the picks as they were.
            if (moveListItem(newList))
            {
                buttonControl();
            }
        }

        void btnRemove_Click(object sender, EventArgs e)
        {
            // Walks backward because each removal shrinks the SelectedItems collection.
            for (int idx = lstImport.SelectedItems.Count - 1; idx >= 0; idx--)
            {
                DBCFile.DBCSignal temp = lstImport.SelectedItems[idx] as DBCFile.DBCSignal;
                // Removing by name also forgets any channel the pick would have updated.
                mSelectedChannels.Remove(temp.Name);
                lstImport.Items.Remove(temp);
            }
            lvImport.Refresh();
            buttonControl();
        }

        void btnRemoveAll_Click(object sender, EventArgs e)
        {
            mSelectedChannels.Clear();
            lstImport.Items.Clear();
            lvImport.Refresh();
            buttonControl();
        }

        /// <summary>
        /// Removes only the first selected entry, the same way Remove does for one item.
        /// </summary>
        void lstImport_DoubleClick(object sender, EventArgs e)
        {
            if (lstImport.SelectedItems.Count == 0)
            {
                return;
            }
            DBCFile.DBCSignal temp = lstImport.SelectedItems[0] as DBCFile.DBCSignal;
            mSelectedChannels.Remove(temp.Name);
            lstImport.Items.Remove(temp);
            lvImport.Refresh();
            buttonControl();
        }

        void lvImport_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            if ((e.ItemIndex < 0) || (e.ItemIndex >= mDBCFile.Signals.Count))
            {
                //if the Items collection is not initialized, this is run. So that we dont crash we create an empty item.
                e.Item = new ListViewItem();
            }
            else
            {
                DBCFile.DBCSignal signal = mDBCFile.Signals[e.ItemIndex];
                // Cells follow the header order, which is also the index DBCChannelSorter switches
                // on, from 0 Name to 9 Description. The Id is hex, so 416 shows as 1A0, and both
                // row counter cells stay blank without a row counter signal.
                string[] items = new[] { signal.Name,
                                         signal.Unit,
                                         signal.Id.ToString("X"),
                                         signal.ExtendedId ? "yes" : "no",
                                         signal.SignalType.ToString(),
                                         signal.DataLength.ToString(),
                                         signal.DataStart.ToString(),
                                         signal.RowCtrSignal == null ? string.Empty : signal.RowCtrSignal.DataStart.ToString(),
                                         signal.RowCtrSignal == null ? string.Empty : signal.RowCtrVal.ToString(),
                                         signal.Description };
                // Picked signals are drawn blue, and the Tag lets lstImport_SelectedIndexChanged
                // find the row again.
                e.Item = new ListViewItem(items)
                {
                    Tag = signal,
                    ImageIndex = 0,
                    StateImageIndex = 0,
                    ForeColor = mSelectedChannels.ContainsKey(signal.Name) ? Color.Blue : SystemColors.WindowText
                };
            }
        }

        void lvImport_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Re-sorting the shared signal list reorders the rows because the view reads them by
            // index. A new sorter is built on each click, so clicking the same column twice gives
            // the same order.
            DBCChannelSorter sorter = new DBCChannelSorter(e.Column);
            mDBCFile.Signals.Sort(sorter);
            lvImport.Refresh();
        }

        void lvImport_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            buttonControl();
        }

        /// <summary>
        /// Create import command list to add/update channels.
        /// </summary>
        internal List<ICmd> CreateImportCmdList()
        {
            // Picks without a channel become a CmdPasteNode of a new ChannelCan with position -1;
            // picks with one add that channel's own update commands. The order follows the
            // dictionary's enumeration.
            List<ICmd> retVal = new List<ICmd>();
            foreach (KeyValuePair<string, SignalAndChannel> pair in mSelectedChannels)
            {
                if (pair.Value.ChannelToUpdate == null)
                {
                    retVal.Add(new CmdPasteNode(mContainer, new ChannelCan(pair.Value.Signal), -1));
                }
                else
                {
                    retVal.AddRange(pair.Value.ChannelToUpdate.CreateUpdateCommands(pair.Value.Signal));
                }
            }

            return retVal;
        }

        /// <summary>
        /// New channels should not contain multiplexer CAN-messages with different multiplexer configurations.
        /// </summary>
        internal void CheckForMultiplexerConflict()
        {
            foreach (KeyValuePair<string, SignalAndChannel> pair in mSelectedChannels)
            {
                //create temporary channels
                ChannelCan newChannel = new ChannelCan(false);
                newChannel.Init(pair.Value.Signal);

                if ( newChannel.MultiplexerConfig != null)
                {
                    //check other new and existing chanels
                    //find the message
                    ChannelCan otherChannel = mContainer.ChildElements.OfType<ChannelCan>().FirstOrDefault(x => x.MultiplexerConfig != null && x.CanId == newChannel.CanId);
                    if (otherChannel != null)
                    {
                        ChannelCan.CanInMultiplexerConfig otherConfig = otherChannel.MultiplexerConfig;
                        if (!otherConfig.Equals(newChannel.MultiplexerConfig))
                        {
                            //config is different
                            ChannelCan ourChannel = mContainer.ChildElements.OfType<ChannelCan>().SingleOrDefault(x => x.Name == newChannel.Name);
                            MessageModel.AddLogMessage(LogLevel.Warning, String.Format(App.Properties.Resources.strDifferentMultiplexerImported,
                                                                                otherConfig.DataStart, otherConfig.DataLength, otherConfig.ByteOrder), ourChannel, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components owns the tooltip and the image list, so disposing it releases both.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DbcChannelImportDlg));
            this.lblChannelsParsed = new System.Windows.Forms.Label();
            this.lstImport = new GardeVik.MSRListBox();
            this.btnAddAll = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnRemoveAll = new System.Windows.Forms.Button();
            this.tltTooltip = new System.Windows.Forms.ToolTip(this.components);
            this.lblImportStatus = new System.Windows.Forms.Label();
            this.lvImport = new MSRListView();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            System.Windows.Forms.ColumnHeader header0;
            System.Windows.Forms.ColumnHeader header10;
            System.Windows.Forms.ColumnHeader header2;
            System.Windows.Forms.ColumnHeader header5;
            System.Windows.Forms.ColumnHeader header6;
            System.Windows.Forms.ColumnHeader header7;
            System.Windows.Forms.ColumnHeader header8;
            System.Windows.Forms.Label lblChannelsImport;
            System.Windows.Forms.ColumnHeader header1;
            System.Windows.Forms.ColumnHeader header3;
            System.Windows.Forms.ColumnHeader header4;
            header0 = new System.Windows.Forms.ColumnHeader();
            header10 = new System.Windows.Forms.ColumnHeader();
            header2 = new System.Windows.Forms.ColumnHeader();
            header5 = new System.Windows.Forms.ColumnHeader();
            header6 = new System.Windows.Forms.ColumnHeader();
            header7 = new System.Windows.Forms.ColumnHeader();
            header8 = new System.Windows.Forms.ColumnHeader();
            lblChannelsImport = new System.Windows.Forms.Label();
            header1 = new System.Windows.Forms.ColumnHeader();
            header3 = new System.Windows.Forms.ColumnHeader();
            header4 = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // lblChannelsParsed
            // 
            this.lblChannelsParsed.AutoSize = true;
            this.lblChannelsParsed.Location = new System.Drawing.Point(9, 72);
            this.lblChannelsParsed.Name = "lblChannelsParsed";
            this.lblChannelsParsed.Size = new System.Drawing.Size(164, 13);
            this.lblChannelsParsed.TabIndex = 1;
            this.lblChannelsParsed.Text = "Available measurements to import";
            // 
            // lstImport
            // 
            this.lstImport.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.lstImport.IntegralHeight = false;
            this.lstImport.ItemHeight = 16;
            this.lstImport.Location = new System.Drawing.Point(687, 88);
            this.lstImport.Name = "lstImport";
            this.lstImport.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstImport.Size = new System.Drawing.Size(145, 299);
            this.lstImport.Sorted = true;
            this.lstImport.TabIndex = 8;
            this.lstImport.SelectedIndexChanged += new System.EventHandler(this.lstImport_SelectedIndexChanged);
            this.lstImport.DoubleClick += new System.EventHandler(this.lstImport_DoubleClick);
            // 
            // lblChannelsImport
            // 
            lblChannelsImport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            lblChannelsImport.Location = new System.Drawing.Point(684, 72);
            lblChannelsImport.Name = "lblChannelsImport";
            lblChannelsImport.Size = new System.Drawing.Size(148, 13);
            lblChannelsImport.TabIndex = 2;
            lblChannelsImport.Text = "channels to import:";
            // 
            // btnAddAll
            // 
            this.btnAddAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAddAll.Location = new System.Drawing.Point(606, 155);
            this.btnAddAll.Name = "btnAddAll";
            this.btnAddAll.Size = new System.Drawing.Size(75, 23);
            this.btnAddAll.TabIndex = 5;
            this.btnAddAll.Text = "A&dd all";
            this.tltTooltip.SetToolTip(this.btnAddAll, "Move all");
            this.btnAddAll.UseVisualStyleBackColor = true;
            this.btnAddAll.Click += new System.EventHandler(this.btnAddAll_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAdd.Enabled = false;
            this.btnAdd.Location = new System.Drawing.Point(606, 126);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(75, 23);
            this.btnAdd.TabIndex = 4;
            this.btnAdd.Text = "&Add ->";
            this.tltTooltip.SetToolTip(this.btnAdd, "Move selected");
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRemove.Enabled = false;
            this.btnRemove.Location = new System.Drawing.Point(606, 226);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(75, 23);
            this.btnRemove.TabIndex = 6;
            this.btnRemove.Text = "<- &Remove";
            this.tltTooltip.SetToolTip(this.btnRemove, "Delete selected");
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnRemoveAll
            // 
            this.btnRemoveAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRemoveAll.Enabled = false;
            this.btnRemoveAll.Location = new System.Drawing.Point(606, 255);
            this.btnRemoveAll.Name = "btnRemoveAll";
            this.btnRemoveAll.Size = new System.Drawing.Size(75, 23);
            this.btnRemoveAll.TabIndex = 7;
            this.btnRemoveAll.Text = "Re&move all";
            this.tltTooltip.SetToolTip(this.btnRemoveAll, "Delete all");
            this.btnRemoveAll.UseVisualStyleBackColor = true;
            this.btnRemoveAll.Click += new System.EventHandler(this.btnRemoveAll_Click);
            // 
            // lblImportStatus
            // 
            this.lblImportStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblImportStatus.Location = new System.Drawing.Point(12, 390);
            this.lblImportStatus.MinimumSize = new System.Drawing.Size(510, 23);
            this.lblImportStatus.Name = "lblImportStatus";
            this.lblImportStatus.Size = new System.Drawing.Size(820, 44);
            this.lblImportStatus.TabIndex = 11;
            this.lblImportStatus.Text = "lblImportStatus";
            this.lblImportStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lvImport
            // 
            this.lvImport.AllowColumnReorder = true;
            this.lvImport.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvImport.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            header0,
            header1,
            header2,
            header3,
            header4,
            header5,
            header6,
            header7,
            header8,
            header10});
            this.lvImport.FullRowSelect = true;
            this.lvImport.GridLines = true;
            this.lvImport.HideSelection = false;
            this.lvImport.LabelWrap = false;
            this.lvImport.Location = new System.Drawing.Point(12, 88);
            this.lvImport.Name = "lvImport";
            this.lvImport.ShowItemToolTips = true;
            this.lvImport.Size = new System.Drawing.Size(588, 299);
            this.lvImport.SmallImageList = this.imageList;
            this.lvImport.TabIndex = 12;
            this.lvImport.UseCompatibleStateImageBehavior = false;
            this.lvImport.View = System.Windows.Forms.View.Details;
            this.lvImport.VirtualMode = true;
            this.lvImport.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvImport_ColumnClick);
            this.lvImport.RetrieveVirtualItem += new System.Windows.Forms.RetrieveVirtualItemEventHandler(this.lvImport_RetrieveVirtualItem);
            this.lvImport.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.lvImport_ItemSelectionChanged);
            // 
            // header0
            // 
            header0.Text = "Name";
            // 
            // header1
            // 
            header1.Text = "Unit";
            // 
            // header2
            // 
            header2.Text = "Id";
            header2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            header2.Width = 38;
            // 
            // header3
            // 
            header3.Text = "Extended";
            header3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            header3.Width = 0;
            // 
            // header4
            // 
            header4.Text = "Type";
            // 
            // header5
            // 
            header5.Text = "Size";
            header5.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            header5.Width = 42;
            // 
            // header6
            // 
            header6.Text = "Position";
            header6.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            header6.Width = 0;
            // 
            // header7
            // 
            header7.Text = "RowCtr";
            header7.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            header7.Width = 50;
            // 
            // header8
            // 
            header8.Text = "RowVal";
            header8.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            header8.Width = 50;
            // 
            // header10
            // 
            header10.Text = "Description";
            // 
            // imageList
            // 
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // DbcChannelImportDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(848, 491);
            this.Controls.Add(this.lvImport);
            this.Controls.Add(this.lblImportStatus);
            this.Controls.Add(lblChannelsImport);
            this.Controls.Add(this.btnRemoveAll);
            this.Controls.Add(this.lblChannelsParsed);
            this.Controls.Add(this.btnAddAll);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.lstImport);
            this.Controls.Add(this.btnAdd);
            this.DescriptionText = "Choose the desired signals to import as channels and click \'OK\'.";
            this.HeaderText = "Create channels from the provided signals";
            this.MinimumSize = new System.Drawing.Size(864, 530);
            this.Name = "DbcChannelImportDlg";
            this.Text = "Channel Import";
            this.Controls.SetChildIndex(this.btnAdd, 0);
            this.Controls.SetChildIndex(this.lstImport, 0);
            this.Controls.SetChildIndex(this.btnRemove, 0);
            this.Controls.SetChildIndex(this.btnAddAll, 0);
            this.Controls.SetChildIndex(this.lblChannelsParsed, 0);
            this.Controls.SetChildIndex(this.btnRemoveAll, 0);
            this.Controls.SetChildIndex(lblChannelsImport, 0);
            this.Controls.SetChildIndex(this.lblImportStatus, 0);
            this.Controls.SetChildIndex(this.lvImport, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// Channel sorter for the list view.
        /// </summary>
        sealed class DBCChannelSorter : IComparer<DBCFile.DBCSignal>
        {
            readonly int mSortColumnIndex;

            /// <summary>
            /// Create a new instance of the message/channel sorter.
            /// </summary>
            public DBCChannelSorter(int sortColumnIndex)
            {
                mSortColumnIndex = sortColumnIndex;
            }

            public int Compare(DBCFile.DBCSignal x, DBCFile.DBCSignal y)
            {
                // The same instance compares equal without reading any fields.
                if (ReferenceEquals(x, y))
                {
                    return 0;
                }

                int retVal = 0;
                // The index matches the list view column; 0 and any unknown index fall to default
                // and sort by name alone.
                switch (mSortColumnIndex)
                {
                    case 1:
                        retVal = x.Unit.CompareTo(y.Unit);
                        break;

                    case 2:
                        // Id decides first and ExtendedId only breaks ties; two signals with id
                        // 0x100 put the standard one first, since false sorts before true.
                        foreach (Func<int> func in new Func<int>[]{ () => x.Id.CompareTo(y.Id),
                                                                    () => x.ExtendedId.CompareTo(y.ExtendedId) })
                        {
                            retVal = func();
                            if (retVal != 0)
                            {
                                break;
                            }
                        }
                        break;

                    case 3:
                        retVal = x.ExtendedId.CompareTo(y.ExtendedId);
                        break;

                    case 4:
                        // Type compares by its text, so the order is alphabetical rather than by
                        // enum value.
                        retVal = x.SignalType.ToString().CompareTo(y.SignalType.ToString());
                        break;

                    case 5:
                        retVal = x.DataLength.CompareTo(y.DataLength);
                        break;

                    case 6:
                        retVal = x.DataStart.CompareTo(y.DataStart);
                        break;

                    case 7:
                        // This case returns directly. Signals without a row counter come first,
                        // then the rest by the counter's start bit, with the name deciding ties;
                        // if x has none and y has one, the result is -1.
                        if (x.RowCtrSignal == null)
                        {
                            return y.RowCtrSignal == null ? x.Name.CompareTo(y.Name) : -1;
                        }
                        if (y.RowCtrSignal == null)
                        {
                            return 1;
                        }

                        if (x.RowCtrSignal.DataStart < y.RowCtrSignal.DataStart)
                        {
                            return -1;
                        }
                        if (x.RowCtrSignal.DataStart > y.RowCtrSignal.DataStart)
                        {
                            return 1;
                        }
                        return x.Name.CompareTo(y.Name);

                    case 8:
                        retVal = x.RowCtrVal.CompareTo(y.RowCtrVal);
                        break;

                    case 9:
                        retVal = x.Description.CompareTo(y.Description);
                        break;

                    default:
                        break;
                }

                // Ties in every other column fall back to the name.
                if (retVal == 0)
                {
                    retVal = x.Name.CompareTo(y.Name);
                }

                return retVal;
            }
        }

        /// <summary>
        /// Class representing the derived signal with an optional channel to update.
        /// </summary>
        sealed class SignalAndChannel
        {
            internal DBCFile.DBCSignal Signal { get; }

            /// <summary>
            /// Null means the signal is imported as a new channel; otherwise this existing channel
            /// is updated from the signal.
            /// </summary>
            internal ChannelCan ChannelToUpdate { get; }

            internal SignalAndChannel(DBCFile.DBCSignal signal, ChannelCan channelToUpdate = null)
            {
                Signal = signal;
                ChannelToUpdate = channelToUpdate;
            }
        }
    }
}
