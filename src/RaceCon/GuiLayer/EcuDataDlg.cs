/*
 * Runs one memory transfer with a device, either a download or an upload, and shows its progress
 * in a dialog. A public constructor stores the device's controller, the memory file, the
 * page-difference flags and one transfer delegate, and it builds the description text from those
 * flags. When shown, the dialog registers itself as a controller observer and invokes the stored
 * delegate. Progress callbacks are marshalled to the UI thread, error callbacks set a flag, and
 * the finish callback sets DialogResult to OK or Abort. A Cancel close aborts the transfer unless
 * cancelling is blocked.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using GardeVik;
using RaceCon.Common;
using RaceCon.DeviceLayer;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.Model.Devices;

namespace RaceCon.GuiLayer
{
    public sealed class EcuDataDlg : DialogForm,
        IDeviceControllerObserver
    {
        #region Types

        /// <summary>
        /// Receives the file and the page-difference flags exactly as given to the download
        /// constructor.
        /// </summary>
        internal delegate bool downloadEH(BaseMemory file, bool rpDiffers, bool wpDiffers);

        internal delegate bool uploadEH(BaseMemory file, bool rpDiffers, bool wpDiffers, bool calibDiffers);

        #endregion


        #region Members

        readonly MeasuringDeviceController mDeviceController;

        readonly downloadEH mDownloadFunction;

        readonly uploadEH mUploadFunction;

        readonly BaseMemory mFile;

        readonly bool mRpDiffers;

        readonly bool mWpDiffers;

        readonly bool mCalibDiffers;

        /// <summary>
        /// Set only by the download constructor; while true, a Cancel close is refused.
        /// </summary>
        readonly bool PreventCancel;

        /// <summary>
        /// Set by the error callback and read by OnFinish to choose Abort instead of OK.
        /// </summary>
        bool IsError;

        IContainer components;

        ProgressBar progressBar;

        Label lblBytesCurrentMax;

        #endregion


        #region IDeviceControllerObserver

        void IDeviceControllerObserver.onChangedState(IDeviceController device, DeviceState state)
        {
        }

        void IDeviceControllerObserver.onTransferProgress(IDeviceController device, uint maxCount, uint currentCount, string message)
        {
            // Thread Synchronization
            BeginInvoke(new Action(() =>
            {
                // Text
                if (!string.IsNullOrEmpty(message))
                {
                    this.lblBytesCurrentMax.Text = message;
                }

                // ProgressBar
                if (currentCount >= maxCount)
                {
                    // Once the count reaches the maximum, including a zero maximum, the bar
                    // switches to an indeterminate marquee.
                    this.progressBar.Style = ProgressBarStyle.Marquee;
                }
                else
                {
                    this.progressBar.Style = ProgressBarStyle.Blocks;
                    this.progressBar.Maximum = (int)maxCount;
                    this.progressBar.Value = (int)currentCount;

                    if (string.IsNullOrEmpty(message))
                    {
                        // Adding one before truncating rounds the kilobytes up. For example,
                        // currentCount 2048 and maxCount 10240 give "3 of 11 KBytes", followed by
                        // "read" for an upload and "written" for a download.
                        int c = (int)((currentCount / 1024.0) + 1);
                        int m = (int)((maxCount / 1024.0) + 1);
                        this.lblBytesCurrentMax.Text =
                            $"{c} of {m} KBytes {(this.mUploadFunction != null ? "read" : "written")}...";
                    }
                }
            }));
        }

        void IDeviceControllerObserver.onError(IDeviceController device, uint deviceErrorCode)
        {
            // Only codes with the high bit set count as errors, because they turn negative when
            // cast to int; 0x80000001 sets IsError, while 5 is ignored.
            if ((int)deviceErrorCode >= 0)
            {
                return;
            }

            this.IsError = true;
        }

        void IDeviceControllerObserver.OnFinish(IDeviceController device)
        {
            // For a dialog shown with ShowDialog, setting DialogResult closes it, and
            // OnFormClosing then unregisters the observer.
            this.DialogResult = this.IsError ? DialogResult.Abort : DialogResult.OK;
        }

        #endregion

        #region Event Handler

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            if (this.mDeviceController == null)
            {
                return;
            }

            // The observer is registered before the transfer starts, so the first progress and
            // finish callbacks reach this dialog.
            this.mDeviceController.registerObserver(this);

            // start operation
            this.mUploadFunction?.Invoke(this.mFile, this.mRpDiffers, this.mWpDiffers, this.mCalibDiffers);
            // Each public constructor sets only one delegate, so only that operation runs; with
            // the private constructor neither runs.
            this.mDownloadFunction?.Invoke(this.mFile, this.mRpDiffers, this.mWpDiffers);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);

            // Clears any cancellation set earlier, so only the checks below decide whether the
            // dialog stays open.
            e.Cancel = false;

            // Only a Cancel close aborts the transfer; OK and Abort results come from OnFinish
            // after the transfer has ended.
            if (this.DialogResult == DialogResult.Cancel)
            {
                if (this.PreventCancel)
                {
                    e.Cancel = true;
                    // Returning early keeps the observer registered, because the dialog stays
                    // open.
                    return;
                }

                try
                {
                    // Abort async operation
                    this.mDeviceController?.abortTransfer(false);
                }
                catch (Exception ex)
                {
                    // An abort failure is only logged, and the close goes on.
                    RcLogger.Error(this, ex.Message);
                }
            }

            this.mDeviceController?.removeObserver(this);
        }

        #endregion


        #region Constructors

        private EcuDataDlg()
        {
            InitializeComponent();
        }

        EcuDataDlg(Device device, string title, string header, BaseMemory file)
            : this()
        {
            HeaderImage = device.getImageSmall3D();
            this.mDeviceController = device.DeviceController;
            Text = title;
            HeaderText = header;
            this.mFile = file;
        }

        internal EcuDataDlg(Device device, string title, string header, string description, downloadEH downloadFunction, BaseMemory file, bool rpDiffers, bool wpDiffers)
            : this(device, title, header, file)
        {
            this.mDownloadFunction = downloadFunction;

            this.mRpDiffers = rpDiffers;
            this.mWpDiffers = wpDiffers;

            // Builds a slash-separated list of the pages that differ: both flags give
            // "<ref>/<work>", one flag gives a single name and no flags give an empty string. The
            // last slash is then removed, and the result fills the {0} placeholder of description.
            var sb = new StringBuilder();
            if (rpDiffers)
            {
                sb.Append($"{App.Properties.Resources.strRefPage}/");
            }

            if (wpDiffers)
            {
                sb.Append($"{App.Properties.Resources.strWorkPage}/");
            }

            if (sb.Length > 0)
            {
                sb.Remove(sb.Length - 1, 1);
            }

            DescriptionText = string.Format(description, sb);

            this.PreventCancel = true;
            // A download cannot be cancelled: the button is disabled here, and OnFormClosing
            // refuses any Cancel close.
            getButton(ButtonsType.Cancel).Enabled = false;
        }

        internal EcuDataDlg(Device device, string title, string header, string description, uploadEH uploadFunction, BaseMemory file, bool rpDiffers, bool wpDiffers, bool calibDiffers)
            : this(device, title, header, file)
        {
            this.mUploadFunction = uploadFunction;

            this.mRpDiffers = rpDiffers;
            this.mWpDiffers = wpDiffers;
            this.mCalibDiffers = calibDiffers;

            var sb = new StringBuilder();
            if (rpDiffers)
            {
                sb.Append($"{App.Properties.Resources.strRefPage}/");
            }
            if (wpDiffers)
            {
                sb.Append($"{App.Properties.Resources.strWorkPage}/");
            }
            if (calibDiffers)
            {
                // The upload list can also name the adaptive page, and PreventCancel stays false,
                // so an upload can be aborted.
                sb.Append($"{App.Properties.Resources.strAdaptivePage}/");
            }
            if (sb.Length > 0)
            {
                sb.Remove(sb.Length - 1, 1);
            }

            DescriptionText = string.Format(description, sb);
        }

        #endregion


        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Shows only a Cancel button and brings the label and progress bar to the front of the
        /// z-order.
        /// </summary>
        private void InitializeComponent()
        {
            this.progressBar = new ProgressBar();
            this.lblBytesCurrentMax = new Label();
            this.SuspendLayout();
            // 
            // progressBar
            // 
            this.progressBar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.progressBar.Location = new Point(13, 89);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new Size(464, 23);
            this.progressBar.TabIndex = 1;
            // 
            // lblBytesCurrentMax
            // 
            this.lblBytesCurrentMax.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblBytesCurrentMax.Location = new Point(13, 62);
            this.lblBytesCurrentMax.Name = "lblBytesCurrentMax";
            this.lblBytesCurrentMax.Size = new Size(464, 24);
            this.lblBytesCurrentMax.TabIndex = 257;
            this.lblBytesCurrentMax.Text = "";
            this.lblBytesCurrentMax.TextAlign = ContentAlignment.MiddleRight;
            // 
            // EcuDataDlg
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Buttons = ButtonsType.Cancel;
            this.ClientSize = new Size(489, 182);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.lblBytesCurrentMax);
            this.MinimumSize = new Size(497, 216);
            this.Name = "EcuDataDlg";
            this.Text = " ";
            this.Controls.SetChildIndex(this.lblBytesCurrentMax, 0);
            this.Controls.SetChildIndex(this.progressBar, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
