/*
 * Provides a text-box cell that holds a bool, is edited through a BooleanEditButton, and paints
 * its value on a coloured patch. When editing starts, the button takes the cell style colours and
 * the current value. The button's ValueChanged event then writes back into Value.
 * DetachEditingControl removes that handler so a reused editing control stops updating this cell.
 * On ConditionOrDataGridViewRow rows, only background and borders are painted.
 */
using System;
using GardeVik;
using System.Windows.Forms;
using System.Drawing;

namespace RaceCon.GuiLayer
{
    public class DataGridViewBooleanCell : DataGridViewTextBoxCell
    {
        public override Type EditType
        {
            get { return typeof(BooleanEditButton); }
        }

        public override Type ValueType
        {
            get { return typeof(bool); }
        }

        public override object DefaultNewRowValue
        {
            get { return false; }
        }

        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            if (DataGridView.EditingControl is BooleanEditButton editBtn)
            {
                editBtn.BackColor = dataGridViewCellStyle.BackColor;
                editBtn.ForeColor = dataGridViewCellStyle.ForeColor;
                // Value must already hold a bool here, because a null or any other type makes this
                // unboxing cast throw.
                editBtn.Value = (bool)Value;
                editBtn.ValueChanged += EditBtnValueChanged;
            }

        }

        public override void DetachEditingControl()
        {
            if (DataGridView.EditingControl is BooleanEditButton editBtn)
            {
                editBtn.ValueChanged -= EditBtnValueChanged;
            }
            base.DetachEditingControl();
        }

        public override object Clone()
        {
            // Copies ValueType onto the clone. If the base clone is not of this type, a second
            // base clone is returned instead.
            DataGridViewBooleanCell newCell = base.Clone() as DataGridViewBooleanCell;
            if (newCell != null)
            {
                newCell.ValueType = ValueType;
                return newCell;
            }
            return base.Clone();
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            if (DataGridView.Rows[rowIndex] is ConditionOrDataGridViewRow)
            {
                // Removing ContentForeground leaves this column blank on the OR separator row
                // except for background and borders.
                DataGridViewPaintParts parts = paintParts & ~DataGridViewPaintParts.ContentForeground;
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, parts);
                return;
            }

            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
            // The fill is light green when the value is true, and misty rose for false, null or
            // anything else. Equals(true, value) compares boxed values, so a null value does not
            // throw.
            Brush brush = Equals(true, value) ? Brushes.LightGreen : Brushes.MistyRose;
            Color color = Equals(true, value) ? Color.LightGreen : Color.MistyRose;
            // The patch is inset by 2 pixels on each side. For example, a 100x26 cell gets a 96x22
            // patch.
            graphics.FillRectangle(brush, new Rectangle(cellBounds.X + 2, cellBounds.Y + 2, cellBounds.Width - 4, cellBounds.Height - 4));
            // The text background uses the patch colour so the text blends into it.
            // Convert.ToString gives "True" or "False" for a bool and an empty string for null.
            TextRenderer.DrawText(graphics, Convert.ToString(value), cellStyle.Font, cellBounds, cellStyle.ForeColor, color
                , TextFormatFlags.HorizontalCenter | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter);
        }

        private void EditBtnValueChanged(object sender, EventArgs e)
        {
            Value = ((BooleanEditButton) sender).Value;
        }
    }
}
