/*
 * Shows the ordered LED patterns of an LEDSource in a virtual-mode grid and lets the user edit
 * them. The row index is the pattern's priority, shown 1-based in the first column. The grid pulls
 * every cell on demand through CellValueNeeded and CellFormatting. Add, edit and delete run
 * through a LedSourceViewModel, and its change set is pushed onto CmdStack as one CmdActionList,
 * while moves by button or drag and drop push a reordered PatternList copy as a CmdValueChanged.
 * ElementUpdate resizes the grid at once but defers control refresh and repaint through two flags
 * that onIdle consumes, and a 400 ms timer flips the shared blink states that the pattern column
 * reads.
 */
namespace RaceCon.GuiLayer
{
    using GardeVik;
    using LEDPatternStyle = GardeVik.LEDPatternCtrl.LEDPatternStyle;
    using DisplayState = GardeVik.LEDPatternCtrl.DisplayState;
    using App.Properties;
    using RaceCon.Common;
    using RaceCon.Model;
    using RaceCon.Model.Devices;
    using RaceCon.Model.Signals;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// The element handed to the constructor must be an LEDSource, because the constructor and
    /// nearly every handler read LEDSource.LedPattern through the casting property below.
    /// </summary>
    public sealed class LEDSourceSheet : BaseSheet
    {
        /// <summary>
        /// One display state shared by every SlowBlinking row, so all of them blink in step;
        /// tmrUpdateState_Tick flips it and CellValueNeeded pushes it into the pattern cells.
        /// </summary>
        private LEDPatternCtrl.DisplayState mBlinkSlowState;

        /// <summary>
        /// Shared display state for every FastBlinking row; it is flipped on each timer tick that
        /// finds at least one fast-blinking pattern.
        /// </summary>
        private LEDPatternCtrl.DisplayState mBlinkFastState;

        /// <summary>
        /// Counts visible timer ticks; only its parity is read, to make the slow blink change on
        /// every second tick. Wrapping past uint.MaxValue keeps the odd/even alternation, since
        /// 2^32 is even.
        /// </summary>
        private uint mTmrCounter;

        /// <summary>
        /// True while a row list from this grid is being dragged over it; CellPainting draws the
        /// insertion marker only while this is set.
        /// </summary>
        private bool mIsDragging;

        /// <summary>
        /// Grid row under the cursor during a drag, as returned by HitTest, so -1 means below the
        /// last row; the drop's finally block resets it to -1.
        /// </summary>
        private int mDragDropCurrentIndex;

        /// <summary>
        /// Set by ElementUpdate and cleared by onIdle, so a burst of model notifications costs one
        /// Invalidate or one updateControls instead of one per notification.
        /// </summary>
        private bool mRepaintRequired;
        private bool mUpdateControlsRequired;

        public LEDSourceSheet(BaseView view, LEDSource ledSource)
          : base(view, ledSource)
        {
            // Must run first: every control touched below is created here.
            this.InitializeComponent();
            // The toolbar button and its context-menu twin share one image; the pairs below follow
            // the same pattern.
            this.tsbAddLEDPattern.Image =
              this.tsmAddLEDPattern.Image =
              App.Properties.Resources.LedAdd;
            this.tsbAddShiftLights.Image =
              this.tsmAddShiftLights.Image =
              App.Properties.Resources.LedAddShift;
            this.tsbDeleteEntry.Image =
              tsmDeleteEntry.Image =
              App.Properties.Resources.LedDel;
            this.tsbEditEntry.Image =
              this.tsmEditEntry.Image =
              App.Properties.Resources.LedEdit;
            this.tsmCopyPattern.Image = App.Properties.Resources.Copy;
            this.tsmPastePattern.Image = App.Properties.Resources.Paste;
            this.tsbMoveDown.Image =
              this.tsmMoveDown.Image =
              App.Properties.Resources.PrioArrowDown;
            this.tsbMoveUp.Image =
              this.tsmMoveUp.Image =
              App.Properties.Resources.PrioArrowUp;

            // Applies the shared flat look to the top toolbar only; the context menu is not passed
            // here.
            RenderManager.Instance.ApplyFlatRenderer(tsMain, true);
            this.pnlHeader.LabelText = string.Format(
              "{0} LED configuration", this.BoxElement.getDevice().Name);
            this.pnlHeader.HeaderImage =
              this.BoxElement.getImageSmall3D();

            // In virtual mode the grid holds no data of its own; RowCount alone decides how many
            // rows CellValueNeeded is asked to fill, so it must match the pattern count.
            this.dgvLEDPatterns.RowCount = this.LEDSource.LedPattern.Count;
            // Overrides the designer's MultiSelect = false, because move, copy and delete all work
            // on several selected rows.
            this.dgvLEDPatterns.MultiSelect = true;

            this.dgvLEDPatterns.AllowScrollOnDrag = true;
            this.dgvLEDPatterns.DelayedSelectionOnDragOver = true;

            // Drag, drop and custom painting handlers are attached here, while cell value,
            // formatting, double-click and selection handlers come from InitializeComponent.
            this.dgvLEDPatterns.CellPainting +=
              this.dgvLEDPatterns_CellPainting;
            this.dgvLEDPatterns.DragOver +=
              this.dgvLEDPatterns_DragOver;
            this.dgvLEDPatterns.DragEnter +=
              this.dgvLEDPatterns_DragEnter;
            this.dgvLEDPatterns.onDragItem +=
              this.dgvLEDPatterns_onDragItem;
            this.dgvLEDPatterns.DragLeave +=
              this.dgvLEDPatterns_DragLeave;
            this.dgvLEDPatterns.DragDrop += new
              System.Windows.Forms.DragEventHandler(this.dgvLEDPatterns_DragDrop);

            // Sets the initial enabled states before the sheet is shown; the grid has no selection
            // yet, so edit, delete and move start disabled.
            this.updateControls();
            // Starts the blink animation; the timer belongs to components, so Dispose stops and
            // releases it.
            this.tmrUpdateState.Start();
        }

        private LEDSource LEDSource
        {
            get
            {
                // Yields null when BoxElement is not an LEDSource, or when the designer
                // constructor left BoxElement unset.
                return this.BoxElement as LEDSource;
            }
        }

        /// <summary>
        /// Nur zur Verwendung im Designer!
        /// </summary>
        public LEDSourceSheet()
        {
            // Builds the layout only: no element is bound, no drag or paint handlers are attached
            // and the timer is not started.
            this.InitializeComponent();
        }

        /// <summary>
        /// Runs the work that ElementUpdate deferred. Each flag is cleared before its action, so a
        /// request raised during that action is kept for the next idle pass.
        /// </summary>
        public override void onIdle(uint idleCounter)
        {
            base.onIdle(idleCounter);

            if (this.mUpdateControlsRequired)
            {
                this.mUpdateControlsRequired = false;
                this.updateControls();
            }

            if (this.mRepaintRequired)
            {
                this.mRepaintRequired = false;
                // Repaints the whole grid, which makes it request every visible cell again through
                // CellValueNeeded.
                this.dgvLEDPatterns.Invalidate();
            }
        }

        public override void ElementUpdate(
          BoxElement element, BoxElementAction action)
        {
            // Only a property change on this source's own device renames the header; other
            // devices' changes fall through to the repaint below.
            if (action == BoxElementAction.DevicePropertyChanged
                && element == this.BoxElement.getDevice())
            {
                this.pnlHeader.LabelText =
                  element.Name + " LED configuration";
            }

            // When the pattern list has grown or shrunk, only RowCount is corrected and the grid
            // re-queries its rows. When the count is unchanged, a change coming from anything but
            // a CharacteristicDynamic schedules a refresh of the button states.
            if (action == BoxElementAction.BlobDescendantChanged)
            {
                if (dgvLEDPatterns.RowCount != LEDSource.LedPattern.Count)
                {
                    this.dgvLEDPatterns.RowCount =
                      this.LEDSource.LedPattern.Count;
                }
                else if (!(element is CharacteristicDynamic))
                {
                    this.mUpdateControlsRequired = true;
                }
            }

            // Every notification, whatever its action, schedules one grid repaint for the next
            // idle pass.
            this.mRepaintRequired = true;

            base.ElementUpdate(element, action);
        }

        public override void enableSheet()
        {
            // A missing BoxElement counts as unprotected, so the toolbar and grid stay enabled.
            bool isProtected =
              this.BoxElement != null
              && this.BoxElement.IsProtected(false);
            this.tsMain.Enabled = !isProtected;
            this.dgvLEDPatterns.Enabled = !isProtected;
            // Detaching the context menu on a protected element means a right-click opens nothing
            // at all.
            dgvLEDPatterns.ContextMenuStrip = tsMain.Enabled ? cmsLedPattern : null;
            this.updateControls();
        }

