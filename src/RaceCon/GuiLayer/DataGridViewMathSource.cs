/*
 * Provides a grid column and cell for math formula text that is edited in a ColoredTextBox and
 * painted by the cell itself. Painting draws the formula one character at a time on a fixed step
 * taken from the width of 'M', so string indices map straight to x positions. On that grid, each
 * device-channel reference matched by the highlighter's regex is boxed and split into a light blue
 * prefix part and a blue channel part. The box is filled with a hatch when the grid's
 * MathSourceCache does not contain that reference.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using FastColoredTextBoxNS;
using GardeVik;
using RaceCon.Model;
using RaceCon.Model.Signals;

namespace RaceCon.GuiLayer
{
    internal sealed class DataGridViewMathSourceCell : DataGridViewTextBoxCell
    {
        public override Type EditType => typeof(ColoredTextBox);

        public override object DefaultNewRowValue => string.Empty;

        /// <summary>
        /// Copies ValueType onto the clone. If the base clone is not this cell type, a second base
        /// clone is returned unchanged.
        /// </summary>
        public override object Clone()
        {
            DataGridViewMathSourceCell clone = base.Clone() as DataGridViewMathSourceCell;
            if (clone != null)
            {
                clone.ValueType = base.ValueType;
                return clone;
            }
            return base.Clone();
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // The base paints background, borders and selection but not the text, which is drawn
            // below.
            paintParts = (paintParts & ~DataGridViewPaintParts.ContentForeground);
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
            string text = value?.ToString() ?? string.Empty;
            bool isSelected = (cellState & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected;
            // Every character advances by the width of 'M', which keeps the glyphs aligned with
            // the boxes drawn in DrawDeviceChannelGroups.
            float characterWidth = FastColoredTextBox.GetCharSize(cellStyle.Font, 'M').Width;
            // Example: a 26 pixel tall cell gives (26 - 18) >> 2 = 2, so the text starts 4 pixels
            // below the top. The boxes use the same offset without the added 2.
            int textTop = cellBounds.Top + ((cellBounds.Height - 18) >> 2) + 2;
            float x = cellBounds.X;
            using (StringFormat stringFormat = new StringFormat(StringFormatFlags.MeasureTrailingSpaces))
            {
                foreach (char c in text)
                {
                    graphics.DrawString(c.ToString(), cellStyle.Font, SystemBrushes.WindowText, x, textTop, stringFormat);
                    // The check comes after drawing, so the first character starting past the
                    // right edge is still drawn before the loop stops.
                    if (cellBounds.Right < x)
                    {
                        break;
                    }
                    x += characterWidth;
                }
                DrawDeviceChannelGroups(graphics, text, characterWidth, isSelected, cellBounds, cellStyle.Font);
            }
        }

        private void DrawDeviceChannelGroups(Graphics graphics, string value, float characterWidth, bool isSelected, Rectangle cellBounds, Font font)
        {
            // Boxes are drawn only when the cell's Tag holds a PinLessMeasurementSource, whose
            // Name is part of the cache lookup key.
            PinLessMeasurementSource pinLessMeasurementSource = Tag as PinLessMeasurementSource;
            if (pinLessMeasurementSource == null)
            {
                return;
            }
            int boxTop = cellBounds.Top + ((cellBounds.Height - 18) >> 2);
            MatchCollection matchCollection = MathFormulaHiglighter.DeviceChannelMatch.Matches(value);
            foreach (Match match in matchCollection)
            {
                // Box position and width come from the match's index and length times the
                // character width. Example: with 8 pixel characters, a match at index 5 of length
                // 10 starts 42 pixels in and is 79 pixels wide.
                Rectangle rect = new Rectangle(cellBounds.X + (int)((value.Substring(0, match.Index).Length * characterWidth) + 2f), boxTop + 1, (int)((value.Substring(match.Index, match.Length).Length * characterWidth) - 0.5f), cellBounds.Height - 4);
                string prefix = match.Groups[1].Value;
                string channel = match.Groups[2].Value;
                // The prefix box spans the prefix plus two padding spaces, minus half a character.
                // For a 3 letter prefix and 8 pixel characters that is 40 - 4 = 36 pixels, and the
                // channel text starts at 40.
                int prefixWidth = (int)((prefix.Length + 2f) * characterWidth);
                using (GraphicsPath path = GraphicLib.RoundRectangle(rect, 3))
                {
                    // The grid's Tag must be a MathSourceCache. A known prefix and channel pair
                    // gets a plain fill, and an unknown one gets a pale violet red hatch.
                    if (((MathSourceCache)base.DataGridView.Tag).Contains(prefix, (pinLessMeasurementSource.Name, channel)))
                    {
                        graphics.FillPath(isSelected ? SystemBrushes.ControlDark : SystemBrushes.Control, path);
                    }
                    else
                    {
                        using (HatchBrush brush = new HatchBrush(HatchStyle.BackwardDiagonal, Color.PaleVioletRed, isSelected ? SystemColors.ControlDark : SystemColors.Control))
                        {
                            graphics.FillPath(brush, path);
                        }
                    }
                    graphics.DrawPath(isSelected ? SystemPens.ControlDarkDark : SystemPens.ControlDark, path);
                }
                Rectangle prefixRect = new Rectangle(rect.X, rect.Y, prefixWidth - (int)(characterWidth / 2f), rect.Height);
                using (GraphicsPath prefixPath = GraphicLib.RoundRectangle(prefixRect, 3))
                {
                    graphics.FillPath(Brushes.LightBlue, prefixPath);
                }
                using (StringFormat format = new StringFormat(StringFormatFlags.MeasureTrailingSpaces))
                {
                    // The fills cover the characters painted earlier, so the prefix is written
                    // again with a space on each side, and the channel is drawn after it.
                    graphics.DrawString(" " + prefix + " ", font, SystemBrushes.ControlDarkDark, new RectangleF(rect.X, rect.Top + 1, rect.Width, rect.Height), format);
                    graphics.DrawString(channel, font, Brushes.Blue, new RectangleF(rect.X + prefixWidth, rect.Top + 1, rect.Width, rect.Height), format);
                }
            }
        }
    }
    /// <summary>
    /// Column whose cell template is a DataGridViewMathSourceCell.
    /// </summary>
    internal sealed class DataGridViewMathSourceColumn : DataGridViewColumn
    {
        public override DataGridViewCell CellTemplate
        {
            get
            {
                return base.CellTemplate;
            }
            set
            {
                // A null template is accepted. A template whose runtime type
                // DataGridViewMathSourceCell cannot be assigned to throws InvalidCastException.
                if (value != null && !value.GetType().IsAssignableFrom(typeof(DataGridViewMathSourceCell)))
                {
                    throw new InvalidCastException("Must be a DataGridViewMathSourceCell");
                }
                base.CellTemplate = value;
            }
        }

        public DataGridViewMathSourceColumn()
            : base(new DataGridViewMathSourceCell())
        {
            // Sets the template again, this time through the checked setter.
            CellTemplate = new DataGridViewMathSourceCell();
        }
    }
}
