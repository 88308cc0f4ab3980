/*
 * Waits for a USB stick, shows its size, then formats it once the user confirms and reports the
 * outcome. The constructor fills the max-file-count choice, sets the progress target and registers
 * the dialog as an observer of a BFSDevice. A timer polls the device until a stick is mounted and
 * then enables Format. The Format click asks for confirmation and calls formatCard. Progress
 * reports from the base class reach updateProgress on the UI thread, and at completion mErrorCode
 * (set by onError) decides between success and failure.
 */
using System;
using System.Windows.Forms;
using GardeVik;
using RaceCon.DeviceLayer;
using RaceCon.Model;
using RaceCon.Model.Devices;

namespace RaceCon.GuiLayer
{
    public partial class FormatUSBStickDlg : BaseMemoryCardObserver
    {
        /// <summary>
        /// Created in the constructor; the timer reads its connection state and size, and the
        /// Format click starts formatting on it.
        /// </summary>
        private readonly BFSDevice mBFSDevice;

        public FormatUSBStickDlg(PlatformLogger systemLogger)
        {
            InitializeComponent();

            // With no logger, or no GroupLogger in it, this is null and the fixed single-value
            // list below is used.
            var sysLogDLL = systemLogger?.getDirectBoxElement<GroupLogger>();

           var maxMeasFileCounts = sysLogDLL != null ? sysLogDLL.GetMeasPartitionMaxFileCounts() : new uint[]{ 679 };
           foreach (var maxMeasFileCount in maxMeasFileCounts)
            {
                cmbMaxFileCnt.Items.Add(maxMeasFileCount);
            }
            // With fewer than two choices there is nothing to pick, so the first item is selected
            // and the panel is hidden.
            if (cmbMaxFileCnt.Items.Count < 2)
            {
                cmbMaxFileCnt.SelectedIndex = 0;
                pnlSystemLogger.Visible = false;
            }
            else
            {
                //Initially activate the current settings on target.
                cmbMaxFileCnt.SelectedItem = sysLogDLL?.GetMaxFilesOnMeasPartition();
                lblSystemLogger.Text = String.Format(App.Properties.Resources.strUSBFormatSysLoggerMsg, systemLogger?.Name);
                toolTip.SetToolTip(cmbMaxFileCnt, App.Properties.Resources.strTTBFSMaXFileCountDesc);
            }
            HeaderImage = App.Properties.Resources.rcfl_tools_extras_usbstick_32px;
            // Base-class progress callbacks are posted to this method, so it must be set before
            // any format starts.
            setProgressHandler(updateProgress);

            Buttons = ButtonsType.Close | ButtonsType.Format;
            // Buttons start disabled; the timer enables Format after the stick is mounted.
            DisabledButtons = true;
            SetButtonText(ButtonsType.Format, "&" + App.Properties.Resources.strFmtUSBFmtBtnText);

            msrInfoPanel.Text = App.Properties.Resources.strWaitingForUSBStickMsg;
            msrInfoPanel.InfoIcon = App.Properties.Resources.messages;
            pbFormatting.Style = ProgressBarStyle.Marquee;

            // registerObserver routes the device's progress and error callbacks into the
            // base-class interface methods.
            mBFSDevice = new BFSDevice(onBlockedFlashApi);
            mBFSDevice.registerObserver(this);
        }

        private void onBlockedFlashApi(object sender, EventArgs args)
        {
            // The callback may arrive off the UI thread, so it reposts itself there with the same
            // arguments and returns.
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler(onBlockedFlashApi), new[] { sender, args });
                return;
            }