        protected override bool ProcessCmdKey(
          ref Message msg,
          Keys keyData)
        {
            // Returning true marks the key as handled, so it does not reach the grid or other
            // controls even when the action is skipped.
            switch (keyData)
            {
                case (Keys.C | Keys.Control):
                    // Copy runs even on a protected element, since it only reads the patterns into
                    // the clipboard.
                    this.tsmCopyPattern.PerformClick();
                    return true;

                case (Keys.V | Keys.Control):
                    // Paste and Delete change the pattern list, so they are dropped on a protected
                    // element, but the key is still consumed.
                    if (!this.BoxElement.IsProtected(false))
                    {
                        this.tsmPastePattern.PerformClick();
                    }
                    return true;

                case (Keys.Delete):
                    if (!this.BoxElement.IsProtected(false))
                    {
                        this.tsmDeleteEntry.PerformClick();
                    }
                    return true;

                default:
                    return base.ProcessCmdKey(ref msg, keyData);
            }
        }

        /// <summary>
        /// Fills one cell of the virtual grid. Column 0 is the 1-based priority, column 1 is the
        /// LED pattern drawn by a custom cell, and column 2 is the condition text.
        /// </summary>
        private void dgvLEDPatterns_CellValueNeeded(
          object sender, DataGridViewCellValueEventArgs e)
        {
            // Ignores header requests (row -1), rows beyond RowCount and an empty pattern list.
            if (e.RowIndex < 0
                || e.RowIndex >= this.dgvLEDPatterns.RowCount
                || this.LEDSource.LedPattern.Count == 0)
            {
                return;
            }

            DataGridViewRow gridRow = this.dgvLEDPatterns.Rows[e.RowIndex];
            LEDSource.LEDPattern pattern
              = this.LEDSource.LedPattern[e.RowIndex];
            Channel conditionChannel = null;

            // Columns 0 and 1, and every column of a shift-light row, follow the LEDSource's own
            // visibility. The condition column of an ordinary pattern follows its condition
            // channel, and a pattern with no condition channel counts as hidden there.
            bool isVisible;
            if (e.ColumnIndex < 2)
            {
                isVisible = LEDSource.isDataVisible(true);
            }
            else if (pattern.IsShiftLED)
            {
                isVisible = LEDSource.isDataVisible(true);
            }
            else
            {
                // conditionChannel is filled only on this path, which is the only path where case
                // 2 later shows a channel name.
                conditionChannel = LEDSource.getConditionChannel(pattern);

                if (conditionChannel != null)
                {
                    isVisible = conditionChannel.isDataVisible(true);
                }
                else
                {
                    isVisible = false;
                }
            }

            // The priority number in column 0 is never hidden. Any other hidden cell gets an empty
            // value and, for column 1, no new pattern data.
            if (e.ColumnIndex > 0 && !isVisible)
            {
                e.Value = string.Empty;
                return;
            }

            switch (e.ColumnIndex)
            {
                case 0:
                    // Row 0 shows "1", row 4 shows "5".
                    e.Value = (e.RowIndex + 1).ToString();
                    break;

                case 1:
                    // The pattern column does not use e.Value; the cell is handed style, display
                    // state and colour indices through setData and draws them itself.
                    var currentCell 
                      = gridRow.Cells[e.ColumnIndex]
                            as DataGridViewLEDPatternCell;

                    // Blinking styles take the shared state the timer last set, so every row of
                    // one style shows On or Off together; all other styles are always drawn On.
                    switch (pattern.Style)
                    {
                        case LEDPatternStyle.SlowBlinking:
                            currentCell.setData(
                              pattern.Style,
                              this.mBlinkSlowState,
                              pattern.LEDColorIndizes);

                            break;

                        case LEDPatternStyle.FastBlinking:
                            currentCell.setData(
                              pattern.Style,
                              this.mBlinkFastState,
                              pattern.LEDColorIndizes);

                            break;

                        default:
                            currentCell.setData(
                              pattern.Style,
                              LEDPatternCtrl.DisplayState.On,
                              pattern.LEDColorIndizes);

                            break;
                    }

                    break;

                case 2:
                    // Shift-light rows show a fixed label; ordinary rows show the condition
                    // channel's name, or nothing when none is found.
                    e.Value = pattern.IsShiftLED
                      ? "Shiftlights"
                      : (conditionChannel != null) ? conditionChannel.Name : string.Empty;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Picks the text colour with the same split as CellValueNeeded: columns 0 and 1 and
        /// shift-light rows take the LEDSource colour, and the condition column takes the condition
        /// channel's colour.
        /// </summary>
        private void dgvLEDPatterns_CellFormatting(
          object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0
                || e.RowIndex >= this.dgvLEDPatterns.RowCount
                || this.LEDSource.LedPattern.Count == 0)
            {
                return;
            }

            LEDSource.LEDPattern pattern
              = this.LEDSource.LedPattern[e.RowIndex];

            // Stays WindowText only for an ordinary pattern whose condition channel cannot be
            // found.
            Color cellFontColor = SystemColors.WindowText;
            if (e.ColumnIndex < 2)
            {
                cellFontColor = LEDSource.GetForegroundColor(true);
            }
            else if (pattern.IsShiftLED)
            {
                cellFontColor = LEDSource.GetForegroundColor(true);
            }
            else
            {
                Channel conditionChannel = this.LEDSource.getConditionChannel(
                  pattern);
                if (conditionChannel != null)
                {
                    cellFontColor = conditionChannel.GetForegroundColor(true);
                }
            }
            e.CellStyle.ForeColor = cellFontColor;
        }

        private void dgvLEDPatterns_CellMouseDoubleClick(
          object sender, DataGridViewCellMouseEventArgs e)
        {
            // Double-clicking any cell behaves exactly like the Edit entry command, including its
            // protection and selection checks.
            this.tsmEditEntry.PerformClick();
        }

        /// <summary>
        /// Rebuilds the context menu's item list every time it opens, depending on whether the
        /// click hit a grid cell and on the current selection.
        /// </summary>
        private void cmsLedPattern_Opening(object sender, CancelEventArgs e)
        {
            // A protected element gets no context menu at all.
            if (this.BoxElement.IsProtected(false))
            {
                e.Cancel = true;
                return;
            }

            try
            {
                this.cmsLedPattern.SuspendLayout();

                // MousePosition is in screen coordinates and must be turned into grid coordinates
                // before the hit test.
                Point clickPoint =
                  this.dgvLEDPatterns.PointToClient(MousePosition);
                DataGridView.HitTestInfo itemUnderMouse =
                  this.dgvLEDPatterns.HitTest(clickPoint.X, clickPoint.Y);

                // Cleared on every opening and set to the clicked row's pattern only when a
                // selected row exists, so a stale pattern is never left in Tag.
                this.cmsLedPattern.Tag = null;

                if (itemUnderMouse.Type
                    == DataGridViewHitTestType.Cell)
                {
                    int selectedRows =
                      this.dgvLEDPatterns.Rows.GetRowCount(
                        DataGridViewElementStates.Selected);
                    // A cell was hit but nothing is selected: only adding a pattern is offered.
                    if (selectedRows == 0)
                    {
                        this.cmsLedPattern.Items.Clear();
                        this.cmsLedPattern.Items.Add(this.tsmAddLEDPattern);
                    }
                    else
                    {
                        // Shift-light and copy decisions look only at the first entry of
                        // SelectedRows, not at every selected row.
                        LEDSource.LEDPattern pattern
                          = this.LEDSource.LedPattern[
                              this.dgvLEDPatterns.SelectedRows[0].Index];
                        if (pattern != null)
                        {
                            this.cmsLedPattern.Tag = pattern;
                            this.cmsLedPattern.Items.Clear();
                            this.cmsLedPattern.Items.Add(this.tsmAddLEDPattern);

                            // At most one shift-light pattern is offered: the item appears only
                            // while the source has none.
                            if (LEDSource.getShiftLEDPattern() == null)
                            {
                                this.cmsLedPattern.Items.Add(
                                  this.tsmAddShiftLights);
                            }

                            // Editing works on one pattern, so the item is hidden for a multi-row
                            // selection.
                            if (this.dgvLEDPatterns.SelectedRows.Count < 2)
                            {
                                this.cmsLedPattern.Items.Add(this.tsmEditEntry);
                            }

                            // Copy is offered only for a single ordinary pattern; shift-light
                            // patterns are never copied.
                            if (!pattern.IsShiftLED
                                && this.dgvLEDPatterns.SelectedRows.Count == 1)
                            {
                                this.cmsLedPattern.Items.Add(
                                  new ToolStripSeparator());
                                this.cmsLedPattern.Items.Add(
                                  this.tsmCopyPattern);
                            }

                            //Check for CM actions
                            if (this.dgvLEDPatterns.SelectedRows.Count == 1)
                                this.cmsLedPattern.Items.AddRange(
                                  this.LEDSource.getCMItems(
                                    RibbonPageType.Home).ToArray());

                            // Delete is added for every non-empty selection; whether it is enabled
                            // was settled in updateControls.
                            this.cmsLedPattern.Items.Add(this.tsmDeleteEntry);


                            // The move items are re-enabled here and then switched off below as
                            // needed, because updateControls only sets the toolbar move buttons.
                            this.cmsLedPattern.Items.Add(new ToolStripSeparator());
                            this.cmsLedPattern.Items.Add(this.tsmMoveUp);
                            this.cmsLedPattern.Items.Add(this.tsmMoveDown);

                            bool prot = this.BoxElement.IsProtected(false);
                            this.tsmMoveDown.Enabled = true;
                            this.tsmMoveUp.Enabled = true;
                            // If any selected row is the first, Move up is disabled; if any is the
                            // last, Move down is disabled. For three rows with row 2 selected,
                            // only Move down is off.
                            foreach (DataGridViewRow item in
                              this.dgvLEDPatterns.SelectedRows)
                            {
                                if (item.Index == 0 | prot)
                                {
                                    this.tsmMoveUp.Enabled = false;
                                }
                                if (item.Index
                                    == this.dgvLEDPatterns.Rows.Count - 1
                                    | prot)
                                {
                                    this.tsmMoveDown.Enabled = false;
                                }
                            }

                            this.cmsLedPattern.Enabled = selectedRows > 0;
                        }
                    }
                }
                else
                {
                    // Clicking outside any cell, such as the empty area below the rows, offers
                    // adding a pattern, adding shift lights and pasting.
                    this.cmsLedPattern.Items.Clear();
                    this.cmsLedPattern.Items.Add(this.tsmAddLEDPattern);
                    this.cmsLedPattern.Items.Add(this.tsmAddShiftLights);
                    // The item stays in the menu but is greyed out while a shift-light pattern
                    // already exists.
                    tsmAddShiftLights.Enabled = LEDSource.getShiftLEDPattern() == null;
                    // Turns any "Edit" in the caption back into "Add", so this add item never
                    // reads as an edit.
                    tsmAddShiftLights.Text = tsmAddShiftLights.Text.Replace("Edit", "Add");

                    this.cmsLedPattern.Items.Add(new ToolStripSeparator());
                    this.cmsLedPattern.Items.Add(this.tsmPastePattern);
                    // Paste is enabled only while the clipboard holds a non-empty LEDPattern
                    // array.
                    this.tsmPastePattern.Enabled = canPaste();
                }

                this.cmsLedPattern.removeDuplicateSeparators();
            }
            finally
            {
                // Pairs the SuspendLayout above on every path, and clearing Cancel lets the menu
                // open once the try block has run.
                this.cmsLedPattern.ResumeLayout();
                e.Cancel = false;
            }
        }

