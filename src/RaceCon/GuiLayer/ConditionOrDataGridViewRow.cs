/*
 * Builds a separator row that starts an OR branch in the condition grid. It holds the OR icon, an
 * empty image, and blank channel, text and value cells. DataGridViewBooleanCell and
 * DataGridViewChannelCell check for this row type in Paint and skip their content, so only the
 * icons show. Selection is shown by a focus rectangle.
 */
using System.Windows.Forms;
using System.Drawing;
using RaceCon.Common;
using RaceCon.Model.Signals;
using App.Properties;

namespace RaceCon.GuiLayer
{
    public class ConditionOrDataGridViewRow : DataGridViewRow
    {
        public ConditionOrDataGridViewRow()
        {
            Cells.Add(new DataGridViewImageCell() { Value = Resources.cond_or });
            Cells.Add(new DataGridViewImageCell() { Value = Resources.empty_16 });
            Cells.Add(new DataGridViewTextBoxCell() { Value = null });
            Cells.Add(new DataGridViewTextBoxCell() { Value = string.Empty });
            Cells.Add(new DataGridViewBooleanCell() { Value = false });
            // Cells 2 and 4 are the channel and boolean positions used by
            // ConditionAndDataGridViewRow. Making them read-only keeps their editors from opening
            // on this row.
            Cells[2].ReadOnly = true;
            Cells[4].ReadOnly = true;

            Height = 26;
            // The selection back colour is the window colour, so selecting the row changes no
            // fill. Only the focus rectangle drawn in Paint shows it.
            DefaultCellStyle.SelectionBackColor = SystemColors.Window;
            DefaultCellStyle.Padding = new Padding(2);
        }

        public sealed override DataGridViewCellStyle DefaultCellStyle
        {
            get { return base.DefaultCellStyle; }
            set { base.DefaultCellStyle = value; }
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle rowBounds, int rowIndex, DataGridViewElementStates rowState, bool isFirstDisplayedRow, bool isLastVisibleRow)
        {
            base.Paint(graphics, clipBounds, rowBounds, rowIndex, rowState, isFirstDisplayedRow, isLastVisibleRow);
            if ((rowState & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected)
            {
                ControlPaint.DrawFocusRectangle(graphics, new Rectangle(rowBounds.X + 1, rowBounds.Y + 1, rowBounds.Width - 2, rowBounds.Height - 2));
            }
        }
    }
}
