/*
 * Runs a firmware-flash workflow inside a host dialog by showing one of three child views at a
 * time: input, progress and reset. Which child is currently in Controls is the workflow's state,
 * and the button handler branches on it. OK on the input view swaps in the progress view, builds a
 * flash object, subscribes to its events and starts flashing. FlashEvent forwards each event to
 * the progress view. On error or cancel it returns to the input view through ResetDialog; on
 * completion it shows the reset view. From there, OK or Cancel calls FinishProcess, which resets
 * the ECU only for OK.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GardeVik;
using System.Xml.Linq;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Provides the Dialog for Flashing a ECU.
    /// </summary>
    public sealed class FlashCtrl : UserControl, IDialogFormSubCtrl
    {
        /// <summary>
        /// Only one of these three views is added to Controls at a time, and the handlers below
        /// read Controls.Contains to tell which stage the dialog is in.
        /// </summary>
        private FlashInputCtrl mInputCtrl;
        private FlashProgressCtrlBase mProgressCtrl;
        private EcuResetCtrl mResetCtrl;
        /// <summary>
        /// The hosting dialog owns the OK, Cancel and other buttons, so all button labels and
        /// states are changed through it.
        /// </summary>
        private readonly DialogForm Dlg;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Gets a value indicating whether the flashing process has been concluded with a reset .
        /// this is the case if the <c>EcuResetCtrl</c> is currently displayed.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [is flashing done]; otherwise, <c>false</c>.
        /// </value>
        public bool IsFlashingDone => Controls.Contains(mResetCtrl);

        private RaceCon.Model.Devices.IDeviceA2LBased mDevice;
        /// <summary>
        /// A new flash object is created for each run started from the input view, and the previous
        /// one is disposed first.
        /// </summary>
        private DeviceLayer.FlashEcu.FlashFirmwareBase mFlash;
        /// <summary>
        /// Set when the flash finishes and cleared by ResetDialog; while it is set, OnFormClosing
        /// does not turn a close into a cancel request.
        /// </summary>
        private bool Done;

        /// <summary>
        /// Initializes a new instance of the <see cref="FlashCtrl"/> class.
        /// </summary>
        /// <param name="device">The device to flash.</param>
        /// <param name="dlg">The Dialog.</param>
        public FlashCtrl(RaceCon.Model.Devices.IDeviceA2LBased device, DialogForm dlg)
        {
            InitializeComponent();
            mDevice = device;
            Dlg = dlg;

            Dlg.SetButtonText(DialogForm.ButtonsType.EcuIdent, App.Properties.Resources.strECUIdent);
            // Cancel is the default result, so closing from the input view reports a cancelled
            // dialog.
            Dlg.DialogResult = DialogResult.Cancel;

            mInputCtrl = new FlashInputCtrl((RaceCon.Model.BoxElement)mDevice, Dlg, this) {
                Dock = DockStyle.Fill,
            };

            Controls.Add(mInputCtrl);

            var am = device as RaceCon.Model.Devices.EcuArchiveBased;
            // A device whose ECU remote shell is Telnet switches to the console-style progress
            // view.
            if (am?.ECU?.RemoteShell == Common.MS6DeviceDescription.RemoteShellType.Telnet) {
                ShowConsoleOutputWhenFlashing = true;
            }

            // The progress view is only created here; it is not added to Controls until OK is
            // pressed on the input view.
            mProgressCtrl = !ShowConsoleOutputWhenFlashing ? new FlashProgressCtrl(Dlg, ((RaceCon.Model.BoxElement)mDevice).Name) : (FlashProgressCtrlBase)new FlashProgressConsoleCtrl();
            mProgressCtrl.Dock = DockStyle.Fill;
            mResetCtrl = new EcuResetCtrl() {
                Dock = DockStyle.Fill,
            };
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show the eol shell messages from the device.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [show console output when flashing]; otherwise, <c>false</c>.
        /// </value>
        public bool ShowConsoleOutputWhenFlashing { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use RAUC style flashing.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [rauc flash]; otherwise, <c>false</c>.
        /// </value>
        public bool RaucFlash { get; set; }

        internal string PstFile => mInputCtrl.PstFile;

        internal bool MergeCharacteristics => mInputCtrl.MergeCharacteristics;

        internal bool PreserveDataset => mInputCtrl.PreserveDataset;

        void IDialogFormSubCtrl.DialogFormButton_Clicked(object sender, EventArgs e)
        {
            var button = (DialogForm.ButtonsType)(sender as Button).Tag;
            switch (button)
            {
                case DialogForm.ButtonsType.Ok:
                    {
                        // OK on the input view starts a flash. The OK button is hidden during
                        // progress and shown again as "close and reset" after completion, so the
                        // else branch is the finish-with-reset path.
                        if (Controls.Contains(mInputCtrl))
                        {
                            var dev = mDevice as DeviceLayer.FlashEcu.FlashDevice;
                            if (dev != null)
                            {
                                // A null ECU type becomes an empty name.
                                dev.Name = mInputCtrl.EcuType ?? "";
                            }

                            // ShowConsoleOutputWhenFlashing can change after construction, so the
                            // existing progress view is replaced if its type no longer matches the
                            // flag. Otherwise it is reused after Reset with the device name.
                            if ((ShowConsoleOutputWhenFlashing && !(mProgressCtrl is FlashProgressConsoleCtrl)) ||
                                (!ShowConsoleOutputWhenFlashing && !(mProgressCtrl is FlashProgressCtrl)))
                            {
                                mProgressCtrl.Dispose();
                                mProgressCtrl = !ShowConsoleOutputWhenFlashing ? new FlashProgressCtrl(Dlg, ((RaceCon.Model.BoxElement)mDevice).Name) : (FlashProgressCtrlBase)new FlashProgressConsoleCtrl();
                                mProgressCtrl.Dock = DockStyle.Fill;
                            }
                            else
                            {
                                mProgressCtrl.Reset(((RaceCon.Model.BoxElement)mDevice).Name);
                            }

                            // The cast holds here because the previous step guarantees a console
                            // view whenever the flag is set.
                            if (ShowConsoleOutputWhenFlashing && RaucFlash)
                            {
                                ((FlashProgressConsoleCtrl)mProgressCtrl).FilterRawMessages = false;
                            }

                            // first remove it to avoid any later problems
                            Controls.Remove(mInputCtrl);
                            Controls.Add(mProgressCtrl);

                            // Cancel is enabled only if the progress view supports cancelling, and
                            // OK is hidden until the flash finishes.
                            Dlg.SetButtonState(DialogForm.ButtonsType.Cancel, mProgressCtrl.CanCancel);
                            Dlg.SetButtonVisibility(DialogForm.ButtonsType.Ok, false);
                            Dlg.SetButtonState(DialogForm.ButtonsType.EcuIdent, false);
                            Dlg.DialogResult = DialogResult.None;

                            // A host that implements IFlashToolHost has its tabs disabled while
                            // flashing; ResetDialog enables them again.
                            var ht = Dlg as RaceCon.GuiLayer.IFlashToolHost;
                            ht?.setTabCtrlState(false);

                            var ecuip = Common.ProfetFile.Instance.NameToECUIPMap[mInputCtrl.EcuType];
                            // An IP address typed into the input view overrides the one mapped to
                            // the ECU type; null or empty falls back to the mapped address.
                            var ipAddress = string.IsNullOrEmpty(mInputCtrl.IpAddress) ? ecuip.IPAddress : mInputCtrl.IpAddress;

                            mFlash?.Dispose();
                            // The RAUC variant is built from the IP address and PST file only,
                            // while the other variant also takes the ECU type.
                            mFlash = RaucFlash ? new DeviceLayer.FlashEcu.FlashFirmwareRauc(ipAddress, mInputCtrl.PstFile) : (DeviceLayer.FlashEcu.FlashFirmwareBase)new DeviceLayer.FlashEcu.FlashFirmware(mInputCtrl.EcuType, mInputCtrl.PstFile, ipAddress);

                            // Both handlers are attached before StartFlash, so events raised once
                            // flashing begins reach this control and the progress view.
                            mFlash.Events += FlashEvent;
                            mFlash.RemoteShellRawMessageReceived += mProgressCtrl.RemoteShellMessage;

                            mFlash.StartFlash();
                        }
                        else
                        {
                            FinishProcess(true);
                        }
                    }

                    break;

                case DialogForm.ButtonsType.Cancel:
                    {
                        // Cancel on the reset view finishes without a reset. In the IFlashToolHost
                        // case, FinishProcess puts the input view back, so the next check is true
                        // and the dialog closes as well.
                        if (Controls.Contains(mResetCtrl))
                        {
                            FinishProcess(false);
                        }

                        if (Controls.Contains(mInputCtrl))
                        {
                            Dlg.Close();
                        }
                        else if (Controls.Contains(mProgressCtrl))
                        {
                            // Cancel during progress only sets a request on the progress view. The
                            // flash sees it when the next FlashEvent copies IsCancelled into
                            // e.Cancel.
                            mProgressCtrl.cancelFlash();
                        }
                    }

                    break;

                case DialogForm.ButtonsType.EcuIdent:
                    {
                        // The identification dialog is shown modally, owned by this control, and
                        // disposed once it closes.
                        using (var dlg = new EcuIdentDlg(mInputCtrl.EcuType, mInputCtrl.IpAddress)) {
                            dlg.ShowDialog(this);
                        }
                    }

                    break;

                case DialogForm.ButtonsType.ViewApps:
                    {
                        using (var dlg = new MultiAppDlg(mInputCtrl.EcuType, mInputCtrl.IpAddress)) {
                            dlg.ShowDialog(this);
                        }
                    }

                    break;

                // On the reset view this swaps the progress view back in so its console output can
                // be read, then disables the button so it can't be pressed twice.
                case DialogForm.ButtonsType.ShowConsoleOutput:
                    Controls.Clear();
                    Controls.Add(mProgressCtrl);
                    Dlg.SetButtonState(DialogForm.ButtonsType.ShowConsoleOutput, false);

                    break;
            }
        }

        /// <summary>
        /// With doReset set, a shell reset is attempted. A false result shows an error box, and any
        /// exception from the reset is ignored. Afterwards an IFlashToolHost returns to the input
        /// view for another flash, and any other host dialog closes.
        /// </summary>
        private void FinishProcess(bool doReset)
        {
            if (doReset)
            {
                try
                {
                    var ok = mFlash.ExecuteShellReset();

                    if (!ok)
                    {
                        TaskDialog.MessageBox(string.Empty, App.Properties.Resources.strFlashResetError, TaskDialogButtons.OK, SysIcons.Error);
                    }
                }
                catch (Exception) { }
            }

            if (Dlg is IFlashToolHost)
            {
                ResetDialog();
            }
            else
            {
                Dlg.Close();
            }
        }

        void IDialogFormSubCtrl.OnFormClosing(object sender, FormClosingEventArgs e)
        {
            // While a cancellable flash is running, a close request is always refused and turned
            // into a cancel. If cancelling was already requested, the input view is restored and
            // the flash events are detached, so the next close is no longer blocked because the
            // progress view is gone.
            if (!Done && Controls.Contains(mProgressCtrl) && mProgressCtrl.CanCancel)
            {
                if (mProgressCtrl.IsCancelled)
                {
                    ResetDialog();

                    mFlash.Events -= FlashEvent;
                    mFlash.RemoteShellRawMessageReceived -= mProgressCtrl.RemoteShellMessage;
                }

                e.Cancel = true;
                mProgressCtrl.cancelFlash();
            }
        }

        private void FlashEvent(object sender, DeviceLayer.FlashEcu.FlashFirmware.FlashEventArgs e)
        {
            // Flash events may arrive on another thread. Invoke runs the handler on the UI thread
            // and waits for it, so the e.Cancel value written below is set before the raiser
            // continues.
            if (InvokeRequired)
            {
                Invoke(new Action(() => FlashEvent(sender, e)));
                return;
            }

            mProgressCtrl.FlashEvent(e);
            // Cancellation is passed back to the flash object through the event arguments.
            e.Cancel = mProgressCtrl.IsCancelled;
            if (e.Cancel || e.Error)
            {
                // Errors are reported first, then both error and cancel return to the input view.
                if (e.Error)
                    TaskDialog.MessageBox(this,
                        e.ErrorTitle,
                        App.Properties.Resources.strFlashError,
                        e.ErrorMessage,
                        e.ErrorDetails,
                        string.Empty, string.Empty,
                        TaskDialogButtons.Close, SysIcons.Error, SysIcons.Error);
                ResetDialog();
            }
            else if (e.Finished)
            {
                // On completion OK becomes "close and reset", which routes to FinishProcess(true),
                // and Cancel becomes "close", which routes to FinishProcess(false).
                Done = true;
                var cancelButton = Dlg.getButton(DialogForm.ButtonsType.Cancel);
                var okButton = Dlg.getButton(DialogForm.ButtonsType.Ok);
                var ecuIdentButton = Dlg.getButton(DialogForm.ButtonsType.EcuIdent);
                cancelButton.Text = App.Properties.Resources.strClose;
                okButton.Text = App.Properties.Resources.strCloseAndReset;
                okButton.Visible = true;
                ecuIdentButton.Enabled = cancelButton.Enabled = okButton.Enabled = true;

                if (ShowConsoleOutputWhenFlashing)
                {
                    Dlg.SetButtonVisibility(DialogForm.ButtonsType.ShowConsoleOutput, true);
                }

                // Replacing the progress view with the reset view is what makes IsFlashingDone
                // true.
                Controls.Clear();
                Controls.Add(mResetCtrl);
            }
        }

        /// <summary>
        /// Restores default button labels, the input view, the control box and host tabs, and
        /// clears Done so a new flash can start.
        /// </summary>
        private void ResetDialog()
        {
            var cancelButton = Dlg.getButton(DialogForm.ButtonsType.Cancel);
            var okButton = Dlg.getButton(DialogForm.ButtonsType.Ok);
            var ecuIdentButton = Dlg.getButton(DialogForm.ButtonsType.EcuIdent);
            cancelButton.Text = App.Properties.Resources.strCancel;
            okButton.Text = App.Properties.Resources.strOk;
            okButton.Visible = true;
            cancelButton.Enabled = okButton.Enabled = ecuIdentButton.Enabled = true;
            Controls.Clear();
            Controls.Add(mInputCtrl);
            Dlg.ControlBox = true;

            var ht = Dlg as RaceCon.GuiLayer.IFlashToolHost;
            ht?.setTabCtrlState(true);

            Done = false;
        }

        void IDialogFormSubCtrl.UpdateOkButton()
        {
            // Button updates are delegated to the input view only while it is shown.
            if (Controls.Contains(mInputCtrl))
            {
                mInputCtrl.UpdateDialogButtons();
            }
        }

        /// <summary>
        /// Returns the header for the updating process.
        /// </summary>
        /// <returns>Is part of the generic constraints for firmware (re)build.</returns>
        public string GetHeader()
        {
            return App.Properties.Resources.strFlashFwHdr;
        }

        /// <summary>
        /// Returns the description text for the updating process.
        /// </summary>
        /// <returns>Is part of the generic constraints for firmware (re)build.</returns>
        public string GetDescription()
        {
            return App.Properties.Resources.strFlashFwDesc;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // All three views are disposed here because only the one currently in Controls would
            // be disposed by the base class. Nulling the fields prevents disposing them twice on a
            // repeated call.
            mInputCtrl?.Dispose(); mInputCtrl = null;
            mProgressCtrl?.Dispose(); mProgressCtrl = null;
            mResetCtrl?.Dispose(); mResetCtrl = null;
            mFlash?.Dispose(); mFlash = null;

            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();

            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = System.Drawing.SystemColors.Control;
            Name = "FlashCtrl";
            Size = new System.Drawing.Size(200, 200);
            ResumeLayout(false);
        }
        #endregion Windows Form Designer generated code
    }
}
