/*
 * Shows the messages and signals of a parsed DBC file as a three-level tree (device, message,
 * signal) and lets the user choose which messages to import into a CAN output container and which
 * input channel feeds each signal. The constructor collects candidate channels from the platform
 * and turns the box's stored DBC signal mappings into suggestions. It then builds the columns, the
 * nodes and the shared channel popup inside one update block. Message nodes carry the DBC message
 * in their Tag and signal nodes a SignalNodeData; only the Import cell of message rows and the
 * Channel cell of signal rows are editable. Each change to a check or a channel calls
 * UpdateLabelState, which recounts gaps and enables OK; after OK the caller reads
 * GetMessagesToImport.
 */
using DevExpress.Utils;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using GardeVik;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;

namespace RaceCon.GuiLayer
{
    using Properties = global::App.Properties;

    /// <summary>
    /// Closing with OK is refused while two selected messages share a raw CAN ID, and asks for
    /// confirmation when selected messages still have signals without a channel.
    /// </summary>
    internal sealed class DbcImportToCanOutDlg : DialogForm
    {
        #region [ Private Nested Types ]


        /// <summary>
        /// Adds no behaviour to TreeList; it is the concrete type of tlImport.
        /// </summary>
        private sealed class ExTreeList : TreeList
        {
            public ExTreeList()
            {
            }
        }

        /// <summary>
        /// Absolute index of the Import column; it must match CreateColumns, where that column is
        /// the second one added.
        /// </summary>
        private const int SelectionColumn = 1;

        private sealed class ExSearchableList : SearchableListCtrl
        {
            public ExSearchableList()
            {
                Dock = DockStyle.Fill;
            }

            /// <summary>
            /// Escape closes only the popup that hosts the list, and returning true marks the key
            /// as handled so the dialog does not also process it.
            /// </summary>
            protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
            {
                if (keyData == Keys.Escape)
                {
                    ControlsHelper.getParent<PopupContainerForm>(this)?.ClosePopup();
                    return true;
                }
                return base.ProcessCmdKey(ref msg, keyData);
            }
        }

        /// <summary>
        /// Tag of every signal node: Channel is the chosen source (null means unassigned), and
        /// MultiChoiceText is the search text used to filter the popup when several channels share
        /// the signal's name.
        /// </summary>
        private sealed class SignalNodeData
        {
            public readonly DBCFile.DBCSignal Signal;

            public Channel Channel;

            public string MultiChoiceText;

            internal SignalNodeData(DBCFile.DBCSignal signal)
            {
                Signal = signal;
            }
        }

        #endregion [ Private Nested Types ]

        #region [ Private Constants ]

        /// <summary>
        /// Index 0 is used when the target container already holds a message with the same raw ID,
        /// index 1 otherwise.
        /// </summary>
        private static readonly string[] States = { "exists", "new" };
        /// <summary>
        /// Captions in the order CreateColumns adds the columns, so an index into this array equals
        /// the column's absolute index.
        /// </summary>
        private static readonly string[] Columns = {
                                                     "Device",
                                                     "Import",
                                                     "Message",
                                                     "Signal",
                                                     "State",
                                                     "Channel"
                                                 };

        /// <summary>
        /// Device key that is shown with the "undefined" caption instead of its own name.
        /// </summary>
        private const string Vector_XXX = "Vector_XXX";

        #endregion [ Private Constants ]

        #region [ Private Fields ]

        private readonly DBCFile DbcFile;
        /// <summary>
        /// Sorted copy of Channels with an empty string at index 0, used as the popup's item list;
        /// the empty entry lets the user clear an assignment.
        /// </summary>
        private readonly List<object> ChannelsList;
        /// <summary>
        /// Unsorted candidate channels, used for the exact-name matching in UpdatePreselect.
        /// </summary>
        private readonly List<BoxElement> Channels;
        /// <summary>
        /// Suggestions built from the box's stored DBC mappings; cleared by both reset menu items.
        /// </summary>
        private readonly IDictionary<string, Channel> Preselects;
        private SearchableListCtrl SearchList;
        /// <summary>
        /// Absolute index of the Channel column; set while CreateColumns runs.
        /// </summary>
        private int ChannelColumn;
        /// <summary>
        /// Set only when a channel is picked in the popup; decides whether Cancel asks before
        /// discarding.
        /// </summary>
        private bool IsDataChanged;
        /// <summary>
        /// Recomputed by UpdateLabelState and read by OnFormClosing for the missing-signals query.
        /// </summary>
        private int MissingSignals;
        private int MissingMsgs;
        private IContainer components;
        private ExTreeList tlImport;
        private Label lblState;
        private ContextMenuStrip cmsTreeList;
        private ToolStripMenuItem tsmiCollapseAll;
        private ToolStripMenuItem tsmiExpandToMessages;
        private ToolStripMenuItem tsmiExpandSelected;
        private ToolStripMenuItem tsmiSelectAll;
        private ToolStripMenuItem tsmiDeselectAll;
        private ToolStripMenuItem tsmiExpandAll;
        private ToolStripMenuItem tsmiResetSuggestions;
        private ToolStripMenuItem tsmiResetAll;

