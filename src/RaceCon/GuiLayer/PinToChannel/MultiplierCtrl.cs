/*
 * Draws a multiplication node: a small white circle with an X inside and one input point at its
 * centre. Painting fills the background, the circle, the cross and then the outline, in black or
 * the disabled colour depending on Enabled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RaceCon.Model.Signals.Transformations;

namespace RaceCon.GuiLayer.PinToChannel
{
    public sealed class MultiplierCtrl : TransformationItemCtrl
    {
        #region members
        private readonly Multiplier mProduct;
        #endregion

        #region constructors
        public MultiplierCtrl(Multiplier product)
            : base(product)
        {
            mProduct = product;
            BackColor = Color.White;
            Size = new Size(20, 20);
        }
        #endregion

        #region properties
        public override Rectangle[] Inputs
        {
            // A new single-point array is built on each call at the centre, for example (10,10) at
            // the default 20x20 size.
            get { return new[] { new Rectangle(Width / 2, Height / 2, 1, 1) }; }
        }
        #endregion

        #region eventHandling

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Color c = Enabled ? Color.Black : mForeColorDisabled;

            e.Graphics.FillRectangle(Brushes.White, ClientRectangle);

            using (Brush brush = new SolidBrush(BackColor))
            {
                e.Graphics.FillEllipse(brush, 0, 0, Width - 1, Height - 1);
            }

            using (Pen pen = new Pen(c, 2))
            {
                // At 20 pixels wide this is (int)(1.414*20/1.8) = 15, so the strokes run from
                // (15,15) to (5,5) and from (15,5) to (5,15), an X inside the circle.
                int offset = (int)(Math.Sqrt(2) * Width / 1.8);
                e.Graphics.DrawLine(pen, new Point(offset, offset), new Point(Width - offset, Height - offset));
                e.Graphics.DrawLine(pen, new Point(offset, Height - offset), new Point(Width - offset, offset));
            }

            using (Pen pen = new Pen(c))
            {
                e.Graphics.DrawEllipse(pen, 0, 0, Width - 1, Height - 1);
            }
        }
        #endregion
    }
}
