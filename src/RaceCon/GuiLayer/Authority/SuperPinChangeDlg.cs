using System;
using System.Windows.Forms;
using GardeVik;

namespace RaceCon.GuiLayer.Authority
{
    /// <summary>
    /// Asks for a new master PIN (SuperPIN), and for the existing one when the device has one.
    /// </summary>
    public sealed class SuperPinChangeDlg : AuthortityBaseDlg
    {
        public struct sSettings
        {
            public bool ShowInputPasswordOld;   //!< The device already holds a SuperPIN.
            public bool IncorrectPasswordOld;   //!< The last old SuperPIN was refused.

            public void SetDefaults()
            {
                ShowInputPasswordOld = false;
                IncorrectPasswordOld = false;
            }
        }

        private readonly sSettings mDefaultSettings;
        private readonly PinChangeCtrl pinSuperPin;
        private readonly CheckBox chkPlaintext;

        public SuperPinChangeDlg(sSettings defaults)
        {
            mDefaultSettings = defaults;

            Text = App.Properties.Resources.strSuperPin;
            HeaderText = App.Properties.Resources.strSuperPin;
            HeaderImage = App.Properties.Resources.SuperpinChange;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            var layout = new FlowLayoutPanel
            {
                FlowDirection = FlowDirection.TopDown, AutoSize = true, Dock = DockStyle.Fill,
                Padding = new Padding(12), WrapContents = false
            };
            // One control holds the existing PIN, the new PIN and its retyped copy.
            pinSuperPin = new PinChangeCtrl { Name = "pinSuperPin" };
            chkPlaintext = new CheckBox { Name = "chkPlaintext", Text = "Show PIN", AutoSize = true };
            chkPlaintext.CheckedChanged += (s, e) => pinSuperPin.Plaintext = chkPlaintext.Checked;
            layout.Controls.Add(pinSuperPin);
            layout.Controls.Add(chkPlaintext);
            Controls.Add(layout);
            layout.BringToFront();

            ButtonClicked += SuperPinChangeDlg_ButtonClicked;
        }

        public string PasswordSuperPinOld { get; private set; } = string.Empty;

        public string PasswordSuperPinNew { get; private set; } = string.Empty;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The existing-PIN box is shown only when the device already holds a SuperPIN.
            pinSuperPin.ExistingPinVisible = mDefaultSettings.ShowInputPasswordOld;
            // Shows a refusal from the previous attempt; the next successful check clears it
            // through resetError.
            if (mDefaultSettings.IncorrectPasswordOld)
            {
                pinSuperPin.setError(App.Properties.Resources.strErrMsgIncorrectPassword);
            }
        }

        /// <summary>
        /// A new SuperPIN is needed, and the old one when the device already holds one.
        /// </summary>
        private bool hasMinimallyData()
        {
            // The old PIN is only required when its box is shown.
            if (pinSuperPin.NewPinValue == string.Empty ||
                (mDefaultSettings.ShowInputPasswordOld && pinSuperPin.ExistingPinValue == string.Empty))
            {
                pinSuperPin.setError("No SuperPIN was entered!");
                return false;
            }
            pinSuperPin.resetError();
            return true;
        }

        private void SuperPinChangeDlg_ButtonClicked(object sender, EventArgs e)
        {
            if ((ButtonsType)(sender as Button).Tag != ButtonsType.Ok)
                return;

            // The new PIN and its retyped copy must match; PinChangeCtrl refuses to validate
            // otherwise.
            if (hasMinimallyData() && ValidateChildren())
            {
                // When the old PIN was not asked for, an empty string is returned even if the
                // hidden box holds text.
                PasswordSuperPinOld = mDefaultSettings.ShowInputPasswordOld ? pinSuperPin.ExistingPinValue : string.Empty;
                PasswordSuperPinNew = pinSuperPin.NewPinValue;
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                // None keeps the dialog open for another attempt.
                DialogResult = DialogResult.None;
            }
        }
    }
}
