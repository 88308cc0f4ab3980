/*
 * Modal dialog that collects a one-time key and the set of PIN resets to request, starting from
 * the sSettings supplied by the caller. OnLoad shows the hash, marks a previously rejected key,
 * and enables each reset checkbox only when its PEPResource flag is set in EnabledReset; when none
 * is set, the master checkbox and the details panel are disabled. The master checkbox and the four
 * detail checkboxes keep each other in step. On OK the entered values are copied into fields that
 * are exposed through read-only properties, but only if a key was entered. adjustDlg refits the
 * form height whenever the key group box changes size.
 */
using System.Windows.Forms;

namespace RaceCon.GuiLayer.Authority
{
    public sealed partial class EmergencyUnlockDlg : AuthortityBaseDlg
    {
        public struct sSettings
        {
            public RaceCon.DeviceLayer.PEPResource EnabledReset;
            public string Hash;
            public bool IncorrectOneTimeKey;

            /// <summary>
            /// True when value &amp; flag compares above None, so a flag contained in value counts
            /// as active and an absent one does not.
            /// </summary>
            public static bool IsFlagActive(RaceCon.DeviceLayer.PEPResource value, RaceCon.DeviceLayer.PEPResource flag)
            {
                return (value & flag) > RaceCon.DeviceLayer.PEPResource.None;
            }

            public void SetDefaults()
            {
                EnabledReset = RaceCon.DeviceLayer.PEPResource.None;
                Hash = string.Empty;
                IncorrectOneTimeKey = false;
            }
        }

        /// <summary>
        /// Kept from the constructor and read only in OnLoad.
        /// </summary>
        private sSettings mDefaultSettings;
        /// <summary>
        /// These result fields keep their initial values (empty key, false) unless OK is accepted
        /// with a key entered.
        /// </summary>
        private string mOneTimeKey = string.Empty;
        private bool mResetDAQ;
        private bool mResetCAL;
        private bool mResetPGM;
        private bool mResetSP;

        /// <summary>
        /// Target gap in pixels between the bottom of the key group box and the top of the footer.
        /// </summary>
        private readonly int mDistance = 26;

        public EmergencyUnlockDlg(RaceCon.DeviceLayer.IDeviceController ethernetDevice, sSettings defaults)
            : base(ethernetDevice)
        {
            InitializeComponent();

            HeaderImage = App.Properties.Resources.EmergencyUnlock16;

            mDefaultSettings = defaults;
        }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);

            // Set when the caller reports that the previously entered key was rejected.
            if (mDefaultSettings.IncorrectOneTimeKey)
            {
                pinOneTimeKey.setError(App.Properties.Resources.strErrMsgIncorrectPassword);
            }

            chkResetPinDAQ.Enabled = sSettings.IsFlagActive(mDefaultSettings.EnabledReset, RaceCon.DeviceLayer.PEPResource.DAQ);
            chkResetPinCAL.Enabled = sSettings.IsFlagActive(mDefaultSettings.EnabledReset, RaceCon.DeviceLayer.PEPResource.CAL);
            chkResetPinPGM.Enabled = sSettings.IsFlagActive(mDefaultSettings.EnabledReset, RaceCon.DeviceLayer.PEPResource.PGM);
            chkResetSP.Enabled = sSettings.IsFlagActive(mDefaultSettings.EnabledReset, RaceCon.DeviceLayer.PEPResource.SuperPin);

            if (!sSettings.IsFlagActive(mDefaultSettings.EnabledReset, RaceCon.DeviceLayer.PEPResource.DAQ) &&
                !sSettings.IsFlagActive(mDefaultSettings.EnabledReset, RaceCon.DeviceLayer.PEPResource.CAL) &&
                !sSettings.IsFlagActive(mDefaultSettings.EnabledReset, RaceCon.DeviceLayer.PEPResource.PGM) &&
                !sSettings.IsFlagActive(mDefaultSettings.EnabledReset, RaceCon.DeviceLayer.PEPResource.SuperPin))
            {
                // With no reset allowed, both the master checkbox and the details panel are
                // disabled.
                chkResetPinSuperPin.Enabled = pnlDetails.Enabled = false;
            }

