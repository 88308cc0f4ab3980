/*
 * Extends MSRDataGridView with a hidden, read-only filler column appended after the real columns,
 * plus typeahead search, drag-over auto-scrolling, keyboard selection moves and a header context
 * menu for hiding and restoring columns. The filler is shown only when no visible column already
 * fills the width. Loops over Columns stop before the last index, which is the slot where
 * AddFillColumn puts mFillColumn. Typed characters collect in mSearchStr and are passed to
 * OnSearchForItem until mSearchTimer clears them. getSelectedItems and setSelectedItems map rows
 * to a caller's list by position, so a selection and its scroll offset can be saved and restored
 * around a refill. Column filters live in column Tags and are reported through filterUpdate,
 * GetFilterContents and FilterUpdate.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.ComponentModel.Design;
using System.Windows.Forms;
using GardeVik.Win32;
using RaceCon.GuiLayer;
using RaceCon.Common;

namespace GardeVik
{
    public class MSRVirtualDataGridView : MSRDataGridView
    {
        #region Columns

        /// <summary>
        /// Filler column, added once by AddFillColumn as the last column; it takes leftover width
        /// in Fill mode, and its Visible flag is recomputed whenever column visibility changes.
        /// </summary>
        private readonly DataGridViewColumn mFillColumn = new DataGridViewColumn();

        #endregion // Columns

        #region Public Properties

        /// <summary>
        /// When false, OnCreateControl adds no filler column, the filler stays hidden, and a click
        /// in the last column no longer clears the selection.
        /// </summary>
        [Category("DORROVIK Gui Appearance"), Description("Gets or sets a value whether the grid sets always the last visible column to fill."), DefaultValue(true)]
        public bool AlwaysFillLastColumn { get; set; } = true;

        #endregion

        #region Contructor

        public MSRVirtualDataGridView()
        {
            // Builds the header menu and the search timer; the timer starts out enabled.
            InitializeComponent();
        }

        #endregion // Contructor

        #region Methods

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // Only letters, digits and underscore feed the typeahead, and only when a handler is
            // attached; other keys go to the base grid. Each key restarts the one-second timer, so
            // typing a then b within a second searches for "ab", while a longer pause lets
            // SearchTimerTick clear the buffer first.
            if (OnSearchForItem != null && (char.IsLetterOrDigit(e.KeyChar) || e.KeyChar == '_'))
            {
                mSearchTimer.Stop();
                mSearchStr.Append(e.KeyChar);
                var v = new SearchForItemEventArgs(mSearchStr.ToString());
                OnSearchForItem(this, v);

                // The handler reports a match by setting Index, and -1 means no match. If the
                // matched row is already selected, nothing changes, so an existing multi-row
                // selection that includes it is kept.
                if (v.Index > -1 && !Rows[v.Index].Selected)
                    selectSingleRow(v.Index);
                mSearchTimer.Start();
                // Marking the key as handled stops the base grid from also acting on it.
                e.Handled = true;
                return;
            }

            base.OnKeyPress(e);
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            // At design time nothing below runs, so no filler column is added there.
            if (DesignMode)
                return;

            // The filler reuses the first column's cell template; with no columns at this point,
            // no filler is added.
            if (Columns.Count > 0 && AlwaysFillLastColumn)
                AddFillColumn(Columns[0].CellTemplate);
                
            bool fillColumnFound = false;
            for (int i = 0; i < Columns.Count - 1; i++)
            {
                var c       = Columns[i];
                var cStyle  = c.DefaultCellStyle;

                // Sorted columns get a tinted background: dark gray in high-contrast or
                // black-window themes, AliceBlue otherwise. Unsorted columns keep the window
                // color.
                cStyle.BackColor = c.HeaderCell.SortGlyphDirection == SortOrder.None
                                   ? SystemColors.Window
                                   : SystemInformation.HighContrast || SystemColors.Window.ToArgb() == Color.Black.ToArgb()
                                     ? ControlPaint.Dark(Color.DarkGray)
                                     : Color.AliceBlue;

                c.HeaderCell.ContextMenuStrip = cmsHeaderMenu;

                // A visible column that is already in Fill mode makes the filler unnecessary, so
                // the filler stays hidden.
                if (c.Visible
                    && c.AutoSizeMode == DataGridViewAutoSizeColumnMode.Fill)
                    fillColumnFound = true;
            }

            mFillColumn.Visible = !fillColumnFound && AlwaysFillLastColumn;
        }

        private void AddFillColumn(DataGridViewCell fillColumnTemplate)
        {
            // Contains makes this idempotent, so a second call leaves the grid unchanged.
            if (!Columns.Contains(mFillColumn))
            {
                mFillColumn.CellTemplate                = fillColumnTemplate;
                mFillColumn.DefaultCellStyle.BackColor  = SystemColors.Window;
                mFillColumn.AutoSizeMode                = DataGridViewAutoSizeColumnMode.Fill;
                mFillColumn.HeaderCell.ContextMenuStrip = cmsHeaderMenu;
                // Starts hidden; OnCreateControl then sets Visible from its check for Fill-mode
                // columns.
                mFillColumn.Visible                     = false;
                mFillColumn.ReadOnly                    = true;

                Columns.Add(mFillColumn);
            }
        }

        protected override void OnDragOver(DragEventArgs drgevent)
        {
            base.OnDragOver(drgevent);

            // The tick count is compared with mDelayedSelectionTime, so with
            // DelayedSelectionOnDragOver set a scroll step happens at most once per
            // MouseHoverTime.
            var t = Kernel32Imports.GetTickCount64();
            if (AllowScrollOnDrag
                && (!DelayedSelectionOnDragOver || t - mDelayedSelectionTime > (ulong)SystemInformation.MouseHoverTime))
            {
                var pt      = PointToClient(new Point(drgevent.X, drgevent.Y));
                // The hot band at the top and bottom is half the first row's height, so with
                // 22-pixel rows the cursor must be within 11 pixels of an edge. With no rows the
                // band is zero wide and no scroll is triggered.
                var xOffset = 0;
                if (Rows.Count > 0)
                    xOffset = Rows[0].Height / 2;
 
                if (VerticalScrollBar == null)
                    return;

                // WM_VSCROLL with SB_LINEDOWN or SB_LINEUP scrolls the grid by one line, with the
                // scroll bar's handle passed as lParam.
                if (pt.Y > Height - xOffset)
                    Interop.SendMessage(Handle, WM_VSCROLL, SB_LINEDOWN, VerticalScrollBar.Handle);
                else if (pt.Y < xOffset)
                    Interop.SendMessage(Handle, WM_VSCROLL, SB_LINEUP, VerticalScrollBar.Handle);
                // The timestamp updates on every qualifying pass, even when the cursor is outside
                // both bands, so the delay restarts from the last check.
                mDelayedSelectionTime = t;
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            var hitTest = HitTest(e.X, e.Y);
            // Outside row-selection mode, a click on the last column, where the filler sits when
            // AlwaysFillLastColumn is set, clears the selection.
            if (!SelectingRows && hitTest.ColumnIndex == Columns.Count - 1 && AlwaysFillLastColumn)
                ClearSelection();

            // A right click on an unselected row replaces the selection with that row. A right
            // click inside an existing selection keeps the whole selection.
            if (e.Button == MouseButtons.Right && SelectingRows && hitTest.RowIndex >= 0 && hitTest.RowIndex < Rows.Count)
            {
                var wasSelected = Rows[hitTest.RowIndex].Selected;

                if (!wasSelected)
                {
                    ClearSelection();
                    SetSelectedRowCore(
                            hitTest.RowIndex,
                            true);
                }
            }

            // Checks by identity against mFillColumn, which also matches when columns added later
            // push the filler away from the last index.
            if (!SelectingRows && hitTest.ColumnIndex >= 0 && hitTest.ColumnIndex < ColumnCount && Columns[hitTest.ColumnIndex] == mFillColumn)
                ClearSelection();
        }

        protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
        {
            // Right and middle clicks, and clicks on columns not in Programmatic sort mode, return
            // without calling the base handler.
            if (e.Button != MouseButtons.Left)
                return;

            var c = Columns[e.ColumnIndex];
            if (c.SortMode != DataGridViewColumnSortMode.Programmatic)
                return;

            // The wait cursor stays up while the base handler and the recoloring run.
            Cursor.Current = Cursors.WaitCursor;

            base.OnColumnHeaderMouseClick(e);

            for (int i = 0; i < Columns.Count - 1; i++)
            {
                c       = Columns[i];
                var cStyle = c.DefaultCellStyle;
                // Same tint rule as in OnCreateControl, run again because the base click may have
                // changed the sort glyphs.
                cStyle.BackColor = c.HeaderCell.SortGlyphDirection == SortOrder.None
                                   ? SystemColors.Window
                                   : SystemInformation.HighContrast || SystemColors.Window.ToArgb() == Color.Black.ToArgb()
                                     ? ControlPaint.Dark(Color.DarkGray)
                                     : Color.AliceBlue;
            }

            Cursor.Current = Cursors.Default;
        }

        #endregion // Methods

        #region Events

        [Category("DORROVIK Gui Appearance"), Description("Add a handler to fill a columns' filter list")]
        public event EventHandler<FilterContentEventArgs> GetFilterContents;

        [Category("DORROVIK Gui Appearance"), Description("Add a handler to react to a new filter setting")]
        public event EventHandler FilterUpdate;

        [Category("DORROVIK Gui Appearance"), Description("Add a handler to react to opening the column header context menu")]
        public event CancelEventHandler HeaderContectMenuOpening;

        /// <summary>
        /// Raised from the header menu after a column's Visible flag is set, with the menu item as
        /// sender and null args.
        /// </summary>
        [Category("DORROVIK Gui Appearance"), Description("Add a handler to react to opening the column header context menu")]
        public event CancelEventHandler ColumnVisibilityChanged;

        /// <summary>
        /// Raised on each typeahead keystroke with the text typed so far; the handler sets
        /// SearchForItemEventArgs.Index to the matching row.
        /// </summary>
        public event EventHandler<SearchForItemEventArgs> OnSearchForItem;

        #endregion // Events

        #region Member

        /// <summary>
        /// Win32 scroll message and line-step codes that OnDragOver sends to the grid.
        /// </summary>
        private const int WM_VSCROLL  = 0x115;
        private const int SB_LINEUP   = 0;
        private const int SB_LINEDOWN = 1;

        /// <summary>
        /// Typeahead buffer shared by OnKeyPress, SearchStr and SearchTimerTick.
        /// </summary>
        private readonly StringBuilder mSearchStr = new StringBuilder();

        private ContextMenuStrip cmsHeaderMenu;
        private IContainer components;
        private ToolStripMenuItem tsmiReset2Default;
        private Timer mSearchTimer;
        /// <summary>
        /// Set at construction, so with DelayedSelectionOnDragOver the first drag scroll comes at
        /// least MouseHoverTime after the grid was created.
        /// </summary>
        private ulong mDelayedSelectionTime = Kernel32Imports.GetTickCount64();

        #endregion

        #region Public Properties

        [Browsable(false), DefaultValue("")]
        public string SearchStr
        {
            get => mSearchStr.ToString();
            set
            {
                // Setting Length to 0 and then appending replaces the buffer; a null value leaves
                // it empty.
                mSearchStr.Length = 0;
                mSearchStr.Append(value);
            }
        }

        [DefaultValue(false)]
        [Category("DORROVIK Gui Appearance")]
        [Description("Delayes the row selection on dragging over by 'MouseHoverTime'")]
        public bool DelayedSelectionOnDragOver { get; set; }

        [DefaultValue(false)]
        [Category("DORROVIK Gui Appearance")]
        [Description("Allows scrolling the datagridview on drag if there is a vertical scrollbar.")]
        public bool AllowScrollOnDrag { get; set; }

        #endregion

        #region Private functions

        private void SearchTimerTick(object sender, EventArgs e)
        {
            // Fires one second after the last keystroke, since each key restarts the timer, and
            // ends the current search word. Stopping the timer keeps it from firing again until
            // the next key.
            if (mSearchStr.Length > 0)
                mSearchStr.Clear();
            mSearchTimer.Stop();
        }

        #endregion

        #region Public function

        /// <summary>
        /// Stops painting until EndUpdate, so a re-sort or refill repaints once.
        /// </summary>
        public void BeginUpdate() => this.SuspendDrawing();

        /// <summary>
        /// Resumes the painting that BeginUpdate stopped.
        /// </summary>
        public void EndUpdate() => this.ResumeDrawing();

        /// <summary>
        /// Moves or extends the row selection for navigation keys and scrolls the target row into
        /// view; returns false only when the grid has no rows. keyData must match a case exactly,
        /// so other modifier combinations leave index at the first selected row.
        /// </summary>
        public bool MoveOrExpandSelection(Keys keyData)
        {
            if (RowCount < 1)
                return false;
            this.SuspendDrawing();
            // index starts at the lowest selected row, or -1 when nothing is selected.
            int index = this.Rows.GetFirstRow(DataGridViewElementStates.Selected);
            // Without Shift the old selection is dropped and only the target row ends up selected;
            // with Shift the target row is added to the selection.
            if ((keyData & Keys.Shift) == Keys.None)
                this.ClearSelection();

            var firstDisplayedRow = FirstDisplayedScrollingRowIndex;
            var displayedRowCount = DisplayedRowCount(true);
            switch (keyData)
            {
                case Keys.PageUp:
                case Keys.PageDown:
                    // Page keys jump by the number of rows shown, partly visible ones included:
                    // from row 5 with 10 rows shown, PageDown targets row 15.
                    index += keyData == Keys.PageUp ? -displayedRowCount : displayedRowCount;
                    break;
                case Keys.Up:
                case Keys.Down:
                    index += keyData == Keys.Up ? -1 : 1;
                    break;
                case Keys.Shift | Keys.Up:
                    // Shift+Up extends above the topmost selected row, so with rows 4 to 6
                    // selected the target is row 3. With nothing selected the default is index + 1
                    // = 0, which gives -1, and the clamp raises it to 0.
                    index = this.SelectedRows.Cast<DataGridViewRow>().Select(x => x.Index).DefaultIfEmpty(index + 1).Min() - 1;
                    break;
                case Keys.Shift | Keys.Down:
                    // Shift+Down extends below the bottom selected row, so rows 4 to 6 give row 7.
                    // With nothing selected, -2 + 1 = -1 is clamped to 0.
                    index = this.SelectedRows.Cast<DataGridViewRow>().Select(x => x.Index).DefaultIfEmpty(index - 1).Max() + 1;
                    break;
            }
            // The clamp keeps every move inside 0 to RowCount-1, so Up on row 0 stays on row 0.
            index = Math.Min(RowCount - 1, Math.Max(0, index));
            this.Rows[index].Selected = true;

            // Scrolls only when the target lies outside the displayed range. The target then
            // becomes the top row, and if the grid rejects that index the view falls back to row
            // 0.
            if (index < firstDisplayedRow || index > firstDisplayedRow + displayedRowCount - 1)
            {
                try
                {
                    this.FirstDisplayedScrollingRowIndex = index;
                }
                catch
                {
                    this.FirstDisplayedScrollingRowIndex = 0;
                }
            }
            this.ResumeDrawing();
            return true;
        }

        /// <summary>
        /// Replaces the selection with one row, makes it the current row and the anchor, and by
        /// default scrolls it to the top. The selection is cleared before the index check, so an
        /// out-of-range index or an empty display leaves nothing selected.
        /// </summary>
        public void selectSingleRow(int rowIndex, bool isForceScrolling = true)
        {
            try
            {
                this.SuspendDrawing();
                this.ClearSelection();

                if (rowIndex < 0 || rowIndex >= Rows.Count 
                    || this.FirstDisplayedCell == null)
                    return;

                // Moves the current cell to this row in the first displayed column and sets the
                // anchor there, without validating the old cell. FirstDisplayedCell is null when
                // nothing is displayed, hence the check above.
                SetCurrentCellAddressCore(this.FirstDisplayedCell.ColumnIndex, rowIndex, true, false, true);
                SetSelectedRowCore(rowIndex, true);

                try
                {
                    if (isForceScrolling)
                        FirstDisplayedScrollingRowIndex = rowIndex;
                }
                catch (InvalidOperationException /*ignore index out of range*/)
                {
                    ;
                }
            }
            finally
            {
                // Also runs on the early return, so drawing resumes on every path.
                this.ResumeDrawing();
            }
        }

        /// <summary>
        /// Adds one row without clearing the others. Each call also moves the current cell and the
        /// anchor, so after a batch the last added row is current.
        /// </summary>
        public void selectMultipleRows(int rowIndex)
        {
            if (rowIndex < 0 || rowIndex >= Rows.Count
                || this.FirstDisplayedCell == null)
                return;
            
            SetCurrentCellAddressCore(this.FirstDisplayedCell.ColumnIndex, rowIndex, true, false, true);
            SetSelectedRowCore(rowIndex, true);
        }

        /// <summary>
        /// Returns the items at the selected row indexes in ascending row order, and sets offset to
        /// how far the first selected row lies below the top displayed row (first selected 12 and
        /// top displayed 10 give 2). Returns null with offset -1 when nothing is selected, the list
        /// is empty, or the first selected row is past the list's end. A later selected row past
        /// the end stops the loop.
        /// </summary>
        public List<T> getSelectedItems<T>(IList<T> displayedItems, out int offset)
        {
            offset = -1;
            var selectedRow = Rows.GetFirstRow(DataGridViewElementStates.Selected);

            if (selectedRow == -1
                || displayedItems.Count == 0
                || selectedRow >= displayedItems.Count)
                return null;

            var retList = new List<T>();

            retList.Add(displayedItems[selectedRow]);

            for (int lastRowIndex = Rows.GetNextRow(selectedRow, DataGridViewElementStates.Selected);
                 lastRowIndex != -1 && lastRowIndex < displayedItems.Count;
                 lastRowIndex = Rows.GetNextRow(lastRowIndex, DataGridViewElementStates.Selected))
            {
                retList.Add(displayedItems[lastRowIndex]);
                if (selectedRow > lastRowIndex)
                    selectedRow = lastRowIndex;
            }
            offset = selectedRow - Rows.GetFirstRow(DataGridViewElementStates.Displayed);

            return retList;
        }

        /// <summary>
        /// Restores a selection taken by getSelectedItems: each item found in displayedItems
        /// selects its row, and with an offset the smallest selected row is scrolled to that many
        /// rows below the top. Items that are not displayed are skipped, and a null selectedItems
        /// only clears the selection.
        /// </summary>
        public void setSelectedItems<T>(IList<T> displayedItems, IList<T> selectedItems, int offset = -1)
        {
            this.ClearSelection();
            if (selectedItems == null)
                return;

            var displayItemIndexes = new Dictionary<T, int>();

            int IndexOfDisplayItem(T item)
            {
                if (!displayItemIndexes.TryGetValue(item, out int foundIndex))
                    return -1;
                return foundIndex;
            }

            // The dictionary makes each lookup constant time; a duplicate or null item in
            // displayedItems makes Add throw.
            for (int i = 0; i < displayedItems.Count; i++)
                displayItemIndexes.Add(displayedItems[i], i);

            int index           = Int32.MaxValue;
            for (int i = 0; i < selectedItems.Count; i++)
            {
                var item        = selectedItems[i];
                var itemIndex   = IndexOfDisplayItem(item);
                if (itemIndex != -1)
                {
                    // The first match goes through selectSingleRow, which clears and scrolls;
                    // later matches are only added. index tracks the smallest matched row.
                    if (index == Int32.MaxValue)
                        selectSingleRow(itemIndex);
                    else
                        selectMultipleRows(itemIndex);
                    if (index > itemIndex)
                        index = itemIndex;
                }
            }

            // With no offset given, or no item found, the scroll set by selectSingleRow stays as
            // it is.
            if (offset == -1 || index == Int32.MaxValue)
                return;

            var indexOffset         = index - offset;
            try
            {
                // With index 12 and offset 2 the top row becomes 10; a negative result is clamped
                // to 0.
                this.FirstDisplayedScrollingRowIndex = indexOffset > 0 ? indexOffset : 0;
                this.Invalidate();
            } 
            catch (Exception/*ignore any index errors*/)
            { }
        }

        #endregion

        #region Callbacks


        /// <summary>
        /// Refreshes every column header, the last one included, from its Tag. A filtered column,
        /// whose Tag is set and read as FilterType, gets the filter text as tooltip and a yellow
        /// header; other columns get a gray header and no tooltip. FilterUpdate is raised
        /// afterwards.
        /// </summary>
        internal void filterUpdate()
        {
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                for (int i = Columns.Count - 1; i >= 0; i--)
                {
                    var v = Columns[i];
                    v.HeaderCell.ToolTipText        = v.Tag != null ? (v.Tag as FilterType).ToString() : string.Empty;
                    v.HeaderCell.Style.BackColor    = v.Tag != null ? Color.LemonChiffon : Color.FromArgb(231, 231, 231);
                }

                if (FilterUpdate != null)
                    FilterUpdate(this, EventArgs.Empty);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
        /// <summary>
        /// Lets a GetFilterContents handler fill the value list for one column; without a handler
        /// the returned args have an empty FilterContents.
        /// </summary>
        internal FilterContentEventArgs getFilterContents(int colIndex)
        {
            var args = new FilterContentEventArgs(colIndex);
            if (GetFilterContents!= null)
                GetFilterContents(this, args);
            return args;
        }

        #endregion

        #region Column Header Menu

        /// <summary>
        /// Rebuilds the menu each time it opens: one checkable item per column whose header Tag is
        /// null, skipping the filler slot, then a separator and the reset item. When exactly one
        /// such column is visible its item is disabled, so the last column cannot be hidden.
        /// HeaderContectMenuOpening subscribers can then cancel through e.
        /// </summary>
        private void cmsHeaderMenu_Opening(object sender, CancelEventArgs e)
        {
            cmsHeaderMenu.SuspendLayout();

            // Clear also removes tsmiReset2Default, which is added back at the end.
            cmsHeaderMenu.Items.Clear();

            int colIndex = -1;
            int visCount = 0;

            for (int i = 0; i < Columns.Count - 1; i++)
            {
                var v = Columns[i];
                if (v.HeaderCell.Tag == null)
                {
                    var mi = new ToolStripMenuItem(v.HeaderCell.Value as string, null, tsmiColumnVisible_Click);
                    mi.Tag          = v;
                    mi.Checked      = v.Visible;
                    mi.CheckOnClick = true;
                    cmsHeaderMenu.Items.Add(mi);

                    if (v.Visible)
                    {
                        visCount++;
                        colIndex = cmsHeaderMenu.Items.Count - 1;
                    }
                }
            }

            if (Columns.Count - 1 > 0)
            {
                if (visCount == 1)
                    cmsHeaderMenu.Items[colIndex].Enabled = false;

                cmsHeaderMenu.Items.Add(new ToolStripSeparator());
            }

            cmsHeaderMenu.Items.Add(tsmiReset2Default);

            cmsHeaderMenu.ResumeLayout();

            if (HeaderContectMenuOpening != null)
                HeaderContectMenuOpening(sender, e);
        }

        /// <summary>
        /// CheckOnClick has already flipped Checked, so the item's state becomes the column's
        /// Visible. The Fill check then runs over all the columns, so hiding the only Fill column
        /// shows the filler and showing it again hides the filler.
        /// </summary>
        private void tsmiColumnVisible_Click(object sender, EventArgs e)
        {
            var tsmi            = sender as ToolStripMenuItem;
            bool fillColumnFound = false;

            for (int i = 0; i < Columns.Count - 1; i++)
            {
                var v = Columns[i];
                if (v == tsmi.Tag)
                {
                    v.Visible = tsmi.Checked;
                    if (ColumnVisibilityChanged != null)
                        ColumnVisibilityChanged(sender, null);
                }
                
                if (v.Visible
                    && v.AutoSizeMode == DataGridViewAutoSizeColumnMode.Fill)
                    fillColumnFound = true;
            }

            mFillColumn.Visible = !fillColumnFound && AlwaysFillLastColumn;
        }

        /// <summary>
        /// Walks backwards from the column before the filler slot, so RemoveAt does not shift
        /// columns not yet visited. Columns whose header Tag is set are removed; the rest are shown
        /// again with DisplayIndex equal to their index, which puts display order back to
        /// collection order.
        /// </summary>
        private void tsmiReset2Default_Click(object sender, EventArgs e)
        {
            bool fillColumnFound = false;

            for (int i = Columns.Count - 2; i >= 0; i--)
            {
                var v = Columns[i];
                if (v.HeaderCell.Tag != null)
                {
                    Columns.RemoveAt(i);
                }
                else
                {
                    v.DisplayIndex  = i;
                    v.Visible       = true;
                }

                if (v.AutoSizeMode == DataGridViewAutoSizeColumnMode.Fill)
                    fillColumnFound = true;
            }

            mFillColumn.Visible = !fillColumnFound && AlwaysFillLastColumn;
        }

        /// <summary>
        /// The menu and the timer are created in components so Dispose releases them; the timer
        /// starts enabled with a 1000 ms interval, which sets the typeahead window.
        /// </summary>
        private void InitializeComponent()
        {
            this.components              = new System.ComponentModel.Container();
            this.tsmiReset2Default       = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsHeaderMenu           = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mSearchTimer            = new System.Windows.Forms.Timer(this.components);
            this.cmsHeaderMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // tsmiReset2Default
            // 
            this.tsmiReset2Default.Name = "tsmiReset2Default";
            this.tsmiReset2Default.Size = new System.Drawing.Size(165, 22);
            this.tsmiReset2Default.Text = "Reset to default...";
            this.tsmiReset2Default.Click += new System.EventHandler(this.tsmiReset2Default_Click);
            // 
            // cmsHeaderMenu
            // 
            this.cmsHeaderMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiReset2Default});
            this.cmsHeaderMenu.Name = "contextMenuStrip1";
            this.cmsHeaderMenu.Size = new System.Drawing.Size(166, 26);
            this.cmsHeaderMenu.Opening += new System.ComponentModel.CancelEventHandler(this.cmsHeaderMenu_Opening);
            // 
            // mSearchTimer
            // 
            this.mSearchTimer.Enabled = true;
            this.mSearchTimer.Interval = 1000;
            this.mSearchTimer.Tick += new System.EventHandler(this.SearchTimerTick);
            this.cmsHeaderMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region SubClasses

        /// <summary>
        /// Disposing components disposes the header menu and the search timer that it owns.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Created only inside this assembly by getFilterContents and filled by GetFilterContents
        /// handlers; FilterContents is kept sorted by its string keys.
        /// </summary>
        public sealed class FilterContentEventArgs : EventArgs
        {
            public readonly int                         ColIndex;
            public readonly SortedDictionary<string, object>    FilterContents = new SortedDictionary<string, object>();

            internal FilterContentEventArgs(int colIndex)
            {
                ColIndex = colIndex;
            }
        }

        /// <summary>
        /// Value is the typeahead text so far. Index starts at -1 for no match, and the handler
        /// sets it to the matching row.
        /// </summary>
        public sealed class SearchForItemEventArgs : EventArgs
        {
            public readonly string Value;
            public int Index;
            public SearchForItemEventArgs(string value)
            {
                Value = value;
                Index = -1;
            }
        }
        #endregion // SubClasses
    }
}
