/*
 * Drives a dialog that runs an ECU clone, either extracting to a file or applying a file, by
 * swapping full-size pages in and out of itself. The input page collects the ECU, file name and IP
 * address. Button1 replaces that page with the progress page and starts the CloneEcuBase worker,
 * whose events update the progress page; on completion the control shows either the reset page,
 * after a clean apply, or the finish page. mCancelWanted is shared by the button handler, the
 * form-closing hook and the event handler. Retry, and Finish inside a flash tool host, lead back
 * to the input page for another run.
 */
using System;
using System.Windows.Forms;
using RaceCon.Common;
using RaceCon.DeviceLayer;

using GardeVik;
using RaceCon.Model.Devices;
using ButtonsType = GardeVik.DialogForm.ButtonsType;

namespace RaceCon.GuiLayer
{
    public sealed class CloneEcuCtrl : UserControl, IDialogFormSubCtrl
    {
        #region Constructor and Members
        private readonly DialogForm Dlg;
        private readonly CloneAction mCloneAction;
        private readonly Ecu mEcu;

        private CloneEcuInputCtrl mInputCtrl;
        private CloneEcuProgressCtrl mProgressCtrl;
        /// <summary>
        /// Chosen once in the constructor from the clone action and reused for every run, so each
        /// run subscribes to its event again.
        /// </summary>
        private readonly CloneEcuBase mCloneEcu;
        private CloneEcuFinish mCloneEcuFinish;
        private EcuResetCtrl mEcuResetCtrl;
        /// <summary>
        /// Set by Cancel, or by closing the dialog during a run; cleared when the run finishes.
        /// </summary>
        private bool mCancelWanted = false;

        /// <summary>
        /// Sets the dialog's texts and button labels and shows the input page. The progress, finish
        /// and reset pages are created now but added only when they are needed.
        /// </summary>
        public CloneEcuCtrl(Ecu ecu, CloneAction cloneAction, DialogForm dlg)
        {
            InitializeComponent();

            mEcu = ecu;
            Dlg = dlg;
            mCloneAction = cloneAction;

            Dlg.HeaderText = GetHeader();
            Dlg.DescriptionText = GetDescription();

            Dlg.SetButtonText(GardeVik.DialogForm.ButtonsType.Button3, App.Properties.Resources.strECUIdent);
            // Cancel stays the dialog's result until a run starts.
            Dlg.DialogResult = DialogResult.Cancel;
            Dlg.SetButtonText(GardeVik.DialogForm.ButtonsType.Retry, "Retry");

            mInputCtrl = new CloneEcuInputCtrl(mEcu, mCloneAction, Dlg) { Dock = DockStyle.Fill };
            Controls.Add(mInputCtrl);
            mInputCtrl.BringToFront();

            mProgressCtrl = new CloneEcuProgressCtrl() { Dock = DockStyle.Fill };
            mCloneEcuFinish = new CloneEcuFinish(cloneAction) { Dock = DockStyle.Fill };
            mEcuResetCtrl = new EcuResetCtrl() { Dock = DockStyle.Fill };

            mCloneEcu = cloneAction == CloneAction.CLONE_EXTRACT ? (CloneEcuBase)new CloneEcuExtract() : new CloneEcuApply();
        }

        #endregion

