/*
 * Listens for syslog datagrams on a UDP port, turns each into a log entry, and shows the entries
 * in a virtual list view that can be filtered by severity group and by sender. Pressing start
 * binds either a raw IP socket or, when that is refused, a plain UDP socket. It then arms an
 * asynchronous receive whose callback re-arms itself after each datagram until mStopped is set.
 * The callback runs off the UI thread: it strips IP and UDP headers in raw mode, decodes priority,
 * optional timestamp and sender, and appends to mLogList under its lock. A 400 ms UI timer notices
 * count changes and rebuilds mDisplayedLogList, which the list reads through RetrieveVirtualItem;
 * filter buttons and the sender box force the same rebuild at once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using GardeVik;
using RaceCon.Common;
using RaceCon.DeviceLayer;
using RaceCon.Model;

namespace RaceCon.GuiLayer {
    /// <summary>
    /// InitColumns, SaveLog, CheckWriteToFile, CheckMaximum, UpdateTitle, OpenFolder and mLogFile
    /// used below come from LogBase.
    /// </summary>
    public sealed class SysLog : LogBase {
        public SysLog() {
            InitializeComponent();
            tsbStart.Image = App.Properties.Resources.play;
            tsbSave.Image = App.Properties.Resources.Save;
            tsbOpenFolder.Image = App.Properties.Resources.open;
            tsbClear.Image = App.Properties.Resources.Delete;
            tsmiCopy.Image = App.Properties.Resources.Copy;
            tsbErrors.Image = App.Properties.Resources.errors;
            tsbWarnings.Image = App.Properties.Resources.warnings;
            tsbMessages.Image = App.Properties.Resources.messages;
            // The list view uses the numeric LogLevel as the index into these four images, so
            // their order must line up with that enum's values.
            imageList.Images.AddRange(new Bitmap[] { App.Properties.Resources.messages, App.Properties.Resources.messages, App.Properties.Resources.warnings, App.Properties.Resources.errors });
            // In the designer the receive callback and the sender filter are left unset.
            if(DesignMode) {
                return;
            }
            mSyslogReceiverCB = new AsyncCallback(ReceiveCallback);
            tscbSenderFilter.Items.Add(mDefaultSender);
            tscbSenderFilter.SelectedIndex = 0;
            // The handler is attached only after "All" is selected, so this first selection does
            // not run filter().
            tscbSenderFilter.SelectedIndexChanged += new EventHandler(tscbSenderFilter_SelectedIndexChanged);
        }

        protected override void OnHandleCreated(EventArgs e) {
            base.OnHandleCreated(e);
            // Column widths are restored from settings. The timer starts only once a handle
            // exists, because each tick touches the list view.
            InitColumns(tsLog, lvView, RcSettings.Default.SYSLogColumns);
            mTimer.Start();
        }

        protected override void OnHandleDestroyed(EventArgs e) {
            // Column widths are saved as a comma-joined list in display-column order, e.g.
            // "60,120,80,80,198". The five columns make the Aggregate input non-empty.
            RcSettings.Default.SYSLogColumns = lvView.Columns.Cast<ColumnHeader>().Select(x => x.Width.ToString()).Aggregate((s1, s2) => s1 + "," + s2);
            base.OnHandleDestroyed(e);
        }

        protected override void OnVisibleChanged(EventArgs e) {
            base.OnVisibleChanged(e);
            UpdateTitle(tsbStart.Checked, "SYS");
        }

        private void ReceiveCallback(IAsyncResult ar) {
            // After a stop, a callback still pending returns here without reading or re-arming the
            // receive.
            if(mStopped) {
                return;
            }
            UdpClient u = ((UdpState)(ar.AsyncState)).u;
            IPEndPoint e = ((UdpState)(ar.AsyncState)).e;
            try {
                byte[] receiveBytes = u.EndReceive(ar, ref e);
                // A raw socket delivers whole IP packets, so the IPv4 and UDP headers must be
                // peeled off. A datagram socket already yields the UDP payload.
                if(mAdminRightsAvailable) {
                    IPv4 ipv4 = new IPv4(receiveBytes);
                    // Only packets sent to the configured multicast address and carrying UDP are
                    // kept in raw mode.
                    if(!ipv4.Destination.Equals(mMultiCastIp)) {
                        return;
                    }
                    IPv4.UDP udp = ipv4.getUDP();
                    if(udp == null) {
                        return;
                    }
                    receiveBytes = udp.Data;
                }
                // Bytes are decoded with the system default encoding, not a fixed one.
                string message = Encoding.Default.GetString(receiveBytes);
                Match matcher = mSyslogMatcher.Match(message);
                if(!matcher.Success) {
                    RcLogger.WarnFormat(this, "Not a valid syslog message: {0}", message);
                }
                // PRI packs severity in the low three bits and facility above them. For "<34>", 34
                // & 7 = 2 gives Critical, and 34 >> 3 = 4 gives Security. The mask keeps severity
                // in 0–7, which is the range of both color arrays.
                uint pri = uint.Parse(matcher.Groups[1].Value);
                Severity severity = (Severity)(pri & 0x07);
                Facility facility = (Facility)(pri >> 3);

                // The text after the "<n>" prefix is taken by skipping the match length from the
                // start of the string.
                string messageText = message.Substring(matcher.Groups[0].Length);
                int index = 0;
                DateTime timestamp = DateTime.MinValue;
                // A timestamp is tried only when more than 15 characters remain. It is parsed from
                // the first 15 in English so that month names match regardless of the machine's
                // culture.
                if(messageText.Length > 15) {
                    string timestampText = messageText.Substring(index, 15);
                    //try to parse according to BSD Syslog Protocol (RFC 3164)
                    if(DateTime.TryParseExact(timestampText, RcSettings.Default.SysLogTimestampFormat, mEnglishCulture, DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.AllowInnerWhite | DateTimeStyles.AssumeLocal, out timestamp)) {
                        // 16 skips the 15 timestamp characters plus the space that follows them.
                        // index stays 0 when parsing fails.
                        index += 16;
                    }
                }
                messageText = messageText.Substring(index);
                // The sender is the first space-delimited token. The rest after that token and one
                // space becomes the message, so text with no space after the sender throws here
                // and the catch drops the datagram.
                string sender = messageText.Split(new char[] { ' ' })[0];
                messageText = messageText.Substring(sender.Length + 1);

                // index > 0 only when the timestamp parsed; otherwise the arrival time is used.
                LogEvent msg = new LogEvent(severity, facility, index > 0 ? timestamp : DateTime.Now, sender, messageText);
                // When CheckWriteToFile allows it, each entry is also appended as one
                // semicolon-delimited line.
                if(CheckWriteToFile(tsbSave_Click)) {
                    mLogFile.WriteLine(msg.toString(";"));
                }
                // The mLogList lock is always taken before mSenderDict, here and in
                // tscbSenderFilter_Enter, so the two threads cannot wait on each other.
                lock(mLogList) {
                    CheckMaximum(mLogList);
                    mLogList.Add(msg);
                    lock(mSenderDict) {
                        if(!mSenderDict.ContainsKey(msg.Sender)) {
                            // The dictionary is used only as a set of seen sender names for the
                            // sender box; its values stay null.
                            mSenderDict[msg.Sender] = null;
                        }
                    }
                }
            } catch {
                //ignore
            } finally {
                // Each BeginReceive yields one datagram, so the next one is requested here whether
                // or not this one parsed. This stops only after mStopped or once the client has
                // lost its socket.
                if(!mStopped) {
                    if(u.Client != null) {
                        u.BeginReceive(mSyslogReceiverCB, ar.AsyncState);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds mDisplayedLogList from mLogList. While doing so it counts every entry, filtered
        /// or not, by level for the toolbar captions.
        /// </summary>
        private void update() {
            int errors = 0;
            int warnings = 0;
            int messages = 0;
            //filtert und zeigt an
            mDisplayedLogList.Clear();
            lock(mLogList) {
                for(int i = 0; i < mLogList.Count; i++) {
                    LogEvent log = mLogList[i];
                    switch(log.getLogLevel()) {
                        case LogLevel.Error:
                            errors++;
                            break;
                        case LogLevel.Warning:
                            warnings++;
                            break;
                        case LogLevel.Message:
                            messages++;
                            break;
                    }
                    // Entries keep their arrival order in the displayed list.
                    if(!isFiltered(log)) {
                        mDisplayedLogList.Add(log);
                    }
                }
            }
            // Counts appear only when non-zero, e.g. three errors show "Errors(3)" and none shows
            // "Errors".
            tsbErrors.Text = errors > 0 ? string.Format("Errors({0})", errors) : "Errors";
            tsbWarnings.Text = warnings > 0 ? string.Format("Warnings({0})", warnings) : "Warnings";
            tsbMessages.Text = messages > 0 ? string.Format("Messages({0})", messages) : "Messages";
            // Shown as displayed/total, e.g. "12/40" when filters hide 28 of 40 entries.
            tslCountMessages.Text = string.Format("{0}/{1}", mDisplayedLogList.Count, mLogList.Count);
            lvView.Invalidate();
        }

        /// <summary>
        /// The level toggle is checked first. A level that is switched off hides the entry whatever
        /// the sender filter says.
        /// </summary>
        private bool isFiltered(LogEvent logMsg) {
            switch(logMsg.getLogLevel()) {
                case LogLevel.Error:
                    if(!mLogErrors) {
                        return true;
                    }
                    break;
                case LogLevel.Warning:
                    if(!mLogWarnings) {
                        return true;
                    }
                    break;
                case LogLevel.Message:
                    if(!mLogMessages) {
                        return true;
                    }
                    break;
            }
            // A null or empty sender filter means "All" and lets every sender through.
            if(string.IsNullOrEmpty(mSenderFilter)) {
                return false;
            }
            return mSenderFilter != logMsg.Sender;
        }

        /// <summary>
        /// Applies changed filters at once instead of waiting for the timer, under a wait cursor.
        /// It then selects and scrolls to the last displayed entry.
        /// </summary>
        private void filter() {
            Cursor current = Cursor;
            try {
                Cursor = Cursors.WaitCursor;
                lock(mLogList) {
                    mDisplayedLogList.Clear();
                    update();
                    // Recording the count here keeps the next timer tick from rebuilding the same
                    // list again.
                    mLastMsgCount = mLogList.Count;
                    if(lvView.Items.Count > 0) {
                        lvView.EnsureVisible(0);
                    }
                    // The virtual list has exactly one row per displayed entry;
                    // RetrieveVirtualItem maps row i to mDisplayedLogList[i].
                    lvView.VirtualListSize = mDisplayedLogList.Count;
                    if(lvView.Items.Count > 0) {
                        lvView.EnsureVisible(0);
                    }
                    if(lvView.Items.Count > 0) {
                        ListViewItem item = lvView.Items[lvView.Items.Count - 1];
                        item.Selected = item.Focused = true;
                        item.EnsureVisible();
                    }
                }
            } catch {
                //ignore
                if(lvView.Items.Count > 0) {
                    lvView.EnsureVisible(0);
                }
                if(lvView.Items.Count > 0) {
                    ListViewItem item = lvView.Items[lvView.Items.Count - 1];
                    item.Selected = item.Focused = true;
                    item.EnsureVisible();
                }
            } finally {
                // The caller's cursor comes back even when the rebuild throws.
                Cursor = current;
            }
        }

        private void tsbStart_Click(object sender, EventArgs e) {
            try {
                // tsbStart has CheckOnClick, so Checked already holds the new state when Click
                // fires. Setting mStopped first stops the callback from re-arming before the
                // client is closed.
                mStopped = !tsbStart.Checked;
                if(!tsbStart.Checked) {
                    try {
                        // Closing the client ends the pending receive; its callback then sees
                        // mStopped and returns.
                        mUdpClient.Close();
                    } catch {
                        //ignore
                    }
                    return;
                }
                // With no suitable local address, the button is reset to unchecked and nothing is
                // bound.
                IPAddress ip = IPHelperAPI.GetIxdalinIPAddress();
                if(ip == null) {
                    MessageModel.AddLogMessage(LogLevel.Error, "No appropriate network connection available to start SYS Log");
                    tsbStart.Checked = false;
                    mStopped = true;
                    return;
                }
                mUdpClient = new System.Net.Sockets.UdpClient();
                try {
                    // A raw socket is tried first. It sets mAdminRightsAvailable so the callback
                    // knows to parse IP headers.
                    mUdpClient.Client = new Socket(AddressFamily.InterNetwork, SocketType.Raw, ProtocolType.IP);
                    mAdminRightsAvailable = true;
                } catch(SocketException x) {
                    // Error 10013 means permission denied, and only that case falls back to a
                    // datagram socket. Any other socket error is rethrown to the outer catch
                    // below.
                    if(x.ErrorCode == (int)SocketExceptionErrorCode.PermissionDenied) {
                        mUdpClient.Client = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                        mAdminRightsAvailable = false;
                    } else {
                        mAdminRightsAvailable = true;
                        throw x;
                    }
                }
                // ReuseAddress is set before Bind, because it only affects binds made after it.
                mUdpClient.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                IPEndPoint ipEndPoint = new IPEndPoint(ip, RcSettings.Default.SysLogPort);
                mUdpClient.Client.Bind(ipEndPoint);
                // The multicast group is joined only when the configured address parses. A failed
                // join is logged and listening goes on without it.
                if(IPAddress.TryParse(RcSettings.Default.SysLogMultiCastIp, out mMultiCastIp)) {
                    try {
                        mUdpClient.JoinMulticastGroup(mMultiCastIp, ip);
                    } catch(SocketException x) {
                        RcLogger.Error(this, "catched exception", x);
                    }
                }
                // The callback reads the client and endpoint from this state object and hands the
                // same object to each re-armed receive.
                UdpState s = new UdpState();
                s.e = ipEndPoint;
                s.u = mUdpClient;
                mUdpClient.BeginReceive(mSyslogReceiverCB, s);
            } catch(SocketException exc) {
                // Any socket failure during start leaves the log stopped and reports the message
                // to the application log.
                tsbStart.Checked = false;
                mStopped = true;
                MessageModel.AddLogMessage(LogLevel.Error, exc.Message);
            } finally {
                // The title is refreshed on every path out, including the early returns.
                UpdateTitle(tsbStart.Checked, "SYS");
            }
        }

        private void tsbSave_Click(object sender, EventArgs e) {
            // Only the currently displayed (filtered) entries are saved.
            SaveLog(tsbSave, LogFileName, CSVHeader, mDisplayedLogList);
        }

        private void lvView_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e) {
            lock(mDisplayedLogList) {
                // An index outside the displayed list yields null, and the row gets one empty
                // string per column instead of throwing.
                LogEvent log = e.ItemIndex >= 0 && e.ItemIndex < mDisplayedLogList.Count ? mDisplayedLogList[e.ItemIndex] : null;
                if(e.ItemIndex < 0 && e.ItemIndex >= mDisplayedLogList.Count || log == null) {
                    e.Item = new ListViewItem(Enumerable.Repeat(string.Empty, lvView.Columns.Count).ToArray());
                    return;
                }
                // Cell order must match the column order built in InitializeComponent: severity,
                // time, facility description, sender, message.
                string[] items = new string[] { log.Severity.ToString(), log.Timestamp.ToString("MM/dd/yy HH:mm:ss", mEnglishCulture), (EnumDesc.GetDescription(typeof(Facility), log.Facility.ToString())), log.Sender, log.Message };
                // Colors are indexed by the severity number 0–7, matching the eight-entry color
                // arrays.
                e.Item = new ListViewItem(items) { ForeColor = mSeverityFGColors[(int)log.Severity], BackColor = mSeverityBGColors[(int)log.Severity], ImageIndex = (int)log.getLogLevel() };
            }
        }

        private void mTimer_Tick(object sender, EventArgs e) {
            // No work is done while the panel is hidden. The count check below catches up on the
            // first visible tick.
            if(IsInvisible) {
                return;
            }
            // The reference is copied so that the same object is both entered and exited.
            List<LogEvent> localLogList = mLogList;
            // TryEnter skips this tick instead of blocking the UI thread while the receive
            // callback holds the lock.
            if(!System.Threading.Monitor.TryEnter(localLogList)) {
                return;
            }
            try {
                // Whether the view was at its last row is read before resizing, so auto-scroll
                // follows new entries only if the user had not scrolled away.
                bool isTrackEnd = IsTrackEnd(lvView);
                tsbClear.Enabled = tsmiCopy.Enabled = localLogList.Count > 0;
                // The list is rebuilt only when the total count has changed since the last
                // rebuild.
                if(mLastMsgCount != localLogList.Count) {
                    update();
                    mLastMsgCount = localLogList.Count;
                    // This scroll to the top happens only when the displayed list is about to
                    // shrink below the current virtual size.
                    if(isTrackEnd && mDisplayedLogList.Count < lvView.VirtualListSize && lvView.Items.Count > 0) {
                        lvView.EnsureVisible(0);
                    }
                    lvView.VirtualListSize = mDisplayedLogList.Count;
                    if(isTrackEnd && lvView.Items.Count > 0) {
                        ListViewItem item = lvView.Items[lvView.Items.Count - 1];
                        item.Selected = item.Focused = true;
                        item.EnsureVisible();
                    }
                    lvView.Invalidate();
                }
            } catch {
                //ignore
                if(lvView.Items.Count > 0) {
                    lvView.EnsureVisible(0);
                }
                if(lvView.Items.Count > 0) {
                    ListViewItem item = lvView.Items[lvView.Items.Count - 1];
                    item.Selected = item.Focused = true;
                    item.EnsureVisible();
                }
            } finally {
                Monitor.Exit(localLogList);
            }
        }

        private void tsbErrors_CheckedChanged(object sender, EventArgs e) {
            // These handlers are wired to Click. With CheckOnClick, Checked already reflects the
            // new state.
            mLogErrors = tsbErrors.Checked;
            filter();
        }

        private void tsbWarnings_CheckedChanged(object sender, EventArgs e) {
            mLogWarnings = tsbWarnings.Checked;
            filter();
        }

        private void tsbMessages_CheckedChanged(object sender, EventArgs e) {
            mLogMessages = tsbMessages.Checked;
            filter();
        }

        private void tsmiClear_Click(object sender, EventArgs e) {
            // After clearing, mLastMsgCount no longer equals the count, so the next tick resizes
            // the view to zero.
            lock(mLogList) {
                mLogList.Clear();
                mDisplayedLogList.Clear();
                if(lvView.Items.Count > 0) {
                    lvView.EnsureVisible(0);
                }
            }
        }

        private void tsmiCopy_Click(object sender, EventArgs e) {
            StringBuilder sb = new StringBuilder();
            // Copies the displayed entries tab-delimited, one per line, in the same quoted form as
            // the file output.
            lock(mDisplayedLogList) {
                for(int i = 0; i < mDisplayedLogList.Count; i++) {
                    sb.AppendLine(mDisplayedLogList[i].toString("\t"));
                }
            }
            SafeClipboard.SetText(sb.ToString());
        }

        private void cmsLog_Opening(object sender, CancelEventArgs e) {
            cmsLog_Opening(cmsLog, tsmiColumns, lvView);
        }

        private void tsmiReset2Default_Click(object sender, EventArgs e) {
            ResetColumns(lvView);
        }

        private void tscbSenderFilter_SelectedIndexChanged(object sender, EventArgs e) {
            string selectedSender = tscbSenderFilter.SelectedItem as string;
            // Choosing "All" clears the filter to null, which isFiltered treats as no sender
            // filter.
            mSenderFilter = (mDefaultSender == selectedSender) ? null : selectedSender;
            filter();
        }

        private void tscbSenderFilter_Enter(object sender, EventArgs e) {
            // Each time the box gains focus, its items are refilled from the senders seen so far.
            // The box is sorted, so names appear alphabetically after being added.
            lock(mLogList) {
                lock(mSenderDict) {
                    tscbSenderFilter.BeginUpdate();
                    tscbSenderFilter.Items.Clear();
                    tscbSenderFilter.Items.Add(mDefaultSender);
                    foreach(string senderName in mSenderDict.Keys) {
                        tscbSenderFilter.Items.Add(senderName);
                    }
                    tscbSenderFilter.EndUpdate();
                    // The previous choice is selected again in the refilled box, falling back to
                    // "All".
                    tscbSenderFilter.SelectedItem = string.IsNullOrEmpty(mSenderFilter) ? mDefaultSender : mSenderFilter;
                }
            }
        }

        private void tscbSenderFilter_DropDownClosed(object sender, EventArgs e) {
            // After the sender choice, the last row is selected and focus returns to the list.
            if(lvView.Items.Count > 0) {
                lvView.SelectedIndices.Add(lvView.Items.Count - 1);
            }
            lvView.Focus();
        }

        private void tsbOpenFolder_Click(object sender, EventArgs e) {
            OpenFolder(LogFileName);
        }

        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                // A running receiver is closed and marked stopped so that its pending callback
                // does not re-arm.
                if(!mStopped) {
                    mUdpClient.Close();
                    mStopped = true;
                }
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the toolbar, context menu and virtual details list, plus the 400 ms timer. The
        /// three level buttons start checked, matching the true defaults of the level flags.
        /// </summary>
        private void InitializeComponent() {
            components = new Container();
            tsbOpenFolder = new ToolStripButton();
            tsmiCopy = new ToolStripMenuItem();
            tsbClear = new ToolStripButton();
            lvView = new MSRListView();
            chFacility = new ColumnHeader();
            chSender = new ColumnHeader();
            cmsLog = new ContextMenuStrip(components);
            tsmiColumns = new ToolStripMenuItem();
            imageList = new ImageList(components);
            tsLog = new MSRToolStrip();
            tsbStart = new ToolStripButton();
            tsbSave = new ToolStripButton();
            tslCountMessages = new ToolStripLabel();
            tsbErrors = new ToolStripButton();
            tsbWarnings = new ToolStripButton();
            tsbMessages = new ToolStripButton();
            tscbSenderFilter = new ToolStripComboBox();
            mTimer = new System.Windows.Forms.Timer(components);
            ColumnHeader chMessage = new ColumnHeader();
            ToolStripSeparator tss5 = new ToolStripSeparator();
            ColumnHeader chSeverity = new ColumnHeader();
            ColumnHeader chTime = new ColumnHeader();
            ToolStripSeparator tss6 = new ToolStripSeparator();
            ToolStripSeparator tss1 = new ToolStripSeparator();
            ToolStripSeparator tss2 = new ToolStripSeparator();
            ToolStripSeparator tss3 = new ToolStripSeparator();
            ToolStripSeparator tss4 = new ToolStripSeparator();
            ToolStripLabel tslSender = new ToolStripLabel();
            ToolStripMenuItem tsmiReset2Default = new ToolStripMenuItem();
            cmsLog.SuspendLayout();
            tsLog.SuspendLayout();
            SuspendLayout();
            //
            // chMessage
            //
            chMessage.Text = "Message";
            chMessage.Width = 198;
            //
            // tss5
            //
            tss5.Name = "tss5";
            tss5.Size = new Size(153, 6);
            //
            // chSeverity
            //
            chSeverity.Text = "Severity";
            //
            // chTime
            //
            chTime.Text = "Time";
            //
            // tss6
            //
            tss6.Name = "tss6";
            tss6.Size = new Size(166, 6);
            //
            // tss1
            //
            tss1.Name = "tss1";
            tss1.Size = new Size(6, 25);
            //
            // tss2
            //
            tss2.Name = "tss2";
            tss2.Size = new Size(6, 25);
            //
            // tss3
            //
            tss3.Name = "tss3";
            tss3.Size = new Size(6, 25);
            //
            // tss4
            //
            tss4.Name = "tss4";
            tss4.Size = new Size(6, 25);
            //
            // tslSender
            //
            tslSender.Name = "tslSender";
            tslSender.Size = new Size(46, 22);
            tslSender.Text = "Sender:";
            //
            // tsmiReset2Default
            //
            tsmiReset2Default.Name = "tsmiReset2Default";
            tsmiReset2Default.Size = new Size(156, 22);
            tsmiReset2Default.Text = "Reset to default";
            tsmiReset2Default.ToolTipText = "Resets columns and to their default states.";
            tsmiReset2Default.Click += new EventHandler(tsmiReset2Default_Click);
            //
            // tsbOpenFolder
            //
            tsbOpenFolder.DisplayStyle = ToolStripItemDisplayStyle.Image;
            tsbOpenFolder.Name = "tsbOpenFolder";
            tsbOpenFolder.Size = new Size(23, 22);
            tsbOpenFolder.Text = "Open containing folder...";
            tsbOpenFolder.Click += new EventHandler(tsbOpenFolder_Click);
            //
            // tsmiCopy
            //
            tsmiCopy.Enabled = false;
            tsmiCopy.Name = "tsmiCopy";
            tsmiCopy.Size = new Size(169, 22);
            tsmiCopy.Text = "Copy to clipboard";
            tsmiCopy.ToolTipText = "Copy all messages to the clipboard.";
            tsmiCopy.Click += new EventHandler(tsmiCopy_Click);
            //
            // tsbClear
            //
            tsbClear.Alignment = ToolStripItemAlignment.Right;
            tsbClear.DisplayStyle = ToolStripItemDisplayStyle.Image;
            tsbClear.Name = "tsbClear";
            tsbClear.Size = new Size(23, 22);
            tsbClear.Text = "Clear";
            tsbClear.ToolTipText = "Clear all messages.";
            tsbClear.Click += new EventHandler(tsmiClear_Click);
            //
            // lvView
            //
            lvView.AllowColumnReorder = true;
            lvView.Columns.AddRange(new ColumnHeader[] { chSeverity, chTime, chFacility, chSender, chMessage });
            lvView.ContextMenuStrip = cmsLog;
            lvView.Dock = DockStyle.Fill;
            lvView.FullRowSelect = true;
            lvView.GridLines = true;
            lvView.HideSelection = false;
            lvView.Location = new Point(0, 25);
            lvView.MultiSelect = false;
            lvView.Name = "lvView";
            lvView.ShowItemToolTips = true;
            lvView.Size = new Size(617, 224);
            lvView.SmallImageList = imageList;
            lvView.TabIndex = 1;
            lvView.UseCompatibleStateImageBehavior = false;
            lvView.View = View.Details;
            lvView.VirtualMode = true;
            lvView.RetrieveVirtualItem += new RetrieveVirtualItemEventHandler(lvView_RetrieveVirtualItem);
            //
            // chFacility
            //
            chFacility.Text = "Facility";
            //
            // chSender
            //
            chSender.Text = "Sender";
            //
            // cmsLog
            //
            cmsLog.Items.AddRange(new ToolStripItem[] { tsmiColumns, tss6, tsmiCopy });
            cmsLog.Name = "cmsLog";
            cmsLog.Size = new Size(170, 54);
            cmsLog.Opening += new CancelEventHandler(cmsLog_Opening);
            //
            // tsmiColumns
            //
            tsmiColumns.DropDownItems.AddRange(new ToolStripItem[] { tss5, tsmiReset2Default });
            tsmiColumns.Name = "tsmiColumns";
            tsmiColumns.Size = new Size(169, 22);
            tsmiColumns.Text = "Select columns";
            tsmiColumns.ToolTipText = "Select columns to show or hide.";
            //
            // imageList
            //
            imageList.ColorDepth = ColorDepth.Depth32Bit;
            imageList.ImageSize = new Size(16, 16);
            imageList.TransparentColor = Color.Transparent;
            //
            // tsLog
            //
            tsLog.GripStyle = ToolStripGripStyle.Hidden;
            tsLog.Items.AddRange(new ToolStripItem[] { tsbStart, tsbSave, tsbClear, tslCountMessages, tsbOpenFolder, tss1, tsbErrors, tss2, tsbWarnings, tss3, tsbMessages, tss4, tslSender, tscbSenderFilter });
            tsLog.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
            tsLog.Location = new Point(0, 0);
            tsLog.Name = "tsLog";
            tsLog.Size = new Size(617, 25);
            tsLog.TabIndex = 0;
            //
            // tsbStart
            //
            tsbStart.CheckOnClick = true;
            tsbStart.DisplayStyle = ToolStripItemDisplayStyle.Image;
            tsbStart.Name = "tsbStart";
            tsbStart.Size = new Size(23, 22);
            tsbStart.Text = "Stop";
            tsbStart.ToolTipText = "Start/Stop the log.";
            tsbStart.Click += new EventHandler(tsbStart_Click);
            //
            // tsbSave
            //
            tsbSave.DisplayStyle = ToolStripItemDisplayStyle.Image;
            tsbSave.Name = "tsbSave";
            tsbSave.Size = new Size(23, 22);
            tsbSave.Text = "Save";
            tsbSave.ToolTipText = "Save log to file";
            tsbSave.Click += new EventHandler(tsbSave_Click);
            //
            // tslCountMessages
            //
            tslCountMessages.Alignment = ToolStripItemAlignment.Right;
            tslCountMessages.ForeColor = SystemColors.Desktop;
            tslCountMessages.Name = "tslCountMessages";
            tslCountMessages.Size = new Size(24, 22);
            tslCountMessages.Text = "0/0";
            tslCountMessages.TextAlign = ContentAlignment.MiddleRight;
            tslCountMessages.ToolTipText = "count of displayed messages/count of all messages.";
            //
            // tsbErrors
            //
            tsbErrors.Checked = true;
            tsbErrors.CheckOnClick = true;
            tsbErrors.CheckState = CheckState.Checked;
            tsbErrors.Name = "tsbErrors";
            tsbErrors.Size = new Size(41, 22);
            tsbErrors.Text = "Errors";
            tsbErrors.ToolTipText = "Show errors (count of errors).";
            tsbErrors.Click += new EventHandler(tsbErrors_CheckedChanged);
            //
            // tsbWarnings
            //
            tsbWarnings.Checked = true;
            tsbWarnings.CheckOnClick = true;
            tsbWarnings.CheckState = CheckState.Checked;
            tsbWarnings.Name = "tsbWarnings";
            tsbWarnings.Size = new Size(61, 22);
            tsbWarnings.Text = "Warnings";
            tsbWarnings.ToolTipText = "Show warnings (count of warnings).";
            tsbWarnings.Click += new EventHandler(tsbWarnings_CheckedChanged);
            //
            // tsbMessages
            //
            tsbMessages.Checked = true;
            tsbMessages.CheckOnClick = true;
            tsbMessages.CheckState = CheckState.Checked;
            tsbMessages.Name = "tsbMessages";
            tsbMessages.Size = new Size(62, 22);
            tsbMessages.Text = "Messages";
            tsbMessages.ToolTipText = "Show messages (count of messages).";
            tsbMessages.Click += new EventHandler(tsbMessages_CheckedChanged);
            //
            // tscbSenderFilter
            //
            tscbSenderFilter.DropDownStyle = ComboBoxStyle.DropDownList;
            tscbSenderFilter.Name = "tscbSenderFilter";
            tscbSenderFilter.Size = new Size(121, 25);
            tscbSenderFilter.Sorted = true;
            tscbSenderFilter.DropDownClosed += new EventHandler(tscbSenderFilter_DropDownClosed);
            tscbSenderFilter.Enter += new EventHandler(tscbSenderFilter_Enter);
            //
            // mTimer
            //
            mTimer.Interval = 400;
            mTimer.Tick += new EventHandler(mTimer_Tick);
            //
            // SysLog
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(lvView);
            Controls.Add(tsLog);
            Name = "SysLog";
            Size = new Size(617, 249);
            cmsLog.ResumeLayout(false);
            tsLog.ResumeLayout(false);
            tsLog.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Target file used by Save and Open containing folder.
        /// </summary>
        private readonly static string LogFileName = Path.Combine(ApplicationPaths.UnversionedAppDataPath, "RCSYSLog.csv");
        /// <summary>
        /// Background color per syslog severity, indexed by the Severity value; must keep eight
        /// entries.
        /// </summary>
        private readonly static Color[] mSeverityBGColors = new Color[] {
            Color.FromKnownColor(KnownColor.Red), //Emergency
            Color.FromKnownColor(KnownColor.Red), //Alert
            Color.FromKnownColor(KnownColor.Red), //Critical
            Color.FromKnownColor(KnownColor.Orange), //Error
            Color.FromKnownColor(KnownColor.Yellow), //Warning
            Color.FromKnownColor(KnownColor.PaleGreen), //Notice
            Color.FromKnownColor(KnownColor.PaleGreen), //Informational
            Color.FromKnownColor(KnownColor.White), //Debug
        };
        private readonly static Color[] mSeverityFGColors = new Color[] {
            Color.FromKnownColor(KnownColor.White), //Emergency
            Color.FromKnownColor(KnownColor.White), //Alert
            Color.FromKnownColor(KnownColor.White), //Critical
            Color.FromKnownColor(KnownColor.Black), //Error
            Color.FromKnownColor(KnownColor.Black), //Warning
            Color.FromKnownColor(KnownColor.Black), //Notice
            Color.FromKnownColor(KnownColor.Black), //Informational
            Color.FromKnownColor(KnownColor.Blue), //Debug
        };
        /// <summary>
        /// Captures the one-to-three-digit PRI number between angle brackets.
        /// </summary>
        private readonly static Regex mSyslogMatcher = new Regex(@"<([0-9]{1,3})>", RegexOptions.IgnoreCase);
        /// <summary>
        /// Used to parse and format month and day names independently of the user's culture.
        /// </summary>
        private readonly static CultureInfo mEnglishCulture = CultureInfo.CreateSpecificCulture("en");
        /// <summary>
        /// Six columns, matching the fields LogEvent.toString writes: date and time are separate.
        /// </summary>
        private const string CSVHeader = "Severity;Date;Time;Facility;Sender;Message";
        private const string mDefaultSender = "All";
        /// <summary>
        /// Native socket error code checked to decide the fallback from a raw socket to a datagram
        /// socket.
        /// </summary>
        private enum SocketExceptionErrorCode {
            [Description("Permission denied")]
            PermissionDenied = 10013
        }
        /// <summary>
        /// Members are in order so that the value pri &gt;&gt; 3 maps to the syslog facility code
        /// 0–23; descriptions are shown in the list and files.
        /// </summary>
        private enum Facility {
            [Description("Kernel")]
            Kernel,
            [Description("User level")]
            UserLevel,
            [Description("Mail system")]
            MailSystem,
            [Description("System daemons")]
            SystemDaemons,
            [Description("security/authorization")]
            Security,
            [Description("Internal")]
            Internal,
            [Description("Line printer subsystem")]
            LinePrinter,
            [Description("Network news subsystem")]
            NetworkNews,
            [Description("UUCP subsystem")]
            UUCP,
            [Description("Clock daemon")]
            ClockDaemeon,
            [Description("Security/authorization")]
            Security2,
            [Description("FTP daemon")]
            FTPDaemon,
            [Description("NTP subsystem")]
            NTP,
            [Description("Log audit")]
            LogAudit,
            [Description("Log alert")]
            LogAlert,
            [Description("Clock daemon")]
            Clock,
            [Description("Local0")]
            Local0,
            [Description("Local1")]
            Local1,
            [Description("Local2")]
            Local2,
            [Description("Local3")]
            Local3,
            [Description("Local4")]
            Local4,
            [Description("Local5")]
            Local5,
            [Description("Local6")]
            Local6,
            [Description("Local7")]
            Local7
        }

        /// <summary>
        /// Ordered so the low three PRI bits cast directly to a member, 0 Emergency through 7
        /// Debug.
        /// </summary>
        private enum Severity {
            Emergency,
            Alert,
            Critical,
            Error,
            Warning,
            Notice,
            Informational,
            Debug
        }

        /// <summary>
        /// State carried through BeginReceive so each callback knows which client and endpoint to
        /// use.
        /// </summary>
        private struct UdpState {
            public UdpClient u;
            public IPEndPoint e;
        }
        /// <summary>
        /// One parsed syslog entry as shown in the list, copied to the clipboard and written to
        /// file.
        /// </summary>
        private sealed class LogEvent {
            public readonly Severity Severity;
            public readonly Facility Facility;
            public DateTime Timestamp;
            public readonly string Sender;
            public readonly string Message;

            public LogEvent(Severity severity, Facility facility, DateTime timestamp, string sender, string message) {
                Severity = severity;
                Facility = facility;
                Timestamp = timestamp;
                Sender = sender;
                Message = message;
            }

            /// <summary>
            /// Folds the eight severities into three groups: 0–3 become Error, 4 becomes Warning,
            /// and 5–7 become Message. The groups drive filtering, counts and the row icon.
            /// </summary>
            public LogLevel getLogLevel() {
                LogLevel level = LogLevel.Message;
                switch(Severity) {
                    case Severity.Emergency:
                    case Severity.Alert:
                    case Severity.Critical:
                    case Severity.Error:
                        level = LogLevel.Error;
                        break;
                    case Severity.Warning:
                        level = LogLevel.Warning;
                        break;
                    case Severity.Notice:
                    case Severity.Informational:
                    case Severity.Debug:
                        level = LogLevel.Message;
                        break;
                }
                return level;
            }
            /// <summary>
            /// Each field is wrapped in double quotes and joined by the delimiter: severity, date,
            /// time, facility description, sender, message.
            /// </summary>
            public string toString(string delimiter) {
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("\"{0}\"{1}\"{2}\"{3}\"{4}\"{5}\"{6}\"{7}\"{8}\"{9}\"{10}\"", Severity, delimiter, Timestamp.ToString("MM/dd/yy", mEnglishCulture), delimiter, Timestamp.ToString("HH:mm:ss"), delimiter, EnumDesc.GetDescription(typeof(Facility), Facility.ToString()), delimiter, Sender, delimiter, Message);
                return sb.ToString();
            }
        }
        /// <summary>
        /// Every received entry. The receive callback and the UI thread share it, always under its
        /// own lock.
        /// </summary>
        private List<LogEvent> mLogList = new List<LogEvent>();
        /// <summary>
        /// Filtered subset of mLogList that the virtual list reads; rebuilt by update().
        /// </summary>
        private List<LogEvent> mDisplayedLogList = new List<LogEvent>();
        private UdpClient mUdpClient;
        private bool mLogErrors = true;
        private bool mLogWarnings = true;
        private bool mLogMessages = true;
        private readonly AsyncCallback mSyslogReceiverCB;
        /// <summary>
        /// Count of mLogList at the last rebuild; the timer compares it to detect new or cleared
        /// entries.
        /// </summary>
        private int mLastMsgCount;
        /// <summary>
        /// Selected sender name, or null for all senders.
        /// </summary>
        private string mSenderFilter;
        /// <summary>
        /// Keys are the distinct senders seen; it is guarded by its own lock, taken after
        /// mLogList's.
        /// </summary>
        private Dictionary<string, string> mSenderDict = new Dictionary<string, string>();
        private IPAddress mMultiCastIp;
        /// <summary>
        /// True when a raw socket is in use, so received bytes start with an IPv4 header.
        /// </summary>
        private bool mAdminRightsAvailable;
        /// <summary>
        /// Starts true so nothing is received until the start button is pressed.
        /// </summary>
        private bool mStopped = true;

        private IContainer components;
        private MSRListView lvView;
        private System.Windows.Forms.Timer mTimer;
        private ContextMenuStrip cmsLog;
        private ToolStripMenuItem tsmiColumns;
        private ToolStripMenuItem tsmiCopy;
        private ToolStripButton tsbClear;
        private MSRToolStrip tsLog;
        private ToolStripButton tsbStart;
        private ToolStripButton tsbSave;
        private ToolStripLabel tslCountMessages;
        private ColumnHeader chSender;
        private ColumnHeader chFacility;
        private ToolStripButton tsbErrors;
        private ToolStripButton tsbWarnings;
        private ToolStripButton tsbMessages;
        private ToolStripComboBox tscbSenderFilter;
        private ToolStripButton tsbOpenFolder;
        private ImageList imageList;

        /// <summary>
        /// Minimal IPv4 header reader over one raw packet; it takes the header fields and copies
        /// the payload.
        /// </summary>
        private sealed class IPv4 {
            internal IPv4(byte[] data) {
                if(data == null) {
                    return;
                }
                Version = (byte)(data[0] >> 4);
                // The low nibble counts 32-bit words, e.g. a first byte of 0x45 gives version 4
                // and a 20-byte header.
                HeaderLength = (byte)((data[0] & 0xF) * 4);
                // Bytes 2–3 hold the big-endian total length; the conversion turns it into host
                // order.
                TotalLength = (ushort)IPAddress.NetworkToHostOrder(BitConverter.ToInt16(data, 2));
                Protocol = data[9];
                Source = new IPAddress(new byte[] { data[12], data[13], data[14], data[15] });
                Destination = new IPAddress(new byte[] { data[16], data[17], data[18], data[19] });
                // The payload is whatever follows the header within the total length, e.g. 60 − 20
                // = 40 bytes.
                int dataLength = TotalLength - HeaderLength;
                Data = new byte[dataLength];
                Array.Copy(data, HeaderLength, Data, 0, dataLength);
            }

            internal byte Version {
                get;
                private set;
            }

            internal byte HeaderLength {
                get;
                private set;
            }

            internal ushort TotalLength {
                get;
                private set;
            }
            internal IPAddress Source {
                get;
                private set;
            }
            internal IPAddress Destination {
                get;
                private set;
            }
            internal byte Protocol {
                get;
                private set;
            }

            internal byte[] Data {
                get;
                private set;
            }

            internal UDP getUDP() {
                // 17 is the IP protocol number for UDP; any other protocol yields null.
                if(Protocol != 17) {
                    return null;
                }
                return new UDP(Data);
            }

            /// <summary>
            /// Reads the fixed 8-byte UDP header: source port, destination port, length, checksum,
            /// each big-endian.
            /// </summary>
            internal sealed class UDP {
                internal UDP(byte[] data) {
                    PortSource = (ushort)IPAddress.NetworkToHostOrder(BitConverter.ToInt16(data, 0));
                    PortDestionation = (ushort)IPAddress.NetworkToHostOrder(BitConverter.ToInt16(data, 2));
                    TotalLength = (ushort)IPAddress.NetworkToHostOrder(BitConverter.ToInt16(data, 4));
                    Checksum = (ushort)IPAddress.NetworkToHostOrder(BitConverter.ToInt16(data, 6));
                    // The UDP length includes its own 8-byte header, e.g. a length of 48 leaves 40
                    // payload bytes.
                    int dataLength = this.TotalLength - 8;
                    Data = new byte[dataLength];
                    Array.Copy(data, 8, Data, 0, dataLength);
                }
                internal ushort PortSource {
                    get;
                    private set;
                }
                internal ushort PortDestionation {
                    get;
                    private set;
                }
                internal ushort TotalLength {
                    get;
                    private set;
                }
                internal ushort Checksum {
                    get;
                    private set;
                }
                internal byte[] Data {
                    get;
                    private set;
                }
            }
        }
    }
} //end of namespace RaceCon.GuiLayer
