using System;
using System.Windows.Forms;
using App.Properties;
using GardeVik;
using RaceCon.Licensing;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Flashes an MS25 program archive: the input control picks the archive (and, opened from a
    /// device, whether its data is merged and preserved); OK swaps in the progress control, whose
    /// flashing tool does the work, and after a failed run OK retries it. The dialog ends with OK
    /// only after a successful flash.
    /// </summary>
    public sealed class MS25FlashDlg : DialogForm
    {
        private readonly FileExtensions mFileUsage;
        private readonly Ms25FlashInputCtrl mInputCtrl;
        private Ms25FlashProgressCtrl mProgressCtrl;

        /// <param name="fileUsage">The archive types the licence allows.</param>
        /// <param name="fromContext">Opened for a device: the merge and preserve choices are shown.</param>
        /// <param name="pstFile">The archive to flash, or null to let the user pick one.</param>
        public MS25FlashDlg(FileExtensions fileUsage, bool fromContext, string pstFile = null)
        {
            mFileUsage = fileUsage;
            SuspendLayout();
            Buttons = ButtonsType.OkCancel;
            ClientSize = new System.Drawing.Size(550, 407);
            MinimumSize = new System.Drawing.Size(558, 441);
            HeaderText = "Flash program firmware";
            DescriptionText = "Perform a firmware update of a device.";
            Text = HeaderText;
            HeaderImage = Resources.UpdateFw;
            mInputCtrl = new Ms25FlashInputCtrl(this, fileUsage, fromContext, pstFile ?? string.Empty) { Dock = DockStyle.Fill };
            Controls.Add(mInputCtrl);
            mInputCtrl.BringToFront();
            // A given archive is flashed as it is; a picked one is validated by the input control.
            SetButtonState(ButtonsType.Ok, !string.IsNullOrEmpty(pstFile));
            ButtonClicked += OnButtonClicked;
            ResumeLayout(false);
        }

        public string PstFile => mInputCtrl.PstFile;

        public bool MergeCharacateristics => mInputCtrl.cbMerge.Checked;

        public bool PreserveDataset => mInputCtrl.cbPreserve.Checked;

        private void OnButtonClicked(object sender, EventArgs e)
        {
            switch ((ButtonsType)((Button)sender).Tag)
            {
                case ButtonsType.Ok:
                    // The dialog stays open while the archive is flashed.
                    DialogResult = DialogResult.None;
                    if (mProgressCtrl == null)
                    {
                        Controls.Remove(mInputCtrl);
                        mProgressCtrl = new Ms25FlashProgressCtrl(this, mInputCtrl.PstFile, mFileUsage) { Dock = DockStyle.Fill };
                        Controls.Add(mProgressCtrl);
                        mProgressCtrl.BringToFront();
                    }
                    mProgressCtrl.StartFirmwareProcess();
                    break;
                case ButtonsType.Cancel:
                    // After a successful flash the progress control hides OK and makes Cancel the
                    // Close button.
                    if (mProgressCtrl != null && !getButton(ButtonsType.Ok).Visible)
                        DialogResult = DialogResult.OK;
                    break;
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Not while the flashing tool runs.
            e.Cancel |= mProgressCtrl?.InProgress == true;
            base.OnFormClosing(e);
        }
    }
}
