/*
 * Shows the shared message list MessageModel.Messages in a virtual list view, filtered by log
 * level, and links each row to a box element. A 200 ms timer polls the shared list's count. When
 * the count changes, update rebuilds mDisplayedLogList, and the list view then pulls rows from
 * that list on demand through RetrieveVirtualItem. The toolbar toggles change the filter flags and
 * call filter, which rebuilds the list and restores the focused message. Selection flows both
 * ways: clicks and arrow keys notify the box model, and the model's Select callback focuses a
 * matching row. Column widths are loaded from RcSettings and saved back to it, and the Message
 * column is stretched to fill the remaining width.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Common.Logging;
using App.Properties;
using RaceCon.Common;
using RaceCon.Model;
using GardeVik;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Also registered as a box model observer, so that selections made elsewhere move the focus in
    /// the log.
    /// </summary>
    public class InfoLog : UserControl, IBoxElementObserver
    {
        /// <summary>
        /// Count of MessageModel.Messages at the last rebuild; the timer rebuilds only when the
        /// live count differs from this value.
        /// </summary>
        private int mLastMsgCount;
        /// <summary>
        /// Filtered subset of MessageModel.Messages; row index i in lvView always shows
        /// mDisplayedLogList[i], so every handler maps a row index straight into this list.
        /// </summary>
        private readonly List<LogMessage> mDisplayedLogList = new List<LogMessage>();
        /// <summary>
        /// Used only by onOpenSource; it stays null when the control is built through the protected
        /// constructor alone.
        /// </summary>
        private readonly IProjectViewObserver mProjectViewObserver;
        /// <summary>
        /// These three flags mirror the Checked state of the toolbar buttons, and the designer also
        /// starts them all checked, so nothing is filtered at first.
        /// </summary>
        private bool mLogErrors = true;
        private bool mLogWarnings = true;
        private bool mLogMessages = true;

        private IContainer components;
        private ToolStripButton tsbInfoLogErrors;
        private ToolStripButton tsbInfoLogWarnings;
        private ToolStripButton tsbInfoLogMessages;
        private VirtualListView lvView;
        private ImageList imageList;
        private System.Windows.Forms.Timer mTimer;
        private ContextMenuStrip cmsLog;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem tsmiColumns;
        private ToolStripLabel tslInfoLogCountMessages;
        private ToolStripMenuItem tsmiExport;
        private ToolStripMenuItem tsmiCopyClipboard;
        private ToolStripButton tsbInfoLogClear;
        private MSRToolStrip tsInfoLog;
        private ToolStripMenuItem tsmiReset2Default;

        /// <summary>
        /// Registers with the box model only if one exists yet, and starts polling; the design-time
        /// path returns before either happens.
        /// </summary>
        protected InfoLog()
        {
            InitializeComponent();

            if (DesignMode)
            {
                return;
            }

            // init intern listener
            if (BoxElement.mBox != null)
            {
                ((Box)BoxElement.mBox).Model.registerObserver(this);
            }

            // From here on, every list refresh comes from mTimer_Tick.
            mTimer.Start();

            RenderManager.Instance.ApplyFlatRenderer(tsInfoLog, true);
        }

        public InfoLog(IProjectViewObserver projectViewObserver)
            : this()
        {
            mProjectViewObserver = projectViewObserver;
        }

        /// <summary>
        /// Required by IBoxElementObserver; element changes need no action here, because rows are
        /// rebuilt from the message list.
        /// </summary>
        public void Update(BoxElement element, BoxElementAction action)
        {

        }

        public void Update(BoxElement[] elements, BoxElementAction action)
        {

        }

        /// <summary>
        /// Model callback on a selection change. Notifications this control sent itself
        /// (lvView_Click, lvView_KeyDown) are ignored, so a selection does not bounce back into the
        /// list.
        /// </summary>
        public void Select(object sender, BoxElementSet boxElementSet, SelectionChangeMode selectionChangeMode)
        {
            if (sender == this)
            {
                return;
            }

            BoxElement be = boxElementSet.getFirstKey();

            lock (mDisplayedLogList)
            {
                // Nothing to do for an empty set, or when the focused row already belongs to that
                // element; the index check covers a focused row left over after the list shrank.
                if (be == null || (lvView.FocusedItem != null && lvView.FocusedItem.Index < mDisplayedLogList.Count && mDisplayedLogList[lvView.FocusedItem.Index].BoxElementId == be.Id))
                {
                    return;
                }

                // Scans from the end so the last matching row wins; for example, with row ids [5,
                // 7, 5] and be.Id 5, row 2 is selected.
                for (int i = mDisplayedLogList.Count - 1; i >= 0; i--)
                {
                    if (mDisplayedLogList[i].BoxElementId == be.Id)
                    {
                        ListViewItem lvi = lvView.Items[i];
                        lvi.Selected = true;
                        lvi.Focused = true;
                        lvi.EnsureVisible();
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Saves the first three widths only; the Message column is always recomputed from the
        /// space left over. Columns keeps creation order (Type, Time, Sender, Message) even when
        /// the user drags columns, so each setting keeps its own column.
        /// </summary>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            for (int i = 0; i < lvView.Columns.Count; i++)
            {
                ColumnHeader ch = lvView.Columns[i];

                switch (i)
                {
                    case 0:
                        RcSettings.Default.InfoLogTypeWidth = ch.Width;
                        break;
                    case 1:
                        RcSettings.Default.InfoLogTimeWidth = ch.Width;
                        break;
                    case 2:
                        RcSettings.Default.InfoLogSenderWidth = ch.Width;
                        break;
                }
            }

            base.OnHandleDestroyed(e);
        }

        /// <summary>
        /// Restores the saved widths and gives the Message column the rest. For example, a client
        /// width of 617 with widths 40 + 60 + 100 gives 617 - 200 - 15 = 402.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            for (int i = 0; i < lvView.Columns.Count; i++)
            {
                ColumnHeader ch = lvView.Columns[i];

                switch (i)
                {
                    case 0:
                        ch.Width = RcSettings.Default.InfoLogTypeWidth;
                        break;
                    case 1:
                        ch.Width = RcSettings.Default.InfoLogTimeWidth;
                        break;
                    case 2:
                        ch.Width = RcSettings.Default.InfoLogSenderWidth;
                        break;
                    case 3:
                        ch.Width = ClientRectangle.Width - (lvView.Columns[0].Width + lvView.Columns[1].Width + lvView.Columns[2].Width) - 15;
                        break;
                }
            }

            // Recomputes the fill width against the list view's own client area, which is smaller
            // than the control because of the toolbar.
            lvView.updateColumns();
        }

        /// <summary>
        /// Remembers the selected row, scrolls to the top while the base class resizes, then brings
        /// the selected row back into view.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            int index = lvView.SelectedIndices.Count > 0 ? lvView.SelectedIndices[0] : -1;

            if (lvView.Items.Count > 0)
            {
                lvView.EnsureVisible(0);
            }

            base.OnResize(e);

            if (index > -1)
            {
                lvView.EnsureVisible(index);
            }
        }

        /// <summary>
        /// Builds a row in column order. The Type cell is left empty because only its icon shows.
        /// Image indexes 0, 1 and 2 match the error, warning and message keys in imageList, and any
        /// level other than Message or Warning gets the error icon.
        /// </summary>
        private static ListViewItem CreateListViewItem(LogMessage logMsg)
        {
            if (logMsg != null)
            {
                ListViewItem lvi = new ListViewItem(
                    new string[]
                    {
                         string.Empty, 
                         logMsg.Timestamp.ToString("HH:mm:ss"), 
                         logMsg.Path, 
                         logMsg.Message
                    })
                {
                    ImageIndex =
                        logMsg.LogLevel == LogLevel.Message
                            ? 2
                            : logMsg.LogLevel == LogLevel.Warning ? 1 : 0
                };
                return lvi;
            }
            else
            {
                // A null message gives a placeholder row stamped with the current time and the
                // product name.
                ListViewItem lvi = new ListViewItem(
                    new string[]
                    {
                         string.Empty, 
                         DateTime.Now.ToString("HH:mm:ss"), 
                         Application.ProductName, 
                         string.Empty
                    })
                {
                    ImageIndex = 2
                };
                return lvi;
            }
        }

        /// <summary>
        /// Callers hold the lock on MessageModel.Messages (filter through lock, the timer through
        /// Monitor.TryEnter). The counters cover all messages, filtered or not. VirtualListSize is
        /// left to the caller.
        /// </summary>
        private void update(List<LogMessage> logList)
        {
            int errorCount = 0;
            int warningCount = 0;
            int infoCount = 0;
            mDisplayedLogList.Clear();

            // update message counter
            for (int i = 0; i < logList.Count; i++)
            {
                LogMessage logMsg = logList[i];

                switch (logMsg.LogLevel)
                {
                    case LogLevel.Error:
                        errorCount++;
                        break;

                    case LogLevel.Warning:
                        warningCount++;
                        break;

                    case LogLevel.Message:
                        infoCount++;
                        break;
                }

                if (!isFiltered(logMsg))
                {
                    mDisplayedLogList.Add(logMsg);
                }
            }

            tsbInfoLogErrors.Text = errorCount > 0 ? string.Format("Errors({0})", errorCount) : "Errors";
            tsbInfoLogWarnings.Text = warningCount > 0 ? string.Format("Warnings({0})", warningCount) : "Warnings";
            tsbInfoLogMessages.Text = infoCount > 0 ? string.Format("Messages({0})", infoCount) : "Messages";

            // Displayed count over total count; for example, 3 errors shown out of 10 messages
            // with warnings and messages hidden reads "3/10".
            tslInfoLogCountMessages.Text = string.Format("{0}/{1}", mDisplayedLogList.Count, logList.Count);
            lvView.Invalidate();
        }

        /// <summary>
        /// Only the three known levels can be hidden; any other level is always shown.
        /// </summary>
        private bool isFiltered(LogMessage logMsg)
        {
            switch (logMsg.LogLevel)
            {
                case LogLevel.Error:
                    if (!mLogErrors)
                    {
                        return true;
                    }
                    break;

                case LogLevel.Warning:
                    if (!mLogWarnings)
                    {
                        return true;
                    }
                    break;

                case LogLevel.Message:
                    if (!mLogMessages)
                    {
                        return true;
                    }
                    break;
            }

            return false;
        }

        /// <summary>
        /// Rebuilds the displayed list after a filter toggle and keeps the previously focused
        /// message selected if it is still visible. The cursor is restored in finally on every
        /// path.
        /// </summary>
        private void filter()
        {
            Cursor cr = Cursor;

            try
            {
                Cursor = Cursors.WaitCursor;

                // remember SelectedLogMsg
                ListViewItem lvi = lvView.FocusedItem;
                // Keeps the message object itself, because its row index changes once filtering
                // changes.
                LogMessage selectedLogMessage = lvi != null && lvi.Index < mDisplayedLogList.Count ? mDisplayedLogList[lvi.Index] : null;

                lock (MessageModel.Messages)
                {
                    // clear displayed list before
                    mDisplayedLogList.Clear();
                    update(MessageModel.Messages);
                    // Updated in the same lock so that the next tick does not rebuild again for a
                    // count it has already seen.
                    mLastMsgCount = MessageModel.Messages.Count;
                }

                if (lvView.Items.Count > 0)
                {
                    lvView.EnsureVisible(0);
                }

                // The list view asks RetrieveVirtualItem only for indexes below this size.
                lvView.VirtualListSize = mDisplayedLogList.Count;

                // restore the prev position
                if (selectedLogMessage != null)
                {
                    // Matches by reference, so two messages with equal text are not confused.
                    for (int i = mDisplayedLogList.Count - 1; i >= 0; i--)
                    {
                        if (selectedLogMessage != mDisplayedLogList[i])
                        {
                            continue;
                        }

                        lvi = lvView.Items[i];
                        lvi.Selected = lvi.Focused = true;
                        lvi.EnsureVisible();
                        break;
                    }
                }
            }
            catch
            {
                // On any failure, falls back to selecting the last row, as the timer does.
                if (lvView.Items.Count > 0)
                {
                    lvView.EnsureVisible(0);
                }


                if (lvView.Items.Count > 0)
                {
                    ListViewItem lvi = lvView.Items[lvView.Items.Count - 1];
                    lvi.Selected = lvi.Focused = true;
                    lvi.EnsureVisible();
                }
            }
            finally
            {
                Cursor = cr;
            }
        }

        /// <summary>
        /// Indexes outside the current displayed list get a blank row with the current time instead
        /// of an exception.
        /// </summary>
        private void lvView_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            if (e.ItemIndex < 0 || e.ItemIndex >= mDisplayedLogList.Count)
            {
                e.Item = new ListViewItem(new[] { string.Empty, DateTime.Now.ToString("HH:mm:ss"), string.Empty, string.Empty });
            }
            else
            {
                LogMessage logMsg = mDisplayedLogList[e.ItemIndex];
                e.Item = CreateListViewItem(logMsg);
            }
        }

        /// <summary>
        /// Runs on the UI thread. TryEnter skips the tick instead of blocking when another thread
        /// holds the message list, and the next attempt comes 200 ms later. Exit in finally is
        /// reached only when the lock was taken.
        /// </summary>
        private void mTimer_Tick(object sender, EventArgs e)
        {
            if (Monitor.TryEnter(MessageModel.Messages))
            {
                try
                {
                    // Clear, copy and export are enabled only while at least one message exists.
                    tsbInfoLogClear.Enabled = tsmiCopyClipboard.Enabled = tsmiExport.Enabled = MessageModel.Messages.Count > 0;

                    if (mLastMsgCount != MessageModel.Messages.Count)
                    {
                        update(MessageModel.Messages);
                        mLastMsgCount = MessageModel.Messages.Count;

                        // When the new list is shorter than the current virtual size, scrolls to
                        // the top before the size shrinks.
                        if (mDisplayedLogList.Count < lvView.VirtualListSize && lvView.Items.Count > 0)
                        {
                            lvView.EnsureVisible(0);
                        }

                        lvView.VirtualListSize = mDisplayedLogList.Count;

                        // select last Item
                        if (lvView.Items.Count > 0)
                        {
                            // After each change, focuses and reveals the last row, so newly added
                            // messages scroll into view.
                            ListViewItem lvi = lvView.Items[lvView.Items.Count - 1];
                            lvi.Focused = lvi.Selected = true;
                            lvi.EnsureVisible();
                        }
                    }
                }

                catch
                {
                    if (lvView.Items.Count > 0)
                    {
                        lvView.EnsureVisible(0);
                    }


                    if (lvView.Items.Count > 0)
                    {
                        ListViewItem lvi = lvView.Items[lvView.Items.Count - 1];
                        lvi.Focused = lvi.Selected = true;
                        lvi.EnsureVisible();
                    }
                }
                finally
                {
                    Monitor.Exit(MessageModel.Messages);
                }
            }
        }

        /// <summary>
        /// The three toggle handlers store the new check state and rebuild through filter.
        /// </summary>
        private void tsbErrors_CheckedChanged(object sender, EventArgs e)
        {
            mLogErrors = tsbInfoLogErrors.Checked;
            filter();
        }

        private void tsbWarnings_CheckedChanged(object sender, EventArgs e)
        {
            mLogWarnings = tsbInfoLogWarnings.Checked;
            filter();
        }

        private void tsbMessages_CheckedChanged(object sender, EventArgs e)
        {
            mLogMessages = tsbInfoLogMessages.Checked;
            filter();
        }

        private void lvView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (lvView.Focused && lvView.FocusedItem != null && lvView.FocusedItem.Index <= mDisplayedLogList.Count)
            {
                // Double-click opens the focused row's element through onOpenSource.
                BoxElement be = mDisplayedLogList[lvView.FocusedItem.Index].GetBoxElement(BoxElement.mBox);
                onOpenSource(be);
            }
        }

        private void lvView_Click(object sender, EventArgs e)
        {
            if (lvView.Focused && lvView.FocusedItem != null && lvView.FocusedItem.Index <= mDisplayedLogList.Count)
            {
                // Sends the row's element to the model with this as sender, so Select ignores the
                // echo.
                BoxElement be = mDisplayedLogList[lvView.FocusedItem.Index].GetBoxElement(BoxElement.mBox);

                if (be != null)
                {
                    ((Box)BoxElement.mBox).Model.notifyBoxElementsSelected(this, new BoxElementSet(be), SelectionChangeMode.New);
                }
            }
        }

        private void lvView_KeyDown(object sender, KeyEventArgs e)
        {
            if (!lvView.Focused || lvView.FocusedItem == null || lvView.FocusedItem.Index > mDisplayedLogList.Count)
            {
                return;
            }

            // Return opens the element at once. Navigation keys are handled later through
            // BeginInvoke, because at KeyDown time the focus is still on the old row.
            switch (e.KeyData)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Home:
                case Keys.End:
                    BeginInvoke((MethodInvoker)delegate
                    {
                        // Runs after the list has moved the focus to the new row.
                        if (lvView.FocusedItem == null || lvView.FocusedItem.Index >= mDisplayedLogList.Count)
                        {
                            return;
                        }

                        BoxElement be = mDisplayedLogList[lvView.FocusedItem.Index].GetBoxElement(BoxElement.mBox);
                        if (be != null)
                        {
                            ((Box)BoxElement.mBox).Model.notifyBoxElementsSelected(this, new BoxElementSet(be), SelectionChangeMode.New);
                        }
                    });
                    break;

                case Keys.Return:
                    {
                        BoxElement be = mDisplayedLogList[lvView.FocusedItem.Index].GetBoxElement(BoxElement.mBox);
                        onOpenSource(be);
                    }
                    break;
            }
        }

        private void tsmiClear_Click(object sender, EventArgs e)
        {
            // Clears only the shared model; the timer sees the count change and refreshes the
            // view.
            MessageModel.clear();
        }

        private void tsmiCopyClipboard_Click(object sender, EventArgs e)
        {
            // Copies every message, with fields separated by tabs.
            MessageModel.Copy2Clipboard("\t");
        }

        /// <summary>
        /// Exports all messages, not just the filtered ones, to a CSV file chosen by the user. An
        /// IOException is reported in a dialog and logged; other exceptions are not caught here.
        /// </summary>
        private void tsmiExport_Click(object sender, EventArgs e)
        {
            SaveFileDialog dlg = RaceCon.Common.ApplicationPaths.GetSaveFileDlg();

            dlg.Title = tsmiExport.ToolTipText;
            dlg.InitialDirectory = RaceCon.Common.GuiLayer.ApplicationPaths.AppLastLogFilePath;
            dlg.FileName = "New Log File";
            dlg.Filter = Resources.strCSVFileFilter;
            dlg.DefaultExt = "csv";

            if (DialogResult.OK == dlg.ShowDialog(this))
            {
                try
                {
                    // The path is remembered before exporting, so it is kept even when the export
                    // fails.
                    RaceCon.Common.GuiLayer.ApplicationPaths.AppLastLogFilePath = dlg.FileName;
                    MessageModel.Export2CSV(dlg.FileName);
                }
                catch (IOException ioe)
                {
                    TaskDialog.MessageBox(this, App.Properties.Resources.strExportMessagesFailed,
                        App.Properties.Resources.strSelectedPathNotAccessible,
                        App.Properties.Resources.strMakeSurePathAvailable, TaskDialogButtons.OK, SysIcons.Error);
                    RcLogger.Error(this, "Catched Exception", ioe);
                }
            }
        }

        /// <summary>
        /// Tag carries the ColumnHeader that cmsLog_Opening attached. Width -1 sizes the column to
        /// its content, and 0 hides it. updateColumns leaves a hidden Message column at 0.
        /// </summary>
        private void onColumnShowClicked(object sender, EventArgs e)
        {
            ToolStripMenuItem tsmiColumn = sender as ToolStripMenuItem;
            ColumnHeader column = tsmiColumn.Tag as ColumnHeader;

            if (tsmiColumn.Checked)
            {
                column.Width = -1;
            }
            else
            {
                column.Width = 0;
            }

            lvView.updateColumns();
        }

        private void tsmiOpenSource_Click(object sender, EventArgs e)
        {
            if (lvView.SelectedIndices.Count > 0)
            {
                // Uses the first selected row; MultiSelect is off, so there is at most one.
                onOpenSource(mDisplayedLogList[lvView.SelectedIndices[0]].GetBoxElement(BoxElement.mBox));
            }
        }

        /// <summary>
        /// Elements without a document, and null, are ignored.
        /// </summary>
        private void onOpenSource(BoxElement be)
        {
            if (be != null && be.hasDocument())
            {
                mProjectViewObserver.open(be);
            }
        }

        /// <summary>
        /// Rebuilds the dynamic menu parts on each opening. The Open item and its separator are
        /// dropped and then re-added only when the selected row's element has a document. The
        /// column list is then regenerated from lvView.Columns.
        /// </summary>
        private void cmsLog_Opening(object sender, CancelEventArgs e)
        {
            cmsLog.SuspendLayout();

            VirtualListView vlv = (VirtualListView)((ContextMenuStrip)sender).SourceControl;
            ListView.SelectedIndexCollection sci = vlv.SelectedIndices;

            if (sci.Count > 0)
            {
                // update context menu
                ToolStripItem tsiOpen = (cmsLog.Items.Count > 0 ? cmsLog.Items[0] : null);

                // The Open item is recognised by its text, since it is recreated each time.
                if ((tsiOpen != null ? tsiOpen.Text : null) == Resources.strOpen)
                {
                    cmsLog.Items.RemoveAt(0);
                }

                // Once Open is removed, a separator at index 0 is the one inserted with it;
                // otherwise index 0 is tsmiColumns and stays.
                if (cmsLog.Items[0] is ToolStripSeparator)
                {
                    cmsLog.Items.RemoveAt(0);
                }

                BoxElement be = mDisplayedLogList[sci[0]].GetBoxElement(BoxElement.mBox);

                if (be != null && be.hasDocument())
                {
                    // Inserting the separator first and then Open at index 0 leaves Open on top.
                    cmsLog.Items.Insert(0, new ToolStripSeparator());
                    cmsLog.Items.Insert(0, new ToolStripMenuItem(Resources.strOpen, Resources.OpenFile, tsmiOpenSource_Click));
                }
            }

            // init context menu columns ...
            while (tsmiColumns.DropDownItems.Count > 2)
            {
                tsmiColumns.DropDownItems.RemoveAt(0);
            }

            // Walks backwards while inserting at 0, so the menu matches Columns order: Type, Time,
            // Sender, Message, separator, Reset.
            for (int i = lvView.Columns.Count - 1; i >= 0; i--)
            {
                ToolStripMenuItem tsmi = new ToolStripMenuItem(lvView.Columns[i].Text, null, onColumnShowClicked)
                {
                    Checked = lvView.Columns[i].Width != 0,
                    CheckOnClick = true,
                    Tag = lvView.Columns[i]
                };
                tsmiColumns.DropDownItems.Insert(0, tsmi);
            }

            cmsLog.ResumeLayout();
        }

        /// <summary>
        /// Default widths are read from the settings property metadata as strings and parsed; the
        /// Message column again gets the leftover width.
        /// </summary>
        private void tsmiReset2Default_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < lvView.Columns.Count; i++)
            {
                ColumnHeader ch = lvView.Columns[i];

                switch (i)
                {
                    case 0:
                        ch.Width = Int32.Parse((RcSettings.Default.Properties["InfoLogTypeWidth"].DefaultValue as string));
                        break;
                    case 1:
                        ch.Width = Int32.Parse((RcSettings.Default.Properties["InfoLogTimeWidth"].DefaultValue as string)); ;
                        break;
                    case 2:
                        ch.Width = Int32.Parse((RcSettings.Default.Properties["InfoLogSenderWidth"].DefaultValue as string)); ;
                        break;
                    case 3:
                        ch.Width = ClientRectangle.Width - (lvView.Columns[0].Width + lvView.Columns[1].Width + lvView.Columns[2].Width) - 15;
                        break;
                }
            }

            lvView.updateColumns();
        }

        /// <summary>
        /// Unregisters from the box model so it stops calling a disposed control. Disposing
        /// components also disposes mTimer, which ends the ticks.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                if (BoxElement.mBox != null && ((Box)BoxElement.mBox).Model != null)
                {
                    ((Box)BoxElement.mBox).Model.removeObserver(this);
                }

                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The column order Type, Time, Sender, Message fixes the indexes 0 to 3
        /// used throughout. The imageList order 0 to 2 matches CreateListViewItem, and VirtualMode
        /// makes rows come from RetrieveVirtualItem.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.ColumnHeader chType;
            System.Windows.Forms.ColumnHeader chTime;
            System.Windows.Forms.ColumnHeader chMessage;
            System.Windows.Forms.ColumnHeader chSender;
            System.Windows.Forms.ToolStripSeparator tssInfoLog0;
            System.Windows.Forms.ToolStripSeparator tssInfoLog1;
            System.Windows.Forms.ToolStripSeparator tssInfoLog2;
            System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InfoLog));
            this.tsmiCopyClipboard = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbInfoLogClear = new System.Windows.Forms.ToolStripButton();
            this.tsmiExport = new System.Windows.Forms.ToolStripMenuItem();
            this.lvView = new InfoLog.VirtualListView();
            this.cmsLog = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiColumns = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiReset2Default = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.tsInfoLog = new GardeVik.MSRToolStrip();
            this.tsbInfoLogErrors = new System.Windows.Forms.ToolStripButton();
            this.tsbInfoLogWarnings = new System.Windows.Forms.ToolStripButton();
            this.tsbInfoLogMessages = new System.Windows.Forms.ToolStripButton();
            this.tslInfoLogCountMessages = new System.Windows.Forms.ToolStripLabel();
            this.mTimer = new System.Windows.Forms.Timer(this.components);
            chType = new System.Windows.Forms.ColumnHeader();
            chTime = new System.Windows.Forms.ColumnHeader();
            chMessage = new System.Windows.Forms.ColumnHeader();
            chSender = new System.Windows.Forms.ColumnHeader();
            tssInfoLog0 = new System.Windows.Forms.ToolStripSeparator();
            tssInfoLog1 = new System.Windows.Forms.ToolStripSeparator();
            tssInfoLog2 = new System.Windows.Forms.ToolStripSeparator();
            toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.cmsLog.SuspendLayout();
            this.tsInfoLog.SuspendLayout();
            this.SuspendLayout();
            // 
            // chType
            // 
            chType.Text = "Type";
            // 
            // chTime
            // 
            chTime.Text = "Time";
            // 
            // chMessage
            // 
            chMessage.Text = "Message";
            chMessage.Width = 402;
            // 
            // chSender
            // 
            chSender.Text = "Sender";
            // 
            // tssInfoLog0
            // 
            tssInfoLog0.Name = "tssInfoLog0";
            tssInfoLog0.Size = new System.Drawing.Size(6, 25);
            // 
            // tssInfoLog1
            // 
            tssInfoLog1.Name = "tssInfoLog1";
            tssInfoLog1.Size = new System.Drawing.Size(6, 25);
            // 
            // tssInfoLog2
            // 
            tssInfoLog2.Name = "tssInfoLog2";
            tssInfoLog2.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripSeparator5
            // 
            toolStripSeparator5.Name = "toolStripSeparator5";
            toolStripSeparator5.Size = new System.Drawing.Size(153, 6);
            // 
            // tsmiCopyClipboard
            // 
            this.tsmiCopyClipboard.Enabled = false;
            this.tsmiCopyClipboard.Image = ((System.Drawing.Image)(resources.GetObject("tsmiCopyClipboard.Image")));
            this.tsmiCopyClipboard.Name = "tsmiCopyClipboard";
            this.tsmiCopyClipboard.Size = new System.Drawing.Size(169, 22);
            this.tsmiCopyClipboard.Text = "Copy to clipboard";
            this.tsmiCopyClipboard.ToolTipText = "Copy all messages to the clipboard.";
            this.tsmiCopyClipboard.Click += new System.EventHandler(this.tsmiCopyClipboard_Click);
            // 
            // tsbInfoLogClear
            // 
            this.tsbInfoLogClear.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tsbInfoLogClear.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbInfoLogClear.Enabled = false;
            this.tsbInfoLogClear.Image = ((System.Drawing.Image)(resources.GetObject("tsbInfoLogClear.Image")));
            this.tsbInfoLogClear.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbInfoLogClear.Name = "tsbInfoLogClear";
            this.tsbInfoLogClear.Size = new System.Drawing.Size(23, 22);
            this.tsbInfoLogClear.Text = "Clear";
            this.tsbInfoLogClear.ToolTipText = "Clear all messages.";
            this.tsbInfoLogClear.Click += new System.EventHandler(this.tsmiClear_Click);
            // 
            // tsmiExport
            // 
            this.tsmiExport.Enabled = false;
            this.tsmiExport.Image = ((System.Drawing.Image)(resources.GetObject("tsmiExport.Image")));
            this.tsmiExport.Name = "tsmiExport";
            this.tsmiExport.Size = new System.Drawing.Size(169, 22);
            this.tsmiExport.Text = "Export...";
            this.tsmiExport.ToolTipText = "Export all messages into a \".csv\" file...";
            this.tsmiExport.Click += new System.EventHandler(this.tsmiExport_Click);
            // 
            // lvView
            // 
            this.lvView.AllowColumnReorder = true;
            this.lvView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            chType,
            chTime,
            chSender,
            chMessage});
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
            this.lvView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lvView_MouseDoubleClick);
            this.lvView.RetrieveVirtualItem += new System.Windows.Forms.RetrieveVirtualItemEventHandler(this.lvView_RetrieveVirtualItem);
            this.lvView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lvView_KeyDown);
            this.lvView.Click += new System.EventHandler(this.lvView_Click);
            // 
            // cmsLog
            // 
            this.cmsLog.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiColumns,
            this.toolStripSeparator3,
            this.tsmiCopyClipboard,
            this.toolStripSeparator4,
            this.tsmiExport});
            this.cmsLog.Name = "cmsLog";
            this.cmsLog.Size = new System.Drawing.Size(170, 104);
            this.cmsLog.Opening += new System.ComponentModel.CancelEventHandler(this.cmsLog_Opening);
            // 
            // tsmiColumns
            // 
            this.tsmiColumns.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            toolStripSeparator5,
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
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(166, 6);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(166, 6);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "errors.png");
            this.imageList.Images.SetKeyName(1, "warnings.png");
            this.imageList.Images.SetKeyName(2, "messages.png");
            // 
            // tsInfoLog
            // 
            this.tsInfoLog.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsInfoLog.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            tssInfoLog0,
            this.tsbInfoLogErrors,
            tssInfoLog1,
            this.tsbInfoLogWarnings,
            tssInfoLog2,
            this.tsbInfoLogMessages,
            this.tsbInfoLogClear,
            this.tslInfoLogCountMessages});
            this.tsInfoLog.Location = new System.Drawing.Point(0, 0);
            this.tsInfoLog.Name = "tsInfoLog";
            this.tsInfoLog.Size = new System.Drawing.Size(617, 25);
            this.tsInfoLog.TabIndex = 0;
            // 
            // tsbInfoLogErrors
            // 
            this.tsbInfoLogErrors.Checked = true;
            this.tsbInfoLogErrors.CheckOnClick = true;
            this.tsbInfoLogErrors.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsbInfoLogErrors.Image = ((System.Drawing.Image)(resources.GetObject("tsbInfoLogErrors.Image")));
            this.tsbInfoLogErrors.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbInfoLogErrors.Name = "tsbInfoLogErrors";
            this.tsbInfoLogErrors.Size = new System.Drawing.Size(57, 22);
            this.tsbInfoLogErrors.Text = "Errors";
            this.tsbInfoLogErrors.ToolTipText = "Show errors (count of errors).";
            this.tsbInfoLogErrors.CheckedChanged += new System.EventHandler(this.tsbErrors_CheckedChanged);
            // 
            // tsbInfoLogWarnings
            // 
            this.tsbInfoLogWarnings.Checked = true;
            this.tsbInfoLogWarnings.CheckOnClick = true;
            this.tsbInfoLogWarnings.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsbInfoLogWarnings.Image = ((System.Drawing.Image)(resources.GetObject("tsbInfoLogWarnings.Image")));
            this.tsbInfoLogWarnings.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbInfoLogWarnings.Name = "tsbInfoLogWarnings";
            this.tsbInfoLogWarnings.Size = new System.Drawing.Size(77, 22);
            this.tsbInfoLogWarnings.Text = "Warnings";
            this.tsbInfoLogWarnings.ToolTipText = "Show warnings (count of warnings).";
            this.tsbInfoLogWarnings.CheckedChanged += new System.EventHandler(this.tsbWarnings_CheckedChanged);
            // 
            // tsbInfoLogMessages
            // 
            this.tsbInfoLogMessages.Checked = true;
            this.tsbInfoLogMessages.CheckOnClick = true;
            this.tsbInfoLogMessages.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsbInfoLogMessages.Image = ((System.Drawing.Image)(resources.GetObject("tsbInfoLogMessages.Image")));
            this.tsbInfoLogMessages.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbInfoLogMessages.Name = "tsbInfoLogMessages";
            this.tsbInfoLogMessages.Size = new System.Drawing.Size(78, 22);
            this.tsbInfoLogMessages.Text = "Messages";
            this.tsbInfoLogMessages.ToolTipText = "Show messages (count of messages).";
            this.tsbInfoLogMessages.CheckedChanged += new System.EventHandler(this.tsbMessages_CheckedChanged);
            // 
            // tslInfoLogCountMessages
            // 
            this.tslInfoLogCountMessages.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tslInfoLogCountMessages.ForeColor = System.Drawing.SystemColors.Desktop;
            this.tslInfoLogCountMessages.Name = "tslInfoLogCountMessages";
            this.tslInfoLogCountMessages.Size = new System.Drawing.Size(24, 22);
            this.tslInfoLogCountMessages.Text = "0/0";
            this.tslInfoLogCountMessages.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.tslInfoLogCountMessages.ToolTipText = "count of displayed messages/count of all messages.";
            // 
            // mTimer
            // 
            this.mTimer.Interval = 200;
            this.mTimer.Tick += new System.EventHandler(this.mTimer_Tick);
            // 
            // InfoLog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lvView);
            this.Controls.Add(this.tsInfoLog);
            this.Name = "InfoLog";
            this.Size = new System.Drawing.Size(617, 249);
            this.cmsLog.ResumeLayout(false);
            this.tsInfoLog.ResumeLayout(false);
            this.tsInfoLog.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// List view that re-stretches the Message column whenever its own size changes.
        /// </summary>
        private sealed class VirtualListView : MSRListView
        {
            protected override void OnSizeChanged(EventArgs e)
            {
                base.OnSizeChanged(e);
                updateColumns();
            }

            /// <summary>
            /// Gives column 3 the client width minus the other three columns and a 15 pixel margin,
            /// unless column 3 is hidden at width 0.
            /// </summary>
            internal void updateColumns()
            {
                if (Columns[3].Width != 0)
                {
                    int width = ClientRectangle.Width - (Columns[0].Width + Columns[1].Width + Columns[2].Width) - 15;

                    // For example, a client width of 300 with columns 120 + 80 + 150 gives -65,
                    // which becomes 1. Zero is avoided because a width of 0 marks the column as
                    // hidden, both here and in the column menu's check state.
                    if (width <= 0)
                    {
                        // no empty width possible  
                        width = 1;
                    }

                    Columns[3].Width = width;
                }
            }
        }
    }
}
