/*
 * Draws a 50x50 tile with a filter symbol: a white area, four half-ellipses forming two wave rows,
 * and one diagonal stroke. Everything is drawn in light gray when disabled.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using RaceCon.Model.Signals.Transformations;

namespace RaceCon.GuiLayer.PinToChannel
{
    public sealed class FilterControl : TransformationItemCtrl
    {
        private Filter mFilter;
        private readonly Rectangle mDrawingRect;

        public FilterControl(Filter filter)
            : base(filter)
        {
            mFilter = filter;
            Size size = new Size(50, 50);
            InitialSize = size;
            Size = size;
            // The drawing area is fixed here from the 50x50 size as (5,5,40,40). A later resize
            // does not update it.
            mDrawingRect = new Rectangle(5, 5, Width - 10, Height - 10);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

            //Fill background white
            e.Graphics.FillRectangle(Brushes.White, mDrawingRect);

            //draw graphic
            Pen myPen = (Enabled) ? Pens.Black : Pens.LightGray;
            //left little arc
            e.Graphics.DrawArc(myPen, new Rectangle(Width / 6, Height - 8 * Height / 10, 2 * Width / 6, 2 * Height / 6), 180, 180);
            //middle big arc
            e.Graphics.DrawArc(myPen, new Rectangle(Width / 2, Height - 8 * Height / 10, 2 * Width / 6, 2 * Height / 6), 0, 180);
            //left lower one
            e.Graphics.DrawArc(myPen, new Rectangle(Width / 6, Height - 2 * Height / 4, 2 * Width / 6, 2 * Height / 6), 180, 180);
            //right big one
            e.Graphics.DrawArc(myPen, new Rectangle(Width / 2, Height - 2 * Height / 4, 2 * Width / 6, 2 * Height / 6), 0, 180);
            // At 50x50 the stroke runs from (22,23) to (28,15).
            e.Graphics.DrawLine(myPen, 2 * Width / 10 + Width / 4, 3 * Height / 10 + Height / 6, Width / 4 + Width / 3, 3 * Height / 10);
        }
    }
}