        #endregion [ Private Fields ]

        #region [ Private Methods ]

        /// <summary>
        /// Clearing AcceptButton stops Enter from triggering a dialog button while cells are being
        /// edited.
        /// </summary>
        private DbcImportToCanOutDlg()
        {
            InitializeComponent();

            AcceptButton = null;
            MaximizeBox = true;
            HeaderImage = Properties.Resources.Import;
            DescriptionText = Properties.Resources.strDBCImportDesc;

            tsmiResetSuggestions.ToolTipText = Properties.Resources.strResetSuggestionTT;
            tsmiResetAll.ToolTipText = Properties.Resources.strResetAllSuggestionTT;
            tsmiExpandAll.Image = Properties.Resources.ExpandAll_16;
            tsmiExpandSelected.Image = Properties.Resources.Expand_16;
            tsmiExpandToMessages.Image = Properties.Resources.Expand_16;
            tsmiExpandAll.Image = Properties.Resources.ExpandAll_16;
            tsmiCollapseAll.Image = Properties.Resources.CollapseAll_16;
            tsmiSelectAll.Image = Properties.Resources.SelectAll_16;
            tsmiDeselectAll.Image = Properties.Resources.DeselectAll_16;
        }

        public DbcImportToCanOutDlg(CanOutChannelContainer container, DBCFile dbcFile) : this()
        {
            DbcFile = dbcFile;
            CanBus canBus = container.getParent<CanBus>();
            Platform platform = canBus.getParent<Platform>();

            HeaderImage = Properties.Resources.Import_32;
            Text = string.Format(Properties.Resources.strImportToCanOutTitle, Path.GetFileName(dbcFile.SourceFile), platform.Name, canBus.Name);

            // Available signal container
            Channels = platform?.getAvailableInputChannels(
                AvailableChannelsMode.AllButMasterDeviceChannels, false, true);

            // Find any suggestions either from the box cache or automatically by name
            Preselects = new Dictionary<string, Channel>();
            // Each stored entry names a device and a channel; it becomes a suggestion only if a
            // candidate channel matches both names. Unresolved entries are dropped, and a later
            // entry with the same signal name overwrites an earlier one.
            foreach (Box.Signal signal in ((Box)BoxElement.mBox).DBCSignals)
            {
                Channel channel = Channels.FirstOrDefault(
                    x => x.Name == signal.Channel && x.getDevice()?.Name == signal.Device) as Channel;
                if (channel != null)
                    Preselects[signal.Name] = channel;
            }
            ChannelsList = Channels.Cast<object>().ToList();
            // Uses the default comparer, so the channel objects must be comparable with each
            // other; the empty entry is inserted after sorting so it stays first.
            ChannelsList.Sort();
            ChannelsList.Insert(0, string.Empty); // empty selection

            // Order matters: columns must exist before nodes are appended with per-column values,
            // and the popup reads ChannelColumn and the column width that CreateNodes has
            // best-fitted.
            tlImport.BeginUpdate();
            tlImport.BeginUnboundLoad();
            CreateColumns();
            CreateNodes(container);
            CreateSelectionPopup();
            tlImport.FocusedNode = null; // necessary for header text etc. update
            tlImport.BeginSort();
            // Init sort order for all columns
            tlImport.Columns[0].SortOrder = tlImport.Columns[2].SortOrder = tlImport.Columns[3].SortOrder = SortOrder.Ascending;
            tlImport.EndSort();
            tlImport.EndUnboundLoad();
            tlImport.EndUpdate();
            // Runs after the nodes exist, so messages checked by suggestions are counted
            // immediately.
            UpdateLabelState();
        }

