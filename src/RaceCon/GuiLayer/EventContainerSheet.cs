/*
 * Shows the events directly under an event container in a virtual-mode grid with Active, Name,
 * Description and Trigger Channel columns, and keeps that grid in step with the model and the
 * shared selection. ElementUpdate does not touch the grid; it only sets two flags, and onIdle acts
 * on them. A filter update rebuilds displayedEvts (visible events, minus header filters, sorted by
 * EventComparer) and resets the row count. An invalidate only repaints. CellValueNeeded then reads
 * rows from displayedEvts by index. User actions go through dialogs, the container's delete
 * handler or CmdStack commands rather than editing the grid directly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GardeVik;
using GardeVik.Win32;
using RaceCon.Common;
using RaceCon.GuiLayer.DocView;
using RaceCon.Model;
using RaceCon.Model.Devices.Events;
using RaceCon.Model.Signals;
using App.Properties;

namespace RaceCon.GuiLayer
{
    sealed class EventContainerSheet : BaseSheet
    {
        #region EventComparer class
        /// <summary>
        /// Orders events by the column held in sortIndex and keeps the grid's header sort glyphs in
        /// step with that column and direction.
        /// </summary>
        sealed class EventComparer : IComparer<Event>
        {
            private readonly DataGridView dataGridView;
            public EventComparer(DataGridView dataGridView)
            {
                this.dataGridView = dataGridView;
                // sortIndex is still 0 here, so the Active column starts with the ascending glyph;
                // Compare has no case for that column, so this first sort is effectively by name.
                dataGridView.Columns[sortIndex].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
            }

            int sortIndex;
            bool isDescending;

            /// <summary>
            /// Compares by the sort column and breaks ties by name. For Channel, an event without a
            /// linked channel sorts before one with a channel. For example, nothing versus "Ch2"
            /// gives -1, and "Ch2" versus "Ch10" orders logically, so Ch2 comes first.
            /// </summary>
            public int Compare(Event x, Event y)
            {
                var comparison = 0;

                var col = (Columns)sortIndex;
                switch (col)
                {
                    case Columns.Name: comparison = Interop.StrCmpLogicalW(x.Name, y.Name); break;
                    case Columns.Description: comparison = Interop.StrCmpLogicalW(x.Description, y.Description); break;
                    case Columns.Channel:
                        var xChannel = x.getRefElement<Channel>();
                        var yChannel = y.getRefElement<Channel>();
                        if (xChannel != null)
                            comparison = yChannel != null ? Interop.StrCmpLogicalW(xChannel.Name, yChannel.Name) : +1;
                        else comparison = yChannel != null ? -1 : 0;
                        break;
                }

                if (col != Columns.Name && comparison == 0)
                    comparison = Interop.StrCmpLogicalW(x.Name, y.Name);

                // Descending flips the sign, collapsing any result to -1, 0 or +1, so the name
                // tie-break is reversed as well.
                if (isDescending)
                    comparison = comparison < 0 ? 1 : comparison > 0 ? -1 : 0;

                return comparison;
            }

            /// <summary>
            /// Clicking the current column again only toggles direction. A new column clears the
            /// old glyph and always starts ascending.
            /// </summary>
            public void SetSortIndex(int index)
            {
                var hdr = dataGridView.Columns[sortIndex].HeaderCell;
                if (sortIndex == index)
                {
                    isDescending = !isDescending;
                    hdr.SortGlyphDirection = isDescending ? SortOrder.Descending : SortOrder.Ascending;
                    return;
                }
                hdr.SortGlyphDirection = SortOrder.None;
                isDescending = false;
                sortIndex = index;
                hdr = dataGridView.Columns[sortIndex].HeaderCell;
                hdr.SortGlyphDirection = SortOrder.Ascending;
            }
        }
        #endregion

        /// <summary>
        /// One comparer for the sheet's lifetime, so the chosen sort survives every filter rebuild.
        /// </summary>
        private readonly EventComparer Comparer;
        private enum Columns { State, Name, Description, Channel }

        /// <summary>
        /// All events the project view may show, before header filters; filled by
        /// DgvEvents_FilterUpdate and used as the source for the filter drop-down values.
        /// </summary>
        private List<Event> Evts;
        /// <summary>
        /// The rows as displayed, in order: row index N is displayedEvts[N], which CellValueNeeded
        /// and every selection helper rely on.
        /// </summary>
        private readonly List<Event> displayedEvts = new List<Event>();

        private IContainer components;
        private HeaderPanel pnlHeader;
        private MSRVirtualDataGridView dgvEvents;
        private MSRToolStrip tsMain;
        private ToolStripButton tsbAdd;
        private ToolStripButton tsbEdit;
        private ToolStripButton tsbDelete;
        private DynamicContextMenuStrip cmsEvent;

        public EventContainerSheet(BaseView view, EventContainer eventContainer) : base(view, eventContainer)
        {
            InitializeComponent();
            // Must follow InitializeComponent, because the comparer reads the grid's columns to
            // set the first glyph.
            Comparer = new EventComparer(dgvEvents);

            tsbAdd.Image = Resources.event_action_add;
            tsbEdit.Image = Resources.event_action_edit;
            tsbDelete.Image = Resources.event_action_del;

            RenderManager.Instance.ApplyFlatRenderer(tsMain, true);
            pnlHeader.LabelText = String.Format(Resources.strDeviceEventContainer, BoxElement.getDevice());

            // Double-clicking a cell runs the same checks as the Edit button.
            dgvEvents.CellMouseDoubleClick += tsbEdit_Click;
            mForceFilterUpdate = true;

            // With mForceFilterUpdate set, this fills the grid at construction instead of waiting
            // for the first idle tick.
            onIdle(0);
        }

        /// <summary>
        /// Null when the sheet's element is not an EventContainer.
        /// </summary>
        EventContainer eventContainer { get { return BoxElement as EventContainer; } }

        public override void AddExcelContentToClipboard()
        {
            // Takes the text form of the selected cells; ClipboardCopyMode makes it include header
            // text.
            AddToClipboard(dgvEvents.GetClipboardContent()?.GetData(DataFormats.Text) as string);
        }

        /// <summary>
        /// Returns early on its own notifications, so a selection this sheet pushed is not applied
        /// back to it. Only events that belong to this container and are currently displayed are
        /// selected; anything else clears the grid selection.
        /// </summary>
        public override void ElementSelect(object sender, BoxElementSet boxElementSet, SelectionChangeMode selectionChangeMode)
        {
            if (sender == this)
                return;

            // Are we interested?
            var selectedEvts = boxElementSet
                .Keys
                .OfType<Event>()
                .Where(x => x.Parent == BoxElement && displayedEvts.IndexOf(x) >= 0)
                .ToList();
            if (selectedEvts.Count == 0)
            {
                dgvEvents.ClearSelection();
                return;
            }

            // Yup
            dgvEvents.setSelectedItems(displayedEvts, selectedEvts);
            base.ElementSelect(sender, boxElementSet, selectionChangeMode);
        }

        public override void ElementUpdate(BoxElement boxElement, BoxElementAction action)
        {
            base.ElementUpdate(boxElement, action);

            // Any channel change repaints, because channel names are shown in the Trigger Channel
            // column.
            if (boxElement is Channel)
            {
                mForceInvalidate = true;
                return;
            }
            // An edit of the container itself only refreshes the header label, which shows the
            // container's device.
            if (BoxElement == boxElement && action == BoxElementAction.EDITED)
            {
                pnlHeader.LabelText = String.Format(Resources.strDeviceEventContainer, BoxElement.getDevice());
                return;
            }

            if (boxElement == BoxElement || boxElement.isChild(BoxElement))
            {
                // Structural changes need a full rebuild of displayedEvts, while edits and resorts
                // only need the visible cells repainted.
                switch (action)
                {
                    case BoxElementAction.INSERTED:
                    case BoxElementAction.DELETED:
                    case BoxElementAction.MOVED:
                    case BoxElementAction.REPLACED:
                        mForceFilterUpdate = true;
                        break;
                    case BoxElementAction.EDITED:
                    case BoxElementAction.RESORTED:
                        mForceInvalidate = true;
                        break;
                }
            }
        }

        private bool mForceFilterUpdate;
        private bool mForceInvalidate;
        public override void onIdle(uint idleCounter)
        {
            base.onIdle(idleCounter);

            // A filter update clears both flags because rebuilding the rows already repaints them.
            // Protection is refreshed either way, since selection or event state may have changed.
            if (mForceFilterUpdate)
            {
                mForceInvalidate = mForceFilterUpdate = false;
                DgvEvents_FilterUpdate(this, EventArgs.Empty);
                UpdateProtection();
                return;
            }
            if (mForceInvalidate)
            {
                mForceInvalidate = false;
                dgvEvents.Invalidate();
                UpdateProtection();
            }
        }

        private void tsbAdd_Click(object sender, EventArgs e)
        {
            // The dialog works on the controller's pending changes. Cancel leaves the model
            // untouched, and OK pushes the whole change set as one undoable command.
            var ctrl = EventController.MakeControllerForAddingNewEvent(BoxElement);
            using (var dlg = new EventDlg(ctrl))
            {
                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return;
            }
            CmdStack.add(new CmdActionList(ctrl.GetChangeSet(), String.Format(Resources.strEventContainerAddedEvent, ctrl.Name)));
        }

        private void tsbEdit_Click(object sender, EventArgs e)
        {
            // Is current selection applicable: single selection
            IList<Event> currEvts = dgvEvents.getSelectedItems(displayedEvts, out int idx);
            // Only a single, unprotected event whose data is visible can be edited, the same
            // condition UpdateProtection uses for the Edit button.
            if (currEvts == null || currEvts.Count != 1)
                return; // Nothing to edit
            var currEvt = currEvts.First();
            if (currEvt == null || currEvt.IsProtected(false) || !currEvt.isDataVisible(true))
                return; // Nothing to edit

            // Call edit of element
            currEvt.RequestEditing(this);
        }

        private bool DeleteEvents()
        {
            // Returns false only when the grid reports no selection. The selection is pushed to
            // the box first, because the container's delete handler acts on the box's current
            // selection.
            var selection = dgvEvents.getSelectedItems(displayedEvts, out var _)?.Cast<BoxElement>();
            if (selection == null)
                return false;

            BoxElement.mBox.selectedBoxElementSet(this, new BoxElementSet(selection.ToArray()));
            BoxElement.menuHandlerDelete(this, EventArgs.Empty);
            return true;
        }

        private void tsbDelete_Click(object sender, EventArgs e)
        {
            DeleteEvents();
        }

        private void ProcessMenuHandlerCut(object sender, EventArgs args)
        {
            ClipboardData.processMenuHandlerCut(sender, args);
        }

        private void CmsEvent_Opening(object sender, CancelEventArgs e)
        {
            // With nothing selected the menu is not shown. Otherwise it is rebuilt on every
            // opening from the first selected event's items, plus an Add entry disabled at the
            // event limit.
            var selEvts = dgvEvents.getSelectedItems(displayedEvts, out var _);
            if (selEvts == null)
            {
                e.Cancel = true;
                return;
            }

            cmsEvent.SuspendLayout();
            cmsEvent.Items.Clear();

            cmsEvent.Items.Add(new ToolStripMenuItem(Resources.strEventContainerAddEvent, Resources.event_action_add, tsbAdd_Click) { Enabled = !eventContainer.EventCountLimitReached() });
            cmsEvent.Items.AddRange(selEvts.First().getCMItems(RibbonPageType.SystemConfig).ToArray());

            // Routes the menu's cut and copy items to this sheet's handlers, so copy places the
            // grid text on the clipboard.
            replaceCutCopyHandlerToSupportCopyToExcel(cmsEvent, ProcessMenuHandlerCut, DgvEvents_ProcessCopyToClipboard);

            if (selEvts.Count > 1)
            {
                // Walks backwards so RemoveAt does not shift items not yet checked. With several
                // events selected, only items whose text is copy, cut, delete, export or paste are
                // kept.
                for (var i = cmsEvent.Items.Count - 1; i >= 0; i--)
                {
                    var item = cmsEvent.Items[i];
                    var text = item.Text;
                    if (!(text.Equals(Resources.strMenuCopy)
                        || text.Equals(Resources.strMenuCut)
                        || text.Equals(Resources.strMenuDelete)
                        || text.Equals(Resources.strMenuExport)
                        || text.Equals(Resources.strMenuPaste)))

                        cmsEvent.Items.RemoveAt(i);
                }
            }
            cmsEvent.removeDuplicateSeparators();
            cmsEvent.ResumeLayout();
        }

        private void DgvEvents_SelectionChanged(object sender, EventArgs e)
        {
            var firstSelIdx = dgvEvents.Rows.GetFirstRow(DataGridViewElementStates.Selected);
            // Protection is refreshed on every change. The selection is only pushed to the box
            // when the grid is visible and focused, so selections set from code, for example in
            // ElementSelect, are not echoed back.
            UpdateProtection();
            if (firstSelIdx < 0 || !Visible || !dgvEvents.Focused)
                return;

            var selEvts = dgvEvents.getSelectedItems(displayedEvts, out var _);
            BoxElement.mBox.selectedBoxElementSet(this, new BoxElementSet(selEvts.ToArray()));
        }

        private void DgvEvents_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            // Guards against the grid asking for a row before displayedEvts and RowCount match
            // again.
            if (e.RowIndex < 0 || e.RowIndex >= dgvEvents.RowCount || e.RowIndex >= displayedEvts.Count)
                return;

            var evt = displayedEvts[e.RowIndex];
            var visible = evt.isDataVisible(false);
            // When an event's data is hidden, every column except Active is blank and its checkbox
            // is disabled.
            if (e.ColumnIndex > 0 && !visible)
            {
                e.Value = string.Empty;
                return;
            }

            var protect = evt.IsProtected(true) || !visible;

            var color = evt.GetForegroundColor(true);
            // Sets the row's colour while supplying its values, so colour changes show up on the
            // next repaint.
            dgvEvents.Rows[e.RowIndex].DefaultCellStyle.ForeColor = color;
            switch ((Columns)e.ColumnIndex)
            {
                case Columns.State:
                    e.Value = evt.Active;
                    ((DataGridViewDisableCheckBoxCell)dgvEvents.Rows[e.RowIndex].Cells[0]).Enabled = !protect;
                    break;
                case Columns.Name: e.Value = evt.Name; break;
                case Columns.Description: e.Value = visible ? evt.Description : string.Empty; break;
                case Columns.Channel: e.Value = visible ? evt.getRefElement<Channel>()?.Name ?? Resources.strNotLinked : string.Empty; break;
            }


        }

        private void DgvEvents_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                // Space toggles Active and Delete removes rows; a key is marked handled only when
                // something was done.
                case Keys.Space: if (SwitchActive()) e.Handled = true; break;
                case Keys.Delete: if (DeleteEvents()) e.Handled = true; break;
            }
        }

        private void DgvEvents_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            tsbEdit_Click(sender, EventArgs.Empty);
        }

        private void DgvEvents_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            var col = dgvEvents.Columns[e.ColumnIndex];
            // Ignores empty grids, non-left clicks and clicks in a square at the header's right
            // edge, as wide as the header is tall, which is left to the header cell.
            if (displayedEvts.Count <= 0 || e.Button != MouseButtons.Left || e.X > (col.Width - col.HeaderCell.Size.Height))
                return;

            var selEvts = dgvEvents.getSelectedItems(displayedEvts, out int firstSelIdx);
            Comparer.SetSortIndex(e.ColumnIndex);
            displayedEvts.Sort(Comparer);

            // SelectionChanged is detached while the previous selection is restored on the
            // re-sorted rows, so the reordering is not reported to the box.
            dgvEvents.SelectionChanged -= DgvEvents_SelectionChanged;
            dgvEvents.setSelectedItems(displayedEvts, selEvts, firstSelIdx);
            dgvEvents.Refresh();
            dgvEvents.SelectionChanged += DgvEvents_SelectionChanged;
        }

        private void DgvEvents_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Ends the checkbox edit at once, so the change does not wait until the current cell
            // is left.
            if (dgvEvents.CurrentCell is DataGridViewCheckBoxCell && dgvEvents.IsCurrentCellInEditMode)
                dgvEvents.EndEdit();
        }

        private void DgvEvents_FilterUpdate(object sender, EventArgs e)
        {
            // The header filters are applied to a copy, so Evts keeps every visible event for the
            // filter drop-downs.
            Evts = BoxElement.removeInvisibleObjectsForGUI(VisibilityType.ProjectView, BoxElement.getDirectBoxElementList<Event>());
            var filteredEvents = new List<Event>(Evts);
            for (int i = 0; i < dgvEvents.Columns.Count; ++i)
            {
                // Only filter columns with a Tag set are applied. col.Index is the column's own
                // index, not its display position, so reordered columns still map to the Columns
                // enum.
                if (!(dgvEvents.Columns[i] is FilteredTextBoxColumn col) || col.Tag == null)
                    continue;

                for (int j = filteredEvents.Count - 1; j >= 0; --j)
                {
                    var evt = filteredEvents[j];
                    switch ((Columns)col.Index)
                    {
                        // Name and Description share the removal. A null description or a missing
                        // channel is filtered as an empty string, the same value
                        // DgvEvents_GetFilterContents offers.
                        case Columns.Name when col.isFiltered(evt.Name):
                        case Columns.Description when col.isFiltered(evt.Description ?? string.Empty):
                            filteredEvents.RemoveAt(j);
                            break;
                        case Columns.Channel when col.isFiltered((evt.getRefElement<Channel>())?.Name ?? string.Empty):
                            filteredEvents.RemoveAt(j);
                            break;
                    }
                }
            }

            displayedEvts.Clear();
            displayedEvts.AddRange(filteredEvents);
            displayedEvts.Sort(Comparer);

            // Clearing first makes the virtual grid drop every cached row before the new count is
            // set.
            dgvEvents.Rows.Clear();
            dgvEvents.RowCount = displayedEvts.Count;
        }

        private void DgvEvents_GetFilterContents(object sender, MSRVirtualDataGridView.FilterContentEventArgs e)
        {
            // Values are keyed by themselves, so duplicates appear once. They come from all
            // visible events, not the filtered rows, so values already filtered out can still be
            // picked.
            foreach (var evt in Evts)
            {
                switch ((Columns)e.ColIndex)
                {
                    case Columns.Name:
                        e.FilterContents[evt.Name] = evt.Name;
                        break;
                    case Columns.Description:
                        var desc = evt.Description ?? string.Empty;
                        e.FilterContents[desc] = desc;
                        break;
                    case Columns.Channel:
                        var channelName = (evt.getRefElement<Channel>())?.Name ?? string.Empty;
                        e.FilterContents[channelName] = channelName;
                        break;
                }
            }
        }

        private void DgvEvents_ProcessCopyToClipboard(object sender, EventArgs args)
        {
            AddExcelContentToClipboard();
        }

        private void UpdateProtection()
        {
            // A protected container disables the whole grid and all three toolbar buttons; Add is
            // also disabled at the event limit.
            bool protect = eventContainer.IsProtected();
            dgvEvents.Enabled = !protect;

            tsbAdd.Enabled = !(protect || eventContainer.EventCountLimitReached());

            var selEvts = dgvEvents.getSelectedItems(displayedEvts, out var _);
            var curEvt = selEvts?.FirstOrDefault();
            tsbEdit.Enabled = selEvts != null && selEvts.Count == 1 && !curEvt.IsProtected() && curEvt.isDataVisible(true);
            // Delete is enabled when at least one selected event is unprotected.
            tsbDelete.Enabled = selEvts?.Any(x => !x.IsProtected()) ?? false;
        }

        private bool SwitchActive()
        {
            // Only unprotected events with visible data are toggled; returns false when none
            // qualify.
            var selEvts = dgvEvents.getSelectedItems(displayedEvts, out var _)?
                .Where(x => !x.IsProtected() && x.isDataVisible(true));
            if (selEvts == null || !selEvts.Any())
                return false;

            var currEvt = selEvts.First();
            // The first eligible event sets the target state. If three events are eligible and the
            // first is inactive while the others are active and inactive, the target is active and
            // only the first and third get commands.
            var switchedActiveState = !currEvt.Active;
            var cmdLst = new List<ICmd>();

            if (selEvts.Count() < 2)
                cmdLst.Add(new CmdValueChanged(currEvt, "Active", currEvt.Active, switchedActiveState));
            else
            {
                foreach (var evt in selEvts)
                {
                    if (evt.Active == switchedActiveState)
                        continue;
                    cmdLst.Add(new CmdValueChanged(evt, "Active", evt.Active, switchedActiveState));
                }
            }

            // The first event always differs from the target, so cmdLst is never empty. Several
            // changes go into one command list, so a single undo reverts them together.
            if (cmdLst.Count > 1)
                CmdStack.add(new CmdActionList(cmdLst, "Changed active state of events"));
            else
                CmdStack.add(cmdLst[0]);

            // Repaints the Active column at once; the command changes the model, not the grid.
            dgvEvents.InvalidateColumn(0);
            return true;
        }

        private void DgvEvents_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Row -1 is the header, so only clicks on a data row's checkbox toggle the state.
            if (e.RowIndex > -1 && e.ColumnIndex == 0)
                SwitchActive();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: the header panel holds a two-row table with the toolbar on top and
        /// the grid filling the rest. The grid columns are added in the order of the Columns enum,
        /// which every index-to-enum cast in the sheet relies on. The grid runs in virtual mode, so
        /// its cells are filled by CellValueNeeded.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            dgvEvents = new MSRVirtualDataGridView();
            cmsEvent = new DynamicContextMenuStrip(components);
            tsMain = new MSRToolStrip();
            tsbAdd = new ToolStripButton();
            tsbEdit = new ToolStripButton();
            tsbDelete = new ToolStripButton();
            pnlHeader = new HeaderPanel();
            var tblLayout = new TableLayoutPanel();
            var clmActive = new DataGridViewDisableCheckBoxColumn();
            var colName = new FilteredTextBoxColumn();
            var colDesc = new FilteredTextBoxColumn();
            var clmChannel = new FilteredTextBoxColumn();
            tblLayout.SuspendLayout();
            ((ISupportInitialize)dgvEvents).BeginInit();
            tsMain.SuspendLayout();
            pnlHeader.SuspendLayout();
            SuspendLayout();
            // 
            // tblLayout
            // 
            tblLayout.ColumnCount = 1;
            tblLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tblLayout.Controls.Add(dgvEvents, 0, 1);
            tblLayout.Controls.Add(tsMain, 0, 0);
            tblLayout.Dock = DockStyle.Fill;
            tblLayout.Location = new Point(0, 20);
            tblLayout.Name = "tblLayout";
            tblLayout.RowCount = 2;
            tblLayout.RowStyles.Add(new RowStyle());
            tblLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tblLayout.Size = new Size(830, 466);
            tblLayout.TabIndex = 0;
            // 
            // dgvEvents
            // 
            dgvEvents.AllowUserToAddRows = false;
            dgvEvents.AllowUserToDeleteRows = false;
            dgvEvents.AllowUserToOrderColumns = true;
            dgvEvents.AllowUserToResizeRows = false;
            dgvEvents.BackgroundColor = SystemColors.Window;
            dgvEvents.BorderStyle = BorderStyle.None;
            dgvEvents.CellBorderStyle = DataGridViewCellBorderStyle.None;
            dgvEvents.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
            dgvEvents.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dgvEvents.Columns.AddRange(new DataGridViewColumn[] { clmActive, colName, colDesc, clmChannel });
            dgvEvents.ContextMenuStrip = cmsEvent;
            dgvEvents.Dock = DockStyle.Fill;
            dgvEvents.EditMode = DataGridViewEditMode.EditProgrammatically;
            dgvEvents.EnableHeadersVisualStyles = false;
            dgvEvents.Location = new Point(3, 28);
            dgvEvents.Name = "dgvEvents";
            dgvEvents.RowHeadersVisible = false;
            dgvEvents.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dgvEvents.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvEvents.ShowCellErrors = false;
            dgvEvents.ShowEditingIcon = false;
            dgvEvents.ShowRowErrors = false;
            dgvEvents.Size = new Size(824, 435);
            dgvEvents.TabIndex = 1;
            dgvEvents.VirtualMode = true;
            dgvEvents.GetFilterContents += DgvEvents_GetFilterContents;
            dgvEvents.FilterUpdate += DgvEvents_FilterUpdate;
            dgvEvents.CellContentClick += DgvEvents_CellContentClick;
            dgvEvents.CellValueNeeded += DgvEvents_CellValueNeeded;
            dgvEvents.ColumnHeaderMouseClick += DgvEvents_ColumnHeaderMouseClick;
            dgvEvents.CurrentCellDirtyStateChanged += DgvEvents_CurrentCellDirtyStateChanged;
            dgvEvents.SelectionChanged += DgvEvents_SelectionChanged;
            dgvEvents.KeyDown += DgvEvents_KeyDown;
            // 
            // clmActive
            // 
            clmActive.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            clmActive.FillWeight = 1F;
            clmActive.FlatStyle = FlatStyle.System;
            clmActive.HeaderText = "Active";
            clmActive.MinimumWidth = 60;
            clmActive.Name = "clmActive";
            clmActive.Resizable = DataGridViewTriState.False;
            clmActive.SortMode = DataGridViewColumnSortMode.Programmatic;
            // 
            // colName
            // 
            colName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            colName.DefaultHeaderCellType = typeof(FilteredHeaderCell);
            colName.FillWeight = 35F;
            colName.HeaderText = "Name";
            colName.MinimumWidth = 160;
            colName.Name = "colName";
            colName.Resizable = DataGridViewTriState.True;
            colName.SortMode = DataGridViewColumnSortMode.Programmatic;
            // 
            // colDesc
            // 
            colDesc.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            colDesc.DefaultHeaderCellType = typeof(FilteredHeaderCell);
            colDesc.FillWeight = 34F;
            colDesc.HeaderText = "Description";
            colDesc.MinimumWidth = 20;
            colDesc.Name = "colDesc";
            colDesc.Resizable = DataGridViewTriState.True;
            colDesc.SortMode = DataGridViewColumnSortMode.Programmatic;
            // 
            // clmChannel
            // 
            clmChannel.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            clmChannel.DefaultHeaderCellType = typeof(FilteredHeaderCell);
            clmChannel.FillWeight = 30F;
            clmChannel.HeaderText = "Trigger Channel";
            clmChannel.MinimumWidth = 20;
            clmChannel.Name = "clmChannel";
            clmChannel.Resizable = DataGridViewTriState.True;
            clmChannel.SortMode = DataGridViewColumnSortMode.Programmatic;
            // 
            // cmsEvent
            // 
            cmsEvent.Name = "cmsMathSource";
            cmsEvent.Size = new Size(61, 4);
            cmsEvent.Opening += CmsEvent_Opening;
            // 
            // tsMain
            // 
            tsMain.GripStyle = ToolStripGripStyle.Hidden;
            tsMain.Items.AddRange(new ToolStripItem[] { tsbAdd, tsbEdit, tsbDelete });
            tsMain.Location = new Point(0, 0);
            tsMain.Name = "tsMain";
            tsMain.Size = new Size(830, 25);
            tsMain.Stretch = true;
            tsMain.TabIndex = 0;
            tsMain.Text = "toolStrip1";
            // 
            // tsbAdd
            // 
            tsbAdd.ImageTransparentColor = Color.Magenta;
            tsbAdd.Name = "tsbAdd";
            tsbAdd.Size = new Size(74, 22);
            tsbAdd.Text = "Add Event...";
            tsbAdd.ToolTipText = "Add a new Event";
            tsbAdd.Click += tsbAdd_Click;
            // 
            // tsbEdit
            // 
            tsbEdit.ImageTransparentColor = Color.Magenta;
            tsbEdit.Name = "tsbEdit";
            tsbEdit.Size = new Size(72, 22);
            tsbEdit.Text = "Edit Event...";
            tsbEdit.ToolTipText = "Edit the selected Event";
            tsbEdit.Click += tsbEdit_Click;
            // 
            // tsbDelete
            // 
            tsbDelete.ImageTransparentColor = Color.Magenta;
            tsbDelete.Name = "tsbDelete";
            tsbDelete.Size = new Size(81, 22);
            tsbDelete.Text = "Delete Events";
            tsbDelete.ToolTipText = "Delete the selected Events";
            tsbDelete.Click += tsbDelete_Click;
            // 
            // pnlHeader
            // 
            pnlHeader.Controls.Add(tblLayout);
            pnlHeader.Dock = DockStyle.Fill;
            pnlHeader.Location = new Point(0, 0);
            pnlHeader.Name = "pnlHeader";
            pnlHeader.Size = new Size(830, 486);
            pnlHeader.TabIndex = 0;
            // 
            // EventContainerSheet
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = SystemColors.Control;
            Controls.Add(pnlHeader);
            Name = "EventContainerSheet";
            Size = new Size(830, 486);
            tblLayout.ResumeLayout(false);
            tblLayout.PerformLayout();
            ((ISupportInitialize)dgvEvents).EndInit();
            tsMain.ResumeLayout(false);
            tsMain.PerformLayout();
            pnlHeader.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