            Hide();
            TaskDialog.MessageBox(this, Application.ProductName,
                App.Properties.Resources.strAccessFlashApiDenied,
                App.Properties.Resources.strFlashApiUsedByAnotherProcess,
                TaskDialogButtons.OK, SysIcons.Error);
            Close();
        }

        private void updateProgress(uint maxCount, uint currentCount)
        {
            // Maximum is set before Value so Value stays in range; e.g. max 100, current 40 shows
            // 40%.
            pbFormatting.Maximum = (int)maxCount;
            pbFormatting.Value = (int)currentCount;
         
            // Completion is current equal to max; a nonzero mErrorCode from onError turns it into
            // a failure.
            if (maxCount == currentCount)
            {
                if (mErrorCode == 0)
                    transactionSuccessful();
                else
                    transactionFailed();
            }
        }

        private void timerUSBStick_Tick(object sender, EventArgs e)
        {
            try
            {
                // Keeps polling every tick until the device state reaches Reconnecting or later,
                // so this relies on the enum's ordering.
                if (mBFSDevice == null || mBFSDevice.ConnectionState < DeviceState.Reconnecting) return;

                // Stopped first so the mount and UI setup run once and later ticks can't re-enter.
                timerUSBStick.Stop();

                mBFSDevice.mountDataSource();

                // Integer division by 1,000,000, e.g. 8,000,000,000 bytes shows as 8000.
                lSize.Text = string.Format(App.Properties.Resources.strFmtUSBSize, mBFSDevice.CardSize64 / 1000000); //convert from "bytes" into human readable "MBytes"
                lStatus.Text = App.Properties.Resources.strFmtUSBStatePluggedIn;
                pbFormatting.Style = ProgressBarStyle.Blocks;
                msrInfoPanel.InfoIcon = App.Properties.Resources.messages;
                msrInfoPanel.Text = App.Properties.Resources.strFmtUSBMsg;
                SetButtonState(ButtonsType.Format, true);
            }
            catch (Exception exc)
            {
                // The timer stays stopped after an error, so no further polling happens.
                timerUSBStick.Stop();

                TaskDialog.MessageBox(this, Application.ProductName, App.Properties.Resources.strFmtUSBExcpt,
                    exc.Message, TaskDialogButtons.OK, SysIcons.Error);
            }
        }

        private void FormatUSBStickDlg_ButtonClicked(object sender, EventArgs e)
        {
            // The button's Tag holds its ButtonsType; only Format is acted on here.
            var button = (ButtonsType)(sender as Button).Tag;
            if (button == ButtonsType.Format)
            {
                var res = TaskDialog.MessageBox(this, Application.ProductName,
                  App.Properties.Resources.strFmtUSBStickMainInstr,
                  App.Properties.Resources.strFmtUSBStickContent,
                  TaskDialogButtons.YesNo, SysIcons.Warning);

                // Any answer but Yes leaves the dialog unchanged.
                if (res != DialogResult.Yes)
                    return;

                Cursor = Cursors.WaitCursor;

                try
                {
                    // Disable close button
                    // Close button state will be enabled after successful format
                    SetButtonState(ButtonsType.Close, false);
                    // Both stay disabled while formatting; transactionSuccessful or
                    // transactionFailed re-enables them.
                    SetButtonState(ButtonsType.Format, false);

                    // The unbox needs a uint item as added in the constructor. A false result is
                    // only logged, and the UI still moves to the formatting state.
                    if (!mBFSDevice.formatCard((uint)cmbMaxFileCnt.SelectedItem))
                        MessageModel.AddLogMessage(LogLevel.Error, App.Properties.Resources.strFmtUSBInfoFailed);
                    lStatus.Text = App.Properties.Resources.strFmtUSBStateFormatting;
                    msrInfoPanel.InfoIcon = App.Properties.Resources.messages;
                    msrInfoPanel.Text = App.Properties.Resources.strFmtUSBInfoFormatting;
                }
                catch
                {
                    // An exception from the cast or formatCard shows the failure state at once.
                    transactionFailed();
                }
                finally
                {
                    Cursor = Cursors.Default;
                }
            }
        }

        private void transactionFailed()
        {
            HeaderImage = App.Properties.Resources.fail;
            lStatus.Text = App.Properties.Resources.strFmtUSBStateFailed;
            msrInfoPanel.InfoIcon = App.Properties.Resources.errors;
            msrInfoPanel.Text = App.Properties.Resources.strFmtUSBInfoFailed;

            // Both buttons are re-enabled so the user can retry or leave.
            SetButtonState(ButtonsType.Format, true);
            SetButtonState(ButtonsType.Close, true);
            MessageModel.AddLogMessage(LogLevel.Message, msrInfoPanel.Text);
        }

        private void transactionSuccessful()
        {
            HeaderImage = App.Properties.Resources.success;
            lFormat.Text = App.Properties.Resources.strFmtUSBBFSFmtValid;
            lStatus.Text = App.Properties.Resources.strFmtUSBStateSuccessful;
            msrInfoPanel.InfoIcon = App.Properties.Resources.success_16;
            // The message includes the file count that was chosen for the format.
            msrInfoPanel.Text = string.Format(App.Properties.Resources.strFmtUSBInfoSuccessful, (uint)cmbMaxFileCnt.SelectedItem);

            SetButtonText(ButtonsType.Close, App.Properties.Resources.strClose);
            // Format stays disabled after success; only Close is offered.
            SetButtonState(ButtonsType.Format, false);
            SetButtonState(ButtonsType.Close, true);

            MessageModel.AddLogMessage(LogLevel.Message, msrInfoPanel.Text);
        }
    }
}
