namespace RaceCon.GuiLayer
{
    using System.Windows.Forms;

    using Common;

    /// <summary>
    /// ListView with double buffering to reduce flicker, plus content-based column sizing.
    /// </summary>
    public class MSRListView : ListView
    {


        public MSRListView()
            : base()
        {
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        }

        /// <summary>
        /// Optimizes the width of the column, so that the content is left not hidden behind scroll bars and is readable.
        /// If the list has no items, this function has no effect.
        /// </summary>
        public void OptimizeColumnWidth()
        {
            this.SuspendDrawing();
            // Sizing only applies in Details view. With no items, -1 would shrink the columns to
            // nothing, so empty lists are left alone.
            if (this.View == View.Details && this.Items.Count > 0)
            {
                foreach (ColumnHeader curHeader in this.Columns)
                {
                    // -1 sizes the column to its widest item. Header text is not considered.
                    curHeader.Width = -1; // that is the magic value, that the subsystem optimizes the column width
                }

            }
            // Resume is reached on every path, so drawing is never left suspended unless an
            // exception occurs.
            this.ResumeDrawing(true);
        }

    }
}
