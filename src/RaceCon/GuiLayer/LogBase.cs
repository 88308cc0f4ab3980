/*
 * Provides the shared plumbing for log panels that show entries in a virtual ListView and can also
 * copy them to a file. It covers column widths and visibility, the panel title, and the on/off
 * switch for the log file. While a file is open, free disk space is checked about once a minute,
 * and the in-memory entry list is trimmed. A message rate is also reported. mLogFile is the state
 * shared by SaveLog, CheckWriteToFile and Dispose. Counter and Elapsed carry the rate between
 * calls of GetMsgPerSec.
 */
using DevExpress.Utils;
using DevExpress.XtraBars.Docking;
using RaceCon.Common;
using System;
using System.Collections.Generic;
using System.Diagnostics; // Konieczne do uruchomienia procesu Explorer.exe
using System.IO;
using System.Linq;
using System.Windows.Forms;

using ConverterStopwatch = RaceCon.Common.Conversion.Stopwatch; 

namespace RaceCon.GuiLayer
{
    public class LogBase : UserControl
    {
        /// <summary>
        /// Once a list passes 100,000 entries, CheckMaximum drops the oldest 10,000.
        /// </summary>
        private protected const int maxCount = 100000;
        /// <summary>
        /// 512 MiB; below this free space on the log drive, the save handler is invoked.
        /// </summary>
        private static readonly long mMinFreeSpace = 512 * 1024 * 1024;

        private DriveInfo mDriveInfo;
        private protected StreamWriter mLogFile;
        /// <summary>
        /// GetTickCount64 reading, in milliseconds, of the last disk check.
        /// </summary>
        private ulong lastFileCheck;
        private protected long Counter;
        /// <summary>
        /// Negative means no baseline yet, so the first GetMsgPerSec returns an empty string.
        /// </summary>
        private protected long Elapsed = -1;

        private protected static bool IsTrackEnd(ListView lv)
        {
            // True when the list is empty or its last row is selected, for example row 4 of a
            // VirtualListSize of 5.
            return lv.VirtualListSize == 0 || lv.SelectedIndices.Contains(lv.VirtualListSize - 1);
        }

        private protected bool IsInvisible
                => this.TopLevelControl is null || (this.TopLevelControl as Form)?.WindowState == FormWindowState.Minimized;

        private protected static void InitColumns(ToolStrip tsLog, ListView lvLog, string columnSizes)
        {
            try
            {
                RenderManager.Instance.ApplyFlatRenderer(tsLog, true);
                lvLog.SuspendDrawing();

                if (!string.IsNullOrEmpty(columnSizes))
                {
                    string[] sizes = columnSizes.Split(',');
                    // Surplus sizes or columns are ignored: "120,80" with three columns sets only
                    // the first two.
                    for (int i = 0; i < lvLog.Columns.Count && i < sizes.Length; i++)
                    {
                        // A bad entry makes int.Parse throw, which stops the loop and keeps the
                        // widths already set.
                        lvLog.Columns[i].Width = int.Parse(sizes[i]);
                    }
                }
            }
            catch
            {
                /* Suppress exception */
            }
            finally
            {
                lvLog.ResumeDrawing(true);
            }
        }

        private protected static void cmsLog_Opening(ContextMenuStrip cmsLog, ToolStripMenuItem tsmiColumns, ListView lvLog)
        {
            void onColumnShowClicked(object sender, EventArgs e)
            {
                var tsmi = (ToolStripMenuItem)sender;
                var col = tsmi.Tag as ColumnHeader;
                // -1 asks WinForms to size the column to its content; 0 hides it.
                col.Width = tsmi.Checked ? -1 : 0;
            }

            cmsLog.SuspendLayout();
            
            // Keeps the last two items and removes the column entries built on a previous opening.
            while (tsmiColumns.DropDownItems.Count > 2)
                tsmiColumns.DropDownItems.RemoveAt(0);

            // Walking backwards while inserting at index 0 leaves the entries in column order
            // above the two fixed items.
            for (int i = lvLog.Columns.Count - 1; i >= 0; i--)
            {
                ToolStripMenuItem tsmi = new ToolStripMenuItem(lvLog.Columns[i].Text, null, onColumnShowClicked)
                {
                    Checked = lvLog.Columns[i].Width != 0,
                    CheckOnClick = true,
                    Tag = lvLog.Columns[i]
                };
                tsmiColumns.DropDownItems.Insert(0, tsmi);
            }

            cmsLog.ResumeLayout();
        }

