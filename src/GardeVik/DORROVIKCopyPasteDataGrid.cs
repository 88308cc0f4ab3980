using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace GardeVik
{
    /// <summary>
    /// Paste from clipboard event to give the ui a change to react on pasting data
    /// </summary>
    public sealed class PasteFromClipboardEventArgs : EventArgs
    {
        /// <summary>
        /// Internal data from clipboard
        /// </summary>
        public readonly string DataToPaste;
        /// <summary>
        /// Splits the newline carriage return sequence
        /// </summary>
        /// <value>
        /// The lines.
        /// </value>
        public IList<string> Lines => this.DataToPaste.Split('\n');

        /// <summary>
        /// Initializes a new instance of the <see cref="PasteFromClipboardEventArgs"/> class.
        /// </summary>
        /// <param name="dataToPaste">The data to paste.</param>
        internal PasteFromClipboardEventArgs(string dataToPaste)
            : base()
        {
            this.DataToPaste = dataToPaste;
        }
    }

    /// <summary>
    /// Class MSRCopyPasteDataGrid 
    /// </summary>
    public class MSRCopyPasteDataGrid : DataGridView
    {
        /// <summary>
        /// Occurs when [on paste from clipboard].
        /// </summary>
        public event EventHandler<PasteFromClipboardEventArgs> OnPasteFromClipboard;

        /// <summary>
        /// See CanPasteFromExcel property.
        /// </summary>
        private bool mCanPasteFromExcel = false;

        /// <summary>
        /// See CanCopyToExcel property.
        /// </summary>
        private bool mCanCopyToExcel = true;

        /// <summary>
        /// Control if copy to and from clipboard is avaialble from and to other clients, not only once the same applicatioon..
        /// </summary>
        /// <value>
        /// <en>True for copying to and from other clients</en>
        /// </value>
        [DefaultValue(false)]
        public bool CanPasteFromExcel { get => this.mCanPasteFromExcel; set => this.mCanPasteFromExcel = value; }

        /// <summary>
        /// Allow the dats grid view to become be part of the windows clipboad.
        /// </summary>
        /// <value>
        /// <en>Tell if copying to windows clipboard allowed.</en>
        /// </value>
        [DefaultValue(true)]
        public bool CanCopyToExcel { get => this.mCanCopyToExcel; set => this.mCanCopyToExcel = value; }
        /// <summary>
        /// Initializes a new instance of the <see cref="MSRCopyPasteDataGrid"/> class.
        /// </summary>
        public MSRCopyPasteDataGrid() : base() { }

        /// <summary>
        /// Processes a command key.
        /// </summary>
        /// <param name="msg">A <see cref="T:System.Windows.Forms.Message"></see>, passed by reference, that represents the window message to process.</param>
        /// <param name="keyData">One of the <see cref="T:System.Windows.Forms.Keys"></see> values that represents the key to process.</param>
        /// <returns>
        /// true if the character was processed by the control; otherwise, false.
        /// </returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Copy is skipped while a cell is being edited, so the editing control keeps its own
            // Ctrl+C. GetClipboardContent formats the selection according to ClipboardCopyMode.
            if (keyData == (Keys.Control | Keys.C) && this.CanCopyToExcel && this.SelectedCells.Count > 0 && this.EditingControl == null)
            {
                SafeClipboard.SetDataObject(this.GetClipboardContent(), null);
                // Returning true keeps the base grid from handling Ctrl+C a second time.
                return true;
            }

            // Paste needs a subscriber. The grid never writes cells itself, so the handler must
            // apply the data. With no selected cell or while editing, the key goes to the base
            // grid.
            if (keyData == (Keys.Control | Keys.V) && this.CanPasteFromExcel && this.OnPasteFromClipboard != null && this.SelectedCells.Count > 0 && this.EditingControl == null)
            {
                string clipboardText = SafeClipboard.GetText(TextDataFormat.Text);
                // Empty clipboard text is not consumed and falls through to the base grid.
                if (clipboardText != null && !string.IsNullOrEmpty(clipboardText))
                {
                    // Lines splits only on '\n'. For "a\tb\r\nc\r\n" it yields "a\tb\r", "c\r" and
                    // "", so handlers see trailing '\r' characters and a final empty line.
                    this.OnPasteFromClipboard(this, new PasteFromClipboardEventArgs(clipboardText));
                    return true;
                }
            }
            
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// the default overload of that method could crash .NET when the clipboard data could not be set, e.g. if another application
        /// has opened the clipboard.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            // catch the exceptions from setting the clipboard so that the program doesn't crash
            try
            {
                // Any exception from the base message handling is swallowed, and that message is
                // dropped.
                base.WndProc(ref m);
            }
            catch
            {
                // do nothing
            }
        }

        /// <summary>
        /// Gets the index of the first selected cell row.
        /// </summary>
        /// <returns>System.Int32.</returns>
        public int GetfirstSelectedCellRowIndex()
        {
            // Iterate rows from top to bottom ...
            for (int y = 0; y < this.RowCount; y++)
            {
                // Iterate collumns from left to right ...
                for (int x = 0; x < this.ColumnCount; x++)
                {
                    // If the cell is selected, return it!
                    if (this[x, y].Selected) return y;
                }
            }

            // nothing selected => start at the beginning.
            return 0;
        }

        /// <summary>
        /// Ats the least one cell celected.
        /// </summary>
        /// <param name="rowIndex">Index of the row.</param>
        /// <returns>System.Boolean.</returns>
        private bool AtLeastOneCellCelected(int rowIndex)
        {
            // This scans every column of the row. A single selected cell is enough to count the
            // row.
            for (int x = 0; x < this.ColumnCount; x++)
            {
                if (this[x, rowIndex].Selected) return true;
            }
            return false;
        }

        /// <summary>
        /// Gets the last selected cell row index.
        /// </summary>
        /// <param name="startRowIndexForSearching">The start row index for searching.</param>
        /// <returns>System.Int32.</returns>
        public int GetLastSelectedCellRowIndex(int startRowIndexForSearching)
        {
            // Detect the last selected row and select it
            for (int y = startRowIndexForSearching; y < this.RowCount; y++)
            {
                // return the index of the first
                if (!this.AtLeastOneCellCelected(y))
                {
                    // since last loop -1
                    return y - 1;
                }
            }

            // This is reached when every row from the start index to the end has a selected cell,
            // or when the start is at or past RowCount. The loop returns the row before the first
            // unselected one: start 2 with rows 2 to 4 selected gives 4. If the start row itself
            // has nothing selected, the result is start - 1.
            return this.RowCount - 1 /*return last*/;
        }

        /// <summary>
        /// Queries the paste replace.
        /// </summary>
        /// <param name="wnd">The WND.</param>
        /// <param name="elementCount">The element count.</param>
        /// <param name="maxElements">The max elements.</param>
        /// <param name="currentItemCount">The current item count.</param>
        /// <returns>DialogResult.</returns>
        public static DialogResult QueryPasteReplace(IWin32Window wnd, int elementCount, int maxElements, int currentItemCount)
        {
            // Example: 8 current items plus 5 pasted against a maximum of 10 gives 13 > 10, so the
            // user is asked. A total exactly equal to the maximum is not asked.
            if (currentItemCount + elementCount > maxElements)
            {
                return MessageBox.Show(wnd, string.Format(App.Properties.Resources.strReplaceAllValues, maxElements), Application.ProductName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            }
            // No means everything fits, so callers treat it as "append, don't replace".
            return DialogResult.No;
        }
    }
}