        /// <summary>
        /// colNo serves both as the visible position and as the caption index, so absolute and
        /// visible indexes coincide; only the Import and Channel columns stay editable.
        /// </summary>
        private void CreateColumns()
        {
            int colNo = 0;

            // Device
            TreeListColumn col = tlImport.Columns.Add();
            col.VisibleIndex = colNo;
            col.Caption = Columns[colNo++];
            col.OptionsColumn.AllowEdit = col.OptionsColumn.AllowFocus = false;
            col.OptionsColumn.ReadOnly = true;

            // Selection
            col = tlImport.Columns.Add();
            col.VisibleIndex = colNo;
            col.Caption = Columns[colNo++];
            col.OptionsColumn.AllowSort = true;
            var editSelection = new RepositoryItemCheckEdit();
            editSelection.CheckedChanged += Message_CheckedChanged;
            col.ColumnEdit = editSelection;

            // Message
            col = tlImport.Columns.Add();
            col.VisibleIndex = colNo;
            col.Caption = Columns[colNo++];
            col.OptionsColumn.AllowEdit = col.OptionsColumn.AllowFocus = false;
            col.OptionsColumn.ReadOnly = true;

            // Signal
            col = tlImport.Columns.Add();
            col.VisibleIndex = colNo;
            col.Caption = Columns[colNo++];
            col.OptionsColumn.AllowEdit = col.OptionsColumn.AllowFocus = false;
            col.OptionsColumn.ReadOnly = true;
            // leave Width & AutoFilLWidth to default

            // New or Existing State
            col = tlImport.Columns.Add();
            col.VisibleIndex = colNo;
            col.Caption = Columns[colNo++];
            col.OptionsColumn.AllowEdit = col.OptionsColumn.AllowFocus = false;
            col.OptionsColumn.ReadOnly = true;

            // Input channel
            col = tlImport.Columns.Add();
            col.VisibleIndex = ChannelColumn = colNo;
            col.Caption = Columns[colNo++];

        }

        private void CreateNodes(CanOutChannelContainer container)
        {
            // Raw IDs of the messages already in the target container; used to mark each DBC
            // message as existing or new.
            HashSet<uint> usedRawIDs = new HashSet<uint>(container.getDirectBoxElementList<CanMessage>().Select(x => x.getRawCANId()));

            foreach (var dev in DbcFile.Devices)
            {
                string deviceCaption = dev.Key == Vector_XXX ? Properties.Resources.strUndefined : dev.Key;
                TreeListNode devNode = tlImport.AppendNode(new object[] { deviceCaption, null, null, null, null }, null);
                foreach (DBCFile.DBCMessage msg in dev.Value)
                {
                    string state = usedRawIDs.Contains(msg.RawId) ? States[0] : States[1];
                    // Values by column: no device, Import unchecked, name with hex ID, no signal,
                    // state; the Tag must be set before signals are added because UpdatePreselect
                    // reads it from the parent.
                    var msgNode = tlImport.AppendNode(new object[] { null, false, $"{msg.Name} ({CanMessage.CanIdToHexStr(msg.RawId)})", null, state }, devNode);
                    msgNode.Tag = msg;
                    foreach (DBCFile.DBCSignal sig in msg.Signals.Values)
                    {
                        // Signal rows fill only the Signal column; their Import and Channel cells
                        // are covered by custom drawing and the Tag.
                        var sigNode = tlImport.AppendNode(new object[] { null, null, null, sig.Name ?? "" }, msgNode);
                        sigNode.Tag = new SignalNodeData(sig);
                        UpdatePreselect(sigNode);
                    }
                    // Removing messages without signals guarantees that every remaining message
                    // node has at least one signal child.
                    if (msgNode.Nodes.Count == 0) // failsafe
                        devNode.Nodes.Remove(msgNode);
                }
                if (devNode.Nodes.Count == 0) // in case none of this Dev's Msgs is left
                    tlImport.Nodes.Remove(devNode);
            }

            // Set header text
            int msgNodeCount = tlImport.Nodes.SelectMany(x => x.Nodes).SelectMany(x => x.Nodes).Count();
            int devNodeCount = tlImport.Nodes.SelectMany(x => x.Nodes).Count();
            HeaderText = string.Format(Properties.Resources.strDBCImportHdr, msgNodeCount, devNodeCount, tlImport.Nodes.Count);

            // Expand
            tlImport.ExpandAll();
            // The first best fit sizes every column to its content; all but the Channel column are
            // then fixed, so AutoWidth lets only the Channel column absorb the spare width.
            tlImport.BestFitColumns();
            tlImport.Columns.All(x =>
            {
                x.OptionsColumn.FixedWidth = (x.AbsoluteIndex != ChannelColumn);
                return true;
            });
            tlImport.OptionsView.AutoWidth = true;
            tlImport.BestFitColumns(true);
        }

