using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace GardeVik
{
    /// <summary>
    /// Button with user drawn drop down arrow.
    /// </summary>
    public sealed class DropDownButton : Button
    {
        private bool mDialog; // Indicates dialog button instead of drop down arrow.
        private bool mPushed; // Pressed state.

        /// <summary>
        /// Initializes an instance.
        /// </summary>
        public DropDownButton()
        {
            this.TabStop = false; // Don't allow the button to get controll with TAB.
        }

        /// <summary>
        /// Handles mouse button down event.
        /// </summary>
        /// <param name="arg">The mouse event arguments.</param>
        protected override void OnMouseDown(MouseEventArgs arg)
        {
            base.OnMouseDown(arg);
            if (arg.Button == MouseButtons.Left)
            {
                // Only the left button sets mPushed, and mPushed selects the pressed theme part in
                // OnPaint.
                this.mPushed = true;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Handles mouse button up event.
        /// </summary>
        /// <param name="arg">The mouse event arguments.</param>
        protected override void OnMouseUp(MouseEventArgs arg)
        {
            base.OnMouseUp(arg);
            if (arg.Button == MouseButtons.Left)
            {
                this.mPushed = false;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Paints the control.
        /// </summary>
        /// <param name="pe">The paint event arguments.</param>
        protected override void OnPaint(PaintEventArgs pe)
        {
            Graphics graph = pe.Graphics;
            // Get the ClientSize
            Rectangle rectClient = this.ClientRectangle;
            // The background is drawn one pixel past the top, right and bottom client edges. For
            // example, a 17x21 client becomes (0, -1, 18, 23), and the part outside the client
            // area is clipped.
            rectClient.Y -= 1;
            rectClient.Width += 1;
            rectClient.Height += 2;

            if (this.mDialog)
            {
                if (VisualStyleRenderer.IsSupported)
                {
                    var vsr = new VisualStyleRenderer(this.mPushed ? VisualStyleElement.Button.PushButton.Pressed : this.Enabled ? VisualStyleElement.Button.PushButton.Normal : VisualStyleElement.Button.PushButton.Disabled);
                    vsr.DrawBackground(graph, rectClient);
                    // Text uses the unadjusted client rectangle, not the enlarged background
                    // rectangle.
                    vsr.DrawText(graph, this.ClientRectangle, this.Text);
                }
                else
                {
                    // Without visual styles, dialog mode falls back to the normal Button painting,
                    // including Text.
                    base.OnPaint(pe); // Draw baseclass button.
                }
            }
            else
            {
                // Draw a combobox dropdownbutton - simple using Windows XP styleengine.
                if (VisualStyleRenderer.IsSupported)
                {
                    var vsr = new VisualStyleRenderer(this.mPushed ? VisualStyleElement.ComboBox.DropDownButton.Pressed : this.Enabled ? VisualStyleElement.ComboBox.DropDownButton.Normal : VisualStyleElement.ComboBox.DropDownButton.Disabled);
                    vsr.DrawBackground(graph, rectClient);
                }
                else
                {
                    // Draw a standard dropdownbutton.
                    ControlPaint.DrawComboButton(pe.Graphics, this.ClientRectangle, this.Enabled ? this.mPushed ? ButtonState.Pushed : ButtonState.Normal : ButtonState.Inactive);
                }
            }
        }

        /// <summary>
        /// Every assignment repaints, even when the value is unchanged.
        /// </summary>
        public bool IsDialog
        {
            get
            {
                return this.mDialog;
            }

            set
            {
                this.mDialog = value;
                // Dialog mode shows the str3Dots resource string. Drop-down mode clears Text so
                // only the arrow part is drawn.
                this.Text = this.mDialog ? App.Properties.Resources.str3Dots : null;
                this.Invalidate();
            }
        }
    }
}
