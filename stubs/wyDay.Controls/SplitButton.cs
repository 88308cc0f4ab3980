// Stand-in for wyDay.Controls.SplitButton (the split button control that the program's dialogs use):
// a Button whose right-hand part opens SplitMenuStrip; a click on the rest is a plain Click.
using System.Drawing;
using System.Windows.Forms;

namespace wyDay.Controls
{
    public class SplitButton : Button
    {
        private const int SplitWidth = 18;

        public ContextMenuStrip SplitMenuStrip { get; set; }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && SplitMenuStrip != null && e.X >= Width - SplitWidth)
            {
                SplitMenuStrip.Show(this, new Point(0, Height));
                return;
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (SplitMenuStrip != null && e.X >= Width - SplitWidth)
                return;
            base.OnMouseUp(e);
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            if (SplitMenuStrip == null)
                return;
            int x = Width - SplitWidth;
            pevent.Graphics.DrawLine(SystemPens.ButtonShadow, x, 4, x, Height - 5);
            int cx = x + SplitWidth / 2, cy = Height / 2;
            pevent.Graphics.FillPolygon(Enabled ? SystemBrushes.ControlText : SystemBrushes.GrayText,
                new[] { new Point(cx - 3, cy - 1), new Point(cx + 4, cy - 1), new Point(cx, cy + 3) });
        }
    }
}
