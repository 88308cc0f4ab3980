/*
 * A custom-painted toggle button. State flips on a click, Enter or Space, and each change repaints
 * the control and raises StateChanged. The paint routine draws a square arrow icon at one end with
 * Text beside it. The icon is an up arrow when State is true and a down arrow otherwise, uses the
 * blue variants while the control has focus, and is greyed when disabled, which is why focus and
 * Enabled changes force a repaint. With RightToLeft set to Yes the icon moves to the right edge
 * and the text stays on the left.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GardeVik
{
    public class DetailsButton : UserControl
    {
        /// <summary>
        /// Shared by the enabled and disabled text drawing: one vertically centred line, cut with
        /// an ellipsis when it does not fit.
        /// </summary>
        private const TextFormatFlags mFlags = TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter;
        private bool mState;
        private IContainer components;

        public DetailsButton()
        {
            this.InitializeComponent();
            // Double-buffered user painting, redrawn on resize because the icon size follows the
            // client height.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        [Browsable(true)]
        [Category("DetailsButton")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue("")]
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                // Text and RightToLeft both change what is painted, so setting either one
                // repaints.
                base.Text = value;
                this.Invalidate();
            }
        }

        [Browsable(true)]
        [Category("DetailsButton")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(RightToLeft.No)]
        public override RightToLeft RightToLeft
        {
            get
            {
                return base.RightToLeft;
            }

            set
            {
                base.RightToLeft = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Will be called, if the state was changed.
        /// </summary>
        [Category("DetailsButton")]
        [Description("Called, if the button state was changed")]
        public event EventHandler StateChanged;

        [Category("DetailsButton")]
        [DefaultValue(false)]
        public bool State
        {
            get
            {
                return this.mState;
            }

            set
            {
                // Setting the same value returns early, so StateChanged fires only on a real
                // change.
                if (this.mState == value)
                {
                    return;
                }
                this.mState = value;
                this.Invalidate();
                if (this.StateChanged != null)
                {
                    this.StateChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Handles click on the button.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        protected override void OnClick(EventArgs e)
        {
            // State is toggled through the property before base.OnClick, so Click handlers already
            // see the new state and StateChanged has already fired.
            this.State ^= true;
            base.OnClick(e);
        }

        /// <summary>
        /// Handles losing focus event.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        protected override void OnLostFocus(EventArgs e)
        {
            // Repaints so the icon switches between the blue focused arrows and the plain ones.
            base.OnLostFocus(e);
            this.Invalidate();
        }

        /// <summary>
        /// Handles getting focus event.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            this.Invalidate();
        }

        /// <summary>
        /// Handles change of the Enabled property.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            this.Invalidate();
        }

        /// <summary>
        /// Activates the button on space or enter.
        /// </summary>
        /// <param name="msg">The message data.</param>
        /// <param name="keyData">The keyboard key data.</param>
        /// <returns>True, if key was processed.</returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Return and Space toggle State and report the key as handled, so it goes no further;
            // other keys go to the base handling.
            if (keyData == Keys.Return || keyData == Keys.Space)
            {
                this.State = !this.State;
                return true;
            }
            else 
            {
                return base.ProcessCmdKey(ref msg, keyData);
            }
        }

        /// <summary>
        /// Renders the button.
        /// </summary>
        /// <param name="e">The paint arguments.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle bounds = this.ClientRectangle;

            using (Brush brush = new SolidBrush(this.BackColor))
            {
                e.Graphics.FillRectangle(brush, bounds);
            }

            // The icon cell is a square as wide as the client height, at the left edge. For
            // example, a 200x24 client gives a 24x24 square at (0,0), which moves to (176,0) when
            // RightToLeft is Yes.
            Rectangle imgBounds = new Rectangle(bounds.Location, new Size(bounds.Height, bounds.Height));
            switch (this.RightToLeft)
            {
                case RightToLeft.Yes:
                    imgBounds.Offset(bounds.Width - imgBounds.Width, 0);
                    break;
            }
            Rectangle iconBounds = imgBounds;
            // The icon is inset two pixels on each side, so that 24x24 square holds a 20x20 icon
            // at (2,2).
            iconBounds.Inflate(-2, -2);
            Image image = this.Focused ? (this.mState ? App.Properties.Resources.RoundArrowUpBlue : App.Properties.Resources.RoundArrowDownBlue) : (this.mState ? App.Properties.Resources.RoundArrowUp : App.Properties.Resources.RoundArrowDown);
            if (this.Enabled)
            {
                e.Graphics.DrawImage(image, iconBounds, new Rectangle(Point.Empty, image.Size), GraphicsUnit.Pixel);
            }
            else
            {
                // When disabled, the icon is first drawn into a bitmap the size of the square,
                // keeping the same two-pixel inset relative to the square. That bitmap is then
                // drawn greyed at the square's position against BackColor.
                using (Bitmap bitmap = new Bitmap(imgBounds.Width, imgBounds.Height))
                {
                    using (Graphics g = Graphics.FromImage(bitmap))
                    {
                        g.DrawImage(image, new Rectangle(iconBounds.X - imgBounds.X, iconBounds.Y - imgBounds.Y, iconBounds.Width, iconBounds.Height), new Rectangle(Point.Empty, image.Size), GraphicsUnit.Pixel);
                    }
                    ControlPaint.DrawImageDisabled(e.Graphics, bitmap, imgBounds.X, imgBounds.Y, this.BackColor); ;
                }
            }

            // Skip, if text is empty
            if (string.IsNullOrEmpty(this.Text))
            {
                return;
            }

            // The text gets the client width minus the icon square. With RightToLeft Yes it keeps
            // X 0 and loses the square's width on the right. Otherwise it starts after the square,
            // for example X 24 and width 176 for the 200-wide client, which relies on
            // ClientRectangle starting at 0.
            Rectangle textBounds = bounds;
            switch (this.RightToLeft)
            {
                case RightToLeft.Yes:
                    textBounds.Width -= imgBounds.Width;
                    break;

                default:
                    textBounds.X = imgBounds.Width;
                    textBounds.Width -= textBounds.X;
                    break;
            }

            // Disabled text is drawn in ControlPaint's greyed style against BackColor, with the
            // same flags and bounds.
            if (this.Enabled)
            {
                TextRenderer.DrawText(e.Graphics, this.Text, this.Font, textBounds, this.ForeColor, mFlags);
            }
            else
            {
                ControlPaint.DrawStringDisabled(e.Graphics, this.Text, this.Font, this.BackColor, textBounds, mFlags);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
        }

    }
}
