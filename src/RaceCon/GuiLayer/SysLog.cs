/*
 * Shows syslog messages received over UDP in a Windows Forms list and can also write them to a
 * file. Starting the log binds a socket to the configured interface address and port, using a raw
 * IP socket when that is allowed and a plain UDP socket otherwise. A receive callback on a
 * thread-pool thread parses each datagram into a SysLogEvent, appends it to mSysLogList under that
 * list's lock and, while saving, writes it to the log file. A 400 ms UI timer then rebuilds the
 * filtered mDisplayedLogList and resizes the virtual list view, which pulls rows on demand; the
 * toolbar buttons and sender combo box change the filters and rerun the same rebuild.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using App.Properties;
using Common.Logging;
using RaceCon.Common;
using RaceCon.Common.GuiLayer;
using RaceCon.DeviceLayer;
using RaceCon.Model;
using GardeVik;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Every received event is kept in mSysLogList, which both the receive thread and the UI thread
    /// use under a lock on the list itself; mDisplayedLogList holds the subset that passes the
    /// current filters and is what the virtual list view reads from.
    /// </summary>
    public sealed class SysLog : UserControl
    {
        private const string mDefaultSender = "All";
        /// <summary>
        /// The receive callback trims mSysLogList back to this many events once it has grown more
        /// than 1000 past it.
        /// </summary>
        private const int maxCount = 10000;
        /// <summary>
        /// Recreated on each start and closed on stop; the receive callback gets its socket through
        /// UdpState rather than from this field.
        /// </summary>
        private UdpClient mUdpClient;
        /// <summary>
        /// One delegate instance is reused for every BeginReceive, so each completed receive
        /// re-arms the next one with the same callback.
        /// </summary>
        private readonly AsyncCallback mSyslogReceiverCB;
        private readonly String mLogFilename = string.Empty;
        private StreamWriter mLogFile;
        /// <summary>
        /// Drive holding the log file, checked for free space while saving.
        /// </summary>
        private readonly DriveInfo mDriveInfo;
        private bool mSaveLog;
        /// <summary>
        /// mSysLogList.Count as of the last rebuild; the timer compares against it to decide
        /// whether a refresh is needed.
        /// </summary>
        private int mLastMsgCount;
        /// <summary>
        /// Value of mReceivedMessageCount at the last disk-space check, so that check runs about
        /// once per 10000 received messages.
        /// </summary>
        private long mLastFileCheckCount;
        private long mReceivedMessageCount;
        /// <summary>
        /// Null or empty shows every sender; otherwise only events whose Sender equals it exactly
        /// pass.
        /// </summary>
        private string mSenderFilter;
        /// <summary>
        /// Set at the end of the constructor; the sender combo box handler ignores selection
        /// changes made before then.
        /// </summary>
        private readonly bool mInitialized;
        /// <summary>
        /// True while no socket is receiving; the stop button starts checked, so reception is off
        /// until the user starts it.
        /// </summary>
        private bool mStopped = true;
        private readonly List<SysLogEvent> mSysLogList = new List<SysLogEvent>();
        private readonly List<SysLogEvent> mDisplayedLogList = new List<SysLogEvent>();
        /// <summary>
        /// Severity group toggles read by isFiltered; each mirrors the checked state of its toolbar
        /// button.
        /// </summary>
        private bool mLogErrors = true;
        private bool mLogWarnings = true;
        private bool mLogMessages = true;
        /// <summary>
        /// Used as a set of sender names seen so far; the values stay null and only the keys fill
        /// the sender combo box.
        /// </summary>
        private readonly Dictionary<string, string> mSenderDict = new Dictionary<string, string>();
        /// <summary>
        /// Parsed from settings on start; in raw-socket mode only packets addressed to it are kept.
        /// </summary>
        private IPAddress mMultiCastIp = null;
        /// <summary>
        /// True when the raw IP socket was created, meaning received buffers carry IPv4 and UDP
        /// headers that must be stripped before parsing.
        /// </summary>
        private bool mAdminRightsAvailable = false;
        private IContainer components;
        private VirtualListView lvView;
        private ImageList imageList;
        private System.Windows.Forms.Timer mTimer;
        private ContextMenuStrip cmsLog;
        private ToolStripSeparator tssSysLog5;
        private ToolStripMenuItem tsmiColumns;
        private ToolStripMenuItem tsmiCopyClipboard;
        private ToolStripButton tsbSysLogClear;
        private MSRToolStrip tsSysLog;
        private ToolStripMenuItem tsmiReset2Default;
        private ToolStripButton tsbSysLogStop;
        private ToolStripButton tsbSysLogSave;
        private ToolStripLabel tslSysLogCountMessages;
        private ColumnHeader chSender;
        private ColumnHeader chFacility;
        private ToolStripSeparator tssSysLog0;
        private ToolStripButton tsbSysLogErrors;
        private ToolStripSeparator tssSysLog1;
        private ToolStripButton tsbSysLogWarnings;
        private ToolStripSeparator tssSysLog2;
        private ToolStripButton tsbSysLogMessages;
        private ToolStripSeparator tssSysLog3;
        private ToolStripComboBox tscbSysLogSenderFilter;
        private ToolStripLabel tsbSysLogSender;
        /// <summary>
        /// Socket error code checked when creating the raw socket fails; only this code falls back
        /// to a plain UDP socket.
        /// </summary>
        private enum SocketExceptionErrorCode
        {
            [Description("Permission denied")]
            PermissionDenied = 10013,
        }
        #region syslog classes&enums
        /// <summary>
        /// Syslog facilities in the order of their numeric codes 0 to 23; the Description texts are
        /// what the list shows and the file stores.
        /// </summary>
        private enum Facility
        {
            [Description("Kernel")]
            Kernel = 0,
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
        /// Syslog severity codes from 0, the most severe, to 7; the values also index
        /// mSeverityBGColors and mSeverityFGColors.
        /// </summary>
        private enum Severity 
        {
            Emergency = 0,
            Alert,
            Critical,
            Error,
            Warning,
            Notice,
            Informational,
            Debug
        }
        /// <summary>
        /// One parsed syslog message as stored, filtered, displayed and saved.
        /// </summary>
        private sealed class SysLogEvent
        {
            public readonly Severity Severity;
            public readonly Facility Facility;
            public DateTime Timestamp;
            public readonly string Sender;
            public readonly string Message;

            public SysLogEvent(Severity severity, Facility facility, DateTime timestamp, string sender, string message)
            {
                Severity = severity;
                Facility = facility;
                Timestamp = timestamp;
                Sender = sender;
                Message = message;
            }
            /// <summary>
            /// Collapses the eight severities into the three toolbar groups: Emergency through
            /// Error count as errors, Warning as warnings, and Notice, Informational and Debug as
            /// messages.
            /// </summary>
            public LogLevel getLogLevel()
            {
                LogLevel level = LogLevel.Message;
                switch (Severity)
                {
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
            /// Builds one line for the file or clipboard with each field in double quotes and the
            /// given delimiter between them, in the order severity, date, time, facility
            /// description, sender, message; the header written by tsbSysLogSave_Click uses the
            /// same order, and the English culture keeps the date text independent of regional
            /// settings.
            /// </summary>
            public string toString(string delimiter)
            {
                StringBuilder builder = new StringBuilder();
                builder.AppendFormat("\"{0}\"{6}\"{1}\"{6}\"{2}\"{6}\"{3}\"{6}\"{4}\"{6}\"{5}\"", Severity
                    , Timestamp.ToString("MM/dd/yy", mEnglishCulture), Timestamp.ToString("HH:mm:ss"), EnumDesc.GetDescription(typeof(Facility), Facility.ToString()), Sender, Message, delimiter);
                return builder.ToString();
            }
        }
        /// <summary>
        /// Reads the header of an IPv4 packet as delivered by the raw socket and copies out its
        /// payload.
        /// </summary>
        private sealed class IPv4 
        {
            internal byte Version { get; private set; }
            internal byte HeaderLength { get; private set; }
            internal ushort TotalLength { get; private set; }
            internal IPAddress Source { get; private set; }
            internal IPAddress Destination { get; private set; }
            internal byte Protocol { get; private set; }
            internal byte[] Data { get; private set; }
            
            /// <summary>
            /// A null buffer leaves every property at its default. The low nibble of byte 0 is the
            /// header length in 32-bit words, so a first byte of 0x45 gives version 4 and a 20-byte
            /// header; bytes 2 and 3 hold the total length in network byte order, and the payload
            /// is the bytes between the header and that length, so anything past it is ignored.
            /// </summary>
            internal IPv4(byte[] data) 
            {
                if (data == null)
                    return;
                if (data.Length < 20)
                    throw new ArgumentException("IPv4 header too short", "data");
                Version = (byte) (data[0] >> 4);
                HeaderLength = (byte) ((data[0] & 15)*4);
                TotalLength = (ushort) IPAddress.NetworkToHostOrder(BitConverter.ToInt16(data, 2));
                if (HeaderLength < 20 || TotalLength < HeaderLength || TotalLength > data.Length)
                    throw new ArgumentException("Invalid IPv4 packet length", "data");
                Protocol = data[9];
                Source = new IPAddress(new[] {data[12], data[13], data[14], data[15]});
                Destination = new IPAddress(new[] {data[16], data[17], data[18], data[19]});
                int dataLength = TotalLength - HeaderLength;
                Data = new byte[dataLength];
                Array.Copy(data, HeaderLength, Data, 0, dataLength);
            }
            /// <summary>
            /// Returns null unless the protocol field is 17, the IP protocol number for UDP.
            /// </summary>
            internal UDP getUDP() 
            {
                if (Protocol != 17)
                    return null;
                return new UDP(Data);
            }
            /// <summary>
            /// Parses the fixed 8-byte UDP header at the start of an IPv4 payload.
            /// </summary>
            internal sealed class UDP 
            {
                internal ushort PortSource { get; private set; }
                internal ushort PortDestionation { get; private set; }
                internal ushort TotalLength { get; private set; }
                internal ushort Checksum { get; private set; }
                internal byte[] Data { get; private set; }

                /// <summary>
                /// All four header fields are big-endian 16-bit values; the length counts the
                /// header too, so a length of 40 yields 32 data bytes copied from offset 8.
                /// </summary>
                internal UDP(byte[] data) 
                {
                    if (data == null || data.Length < 8)
                        throw new ArgumentException("UDP header too short", "data");
                    PortSource = (ushort) IPAddress.NetworkToHostOrder(BitConverter.ToInt16(data, 0));
                    PortDestionation = (ushort) IPAddress.NetworkToHostOrder(BitConverter.ToInt16(data, 2));
                    TotalLength = (ushort) IPAddress.NetworkToHostOrder(BitConverter.ToInt16(data, 4));
                    Checksum = (ushort) IPAddress.NetworkToHostOrder(BitConverter.ToInt16(data, 6));
                    if (TotalLength < 8 || TotalLength > data.Length)
                        throw new ArgumentException("Invalid UDP datagram length", "data");
                    int dataLength = TotalLength - 8;
                    Data = new byte[dataLength];
                    Array.Copy(data, 8, Data, 0, dataLength);
                }
            }
        }        
        /// <summary>
        /// Carries the socket and local endpoint through BeginReceive to the callback, which passes
        /// the same value on when it re-arms.
        /// </summary>
        private struct UdpState 
        {
            public UdpClient u;
            public IPEndPoint e;
        }
        /// <summary>
        /// Finds the syslog priority written as up to three digits in angle brackets.
        /// </summary>
        private static readonly Regex mSyslogMatcher = new Regex("<([0-9]{1,3})>", RegexOptions.IgnoreCase);
        private static readonly CultureInfo mEnglishCulture = CultureInfo.CreateSpecificCulture("en");
        #endregion
        /// <summary>
        /// Row colours indexed by the Severity value, eight entries for codes 0 to 7; the
        /// foreground array below pairs with it so that red rows get white text.
        /// </summary>
        private static readonly Color[] mSeverityBGColors = new []
        {
            Color.FromKnownColor(KnownColor.Red), Color.FromKnownColor(KnownColor.Red)
            , Color.FromKnownColor(KnownColor.Red), Color.FromKnownColor(KnownColor.Orange)
            , Color.FromKnownColor(KnownColor.Yellow), Color.FromKnownColor(KnownColor.PaleGreen)
            , Color.FromKnownColor(KnownColor.PaleGreen), Color.FromKnownColor(KnownColor.White)
        };
        private static readonly Color[] mSeverityFGColors = new[]
        {
            Color.FromKnownColor(KnownColor.White), Color.FromKnownColor(KnownColor.White)
            , Color.FromKnownColor(KnownColor.White), Color.FromKnownColor(KnownColor.Black)
            , Color.FromKnownColor(KnownColor.Black), Color.FromKnownColor(KnownColor.Black)
            , Color.FromKnownColor(KnownColor.Black), Color.FromKnownColor(KnownColor.Blue)
        };
        /// <summary>
        /// Saving stops when the log drive has less than this much free; 512 * 1024 * 1024 still
        /// fits in an int before widening to long.
        /// </summary>
        private static readonly long mMinFreeSpace = 512 * 1024 * 1024;     //0.5GB
        /// <summary>
        /// Builds a row whose five texts match the column order of lvView; image indices 0, 1 and 2
        /// pick the errors, warnings and messages icons set up in InitializeComponent.
        /// </summary>
        private static ListViewItem createListViewItem(SysLogEvent logMsg)
        {
            ListViewItem item = new ListViewItem(new string[]
                {logMsg.Severity.ToString(), logMsg.Timestamp.ToString("MM/dd/yy HH:mm:ss", mEnglishCulture),
                 EnumDesc.GetDescription(typeof(Facility), logMsg.Facility.ToString()), logMsg.Sender, logMsg.Message});
            item.ForeColor = mSeverityFGColors[(int)logMsg.Severity];
            item.BackColor = mSeverityBGColors[(int)logMsg.Severity];
            switch (logMsg.getLogLevel())
            {
                case LogLevel.Warning:
                    item.ImageIndex = 1;
                    break;
                case LogLevel.Message:
                    item.ImageIndex = 2;
                    break;
                default:
                    item.ImageIndex = 0;
                    break;
            }
            return item;
        }
        public SysLog()
        {
            InitializeComponent();
            // In the designer no settings or paths are read and the timer is not started.
            if (DesignMode)
                return;
            mLogFilename = Path.Combine(RaceCon.Common.ApplicationPaths.UnversionedAppDataPath, RcSettings.Default.SYSLog);
            if (!Directory.Exists(mLogFilename))
                Directory.CreateDirectory(IOOperation.GetDirectoryName(mLogFilename));
            // The drive is named by the first character of the log path's root, for example C for
            // a path under C:\.
            mDriveInfo = new DriveInfo(Path.GetPathRoot(mLogFilename).Substring(0, 1));
            mSyslogReceiverCB = new AsyncCallback(syslogReceiveCallback); 
            RenderManager.Instance.ApplyFlatRenderer(tsSysLog, true);
            // Setting SelectedIndex to 0 raises SelectedIndexChanged while mInitialized is still
            // false, so this first selection does not run a filter pass.
            tscbSysLogSenderFilter.Items.Add(mDefaultSender);
            tscbSysLogSenderFilter.SelectedIndex = 0;
            mInitialized = true;
            // The timer starts here, but reception starts only when the stop button is unchecked.
            mTimer.Start();
        }
        /// <summary>
        /// When the last row is selected, scrolling to the top before the base resize and back to
        /// that row afterwards keeps the newest row in view after the size change.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            int selectedIndex = lvView.SelectedIndices.Count > 0 ? lvView.SelectedIndices[0] : -1;
            bool isLastItemSelected = selectedIndex == lvView.VirtualListSize - 1;
            if (isLastItemSelected && lvView.Items.Count > 0)
                lvView.EnsureVisible(0);
            base.OnResize(e);
            if (isLastItemSelected && selectedIndex > -1)
                lvView.EnsureVisible(selectedIndex);
        }
        #region event handler
        /// <summary>
        /// Runs on a thread-pool thread when a datagram arrives. The priority is parsed from the
        /// angle brackets, an optional timestamp and the sender are cut from the front, and the
        /// rest becomes the message. Any exception while parsing is swallowed, and the finally
        /// block re-arms the receive, so one bad datagram does not end reception.
        /// </summary>
        private void syslogReceiveCallback(IAsyncResult ar)
        {
            // Closing the socket on stop still completes the pending receive; returning here skips
            // EndReceive and does not re-arm.
            if (mStopped) 
                return;
            UdpClient u = ((UdpState) ar.AsyncState).u;
            IPEndPoint e = ((UdpState) ar.AsyncState).e;
            try
            {
                byte[] receivedBytes = u.EndReceive(ar, ref e);
                // A raw socket delivers whole IP packets, so packets not addressed to the
                // multicast address are dropped and only the UDP payload is kept.
                if (mAdminRightsAvailable)
                {
                    IPv4 ip = new IPv4(receivedBytes);
                    if (!ip.Destination.Equals(mMultiCastIp))
                        return;
                    IPv4.UDP udp = ip.getUDP();
                    if (udp == null)
                        return;
                    receivedBytes = udp.Data;
                }
                string message = Encoding.Default.GetString(receivedBytes);
                Match match = mSyslogMatcher.Match(message);
                if (!match.Success)
                    RcLogger.WarnFormat(this, "Not a valid syslog message: {0}", message);
                // The priority encodes facility times 8 plus severity: for <34>, 34 >> 3 = 4 gives
                // Security and 34 & 7 = 2 gives Critical; a facility above 23 is rejected.
                uint tmp = uint.Parse(match.Groups[1].Value);
                if ((tmp >> 3) > (uint)Facility.Local7)
                {
                    RcLogger.WarnFormat(this, "Not a valid syslog message: {0}", message);
                    return;
                }
                Severity severity = (Severity)(tmp & 0x7);
                Facility facility = (Facility)(tmp >> 3);
                // Drops the matched priority text; the timestamp and sender are read from what
                // follows it.
                string tmpSub = message.Substring(match.Groups[0].Length);
                int index = 0;
                DateTime timestamp = DateTime.MinValue;
                // An optional 15-character timestamp is tried with the configured format; on
                // success index skips it plus one separator, 16 characters in all, and the event
                // keeps that time, otherwise it gets the local time of receipt.
                if (tmpSub.Length > 15)
                {
                    string timestampString = tmpSub.Substring(index, 15);
                    if (DateTime.TryParseExact(timestampString, RcSettings.Default.SysLogTimestampFormat, mEnglishCulture
                        , DateTimeStyles.AssumeLocal | DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite
                        | DateTimeStyles.AllowInnerWhite, out timestamp))
                        index += 16;
                }
                tmpSub = tmpSub.Substring(index);
                // The sender is the text up to the first space, and the message is everything
                // after that space.
                string sender = tmpSub.Split(' ')[0];
                tmpSub = tmpSub.Substring(sender.Length + 1);
                ++mReceivedMessageCount;
                lock (mSysLogList)
                {
                    // Trims in bulk rather than per message: at 11001 events the oldest 1001 are
                    // removed, leaving 10000.
                    if (mSysLogList.Count > maxCount + 1000)
                        mSysLogList.RemoveRange(0, mSysLogList.Count - maxCount);
                    SysLogEvent newMsg = new SysLogEvent(severity, facility, index > 0 ? timestamp : DateTime.Now, sender, tmpSub);
                    if (mSaveLog)
                    {
                        // Locking the writer serialises this write with closing the file in
                        // tsbSysLogSave_Click and Dispose.
                        lock (mLogFile)
                        {
                            // About once per 10000 received messages the free space and file
                            // position are checked; if either limit is reached, the save handler
                            // is queued on the UI thread, where it toggles saving off and closes
                            // the file.
                            if (mReceivedMessageCount - mLastFileCheckCount > 10000)
                            {
                                if (mDriveInfo.AvailableFreeSpace < mMinFreeSpace || mLogFile.BaseStream.Position > long.MaxValue - 10000)
                                    BeginInvoke(new EventHandler(tsbSysLogSave_Click), this, EventArgs.Empty);
                                mLastFileCheckCount = mReceivedMessageCount;
                            }
                            mLogFile.WriteLine(newMsg.toString(";"));
                        }
                    }
                    mSysLogList.Add(newMsg);
                    // Records the sender for the filter combo box; the dictionary's lock is shared
                    // with tscbSysLogSenderFilter_Enter.
                    lock (mSenderDict)
                    {
                        if(!mSenderDict.ContainsKey(newMsg.Sender))
                            mSenderDict[newMsg.Sender] = null;
                    }
                }
            }
            catch
            {
            }
            finally
            {
                // Re-arms with the same UdpState, so the next callback gets the same socket and
                // endpoint.
                if(!mStopped)
                    u.BeginReceive(mSyslogReceiverCB, ar.AsyncState);
            }
        }
        /// <summary>
        /// Recounts errors, warnings and messages over all stored events regardless of the filters,
        /// and refills mDisplayedLogList with the events that pass isFiltered. The button captions
        /// show the per-group totals and the label shows displayed/stored; callers set
        /// VirtualListSize afterwards.
        /// </summary>
        private void update()
        {
            int errorCount = 0;
            int warningCount = 0;
            int messageCount = 0;
            mDisplayedLogList.Clear();
            lock (mSysLogList)
            {
                for (int i = 0; i < mSysLogList.Count; ++i)
                {
                    SysLogEvent msg = mSysLogList[i];
                    switch (msg.getLogLevel())
                    {
                        case LogLevel.Error:
                            ++errorCount; 
                            break;
                        case LogLevel.Warning:
                            ++warningCount; 
                            break;
                        case LogLevel.Message:
                            ++messageCount; 
                            break;
                    }
                    if (!isFiltered(msg))
                        mDisplayedLogList.Add(msg);
                }
            }
            tsbSysLogErrors.Text = errorCount > 0 ? string.Format("Errors({0})", errorCount): "Errors";
            tsbSysLogWarnings.Text = warningCount > 0 ? string.Format("Warnings({0})", warningCount) : "Warnings";
            tsbSysLogMessages.Text = messageCount > 0 ? string.Format("Messages({0})", messageCount) : "Messages";
            tslSysLogCountMessages.Text = string.Format("{0}/{1}", mDisplayedLogList.Count, mSysLogList.Count);
            lvView.Invalidate();
        }
        /// <summary>
        /// Returns true when the event should be hidden, first by its severity group toggle and
        /// then by the sender filter; with no sender filter only the toggles apply.
        /// </summary>
        private bool isFiltered(SysLogEvent logMsg)
        {
            switch (logMsg.getLogLevel())
            {
                case Model.LogLevel.Error:
                    if (!mLogErrors)
                        return true;
                    break;
                case Model.LogLevel.Warning:
                    if (!mLogWarnings)
                        return true;
                    break;
                case Model.LogLevel.Message:
                    if (!mLogMessages)
                        return true;
                    break;
            }
            if (string.IsNullOrEmpty(mSenderFilter))
                return false;
            if (mSenderFilter == logMsg.Sender)
                return false;
            return true;
        }
        /// <summary>
        /// Rebuilds the displayed list after a filter change, resizes the virtual list, then
        /// selects and reveals its last row so the newest matching event is in view. The wait
        /// cursor shows meanwhile, an exception still ends with the last row selected, and the
        /// previous cursor is restored in every case.
        /// </summary>
        private void filter()
        {
            Cursor oldCursor = Cursor;
            try
            {
                Cursor = Cursors.WaitCursor;
                lock (mSysLogList)
                {
                    mDisplayedLogList.Clear();
                    update();
                    // Storing the count here means the next timer tick sees no change and does not
                    // rebuild a second time.
                    mLastMsgCount = mSysLogList.Count;
                    if (lvView.Items.Count > 0)
                        lvView.EnsureVisible(0);
                    lvView.VirtualListSize = mDisplayedLogList.Count;
                    if (lvView.Items.Count > 0)
                        lvView.EnsureVisible(0);
                    if (lvView.Items.Count > 0)
                    {
                        var item = lvView.Items[lvView.Items.Count - 1];
                        item.Selected = item.Focused = true;
                        item.EnsureVisible();
                    }
                }
            }
            catch
            {
                if (lvView.Items.Count > 0)
                    lvView.EnsureVisible(0);
                if (lvView.Items.Count > 0)
                {
                    var item = lvView.Items[lvView.Items.Count - 1];
                    item.Selected = item.Focused = true;
                    item.EnsureVisible();
                }
            }
            finally
            {
                Cursor = oldCursor;
            }
        }
        /// <summary>
        /// CheckOnClick has already flipped the button when Click fires, so Checked means stopped.
        /// Stopping closes the socket; starting needs an interface address, and any socket error
        /// sets the button back to stopped and reports the error text.
        /// </summary>
        private void tsbSysLogStop_Click(object sender, EventArgs e)
        {
            mStopped = tsbSysLogStop.Checked;
            if (tsbSysLogStop.Checked)
            {
                // closing
                try
                {
                    mUdpClient.Close();
                }
                catch (Exception ex)
                {
                    RcLogger.Error(this, "catched exception", ex);
                }
            }
            else
            {
                // starting
                try
                {
                    var networkInterface = IPHelperAPI.GetIxdalinIPAddress();
                    // Without an address the button is forced back to checked so its state matches
                    // mStopped.
                    if(networkInterface == null)
                    {
                        MessageModel.AddLogMessage(LogLevel.Error, "No appropriate network connection available to start SYS Log");
                        mStopped = tsbSysLogStop.Checked = true;
                        return;
                    }
                    // bind the client to the local ip address and the port to receive syslog messages on
                    mUdpClient = new UdpClient();
                    try
                    {
                        // A raw IP socket needs administrator rights; on permission denied a plain
                        // UDP socket is used instead, and any other socket error is rethrown to
                        // the outer handler.
                        mUdpClient.Client = new Socket(AddressFamily.InterNetwork, SocketType.Raw, ProtocolType.IP);
                        mAdminRightsAvailable = true;
                    }
                    catch (SocketException socketEx)
                    {
                        if ((SocketExceptionErrorCode)socketEx.ErrorCode == SocketExceptionErrorCode.PermissionDenied)
                        {
                            mUdpClient.Client = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                            mAdminRightsAvailable = false;
                        }
                        else
                        {
                            mAdminRightsAvailable = true;
                            throw socketEx;
                        }
                    }
                    // Set before Bind so the port can be shared with other sockets.
                    mUdpClient.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                    IPEndPoint localEndpoint = new IPEndPoint(networkInterface, RcSettings.Default.SysLogPort);
                    mUdpClient.Client.Bind(localEndpoint);
                    // Joining is skipped when the configured multicast address does not parse; a
                    // failed join is logged and reception continues.
                    if (IPAddress.TryParse(RcSettings.Default.SysLogMultiCastIp, out mMultiCastIp))
                    {
                        try
                        {
                            mUdpClient.JoinMulticastGroup(mMultiCastIp, networkInterface);
                        }
                        catch (SocketException ex)
                        {
                            RcLogger.Error(this, "catched exception", ex);
                        }
                    }
                    UdpState s = new UdpState
                    { 
                        e = localEndpoint, 
                        u = mUdpClient
                    };
                    mUdpClient.BeginReceive(mSyslogReceiverCB, s);
                }
                catch (SocketException ex)
                {
                    mStopped = tsbSysLogStop.Checked = true;
                    MessageModel.AddLogMessage(LogLevel.Error, ex.Message);
                }
            }
            // The hosting container's caption shows whether reception is on.
            if (Parent != null)
                Parent.Text = string.Format("SYS Log - {0}", mStopped ? "stopped" : "started");
        }
        /// <summary>
        /// The Save button has no CheckOnClick, so its checked state is flipped here; the receive
        /// callback also queues this handler to stop saving when limits are reached. Turning it on
        /// creates or truncates the file and writes a header matching SysLogEvent.toString; on
        /// failure the button is unchecked and any opened stream is closed.
        /// </summary>
        private void tsbSysLogSave_Click(object sender, EventArgs e)
        {
            tsbSysLogSave.Checked = !tsbSysLogSave.Checked;
            if (tsbSysLogSave.Checked)
            {
                FileStream output = null;
                try
                {
                    output = new FileStream(mLogFilename, FileMode.Create, FileAccess.Write, FileShare.None);
                    mLogFile = new StreamWriter(output);
                    mLogFile.WriteLine("Severity;Date;Time;Facility;Sender;Message");
                    // mSaveLog is set only after the writer exists, so the receive thread never
                    // sees saving on without a writer.
                    mSaveLog = tsbSysLogSave.Checked;
                    tsbSysLogSave.ToolTipText = string.Format(Resources.strSave2LogFileName, mLogFilename);
                }
                catch
                {
                    tsbSysLogSave.Checked = false;
                    tsbSysLogSave.ToolTipText = Resources.strSave2LogFile;
                    if (mLogFile != null)
                        mLogFile.Close();
                    if (output != null)
                        output.Close();
                }
            }
            else
            {
                // Clearing mSaveLog before taking the lock stops new writes, and the lock waits
                // for a write in progress before the writer is closed.
                mSaveLog = tsbSysLogSave.Checked;
                tsbSysLogSave.ToolTipText = Resources.strSave2LogFile;
                lock (mLogFile)
                {
                    mLogFile.Close();
                    mLogFile = null;
                }
            }
        }
        #endregion
        #region virtual list view
        /// <summary>
        /// Called by the virtual list view for each row it needs; an index outside
        /// mDisplayedLogList gets a placeholder row showing only the current time instead of
        /// throwing.
        /// </summary>
        private void lvView_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            if (e.ItemIndex < 0 || e.ItemIndex >= mDisplayedLogList.Count)
            {
                e.Item = new ListViewItem(new[] { string.Empty, DateTime.Now.ToString("HH:mm:ss"), string.Empty, string.Empty, string.Empty });
                return;
            }
            SysLogEvent logMsg = mDisplayedLogList[e.ItemIndex];
            e.Item = createListViewItem(logMsg);
        }
        /// <summary>
        /// Runs every 400 ms on the UI thread. TryEnter skips the tick instead of blocking while
        /// the receive thread holds the list lock. The view is rebuilt only when the stored count
        /// changed, and if the last row was selected or the list was empty, the new last row is
        /// selected so the view follows incoming messages.
        /// </summary>
        private void mTimer_Tick(object sender, EventArgs e)
        {
            IList<SysLogEvent> list = mSysLogList;
            if (!Monitor.TryEnter(list))
                return;
            try
            {
                bool isLastItemSelected = lvView.Items.Count == 0 || lvView.Items[lvView.Items.Count - 1].Selected;
                // Clear and copy are enabled only while something is stored.
                tsbSysLogClear.Enabled = tsmiCopyClipboard.Enabled = list.Count > 0;
                if (mLastMsgCount != list.Count)
                {
                    update();
                    mLastMsgCount = list.Count;
                    if (isLastItemSelected && mDisplayedLogList.Count < lvView.VirtualListSize)
                        if (lvView.Items.Count > 0)
                            lvView.EnsureVisible(0);
                    lvView.VirtualListSize = mDisplayedLogList.Count;
                    if (isLastItemSelected && lvView.Items.Count > 0)
                    {
                        var item = lvView.Items[lvView.Items.Count - 1];
                        item.Selected = item.Focused = true;
                        item.EnsureVisible();
                    }
                    lvView.Invalidate();
                }
            }
            catch
            {
                if (lvView.Items.Count > 0)
                    lvView.EnsureVisible(0);
                if (lvView.Items.Count > 0)
                {
                    var item = lvView.Items[lvView.Items.Count - 1];
                    item.Selected = item.Focused = true;
                    item.EnsureVisible();
                }
            }
            finally
            {
                Monitor.Exit(list);
            }
        }
        /// <summary>
        /// List view that saves the widths of the first four columns to settings and stretches the
        /// message column over the remaining width.
        /// </summary>
        private sealed class VirtualListView : MSRListView
        {
            protected override void OnSizeChanged(EventArgs e)
            {
                base.OnSizeChanged(e);
                updateColumns();
            }
            /// <summary>
            /// Columns 0 to 3 save their widths to settings whenever they change; the message
            /// column's width is derived and not stored.
            /// </summary>
            protected override void OnColumnWidthChanged(ColumnWidthChangedEventArgs e)
            {
                switch (e.ColumnIndex)
                { 
                    case 0:
                        RcSettings.Default.SysLogTypeWidth =  Columns[e.ColumnIndex].Width; 
                        break;
                    case 1:
                        RcSettings.Default.SysLogTimeWidth = Columns[e.ColumnIndex].Width; 
                        break;
                    case 2:
                        RcSettings.Default.SysLogFacilityWidth = Columns[e.ColumnIndex].Width;
                        break;
                    case 3:
                        RcSettings.Default.SysLogSenderWidth = Columns[e.ColumnIndex].Width;
                        break;
                    default:
                        break;
                }
                base.OnColumnWidthChanged(e);
            }
            /// <summary>
            /// A message column of width 0 counts as hidden and is left alone. Otherwise it gets
            /// the client width minus the other four columns and 15 pixels, at least 1: with a
            /// client width of 617 and columns of 60, 110, 80 and 90 it becomes 617 - (340 + 15) =
            /// 262.
            /// </summary>
            internal void updateColumns()
            {
                if (Columns[4].Width != 0)
                {
                    int tableWidth = ClientRectangle.Width - (Columns[0].Width + Columns[1].Width + Columns[2].Width + Columns[3].Width + 15);
                    if (tableWidth <= 0)
                        tableWidth = 1;
                    Columns[4].Width = tableWidth;
                }
            }
        }
        /// <summary>
        /// Wired to Click; with CheckOnClick the new checked state is already set, so the toggle is
        /// read from it and the filter re-applied.
        /// </summary>
        private void tsbErrors_CheckedChanged(object sender, EventArgs e)
        {
            mLogErrors = tsbSysLogErrors.Checked;
            filter();
        }
        private void tsbWarnings_CheckedChanged(object sender, EventArgs e)
        {
            mLogWarnings = tsbSysLogWarnings.Checked;
            filter();
        }
        private void tsbMessages_CheckedChanged(object sender, EventArgs e)
        {
            mLogMessages = tsbSysLogMessages.Checked;
            filter();
        }
        #endregion
        #region context menu
        /// <summary>
        /// Empties both lists; the next timer tick sees the count change and shrinks the virtual
        /// list.
        /// </summary>
        private void tsmiClear_Click(object sender, EventArgs e)
        {
            lock (mSysLogList)
            {
                mSysLogList.Clear();
                mDisplayedLogList.Clear();
                lvView.EnsureVisible(0);
            }
        }
        /// <summary>
        /// Copies only the events currently displayed, one tab-delimited line each.
        /// </summary>
        private void tsmiCopyClipboard_Click(object sender, EventArgs e)
        {
            StringBuilder builder = new StringBuilder();
            lock (mDisplayedLogList)
            {
                for (int i = 0; i < mDisplayedLogList.Count; ++i)
                {
                    builder.Append(mDisplayedLogList[i].toString("\t"));
                    builder.Append(Environment.NewLine);
                }
            }
            SafeClipboard.SetText(builder.ToString());
        }
        /// <summary>
        /// A width of -1 makes the list view size the column to its content and 0 hides it; the
        /// message column is then stretched again.
        /// </summary>
        private void onColumnShowClicked(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            ColumnHeader col = item.Tag as ColumnHeader;
            if (item.Checked)
                col.Width = -1;
            else
                col.Width = 0;
            lvView.updateColumns();
        }
        /// <summary>
        /// Rebuilds the column entries each time the menu opens: everything but the trailing
        /// separator and Reset entry is removed, and inserting at index 0 from the last column back
        /// leaves the entries in column order, each checked when its column is visible.
        /// </summary>
        private void cmsLog_Opening(object sender, CancelEventArgs e)
        {
            cmsLog.SuspendLayout();
            while (tsmiColumns.DropDownItems.Count > 2)
                tsmiColumns.DropDownItems.RemoveAt(0);
            for (int i = lvView.Columns.Count - 1; i >= 0; --i )
            {
                ToolStripMenuItem clm = new ToolStripMenuItem(lvView.Columns[i].Text, null, onColumnShowClicked);
                clm.Checked = lvView.Columns[i].Width != 0;
                clm.CheckOnClick = true;
                clm.Tag = lvView.Columns[i];
                tsmiColumns.DropDownItems.Insert(0, clm);
            }
            cmsLog.ResumeLayout();
        }
        /// <summary>
        /// Defaults come from the settings property metadata as strings; the message column gets
        /// the remaining client width, computed after the first four columns are reset.
        /// </summary>
        private void tsmiReset2Default_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < lvView.Columns.Count; ++i)
            {
                ColumnHeader clm = lvView.Columns[i];
                switch (i)
                {
                    case 0:
                        clm.Width = int.Parse(RcSettings.Default.Properties["SysLogTypeWidth"].DefaultValue as string);
                        break;
                    case 1:
                        clm.Width = int.Parse(RcSettings.Default.Properties["SysLogTimeWidth"].DefaultValue as string);
                        break;
                    case 2:
                        clm.Width = int.Parse(RcSettings.Default.Properties["SysLogFacilityWidth"].DefaultValue as string);
                        break;
                    case 3:
                        clm.Width = int.Parse(RcSettings.Default.Properties["SysLogSenderWidth"].DefaultValue as string);
                        break;
                    case 4:
                        clm.Width = ClientRectangle.Width - (lvView.Columns[0].Width + lvView.Columns[1].Width + lvView.Columns[2].Width + lvView.Columns[3].Width) - 15;
                        break;
                    default:
                        continue;
                }
            }
            lvView.updateColumns();
        }
        #endregion
        /// <summary>
        /// Selecting the All entry clears the sender filter.
        /// </summary>
        private void tscbSysLogSenderFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            if(!mInitialized)
                return;
            string selected = tscbSysLogSenderFilter.SelectedItem as string;
            mSenderFilter = mDefaultSender == selected ? null : selected;
            filter();
        }
        /// <summary>
        /// Refills the sender list from every sender seen so far each time the box gets focus, then
        /// restores the current choice; setting SelectedItem can raise SelectedIndexChanged and so
        /// run a filter pass.
        /// </summary>
        private void tscbSysLogSenderFilter_Enter(object sender, EventArgs e)
        {
            lock (mSysLogList)
            {
                lock (mSenderDict)
                {
                    tscbSysLogSenderFilter.BeginUpdate();
                    tscbSysLogSenderFilter.Items.Clear();
                    tscbSysLogSenderFilter.Items.Add(mDefaultSender);
                    foreach (var item in mSenderDict)
                        tscbSysLogSenderFilter.Items.Add(item.Key);
                    tscbSysLogSenderFilter.EndUpdate();
                    tscbSysLogSenderFilter.SelectedItem = string.IsNullOrEmpty(mSenderFilter) ? mDefaultSender : mSenderFilter;
                }
            }
        }
        /// <summary>
        /// After a sender is picked, focus returns to the list with its last row selected.
        /// </summary>
        private void tscbSysLogSenderFilter_DropDownClosed(object sender, EventArgs e)
        {
            if (lvView.Items.Count > 0)
                lvView.SelectedIndices.Add(lvView.Items.Count - 1);
            lvView.Focus();
        }
        /// <summary>
        /// Shell execute on a directory path opens that folder in the system file browser.
        /// </summary>
        private void tsbSysLogOpenFolder_Click(object sender, System.EventArgs e)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo(IOOperation.GetDirectoryName(mLogFilename));
            startInfo.UseShellExecute = true;
            Process.Start(startInfo);
        }
        /// <summary>
        /// Stops reception before closing the log file, and clears mSaveLog first so the receive
        /// thread no longer writes to it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                if (!mStopped)
                {
                    mStopped = true;
                    mUdpClient.Close();
                }
                if (mLogFile != null)
                {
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
        /// Designer layout: the first four column widths come from settings, the stop button and
        /// the three severity buttons start checked so reception is off and every group is shown,
        /// and the timer ticks every 400 ms.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ColumnHeader chMessage;
            ToolStripSeparator tssSysLog4;
            ColumnHeader chSeverity;
            ColumnHeader chTime;
            ToolStripButton tsbSysLogOpenFolder;
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SysLog));
            tsmiCopyClipboard = new ToolStripMenuItem();
            tsbSysLogClear = new ToolStripButton();
            lvView = new VirtualListView();
            chFacility = new ColumnHeader();
            chSender = new ColumnHeader();
            cmsLog = new ContextMenuStrip(components);
            tsmiColumns = new ToolStripMenuItem();
            tsmiReset2Default = new ToolStripMenuItem();
            tssSysLog5 = new ToolStripSeparator();
            imageList = new ImageList(components);
            tsSysLog = new MSRToolStrip();
            tsbSysLogStop = new ToolStripButton();
            tsbSysLogSave = new ToolStripButton();
            tslSysLogCountMessages = new ToolStripLabel();
            tssSysLog0 = new ToolStripSeparator();
            tsbSysLogErrors = new ToolStripButton();
            tssSysLog1 = new ToolStripSeparator();
            tsbSysLogWarnings = new ToolStripButton();
            tssSysLog3 = new ToolStripSeparator();
            tsbSysLogMessages = new ToolStripButton();
            tssSysLog2 = new ToolStripSeparator();
            tsbSysLogSender = new ToolStripLabel();
            tscbSysLogSenderFilter = new ToolStripComboBox();
            mTimer = new System.Windows.Forms.Timer(components);
            chMessage = new ColumnHeader();
            tssSysLog4 = new ToolStripSeparator();
            chSeverity = new ColumnHeader();
            chTime = new ColumnHeader();
            tsbSysLogOpenFolder = new ToolStripButton();
            cmsLog.SuspendLayout();
            tsSysLog.SuspendLayout();
            SuspendLayout();
            // chMessage
            chMessage.Text = "Message";
            chMessage.Width = 198;
            // tssSysLog4
            tssSysLog4.Name = "tssSysLog4";
            tssSysLog4.Size = new Size(176, 6);
            // chSeverity
            chSeverity.Text = "Severity";
            chSeverity.Width = RcSettings.Default.SysLogTypeWidth;
            // chTime
            chTime.Text = "Time";
            chTime.Width = RcSettings.Default.SysLogTimeWidth;
            // tsbSysLogOpenFolder
            tsbSysLogOpenFolder.DisplayStyle = ToolStripItemDisplayStyle.Image;
            tsbSysLogOpenFolder.Image = Resources.open;
            tsbSysLogOpenFolder.ImageTransparentColor = Color.Magenta;
            tsbSysLogOpenFolder.Name = "tsbSysLogOpenFolder";
            tsbSysLogOpenFolder.Size = new Size(23, 22);
            tsbSysLogOpenFolder.Text = "Open containing folder...";
            tsbSysLogOpenFolder.Click += tsbSysLogOpenFolder_Click;
            // tsmiCopyClipboard
            tsmiCopyClipboard.Enabled = false;
            tsmiCopyClipboard.Image = Resources.CopyHS;
            tsmiCopyClipboard.Name = "tsmiCopyClipboard";
            tsmiCopyClipboard.Size = new Size(188, 22);
            tsmiCopyClipboard.Text = "Copy to clipboard";
            tsmiCopyClipboard.ToolTipText = "Copy all messages to the clipboard.";
            tsmiCopyClipboard.Click += tsmiCopyClipboard_Click;
            // tsbSysLogClear
            tsbSysLogClear.Alignment = ToolStripItemAlignment.Right;
            tsbSysLogClear.DisplayStyle = ToolStripItemDisplayStyle.Image;
            tsbSysLogClear.Image = Resources.cancelX;
            tsbSysLogClear.ImageTransparentColor = Color.Magenta;
            tsbSysLogClear.Name = "tsbSysLogClear";
            tsbSysLogClear.Size = new Size(23, 22);
            tsbSysLogClear.Text = "Clear";
            tsbSysLogClear.ToolTipText = "Clear all messages.";
            tsbSysLogClear.Click += tsmiClear_Click;
            // lvView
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
            lvView.RetrieveVirtualItem += lvView_RetrieveVirtualItem;
            // chFacility
            chFacility.Text = "Facility";
            chFacility.Width = RcSettings.Default.SysLogFacilityWidth;
            // chSender
            chSender.Text = "Sender";
            chSender.Width = RcSettings.Default.SysLogSenderWidth;
            // cmsLog
            cmsLog.Items.AddRange(new ToolStripItem[] { tsmiColumns, tssSysLog5, tsmiCopyClipboard });
            cmsLog.Name = "cmsLog";
            cmsLog.Size = new Size(189, 54);
            cmsLog.Opening += cmsLog_Opening;
            // tsmiColumns
            tsmiColumns.DropDownItems.AddRange(new ToolStripItem[] { tssSysLog4, tsmiReset2Default });
            tsmiColumns.Name = "tsmiColumns";
            tsmiColumns.Size = new Size(188, 22);
            tsmiColumns.Text = "Select columns";
            tsmiColumns.ToolTipText = "Select columns to show or hide .";
            // tsmiReset2Default
            tsmiReset2Default.Name = "tsmiReset2Default";
            tsmiReset2Default.Size = new Size(179, 22);
            tsmiReset2Default.Text = "Reset to default";
            tsmiReset2Default.ToolTipText = "Resets columns and to their default states.";
            tsmiReset2Default.Click += tsmiReset2Default_Click;
            // tssSysLog5
            tssSysLog5.Name = "tssSysLog5";
            tssSysLog5.Size = new Size(185, 6);
            // imageList
            imageList.ImageStream = (ImageListStreamer)resources.GetObject("imageList.ImageStream");
            imageList.TransparentColor = Color.Transparent;
            imageList.Images.SetKeyName(0, "errors.png");
            imageList.Images.SetKeyName(1, "warnings.png");
            imageList.Images.SetKeyName(2, "messages.png");
            // tsSysLog
            tsSysLog.GripStyle = ToolStripGripStyle.Hidden;
            tsSysLog.Items.AddRange(new ToolStripItem[] { tsbSysLogStop, tsbSysLogSave, tsbSysLogClear, tslSysLogCountMessages, tsbSysLogOpenFolder, tssSysLog0, tsbSysLogErrors, tssSysLog1, tsbSysLogWarnings, tssSysLog3, tsbSysLogMessages, tssSysLog2, tsbSysLogSender, tscbSysLogSenderFilter });
            tsSysLog.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
            tsSysLog.Location = new Point(0, 0);
            tsSysLog.Name = "tsSysLog";
            tsSysLog.Size = new Size(617, 25);
            tsSysLog.TabIndex = 0;
            // tsbSysLogStop
            tsbSysLogStop.Checked = true;
            tsbSysLogStop.CheckOnClick = true;
            tsbSysLogStop.CheckState = CheckState.Checked;
            tsbSysLogStop.DisplayStyle = ToolStripItemDisplayStyle.Image;
            tsbSysLogStop.Image = Resources.stop_16;
            tsbSysLogStop.ImageTransparentColor = Color.Magenta;
            tsbSysLogStop.Name = "tsbSysLogStop";
            tsbSysLogStop.Size = new Size(23, 22);
            tsbSysLogStop.Text = "Stop";
            tsbSysLogStop.ToolTipText = "Start/Stop the log.";
            tsbSysLogStop.Click += tsbSysLogStop_Click;
            // tsbSysLogSave
            tsbSysLogSave.DisplayStyle = ToolStripItemDisplayStyle.Image;
            tsbSysLogSave.Image = Resources.Save;
            tsbSysLogSave.ImageTransparentColor = Color.Magenta;
            tsbSysLogSave.Name = "tsbSysLogSave";
            tsbSysLogSave.Size = new Size(23, 22);
            tsbSysLogSave.Text = "Save";
            tsbSysLogSave.ToolTipText = "Save log to file";
            tsbSysLogSave.Click += tsbSysLogSave_Click;
            // tslSysLogCountMessages
            tslSysLogCountMessages.Alignment = ToolStripItemAlignment.Right;
            tslSysLogCountMessages.ForeColor = SystemColors.Desktop;
            tslSysLogCountMessages.Name = "tslSysLogCountMessages";
            tslSysLogCountMessages.Size = new Size(27, 22);
            tslSysLogCountMessages.Text = "0/0";
            tslSysLogCountMessages.TextAlign = ContentAlignment.MiddleRight;
            tslSysLogCountMessages.ToolTipText = "count of displayed messages/count of all messages.";
            // tssSysLog0
            tssSysLog0.Name = "tssSysLog0";
            tssSysLog0.Size = new Size(6, 25);
            // tsbSysLogErrors
            tsbSysLogErrors.Checked = true;
            tsbSysLogErrors.CheckOnClick = true;
            tsbSysLogErrors.CheckState = CheckState.Checked;
            tsbSysLogErrors.Image = Resources.errors;
            tsbSysLogErrors.ImageTransparentColor = Color.Magenta;
            tsbSysLogErrors.Name = "tsbSysLogErrors";
            tsbSysLogErrors.Size = new Size(63, 22);
            tsbSysLogErrors.Text = "Errors";
            tsbSysLogErrors.ToolTipText = "Show errors (count of errors).";
            tsbSysLogErrors.Click += tsbErrors_CheckedChanged;
            // tssSysLog1
            tssSysLog1.Name = "tssSysLog1";
            tssSysLog1.Size = new Size(6, 25);
            // tsbSysLogWarnings
            tsbSysLogWarnings.Checked = true;
            tsbSysLogWarnings.CheckOnClick = true;
            tsbSysLogWarnings.CheckState = CheckState.Checked;
            tsbSysLogWarnings.Image = Resources.warnings;
            tsbSysLogWarnings.ImageTransparentColor = Color.Magenta;
            tsbSysLogWarnings.Name = "tsbSysLogWarnings";
            tsbSysLogWarnings.Size = new Size(82, 22);
            tsbSysLogWarnings.Text = "Warnings";
            tsbSysLogWarnings.ToolTipText = "Show warnings (count of warnings).";
            tsbSysLogWarnings.Click += tsbWarnings_CheckedChanged;
            // tssSysLog3
            tssSysLog3.Name = "tssSysLog3";
            tssSysLog3.Size = new Size(6, 25);
            // tsbSysLogMessages
            tsbSysLogMessages.Checked = true;
            tsbSysLogMessages.CheckOnClick = true;
            tsbSysLogMessages.CheckState = CheckState.Checked;
            tsbSysLogMessages.Image = Resources.messages;
            tsbSysLogMessages.ImageTransparentColor = Color.Magenta;
            tsbSysLogMessages.Name = "tsbSysLogMessages";
            tsbSysLogMessages.Size = new Size(84, 22);
            tsbSysLogMessages.Text = "Messages";
            tsbSysLogMessages.ToolTipText = "Show messages (count of messages).";
            tsbSysLogMessages.Click += tsbMessages_CheckedChanged;
            // tssSysLog2
            tssSysLog2.Name = "tssSysLog2";
            tssSysLog2.Size = new Size(6, 25);
            // tsbSysLogSender
            tsbSysLogSender.Name = "tsbSysLogSender";
            tsbSysLogSender.Size = new Size(54, 22);
            tsbSysLogSender.Text = "Sender:";
            // tscbSysLogSenderFilter
            tscbSysLogSenderFilter.DropDownStyle = ComboBoxStyle.DropDownList;
            tscbSysLogSenderFilter.Name = "tscbSysLogSenderFilter";
            tscbSysLogSenderFilter.Size = new Size(121, 25);
            tscbSysLogSenderFilter.Sorted = true;
            tscbSysLogSenderFilter.SelectedIndexChanged += tscbSysLogSenderFilter_SelectedIndexChanged;
            tscbSysLogSenderFilter.Enter += tscbSysLogSenderFilter_Enter;
            tscbSysLogSenderFilter.DropDownClosed += tscbSysLogSenderFilter_DropDownClosed;
            // mTimer
            mTimer.Interval = 400;
            mTimer.Tick += mTimer_Tick;
            // SysLog
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(lvView);
            Controls.Add(tsSysLog);
            Name = "SysLog";
            Size = new Size(617, 249);
            cmsLog.ResumeLayout(false);
            tsSysLog.ResumeLayout(false);
            tsSysLog.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
