/*
 * Lets the user add, edit, delete and reorder the LED patterns of one LED source in a virtual-mode
 * grid: each column is one pattern, row 0 draws the LEDs and row 1 names the condition channel.
 * Columns carry only a 1-based position header, and CellValueNeeded fills each cell by column
 * index from ViewModel.Patterns. Adding, deleting, moving or dragging therefore changes the view
 * model first and then only adjusts the column count and the selection. A timer flips shared fast
 * and slow blink phases and asks blinking cells to refresh. Each selection change reruns
 * UpdateControls, and GetChangeSet hands out the view model's commands.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using App.Properties;
using GardeVik;
using static GardeVik.LEDPatternCtrl;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using static RaceCon.Model.Signals.LEDSource;

namespace RaceCon.GuiLayer
{
    public partial class LEDSourceDlgVertical : DialogForm
    {
        /// <summary>
        /// Bold font shared by the rotated row-header labels and by the vertical text of the
        /// condition cells.
        /// </summary>
        private readonly Font VerticalFont = new Font("Microsoft Sans Serif", 10f, FontStyle.Bold);
        /// <summary>
        /// Larger bold font for the notice that covers the grid when no pattern exists.
        /// </summary>
        private static readonly Font mInfoTextFont = new Font(SystemFonts.DefaultFont.FontFamily, 12, FontStyle.Bold);
        /// <summary>
        /// The source's device cast with as, so it is null when that device is not a Platform; it
        /// is only passed on to the pattern editor.
        /// </summary>
        private readonly Platform mParentLoggerDevice;
        private readonly LEDSource mLedSource;
        /// <summary>
        /// Holds the ordered pattern list that every grid cell reads by column index; deletes and
        /// reorders go through it.
        /// </summary>
        internal readonly LedSourceViewModel ViewModel;
        /// <summary>
        /// Added to the grid's parent the first time InitializeRows finds no columns; later calls
        /// only resize, show or hide it.
        /// </summary>
        private readonly Label NoPatternsNotice = new Label();
        /// <summary>
        /// True while a column drag is over the grid; CellPainting draws the insertion marker only
        /// while it is set.
        /// </summary>
        private bool mIsDragging;
        /// <summary>
        /// Column under the cursor during a drag, taken from the hit test; it is set to -1 after a
        /// drop, and CellPainting then marks right cell edges instead of one column's left edge.
        /// </summary>
        private int mDragDropCurrentIndex;
        /// <summary>
        /// One on/off phase shared by all slow-blinking patterns; the timer flips it on every
        /// second tick.
        /// </summary>
        private DisplayState mBlinkSlowState;
        /// <summary>
        /// One on/off phase shared by all fast-blinking patterns; the timer flips it on each tick.
        /// </summary>
        private DisplayState mBlinkFastState;
        /// <summary>
        /// Tick count whose parity gates the slow blink; when the uint wraps from 4294967295 (odd)
        /// to 0 (even), the alternation continues unbroken.
        /// </summary>
        private uint mTmrCounter;
        /// <summary>
        /// A single style instance given to every column that MakePatternColumn creates.
        /// </summary>
        private readonly DataGridViewCellStyle PatternCellStyle;

        /// <summary>
        /// Orders move pairs by source index so MoveLEDPattern can walk them from either end.
        /// </summary>
        private static int CompareByKey(KeyValuePair<int, int> a, KeyValuePair<int, int> b)
        {
            return a.Key.CompareTo(b.Key);
        }

        /// <summary>
        /// Sets up the toolbar and the grid but creates no columns; OnCreateControl adds them. The
        /// UpdateControls call at the end runs with no columns, which works because each
        /// move-button test checks for a selected column before it indexes Columns.
        /// </summary>
        public LEDSourceDlgVertical(LEDSource ledSource) : base()
        {
            InitializeComponent();

            RenderManager.Instance.ApplyFlatRenderer(this.tsMain, true);

            tsbAddLEDPattern.Image = Resources.LedAdd;
            tsbEditEntry.Image = Resources.LedEdit;
            tsbDeleteEntry.Image = Resources.LedDel;
            tsbMoveLeft.Image = Resources.LeftArrow2HS;
            tsbMoveRight.Image = Resources.RightArrow2HS;

            this.mLedSource = ledSource;
            this.ViewModel = new LedSourceViewModel(ledSource);

            // The header names the device and the LED position of this source.
            HeaderText = string.Format(Resources.strEditLEDHeader, ledSource.getDevice().Name, ledSource.LedPos);
            HeaderImage = ledSource.getImageSmall3D();

            PatternCellStyle = new DataGridViewCellStyle
            {
                BackColor = Color.FromArgb(231, 231, 231),
                ForeColor = SystemColors.ControlText,
                SelectionBackColor = SystemColors.Highlight,
                SelectionForeColor = SystemColors.HighlightText
            };

            mParentLoggerDevice = this.mLedSource.getDevice() as Platform;
            // Overrides the designer's single selection so that several pattern columns can be
            // deleted, moved or dragged together.
            this.dgvLEDPatterns.MultiSelect = true;
            this.dgvLEDPatterns.AllowScrollOnDrag = true;
            this.dgvLEDPatterns.DelayedSelectionOnDragOver = true;
            this.dgvLEDPatterns.AllowUserToResizeColumns = false;
            this.dgvLEDPatterns.AllowUserToResizeRows = false;
            this.dgvLEDPatterns.CellPainting += dgvLEDPatterns_CellPainting;
            this.dgvLEDPatterns.DragOver += dgvLEDPatterns_DragOver;
            this.dgvLEDPatterns.DragEnter += dgvLEDPatterns_DragEnter;
            this.dgvLEDPatterns.onDragItem += dgvLEDPatterns_OnDragItem;
            this.dgvLEDPatterns.DragLeave += dgvLEDPatterns_DragLeave;
            this.dgvLEDPatterns.DragDrop += dgvLEDPatterns_DragDrop;

            // In virtual mode the grid stores no values; CellValueNeeded and CellFormatting fill
            // every cell from the view model on demand.
            this.dgvLEDPatterns.CellValueNeeded += dgvLEDPatterns_CellValueNeeded;
            this.dgvLEDPatterns.CellFormatting += dgvLEDPatterns_CellFormatting;
            this.dgvLEDPatterns.CellMouseDoubleClick += dgvLEDPatterns_CellMouseDoubleClick;
            this.dgvLEDPatterns.SelectionChanged += dgvLEDPatterns_SelectionChanged;
            UpdateControls();
            // Starts the blink timer, which the designer sets to 400 ms.
            tmrUpdateState.Start();
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            // Adds one column per pattern of the LED source, with headers 1 to n; with zero
            // patterns the range is empty and InitializeRows shows the notice instead.
            foreach (int i in Enumerable.Range(1, this.mLedSource.LedPattern.Count))
            {
                DataGridViewLEDPatternColumn column = MakePatternColumn(i);
                this.dgvLEDPatterns.Columns.Add(column);
            }
            this.dgvLEDPatterns.AlwaysFillLastColumn = false;
            this.dgvLEDPatterns.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;

            this.dgvLEDPatterns.RowHeadersVisible = true;
            InitializeRows();
            this.dgvLEDPatterns.BackgroundColor = Color.FromArgb(231, 231, 231);

            // Row heights depend on the grid height, so they are recomputed on every resize.
            this.SizeChanged += (_, _) => InitializeRows();
            this.dgvLEDPatterns.ClearSelection();
        }

        /// <summary>
        /// Creates the two rows when any column exists; otherwise lays the no-patterns notice over
        /// the grid.
        /// </summary>
        private void InitializeRows()
        {
            if (this.dgvLEDPatterns.Columns.Count != 0)
            {
                this.dgvLEDPatterns.RowCount = 2;

                // Row 0 holds the pattern drawing at a fixed 190 px and row 1 takes the rest; for
                // example, a 415 px grid with a 25 px header leaves 200 px for the condition row.
                this.dgvLEDPatterns.Rows[0].Height = 190;
                this.dgvLEDPatterns.Rows[1].Height = this.dgvLEDPatterns.Height - 190 - this.dgvLEDPatterns.ColumnHeadersHeight;

                this.NoPatternsNotice.Visible = false;
            }
            else
            {
                // The notice copies the grid's bounds and anchor so it covers the same area and
                // resizes with it.
                this.NoPatternsNotice.Size = dgvLEDPatterns.Size;
                this.NoPatternsNotice.Location = dgvLEDPatterns.Location;
                this.NoPatternsNotice.Anchor = dgvLEDPatterns.Anchor;
                this.NoPatternsNotice.Font = mInfoTextFont;
                this.NoPatternsNotice.Text = Resources.strLEDPatternMissing;
                this.NoPatternsNotice.TextAlign = ContentAlignment.MiddleCenter;
                this.NoPatternsNotice.Visible = true;

                // The notice is added and brought to the front only once, so repeated calls from
                // resizing add no duplicates.
                if (!dgvLEDPatterns.Parent.Controls.Contains(NoPatternsNotice))
                {
                    dgvLEDPatterns.Parent.Controls.Add(NoPatternsNotice);
                    dgvLEDPatterns.Parent.Controls.SetChildIndex(NoPatternsNotice, 0);
                }
            }
        }

        /// <summary>
        /// Columns are plain position slots: the header shows the 1-based priority, and the content
        /// comes from the pattern at the same index.
        /// </summary>
        private DataGridViewLEDPatternColumn MakePatternColumn(int priority)
        {
            DataGridViewLEDPatternColumn column = new DataGridViewLEDPatternColumn()
            {
                Orientation = Orientation.Vertical,
                DefaultCellStyle = this.PatternCellStyle,
                HeaderText = priority.ToString(),
                ReadOnly = true,
                Width = 50,
            };
            column.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;

            return column;
        }

        private void tsbAddLEDPattern_Click(object sender, EventArgs e)
        {
            // Caps the list at 32 patterns, the same limit UpdateControls checks.
            if (ViewModel.Patterns.Count >= 32)
            {
                return;
            }

            // The new pattern starts empty, with one entry per LED of the source. It is added only
            // if the editor closes with OK, and a cancel discards it.
            PatternViewModel newLedPattern = new PatternViewModel(this.mLedSource, LEDPattern.GetEmptyLedPattern(this.mLedSource.NumLeds));
            using (var form = new LEDPatternEditorVerticalDlg(this.mLedSource, newLedPattern, this.mParentLoggerDevice, Resources.strCreateNewLEDPattern))
            {
                if (form.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                ViewModel.Patterns.Add(newLedPattern);
                // The new pattern is last, so one column is appended at the end with the new count
                // as its header; the grid then reads that index from the view model.
                this.dgvLEDPatterns.Columns.Insert(ViewModel.Patterns.Count - 1, MakePatternColumn(ViewModel.Patterns.Count));
                this.InitializeRows();
                this.dgvLEDPatterns.ClearSelection();
                // Selecting the new column raises SelectionChanged, which reruns UpdateControls.
                this.dgvLEDPatterns.Columns[dgvLEDPatterns.Columns.Count - 1].Selected = true;
            }
        }

        private void tsbEditEntry_Click(object sender, EventArgs e)
        {
            // Repeats the protection and visibility rules that enable the edit button, because a
            // double click also lands here.
            if (mLedSource.IsProtected() || !mLedSource.isDataVisible(true))
            {
                return;
            }

            if (this.dgvLEDPatterns.Columns.GetColumnCount(DataGridViewElementStates.Selected) == 0)
            {
                return;
            }

            // When several columns are selected, only the first selected column is edited.
            int selectedIndex = this.dgvLEDPatterns.SelectedColumns[0].Index;
            EditLedPattern(selectedIndex);

        }

        private void tsbDeleteEntry_Click(object sender, EventArgs e)
        {
            List<int> selectedIndexes = new List<int>();
            foreach (DataGridViewColumn col in this.dgvLEDPatterns.SelectedColumns)
            {
                selectedIndexes.Add(col.Index);
            }

            if (selectedIndexes.Count > 0)
            {
                // Asks for confirmation and shows the number of selected patterns; only an
                // explicit No cancels.
                DialogResult res = TaskDialog.MessageBox(this, Application.ProductName,
                    string.Format(Resources.strDeleteLedSourcesTitle, selectedIndexes.Count),
                    Resources.strDeleteLedSourcesContent, TaskDialogButtons.Yes | TaskDialogButtons.No, SysIcons.Question);
                if (res == DialogResult.No)
                {
                    return;
                }

                // Removes the patterns from the view model by index. Because columns are only
                // numbered slots, the same number of columns is then dropped from the end.
                // Example: with five patterns and columns 2 and 4 selected, three patterns remain
                // and the columns headed 4 and 5 are removed.
                ViewModel.DeletePatterns(selectedIndexes.ToArray());
                for (int i = selectedIndexes.Count; i > 0; i--)
                {
                    dgvLEDPatterns.Columns.RemoveAt(dgvLEDPatterns.Columns.Count - 1);
                }

                // Shows the notice instead if the last pattern was deleted.
                this.InitializeRows();
                this.dgvLEDPatterns.ClearSelection();
            }
        }

        private void tsbMoveLeft_Click(object sender, EventArgs e)
        {
            MoveLEDPattern(false);
        }

        private void tsbMoveRight_Click(object sender, EventArgs e)
        {
            MoveLEDPattern(true);
        }

        /// <summary>
        /// The title shows the 1-based position. The editor receives the view model's own pattern
        /// object, and the dialog result is not used here.
        /// </summary>
        private void EditLedPattern(int index)
        {
            string title = string.Format(Resources.strEditLEDPattern, (index + 1));
            using (var form = new LEDPatternEditorVerticalDlg(this.mLedSource, ViewModel.Patterns[index], this.mParentLoggerDevice, title))
            {
                form.ShowDialog(this);
            }
        }

        /// <summary>
        /// Sets each toolbar button's state, and the grid's, from protection, visibility and the
        /// current selection.
        /// </summary>
        private void UpdateControls()
        {
            int selectedCols = dgvLEDPatterns.SelectedColumns.Count;
            bool isProtected = this.mLedSource.IsProtected();
            bool isEditable = this.mLedSource.isDataVisible(true);

            // Add stays disabled once 32 patterns exist.
            this.tsbAddLEDPattern.Enabled = !isProtected && ViewModel.Patterns.Count < 32;
            this.tsbDeleteEntry.Enabled = !isProtected && this.dgvLEDPatterns.SelectedColumns.Count > 0;
            // Edit needs exactly one selected column.
            this.tsbEditEntry.Enabled = selectedCols == 1 && !isProtected && isEditable;
            // Move left is disabled while the first column is selected and move right while the
            // last is, so every shifted index in MoveLEDPattern stays between 0 and count-1.
            this.tsbMoveLeft.Enabled = !isProtected && this.dgvLEDPatterns.SelectedColumns.Count > 0 && !this.dgvLEDPatterns.SelectedColumns.Contains(this.dgvLEDPatterns.Columns[0]);
            this.tsbMoveRight.Enabled = !isProtected && this.dgvLEDPatterns.SelectedColumns.Count > 0 && !this.dgvLEDPatterns.SelectedColumns.Contains(this.dgvLEDPatterns.Columns[this.dgvLEDPatterns.Columns.Count - 1]);
            // A protected source also disables the whole grid, which blocks selecting and
            // dragging.
            this.dgvLEDPatterns.Enabled = !isProtected;
        }

        /// <summary>
        /// Accepts the drag only when its data can be read as a single DataGridViewColumn; DragOver
        /// sets the effect to None over the row headers and to Move whenever the data holds a list
        /// of columns.
        /// </summary>
        private void dgvLEDPatterns_DragEnter(object sender, DragEventArgs e)
        {
            if (!(e.Data.GetData(typeof(DataGridViewColumn)) is DataGridViewColumn))
            {
                e.Effect = DragDropEffects.None;
                mIsDragging = false;
                return;
            }

            e.Effect = DragDropEffects.All;
            mIsDragging = true;
        }

        /// <summary>
        /// Invalidates the grid so that the insertion marker painted during the drag is removed.
        /// </summary>
        private void dgvLEDPatterns_DragLeave(object sender, EventArgs e)
        {
            mIsDragging = false;
            this.dgvLEDPatterns.Invalidate();
        }

        private void dgvLEDPatterns_DragOver(object sender, DragEventArgs e)
        {
            // Drag coordinates arrive in screen space and must be converted before the hit test.
            Point clientPoint = new Point(e.X, e.Y);
            clientPoint = dgvLEDPatterns.PointToClient(clientPoint);
            DataGridView.HitTestInfo info = dgvLEDPatterns.HitTest(clientPoint.X, clientPoint.Y);
            // Refuses drops over the Pattern/Condition row headers.
            if (info.Type == DataGridViewHitTestType.RowHeader)
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            List<DataGridViewColumn> columns = e.Data.GetData(typeof(List<DataGridViewColumn>)) as List<DataGridViewColumn>;
            if (columns != null)
            {
                e.Effect = DragDropEffects.Move;

                // Repaints only when the hovered column changes, so the marker moves without a
                // repaint on every mouse move.
                if (mDragDropCurrentIndex != info.ColumnIndex)
                {
                    this.dgvLEDPatterns.Invalidate();
                }
                mDragDropCurrentIndex = info.ColumnIndex;
                mIsDragging = true;
            }
            return;
        }

        private void dgvLEDPatterns_DragDrop(object sender, DragEventArgs dragArgs)
        {
            // Converts the drop position now, while the drag arguments are current, and captures
            // it for the delegate.
            Point clientPoint = dgvLEDPatterns.PointToClient(new Point(dragArgs.X, dragArgs.Y));

            this.BeginInvoke(dragArgs, delegate (object o, DragEventArgs e)
            {
                try
                {
                    DataGridView.HitTestInfo info = dgvLEDPatterns.HitTest(clientPoint.X, clientPoint.Y);
                    // A point outside every column, such as right of the last one, counts as one
                    // past the end.
                    int dropColumn = info.ColumnIndex == -1 ? ViewModel.Patterns.Count : info.ColumnIndex;

                    // The anchor is the pattern just left of the drop column. The moved patterns
                    // go right after it, in front of the column dropped on, which matches the
                    // left-edge marker. Dropping on column 0 leaves no anchor and inserts at the
                    // front.
                    PatternViewModel dropIdxPattern = (dropColumn == 0) ? null : ViewModel.Patterns[dropColumn - 1];
                    // Collects the selected patterns in column order, so their relative order
                    // survives the move.
                    List<PatternViewModel> selectedPatterns = dgvLEDPatterns.SelectedColumns.Cast<DataGridViewColumn>().OrderBy(c => c.Index).Select(c => ViewModel.Patterns[c.Index]).ToList();

                    // Dropping right after a pattern that is itself being moved does nothing.
                    if (dropIdxPattern != null && selectedPatterns.Contains(dropIdxPattern))
                    {
                        return;
                    }

                    // Example: with A B C D E, B selected and dropped on D, the anchor is C.
                    // Removing B leaves A C D E with C at index 1, so B is inserted at 2, giving A
                    // C B D E.
                    foreach (PatternViewModel pat in selectedPatterns)
                    {
                        ViewModel.Patterns.Remove(pat);
                    }

                    int newDropIndex = (dropIdxPattern == null) ? 0 : ViewModel.Patterns.IndexOf(dropIdxPattern) + 1;
                    ViewModel.Patterns.InsertRange(newDropIndex, selectedPatterns);

                    // The selection follows the patterns to their new indices; the columns
                    // themselves never move.
                    var columnsToSelect = selectedPatterns.Select(p => ViewModel.Patterns.IndexOf(p));

                    this.dgvLEDPatterns.ClearSelection();
                    foreach (int i in columnsToSelect)
                    {
                        dgvLEDPatterns.Columns[i].Selected = true;
                    }
                    return;
                }
                catch (Exception exception)
                {
                    RcLogger.Error(this, exception);
                }
                finally
                {
                    // The finally block runs on every path, including the early return, so the
                    // drag state and the marker are always reset.
                    mDragDropCurrentIndex = -1;
                    mIsDragging = false;
                    this.Invalidate(true);
                }
            });
        }

        /// <summary>
        /// Starts a move drag carrying the list of selected columns, which is the payload DragOver
        /// looks for; DragDrop itself works from the grid's current selection.
        /// </summary>
        private void dgvLEDPatterns_OnDragItem(object sender, ItemDragEventArgs e)
        {
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left && this.dgvLEDPatterns.SelectedColumns.Count > 0)
            {
                List<DataGridViewColumn> columns = new List<DataGridViewColumn>();
                for (int i = 0; i < this.dgvLEDPatterns.SelectedColumns.Count; i++)
                {
                    columns.Add(this.dgvLEDPatterns.SelectedColumns[i]);
                }
                if (columns.Count > 0)
                {
                    this.dgvLEDPatterns.DoDragDrop(columns, DragDropEffects.Move);
                }
                else
                {
                    this.dgvLEDPatterns.DoDragDrop(columns, DragDropEffects.None);
                }
            }
        }

        private void dgvLEDPatterns_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Row header cells get rotated labels. Every other cell is painted normally unless a
            // drag is in progress.
            if (e.RowIndex >= 0 && e.ColumnIndex == -1)
            {
                var font = VerticalFont;
                var g = e.Graphics;
                var bounds = e.CellBounds;
                switch (e.RowIndex)
                {
                    case 0:
                        {
                            var PattStr = @"Pattern";
                            var size = g.MeasureString(PattStr, font);
                            e.PaintBackground(e.ClipBounds, true);
                            // After the -90 degree rotation the text runs upward from the origin.
                            // So x is offset by half the leftover width, measured against the text
                            // height, and y is the row's middle plus half the text length.
                            // Example: a 190 px row and 60 px of text put the origin 125 px down,
                            // so the label spans 65 to 125 px.
                            g.TranslateTransform(bounds.X + (bounds.Width - size.Height) / 2.0f, bounds.Y + (bounds.Height + size.Width) / 2.0f);
                            g.RotateTransform(-90.0f);
                            g.DrawString(PattStr, font, Brushes.Black, 0, 0);
                            // Resets the transform so the rotation does not carry over to later
                            // cells painted with the same Graphics.
                            g.ResetTransform();
                            e.Handled = true;
                        }
                        break;
                    case 1:
                        {
                            var CondStr = @"Condition";
                            var size = g.MeasureString(CondStr, font);
                            e.PaintBackground(e.ClipBounds, true);
                            // The Condition label sits at the top of its tall row: the origin is
                            // the text length plus 3 px below the top, so the text ends 3 px below
                            // the cell top.
                            g.TranslateTransform(bounds.X + (bounds.Width - size.Height) / 2.0f, bounds.Y + size.Width + 3);
                            g.RotateTransform(-90.0f);
                            g.DrawString(CondStr, font, Brushes.Black, 0, 0);
                            g.ResetTransform();
                            e.Handled = true;
                            break;
                        }
                }

                return;
            }

            // Outside a drag the grid paints these cells itself.
            if (!this.mIsDragging)
            {
                return;
            }

            // Paints the standard parts first and marks the event handled, so the marker lines are
            // drawn on top.
            e.Paint(e.ClipBounds, DataGridViewPaintParts.Background | DataGridViewPaintParts.Border | DataGridViewPaintParts.ContentBackground | DataGridViewPaintParts.ContentForeground | DataGridViewPaintParts.SelectionBackground);
            e.Handled = true;

            float penWidth = 1.25f;
            if (this.mDragDropCurrentIndex >= 0)
            {
                // Draws a red and an orange line on the left edge of each cell in the hovered
                // column, marking where the dragged patterns will be inserted.
                if (e.ColumnIndex == this.mDragDropCurrentIndex && this.mDragDropCurrentIndex <= this.dgvLEDPatterns.ColumnCount)
                {
                    using (Pen insertionPointPen = new Pen(Color.Red, penWidth))
                    {
                        e.Graphics.DrawLine(insertionPointPen, e.CellBounds.Left, e.CellBounds.Top, e.CellBounds.Left, e.CellBounds.Bottom);
                    }
                    using (Pen insertionPointPen = new Pen(Color.Orange, penWidth))
                    {
                        e.Graphics.DrawLine(insertionPointPen, e.CellBounds.Left + 1, e.CellBounds.Top, e.CellBounds.Left + 1, e.CellBounds.Bottom);
                    }
                    return;
                }
                return;
            }
            else if (this.mDragDropCurrentIndex == -1)
            {
                using Pen insertionPointPen = new Pen(Color.Red, penWidth);
                // With index -1 the red and orange lines go on the right edge of each painted cell
                // instead.
                e.Graphics.DrawLine(insertionPointPen, e.CellBounds.Right + 1, e.CellBounds.Top, e.CellBounds.Right + 1, e.CellBounds.Bottom);
                using Pen insertionPointPen2 = new Pen(Color.Orange, penWidth);
                e.Graphics.DrawLine(insertionPointPen2, e.CellBounds.Right + 2, e.CellBounds.Top, e.CellBounds.Right + 2, e.CellBounds.Bottom);
                return;
            }

            return;
        }

        /// <summary>
        /// Shifts each selected pattern one slot in the chosen direction. UpdateControls keeps the
        /// move buttons disabled while a selected column sits at the edge being moved toward.
        /// </summary>
        private void MoveLEDPattern(bool right)
        {
            List<int> columnsToSelect = new List<int>();

            List<KeyValuePair<int, int>> indexExchanges = new List<KeyValuePair<int, int>>();
            foreach (DataGridViewColumn col in this.dgvLEDPatterns.SelectedColumns)
            {
                int destIndex = right ? col.Index + 1 : col.Index - 1;

                columnsToSelect.Add(destIndex);
                indexExchanges.Add(new KeyValuePair<int, int>(col.Index, destIndex));
            }

            if (indexExchanges.Count == 0)
            {
                return;
            }

            // Sorts by source index so the loops below can take the leading end first.
            indexExchanges.Sort(CompareByKey);

            // Moving right goes from the highest index down, so each pattern steps into a slot
            // already vacated. Example with A B C D and B, C selected: Move(2,3) gives A B D C,
            // then Move(1,2) gives A D B C. Ascending order would first give A C B D and then move
            // B a second time, ending with A C D B.
            if (right)
            {
                for (int i = indexExchanges.Count - 1; i >= 0; i--)
                {
                    int PrevPatternIndex = indexExchanges[i].Key;
                    int NewPatternIndex = indexExchanges[i].Value;
                    ViewModel.Patterns.Move(PrevPatternIndex, NewPatternIndex);
                }
            }
            else
            {
                // Moving left mirrors this, starting from the lowest index.
                for (int i = 0; i < indexExchanges.Count; i++)
                {
                    int PrevPatternIndex = indexExchanges[i].Key;
                    int NewPatternIndex = indexExchanges[i].Value;
                    ViewModel.Patterns.Move(PrevPatternIndex, NewPatternIndex);
                }
            }

            // The columns stay in place; only the selection moves to the destination indices.
            this.dgvLEDPatterns.ClearSelection();
            foreach (int i in columnsToSelect)
            {
                this.dgvLEDPatterns.Columns[i].Selected = true;
            }
        }

        /// <summary>
        /// Passes the view model's change set through as a list of commands.
        /// </summary>
        public List<ICmd> GetChangeSet()
        {
            return ViewModel.GetChangeSet();
        }

        private void tmrUpdateState_Tick(object sender, EventArgs e)
        {
            // The timer keeps refreshing the grid; skip the work while the dialog is not visible.
            if (!Visible)
            {
                return;
            }
            // These flags make each blink phase flip at most once per tick, however many patterns
            // share it.
            bool fastBlink = false;
            bool slowBlink = false;
            mTmrCounter++;

            var numPatterns = ViewModel.Patterns.Count;
            // Each blinking pattern's row 0 cell is re-read so it picks up the new phase; solid
            // patterns are skipped.
            for (int patIndex = numPatterns - 1; patIndex >= 0; patIndex--)
            {
                PatternViewModel pattern = ViewModel.Patterns[patIndex];
                switch (pattern.Style)
                {
                    case LEDPatternStyle.Solid:
                        continue;
                    case LEDPatternStyle.FastBlinking:
                        if (!fastBlink)
                        {
                            switch (mBlinkFastState)
                            {
                                case DisplayState.On:
                                    {
                                        mBlinkFastState = DisplayState.Off;
                                        break;
                                    }
                                case DisplayState.Off:
                                    {
                                        mBlinkFastState = DisplayState.On;
                                        break;
                                    }
                            }

                            fastBlink = true;
                        }

                        // UpdateCellValue(column, row) makes the virtual grid call CellValueNeeded
                        // again for this pattern's cell.
                        dgvLEDPatterns.UpdateCellValue(patIndex, 0);
                        break;
                    case LEDPatternStyle.SlowBlinking:
                        if (!slowBlink)
                        {
                            // At the 400 ms interval the fast phase flips every 400 ms and the
                            // slow phase every 800 ms.
                            if (mTmrCounter % 2 == 0)
                            {
                                switch (mBlinkSlowState)
                                {
                                    case DisplayState.On:
                                        {
                                            mBlinkSlowState = DisplayState.Off;
                                            break;
                                        }
                                    case DisplayState.Off:
                                        {
                                            mBlinkSlowState = DisplayState.On;
                                            break;
                                        }
                                }
                            }
                            slowBlink = true;
                        }

                        dgvLEDPatterns.UpdateCellValue(patIndex, 0);
                        break;
                    default:
                        // Any style other than the three handled here ends the tick with an
                        // exception.
                        throw new NotSupportedException(pattern.Style.ToString());
                }
            }
        }

        /// <summary>
        /// Fills virtual cells from the pattern at the column index; column indexes outside the
        /// pattern list are left untouched.
        /// </summary>
        private void dgvLEDPatterns_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            if (e.ColumnIndex < 0 || e.ColumnIndex >= ViewModel.Patterns.Count || ViewModel.Patterns.Count == 0)
            {
                return;
            }

            DataGridViewRow Row = dgvLEDPatterns.Rows[e.RowIndex];
            PatternViewModel pattern = ViewModel.Patterns[e.ColumnIndex];

            switch (e.RowIndex)
            {
                case 0:
                    {
                        // The cell draws from data pushed into it, so the value itself is an empty
                        // string.
                        e.Value = "";
                        var displayLedArgs = Row.Cells[e.ColumnIndex] as DataGridViewLEDPatternCell;

                        // Blinking patterns take the shared phase for their speed, so all patterns
                        // of one speed blink in step; any other style is drawn on.
                        switch (pattern.Style)
                        {
                            case LEDPatternStyle.SlowBlinking:
                                {
                                    displayLedArgs.setData(pattern.Style, mBlinkSlowState, pattern.LEDColorIndizes);
                                    break;
                                }
                            case LEDPatternStyle.FastBlinking:
                                {
                                    displayLedArgs.setData(pattern.Style, mBlinkFastState, pattern.LEDColorIndizes);
                                    break;
                                }
                            default:
                                {
                                    displayLedArgs.setData(pattern.Style, GardeVik.LEDPatternCtrl.DisplayState.On, pattern.LEDColorIndizes);
                                    break;
                                }
                        }
                        break;
                    }
                case 1:
                    {
                        e.Value = "";
                        // Without a condition channel, isVisible is true and the name falls back
                        // to empty; when the channel is not visible, the text is blanked.
                        var isVisible = pattern.ConditionChannel?.isDataVisible(true) ?? true;
                        var displayLedArgs = Row.Cells[e.ColumnIndex] as DataGridViewLEDPatternCell;
                        displayLedArgs.VerticalFont = VerticalFont;
                        displayLedArgs.VerticalText = !isVisible ? String.Empty : (pattern.ConditionChannel?.Name ?? String.Empty);
                        break;
                    }
            }
        }

        /// <summary>
        /// Sets the foreground colour: row 0 takes the LED source's, row 1 the condition channel's,
        /// and WindowText is used when no channel is set.
        /// </summary>
        private void dgvLEDPatterns_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.ColumnIndex < 0 || e.ColumnIndex >= this.ViewModel.Patterns.Count || ViewModel.Patterns.Count == 0)
            {
                return;
            }

            var pattern = ViewModel.Patterns[e.ColumnIndex];
            var fgColor = SystemColors.WindowText;

            switch (e.RowIndex)
            {
                case 0:
                    {
                        fgColor = mLedSource.GetForegroundColor();
                        break;
                    }
                case 1:
                    {
                        var channel = pattern.ConditionChannel;
                        if (channel != null)
                        {
                            fgColor = channel.GetForegroundColor();
                        }
                        break;
                    }
            }
            e.CellStyle.ForeColor = fgColor;
        }

        private void dgvLEDPatterns_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Reuses the edit button's handler, including its protection, visibility and selection
            // checks.
            tsbEditEntry_Click(sender, e);
        }

        private void dgvLEDPatterns_SelectionChanged(object sender, EventArgs e)
        {
            // Keeps the toolbar and grid states in step with every selection change, including
            // changes made in code.
            UpdateControls();
        }
    }
}
