/*
 * Shows the direct variable children of one container element in a virtual-mode grid, and lets the
 * user filter, sort, select, add, edit and delete them. The rows come from mDisplayedSources,
 * which dgvVariableChannels_FilterUpdate rebuilds from mVariables. CellValueNeeded reads that list
 * by row index, so the list order is the on-screen order. Box notifications only set the two
 * mForce flags, and onIdle acts on them later. Selection flows both ways: ElementSelect maps box
 * selections onto rows, and SelectionChanged publishes row selections back to the box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using App.Properties;
using GardeVik;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Signals;

namespace RaceCon.GuiLayer
{
    public sealed class VariableContainerSheet : BaseSheet
    {
        /// <summary>
        /// Filtered and sorted variables in on-screen order; row i of the grid is element i of this
        /// list, so every handler indexes it with grid row indexes.
        /// </summary>
        private readonly List<ChannelVariable> mDisplayedSources = new List<ChannelVariable>();
        /// <summary>
        /// Holds the current sort column and direction, and is reused by every sort so that a
        /// filter rebuild keeps the user's chosen order.
        /// </summary>
        private readonly Comparer mComparer;

        /// <summary>
        /// Unfiltered visible children from the last filter rebuild; GetFilterContents reads this
        /// list so that filter choices also list values hidden by other column filters.
        /// </summary>
        private List<ChannelVariable> mVariables;

        /// <summary>
        /// Set by ElementUpdate when rows may have been added, removed or hidden, and consumed by
        /// onIdle as a full filter rebuild.
        /// </summary>
        private bool mForceFilterUpdate;
        /// <summary>
        /// Set for any other change to the container or a child, and consumed by onIdle as a
        /// repaint only.
        /// </summary>
        private bool mForceInvalidate;

        private IContainer components;
        private ToolStripButton tsbEdit;
        private ToolStripButton tsbDelete;
        private MSRVirtualDataGridView dgvChannels;
        private DynamicContextMenuStrip cmsVariable;
        private HeaderPanel pnlHeader;
        private MSRToolStrip tsMain;
        private ToolStripMenuItem tsmiAdd;
        private ToolStripButton tssbAdd;

        public VariableContainerSheet(BaseView view, VariableContainer variablesContainer)
            : base(view, variablesContainer)
        {
            this.InitializeComponent();

            // The comparer constructor writes a sort glyph onto column 0, so it needs the columns
            // that InitializeComponent creates.
            this.mComparer = new Comparer(this.dgvChannels);
            RenderManager.Instance.ApplyFlatRenderer(this.tsMain, true);

            this.tsmiAdd.Image = this.tssbAdd.Image = App.Properties.Resources.MathAdd;
            this.tsbEdit.Image = App.Properties.Resources.MathEdit;
            this.tsbDelete.Image = App.Properties.Resources.MathDelete;

            // Persists the user's column show/hide choices into settings; OnLoad reads the same
            // keys back.
            this.dgvChannels.ColumnVisibilityChanged += this.dgvColumnVisibilityChanged;
        }

        private VariableContainerSheet()
        {
            this.InitializeComponent();
            this.mComparer = new Comparer(this.dgvChannels);
        }

        public override void ElementSelect(object sender, BoxElementSet boxElementSet, SelectionChangeMode selectionChangeMode)
        {
            // Passing this as sender is how SelectionChanged publishes the grid's own selection,
            // so the grid never re-applies it to itself.
            if (sender == this)
            {
                return; // do not select itself - takes too much time, also preventing a sorting during next refresh
            }

            List<ChannelVariable> newSelection = new List<ChannelVariable>();
            foreach (BoxElement boxElement in boxElementSet.Keys)
            {
                // Keys that are not ChannelVariable cast to null, IndexOf finds no null in the
                // displayed list, and so they are skipped, as are variables hidden by the current
                // filter.
                ChannelVariable newElement = boxElement as ChannelVariable;

                if (this.mDisplayedSources.IndexOf(newElement) != -1)
                {
                    newSelection.Add(newElement);
                }
            }

            this.dgvChannels.setSelectedItems(this.mDisplayedSources, newSelection);

            base.ElementSelect(sender, boxElementSet, selectionChangeMode);
        }

        public override void ElementUpdate(BoxElement boxElement, BoxElementAction action)
        {
            // Before OnLoad finishes, or while the model is not marked dirty, notifications go
            // only to the base class and set no refresh flags.
            if (!((Box)BoxElement.mBox).Model.IsDirty || !this.mInitialized)
            {
                base.ElementUpdate(boxElement, action);
                return;
            }

            // A change in the owning device's availability only changes the header text, so it is
            // handled without touching the rows.
            if (action == BoxElementAction.AVAILABLE && boxElement == this.BoxElement.getDevice())
            {
                this.updateDeviceInfo();
            }
            else if (this.BoxElement == boxElement || boxElement.isChild(this.BoxElement))
            {
                switch (action)
                {
                    case BoxElementAction.ADD:
                    case BoxElementAction.REMOVE:
                    case BoxElementAction.CONVERSION:
                        this.mForceFilterUpdate = true;
                        break;
                    case BoxElementAction.ALIVE:
                        // An ALIVE change on the container itself only affects which buttons are
                        // enabled; on a child it can change visibility, so the rows are rebuilt.
                        if (boxElement == this.BoxElement)
                        {
                            this.UpdateProtectionState();
                        }
                        else
                        {
                            this.mForceFilterUpdate = true;
                        }
                        break;
                    default:
                        this.mForceInvalidate = true;
                        break;
                }
            }

            base.ElementUpdate(boxElement, action);
        }

        public override void enableSheet()
        {
            // A protected container disables the whole toolbar and removes the context menu from
            // the grid.
            this.tsMain.Enabled = !this.BoxElement.IsProtected(false);

            this.dgvChannels.ContextMenuStrip = this.tsMain.Enabled ? this.cmsVariable : null;
        }

        public override void onIdle(uint idleCounter)
        {
            // Flags set by many notifications between idle ticks collapse into at most one rebuild
            // or one repaint here.
            base.onIdle(idleCounter);

            if (this.mForceFilterUpdate)
            {
                // The rebuild clears and re-creates the rows, which covers a pending repaint, so
                // both flags are cleared.
                this.mForceFilterUpdate = this.mForceInvalidate = false;
                this.dgvVariableChannels_FilterUpdate(this, EventArgs.Empty);
            }
            else if (this.mForceInvalidate)
            {
                this.mForceInvalidate = false;
                this.dgvChannels.Invalidate();
            }
        }

        public override void AddExcelContentToClipboard()
        {
            // With no selected cells GetClipboardContent returns null, and null text is then
            // handed to the base.
            base.AddToClipboard(this.dgvChannels.GetClipboardContent()?.GetData(DataFormats.Text) as string);
        }

        public override string GetExcelContentForClipboard()
        {
            // Unlike AddExcelContentToClipboard, this returns an empty string rather than null
            // when nothing is selected.
            DataObject _doClipboard = this.dgvChannels.GetClipboardContent();

            if (_doClipboard != null)
            {
                return _doClipboard.GetData(DataFormats.Text).ToString();
            }

            return string.Empty;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            this.pnlHeader.HeaderImage = this.BoxElement.getImageSmall3D();
            this.updateDeviceInfo();
            // The rows must exist before AutoResizeColumns, which measures cell contents; the
            // rebuild also sets mVariables, which GetFilterContents needs.
            this.dgvVariableChannels_FilterUpdate(this, EventArgs.Empty);
            this.dgvChannels.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
            this.UpdateProtectionState();

            // Set after the first fill, so ElementUpdate, header clicks and the context menu
            // ignore events raised during loading.
            this.mInitialized = true;

            this.tssbAdd.Tag = typeof(ConditionSourceEvaluation);
            this.enableSheet();
            this.dgvChannels.ClearSelection();

            // Settings keys come from enum names, e.g. Columns.Minimum reads
            // "IsVariableSheetMinimumColumnVisible"; this overrides the designer default, which
            // hides the Value column.
            foreach (Columns columns in Enum.GetValues(typeof(Columns)))
            {
                this.dgvChannels.Columns[(int)columns].Visible = (bool)RcSettings.Default[$"IsVariableSheet{columns}ColumnVisible"];
            }
        }

        private void UpdateProtectionState()
        {
            // A null BoxElement counts as unprotected.
            bool hasBeenProtected = this.BoxElement?.IsProtected(false) ?? false;
            this.tssbAdd.Enabled = !hasBeenProtected;

            IList<ChannelVariable> selectedItems = this.dgvChannels.getSelectedItems(this.mDisplayedSources, out _);

            // Edit needs exactly one selected variable that is unprotected and has visible data;
            // Delete needs at least one selected variable, none of them protected.
            this.tsbEdit.Enabled = selectedItems != null && selectedItems.Count == 1 && !selectedItems.Any(x => x.IsProtected(false)) && selectedItems.All(x => x.isDataVisible(true));
            this.tsbDelete.Enabled = selectedItems != null && selectedItems.Count > 0 && !selectedItems.Any(x => x.IsProtected(false));
        }

        private void updateDeviceInfo()
        {
            // The header reads "<device> <container>", using the ToString of each element.
            this.pnlHeader.LabelText = string.Format("{0} {1}", this.BoxElement.getDevice(), this.BoxElement);
        }

        private void OnSearchForItem(object sender, MSRVirtualDataGridView.SearchForItemEventArgs e)
        {
            // Finds the first displayed row whose name starts with the typed text, ignoring case;
            // if no row matches, e.Index is left as the caller set it.
            for (int i = 0; i < this.mDisplayedSources.Count; i++)
            {
                if (this.mDisplayedSources[i].Name.StartsWith(e.Value, StringComparison.OrdinalIgnoreCase))
                {
                    e.Index = i;
                    return;
                }
            }
        }

        #region MSRVirtualDataGridView Events

        /// <summary>
        /// Rebuilds the rows. It reloads the visible direct children, drops every variable that any
        /// filtered column rejects on its displayed text, sorts with the current comparer and
        /// resets RowCount, so that virtual mode asks for every cell again.
        /// </summary>
        private void dgvVariableChannels_FilterUpdate(object sender, EventArgs e)
        {
            this.mVariables = BoxElement.removeInvisibleObjectsForGUI(VisibilityType.ProjectAndDataView, this.BoxElement.getDirectBoxElementList<ChannelVariable>());

            List<ChannelVariable> lFilteredVariables = new List<ChannelVariable>(this.mVariables);

            for (int iColumnIndex = 0; iColumnIndex < this.dgvChannels.Columns.Count; iColumnIndex++)
            {
                FilteredTextBoxColumn columnHeader = this.dgvChannels.Columns[iColumnIndex] as FilteredTextBoxColumn;

                // Only FilteredTextBoxColumns with a non-null Tag are treated as filtered; all
                // others are skipped.
                if (columnHeader == null || columnHeader.Tag == null)
                {
                    continue;
                }

                // RemoveAt(i) only shifts the entries after i, and those have already been
                // checked, so no entry is skipped.
                for (int i = lFilteredVariables.Count - 1; i >= 0; i--) // iterate the filtered variables in reverse order, since we want to remove entries from the end
                {
                    ChannelVariable _variable = lFilteredVariables[i];

                    switch (columnHeader.Index)
                    {
                        case (int) Columns.Name:
                            if (columnHeader.isFiltered(_variable.Name))
                            {
                                lFilteredVariables.RemoveAt(i);
                            }
                            break;
                        case (int) Columns.InitialValue:
                            if (columnHeader.isFiltered(_variable.Initial.ToString()))
                            {
                                lFilteredVariables.RemoveAt(i);
                            }
                            break;
                        case (int)Columns.Minimum:
                            if (columnHeader.isFiltered(_variable.Min.ToString()))
                            {
                                lFilteredVariables.RemoveAt(i);
                            }
                            break;
                        case (int)Columns.Maximum:
                            if (columnHeader.isFiltered(_variable.Max.ToString()))
                            {
                                lFilteredVariables.RemoveAt(i);
                            }
                            break;
                        case (int)Columns.Description:
                            if (columnHeader.isFiltered(_variable.Description))
                            {
                                lFilteredVariables.RemoveAt(i);
                            }
                            break;
                        case (int)Columns.Value:
                            if (_variable != null)
                            {
                                // The filter text must match what GetFilterContents offers, so
                                // invalid measurements are tested as "---".
                                if (columnHeader.isFiltered(_variable.isMeasuredValueValid() ? _variable.getValue(true).ToString("N") : "---"))
                                {
                                    lFilteredVariables.RemoveAt(i);
                                }
                            }
                            break;
                    }
                }
            }

            // The displayed list is filled in place and never replaced, so references to it stay
            // valid.
            this.mDisplayedSources.Clear();
            this.mDisplayedSources.AddRange(lFilteredVariables);
            this.mDisplayedSources.Sort(this.mComparer);
            this.dgvChannels.Rows.Clear();
            this.dgvChannels.RowCount = this.mDisplayedSources.Count;
        }

        /// <summary>
        /// Builds the choices for one column's filter from all unfiltered variables, keyed by
        /// display text; equal texts share one key, so each value appears once.
        /// </summary>
        private void dgvVariableChannels_GetFilterContents(object sender, MSRVirtualDataGridView.FilterContentEventArgs e)
        {
            for (int _i = 0; _i < this.mVariables.Count; ++_i)
            {
                ChannelVariable _variable = this.mVariables[_i];

                switch (e.ColIndex)
                {
                    case (int) Columns.Name:
                        e.FilterContents[_variable.Name] = _variable.Name;
                        break;
                    case (int) Columns.InitialValue:
                        e.FilterContents[_variable.Initial.ToString()] = _variable.Initial;
                        break;
                    case (int)Columns.Minimum:
                        e.FilterContents[_variable.Min.ToString()] = _variable.Min;
                        break;
                    case (int)Columns.Maximum:
                        e.FilterContents[_variable.Max.ToString()] = _variable.Max;
                        break;
                    case (int)Columns.Description:
                        e.FilterContents[_variable.Description] = _variable.Description;
                        break;
                    case (int)Columns.Value:
                        if (_variable != null)
                        {
                            string sValue = _variable.isMeasuredValueValid() ? _variable.getValue(true).ToString("N") : "---";
                            e.FilterContents[sValue] = sValue;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Virtual mode supplies each cell from mDisplayedSources; the row index is checked against
        /// both the grid and the list, because they can differ in count during a rebuild.
        /// </summary>
        private void dgvVariableChannels_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            if (e.RowIndex >= 0 && e.RowIndex < this.dgvChannels.RowCount && e.RowIndex < this.mDisplayedSources.Count)
            {
                ChannelVariable _variable = this.mDisplayedSources[e.RowIndex];
                bool isVariableDataVisible = _variable.isDataVisible(false);

                // A variable without visible data shows only its name; every other column is
                // blank.
                if (e.ColumnIndex > 0 && !isVariableDataVisible)
                {
                    e.Value = string.Empty;
                    return;
                }

                Color foregroundColor = _variable.GetForegroundColor(true);
                DataGridViewRow _row = this.dgvChannels.Rows[e.RowIndex];
                // Row colour is re-applied on every cell request, so it follows the variable's
                // current state on each repaint.
                _row.DefaultCellStyle.ForeColor = foregroundColor;

                switch (e.ColumnIndex)
                {
                    case (int) Columns.Name:
                        e.Value = _variable.Name;
                        break;
                    case (int) Columns.InitialValue:
                        e.Value = isVariableDataVisible ? (object)_variable.Initial : string.Empty;
                        break;
                    case (int) Columns.Minimum:
                        e.Value = isVariableDataVisible ? (object)_variable.Min : string.Empty;
                        break;
                    case (int)Columns.Maximum:
                        e.Value = isVariableDataVisible ? (object)_variable.Max : string.Empty;
                        break;
                    case (int)Columns.Description:
                        e.Value = isVariableDataVisible ? _variable.Description : string.Empty;
                        break;
                    case (int)Columns.Value:
                        ChannelVariable lVariable = _variable;

                        FilteredTextBoxCell lValueCell = _row.Cells[e.ColumnIndex] as FilteredTextBoxCell;

                        // Defaults for an invalid measurement: the text "---" and the offline
                        // image.
                        e.Value = "---";
                        lValueCell.Images = new Image[] {CachedResources.condition_offline};
                        if (lVariable.isMeasuredValueValid())
                        {
                            double lValue = lVariable.getValue(true);
                            if (lVariable.isVerbalConversion())
                            {
                                // The value is truncated to long for the lookup, e.g. 1.7 looks up
                                // key 1; a value missing from the dictionary shows the false text
                                // and image.
                                if (!lVariable.getVerbalDict().TryGetValue((long) lValue, out string lVerbalValue))
                                {
                                    e.Value = Resources.strFalse;
                                    lValueCell.Images = new Image[] {CachedResources.condition_false};
                                }
                                else
                                {
                                    e.Value = lVerbalValue;
                                    // A found verbal text gets the false image only when the raw
                                    // value is exactly 0; any other value, e.g. 1 or -1, gets the
                                    // true image.
                                    lValueCell.Images = new Image[] {lValue == 0.0 ? CachedResources.condition_false : CachedResources.condition_true};
                                }
                            }
                            else
                            {
                                // The "N" format uses the current culture, e.g. 1234.5 shows as
                                // "1,234.50" under en-US.
                                e.Value = lValue.ToString("N");
                            }
                        }
                        break;
                }
            }
        }

        private void dgvVariableChannels_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (!this.mInitialized || this.mDisplayedSources.Count <= 0 || e.Button != MouseButtons.Left)
            {
                return;
            }

            DataGridViewColumn column = this.dgvChannels.Columns[e.ColumnIndex];
            // For a column 120 pixels wide with a 22-pixel-high header, clicks at X above 98 are
            // ignored, so the square at the right edge stays with the header cell.
            if (e.X > column.Width - column.HeaderCell.Size.Height) // Header Sort Button Area
            {
                return;
            }

            // Clicking the same column again flips the direction, while clicking a new column
            // sorts it ascending; Refresh then redraws the re-sorted rows.
            this.mComparer.setSortIndex(e.ColumnIndex);
            this.mDisplayedSources.Sort(this.mComparer);
            this.dgvChannels.Refresh();
        }

        private void dgvVariableChannels_SelectionChanged(object sender, EventArgs e)
        {
            // Button states are refreshed for every change, even one that is not published.
            this.UpdateProtectionState();

            // Only a selection made while the sheet is visible and the grid has focus is published
            // to the box.
            if (!this.Visible || !this.dgvChannels.Focused)
            {
                return;
            }

            IList<ChannelVariable> selectedItems = this.dgvChannels.getSelectedItems(this.mDisplayedSources, out _);
            if (selectedItems == null)
            {
                return;
            }

            BoxElement.mBox.selectedBoxElementSet(this, new BoxElementSet(selectedItems.ToArray()));
        }

        private void dgvVariableChannels_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Double-clicks on header cells give row -1 and are ignored, like rows past the list.
            if (e.RowIndex < 0 || e.RowIndex >= this.mDisplayedSources.Count)
            {
                return;
            }

            ChannelVariable variable = this.mDisplayedSources[e.RowIndex];
            // Applies the same protection and visibility rules as the Edit button.
            if (variable.IsProtected(false) || !variable.isDataVisible(true))
            {
                return;
            }

            variable.RequestEditing(sender);
        }

        private void dgvVariableChannels_KeyDown(object sender, KeyEventArgs e)
        {
            // Shift+Delete, Ctrl+Delete and similar combinations are not handled here.
            if (e.KeyCode == Keys.Delete && e.Modifiers == Keys.None)
            {
                this.tsbDelete_Click(sender, e);
            }
        }

        #endregion MSRVirtualDataGridView Events

        #region GridView Context Menu Events

        private void dgvVariableChannels_ProcessCopyToClipboard(object sender, EventArgs args)
        {
            this.AddExcelContentToClipboard();
        }

        #endregion GridView Context Menu Events

        #region Context Menu Events

        private void tsbAdd_Click(object sender, EventArgs e)
        {
            // A null variable opens the dialog for a new variable in this container, shown modal
            // to the form named "MainView".
            using (EditVariableDlg editVariableDlg = new EditVariableDlg(this.BoxElement, null))
            {
                editVariableDlg.ShowDialog(Application.OpenForms["MainView"]);
            }
        }

        private void tsbDelete_Click(object sender, EventArgs e)
        {
            IList<ChannelVariable> selectedItems = this.dgvChannels.getSelectedItems(this.mDisplayedSources, out _);
            if (selectedItems == null)
            {
                return;
            }

            // The box selection is set to the grid's selected variables before the container's
            // delete handler runs.
            BoxElement.mBox.selectedBoxElementSet(this, new BoxElementSet(selectedItems.ToArray()));
            this.BoxElement.menuHandlerDelete(sender, e);
        }

        private void tsbEdit_Click(object sender, EventArgs e)
        {
            // Yields the single selected variable, or null when none or several are selected.
            ChannelVariable variable = this.dgvChannels.getSelectedItems(this.mDisplayedSources, out _) is IList<ChannelVariable> selectedItems && selectedItems != null && selectedItems.Count == 1 ? selectedItems.First() : null;
            if (variable?.IsProtected(false) == false && variable?.isDataVisible(true) == true)
            {
                variable?.RequestEditing(sender);
            }
        }

        #endregion Context Menu Events

        protected override void Dispose(bool disposing)
        {
            // The lists are cleared even when finalizing without disposing.
            this.mDisplayedSources?.Clear();
            this.mVariables?.Clear();
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the grid with six read-only filtered columns, added in the order of the Columns
        /// enum. VirtualMode is on, so cell values come from CellValueNeeded instead of stored
        /// cells.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.dgvChannels = new MSRVirtualDataGridView();
            this.cmsVariable = new DynamicContextMenuStrip(this.components);
            this.tsmiAdd = new ToolStripMenuItem();
            this.tsMain = new MSRToolStrip();
            this.tssbAdd = new ToolStripButton();
            this.tsbEdit = new ToolStripButton();
            this.tsbDelete = new ToolStripButton();
            this.pnlHeader = new HeaderPanel();
            FilteredTextBoxColumn colName = new FilteredTextBoxColumn();
            FilteredTextBoxColumn colInitial = new FilteredTextBoxColumn();
            FilteredTextBoxColumn colMin = new FilteredTextBoxColumn();
            FilteredTextBoxColumn colMax = new FilteredTextBoxColumn();
            FilteredTextBoxColumn colDescription = new FilteredTextBoxColumn();
            FilteredTextBoxColumn colValue = new FilteredTextBoxColumn();
            Panel pnlMain = new Panel();
            pnlMain.SuspendLayout();
            ((ISupportInitialize)this.dgvChannels).BeginInit();
            this.cmsVariable.SuspendLayout();
            this.tsMain.SuspendLayout();
            this.pnlHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // colName
            // 
            colName.DataPropertyName = "Name";
            colName.DefaultHeaderCellType = typeof(FilteredHeaderCell);
            colName.FillWeight = 152.2843F;
            colName.HeaderText = "Name";
            colName.MinimumWidth = 160;
            colName.Name = "colName";
            colName.ReadOnly = true;
            colName.SortMode = DataGridViewColumnSortMode.Programmatic;
            colName.Width = 160;
            // 
            // colInitial
            // 
            colInitial.DefaultHeaderCellType = typeof(FilteredHeaderCell);
            colInitial.HeaderText = "Initial value";
            colInitial.MinimumWidth = 120;
            colInitial.Name = "colInitial";
            colInitial.ReadOnly = true;
            colInitial.Width = 120;
            // 
            // colMin
            // 
            colMin.DefaultHeaderCellType = typeof(FilteredHeaderCell);
            colMin.HeaderText = "Minimum";
            colMin.MinimumWidth = 120;
            colMin.Name = "colMin";
            colMin.ReadOnly = true;
            colMin.Width = 120;
            // 
            // colMax
            // 
            colMax.DefaultHeaderCellType = typeof(FilteredHeaderCell);
            colMax.HeaderText = "Maximum";
            colMax.MinimumWidth = 120;
            colMax.Name = "colMax";
            colMax.ReadOnly = true;
            colMax.Width = 120;
            // 
            // colDescription
            // 
            colDescription.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            colDescription.DataPropertyName = "Description";
            colDescription.DefaultHeaderCellType = typeof(FilteredHeaderCell);
            colDescription.FillWeight = 73.85786F;
            colDescription.HeaderText = "Description";
            colDescription.MinimumWidth = 20;
            colDescription.Name = "colDescription";
            colDescription.ReadOnly = true;
            colDescription.SortMode = DataGridViewColumnSortMode.Programmatic;
            // 
            // colValue
            // 
            colValue.DefaultHeaderCellType = typeof(FilteredHeaderCell);
            colValue.HeaderText = "Value";
            colValue.MinimumWidth = 100;
            colValue.Name = "colValue";
            colValue.ReadOnly = true;
            colValue.Resizable = DataGridViewTriState.True;
            colValue.SortMode = DataGridViewColumnSortMode.Programmatic;
            colValue.Visible = false;
            // 
            // pnlMain
            // 
            pnlMain.Controls.Add(this.dgvChannels);
            pnlMain.Controls.Add(this.tsMain);
            pnlMain.Dock = DockStyle.Fill;
            pnlMain.Location = new Point(0, 20);
            pnlMain.Name = "pnlMain";
            pnlMain.Size = new Size(830, 466);
            pnlMain.TabIndex = 1;
            // 
            // dgvChannels
            // 
            this.dgvChannels.AllowUserToAddRows = false;
            this.dgvChannels.AllowUserToDeleteRows = false;
            this.dgvChannels.AllowUserToOrderColumns = true;
            this.dgvChannels.AllowUserToResizeRows = false;
            this.dgvChannels.BackgroundColor = SystemColors.Window;
            this.dgvChannels.BorderStyle = BorderStyle.None;
            this.dgvChannels.CellBorderStyle = DataGridViewCellBorderStyle.None;
            this.dgvChannels.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
            this.dgvChannels.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvChannels.Columns.AddRange(new DataGridViewColumn[] { colName, colInitial, colMin, colMax, colDescription, colValue });
            this.dgvChannels.ContextMenuStrip = this.cmsVariable;
            this.dgvChannels.Dock = DockStyle.Fill;
            this.dgvChannels.EnableHeadersVisualStyles = false;
            this.dgvChannels.Location = new Point(0, 25);
            this.dgvChannels.Name = "dgvChannels";
            this.dgvChannels.ReadOnly = true;
            this.dgvChannels.RowHeadersVisible = false;
            this.dgvChannels.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgvChannels.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvChannels.ShowCellErrors = false;
            this.dgvChannels.ShowEditingIcon = false;
            this.dgvChannels.ShowRowErrors = false;
            this.dgvChannels.Size = new Size(830, 441);
            this.dgvChannels.TabIndex = 10;
            this.dgvChannels.VirtualMode = true;
            this.dgvChannels.GetFilterContents += this.dgvVariableChannels_GetFilterContents;
            this.dgvChannels.FilterUpdate += this.dgvVariableChannels_FilterUpdate;
            this.dgvChannels.CellMouseDoubleClick += this.dgvVariableChannels_CellMouseDoubleClick;
            this.dgvChannels.CellValueNeeded += this.dgvVariableChannels_CellValueNeeded;
            this.dgvChannels.ColumnHeaderMouseClick += this.dgvVariableChannels_ColumnHeaderMouseClick;
            this.dgvChannels.SelectionChanged += this.dgvVariableChannels_SelectionChanged;
            this.dgvChannels.KeyDown += this.dgvVariableChannels_KeyDown;
            // 
            // cmsVariable
            // 
            this.cmsVariable.Items.AddRange(new ToolStripItem[] { this.tsmiAdd });
            this.cmsVariable.Name = "cmsVariable";
            this.cmsVariable.Size = new Size(106, 26);
            this.cmsVariable.Opening += this.cmsVariable_Opening;
            // 
            // tsmiAdd
            // 
            this.tsmiAdd.Name = "tsmiAdd";
            this.tsmiAdd.Size = new Size(105, 22);
            this.tsmiAdd.Text = "Add...";
            this.tsmiAdd.Click += this.tsbAdd_Click;
            // 
            // tsMain
            // 
            this.tsMain.GripStyle = ToolStripGripStyle.Hidden;
            this.tsMain.Items.AddRange(new ToolStripItem[] { this.tssbAdd, this.tsbEdit, this.tsbDelete });
            this.tsMain.Location = new Point(0, 0);
            this.tsMain.Name = "tsMain";
            this.tsMain.Size = new Size(830, 25);
            this.tsMain.Stretch = true;
            this.tsMain.TabIndex = 9;
            // 
            // tssbAdd
            // 
            this.tssbAdd.Name = "tssbAdd";
            this.tssbAdd.RightToLeftAutoMirrorImage = true;
            this.tssbAdd.Size = new Size(86, 22);
            this.tssbAdd.Text = "Add Variable...";
            this.tssbAdd.Click += this.tsbAdd_Click;
            // 
            // tsbEdit
            // 
            this.tsbEdit.Enabled = false;
            this.tsbEdit.Name = "tsbEdit";
            this.tsbEdit.Size = new Size(84, 22);
            this.tsbEdit.Text = "Edit Variable...";
            this.tsbEdit.Click += this.tsbEdit_Click;
            // 
            // tsbDelete
            // 
            this.tsbDelete.Enabled = false;
            this.tsbDelete.Name = "tsbDelete";
            this.tsbDelete.Size = new Size(115, 22);
            this.tsbDelete.Text = "Delete variables(s)...";
            this.tsbDelete.Click += this.tsbDelete_Click;
            // 
            // pnlHeader
            // 
            this.pnlHeader.Controls.Add(pnlMain);
            this.pnlHeader.Dock = DockStyle.Fill;
            this.pnlHeader.Location = new Point(0, 0);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new Size(830, 486);
            this.pnlHeader.TabIndex = 11;
            // 
            // VariableContainerSheet
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Control;
            this.Controls.Add(this.pnlHeader);
            this.Name = "VariableContainerSheet";
            this.Size = new Size(830, 486);
            pnlMain.ResumeLayout(false);
            pnlMain.PerformLayout();
            ((ISupportInitialize)this.dgvChannels).EndInit();
            this.cmsVariable.ResumeLayout(false);
            this.tsMain.ResumeLayout(false);
            this.tsMain.PerformLayout();
            this.pnlHeader.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Orders variables by the clicked column, with the name as the tie-breaker, and keeps the
        /// column's sort glyph in step with the direction.
        /// </summary>
        private sealed class Comparer : IComparer<ChannelVariable>
        {
            private readonly DataGridView mDGV;
            /// <summary>
            /// Starts at 0, the Name column, in ascending order.
            /// </summary>
            private int mSortIndex;
            private bool mIsDescending;

            public Comparer(DataGridView dgv)
            {
                this.mDGV = dgv;
                this.mDGV.Columns[this.mSortIndex].HeaderCell.SortGlyphDirection = SortOrder.Ascending; // initially set the visual state according to the displayed order
            }

            public int Compare(ChannelVariable x, ChannelVariable y)
            {
                if (x == y)
                {
                    return 0;
                }

                int result = 0;

                switch (this.mSortIndex)
                {
                    case (int) Columns.Name:
                        // Name and Description use string CompareTo, which compares by the current
                        // culture.
                        result = x.Name.CompareTo(y.Name);
                        break;
                    case (int) Columns.InitialValue:
                        result = x.Initial.CompareTo(y.Initial);
                        break;
                    case (int)Columns.Minimum:
                        result = x.Min.CompareTo(y.Min);
                        break;
                    case (int)Columns.Maximum:
                        result = x.Max.CompareTo(y.Max);
                        break;
                    case (int)Columns.Description:
                        result = x.Description.CompareTo(y.Description);
                        // The Value column has no case here, so result stays 0 and the name
                        // tie-break orders those rows by name alone.
                        break;
                }

                // additionally compare the variable name
                if (this.mSortIndex > (int) Columns.Name && result == 0)
                {
                    result = x.Name.CompareTo(y.Name);
                }

                // Flip the sort order if necessary.
                if (this.mIsDescending)
                {
                    // Any negative result becomes 1 and any positive one -1, rather than negating,
                    // so int.MinValue cannot overflow.
                    result = result < 0 ? 1 : result > 0 ? -1 : 0;
                }

                return result;
            }

            public void setSortIndex(int sortIndex)
            {
                // A second click on the same column only flips the direction and its glyph.
                if (this.mSortIndex == sortIndex)
                {
                    this.mIsDescending = !this.mIsDescending;
                    this.mDGV.Columns[this.mSortIndex].HeaderCell.SortGlyphDirection = (this.mIsDescending ? SortOrder.Descending : SortOrder.Ascending);
                }
                else
                {
                    // The old column's glyph is cleared before the index moves, since it is read
                    // through mSortIndex.
                    this.mDGV.Columns[this.mSortIndex].HeaderCell.SortGlyphDirection = SortOrder.None;
                    this.mIsDescending = false;
                    this.mSortIndex = sortIndex;
                    this.mDGV.Columns[this.mSortIndex].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
                }
            }
        }

        #region Context Menu

        /// <summary>
        /// Rebuilds the menu on every open from the first selected row's variable, and cancels the
        /// open when no row is selected.
        /// </summary>
        private void cmsVariable_Opening(object sender, CancelEventArgs e)
        {
            if (!this.mInitialized)
            {
                return;
            }

            int lFirstSelectedRow = this.dgvChannels.Rows.GetFirstRow(DataGridViewElementStates.Selected);

            if (lFirstSelectedRow < 0 || lFirstSelectedRow >= this.mDisplayedSources.Count)
            {
                e.Cancel = true;
                return;
            }

            this.cmsVariable.SuspendLayout();

            // Starts from the fixed "Add..." item and a fresh separator, then appends the
            // variable's own items.
            while (this.cmsVariable.Items.Count > 1) // remove submenu if one was added in an earlier run, but keep at least the "Add..." menu item
            {
                this.cmsVariable.Items.RemoveAt(this.cmsVariable.Items.Count - 1);
            }

            this.cmsVariable.Items.Add(new ToolStripSeparator());

            // For a protected container everything, including "Add...", is removed before the
            // variable's items are added.
            if (this.BoxElement.IsProtected(false))
            {
                this.cmsVariable.Items.Clear();
            }

            this.cmsVariable.Items.AddRange(this.mDisplayedSources[lFirstSelectedRow].getCMItems(RibbonPageType.None).ToArray());
            // Routes cut and copy to this sheet's handlers, which use the grid's text.
            base.replaceCutCopyHandlerToSupportCopyToExcel(this.cmsVariable, this.processMenuHandlerCut, this.dgvVariableChannels_ProcessCopyToClipboard);

            for (int i = 0; i < this.cmsVariable.Items.Count - 1; i++)
            {
                // With several rows selected, only copy, cut, export and delete are left visible;
                // a single selection shows every item.
                if (this.dgvChannels.SelectedRows.Count > 1)
                {
                    if (!this.cmsVariable.Items[i].Text.Equals(Resources.strMenuCopy) && !this.cmsVariable.Items[i].Text.Equals(Resources.strMenuCut)
                        && !this.cmsVariable.Items[i].Text.Equals(Resources.strMenuExport) && !this.cmsVariable.Items[i].Text.Equals(Resources.strMenuDelete))
                    {
                        this.cmsVariable.Items[i].Visible = false;
                    }
                }
                else
                {
                    this.cmsVariable.Items[i].Visible = true;
                }
            }
            // Hiding items can leave separators next to each other, which are removed here.
            this.cmsVariable.removeDuplicateSeparators();

            this.cmsVariable.ResumeLayout();
            e.Cancel = false;
        }

        private void processMenuHandlerCut(object sender, EventArgs args)
        {
            // Passes the grid's selected text as the content for the cut handler.
            ClipboardData.processMenuHandlerCut(sender, args, this.GetExcelContentForClipboard());
        }

        #endregion Context Menu

        /// <summary>
        /// The values 0 to 5 double as indexes into dgvChannels.Columns and as the name parts of
        /// the column visibility settings keys.
        /// </summary>
        private enum Columns // corresponding to the order of 'DataGridViewColumn' entries within the data grid view
        {
            Name,
            InitialValue,
            Minimum,
            Maximum,
            Description,
            Value,
        }

        private void dgvColumnVisibilityChanged(object sender, CancelEventArgs e)
        {
            // Menu text has its spaces removed and is parsed ignoring case, e.g. "Initial value"
            // becomes Columns.InitialValue; text that matches no member writes no setting.
            if (sender is ToolStripMenuItem item && Enum.TryParse(item.Text.Replace(" ", string.Empty), true, out Columns columns))
            {
                RcSettings.Default[$"IsVariableSheet{columns}ColumnVisible"] = item.Checked;
            }
        }
    }
}
