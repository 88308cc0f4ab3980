/*
 * A column header cell for FilteredTextBoxColumn. When filtering is enabled, it draws a drop-down
 * button at the right edge of the header. A left click on that button opens a popup list with
 * three fixed choices followed by the non-empty values the grid reports for the column. Choosing
 * an entry writes a FilterType, or null, into the column's Tag and then calls the grid's
 * filterUpdate. mButtonState is Pressed while the popup is open and goes back to Normal after it
 * closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace GardeVik
{
    public sealed class FilteredHeaderCell : DataGridViewColumnHeaderCell
    {
        /// <summary>
        /// Pressed while the popup is open, which blocks a second popup. It is reset to Normal when
        /// the popup closes.
        /// </summary>
        private ComboBoxState mButtonState;

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates dataGridViewElementState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            var col = OwningColumn as FilteredTextBoxColumn;
            // Cells that are not displayed, headers of other column types and columns with
            // filtering turned off are painted as plain headers.
            if (Displayed == false || col == null || col?.FilterEnabled == false)
            {
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, dataGridViewElementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
                return;
            }

            // Works on a copy, so the style passed in is left unchanged.
            var dgvCellStyle = new DataGridViewCellStyle(cellStyle);

            // The header text takes right alignment only when the column's cells are
            // right-aligned. Any other alignment keeps the header's own.
            if (col.DefaultCellStyle.Alignment == DataGridViewContentAlignment.MiddleRight)
            {
                dgvCellStyle.Alignment = col.DefaultCellStyle.Alignment;
            }

            // Right padding equal to the cell height keeps the text out of the square the button
            // uses, and turning wrapping off holds the text to one line.
            dgvCellStyle.Padding = new Padding(0, 0, cellBounds.Height, 0);
            dgvCellStyle.WrapMode = DataGridViewTriState.False;

            base.Paint(graphics, clipBounds, cellBounds, rowIndex, dataGridViewElementState, value, formattedValue, errorText, dgvCellStyle, advancedBorderStyle, paintParts);

            // Example: bounds at x=100 with width 80 and height 22 inflate to height 20. The width
            // is then set to 20 and X to 180-20=160, giving a square from 160 to 180 at the right
            // edge, inset one pixel top and bottom.
            var rect = cellBounds;
            rect.Inflate(-1, -1);
            rect.Width = rect.Height;
            rect.X = cellBounds.Right - rect.Width;

            ComboBoxRenderer.DrawDropDownButton(graphics, rect, mButtonState);
        }

        protected override void OnMouseDown(DataGridViewCellMouseEventArgs e)
        {
            base.OnMouseDown(e);

            var col = OwningColumn as FilteredTextBoxColumn;
            if (col == null || col.FilterEnabled == false)
            {
                return;
            }

            // The grid must be an MSRVirtualDataGridView: it supplies the value list, the popup
            // anchor and filterUpdate.
            var dgv = DataGridView as MSRVirtualDataGridView;

            if (mButtonState != ComboBoxState.Pressed && e.Button == MouseButtons.Left)
            {
                // e.X is relative to the cell. Only clicks between Width-Height and Width-5 open
                // the popup. Example: width 80 and height 22 accept X from 59 to 74.
                if ((e.X <= (Size.Width - Size.Height)) ||
                    (e.X >= (Size.Width - 5)))
                {
                    // button pressed is not for the filter
                    return;
                }

                try
                {
                    Cursor.Current = Cursors.WaitCursor;

                    // An open edit is committed first, so the value list is read afterwards.
                    if (DataGridView.IsCurrentCellInEditMode)
                    {
                        DataGridView.EndEdit();
                    }

                    // the filter dropdown list
                    var filterContents = new System.Collections.Generic.List<string>();
                    // The order of these three items matters. LbFilterItemSelect switches on
                    // indices 0, 1 and 2, and column values start at index 3.
                    filterContents.Add(App.Properties.Resources.strAll);
                    filterContents.Add(App.Properties.Resources.strUserDefined);
                    filterContents.Add(App.Properties.Resources.strEmpty);


                    //add values to filter list
                    foreach (string val in dgv.getFilterContents(col.Index).FilterContents.Keys)
                    {
                        // Null or empty keys are skipped, because index 2 already stands for empty
                        // values.
                        if (string.IsNullOrEmpty(val))
                        {
                            continue;
                        }

                        filterContents.Add(val);
                    }

                    // The list is two pixels narrower than the column and half the grid height (>>
                    // 1). IntegralHeight false keeps that exact height.
                    var lb = new ListBox()
                    {
                        IntegralHeight = false,
                        Size = new Size(col.Width - 2, dgv.Height >> 1),
                        BorderStyle = BorderStyle.None
                    };
                    lb.Items.AddRange(filterContents.ToArray());

                    // Preselects the current filter: no Tag selects the first entry, an empty
                    // value selects index 2, and otherwise the matching text is selected.
                    var filterType = col.Tag as FilterType;
                    if (filterType == null)
                    {
                        lb.SelectedIndex = 0;
                    }
                    else if (string.IsNullOrEmpty(filterType.FilterValue))
                    {
                        lb.SelectedIndex = 2;
                    }
                    else
                    {
                        lb.SelectedItem = filterType.FilterValue;
                    }

                    lb.Click += LbFilterItemSelect;
                    lb.KeyDown += LbFilterKeyDown;

                    var poup = new DORROVIKVirtualDataGridFilterPopup(lb);
                    
                    // The reset to Normal is posted through BeginInvoke, so it runs after the
                    // close event has returned rather than inside it.
                    poup.Closed += (_, __) => dgv.BeginInvoke(new Action<ComboBoxState>(SetButtonDrawState), ComboBoxState.Normal);
                    
                    // The popup opens at the clicked cell's left edge, just below the header.
                    poup.Show(dgv, new Point(dgv.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false).X, col.HeaderCell.Size.Height));
                    // Marks the button as pressed; SetButtonDrawState repaints the grid.
                    SetButtonDrawState(ComboBoxState.Pressed);
                    
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
        }

        private void LbFilterKeyDown(object sender, KeyEventArgs e)
        {
            // Return goes through the same path as a mouse click.
            if (e.KeyData == Keys.Return)
            {
                //treat the enter as a select action
                LbFilterItemSelect(sender, EventArgs.Empty);
            }
        }

        private void LbFilterItemSelect(object sender, EventArgs e)
        {
            // Both handlers are detached first, so a choice is handled only once. With no
            // selection or no owning column, the list is disposed and the filter stays as it was.
            var lb = sender as ListBox;

            if (lb != null)
            {
                lb.Click -= LbFilterItemSelect;
                lb.KeyDown -= LbFilterKeyDown;

                if (lb.SelectedItem == null || OwningColumn == null)
                {
                    lb.Dispose();
                    return;
                }

                var dgv = (MSRVirtualDataGridView)DataGridView;

                switch (lb.SelectedIndex)
                {
                    case 0: // show all Items
                        OwningColumn.Tag = null;
                        break;
                    case 1: // user defined filter
                        // The existing FilterType is reused, so the dialog opens with the current
                        // settings. IsWordFilter is cleared before the dialog and put back if the
                        // dialog is cancelled.
                        var ft = OwningColumn.Tag == null ? new FilterType() : (FilterType)OwningColumn.Tag;
                        var wasWordFilter = ft.IsWordFilter;
                        ft.IsWordFilter = false;

                        System.Collections.Generic.SortedDictionary<string, object> val;
                        try
                        {
                            Cursor.Current = Cursors.WaitCursor;
                            // The dialog receives the column's full value dictionary.
                            val = dgv.getFilterContents(OwningColumn.Index).FilterContents;
                        }
                        finally
                        {
                            Cursor.Current = Cursors.Default;
                        }

                        using (var dlg = new DORROVIKFilterDataGridDlg(ft, val))
                        {
                            if (dlg.ShowDialog(DataGridView.TopLevelControl) == DialogResult.OK)
                            {
                                // The Tag is replaced only on OK, with the FilterType the dialog
                                // returns.
                                OwningColumn.Tag = dlg.FilterType;
                            }
                            else
                            {
                                ft.IsWordFilter = wasWordFilter;
                            }
                        }
                        break;
                    case 2: // only empty Items
                        // An empty FilterValue marks this choice, which is why the popup
                        // preselects index 2 for it.
                        OwningColumn.Tag = new FilterType(string.Empty);
                        break;

                    default: // predefined filter
                        // Items from index 3 up are column values. The filter keeps the item's
                        // text with the default operator.
                        var name = lb.SelectedItem?.ToString();
                        OwningColumn.Tag = new FilterType(name);
                        break;
                }

                // Runs for every choice, including a cancelled dialog: the list is disposed and
                // the grid re-filters.
                lb.Dispose();
                dgv.filterUpdate();
            }
        }

        private void SetButtonDrawState(ComboBoxState state)
        {
            // The whole grid is invalidated only when the state actually changes.
            if (mButtonState != state)
            {
                mButtonState = state;

                DataGridView.Invalidate();
            }
        }
    }
}