        /// <summary>
        /// A single popup editor is shared by all Channel cells; Popup_Open refills its list for
        /// the focused row each time it opens, and Popup_Closed commits the edit.
        /// </summary>
        private void CreateSelectionPopup()
        {
            TreeListColumn col = tlImport.Columns[ChannelColumn];
            SearchList = new ExSearchableList();
            SearchList.ItemDoubleClicked += SearchList_ItemDoubleClicked;
            PopupContainerControl searchPanel = new PopupContainerControl();
            searchPanel.Controls.Add(SearchList);
            RepositoryItemPopupContainerEdit edit = new RepositoryItemPopupContainerEdit
            {
                PopupControl = searchPanel,
                TextEditStyle = TextEditStyles.HideTextEditor,
                PopupFormMinSize = new Size(col.Width, 300)
            };
            edit.Popup += Popup_Open;
            edit.Closed += Popup_Closed;
            tlImport.RepositoryItems.Add(edit);
            col.ColumnEdit = edit;
        }

        /// <summary>
        /// Tries the suggestion table first, with a key built from the message name and the signal.
        /// Otherwise it scans Channels for an exact name match: one match is assigned, two or more
        /// leave Channel null but set MultiChoiceText, and none leaves both null. Example: two
        /// channels named Speed give Channel = null and MultiChoiceText = "Speed".
        /// </summary>
        private void UpdatePreselect(TreeListNode signalNode)
        {
            SignalNodeData data = (SignalNodeData)signalNode.Tag;
            DBCFile.DBCMessage msg = (DBCFile.DBCMessage)signalNode.ParentNode.Tag;

            // Exact match
            if (!Preselects.TryGetValue(string.Format("{0}-{1}", msg.Name, data.Signal), out Channel channel))
            {
                // Simply the first available one with exactly the needed signal name 
                IEnumerable<BoxElement> selection = Channels.Where(x => x.Name == data.Signal.Name);
                channel = selection.Count() == 1 ? (Channel)selection.First() : null;
                data.MultiChoiceText = selection.FirstOrDefault()?.Name;
            }
            // Overwrites any earlier choice, including a manual one; the reset handlers rely on
            // this.
            data.Channel = channel;
            if (channel != null)
            {
                // Preselect message
                signalNode.ParentNode[SelectionColumn] = true;
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            // With OK disabled (nothing selected) closing goes ahead without any prompt, including
            // the unsaved-data query on Cancel.
            if (!getButton(ButtonsType.OK).Enabled)
                return;
            switch (DialogResult)
            {
                case DialogResult.OK:
                    // Groups the selected messages by raw ID; any group with more than one member
                    // is a collision.
                    IEnumerable<IGrouping<uint, TreeListNode>> dupColl = GetMsgNodes()
                        .Where(x => (bool)x[SelectionColumn])
                        .GroupBy(x => ((DBCFile.DBCMessage)x.Tag).RawId)
                        .Where(g => g.Count() > 1);
                    if (dupColl.Count() > 0)
                    {
                        StringBuilder sb = new StringBuilder();
                        // Builds a comma-separated list of the colliding IDs; the trailing comma
                        // is then removed. Closing is cancelled so the user can uncheck
                        // duplicates.
                        dupColl.All(x => { sb.Append(CanMessage.CanIdToHexStr(x.Key) + ","); return true; });
                        sb.Remove(sb.Length - 1, 1); // inner ","
                        TaskDialog.MessageBox(this, Application.ProductName, string.Empty, string.Format(Properties.Resources.strDBCImportNonUniqueIDs, sb), TaskDialogButtons.OK, SysIcons.Warning);
                        e.Cancel = true;
                    }
                    else if (MissingMsgs > 0)
                        e.Cancel = DialogResult.No == TaskDialog.MessageBox(this, Application.ProductName, string.Format(Properties.Resources.strDBCImportMissingSignals, MissingSignals, MissingMsgs), Properties.Resources.strDBCImportMissingSignalsQuery, TaskDialogButtons.YesNo, SysIcons.Question);
                    break;
                case DialogResult.Cancel:
                    // Asks only if a channel was picked in the popup; check-box changes alone do
                    // not set IsDataChanged.
                    e.Cancel = IsDataChanged && DialogResult.No == TaskDialog.MessageBox(this, Application.ProductName, string.Empty, Properties.Resources.strUnsavedDataQuery, TaskDialogButtons.YesNo, SysIcons.Question);
                    break;
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (tlImport.Nodes.Count > 0)
                tlImport.FocusedNode = tlImport.Nodes[0]; // else bug after resize the popup columns width
        }

        /// <summary>
        /// Second-level nodes of every device, i.e. all message rows.
        /// </summary>
        private IEnumerable<TreeListNode> GetMsgNodes()
        {
            return tlImport.Nodes.SelectMany(x => x.Nodes);
        }

        /// <summary>
        /// Counts checked messages and, among them, signals without a channel. Example: two checked
        /// messages, one with 3 signals of which 1 is assigned, give imported 2, MissingSignals 2,
        /// MissingMsgs 1. The total comes from the DBC file, so messages dropped for having no
        /// signals still count there.
        /// </summary>
        private void UpdateLabelState()
        {
            MissingSignals = MissingMsgs = 0;
            int imported = 0;
            foreach (var node in GetMsgNodes().Where(x => (bool)x[SelectionColumn]))
            {
                imported++;
                int signalsWithChannel = node.Nodes.Count(x => ((SignalNodeData)x.Tag).Channel != null);
                if (signalsWithChannel != node.Nodes.Count)
                {
                    MissingSignals += node.Nodes.Count - signalsWithChannel;
                    MissingMsgs++;
                }
            }
            lblState.Text = string.Format(Properties.Resources.strDBCImportSelect, imported, DbcFile.Messages.Count);
            if (MissingSignals > 0)
                lblState.Text += string.Format(Properties.Resources.strDBCImportSelectMissing, MissingSignals);
            getButton(ButtonsType.OK).Enabled = imported > 0;
        }

        /// <summary>
        /// The focused node is a signal row, because BeforeFocusNode allows Channel editing only on
        /// signal rows.
        /// </summary>
        private void Popup_Open(object sender, EventArgs e)
        {
            // Fill list box
            var node = tlImport.FocusedNode;
            SignalNodeData data = (SignalNodeData)node.Tag;
            // The search is cleared first so the whole list is filled and the current channel (or
            // the empty entry) can be selected; the ambiguous name is then applied as a filter.
            SearchList.setSearchText(null);
            SearchList.fillItemList(ChannelsList, (object)data.Channel ?? string.Empty, false);
            SearchList.setSearchText(data.MultiChoiceText); // handles preselection
        }

        private void Popup_Closed(object sender, ClosedEventArgs e)
        {
            // Commits the popup edit when the popup closes.
            tlImport.EndCurrentEdit();
        }

        private void SearchList_ItemDoubleClicked(object sender, EventArgs e)
        {
            IsDataChanged = true;
            // Picking the empty entry fails the cast and yields null, which clears the assignment.
            Channel channel = SearchList.SelectedItem as Channel;
            var node = tlImport.FocusedNode;

            ((SignalNodeData)node.Tag).Channel = channel; // null is valid
            tlImport.EndCurrentEdit();

            // Preselect message
            if (channel != null)
                node.ParentNode[SelectionColumn] = true;

            // Recounts after the parent message may have been checked.
            UpdateLabelState();
            tlImport.Focus();
        }

        /// <summary>
        /// Only one of the two editable columns is enabled per row kind; device rows allow no
        /// editing at all.
        /// </summary>
        private void TlImport_BeforeFocusNode(object sender, BeforeFocusNodeEventArgs e)
        {
            object tag = e.Node?.Tag;
            if (tag is SignalNodeData)
            {
                tlImport.Columns[SelectionColumn].OptionsColumn.AllowEdit = false;
                tlImport.Columns[ChannelColumn].OptionsColumn.AllowEdit = true;
            }
            else if (tag is DBCFile.DBCMessage)
            {
                tlImport.Columns[ChannelColumn].OptionsColumn.AllowEdit = false;
                tlImport.Columns[SelectionColumn].OptionsColumn.AllowEdit = true;
            }
            else
                tlImport.Columns[SelectionColumn].OptionsColumn.AllowEdit = tlImport.Columns[ChannelColumn].OptionsColumn.AllowEdit = false;
        }

        private void TlImport_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
        {
            try
            {
                // Cells that do not apply to the row's kind are painted with the row background,
                // hiding the check box on device and signal rows and the channel editor on
                // non-signal rows.
                if ((e.Column.AbsoluteIndex == SelectionColumn && !(e.Node.Tag is DBCFile.DBCMessage))
                    || (e.Column.AbsoluteIndex == ChannelColumn && !(e.Node.Tag is SignalNodeData)))
                {
                    e.Graphics.FillRectangle(e.Cache.GetSolidBrush(e.Node.TreeList.Appearance.Row.BackColor), e.Bounds);
                }
                else if (e.Column.AbsoluteIndex == ChannelColumn
                        && ((SignalNodeData)e.Node.Tag).Channel is Channel channel)
                {
                    // An assigned channel is drawn like a combo box item; unassigned cells fall
                    // through to the default drawing.
                    ComboBoxImage.drawSingleItem(channel, false, tlImport.Font, e.Bounds, e.Graphics, SystemBrushes.WindowText, SystemBrushes.Window);
                }
                else
                    e.DefaultDraw();
            }
            finally
            {
                // Handled is set even after DefaultDraw or an exception, so the grid never paints
                // the cell a second time.
                e.Handled = true;
            }
        }

        private void Message_CheckedChanged(object sender, EventArgs e)
        {
            var node = tlImport.FocusedNode;
            // Toggles the stored cell value of the focused message row and expands it when
            // checked, collapsing it when unchecked.
            node[SelectionColumn] = node.Expanded = !(bool)node[SelectionColumn];
            UpdateLabelState();
        }

        private void SelectDeselect_Click(object sender, EventArgs e)
        {
            // Both Select All and Deselect All use this handler; the sender decides the value, and
            // All serves only as a loop over every message row.
            bool select = sender == tsmiSelectAll;
            GetMsgNodes().All(x => { x[SelectionColumn] = select; return true; });
            UpdateLabelState();
        }

        private void ResetSuggestions_Clicked(object sender, EventArgs e)
        {
            // Both reset items clear the suggestions; Reset All also removes the box's stored
            // mappings after confirmation. Cancelling returns with the suggestions already cleared
            // and the tree unchanged.
            Preselects.Clear();
            if (sender == tsmiResetAll)
            {
                Box box = (Box)BoxElement.mBox;
                if (box.DBCSignals.Count > 0) // silent if none
                {
                    var result = TaskDialog.MessageBox(this, Application.ProductName, string.Empty, string.Format(Properties.Resources.strResetAllSuggestionQuery, box.DBCSignals.Count), TaskDialogButtons.OKCancel, SysIcons.Question);
                    if (DialogResult.OK != result)
                        return;
                    box.DBCSignals.Clear();
                    // Notifies the box that its stored mappings changed.
                    box.changedBoxElementValue(box);
                }
            }
            // Re-runs matching on every signal row, replacing manual choices; message checks are
            // left as they are.
            foreach (var node in GetMsgNodes().SelectMany(x => x.Nodes))
            {
                UpdatePreselect(node);
            }
            tlImport.Refresh();
            UpdateLabelState();
        }

        /// <summary>
        /// Collapse All collapses everything; any other sender expands devices while collapsing
        /// their messages.
        /// </summary>
        private void Collapse_Click(object sender, EventArgs e)
        {
            if (sender == tsmiCollapseAll)
                tlImport.CollapseAll();
            else
            {
                // Expand to messages
                tlImport.BeginUpdate();
                foreach (TreeListNode devNode in tlImport.Nodes)
                {
                    devNode.Expanded = true;
                    foreach (TreeListNode msgNode in devNode.Nodes)
                    {
                        msgNode.Expanded = false;
                    }
                }
                tlImport.EndUpdate();
            }
        }

        private void Expand_Click(object sender, EventArgs e)
        {
            if (sender == tsmiExpandAll)
                tlImport.ExpandAll();
            else
            {
                tlImport.BeginUpdate();
                if (sender == tsmiExpandToMessages)
                {
                    foreach (TreeListNode devNode in tlImport.Nodes)
                    {
                        devNode.Expanded = true;
                        foreach (TreeListNode msgNode in devNode.Nodes)
                        {
                            msgNode.Expanded = false;
                        }
                    }
                }
                else // selected
                {
                    // A message is expanded only if it is checked, and a device only if at least
                    // one of its messages is checked.
                    foreach (TreeListNode devNode in tlImport.Nodes)
                    {
                        bool selected = false;
                        foreach (TreeListNode msgNode in devNode.Nodes)
                        {
                            msgNode.Expanded = (bool)msgNode[SelectionColumn];
                            if (msgNode.Expanded)
                                selected = true;
                        }
                        devNode.Expanded = selected;
                    }
                }
                tlImport.EndUpdate();
            }
        }

        #endregion [ Private Methods ]

        #region [ Public Methods ]

        /// <summary>
        /// For each checked message, returns every signal paired with its chosen channel, null
        /// where none was picked; intended to be read after the dialog closes with OK.
        /// </summary>
        public IDictionary<DBCFile.DBCMessage, IEnumerable<Tuple<DBCFile.DBCSignal, Channel>>> GetMessagesToImport()
        {
            Dictionary<DBCFile.DBCMessage, IEnumerable<Tuple<DBCFile.DBCSignal, Channel>>> result = new Dictionary<DBCFile.DBCMessage, IEnumerable<Tuple<DBCFile.DBCSignal, Channel>>>();

            foreach (var msgNode in GetMsgNodes().Where(x => (bool)x[SelectionColumn]))
            {
                DBCFile.DBCMessage msg = (DBCFile.DBCMessage)msgNode.Tag;
                List<Tuple<DBCFile.DBCSignal, Channel>> sigColl = new List<Tuple<DBCFile.DBCSignal, Channel>>();
                foreach (var node in msgNode.Nodes)
                {
                    SignalNodeData data = (SignalNodeData)node.Tag;
                    sigColl.Add(new Tuple<DBCFile.DBCSignal, Channel>(data.Signal, data.Channel));
                }
                result.Add(msg, sigColl);
            }
            return result;
        }

        #endregion [ Public Methods ]

        #region [ Designer Code ]

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout and event wiring; the context-menu items share handlers that tell them apart by
        /// sender.
        /// </summary>
        private void InitializeComponent()
        {
            var tableLayoutPanel1 = new TableLayoutPanel();
            var toolStripSeparator1 = new ToolStripSeparator();
            var toolStripSeparator2 = new ToolStripSeparator();
            lblState = new Label();
            tlImport = new ExTreeList();
            components = new System.ComponentModel.Container();
            cmsTreeList = new ContextMenuStrip(components);
            tsmiExpandAll = new ToolStripMenuItem();
            tsmiExpandToMessages = new ToolStripMenuItem();
            tsmiExpandSelected = new ToolStripMenuItem();
            tsmiCollapseAll = new ToolStripMenuItem();
            tsmiSelectAll = new ToolStripMenuItem();
            tsmiDeselectAll = new ToolStripMenuItem();
            tsmiResetSuggestions = new ToolStripMenuItem();
            tsmiResetAll = new ToolStripMenuItem();
            tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)tlImport).BeginInit();
            cmsTreeList.SuspendLayout();
            SuspendLayout();
            // 
            // pnlBottom [INHERITED]
            // 
            pnlBottom.Location = new Point(0, 508);
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.AutoSize = true;
            tableLayoutPanel1.ColumnCount = 1;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            tableLayoutPanel1.Controls.Add(lblState, 0, 1);
            tableLayoutPanel1.Controls.Add(tlImport, 0, 0);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.GrowStyle = TableLayoutPanelGrowStyle.FixedSize;
            tableLayoutPanel1.Location = new Point(0, 59);
            tableLayoutPanel1.Name = "tlpMain";
            tableLayoutPanel1.Padding = new Padding(6);
            tableLayoutPanel1.RowCount = 2;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.Size = new Size(784, 449);
            tableLayoutPanel1.TabIndex = 0;
            // 
            // lblState
            // 
            lblState.AutoEllipsis = true;
            lblState.AutoSize = true;
            lblState.Dock = DockStyle.Top;
            lblState.Location = new Point(9, 430);
            lblState.Margin = new Padding(3, 8, 3, 0);
            lblState.Name = "lblState";
            lblState.Size = new Size(766, 13);
            lblState.TabIndex = 5;
            lblState.Text = "importstate...";
            lblState.TextAlign = ContentAlignment.TopRight;
            // 
            // tlImport
            // 
            tlImport.ContextMenuStrip = cmsTreeList;
            tlImport.Dock = DockStyle.Fill;
            tlImport.Location = new Point(9, 9);
            tlImport.Name = "tlImport";
            tlImport.OptionsCustomization.AllowBandMoving = false;
            tlImport.OptionsCustomization.AllowBandResizing = false;
            tlImport.OptionsCustomization.AllowColumnMoving = false;
            tlImport.OptionsCustomization.AllowQuickHideColumns = false;
            tlImport.OptionsCustomization.ShowBandsInCustomizationForm = false;
            tlImport.OptionsFilter.AllowColumnMRUFilterList = false;
            tlImport.OptionsFilter.AllowFilterEditor = false;
            tlImport.OptionsFilter.AllowMRUFilterList = false;
            tlImport.OptionsLayout.AddNewColumns = false;
            tlImport.OptionsMenu.EnableColumnMenu = false;
            tlImport.OptionsView.AnimationType = DevExpress.XtraTreeList.TreeListAnimationType.AnimateAllContent;
            tlImport.OptionsView.AutoWidth = false;
            tlImport.OptionsView.ShowBandsMode = DevExpress.Utils.DefaultBoolean.False;
            tlImport.OptionsView.ShowFilterPanelMode = DevExpress.XtraTreeList.ShowFilterPanelMode.Never;
            tlImport.OptionsView.ShowIndicator = false;
            tlImport.Size = new Size(766, 410);
            tlImport.TabIndex = 0;
            tlImport.BeforeFocusNode += TlImport_BeforeFocusNode;
            tlImport.CustomDrawNodeCell += TlImport_CustomDrawNodeCell;
            // 
            // cmsTreeList
            // 
            cmsTreeList.Items.AddRange(new ToolStripItem[] { tsmiExpandAll, tsmiExpandToMessages, tsmiExpandSelected, tsmiCollapseAll, toolStripSeparator1, tsmiSelectAll, tsmiDeselectAll, toolStripSeparator2, tsmiResetSuggestions, tsmiResetAll });
            cmsTreeList.Name = "cmsTreeList";
            cmsTreeList.Size = new Size(229, 192);
            // 
            // tsmiExpandAll
            // 
            tsmiExpandAll.Name = "tsmiExpandAll";
            tsmiExpandAll.Size = new Size(228, 22);
            tsmiExpandAll.Text = "Expand All";
            tsmiExpandAll.Click += Expand_Click;
            // 
            // tsmiExpandToMessages
            // 
            tsmiExpandToMessages.Name = "tsmiExpandToMessages";
            tsmiExpandToMessages.Size = new Size(228, 22);
            tsmiExpandToMessages.Text = "Expand to Messages";
            tsmiExpandToMessages.Click += Expand_Click;
            // 
            // tsmiExpandSelected
            // 
            tsmiExpandSelected.Name = "tsmiExpandSelected";
            tsmiExpandSelected.Size = new Size(228, 22);
            tsmiExpandSelected.Text = "Expand to selected Messages";
            tsmiExpandSelected.Click += Expand_Click;
            // 
            // tsmiCollapseAll
            // 
            tsmiCollapseAll.Name = "tsmiCollapseAll";
            tsmiCollapseAll.Size = new Size(228, 22);
            tsmiCollapseAll.Text = "Collapse All";
            tsmiCollapseAll.Click += Collapse_Click;
            // 
            // tss1
            // 
            toolStripSeparator1.Name = "tss1";
            toolStripSeparator1.Size = new Size(225, 6);
            // 
            // tsmiSelectAll
            // 
            tsmiSelectAll.Name = "tsmiSelectAll";
            tsmiSelectAll.Size = new Size(228, 22);
            tsmiSelectAll.Text = "Select All";
            tsmiSelectAll.Click += SelectDeselect_Click;
            // 
            // tsmiDeselectAll
            // 
            tsmiDeselectAll.Name = "tsmiDeselectAll";
            tsmiDeselectAll.Size = new Size(228, 22);
            tsmiDeselectAll.Text = "Deselect All";
            tsmiDeselectAll.Click += SelectDeselect_Click;
            // 
            // tss2
            // 
            toolStripSeparator2.Name = "tss2";
            toolStripSeparator2.Size = new Size(225, 6);
            // 
            // tsmiResetSuggestions
            // 
            tsmiResetSuggestions.Name = "tsmiResetSuggestions";
            tsmiResetSuggestions.Size = new Size(228, 22);
            tsmiResetSuggestions.Text = "Reset suggestions";
            tsmiResetSuggestions.Click += ResetSuggestions_Clicked;
            // 
            // tsmiResetAll
            // 
            tsmiResetAll.Name = "tsmiResetAll";
            tsmiResetAll.Size = new Size(228, 22);
            tsmiResetAll.Text = "Reset all suggestions";
            tsmiResetAll.Click += ResetSuggestions_Clicked;
            // 
            // DbcImportToCanOutDlg
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(784, 561);
            Controls.Add(tableLayoutPanel1);
            MinimumSize = new Size(800, 600);
            Name = "DbcImportToCanOutDlg";
            Controls.SetChildIndex(pnlTop, 0);
            Controls.SetChildIndex(pnlBottom, 0);
            Controls.SetChildIndex(tableLayoutPanel1, 0);
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)tlImport).EndInit();
            cmsTreeList.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion [ Designer Code ]
    }
}
