/*
 * Text cell that draws a row of small icons at its left edge, set through the write-only Images
 * property, and pushes the text right to make room for them. Paint widens the left padding and
 * draws each image scaled to 16 by 16, and GetPreferredSize adds matching width so auto-sizing
 * keeps the icons in view.
 */
using System.Drawing;
using System.Windows.Forms;

namespace GardeVik
{
    public sealed class FilteredTextBoxCell : DataGridViewTextBoxCell
    {
        private Image[] mImages;

        /// <summary>
        /// The new cell gets its own copy of the array, so the two cells do not share one array;
        /// the Image objects themselves are shared.
        /// </summary>
        public override object Clone()
        {
            var v = new FilteredTextBoxCell();
            if (mImages != null && mImages.Length > 0)
            {
                v.mImages = new Image[mImages.Length];
                System.Array.Copy(mImages, v.mImages, mImages.Length);
            }
            return v;
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // Without images the cell paints exactly like a plain text cell.
            if (mImages == null || mImages.Length == 0)
            {
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
                return;
            }

            // The style is copied so the padding change applies only to this paint call. With two
            // images the left padding is 36 pixels.
            var dvcs    = new DataGridViewCellStyle(cellStyle);
            // Add extra padding to make room for the icon
            dvcs.Padding = new Padding(4 + (mImages.Length * 16), 0, 0, 0);

            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, dvcs, advancedBorderStyle, paintParts);

            var loc = cellBounds.Location;
            switch (cellStyle.Alignment)
            {
                case DataGridViewContentAlignment.MiddleCenter:
                case DataGridViewContentAlignment.MiddleLeft:
                case DataGridViewContentAlignment.MiddleRight:
                    // For middle alignments the icons are centered around an 18-pixel height, so a
                    // 40-pixel cell places them 11 pixels down; other alignments draw them at the
                    // top.
                    loc.Offset(0, cellBounds.Height / 2 - 9);
                    break;
                default:
                    break;
            }

            for (int i = 0; i < mImages.Length; i++)
            {
                var v = mImages[i];

                // Each icon is scaled into a 16 by 16 box, starting 2 pixels in and spaced 22
                // pixels apart.
                graphics.DrawImage(v, new Rectangle(Point.Add(loc, new Size(2 + (i * 22), 0)), new Size(16, 16)), new Rectangle(Point.Empty, v.Size), GraphicsUnit.Pixel);
            }
        }

        protected override Size GetPreferredSize(Graphics graphics, DataGridViewCellStyle cellStyle, int rowIndex, Size constraintSize)
        {
            var retSize = base.GetPreferredSize(graphics, cellStyle, rowIndex, constraintSize);
            // Adds 22 pixels per image to the text's preferred width.
            retSize.Width += mImages != null ? mImages.Length * 22 : 0;
            return retSize;
        }

        public Image[] Images
        {
            set { mImages = value; }
        }
    }
}
