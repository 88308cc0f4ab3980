/*
 * Shows the condition sources of one container element as a filterable, sortable virtual grid with
 * a toolbar and context menu to add, edit and delete them. Model notifications arriving through
 * ElementUpdate only set two flags; onIdle later turns them into a full filter rebuild or a plain
 * repaint, so several updates before the next idle tick cost one rebuild. dgvChannels_FilterUpdate
 * rebuilds mDisplayedSources, which is the row source for CellValueNeeded and for every handler
 * that maps a grid row back to an element. The nested ConditionComparer holds the current sort
 * column and direction and is reused on every rebuild, so the chosen order survives filtering.
 */
using GardeVik;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using App.Properties;

namespace RaceCon.GuiLayer
{
    public sealed class ConditionalSourceContainerSheet : MeasurementBaseSheet
    {
        /// <summary>
        /// Visible rows after column filtering and sorting; list index equals grid row index, so
        /// every row-to-element lookup relies on this order.
        /// </summary>
        private List<ConditionSourceBase> mDisplayedSources = new List<ConditionSourceBase>();
        /// <summary>
        /// Created once per sheet and shared by filtering and header clicks, so the sort column and
        /// direction persist across rebuilds.
        /// </summary>
        private readonly ConditionComparer mConditionComparer;

        /// <summary>
        /// Visible sources before column filters; null until the first filter update, which is why
        /// dgvChannels_GetFilterContents checks for null.
        /// </summary>
        private List<ConditionSourceBase> mConditionSources;
        /// <summary>
        /// Deferred request for a full filter rebuild, consumed in onIdle; it takes precedence over
        /// mForceInvalidate.
        /// </summary>
        private bool mForceFilterUpdate;
        /// <summary>
        /// Deferred request for a repaint only, consumed in onIdle when no rebuild is pending.
        /// </summary>
        private bool mForceInvalidate;

        private IContainer components;
        private ToolStripButton tsbEdit;
        private ToolStripButton tsbDelete;
        private MSRVirtualDataGridView dgvChannels;
        private ToolStripSplitButton tssbAdd;
        private ToolStripMenuItem tsbAddConditionCombination;
        private DynamicContextMenuStrip cmsCondition;
        private ToolStripMenuItem tsmiAdd;
        private ToolStripMenuItem tsmiAddCondition;
        private ToolStripMenuItem tsmiAddConditionCombination;
        private ToolStripMenuItem tsbAddCondition;
        private HeaderPanel pnlHeader;
        private MSRToolStrip tsMain;

        public ConditionalSourceContainerSheet(BaseView view, ConditionSourceContainer conditionalSourceContainer)
             : base(view, conditionalSourceContainer)
        {
            InitializeComponent();

            // Must follow InitializeComponent because the comparer's constructor writes the sort
            // glyph of grid column 0.
            mConditionComparer = new ConditionComparer(dgvChannels);

            // Apply flat render for tool strip
            RenderManager.Instance.ApplyFlatRenderer(tsMain, true);

            // Change button's image
            tssbAdd.Image = tsbAddCondition.Image = tsbAddConditionCombination.Image = tsmiAdd.Image = tsmiAddCondition.Image =
                tsmiAddConditionCombination.Image = App.Properties.Resources.MathAdd;
            tsbEdit.Image = App.Properties.Resources.MathEdit;
            tsbDelete.Image = App.Properties.Resources.MathDelete;

            // Events
            dgvChannels.OnSearchForItem += dgvChannels_OnSearchForItem;
        }

        /// <summary>
        /// Builds only the controls and comparer, without the flat renderer, toolbar images or the
        /// search handler that the public constructor adds.
        /// </summary>
        private ConditionalSourceContainerSheet()
        {
            InitializeComponent();
            mConditionComparer = new ConditionComparer(dgvChannels);
        }

        public override void ElementSelect(object sender, BoxElementSet boxElementSet, SelectionChangeMode selectionChangeMode)
        {
            // Ignores selections this sheet published itself; dgvChannels_SelectionChanged passes
            // this as sender.
            if (sender == this)
            {
                return;
            }

            List<ConditionSourceBase> lst = new List<ConditionSourceBase>();
            foreach (BoxElement boxElement in boxElementSet.Keys)
            {
                ConditionSourceBase measurement = boxElement as ConditionSourceBase;
                
                // Only child condition sources that currently have a row can be selected in the
                // grid; others in the set are skipped.
                if (measurement != null && measurement.isChild(BoxElement) && mDisplayedSources.IndexOf(measurement) != -1)
                {
                    lst.Add(measurement);
                }
            }

            dgvChannels.setSelectedItems(mDisplayedSources, lst);

            // Continue element selection process
            base.ElementSelect(sender, boxElementSet, selectionChangeMode);
        }

