/*
 * Draws a concentrator node. When the concentrator is visible, it is a 20x20 white circle with a
 * plus sign. Otherwise it is a 1x1 control filled black, or light gray when disabled. The single
 * anchor point serves as both input and output, so all connecting lines meet at the same spot. The
 * size is fixed from Visible at construction, while Inputs and OnPaint read Visible on each call.
 */
using System.Drawing;
using System.Windows.Forms;
using RaceCon.Model.Signals.Transformations;

namespace RaceCon.GuiLayer.PinToChannel
{
    public class ConcentratorCtrl : TransformationItemCtrl
    {
        private readonly Concentrator mConcentrator;

        public ConcentratorCtrl(Concentrator concentrator)
            : base(concentrator)
        {
            mConcentrator = concentrator;

            BackColor = Color.White;
            Size = mConcentrator.Visible ? new Size(20,20) : new Size(1,1);
            InitialSize = Size;
        }

        public override Rectangle[] Inputs
        {
            get
            {
                // When visible, the anchor is the centre, (10,10) for 20x20. When hidden, it is
                // (2,2).
                return new Rectangle[]
                    {
                        new Rectangle(
                            mConcentrator.Visible ? Width/2 : 2,
                            mConcentrator.Visible ? Height / 2 : 2, 
                            1, 1)
                    };
            }
        }

        public override Rectangle[] Outputs
        {
            get { return Inputs; }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Color bColor = Enabled ? Color.Black : mForeColorDisabled;
            Color bgColor = Color.White;

            if (mConcentrator.Visible)
            {
                using (SolidBrush bBg = new SolidBrush(bgColor))
                    e.Graphics.FillEllipse(bBg, 0, 0, Width - 1, Height - 1);
                using (Pen pBorder = new Pen(bColor))
                    e.Graphics.DrawEllipse(pBorder, 0, 0, Width - 1, Height - 1);

                using (Pen area = new Pen(bColor, 2.0f))
                {
                    // The bars run from 20% to 80% of each side. At 20x20, the vertical bar goes
                    // from y 16 to y 4 at x 10, and the horizontal bar from x 16 to x 4 at y 10.
                    e.Graphics.DrawLine(area,
                                        new Point(Width/2, Height - (2*Height/10)),
                                        new Point(Width/2, Height - (8*Height/10)));
                    e.Graphics.DrawLine(area,
                                        new Point(Width - (2*Width/10), Height/2),
                                        new Point(Width - (8*Width/10), Height/2));
                }
            }
            else
            {
                e.Graphics.FillRectangle(Enabled ? Brushes.Black: Brushes.LightGray, 2, 2, Width, Height);
            }
        }
    }
}
