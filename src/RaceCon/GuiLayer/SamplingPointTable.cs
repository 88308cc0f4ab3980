/*
 * A data grid for sampling points that silently absorbs cell data errors and lets callers inject
 * keystrokes or set the selected row programmatically.
 */
using GardeVik;
using RaceCon.Common;
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
   public sealed class SamplingPointTable : MSRCopyPasteDataGrid
   {
      // Mono raises UserDeletedRow when it drops the empty new row of a grid not yet bound to its points.
      protected override void OnUserDeletedRow(DataGridViewRowEventArgs e)
      {
         if (DataSource != null)
         {
            base.OnUserDeletedRow(e);
         }
      }

      protected override void OnDataError(bool displayErrorDialogIfNoHandler, DataGridViewDataErrorEventArgs e)
      {
          // The base is not called, so no error dialog or exception results from a bad cell value.
          e.ThrowException = false;
      }

      public void processCmdKey(Keys keyData)
      {
         ProcessDataGridViewKey(new KeyEventArgs(keyData));
      }

      public void setSelectedRow(int rowIndex, int columnIndex, bool selected)
      {
         // CancelEdit
         CancelEdit();
         // The pending edit is dropped before the selection changes. A negative rowIndex leaves
         // nothing selected, and a negative columnIndex keeps the current cell.
         EndEdit();

         ClearSelection();
         if (rowIndex < 0)
         {
            return;
         }

         SetSelectedRowCore(rowIndex, selected);
         if (columnIndex < 0)
         {
            return;
         }

         CurrentCell = Rows[rowIndex].Cells[columnIndex];
      }
   }
}