        public override void ElementUpdate(BoxElement boxElement, BoxElementAction action)
        {
            // Before OnLoad has finished, or while the model is not dirty, notifications are only
            // passed to the base class.
            if (!Box.Instance.Model.IsDirty || !mInitialized)
            {
                base.ElementUpdate(boxElement, action);
                return;
            }

            // Changes to child pinless sources go to updateSource; property changes on the device
            // refresh the header text, and on any channel only request a repaint.
            if ((boxElement is PinLessMeasurementSource) && boxElement.isChild(BoxElement))
            {
                updateSource(boxElement as PinLessMeasurementSource, action);
            }
            else if (action == BoxElementAction.PostPropertyValueChanged)
            {
                if (Equals(boxElement, BoxElement.getDevice()))
                {
                    updateDeviceInfo();
                }
                else if (boxElement is Channel)
                {
                    mForceInvalidate = true;
                }
            }

            // A visibility change of this container or one of its ancestors can change which
            // sources pass removeInvisibleObjectsForGUI.
            if (action == BoxElementAction.PreVisibilityChange &&
                (Equals(BoxElement, boxElement) || BoxElement.isChild(boxElement)))
            {
                mForceFilterUpdate = true;
            }
            
            // Channel references inside this container affect displayed values, so their
            // visibility changes only need a repaint.
            if (action == BoxElementAction.PreVisibilityChange && (
                    boxElement is ConditionChannelRef || boxElement is CompareChannelRef) &&
                boxElement.isChild(BoxElement))
            {
                mForceInvalidate = true;
            }

            if (action == BoxElementAction.PreVisibilityChange)
            {
                UpdateProtectionState();
            }

            // Call the base implementation. it will update the sheet.
            base.ElementUpdate(boxElement, action);
        }

        public override void enableSheet()
        {
            // A protected container disables the whole toolbar and removes the grid's context
            // menu.
            tsMain.Enabled = !BoxElement.IsProtected(false);
            dgvChannels.ContextMenuStrip = !tsMain.Enabled ? null : cmsCondition;
        }

        public override void onIdle(uint idleCounter)
        {
            base.onIdle(idleCounter);

            if (mForceFilterUpdate)
            {
                // A rebuild clears both flags because it resets the rows and so repaints the grid
                // anyway.
                mForceFilterUpdate = mForceInvalidate = false;
                dgvChannels_FilterUpdate(this, EventArgs.Empty);
            }
            else if (mForceInvalidate)
            {
                mForceInvalidate = false;
                dgvChannels.Invalidate();
            }
        }
        public override void AddExcelContentToClipboard()
        {
            // Clipboard text includes the header row because the grid's ClipboardCopyMode is
            // EnableAlwaysIncludeHeaderText.
            DataObject da = dgvChannels.GetClipboardContent();
            base.AddToClipboard(da?.GetData(DataFormats.Text) as string);
        }

        public override string GetExcelContentForClipboard()
        {
            DataObject da = dgvChannels.GetClipboardContent();
            // Returns an empty string when the grid yields no clipboard content, e.g. nothing
            // selected.
            return da == null ? string.Empty : da.GetData(DataFormats.Text).ToString();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            pnlHeader.HeaderImage = BoxElement.getImageSmall3D();
            updateDeviceInfo();

            // Rows must exist before AutoResizeColumns so the sizing can measure cell contents.
            dgvChannels_FilterUpdate(this, EventArgs.Empty);
            dgvChannels.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);

            addMeasurements(BoxElement.getBoxElementList<PinChannelMsi>());
            // mInitialized is set only after this, so ElementUpdate and the timer ignore the model
            // until loading is complete.
            UpdateProtectionState();

            // Initialization is now complete
            mInitialized = true;

            // These Type tags replace the designer's string tags; tsbAdd_Click casts Tag to Type,
            // so the add items depend on OnLoad having run. The split button's main face adds a
            // plain condition.
            tssbAdd.Tag = typeof(ConditionSourceEvaluation);
            tsbAddCondition.Tag = typeof(ConditionSourceEvaluation);
            tsmiAddCondition.Tag = typeof(ConditionSourceEvaluation);

            tsbAddConditionCombination.Tag = typeof(ConditionSourceCombination);
            tsmiAddConditionCombination.Tag = typeof(ConditionSourceCombination);

            // Enable the sheet
            enableSheet();

            // Reset selection
            dgvChannels.ClearSelection();
        }

        protected override void onUpdateTimer()
        {
            if (!mInitialized)
            {
                return;
            }

            // Repaints only the value column on each timer tick so live measurements refresh
            // without rebuilding or re-sorting rows.
            if (dgvChannels.Columns.Count > 2)
            {
                dgvChannels.InvalidateColumn(2);
            }
        }

