using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GardeVik.Controls.ComboBoxes
{
    /// <summary>
    /// Number field drawn flat, for use inside a combo: a one pixel border of BorderColor and
    /// up/down buttons lit with ButtonHighlightColor under the mouse.
    /// </summary>
    public class FlatNumericUpDown : MSRNumericUpDown
    {
        private Color mBorderColor = Color.Gray;
        private Color mButtonHighlightColor = Color.Silver;

        [Category("Appearance")]
        public Color BorderColor
        {
            get { return mBorderColor; }
            set { mBorderColor = value; Invalidate(true); }
        }

        [Category("Appearance")]
        public Color ButtonHighlightColor
        {
            get { return mButtonHighlightColor; }
            set { mButtonHighlightColor = value; Invalidate(true); }
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            // The first child is the up/down button pair.
            if (Controls.Count == 1)
            {
                e.Control.Paint += buttons_Paint;
                // Repaint on every move and on leave, because buttons_Paint reads the cursor
                // position itself and the highlight must follow it.
                e.Control.MouseMove += (s, a) => e.Control.Invalidate();
                e.Control.MouseLeave += (s, a) => e.Control.Invalidate();
            }
        }

        private void buttons_Paint(object sender, PaintEventArgs e)
        {
            var buttons = (Control)sender;
            var mouse = buttons.PointToClient(Cursor.Position);
            // Example: height 21 gives half 10. Up covers rows 0 to 9 and down covers rows 10 to
            // 20. Widths and heights are one less because DrawRectangle draws one pixel past its
            // size.
            int half = buttons.Height / 2;
            var up = new Rectangle(0, 0, buttons.Width - 1, half - 1);
            var down = new Rectangle(0, half, buttons.Width - 1, buttons.Height - half - 1);
            // Clearing first covers the default button drawing before the flat look is painted.
            e.Graphics.Clear(BackColor);
            using (var highlight = new SolidBrush(mButtonHighlightColor))
            {
                // The half under the cursor is lit: rows above half light up, the rest light down.
                if (buttons.ClientRectangle.Contains(mouse))
                    e.Graphics.FillRectangle(highlight, mouse.Y < half ? up : down);
            }
            using (var pen = new Pen(mBorderColor))
            {
                e.Graphics.DrawRectangle(pen, up);
                e.Graphics.DrawRectangle(pen, down);
            }
            // Arrows come last so they sit on top of the highlight and the border.
            ControlPaint.DrawScrollButton(e.Graphics, up, ScrollButton.Up, ButtonState.Flat);
            ControlPaint.DrawScrollButton(e.Graphics, down, ScrollButton.Down, ButtonState.Flat);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Only FixedSingle gets the BorderColor frame; other styles keep the base look.
            if (BorderStyle == BorderStyle.FixedSingle)
            {
                using (var pen = new Pen(mBorderColor))
                    e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
            }
        }
    }
}
