/*
 * A button kept out of the Tab order that tracks its own left-button pressed state. When visual
 * styles are available it paints itself as a combo box drop-down button face, normal, pressed or
 * disabled; otherwise it uses the base painting. A pencil image is then drawn centred on top in
 * either case.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace GardeVik
{
    public sealed class EditButton : Button
    {
        private bool mPushed;

        public EditButton()
        {
            this.TabStop = false;
        }

        protected override void OnMouseDown(MouseEventArgs arg)
        {
            base.OnMouseDown(arg);

            // The mPushed check skips the repaint when the state already matches, and OnMouseUp
            // mirrors it.
            if (arg.Button == MouseButtons.Left && !this.mPushed)
            {
                this.mPushed = true;
                this.Invalidate();
            }
        }

        protected override void OnMouseUp(MouseEventArgs arg)
        {
            base.OnMouseUp(arg);

            if (arg.Button == MouseButtons.Left && this.mPushed)
            {
                this.mPushed = false;
                this.Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            if (VisualStyleRenderer.IsSupported)
            {
                Rectangle rectClient = this.ClientRectangle;
                rectClient.Y -= 1;
                rectClient.Height += 2;
                // For example, a 17-pixel width is drawn 68 wide, and the part past the right edge
                // falls outside the control.
                rectClient.Width <<= 2; // Multiply by 4. Ensure the button covers edit field border.

                var vsr = new VisualStyleRenderer(this.mPushed ? VisualStyleElement.ComboBox.DropDownButton.Pressed : this.Enabled ? VisualStyleElement.ComboBox.DropDownButton.Normal : VisualStyleElement.ComboBox.DropDownButton.Disabled);
                vsr.DrawBackground(pevent.Graphics, rectClient);
            }
            else
            {
                base.OnPaint(pevent);
            }

            Bitmap bmp = App.Properties.Resources.PencilAngled;
            // Shifting right by one halves the spare space to centre the image, so a 24x24 button
            // and a 16x16 image place it at (4,4).
            pevent.Graphics.DrawImage(bmp, new Rectangle((this.Width - bmp.Width) >> 1, (this.Height - bmp.Height) >> 1, bmp.Width, bmp.Height), new Rectangle(0, 0, bmp.Width, bmp.Height), GraphicsUnit.Pixel);
        }
    }
}
