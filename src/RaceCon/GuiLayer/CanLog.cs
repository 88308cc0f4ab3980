/*
 * A user control that shows a live CAN bus log. While the start button is checked, receiveCanData
 * is registered with CANDevice. Each frame it gets goes into a full list and, if it passes the
 * Rx/Tx and ID filters, into a displayed list. The virtual ListView reads rows from the displayed
 * list on demand, and a UI timer resizes it when new rows arrive. Changing a filter rebuilds the
 * displayed list from the full list. Each collection is locked on its own object because the
 * callback, the timer and the UI handlers all touch it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using GardeVik;
using RaceCon.Common;
using RaceCon.DeviceLayer;
using static RaceCon.DeviceLayer.CANDevice;
using RaceCon.Model;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// GUI component for handling the CAN log.
    /// </summary>
    public sealed partial class CanLog : LogBase
    {
        // Path for log file
        private static readonly string LogFileName = Path.Combine(ApplicationPaths.UnversionedAppDataPath, "RCCANLog.csv");

        /// <summary>
        /// Eight semicolon-separated column names, passed to SaveLog with the log file path;
        /// receiveCanData writes frames with the same ";" separator.
        /// </summary>
        private const string CSVHeader = "Kind;Date;Time;Id;Ex;Data;ASCII;Sender";

        // List to contain and manage CAN log entries
        private readonly List<CANFrame> mLogList = new List<CANFrame>();
        // List to contain and manage CAN entries displayed
        private readonly List<CANFrame> mDisplayedLogList = new List<CANFrame>();

        /// <summary>
        /// Mirror the Tx/Rx button check states; both start true, and the constructor copies them
        /// onto the buttons.
        /// </summary>
        private bool mLogTx = true;
        private bool mLogRx = true;
        /// <summary>
        /// Set by receiveCanData when a frame reaches the displayed list, and cleared by
        /// updateRowCount after it resizes the view.
        /// </summary>
        private bool mChangedList;
        /// <summary>
        /// CAN ID to show; 0 means no ID filter, as the combo tooltip states.
        /// </summary>
        private uint mCANIdFilter;
        /// <summary>
        /// Distinct IDs seen since the last clear, used to refill the ID filter combo.
        /// </summary>
        private readonly HashSet<uint> mCanIdHash = new HashSet<uint>();

        /// <summary>
        /// Initializes a new instance of the <see cref="CanLog"/> class.
        /// </summary>
        public CanLog()
        {
            // Must run first, because every control used below is created here.
            InitializeComponent();

            tsbStart.Image = App.Properties.Resources.play;
            tsbSave.Image = App.Properties.Resources.Save;
            tsbOpenFolder.Image = App.Properties.Resources.open;
            tsbRx.Image = App.Properties.Resources.RightBlue;
            tsbRx.Checked = mLogRx;
            tsbTx.Image = App.Properties.Resources.LeftGreen;
            tsbTx.Checked = mLogTx;
            tsbSendCfg.Image = App.Properties.Resources.Toolbox;
            tsbClear.Image = App.Properties.Resources.Delete;
            tsmiCopy.Image = App.Properties.Resources.Copy;
            // The filter combo starts with the single item "0". SelectedIndexChanged is already
            // wired, so selecting it parses 0 and runs filter() on the empty lists.
            tscbIdFilter.Items.Add(0.ToString("X"));
            tscbIdFilter.SelectedIndex = 0;

            // The rate label is shown only while logging; tsbStart_Click toggles it.
            tslMsg.Visible = false;

            // The send-configuration button is hidden without a master license;
            // LicenseVerifier_LicenseChanged keeps it in sync afterwards.
            if (!LicenseVerifier.LicenseProperties.IsMasterLicense)
            {
                this.tsbSendCfg.Visible = false;
            }

            LicenseVerifier.LicenseChanged += this.LicenseVerifier_LicenseChanged;
        }

        /// <summary>
        /// Raised when the value of the <see cref="Control.Handle"/> property is assigned.
        /// </summary>
        /// <param name="e">The arguments for this event.</param>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            // Column widths come from the comma-separated string that OnHandleDestroyed saves.
            InitColumns(this.tsLog, this.lvLog, RcSettings.Default.CANLogColumns);

            // Every 400 ms tick refreshes the rate label and calls updateRowCount.
            this.timer.Start();
        }

        /// <summary>
        /// Raised when the value of the <see cref="Control.Handle"/> property is about to be destroyed.
        /// </summary>
        /// <param name="e">The arguments for this event.</param>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            // Saves widths in Columns order, joined by commas, e.g. "40,80,50,30,200,100,80" for
            // the seven columns.
            RcSettings.Default.CANLogColumns = lvLog.Columns.Cast<ColumnHeader>().Select(x => x.Width.ToString()).Aggregate((s1, s2) => s1 + "," + s2);

            base.OnHandleDestroyed(e);
        }

        /// <summary>
        /// Raised when the <see cref="Control.Visible"/> property changes.
        /// </summary>
        /// <param name="e">The arguments for this event.</param>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            this.UpdateTitle(this.tsbStart.Checked, "CAN");
        }

        /// <summary>
        /// Receives a CAN frame into the log.
        /// </summary>
        /// <param name="sender">Object raising the event (unused).</param>
        /// <param name="e">CAN event arguments.</param>
        private void receiveCanData(object sender, CANEventArgs e)
        {
            // Counts every received frame, whether or not it is displayed.
            this.Counter++;

            // The file line is written before any filtering, so the file gets frames the view may
            // hide.
            if (this.CheckWriteToFile(this.tsbSave_Click))
            {
                this.mLogFile.WriteLine(e.Frame.toString(";"));
            }

            // The full list keeps frames regardless of filters so filter() can rebuild the view
            // from it.
            lock (this.mLogList)
            {
                this.mLogList.Add(e.Frame);
                this.CheckMaximum(this.mLogList);
            }

            lock (this.mCanIdHash)
            {
                // Update ID list for filtering
                this.mCanIdHash.Add(e.Frame.Id);
            }

            // Only frames that pass the current filters reach the view; the flag makes the next
            // timer tick resize it.
            if (!this.isFiltered(e.Frame))
            {
                this.mChangedList = true;

                lock (this.mDisplayedLogList)
                {
                    this.mDisplayedLogList.Add(e.Frame);
                }
            }

            // The count check and the RemoveRange run under the same lock, and trimming from index
            // 0 drops the oldest frames so the displayed list never exceeds maxCount.
            lock (this.mDisplayedLogList)
            {
                if (this.mDisplayedLogList.Count > maxCount)
                {
                    this.mDisplayedLogList.RemoveRange(0, this.mDisplayedLogList.Count - maxCount);
                }
            }
        }

        /// <summary>
        /// Returns true when the frame must be hidden. With filter 0x100, a frame with ID 0x200 is
        /// hidden. With filter 0 the ID test is skipped, and a TX frame is then hidden only if
        /// mLogTx is false.
        /// </summary>
        private bool isFiltered(CANFrame frame)
        {
            if ((0 < this.mCANIdFilter) && (this.mCANIdFilter != frame.Id))
            {
                return true;
            }
            if (!this.mLogTx && (frame.Dir == Direction.TX))
            {
                return true;
            }
            if (!this.mLogRx && (frame.Dir == Direction.RX))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Rebuilds the displayed list from the full list while holding both locks, the
        /// displayed-list lock first. It then sets the new row count, scrolls to the top, and
        /// selects the last row and scrolls it into view. The catch repeats the scroll and
        /// selection steps, and finally restores the cursor.
        /// </summary>
        private void filter()
        {
            Cursor tmpCur = this.Cursor;
            try
            {
                this.Cursor = Cursors.WaitCursor;
                lock (this.mDisplayedLogList)
                {
                    this.mDisplayedLogList.Clear();
                    lock (this.mLogList)
                    {
                        for (int i = 0; i < this.mLogList.Count; i++)
                        {
                            CANFrame frame = this.mLogList[i];
                            if (!this.isFiltered(frame))
                            {
                                this.mDisplayedLogList.Add(frame);
                            }
                        }
                    }
                }

                if (this.lvLog.Items.Count > 0)
                {
                    this.lvLog.EnsureVisible(0);
                }

                this.lvLog.VirtualListSize = this.mDisplayedLogList.Count;

                if (this.lvLog.Items.Count > 0)
                {
                    this.lvLog.EnsureVisible(0);
                }

                if (this.lvLog.Items.Count > 0)
                {
                    ListViewItem lvi = this.lvLog.Items[this.lvLog.Items.Count - 1];
                    lvi.Selected = lvi.Focused = true;
                    lvi.EnsureVisible();
                }
            }
            catch
            {
                if (this.lvLog.Items.Count > 0)
                {
                    this.lvLog.EnsureVisible(0);
                }
                if (this.lvLog.Items.Count > 0)
                {
                    ListViewItem lvi = this.lvLog.Items[this.lvLog.Items.Count - 1];
                    lvi.Selected = lvi.Focused = true;
                    lvi.EnsureVisible();
                }
            }
            finally
            {
                this.Cursor = tmpCur;
            }
        }

        /// <summary>
        /// Runs on the UI timer and does nothing unless new frames were displayed. TryEnter makes
        /// this tick skip instead of waiting when the displayed list is locked; the flag stays set,
        /// so a later tick retries.
        /// </summary>
        private void updateRowCount()
        {
            if (!this.mChangedList)
            {
                return;
            }

            // Read before the row count changes; it decides whether the newest row is selected and
            // scrolled into view.
            bool tTrackEnd = LogBase.IsTrackEnd(this.lvLog);

            if (!Monitor.TryEnter(this.mDisplayedLogList))
            {
                return;
            }

            // Clear and Copy are enabled only while rows are displayed.
            this.tsbClear.Enabled = this.tsmiCopy.Enabled = this.mDisplayedLogList.Count > 0;
            try
            {
                this.lvLog.VirtualListSize = this.mDisplayedLogList.Count;
                if (tTrackEnd && this.lvLog.Items.Count > 0)
                {
                    ListViewItem lvi = this.lvLog.Items[this.lvLog.Items.Count - 1];
                    lvi.Selected = lvi.Focused = true;
                    lvi.EnsureVisible();
                }
            }
            catch
            {
                if (tTrackEnd && this.lvLog.Items.Count > 0)
                {
                    ListViewItem lvi = this.lvLog.Items[this.lvLog.Items.Count - 1];
                    lvi.Selected = lvi.Focused = true;
                    lvi.EnsureVisible();
                }
            }
            finally
            {
                // Runs on every pass that took the lock, and releases the monitor TryEnter
                // acquired.
                this.lvLog.Invalidate();
                this.mChangedList = false;
                Monitor.Exit(this.mDisplayedLogList);
            }
        }

        /// <summary>
        /// Builds one row whose seven strings follow the lvLog column order: Rx/Tx, Time, Id, Ex,
        /// Data, ASCII, Sender. Ex shows "X" for extended IDs. Sender is the application name for
        /// TX and the frame source's text for RX.
        /// </summary>
        private ListViewItem createListViewItem(CANFrame frame)
        {
            bool tmpIsTx = frame.Dir == Direction.TX;
            ListViewItem tmpItem = new ListViewItem(new string[]
            {
                tmpIsTx ? "TX" : "RX",
                frame.StrTimestamp,
                frame.StrId,
                frame.IsExtendedId ? "X" : string.Empty,
                frame.StrData,
                frame.StrAscii,
                tmpIsTx ? Application.ProductName : frame.Source?.ToString()
            });
            tmpItem.ForeColor = tmpIsTx ? Color.Green : Color.Blue;

            return tmpItem;
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // Skips refreshing the label and rows while the control is not visible.
            if (this.IsInvisible)
            {
                return;
            }
            this.tslMsg.Text = this.GetMsgPerSec();
            this.updateRowCount();
        }

        /// <summary>
        /// Virtual mode asks for each row by index. An index outside the displayed list gets a row
        /// with one empty string per column instead of throwing.
        /// </summary>
        private void lvLog_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            lock (this.mDisplayedLogList)
            {
                e.Item = ((e.ItemIndex < 0) || (e.ItemIndex >= this.mDisplayedLogList.Count))
                    ? new ListViewItem(Enumerable.Repeat(string.Empty, lvLog.Columns.Count).ToArray())
                    : this.createListViewItem(this.mDisplayedLogList[e.ItemIndex]);
            }
        }

        /// <summary>
        /// Empties all three collections under their own locks and sets the view to zero rows.
        /// </summary>
        private void tsbClear_Click(object sender, EventArgs e)
        {
            lock (this.mLogList)
            {
                this.mLogList.Clear();
            }
            lock (this.mDisplayedLogList)
            {
                this.mDisplayedLogList.Clear();
            }
            // Cleared under the lock that receiveCanData takes on this set, like the two lists
            // above.
            lock (this.mCanIdHash)
            {
                this.mCanIdHash.Clear();
            }
            this.tsbClear.Enabled = false;
            this.lvLog.VirtualListSize = 0;
        }

        /// <summary>
        /// With CheckOnClick, Checked already holds the new state when Click fires. Unchecking
        /// unregisters the callback, which Dispose also does.
        /// </summary>
        private void tsbStart_Click(object sender, EventArgs e)
        {
            this.tslMsg.Visible = this.tsbStart.Checked;
            this.UpdateTitle(this.tsbStart.Checked, "CAN");

            if (!this.tsbStart.Checked)
            {
                CANDevice.removeCallback(this.receiveCanData);
            }
            else
            {
                CANDevice.addCallback(this.receiveCanData, uint.MaxValue);
            }
        }

        /// <summary>
        /// Each direction toggle updates its flag and rebuilds the view.
        /// </summary>
        private void tsbTx_Click(object sender, EventArgs e)
        {
            this.mLogTx = this.tsbTx.Checked;
            this.filter();
        }

        private void tsbRx_Click(object sender, EventArgs e)
        {
            this.mLogRx = this.tsbRx.Checked;
            this.filter();
        }

        private void tscbIdFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Items are upper-case hex text, so "1A3" parses to 419; "0" turns the ID filter off.
            this.mCANIdFilter = uint.Parse(this.tscbIdFilter.SelectedItem as string, System.Globalization.NumberStyles.AllowHexSpecifier);
            this.filter();
        }

        /// <summary>
        /// Refills the combo from the seen IDs each time it gains focus, with "0" always present.
        /// Sorted compares text, so "100" lists before "7F". The previous selection is restored by
        /// matching text; setting SelectedIndex re-runs the filter.
        /// </summary>
        private void tscbIdFilter_Enter(object sender, EventArgs e)
        {
            string tmpSel = "0";
            if (this.tscbIdFilter.SelectedItem != null)
            {
                tmpSel = this.tscbIdFilter.SelectedItem.ToString();
            }

            this.tscbIdFilter.Items.Clear();
            this.tscbIdFilter.Items.Add(0.ToString("X"));
            lock (this.mCanIdHash)
            {
                foreach (uint _id in this.mCanIdHash)
                {
                    this.tscbIdFilter.Items.Add(_id.ToString("X"));
                }
            }

            for (int i = this.tscbIdFilter.Items.Count - 1; i >= 0; i--)
            {
                if (tmpSel == this.tscbIdFilter.Items[i].ToString())
                {
                    this.tscbIdFilter.SelectedIndex = i;
                    break;
                }
            }
        }

        /// <summary>
        /// After the drop-down closes, row selection is cleared and focus returns to the list.
        /// </summary>
        private void tscbIdFilter_DropDownClosed(object sender, EventArgs e)
        {
            this.lvLog.SelectedIndices.Clear();
            this.lvLog.Focus();
        }

        private void tsbSave_Click(object sender, EventArgs e)
        {
            // Passes the displayed list, so the save follows the current filters.
            this.SaveLog(this.tsbSave, LogFileName, CSVHeader, this.mDisplayedLogList);
        }

        private void tsmiCopy_Click(object sender, EventArgs e)
        {
            // One tab-separated line per displayed frame, built under the lock; the clipboard is
            // set after the lock is released.
            StringBuilder s = new StringBuilder();
            lock (this.mDisplayedLogList)
            {
                for (int i = 0; i < this.mDisplayedLogList.Count; i++)
                {
                    s.AppendLine(this.mDisplayedLogList[i].toString("\t"));
                }
            }
            SafeClipboard.SetText(s.ToString());
        }

        private void cmsLog_Opening(object sender, CancelEventArgs e)
        {
            LogBase.cmsLog_Opening(this.cmsLog, this.tsmiColumns, this.lvLog);
        }

        private void tsmiReset2Default_Click(object sender, EventArgs e)
        {
            LogBase.ResetColumns(this.lvLog);
        }

        /// <summary>
        /// Loads the saved send configuration, or starts with a new one if no file exists. It shows
        /// the dialog modally and writes the data back whatever the dialog returns. A failure in
        /// loading, the dialog or saving is reported both to the message model and the logger.
        /// </summary>
        private void tsbSendCfg_Click(object sender, EventArgs e)
        {
            try
            {
                string path = Path.Combine(ApplicationPaths.UnversionedAppDataPath, "CANSendCfgData.xml");
                CANSendCfgData data;

                if (File.Exists(path))
                {
                    data = CANSendCfgData.deserialize(path);
                }
                else
                {
                    data = new CANSendCfgData();
                }

                using (CANSendCfgDlg canSendCfgDlg = new CANSendCfgDlg(data))
                {
                    _ = canSendCfgDlg.ShowDialog(this);
                    data.serialize(path);
                }
            }
            catch (Exception ex)
            {
                MessageModel.AddLogMessage(LogLevel.Error, App.Properties.Resources.strCouldNotLoadCANSendCfgDataXml);
                RcLogger.Error(this, App.Properties.Resources.strCouldNotLoadCANSendCfgDataXml, ex);
            }
        }

        /// <summary>
        /// Handles click of Open containing folder -button.
        /// </summary>
        private void tsbOpenFolder_Click(object sender, EventArgs e)
        {
            // Opens the folder that holds the CSV log file.
            OpenFolder(LogFileName);
        }

        /// <summary>
        /// Handles toggling of <see cref="LicenseVerifier.LicenseProperties.IsMasterLicense"/>.
        /// </summary>
        private void LicenseVerifier_LicenseChanged(object sender, EventArgs e)
        {
            // Shows or hides the send-configuration button to match the current license.
            this.tsbSendCfg.Visible = LicenseVerifier.LicenseProperties.IsMasterLicense;
        }
    }
}