        /// <summary>
        /// Dispatches on the ButtonsType stored in the clicked button's Tag, so the sender must be
        /// a Button carrying such a tag.
        /// </summary>
        public void DialogFormButton_Clicked(object sender, EventArgs e)
        {
            var flashToolHost = Dlg as IFlashToolHost;
            switch ((ButtonsType)((Button)sender).Tag)
            {
                case ButtonsType.Button1:
                    // Starting requires a selected ECU and a file name; otherwise the click is
                    // ignored.
                    if (mInputCtrl.Ecu == null || string.IsNullOrEmpty(mInputCtrl.FileName))
                        return;

                    Controls.Remove(mInputCtrl);
                    mProgressCtrl.Init(mInputCtrl.Ecu.Name);
                    Controls.Add(mProgressCtrl);
                    
                    Dlg.SetButtonVisibility(ButtonsType.Button1, false);
                    Dlg.SetButtonVisibility(ButtonsType.Button3, false);
                    flashToolHost?.setTabCtrlState(false);

                    // Subscribing before StartCloneEcu means events raised as soon as the run
                    // starts are received; CloneEcuEvent unsubscribes when the run finishes.
                    mCloneEcu.CloneEvent += CloneEcuEvent;
                    mCloneEcu.StartCloneEcu(new CloneData(mInputCtrl.Ecu, mInputCtrl.FileName, mInputCtrl.IpAddress));
                    Dlg.DialogResult = DialogResult.None;
                    break;
                case ButtonsType.Button2:
                    // On the input page, Cancel closes the dialog. During a run it only flags
                    // cancellation, shows the cancel message and disables itself, so it cannot be
                    // pressed twice.
                    if(Controls.Contains(mInputCtrl))
                        Dlg.Close();
                    else if (Controls.Contains(mProgressCtrl))
                    {
                        mCancelWanted = mProgressCtrl.lblCancelMsg.Visible = true;
                        Dlg.SetButtonState(ButtonsType.Button2, false);
                    }
                    // On the finish or reset page inside a flash tool host, a button labelled
                    // Finish returns to the input page, with Start visible and Retry disabled, and
                    // any other label closes the dialog. Without a host, nothing happens here.
                    if (flashToolHost != null && (Controls.Contains(mCloneEcuFinish) || Controls.Contains(mEcuResetCtrl)))
                    {
                        if (Dlg.getButton(ButtonsType.Button2).Text.Equals(App.Properties.Resources.strFinish))
                        {
                            Controls.Remove(mCloneEcuFinish);
                            Controls.Remove(mEcuResetCtrl);
                            Controls.Add(mInputCtrl);
                            mInputCtrl.BringToFront();
                            flashToolHost?.setTabCtrlState(true);

                            Dlg.SetButtonText(ButtonsType.Button2, App.Properties.Resources.strCancel);
                            Dlg.SetButtonState(ButtonsType.Button2, true);
                            Dlg.SetButtonState(ButtonsType.Retry, false); // after Cancel/Finish Button is clicked - need to restart via retry button
                            Dlg.SetButtonVisibility(ButtonsType.Button1, true);
                        }
                        else
                        {
                            Dlg.Close();
                        }
                    }
                    break;
                case ButtonsType.Button3:
                    if (mInputCtrl.Ecu == null)
                        break;
                    // Opens the identification dialog for the chosen ECU and address modally, and
                    // disposes it afterwards.
                    using (var identDlg = new EcuIdentDlg(mInputCtrl.Ecu.Name, mInputCtrl.IpAddress))
                        identDlg.ShowDialog(this);
                    break;
                // Retry removes the finish and progress pages and restores the input page, with
                // Cancel and Start enabled again and Retry disabled.
                case ButtonsType.Retry:
                {
                    Controls.Remove(mCloneEcuFinish);
                    Controls.Remove(mProgressCtrl);
                    Controls.Add(mInputCtrl);
                    mInputCtrl.BringToFront();

                    Dlg.SetButtonText(ButtonsType.Button2, App.Properties.Resources.strCancel);
                    Dlg.SetButtonState(ButtonsType.Button2, true);
                    Dlg.SetButtonState(ButtonsType.Retry, false);
                    Dlg.SetButtonVisibility(ButtonsType.Button1, true);
                    flashToolHost?.setTabCtrlState(true);
                    break;
                }
            }
        }

        /// <summary>
        /// Closing the dialog while the progress page is shown is refused and turned into a cancel
        /// request instead.
        /// </summary>
        void IDialogFormSubCtrl.OnFormClosing(object sender, FormClosingEventArgs e)
        {
            if (Controls.Contains(mProgressCtrl))
            {
                e.Cancel = true;
                mCancelWanted = mProgressCtrl.lblCancelMsg.Visible = true;
            }
        }