        private void dgvLEDPatterns_SelectionChanged(
          object sender, EventArgs e)
        {
            // Keeps the toolbar and menu states in step with every selection change.
            this.updateControls();
        }

        /// <summary>
        /// Recomputes the enabled state of the toolbar buttons and of the add, delete and edit menu
        /// items from protection, visibility, row count and selection.
        /// </summary>
        private void updateControls()
        {
            int selectedRows =
              this.dgvLEDPatterns.Rows.GetRowCount(
                DataGridViewElementStates.Selected);

            bool isProtected = this.BoxElement.IsProtected(false);
            bool isVisible = this.BoxElement.isDataVisible(true);

            // The list is capped at 32 patterns; at 32 rows both add commands are disabled, and
            // the click handlers check the same limit.
            this.tsbAddLEDPattern.Enabled = !isProtected
                                            && this.dgvLEDPatterns.Rows.Count < 32;
            this.tsmAddLEDPattern.Enabled = !isProtected
                                            && this.dgvLEDPatterns.Rows.Count < 32;
            this.tsbDeleteEntry.Enabled = !isProtected
                                          && this.dgvLEDPatterns.SelectedRows.Count > 0;
            this.tsmDeleteEntry.Enabled = !isProtected
                                          && this.dgvLEDPatterns.SelectedRows.Count > 0;
            // Shift lights can be added only below the 32-row cap and only while the source has no
            // shift-light pattern.
            this.tsbAddShiftLights.Enabled = !isProtected
                                             && this.dgvLEDPatterns.Rows.Count < 32
                                             && this.LEDSource.getShiftLEDPattern() == null;
            this.tsmAddShiftLights.Enabled = !isProtected
                                             && this.dgvLEDPatterns.Rows.Count < 32
                                             && this.LEDSource.getShiftLEDPattern() == null;
            // Edit needs exactly one selected row, an unprotected element and visible data, the
            // same conditions tsmEditEntry_Click checks.
            this.tsbEditEntry.Enabled
              = this.tsmEditEntry.Enabled
                = (selectedRows == 1
                   && !isProtected)
                  && isVisible;

            // With no rows the SelectedRows.Count test is false, so Rows[0] is never read on an
            // empty grid.
            this.tsbMoveUp.Enabled = !isProtected
                                     && this.dgvLEDPatterns.SelectedRows.Count > 0
                                     && !this.dgvLEDPatterns.SelectedRows.Contains(
                                         this.dgvLEDPatterns.Rows[0]);
            // A selection that includes the last row cannot move down.
            this.tsbMoveDown.Enabled = !isProtected
                                       && this.dgvLEDPatterns.SelectedRows.Count > 0
                                       && !this.dgvLEDPatterns.SelectedRows.Contains(
                                           this.dgvLEDPatterns.Rows[this.dgvLEDPatterns.Rows.Count - 1]);
        }

        /// <summary>
        /// Moves every selected row one step up or down inside a copy of the pattern list, records
        /// the copy as one command, then reselects the rows at their new positions.
        /// </summary>
        private void MoveLEDPattern(bool down)
        {
            var selection = new System.Collections.Generic.List<int>();
            LEDSource.PatternList newLeds = new LEDSource.PatternList(
              this.LEDSource.LedPattern);
            var indizes = new System.Collections.Generic.List<
              System.Collections.Generic.KeyValuePair<int, int>>();
            foreach (DataGridViewRow item in this.dgvLEDPatterns.SelectedRows)
            {
                // Each selected row maps to its neighbour slot; row 3 maps to 4 when moving down
                // and to 2 when moving up.
                int newIndex = down ? item.Index + 1 : item.Index - 1;
                selection.Add(newIndex);
                indizes.Add(
                  new System.Collections.Generic.KeyValuePair<int, int>(
                    item.Index, newIndex));
            }
            if (indizes.Count == 0)
            {
                return;
            }

            // Sorting by old index fixes the order in which the moves are applied, whatever order
            // SelectedRows reports.
            indizes.Sort(compareByKey);

            // Moving down starts at the highest row and moving up at the lowest, so no row lands
            // on a selected row that has not yet moved. For rows 2 and 3 moving down, 3 goes to 4
            // first, then 2 goes to 3.
            if (down)
            {
                for (int i = indizes.Count - 1; i >= 0; i--)
                {
                    newLeds.Move(indizes[i].Key, indizes[i].Value);
                }
            }
            else
            {
                for (int i = 0; i < indizes.Count; i++)
                {
                    newLeds.Move(indizes[i].Key, indizes[i].Value);
                }
            }

            // The whole reordered list is stored as one value change of the LedPattern property,
            // holding the old list and the new copy.
            CmdStack.add(
              new CmdValueChanged(
                this.LEDSource,
                "LedPattern",
                this.LEDSource.LedPattern,
                newLeds,
                string.Format(
                  "Moved LED pattern {0}", down ? "down" : "up")), true);

            // Reselects the moved rows at their new indices, so pressing Move again continues with
            // the same patterns.
            this.dgvLEDPatterns.ClearSelection();
            foreach (var item in selection)
            {
                this.dgvLEDPatterns.selectMultipleRows(item);
            }
        }

        /// <summary>
        /// Orders index pairs by old index in ascending order; the target index plays no part.
        /// </summary>
        private static int compareByKey(
            System.Collections.Generic.KeyValuePair<int, int> a,
            System.Collections.Generic.KeyValuePair<int, int> b)
        {
            return a.Key.CompareTo(b.Key);
        }

