using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using GardeVik.Win32;
using RaceCon.GuiLayer;

namespace GardeVik
{
    /// <summary>
    /// Class MSRDataGridView 
    /// </summary>
    [ToolboxItem(true)]
    [DesignTimeVisible(true)]
    [ToolboxBitmap(typeof(DataGridView))]
    public class MSRDataGridView : ExDataGridView
    {
        /// <summary>
        /// The category
        /// </summary>
        internal const string Category = "DORROVIK Gui Appearance";

        /// <summary>
        /// This represents the drag and drop ready state of enabled after mouse down event.
        /// </summary>
        private bool mDragDropValid;

        /// <summary>
        /// The mouse down point
        /// </summary>
        private Point mMouseDownPoint;

        /// <summary>
        /// The m drag initiated
        /// </summary>
        private bool mDragInitiated;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Gets or sets a value indicating whether [map return to double click].
        /// </summary>
        /// <value><c>true</c> if [map return to double click]; otherwise, <c>false</c>.</value>
        [DefaultValue(true)]
        [Category(MSRDataGridView.Category)]
        [Description("Map the return key to double click handler?")]
        public bool MapReturnToDoubleClick { get; set; } = true;

        /// <summary>
        /// Handler specifies the event of dragging an item.
        /// </summary>
        [Category(MSRDataGridView.Category)]
        [Description("Add a handler for drag notification")]
        public event ItemDragEventHandler onDragItem;

