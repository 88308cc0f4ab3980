/*
 * Draws a label by hand as a gradient arrow pointing up with vertical text beside it. Both sizes
 * follow the control's width. The font is rebuilt on each resize and read while painting.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
    internal sealed class PriorityLabel : Label
    {
        private Font mTextFont;
        public PriorityLabel() {
            // Double buffering, together with all painting in WM_PAINT and the empty background
            // handler, lets each frame be drawn in one pass.
            SetStyle( ControlStyles.OptimizedDoubleBuffer, true );
            SetStyle( ControlStyles.AllPaintingInWmPaint, true );
            SetStyle( ControlStyles.UserPaint, true );
            SetStyle( ControlStyles.ResizeRedraw, true );
        }

        protected override void OnSizeChanged(System.EventArgs e) {
            base.OnSizeChanged(e);

            if (mTextFont != null)
            {
                // The old font is disposed before it is replaced, so resizing does not pile up
                // font handles.
                mTextFont.Dispose();
                mTextFont = null;
            }

            // Example: a width of 30 gives 10pt. A width of 15 gives exactly 5, which fails the
            // test, so no font is set and the text is skipped.
            float fontSize = ClientRectangle.Width / 3f;
            if (fontSize > 5)
                mTextFont = new Font("Arial Black", fontSize, FontStyle.Regular);
        }

        /// <summary>
        /// Left empty because OnPaint fills the whole client area itself.
        /// </summary>
        protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs pevent) {
        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e) {
            // Guards against drawing into a zero-sized area.
            if (Width < 1 || Height < 1)
                return;

            e.Graphics.FillRectangle(SystemBrushes.Control, ClientRectangle);
            
            using (Brush b = new LinearGradientBrush(ClientRectangle, IxdalinColors.getBrightBackgroundColor(), IxdalinColors.getDarkBackgroundColor(), LinearGradientMode.Horizontal))
            using (Pen pen = new Pen(b, ClientRectangle.Width >> 2)) {
                pen.SetLineCap(LineCap.Square, LineCap.ArrowAnchor, DashCap.Round);
                // The line runs at one third of the width from near the bottom to near the top,
                // each end inset by a twentieth of the height. The arrow cap sits on the top end.
                Point pt1 = new Point(ClientRectangle.Left + ClientRectangle.Width / 3, ClientRectangle.Bottom - ClientRectangle.Height / 20);
                Point pt2 = pt1; pt2.Y = ClientRectangle.Top + ClientRectangle.Height / 20;
                e.Graphics.DrawLine(pen, pt1, pt2);
                if (mTextFont != null) {
                    // Text is drawn vertically without wrapping and is centred along the height.
                    // Text too long for the space is cut off with an ellipsis.
                    using (StringFormat sf = new StringFormat(StringFormatFlags.DirectionVertical | StringFormatFlags.NoWrap)) {
                        sf.LineAlignment = StringAlignment.Far;
                        sf.Alignment = StringAlignment.Center;
                        sf.Trimming = StringTrimming.EllipsisCharacter;
                        using (Brush textBrush = new SolidBrush(IxdalinColors.getDarkBackgroundColor()))
                            e.Graphics.DrawString(App.Properties.Resources.strLedSourceDlgPriorityString, mTextFont, textBrush, ClientRectangle, sf);
                    }
                }
            }

        }
    }
}