            lblHash.Text = mDefaultSettings.Hash;
        }

        public string OneTimeKey
        {
            get { return mOneTimeKey; }
        }

        public bool ResetDAQ
        {
            get { return mResetDAQ; }
        }

        public bool ResetCAL
        {
            get { return mResetCAL; }
        }

        public bool ResetPGM
        {
            get { return mResetPGM; }
        }

        public bool ResetSuperPin
        {
            get { return mResetSP; }
        }

        private bool hasMinimallyData()
        {
            // An empty key shows an error on the key control and keeps the dialog open; a
            // non-empty key clears any earlier error, including the one set in OnLoad.
            if (pinOneTimeKey.PinValue == string.Empty)
            {
                pinOneTimeKey.setError("No Key/Pin was entered!");
                return false;
            }
            pinOneTimeKey.setError(string.Empty);

            return true;
        }

        private void adjustDlg()
        {
            var offset = PnlFooterBounds.Top - gbxLayerOneTimeKey.Bottom;
            var delta = offset - mDistance;
            if (delta != 0)
            {
                // For example, a footer top of 420 and a group bottom of 380 give an offset of 40
                // and a delta of 14, so the form shrinks by 14 and pnlBottom moves up by 14; a
                // negative delta grows the form instead.
                ClientSize = new System.Drawing.Size(ClientSize.Width, ClientSize.Height - delta);
                // The search is recursive; if no pnlBottom is found, only the height changes.
                var panelControl = Controls.Find("pnlBottom", true);
                if (panelControl.Length != 0)
                {
                    panelControl[0].Location = new System.Drawing.Point(panelControl[0].Location.X, panelControl[0].Location.Y - delta);
                }
            }
        }

        private void chkResetPinSuperPin_CheckedChanged(object sender, System.EventArgs e)
        {
            // Only enabled boxes are changed, so disabled ones keep their state; Indeterminate
            // matches neither branch and changes nothing.
            if (chkResetPinSuperPin.CheckState == CheckState.Checked)
            {
                if (chkResetPinDAQ.Enabled) chkResetPinDAQ.Checked = true;
                if (chkResetPinCAL.Enabled) chkResetPinCAL.Checked = true;
                if (chkResetPinPGM.Enabled) chkResetPinPGM.Checked = true;
                if (chkResetSP.Enabled) chkResetSP.Checked = true;
            }

            if (chkResetPinSuperPin.CheckState == CheckState.Unchecked)
            {
                if (chkResetPinDAQ.Enabled) chkResetPinDAQ.Checked = false;
                if (chkResetPinCAL.Enabled) chkResetPinCAL.Checked = false;
                if (chkResetPinPGM.Enabled) chkResetPinPGM.Checked = false;
                if (chkResetSP.Enabled) chkResetSP.Checked = false;
            }
        }

        private void chkResetPin_CheckedChanged(object sender, System.EventArgs e)
        {
            // Counts the enabled boxes and adds up their CheckState values (Unchecked is 0,
            // Checked is 1). With DAQ and CAL enabled and only DAQ checked, the count is 2 and the
            // sum is 1, so the master checkbox becomes Indeterminate; with no box enabled, the sum
            // is 0 and it becomes Unchecked.
            int checkedItems = 0;
            int sumOfCheckStates = 0;

            if (chkResetPinDAQ.Enabled)
            {
                checkedItems += 1;
                sumOfCheckStates += (int)chkResetPinDAQ.CheckState;
            }

            if (chkResetPinCAL.Enabled)
            {
                checkedItems += 1;
                sumOfCheckStates += (int)chkResetPinCAL.CheckState;
            }

            if (chkResetPinPGM.Enabled)
            {
                checkedItems += 1;
                sumOfCheckStates += (int)chkResetPinPGM.CheckState;
            }

            if (chkResetSP.Enabled)
            {
                checkedItems += 1;
                sumOfCheckStates += (int)chkResetSP.CheckState;
            }

            if (sumOfCheckStates == 0)
            {
                chkResetPinSuperPin.CheckState = CheckState.Unchecked;
            }
            else if (sumOfCheckStates == checkedItems)
            {
                chkResetPinSuperPin.CheckState = CheckState.Checked;
            }
            else
            {
                chkResetPinSuperPin.CheckState = CheckState.Indeterminate;
            }
        }

        private void chcLayerDetails_Expanded()
        {
            pnlLayerDetails.Visible = true;
        }

        private void EmergencyUnlockDlg_ButtonClicked(object sender, System.EventArgs e)
        {
            // The button's Tag holds its ButtonsType; any button other than Ok is not handled
            // here.
            var result = (GardeVik.DialogForm.ButtonsType)(sender as Button).Tag;
            if (result == GardeVik.DialogForm.ButtonsType.Ok)
            {
                if (hasMinimallyData())
                {
                    mOneTimeKey = pinOneTimeKey.PinValue;
                    mResetCAL = chkResetPinCAL.Checked;
                    mResetDAQ = chkResetPinDAQ.Checked;
                    mResetPGM = chkResetPinPGM.Checked;
                    mResetSP = chkResetSP.Checked;

                    DialogResult = DialogResult.OK;
                    Close();
                }
                else
                {
                    // None keeps the form open so the user can enter a key.
                    DialogResult = DialogResult.None;
                }
            }
        }

        private void btnCopyToClipboard_Click(object sender, System.EventArgs e)
        {
            if (string.IsNullOrEmpty(lblHash.Text))
                return;

            GardeVik.SafeClipboard.SetText(lblHash.Text);
        }

        private void gbxLayerOneTimeKey_SizeChanged(object sender, System.EventArgs e)
        {
            // The key group box auto-sizes to its contents, so any change in its size shifts the
            // footer gap that adjustDlg restores.
            adjustDlg();
        }
    }
}