        private void tsmAddLEDPattern_Click(object sender, EventArgs e)
        {
            // Repeats the 32-pattern cap, because the handler can be reached by a click whatever
            // the button state is.
            if (dgvLEDPatterns.Rows.Count >= 32)
                return;

            LedSourceViewModel elementVM = new LedSourceViewModel(this.LEDSource);

            // A blank pattern sized to the source's LED count is added to the view model only; the
            // dialog edits it there.
            var pattern_model = LEDSource.LEDPattern.GetEmptyLedPattern(this.LEDSource.NumLeds);
            PatternViewModel patternVM = new PatternViewModel(this.LEDSource, pattern_model);
            elementVM.Patterns.Add(patternVM);

            // The title number is the view model's pattern count after the add, so with three
            // existing patterns the new one is called 4.
            using (LEDPatternEditorDlg dlg = new LEDPatternEditorDlg(
                this.LEDSource, patternVM, this.BoxElement.getDevice() as Platform,
                string.Format(Resources.strAddLedPattern, elementVM.Patterns.Count)))
            {
                // On Cancel the method returns before any change set is built, so nothing reaches
                // CmdStack.
                if (DialogResult.OK != dlg.ShowDialog(this))
                {
                    return;
                }

                //Valuechanges holen
                System.Collections.Generic.List<ICmd> changeSet = elementVM.GetChangeSet();
                // All changes from the dialog go onto CmdStack as one CmdActionList; an empty
                // change set pushes nothing.
                if (changeSet.Any())
                {
                    CmdStack.add(new CmdActionList(
                                    changeSet,
                                    string.Format(Resources.strAddLedPattern, elementVM.Patterns.Count)), true);
                }
                // Selects the last grid row and passes true to selectSingleRow.
                this.dgvLEDPatterns.selectSingleRow(this.dgvLEDPatterns.Rows.Count - 1, true);
            }

        }

        /// <summary>
        /// True only for a non-empty LEDPattern array on the clipboard; an empty array, such as one
        /// copied from shift-light rows only, counts as nothing to paste.
        /// </summary>
        private static bool canPaste()
        {
            var content = SafeClipboard.GetData<LEDSource.LEDPattern[]>();
            if (content == null) return false;
            return content.Length > 0;
        }

        private void tsmAddShiftLights_Click(object sender, EventArgs e)
        {
            if (this.dgvLEDPatterns.Rows.Count >= 32)
            {
                return;
            }

            // The shift-light dialog edits the whole source view model, not a single pattern view
            // model.
            LedSourceViewModel elementVM = new LedSourceViewModel(this.LEDSource);

            using (ShiftLightPatternEditorDlg dlg = new ShiftLightPatternEditorDlg(
                this.LEDSource, elementVM, this.BoxElement.getDevice() as Platform,
                Resources.strCreateANewShiftLightConfiguration))
            {
                if (DialogResult.OK != dlg.ShowDialog(this))
                {
                    return;
                }

                // Taken after the dialog closes, so comparing it after the push shows whether
                // pushing the commands added a grid row.
                int oldRowCount = this.dgvLEDPatterns.Rows.Count;
                
                //Valuechanges holen
                System.Collections.Generic.List<ICmd> changeSet = elementVM.GetChangeSet();
                if (changeSet.Any())
                {
                    CmdStack.add(new CmdActionList(
                                    changeSet,
                                    Resources.strAddShiftLightPattern), true);
                }

                // The last row is selected only when the grid actually grew.
                if (oldRowCount < this.dgvLEDPatterns.Rows.Count)
                {
                    this.dgvLEDPatterns.selectSingleRow(this.dgvLEDPatterns.Rows.Count - 1, true);
                }
            }
        }

        private void tsmEditEntry_Click(object sender, EventArgs e)
        {
            // Does nothing on a protected element or hidden data, which mirrors the Edit button's
            // enabled conditions.
            if (this.LEDSource.IsProtected(false)
                || !this.LEDSource.isDataVisible(true))
            {
                return;
            }
            if (this.dgvLEDPatterns.Rows.GetRowCount(
                  DataGridViewElementStates.Selected) == 0)
            {
                return;
            }

            // Only the first entry of SelectedRows is edited.
            int index = this.dgvLEDPatterns.SelectedRows[0].Index;
            LEDSource.LEDPattern pattern = this.LEDSource.LedPattern[index];

            LedSourceViewModel elementVM = new LedSourceViewModel(this.LEDSource);

            string undoText;
            // Shift-light patterns open the shift-light dialog over the whole source view model,
            // while ordinary patterns open the pattern dialog on the view model pattern at the
            // same index.
            if (pattern.IsShiftLED)
            {
                undoText = Resources.strEditShiftLightPattern;
                using (ShiftLightPatternEditorDlg dlg = new ShiftLightPatternEditorDlg(
                    this.LEDSource, elementVM, this.BoxElement.getDevice() as Platform,
                    Resources.strEditShiftLightConfiguration))
                {
                    if (DialogResult.OK != dlg.ShowDialog(this))
                    {
                        return;
                    }
                }
            }
            else
            {
                // The undo text and the dialog title use the 1-based position, so row index 2
                // appears as 3.
                undoText = string.Format(Resources.strChangeLedPattern, index + 1);
                using (LEDPatternEditorDlg dlg = new LEDPatternEditorDlg(
                    this.LEDSource, elementVM.Patterns[index], this.BoxElement.getDevice() as Platform,
                    string.Format(Resources.strEditLEDPattern, index + 1)))
                {
                    if (DialogResult.OK != dlg.ShowDialog(this))
                    {
                        return;
                    }
                }
            }

            //Valuechanges holen
            System.Collections.Generic.List<ICmd> changeSet = elementVM.GetChangeSet();
            // Pushes nothing when the dialog was confirmed without any change.
            if (changeSet.Any())
            {
                CmdStack.add(new CmdActionList(
                                changeSet, undoText), true);
            }

        }

        /// <summary>
        /// Deletes all selected patterns after a confirmation showing their count, as one undoable
        /// CmdActionList built by the view model.
        /// </summary>
        private void TsmDeleteEntryClick(object sender, EventArgs e)
        {
            System.Collections.Generic.List<int> indizes = new System.Collections.Generic.List<int>();
            foreach (DataGridViewRow item in
                this.dgvLEDPatterns.SelectedRows)
            {
                indizes.Add(item.Index);
            }

            if (indizes.Count > 0)
            {
                DialogResult result = TaskDialog.MessageBox(this, Application.ProductName,
                string.Format(Resources.strDeleteLedSourcesTitle, indizes.Count),
                Resources.strDeleteLedSourcesContent,
                TaskDialogButtons.YesNo, SysIcons.Warning, false);
                // Only an explicit No cancels; the dialog offers Yes and No.
                if (result == DialogResult.No)
                {
                    return;
                }

                LedSourceViewModel sourceVM = new LedSourceViewModel(this.LEDSource);
                sourceVM.DeletePatterns(indizes.ToArray());
                System.Collections.Generic.List<ICmd> changes = sourceVM.GetChangeSet();
                // Returns without a command when the view model reports no change.
                if (changes.Count == 0)
                    return;

                string undoText = string.Format(Resources.strRemovedLEDPatterns, indizes.Count);

                CmdStack.add(new CmdActionList(
                    changes,
                    undoText), true);

                // The old row indices no longer refer to the same patterns after the delete, so
                // the selection is cleared.
                this.dgvLEDPatterns.ClearSelection();
            }
        }

        private void tsmMoveUp_Click(object sender, EventArgs e)
        {
            this.MoveLEDPattern(false);
        }

        private void tsmMoveDown_Click(object sender, EventArgs e)
        {
            this.MoveLEDPattern(true);
        }

        /// <summary>
        /// Puts copies of the selected ordinary patterns on the clipboard as an LEDPattern array;
        /// shift-light rows are left out.
        /// </summary>
        private void tsmCopyPattern_Click(object sender, EventArgs e)
        {
            if (this.dgvLEDPatterns.Rows.GetRowCount(
                  DataGridViewElementStates.Selected) == 0)
            {
                return;
            }

            var list = new System.Collections.Generic.List<LEDSource.LEDPattern>();
            // Walks SelectedRows from its last entry to its first, so the array follows that
            // reversed order.
            for (int i = this.dgvLEDPatterns.SelectedRows.Count - 1;
                i >= 0; i--)
            {
                if (!this.LEDSource.LedPattern[
                      this.dgvLEDPatterns.SelectedRows[i].Index].IsShiftLED)
                {
                    // Stores the result of Clone for each pattern, not the pattern object held in
                    // the list.
                    list.Add(
                        this.LEDSource.LedPattern[
                            this.dgvLEDPatterns.SelectedRows[i].Index].Clone());
                }
            }

            // Every copy replaces the clipboard content, even with an empty array.
            SafeClipboard.SetDataObject(list.ToArray(), this);
        }

        /// <summary>
        /// Pastes through the LEDSource itself instead of building a view-model change set here.
        /// </summary>
        private void tsmPastePattern_Click(object sender, EventArgs e)
        {
            var pattern = SafeClipboard.GetData<LEDSource.LEDPattern[]>();
            if (pattern != null && pattern.Length > 0)
            {
                int oldRowCount = this.dgvLEDPatterns.Rows.Count;
                this.LEDSource.PasteLEDPattern(pattern);

                // Selects the row at the old row count, the first index past the rows that existed
                // before the paste.
                this.dgvLEDPatterns.selectSingleRow(oldRowCount, true);
            }
        }

