using System;
using System.Windows.Forms;
using GardeVik;
using RaceCon.DeviceLayer;

namespace RaceCon.GuiLayer.Authority
{
    /// <summary>
    /// Asks for the PINs that unlock the protected sections (DAQ, CAL, PGM) of a device, either
    /// one PIN for all of them or one per section.
    /// </summary>
    public sealed class PinDlg : AuthortityBaseDlg
    {
        /// <summary>
        /// Input to the dialog, copied into the dialog when it is built.
        /// </summary>
        public struct sSettings
        {
            public ProtSections EnabledPasswords;   //!< The sections to unlock.
            public string DeviceName;               //!< Shown in the header.

            /// <summary>
            /// True when value holds any bit of flag, so a combined flag matches if any one of its
            /// sections is set.
            /// </summary>
            public static bool IsFlagActive(ProtSections value, ProtSections flag)
            {
                return (value & flag) > ProtSections.None;
            }

            public void SetDefaults()
            {
                EnabledPasswords = ProtSections.None;
                DeviceName = string.Empty;
            }
        }

        private readonly sSettings mDefaultSettings;
        private readonly CheckBox chkOnePassword;
        private readonly PinCtrl pinALL;
        private readonly PinCtrl pinDAQ;
        private readonly PinCtrl pinCAL;
        private readonly PinCtrl pinPGM;
        private readonly CheckBox chkPlaintext;
        private readonly CheckBox chkSavePins;

        public PinDlg(IDeviceController ethernetDevice, sSettings defaults) : base(ethernetDevice)
        {
            mDefaultSettings = defaults;

            Text = App.Properties.Resources.strUnlock;
            HeaderText = string.IsNullOrEmpty(defaults.DeviceName)
                ? App.Properties.Resources.strUnlock
                : App.Properties.Resources.strUnlock + " " + defaults.DeviceName;
            HeaderImage = App.Properties.Resources.Pin;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            var layout = new FlowLayoutPanel
            {
                FlowDirection = FlowDirection.TopDown, AutoSize = true, Dock = DockStyle.Fill,
                Padding = new Padding(12), WrapContents = false
            };
            chkOnePassword = new CheckBox { Name = "chkOnePassword", Text = "One PIN for all sections", AutoSize = true };
            pinALL = new PinCtrl { Name = "pinALL", PinName = "PIN" };
            pinDAQ = new PinCtrl { Name = "pinDAQ", PinName = "PIN DAQ" };
            pinCAL = new PinCtrl { Name = "pinCAL", PinName = "PIN CAL" };
            pinPGM = new PinCtrl { Name = "pinPGM", PinName = "PIN PGM" };
            chkPlaintext = new CheckBox { Name = "chkPlaintext", Text = "Show PIN", AutoSize = true };
            chkSavePins = new CheckBox { Name = "chkSavePins", Text = "Save PINs", AutoSize = true };
            // Switching modes swaps which PIN boxes are visible; the values typed so far are kept.
            chkOnePassword.CheckedChanged += (s, e) => showPinBoxes();
            // Sets all four boxes at once, hidden ones too, so switching modes keeps the chosen
            // display.
            chkPlaintext.CheckedChanged += (s, e) =>
                pinALL.Plaintext = pinDAQ.Plaintext = pinCAL.Plaintext = pinPGM.Plaintext = chkPlaintext.Checked;
            layout.Controls.AddRange(new Control[] { chkOnePassword, pinALL, pinDAQ, pinCAL, pinPGM, chkPlaintext, chkSavePins });
            Controls.Add(layout);
            // Docked controls are laid out in reverse z-order, so bringing the fill panel to the
            // front lets it take only the room left by the header and button areas.
            layout.BringToFront();

            ButtonClicked += PinDlg_ButtonClicked;
        }

        public bool UsingOnePassword { get; private set; }

        public string PasswordAll { get; private set; } = string.Empty;

        public string PasswordDAQ { get; private set; } = string.Empty;

        public string PasswordCAL { get; private set; } = string.Empty;

        public string PasswordPGM { get; private set; } = string.Empty;

        public bool SavePins { get; private set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Sections not requested stay disabled, and disabled boxes are never required.
            pinDAQ.Enabled = sSettings.IsFlagActive(mDefaultSettings.EnabledPasswords, ProtSections.DAQ);
            pinCAL.Enabled = sSettings.IsFlagActive(mDefaultSettings.EnabledPasswords, ProtSections.CAL);
            pinPGM.Enabled = sSettings.IsFlagActive(mDefaultSettings.EnabledPasswords, ProtSections.PGM);
            // The dialog always opens in one-PIN mode. showPinBoxes is also called directly, so
            // visibility is right even if Checked did not change.
            chkOnePassword.Checked = true;
            showPinBoxes();
        }

        private void showPinBoxes()
        {
            pinALL.Visible = chkOnePassword.Checked;
            pinDAQ.Visible = pinCAL.Visible = pinPGM.Visible = !chkOnePassword.Checked;
        }

        /// <summary>
        /// In one-PIN mode the common PIN is needed; otherwise a PIN for each section to unlock.
        /// </summary>
        private bool hasMinimallyData()
        {
            var ok = true;
            // pinALL is never disabled, so one-PIN mode always needs it, whatever sections were
            // requested.
            foreach (var pin in chkOnePassword.Checked ? new[] { pinALL } : new[] { pinDAQ, pinCAL, pinPGM })
            {
                // Every box is checked rather than stopping at the first empty one, so all missing
                // PINs are marked at once.
                if (pin.Enabled && pin.PinValue == string.Empty)
                {
                    pin.setError("No Key/Pin was entered!");
                    ok = false;
                }
                else
                {
                    pin.resetError();
                }
            }
            return ok;
        }

        private void PinDlg_ButtonClicked(object sender, EventArgs e)
        {
            if ((ButtonsType)(sender as Button).Tag != ButtonsType.Ok)
                return;

            if (hasMinimallyData())
            {
                // All four values are copied whatever the mode; callers pick by UsingOnePassword.
                UsingOnePassword = chkOnePassword.Checked;
                PasswordAll = pinALL.PinValue;
                PasswordDAQ = pinDAQ.PinValue;
                PasswordCAL = pinCAL.PinValue;
                PasswordPGM = pinPGM.PinValue;
                SavePins = chkSavePins.Checked;
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                // None keeps the modal dialog open so the marked boxes can be filled.
                DialogResult = DialogResult.None;
            }
        }
    }
}
