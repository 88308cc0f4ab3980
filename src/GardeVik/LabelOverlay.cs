/*
 * A Label is clipped to a rounded rectangle and outlined with a one-pixel BorderColor line. On
 * each size change it builds two paths with a corner radius of 10. The full-size path becomes the
 * Region that clips the control's shape. The path inset by one pixel is kept for OnPaint to
 * stroke, so the outline sits inside the clipped edge.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace GardeVik
{
    public sealed class LabelOverlay : Label
    {
        GraphicsPath mSelectionGraphicsPath;

        /// <summary>
        /// Adds four quarter-circle arcs clockwise, starting at the top-left corner, then
        /// CloseFigure joins them with straight edges. For rect (0,0,100,40) and radius 10, the
        /// 20x20 arc boxes sit at (0,0), (80,0), (80,20) and (0,20).
        /// </summary>
        static GraphicsPath createGraphicPath(RectangleF rect, float radius)
        {
            var result = new GraphicsPath();

            float dia = radius * 2;
            var size = new SizeF(dia, dia);
            var arc = new RectangleF(rect.Location, size);



            result.AddArc(arc, 180, 90);

            arc.X = rect.Right - dia;
            result.AddArc(arc, 270, 90);

            arc.Y = rect.Bottom - dia;
            result.AddArc(arc, 0, 90);


            arc.X = rect.Left;
            result.AddArc(arc, 90, 90);

            result.CloseFigure();

            return result;
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            // The previous path is freed before a new one is built for the new size.
            if (mSelectionGraphicsPath != null)
                mSelectionGraphicsPath.Dispose();

            // The path is inset one pixel on each side so the stroked outline is not cut off by
            // the Region.
            mSelectionGraphicsPath = createGraphicPath(new Rectangle(1, 1, Width - 2, Height - 2), 10);


            if (Region != null)
                Region.Dispose();

            Region = new Region(createGraphicPath(new Rectangle(0, 0, Width, Height), 10));
        }


        protected override void OnPaint(PaintEventArgs e)
        {
            // The label text is painted first, then the border path is stroked over it with
            // antialiasing.
            base.OnPaint(e);

            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

            using (var pen = new Pen(mBorderColor, 1))
            {
                e.Graphics.DrawPath(pen, mSelectionGraphicsPath);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (mSelectionGraphicsPath != null)
                mSelectionGraphicsPath.Dispose();

            if (Region != null)
                Region.Dispose();

            if (disposing && (mSelectionGraphicsPath != null))
            {
                mSelectionGraphicsPath.Dispose();
            }
            base.Dispose(disposing);
        }

        [System.ComponentModel.DefaultValue(typeof(Color), "Red")]
        public Color BorderColor { get { return mBorderColor; } set { mBorderColor = value; Invalidate(); } }
        private Color mBorderColor = Color.Red;
   }
}
