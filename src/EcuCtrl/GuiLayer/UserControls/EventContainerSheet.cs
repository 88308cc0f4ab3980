/*
 * Shows the events of one event container in a virtual grid with a toolbar and context menu, and
 * turns user actions into model changes. DgvEventsFilterUpdate rebuilds the rows: it takes the
 * container's visible events into sources, drops those rejected by column filters, sorts the rest
 * with EventComparer into displayedSources, and restores selection and scroll position. The grid
 * then pulls each cell from displayedSources by row index. Selection flows both ways: grid
 * selection is published to the model, and ElementSelect applies model selection back, ignoring
 * calls this sheet sent itself. Adds and Active toggles go through CmdStack, deletes go through
 * the container's handler, and ElementUpdate refreshes the list when child events change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TorleTo.GuiLayer;
using GardeVik;
using GardeVik.Win32;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.GuiLayer.Ribbon;
using RaceCon.Licensing;
using RaceCon.Model;
using RaceCon.Model.Devices.Events;
using RaceCon.Model.Signals;
using BaseTabSheet = RaceCon.GuiLayer.DocView.BaseTabSheet;

namespace EcuCtrl.GuiLayer.UserControls;

/// <summary>
/// Sheet for one EventContainer, the BoxElement handed to the base class.
/// </summary>
public sealed class EventContainerSheet : MeasurementBaseSheet
{
    #region Member variables

    /// <summary>
    /// Holds the current sort column and direction; it is shared by header clicks and every list
    /// rebuild, so a rebuild keeps the last chosen order.
    /// </summary>
    private readonly EventComparer eventComparer;
    /// <summary>
    /// All events of the container that are not hidden for the GUI, before column filters are
    /// applied; it stays null until the first filter update and feeds the filter value lists.
    /// </summary>
    private List<Event> sources;
    /// <summary>
    /// Rows as shown, in display order: grid row index N is displayedSources[N], which every cell,
    /// selection and menu lookup relies on.
    /// </summary>
    private readonly List<Event> displayedSources = new List<Event>();

    private System.ComponentModel.IContainer components;
    private HeaderPanel pnlHeader;
    private MSRVirtualDataGridView dgvEvents;
    private MSRToolStrip tsMain;
    private ToolStripButton tsbAddEvent;
    private ToolStripButton tsbEditEvent;
    private ToolStripButton tsbDeleteEvent;
    private TableLayoutPanel tblLayout;
    private DynamicContextMenuStrip cmsEvent;
    private DataGridViewDisableCheckBoxColumn clmActive;
    private FilteredTextBoxColumn colName;
    private FilteredTextBoxColumn colDescription;
    private FilteredTextBoxColumn clmTriggerChannel;

    #endregion

    #region Properties

    /// <summary>
    /// Null if the BoxElement given to the base is not an EventContainer.
    /// </summary>
    private EventContainer eventContainer => BoxElement as EventContainer;

    #endregion

    #region Building/ Destruction

    public EventContainerSheet(BaseView view, EventContainer eventContainer)
        : base(view, eventContainer)
    {
        // initialize view
        InitializeComponent();

        // comparer initialisieren
        eventComparer = new EventComparer(dgvEvents);

        // set images
        tsbAddEvent.Image = App.Properties.Resources.event_action_add;
        tsbEditEvent.Image = App.Properties.Resources.event_action_edit;
        tsbDeleteEvent.Image = App.Properties.Resources.event_action_del;

        RenderManager.Instance.ApplyFlatRenderer(tsMain, true);
    }

    private EventContainerSheet()
    {
        // comparer initialisieren
        eventComparer = new EventComparer(dgvEvents);
    }

    #endregion

    #region View update methods

    public override void AddExcelContentToClipboard()
    {
        // GetClipboardContent yields null when nothing is selected, and the null-conditional then
        // passes null on to AddToClipboard; with the grid's copy mode, the text includes the
        // header row.
        AddToClipboard(dgvEvents.GetClipboardContent()?.GetData(DataFormats.Text) as string);
    }

    public override void ElementSelect(object sender, BoxElementSet boxElementSet, SelectionChangeMode selectionChangeMode)
    {
        // Selections this sheet published itself come back here; returning early stops them from
        // being re-applied and looping.
        if (sender == this) return;

        var selectedData = new List<Event>();
        foreach (var pair in boxElementSet)
        {
            // Only events currently shown as rows can be highlighted; filtered-out or foreign
            // elements are skipped.
            if (pair.Key is Event e && displayedSources.IndexOf(e) is not -1)
                selectedData.Add(e);
        }

        // highlight the data
        dgvEvents.setSelectedItems(displayedSources, selectedData, 0);

        base.ElementSelect(sender, boxElementSet, selectionChangeMode);
    }

    public override void ElementUpdate(BoxElement boxElement, BoxElementAction action)
    {
        base.ElementUpdate(boxElement, action);

        // Any listed change to an event inside this container rebuilds the rows, so new, deleted,
        // renamed or filtered-out events show at once.
        if (boxElement is Event && boxElement.isChild(eventContainer) &&
            action is BoxElementAction.New or BoxElementAction.Deleted or BoxElementAction.Renamed or BoxElementAction.Changed
                   or BoxElementAction.Protected or BoxElementAction.Unprotected)
            DgvEventsFilterUpdate(this, EventArgs.Empty);

        // Protection changes on the container itself, or on an element related to it through
        // isChild, re-evaluate which buttons and grid stay enabled.
        if (Equals(eventContainer, boxElement) || eventContainer.isChild(boxElement))
        {
            switch (action)
            {
                case BoxElementAction.Protected:
                case BoxElementAction.Unprotected:
                    UpdateUiOnProtectionAndVisibleState(eventContainer.IsProtected());

                    break;
            }
        }
    }

    #endregion

    #region Event handler (ui action responses)

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);

        pnlHeader.HeaderImage = BoxElement.getImageSmall3D();
        pnlHeader.LabelText = string.Format(App.Properties.Resources.strDeviceEventContainer, BoxElement.getDevice());

        // Button state is set before the list is filled; the selection-dependent parts are set
        // again by later selection changes.
        UpdateUiOnProtectionAndVisibleState(eventContainer.IsProtected());
        DgvEventsFilterUpdate(this, EventArgs.Empty);

        // Starts with no row selected, so the toolbar's edit and delete actions begin disabled
        // until the user picks a row.
        dgvEvents.ClearSelection();
    }

    private void TsbAddEntryClick(object sender, EventArgs e)
    {
        // The controller gathers the new event's data while the dialog is open; nothing reaches
        // the model unless the dialog ends with OK.
        var controller = EventController.MakeControllerForAddingNewEvent(eventContainer);
        using var dlg = new EventDlg(controller);

        if (dlg.ShowDialog(this) is not DialogResult.OK) return;

        // The whole change set is pushed as one command, named after the new event.
        CmdStack.add(new CmdActionList(controller.GetChangeSet(),
                                       string.Format(App.Properties.Resources.strEventContainerAddedEvent, controller.Name)), true);
    }

    private void TsbEditEntryClick(object sender, EventArgs e)
    {
        int firstSelectedRow = dgvEvents.Rows.GetFirstRow(DataGridViewElementStates.Selected);

        // Guards against no selection (-1) and against a stale row index after the list shrank.
        if (firstSelectedRow < 0 || firstSelectedRow >= displayedSources.Count) return;

        var selectedEvent = displayedSources[firstSelectedRow];

        // Protected events and events whose data is hidden cannot be edited from here.
        if (selectedEvent.IsProtected() || !selectedEvent.isDataVisible()) return;

        selectedEvent.RequestEditing(this);
    }

    private void TsbDeleteEntryClick(object sender, EventArgs e)
    {
        // if an event is selected we have to do the selected event
        // manipulation manual
        var sel = new List<BoxElement>();

        var rowIdx = dgvEvents.Rows.GetFirstRow(DataGridViewElementStates.Selected);

        if (rowIdx < 0) return;

        // Collects every selected row in row order: GetFirstRow starts the walk and GetNextRow
        // returns -1 after the last one.
        sel.Add(displayedSources[rowIdx]);

        while (-1 != (rowIdx = dgvEvents.Rows.GetNextRow(rowIdx, DataGridViewElementStates.Selected)))
            sel.Add(displayedSources[rowIdx]);

        // The selection is set first, and the container's delete handler runs afterwards, so the
        // collected events are the current selection when the handler runs.
        BoxElement.selectedBoxElementSet(this, new BoxElementSet(sel));
        eventContainer.menuHandlerDelete(sender, e);
    }

    private void ProcessMenuHandlerCut(object sender, EventArgs args)
    {
        // Builds the text copy of the selection before the shared cut handler runs.
        string excelContent = GetExcelContentForClipboard();

        ClipboardData.processMenuHandlerCut(sender, args, excelContent);
    }

    private void CmsEventOpening(object sender, CancelEventArgs e)
    {
        var selectedIndex = dgvEvents.Rows.GetFirstRow(DataGridViewElementStates.Selected);
        // Without a selected row, or with a stale index, the menu is not shown.
        if (selectedIndex < 0 || selectedIndex >= displayedSources.Count)
            e.Cancel = true;
        else
        {
            // If the selected event is not part of the current model selection, the grid is
            // focused and the selection is republished, because DgvEventsSelectionChanged only
            // publishes while the grid has focus.
            if (displayedSources[selectedIndex] is { } source && !SelectionController.IsInCurrentSelection(source))
            {
                dgvEvents.Focus();
                DgvEventsSelectionChanged(this, EventArgs.Empty);
            }

            cmsEvent.SuspendLayout();
            // The menu is rebuilt on each opening from the add entry and the selected event's own
            // items, so it always matches the current selection and limits.
            cmsEvent.Items.Clear();

            var addEvent = new ToolStripMenuItem(App.Properties.Resources.strEventContainerAddEvent, App.Properties.Resources.event_action_add, TsbAddEntryClick)
                           { Enabled = !eventContainer.EventCountLimitReached() };

            cmsEvent.Items.Add(addEvent);
            cmsEvent.Items.AddRange(displayedSources[selectedIndex].getCMItems(RibbonPageType.Device).ToArray());

            // Swaps the cut and copy handlers so both put this grid's text on the clipboard.
            replaceCutCopyHandlerToSupportCopyToExcel(cmsEvent, ProcessMenuHandlerCut, DgvEventssProcessCopyToClipboard);

            // Walks backwards so RemoveAt does not shift items still to be checked. With more than
            // one row selected, only Copy, Cut and Delete (matched by their text) stay; for
            // example, with three rows selected, an Edit entry is removed.
            for (var i = cmsEvent.Items.Count - 1; i >= 0; i--)
            {
                if (dgvEvents.SelectedRows.Count > 1)
                {
                    if (!cmsEvent.Items[i].Text.Equals(App.Properties.Resources.strMenuCopy) && 
                        !cmsEvent.Items[i].Text.Equals(App.Properties.Resources.strMenuCut) && 
                        !cmsEvent.Items[i].Text.Equals(App.Properties.Resources.strMenuDelete))
                        cmsEvent.Items.RemoveAt(i);
                }
                else
                {
                    cmsEvent.Items[i].Visible = true;                    
                }
            }

            cmsEvent.removeDuplicateSeparators();
            cmsEvent.ResumeLayout();

            // Cancels the opening when filtering left nothing to show.
            e.Cancel = cmsEvent.Items.Count == 0;
        }
    }

    private void DgvEventsSelectionChanged(object sender, EventArgs e)
    {
        // get first selected row, exit if no one is selected
        var eventIdx = dgvEvents.Rows.GetFirstRow(DataGridViewElementStates.Selected);

        // Button state is refreshed on every selection change, even when nothing is published
        // below.
        UpdateUiOnProtectionAndVisibleState(eventContainer.IsProtected());

        // Publishes only selections the user made in the visible, focused grid; programmatic
        // selections, such as those from ElementSelect, stop here.
        if (eventIdx < 0 || !Visible || !dgvEvents.Focused) return;

        var selectedEvents = dgvEvents.getSelectedItems(displayedSources, out _);

        BoxElement.mBox.selectedBoxElementSet(this, new BoxElementSet(selectedEvents.ToArray()));
    }

    private void DgvEventsCellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
    {
        // In virtual mode the grid may ask for rows beyond the list during a rebuild, so both the
        // row count and the list length are checked.
        if (e.RowIndex < 0 || e.RowIndex >= dgvEvents.RowCount || e.RowIndex >= displayedSources.Count) return;

        var event_ = displayedSources[e.RowIndex];

        var visible = event_.isDataVisible(false);
        // For events whose data is hidden, only the Active column (0) gets a value; all other
        // cells are blank.
        if (e.ColumnIndex > 0 && !visible)
        {
            e.Value = string.Empty;
            return;
        }

        // Hidden events are treated like protected ones: they are greyed out and their checkbox is
        // disabled.
        var protected_     = event_.IsProtected(true) || !visible;
        var incomplete = event_.getVisibilityState() is VisibilityState.visibleReadOnly;

        // Protection wins over incompleteness: a protected event in the visibleReadOnly state is
        // grey, not red; an unprotected one in that state is red; all others use the normal text
        // colour.
        var color = (protected_, incomplete) switch { (true, _) => SystemColors.GrayText, (_, true) => Color.Red, _ => SystemColors.WindowText };

        dgvEvents.Rows[e.RowIndex].DefaultCellStyle.ForeColor = color;

        switch (e.ColumnIndex)
        {
            case 0:
                e.Value = event_.Active;
                ((DataGridViewDisableCheckBoxCell) dgvEvents.Rows[e.RowIndex].Cells[0]).Enabled = !protected_;

                break;
            case 1:
                e.Value = event_.Name;

                break;
            case 2:
                e.Value = visible ? event_.Description : String.Empty;

                break;
            case 3:
                Channel refChannel = event_.getRefElement<Channel>();

                // An event without a linked channel shows the "not linked" text, unless its data
                // is hidden.
                e.Value = !visible ? String.Empty : refChannel?.Name ?? App.Properties.Resources.strNotLinked;

                break;
            default:
                break;
        }
    }

    private void DgvEventsKeyDown(object sender, KeyEventArgs e)
    {
        switch (e.KeyCode)
        {
            // Only a plain Delete key deletes; with Shift, Ctrl or Alt held, nothing happens.
            case Keys.Delete when e.Modifiers == 0:
                TsbDeleteEntryClick(sender, EventArgs.Empty);

                break;
        }
    }

    private void DgvEventsCellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
    {
        TsbEditEntryClick(sender, EventArgs.Empty);
    }

    private void DgvEventsColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
    {
        // Only left clicks sort, and only when there are rows to sort.
        if (displayedSources.Count <= 0 || e.Button is not MouseButtons.Left) return;

        var column = dgvEvents.Columns[e.ColumnIndex];

        // A strip at the header's right edge, as wide as the header is tall, does not sort; for
        // example, with a 200-pixel column and a 22-pixel header, clicks at X above 178 are
        // ignored.
        if (e.X > column.Width - column.HeaderCell.Size.Height) return;

        // The Active column (0) is never sorted by a click; any other column sorts by itself, or
        // reverses direction on a second click.
        if (e.ColumnIndex > 0)
        {
            eventComparer.SetSortIndex(e.ColumnIndex);
            displayedSources.Sort(eventComparer);
            dgvEvents.Refresh();
        }
    }

    private void DgvEventsCurrentCellDirtyStateChanged(object sender, EventArgs e)
    {
        switch (dgvEvents.CurrentCell)
        {
            // End of edit mode on every value change.
            case DataGridViewCheckBoxCell when dgvEvents.IsCurrentCellInEditMode:
                // Ends the edit as soon as the checkbox changes, so the new value goes to
                // CellValuePushed at once instead of when the cell loses focus.
                dgvEvents.EndEdit();

                break;
        }
    }

    #endregion

    #region View Update methods

    private List<Event> GetSelectedEvents()
    {
        var selectedEvents = new List<Event>();

        // Maps selected rows to events by index, so it must run before displayedSources is
        // replaced.
        foreach (DataGridViewRow row in dgvEvents.SelectedRows)
            selectedEvents.Add(displayedSources[row.Index]);

        return selectedEvents;
    }

    private void DgvEventsFilterUpdate(object sender, EventArgs e)
    {
        // get current model for sources
        sources = BoxElement.removeInvisibleObjectsForGUI(VisibilityType.visibleReadOnly, eventContainer.getDirectBoxElementList<Event>());

        List<Event> newSources = new List<Event>(sources);

        for (var i = 0; i < dgvEvents.Columns.Count; i++)
        {
            // Only filterable text columns with a non-null Tag take part; columns without a Tag
            // impose no filter.
            if (dgvEvents.Columns[i] is not FilteredTextBoxColumn { Tag: not null } c) continue;

            // Walks backwards so RemoveAt leaves the indexes still to be checked unchanged; each
            // filtered column removes further events, so the filters combine with AND.
            for (var sourceIdx = newSources.Count - 1; sourceIdx >= 0; sourceIdx--)
            {
                Event currentEvent = newSources[sourceIdx];

                switch (c.Index)
                {
                    case 1:
                        if (c.isFiltered(currentEvent.Name))
                            newSources.RemoveAt(sourceIdx);

                        break;

                    case 2:
                        // A missing description is matched as an empty string, the same key that
                        // DgvEventsGetFilterContents offers.
                        var description = currentEvent.Description ?? string.Empty;

                        if (c.isFiltered(description))
                            newSources.RemoveAt(sourceIdx);

                        break;

                    case 3:
                        // linked to refchannel is ok
                        Channel refChannel = currentEvent.getRefElement<Channel>();
                        string refName = refChannel?.Name ?? string.Empty;

                        if (c.isFiltered(refName))
                            newSources.RemoveAt(sourceIdx);

                        break;
                }
            }
        }

        // Scroll position and selected events are captured before the row list is replaced,
        // because both are read through the current row indexes.
        var visibleRowIndex = dgvEvents.FirstDisplayedScrollingRowIndex;
        var selectedSources = GetSelectedEvents();

        displayedSources.Clear();
        displayedSources.AddRange(newSources);
        displayedSources.Sort(eventComparer);

        dgvEvents.RowCount = displayedSources.Count;

        // Reselects the previously selected events at their new positions; those removed by
        // filters or deletion are skipped.
        for (var i = 0; i < selectedSources.Count; i++)
        {
            var index = displayedSources.IndexOf(selectedSources[i]);

            if (index is -1) continue;

            dgvEvents.selectMultipleRows(index);
        }

        // Restores the scroll position only if that row still exists; for example, with index 40
        // but only 12 rows left, the grid keeps its own position.
        if (visibleRowIndex >= 0 && visibleRowIndex < dgvEvents.Rows.Count)
            dgvEvents.FirstDisplayedScrollingRowIndex = visibleRowIndex;

        dgvEvents.Invalidate();
    }

    private void DgvEventsGetFilterContents(object sender, MSRVirtualDataGridView.FilterContentEventArgs e)
    {
        // Offers the distinct values of the unfiltered events, so a filter can be widened again;
        // the dictionary key collapses duplicates, and null descriptions or missing channels
        // become an empty string.
        if (sources is null) return;

        foreach (var event_ in sources)
        {
            switch (e.ColIndex)
            {
                case 1:
                    e.FilterContents[event_.Name] = event_.Name;

                    break;
                case 2:
                    var description = event_.Description ?? string.Empty;
                    e.FilterContents[description] = description;

                    break;
                case 3:
                    // linked to refchannel is ok
                    Channel refChannel = event_.getRefElement<Channel>();
                    var refName = refChannel?.Name ?? string.Empty;
                    e.FilterContents[refName] = refName;

                    break;
            }
        }
    }

    #endregion

    #region Helper methods

    /// <summary>
    /// Cut and copy both end in the same text export of the selected rows.
    /// </summary>
    private void DgvEventssProcessCopyToClipboard(object sender, EventArgs args) => AddExcelContentToClipboard();

    #endregion

    #region UI Update methods

    private void UpdateUiOnProtectionAndVisibleState(bool isProtected)
    {
        // tool strip actions (according protection state)
        tsbAddEvent.Enabled    = !isProtected && !eventContainer.EventCountLimitReached();
        tsbEditEvent.Enabled   = !isProtected;
        tsbDeleteEvent.Enabled = !isProtected;
        dgvEvents.Enabled      = !isProtected;

        // tool strip actions (need a selected event)
        var firstSelectedRow = dgvEvents.Rows.GetFirstRow(DataGridViewElementStates.Selected);
        // A row index beyond displayedSources would throw here, so this relies on the grid row
        // count matching the list.
        var firstSelectedEvent = firstSelectedRow is not -1 ? displayedSources[firstSelectedRow] : null;

        // Edit needs exactly one selected event that is unprotected and whose data is visible.
        tsbEditEvent.Enabled = firstSelectedRow is not -1 && dgvEvents.SelectedRows.Count is 1 && firstSelectedEvent is not null &&
                               !firstSelectedEvent.IsProtected() && firstSelectedEvent.isDataVisible(true);
        // Delete needs at least one selected row and checks only the first selected event for
        // protection.
        tsbDeleteEvent.Enabled = firstSelectedRow is not -1 && firstSelectedEvent is not null && !firstSelectedEvent.IsProtected();
    }

    private void DgvEventsCellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
    {
        // The grid edits only on command, so a click on the Active column opens the checkbox for
        // editing right away; a row index of -1 (the header) is skipped.
        if (e.RowIndex > -1 && e.ColumnIndex == 0)
        {
            dgvEvents.CurrentCell = dgvEvents.Rows[e.RowIndex].Cells[e.ColumnIndex];
            dgvEvents.BeginEdit(selectAll: true);
        }
    }

    private void DgvEventsCellValuePushed(object sender, DataGridViewCellValueEventArgs e)
    {
        switch (e.ColumnIndex)
        {
            case 0:
                if (e.RowIndex > -1 && e.RowIndex < displayedSources.Count)
                {
                    var event_ = displayedSources[e.RowIndex];

                    // No command is pushed when the value did not really change.
                    if ((bool)e.Value == event_.Active) return;

                    // Add action to command stack
                    CmdStack.add(new CmdValueChanged(event_, "Active", event_.Active, (bool)e.Value, "Changed active state of event \"" + event_.Name + "\"."), true);
                }

                break;
        }
    }

    #endregion

    #region Component Designer generated code

    /// <inheritdoc />
    protected override void Dispose(bool disposing)
    {
        // Drops the event references held by both lists before the controls are disposed.
        sources?.Clear();
        displayedSources?.Clear();

        if (disposing && components is not null) components.Dispose();

        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the control tree: a header panel holds a two-row table with the toolbar on top and
    /// the grid filling the rest. The grid runs in virtual mode, so cells come from CellValueNeeded
    /// and edits return through CellValuePushed. All columns sort programmatically, and edit and
    /// delete start disabled.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        DataGridViewCellStyle dataGridViewCellStyle = new DataGridViewCellStyle();
        pnlHeader = new HeaderPanel();
        tblLayout = new System.Windows.Forms.TableLayoutPanel();
        dgvEvents = new GardeVik.MSRVirtualDataGridView();
        clmActive = new GardeVik.DataGridViewDisableCheckBoxColumn();
        colName = new GardeVik.FilteredTextBoxColumn();
        colDescription = new GardeVik.FilteredTextBoxColumn();
        clmTriggerChannel = new GardeVik.FilteredTextBoxColumn();
        cmsEvent = new GardeVik.DynamicContextMenuStrip(components);
        tsMain = new GardeVik.MSRToolStrip();
        tsbAddEvent = new System.Windows.Forms.ToolStripButton();
        tsbEditEvent = new System.Windows.Forms.ToolStripButton();
        tsbDeleteEvent = new System.Windows.Forms.ToolStripButton();
        pnlHeader.SuspendLayout();
        tblLayout.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)dgvEvents).BeginInit();
        tsMain.SuspendLayout();
        SuspendLayout();
        // 
        // pnlHeader
        // 
        pnlHeader.Controls.Add(tblLayout);
        pnlHeader.Dock = System.Windows.Forms.DockStyle.Fill;
        pnlHeader.Location = new System.Drawing.Point(0, 0);
        pnlHeader.Name = "pnlHeader";
        pnlHeader.Size = new System.Drawing.Size(830, 486);
        pnlHeader.TabIndex = 0;
        // 
        // tblLayout
        // 
        tblLayout.ColumnCount = 1;
        tblLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        tblLayout.Controls.Add(dgvEvents, 0, 1);
        tblLayout.Controls.Add(tsMain, 0, 0);
        tblLayout.Dock = System.Windows.Forms.DockStyle.Fill;
        tblLayout.Location = new System.Drawing.Point(0, 20);
        tblLayout.Name = "tblLayout";
        tblLayout.RowCount = 2;
        tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
        tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
        tblLayout.Size = new System.Drawing.Size(830, 466);
        tblLayout.TabIndex = 0;
        // 
        // dgvEvents
        //
        dgvEvents.AllowUserToAddRows = false;
        dgvEvents.AllowUserToDeleteRows = false;
        dgvEvents.AllowUserToOrderColumns = true;
        dgvEvents.AllowUserToResizeRows = false;
        dgvEvents.BackgroundColor = System.Drawing.Color.FromArgb(199, 207, 220);
        dgvEvents.BorderStyle = System.Windows.Forms.BorderStyle.None;
        dgvEvents.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
        dgvEvents.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
        dataGridViewCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle.BackColor = System.Drawing.Color.FromArgb(231, 231, 231);
        dataGridViewCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        dataGridViewCellStyle.ForeColor = System.Drawing.SystemColors.WindowText;
        dataGridViewCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
        dataGridViewCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
        dataGridViewCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
        dgvEvents.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle;
        dgvEvents.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        dgvEvents.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { clmActive, colName, colDescription, clmTriggerChannel });
        dgvEvents.ContextMenuStrip = cmsEvent;
        dgvEvents.Dock = System.Windows.Forms.DockStyle.Fill;
        dgvEvents.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
        dgvEvents.EnableHeadersVisualStyles = false;
        dgvEvents.Location = new System.Drawing.Point(0, 25);
        dgvEvents.Margin = new System.Windows.Forms.Padding(0);
        dgvEvents.Name = "dgvEvents";
        dgvEvents.RowHeadersVisible = false;
        dgvEvents.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
        dgvEvents.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
        dgvEvents.ShowCellErrors = false;
        dgvEvents.ShowEditingIcon = false;
        dgvEvents.ShowRowErrors = false;
        dgvEvents.Size = new System.Drawing.Size(830, 441);
        dgvEvents.TabIndex = 1;
        dgvEvents.VirtualMode = true;
        dgvEvents.GetFilterContents += DgvEventsGetFilterContents;
        dgvEvents.FilterUpdate += DgvEventsFilterUpdate;
        dgvEvents.CellMouseDoubleClick += DgvEventsCellMouseDoubleClick;
        dgvEvents.CellMouseDown += DgvEventsCellMouseDown;
        dgvEvents.CellValueNeeded += DgvEventsCellValueNeeded;
        dgvEvents.CellValuePushed += DgvEventsCellValuePushed;
        dgvEvents.ColumnHeaderMouseClick += DgvEventsColumnHeaderMouseClick;
        dgvEvents.CurrentCellDirtyStateChanged += DgvEventsCurrentCellDirtyStateChanged;
        dgvEvents.SelectionChanged += DgvEventsSelectionChanged;
        dgvEvents.KeyDown += DgvEventsKeyDown;
        // 
        // clmActive
        // 
        clmActive.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
        clmActive.FillWeight = 1F;
        clmActive.FlatStyle = System.Windows.Forms.FlatStyle.System;
        clmActive.HeaderText = "Active";
        clmActive.MinimumWidth = 60;
        clmActive.Name = "clmActive";
        clmActive.Resizable = System.Windows.Forms.DataGridViewTriState.False;
        clmActive.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
        // 
        // colName
        // 
        colName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
        colName.DefaultHeaderCellType = typeof(FilteredHeaderCell);
        colName.FillWeight = 35F;
        colName.HeaderText = "Name";
        colName.MinimumWidth = 160;
        colName.Name = "colName";
        colName.Resizable = System.Windows.Forms.DataGridViewTriState.True;
        colName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
        // 
        // colDescription
        // 
        colDescription.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
        colDescription.DefaultHeaderCellType = typeof(FilteredHeaderCell);
        colDescription.FillWeight = 34F;
        colDescription.HeaderText = "Description";
        colDescription.MinimumWidth = 20;
        colDescription.Name = "colDescription";
        colDescription.Resizable = System.Windows.Forms.DataGridViewTriState.True;
        colDescription.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
        // 
        // clmTriggerChannel
        // 
        clmTriggerChannel.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
        clmTriggerChannel.DefaultHeaderCellType = typeof(FilteredHeaderCell);
        clmTriggerChannel.FillWeight = 30F;
        clmTriggerChannel.HeaderText = "Trigger Channel";
        clmTriggerChannel.MinimumWidth = 20;
        clmTriggerChannel.Name = "clmTriggerChannel";
        clmTriggerChannel.Resizable = System.Windows.Forms.DataGridViewTriState.True;
        clmTriggerChannel.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
        // 
        // cmsMathSource
        // 
        cmsEvent.Name = "cmsMathSource";
        cmsEvent.Size = new System.Drawing.Size(61, 4);
        cmsEvent.Opening += CmsEventOpening;
        // 
        // tsMain
        // 
        tsMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
        tsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { tsbAddEvent, tsbEditEvent, tsbDeleteEvent });
        tsMain.Location = new System.Drawing.Point(0, 0);
        tsMain.Name = "tsMain";
        tsMain.Size = new System.Drawing.Size(830, 25);
        tsMain.Stretch = true;
        tsMain.TabIndex = 0;
        tsMain.Text = "toolStrip1";
        // 
        // tsbAddEvent
        // 
        tsbAddEvent.ImageTransparentColor = System.Drawing.Color.Magenta;
        tsbAddEvent.Name = "tsbAddEvent";
        tsbAddEvent.Size = new System.Drawing.Size(74, 22);
        tsbAddEvent.Text = "Add Event...";
        tsbAddEvent.ToolTipText = "Add a new Event";
        tsbAddEvent.Click += TsbAddEntryClick;
        // 
        // tsbEditEvent
        // 
        tsbEditEvent.Enabled = false;
        tsbEditEvent.ImageTransparentColor = System.Drawing.Color.Magenta;
        tsbEditEvent.Name = "tsbEditEvent";
        tsbEditEvent.Size = new System.Drawing.Size(72, 22);
        tsbEditEvent.Text = "Edit Event...";
        tsbEditEvent.ToolTipText = "Edit the selected Event";
        tsbEditEvent.Click += TsbEditEntryClick;
        // 
        // tsbDeleteEvent
        // 
        tsbDeleteEvent.Enabled = false;
        tsbDeleteEvent.ImageTransparentColor = System.Drawing.Color.Magenta;
        tsbDeleteEvent.Name = "tsbDeleteEvent";
        tsbDeleteEvent.Size = new System.Drawing.Size(81, 22);
        tsbDeleteEvent.Text = "Delete Events";
        tsbDeleteEvent.ToolTipText = "Delete the selected Events";
        tsbDeleteEvent.Click += TsbDeleteEntryClick;
        // 
        // EventContainerSheet
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        BackColor = System.Drawing.SystemColors.Control;
        Controls.Add(pnlHeader);
        Name = "EventContainerSheet";
        Size = new System.Drawing.Size(830, 486);
        pnlHeader.ResumeLayout(false);
        tblLayout.ResumeLayout(false);
        tblLayout.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)dgvEvents).EndInit();
        tsMain.ResumeLayout(false);
        tsMain.PerformLayout();
        ResumeLayout(false);
        }

        #endregion


    #region Sorting class

    /// <summary>
    /// Orders events by the chosen column; ties fall back to the name, and the sort glyph on the
    /// grid's header follows the current column and direction.
    /// </summary>
    private class EventComparer : IComparer<Event>
    {
        private readonly DataGridView dataGridView;
        /// <summary>
        /// Starts at 0, the Active column, which no case below handles, so the first order is by
        /// name ascending.
        /// </summary>
        private int sortIndex;

        private bool isDescending;

        public EventComparer(DataGridView dataGridView)
        {
            this.dataGridView = dataGridView;

            this.dataGridView.Columns[sortIndex].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
        }

        public int Compare(Event x, Event y)
        {
            if (ReferenceEquals(x, y)) return 0;
            if (y is null) return 1;
            if (x is null) return -1;

            var comparisonResult = 0;

            switch (sortIndex)
            {
                case 1:
                    // StrCmpLogicalW compares digit runs as numbers, so "Event2" sorts before
                    // "Event10".
                    comparisonResult = Interop.StrCmpLogicalW(x.Name, y.Name);

                    break;
                case 2:
                    comparisonResult = Interop.StrCmpLogicalW(x.Description, y.Description);

                    break;
                case 3:
                    Channel c1 = x.getRefElement<Channel>();
                    Channel c2 = y.getRefElement<Channel>();

                    // Events without a linked channel sort before linked ones in ascending order;
                    // two unlinked events compare equal and then fall to the name.
                    if (c1 is not null)
                    {
                        comparisonResult = c2 is null ? 1 : Interop.StrCmpLogicalW(c1.Name, c2.Name);
                    }
                    else
                    {
                        comparisonResult = c2 is null ? 0 : -1;
                    }

                    break;
            }

            // Ties on the description or channel, or any sort on column 0, are broken by name, so
            // equal values still get a stable order.
            if (sortIndex is not 1 && comparisonResult is 0)
            {
                // Return comparison of names.
                comparisonResult = Interop.StrCmpLogicalW(x.Name, y.Name);
            }

            if (isDescending)
            {
                // Descending order reverses the sign and reduces it to -1, 0 or 1; for example, a
                // result of 5 becomes -1.
                comparisonResult = comparisonResult < 0 ? 1 : comparisonResult > 0 ? -1 : 0;
            }

            return comparisonResult;
        }

        public void SetSortIndex(int index)
        {
            // Clicking the current column again only reverses the direction.
            if (sortIndex == index)
            {
                isDescending = !isDescending;

                dataGridView.Columns[sortIndex].HeaderCell.SortGlyphDirection = isDescending ? SortOrder.Descending : SortOrder.Ascending;
            }
            else
            {
                // A new column clears the old column's glyph and always starts ascending.
                dataGridView.Columns[sortIndex].HeaderCell.SortGlyphDirection = SortOrder.None;

                isDescending = false;
                sortIndex = index;

                dataGridView.Columns[sortIndex].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
            }
        }
    }
    #endregion
}
