/*
 * Shows the shared MessageModel message list in a virtual list view, filtered by level through
 * three toggle buttons. A timer polls the list every 200 ms, and when the Id of its last entry
 * changes it rebuilds the displayed subset, refreshes the per-level counts and the shown/total
 * label, resizes the virtual list and focuses the newest row. Rows are built on demand from
 * mDisplayedLogList, so that list's indexes must match list view row indexes. Clicking or moving
 * to a row tells the box model to select the linked element. The panel also observes the model and
 * selects the matching row when another sender changes the selection.
 */
namespace RaceCon.GuiLayer
{
    using RaceCon.Common;
    using RaceCon.Model;
    using global::App.Properties;
    using GardeVik;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;

    public sealed class InfoLog : LogBase, IBoxElementObserver
    {
        /// <summary>
        /// Id of the last message at the most recent rebuild, or 0 for an empty list. The timer
        /// rebuilds only when the current last Id differs from this value; filter() rebuilds
        /// regardless and then resets it.
        /// </summary>
        int mLastMessageId;
        /// <summary>
        /// Filtered messages in display order. Entry i is row i of lvView, and the row, click, key
        /// and open handlers all index into it this way.
        /// </summary>
        readonly List<LogMessage> mDisplayedLogList = new List<LogMessage>();
        /// <summary>
        /// Level switches that mirror the three toolbar buttons. They start true to match the
        /// buttons' initial Checked state.
        /// </summary>
        bool mLogErrors = true, mLogWarnings = true, mLogMessages = true;
        readonly IProjectViewObserver mProjectViewObserver;

        /// <summary>
        /// Runs the private constructor first so the controls exist. It then registers with the box
        /// model only when BoxElement.mBox is a Box; otherwise Select is never called from the
        /// model.
        /// </summary>
        public InfoLog(IProjectViewObserver projectViewObserver)
            : this()
        {
            mProjectViewObserver = projectViewObserver;
            (BoxElement.mBox as Box)?.Model.registerObserver(this);
        }
        /// <summary>
        /// The image list is indexed by the integer value of LogLevel in
        /// lvView_RetrieveVirtualItem, so these four images must stay in the order of that enum's
        /// values.
        /// </summary>
        InfoLog() {
            InitializeComponent();
            tsbErrors.Image = Resources.errors;
            tsbWarnings.Image = Resources.warnings;
            tsbMessages.Image = Resources.messages;
            tsmiCopy.Image = Resources.Copy;
            tsbClear.Image = Resources.Delete;
            tsmiExport.Image = Resources.Save;
            imageList.Images.AddRange(new Bitmap[] { Resources.messages, Resources.messages, Resources.warnings, Resources.errors});
        }

        #region public members

        /// <summary>
        /// Element updates are ignored; this panel reacts only to selection changes.
        /// </summary>
        public void Update(BoxElement element, BoxElementAction action) { }
        public void Update(BoxElement[] elements, BoxElementAction action) { }
        /// <summary>
        /// Skips notifications this panel raised itself from a click or a key, so a row selection
        /// does not echo back. It looks up the first element of the set by Id among displayed
        /// messages; if that message is filtered out or absent, the selection in the list is left
        /// unchanged.
        /// </summary>
        public void Select(object sender, BoxElementSet boxElementSet, SelectionChangeMode selectionChangeMode) {
            if (sender == this) { return; }
            BoxElement be = boxElementSet.getFirstKey();
            int itemIndex = mDisplayedLogList.FindIndex(x => x.BoxElementId == be?.Id);
            if (itemIndex >= 0) {
                var lvi = lvView.Items[itemIndex];
                lvi.Selected = lvi.Focused = true;
                lvi.EnsureVisible();
            }
        }

        #endregion public members

        #region private members

        /// <summary>
        /// Restores the saved column layout before the timer starts, and starts polling only once
        /// the handle exists because each tick touches list view items.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e) {
            base.OnHandleCreated(e);
            InitColumns(tsILog, lvView, RcSettings.Default.InfoLogColumns);
            mTimer.Start();
        }

        protected override void OnHandleDestroyed(EventArgs e) {
            // Stores the widths in column collection order, joined with commas, for example
            // "40,60,120,402".
            RcSettings.Default.InfoLogColumns = (from ColumnHeader x in lvView.Columns select x.Width.ToString()).Aggregate((s1, s2) => s1 + "," + s2);
            base.OnHandleDestroyed(e);
        }

