/*
 * Collects one key for unlocking a single feature over the device controller handed to the base
 * dialog. The caller passes settings naming the feature and saying whether an earlier key was
 * rejected, and OnLoad shows both. When OK is clicked, the entered key must be non-empty; it is
 * then copied to Key and the dialog closes with DialogResult.OK. Read Key only after the dialog
 * returns OK, since it stays empty otherwise.
 */
using System;
using System.Windows.Forms;
using GardeVik;

namespace RaceCon.GuiLayer.Authority
{
    #region Class FeatureUnlockDlg
    //=====================================================================
    #region Class FeatureUnlockDlg
    /// <summary>
    /// This dialog is used to unlock one single feature at PRI_K04 stand alone device by the use of
    /// the ethernet interface.
    /// </summary>
    //=====================================================================
    public partial class FeatureUnlockDlg : AuthortityBaseDlg
    {
        #region Structures
        /// <summary>
        /// Passed by value, so the dialog keeps its own copy and later changes by the caller have
        /// no effect; SetDefaults gives no error and an empty caption.
        /// </summary>
        public struct sSettings
        {
            /// <summary>
            /// When true, the dialog opens already showing the incorrect-password message under the
            /// key box.
            /// </summary>
            public bool IncorrectKey;
            public string FeatureName; 
            #region Public Methods
            public void SetDefaults()
            {
                IncorrectKey = false;
                FeatureName = string.Empty;
            }
            #endregion
        }
        #endregion

        #region Members
        /// <summary>
        /// Set once in the constructor and read only in OnLoad.
        /// </summary>
        private sSettings mDefaultSettings; 
        /// <summary>
        /// Stays empty unless OK is clicked with a non-empty key.
        /// </summary>
        private string mKey = string.Empty;
        #endregion

        #region Constructors
        public FeatureUnlockDlg(RaceCon.DeviceLayer.IDeviceController ethernetDevice, sSettings defaults) : base(ethernetDevice)
        {
            InitializeComponent();
            mDefaultSettings = defaults;
        } 
        #endregion

        #region AuthortityBaseDlg Members
        protected override void OnLoad(EventArgs e)
        {
            // Performs necessary actions if required
            base.OnLoad(e);

            if (mDefaultSettings.IncorrectKey == true)
            {
                pinFeature.setError(App.Properties.Resources.strErrMsgIncorrectPassword);
            }

            // This replaces the designer placeholder caption, so an empty FeatureName leaves the
            // group box untitled.
            gbxLayerFeature.Text = mDefaultSettings.FeatureName;
        }
        #endregion

        #region Function Service Members
        /// <summary>
        /// An empty key shows a message and returns false, while a non-empty one clears any earlier
        /// error, including the incorrect-key message set in OnLoad.
        /// </summary>
        private bool hasMinimallyData()
        {
            if (this.pinFeature.PinValue == String.Empty)
            {
                pinFeature.setError("No Key/Pin was entered!");
                return false;
            }

            pinFeature.setError(String.Empty);
            return true;
        }
        #endregion 
        #region Properties
        public string Key
        {
            get { return mKey; }
            set { mKey = value; }
        }
        #endregion

        #region Event Handler
        private void FeatureUnlockDlg_ButtonClicked(object sender, EventArgs e)
        {
            // The clicked button's Tag is expected to hold its ButtonsType; other buttons fall
            // through and nothing happens here.
            DialogForm.ButtonsType eBType = (DialogForm.ButtonsType)(sender as Button).Tag;

            if (eBType == DialogForm.ButtonsType.Ok)
            {
                if (hasMinimallyData() == true)
                {
                    Key = this.pinFeature.PinValue;
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
                else
                {
                    // Setting DialogResult to None keeps the modal dialog open so the user can
                    // type a key.
                    this.DialogResult = DialogResult.None;
                }
            }
        }
        #endregion
    }
    #endregion 
    #endregion
}
