/*
 * Runs the report dialog for one crash or feedback zip. The constructor reads the archive's
 * central directory into FileEntry objects and lists them with check boxes, and each check box
 * writes back to its entry's IncludeInDumpFile. Send and Save As both copy the zip to a fresh temp
 * folder, strip unchecked entries from the copy and add an AdditionalData.txt built from the form
 * fields. Save As then moves the copy to the chosen path, while Send uploads it on a thread pool
 * thread and reports through the shared mUploadResult field. Success exits the application,
 * failure restores the controls, and closing the form stores the restart choice and may restart
 * the executable.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using QFAgent.Controls;
using QFAgent.Helpers;
using QFAgent.Helpers.FileEntries;
using QFAgent.Helpers.Upload;

namespace QFAgent
{
    internal class QfAgent : Form
    {
        /// <summary>
        /// Name of the entry that RebuildZipFile replaces on every rebuild. It is compared with
        /// FileName by exact, case-sensitive string equality.
        /// </summary>
        const string ADDITIONAL_DATA_FILE = "AdditionalData.txt";
        /// <summary>
        /// Holds every archive entry, including directory entries. List items reference these same
        /// objects through Tag.
        /// </summary>
        readonly List<FileEntry> mZipFiles = new List<FileEntry>();
        /// <summary>
        /// Path of the archive given on the command line. Files added through Add file are written
        /// into this archive itself, while rebuilds only change copies of it.
        /// </summary>
        private readonly string mDumpFile;
        /// <summary>
        /// Written by the UI thread and by the upload worker. It is read by the callback and by
        /// ShowErrorAndResetGui to build the error text.
        /// </summary>
        private UploadResult mUploadResult;
        /// <summary>
        /// File name, relative to this assembly's folder, that OnFormClosing starts when a restart
        /// is chosen.
        /// </summary>
        private readonly string mExecutableToRestart;
        /// <summary>
        /// Appended to the upload URL as the id query value.
        /// </summary>
        private readonly string mSoftwareId;
        /// <summary>
        /// Set once in the constructor from the dump file name.
        /// </summary>
        private bool mIsFeedback;

        /// <summary>
        /// Both overrides only forward to the base class. Sealing them means the Font and Text
        /// assignments in the constructor reach no further override.
        /// </summary>
        [AmbientValue(null)]
        [Localizable(true)]
        public override sealed Font Font
        {
            get { return base.Font; }
            set { base.Font = value; }
        }

        public override sealed string Text
        {
            get { return base.Text; }
            set { base.Text = value; }
        }

        private bool AllContentsAreChcecked()
        {
            // All returns true for an empty list, so an empty list reads as fully checked.
            return lstCrashReportContent.Items.Cast<ListViewItem>().All(i => i.Checked);
        }

        /// <summary>
        /// Reads the inclusion state from the entries behind the list items, not from the check
        /// boxes. Items whose Tag is not a FileEntry are skipped, and directory entries never
        /// appear because they are never listed.
        /// </summary>
        private IEnumerable<FileEntry> GetExcludedFiles()
        {
            return lstCrashReportContent.Items.Cast<ListViewItem>().Where(i =>
            {
                FileEntry entry = i.Tag as FileEntry;
                return entry != null && !entry.IncludeInDumpFile;
            }).Select(i => (FileEntry)i.Tag);
        }

        private IEnumerable<FileEntry> GetExcludedEssentialFiles()
        {
            // The name is lowercased before matching, so strRgxCrashFile must be written in
            // lowercase. The same pattern marks these files in bold in AddFileToListView.
            return GetExcludedFiles().Where(i => Regex.IsMatch(i.FileName.ToLower(), Properties.Resources.strRgxCrashFile));
        }

        private void lstCrashReportContent_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            // The entry is updated first, so GetExcludedFiles and RebuildZipFile see the new
            // state. The button text refreshed next reads the check boxes themselves.
            if (e.Item.Tag is FileEntry)
            {
                ((FileEntry)e.Item.Tag).IncludeInDumpFile = e.Item.Checked;
            }
            UpdateUIAfterItemChecked();
        }

        private void UpdateUIAfterItemChecked()
        {
            SelectAllButton.Text = AllContentsAreChcecked() ? Properties.Resources.strDeselectAll : Properties.Resources.strSelectAll;
        }

        private void btnProxy_Click(object sender, EventArgs e)
        {
            // Settings are changed and saved only when the dialog returns OK.
            using (FrmProxySettings dlg = new FrmProxySettings(new ProxyInformation(Properties.Settings.Default.UseManualProxy, Properties.Settings.Default.ProxyServer, Properties.Settings.Default.ProxyPort, Properties.Settings.Default.ProxyUser, Properties.Settings.Default.ProxyPass)))
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    Properties.Settings.Default.UseManualProxy = dlg.ProxyInformation.UseManualProxy;
                    Properties.Settings.Default.ProxyServer = dlg.ProxyInformation.ServerAddress;
                    Properties.Settings.Default.ProxyPort = dlg.ProxyInformation.Port;
                    Properties.Settings.Default.ProxyUser = dlg.ProxyInformation.UserName;
                    Properties.Settings.Default.ProxyPass = dlg.ProxyInformation.Password;
                    // Persists the proxy settings at once, whether or not a report is sent
                    // afterwards.
                    Properties.Settings.Default.Save();
                }
            }
        }

        /// <summary>
        /// Passing true enables the inputs and shows the list buttons; passing false disables the
        /// inputs and hides those buttons.
        /// </summary>
        private void ModifyControlStateForUploading(bool enableControls)
        {
            GetInputControls()
                .ForEach(c => c.Enabled = enableControls);
            // The list buttons are in both lists, so during an upload they are disabled and also
            // hidden.
            GetFileListButtons()
                .ForEach(c => c.Visible = enableControls);

            IEnumerable<Control> GetInputControls()
            {
                yield return btnSend;
                yield return btnProxy;
                yield return btnCancel;
                yield return SelectAllButton;
                yield return btnAddFileToReport;
                yield return cbRestart;
                yield return txtName;
                yield return txtEmail;
                yield return txtCompany;
                yield return txtLastActions;
                yield return lblName;
                yield return lblEmail;
                yield return lblCompany;
                yield return lblLastDoing;
                yield return lstCrashReportContent;
                yield return label1;
            }

            IEnumerable<Control> GetFileListButtons()
            {
                yield return btnAddFileToReport;
                yield return SelectAllButton;
            }
        }

        #region Manage Moving of Dump File

        /// <summary>
        /// Save As path. It runs the same checks and rebuild as Send, but the rebuilt copy is moved
        /// to a file the user picks instead of being uploaded.
        /// </summary>
        private void MnuSendSaveSaveClick(object sender, EventArgs e)
        {
            // Stops here when a required file is unchecked or the user declines to continue with
            // empty fields.
            if (WarnAboutMissingInfo())
            {
                return;
            }

            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.CheckPathExists = true;
                // Suggests the original archive name. RestoreDirectory makes the dialog put the
                // current directory back after it closes.
                dlg.FileName = Path.GetFileName(mDumpFile);
                dlg.RestoreDirectory = true;
                dlg.Filter = Properties.Resources.strDumpFileFilter;
                // FilterIndex is one-based, so this selects the first filter defined in
                // strDumpFileFilter.
                dlg.FilterIndex = 1;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    // Controls are disabled before the rebuild. On success the application exits,
                    // so they are re-enabled only through MoveFileAndExit's Cancel path.
                    ModifyControlStateForUploading(false);
                    try
                    {
                        Cursor.Current = Cursors.WaitCursor;

                        // Rebuilding works on a copy, so the archive at mDumpFile keeps its
                        // excluded entries and the old additional data.
                        string tmpFileName = MakeADumpFileCopy();
                        RebuildZipFile(tmpFileName);
                        MoveFileAndExit(tmpFileName, dlg.FileName);
                    }
                    finally
                    {
                        Cursor.Current = Cursors.Default;
                    }
                }
            }
        }

        private string MakeADumpFileCopy()
        {
            // We copy the file to a temporary location to avoid any potential problems with exclusive file locking.
            string tmpFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), Path.GetFileName(mDumpFile));
            // Each copy gets its own folder named by a new GUID. This keeps the original file name
            // for the save dialog and the upload, and File.Copy never finds an existing target.
            Directory.CreateDirectory(Path.GetDirectoryName(tmpFile));
            File.Copy(this.mDumpFile, tmpFile);
            return tmpFile;
        }

        private void MoveFileAndExit(string sourceFile, string destinationFile)
        {
            try
            {
                // File.Move throws when the destination exists, so an existing file is deleted
                // first.
                if (File.Exists(destinationFile))
                {
                    File.Delete(destinationFile);
                }
                File.Move(sourceFile, destinationFile);
            }
            catch (Exception ex)
            {
                // Retry calls this method again with no limit. The user ends the loop with Cancel,
                // which re-enables the controls.
                if (MessageBox.Show(this, string.Format(Properties.Resources.strUnableToMoveFile, Environment.NewLine, ex.Message), Application.ProductName, MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) == DialogResult.Retry)
                {
                    MoveFileAndExit(sourceFile, destinationFile);
                }
                else
                {
                    ModifyControlStateForUploading(true);
                    SetFocus();
                }

                return;
            }
            // The application exits only after the move has succeeded.
            Application.Exit();
        }

        #endregion

        #region Manage GUID creation, rebuilding of dump file with this new guid, uploading of file or save as

        /// <summary>
        /// Both the Send button and the Send item of its drop-down menu are wired to this handler.
        /// </summary>
        private void btnSend_Click(object sender, System.EventArgs e)
        {
            RebuildAndSendZipFile();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Returns true when the send or save should stop.
        /// </summary>
        private bool WarnAboutMissingInfo()
        {
            // Only the first matching file name appears in the messages.
            string excludedFilesName = GetExcludedFiles().FirstOrDefault()?.FileName;
            string excludedEssentialFilesName = GetExcludedEssentialFiles().FirstOrDefault()?.FileName;

            bool abortSending = false;

            // A missing essential file blocks the action and offers no way to continue. The
            // optional-info question is then not asked.
            if (excludedEssentialFilesName != null)
            {
                // The {0} placeholder of the resource receives the first excluded essential file
                // name.
                string strMessage = string.Format(Properties.Resources.strIsRequiredForProcessingThisFeedbackPleaseSelectThisFileForSharing, excludedEssentialFilesName);
                MessageBox.Show(this, strMessage, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                abortSending = true;
            }

            // The e-mail field is not part of this check.
            if (!abortSending && (excludedFilesName != null || string.IsNullOrEmpty(txtName.Text) || string.IsNullOrEmpty(txtCompany.Text) || string.IsNullOrEmpty(txtLastActions.Text)))
            {
                // Three resource strings are joined with single spaces into one question.
                string strMessage = Properties.Resources.strSomeDiagnosticFilesRemainUnselectedOrOptionalFieldsEmpty + " " +
                                    Properties.Resources.strTheseMayHelpUsFixTheProblemMoreQuickly + " " +
                                    Properties.Resources.strAreYouSureYouWantToContinue;
                // Any answer other than Yes aborts the action.
                abortSending = (MessageBox.Show(this, strMessage, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes);
            }

            return abortSending;
        }

        /// <summary>
        /// Validates the input, rebuilds a temp copy, then starts the upload in the background. The
        /// UI thread returns at once while the marquee bar is shown.
        /// </summary>
        private void RebuildAndSendZipFile()
        {
            // SetFocus moves to the first empty optional field so the user can fill it in.
            if (WarnAboutMissingInfo())
            {
                SetFocus();
                return;
            }

            // The wait cursor is reset in ShowErrorAndResetGui; on success the application exits
            // with it still set.
            Cursor = Cursors.WaitCursor;

            // UploadResult is a struct held in a field. The worker writes through the form
            // instance, so the callback reads the values the worker set. The reset puts every
            // attempt in the failed state until an upload reports success.
            mUploadResult.Success = false;
            mUploadResult.Message = string.Empty;

            // A new copy is made for each attempt, so a retry after a failed upload starts again
            // from the unmodified original archive.
            string tmpFileName = MakeADumpFileCopy();
            RebuildZipFile(tmpFileName);
            // RebuildZipFile reports a failure only by setting Message. A non-empty message here
            // therefore means the copy could not be rebuilt, and nothing is uploaded.
            if (!string.IsNullOrEmpty(mUploadResult.Message))
            {
                ShowErrorAndResetGui();
                return;
            }

            // Controls are disabled only after a successful rebuild. On a rebuild failure they
            // were never disabled, and ShowErrorAndResetGui simply enables them again.
            ModifyControlStateForUploading(false);
            pBarUploading.Visible = true;

            // The delegate captures the temp file path, so the callback does not need it.
            Action sendZipFile = SendZipFileWorker(tmpFileName);
            AsyncCallback callback = SendZipFileCallback;
            AsyncOperation async = AsyncOperationManager.CreateOperation(null);
            // The worker runs on a thread pool thread. The async operation is passed only as the
            // state object.
            sendZipFile.BeginInvoke(callback, async);
        }

        private delegate void RebuildAndSendZipFileDelegate();

        /// <summary>
        /// Edits the given archive in place. It removes unchecked entries and the old
        /// AdditionalData.txt, then adds a new AdditionalData.txt from the form fields. Any
        /// exception becomes the mUploadResult message that callers check.
        /// </summary>
        private void RebuildZipFile(string dump)
        {
            // These values only change the in-memory settings. They are written to disk by the
            // Save call in OnFormClosing.
            Properties.Settings.Default.UserName    = txtName.Text.Trim();
            Properties.Settings.Default.UserEmail   = txtEmail.Text.Trim();
            Properties.Settings.Default.UserCompany = txtCompany.Text.Trim();

            try
            {
                // Opened for reading and writing because entries are removed and added in the same
                // session.
                ZipStorer zip = ZipStorer.Open(dump, FileAccess.ReadWrite);
                List<ZipStorer.ZipFileEntry> entries = new List<ZipStorer.ZipFileEntry>();
                // The copy was made from the original archive, so it holds the entries listed in
                // mZipFiles.
                foreach (FileEntry fe in mZipFiles)
                {
                    // The existing AdditionalData.txt entry is removed along with the excluded
                    // files, so the freshly written one below replaces it instead of adding a
                    // second entry with the same name.
                    if (!fe.IncludeInDumpFile || Equals(fe.FileName, ADDITIONAL_DATA_FILE))
                    {
                        // ZipfileData is the entry as read from the original archive, or as
                        // returned by AddFile for files the user added.
                        entries.Add(fe.ZipfileData);
                    }
                }
                // RemoveEntries takes the archive by ref, so it may hand back a different
                // ZipStorer instance. The AddStream and Close calls below must use the updated zip
                // variable.
                ZipStorer.RemoveEntries(ref zip, entries);

                // Placeholders {0} to {3} are filled with name, e-mail, company and description.
                // The untrimmed text is used here, while the settings receive trimmed values.
                string dataFile = string.Format(Properties.Resources.strAdditionalDataTemplate, txtName.Text, txtEmail.Text, txtCompany.Text, txtLastActions.Text);
                // If the template formats to an empty string, the rebuilt archive has no
                // AdditionalData.txt.
                if (!string.IsNullOrEmpty(dataFile))
                {
                    // Encoding.UTF8.GetBytes writes no byte order mark, so the entry holds just
                    // the encoded text.
                    using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(dataFile)))
                    {
                        // Compressed with Deflate and stamped with the current local time.
                        zip.AddStream(ZipStorer.Compression.Deflate, ADDITIONAL_DATA_FILE, stream, DateTime.Now, string.Empty);
                    }
                }
                // Close finishes the archive so the copy can then be moved or uploaded.
                zip.Close();
            }
            catch
            {
                mUploadResult.Success = false;
                mUploadResult.Message = Properties.Resources.strUnableToCreateDumpFile;
            }
        }

        /// <summary>
        /// Returns the upload work as a delegate so it can run off the UI thread. Its result is
        /// reported only through mUploadResult.
        /// </summary>
        private Action SendZipFileWorker(string fileToSend)
        {
            // Runs on a thread pool thread and does not touch any control. It only writes
            // mUploadResult.
            return () =>
                    {
                        UploadFile[] files = {new UploadFile(fileToSend)};
                        try
                        {
                            // The URL is strUploadUrl with "?id=" and mSoftwareId appended. Only a
                            // response of exactly "OK" counts as success; any other response is
                            // reported with the timeout message.
                            if (HttpUploadHelper.Upload(string.Format("{0}?id={1}", Properties.Resources.strUploadUrl, mSoftwareId), files, new NameValueCollection()) != "OK")
                            {
                                mUploadResult.Success = false;
                                mUploadResult.Message = Properties.Resources.strTimeoutOccured;
                                return;
                            }
                            // Message stays empty on success, as it was reset before the rebuild.
                            mUploadResult.Success = true;
                        }
                        catch (WebException)
                        {
                            // A WebException, for example a failed connection or a timeout, is
                            // shown with the timeout message. Other exceptions show their own
                            // message.
                            mUploadResult.Success = false;
                            mUploadResult.Message = Properties.Resources.strTimeoutOccured;
                        }
                        catch (Exception ex)
                        {
                            mUploadResult.Success = false;
                            mUploadResult.Message = ex.Message;
                        }
                    };
        }

        /// <summary>
        /// Invoked after the worker lambda has returned, so mUploadResult already holds the outcome
        /// of this attempt.
        /// </summary>
        private void SendZipFileCallback(IAsyncResult result)
        {
            if (mUploadResult.Success)
            {
                Application.Exit();
                return;
            }
            // This callback runs on the thread pool thread that ran the worker, so any control
            // access has to be marshalled back to the UI thread through the form's BeginInvoke.
            BeginInvoke(new MethodInvoker(ShowErrorAndResetGui));
        }

        /// <summary>
        /// Runs on the UI thread, either directly after a failed rebuild or through BeginInvoke
        /// after a failed upload. In strUnableToSend, {0} receives a line break and {1} the stored
        /// message.
        /// </summary>
        private void ShowErrorAndResetGui()
        {
            Cursor = Cursors.Default;
            pBarUploading.Visible = false;
            MessageBox.Show(this, string.Format(Properties.Resources.strUnableToSend, Environment.NewLine, mUploadResult.Message), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            // Re-enables the inputs and shows the list buttons again, so the user can change the
            // selection and retry.
            ModifyControlStateForUploading(true);
            SetFocus();
        }

        private void SetFocus()
        {
            // Focuses the first empty field among name, company and description. When all three
            // are filled, focus stays where it is.
            if (!string.IsNullOrEmpty(txtName.Text))
            {
                if (!string.IsNullOrEmpty(txtCompany.Text))
                {
                    if (string.IsNullOrEmpty(txtLastActions.Text))
                    {
                        txtLastActions.Focus();
                    }
                }
                else
                {
                    txtCompany.Focus();
                }
            }
            else
            {
                txtName.Focus();
            }
        }

        #endregion

        #region Analyse DumpFile

        /// <summary>
        /// Builds one FileEntry per central directory entry, typed by its extension. Exceptions
        /// propagate to the constructor.
        /// </summary>
        private void AnalyseDumpFile()
        {
            // The wait cursor is reset in the finally block, so it is cleared even when reading
            // the archive throws.
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // Opened read-only. Text entries extract their content inside this using block,
                // because InitializeByZipData needs the open zip.
                using (ZipStorer zip = ZipStorer.Open(mDumpFile, FileAccess.Read))
                {
                    // Clearing first makes a second call replace the list instead of appending to
                    // it.
                    mZipFiles.Clear();
                    List<ZipStorer.ZipFileEntry> dir = zip.ReadCentralDir();
                    foreach (ZipStorer.ZipFileEntry ze in dir)
                    {
                        // A directory entry, whose name ends with "/", has an empty extension and
                        // becomes a binary entry. The constructor later leaves it out of the list
                        // view.
                        string ext = Path.GetExtension(ze.FilenameInZip);
                        FileEntry file = FileEntry.CreateInstanceByFileType(ext);
                        file.InitializeByZipData(ze, zip);
                        // The order in mZipFiles follows the central directory, and the list view
                        // is filled in this same order.
                        mZipFiles.Add(file);
                    }
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        #endregion

        #region Handle adding and selecting of files

        private void btnAddFileToReport_Click(object sender, EventArgs e)
        {
            // The open dialog can change the process's current directory, so it is restored in the
            // finally block.
            string lastWorkingDirectory = Environment.CurrentDirectory;
            try
            {
                using (OpenFileDialog dlgOpen = new OpenFileDialog())
                {
                    dlgOpen.Title = Properties.Resources.strAddAdditionalFile;
                    // Falls back to the Documents folder when the stored path is empty or no
                    // longer exists.
                    dlgOpen.InitialDirectory = !string.IsNullOrEmpty(Properties.Settings.Default.LastOpenFilePath) && Directory.Exists(Properties.Settings.Default.LastOpenFilePath)
                            ? Properties.Settings.Default.LastOpenFilePath
                            : Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    if (dlgOpen.ShowDialog(this) == DialogResult.OK)
                    {
                        // The folder is remembered and saved at once, even if adding the file to
                        // the archive then fails.
                        Properties.Settings.Default.LastOpenFilePath = Path.GetDirectoryName(dlgOpen.FileName);
                        Properties.Settings.Default.Save();
                        // Any failure while adding is ignored, and no message is shown to the
                        // user.
                        try
                        {
                            Cursor.Current = Cursors.WaitCursor;

                            string fileName = Path.GetFileName(dlgOpen.FileName);

                            // The added file goes into the original archive at mDumpFile, not into
                            // a copy. Every later copy contains it unless it is unchecked, in
                            // which case RebuildZipFile removes it from that copy.
                            using (ZipStorer zip = ZipStorer.Open(mDumpFile, FileAccess.ReadWrite))
                            {
                               // The file is stored under its bare name, so two added files with
                               // the same name from different folders get the same entry name.
                               ZipStorer.ZipFileEntry entry =  zip.AddFile(ZipStorer.Compression.Deflate, dlgOpen.FileName, fileName, string.Empty);
                                string ext = Path.GetExtension(fileName);
                                FileEntry dumpEntry = FileEntry.CreateInstanceByFileType(ext);
                                // Initialised while the zip is still open, because a text entry
                                // extracts its content from it.
                                dumpEntry.InitializeByZipData(entry, zip);
                                // Added files always start as included.
                                dumpEntry.IncludeInDumpFile = true;
                                mZipFiles.Add(dumpEntry);
                                AddFileToListView(dumpEntry);
                            }
                        }
                        catch
                        {
                        }
                        finally
                        {
                            Cursor.Current = Cursors.Default;
                        }
                    }
                }
            }
            finally
            {
                Environment.CurrentDirectory = lastWorkingDirectory;
            }
        }

        /// <summary>
        /// The preview receives the whole mZipFiles list, including directory entries that the list
        /// view omits. It starts on the focused item, and on null when no item is focused.
        /// </summary>
        private void lstCrashReportContent_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            ListViewItem focusedItem = lstCrashReportContent.FocusedItem;
            using (FrmReportContent frm = new FrmReportContent(this.mZipFiles))
            {
                frm.SelectFileEntry(focusedItem?.Tag as FileEntry);
                // The dialog is modal, so the resync loop below runs only after the preview
                // closes.
                frm.ShowDialog(this);
            }

            // The preview dialog works on the same FileEntry objects as the list, so it can change
            // IncludeInDumpFile. Detaching the handler lets the checkboxes be resynced without
            // each assignment writing back and refreshing the button.
            lstCrashReportContent.ItemChecked -= lstCrashReportContent_ItemChecked;
            try
            {
                foreach (ListViewItem item in lstCrashReportContent.Items.Cast<ListViewItem>())
                {
                    // The cast holds because AddFileToListView is the only place items are added,
                    // and it always sets Tag to a FileEntry.
                    item.Checked = ((FileEntry)item.Tag).IncludeInDumpFile;
                }
            }
            finally
            {
                lstCrashReportContent.ItemChecked += lstCrashReportContent_ItemChecked;
            }
        }

        private void SelectAllButton_Click(object sender, EventArgs e)
        {
            // When some items are unchecked, everything gets checked. Only a fully checked list is
            // cleared.
            bool checkOrUncheckItems = !AllContentsAreChcecked();            

            lstCrashReportContent.ItemChecked -= lstCrashReportContent_ItemChecked;
            try
            {
                foreach (ListViewItem item in lstCrashReportContent.Items.Cast<ListViewItem>())
                {
                    item.Checked = checkOrUncheckItems;
                    // An item whose Tag is not a FileEntry only has its check box changed.
                    FileEntry fe = item.Tag as FileEntry;
                    if (fe != null)
                    {
                        fe.IncludeInDumpFile = checkOrUncheckItems;
                    }
                }
            }
            finally
            {
                // Runs while the handler is still detached, so the button text is refreshed once
                // here for the whole batch.
                UpdateUIAfterItemChecked();
                lstCrashReportContent.ItemChecked += lstCrashReportContent_ItemChecked;
            }

        }



        #endregion

        /// <summary>
        /// Does the whole setup before the form is shown: texts and colours for the mode, the
        /// stored user fields, then reading the archive and filling the list. When the archive
        /// cannot be read, the form is not created.
        /// </summary>
        public QfAgent(string dumpFile, string applicationName, string applicationExecutable, string applicationId)
        {
            InitializeComponent();
            Font = SystemFonts.MessageBoxFont;
            // The id and the executable name are kept for the upload URL and for the restart.
            mSoftwareId = applicationId;
            mExecutableToRestart = applicationExecutable;
            mDumpFile = dumpFile;
            // The check is case-sensitive. Feedback mode hides the restart option and also skips
            // the restart in OnFormClosing.
            mIsFeedback = Path.GetFileName(mDumpFile).Contains("Feedback");
            Icon = mIsFeedback ? Properties.Resources.tn_feedb : Properties.Resources.tn_crash;

            // The {0} placeholder of each title and header resource receives applicationName.
            Text = string.Format(Properties.Resources.strApplicationTitle, applicationName);
            if (mIsFeedback)
            {
                pnlHeader.BackColor = Color.SteelBlue;
                lblHeadline.ForeColor = Color.White;
                lblHeaderDescription.ForeColor = Color.White;
                lblHeadline.Text = string.Format(Properties.Resources.strHeaderFeedbackTitle, applicationName);
                lblHeaderDescription.Text = string.Format(Properties.Resources.strHeaderFeedbackDesc, applicationName);
            }
            else
            {
                pnlHeader.BackColor = Color.DarkRed;
                lblHeadline.ForeColor = Color.White;
                lblHeaderDescription.ForeColor = Color.White;
                lblHeadline.Text = string.Format(Properties.Resources.strHeaderDumpTitle, applicationName);
                lblHeaderDescription.Text = string.Format(Properties.Resources.strHeaderDumpDesc, applicationName);
            }

            // Restart is never offered for feedback reports.
            cbRestart.Visible = cbRestart.Enabled = !mIsFeedback;
            cbRestart.Text = string.Format(Properties.Resources.strRestartApplication, applicationName);
            // The stored choice overrides the designer default of checked. In feedback mode the
            // value is still loaded, although the box is hidden.
            cbRestart.Checked = Properties.Settings.Default.RestartApp;
            // Only name, e-mail and company are restored. The description always starts empty.
            txtName.Text = Properties.Settings.Default.UserName;
            txtEmail.Text = Properties.Settings.Default.UserEmail;
            txtCompany.Text = Properties.Settings.Default.UserCompany;

            // The instruction text differs by mode, and its {0} again receives applicationName.
            lblInstructions.Text = string.Format(mIsFeedback ? Properties.Resources.strMainViewFeedbackDesc : Properties.Resources.strMainViewDumpDesc, applicationName);

            AnalyseDumpFile();
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                Font = SystemFonts.MessageBoxFont;
                foreach (FileEntry dumpfile in mZipFiles)
                {
                    // ignore directory entries
                    if (!dumpfile.FileName.EndsWith("/"))
                    {
                        AddFileToListView(dumpfile);
                    }
                }
                // The guard is needed because an archive with no file entries leaves the list
                // empty.
                if (lstCrashReportContent.Items.Count > 0)
                {
                    lstCrashReportContent.Items[0].Selected = true;
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void AddFileToListView(FileEntry dumpfile)
        {
            ListViewItem item = new ListViewItem(dumpfile.FileName);
            item.SubItems.Add(dumpfile.FileType);
            // The check box starts from IncludeInDumpFile, so an entry excluded earlier is listed
            // unchecked.
            item.Checked = dumpfile.IncludeInDumpFile;
            item.Tag = dumpfile;
            if (Regex.IsMatch(dumpfile.FileName.ToLower(), Properties.Resources.strRgxCrashFile))
            {
                // Each bold item gets its own Font object, derived from the item's current font.
                item.Font = new Font(item.Font, FontStyle.Bold);
            }
            lstCrashReportContent.Items.Add(item);
        }

        #region Load and Close

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The handler is attached only after the constructor has filled the list. The Checked
            // assignments in AddFileToListView therefore do not fire it during startup.
            lstCrashReportContent.ItemChecked += lstCrashReportContent_ItemChecked;
            // Runs at load, so the first empty field has focus when the form appears.
            SetFocus();
        }

        /// <summary>
        /// Application.Exit also raises FormClosing. Because of that, the restart below runs after
        /// a successful send or save as well as after Cancel.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            // The choice is remembered for the next report, even when the form closes after a
            // failed send.
            Properties.Settings.Default.RestartApp = cbRestart.Checked;
            Properties.Settings.Default.Save();
            if (cbRestart.Checked && !mIsFeedback)
            {
                try
                {
                    // The executable is resolved next to this assembly rather than against the
                    // current directory. When it is missing, no restart happens and nothing is
                    // shown.
                    string fileToRun = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), mExecutableToRestart);
                    if (!File.Exists(fileToRun))
                    {
                        return;
                    }
                    // With UseShellExecute the file is started through the Windows shell, as a
                    // double-click would start it.
                    ProcessStartInfo psi = new ProcessStartInfo(fileToRun)
                                            {
                                                UseShellExecute = true
                                            };
                    Process.Start(psi);
                }
                catch
                {
                }
            }
        }

        #endregion

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblInstructions;
        private System.Windows.Forms.CheckBox cbRestart;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.TextBox txtLastActions;
        private System.Windows.Forms.TextBox txtCompany;
        private System.Windows.Forms.ProgressBar pBarUploading;
        private System.Windows.Forms.Button btnCancel;
        /// <summary>
        /// A SplitButton whose drop-down is mnuSendSave, which offers Send and Save As.
        /// </summary>
        private QFAgent.Controls.SplitButton btnSend;
        private System.Windows.Forms.Button btnProxy;
        private System.Windows.Forms.Button btnAddFileToReport;
        private System.Windows.Forms.Label lblClickSendComment;
        private QFAgent.Controls.SplitterCtrl splitterCtrl1;
        private System.Windows.Forms.GroupBox groupBox;
        private System.Windows.Forms.Label lblHeaderDescription;
        private System.Windows.Forms.Label lblHeadline;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Label lblLastDoing;
        private System.Windows.Forms.Label lblCompany;
        private System.Windows.Forms.Panel pnlHeader;
        private System.Windows.Forms.ContextMenu mnuSendSave;
        private System.Windows.Forms.MenuItem mnuSendSaveSend;
        private System.Windows.Forms.MenuItem mnuSendSaveSave;
        private System.Windows.Forms.TextBox txtEmail;
        private System.Windows.Forms.Label lblEmail;
        private System.Windows.Forms.ColumnHeader clmnName;
        private System.Windows.Forms.ColumnHeader clmnType;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button SelectAllButton;
        /// <summary>
        /// Its double-click opens the preview in lstCrashReportContent_MouseDoubleClick without
        /// toggling the item's inclusion.
        /// </summary>
        private NoDoubleClickItemCheckChangeListView lstCrashReportContent;
        private System.Windows.Forms.SplitContainer splitContainer1;

        /// <summary>
        /// Disposes the designer's component container when it exists. Child controls are disposed
        /// by base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls. Through AcceptButton and CancelButton, Enter triggers Send and
        /// Escape triggers Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QfAgent));
            this.lblName = new System.Windows.Forms.Label();
            this.lblLastDoing = new System.Windows.Forms.Label();
            this.lblCompany = new System.Windows.Forms.Label();
            this.lblClickSendComment = new System.Windows.Forms.Label();
            this.cbRestart = new System.Windows.Forms.CheckBox();
            this.lblInstructions = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.txtLastActions = new System.Windows.Forms.TextBox();
            this.txtCompany = new System.Windows.Forms.TextBox();
            this.pBarUploading = new System.Windows.Forms.ProgressBar();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSend = new QFAgent.Controls.SplitButton();
            this.mnuSendSave = new System.Windows.Forms.ContextMenu();
            this.mnuSendSaveSend = new System.Windows.Forms.MenuItem();
            this.mnuSendSaveSave = new System.Windows.Forms.MenuItem();
            this.btnProxy = new System.Windows.Forms.Button();
            this.btnAddFileToReport = new System.Windows.Forms.Button();
            this.groupBox = new System.Windows.Forms.GroupBox();
            this.pnlHeader = new System.Windows.Forms.Panel();
            this.lblHeadline = new System.Windows.Forms.Label();
            this.lblHeaderDescription = new System.Windows.Forms.Label();
            this.splitterCtrl1 = new QFAgent.Controls.SplitterCtrl();
            this.txtEmail = new System.Windows.Forms.TextBox();
            this.lblEmail = new System.Windows.Forms.Label();
            this.lstCrashReportContent = new NoDoubleClickItemCheckChangeListView();
            this.clmnName = new System.Windows.Forms.ColumnHeader();
            this.clmnType = new System.Windows.Forms.ColumnHeader();
            this.label1 = new System.Windows.Forms.Label();
            this.SelectAllButton = new System.Windows.Forms.Button();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.groupBox.SuspendLayout();
            this.pnlHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(-3, 0);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(107, 13);
            this.lblName.TabIndex = 2;
            this.lblName.Text = "Your &name (optional):";
            // 
            // lblLastDoing
            // 
            this.lblLastDoing.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLastDoing.Location = new System.Drawing.Point(-3, 144);
            this.lblLastDoing.Name = "lblLastDoing";
            this.lblLastDoing.Size = new System.Drawing.Size(243, 29);
            this.lblLastDoing.TabIndex = 8;
            this.lblLastDoing.Text = "Please &describe what you were doing when the error occured (optional):";
            // 
            // lblCompany
            // 
            this.lblCompany.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCompany.AutoSize = true;
            this.lblCompany.Location = new System.Drawing.Point(-3, 96);
            this.lblCompany.Name = "lblCompany";
            this.lblCompany.Size = new System.Drawing.Size(124, 13);
            this.lblCompany.TabIndex = 6;
            this.lblCompany.Text = "Your &company (optional):";
            // 
            // lblClickSendComment
            // 
            this.lblClickSendComment.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblClickSendComment.AutoEllipsis = true;
            this.lblClickSendComment.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.lblClickSendComment.Location = new System.Drawing.Point(12, 494);
            this.lblClickSendComment.Name = "lblClickSendComment";
            this.lblClickSendComment.Size = new System.Drawing.Size(550, 57);
            this.lblClickSendComment.TabIndex = 13;
            this.lblClickSendComment.Text = "If you feel that any of the application data collected contains information that you do not wish to send, then deselect those report contents or feel free not to send the report by clicking Cancel. \r\n\r\nBy sending this report you agree that some personal data may be sent to our servers.";
            // 
            // cbRestart
            // 
            this.cbRestart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cbRestart.AutoSize = true;
            this.cbRestart.Checked = true;
            this.cbRestart.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbRestart.Location = new System.Drawing.Point(156, 568);
            this.cbRestart.Name = "cbRestart";
            this.cbRestart.Size = new System.Drawing.Size(139, 17);
            this.cbRestart.TabIndex = 16;
            this.cbRestart.Text = "&Restart [APPLICATION]";
            this.cbRestart.UseVisualStyleBackColor = true;
            // 
            // lblInstructions
            // 
            this.lblInstructions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblInstructions.Location = new System.Drawing.Point(9, 72);
            this.lblInstructions.Name = "lblInstructions";
            this.lblInstructions.Size = new System.Drawing.Size(553, 128);
            this.lblInstructions.TabIndex = 1;
            this.lblInstructions.Text = "MAIN INSTRUCTIONS";
            // 
            // txtName
            // 
            this.txtName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtName.Location = new System.Drawing.Point(0, 16);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(240, 20);
            this.txtName.TabIndex = 3;
            // 
            // txtLastActions
            // 
            this.txtLastActions.AcceptsReturn = true;
            this.txtLastActions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtLastActions.Location = new System.Drawing.Point(0, 176);
            this.txtLastActions.Multiline = true;
            this.txtLastActions.Name = "txtLastActions";
            this.txtLastActions.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtLastActions.Size = new System.Drawing.Size(240, 105);
            this.txtLastActions.TabIndex = 9;
            // 
            // txtCompany
            // 
            this.txtCompany.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCompany.Location = new System.Drawing.Point(0, 112);
            this.txtCompany.Name = "txtCompany";
            this.txtCompany.Size = new System.Drawing.Size(240, 20);
            this.txtCompany.TabIndex = 7;
            // 
            // pBarUploading
            // 
            this.pBarUploading.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.pBarUploading.Location = new System.Drawing.Point(1, 258);
            this.pBarUploading.MarqueeAnimationSpeed = 50;
            this.pBarUploading.Name = "pBarUploading";
            this.pBarUploading.Size = new System.Drawing.Size(304, 23);
            this.pBarUploading.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.pBarUploading.TabIndex = 12;
            this.pBarUploading.Visible = false;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(487, 564);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 18;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnSend
            // 
            this.btnSend.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSend.AutoSize = true;
            this.btnSend.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnSend.Location = new System.Drawing.Point(406, 564);
            this.btnSend.Name = "btnSend";
            this.btnSend.Size = new System.Drawing.Size(75, 23);
            this.btnSend.SplitMenu = this.mnuSendSave;
            this.btnSend.TabIndex = 17;
            this.btnSend.Text = "&Send";
            this.btnSend.UseVisualStyleBackColor = true;
            this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
            // 
            // mnuSendSave
            // 
            this.mnuSendSave.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuSendSaveSend,
            this.mnuSendSaveSave});
            // 
            // mnuSendSaveSend
            // 
            this.mnuSendSaveSend.DefaultItem = true;
            this.mnuSendSaveSend.Index = 0;
            this.mnuSendSaveSend.Text = "Send";
            this.mnuSendSaveSend.Click += new System.EventHandler(this.btnSend_Click);
            // 
            // mnuSendSaveSave
            // 
            this.mnuSendSaveSave.Index = 1;
            this.mnuSendSaveSave.Text = "Save &As...";
            this.mnuSendSaveSave.Click += new System.EventHandler(this.MnuSendSaveSaveClick);
            // 
            // btnProxy
            // 
            this.btnProxy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnProxy.Location = new System.Drawing.Point(12, 564);
            this.btnProxy.Name = "btnProxy";
            this.btnProxy.Size = new System.Drawing.Size(138, 23);
            this.btnProxy.TabIndex = 15;
            this.btnProxy.Text = "&Proxy configuration...";
            this.btnProxy.UseVisualStyleBackColor = true;
            this.btnProxy.Click += new System.EventHandler(this.btnProxy_Click);
            // 
            // btnAddFileToReport
            // 
            this.btnAddFileToReport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnAddFileToReport.Location = new System.Drawing.Point(122, 258);
            this.btnAddFileToReport.Name = "btnAddFileToReport";
            this.btnAddFileToReport.Size = new System.Drawing.Size(114, 23);
            this.btnAddFileToReport.TabIndex = 13;
            this.btnAddFileToReport.Text = "&Add file...";
            this.btnAddFileToReport.UseVisualStyleBackColor = true;
            this.btnAddFileToReport.Click += new System.EventHandler(this.btnAddFileToReport_Click);
            // 
            // groupBox
            // 
            this.groupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox.BackColor = System.Drawing.SystemColors.Control;
            this.groupBox.Controls.Add(this.pnlHeader);
            this.groupBox.Location = new System.Drawing.Point(-10, -31);
            this.groupBox.Name = "groupBox";
            this.groupBox.Size = new System.Drawing.Size(594, 95);
            this.groupBox.TabIndex = 0;
            this.groupBox.TabStop = false;
            // 
            // pnlHeader
            // 
            this.pnlHeader.BackColor = System.Drawing.Color.DarkRed;
            this.pnlHeader.Controls.Add(this.lblHeadline);
            this.pnlHeader.Controls.Add(this.lblHeaderDescription);
            this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlHeader.Location = new System.Drawing.Point(3, 16);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new System.Drawing.Size(588, 76);
            this.pnlHeader.TabIndex = 0;
            // 
            // lblHeadline
            // 
            this.lblHeadline.AutoSize = true;
            this.lblHeadline.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHeadline.ForeColor = System.Drawing.Color.White;
            this.lblHeadline.Location = new System.Drawing.Point(16, 24);
            this.lblHeadline.Name = "lblHeadline";
            this.lblHeadline.Size = new System.Drawing.Size(77, 13);
            this.lblHeadline.TabIndex = 0;
            this.lblHeadline.Text = "MAIN TITLE";
            // 
            // lblHeaderDescription
            // 
            this.lblHeaderDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblHeaderDescription.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblHeaderDescription.ForeColor = System.Drawing.Color.White;
            this.lblHeaderDescription.Location = new System.Drawing.Point(30, 44);
            this.lblHeaderDescription.Name = "lblHeaderDescription";
            this.lblHeaderDescription.Size = new System.Drawing.Size(532, 26);
            this.lblHeaderDescription.TabIndex = 1;
            this.lblHeaderDescription.Text = "MAIN DESCRIPTION";
            // 
            // splitterCtrl1
            // 
            this.splitterCtrl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.splitterCtrl1.Location = new System.Drawing.Point(-10, 554);
            this.splitterCtrl1.MaximumSize = new System.Drawing.Size(0, 4);
            this.splitterCtrl1.MinimumSize = new System.Drawing.Size(0, 4);
            this.splitterCtrl1.Name = "splitterCtrl1";
            this.splitterCtrl1.Size = new System.Drawing.Size(594, 4);
            this.splitterCtrl1.TabIndex = 14;
            // 
            // txtEmail
            // 
            this.txtEmail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtEmail.Location = new System.Drawing.Point(0, 64);
            this.txtEmail.Name = "txtEmail";
            this.txtEmail.Size = new System.Drawing.Size(240, 20);
            this.txtEmail.TabIndex = 5;
            // 
            // lblEmail
            // 
            this.lblEmail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblEmail.AutoSize = true;
            this.lblEmail.Location = new System.Drawing.Point(-3, 48);
            this.lblEmail.Name = "lblEmail";
            this.lblEmail.Size = new System.Drawing.Size(148, 13);
            this.lblEmail.TabIndex = 4;
            this.lblEmail.Text = "Your &e-mail address (optional):";
            // 
            // lstCrashReportContent
            // 
            this.lstCrashReportContent.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lstCrashReportContent.CheckBoxes = true;
            this.lstCrashReportContent.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.clmnName,
            this.clmnType});
            this.lstCrashReportContent.FullRowSelect = true;
            this.lstCrashReportContent.HideSelection = false;
            this.lstCrashReportContent.Location = new System.Drawing.Point(2, 16);
            this.lstCrashReportContent.Name = "lstCrashReportContent";
            this.lstCrashReportContent.Size = new System.Drawing.Size(303, 236);
            this.lstCrashReportContent.TabIndex = 11;
            this.lstCrashReportContent.UseCompatibleStateImageBehavior = false;
            this.lstCrashReportContent.View = System.Windows.Forms.View.Details;
            this.lstCrashReportContent.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lstCrashReportContent_MouseDoubleClick);
            // 
            // clmnName
            // 
            this.clmnName.Text = "Name";
            this.clmnName.Width = 227;
            // 
            // clmnType
            // 
            this.clmnType.Text = "Type";
            this.clmnType.Width = 100;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(-1, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(207, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Report contents (double-click for preview):";
            // 
            // SelectAllButton
            // 
            this.SelectAllButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.SelectAllButton.Location = new System.Drawing.Point(2, 258);
            this.SelectAllButton.Name = "SelectAllButton";
            this.SelectAllButton.Size = new System.Drawing.Size(114, 23);
            this.SelectAllButton.TabIndex = 12;
            this.SelectAllButton.Text = "Se&lect all";
            this.SelectAllButton.UseVisualStyleBackColor = true;
            this.SelectAllButton.Click += new System.EventHandler(this.SelectAllButton_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.Location = new System.Drawing.Point(12, 210);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.lblName);
            this.splitContainer1.Panel1.Controls.Add(this.txtName);
            this.splitContainer1.Panel1.Controls.Add(this.lblLastDoing);
            this.splitContainer1.Panel1.Controls.Add(this.txtEmail);
            this.splitContainer1.Panel1.Controls.Add(this.txtLastActions);
            this.splitContainer1.Panel1.Controls.Add(this.lblEmail);
            this.splitContainer1.Panel1.Controls.Add(this.lblCompany);
            this.splitContainer1.Panel1.Controls.Add(this.txtCompany);
            this.splitContainer1.Panel1MinSize = 240;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.btnAddFileToReport);
            this.splitContainer1.Panel2.Controls.Add(this.label1);
            this.splitContainer1.Panel2.Controls.Add(this.SelectAllButton);
            this.splitContainer1.Panel2.Controls.Add(this.pBarUploading);
            this.splitContainer1.Panel2.Controls.Add(this.lstCrashReportContent);
            this.splitContainer1.Panel2MinSize = 280;
            this.splitContainer1.Size = new System.Drawing.Size(550, 281);
            this.splitContainer1.SplitterDistance = 241;
            this.splitContainer1.TabIndex = 20;
            // 
            // QfAgent
            // 
            this.AcceptButton = this.btnSend;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(574, 599);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.groupBox);
            this.Controls.Add(this.splitterCtrl1);
            this.Controls.Add(this.btnProxy);
            this.Controls.Add(this.btnSend);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.cbRestart);
            this.Controls.Add(this.lblClickSendComment);
            this.Controls.Add(this.lblInstructions);
            this.MinimumSize = new System.Drawing.Size(520, 638);
            this.Name = "QfAgent";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Quality feedback agent";
            this.groupBox.ResumeLayout(false);
            this.pnlHeader.ResumeLayout(false);
            this.pnlHeader.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Nested type: UploadResult

        /// <summary>
        /// Success false with an empty Message is the reset state. Every failure path in this class
        /// sets both fields.
        /// </summary>
        private struct UploadResult
        {
            public bool Success;
            public string Message;
        }

        #endregion
    }
}
