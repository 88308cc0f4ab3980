using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GardeVik
{
    /// <summary>
    /// Panel that shows a hint: an optional icon at the top left and the wrapped Text beside it,
    /// inside a thin border of BorderColor.
    /// </summary>
    [ToolboxItem(true)]
    public class MSRInfoPanel : Panel
    {
        private const int IconGap = 4;
        private Color mBorderColor = SystemColors.ControlDark;
        private bool mShowInfoIcon;
        private Image mInfoIcon;
        private Padding mTextPadding = Padding.Empty;

        public MSRInfoPanel()
        {
            // The whole panel is drawn in OnPaint, double buffered so it doesn't flicker.
            // ResizeRedraw is needed because the text wraps by width and the border follows the
            // size.
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
        }

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get { return base.Text; }
            set
            {
                base.Text = value;
                Invalidate();
            }
        }

        [Category("Appearance")]
        public Color BorderColor
        {
            get { return mBorderColor; }
            set { mBorderColor = value; Invalidate(); }
        }

        [DefaultValue(false), Category("Appearance")]
        public bool ShowInfoIcon
        {
            get { return mShowInfoIcon; }
            set { mShowInfoIcon = value; Invalidate(); }
        }

        [DefaultValue(null), Category("Appearance")]
        public Image InfoIcon
        {
            get { return mInfoIcon; }
            set { mInfoIcon = value; Invalidate(); }
        }

        /// <summary>Space between the text and the panel's inner edge (after Padding).</summary>
        [Category("Layout")]
        public Padding TextPadding
        {
            get { return mTextPadding; }
            set { mTextPadding = value; Invalidate(); }
        }

        /// <summary>
        /// Shows a message with its icon; without a text the panel is cleared and hidden.
        /// </summary>
        public void SetInfoPanel(string text = null, Image icon = null)
        {
            // Null and empty text are both stored as "" and both hide the panel.
            Text = text ?? string.Empty;
            InfoIcon = icon;
            // Through this method the icon shows only when one is passed, so the system icon
            // fallback in OnPaint is not used here.
            ShowInfoIcon = icon != null;
            Visible = !string.IsNullOrEmpty(text);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The area inside Padding. Example: 200×80 with Padding 5 gives (5, 5, 190, 70).
            var inner = new Rectangle(Padding.Left, Padding.Top, ClientSize.Width - Padding.Horizontal, ClientSize.Height - Padding.Vertical);
            int textLeft = inner.Left;
            if (mShowInfoIcon)
            {
                var icon = mInfoIcon ?? SystemIcons.Information.ToBitmap();
                e.Graphics.DrawImage(icon, new Rectangle(inner.Left + IconGap, inner.Top + IconGap, icon.Width, icon.Height));
                // The text starts past the icon plus a gap on each side. Example: a 32 px icon
                // with gap 4 moves it 40 px right.
                textLeft += icon.Width + 2 * IconGap;
            }
            // The top is also offset by IconGap so the first line lines up with the icon. The
            // right edge keeps a gap and the bottom does not.
            var textBounds = Rectangle.FromLTRB(textLeft + mTextPadding.Left, inner.Top + IconGap + mTextPadding.Top,
                                                inner.Right - IconGap - mTextPadding.Right, inner.Bottom - mTextPadding.Bottom);
            TextRenderer.DrawText(e.Graphics, Text, Font, textBounds, ForeColor, TextFormatFlags.WordBreak | TextFormatFlags.Left | TextFormatFlags.Top);
            // The border is drawn last, at the client edge, whatever Padding is.
            using (var pen = new Pen(mBorderColor))
                e.Graphics.DrawRectangle(pen, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
        }
    }
}
