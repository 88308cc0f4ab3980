/*
 * Draws list items that may carry images, custom colors and state-based text colors, in an
 * owner-drawn ComboBox. The static drawSingleItem does the actual painting and is also used by
 * drawItem, drawListViewItem and other controls. It returns the width left for the text, which
 * HandleToolTip uses to decide whether a truncated item needs a tooltip.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using Forms = System.Windows.Forms;

namespace GardeVik
{
    public class ComboBoxImage : ComboBox
    {
        /// <summary>
        /// Single-line text, centered vertically, trimmed with an ellipsis, with &amp; prefixes
        /// hidden rather than underlined.
        /// </summary>
        static StringFormat mSf = new StringFormat(StringFormatFlags.NoWrap) { LineAlignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter, HotkeyPrefix = HotkeyPrefix.Hide };

        /// <summary>
        /// A selected item gets LightSkyBlue whether enabled or not; an unselected one gets Control
        /// when disabled and Window otherwise.
        /// </summary>
        private static System.Drawing.Brush GetBackBrsuh(bool enabled, bool selected)
        {
            if (!selected)
            {
                if (!enabled)
                {
                    return SystemBrushes.Control;
                }
                else
                {
                    return SystemBrushes.Window;
                }
            }
            else
            {
                return System.Drawing.Brushes.LightSkyBlue;
            }
        }

        private static System.Drawing.Brush GetForeBrsuh(bool enabled)
        {
            if (!enabled)
            {
                return SystemBrushes.GrayText;
            }
            else
            {
                return SystemBrushes.ControlText;
            }
        }

        /// <summary>
        /// A null item draws nothing and returns 0. IImageListObject items show the source image,
        /// then the small image, with gray text when protected, or else red text when not visible.
        /// IImageItem items show their images and may override the colors, with the back color
        /// darkened when selected. Images run left to right with 2-pixel gaps. Example: width 200
        /// and one 16-pixel image leave 182 for the text, which is returned.
        /// </summary>
        public static int drawSingleItem(object item, bool selected, Font font, Rectangle bounds, Graphics graphics, Brush fore, Brush back)
        {
            int w = 0;
            if (item == null)
            {
                return w;
            }
            Rectangle drawBounds = bounds;
            System.Drawing.SolidBrush createdForeBrush = null;
            System.Drawing.SolidBrush createdBackBrush = null;
            try
            {
                String d = item.ToString();
                Image[] arr = null;
                if (!String.IsNullOrEmpty(d))
                {
                    if (item is IImageListObject obj)
                    {
                        Image sourceImage = obj.SourceSmallImage;
                        Image smallImage = obj.SmallImage;
                        if (sourceImage != null)
                        {
                            arr = smallImage != null ? new Image[] { sourceImage, smallImage } : new Image[] { sourceImage };
                        }
                        else if (smallImage != null)
                        {
                            arr = new Image[] { smallImage };
                        }
                        if (obj.IsProtected)
                        {
                            fore = SystemBrushes.GrayText;
                        }
                        else if (!obj.IsVisible)
                        {
                            fore = System.Drawing.Brushes.Red;
                        }
                    }
                    else if (item is IImageItem imageItem)
                    {
                        if (imageItem.Images.Length != 0)
                        {
                            arr = imageItem.Images;
                        }
                        if (Color.Empty != imageItem.BackColor)
                        {
                            System.Drawing.SolidBrush backBrush = new System.Drawing.SolidBrush(selected ? Forms.ControlPaint.Dark(imageItem.BackColor) : imageItem.BackColor);
                            createdBackBrush = backBrush;
                            back = backBrush;
                        }
                        if (Color.Empty != imageItem.ForeColor)
                        {
                            System.Drawing.SolidBrush foreBrush = new System.Drawing.SolidBrush(imageItem.ForeColor);
                            createdForeBrush = foreBrush;
                            fore = foreBrush;
                        }
                    }
                }
                // The background is filled even when the item's text is empty; in that case 0 is
                // returned.
                graphics.FillRectangle(back, drawBounds);
                if (arr != null && arr.Length > 0)
                {
                    foreach (Image image in arr)
                    {
                        graphics.DrawImage(image, new Rectangle(drawBounds.X, drawBounds.Y + ((drawBounds.Height - image.Height) >> 1), image.Width, image.Height), new Rectangle(0, 0, image.Width, image.Height), GraphicsUnit.Pixel);
                        drawBounds.X += image.Width + 2;
                        drawBounds.Width -= image.Width + 2;
                    }
                }
                if (!string.IsNullOrEmpty(d))
                {
                    graphics.DrawString(d, font, fore, drawBounds, mSf);
                    w = drawBounds.Width;
                }
            }
            finally
            {
                // Only brushes created here are disposed; brushes passed in belong to the caller.
                createdForeBrush?.Dispose();
                createdBackBrush?.Dispose();
            }
            return w;
        }

        /// <summary>
        /// An index out of range, such as -1 for an empty combo box, draws nothing and returns 0.
        /// Focus counts as selected.
        /// </summary>
        internal static int drawItem(Boolean enabled, Font font, DrawItemEventArgs e, IList items)
        {
            if(e.Index < 0 || e.Index >= items.Count)
            {
                return 0;
            }
            bool selected = ((e.State & DrawItemState.Selected) > DrawItemState.None) || ((e.State & DrawItemState.Focus) > DrawItemState.None);
            return drawSingleItem(items[e.Index], selected, font, e.Bounds, e.Graphics, GetForeBrsuh(enabled), GetBackBrsuh(enabled, selected));
        }

        /// <summary>
        /// Draws the object held in the ListViewItem's Tag.
        /// </summary>
        internal static int drawListViewItem(Boolean enabled, Font font, DrawListViewItemEventArgs e, Forms.ListView.ListViewItemCollection items)
        {
            if(e.ItemIndex < 0 || e.ItemIndex >= items.Count || e.Item == null)
            {
                return 0;
            }
            ListViewItem item = e.Item;
            bool selected = item.Selected || item.Focused;
            return drawSingleItem(item.Tag, selected, font, e.Bounds, e.Graphics, GetForeBrsuh(enabled), GetBackBrsuh(enabled, selected));
        }

        private readonly System.Windows.Forms.ToolTip toolTip = new System.Windows.Forms.ToolTip();

        /// <summary>
        /// Owner drawing is needed for OnDrawItem to be called.
        /// </summary>
        public ComboBoxImage()
        {
            DrawMode = DrawMode.OwnerDrawFixed;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            int offset = drawItem(Enabled, Font, e, Items);
            HandleToolTip(e, offset);
        }

        protected override void OnDropDownClosed(EventArgs e)
        {
            toolTip.Hide(this);
            base.OnDropDownClosed(e);
        }

        /// <summary>
        /// Declares OwnerDrawFixed as the default to match the constructor.
        /// </summary>
        [DefaultValue(System.Windows.Forms.DrawMode.OwnerDrawFixed)]
        public new System.Windows.Forms.DrawMode DrawMode
        {
            get
            {
                return base.DrawMode;
            }
            set
            {
                base.DrawMode = value;
            }
        }

        /// <summary>
        /// Only the selected item is considered. A tooltip appears at its bottom-right corner when
        /// the list is open and the text is wider than the space it was drawn in; otherwise any
        /// tooltip is hidden.
        /// </summary>
        private void HandleToolTip(System.Windows.Forms.DrawItemEventArgs e, int widthOnWhichTheTextWasDrawn)
        {
            if (e.Index < 0 || e.Index >= Items.Count || 0 == (e.State & Forms.DrawItemState.Selected))
            {
                return;
            }
            String ct = Items[e.Index].ToString();
            if (e.Graphics.MeasureString(ct, Font).Width > widthOnWhichTheTextWasDrawn && DroppedDown)
            {
                toolTip.Show(ct, this, e.Bounds.Right, e.Bounds.Bottom);
            }
            else
            {
                toolTip.Hide(this);
            }
        }

        /// <summary>
        /// The tooltip is disposed explicitly since it is not attached to a container.
        /// </summary>
        protected override void Dispose(System.Boolean disposing)
        {
            toolTip.Dispose();
            base.Dispose(disposing);
        }
    }
}
