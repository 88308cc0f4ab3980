/*
 * A control fills its parent and draws an image stretched over its client area. Behind the image
 * it imitates whatever sibling controls lie underneath it. OnPaintBackground renders each visible,
 * overlapping sibling further back in the z-order into a bitmap and draws it at its offset.
 * Transparent parts of the overlay image then show those siblings. OnPaint afterwards stretches
 * the image over the result. Changing OverlayImage or resizing triggers a repaint.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.ComponentModel;

namespace GardeVik
{
    public class ImageOverlayCtrl : Control
    {
        private Image mOverlayImage = null;

        public ImageOverlayCtrl()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint 
                | ControlStyles.OptimizedDoubleBuffer, true);
            // Fill is the default, and the Dock override carries a matching DefaultValue so the
            // designer treats Fill as unchanged.
            Dock = DockStyle.Fill;
        }

        public ImageOverlayCtrl(Image overlayImage) : this()
        {
            mOverlayImage = overlayImage;
        }

        [DefaultValue(DockStyle.Fill)]
        public override DockStyle Dock
        {
            get { return base.Dock; }
            set { base.Dock = value; }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            {
                // Retrieve the Graphics object used to draw on the surface.
                Graphics g = e.Graphics;

                // Call the OnPaintBackground method of the base class.
                base.OnPaintBackground(e);

                // With no parent there are no siblings to copy, so only the base background is
                // drawn.
                if (Parent == null)
                {
                    return;
                }

                // Loop through all controls in the container that lie underneath this control.
                for (int c = Parent.Controls.GetChildIndex(this), n = Parent.Controls.Count - 1; n > c; n--)
                {
                    // A higher index in Controls means further back in z-order. n counts down from
                    // the back-most sibling to the one just behind this control, so nearer
                    // siblings are drawn over farther ones.
                    Control ctrl = Parent.Controls[n];
                    if (ctrl != this && ctrl.Visible)
                    {
                        if (ctrl.Width != 0 && ctrl.Height != 0)
                        {
                            if (ctrl.Bounds.IntersectsWith(Bounds) ||
                                    Bounds.Contains(ctrl.Bounds))
                            {
                                using (Bitmap bmp = new Bitmap(ctrl.Width, ctrl.Height, g))
                                {
                                    ctrl.DrawToBitmap(bmp, ctrl.ClientRectangle);
                                    // Moves the origin to the sibling's position relative to this
                                    // control. A sibling at (50,40) under this control at (10,10)
                                    // is drawn at (40,30).
                                    g.TranslateTransform(ctrl.Left - Left, ctrl.Top - Top);
                                    g.DrawImageUnscaled(bmp, Point.Empty);
                                    // Reverses the translation so the next sibling starts from the
                                    // unshifted origin.
                                    g.TranslateTransform(Left - ctrl.Left, Top - ctrl.Top);
                                }
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Passing false invalidates only this control, not its children.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // Force all controls to repaint.
            Invalidate(false);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (mOverlayImage == null)
            {
                return;
            }

            e.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;

            Rectangle src = new Rectangle(Point.Empty, mOverlayImage.Size);
            // The whole image is stretched to the client rectangle without keeping its aspect
            // ratio.
            e.Graphics.DrawImage(mOverlayImage, ClientRectangle, src, GraphicsUnit.Pixel);
        }

        [Category("ImageOverlayCtrl"), Description("Sets the overlay image (should be an transparent one of course!)")]
        public Image OverlayImage
        {
            get { return mOverlayImage; }
            set { mOverlayImage = value; Invalidate(); }
        }
    }
}
