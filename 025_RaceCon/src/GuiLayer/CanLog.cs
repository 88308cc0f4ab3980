/*
 * Shows CAN traffic from CANDevice in a virtual list view and can also write it to a
 * semicolon-separated file. While the log runs, each batch from the device callback goes into
 * addCanMessage. That method writes the batch to the open file, appends it to a capped full list,
 * updates a last-data-per-ID table and adds the messages that pass isFiltered to a capped display
 * list. The 400 ms timer shows the message rate and, when the display list has changed, resizes
 * the virtual list so lvLog_RetrieveVirtualItem can build rows on demand. Toolbar toggles change
 * the filter fields and call filter, which rebuilds the display list from the full list. Both
 * lists are always locked display-first, then full, and the ID table is locked inside them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using RaceCon.Common;
using RaceCon.Common.GuiLayer;
using RaceCon.DeviceLayer;
using RaceCon.DeviceLayer.Cpal;
using Common.Logging;
using DevExpress.XtraBars.Docking;
using GardeVik;
using DevExpress.XtraBars.Ribbon;
using RaceCon.Model;
using App.Properties;
using ApplicationPaths = RaceCon.Common.ApplicationPaths;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Displays and saves a CAN line.
    /// </summary>
    public sealed class CanLog : System.Windows.Forms.UserControl
    {
        #region Members

        /// <summary>
        /// True until the Start button is checked; while true, addCanMessage discards every
        /// incoming batch.
        /// </summary>
        bool mStopped = true;
        const int mTimerIntervall = 400;
        readonly string mLogFilename = string.Empty;
        /// <summary>
        /// Cap for both lists: the display list is trimmed to this count on every add, and the full
        /// list once it passes this count plus 1000.
        /// </summary>
        const int maxCount = 10000;
        bool mLogTx = true;
        bool mLogRx = true;
        bool mLogCAN = true;
        bool mLogCCP = true;
        bool mLogDAQ = true;
        /// <summary>
        /// Maps each CAN ID seen to its last data word; it supplies the entries of the ID filter
        /// combo and the comparison for the differing filter.
        /// </summary>
        readonly Hashtable mCanIdHash = new Hashtable();
        bool mLogDiffering;
        readonly List<T_CAN_DATA> mCanLogList = new List<T_CAN_DATA>();
        readonly List<T_CAN_DATA> mDisplayedLogList = new List<T_CAN_DATA>();
        /// <summary>
        /// One stopwatch shared by all instances; the timer uses its ticks to turn the received
        /// count into a rate.
        /// </summary>
        static readonly Stopwatch mStopwatch;
        /// <summary>
        /// Counts messages since the last timer tick; the tick resets it after showing the rate.
        /// </summary>
        long mReceivedMessageCount;
        /// <summary>
        /// Tick value at the last rate sample; -1 means no sample has been taken yet.
        /// </summary>
        long mLastElapsedTicks = -1;
        /// <summary>
        /// Free-space floor in bytes for the log drive; below it, saving is switched off.
        /// </summary>
        static readonly long mMinFreeSpace;
        readonly System.IO.DriveInfo mDriveInfo;
        /// <summary>
        /// Messages written since the last free-space check, so the drive is queried about once per
        /// 10000 messages rather than per batch.
        /// </summary>
        long mLastFileCheckCount;
        /// <summary>
        /// Held in a field so the same delegate instance is passed to both addCallback and
        /// removeCallback.
        /// </summary>
        readonly CanReceiveCallback mCallback;
        bool mSaveLog;
        /// <summary>
        /// Set when the ID combo takes focus while logging, so the callback removed there is added
        /// back once a selection is made.
        /// </summary>
        bool mWasStarted;
        /// <summary>
        /// Set by addCanMessage when a message reaches the display list; the timer skips the list
        /// update while it is false.
        /// </summary>
        bool mChangedList;
        /// <summary>
        /// Selected CAN ID to show; 0 shows every ID.
        /// </summary>
        uint mCANIdFilter;
        /// <summary>
        /// Open save file, or null when not saving; it doubles as the lock that guards writing and
        /// closing it.
        /// </summary>
        StreamWriter mLogFile;
        readonly System.Windows.Forms.Timer mTimer;
        uint mCounter;

        #endregion
        #region Constructors

        /// <summary>
        /// Sets up the static free-space floor and starts the shared stopwatch before any instance
        /// is used.
        /// </summary>
        static CanLog()
        {
            // 0x20000000 bytes is 536,870,912 bytes, i.e. 512 MiB.
            mMinFreeSpace = 0x20000000;
            mStopwatch = new Stopwatch();
            mStopwatch.Start();

            RcLogger.DebugFormat(typeof(CanLog), "Stopwatch got {0} resolution", Stopwatch.IsHighResolution ? "high" : "low");
        }

        /// <summary>
        /// Wires the virtual list and the timer, and works out the log file path and the drive to
        /// watch for free space. The device callback is not registered here; that happens only when
        /// Start is checked.
        /// </summary>
        public CanLog()
        {
            InitializeComponent();
            if (DesignMode)
            {
                return;
            }

            // The "0" entry selects all IDs and is the initial selection.
            tscbCANLogIdFilter.Items.Add((0).ToString("X"));
            tscbCANLogIdFilter.SelectedIndex = 0;

            lvLog.RetrieveVirtualItem += lvLog_RetrieveVirtualItem;

            mTimer = new System.Windows.Forms.Timer();
            mTimer.Tick += mTimer_Tick;
            mTimer.Interval = mTimerIntervall;

            mCallback = receiveCanData;
            mLogFilename = Path.Combine(ApplicationPaths.UnversionedAppDataPath,
                                        RcSettings.Default.CANLog);

            // Makes sure the folder that will hold the log file exists, so the FileStream in
            // tsbSaveLog_Click can create the file.
            if (!Directory.Exists(mLogFilename))
            {
                Directory.CreateDirectory(IOOperation.GetDirectoryName(mLogFilename));
            }

            // DriveInfo takes the first character of the path root, e.g. "C" from "C:\", and is
            // polled later for free space.
            mDriveInfo = new System.IO.DriveInfo(Path.GetPathRoot(mLogFilename).Substring(0, 1));

            //Only for master license
            if (!LicenseVerifier.LicenseProperties.IsMasterLicense)
            {
                tsbCANLogSendCfg.Visible = false;
            }

            RenderManager.Instance.ApplyFlatRenderer(tsCanLog, true);
        }

        #endregion
        #region Other Methods

        /// <summary>
        /// Stores each column width in the settings when the handle goes away; OnLoad reads them
        /// back using the same index-to-setting mapping.
        /// </summary>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            base.OnHandleDestroyed(e);

            for (int idx = 0; idx < lvLog.Columns.Count; idx++)
            {
                ColumnHeader ch = lvLog.Columns[idx];

                switch (idx)
                {
                    case 0: { RcSettings.Default.CanLogRxTxWidth = ch.Width; } break;
                    case 1: { RcSettings.Default.CanLogTimeWidth = ch.Width; } break;
                    case 2: { RcSettings.Default.CanLogKindWidth = ch.Width; } break;
                    case 3: { RcSettings.Default.CanLogIdWidth = ch.Width; } break;
                    case 4: { RcSettings.Default.CanLogIdWidth = ch.Width; } break;
                    case 5: { RcSettings.Default.CanLogExWidth = ch.Width; } break;
                    case 6: { RcSettings.Default.CanLogAsciiWidth = ch.Width; } break;
                    case 7: { RcSettings.Default.CanLogSenderWidth = ch.Width; } break;
                }
            }
        }

        /// <summary>
        /// Restores the column widths saved by OnHandleDestroyed, by column index.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            for (int idx = 0; idx < lvLog.Columns.Count; idx++)
            {
                ColumnHeader ch = lvLog.Columns[idx];

                switch (idx)
                {
                    case 0: { ch.Width = RcSettings.Default.CanLogRxTxWidth; } break;
                    case 1: { ch.Width = RcSettings.Default.CanLogTimeWidth; } break;
                    case 2: { ch.Width = RcSettings.Default.CanLogKindWidth; } break;
                    case 3: { ch.Width = RcSettings.Default.CanLogIdWidth; } break;
                    case 4: { ch.Width = RcSettings.Default.CanLogIdWidth; } break;
                    case 5: { ch.Width = RcSettings.Default.CanLogExWidth; } break;
                    case 6: { ch.Width = RcSettings.Default.CanLogAsciiWidth; } break;
                    case 7: { ch.Width = RcSettings.Default.CanLogSenderWidth; } break;
                }
            }
        }

        /// <summary>
        /// Callback registered with CANDevice while the log runs; it hands each batch to
        /// addCanMessage.
        /// </summary>
        void receiveCanData(List<T_CAN_DATA> canData)
        {
            addCanMessage(canData);
        }

        /// <summary>
        /// Returns true when a message must be hidden. The ID filter is checked first, then the
        /// direction and kind flags, then the differing rule. A message with neither the CCP nor
        /// the DAQ flag counts as plain CAN. For example, with CCP switched off, a message with
        /// Kind = RX|CCP is hidden even though RX is shown.
        /// </summary>
        bool isFiltered(T_CAN_DATA pCANData)
        {
            if ((mCANIdFilter > 0) && (mCANIdFilter != pCANData.Id))
            {
                return true;
            }

            if (!mLogTx && (pCANData.Kind & T_CANKIND.TX) > 0)
            {
                return true;
            }

            if (!mLogRx && (pCANData.Kind & T_CANKIND.RX) > 0)
            {
                return true;
            }

            if (!mLogCAN && ((pCANData.Kind & T_CANKIND.CCP) == 0)
                && ((pCANData.Kind & T_CANKIND.DAQ) == 0))
            {
                return true;
            }

            if (!mLogCCP && (pCANData.Kind & T_CANKIND.CCP) > 0)
            {
                return true;
            }

            if (!mLogDAQ && (pCANData.Kind & T_CANKIND.DAQ) > 0)
            {
                return true;
            }

            // With the differing switch on, a message is hidden only when the table already holds
            // this ID with exactly this data; a new ID or a changed value keeps it visible.
            bool isOnlyDiffering = true;
            if (mLogDiffering)
            {
                if (!mCanIdHash.ContainsKey(pCANData.Id) || (ulong)mCanIdHash[pCANData.Id] != pCANData.Data)
                {
                    isOnlyDiffering = false;
                }
            }
            else
            {
                isOnlyDiffering = false;
            }

            return isOnlyDiffering;
        }

        /// <summary>
        /// Rebuilds the display list by passing every entry of the full list through isFiltered,
        /// then resizes the virtual list and selects the newest row. It is called after any filter
        /// setting changes.
        /// </summary>
        void filter()
        {
            Cursor cursorOld = Cursor;
            try
            {
                Cursor = Cursors.WaitCursor;
                // Locks in the same order as addCanMessage (display list, then full list) so the
                // two cannot block each other.
                lock (mDisplayedLogList)
                {
                    mDisplayedLogList.Clear();
                    lock (mCanLogList)
                    {
                        for (int idx = 0; idx < mCanLogList.Count; idx++)
                        {
                            if (!isFiltered(mCanLogList[idx]))
                            {
                                mDisplayedLogList.Add(mCanLogList[idx]);
                            }
                        }
                    }
                }

                if (lvLog.Items.Count > 0)
                {
                    lvLog.EnsureVisible(0);
                }
                // The virtual list asks for rows through lvLog_RetrieveVirtualItem, so only the
                // size needs setting here.
                lvLog.VirtualListSize = mDisplayedLogList.Count;

                if (lvLog.Items.Count > 0)
                {
                    lvLog.EnsureVisible(0);
                }

                // Selecting and focusing the last row scrolls to the newest message;
                // updateRowCount treats a selected last row as the signal to keep following new
                // data.
                if (lvLog.Items.Count > 0)
                {
                    ListViewItem item = lvLog.Items[lvLog.Items.Count - 1];
                    item.Selected = item.Focused = true;
                    item.EnsureVisible();
                }
            }
            catch
            {
                // either not displayed and nothing to select or currently filtering
                if (lvLog.Items.Count > 0)
                {
                    lvLog.EnsureVisible(0);
                }

                if (lvLog.Items.Count > 0)
                {
                    ListViewItem item = lvLog.Items[lvLog.Items.Count - 1];
                    item.Selected = item.Focused = true;
                    item.EnsureVisible();
                }
            }
            finally
            {
                // Restored in finally so the wait cursor does not stay after an exception.
                Cursor = cursorOld;
            }
        }

        /// <summary>
        /// Handles one batch from the device. The batch goes to the save file first, then into the
        /// full list, the ID table and, when it passes isFiltered, the display list. All of it is
        /// skipped while stopped.
        /// </summary>
        void addCanMessage(List<T_CAN_DATA> canData)
        {
            if (mStopped)
            {
                return;
            }

            mReceivedMessageCount += canData.Count;

            // Takes a local copy of the writer so that closing the file, which sets the field to
            // null under the writer's lock, cannot swap it mid-write.
            StreamWriter logFile = mLogFile;
            if (mSaveLog && (logFile != null))
            {
                lock (logFile)
                {
                    // After the lock is taken, a writer that no longer matches the field has been
                    // closed or replaced, so it is not used.
                    if (mLogFile != logFile)
                    {
                        logFile = null;
                    }
                }
            }

            if (logFile != null)
            {
                lock (logFile)
                {
                    // Checked again under the lock that is held for the write. If the file
                    // changed, the method returns without adding this batch to either list.
                    if (mLogFile != logFile)
                    {
                        return;
                    }

                    mLastFileCheckCount += canData.Count;
                    if (mLastFileCheckCount > 10000)
                    {
                        // Once more than 10000 messages have been written since the last check,
                        // saving is turned off if free space drops below 512 MiB or the stream
                        // position nears long.MaxValue.
                        if ((mDriveInfo.AvailableFreeSpace < mMinFreeSpace)
                            || (logFile.BaseStream.Position > (long.MaxValue - 10000)))
                        {
                            // BeginInvoke posts the save-button handler to the UI thread. While
                            // saving, the handler toggles the button off and closes the file.
                            BeginInvoke(new EventHandler(tsbSaveLog_Click), this, EventArgs.Empty);
                        }
                        mLastFileCheckCount = 0;
                    }

                    for (int i = 0; i < canData.Count; i++)
                    {
                        logFile.WriteLine(canData[i].toString(";"));
                    }
                }
            }

            lock (mDisplayedLogList)
            {
                lock (mCanLogList)
                {
                    mCanLogList.AddRange(canData);
                    // The full list is trimmed only after it passes 11000, back down to 10000. For
                    // example, 11,050 entries lose the oldest 1,050.
                    if (mCanLogList.Count > (maxCount + 1000))
                    {
                        mCanLogList.RemoveRange(0, (mCanLogList.Count - maxCount));
                    }

                    lock (this.mCanIdHash.SyncRoot)
                    {
                        for (int i = 0; i < canData.Count; i++)
                        {
                            T_CAN_DATA pCanData = canData[i];
                            // The table is updated before isFiltered runs, so in the differing
                            // check it already holds this message's data.
                            this.mCanIdHash[pCanData.Id] = pCanData.Data;

                            if (!isFiltered(pCanData))
                            {
                                // Marks the list dirty so the next timer tick updates the view.
                                mChangedList = true;
                                mDisplayedLogList.Add(pCanData);
                            }
                        }

                        // The display list is trimmed to the newest 10000 after every batch.
                        if (mDisplayedLogList.Count > maxCount)
                        {
                            mDisplayedLogList.RemoveRange(0, mDisplayedLogList.Count - maxCount);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resizes the virtual list to the display list and keeps the newest row in view. It
        /// follows the newest row only when the list was empty or its last row was selected, so a
        /// user reading older rows is not pulled away.
        /// </summary>
        void updateRowCount(object sender, EventArgs e)
        {
            bool autoScroll = lvLog.Items.Count == 0 || lvLog.Items[lvLog.Items.Count - 1].Selected;
            // If a filter or receive call holds the list, this update is skipped; mChangedList
            // stays set, so the next tick tries again.
            if (!Monitor.TryEnter(mDisplayedLogList)) { return; }
            tsbClear.Enabled = tsmiCopyClipboard.Enabled = mDisplayedLogList.Count > 0;

            try
            {
                lvLog.VirtualListSize = mDisplayedLogList.Count;

                //Select the last item of the list to see the most recent items
                if (autoScroll && lvLog.Items.Count > 0)
                {
                    ListViewItem item = lvLog.Items[lvLog.Items.Count - 1];
                    item.Selected = item.Focused = true;
                    item.EnsureVisible();
                }
            }
            catch
            {
                if (autoScroll && lvLog.Items.Count > 0)
                {
                    ListViewItem item = lvLog.Items[lvLog.Items.Count - 1];
                    item.Selected = item.Focused = true;
                    item.EnsureVisible();
                }
            }
            finally
            {
                lvLog.Invalidate();
                // Cleared only on the path that actually updated the view.
                mChangedList = false;
                Monitor.Exit(mDisplayedLogList);
            }
        }

        /// <summary>
        /// Create row item of list view
        /// </summary>
        ListViewItem createListViewItem(T_CAN_DATA canLogLine)
        {
            // TX and DAQ are read from the Kind flags; any message without TX is shown as RX.
            bool isTx = (canLogLine.Kind & T_CANKIND.TX) > 0;
            bool isDaq = (canLogLine.Kind & T_CANKIND.DAQ) > 0;

            // The order of these eight strings must match the column order built in
            // InitializeComponent; the sender column is filled only for transmitted messages.
            var item = new ListViewItem(
                              new string[] {
                                           isTx ? "TX" : "RX", //Columns[0]
                                           canLogLine.StrTimestamp, //Columns[1]
                                           canLogLine.StrProtocol, //Columns[2]
                                           canLogLine.StrId, //Columns[3]
                                           canLogLine.IsExtendedId ? "X" : string.Empty, //Columns[4]
                                           canLogLine.StrData, //Columns[5]
                                           canLogLine.StrAsciiData, //Columns[6]
                                           isTx ? Application.ProductName : string.Empty
                                      }) //Columns[7]
            {
                // Index 0 is the CanOut image and index 1 the CanIn image in imageList. Colour is
                // green for TX, blue-violet for received DAQ, and blue for other received
                // messages.
                ImageIndex = isTx ? 0 : 1,
                ForeColor = (isTx ? Color.Green : (isDaq ? Color.BlueViolet : Color.Blue))
            };

            return item;
        }

        /// <summary>
        /// Runs every 400 ms while logging. It shows the received rate, then updates the list only
        /// if new rows were added.
        /// </summary>
        void mTimer_Tick(object sender, EventArgs e)
        {
            mCounter++;

            try
            {
                long ticks = mStopwatch.ElapsedTicks;
                if ((mReceivedMessageCount > 0) || (mLastElapsedTicks != -1))
                {
                    // Seconds since the previous sample; the first sample measures from the
                    // stopwatch start. For example, 200 messages over 0.4 s show "500/s".
                    double elapsed = (double)(ticks - mLastElapsedTicks) / Stopwatch.Frequency;

                    tslMessages.Text = string.Format("{0:N0}/s", (uint)(mReceivedMessageCount / elapsed));
                    mReceivedMessageCount = 0;
                    mLastElapsedTicks = ticks;
                }
                else
                {
                    // With nothing received and no earlier sample, the rate label is blank.
                    tslMessages.Text = string.Empty;
                }
            }
            catch {/*Prevent crash of application in case of internal error*/}

            if (!mChangedList)
            {
                return; //Don't update if list has not changed.
            }

            updateRowCount(null, EventArgs.Empty);
        }

        /// <summary>
        /// Supplies the row at the requested index for the virtual list. An index outside the
        /// display list, which can happen while another thread changes it, gets a blank row stamped
        /// with the current time.
        /// </summary>
        void lvLog_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            lock (mDisplayedLogList)
            {
                if (e.ItemIndex < 0 || e.ItemIndex >= mDisplayedLogList.Count)
                {
                    e.Item = new ListViewItem(
                                      new string[] {
                                                   string.Empty, DateTime.Now.ToString("HH:mm:ss,fff"),
                                                   string.Empty,
                                                   string.Empty,
                                                   string.Empty,
                                                   string.Empty,
                                                   string.Empty,
                                                   string.Empty}
                                                   );
                }
                else
                {
                    T_CAN_DATA pCANLogLine = mDisplayedLogList[e.ItemIndex];

                    e.Item = createListViewItem(pCANLogLine);
                }
            }
        }

        /// <summary>
        /// Empties the full list, the display list and the ID table, and resets the counter and the
        /// view, taking each lock in turn.
        /// </summary>
        void tsbClear_Click(object sender, EventArgs e)
        {
            lock (mCanLogList)
            {
                mCanLogList.Clear();
            }
            lock (mDisplayedLogList)
            {
                mDisplayedLogList.Clear();
            }
            // Under the lock the receive callback takes on this table.
            lock (mCanIdHash.SyncRoot)
            {
                mCanIdHash.Clear();
            }

            mReceivedMessageCount = 0;
            tsbClear.Enabled = false;
            lvLog.VirtualListSize = 0;
        }

        /// <summary>
        /// The button uses CheckOnClick, so Checked already holds the new state here. Checked
        /// registers the device callback and starts the timer; unchecked removes both and shows
        /// "stopped" on the hosting dock panel.
        /// </summary>
        void tsbStart_Click(object sender, EventArgs e)
        {
            mStopped = !tsbCANLogStart.Checked;

            ControlContainer cc = this.Parent as ControlContainer;
            if (cc != null)
            {
                DockPanel panel = cc.Parent as DockPanel;
                if (panel != null)
                {
                    panel.Text = string.Format("CAN Log - {0}", mStopped ? "stopped" : "running");
                    panel.TabText = panel.Text;
                }
            }

            if (!tsbCANLogStart.Checked)
            {
                CANDevice.Instance.removeCallback(mCallback);
                mTimer.Stop();
            }
            else
            {
                CANDevice.Instance.addCallback(mCallback);
                mTimer.Start();
            }
        }

        void tsbLogTx_Click(object sender, EventArgs e)
        {
            mLogTx = tsbCANLogTx.Checked;
            filter();
        }

        void tsbLogRx_Click(object sender, EventArgs e)
        {
            mLogRx = tsbCANLogLogRx.Checked;
            filter();
        }

        /// <summary>
        /// Switches the differing mode and empties the ID table, so comparisons start from scratch,
        /// then refilters.
        /// </summary>
        void tsbDiffering_Click(object sender, EventArgs e)
        {
            mLogDiffering = tsbCANLogDiffering.Checked;

            // clear hash table to remember values every time the user taps on the 'Differing' button
            lock (this.mCanIdHash)
            {
                this.mCanIdHash.Clear();
                filter();
            }
        }

        void tsbLogCAN_Click(object sender, EventArgs e)
        {
            mLogCAN = tsbCANLogCAN.Checked;
            filter();
        }

        void tsbLogCCP_Click(object sender, EventArgs e)
        {
            mLogCCP = tsbCANLogCCP.Checked;
            filter();
        }

        void tsbLogDAQ_Click(object sender, EventArgs e)
        {
            mLogDAQ = tsbCANLogDAQ.Checked;
            filter();
        }

        /// <summary>
        /// Parses the chosen hex ID, e.g. "1A0" gives 416, refilters, and re-registers the callback
        /// that tscbIdFilter_Enter removed.
        /// </summary>
        void tscbIdFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            mCANIdFilter = uint.Parse(tscbCANLogIdFilter.SelectedItem as string, NumberStyles.AllowHexSpecifier);
            filter();

            if (mWasStarted)
            {
                CANDevice.Instance.addCallback(mCallback);
                mWasStarted = false;
            }
        }

        /// <summary>
        /// When the combo takes focus, receiving is paused so the ID table stays still. The combo
        /// items are rebuilt as "0" plus every known ID in hex, and the previous choice is selected
        /// again if it is still present.
        /// </summary>
        void tscbIdFilter_Enter(object sender, EventArgs e)
        {
            if (!mStopped)
            {
                CANDevice.Instance.removeCallback(mCallback);
                mWasStarted = true;
            }

            lock (mDisplayedLogList)
            {
                lock (this.mCanIdHash.SyncRoot)
                {
                    // preserve last selection even if we have to change the filter list
                    string last = "0";
                    // The old selection is kept as text because Items.Clear drops it.
                    if (tscbCANLogIdFilter.SelectedItem != null)
                    {
                        last = tscbCANLogIdFilter.SelectedItem.ToString();
                    }
                    tscbCANLogIdFilter.Items.Clear();
                    tscbCANLogIdFilter.Items.Add((0).ToString("X"));

                    lock (mCanIdHash)
                    {
                        IDictionaryEnumerator en = mCanIdHash.GetEnumerator();
                        while (en.MoveNext())
                        {
                            tscbCANLogIdFilter.Items.Add(((uint)en.Key).ToString("X"));
                        }
                    }

                    // Items are compared as text, so a previous ID that is no longer in the table
                    // leaves no selection.
                    for (int idx = tscbCANLogIdFilter.Items.Count - 1; idx >= 0; idx--)
                    {
                        if (last == tscbCANLogIdFilter.Items[idx].ToString())
                        {
                            tscbCANLogIdFilter.SelectedIndex = idx;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears the list selection and moves focus back to the list after the drop-down closes.
        /// </summary>
        void tscbIdFilter_DropDownClosed(object sender, EventArgs e)
        {
            //Clear virtual ListView selection (Workaround)
            lvLog.SelectedIndices.Clear();
            lvLog.Focus();
        }

        /// <summary>
        /// The Save button does not check on click, so its state is flipped here. Checking creates
        /// or truncates the log file and writes the header; unchecking closes it. If opening fails,
        /// the button goes back to unchecked and any partly opened stream is closed.
        /// </summary>
        void tsbSaveLog_Click(object sender, EventArgs e)
        {
            tsbCANLogSave.Checked = !tsbCANLogSave.Checked;

            if (tsbCANLogSave.Checked)
            {
                FileStream fs = null;

                try
                {
                    //Open file for writing metadata and the individual label configuration rows. 
                    fs = new FileStream(mLogFilename, FileMode.Create, FileAccess.Write,
                                        FileShare.None);
                    mLogFile = new StreamWriter(fs);
                    mLogFile.WriteLine("Kind;Date;Time;Protocol;Id;Ex;Data;ASCII;Sender");
                    // mSaveLog is set only after the writer exists and the header is written.
                    mSaveLog = tsbCANLogSave.Checked;
                    tsbCANLogSave.ToolTipText = string.Format(Resources.strSave2LogFileName, mLogFilename);
                }
                catch
                {
                    tsbCANLogSave.Checked = false;
                    tsbCANLogSave.ToolTipText = Resources.strSave2LogFile;

                    //Close file if an error occurred
                    if (mLogFile != null)
                    {
                        mLogFile.Close();
                    }
                    if (fs != null)
                    {
                        fs.Close();
                    }
                }
            }
            else
            {
                // mSaveLog is cleared before the writer is closed under its lock, so addCanMessage
                // sees either the open writer or null.
                mSaveLog = tsbCANLogSave.Checked;
                tsbCANLogSave.ToolTipText = Resources.strSave2LogFile;

                //Close file
                lock (mLogFile)
                {
                    mLogFile.Close();
                    mLogFile = null;
                }
            }
        }

        /// <summary>
        /// Shows or hides the column stored in the menu item's Tag. A width of -1 sizes the column
        /// to its contents and 0 hides it.
        /// </summary>
        void onColumnShowClicked(object sender, EventArgs e)
        {
            ToolStripMenuItem mItem = sender as ToolStripMenuItem;
            ColumnHeader ch = mItem.Tag as ColumnHeader;
            if (mItem.Checked)
            {
                ch.Width = -1; //Show column
            }
            else
            {
                ch.Width = 0; //Hide column
            }
        }

        /// <summary>
        /// Copies only the filtered rows, tab-separated, one line per message, taken under the
        /// display list lock.
        /// </summary>
        void tsmiCopyClipboard_Click(object sender, EventArgs e)
        {
            StringBuilder sb = new StringBuilder();
            lock (mDisplayedLogList)
            {
                for (int i = 0; i < mDisplayedLogList.Count; i++)
                {
                    sb.Append(mDisplayedLogList[i].toString("\t"));
                    sb.Append(Environment.NewLine);
                }

            }

            SafeClipboard.SetText(sb.ToString());
        }

        /// <summary>
        /// Rebuilds the column menu each time it opens. Everything above the last two items (the
        /// separator and "Reset to default") is removed. One checkable item is then added per
        /// column, inserted at the top in reverse so they end up in column order, and checked when
        /// the column is visible.
        /// </summary>
        void cmsLog_Opening(object sender, CancelEventArgs e)
        {
            cmsLog.SuspendLayout();
            while (tsmiColumns.DropDownItems.Count > 2)
            {
                tsmiColumns.DropDownItems.RemoveAt(0);
            }

            for (int idx = lvLog.Columns.Count - 1; idx >= 0; idx--)
            {
                ToolStripMenuItem mItem = new ToolStripMenuItem(lvLog.Columns[idx].Text, null, onColumnShowClicked);
                mItem.Checked = (lvLog.Columns[idx].Width != 0);
                mItem.CheckOnClick = true;
                mItem.Tag = lvLog.Columns[idx];
                tsmiColumns.DropDownItems.Insert(0, mItem);
            }
            cmsLog.ResumeLayout();
        }

        /// <summary>
        /// Sets each column to the default width stored as a string in the settings metadata; the
        /// saved user widths are not changed here.
        /// </summary>
        void tsmiReset2Default_Click(object sender, EventArgs e)
        {
            for (int idx = 0; idx < lvLog.Columns.Count; idx++)
            {
                ColumnHeader ch = lvLog.Columns[idx];

                switch (idx)
                {
                    case 0: { ch.Width = int.Parse(RcSettings.Default.Properties["CanLogRxTxWidth"].DefaultValue as string); } break;
                    case 1: { ch.Width = int.Parse(RcSettings.Default.Properties["CanLogTimeWidth"].DefaultValue as string); } break;
                    case 2: { ch.Width = int.Parse(RcSettings.Default.Properties["CanLogKindWidth"].DefaultValue as string); } break;
                    case 3: { ch.Width = int.Parse(RcSettings.Default.Properties["CanLogIdWidth"].DefaultValue as string); } break;
                    case 4: { ch.Width = int.Parse(RcSettings.Default.Properties["CanLogIdWidth"].DefaultValue as string); } break;
                    case 5: { ch.Width = int.Parse(RcSettings.Default.Properties["CanLogExWidth"].DefaultValue as string); } break;
                    case 6: { ch.Width = int.Parse(RcSettings.Default.Properties["CanLogAsciiWidth"].DefaultValue as string); } break;
                    case 7: { ch.Width = int.Parse(RcSettings.Default.Properties["CanLogSenderWidth"].DefaultValue as string); } break;
                }
            }

        }

        /// <summary>
        /// Loads the send configuration from its XML file, or starts a new one if the file does not
        /// exist. It opens the editor and writes the configuration back after the dialog closes. If
        /// loading fails, the error is logged and the editor is not shown.
        /// </summary>
        void tsbSendCfg_Click(object sender, EventArgs e)
        {
            string cfgFile = Path.Combine(ApplicationPaths.UnversionedAppDataPath,
                                          "CANSendCfgData.xml");
            CANSendCfgData canSendCfgData = null;
            try
            {
                canSendCfgData = File.Exists(cfgFile) ? CANSendCfgData.deserialize(cfgFile) : new CANSendCfgData();
            }
            catch (Exception ex)
            {
                MessageModel.AddLogMessage(LogLevel.Error, Resources.strCouldNotLoadCANSendCfgDataXml);
                RcLogger.Error(this, Resources.strCouldNotLoadCANSendCfgDataXml, ex);
                return;
            }

            // show editor
            using (CANSendCfgDlg dlg = new CANSendCfgDlg(canSendCfgData))
            {
                dlg.ShowDialog(this);

                // serialize again
                canSendCfgData.serialize(cfgFile);
            }
        }

        /// <summary>
        /// Opens the log file's folder through the shell.
        /// </summary>
        void tsbCANLogOpenFolder_Click(object sender, EventArgs e)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo(IOOperation.GetDirectoryName(mLogFilename));
            startInfo.UseShellExecute = true;
            Process.Start(startInfo);
        }
        #region Component Designer generated code

        System.ComponentModel.IContainer components;
        VirtualListView lvLog;
        System.Windows.Forms.ImageList imageList;
        System.Windows.Forms.ToolStripLabel tslMessages;
        System.Windows.Forms.ToolStripComboBox tscbCANLogIdFilter;
        System.Windows.Forms.ToolStripButton tsbCANLogTx;
        System.Windows.Forms.ToolStripButton tsbCANLogLogRx;
        System.Windows.Forms.ToolStripButton tsbCANLogCAN;
        System.Windows.Forms.ToolStripButton tsbCANLogCCP;
        System.Windows.Forms.ToolStripButton tsbCANLogDAQ;
        System.Windows.Forms.ToolStripButton tsbCANLogDiffering;
        System.Windows.Forms.ToolStripButton tsbCANLogSave;
        System.Windows.Forms.ToolStripButton tsbCANLogStart;
        System.Windows.Forms.ToolStripButton tsbClear;
        System.Windows.Forms.ContextMenuStrip cmsLog;
        System.Windows.Forms.ToolStripMenuItem tsmiCopyClipboard;
        System.Windows.Forms.ToolStripMenuItem tsmiColumns;
        System.Windows.Forms.ToolStripMenuItem tsmiReset2Default;
        System.Windows.Forms.ToolStripButton tsbCANLogSendCfg;
        System.Windows.Forms.ColumnHeader chExId;
        System.Windows.Forms.ToolStripSeparator tssCANLog2;
        GardeVik.MSRToolStrip tsCanLog;
        System.Windows.Forms.ToolStripLabel tslCANLogFilter;
        System.Windows.Forms.ToolStripButton tsbCANLogOpenFolder;
        System.Windows.Forms.ToolStripSeparator tssCANLog1;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Stops the timer and removes the device callback before closing the file, so no batch
            // is written to a closed writer.
            if (disposing && (components != null))
            {
                //Dispose timer
                mTimer.Dispose();

                CANDevice.Instance.removeCallback(mCallback);

                //Close file if not closed yet
                if (mLogFile != null)
                {
                    // Cleared before closing so addCanMessage stops treating the file as active.
                    mSaveLog = false;
                    lock (mLogFile)
                    {
                        mLogFile.Close();
                        mLogFile = null;
                    }
                }

                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the toolbar, the list with its eight columns, the context menu and the image
        /// list. The column order set here is the order createListViewItem fills.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.ColumnHeader chRxTx;
            System.Windows.Forms.ColumnHeader chTime;
            System.Windows.Forms.ColumnHeader chProtocolKind;
            System.Windows.Forms.ColumnHeader chId;
            System.Windows.Forms.ColumnHeader chData;
            System.Windows.Forms.ColumnHeader chAscii;
            System.Windows.Forms.ColumnHeader chSender;
            System.Windows.Forms.ToolStripSeparator tssCANLog4;
            System.Windows.Forms.ToolStripSeparator tssCANLog3;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CanLog));
            this.tslCANLogFilter = new System.Windows.Forms.ToolStripLabel();
            this.tsbCANLogOpenFolder = new System.Windows.Forms.ToolStripButton();
            this.tssCANLog1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsCanLog = new GardeVik.MSRToolStrip();
            this.tsbCANLogStart = new System.Windows.Forms.ToolStripButton();
            this.tsbCANLogSave = new System.Windows.Forms.ToolStripButton();
            this.tsbCANLogTx = new System.Windows.Forms.ToolStripButton();
            this.tsbCANLogLogRx = new System.Windows.Forms.ToolStripButton();
            this.tsbCANLogCAN = new System.Windows.Forms.ToolStripButton();
            this.tsbCANLogCCP = new System.Windows.Forms.ToolStripButton();
            this.tsbCANLogDAQ = new System.Windows.Forms.ToolStripButton();
            this.tsbCANLogDiffering = new System.Windows.Forms.ToolStripButton();
            this.tscbCANLogIdFilter = new System.Windows.Forms.ToolStripComboBox();
            this.tsbClear = new System.Windows.Forms.ToolStripButton();
            this.tssCANLog2 = new System.Windows.Forms.ToolStripSeparator();
            this.tslMessages = new System.Windows.Forms.ToolStripLabel();
            this.tsbCANLogSendCfg = new System.Windows.Forms.ToolStripButton();
            this.lvLog = new RaceCon.GuiLayer.CanLog.VirtualListView();
            this.chExId = new System.Windows.Forms.ColumnHeader();
            this.cmsLog = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiColumns = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiReset2Default = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCopyClipboard = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            chRxTx = new System.Windows.Forms.ColumnHeader();
            chTime = new System.Windows.Forms.ColumnHeader();
            chProtocolKind = new System.Windows.Forms.ColumnHeader();
            chId = new System.Windows.Forms.ColumnHeader();
            chData = new System.Windows.Forms.ColumnHeader();
            chAscii = new System.Windows.Forms.ColumnHeader();
            chSender = new System.Windows.Forms.ColumnHeader();
            tssCANLog4 = new System.Windows.Forms.ToolStripSeparator();
            tssCANLog3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsCanLog.SuspendLayout();
            this.cmsLog.SuspendLayout();
            this.SuspendLayout();
            // 
            // chRxTx
            // 
            chRxTx.Text = "Rx/Tx";
            // 
            // chTime
            // 
            chTime.Text = "Time";
            // 
            // chProtocolKind
            // 
            chProtocolKind.Text = "Protocol";
            // 
            // chId
            // 
            chId.Text = "Id";
            chId.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // chData
            // 
            chData.Text = "Data bytes 0..7";
            // 
            // chAscii
            // 
            chAscii.Text = "ASCII";
            // 
            // chSender
            // 
            chSender.Text = "Sender";
            // 
            // tssCANLog4
            // 
            tssCANLog4.Name = "tssCANLog4";
            tssCANLog4.Size = new System.Drawing.Size(166, 6);
            // 
            // tssCANLog3
            // 
            tssCANLog3.Name = "tssCANLog3";
            tssCANLog3.Size = new System.Drawing.Size(153, 6);
            // 
            // tslCANLogFilter
            // 
            this.tslCANLogFilter.Name = "tslCANLogFilter";
            this.tslCANLogFilter.Size = new System.Drawing.Size(36, 22);
            this.tslCANLogFilter.Text = "Filter:";
            // 
            // tsbCANLogOpenFolder
            // 
            this.tsbCANLogOpenFolder.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbCANLogOpenFolder.Image = ((System.Drawing.Image)(resources.GetObject("tsbCANLogOpenFolder.Image")));
            this.tsbCANLogOpenFolder.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbCANLogOpenFolder.Name = "tsbCANLogOpenFolder";
            this.tsbCANLogOpenFolder.Size = new System.Drawing.Size(23, 22);
            this.tsbCANLogOpenFolder.Text = "Open containing folder...";
            this.tsbCANLogOpenFolder.Click += new System.EventHandler(this.tsbCANLogOpenFolder_Click);
            // 
            // tssCANLog1
            // 
            this.tssCANLog1.Name = "tssCANLog1";
            this.tssCANLog1.Size = new System.Drawing.Size(6, 25);
            // 
            // tsCanLog
            // 
            this.tsCanLog.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsCanLog.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbCANLogStart,
            this.tsbCANLogSave,
            this.tsbCANLogOpenFolder,
            this.tssCANLog1,
            this.tslCANLogFilter,
            this.tsbCANLogTx,
            this.tsbCANLogLogRx,
            this.tsbCANLogCAN,
            this.tsbCANLogCCP,
            this.tsbCANLogDAQ,
            this.tsbCANLogDiffering,
            this.tscbCANLogIdFilter,
            this.tsbClear,
            this.tssCANLog2,
            this.tslMessages,
            this.tsbCANLogSendCfg});
            this.tsCanLog.Location = new System.Drawing.Point(0, 0);
            this.tsCanLog.Name = "tsCanLog";
            this.tsCanLog.Size = new System.Drawing.Size(582, 25);
            this.tsCanLog.Stretch = true;
            this.tsCanLog.TabIndex = 0;
            this.tsCanLog.Text = "CanLog Toolbar";
            // 
            // tsbCANLogStart
            // 
            this.tsbCANLogStart.CheckOnClick = true;
            this.tsbCANLogStart.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbCANLogStart.Image = ((System.Drawing.Image)(resources.GetObject("tsbCANLogStart.Image")));
            this.tsbCANLogStart.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbCANLogStart.Name = "tsbCANLogStart";
            this.tsbCANLogStart.Size = new System.Drawing.Size(23, 22);
            this.tsbCANLogStart.Text = "Start/Stop";
            this.tsbCANLogStart.ToolTipText = "Start/Stop the log.";
            this.tsbCANLogStart.Click += new System.EventHandler(this.tsbStart_Click);
            // 
            // tsbCANLogSave
            // 
            this.tsbCANLogSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbCANLogSave.Image = ((System.Drawing.Image)(resources.GetObject("tsbCANLogSave.Image")));
            this.tsbCANLogSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbCANLogSave.Name = "tsbCANLogSave";
            this.tsbCANLogSave.Size = new System.Drawing.Size(23, 22);
            this.tsbCANLogSave.Text = "Save";
            this.tsbCANLogSave.ToolTipText = "Save log to file";
            this.tsbCANLogSave.Click += new System.EventHandler(this.tsbSaveLog_Click);
            // 
            // tsbCANLogTx
            // 
            this.tsbCANLogTx.Checked = true;
            this.tsbCANLogTx.CheckOnClick = true;
            this.tsbCANLogTx.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsbCANLogTx.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbCANLogTx.Image = ((System.Drawing.Image)(resources.GetObject("tsbCANLogTx.Image")));
            this.tsbCANLogTx.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbCANLogTx.Name = "tsbCANLogTx";
            this.tsbCANLogTx.Size = new System.Drawing.Size(23, 22);
            this.tsbCANLogTx.Text = "Log Tx";
            this.tsbCANLogTx.ToolTipText = "Display Tx messages.";
            this.tsbCANLogTx.Click += new System.EventHandler(this.tsbLogTx_Click);
            // 
            // tsbCANLogLogRx
            // 
            this.tsbCANLogLogRx.Checked = true;
            this.tsbCANLogLogRx.CheckOnClick = true;
            this.tsbCANLogLogRx.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsbCANLogLogRx.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbCANLogLogRx.Image = ((System.Drawing.Image)(resources.GetObject("tsbCANLogLogRx.Image")));
            this.tsbCANLogLogRx.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbCANLogLogRx.Name = "tsbCANLogLogRx";
            this.tsbCANLogLogRx.Size = new System.Drawing.Size(23, 22);
            this.tsbCANLogLogRx.Text = "Log Rx";
            this.tsbCANLogLogRx.ToolTipText = "Display Rx messages.";
            this.tsbCANLogLogRx.Click += new System.EventHandler(this.tsbLogRx_Click);
            // 
            // tsbCANLogCAN
            // 
            this.tsbCANLogCAN.Checked = true;
            this.tsbCANLogCAN.CheckOnClick = true;
            this.tsbCANLogCAN.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsbCANLogCAN.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsbCANLogCAN.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbCANLogCAN.Name = "tsbCANLogCAN";
            this.tsbCANLogCAN.Size = new System.Drawing.Size(36, 22);
            this.tsbCANLogCAN.Text = "CAN";
            this.tsbCANLogCAN.ToolTipText = "Display native CAN messages.";
            this.tsbCANLogCAN.Click += new System.EventHandler(this.tsbLogCAN_Click);
            // 
            // tsbCANLogCCP
            // 
            this.tsbCANLogCCP.Checked = true;
            this.tsbCANLogCCP.CheckOnClick = true;
            this.tsbCANLogCCP.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsbCANLogCCP.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsbCANLogCCP.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbCANLogCCP.Name = "tsbCANLogCCP";
            this.tsbCANLogCCP.Size = new System.Drawing.Size(34, 22);
            this.tsbCANLogCCP.Text = "CCP";
            this.tsbCANLogCCP.ToolTipText = "Display CCP messages.";
            this.tsbCANLogCCP.Click += new System.EventHandler(this.tsbLogCCP_Click);
            // 
            // tsbCANLogDAQ
            // 
            this.tsbCANLogDAQ.Checked = true;
            this.tsbCANLogDAQ.CheckOnClick = true;
            this.tsbCANLogDAQ.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsbCANLogDAQ.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsbCANLogDAQ.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbCANLogDAQ.Name = "tsbCANLogDAQ";
            this.tsbCANLogDAQ.Size = new System.Drawing.Size(36, 22);
            this.tsbCANLogDAQ.Text = "DAQ";
            this.tsbCANLogDAQ.ToolTipText = "Display DAQ messages.";
            this.tsbCANLogDAQ.Click += new System.EventHandler(this.tsbLogDAQ_Click);
            // 
            // tsbCANLogDiffering
            // 
            this.tsbCANLogDiffering.CheckOnClick = true;
            this.tsbCANLogDiffering.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbCANLogDiffering.Image = ((System.Drawing.Image)(resources.GetObject("tsbCANLogDiffering.Image")));
            this.tsbCANLogDiffering.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbCANLogDiffering.Name = "tsbCANLogDiffering";
            this.tsbCANLogDiffering.Size = new System.Drawing.Size(23, 22);
            this.tsbCANLogDiffering.Text = "Differing";
            this.tsbCANLogDiffering.ToolTipText = "Display only differing can messages.";
            this.tsbCANLogDiffering.Visible = false;
            this.tsbCANLogDiffering.Click += new System.EventHandler(this.tsbDiffering_Click);
            // 
            // tscbCANLogIdFilter
            // 
            this.tscbCANLogIdFilter.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.tscbCANLogIdFilter.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.tscbCANLogIdFilter.AutoSize = false;
            this.tscbCANLogIdFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tscbCANLogIdFilter.Name = "tscbCANLogIdFilter";
            this.tscbCANLogIdFilter.Size = new System.Drawing.Size(50, 23);
            this.tscbCANLogIdFilter.Sorted = true;
            this.tscbCANLogIdFilter.ToolTipText = "Display only selected CAN ID (0 for any ID).";
            this.tscbCANLogIdFilter.DropDownClosed += new System.EventHandler(this.tscbIdFilter_DropDownClosed);
            this.tscbCANLogIdFilter.SelectedIndexChanged += new System.EventHandler(this.tscbIdFilter_SelectedIndexChanged);
            this.tscbCANLogIdFilter.Enter += new System.EventHandler(this.tscbIdFilter_Enter);
            // 
            // tsbClear
            // 
            this.tsbClear.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tsbClear.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbClear.Enabled = false;
            this.tsbClear.Image = ((System.Drawing.Image)(resources.GetObject("tsbClear.Image")));
            this.tsbClear.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbClear.Name = "tsbClear";
            this.tsbClear.Size = new System.Drawing.Size(23, 22);
            this.tsbClear.Text = "Clear";
            this.tsbClear.ToolTipText = "Clear the log.";
            this.tsbClear.Click += new System.EventHandler(this.tsbClear_Click);
            // 
            // tssCANLog2
            // 
            this.tssCANLog2.Name = "tssCANLog2";
            this.tssCANLog2.Size = new System.Drawing.Size(6, 25);
            // 
            // tslMessages
            // 
            this.tslMessages.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tslMessages.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tslMessages.ForeColor = System.Drawing.SystemColors.Desktop;
            this.tslMessages.Name = "tslMessages";
            this.tslMessages.Size = new System.Drawing.Size(55, 22);
            this.tslMessages.Text = "CAN Log";
            this.tslMessages.ToolTipText = "received messages per second";
            // 
            // tsbCANLogSendCfg
            // 
            this.tsbCANLogSendCfg.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbCANLogSendCfg.Image = ((System.Drawing.Image)(resources.GetObject("tsbCANLogSendCfg.Image")));
            this.tsbCANLogSendCfg.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbCANLogSendCfg.Name = "tsbCANLogSendCfg";
            this.tsbCANLogSendCfg.Size = new System.Drawing.Size(23, 22);
            this.tsbCANLogSendCfg.Text = "Send configuration";
            this.tsbCANLogSendCfg.Click += new System.EventHandler(this.tsbSendCfg_Click);
            // 
            // lvLog
            // 
            this.lvLog.AllowColumnReorder = true;
            this.lvLog.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            chRxTx,
            chTime,
            chProtocolKind,
            chId,
            this.chExId,
            chData,
            chAscii,
            chSender});
            this.lvLog.ContextMenuStrip = this.cmsLog;
            this.lvLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvLog.Font = new System.Drawing.Font("Courier New", 8F);
            this.lvLog.FullRowSelect = true;
            this.lvLog.GridLines = true;
            this.lvLog.HideSelection = false;
            this.lvLog.Location = new System.Drawing.Point(0, 25);
            this.lvLog.MultiSelect = false;
            this.lvLog.Name = "lvLog";
            this.lvLog.Size = new System.Drawing.Size(582, 252);
            this.lvLog.SmallImageList = this.imageList;
            this.lvLog.TabIndex = 1;
            this.lvLog.UseCompatibleStateImageBehavior = false;
            this.lvLog.View = System.Windows.Forms.View.Details;
            this.lvLog.VirtualMode = true;
            // 
            // chExId
            // 
            this.chExId.Text = "Ex";
            this.chExId.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.chExId.Width = 30;
            // 
            // cmsLog
            // 
            this.cmsLog.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiColumns,
            tssCANLog4,
            this.tsmiCopyClipboard});
            this.cmsLog.Name = "cmsLog";
            this.cmsLog.Size = new System.Drawing.Size(170, 54);
            this.cmsLog.Opening += new System.ComponentModel.CancelEventHandler(this.cmsLog_Opening);
            // 
            // tsmiColumns
            // 
            this.tsmiColumns.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            tssCANLog3,
            this.tsmiReset2Default});
            this.tsmiColumns.Name = "tsmiColumns";
            this.tsmiColumns.Size = new System.Drawing.Size(169, 22);
            this.tsmiColumns.Text = "Select columns";
            this.tsmiColumns.ToolTipText = "Select columns to show or hide .";
            // 
            // tsmiReset2Default
            // 
            this.tsmiReset2Default.Name = "tsmiReset2Default";
            this.tsmiReset2Default.Size = new System.Drawing.Size(156, 22);
            this.tsmiReset2Default.Text = "Reset to default";
            this.tsmiReset2Default.ToolTipText = "Resets columns and to their default states.";
            this.tsmiReset2Default.Click += new System.EventHandler(this.tsmiReset2Default_Click);
            // 
            // tsmiCopyClipboard
            // 
            this.tsmiCopyClipboard.Enabled = false;
            this.tsmiCopyClipboard.Image = ((System.Drawing.Image)(resources.GetObject("tsmiCopyClipboard.Image")));
            this.tsmiCopyClipboard.Name = "tsmiCopyClipboard";
            this.tsmiCopyClipboard.Size = new System.Drawing.Size(169, 22);
            this.tsmiCopyClipboard.Text = "Copy to clipboard";
            this.tsmiCopyClipboard.ToolTipText = "Copy the displayed entries to the clipboard.";
            this.tsmiCopyClipboard.Click += new System.EventHandler(this.tsmiCopyClipboard_Click);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "CanOut.png");
            this.imageList.Images.SetKeyName(1, "CanIn.png");
            // 
            // CanLog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lvLog);
            this.Controls.Add(this.tsCanLog);
            this.Name = "CanLog";
            this.Size = new System.Drawing.Size(582, 277);
            this.tsCanLog.ResumeLayout(false);
            this.tsCanLog.PerformLayout();
            this.cmsLog.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        #endregion
        #region VirtualListView class
        /// <summary>
        /// A ListView with double buffering turned on to reduce flicker on frequent redraws, and a
        /// small fixed-width font.
        /// </summary>
        sealed class VirtualListView : ListView
        {
            public VirtualListView()
            {
                SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
                Font = new Font("courier new", 8);
            }
        }
        #endregion
    }
}
