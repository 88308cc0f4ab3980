/*
 * Replaces a group box caption with a check box that turns the box's other child controls on and
 * off. Text and Checked go straight to the inner check box. When the check box changes, its
 * handler sets Enabled on every child except itself and then raises this control's CheckedChanged.
 * Controls added later take the current state in OnControlAdded.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;


namespace GardeVik
{
    public sealed class CheckGroupBox : GroupBox
    {
        private readonly CheckBox mCheckBox;

        public CheckGroupBox()
        {
            // The check box sits at (10, 0), over the caption area. Its text colour is the themed
            // group box text colour when visual styles are supported, and ControlText otherwise.
            mCheckBox = new CheckBox()
            {
                Location = new System.Drawing.Point(10, 0),
                AutoSize = true,
                Checked = true,
                CheckState = CheckState.Checked,
                UseVisualStyleBackColor = true,
                FlatStyle = FlatStyle.System,
                ForeColor = VisualStyleRenderer.IsSupported ? (new VisualStyleRenderer(VisualStyleElement.Button.GroupBox.Normal)).GetColor(ColorProperty.TextColor) : System.Drawing.SystemColors.ControlText,
            };

            this.Controls.Add(mCheckBox);

            mCheckBox.CheckedChanged += cb_CheckedChanged;
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            // This also runs for the inner check box when the constructor adds it. The box starts
            // checked, so it stays enabled. Controls added while the box is unchecked start out
            // disabled.
            e.Control.Enabled = this.Checked;
        }

        public override string Text
        {
            get { return mCheckBox.Text; }
            set { mCheckBox.Text = value; }
        }

        /// <summary>
        /// Occurs whenever the Checked property of the CheckGroupBox is changed.
        /// </summary>
        [Description("Occurs whenever the Checked property of the CheckGroupBox is changed.")]
        public event EventHandler CheckedChanged;

        /// <summary>
        /// Indicates whether the CheckGroupBox is checked or not. 
        /// (also toggles whether the child controls are enabled or not).
        /// </summary>
        [Description("Indicates whether the CheckGroupBox is checked or not.")]
        [Category("Appearance")]
        [DefaultValue(true)]
        public bool Checked
        {
            get { return mCheckBox.Checked; }
            set { mCheckBox.Checked = value; }
        }

        private void cb_CheckedChanged(object sender, EventArgs e)
        {
            foreach (Control c in Controls)
            {
                // The check box itself is skipped. If it were disabled on uncheck, the user could
                // never check it again.
                if (c != mCheckBox)
                    c.Enabled = mCheckBox.Checked;
            }
            // The sender passed on is the inner check box, not this control.
            CheckedChanged?.Invoke(sender, e);
        }
    }
}