        /// <summary>
        /// Advances the blink animation once per 400 ms tick and asks the grid to refresh the
        /// pattern cell of every blinking row.
        /// </summary>
        private void tmrUpdateState_Tick(object sender, EventArgs e)
        {
            // A hidden sheet neither counts ticks nor toggles states, so the animation resumes
            // where it stopped.
            if (!this.Visible)
            {
                return;
            }

            bool fastBlinkUpdated = false;
            bool slowBlinkUpdated = false;
            this.mTmrCounter++;

            if (this.LEDSource.LedPattern == null)
            {
                return;
            }

            // Each shared state is flipped at most once per tick, however many rows use that
            // style. Fast blinking therefore changes every 400 ms and slow blinking every 800 ms,
            // and a state changes only while at least one row of that style exists.
            for (int i = this.LEDSource.LedPattern.Count - 1; i >= 0; i--)
            {
                LEDSource.LEDPattern pattern = this.LEDSource.LedPattern[i];
                switch (pattern.Style)
                {
                    case LEDPatternStyle.Solid:
                        break;
                    case LEDPatternStyle.FastBlinking:
                        if (!fastBlinkUpdated)
                        {
                            // Only On and Off are swapped; any other DisplayState value is left as
                            // it is.
                            switch (this.mBlinkFastState)
                            {
                                case DisplayState.Off:
                                    this.mBlinkFastState = DisplayState.On;
                                    break;

                                case DisplayState.On:
                                    this.mBlinkFastState = DisplayState.Off;
                                    break;
                            }
                            fastBlinkUpdated = true;
                        }
                        // The model can briefly hold more patterns than the grid has rows before
                        // ElementUpdate adjusts RowCount, so only existing rows are refreshed.
                        if (i < this.dgvLEDPatterns.Rows.Count)
                        {
                            // UpdateCellValue makes the grid ask CellValueNeeded again for column
                            // 1, which hands the new shared state to the cell.
                            this.dgvLEDPatterns.UpdateCellValue(1, i);
                        }
                        break;

                    case LEDPatternStyle.SlowBlinking:
                        if (!slowBlinkUpdated)
                        {
                            // Uses the counter's parity, so the slow state flips on even ticks
                            // only: after ticks 2, 4 and 6.
                            if (this.mTmrCounter % 2 == 0)
                            {
                                switch (this.mBlinkSlowState)
                                {
                                    case DisplayState.Off:
                                        this.mBlinkSlowState = DisplayState.On;
                                        break;

                                    case DisplayState.On:
                                        this.mBlinkSlowState = DisplayState.Off;
                                        break;
                                }
                            }
                            slowBlinkUpdated = true;
                        }
                        if (i < this.dgvLEDPatterns.Rows.Count)
                        {
                            this.dgvLEDPatterns.UpdateCellValue(1, i);
                        }
                        break;
                    // Any style other than BlinkFast and BlinkSlow is drawn steady, so the timer
                    // tick leaves it alone.
                    default:
                        break;
                }
            }
        }

        private void dgvLEDPatterns_DragEnter(
          object sender, DragEventArgs e)
        {
            // Accepts the drag, and marks the grid as dragging, only when the data holds a
            // DataGridViewRow.
            DataGridViewRow dragDensity
              = e.Data.GetData(typeof(DataGridViewRow))
              as DataGridViewRow;

            if (dragDensity == null)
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

        private void dgvLEDPatterns_DragLeave(object sender, EventArgs e)
        {
            // Clears the flag and repaints so the insertion marker disappears when the cursor
            // leaves the grid.
            this.mIsDragging = false;
            this.dgvLEDPatterns.Invalidate();
        }

        private void dgvLEDPatterns_DragOver(
          object sender, DragEventArgs e)
        {
            // DragEventArgs carries screen coordinates; they are turned into grid coordinates
            // before the hit test.
            Point clientPoint = new Point(e.X, e.Y);
            clientPoint = this.dgvLEDPatterns.PointToClient(clientPoint);

            DataGridView.HitTestInfo hitTest =
              this.dgvLEDPatterns.HitTest(
                clientPoint.X, clientPoint.Y);

            // Nothing can be dropped onto the column header.
            if (hitTest.Type == DataGridViewHitTestType.ColumnHeader)
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            // The row list built by dgvLEDPatterns_onDragItem is the only payload that allows a
            // move.
            if (e.Data.GetData(typeof(System.Collections.Generic.List<
                DataGridViewRow>)) is System.Collections.Generic.List<
                  DataGridViewRow> dragDensity)
            {
                e.Effect = DragDropEffects.Move;
                // The grid is repainted only when the row under the cursor changes, not on every
                // mouse move.
                if (this.mDragDropCurrentIndex != hitTest.RowIndex)
                {
                    this.dgvLEDPatterns.Invalidate();
                }
                // Becomes -1 below the last row, which CellPainting draws as a marker at the end
                // of the list.
                this.mDragDropCurrentIndex = hitTest.RowIndex;
                this.mIsDragging = true;
            }
        }

        private void dgvLEDPatterns_DragDrop(
          object sender, DragEventArgs dragArgs)
        {
            // The drop is handled inside a delegate passed to ControlsHelper.BeginInvoke together
            // with the event args.
            ControlsHelper.BeginInvoke(
              this, dragArgs,
              delegate(object o, DragEventArgs e)
              {
                  try
                  {
                      Point clientPoint = this.dgvLEDPatterns.PointToClient(
                        new Point(e.X, e.Y));

                      var selection = new System.Collections.Generic.List<int>();

                      var indizes = new System.Collections.Generic.List<
                        System.Collections.Generic.KeyValuePair<int, int>>();
                      bool down = true;
                      foreach (DataGridViewRow item
                        in this.dgvLEDPatterns.SelectedRows)
                      {
                          int oldIndex = item.Index;
                          // The drop target is the row under the drop point, the same for every
                          // selected row.
                          int newIndex = this.dgvLEDPatterns.HitTest(
                            clientPoint.X, clientPoint.Y).RowIndex;
                          // A drop below the last row targets the last index; a row that already
                          // sits there stays where it is.
                          if (newIndex == -1)
                          {
                              newIndex = this.dgvLEDPatterns.Rows.Count - 1;
                              if (newIndex == oldIndex)
                              {
                                  continue;
                              }
                          }
                          else if (newIndex == oldIndex)
                          {
                              continue;
                          }
                          else
                          {
                              // When moving down the target is decreased by one, so the row lands
                              // just above the row under the cursor, where the marker was drawn.
                              // Moving row 1 onto row 4 gives target 3.
                              if (oldIndex < newIndex)
                              {
                                  newIndex--;
                                  down = true;
                              }
                              else
                              {
                                  // When moving up the row takes the hovered row's index; down
                                  // ends up holding the direction of the last row handled.
                                  down = false;
                              }
                          }

                          selection.Add(newIndex);
                          indizes.Add(
                            new System.Collections.Generic.KeyValuePair<int, int>(
                            oldIndex, newIndex));
                      }
                      if (indizes.Count == 0)
                      {
                          return;
                      }

                      LEDSource.PatternList newLeds =
                        new LEDSource.PatternList(
                        this.LEDSource.LedPattern);

                      // Sorted by old index, so the first and last pairs are the outermost
                      // selected rows.
                      indizes.Sort(compareByKey);

                      // For several rows, one common shift is taken from the outermost row and
                      // applied to all of them, so their spacing is kept. Rows 1 and 2 dropped on
                      // row 5 both target 4; the shift is 4 - 2 = 2, giving 1→3 and 2→4.
                      if (indizes.Count > 1)
                      {
                          int shift;
                          if (down)
                          {
                              shift = indizes[indizes.Count - 1].Value
                                          - indizes[indizes.Count - 1].Key;
                          }
                          else
                          {
                              // Moving up, the shift comes from the topmost row. Rows 4 and 5
                              // dropped on row 1 give a shift of 4 - 1 = 3, so 4→1 and 5→2.
                              shift = indizes[0].Key - indizes[0].Value;
                          }

                          // The selection is rebuilt from the adjusted targets, so the rows stay
                          // selected at their new places.
                          selection.Clear();
                          for (int i = 0; i < indizes.Count; i++)
                          {
                              if (down)
                              {
                                  indizes[i] = new
                                    System.Collections.Generic.KeyValuePair<
                                      int, int>(indizes[i].Key,
                                    indizes[i].Key + shift);
                              }
                              else
                              {
                                  indizes[i] = new
                                    System.Collections.Generic.KeyValuePair<
                                      int, int>(indizes[i].Key,
                                    indizes[i].Key - shift);
                              }
                              selection.Add(indizes[i].Value);
                          }
                      }

                      // Each row travels one step at a time to its target. Moving down starts with
                      // the highest row and moving up with the lowest, so a row never passes a
                      // selected row that has not moved yet. For 1→3 and 2→4 the steps are 2→3,
                      // 3→4, then 1→2, 2→3.
                      if (down)
                      {
                          for (int i = indizes.Count - 1; i >= 0; i--)
                          {
                              int old = indizes[i].Key;
                              for (int newIndex = indizes[i].Key + 1;
                                newIndex <= indizes[i].Value;
                                    newIndex++)
                              {
                                  newLeds.Move(old, newIndex);
                                  old++;
                              }
                          }
                      }
                      else
                      {
                          for (int i = 0; i < indizes.Count; i++)
                          {
                              int old = indizes[i].Key;
                              for (int newIndex = indizes[i].Key - 1;
                                newIndex >= indizes[i].Value;
                                    newIndex--)
                              {
                                  newLeds.Move(old, newIndex);
                                  old--;
                              }
                          }
                      }

                      // The reordered copy is recorded as one value change of LedPattern, just as
                      // in MoveLEDPattern.
                      CmdStack.add(
                        new CmdValueChanged(
                          this.LEDSource,
                          "LedPattern",
                          this.LEDSource.LedPattern,
                          newLeds,
                          "Moved LED pattern"), true);

                      this.dgvLEDPatterns.ClearSelection();

                      foreach (var select in selection)
                      {
                          this.dgvLEDPatterns.selectMultipleRows(select);
                      }
                      // Leaving here or through the empty-move return above still runs the finally
                      // block.
                      return;

                  }
                  catch (Exception ex)
                  {
                      // Any exception while reordering is logged and not passed on, so the drop
                      // simply has no effect.
                      RaceCon.Common.RcLogger.Error(this, ex);
                  }
                  finally
                  {
                      // Ends the drag state on every path. The repaint is requested through the
                      // idle flag instead of a direct Invalidate.
                      this.mDragDropCurrentIndex = -1;
                      this.mIsDragging = false;
                      this.mRepaintRequired = true;
                  }
              });
        }

