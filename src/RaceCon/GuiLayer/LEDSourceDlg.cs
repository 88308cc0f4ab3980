/*
 * Shows the LED patterns of one LED source in a virtual-mode grid and lets the user add, edit,
 * delete and reorder them through the toolbar or by dragging rows. The grid stores no data: row i
 * reads ViewModel.Patterns[i] on demand in CellValueNeeded, so every change to the pattern list
 * must be followed by resetting the grid's RowCount. A timer flips two shared blink states and
 * repaints the pattern cells, so blinking patterns animate in step. Each selection change runs
 * UpdateControls, which enables buttons from the protection state, the 32-entry limit and where
 * the selection sits. Edits build up in the view model and are read back through GetChangeSet.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GardeVik;
using static GardeVik.LEDPatternCtrl;
using RaceCon.Common;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// LED-Source editor dialog. LED-Patterns can be added, edited and removed.
    /// </summary>
    internal sealed partial class LEDSourceDlg : DialogForm
    {
        /// <summary>
        /// Device of the LED source cast to Platform, so it is null when that device is not a
        /// Platform; it is handed to both pattern editor dialogs.
        /// </summary>
        private readonly Platform mParentLoggerDevice;
        private readonly LEDSource mLedSource;
        /// <summary>
        /// Editable copy of the pattern list; grid row indexes map one-to-one onto
        /// ViewModel.Patterns indexes.
        /// </summary>
        internal readonly LedSourceViewModel ViewModel;

        /// <summary>
        /// Orders (from, to) move pairs by source index ascending, so the move loops can walk them
        /// from the top or from the bottom in a known order.
        /// </summary>
        private static int CompareByKey(KeyValuePair<int, int> a, KeyValuePair<int, int> b) => a.Key.CompareTo(b.Key);

        public LEDSourceDlg(LEDSource ledSource)
        {
            this.InitializeComponent();
            RenderManager.Instance.ApplyFlatRenderer(tsMain, true);
            tsbAddLEDPattern.Image = App.Properties.Resources.LedAdd;
            tsbAddShiftLights.Image = App.Properties.Resources.LedAddShift;
            tsbEditEntry.Image = App.Properties.Resources.LedEdit;
            tsbDeleteEntry.Image = App.Properties.Resources.LedDel;
            tsbMoveUp.Image = App.Properties.Resources.PrioArrowUp;
            tsbMoveDown.Image = App.Properties.Resources.PrioArrowDown;

            mLedSource = ledSource;
            ViewModel = new LedSourceViewModel(ledSource);
            HeaderText = string.Format(App.Properties.Resources.strEditLEDHeader, ledSource.getDevice().Name, ledSource.LedPos);
            HeaderImage = ledSource.getImageSmall3D();
            // The first row count comes from the source's own pattern list, which relies on the
            // new view model holding the same number of entries.
            dgvLEDPatterns.RowCount = mLedSource.LedPattern.Count;
            mParentLoggerDevice = ledSource.getDevice() as Platform;

            // Overrides the designer's single selection so delete, move and drag can act on
            // several rows at once.
            dgvLEDPatterns.MultiSelect = true;
            this.dgvLEDPatterns.AllowScrollOnDrag = true;
            dgvLEDPatterns.DelayedSelectionOnDragOver = true;

            // The grid is in virtual mode, so these handlers supply every cell value, colour and
            // drag feedback.
            dgvLEDPatterns.CellPainting += this.dgvLEDPatterns_CellPainting;
            dgvLEDPatterns.DragOver += this.dgvLEDPatterns_DragOver;
            dgvLEDPatterns.DragEnter += this.dgvLEDPatterns_DragEnter;
            dgvLEDPatterns.onDragItem += this.dgvLEDPatterns_OnDragItem;
            dgvLEDPatterns.DragLeave += this.dgvLEDPatterns_DragLeave;
            dgvLEDPatterns.DragDrop += this.dgvLEDPatterns_DragDrop;

            // Events needed for virtual mode
            dgvLEDPatterns.CellValueNeeded += new DataGridViewCellValueEventHandler(dgvLEDPatterns_CellValueNeeded);
            dgvLEDPatterns.CellFormatting += new DataGridViewCellFormattingEventHandler(dgvLEDPatterns_CellFormatting);
            dgvLEDPatterns.CellMouseDoubleClick += new DataGridViewCellMouseEventHandler(dgvLEDPatterns_CellMouseDoubleClick);
            dgvLEDPatterns.SelectionChanged += new EventHandler(dgvLEDPatterns_SelectionChanged);

            // Sets the first button states before any selection event fires; the timer then starts
            // the blink animation.
            UpdateControls();
            tmrUpdateState.Start();
        }

        private void tsbAddLEDPattern_Click(object sender, EventArgs e)
        {
            // Caps the list at 32 entries; UpdateControls disables this button at the same limit.
            if (dgvLEDPatterns.Rows.Count >= 32)
                return;

            // The new pattern starts with NumLeds empty LEDs and is added to the list only if the
            // editor returns OK, so cancelling discards it.
            PatternViewModel vm = new PatternViewModel(mLedSource, LEDSource.LEDPattern.GetEmptyLedPattern(mLedSource.NumLeds));
            using (var patternEditor = new LEDPatternEditorDlg(mLedSource, vm, mParentLoggerDevice, App.Properties.Resources.strCreateNewLEDPattern))
            {
                if (DialogResult.OK != patternEditor.ShowDialog(this))
                {
                    return;
                }

                ViewModel.Patterns.Add(vm);
                // The grid is virtual, so it shows the new row only once RowCount grows; the new
                // entry is last and gets selected.
                dgvLEDPatterns.RowCount = ViewModel.Patterns.Count;
                dgvLEDPatterns.selectSingleRow(dgvLEDPatterns.Rows.Count - 1, true);
            }
        }

        private void tsbAddShiftLights_Click(object sender, EventArgs e)
        {
            if (dgvLEDPatterns.Rows.Count >= 32)
                return;

            // The shift-light editor receives the whole view model rather than one pattern, so it
            // can add or update the shift-light entry itself.
            AddEditShiftLightPattern(App.Properties.Resources.strCreateANewShiftLightConfiguration);
        }

        private void tsbEditEntry_Click(object sender, EventArgs e)
        {
            // Double-click reaches this handler even when the button is disabled, so the
            // protection and visibility checks are repeated here.
            if (mLedSource.IsProtected(false) || !mLedSource.isDataVisible(true))
                return;

            if (dgvLEDPatterns.Rows.GetRowCount(DataGridViewElementStates.Selected) == 0)
                return;

            // With several rows selected, the first entry of SelectedRows is edited; its row index
            // is also its pattern index.
            int index = dgvLEDPatterns.SelectedRows[0].Index;
            var vm = ViewModel.Patterns[index];
            // Shift-light entries open in the shift-light editor, which finds its pattern through
            // the view model instead of an index.
            if (vm.IsShiftLED)
            {
                AddEditShiftLightPattern(App.Properties.Resources.strEditShiftLightConfiguration);
            }
            else
            {
                EditLedPattern(index);
            }
        }

        private void tsbDeleteEntry_Click(object sender, EventArgs e)
        {
            // Indexes come in the order SelectedRows enumerates them and are not sorted here.
            List<int> patternIndexesToDelete = new List<int>();

            foreach (DataGridViewRow row in dgvLEDPatterns.SelectedRows)
            {
                patternIndexesToDelete.Add(row.Index);
            }

            if (patternIndexesToDelete.Count > 0)
            {
                // The title shows how many entries will be removed.
                DialogResult result = TaskDialog.MessageBox(
                    this,
                    Application.ProductName,
                    string.Format(App.Properties.Resources.strDeleteLedSourcesTitle, patternIndexesToDelete.Count),
                    App.Properties.Resources.strDeleteLedSourcesContent,
                    TaskDialogButtons.Empty,
                    SysIcons.Question,
                    false);
                // Only an explicit No cancels; any other result goes on to delete.
                if (result == DialogResult.No)
                    return;

                // After the view model drops the entries, RowCount is shrunk to match and the
                // selection is cleared so no removed index stays selected.
                ViewModel.DeletePatterns(patternIndexesToDelete.ToArray());

                dgvLEDPatterns.RowCount = ViewModel.Patterns.Count;
                dgvLEDPatterns.ClearSelection();
            }
        }

        private void tsbMoveUp_Click(object sender, EventArgs e)
        {
            MoveLEDPattern(false);
        }

        private void tsbMoveDown_Click(object sender, EventArgs e)
        {
            MoveLEDPattern(true);
        }

        /// <summary>
        /// The editor header shows the 1-based priority, so index 0 reads as 1. The pattern view
        /// model is passed directly to the editor, and the dialog result is not checked here.
        /// </summary>
        private void EditLedPattern(int index)
        {
            var strEditLEDPattern = string.Format(App.Properties.Resources.strEditLEDPattern, index + 1);
            using (var patternEditor = new LEDPatternEditorDlg(mLedSource, ViewModel.Patterns[index], mParentLoggerDevice, strEditLEDPattern))
            {
                patternEditor.ShowDialog(this);
            }
        }

        /// <summary>
        /// Recomputes every toolbar button and the grid's enabled state from the current selection
        /// and source state; example: with rows 0 and 2 of 4 selected, Move up is off because row 0
        /// is selected, and Move down is on because row 3 is not.
        /// </summary>
        private void UpdateControls()
        {
            var rowCount = dgvLEDPatterns.Rows.GetRowCount(DataGridViewElementStates.Selected);
            var isProtected = mLedSource.IsProtected(false);
            var isDataVisible = mLedSource.isDataVisible(true);

            this.tsbAddLEDPattern.Enabled = !isProtected && dgvLEDPatterns.Rows.Count < 32;
            this.tsbDeleteEntry.Enabled = !isProtected && dgvLEDPatterns.SelectedRows.Count > 0;
            // Shift lights can be added only if the source has shift LEDs and no shift-light entry
            // exists yet, so this button adds at most one.
            this.tsbAddShiftLights.Enabled = !isProtected && mLedSource.HasShiftLeds && dgvLEDPatterns.Rows.Count < 32 && ViewModel.Patterns.FirstOrDefault(vm => vm.IsShiftLED) == null;
            this.tsbEditEntry.Enabled = rowCount == 1 && !isProtected && isDataVisible;
            // The && chain stops at SelectedRows.Count > 0 when nothing is selected, so Rows[0]
            // and the last row are read only when at least one row exists.
            this.tsbMoveUp.Enabled = !isProtected && dgvLEDPatterns.SelectedRows.Count > 0 && !dgvLEDPatterns.SelectedRows.Contains(dgvLEDPatterns.Rows[0]);
            this.tsbMoveDown.Enabled = !isProtected && dgvLEDPatterns.SelectedRows.Count > 0 && !dgvLEDPatterns.SelectedRows.Contains(dgvLEDPatterns.Rows[dgvLEDPatterns.Rows.Count - 1]);
            this.dgvLEDPatterns.Enabled = !isProtected;
        }

        /// <summary>
        /// Accepts the drag only when the payload reads as a single DataGridViewRow, and sets the
        /// painting flag to match.
        /// </summary>
        private void dgvLEDPatterns_DragEnter(object sender, DragEventArgs e)
        {
            var row = e.Data.GetData(typeof(DataGridViewRow)) as DataGridViewRow;
            if (row == null)
            {
                e.Effect = DragDropEffects.None;
                this.mIsDragging = false;
            }
            else
            {
                e.Effect = DragDropEffects.All;
                this.mIsDragging = true;
            }
        }

        /// <summary>
        /// While mIsDragging is true, CellPainting draws the insertion marker;
        /// mDragDropCurrentIndex is the row under the cursor, or -1 when the hit test finds no row.
        /// </summary>
        private bool mIsDragging;
        private int mDragDropCurrentIndex;

        /// <summary>
        /// Clears the flag and repaints so the marker disappears when the cursor leaves the grid.
        /// </summary>
        private void dgvLEDPatterns_DragLeave(object sender, EventArgs e)
        {
            this.mIsDragging = false;
            dgvLEDPatterns.Invalidate();
        }

        private void dgvLEDPatterns_DragOver(object sender, DragEventArgs e)
        {
            Point p = new Point(e.X, e.Y);
            // Drag coordinates are in screen space and must be turned into grid client coordinates
            // before the hit test.
            p = dgvLEDPatterns.PointToClient(p);
            DataGridView.HitTestInfo hitTest = dgvLEDPatterns.HitTest(p.X, p.Y);

            // Dropping on the column header is refused.
            if (hitTest.Type == DataGridViewHitTestType.ColumnHeader)
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            // The payload is the List<DataGridViewRow> built in dgvLEDPatterns_OnDragItem.
            var data = e.Data.GetData(typeof(List<DataGridViewRow>)) as List<DataGridViewRow>;
            if (data != null)
            {
                e.Effect = DragDropEffects.Move;
                // Repaints only when the hovered row changes, not on every mouse move.
                if (this.mDragDropCurrentIndex != hitTest.RowIndex)
                {
                    dgvLEDPatterns.Invalidate();
                }
                this.mDragDropCurrentIndex = hitTest.RowIndex;
                this.mIsDragging = true;
            }
        }

        private void dgvLEDPatterns_DragDrop(object sender, DragEventArgs dragArgs)
        {
            // The client point is taken from the drag arguments now; the reorder itself runs in
            // the callback passed to ControlsHelper.BeginInvoke.
            Point clientPoint = dgvLEDPatterns.PointToClient(new Point(dragArgs.X, dragArgs.Y));
            ControlsHelper.BeginInvoke(this, dragArgs, (o, e) =>
            {
                try
                {
                    List<int> newSelection = new List<int>();
                    List<KeyValuePair<int, int>> elementsToMove = new List<KeyValuePair<int, int>>();
                    // Ends up holding the direction of the last selected row that actually moves.
                    bool topToDown = true;
                    // Calculate new positions
                    foreach (DataGridViewRow row in dgvLEDPatterns.SelectedRows)
                    {
                        int fromIndex = row.Index;
                        // Every selected row aims at the same hovered row; -1 (no row under the
                        // cursor) means drop at the end of the list.
                        int toIndex = dgvLEDPatterns.HitTest(clientPoint.X, clientPoint.Y).RowIndex;
                        if (toIndex == -1)
                        {
                            toIndex = dgvLEDPatterns.Rows.Count - 1;
                            if (toIndex == fromIndex)
                                continue;
                        }
                        else if (toIndex == fromIndex)
                        {
                            continue;
                        }
                        else if (fromIndex < toIndex) // Move down
                        {
                            // Moving down lands just above the hovered row, which matches the
                            // marker drawn at that row's top: row 1 dropped on row 4 gets target
                            // 3.
                            toIndex--;
                            topToDown = true;
                        }
                        else // Move up
                        {
                            topToDown = false;
                        }

                        newSelection.Add(toIndex);
                        // Add them to the sorted list
                        elementsToMove.Add(new KeyValuePair<int, int>(fromIndex, toIndex));
                    }

                    // Nothing moves when every selected row was itself the drop target.
                    if (elementsToMove.Count == 0)
                    {
                        return;
                    }

                    // Sort them, so if we move multiple items we don't do circles
                    elementsToMove.Sort(CompareByKey);
                    // Several rows shift by one shared distance so their spacing is kept. Down:
                    // rows 1 and 2 dropped on row 5 give pairs (1,4),(2,4), distance 4-2=2, so
                    // targets become 3 and 4. Up: rows 3 and 4 dropped on row 0 give distance 3,
                    // so targets become 0 and 1.
                    if (elementsToMove.Count > 1)
                    {
                        int amonutToMove;
                        if (topToDown)
                        {
                            amonutToMove = elementsToMove[elementsToMove.Count - 1].Value - elementsToMove[elementsToMove.Count - 1].Key;
                        }
                        else
                        {
                            amonutToMove = elementsToMove[0].Key - elementsToMove[0].Value;
                        }

                        newSelection.Clear();
                        for (int i = 0; i < elementsToMove.Count; ++i)
                        {
                            if (topToDown)
                            {
                                elementsToMove[i] = new KeyValuePair<int, int>(elementsToMove[i].Key, elementsToMove[i].Key + amonutToMove);
                            }
                            else
                            {
                                elementsToMove[i] = new KeyValuePair<int, int>(elementsToMove[i].Key, elementsToMove[i].Key - amonutToMove);
                            }

                            newSelection.Add(elementsToMove[i].Value);
                        }
                    }

                    // Moving down starts at the highest source index so rows still waiting to move
                    // keep their positions; each Move call shifts the entry one place until it
                    // reaches its target.
                    if (topToDown)
                    {
                        for (int i = elementsToMove.Count - 1; i >= 0; i--)
                        {
                            var pos = elementsToMove[i].Key;
                            for (int f1 = elementsToMove[i].Key + 1; f1 <= elementsToMove[i].Value; f1++)
                            {
                                ViewModel.Patterns.Move(pos, f1);
                                pos++;
                            }
                        }
                    }
                    else
                    {
                        // Moving up mirrors this, starting at the lowest source index and stepping
                        // each entry one place upward.
                        for (int i = 0; i < elementsToMove.Count; i++)
                        {
                            var pos = elementsToMove[i].Key;
                            for (int f1 = elementsToMove[i].Key - 1; f1 >= elementsToMove[i].Value; f1--)
                            {
                                ViewModel.Patterns.Move(pos, f1);
                                pos--;
                            }
                        }
                    }

                    // Reselects the moved rows at their new indexes.
                    dgvLEDPatterns.ClearSelection();
                    foreach (int i in newSelection)
                    {
                        dgvLEDPatterns.selectMultipleRows(i);
                    }
                }
                catch (Exception ex)
                {
                    // Errors are logged and not rethrown; the finally block always resets the drag
                    // state and repaints the form and its children so the marker disappears.
                    RcLogger.Error(this, ex);
                }
                finally
                {
                    this.mDragDropCurrentIndex = -1;
                    this.mIsDragging = false;
                    Invalidate(true);
                }

                return;
            });
        }

        private void dgvLEDPatterns_OnDragItem(object sender, ItemDragEventArgs e)
        {
            // Starts a drag only with the left button and a non-empty selection; the payload is
            // the list of selected rows.
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left && dgvLEDPatterns.SelectedRows.Count > 0)
            {
                // Get the data
                List<DataGridViewRow> selectedRow = new List<DataGridViewRow>();
                for (int i = 0; i < dgvLEDPatterns.SelectedRows.Count; ++i)
                {
                    selectedRow.Add(dgvLEDPatterns.SelectedRows[i]);
                }

                // When every row is selected, reordering changes nothing, so the drag offers no
                // effect.
                if (selectedRow.Count > 0 && selectedRow.Count < dgvLEDPatterns.Rows.Count)
                {
                    dgvLEDPatterns.DoDragDrop(selectedRow, DragDropEffects.Move);
                }
                else
                {
                    dgvLEDPatterns.DoDragDrop(selectedRow, DragDropEffects.None);
                }
            }
        }

        private void dgvLEDPatterns_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Draws nothing unless a drag is running and at least one row is left unselected.
            if (!this.mIsDragging || (this.mIsDragging && dgvLEDPatterns.SelectedRows.Count == dgvLEDPatterns.Rows.Count))
            {
                return;
            }

            float lineWidth = 1.25f;
            if (mDragDropCurrentIndex >= 0)
            {
                // The handler runs once per cell, so matching the hovered row draws the red and
                // orange lines across each of its cells, forming a full-width marker just above
                // that row.
                if (e.RowIndex == mDragDropCurrentIndex && mDragDropCurrentIndex <= dgvLEDPatterns.RowCount)
                {
                    using (Pen p1 = new Pen(System.Drawing.Color.Red, lineWidth))
                    {
                        e.Graphics.DrawLine(p1, e.CellBounds.Left, e.CellBounds.Top - 1, e.CellBounds.Right, e.CellBounds.Top - 1);
                    }

                    using (Pen p2 = new Pen(System.Drawing.Color.Orange, lineWidth))
                    {
                        e.Graphics.DrawLine(p2, e.CellBounds.Left, e.CellBounds.Top - 2, e.CellBounds.Right, e.CellBounds.Top - 2);
                    }
                }
            }
            else
            {
                // With no row under the cursor, the lines are drawn on each painted cell without
                // checking its row.
                if (mDragDropCurrentIndex == -1)
                {
                    using (Pen p1 = new Pen(System.Drawing.Color.Red, lineWidth))
                    {
                        e.Graphics.DrawLine(p1, e.CellBounds.Left, e.CellBounds.Bottom + 1, e.CellBounds.Right, e.CellBounds.Bottom + 1);
                    }

                    using (Pen p2 = new Pen(System.Drawing.Color.Orange, lineWidth))
                    {
                        e.Graphics.DrawLine(p2, e.CellBounds.Left, e.CellBounds.Top + 2, e.CellBounds.Right, e.CellBounds.Top + 2);
                    }
                }
            }
        }

        /// <summary>
        /// Serves both add and edit. The row count is saved first; if the list grew after OK, a
        /// shift-light entry was added and the new last row is selected, while an edit leaves the
        /// selection as it was.
        /// </summary>
        private void AddEditShiftLightPattern(string headerText)
        {
            int rowCounter = dgvLEDPatterns.Rows.Count;
            using (ShiftLightPatternEditorDlg patternEditor = new ShiftLightPatternEditorDlg(mLedSource, ViewModel, mParentLoggerDevice, headerText))
            {
                if (DialogResult.OK != patternEditor.ShowDialog(this))
                {
                    return;
                }

                dgvLEDPatterns.RowCount = ViewModel.Patterns.Count;
                if (rowCounter < dgvLEDPatterns.Rows.Count)
                {
                    dgvLEDPatterns.selectSingleRow(dgvLEDPatterns.Rows.Count - 1, true);
                }
            }
        }

        /// <summary>
        /// Moves each selected row by one place. The buttons are disabled when the first or last
        /// row is selected, which keeps every target inside the list.
        /// </summary>
        private void MoveLEDPattern(bool down)
        {
            List<int> newSelection = new List<int>();
            List<KeyValuePair<int, int>> elementsToMove = new List<KeyValuePair<int, int>>();
            // Calculate new positions
            foreach (DataGridViewRow row in dgvLEDPatterns.SelectedRows)
            {
                int inc = down ? row.Index + 1 : row.Index - 1;
                newSelection.Add(inc);
                // Add them to the sorted list
                elementsToMove.Add(new KeyValuePair<int, int>(row.Index, inc));
            }

            if (elementsToMove.Count == 0)
            {
                return;
            }

            // Sort them, so if we move multiple items we don't do circles
            elementsToMove.Sort(CompareByKey);
            // Going down starts at the highest index so adjacent selected rows do not trade
            // places: rows 2 and 3 move as 3→4, then 2→3.
            if (down)
            {
                for (int i = elementsToMove.Count - 1; i >= 0; i--)
                {
                    var pos = elementsToMove[i].Key;
                    var toPos = elementsToMove[i].Value;
                    ViewModel.Patterns.Move(pos, toPos);
                }
            }
            else
            {
                for (int i = 0; i < elementsToMove.Count; i++)
                {
                    var pos = elementsToMove[i].Key;
                    var toPos = elementsToMove[i].Value;
                    ViewModel.Patterns.Move(pos, toPos);
                }
            }

            dgvLEDPatterns.ClearSelection();
            foreach (int i in newSelection)
            {
                dgvLEDPatterns.selectMultipleRows(i);
            }
        }

        /// <summary>
        /// Returns the commands collected by the view model; the dialog itself writes nothing back
        /// to the LED source.
        /// </summary>
        public List<ICmd> GetChangeSet()
        {
            return ViewModel.GetChangeSet();
        }

        /// <summary>
        /// One state per blink speed is shared by all rows of that style, so every blinking pattern
        /// of one speed shows the same phase; mTmrCounter counts ticks.
        /// </summary>
        private DisplayState mBlinkSlowState;
        private DisplayState mBlinkFastState;
        private UInt32 mTmrCounter;

        private void tmrUpdateState_Tick(object sender, EventArgs e)
        {
            // Ticks are skipped while the dialog is hidden.
            if (!Visible)
            {
                return;
            }

            // effect control is here to prevent flickering.
            bool fastEffectTriggered = false;
            // These flags make each shared state flip at most once per tick, however many patterns
            // use that style.
            bool slowEffectTriggered = false;

            mTmrCounter++;
            for (int i = ViewModel.Patterns.Count - 1; i >= 0; --i)
            {
                PatternViewModel pattern = ViewModel.Patterns[i];
                switch (pattern.Style)
                {
                    case LEDPatternStyle.Solid:
                        break;

                    case LEDPatternStyle.SlowBlinking:
                        // Slow blinking flips only on even ticks, fast blinking on every tick;
                        // with the designer's 400 ms interval that is every 800 ms and every 400
                        // ms.
                        grid(ref slowEffectTriggered, ref mBlinkSlowState, i, mTmrCounter % 2 == 0);
                        break;

                    case LEDPatternStyle.FastBlinking:
                        grid(ref fastEffectTriggered, ref mBlinkFastState, i, true);
                        break;

                    default:
                        // Any style other than the three handled ones throws.
                        throw new NotSupportedException(pattern.Style.ToString());
                }
            }

            // Flips the given state between On and Off on the first call of the tick (other
            // DisplayState values are left unchanged), then asks the grid to refetch the pattern
            // cell, column 1, of row i.
            void grid(ref bool effectTriggered, ref DisplayState mBlinkState, int i, bool toggle)
            {
                if (!effectTriggered)
                {
                    if (toggle)
                    {
                        switch (mBlinkState)
                        {
                            case DisplayState.On:
                                mBlinkState = DisplayState.Off;
                                break;

                            case DisplayState.Off:
                                mBlinkState = DisplayState.On;
                                break;
                        }
                    }
                    effectTriggered = true;
                }
                // Skips rows the grid does not show yet.
                if (i < dgvLEDPatterns.Rows.Count)
                {
                    dgvLEDPatterns.UpdateCellValue(1, i);
                }
            }
        }

        #region DataGridView Events

        private void dgvLEDPatterns_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            // Virtual mode asks for cells by index; out-of-range rows and an empty list get no
            // value.
            if (e.RowIndex < 0 || e.RowIndex >= dgvLEDPatterns.RowCount || ViewModel.Patterns.Count == 0)
            {
                return;
            }

            DataGridViewRow row = dgvLEDPatterns.Rows[e.RowIndex];
            PatternViewModel vm = ViewModel.Patterns[e.RowIndex];

            // Columns 0 and 1, and shift-light rows, follow the LED source's visibility; a normal
            // pattern's condition column follows its condition channel, and a missing channel
            // counts as visible.
            bool isDataVisible = false;
            if (e.ColumnIndex < 2)
            {
                isDataVisible = this.mLedSource.isDataVisible(true);
            }
            else if (vm.IsShiftLED)
            {
                isDataVisible = this.mLedSource.isDataVisible(true);
            }
            else
            {
                isDataVisible = vm.ConditionChannel?.isDataVisible(true) ?? true;
            }

            // The priority column is always filled; other hidden columns show an empty string.
            if (e.ColumnIndex > 0 && !isDataVisible)
            {
                e.Value = string.Empty;
                return;
            }

            switch (e.ColumnIndex)
            {
                // Priority
                case 0:
                    // Priority is the 1-based row position, so reordering renumbers rows by
                    // itself.
                    e.Value = (e.RowIndex + 1).ToString();
                    break;

                // Pattern
                case 1:
                    // The pattern cell is drawn from data pushed through setData instead of
                    // e.Value; blinking styles take the shared state the timer flips, any other
                    // style is shown On.
                    DataGridViewLEDPatternCell cell = row.Cells[e.ColumnIndex] as DataGridViewLEDPatternCell;
                    switch (vm.Style)
                    {
                        case LEDPatternStyle.SlowBlinking:
                            cell.setData(vm.Style, this.mBlinkSlowState, vm.LEDColorIndizes);
                            break;

                        case LEDPatternStyle.FastBlinking:
                            cell.setData(vm.Style, this.mBlinkFastState, vm.LEDColorIndizes);
                            break;

                        default: // Active or unknown
                            cell.setData(vm.Style, DisplayState.On, vm.LEDColorIndizes);
                            break;
                    }

                    break;

                case 2:
                    // Shift-light rows show a fixed label; other rows show the condition channel
                    // name, or nothing when there is no channel.
                    e.Value = !vm.IsShiftLED
                        ? !isDataVisible
                            ? string.Empty
                            : vm.ConditionChannel?.Name ?? string.Empty
                        : "Shiftlights";
                    break;
            }
        }

        /// <summary>
        /// Picks the text colour with the same rules as visibility, falling back to WindowText for
        /// a pattern with no condition channel.
        /// </summary>
        private void dgvLEDPatterns_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= dgvLEDPatterns.RowCount || ViewModel.Patterns.Count == 0)
            {
                return;
            }
            PatternViewModel vm = ViewModel.Patterns[e.RowIndex];
            Color color = SystemColors.WindowText;

            if (e.ColumnIndex < 2)
            {
                color = mLedSource.GetForegroundColor(true);
            }
            else if (vm.IsShiftLED)
            {
                color = mLedSource.GetForegroundColor(true);
            }
            else
            {
                Channel channel = vm.ConditionChannel;
                if (channel != null)
                {
                    color = channel.GetForegroundColor(true);
                }
            }

            e.CellStyle.ForeColor = color;
        }

        private void dgvLEDPatterns_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Double-click goes through the same guards as the Edit button.
            tsbEditEntry_Click(sender, e);
        }

        private void dgvLEDPatterns_SelectionChanged(object sender, EventArgs e)
        {
            // Keeps the button states in step with the selection.
            UpdateControls();
        }

        #endregion DataGridView Events
    }
}