        /// <summary>
        /// Initializes a new instance of the <see cref="MSRDataGridView"/> class.
        /// </summary>
        public MSRDataGridView()
            : base()
        {
            // Combined with the base class's OptimizedDoubleBuffer, the background erase is done
            // inside WM_PAINT, so no separate erase shows before the buffered paint.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        }

        /// <summary>
        /// Determines whether [hide selection].
        /// </summary>
        /// <value><c>true</c> if [hide selection]; otherwise, <c>false</c>.</value>
        [Category(MSRDataGridView.Category)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DefaultValue(false)]
        [Description("True if the selected item does not appear highlighted when the control loses focus; False if the selected item still appears highlighted when the control loses focus. The default is False.")]
        public bool HideSelection { get; set; }

        /// <summary>
        /// Gets a value indicating whether autoselecting rows to false and autoselecting columns to true are different..
        /// </summary>
        /// <value><c>true</c> if [selecting rows]; otherwise, <c>false</c>.</value>
        protected bool SelectingRows
        {
            // Only FullColumnSelect counts as column mode. Every other selection mode is treated
            // as row mode, and its count comes from SelectedRows.
            get { return !(this.SelectionMode == DataGridViewSelectionMode.FullColumnSelect); }
        }

        /// <summary>
        /// Gets the selection count.
        /// </summary>
        /// <value>The selection count.</value>
        private int SelectionCount
        {
            get
            {
                return this.SelectingRows ? this.SelectedRows.Count : this.SelectedColumns.Count;
            }
        }

        /// <summary>
        /// Raises the <see cref="E:CellPainting"/> event.
        /// </summary>
        /// <param name="e">The <see cref="DataGridViewCellPaintingEventArgs"/> instance containing the event data.</param>
        protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
        {
            base.OnCellPainting(e);
            // If a CellPainting subscriber, reached through base.OnCellPainting, already painted
            // the cell, it is left alone.
            if (!e.Handled)
            {
                // ErrorIcon and Focus are left out, so no focus rectangle or cell error icon is
                // ever drawn.
                e.Paint(e.ClipBounds, DataGridViewPaintParts.Background |
                                      DataGridViewPaintParts.Border |
                                      DataGridViewPaintParts.ContentBackground |
                                      DataGridViewPaintParts.ContentForeground |
                                      DataGridViewPaintParts.SelectionBackground);
                // Handled stops the grid from painting the cell a second time.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Raises the lost focus events.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected override void OnLostFocus(System.EventArgs e)
        {
            base.OnLostFocus(e);

            // With nothing selected, the selection color is left unchanged. Only DefaultCellStyle
            // is changed, so rows or cells with their own SelectionBackColor keep it.
            if (this.SelectionCount == 0) return;

            // set the selection background backcolor to the inactive color when grid view is out of focus
            this.DefaultCellStyle.SelectionBackColor = this.IsCurrentCellInEditMode || this.HideSelection
                ? SystemColors.Highlight
                : SystemColors.ControlLight;
        }

        /// <summary>
        /// Raises the got focus events.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected override void OnGotFocus(System.EventArgs e)
        {
            // On focus the active color is restored whether or not anything is selected.
            base.OnGotFocus(e);

            // set the selection background backcolor to the active color when grid view has the focus
            this.DefaultCellStyle.SelectionBackColor = SystemColors.Highlight;
        }

        /// <summary>
        /// Raises the mouse down event.
        /// </summary>
        /// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // get hitest info for the grid
            var hitTestInfo = this.HitTest(e.X, e.Y);
            // The screen position is stored, not e.X and e.Y, because OnMouseMove measures the
            // drag distance against Cursor.Position.
            this.mMouseDownPoint = Cursor.Position;

            // when dropping items don't destroy selection when not shift or ctrl clicking the mouse
            if (this.onDragItem != null && this.SelectionCount > 1 && e.Button == MouseButtons.Left
                && isSelected(hitTestInfo) && (Control.ModifierKeys & (Keys.Shift | Keys.Control)) == 0)
            {
                // The base handler is skipped so the click does not collapse the multi-selection
                // before a drag can start. If no drag happens, OnMouseUp collapses it to the
                // clicked row or column.
                this.mDragDropValid = true;
            }
            else
            {
                base.OnMouseDown(e);
                // A drag is armed only for presses on data rows (RowIndex ≥ 0), never on the
                // column header row.
                this.mDragDropValid = this.onDragItem != null && !(hitTestInfo.RowIndex < 0);
            }
        }

        /// <summary>
        /// Raises the mouse up event.
        /// </summary>
        /// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            // Drag state is reset on every release, so a drag must start between one press and its
            // release.
            this.mDragDropValid = false;
            this.ResetMouseDownCursorPoint();

            // either nothing is selected or more than one rows / columns are selected
            // right here we don't want any special mouse selection machnism :)
            // row/column selection curently is controlled by mouse up event and
            // not by default grid control mouse select event
            // therefore the builtin multi select leads to > 1  => return...
            if (this.SelectionCount == 1) return;

            // no action on Ctrl + Shift
            if ((Control.ModifierKeys & (Keys.Shift | Keys.Control)) != 0 || e.Button != MouseButtons.Left)
                return;

            // This is reached with zero or several rows or columns selected, left button and no
            // modifiers. It finishes the plain click by reducing the selection to the single row
            // or column under the cursor.
            var hitTestInfo = this.HitTest(e.X, e.Y);

            if (this.SelectingRows)
            {
                // nor row neither cell
                if (hitTestInfo == null || hitTestInfo.RowIndex < 0 || hitTestInfo.RowIndex >= this.Rows.Count) return;
                this.ClearSelection();
                this.Rows[hitTestInfo.RowIndex].Selected = true;
            }
            else
            {
                // nothinng is selected!
                if (hitTestInfo == null || hitTestInfo.ColumnIndex < 0 || hitTestInfo.ColumnIndex >= this.Columns.Count - 1) return;
                this.ClearSelection();
                this.Columns[hitTestInfo.ColumnIndex].Selected = true;
            }
        }
            
        /// <summary>
        /// Raises the mouse move event.
        /// </summary>
        /// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // get hitest info for the grid
            var hitTestInfo = this.HitTest(e.X, e.Y);

            // do focus as part of drag and drop implementation
            if (this.SelectionCount > 0 && e.Button == MouseButtons.Left || e.Button == MouseButtons.Right && (this.mDragInitiated || (this.SelectingRows && hitTestInfo.RowIndex >= 0 || !this.SelectingRows && hitTestInfo.ColumnIndex >= 0)))
            {

                // The condition above groups as (selection and left button) or (right button and
                // (drag started or over a row or column)), because && binds tighter than ||.
                if (this.mDragDropValid)
                {
                    if (this.onDragItem != null)
                    {
                        // Both points are screen coordinates from Cursor.Position. With a 4×4 drag
                        // size, a 5 px move fires the drag and a 4 px move does not, because the
                        // comparison is strictly greater.
                        if (Math.Abs(Cursor.Position.X - this.mMouseDownPoint.X) > SystemInformation.DragSize.Width ||
                            Math.Abs(Cursor.Position.Y - this.mMouseDownPoint.Y) > SystemInformation.DragSize.Height)
                        {
                            this.onDragItem(this, new ItemDragEventArgs(e.Button));
                            // Disarming after the event means it fires at most once per mouse
                            // press.
                            this.mDragDropValid = false;
                            this.ResetMouseDownCursorPoint();
                        }
                        else
                        {
                            // Inside the drag rectangle the drag only counts as started. This
                            // keeps right-button moves passing the outer condition.
                            this.mDragInitiated = true;
                        }
                    }
                }

            }

            // Left-button moves over a cell skip the base handler, so dragging does not extend the
            // selection. Moves over headers or empty space still reach the base.
            if (e.Button == MouseButtons.Left && hitTestInfo.RowIndex >= 0 && hitTestInfo.ColumnIndex >= 0)
            {
                // just ignore left mouse button when dragging over a valid cell
            }
            else
            {
                base.OnMouseMove(e);
            }
        }