        private void UpdateProtectionState()
        {
            // A null BoxElement counts as unprotected.
            bool isProtected = (BoxElement != null && BoxElement.IsProtected(false));
            tssbAdd.Enabled = tsbAddCondition.Enabled = tsbAddConditionCombination.Enabled = !isProtected;
            
            int isr;
            IList<ConditionSourceBase> lst = dgvChannels.getSelectedItems(mDisplayedSources, out isr);
            // Edit needs exactly one selected row that is unprotected and has visible data; delete
            // needs at least one row with none of them protected.
            tsbEdit.Enabled = (lst != null && lst.Count == 1 && !lst.Any(x => x.IsProtected(false)) &&
                lst.All(x => x.isDataVisible(true)));
            tsbDelete.Enabled = (lst != null && lst.Count > 0 && !lst.Any(x => x.IsProtected(false)));
        }

        /// <summary>
        /// The device object is formatted into the resource text, so its string form appears in the
        /// header.
        /// </summary>
        private void updateDeviceInfo()
        {
            pnlHeader.LabelText = string.Format(Resources.strDeviceConditionContainer, BoxElement.getDevice());
        }

        /// <summary>
        /// Picks the first displayed row, in current sort order, whose name starts with the typed
        /// text ignoring case; e.Index stays unchanged when none match.
        /// </summary>
        private void dgvChannels_OnSearchForItem(object sender, MSRVirtualDataGridView.SearchForItemEventArgs e)
        {
            for (int i = 0; i < mDisplayedSources.Count; i++)
            {
                if (mDisplayedSources[i].Name.StartsWith(e.Value, StringComparison.OrdinalIgnoreCase))
                {
                    e.Index = i;
                    break;
                }
            }
        }

        private void updateSource(PinLessMeasurementSource source, BoxElementAction action)
        {
            if (source == null)
            {
                return;
            }

            // The source's direct PinChannelMsi is what gets registered with or removed from the
            // base class measurement handling.
            PinChannelMsi physicalSource = source.getDirectBoxElement<PinChannelMsi>();
            // Every handled action also schedules a rebuild so the row list matches the model;
            // other actions do nothing.
            switch (action)
            {
                case BoxElementAction.Create:
                case BoxElementAction.Load:
                {
                    // Add the new element to the display.
                    addMeasurements(new IMeasurement[] { physicalSource });
                    mForceFilterUpdate = true;
                    break;
                }

                case BoxElementAction.Delete:
                {
                    removeMeasurements(new IMeasurement[] { physicalSource });
                    mForceFilterUpdate = true;
                    break;
                }

                case BoxElementAction.PostPropertyValueChanged:
                case BoxElementAction.PreVisibilityChange:
                {
                    mForceFilterUpdate = true;
                    break;
                }
            }
        }

        private void dgvChannels_FilterUpdate(object sender, EventArgs e)
        {
            // Recomputed from the model on every rebuild, so rows always reflect the current
            // children and their visibility.
            mConditionSources = BoxElement.removeInvisibleObjectsForGUI(VisibilityType.ProjectAndDataView,
                BoxElement.getDirectBoxElementList<ConditionSourceBase>());

            // Filter conditions:
            List<ConditionSourceBase> displayedCS = new List<ConditionSourceBase>(mConditionSources);
            // Only FilteredTextBoxColumns with a non-null Tag take part; the switch uses Index,
            // which stays bound to the column when the user reorders them.
            for (int i = 0; i < dgvChannels.Columns.Count; i++)
            {
                FilteredTextBoxColumn currentColumn = dgvChannels.Columns[i] as FilteredTextBoxColumn;
                if (currentColumn != null && currentColumn.Tag != null) // content can be filtered
                {
                    // Walks backwards so RemoveAt does not shift the items still to be checked.
                    for (int k = displayedCS.Count - 1; k >= 0; k--)
                    {
                        switch (currentColumn.Index)
                        {
                            case 0:
                                {
                                    if (currentColumn.isFiltered(displayedCS[k].Name))
                                    {
                                        displayedCS.RemoveAt(k);
                                    }
                                    break;
                                }
                            case 1:
                                {
                                    if (currentColumn.isFiltered(displayedCS[k].Description))
                                    {
                                        displayedCS.RemoveAt(k);
                                    }
                                    break;
                                }
                            case 2:
                                {
                                    PinChannelMsi srcMSI = displayedCS[k].getDirectBoxElement<PinChannelMsi>();
                                    if (srcMSI != null)
                                    {
                                        // Uses the same "N" or "---" text as the cell and filter
                                        // list, so a filter entry matches the shown value; sources
                                        // without a PinChannelMsi are never removed by this
                                        // column.
                                        string str = srcMSI.isMeasuredValueValid() ? srcMSI.getValue(true).ToString("N") : "---";
                                        if (currentColumn.isFiltered(str))
                                        {
                                            displayedCS.RemoveAt(k);
                                        }
                                    }

                                    break;
                                }
                        }
                    }
                }
            }

            // Fill visible item list
            mDisplayedSources.Clear();
            mDisplayedSources.AddRange(displayedCS);
            // Sorting with the shared comparer keeps the user's chosen column and direction after
            // every rebuild.
            mDisplayedSources.Sort(mConditionComparer);

            // In virtual mode resetting the row count makes the grid request every cell again
            // through CellValueNeeded.
            dgvChannels.Rows.Clear();
            dgvChannels.RowCount = mDisplayedSources.Count;
        }

