/*
 * Collects a SuperPIN plus either one shared PIN or separate DAQ, CAL and PGM PINs for protecting
 * ECU sections. The caller passes sSettings to the constructor, and OnLoad enables only the fields
 * whose resource flags are set. Pressing Yes checks the SuperPIN, copies every entered value into
 * private fields and closes with OK; the caller then reads those values through the read-only
 * getters. Whenever the content table resizes, the dialog height is trimmed to keep a fixed gap
 * above the footer.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GardeVik;
using RaceCon.DeviceLayer;

namespace RaceCon.GuiLayer.Authority
{
    public partial class PinChangeDlg : AuthortityBaseDlg
    {
        
        private string mPasswordAll = string.Empty; //!< Uniform password for DAQ, CAL and PGM.
        private string mPasswordDAQ = string.Empty; //!< Measurement password.
        private string mPasswordCAL = string.Empty; //!< Calibration password.
        private string mPasswordPGM = string.Empty; //!< Flash password.
        private string mPasswordSuperPin = string.Empty; //!< Superpassword.

        /// <summary>
        /// Stored by the constructor and read only in OnLoad to decide which fields are enabled and
        /// which PIN mode is shown first.
        /// </summary>
        private sSettings mDefaultSettings;

        private bool mUsingOnePassword = false; 
        private bool mSavePins = false;

        /// <summary>
        /// Gap in pixels that adjustDlg keeps between the bottom of the content table and the top
        /// of the footer.
        /// </summary>
        readonly int mDistance = 22;

        public struct sSettings
        {
            public PEPResource EnabledPasswords; //!< Password/PIN for specific section:measurement, calibration and flash.
            public bool IncorrectSuperPinPassword; //!< Flag for incorrect SUPER pass.
            public bool UsingOnePassword; //!< Using one password for all sections

            /// <summary>
            /// True when value and flag share at least one bit, so a flag that combines several
            /// resources matches if any one of them is set.
            /// </summary>
            public static bool IsFlagActive(PEPResource value, PEPResource flag)
            {
                // bitwise “AND” operator
                return (value & flag) > 0;
            }

            /// <summary>
            /// Resets to no section enabled, no SuperPIN error and one-password mode.
            /// </summary>
            public void SetDefaults()
            {
                EnabledPasswords = PEPResource.None;
                IncorrectSuperPinPassword = false;
                UsingOnePassword = true;
            }
        }

        #region Getters

        /// <summary>
        /// The password getters return empty strings until Yes passes validation.
        /// </summary>
        public string PasswordAll => mPasswordAll;
				
        public string PasswordDAQ => mPasswordDAQ;
			
        public string PasswordCAL => mPasswordCAL;

        public string PasswordPGM => mPasswordPGM;

        public string PasswordSuperPin => mPasswordSuperPin;

        public bool UsingOnePassword => mUsingOnePassword;

        public bool SavePins => mSavePins;

        #endregion


        public PinChangeDlg(IDeviceController ethernetDevice, sSettings defaults) : base(ethernetDevice)
        {
            InitializeComponent();

            // set header icon
            base.HeaderImage = global::App.Properties.Resources.PinChange;
            
            mDefaultSettings = defaults;
        }

        private void adjustDlg()
        {
            // Example: footer top 700 and table bottom 653 give a gap of 47 and a shift of 25, so
            // the height drops by 25 and pnlBottom moves up 25, leaving the gap at 22; a negative
            // shift grows the dialog instead.
            var submitPanelHeight = this.PnlFooterBounds.Top - tlpLayerContent.Bottom;
            var shiftPanel = submitPanelHeight - mDistance;

            if (shiftPanel != 0)
            {
                this.ClientSize = new Size(ClientSize.Width, ClientSize.Height - shiftPanel);

                // Searches child controls recursively by name; if nothing is found, only the
                // client size changes.
                var mElementsGroupBox = Controls.Find("pnlBottom", true);
                if (mElementsGroupBox.Length > 0)
                {
                    mElementsGroupBox[0].Location = new Point(mElementsGroupBox[0].Location.X, (mElementsGroupBox[0].Location.Y - shiftPanel));
                }
            }
        }

        private bool hasMinimallyData()
        {
            // A SuperPIN is required only while its field is enabled; an empty value passes when
            // the field is disabled.
            if (pinSuperPin.Enabled == true && pinSuperPin.PinValue == string.Empty)
            {
                pinSuperPin.setError("No SuperPIN was entered!");
                return false;
            }
            
            //deleting all error messages
            pinSuperPin.setError(string.Empty);
            return true;
        }

        #region Event Handlers and Overrides

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (mDefaultSettings.IncorrectSuperPinPassword == true)
            {
                //messed up Super Pass
                pinSuperPin.setError(App.Properties.Resources.strErrMsgIncorrectPassword); //display error for the superpin - just another ui
            }

            pinDAQ.Enabled = sSettings.IsFlagActive(mDefaultSettings.EnabledPasswords, PEPResource.DAQ);
            pinCAL.Enabled = sSettings.IsFlagActive(mDefaultSettings.EnabledPasswords, PEPResource.CAL);
            pinPGM.Enabled = sSettings.IsFlagActive(mDefaultSettings.EnabledPasswords, PEPResource.PGM);

            // The assignment inside the expression both enables the SuperPIN field and hides the
            // "Not activated" hint, which stays visible only when the SuperPIN flag is absent.
            lblHintUnprotected.Visible = !(pinSuperPin.Enabled = sSettings.IsFlagActive(mDefaultSettings.EnabledPasswords, PEPResource.SuperPin));
            
            // The shared PIN can be edited only when all three section flags are set.
            pinALL.Enabled = (sSettings.IsFlagActive(mDefaultSettings.EnabledPasswords, PEPResource.DAQ) &&
                              sSettings.IsFlagActive(mDefaultSettings.EnabledPasswords, PEPResource.CAL) &&
                              sSettings.IsFlagActive(mDefaultSettings.EnabledPasswords, PEPResource.PGM)) ;

            chkOnePassword.Checked = mDefaultSettings.UsingOnePassword;
        }

        /// <summary>
        /// Both panels sit at the same spot inside pnlLayerPins, so exactly one of them is shown at
        /// a time.
        /// </summary>
        private void chkOnePassword_CheckedChanged(object sender, EventArgs e)
        {
            if (chkOnePassword.Checked)
            {
                pnlLayerOnePin.Visible = true;
                pnlLayerAllPins.Visible = false;
            }
            else
            {
                pnlLayerOnePin.Visible = false;
                pnlLayerAllPins.Visible = true;
            }
        }

        private void chkPlaintext_CheckedChanged(object sender, EventArgs e)
        {
            pinDAQ.Plaintext = pinCAL.Plaintext = pinPGM.Plaintext = pinALL.Plaintext = pinSuperPin.Plaintext = chkPlaintext.Checked;
        }

        private void PinChangeDlg_ButtonClicked(object sender, EventArgs e)
        {
            // Only the Yes button is handled here; clicks on any other button fall through
            // untouched.
            if ((DialogForm.ButtonsType)(sender as Button).Tag == ButtonsType.Yes)
            {                
                if (hasMinimallyData())
                {
                    // All five values are copied whatever the mode; the caller uses
                    // UsingOnePassword to pick between the shared PIN and the per-section PINs.
                    mPasswordAll = pinALL.NewPinValue;
                    mPasswordCAL = pinCAL.NewPinValue;
                    mPasswordDAQ = pinDAQ.NewPinValue;
                    mPasswordPGM = pinPGM.NewPinValue;
                    mPasswordSuperPin = pinSuperPin.PinValue;
                    mUsingOnePassword = chkOnePassword.Checked;

                    DialogResult = DialogResult.OK;

                    this.Close();
                }
                else
                {
                    // Resetting DialogResult to None keeps the dialog open so the SuperPIN error
                    // can be corrected.
                    this.DialogResult = DialogResult.None;
                }
            }

        }
        
        private void chkSavePins_CheckedChanged(object sender, EventArgs e)
        {
            // Unlike the passwords, this value updates immediately and keeps its last state even
            // if the dialog is cancelled.
            mSavePins = chkSavePins.Checked;
        }

        private void tlpLayerContent_SizeChanged(object sender, EventArgs e)
        {
            adjustDlg();
        }

        #endregion
    }
}
