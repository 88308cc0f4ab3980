/*
 * Draws an LED pattern in a DataGridView cell by painting a private read-only LEDPatternCtrl
 * straight into the grid's graphics. setData stores the display state here and hands the style and
 * color indices to the control. Paint then renders the pattern, or rotated VerticalText for
 * vertical cells outside the first row.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace GardeVik {
	public class DataGridViewLEDPatternCell:DataGridViewCell {
		private readonly LEDPatternCtrl mLEDPatternCtrl;
		private LEDPatternCtrl.DisplayState mPatternState;
		public DataGridViewLEDPatternCell() {
			mLEDPatternCtrl = new LEDPatternCtrl { ReadOnly = true, BackColor = Color.FromArgb(231, 231, 231) };
			ValueType = typeof (String);
			Value = string.Empty;
		}

		/// <summary>
		/// Copies only the control size and orientation; pattern data, VerticalText and
		/// VerticalFont stay at new-cell defaults.
		/// </summary>
		public override object Clone() {
			var result = new DataGridViewLEDPatternCell();
			result.mLEDPatternCtrl.Size = mLEDPatternCtrl.Size;
			result.Orientation = Orientation;
			return result;
		}

		public LEDPatternCtrl Ctrl {
			get { return mLEDPatternCtrl; }
		}

		public LEDPatternCtrl.DisplayState PatternState {
			set { mPatternState = value; }
		}

		public Orientation Orientation {
			get { return mLEDPatternCtrl.Orientation; }
			set { mLEDPatternCtrl.Orientation = value; }
		}

		public Font VerticalFont;
		public String VerticalText = "";

		protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds,
																		int rowIndex, DataGridViewElementStates cellState,
																		object value, object formattedValue, string errorText,
																		DataGridViewCellStyle cellStyle,
																		DataGridViewAdvancedBorderStyle advancedBorderStyle,
																		DataGridViewPaintParts paintParts) {
			if ((cellState & DataGridViewElementStates.Selected)>0) {
				graphics.FillRectangle(SystemBrushes.Highlight, cellBounds);
			}
			else {
				using (Brush backBrush = new SolidBrush(mLEDPatternCtrl.BackColor))
					graphics.FillRectangle(backBrush, cellBounds);
			}
			// just first vertical (first in code, last i gui)
			if (Orientation == Orientation.Horizontal || Orientation == Orientation.Vertical && RowIndex == 0) {
				Rectangle r = cellBounds;
				// A 100x20 cell at (10,40) paints a 98x18 pattern from (11,41).
				r.Inflate(-1, -1);
				mLEDPatternCtrl.Size = r.Size;
				PaintEventArgs pntArgs = new PaintEventArgs(graphics, r);
				mLEDPatternCtrl.paint(mPatternState, r.Location, pntArgs);
			}
			else {
				String text = VerticalText;
				Font font = VerticalFont;
				SizeF size = graphics.MeasureString(text, font);
				// Rotated text's height spans horizontally, so a cell width of 30 and a text
				// height of 12 center it at X+9. Adding the text width to Y puts the origin at the
				// bottom, since after the -90 rotation the text runs upward.
				graphics.TranslateTransform(cellBounds.X + (cellBounds.Width - size.Height) / 2, cellBounds.Y + size.Width);
				graphics.RotateTransform(-90);
				using (SolidBrush brush = new SolidBrush(cellStyle.ForeColor))
					graphics.DrawString(text, font, brush, 0, 0);
				// Back to the identity transform so later painting is not rotated.
				graphics.ResetTransform();
			}
		}

		protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle,
																								TypeConverter valueTypeConverter,
																								TypeConverter formattedValueTypeConverter,
																								DataGridViewDataErrorContexts context)
		{
			// Null shows the style's NullValue without the base conversion.
			if (value == null) {
				return cellStyle.NullValue;
			}
			return base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
		}

		public void setData(LEDPatternCtrl.LEDPatternStyle style, LEDPatternCtrl.DisplayState state, int[] ledColorIndizes) {
			mPatternState = state;
			Ctrl.setData(style, ledColorIndizes);
		}
	}
}
