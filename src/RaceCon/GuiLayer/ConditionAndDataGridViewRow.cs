/*
 * Builds one grid row for an AND term of a condition. Its five cells are a spacer image, the AND
 * icon, the channel chosen for the term, a fixed "=" and the expected boolean value. The row keeps
 * the Platform and ConditionSourceCombination it was built with. DataGridViewChannelCell reads
 * these when its editor opens, to list the boolean input channels for that combination. When the
 * row is selected, it paints a focus rectangle.
 */
using System.Windows.Forms;
using System.Drawing;
using RaceCon.Common;
using RaceCon.Model.Signals;
using App.Properties;
using RaceCon.Model.Devices;

namespace RaceCon.GuiLayer
{
    public class ConditionAndDataGridViewRow : DataGridViewRow
    {
        public ConditionAndDataGridViewRow(Platform logger, ConditionSourceCombination combination, Channel value, bool condValue)
        {
            Logger = logger;
            Combination = combination;
            Cells.Add(new DataGridViewImageCell() { Value = Resources.empty_16 });
            Cells.Add(new DataGridViewImageCell() { Value = Resources.cond_and });
            Cells.Add(new DataGridViewChannelCell() { Value = value });
            Cells.Add(new DataGridViewTextBoxCell() { Value = "=" });
            Cells.Add(new DataGridViewBooleanCell() { Value = condValue });

            Height = 26;
            // The selection back colour equals the control colour, so a selected row gets no
            // highlight fill. Paint marks the selection with a focus rectangle instead.
            DefaultCellStyle.SelectionBackColor = SystemColors.Control;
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
                // The rectangle is inset by one pixel on each side. For example, a 26-pixel row
                // gives a 24-pixel-high outline.
                ControlPaint.DrawFocusRectangle(graphics, new Rectangle(rowBounds.X + 1, rowBounds.Y + 1, rowBounds.Width - 2, rowBounds.Height - 2));
            }
        }

        /// <summary>
        /// Read by DataGridViewChannelCell. If Logger is null, the channel combo is not filled from
        /// the Platform.
        /// </summary>
        public Platform Logger { get; set; }
        public ConditionSourceCombination Combination { get; set; }
    
    }
}
