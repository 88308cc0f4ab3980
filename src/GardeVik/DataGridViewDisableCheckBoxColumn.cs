/*
 * Provides a checkbox column whose cells ignore content clicks and draw their checkbox greyed when
 * the cell's Enabled flag is false. The column installs the custom cell as its template and
 * accepts only checkbox cells as later templates. The cell replaces the whole paint path with a
 * background fill, the border and a centred glyph. The glyph's state comes from the value and
 * Enabled.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms.VisualStyles;

namespace GardeVik
{
    #region Disabled Checkbox Column

    public class DataGridViewDisableCheckBoxColumn : DataGridViewCheckBoxColumn
    {
        public DataGridViewDisableCheckBoxColumn()
        {
            // Setting the base property directly skips the override's type check. The new cell
            // would pass it anyway, since it derives from the checkbox cell.
            base.CellTemplate = new DataGridViewDisableCheckBoxCell();
        }

        public override DataGridViewCell CellTemplate
        {
            get
            {
                return base.CellTemplate;
            }
            set
            {
                // Ensure that the cell used for the template is a DataGridViewCheckBoxCell.
                if (value != null &&
                    !typeof(DataGridViewCheckBoxCell).IsAssignableFrom(value.GetType()))
                {
                    // A null template is let through, and any non-checkbox cell type is rejected.
                    throw new InvalidCastException("Must be a DataGridViewCheckBoxCell");
                }
                base.CellTemplate = value;
            }
        }
    }

    public class DataGridViewDisableCheckBoxCell : DataGridViewCheckBoxCell
    {
        // Ignore clicks on the cell content.
        protected override void OnContentClick(DataGridViewCellEventArgs e)
        {
            // Because the base handler isn't called, clicking the checkbox doesn't toggle the
            // value.
            return;
        }

		// Paints the background, the border and a checkbox reflecting the value and the enabled state.
		protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
			DataGridViewElementStates elementState, object value, object formattedValue, string errorText,
			DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle,
			DataGridViewPaintParts paintParts)
		{

	        // Check if the cell is selected.
			bool selected = (elementState & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected;

	        // Clear cell background.
			using (SolidBrush cellBackground = new SolidBrush(selected
				                                   ? cellStyle.SelectionBackColor
				                                   : cellStyle.BackColor))
			{
				// The paint parts argument isn't consulted, so background, border and glyph are
				// drawn on every call.
				graphics.FillRectangle(cellBackground, cellBounds);
			}

	        // Draws the cell grid.
			PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);
			
			CheckBoxState state;
			bool isChecked;
			// A string value counts as checked only when it equals "True" ignoring case, so "true"
			// and "TRUE" qualify. Any other string, null or non-bool value draws unchecked.
			var boolValue = value as string;
			if (boolValue != null)
			{
				isChecked = boolValue.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase);
			}
			else
			{
				isChecked = (value is bool) && (bool) value;
			}

			// Determine the state
			switch (state = isChecked ? CheckBoxState.CheckedNormal : CheckBoxState.UncheckedNormal)
            {
				// Use the disabled state if the cell is not enabled
            	case CheckBoxState.CheckedNormal:
					// Enabled is read per cell, so enabled and disabled cells can be mixed in one
					// column.
					state = Enabled ? CheckBoxState.CheckedNormal : CheckBoxState.CheckedDisabled;
            		break;
                
				case CheckBoxState.UncheckedNormal:
					state = Enabled ? CheckBoxState.UncheckedNormal : CheckBoxState.UncheckedDisabled;
					break;
            }

	        // Determine the point to draw the checkbox.
            Size size = CheckBoxRenderer.GetGlyphSize(graphics, state);
            // Centres the glyph: a 13x13 glyph in a 60x20 cell lands 23 px right and 3 px down
            // from the cell's top-left corner, because (60-13)/2 = 23 and (20-13)/2 = 3.
            Point pt = new Point(cellBounds.X + (cellBounds.Width - size.Width) / 2,
                                            cellBounds.Y + (cellBounds.Height - size.Height) / 2);

            CheckBoxRenderer.DrawCheckBox(graphics, pt, state);
        }

        // Enabled by default.
        private bool enabledValue = true;
        /// <summary>
        /// The flag affects only painting, since content clicks are ignored either way.
        /// </summary>
        [DefaultValue(true)]
        public bool Enabled
        {
            get
            {
                return enabledValue;
            }
            set
            {
                enabledValue = value;
            }
        }
    }

    #endregion
}
