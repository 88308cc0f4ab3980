/*
 * Lets a checkbox column be toggled for all selected rows at once, by the space key or a left
 * click on a checkbox cell. Both inputs go through one toggle routine, which flips each selected
 * row's value and then raises one event listing the changed row indices. Mouse-down is withheld
 * from the base grid on a multi-row selection, so the press doesn't shrink the selection before
 * mouse-up toggles it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GardeVik
{
    public class DataGridViewCheckBoxMultiSelect : MSRCopyPasteDataGrid
    {
        public sealed class CheckBoxStatesChangedEventArgs : EventArgs
        {
            public IEnumerable<int> Indizes { get; }

            internal CheckBoxStatesChangedEventArgs(IEnumerable<int> indizes)
            {
                Indizes = indizes;
            }
        }

        public event EventHandler<CheckBoxStatesChangedEventArgs> OnCheckBoxStatesChanged;

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Space acts only when rows are selected and no cell editor is open, and only on the
            // first checkbox column found.
            if ((keyData == Keys.Space) && (SelectedRows.Count > 0) && (EditingControl == null))
            {
                foreach (var column in Columns)
                {
                    if (column is DataGridViewCheckBoxColumn cbCol)
                    {
                        ToggleCheckBoxStates(cbCol);

                        return true;
                    }
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void ToggleCheckBoxStates(DataGridViewCheckBoxColumn cbCol)
        {
            var indizesChanged = new List<int>();
            foreach (DataGridViewRow row in Rows)
            {
                if (row.Selected)
                {
                    indizesChanged.Add(row.Index);

                    // A selected row's cell that holds no bool counts as unchecked.
                    row.Cells[cbCol.Index].Value = !(row.Cells[cbCol.Index].Value is bool isChecked && isChecked);
                }
            }

            if (indizesChanged.Count > 0)
            {
                // Raised once per toggle, not once per row, and the sender is the column rather
                // than the grid.
                OnCheckBoxStatesChanged?.Invoke(cbCol, new CheckBoxStatesChangedEventArgs(indizesChanged));
            }
        }

        protected override void OnCellMouseDown(DataGridViewCellMouseEventArgs e)
        {
            var cbCol = e.ColumnIndex >= 0 ? Columns?[e.ColumnIndex] as DataGridViewCheckBoxColumn : null;
            // The base handler is skipped only for a left press on a checkbox cell of an already
            // selected row while two or more rows are selected.
            if (cbCol == null || SelectedRows.Count <= 1 || e.RowIndex < 0 || !Rows[e.RowIndex].Selected ||
                e.Button != MouseButtons.Left)
            {
                base.OnCellMouseDown(e);
            }
        }

        protected override void OnCellMouseUp(DataGridViewCellMouseEventArgs e)
        {
            var cbCol = e.ColumnIndex >= 0 ? Columns?[e.ColumnIndex] as DataGridViewCheckBoxColumn : null;
            // Any left release on a checkbox cell toggles every selected row, not just the clicked
            // one. Other releases go to the base grid.
            if (cbCol == null || e.RowIndex < 0 || e.Button != MouseButtons.Left)
            {
                base.OnCellMouseUp(e);
                return;
            }

            ToggleCheckBoxStates(cbCol);
        }

        protected override void OnDataBindingComplete(DataGridViewBindingCompleteEventArgs e)
        {
            base.OnDataBindingComplete(e);
            ClearSelection();
        }
    }
}