        private void dgvChannels_GetFilterContents(object sender, MSRVirtualDataGridView.FilterContentEventArgs e)
        {
            if (mConditionSources == null)
            {
                return;
            }

            // Uses the unfiltered list so each column's filter drop-down offers values from all
            // visible sources, not only rows still shown; keying by value collapses duplicates.
            for (int i = 0; i < mConditionSources.Count; i++)
            {
                PinChannelMsi sourceMSI = mConditionSources[i].getDirectBoxElement<PinChannelMsi>();
                ConditionSourceBase current = mConditionSources[i];
                switch (e.ColIndex)
                {
                    case 0:
                        {
                            e.FilterContents[current.Name] = current.Name;
                            break;
                        }

                    case 1:
                        {
                            e.FilterContents[current.Description] = current.Description;
                            break;
                        }
                    case 2:
                        {
                            if (sourceMSI != null)
                            {
                                string str = sourceMSI.isMeasuredValueValid() ? sourceMSI.getValue(true).ToString("N") : "---";
                                e.FilterContents[str] = str;
                            }

                            break;
                        }
                }
            }
        }

        private void dgvChannels_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            // Guards against requests for rows beyond mDisplayedSources while the row count and
            // list disagree during a rebuild.
            if (e.RowIndex < 0 || e.RowIndex >= dgvChannels.RowCount || e.RowIndex >= mDisplayedSources.Count)
            {
                return;
            }

            ConditionSourceBase measurement = mDisplayedSources[e.RowIndex];
            bool isDataVisible = measurement.isDataVisible(false);
            // Rows whose data is hidden show only the name; all other columns stay blank.
            if (e.ColumnIndex > 0 && !isDataVisible)
            {
                e.Value = string.Empty;
                return;
            }

            // Set the row color
            System.Drawing.Color mForeColor = measurement.GetForegroundColor(true);
            // Set the row color
            DataGridViewRow currentRow = dgvChannels.Rows[e.RowIndex];
            // The row's foreground colour is set from the element every time a cell is requested,
            // so it follows the element's state.
            currentRow.DefaultCellStyle.ForeColor = mForeColor;

