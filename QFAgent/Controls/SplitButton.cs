using System.Drawing;
using System.Windows.Forms;

namespace QFAgent.Controls
{
    /// <summary>
    /// A button with a drop-down arrow at its right edge: a click on the arrow shows SplitMenu, a click
    /// elsewhere clicks the button.
    /// </summary>
    public class SplitButton : Button
    {
        private const int SplitWidth = 18;

        public ContextMenu SplitMenu { get; set; }

        public SplitButton()
        {
            // The right padding keeps the button's text and image out of the arrow area that
            // OnPaint draws.
            Padding = new Padding(0, 0, SplitWidth, 0);
        }

        private bool IsOnArrow(Point location)
        {
            // Without a SplitMenu there is no arrow, so the whole button clicks.
            return SplitMenu != null && location.X >= Width - SplitWidth;
        }

        private bool mArrowClicked;

        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            // The flag must be set before base.OnMouseUp, because that call raises Click and
            // OnClick reads the flag to suppress it.
            mArrowClicked = mevent.Button == MouseButtons.Left && IsOnArrow(mevent.Location);
            base.OnMouseUp(mevent);
            if (mArrowClicked)
            {
                // Cleared at once, so a later keyboard click, which never passes through
                // OnMouseUp, is not swallowed.
                mArrowClicked = false;
                SplitMenu.Show(this, new Point(0, Height));
            }
        }

        protected override void OnClick(System.EventArgs e)
        {
            // A click on the arrow opens the menu instead.
            if (!mArrowClicked)
            {
                base.OnClick(e);
            }
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            if (SplitMenu == null)
            {
                return;
            }
            int x = Width - SplitWidth;
            pevent.Graphics.DrawLine(SystemPens.ButtonShadow, x, 4, x, Height - 5);
            pevent.Graphics.DrawLine(SystemPens.ButtonHighlight, x + 1, 4, x + 1, Height - 5);
            int midX = x + SplitWidth / 2, midY = Height / 2;
            Point[] arrow = { new Point(midX - 3, midY - 1), new Point(midX + 4, midY - 1), new Point(midX, midY + 3) };
            pevent.Graphics.FillPolygon(Enabled ? SystemBrushes.ControlText : SystemBrushes.GrayText, arrow);
        }
    }
}