        /// <summary>
        /// Rebuilds mDisplayedLogList in one pass over logList. The level counts cover every
        /// message, hidden or not, so a filtered-out level with 3 errors still reads "Errors(3)".
        /// The label shows displayed/total, e.g. 5/12. VirtualListSize is not touched here; callers
        /// set it afterwards.
        /// </summary>
        void update(List<LogMessage> logList) {
            int  countErrors = 0, countWarnings = 0, countMessages = 0;
            mDisplayedLogList.Clear();
            for (int i = 0; i < logList.Count; i++) {
                var logMsg = logList[i];
                switch (logMsg.LogLevel)
                {
                case LogLevel.Error: countErrors++; break;
                case LogLevel.Warning: countWarnings++; break;
                case LogLevel.Info: countMessages++; break;
                }
                if (!isFiltered(logMsg)) {
                    mDisplayedLogList.Add(logMsg);
                }
            }
            tsbErrors.Text = countErrors > 0 ? string.Format("Errors({0})", countErrors) : "Errors";
            tsbWarnings.Text = countWarnings > 0 ? string.Format("Warnings({0})", countWarnings) : "Warnings";
            tsbMessages.Text = countMessages > 0 ? string.Format("Messages({0})", countMessages) : "Messages";
            tslICountMessages.Text = string.Format("{0}/{1}", mDisplayedLogList.Count, logList.Count);
            lvView.Invalidate();
        }

        /// <summary>
        /// True only when the toggle for the message's level is off; levels outside the three cases
        /// are never hidden.
        /// </summary>
        bool isFiltered(LogMessage logMsg)
        {
            switch (logMsg.LogLevel)
            {
            case LogLevel.Error:   if (!mLogErrors)   { return true; } break;
            case LogLevel.Warning: if (!mLogWarnings) { return true; } break;
            case LogLevel.Info:    if (!mLogMessages) { return true; } break;
            }
            return false;
        }

        /// <summary>
        /// Runs when a level toggle changes. It remembers the message under the focused row,
        /// rebuilds the displayed list and sets mLastMessageId so the next tick does not rebuild
        /// again. It then refocuses the same message object if it is still shown. The previous
        /// cursor is restored in finally on every path.
        /// </summary>
        void filter()
        {
            Cursor cursor = this.Cursor;
            try
            {
                this.Cursor = Cursors.WaitCursor;
                ListViewItem liFocusedItem = lvView.FocusedItem;
                // The index check covers a focused row that lies beyond the end of the current
                // displayed list.
                LogMessage logMsgPrev = liFocusedItem != null && liFocusedItem.Index < this.mDisplayedLogList.Count ? this.mDisplayedLogList[liFocusedItem.Index] : null;
                List<LogMessage> messages = MessageModel.Messages;
                // Holds the monitor of the shared list object while the displayed list and
                // mLastMessageId are rebuilt from it.
                lock (messages)
                {
                    this.mDisplayedLogList.Clear();
                    this.update(messages);
                    mLastMessageId = messages.LastOrDefault()?.Id ?? 0;
                }
                // Scrolls to the first row before VirtualListSize changes, so the view is not left
                // positioned beyond the new item count.
                if (this.lvView.Items.Count > 0)
                {
                    this.lvView.EnsureVisible(0);
                }
                lvView.VirtualListSize = this.mDisplayedLogList.Count;
                if (logMsgPrev != null)
                {
                    // Matches by reference and searches from the end. If the remembered message is
                    // now hidden, the focus is not restored.
                    for (int itemIndex = mDisplayedLogList.Count - 1; itemIndex >= 0; itemIndex--)
                    {
                        if (logMsgPrev == mDisplayedLogList[itemIndex])
                        {
                            liFocusedItem = lvView.Items[itemIndex];
                            liFocusedItem.Selected = liFocusedItem.Focused = true;
                            liFocusedItem.EnsureVisible();
                            break;
                        }
                    }
                }
                return;
            }
            catch
            {
                // On any failure, falls back to the timer's behaviour: scroll to the top, then
                // focus the last row.
                if (this.lvView.Items.Count > 0)
                {
                    this.lvView.EnsureVisible(0);
                }
                if (this.lvView.Items.Count > 0)
                {
                    ListViewItem lastItem = this.lvView.Items[this.lvView.Items.Count - 1];
                    lastItem.Selected = lastItem.Focused = true;
                    lastItem.EnsureVisible();
                }
                return;
            }
            finally
            {
                this.Cursor = cursor;
            }
        }

