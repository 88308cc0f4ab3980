/*
 * Draws a 50x30 tile for a digital input pin: a black block with a line running to the right edge.
 * The single output anchor is at that right edge, at the height of the line.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using RaceCon.Model.Signals.Transformations;

namespace RaceCon.GuiLayer.PinToChannel
{
    public sealed class DigitalInputCtrl : TransformationItemCtrl
    {
        private InputDigital mPin;

        public DigitalInputCtrl(InputDigital pin)
            : base(pin)
        {
            mPin = pin;

            BackColor = Color.White;
            Width = 50;
            Height = 30;

            InitialSize = Size;
        }

        public override Rectangle[] Outputs
        {
            get
            {
                return new[]
                     {
                         new Rectangle(Width,Font.Height + 2 + Height/6,1,1)
                     };
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

            //draw graphic
            e.Graphics.FillRectangle(Brushes.Black, 2, Font.Height + 2, Width / 5 * 2, Height / 3);
            e.Graphics.DrawLine(Pens.Black, 2, Font.Height + 2 + Height / 6,
                Width, Font.Height + 2 + Height / 6);
        }
    }
}