        private protected static void ResetColumns(MSRListView lvLog)
        {
            lvLog.OptimizeColumnWidth();
        }

        protected override void Dispose(bool disposing)
        {
            mLogFile?.Dispose();
            mLogFile = null;
            base.Dispose(disposing);
        }

        private protected void UpdateTitle(bool started, string txt)
        {
            if (Parent is ControlContainer cc)
            {
                if (cc.Parent is DockPanel dp)
                {
                    // For example, txt "Bus" and started true give "Bus Log - running".
                    dp.Text = dp.TabText = $"{txt} Log - {(started ? "running" : "stopped")}";
                }
            }
        }

        /// <summary>
        /// Metoda otwierająca folder wskazanego pliku w eksploratorze Windows.
        /// </summary>
        private protected void OpenFolder(string filename)
        {
            try
            {
                // Starting a directory with shell execute opens it in the shell's default folder
                // view.
                ProcessStartInfo psi = new ProcessStartInfo(Path.GetDirectoryName(filename))
                {
                    UseShellExecute = true
                };
                Process.Start(psi);
            }
            catch
            {
                /* Ignore errors when opening explorer */
            }
        }

        private protected void SaveLog(ToolStripButton btn, string filename, string header, object sync)
        {
            // The writer is closed and replaced under the caller's lock object.
            lock (sync)
            {
                // Any open file is closed first, so unchecking the button only closes it.
                mLogFile?.Dispose();

                if (btn.Checked)
                {
                    FileStream fs = null;
                    try
                    {
                        // The drive is resolved once, from the first filename, and later checks
                        // reuse it.
                        if (mDriveInfo is null)
                        {
                            string path = Path.GetDirectoryName(filename);
                            if (!Directory.Exists(path))
                                Directory.CreateDirectory(path);
                            // Takes the drive letter from the root, for example "C" from "C:\".
                            mDriveInfo = new DriveInfo(Path.GetPathRoot(filename).Substring(0, 1));
                        }

                        // FileMode.Create truncates an existing file, and FileShare.Read lets
                        // other programs read it while it is written.
                        fs = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.Read, 64 * 1024);
                        mLogFile = new StreamWriter(fs);
                        mLogFile.WriteLine(header);

                        btn.ToolTipText = string.Format(App.Properties.Resources.strSave2LogFileName, filename);
                        // Success returns here and skips the reset to the plain tooltip below.
                        return;
                    }
                    catch (Exception ex)
                    {
                        // On failure the button is unchecked so it matches the state of having no
                        // file.
                        btn.Checked = false;
                        fs?.Dispose();
                        MessageBox.Show(this,
                                        $"Failed to create file {filename}\n\nDetails:\n{ex.Message}",
                                        Application.ProductName,
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Warning);
                    }
                }

                // Reached when the button is unchecked or the file could not be created.
                btn.ToolTipText = App.Properties.Resources.strSave2LogFile;
                mLogFile = null;
            }
        }

        private protected bool CheckWriteToFile(EventHandler tsbSave_Click)
        {
            if (mLogFile is null)
                return false;

            var ticks = Kernel32Imports.GetTickCount64();
            // Limits the disk check to once every 60,000 ms.
            if (ticks - lastFileCheck > 60_000)
            {
                lastFileCheck = ticks;
                if (mDriveInfo.AvailableFreeSpace < mMinFreeSpace ||
                    mLogFile.BaseStream.Position > long.MaxValue - 10000)
                {
                    // Runs the save click handler synchronously on the UI thread, and the method
                    // still returns true.
                    Invoke(tsbSave_Click, this, EventArgs.Empty);
                }
            }
            return true;
        }

        private protected bool CheckMaximum<T>(List<T> logList)
        {
            if (logList.Count > maxCount)
            {
                const int remove = maxCount / 10;
                logList.RemoveRange(0, remove);
                return true;
            }
            return false;
        }

        private protected string GetMsgPerSec()
        {
            // Read before the try so the finally stores this call's reading as the next baseline,
            // even on the first call.
            var ticks = ConverterStopwatch.ElapsedTicks;
            try
            {
                if (Elapsed < 0)
                    return string.Empty;

                // For example, 5,000 messages over 2.5 s give "2,000 messages/s".
                var elapsedSec = (ticks - Elapsed) / (double)Stopwatch.Frequency;
                string result = $"{Counter / elapsedSec:N0} messages/s";
                // Counter is reset only when a rate was produced, so the first call lets it keep
                // counting.
                Counter = 0;
                return result;
            }
            finally 
            {
                Elapsed = ticks;
            }
        }
    }
}