        void lvView_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            // An index outside the displayed list returns a blank row with one empty cell per
            // column instead of throwing.
            if (e.ItemIndex < 0 || e.ItemIndex >= mDisplayedLogList.Count)
            {
                e.Item = new ListViewItem(Enumerable.Repeat(string.Empty, lvView.Columns.Count).ToArray());
                return;
            }
            var le = mDisplayedLogList[e.ItemIndex];
            // Cells follow the designer's column order: Type, shown only as an icon, then Time in
            // 24-hour form such as 14:05:09, then the sender path and the message text.
            e.Item = new ListViewItem(new string[] { string.Empty, le.Timestamp.ToString("HH:mm:ss"), le.Path, le.Message }  ) { ImageIndex = (int)le.LogLevel };
        }

        void mTimer_Tick(object sender, EventArgs e) {
            // Polling is skipped while IsInvisible is true.
            if (IsInvisible) { return; }
            List<LogMessage> logList = MessageModel.Messages;
            // An empty list yields 0, the same as the starting mLastMessageId, so starting empty
            // causes no rebuild. Clearing a non-empty list changes the value to 0, which does
            // trigger one.
            int lastMessageId = logList.LastOrDefault()?.Id ?? 0;
            try {
                // Clear, copy and export stay enabled while any message exists, even if every
                // level is filtered out.
                tsbClear.Enabled = tsmiCopy.Enabled = tsmiExport.Enabled = logList.Count > 0;
                if (mLastMessageId != lastMessageId){
                    update(logList);
                    mLastMessageId = lastMessageId;
                    // Scrolls to the top only when the new list is shorter than the old one, for
                    // example after a clear.
                    if (mDisplayedLogList.Count < lvView.VirtualListSize && lvView.Items.Count > 0) {
                        lvView.EnsureVisible(0);
                    }
                    lvView.VirtualListSize = mDisplayedLogList.Count;
                    if (lvView.Items.Count > 0) {
                        var lvi = lvView.Items[lvView.Items.Count - 1];
                        lvi.Focused = lvi.Selected = true;
                        lvi.EnsureVisible();
                    }
                }
            }
            catch {
                if (lvView.Items.Count > 0) { lvView.EnsureVisible(0); }
                if (lvView.Items.Count > 0) {
                    var lvi = lvView.Items[lvView.Items.Count - 1];
                    lvi.Focused = lvi.Selected = true;
                    lvi.EnsureVisible();
                }
            }
        }

        /// <summary>
        /// Each handler copies the button state into its flag before filtering, because isFiltered
        /// reads the flags and not the buttons.
        /// </summary>
        void tsbErrors_CheckedChanged(object sender, EventArgs e) { mLogErrors = tsbErrors.Checked; filter(); }
        void tsbWarnings_CheckedChanged(object sender, EventArgs e) { mLogWarnings = tsbWarnings.Checked; filter(); }
        void tsbMessages_CheckedChanged(object sender, EventArgs e) { mLogMessages = tsbMessages.Checked; filter(); }

        void lvView_Click(object sender, EventArgs e) {
            if (!lvView.Focused || lvView.FocusedItem == null) { return; }
            // Passing this as the sender makes Select ignore the resulting notification.
            BoxElement be = mDisplayedLogList[lvView.FocusedItem.Index].GetBoxElement(BoxElement.mBox);
            if (be != null) { ((Box)BoxElement.mBox).Model.notifyBoxElementsSelected(this, new BoxElementSet(be), SelectionChangeMode.Add); }
        }

        void lvView_KeyDown(object sender, KeyEventArgs e) {
            if (!lvView.Focused || lvView.FocusedItem == null) { return; }
            switch (e.KeyData) {
            case Keys.End    :
            case Keys.Home   :
            case Keys.Up     :
            case Keys.Down   :
                // Runs after the list has moved the focus to the new row.
                BeginInvoke((MethodInvoker)delegate {
                    // The row count is checked again because the displayed list may have been
                    // rebuilt before this deferred call runs.
                    if (lvView.FocusedItem == null || lvView.FocusedItem.Index >= mDisplayedLogList.Count) { return; }
                    BoxElement be = mDisplayedLogList[lvView.FocusedItem.Index].GetBoxElement(BoxElement.mBox);
                    if (be != null) { ((Box)BoxElement.mBox).Model.notifyBoxElementsSelected(this, new BoxElementSet(be), SelectionChangeMode.Add); }
                });
                break;
            // Return opens the element in the same way as a double-click.
            case Keys.Return : tsmiOpenSource_Click(null, EventArgs.Empty); break;
            case Keys.Left   :
            case Keys.Right  :
        	default          : break;
            }
        }

        /// <summary>
        /// The list view is not cleared here; the next timer tick sees the last Id change and
        /// rebuilds it.
        /// </summary>
        void tsmiClear_Click(object sender, EventArgs e) { MessageModel.clear(); }

        void tsmiCopy_Click(object sender, EventArgs e) { MessageModel.Copy2Clipboard("\t"); }

        void tsmiExport_Click(object sender, EventArgs e) {
            var sfd = ApplicationPaths.GetSaveFileDlg();
            sfd.Title = tsmiExport.ToolTipText;
            sfd.InitialDirectory = ApplicationPaths.AppLastLogFilePath;
            sfd.FileName = "New Log File";
            sfd.Filter = Resources.strCSVFileFilter;
            sfd.DefaultExt = Resources.strCSV;
            if (DialogResult.OK != sfd.ShowDialog(this)) { return; }
            try {
                // The chosen path is stored before exporting, so it is kept even if the export
                // fails.
                ApplicationPaths.AppLastLogFilePath = sfd.FileName;
                MessageModel.Export2CSV(sfd.FileName);
            }
            catch (IOException ex)
            {
                TaskDialog.MessageBox(this, Resources.strExportMessagesFailed, Resources.strSelectedPathNotAccessible, Resources.strMakeSurePathAvailable, TaskDialogButtons.OK, SysIcons.Error, false);
                RcLogger.Error(this, "Catched Exception", ex);
            }
        }

        void tsmiOpenSource_Click(object sender, EventArgs e) {
            BoxElement be = GetOpenElement();
            if (be != null) { mProjectViewObserver.open(be); }
        }

        /// <summary>
        /// Climbs from the focused row's element past every ancestor of document type Text. It
        /// returns the first other ancestor only if isObjectVisible(true) is true, and null
        /// otherwise. The context menu uses the same test to decide whether to offer Open.
        /// </summary>
        BoxElement GetOpenElement()
        {
            BoxElement be;
            if (this.lvView.FocusedItem != null)
            {
                be = this.mDisplayedLogList[this.lvView.FocusedItem.Index].GetBoxElement(BoxElement.mBox);
                if (be != null)
                {
                    while (be != null && be.getDocumentType() == DocumentType.Text) { be = be.Parent; }
                    return be?.isObjectVisible(true) == true ? be : null;
                }
            }
            return null;
        }

        void cmsLog_Opening(object sender, CancelEventArgs e)
        {
            cmsLog.SuspendLayout();
            // The Open entry and its separator are rebuilt on each opening. Any existing ones are
            // found by their text and by position 0, then inserted again at the top only when an
            // element can be opened.
            if (this.lvView.FocusedItem != null)
            {
                ToolStripItem tsiOpen = cmsLog.Items.Count > 0 ? cmsLog.Items[0] : null;
                if (tsiOpen?.Text == Resources.strOpen) { cmsLog.Items.RemoveAt(0); }
                if (cmsLog.Items[0] is ToolStripSeparator) { cmsLog.Items.RemoveAt(0); }
                if (GetOpenElement() != null)
                {
                    cmsLog.Items.Insert(0, new ToolStripSeparator());
                    cmsLog.Items.Insert(0, new ToolStripMenuItem(Resources.strOpen, Resources.OpenFile, tsmiOpenSource_Click));
                }
            }
            // The base class then fills the column submenu from lvView's columns.
            LogBase.cmsLog_Opening(cmsLog, tsmiColumns, lvView);
            cmsLog.ResumeLayout();
        }

        void tsmiReset2Default_Click(object sender, EventArgs e) { ResetColumns(lvView); }

        #region Windows Form Designer

        System.ComponentModel.IContainer components;
        ToolStripButton tsbErrors;
        ToolStripButton tsbWarnings;
        ToolStripButton tsbMessages;
        MSRListView lvView;
        ImageList imageList;
        Timer mTimer;
        ContextMenuStrip cmsLog;
        ToolStripMenuItem tsmiColumns;
        ToolStripLabel tslICountMessages;
        ToolStripMenuItem tsmiExport;
        ToolStripMenuItem tsmiCopy;
        ToolStripButton tsbClear;
        MSRToolStrip tsILog;

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                (BoxElement.mBox as Box)?.Model?.removeObserver(this);
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tsmiCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbClear = new System.Windows.Forms.ToolStripButton();
            this.tsmiExport = new System.Windows.Forms.ToolStripMenuItem();
            this.lvView = new RaceCon.GuiLayer.MSRListView();
            this.cmsLog = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiColumns = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.tsILog = new GardeVik.MSRToolStrip();
            this.tsbErrors = new System.Windows.Forms.ToolStripButton();
            this.tsbWarnings = new System.Windows.Forms.ToolStripButton();
            this.tsbMessages = new System.Windows.Forms.ToolStripButton();
            this.tslICountMessages = new System.Windows.Forms.ToolStripLabel();
            this.mTimer = new System.Windows.Forms.Timer(this.components);
            ColumnHeader chType = new System.Windows.Forms.ColumnHeader();
            ColumnHeader chTime = new System.Windows.Forms.ColumnHeader();
            ColumnHeader chMessage = new System.Windows.Forms.ColumnHeader();
            ColumnHeader chPath = new System.Windows.Forms.ColumnHeader();
            ToolStripSeparator tsss1 = new ToolStripSeparator();
            ToolStripSeparator tsss2 = new ToolStripSeparator();
            ToolStripSeparator tsss3 = new ToolStripSeparator();
            ToolStripSeparator tsss4 = new ToolStripSeparator();
            ToolStripSeparator tsss5 = new ToolStripSeparator();
            ToolStripSeparator tsss6 = new ToolStripSeparator();
            ToolStripMenuItem tsmiReset2Default = new ToolStripMenuItem();
            this.cmsLog.SuspendLayout();
            this.tsILog.SuspendLayout();
            this.SuspendLayout();
            // chType
            chType.Text = "Type";
            // chTime
            chTime.Text = "Time";
            // chMessage
            chMessage.Text = "Message";
            chMessage.Width = 402;
            // chPath
            chPath.Text = "Sender";
            // tsss1
            tsss1.Name = "tss1";
            tsss1.Size = new System.Drawing.Size(6, 25);
            // tsss2
            tsss2.Name = "tss2";
            tsss2.Size = new System.Drawing.Size(6, 25);
            // tsss3
            tsss3.Name = "tss3";
            tsss3.Size = new System.Drawing.Size(6, 25);
            // tsss4
            tsss4.Name = "tss4";
            tsss4.Size = new System.Drawing.Size(153, 6);
            // tsss5
            tsss5.Name = "tss5";
            tsss5.Size = new System.Drawing.Size(166, 6);
            // tsss6
            tsss6.Name = "tss6";
            tsss6.Size = new System.Drawing.Size(166, 6);
            // tsmiReset2Default
            tsmiReset2Default.Name = "tsmiReset2Default";
            tsmiReset2Default.Size = new System.Drawing.Size(156, 22);
            tsmiReset2Default.Text = "Reset to default";
            tsmiReset2Default.ToolTipText = "Resets columns and to their default states.";
            tsmiReset2Default.Click += new System.EventHandler(this.tsmiReset2Default_Click);
            // tsmiCopy
            this.tsmiCopy.Enabled = false;
            this.tsmiCopy.Name = "tsmiCopy";
            this.tsmiCopy.Size = new System.Drawing.Size(169, 22);
            this.tsmiCopy.Text = "Copy to clipboard";
            this.tsmiCopy.ToolTipText = "Copy all messages to the clipboard.";
            this.tsmiCopy.Click += tsmiCopy_Click;
            // tsbClear
            this.tsbClear.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tsbClear.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbClear.Enabled = false;
            this.tsbClear.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbClear.Name = "tsbClear";
            this.tsbClear.Size = new System.Drawing.Size(23, 22);
            this.tsbClear.Text = "Clear";
            this.tsbClear.ToolTipText = "Clear all messages.";
            this.tsbClear.Click += tsmiClear_Click;
            // tsmiExport
            this.tsmiExport.Enabled = false;
            this.tsmiExport.Name = "tsmiExport";
            this.tsmiExport.Size = new System.Drawing.Size(169, 22);
            this.tsmiExport.Text = "Export...";
            this.tsmiExport.ToolTipText = "Export all messages into a \".csv\" file...";
            this.tsmiExport.Click += tsmiExport_Click;
            // lvView
            this.lvView.AllowColumnReorder = true;
            this.lvView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[]
                    {chType, chTime, chPath, chMessage});
            this.lvView.ContextMenuStrip = this.cmsLog;
            this.lvView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvView.FullRowSelect = true;
            this.lvView.GridLines = true;
            this.lvView.HideSelection = false;
            this.lvView.Location = new System.Drawing.Point(0, 25);
            this.lvView.MultiSelect = false;
            this.lvView.Name = "lvView";
            this.lvView.ShowItemToolTips = true;
            this.lvView.Size = new System.Drawing.Size(617, 224);
            this.lvView.SmallImageList = this.imageList;
            this.lvView.TabIndex = 1;
            this.lvView.UseCompatibleStateImageBehavior = false;
            this.lvView.View = System.Windows.Forms.View.Details;
            this.lvView.VirtualMode = true;
            this.lvView.RetrieveVirtualItem += lvView_RetrieveVirtualItem;
            this.lvView.Click += lvView_Click;
            this.lvView.KeyDown += lvView_KeyDown;
            this.lvView.MouseDoubleClick += tsmiOpenSource_Click;
            // cmsLog
            this.cmsLog.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiColumns,
            tsss5,
            this.tsmiCopy,
            tsss6,
            this.tsmiExport});
            this.cmsLog.Name = "cmsLog";
            this.cmsLog.Size = new System.Drawing.Size(170, 82);
            this.cmsLog.Opening += cmsLog_Opening;
            // tsmiColumns
            this.tsmiColumns.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            tsss4,
            tsmiReset2Default });
            this.tsmiColumns.Name = "tsmiColumns";
            this.tsmiColumns.Size = new System.Drawing.Size(169, 22);
            this.tsmiColumns.Text = "Select columns";
            this.tsmiColumns.ToolTipText = "Select columns to show or hide.";
            // imageList
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList.ImageSize = new Size(16, 16);
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // tsILog
            this.tsILog.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsILog.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            tsss1,
            this.tsbErrors,
            tsss2,
            this.tsbWarnings,
            tsss3,
            this.tsbMessages,
            this.tsbClear,
            this.tslICountMessages});
            this.tsILog.Location = new System.Drawing.Point(0, 0);
            this.tsILog.Name = "tsILog";
            this.tsILog.Size = new System.Drawing.Size(617, 25);
            this.tsILog.TabIndex = 0;
            // tsbErrors
            this.tsbErrors.Checked = true;
            this.tsbErrors.CheckOnClick = true;
            this.tsbErrors.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsbErrors.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbErrors.Name = "tsbErrors";
            this.tsbErrors.Size = new System.Drawing.Size(41, 22);
            this.tsbErrors.Text = "Errors";
            this.tsbErrors.ToolTipText = "Show errors (count of errors).";
            this.tsbErrors.CheckedChanged += tsbErrors_CheckedChanged;
            // tsbWarnings
            this.tsbWarnings.Checked = true;
            this.tsbWarnings.CheckOnClick = true;
            this.tsbWarnings.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsbWarnings.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbWarnings.Name = "tsbWarnings";
            this.tsbWarnings.Size = new System.Drawing.Size(61, 22);
            this.tsbWarnings.Text = "Warnings";
            this.tsbWarnings.ToolTipText = "Show warnings (count of warnings).";
            this.tsbWarnings.CheckedChanged += tsbWarnings_CheckedChanged;
            // tsbMessages
            this.tsbMessages.Checked = true;
            this.tsbMessages.CheckOnClick = true;
            this.tsbMessages.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsbMessages.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbMessages.Name = "tsbMessages";
            this.tsbMessages.Size = new System.Drawing.Size(62, 22);
            this.tsbMessages.Text = "Messages";
            this.tsbMessages.ToolTipText = "Show messages (count of messages).";
            this.tsbMessages.CheckedChanged += tsbMessages_CheckedChanged;
            // tslICountMessages
            this.tslICountMessages.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tslICountMessages.ForeColor = System.Drawing.SystemColors.Desktop;
            this.tslICountMessages.Name = "tslICountMessages";
            this.tslICountMessages.Size = new System.Drawing.Size(24, 22);
            this.tslICountMessages.Text = "0/0";
            this.tslICountMessages.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.tslICountMessages.ToolTipText = "count of displayed messages/count of all messages.";
            // mTimer
            this.mTimer.Interval = 200;
            this.mTimer.Tick += mTimer_Tick;
            // InfoLog
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lvView);
            this.Controls.Add(this.tsILog);
            this.Name = "InfoLog";
            this.Size = new System.Drawing.Size(617, 249);
            this.cmsLog.ResumeLayout(false);
            this.tsILog.ResumeLayout(false);
            this.tsILog.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
        #endregion
    }
}
