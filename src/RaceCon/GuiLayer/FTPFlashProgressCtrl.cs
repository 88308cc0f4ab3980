/*
 * Shows a running flash job as a five-step checklist with a progress bar, updated through
 * FlashEvent callbacks. Each StatusId value is used as an index into the static tables for label
 * text, cancel permission and progress range, and as the row of the layout grid, where the
 * designer puts an icon in column 0 and a label in column 1. FlashEvent moves onto the UI thread,
 * records the status, redraws the checklist, maps the step's own percentage onto the overall bar
 * and returns any cancel request made through cancelFlash.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GardeVik;
using static RaceCon.DeviceLayer.FlashEcu.FlashFTPFirmware;
using StatusId = RaceCon.DeviceLayer.FlashEcu.FlashFTPFirmware.StatusId;

namespace RaceCon.GuiLayer {
    /// <summary>
    /// This user control displays the current state of a running Flash operation
    /// </summary>
    internal partial class FTPFlashProgressCtrl : UserControl {
        /// <summary>
        /// Label prefixes, one per status row; Reset appends the device name to each.
        /// </summary>
        private static readonly string[] mLabelText = {
            "Loading config for", "Connecting to",
            "Downloading content to", "Flashing controllers on", "Cleanup files on"
        };

        /// <summary>
        /// Per status, whether cancelling is allowed; CanCancel reads the entry for the current
        /// status.
        /// </summary>
        private static readonly bool[] mCancelEnable = {
            true, // LoadingConfig
            true, // Connect
            true, // DownloadContent
            false, // Flash
            false // CleanupFtp
        };

        /// <summary>
        /// Start percentage of each step on the overall bar. Entry n+1 is where step n ends, so
        /// this table has one more entry than the other tables.
        /// </summary>
        private static readonly int[] mProgStepPos = {
            0, //                  LoadingConfig               0%
            5, //                  Connect                     5%
            10, //                 DownloadContent             10%
            50, //                 Flash                       50%
            90, //                 CleanupFtp                  90%
            100 //                 finished                    100%
        };

        private readonly DialogForm mDlg;
        private Font mBoldFont;
        private StatusId mLastStatus;
        /// <summary>
        /// Handed back to the flash code on every event through e.CancelWanted; cleared by Reset.
        /// </summary>
        private bool mCancelWanted;

        /// <summary>
        /// Creates a new instance of this class
        /// </summary>
        /// <param name="dlg">Dialog hosting this control</param>
        /// <param name="deviceName">Name of the device being flashed</param>
        internal FTPFlashProgressCtrl ( DialogForm dlg, string deviceName ) {
            InitializeComponent();

            mDlg = dlg;
            // Highlights the current step's label; this control owns it and frees it in Dispose.
            mBoldFont = new Font ( Font, FontStyle.Bold );
            Reset ( deviceName );
        }

        /// <summary>
        /// Gets whether the flash task is currently allowed to be cancelled
        /// </summary>
        internal bool CanCancel =>
            mLastStatus < StatusId.FINISHED && mCancelEnable[( int ) mLastStatus];

        public void FlashEvent ( object sender, FlashEventArgs e ) {
            // Events that arrive while the control is not hosted in a form are ignored.
            if ( ParentForm == null ) {
                return;
            }

            if ( InvokeRequired ) {
                // Invoke blocks until the handler has run on the UI thread, so e.CancelWanted is
                // already set when the sender's raise call returns.
                Invoke ( new EventHandler<FlashEventArgs> ( FlashEvent ), sender, e );
                return;
            }

            if ( e.UpdateStatus ) {
                mLastStatus = e.Status;
                updateLabels();
            }

            if ( e.UpdateProgress ) {
                updateProgress ( e.Progress );
            }

            e.CancelWanted = mCancelWanted;

            if ( e.Error ) {
                OnError ( e.ErrorTitle, e.ErrorMessage, e.ErrorDetails );
            }
        }

        internal void cancelFlash() {
            // Does nothing during the Flash and CleanupFtp steps. Otherwise it only records the
            // request, and the flash code sees it at its next event.
            if ( !CanCancel ) {
                return;
            }

            mCancelWanted = true;
            progressBar.Style = ProgressBarStyle.Marquee;
            mDlg.SetButtonState ( DialogForm.ButtonsType.CANCEL, false );
            lblMessage.Text = App.Properties.Resources.strFlashCancel;
            lblMessage.Visible = true;
        }

        private void updateProgress ( int value ) {
            if ( mLastStatus >= StatusId.FINISHED ) {
                return;
            }

            int step = ( int ) mLastStatus;
            // Example: during Flash (index 3) with value 40, the range is 90 - 50 = 40, so the bar
            // shows 50 + 40 * 40 / 100 = 66. Integer division truncates.
            int percentInStatus = mProgStepPos[step + 1] - mProgStepPos[step];
            int beginValue = mProgStepPos[step];
            int val = beginValue + percentInStatus * value / 100;

            progressBar.Value = val;
            // updateLabels passes 0 on every status change, which hides the stale percentage of
            // the previous step.
            lblPercent.Visible = value != 0;

            if ( value != 0 ) {
                lblPercent.Text = string.Format ( App.Properties.Resources.strFlashCompletion, value );
            }
        }

        private void updateLabels() {
            void updateState ( StatusId state ) {
                var     ctrl            = ( PictureBox ) tlpMain.GetControlFromPosition ( 0, ( int ) state );
                Control ctrlDescription = tlpMain.GetControlFromPosition ( 1, ( int ) state );

                // Current step gets an arrow, earlier steps a tick, later steps no icon.
                ctrl.Image = state == mLastStatus ? App.Properties.Resources.arrow :
                    state < mLastStatus ? App.Properties.Resources.success_16 : null;

                ctrlDescription.Font = state == mLastStatus ? mBoldFont : Font;
            }

            for ( StatusId id = StatusId.LOADING_CONFIG; id < StatusId.FINISHED; id++ ) {
                if ( id == mLastStatus ) {
                    // Cancel button and window close box follow the current step's cancel
                    // permission.
                    mDlg.SetButtonState ( DialogForm.ButtonsType.CANCEL, CanCancel );
                    mDlg.ControlBox = CanCancel;
                }

                updateState ( id );
            }

            if ( mLastStatus == StatusId.FINISHED ) {
                updateState ( mLastStatus - 1 );
                // FINISHED has no row of its own; the close box is re-enabled so the dialog can be
                // closed.
                mDlg.ControlBox = true;
            }

            // Puts the bar at the start of the new step; at FINISHED updateProgress returns early
            // and the bar keeps its last value.
            updateProgress ( 0 );
        }

        private void OnError ( string title, string error, string details ) {
            // Errors reported after a cancel request are not shown.
            if ( mCancelWanted ) {
                return;
            }

            TaskDialog.MessageBox ( this, title, App.Properties.Resources.strFlashError, error, details );
        }

        internal void Reset ( string deviceName ) {
            for ( StatusId id = StatusId.LOADING_CONFIG; id < StatusId.FINISHED; id++ ) {
                int   idx  = ( int ) id;
                Label ctrl = ( Label ) tlpMain.GetControlFromPosition ( 1, idx );

                ctrl.Text = mLabelText[idx] + " " + deviceName;
            }

            mCancelWanted = false;
            mLastStatus = StatusId.LOADING_CONFIG;

            progressBar.Style = ProgressBarStyle.Blocks;
            progressBar.Value = 0;

            lblPercent.Visible = lblMessage.Visible = false;
        }

        protected override void Dispose ( bool disposing ) {
            // The bold font is freed whatever the value of disposing, and set to null so a second
            // Dispose call skips it.
            mBoldFont?.Dispose();

            mBoldFont = null;

            if ( disposing && components != null ) {
                components.Dispose();
            }

            base.Dispose ( disposing );
        }
    }
}
