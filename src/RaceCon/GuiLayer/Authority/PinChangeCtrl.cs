/*
 * Groups three pin boxes, existing, new and retype, in one auto-sizing control. Plaintext is
 * applied to all three boxes, the value properties pass through to single boxes, and setError and
 * resetError act only on the existing-pin box. On validation a mismatch between new and retyped
 * values cancels it and marks both boxes, while a match clears their errors.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using App.Properties;
using GardeVik;

namespace RaceCon.GuiLayer.Authority
{
	#region Class PinChangeCtrl
	//=====================================================================
    #region Class PinChangeCtrl
    /// <summary>Defines a user control supporting 3 pin boxes.</summary>
	//=====================================================================
    public partial class PinChangeCtrl : UserControl, IMnemonicControl
    {	
        #region PinChangeCtrl Members
        #region Public Members
        public PinChangeCtrl()
		{
			this.InitializeComponent();
		}

        #region Properties

        /// <summary>
        /// The mnemonic label is always that of the existing-pin box; assigning one throws
        /// InvalidOperationException.
        /// </summary>
        public Label MnemonicControl
        {
            get { return pinExistingPin.MnemonicControl; }
            set { throw new InvalidOperationException("MnemonicControl is fix!"); }
        }

        [Browsable(true), Description("Show plaintext at PINs.")]
        public bool Plaintext
        {
            get 
            {
                // Reading only the existing box is enough because the setter writes the same value
                // to all three.
                return pinExistingPin.Plaintext;
            }
            set
            {
                pinExistingPin.Plaintext = value;
                pinNewPin.Plaintext = value;
                pinRetypedPin.Plaintext = value;
            }
        }

        [Browsable(true), Description("Get/Set new PIN.")]
        public string NewPinValue
        {
            get { return pinNewPin.PinValue; }
            set { pinNewPin.PinValue = value; }
        }

        [Browsable(true), Description("Get/Set PIN.")]
        public string ExistingPinValue
        {
            get { return pinExistingPin.PinValue; }
            set { pinExistingPin.PinValue = value;}
        }
        
        /// <summary>
        /// Hides only the existing-pin box; the new and retype boxes stay visible.
        /// </summary>
        [Browsable(true), Description("Show input control of existing PIN.")]
        public bool ExistingPinVisible
        {
            get { return pinExistingPin.Visible; }
            set { pinExistingPin.Visible = value; }
        }
        #endregion

        #region Functional Service Members
        /// <summary>
        /// Errors set here appear on the existing-pin box only, never on the new or retype boxes.
        /// </summary>
        public void setError(string errMessage)
        {
            pinExistingPin.setError(errMessage);
        }

        public void resetError()
        {
            pinExistingPin.resetError();
        }
        #endregion 
        #endregion

        #region Event Handler
        private void PinChangeCtrl_Validating(object sender, CancelEventArgs e)
        {
            // Ordinary string comparison, so "1234" and "1234 " mismatch while two empty values
            // pass; cancelling keeps focus inside the control until they match.
            if (this.pinNewPin.PinValue != pinRetypedPin.PinValue)
            {
                e.Cancel = true;
                pinNewPin.setError(App.Properties.Resources.strErrMsgMismatchOfPins);
                pinRetypedPin.setError(App.Properties.Resources.strErrMsgMismatchOfPins);
                return;
            }
            pinNewPin.resetError();
            pinRetypedPin.resetError();
        }
        #endregion
        #endregion
    }
    #endregion
	#endregion	
}