        /// <summary>
        /// On handle created
        /// </summary>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        protected override void OnHandleCreated(EventArgs e)
        {
            // The base must create the handle first. The header colors are copied once here, so
            // later changes to the header BackColor or ForeColor do not carry over to the
            // selection colors.
            base.OnHandleCreated(e);

            // keep the column headers from appearing highlighted when selected
            this.ColumnHeadersDefaultCellStyle.SelectionBackColor = this.ColumnHeadersDefaultCellStyle.BackColor;
            this.ColumnHeadersDefaultCellStyle.SelectionForeColor = this.ColumnHeadersDefaultCellStyle.ForeColor;
            // This clears any selection present when the handle is created, so the grid starts
            // unselected.
            this.ClearSelection();
        }

        /// <summary>
        /// Whether the grid processes the key (with its modifiers); every key by default.
        /// </summary>
        protected virtual bool IsKeyCodeHandled(Keys keyData) => true;

        /// <summary>
        /// Processes a command key.
        /// </summary>
        /// <param name="msg">A <see cref="T:System.Windows.Forms.Message" />, passed by reference, that
        /// represents the window message to process.</param>
        /// <param name="keyData">One of the <see cref="T:System.Windows.Forms.Keys" /> values that represents the key to process.</param>
        /// <returns>
        /// true if the character was processed by the control; otherwise, false.
        /// </returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // While a cell is being edited, every key goes to the base so the editing control
            // handles Escape, Return, Home and End itself.
            if (this.IsCurrentCellInEditMode) return base.ProcessCmdKey(ref msg, keyData);
            // A key a derived grid leaves alone is not processed here either.
            if (!this.IsKeyCodeHandled(keyData)) return false;

