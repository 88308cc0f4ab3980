/*
 * Records the frames that XCPLayer raises through LogEvent and shows them in a virtual list view.
 * A timer refreshes the view every 400 ms. Pressing Start subscribes OnLogEvent, which runs the
 * DAQ and device filters, appends accepted entries to mLogList, can also write them to a CSV file,
 * and sets UpdateNeeded. timer_Tick then resizes the list, and RetrieveVirtualItem builds each row
 * on demand. mLogList, Destinations, Counter and UpdateNeeded are shared between the event thread
 * and the UI, so every access locks mLogList. Column widths are restored when the handle is
 * created and saved when it is destroyed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Windows.Forms;
using Common;
using GardeVik;
using RaceCon.Common;
using RaceCon.DeviceLayer.XCP;

namespace RaceCon.GuiLayer
{
    public sealed partial class XCPLog : LogBase
    {
        #region ----- Contructor -------------------------------------------------------
        public XCPLog()
        {
            InitializeComponent();
            tsbStart.Image   = App.Properties.Resources.play;
            tsbSave.Image    = App.Properties.Resources.Save;
            tsbOpenFolder.Image = App.Properties.Resources.open;
            tsbClear.Image   = App.Properties.Resources.Delete;
            tsmiCopy.Image   = App.Properties.Resources.Copy;
            // The DAQ button is checked when daqFilter is off, meaning DAQ records are shown. Each
            // click flips the stored setting, copies it into daqFilter and shows the inverse on
            // the button.
            tsbDAQ.Checked   = !(daqFilter = RcSettings.Default.XCPLogFilterDAQ);
            tsbDAQ.Click    += (o, e) => tsbDAQ.Checked = !(daqFilter = RcSettings.Default.XCPLogFilterDAQ = !RcSettings.Default.XCPLogFilterDAQ);
            // The empty string is the "no filter" item. The saved device is added up front so it
            // can be preselected before any traffic has named it.
            deviceFilter     = RcSettings.Default.XCPLogDevice ?? string.Empty;
            tscbDeviceFilter.Items.Add(string.Empty);
            if (!string.IsNullOrEmpty(deviceFilter)) tscbDeviceFilter.Items.Add(deviceFilter);
            tscbDeviceFilter.SelectedItem = deviceFilter;
            // A SelectedIndex of -1 stores null, which OnLogEvent treats like the empty string
            // because it tests with IsNullOrEmpty.
            tscbDeviceFilter.SelectedIndexChanged += (o, e) =>
                deviceFilter = RcSettings.Default.XCPLogDevice = tscbDeviceFilter.SelectedIndex >= 0 ? (string)tscbDeviceFilter.SelectedItem : null;
            tslMsg.Visible = false;
        }
        #endregion

        #region ----- Methods ----------------------------------------------------------
        #region Overrides
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            InitColumns(tsLog, lvLog, RcSettings.Default.XCPLogColumns);
            // The timer starts only here, so no refresh runs before the list view has a handle.
            timer.Start();
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            // Column widths are joined with commas, e.g. widths 50 and 90 become "50,90", in the
            // order of the Columns collection. InitColumns reads this string back on the next
            // handle creation.
            RcSettings.Default.XCPLogColumns = lvLog.Columns.Cast<ColumnHeader>().Select(x => x.Width.ToString()).Aggregate((s1, s2) => s1 + "," + s2);
            base.OnHandleDestroyed(e);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            UpdateTitle(tsbStart.Checked, "XCP");
        }
        #endregion

        #region Event Handlers
        #region tsmi...
        private void tsmiCopy_Click(object sender, EventArgs e)
        {
            var sb = new StringBuilder();
            // The header's ';' separators become tabs to match the tab-separated rows, so a paste
            // into a spreadsheet splits the columns. All logged entries are copied, not just the
            // selected one.
            sb.AppendLine(CSVHeader.Replace(';', '\t'));

            lock (mLogList)
            {
                foreach (var item in mLogList)
                {
                    sb.AppendLine(item.ToCSVString('\t'));
                }
            }
            SafeClipboard.SetText(sb.ToString());
        }

        private void cmsLog_Opening(object sender, CancelEventArgs e)
        {
            LogBase.cmsLog_Opening(cmsLog, tsmiColumns, lvLog);
        }

        private void tsmiReset2Default_Click(object sender, EventArgs e)
        {
            LogBase.ResetColumns(this.lvLog);
        }
        #endregion

        #region tsb...
        private void tsbClear_Click(object sender, EventArgs e)
        {
            lock (mLogList)
            {
                // Clearing under the lock keeps OnLogEvent from adding an entry between these
                // resets. The next tick then shrinks VirtualListSize to 0.
                mLogList.Clear();
                Destinations.Clear();
                Elapsed = -1;
                Counter = 0;
                UpdateNeeded = true;
            }
        }

        private void tsbStart_Click(object sender, EventArgs e)
        {
            if (tsbStart.Checked)
            {
                // The counters are reset before subscribing, so the first event after Start counts
                // from zero.
                Elapsed = -1;
                Counter = 0;
                XCPLayer.LogEvent += OnLogEvent;
            }
            else
            {
                XCPLayer.LogEvent -= OnLogEvent;
            }
            tslMsg.Visible = tsbStart.Checked;
            UpdateTitle(tsbStart.Checked, "XCP");
        }

        private void tsbSave_Click(object sender, EventArgs e)
        {
            SaveLog(tsbSave, LogFileName, CSVHeader, mLogList);
        }

        private void tsbOpenFolder_Click(object sender, EventArgs e)
        {
            OpenFolder(LogFileName);
        }
        #endregion

        #region tscbDeviceFilter
        private void tscbDeviceFilter_DropDown(object sender, EventArgs e)
        {
            tscbDeviceFilter.BeginUpdate();
            // The selected device is read before the items are cleared and selected again after
            // the rebuild. The list is rebuilt from destinations seen so far, so a device only
            // appears once it has logged traffic, apart from the one currently selected.
            var selItem = tscbDeviceFilter.SelectedItem as string;
            tscbDeviceFilter.Items.Clear();

            tscbDeviceFilter.Items.Add(string.Empty);
            lock (mLogList)
            {
                tscbDeviceFilter.Items.AddRange(Destinations.ToArray());
            }
            if (!string.IsNullOrEmpty(selItem) && !tscbDeviceFilter.Items.Contains(selItem)) tscbDeviceFilter.Items.Add(selItem);
            var selIndex = selItem != null ? tscbDeviceFilter.Items.IndexOf(selItem) : -1;
            // If there was no selection or it is no longer listed, index 0 (the empty "no filter"
            // item) is chosen. Setting the index raises SelectedIndexChanged, which stores the
            // device.
            tscbDeviceFilter.SelectedIndex = selIndex >= 0 ? selIndex : 0;
            tscbDeviceFilter.EndUpdate();
        }

        private void tscbDeviceFilter_DropDownClosed(object sender, EventArgs e)
        {
            // The device filter only acts on entries arriving later in OnLogEvent. Entries already
            // in mLogList are not filtered again.
            UpdateNeeded = true;
            lvLog.Focus();
        }
        #endregion

        private void timer_Tick(object sender, EventArgs e)
        {
            // Nothing is redrawn while the control is hidden or no entry has changed since the
            // last tick.
            if (this.IsInvisible || !this.UpdateNeeded) return;
            lock (this.mLogList)
            {
                this.lvLog.SuspendDrawing();
                // IsTrackEnd is read before the size changes, so a view that sat at the last row
                // follows the new rows.
                var trackEnd = IsTrackEnd(lvLog);

                var count = this.mLogList.Count;
                this.lvLog.VirtualListSize = count;
                this.tsbClear.Enabled = this.tsmiCopy.Enabled = count > 0;
                this.UpdateNeeded = false;

                if (trackEnd && count > 0)
                {
                    // Reading Items in virtual mode raises RetrieveVirtualItem on this same
                    // thread. It takes the same lock again, which Monitor allows.
                    var item = lvLog.Items[count - 1];
                    item.EnsureVisible();
                    item.Focused = item.Selected = true;
                }
                this.lvLog.ResumeDrawing(true);
                this.tslMsg.Text = GetMsgPerSec();
            }
        }

        private void lvLog_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            lock (mLogList)
            {
                // An out-of-range index yields a row of empty strings, one per column, instead of
                // throwing. This can happen, for example, after a clear and before the next tick.
                var entry = e.ItemIndex >= 0 && e.ItemIndex < this.mLogList.Count ? this.mLogList[e.ItemIndex] : null;
                // Sent entries are drawn green and received ones blue.
                e.Item = entry != null ? new ListViewItem(new string[]
                {
                entry.StrKind, entry.StrTimestamp, entry.StrSender, entry.StrLen, entry.StrCtr, entry.StrType, entry.StrPayLoad, entry.StrAscii
                })
                { ForeColor = entry.IsSent ? Color.Green : Color.Blue }
                : new ListViewItem(Enumerable.Repeat(string.Empty, lvLog.Columns.Count).ToArray());
            }
        }
        #endregion
        #endregion

        #region ----- Variables and Properties -------------------------------------------
        #region Privates
        private const string CSVHeader = "Kind;Time;Sender;Length;Ctr;Type;Payload;ASCII";
        private static readonly string LogFileName = Path.Combine(ApplicationPaths.UnversionedAppDataPath, "RCXCPLog.csv");
        /// <summary>
        /// Holds the destinations of logged entries for the device drop-down. It is rebuilt after
        /// the list is trimmed.
        /// </summary>
        private readonly HashSet<string> Destinations = new HashSet<string>();
        private readonly List<XCPLayer.LogEntry> mLogList = new List<XCPLayer.LogEntry>();
        private string deviceFilter;
        private bool daqFilter;
        /// <summary>
        /// Writers set this flag under the lock; timer_Tick clears it after resizing the view.
        /// </summary>
        private bool UpdateNeeded;
        #endregion
        #endregion
    }

    public partial class XCPLog
    {
        #region ----- Variables and Properties -------------------------------------------
        #region Privates
        private void OnLogEvent(object sender, XCPLayer.LogEventArgs e)
        {
            // When DAQ records are hidden, a received frame is dropped if its byte at
            // PayloadOffset is below 252. Values from 252 up pass, and sent frames always pass.
            if (daqFilter && !e.Entry.IsSent && e.Entry.Frame.Data[e.Entry.Provider.PayloadOffset] < 252) return;
            // A non-empty device filter keeps only entries whose Provider.Dst equals it exactly.
            if (!string.IsNullOrEmpty(deviceFilter) && deviceFilter != e.Entry.Provider.Dst) return;

            lock (this.mLogList)
            {
                this.Counter++;
                if (CheckWriteToFile(tsbSave_Click))
                {
                    // Rows in the file use ';', matching CSVHeader, unlike the tab-separated
                    // clipboard copy.
                    this.mLogFile.WriteLine(e.Entry.ToCSVString(';'));
                }

                Destinations.Add(e.Entry.Provider.Dst);
                this.mLogList.Add(e.Entry);
                // When CheckMaximum reports that the list was trimmed, Destinations is rebuilt
                // from the remaining entries. Devices whose entries are all gone then drop out of
                // the drop-down.
                if (CheckMaximum<XCPLayer.LogEntry>(mLogList))
                {
                    Destinations.Clear();
                    for (var i = mLogList.Count - 1; i >= 0; i--)
                    {
                        Destinations.Add(mLogList[i].Provider.Dst);
                    }
                }
                this.UpdateNeeded = true;
            }
        }
        #endregion
        #endregion
    }
}