            switch (e.ColumnIndex)
            {
                case 0:
                    {
                        e.Value = measurement.Name;
                        break;
                    }

                case 1:
                    {
                        e.Value = isDataVisible ? measurement.Description : string.Empty;
                        break;
                    }

                case 2:
                    {
                        PinChannelMsi sourceMSI = measurement.getDirectBoxElement<PinChannelMsi>();
                        FilteredTextBoxCell cell = currentRow.Cells[e.ColumnIndex] as FilteredTextBoxCell;

                        // Set the value
                        e.Value = "---";
                        // Offline image and "---" are the defaults, kept when there is no
                        // PinChannelMsi or its value is not valid.
                        cell.Images = new[] { CachedResources.condition_offline };
                        if (sourceMSI != null && sourceMSI.isMeasuredValueValid())
                        {
                            double measuredValue = sourceMSI.getValue(true);
                            if (sourceMSI.isVerbalConversion())
                            {
                                string verbalText;
                                // The value is truncated to a long for lookup, e.g. 1.9 looks up
                                // key 1; an unknown key shows the false text and image.
                                if (!sourceMSI.getVerbalDict().TryGetValue((long)measuredValue, out verbalText)) // current value is not inside the dictionary.
                                {
                                    e.Value = Resources.strFalse;
                                    cell.Images = new[] { CachedResources.condition_false };
                                }
                                else
                                {
                                    e.Value = verbalText;
                                    // A found entry shows its text; the image is false only for a
                                    // value of exactly 0, true for anything else.
                                    cell.Images = new[] { measuredValue == 0.0 ? CachedResources.condition_false :
                                        CachedResources.condition_true };
                                }
                                break;
                            }
                            // Non-verbal values use "N" formatting, e.g. 1234.5 shows as
                            // "1,234.50" under an English culture.
                            e.Value = measuredValue.ToString("N");
                        }
                        break;
                    }
            }
        }

        private void dgvChannels_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (!mInitialized || mDisplayedSources.Count <= 0 || e.Button != MouseButtons.Left)
            {
                return;
            }

            DataGridViewColumn item = dgvChannels.Columns[e.ColumnIndex];
            // Clicks in a strip at the right edge as wide as the header is tall do not sort, e.g.
            // width 160 and header height 22 ignore X above 138.
            if (e.X > item.Width - item.HeaderCell.Size.Height)
            {
                return;
            }

            // Clicking the current sort column flips its direction; another column starts
            // ascending.
            mConditionComparer.setSortIndex(e.ColumnIndex);
            mDisplayedSources.Sort(mConditionComparer);

            // Only the list is re-sorted; Refresh makes the virtual grid fetch the cells again in
            // the new order.
            dgvChannels.Refresh();
        }

        private void dgvChannels_SelectionChanged(object sender, EventArgs e)
        {
            // Buttons follow every selection change, even ones that are not published below.
            UpdateProtectionState();
            IList<ConditionSourceBase> lst;
            int index;
            // Only user-driven selections on a focused, visible grid are published, so selections
            // set from code in ElementSelect are not sent back.
            if (!(Visible && dgvChannels.Focused)
                || (lst = dgvChannels.getSelectedItems(mDisplayedSources, out index)) == null)
            {
                return;
            }
            Box.Instance.selectedBoxElementSet(this, new BoxElementSet(lst.ToArray()));
        }

        private void dgvChannels_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= mDisplayedSources.Count)
            {
                return;
            }

            ConditionSourceBase measurement = mDisplayedSources[e.RowIndex];
            // Protected sources and sources with hidden data cannot be opened for editing.
            if (measurement.IsProtected(false) || !measurement.isDataVisible(true))
            {
                return;
            }
            measurement.RequestEditing(sender);
        }

        private void dgvChannels_KeyDown(object sender, KeyEventArgs e)
        {
            // Delete without modifiers takes the same path as the toolbar delete button.
            if (e.KeyCode == Keys.Delete && e.Modifiers == Keys.None)
            {
                tsbDelete_Click(sender, e);
            }
        }

        private void dgvChannels_ProcessCopyToClipboard(object sender, EventArgs args)
        {
            AddExcelContentToClipboard();
        }

        private void tsbAdd_Click(object sender, EventArgs e)
        {
            Platform platform = BoxElement.getDevice() as Platform;
            // Tag holds the element Type assigned in OnLoad; a temporary instance is created only
            // to ask the platform whether such a source may be added.
            Type childBoxType = (Type)((ToolStripItem)sender).Tag;
            if (!platform.CanAddSensors(new[] { Activator.CreateInstance(childBoxType) as BoxElement }, showdialog: true))
            {
                return;
            }
            
            if (childBoxType == typeof(ConditionSourceEvaluation))
            {
                platform.addPinlessSource<ConditionSourceEvaluation>(ParentForm);
            }
            else if (childBoxType == typeof(ConditionSourceCombination))
            {
                platform.addPinlessSource<ConditionSourceCombination>(ParentForm);
            }
            else
            {
                // Only the two condition source types can be added; any other Tag type throws.
                throw new NotSupportedException(childBoxType.ToString());
            }
        }

        private void tsbDelete_Click(object sender, EventArgs e)
        {
            int index;
            IList<ConditionSourceBase> lst = dgvChannels.getSelectedItems(mDisplayedSources, out index);
            if (lst != null)
            {
                // The grid selection is pushed to the global selection set before the container's
                // delete handler runs; nothing happens when no selection list comes back.
                Box.Instance.selectedBoxElementSet(this, new BoxElementSet(lst.ToArray()));

                BoxElement.menuHandlerDelete(sender, e);
            }
        }

        private void tsbEdit_Click(object sender, EventArgs e)
        {
            int index;
            IList<ConditionSourceBase> lst = dgvChannels.getSelectedItems(mDisplayedSources, out index);
            ConditionSourceBase theMeasurement = (lst != null && lst != null
                && lst.Count == 1) ? lst.First() : null;
            // Editing runs only for exactly one selected source that is unprotected and has
            // visible data, the same rule that enables the edit button.
            if (theMeasurement?.IsProtected(false) == false && theMeasurement?.isDataVisible(true) == true)
            {
                theMeasurement?.RequestEditing(sender);
            }
        }

        private void cmsCondition_Opening(object sender, CancelEventArgs e)
        {
            if (!mInitialized)
            {
                return;
            }

            // The menu is built for the first selected row; it is cancelled when no row is
            // selected.
            int rowIndex = dgvChannels.Rows.GetFirstRow(DataGridViewElementStates.Selected);
            if (rowIndex < 0 || rowIndex >= mDisplayedSources.Count)
            {
                e.Cancel = true;
                return;
            }

            cmsCondition.SuspendLayout();
            // Keeps only the first item, the designer's Add menu, and drops items from the
            // previous opening.
            while (cmsCondition.Items.Count > 1)
            {
                cmsCondition.Items.RemoveAt(cmsCondition.Items.Count - 1);
            }

            cmsCondition.Items.Add(new ToolStripSeparator());
            // Appends the selected element's own Home ribbon menu items after a separator.
            cmsCondition.Items.AddRange(mDisplayedSources[rowIndex].getCMItems(RibbonPageType.Home).ToArray());

            // Cut and copy are redirected so the copied data also carries the grid's text form.
            replaceCutCopyHandlerToSupportCopyToExcel(cmsCondition, processMenuHandlerCut,
                dgvChannels_ProcessCopyToClipboard);

            for (int i = 0; i < cmsCondition.Items.Count - 1; i++) //원 아이템을 출력을 제외한 나머지 메뉴를 숨김
            {
                // With several rows selected, only copy, cut, delete, export and paste stay
                // visible; a single selection shows the items again.
                if (dgvChannels.SelectedRows.Count > 1)
                {
                    if (!cmsCondition.Items[i].Text.Equals(App.Properties.Resources.strMenuCopy)
                        && !cmsCondition.Items[i].Text.Equals(App.Properties.Resources.strMenuCut)
                        && !cmsCondition.Items[i].Text.Equals(App.Properties.Resources.strMenuDelete)
                        && !cmsCondition.Items[i].Text.Equals(App.Properties.Resources.strMenuExport)
                        && !cmsCondition.Items[i].Text.Equals(App.Properties.Resources.strMenuPaste))
                    {
                        cmsCondition.Items[i].Visible = false;
                    }
                }
                else
                {
                    cmsCondition.Items[i].Visible = true;
                }
            }
            // Hiding items can leave separators next to each other, so duplicates are removed
            // before layout resumes.
            cmsCondition.removeDuplicateSeparators();
            cmsCondition.ResumeLayout();
            e.Cancel = false;
        }

        private void processMenuHandlerCut(object sender, EventArgs args)
        {
            // Passes the grid's text content so a cut also places the tabular text on the
            // clipboard.
            ClipboardData.processMenuHandlerCut(sender, args, GetExcelContentForClipboard());
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Column order Name, Description, Value matches the indices 0, 1 and 2 used by filtering,
        /// cell values and sorting; VirtualMode makes CellValueNeeded supply all cell values.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.dgvChannels = new GardeVik.MSRVirtualDataGridView();
            this.cmsCondition = new GardeVik.DynamicContextMenuStrip(this.components);
            this.tsmiAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiAddCondition = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiAddConditionCombination = new System.Windows.Forms.ToolStripMenuItem();
            this.tsMain = new GardeVik.MSRToolStrip();
            this.tssbAdd = new System.Windows.Forms.ToolStripSplitButton();
            this.tsbAddCondition = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbAddConditionCombination = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbEdit = new System.Windows.Forms.ToolStripButton();
            this.tsbDelete = new System.Windows.Forms.ToolStripButton();
            this.pnlHeader = new GardeVik.HeaderPanel();
            System.Windows.Forms.Panel pnlMain = new System.Windows.Forms.Panel();
            GardeVik.FilteredTextBoxColumn colName = new GardeVik.FilteredTextBoxColumn();
            GardeVik.FilteredTextBoxColumn colDescription = new GardeVik.FilteredTextBoxColumn();
            GardeVik.FilteredTextBoxColumn colValue = new GardeVik.FilteredTextBoxColumn();
            pnlMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvChannels)).BeginInit();
            this.cmsCondition.SuspendLayout();
            this.tsMain.SuspendLayout();
            this.pnlHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            pnlMain.Controls.Add(this.dgvChannels);
            pnlMain.Controls.Add(this.tsMain);
            pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            pnlMain.Location = new System.Drawing.Point(0, 20);
            pnlMain.Name = "pnlMain";
            pnlMain.Size = new System.Drawing.Size(830, 466);
            pnlMain.TabIndex = 1;
            // 
            // dgvChannels
            // 
            this.dgvChannels.AllowUserToAddRows = false;
            this.dgvChannels.AllowUserToDeleteRows = false;
            this.dgvChannels.AllowUserToOrderColumns = true;
            this.dgvChannels.AllowUserToResizeRows = false;
            this.dgvChannels.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvChannels.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvChannels.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dgvChannels.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
            this.dgvChannels.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvChannels.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            colName,
            colDescription,
            colValue});
            this.dgvChannels.ContextMenuStrip = this.cmsCondition;
            this.dgvChannels.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvChannels.EnableHeadersVisualStyles = false;
            this.dgvChannels.Location = new System.Drawing.Point(0, 25);
            this.dgvChannels.Name = "dgvChannels";
            this.dgvChannels.ReadOnly = true;
            this.dgvChannels.RowHeadersVisible = false;
            this.dgvChannels.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgvChannels.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvChannels.ShowCellErrors = false;
            this.dgvChannels.ShowEditingIcon = false;
            this.dgvChannels.ShowRowErrors = false;
            this.dgvChannels.Size = new System.Drawing.Size(830, 441);
            this.dgvChannels.TabIndex = 10;
            this.dgvChannels.VirtualMode = true;
            this.dgvChannels.GetFilterContents += new System.EventHandler<GardeVik.MSRVirtualDataGridView.FilterContentEventArgs>(this.dgvChannels_GetFilterContents);
            this.dgvChannels.FilterUpdate += new System.EventHandler(this.dgvChannels_FilterUpdate);
            this.dgvChannels.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvChannels_CellMouseDoubleClick);
            this.dgvChannels.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.dgvChannels_CellValueNeeded);
            this.dgvChannels.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvChannels_ColumnHeaderMouseClick);
            this.dgvChannels.SelectionChanged += new System.EventHandler(this.dgvChannels_SelectionChanged);
            this.dgvChannels.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvChannels_KeyDown);
            // 
            // colName
            // 
            colName.DataPropertyName = "Name";
            colName.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
            colName.FillWeight = 152.2843F;
            colName.HeaderText = "Name";
            colName.MinimumWidth = 160;
            colName.Name = "colName";
            colName.ReadOnly = true;
            colName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            colName.Width = 160;
            // 
            // colDescription
            // 
            colDescription.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            colDescription.DataPropertyName = "Description";
            colDescription.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
            colDescription.FillWeight = 73.85786F;
            colDescription.HeaderText = "Description";
            colDescription.MinimumWidth = 20;
            colDescription.Name = "colDescription";
            colDescription.ReadOnly = true;
            colDescription.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // colValue
            // 
            colValue.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
            colValue.HeaderText = "Value";
            colValue.MinimumWidth = 100;
            colValue.Name = "colValue";
            colValue.ReadOnly = true;
            colValue.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            colValue.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // cmsCondition
            // 
            this.cmsCondition.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiAdd});
            this.cmsCondition.Name = "cmsCondition";
            this.cmsCondition.Size = new System.Drawing.Size(106, 26);
            this.cmsCondition.Opening += new System.ComponentModel.CancelEventHandler(this.cmsCondition_Opening);
            // 
            // tsmiAdd
            // 
            this.tsmiAdd.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiAddCondition,
            this.tsmiAddConditionCombination});
            this.tsmiAdd.Name = "tsmiAdd";
            this.tsmiAdd.Size = new System.Drawing.Size(105, 22);
            this.tsmiAdd.Text = "Add...";
            // 
            // tsmiAddCondition
            // 
            this.tsmiAddCondition.Name = "tsmiAddCondition";
            this.tsmiAddCondition.Size = new System.Drawing.Size(207, 22);
            this.tsmiAddCondition.Tag = "0";
            this.tsmiAddCondition.Text = "Condition...";
            this.tsmiAddCondition.Click += new System.EventHandler(this.tsbAdd_Click);
            // 
            // tsmiAddConditionCombination
            // 
            this.tsmiAddConditionCombination.Name = "tsmiAddConditionCombination";
            this.tsmiAddConditionCombination.Size = new System.Drawing.Size(207, 22);
            this.tsmiAddConditionCombination.Tag = "1";
            this.tsmiAddConditionCombination.Text = "Condition combination...";
            this.tsmiAddConditionCombination.Click += new System.EventHandler(this.tsbAdd_Click);
            // 
            // tsMain
            // 
            this.tsMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tssbAdd,
            this.tsbEdit,
            this.tsbDelete});
            this.tsMain.Location = new System.Drawing.Point(0, 0);
            this.tsMain.Name = "tsMain";
            this.tsMain.Size = new System.Drawing.Size(830, 25);
            this.tsMain.Stretch = true;
            this.tsMain.TabIndex = 9;
            // 
            // tssbAdd
            // 
            this.tssbAdd.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbAddCondition,
            this.tsbAddConditionCombination});
            this.tssbAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tssbAdd.Name = "tssbAdd";
            this.tssbAdd.RightToLeftAutoMirrorImage = true;
            this.tssbAdd.Size = new System.Drawing.Size(99, 22);
            this.tssbAdd.Text = "Add condition";
            this.tssbAdd.ButtonClick += new System.EventHandler(this.tsbAdd_Click);
            // 
            // tsbAddCondition
            // 
            this.tsbAddCondition.Name = "tsbAddCondition";
            this.tsbAddCondition.Size = new System.Drawing.Size(207, 22);
            this.tsbAddCondition.Text = "Condition...";
            this.tsbAddCondition.Click += new System.EventHandler(this.tsbAdd_Click);
            // 
            // tsbAddConditionCombination
            // 
            this.tsbAddConditionCombination.Name = "tsbAddConditionCombination";
            this.tsbAddConditionCombination.Size = new System.Drawing.Size(207, 22);
            this.tsbAddConditionCombination.Text = "Condition combination...";
            this.tsbAddConditionCombination.Click += new System.EventHandler(this.tsbAdd_Click);
            // 
            // tsbEdit
            // 
            this.tsbEdit.Enabled = false;
            this.tsbEdit.Name = "tsbEdit";
            this.tsbEdit.Size = new System.Drawing.Size(94, 22);
            this.tsbEdit.Text = "Edit condition...";
            this.tsbEdit.Click += new System.EventHandler(this.tsbEdit_Click);
            // 
            // tsbDelete
            // 
            this.tsbDelete.Enabled = false;
            this.tsbDelete.Name = "tsbDelete";
            this.tsbDelete.Size = new System.Drawing.Size(120, 22);
            this.tsbDelete.Text = "Delete condition(s)...";
            this.tsbDelete.Click += new System.EventHandler(this.tsbDelete_Click);
            // 
            // pnlHeader
            // 
            this.pnlHeader.Controls.Add(pnlMain);
            this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlHeader.Location = new System.Drawing.Point(0, 0);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new System.Drawing.Size(830, 486);
            this.pnlHeader.TabIndex = 11;
            // 
            // ConditionalSourceContainerSheet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.pnlHeader);
            this.Name = "ConditionalSourceContainerSheet";
            this.Size = new System.Drawing.Size(830, 486);
            pnlMain.ResumeLayout(false);
            pnlMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvChannels)).EndInit();
            this.cmsCondition.ResumeLayout(false);
            this.tsMain.ResumeLayout(false);
            this.tsMain.PerformLayout();
            this.pnlHeader.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        #region Direction Control
        /// <summary>
        /// Orders condition sources by the sort column and direction chosen through header clicks
        /// and updates the column sort glyphs to match.
        /// </summary>
        private sealed class ConditionComparer : IComparer<ConditionSourceBase>
        {
            private readonly DataGridView mDGV;
            private int mSortIndex;
            private bool mIsDescending;

            public ConditionComparer(DataGridView dgv)
            {
                mDGV = dgv;
                // mSortIndex starts at 0, so the Name column is marked ascending from the start.
                mDGV.Columns[mSortIndex].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
            }

            public int Compare(ConditionSourceBase x, ConditionSourceBase y)
            {
                // The same instance is equal to itself without looking at any column.
                if (ReferenceEquals(x, y))
                {
                    return 0;
                }

                int result = 0;
                switch (mSortIndex)
                {
                    case 0:
                        {
                            result = x.Name.CompareTo(y.Name);
                            break;
                        }

                    case 1:
                        {
                            result = x.Description.CompareTo(y.Description);
                            break;
                        }

                    case 2:
                        {
                            PinChannelMsi xmsi = x.getDirectBoxElement<PinChannelMsi>();
                            // The value column compares the formatted text, not the numbers, so
                            // "10.00" sorts before "9.00"; a missing or invalid value compares as
                            // "---".
                            string strX = xmsi != null && xmsi.isMeasuredValueValid() ? xmsi.getValue(true).ToString("N") : "---";

                            PinChannelMsi ymsi = y.getDirectBoxElement<PinChannelMsi>();
                            string strY = ymsi != null && ymsi.isMeasuredValueValid() ? ymsi.getValue(true).ToString("N") : "---";

                            result = strX.CompareTo(strY);
                            break;
                        }
                }

                // Sort values if necessary.
                if (mSortIndex > 0 && result == 0)
                {
                    // Ties in the description or value column fall back to the name, e.g. two rows
                    // both showing "---" are ordered by name.
                    result = x.Name.CompareTo(y.Name);
                }

                if (mIsDescending)
                {
                    // Descending order flips the sign and normalises it to -1, 0 or 1.
                    result = result < 0 ? 1 : (result > 0 ? -1 : 0);
                }

                return result;
            }

            public void setSortIndex(int sortIndex)
            {
                // Repeating the current column only toggles direction and its glyph.
                if (mSortIndex == sortIndex)
                {
                    mIsDescending = !mIsDescending;
                    mDGV.Columns[mSortIndex].HeaderCell.SortGlyphDirection = mIsDescending ? SortOrder.Descending : SortOrder.Ascending;
                    return;
                }

                // Switching columns clears the old glyph and restarts in ascending order.
                mDGV.Columns[mSortIndex].HeaderCell.SortGlyphDirection = SortOrder.None;
                mIsDescending = false;
                mSortIndex = sortIndex;
                mDGV.Columns[mSortIndex].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
            }
        }
        #endregion
    }
}