        /// <summary>
        /// Handles worker events. Off the UI thread, the current cancel flag is copied into
        /// e.CancelWanted, and the call is re-posted to the UI thread with BeginInvoke, where a
        /// second pass updates the pages. Each event updates the progress page; only the final
        /// event, with Finished set, swaps the pages and buttons.
        /// </summary>
        private void CloneEcuEvent(object sender, CloneEcuBase.CloneEcuEventArgs e)
        {
            if (InvokeRequired)
            {
                e.CancelWanted = mCancelWanted;
                BeginInvoke(new Action(() => CloneEcuEvent(sender, e)));
                return;
            }

            mProgressCtrl.CloneEcuEvent(e);

            if (!e.Finished) return;

            // The run is over: the handler is detached, and the cancel state is captured before it
            // is cleared for the next run.
            mCloneEcu.CloneEvent -= CloneEcuEvent;
            var cancelled = mCancelWanted;
            mCancelWanted = mProgressCtrl.lblCancelMsg.Visible = false;
            Controls.Remove(mProgressCtrl);
            // Only an apply that finished without error and without cancellation shows the reset
            // page. Extract runs, errors and cancellations show the finish page, which gets the
            // event arguments only when e.Error is set.
            if (mCloneAction == CloneAction.CLONE_APPLY && !e.Error && !cancelled)
            {
                Controls.Add(mEcuResetCtrl);
                mEcuResetCtrl.BringToFront();
            }
            else
            {
                Controls.Add(mCloneEcuFinish);
                mCloneEcuFinish.Init(cancelled, e.Error ? e : null);
                mCloneEcuFinish.BringToFront();
            }

            // Ident is offered again and Cancel becomes Finish. Cancelled runs enable both Finish
            // and Retry, failed runs enable Retry, and successful runs enable Finish; a successful
            // extract that produced a file then offers to save it.
            Dlg.SetButtonVisibility(ButtonsType.Button3, true);
            Dlg.SetButtonText(ButtonsType.Button2, App.Properties.Resources.strFinish);
            if (cancelled)
            {
                Dlg.SetButtonState(ButtonsType.Button2, true);
                Dlg.SetButtonState(ButtonsType.Retry, true);
            }
            else
            {
                if (e.Error)
                {
                    Dlg.SetButtonState(ButtonsType.Retry, true);
                }
                else
                {
                    Dlg.SetButtonState(ButtonsType.Button2, true);
                    if (mCloneAction == CloneAction.CLONE_EXTRACT && !string.IsNullOrEmpty(e.Filename))
                        ShowSaveAsDialog(e.Filename, mInputCtrl.Ecu);
                }
            }
        }

        /// <summary>
        /// Proposes the produced file's name with the temporary directory removed, and starts in
        /// the last folder used for this ECU type. Only when the user confirms is the file moved to
        /// the chosen path and that path remembered for the type.
        /// </summary>
        private void ShowSaveAsDialog(string filename, ProfetEcu ecu)
        {
            var sfd = ApplicationPaths.GetSaveFileDlg();
            sfd.Title = App.Properties.Resources.strSaveProjectAs;
            sfd.InitialDirectory = ApplicationPaths.GetLastClonePath(ecu.Type);
            sfd.Filter = App.Properties.Resources.strCloneFileFilter;
            sfd.DefaultExt = "bmsclone";
            sfd.FileName = filename.Replace(ApplicationPaths.GetTemporaryDirectory(), string.Empty);
            if (sfd.ShowDialog(Dlg) == DialogResult.OK)
            {
                IOOperation.SaveFileMove(filename, sfd.FileName, 3);
                ApplicationPaths.SetLastClonePath(ecu.Type, sfd.FileName);
            }
        }

        /// <summary>
        /// Forwards OK-button updates only while the input page is shown.
        /// </summary>
        void IDialogFormSubCtrl.UpdateOkButton()
        {
            if (Controls.Contains(mInputCtrl))
                mInputCtrl.UpdateOkButton();
        }

        #region public methods
        public string GetHeader()
        {
            return (mCloneAction == CloneAction.CLONE_APPLY ? App.Properties.Resources.strCloneApplyHdr : App.Properties.Resources.strCloneExtractHdr);
        }

        public string GetDescription()
        {
            return (mCloneAction == CloneAction.CLONE_APPLY ? App.Properties.Resources.strCloneApplyDesc : App.Properties.Resources.strCloneExtractDesc);
        }
        #endregion
        #region IDisposable Members
      
        /// <summary>
        /// Disposes the page controls explicitly, because a page not currently in Controls would
        /// not be disposed along with this control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            mInputCtrl?.Dispose();
            mInputCtrl = null;
            mProgressCtrl?.Dispose();
            mProgressCtrl = null;
            mCloneEcuFinish?.Dispose();
            mCloneEcuFinish = null;
            mEcuResetCtrl?.Dispose();
            mEcuResetCtrl = null;

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Code-Behind etc.
        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // CloneEcuCtrl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.SystemColors.Control;
            Name = "CloneEcuCtrl";
            Size = new System.Drawing.Size(200, 200);
            ResumeLayout(false);
        }
        #endregion
    }
}