            // Control.ModifierKeys is the live keyboard state. Masking it off maps Shift+Home,
            // Ctrl+End and similar keys onto the plain-key cases below, e.g. Keys.Home |
            // Keys.Shift with Shift held becomes Keys.Home.
            Keys commandKey = keyData & ~Control.ModifierKeys;
            int index;
            switch (commandKey)
            {
                // let's handle a few special keys when senseless

                case Keys.Escape:
                    // With several rows or columns selected, Escape keeps only the first one,
                    // meaning the lowest index. With one or none selected, Escape goes to the base
                    // grid.
                    if (this.SelectionCount > 1)
                    {
                        if (this.SelectingRows)
                        {
                            index = this.Rows.GetFirstRow(DataGridViewElementStates.Selected);
                            this.ClearSelection();
                            this.Rows[index].Selected = true;
                            return true;
                        }
                        else
                        {
                            var column = this.Columns.GetFirstColumn(DataGridViewElementStates.Selected);
                            this.ClearSelection();
                            column.Selected = true;
                            return true;
                        }
                    }
                    break;

                case Keys.Return:
                    if (this.MapReturnToDoubleClick)
                    {
                        if (this.SelectingRows)
                        {
                            index = this.Rows.GetFirstRow(DataGridViewElementStates.Selected);
                            if (index > -1)
                            {
                                // This synthesizes a double click on column 0 of the first
                                // selected row at point (0,0), so CellMouseDoubleClick handlers
                                // always see ColumnIndex 0.
                                OnCellMouseDoubleClick(new DataGridViewCellMouseEventArgs(0, index, 0, 0, new MouseEventArgs(MouseButtons.Left, 0, 0, 0, 0)));
                                return true;
                            }
                        }

                        if (!this.SelectingRows)
                        {
                            DataGridViewColumn column = this.Columns.GetFirstColumn(DataGridViewElementStates.Selected);
                            if (column != null)
                            {
                                // In column mode the synthesized double click always reports row
                                // 0.
                                OnCellMouseDoubleClick(new DataGridViewCellMouseEventArgs(column.Index, 0, 0, 0, new MouseEventArgs(MouseButtons.Left, 0, 0, 0, 0)));
                                return true;
                            }
                        }
                    }
                    // With nothing selected, Return reaches the base grid and keeps its default
                    // behavior.
                    break;

                case Keys.Home:
                    // Home and End act only when a whole row is selected. Otherwise they fall
                    // through to the base navigation.
                    if (this.Rows.GetFirstRow(DataGridViewElementStates.Selected) > -1)
                    {
                        this.ClearSelection();
                        // CurrentCell moves first, then row 0 is selected explicitly, so it ends
                        // up the only selected row.
                        this.CurrentCell = this.Rows[0].Cells[this.CurrentCell.ColumnIndex];
                        this.SetSelectedRowCore(0, true);
                        this.FirstDisplayedScrollingRowIndex = 0;
                        return true;
                    }
                    break;

                case Keys.End:
                    if (this.Rows.GetLastRow(DataGridViewElementStates.Selected) > -1)
                    {
                        this.ClearSelection();
                        this.CurrentCell = this.Rows[this.RowCount - 1].Cells[this.CurrentCell.ColumnIndex];
                        this.SetSelectedRowCore(this.RowCount - 1, true);
                        // Example: with 100 rows and 20 fully displayed rows, scrolling starts at
                        // row 80, which puts the last row at the bottom. DisplayedRowCount(false)
                        // counts only fully visible rows.
                        this.FirstDisplayedScrollingRowIndex =
                            this.RowCount - this.DisplayedRowCount(false);
                        return true;
                    }
                    break;
                default:
                    break;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Determines whether [is selected] [the specified hit test information].
        /// </summary>
        /// <param name="hitTestInfo">The hit test information.</param>
        /// <returns><c>true</c> if [is selected] [the specified hit test information]; otherwise, <c>false</c>.</returns>
        private bool isSelected(HitTestInfo hitTestInfo)
        {
            if (this.SelectingRows)
            {
                var rowIndex = hitTestInfo.RowIndex;
                // Header hits (index -1), out-of-range indexes and an empty selection all count as
                // not selected.
                if (rowIndex < 0 || rowIndex >= this.Rows.Count || 1 > this.SelectedRows.Count) return false;
                DataGridViewRow row = this.Rows[rowIndex];
                return this.SelectedRows.Contains(row);
            }
            else
            {
                var columnIndex = hitTestInfo.ColumnIndex;
                if (columnIndex < 0 || columnIndex >= this.Columns.Count || 1 > this.SelectedColumns.Count) return false;
                DataGridViewColumn column = this.Columns[columnIndex];
                return this.SelectedColumns.Contains(column);
            }
        }

        /// <summary>
        /// Resets the mouse down cursor point.
        /// </summary>
        private void ResetMouseDownCursorPoint()
        {
            // Point.Empty is the screen origin. This is harmless because the drag is also disarmed
            // until the next mouse down.
            this.mMouseDownPoint = Point.Empty;
            this.mDragInitiated = false;
        }

        /// <summary>
        /// on com outputs the base class throws
        /// </summary>
        /// <param name="m">The message.</param>
        protected override void WndProc(ref Message m)
        {
            try
            {
                // Any exception from the base message handling is swallowed, and that message is
                // dropped.
                base.WndProc(ref m);
            }
            catch
            {
                
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