        /// <summary>
        /// Starts a drag with the list of selected rows when the left button is held and at least
        /// one row is selected.
        /// </summary>
        private void dgvLEDPatterns_onDragItem(object sender, ItemDragEventArgs e)
        {
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left
                && this.dgvLEDPatterns.SelectedRows.Count > 0)
            {
                var aItemList = new System.Collections.Generic.List<DataGridViewRow>();
                for (int i = 0;
                  i < this.dgvLEDPatterns.SelectedRows.Count; i++)
                {
                    aItemList.Add(this.dgvLEDPatterns.SelectedRows[i]);
                }

                // Move is allowed only when some row is left unselected; with every row selected
                // the drag offers None, since reordering all rows together changes nothing.
                if (aItemList.Count > 0
                    && aItemList.Count < this.dgvLEDPatterns.Rows.Count)
                {
                    this.dgvLEDPatterns.DoDragDrop(aItemList, DragDropEffects.Move);
                }
                else
                {
                    this.dgvLEDPatterns.DoDragDrop(aItemList, DragDropEffects.None);
                }
            }
        }

        private void dgvLEDPatterns_CellPainting(
          object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Draws nothing unless a drag is under way and at least one row is not selected.
            if (!this.mIsDragging ||
                (this.mIsDragging && this.dgvLEDPatterns.SelectedRows.Count ==
                    this.dgvLEDPatterns.Rows.Count))
            {
                return;
            }

            float penWidth = 1.25f;
            // The marker sits at the top edge of the hovered row: a red line one pixel above its
            // cells and an orange line two pixels above.
            if (this.mDragDropCurrentIndex >= 0)
            {
                // The pens are created and disposed for every cell painted in that row.
                if (e.RowIndex == this.mDragDropCurrentIndex &&
                  this.mDragDropCurrentIndex <= dgvLEDPatterns.RowCount)
                {
                    using (Pen pen = new Pen(Color.Red, penWidth))
                    {
                        e.Graphics.DrawLine(
                          pen,
                          e.CellBounds.Left,
                          e.CellBounds.Top - 1,
                          e.CellBounds.Right,
                          e.CellBounds.Top - 1);
                    }
                    using (Pen pen = new Pen(Color.Orange, penWidth))
                    {
                        e.Graphics.DrawLine(
                          pen,
                          e.CellBounds.Left,
                          e.CellBounds.Top - 2,
                          e.CellBounds.Right,
                          e.CellBounds.Top - 2);
                    }
                }
            }
            else if (this.mDragDropCurrentIndex == -1)
            {
                //letztes Item außerhalb der Liste
                using (Pen pen = new Pen(Color.Red, penWidth))
                {
                    // When the target is -1 there is no row check, so the red line below the
                    // bottom edge and the orange line two pixels under the top edge are drawn on
                    // every cell painted in this pass.
                    e.Graphics.DrawLine(
                      pen,
                      e.CellBounds.Left,
                      e.CellBounds.Bottom + 1,
                      e.CellBounds.Right,
                      e.CellBounds.Bottom + 1);
                }
                using (Pen pen = new Pen(Color.Orange, penWidth))
                {
                    e.Graphics.DrawLine(
                      pen,
                      e.CellBounds.Left,
                      e.CellBounds.Top + 2,
                      e.CellBounds.Right,
                      e.CellBounds.Top + 2);
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c> if managed resources should be disposed; otherwise, <c>false</c>.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // components owns the context menu and the update timer, so disposing it also stops
            // the blink animation.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls: the three read-only grid columns in virtual mode, the context menu
        /// and toolbar items with their click handlers, the 400 ms timer and the header panel that
        /// holds everything.
        /// </summary>
        private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RaceCon.GuiLayer.LEDSourceSheet));
            this.dgvLEDPatterns = new GardeVik.MSRVirtualDataGridView();
            this.colPriority = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPattern = new GardeVik.DataGridViewLEDPatternColumn();
            this.colCondition = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cmsLedPattern = new GardeVik.DynamicContextMenuStrip(this.components);
            this.tsmAddLEDPattern = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmAddShiftLights = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmEditEntry = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmDeleteEntry = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmMoveUp = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmMoveDown = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmCopyPattern = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmPastePattern = new System.Windows.Forms.ToolStripMenuItem();
            this.lblPriority = new RaceCon.GuiLayer.LEDSourceSheet.PriorityLabel();
            this.tsMain = new GardeVik.MSRToolStrip();
            this.tsbAddLEDPattern = new System.Windows.Forms.ToolStripButton();
            this.tsbAddShiftLights = new System.Windows.Forms.ToolStripButton();
            this.tsbEditEntry = new System.Windows.Forms.ToolStripButton();
            this.tsbDeleteEntry = new System.Windows.Forms.ToolStripButton();
            System.Windows.Forms.ToolStripSeparator tss1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbMoveUp = new System.Windows.Forms.ToolStripButton();
            this.tsbMoveDown = new System.Windows.Forms.ToolStripButton();
            System.Windows.Forms.ToolStripContainer tscMain = new System.Windows.Forms.ToolStripContainer();
            this.tmrUpdateState = new System.Windows.Forms.Timer(this.components);
            this.pnlHeader = new GardeVik.HeaderPanel();
            ((System.ComponentModel.ISupportInitialize)(this.dgvLEDPatterns)).BeginInit();
            this.cmsLedPattern.SuspendLayout();
            this.tsMain.SuspendLayout();
            tscMain.ContentPanel.SuspendLayout();
            tscMain.TopToolStripPanel.SuspendLayout();
            tscMain.SuspendLayout();
            this.pnlHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgvLEDPatterns
            // 
            this.dgvLEDPatterns.AllowDrop = true;
            this.dgvLEDPatterns.AllowUserToAddRows = false;
            this.dgvLEDPatterns.AllowUserToDeleteRows = false;
            this.dgvLEDPatterns.AllowUserToResizeRows = false;
            this.dgvLEDPatterns.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvLEDPatterns.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvLEDPatterns.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(231)))), ((int)(((byte)(231)))));
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvLEDPatterns.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvLEDPatterns.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvLEDPatterns.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colPriority,
            this.colPattern,
            this.colCondition});
            this.dgvLEDPatterns.ContextMenuStrip = this.cmsLedPattern;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(231)))), ((int)(((byte)(231)))));
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvLEDPatterns.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvLEDPatterns.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvLEDPatterns.EnableHeadersVisualStyles = false;
            this.dgvLEDPatterns.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(231)))), ((int)(((byte)(231)))));
            this.dgvLEDPatterns.Location = new System.Drawing.Point(35, 0);
            this.dgvLEDPatterns.MultiSelect = false;
            this.dgvLEDPatterns.Name = "dgvLEDPatterns";
            this.dgvLEDPatterns.ReadOnly = true;
            this.dgvLEDPatterns.RowHeadersVisible = false;
            this.dgvLEDPatterns.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvLEDPatterns.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvLEDPatterns.ShowCellErrors = false;
            this.dgvLEDPatterns.ShowCellToolTips = false;
            this.dgvLEDPatterns.ShowEditingIcon = false;
            this.dgvLEDPatterns.ShowRowErrors = false;
            this.dgvLEDPatterns.Size = new System.Drawing.Size(812, 474);
            this.dgvLEDPatterns.StandardTab = true;
            this.dgvLEDPatterns.TabIndex = 0;
            this.dgvLEDPatterns.VirtualMode = true;
            this.dgvLEDPatterns.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgvLEDPatterns_CellFormatting);
            this.dgvLEDPatterns.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvLEDPatterns_CellMouseDoubleClick);
            this.dgvLEDPatterns.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.dgvLEDPatterns_CellValueNeeded);
            this.dgvLEDPatterns.SelectionChanged += new System.EventHandler(this.dgvLEDPatterns_SelectionChanged);
            // 
            // colPriority
            // 
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(231)))), ((int)(((byte)(231)))));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            this.colPriority.DefaultCellStyle = dataGridViewCellStyle3;
            this.colPriority.HeaderText = "Priority";
            this.colPriority.Name = "colPriority";
            this.colPriority.ReadOnly = true;
            this.colPriority.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colPriority.Width = 45;
            // 
            // colPattern
            // 
            this.colPattern.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(231)))), ((int)(((byte)(231)))));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            this.colPattern.DefaultCellStyle = dataGridViewCellStyle4;
            this.colPattern.HeaderText = "Pattern";
            this.colPattern.Name = "colPattern";
            this.colPattern.ReadOnly = true;
            // 
            // colCondition
            // 
            dataGridViewCellStyle5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(231)))), ((int)(((byte)(231)))));
            dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            this.colCondition.DefaultCellStyle = dataGridViewCellStyle5;
            this.colCondition.HeaderText = "Condition";
            this.colCondition.Name = "colCondition";
            this.colCondition.ReadOnly = true;
            this.colCondition.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colCondition.Width = 200;
            // 
            // cmsLedPattern
            // 
            this.cmsLedPattern.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmAddLEDPattern,
            this.tsmAddShiftLights,
            this.tsmEditEntry,
            this.tsmDeleteEntry,
            this.tsmMoveUp,
            this.tsmMoveDown,
            this.tsmCopyPattern,
            this.tsmPastePattern});
            this.cmsLedPattern.Name = "cmsLedPattern";
            this.cmsLedPattern.Size = new System.Drawing.Size(155, 180);
            this.cmsLedPattern.Opening += new System.ComponentModel.CancelEventHandler(this.cmsLedPattern_Opening);
            // 
            // tsmAddLEDPattern
            // 
            this.tsmAddLEDPattern.Name = "tsmAddLEDPattern";
            this.tsmAddLEDPattern.Size = new System.Drawing.Size(154, 22);
            this.tsmAddLEDPattern.Text = "Add pattern";
            this.tsmAddLEDPattern.Click += new System.EventHandler(this.tsmAddLEDPattern_Click);
            // 
            // tsmAddShiftLights
            // 
            this.tsmAddShiftLights.Name = "tsmAddShiftLights";
            this.tsmAddShiftLights.Size = new System.Drawing.Size(154, 22);
            this.tsmAddShiftLights.Text = "Add shift lights";
            this.tsmAddShiftLights.Click += new System.EventHandler(this.tsmAddShiftLights_Click);
            // 
            // tsmEditEntry
            // 
            this.tsmEditEntry.Name = "tsmEditEntry";
            this.tsmEditEntry.Size = new System.Drawing.Size(154, 22);
            this.tsmEditEntry.Text = "Edit entry";
            this.tsmEditEntry.Click += new System.EventHandler(this.tsmEditEntry_Click);
            // 
            // tsmDeleteEntry
            // 
            this.tsmDeleteEntry.Name = "tsmDeleteEntry";
            this.tsmDeleteEntry.Size = new System.Drawing.Size(154, 22);
            this.tsmDeleteEntry.Text = "Delete entry(s)";
            this.tsmDeleteEntry.Click += new System.EventHandler(this.TsmDeleteEntryClick);
            // 
            // tsmMoveUp
            // 
            this.tsmMoveUp.Name = "tsmMoveUp";
            this.tsmMoveUp.Size = new System.Drawing.Size(154, 22);
            this.tsmMoveUp.Text = "Move up";
            this.tsmMoveUp.Click += new System.EventHandler(this.tsmMoveUp_Click);
            // 
            // tsmMoveDown
            // 
            this.tsmMoveDown.Name = "tsmMoveDown";
            this.tsmMoveDown.Size = new System.Drawing.Size(154, 22);
            this.tsmMoveDown.Text = "Move down";
            this.tsmMoveDown.Click += new System.EventHandler(this.tsmMoveDown_Click);
            // 
            // tsmCopyPattern
            // 
            this.tsmCopyPattern.Name = "tsmCopyPattern";
            this.tsmCopyPattern.Size = new System.Drawing.Size(154, 22);
            this.tsmCopyPattern.Text = "Copy";
            this.tsmCopyPattern.Click += new System.EventHandler(this.tsmCopyPattern_Click);
            // 
            // tsmPastePattern
            // 
            this.tsmPastePattern.Name = "tsmPastePattern";
            this.tsmPastePattern.Size = new System.Drawing.Size(154, 22);
            this.tsmPastePattern.Text = "Paste";
            this.tsmPastePattern.Click += new System.EventHandler(this.tsmPastePattern_Click);
            // 
            // lblPriority
            // 
            this.lblPriority.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblPriority.Location = new System.Drawing.Point(0, 0);
            this.lblPriority.Name = "lblPriority";
            this.lblPriority.Size = new System.Drawing.Size(35, 474);
            this.lblPriority.TabIndex = 1;
            this.lblPriority.Text = "label1";
            // 
            // tsMain
            // 
            this.tsMain.Dock = System.Windows.Forms.DockStyle.None;
            this.tsMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbAddLEDPattern,
            this.tsbAddShiftLights,
            this.tsbEditEntry,
            this.tsbDeleteEntry,
            tss1,
            this.tsbMoveUp,
            this.tsbMoveDown});
            this.tsMain.Location = new System.Drawing.Point(0, 0);
            this.tsMain.Name = "tsMain";
            this.tsMain.Size = new System.Drawing.Size(847, 25);
            this.tsMain.Stretch = true;
            this.tsMain.TabIndex = 8;
            this.tsMain.Text = "toolStrip1";
            // 
            // tsbAddLEDPattern
            // 
            this.tsbAddLEDPattern.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbAddLEDPattern.Margin = new System.Windows.Forms.Padding(1, 1, 0, 2);
            this.tsbAddLEDPattern.Name = "tsbAddLEDPattern";
            this.tsbAddLEDPattern.Size = new System.Drawing.Size(90, 22);
            this.tsbAddLEDPattern.Text = "Add pattern";
            this.tsbAddLEDPattern.Click += new System.EventHandler(this.tsmAddLEDPattern_Click);
            // 
            // tsbAddShiftLights
            // 
            this.tsbAddShiftLights.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbAddShiftLights.Name = "tsbAddShiftLights";
            this.tsbAddShiftLights.Size = new System.Drawing.Size(107, 22);
            this.tsbAddShiftLights.Text = "Add shift lights";
            this.tsbAddShiftLights.Click += new System.EventHandler(this.tsmAddShiftLights_Click);
            // 
            // tsbEditEntry
            // 
            this.tsbEditEntry.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbEditEntry.Name = "tsbEditEntry";
            this.tsbEditEntry.Size = new System.Drawing.Size(77, 22);
            this.tsbEditEntry.Text = "Edit entry";
            this.tsbEditEntry.Click += new System.EventHandler(this.tsmEditEntry_Click);
            // 
            // tsbDeleteEntry
            // 
            this.tsbDeleteEntry.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbDeleteEntry.Name = "tsbDeleteEntry";
            this.tsbDeleteEntry.Size = new System.Drawing.Size(103, 22);
            this.tsbDeleteEntry.Text = "Delete entry(s)";
            this.tsbDeleteEntry.Click += new System.EventHandler(this.TsmDeleteEntryClick);
            // 
            // tss1
            // 
            tss1.Name = "tss1";
            tss1.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbMoveUp
            // 
            this.tsbMoveUp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbMoveUp.Name = "tsbMoveUp";
            this.tsbMoveUp.Size = new System.Drawing.Size(74, 22);
            this.tsbMoveUp.Text = "Move up";
            this.tsbMoveUp.Click += new System.EventHandler(this.tsmMoveUp_Click);
            // 
            // tsbMoveDown
            // 
            this.tsbMoveDown.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbMoveDown.Name = "tsbMoveDown";
            this.tsbMoveDown.Size = new System.Drawing.Size(90, 22);
            this.tsbMoveDown.Text = "Move down";
            this.tsbMoveDown.Click += new System.EventHandler(this.tsmMoveDown_Click);
            // 
            // tscMain
            // 
            // 
            // tscMain.ContentPanel
            // 
            tscMain.ContentPanel.Controls.Add(this.dgvLEDPatterns);
            tscMain.ContentPanel.Controls.Add(this.lblPriority);
            tscMain.ContentPanel.Size = new System.Drawing.Size(847, 474);
            tscMain.Dock = System.Windows.Forms.DockStyle.Fill;
            tscMain.Location = new System.Drawing.Point(0, 20);
            tscMain.Name = "tscMain";
            tscMain.Size = new System.Drawing.Size(847, 499);
            tscMain.TabIndex = 0;
            tscMain.Text = "toolStripContainer1";
            // 
            // 
            // 
            tscMain.TopToolStripPanel.Controls.Add(this.tsMain);
            // 
            // tmrUpdateState
            // 
            this.tmrUpdateState.Interval = 400;
            this.tmrUpdateState.Tick += new System.EventHandler(this.tmrUpdateState_Tick);
            // 
            // pnlHeader
            // 
            this.pnlHeader.Controls.Add(tscMain);
            this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlHeader.Location = new System.Drawing.Point(0, 0);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new System.Drawing.Size(847, 519);
            this.pnlHeader.TabIndex = 9;
            // 
            // LEDSourceSheet
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.pnlHeader);
            this.MinimumSize = new System.Drawing.Size(400, 200);
            this.Name = "LEDSourceSheet";
            this.Size = new System.Drawing.Size(847, 519);
            ((System.ComponentModel.ISupportInitialize)(this.dgvLEDPatterns)).EndInit();
            this.cmsLedPattern.ResumeLayout(false);
            this.tsMain.ResumeLayout(false);
            this.tsMain.PerformLayout();
            tscMain.ContentPanel.ResumeLayout(false);
            tscMain.TopToolStripPanel.ResumeLayout(false);
            tscMain.TopToolStripPanel.PerformLayout();
            tscMain.ResumeLayout(false);
            tscMain.PerformLayout();
            this.pnlHeader.ResumeLayout(false);
            this.ResumeLayout(false);

		}
        /// <summary>
        /// Container that owns the context menu and the timer; Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Virtual-mode grid whose rows mirror LEDSource.LedPattern by index.
        /// </summary>
        private GardeVik.MSRVirtualDataGridView dgvLEDPatterns;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPriority;
        private DataGridViewLEDPatternColumn colPattern;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCondition;
        private RaceCon.GuiLayer.LEDSourceSheet.PriorityLabel lblPriority;
        private System.Windows.Forms.ToolStripMenuItem tsmEditEntry;
        private System.Windows.Forms.ToolStripMenuItem tsmDeleteEntry;
        private System.Windows.Forms.ToolStripMenuItem tsmMoveUp;
        private System.Windows.Forms.ToolStripMenuItem tsmMoveDown;
        /// <summary>
        /// Blink timer; its interval of 400 ms is the fast-blink period and half the slow-blink
        /// period.
        /// </summary>
        private System.Windows.Forms.Timer tmrUpdateState;
        private System.Windows.Forms.ToolStripMenuItem tsmCopyPattern;
        private System.Windows.Forms.ToolStripMenuItem tsmPastePattern;
        private MSRToolStrip tsMain;
        private System.Windows.Forms.ToolStripButton tsbEditEntry;
        private System.Windows.Forms.ToolStripButton tsbDeleteEntry;
        private System.Windows.Forms.ToolStripButton tsbMoveUp;
        private System.Windows.Forms.ToolStripButton tsbMoveDown;
        private System.Windows.Forms.ToolStripMenuItem tsmAddShiftLights;
        private System.Windows.Forms.ToolStripButton tsbAddLEDPattern;
        private System.Windows.Forms.ToolStripButton tsbAddShiftLights;
        private HeaderPanel pnlHeader;
        private DynamicContextMenuStrip cmsLedPattern;
        private System.Windows.Forms.ToolStripMenuItem tsmAddLEDPattern;

        /// <summary>
        /// Narrow strip docked left of the grid that draws an upward arrow and the word "priority"
        /// running vertically.
        /// </summary>
        private sealed class PriorityLabel : System.Windows.Forms.Label
        {
            /// <summary>
            /// Rebuilt on every resize, and null while the strip is too narrow for readable text.
            /// </summary>
            private System.Drawing.Font mTextFont = null;

            public PriorityLabel()
            {
                // Custom painting with double buffering and a redraw on resize, so the arrow and
                // text are rescaled whenever the strip changes size.
                this.SetStyle(
                  ControlStyles.UserPaint
                  | ControlStyles.ResizeRedraw
                  | ControlStyles.AllPaintingInWmPaint
                  | ControlStyles.OptimizedDoubleBuffer, true);
            }

            protected override void OnSizeChanged(EventArgs e)
            {
                base.OnSizeChanged(e);

                // The previous font is disposed before a new one is made, so resizing keeps at
                // most one font alive.
                if (this.mTextFont != null)
                {
                    this.mTextFont.Dispose();
                }
                this.mTextFont = null;

                // The text size is a third of the width: the designer width of 35 gives about
                // 11.67 points, and any width of 15 or less gives no font and no text.
                float textSize = (float)(this.ClientRectangle.Width / 3.0);
                if (textSize > 5)
                {
                    this.mTextFont = new Font("Arial Black",
                      textSize, FontStyle.Regular);
                }
            }

            /// <summary>
            /// Left empty because OnPaint fills the whole client area itself, which avoids a
            /// separate background pass.
            /// </summary>
            protected override void OnPaintBackground(PaintEventArgs pevent)
            {   // nothing to do here
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                // Horizontal gradient filling the entire strip.
                using (Brush brush = new LinearGradientBrush(this.ClientRectangle,
                  IxdalinColors.getBrightBackgroundColor(),
                  IxdalinColors.getDefaultBackgroundColor(),
                  LinearGradientMode.Horizontal))
                {
                    e.Graphics.FillRectangle(brush, this.ClientRectangle);
                }

                using (Brush brush = new LinearGradientBrush(this.ClientRectangle,
                  IxdalinColors.getBrightBackgroundColor(),
                  IxdalinColors.getDarkBackgroundColor(),
                  LinearGradientMode.Horizontal))
                {
                    // The pen width is a quarter of the width with integer division: 35 / 4 = 8.
                    Pen arrowPen = new Pen(brush,
                      this.ClientRectangle.Width / 4);
                    try
                    {
                        // The arrow anchor sits on the end cap, and the line ends near the top, so
                        // the arrow points up toward priority 1.
                        arrowPen.SetLineCap(
                          LineCap.Square, LineCap.ArrowAnchor, DashCap.Round);

                        // The line starts a third of the width from the left and runs from one
                        // twentieth of the height above the bottom to one twentieth below the top;
                        // 474 / 20 = 23 pixels at each end.
                        Point start = new Point(
                          this.ClientRectangle.Left
                          + this.ClientRectangle.Width / 3,
                          this.ClientRectangle.Bottom
                          - this.ClientRectangle.Height / 20);
                        Point end = start;
                        end.Y = this.ClientRectangle.Top
                                + this.ClientRectangle.Height / 20;
                        e.Graphics.DrawLine(arrowPen, start, end);
                    }
                    finally
                    {
                        // The pen is created outside a using block, so it is released here even
                        // when DrawLine throws.
                        arrowPen?.Dispose();
                    }

                    // The word is drawn only when OnSizeChanged produced a font, that is when the
                    // strip is wider than 15 pixels.
                    if (this.mTextFont != null)
                    {
                        // Vertical text on one line, cut with an ellipsis when the strip is too
                        // short to hold it.
                        using (StringFormat format
                          = new StringFormat(
                            StringFormatFlags.NoWrap
                            | StringFormatFlags.DirectionVertical))
                        {
                            format.LineAlignment = StringAlignment.Far;
                            format.Alignment = StringAlignment.Center;
                            format.Trimming = StringTrimming.EllipsisCharacter;
                            using (Brush textBrush
                              = new SolidBrush(
                                IxdalinColors.getDarkBackgroundColor()))
                            {
                                e.Graphics.DrawString("priority",
                                  this.mTextFont,
                                  textBrush,
                                  this.ClientRectangle,
                                  format);
                            }
                        }
                    }
                }
            }
        }
    }
}
