/*
 * Runs a KWP firmware flash for one ECU inside a dialog that shows one body control at a time. It
 * starts with KWPFlashInputCtrl to collect files and settings. Ok validates the CNF file, swaps in
 * a progress control chosen by the ECU type, builds KWPFwFlash and subscribes both that control
 * and this dialog to its events before Start. When the finished event arrives, an error brings the
 * input control back for another try, a failed reset shows EcuResetCtrl, and success closes the
 * dialog. While a progress control is shown, closing is refused and becomes a cancel request, and
 * A2lFile and DataFile return null after a failed run.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using App.Properties;
using RaceCon.FileWriter;
using GardeVik;
using RaceCon.Common;
using RaceCon.DeviceLayer;
using RaceCon.DeviceLayer.FlashEcu;
using RaceCon.Licensing;
using RaceCon.Model.Devices;
using static RaceCon.DeviceLayer.FlashEcu.KWPFwFlash;

namespace RaceCon.GuiLayer
{
    public sealed class KWPFlashDlg : DialogForm
    {
        /// <summary>
        /// Device whose flash config file names are updated after a start; it may be null.
        /// </summary>
        IDeviceA2LBased mDevice;
        private EcuType mEcu;
        private KWPFlashInputCtrl mInputCtrl;
        /// <summary>
        /// Progress control for the current run; its concrete type depends on mEcu, and every cast
        /// to it must match the choice made on Ok.
        /// </summary>
        private UserControl mProgressCtrl;
        private EcuResetCtrl mResetCtrl;
        /// <summary>
        /// Set by any error event and cleared on each new start; it hides the file names and
        /// decides which control follows the run.
        /// </summary>
        private bool mFinishedWithError;
        /// <summary>
        /// Set when an event reports a failed reset, so the reset notice is shown instead of
        /// closing on success.
        /// </summary>
        private bool mResetDisplayRequired = false;
        private IContainer components;

        public KWPFlashDlg(IDeviceA2LBased device, EcuType ecu, FileExtensions fileUsage)
        {
            mEcu = ecu;
            mDevice = device;

            InitializeComponent();

            HeaderImage = Resources.UpdateFw;

            // Input device for file names and ECU identification.
            mInputCtrl = new KWPFlashInputCtrl(device, mEcu, this, fileUsage);
            mInputCtrl.Dock = DockStyle.Fill;
            Controls.Add(mInputCtrl);

            // Global functions state.
            SetButtonText(ButtonsType.EcuInfo, Resources.strECUIdent);
            // The ECU identification button stays disabled until something else enables it; the
            // constructor itself never does.
            SetButtonState(ButtonsType.EcuInfo, false);

            // Close immediately without communicating with ECU
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Universal function startButtonClicked. 
        /// Not koherent overriding of common button processing of MsRaceFormDlg.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void KWPFlashProgressDlg_ButtonClicked(object sender, EventArgs e)
        {
            // Cast for ButtonType enumeration to select proper action
            ButtonsType buttype = (ButtonsType)(sender as Button).Tag;

            // The button's Tag holds its ButtonsType, which picks the action.
            switch (buttype)
            {
                // Start ECU flash
                case ButtonsType.Ok:
                    {
                        // Protect against exception in button handler, action on non-existing form data.
                        if (!Controls.Contains(mInputCtrl)) return;   

                        // A throwing constructor and a failed validation are handled the same way:
                        // the message box is shown and the input control stays up.
                        CNFFile cnf;
                        try
                        {
                            cnf = new CNFFile(mInputCtrl.CNFFile);
                            if (!KWPFwFlash.ValidateCNF(cnf, mEcu)) throw new ApplicationException("CNF file is not valid");
                        }
                        catch
                        {
                            TaskDialog.MessageBox(
                                this, 
                                Application.ProductName, 
                                "The content of the CNF file could not be validated.", 
                                $"The CNF file that failed to validate was {mInputCtrl.CNFFile}.", 
                                TaskDialogButtons.OK, 
                                SysIcons.Error, 
                                false);
                            return;
                        }
                        
                        // Change UI to show progress
                        Controls.Remove(mInputCtrl);
                        // A progress control left over from an earlier run is removed before the
                        // new one is added.
                        if (mProgressCtrl != null)
                            Controls.Remove(mProgressCtrl);

                        // MS15 gets one progress control type and every other ECU the other; the
                        // casts on subscribe, cancel and close all follow this same test.
                        switch (mEcu)
                        {
                            case KWPFwFlash.EcuType.MS15:
                                mProgressCtrl = new KWPMS34FlashProgressCtrl(EnumDesc.GetDescription(mEcu));
                                break;
                            default:
                                mProgressCtrl = new KWPMS15FlashProgressCtrl(EnumDesc.GetDescription(mEcu));
                                break;
                        }
                        mProgressCtrl.Dock = DockStyle.Fill;
                        Controls.Add(mProgressCtrl);

                        SetButtonVisibility(ButtonsType.Ok, false);
                        SetButtonVisibility(ButtonsType.EcuInfo, false);
                        // Flags are reset so results of an earlier attempt do not leak into this
                        // run.
                        mFinishedWithError = false;
                        mResetDisplayRequired = false;

                        // Start flashing
                        KWPFwFlash flashdlc = new KWPFwFlash(
                            cnf,
                            mInputCtrl.FWDataFile,
                            mInputCtrl.SeedKeyDLL,
                            mEcu,
                            mInputCtrl.BaudRate);

                        if (mEcu == EcuType.MS15)
                        {
                            flashdlc.mFlashEvents += ((KWPMS34FlashProgressCtrl)mProgressCtrl).FlashEvent;
                        }
                        else
                        {
                            flashdlc.mFlashEvents += ((KWPMS15FlashProgressCtrl)mProgressCtrl).FlashEvent;
                        }
                        // Subscribed after the progress control, so the control handles an event
                        // before the dialog acts on it.
                        flashdlc.mFlashEvents += FlashEventHandler;
                        flashdlc.Start();

                        // Clears the Cancel result set in the constructor, so a dialog closed
                        // after a start no longer reports Cancel.
                        DialogResult = DialogResult.None;

                        // Save for global situations
                        if (mDevice != null)
                        {
                            // Stores only the file names, without directories, in slots 2 and 3 of
                            // the device's list.
                            mDevice.FlashConfigFileNames[2] = System.IO.Path.GetFileName(mInputCtrl.CNFFile);
                            mDevice.FlashConfigFileNames[3] = System.IO.Path.GetFileName(mInputCtrl.SeedKeyDLL);
                        }
                    }
                    break;

                // Abort ECU flash
                case ButtonsType.Cancel:
                    {
                        // Protect against exception in button handler, action on non-existing form data.
                        if (!Controls.Contains(mProgressCtrl)) return;

                        if (mEcu == EcuType.MS15)
                        {
                            ((KWPMS34FlashProgressCtrl)mProgressCtrl).CancelFlash();
                        }
                        else
                        {
                            ((KWPMS15FlashProgressCtrl)mProgressCtrl).CancelFlash();
                        }
                    }
                    break;

                // Show ECU identification
                case ButtonsType.EcuInfo:
                    {
                        // The identification dialog reads the CNF data from the input control and
                        // is disposed when it closes.
                        using (EcuIdentDlg dlg = new EcuIdentDlg(mInputCtrl.CNF))
                        {
                            _ = dlg.ShowDialog(this);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns null after a failed run so callers do not take files from an unsuccessful flash.
        /// </summary>
        public string A2lFile
        {
            get
            {
                if (mFinishedWithError) return null;
                else return mInputCtrl.A2lFile;
            }
        }

        public string DataFile
        {
            get
            {
                if (mFinishedWithError) return null;
                else return mInputCtrl.DataFile;
            }
        }

        private void FlashEventHandler(object sender, FlashEventArgs e)
        {
            // Flash events may come from another thread; Invoke runs the handler on the UI thread
            // and makes the caller wait until it is done.
            if (InvokeRequired)
            {
                Invoke(new FlashEventHandler(FlashEventHandler), sender, e);
                return;
            }

            // Both flags only ever get set here, so one error or failed reset in a run decides how
            // it ends.
            if (e.Error)
                mFinishedWithError = true;
            if (e.ResetFailed)
                mResetDisplayRequired = true;

            if (e.Finished)
            {
                // The progress control is removed first, so the FormClosing check no longer blocks
                // the Close call below.
                Controls.Remove(mProgressCtrl);
                if (mFinishedWithError)
                {
                    // After an error the input control comes back with Ok and ECU identification
                    // visible, so the user can try again.
                    Controls.Add(mInputCtrl);
                    SetButtonVisibility(ButtonsType.EcuInfo, true);
                    SetButtonVisibility(ButtonsType.Ok, true);
                }
                else
                {
                    if (mResetDisplayRequired)
                    {
                        if (mResetCtrl != null)
                            Controls.Remove(mResetCtrl);

                        // A fresh reset control replaces any earlier one, and only Ok stays
                        // visible.
                        mResetCtrl = new EcuResetCtrl();
                        mResetCtrl.Dock = DockStyle.Fill;
                        Controls.Add(mResetCtrl);

                        SetButtonVisibility(ButtonsType.EcuInfo, false);
                        SetButtonVisibility(ButtonsType.Cancel, false);
                        SetButtonVisibility(ButtonsType.Ok, true);
                    }
                    else
                    {
                        Close();
                    }
                }
            }
        }

        /// <summary>
        /// While a progress control is shown, closing is refused and turned into a cancel request;
        /// the dialog can close once the finished event has removed that control.
        /// </summary>
        private void KWPFlashProgressDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (Controls.Contains(mProgressCtrl))
            {
                e.Cancel = true;

                if (mEcu == EcuType.MS15)
                {
                    ((KWPMS34FlashProgressCtrl)mProgressCtrl).CancelFlash();
                }
                else
                {
                    ((KWPMS15FlashProgressCtrl)mProgressCtrl).CancelFlash();
                }
            }
        }

        /// <summary>
        /// Releases the designer components before base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets up the three buttons and wires the button and closing handlers used above.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Buttons = ButtonsType.Ok | ButtonsType.Cancel | ButtonsType.EcuInfo;
            ClientSize = new Size(550, 431);
            DescriptionText = "Perform firmware update of a device";
            DisabledButtons = true;
            HeaderText = "Update MSx.x program firmware";
            MinimumSize = new Size(558, 465);
            Name = "KWPFlashDlg";
            Text = "Updating firmware";
            ButtonClicked += new EventHandler(KWPFlashProgressDlg_ButtonClicked);
            FormClosing += new FormClosingEventHandler(KWPFlashProgressDlg_FormClosing);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
