/*
 * Lists the files in the device's "cfg:" folder and lets the user upload, download or delete them
 * through toolbar buttons and a matching context menu on the list view. Each click handler first
 * gathers its input on the UI thread: dialogs, the selection and the overwrite questions.
 * StartAction then runs a lambda on a new Worker thread that calls SetActionStarted, the FTP step,
 * ListFiles and SetActionFinished in that order. CurrentFiles, ActionInProgress and Worker are
 * shared between the UI thread and the worker, and the worker reaches controls and message boxes
 * through Invoke. FormClosing aborts the worker, asking first while an action is in progress.
 * Shell icons are cached per extension until Dispose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinForm;
using Infragistics.Win.UltraWinListView;
using Infragistics.Win.UltraWinToolbars;

using NORREFEN.Helper.GUI;
using NORREFEN.Helper.GUI.Dialogs;

namespace NORREFEN.Data.PowerboxManagement.Ftp
{
    /// <summary>
    /// Window that lists the files under "cfg:" on the device at DeviceAddress and uploads,
    /// downloads or deletes them. Each FTP action runs on its own background thread in Worker.
    /// CurrentFiles is null until a listing succeeds, and Upload, Delete and Download do nothing
    /// while it is null.
    /// </summary>
    public class FormFtpManager : Form
    {
        /// <summary>
        /// Address passed to each FtpFileManagement call; the first listing, started from Load,
        /// already reads it.
        /// </summary>
        public string DeviceAddress { get; set; }
        /// <summary>
        /// One image per extension, keyed with the dot and the case kept, so ".cfg" and ".CFG" are
        /// separate entries; filled only by GetFileIcon and disposed in PrivateDispose.
        /// </summary>
        private Dictionary<string, Image> FileTypeImages = new Dictionary<string, Image>();
        /// <summary>
        /// Replaced on each ListFiles call on the worker thread, and read on the UI thread by the
        /// click handlers and PrepareContextMenu.
        /// </summary>
        private string[] CurrentFiles;
        /// <summary>
        /// Holds the latest action thread and stays set after that thread ends, which is why
        /// ToolClick tests IsAlive and not only null.
        /// </summary>
        private Thread Worker;
        /// <summary>
        /// True from SetActionStarted until SetActionFinished of the current worker lambda.
        /// </summary>
        private bool ActionInProgress;
        /// <summary>
        /// Popup tool looked up in InitContextMenu; PrepareContextMenu sets its entries and
        /// SetContextMenuEnabled sets the popup itself.
        /// </summary>
        private PopupMenuTool ContextMenuFiles;

        /// <summary>
        /// Owns the form and toolbar managers created with it and is disposed in Dispose(bool).
        /// </summary>
        private IContainer components;
        private UltraFormManager ultraFormManager;
        private Panel pFill;
        private Infragistics.Win.UltraActivityIndicator.UltraActivityIndicator ultraActivityIndicator;
        private UltraFormDockArea _FormFtpManager_UltraFormManager_Dock_Area_Left;
        private UltraFormDockArea _FormFtpManager_UltraFormManager_Dock_Area_Right;
        private UltraFormDockArea _FormFtpManager_UltraFormManager_Dock_Area_Top;
        private UltraFormDockArea _FormFtpManager_UltraFormManager_Dock_Area_Bottom;
        private UltraListView ultraListViewDirectoryContent;
        private UltraToolbarsDockArea _pFill_Toolbars_Dock_Area_Left;
        private UltraToolbarsManager ultraToolbarsManager;
        private UltraToolbarsDockArea _pFill_Toolbars_Dock_Area_Right;
        private UltraToolbarsDockArea _pFill_Toolbars_Dock_Area_Bottom;
        private UltraToolbarsDockArea _pFill_Toolbars_Dock_Area_Top;

        public FormFtpManager()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because it looks up a popup tool that
            // InitializeComponent creates.
            InitContextMenu();
        }

        /// <summary>
        /// Releases the cached icon bitmaps. The list items are cleared first so that no item still
        /// shows an image being disposed.
        /// </summary>
        private void PrivateDispose()
        {
            if (ultraListViewDirectoryContent != null)
            {
                ultraListViewDirectoryContent.Items.Clear();
            }

            if (FileTypeImages != null)
            {
                foreach (Image image in FileTypeImages.Values)
                {
                    image.Dispose();
                }

                // After the clear, a later GetFileIcon call builds a new image instead of
                // returning one that was disposed.
                FileTypeImages.Clear();
            }
        }

        #region Form events

        private void FormFtpManager_Load(object sender, EventArgs e)
        {
            // The first listing runs off the UI thread so the form can appear while the device
            // answers.
            StartAction(new Action(() =>
            {
                SetActionStarted();
                // ListFiles reports a failed listing itself, so this lambda checks nothing.
                ListFiles();
                SetActionFinished();
            }));
        }

        private void FormFtpManager_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing always aborts the worker thread. The user is asked first only while
            // ActionInProgress is set; answering anything but Yes keeps the form open.
            if (Worker != null)
            {
                if (ActionInProgress)
                {
                    if (CustomMessageBox.Show(WindowType.YesNo, HeaderImage.Warning,
                            "There is still an operation in progress" + Environment.NewLine +
                            "Do you really want to abort this operation?") != DialogResult.Yes)
                    {
                        e.Cancel = true;
                        return;
                    }
                }

                // The field is cleared so that FormClosing finds no worker if it runs again.
                Worker.Abort();
                Worker = null;
            }
        }

        private void ultraListViewDirectoryContent_ItemSelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            // The menu states follow the selection as soon as it changes, not only when the menu
            // opens.
            PrepareContextMenu();
        }

        private void ContextMenuFiles_BeforeToolDropdown(object sender, BeforeToolDropdownEventArgs e)
        {
            // Runs right before the popup opens, so its states also reflect changes made without a
            // selection event, such as ListFiles replacing CurrentFiles.
            PrepareContextMenu();
        }

        private void ultraToolbarsManager_ToolClick(object sender, ToolClickEventArgs e)
        {
            // These keys must match the tool keys created in InitializeComponent. The toolbar
            // buttons and the context menu entries share the same keys, so both reach these
            // handlers.
            if (Worker != null && Worker.IsAlive)
            {
                // A click during a running action is dropped without a message.
                return;
            }

            switch (e.Tool.Key)
            {
                case "Upload":
                    UploadClick();
                    break;

                case "Delete":
                    DeleteClick();
                    break;

                case "Download":
                    DownloadClick();
                    break;
            }
        }

        #endregion

        #region Button actions

        private void UploadClick()
        {
            if (CurrentFiles == null)
            {
                return;
            }

            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "All Files (*.*)|*.*";
                dialog.Multiselect = true;

                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                // The 8.3 check covers the whole selection. One name that is too long rejects
                // every file in it.
                if (!Check83Notation(dialog.FileNames))
                {
                    CustomMessageBox.Show(WindowType.Ok, HeaderImage.Info,
                            "Only files in 8.3 notation are allowed.");

                    return;
                }

                List<string> FilesToUpload = new List<string>();

                foreach (string fileName in dialog.FileNames)
                {
                    // Only the bare name is compared, because UploadFiles also stores the file on
                    // the device under its bare name.
                    string name = Path.GetFileName(fileName);

                    // The name is compared exactly, including case, with the last listing. Names
                    // that differ only in case are treated as new files.
                    if (CurrentFiles.Contains(name))
                    {
                        // Only Yes queues the file. Cancel aborts the whole upload, and any other
                        // answer skips just this file.
                        switch (CustomMessageBox.Show(WindowType.YesNo,
                                    HeaderImage.Warning, string.Format("The file '{0}' already exists. {1}Do you want to replace existing file?", name, Environment.NewLine)))
                        {
                            case DialogResult.Yes:
                                // The full local path is queued, and UploadFiles strips it again
                                // for the device name.
                                FilesToUpload.Add(fileName);
                                break;

                            case DialogResult.Cancel:
                                return;
                        }
                    }
                    else
                    {
                        FilesToUpload.Add(fileName);
                    }
                }

                // Nothing is started when every overwrite was declined, so the list is not
                // reloaded for nothing.
                if (FilesToUpload.Count == 0)
                {
                    return;
                }

                // The list is built on the UI thread before the worker starts, so the worker never
                // touches dialog state.
                StartAction(new Action(() =>
                {
                    // The listing after the upload refreshes CurrentFiles, so the next overwrite
                    // check sees the files just sent.
                    SetActionStarted();
                    UploadFiles(FilesToUpload);
                    ListFiles();
                    SetActionFinished();
                }));
            }
        }

        private void DeleteClick()
        {
            if (CurrentFiles == null)
            {
                return;
            }

            if (CustomMessageBox.Show(WindowType.YesNo, HeaderImage.Warning,
                    "Do you really want to delete selected files?") != DialogResult.Yes)
            {
                return;
            }

            // The selection is read here on the UI thread because the worker must not read the
            // list view.
            List<string> SelectedFiles = GetSelectedFiles();

            // With no selected items the worker still runs: DeleteFiles loops over nothing and the
            // list is reloaded.
            StartAction(new Action(() =>
            {
                SetActionStarted();
                // The names come from the list items and are already device names, so DeleteFiles
                // passes them on unchanged.
                DeleteFiles(SelectedFiles);
                ListFiles();
                SetActionFinished();
            }));
        }

        private void DownloadClick()
        {
            if (CurrentFiles == null)
            {
                return;
            }

            VistaFolderBrowserDialog dialog = new VistaFolderBrowserDialog();
            // Cancelling the folder dialog ends the click with nothing started.
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // Captured by the worker lambda below, together with the filtered list.
                string Destination = dialog.SelectedPath;
                List<string> FilesToDownload = new List<string>();

                // The selection is read on the UI thread here, as in DeleteClick.
                foreach (string fileName in GetSelectedFiles())
                {
                    // The overwrite check uses the same local path that DownloadFiles writes to.
                    string PathName = Path.Combine(Destination, fileName);

                    // File.Exists is false for a directory with that name, so such a file is
                    // queued without a question.
                    if (File.Exists(PathName))
                    {
                        switch (CustomMessageBox.Show(WindowType.YesNo,
                                HeaderImage.Warning, string.Format("The file '{0}' already exists. {1}Do you want to replace existing file?", PathName, Environment.NewLine)))
                        {
                            case DialogResult.Yes:
                                FilesToDownload.Add(fileName);
                                break;

                            case DialogResult.Cancel:
                                // Files already accepted in this loop are dropped as well, so
                                // nothing is downloaded.
                                return;
                        }
                    }
                    else
                    {
                        FilesToDownload.Add(fileName);
                    }
                }

                // For example, two selected files that both already exist and are both answered No
                // leave the list empty.
                if (FilesToDownload.Count == 0)
                {
                    return;
                }

                StartAction(new Action(() =>
                {
                    // Same sequence as the other actions: menu off and indicator on, transfer,
                    // relist, then menu back on.
                    SetActionStarted();
                    DownloadFiles(Destination, FilesToDownload);
                    ListFiles();
                    SetActionFinished();
                }));
            }
        }

        #endregion

        #region Context menu

        private void InitContextMenu()
        {
            // This key must match the PopupMenuTool created in InitializeComponent. The cast
            // yields null otherwise, and the next line throws.
            ContextMenuFiles = ultraToolbarsManager.Tools["ContextMenuFiles"] as PopupMenuTool;
            // BeforeToolDropdown fires each time the popup opens and calls PrepareContextMenu.
            ContextMenuFiles.BeforeToolDropdown += new BeforeToolDropdownEventHandler(ContextMenuFiles_BeforeToolDropdown);
        }

        /// <summary>
        /// Reads the list view selection, so it must run on the UI thread; ListFiles calls it from
        /// inside its Invoke.
        /// </summary>
        private void PrepareContextMenu()
        {
            // SharedProps is shared by every instance of a tool key, so the toolbar buttons with
            // the same keys take these states too; Upload needs only a successful listing, not a
            // selection.
            ContextMenuFiles.Tools["Upload"].SharedProps.Enabled = CurrentFiles != null;
            // Delete and Download both need at least one selected item and share one enabled
            // state.
            ContextMenuFiles.Tools["Delete"].SharedProps.Enabled = ContextMenuFiles.Tools["Download"].SharedProps.Enabled =
                GetSelectedFiles().Count > 0;
        }

        #endregion

        #region Method helpers

        private void StartAction(Action action)
        {
            // ToolClick starts nothing while Worker is alive, so closing the form aborts the only
            // running thread.
            Worker = new Thread(new ThreadStart(action));
            // A new Thread is a foreground thread by default, so a running action keeps the
            // process alive until it ends or FormClosing aborts it.
            Worker.Start();
        }

        private List<string> GetSelectedFiles()
        {
            // Each item's Value holds the plain file name that ListFiles stored, so the cast to
            // string holds.
            return ultraListViewDirectoryContent.SelectedItems.Select(x => x.Value).Cast<string>().ToList();
        }

        private void ListFiles()
        {
            // This runs on the worker thread. A null result means the listing failed, which
            // disables the actions that guard on CurrentFiles.
            CurrentFiles = FtpFileManagement.ListFiles(DeviceAddress, "cfg:");

            // The list view may only be changed on the UI thread. Invoke blocks the worker until
            // the refresh is done.
            this.Invoke(new Action(() =>
            {
                // The old items are cleared even when the listing fails, so a failed reload leaves
                // an empty list instead of stale names.
                ultraListViewDirectoryContent.Items.Clear();

                if (CurrentFiles == null)
                {
                    CustomMessageBox.Show(WindowType.WarningMessageBox, HeaderImage.Error, "An error occured while downloading directory content list.");
                    // The menu is refreshed here so that Upload turns disabled after a failed
                    // listing.
                    PrepareContextMenu();
                    return;
                }

                // BeginUpdate and EndUpdate redraw the list once instead of once per added item.
                ultraListViewDirectoryContent.BeginUpdate();

                foreach (string fileName in CurrentFiles)
                {
                    UltraListViewItem item = new UltraListViewItem();
                    // GetFileIcon runs here inside Invoke, so FileTypeImages is only touched on
                    // the UI thread.
                    item.Appearance.Image = GetFileIcon(fileName);
                    // GetSelectedFiles reads this Value back; MainColumn shows the items sorted
                    // ascending, as set in InitializeComponent.
                    item.Value = fileName;

                    ultraListViewDirectoryContent.Items.Add(item);
                }

                // The failed-listing return comes before BeginUpdate, so every BeginUpdate reached
                // here is matched by this EndUpdate.
                ultraListViewDirectoryContent.EndUpdate();
            }));
        }

        /// <summary>
        /// Runs on the worker and sends the files one at a time, in the order they were queued.
        /// </summary>
        private void UploadFiles(List<string> files)
        {
            // Failures are collected and shown in one message after the loop. A thrown exception
            // counts the same as a false return, so one bad file does not stop the rest.
            string ErrorFiles = string.Empty;

            foreach (string fileName in files)
            {
                try
                {
                    string PbxFileName = Path.GetFileName(fileName);

                    // The device stores the file under its bare name, e.g. "C:\cfg\A.CFG" is
                    // uploaded as "A.CFG".
                    if (!FtpFileManagement.UploadFile(DeviceAddress, "cfg:", PbxFileName, fileName))
                    {
                        // The error text lists the full local path, not the name used on the
                        // device.
                        ErrorFiles += fileName + Environment.NewLine;
                    }
                }
                catch
                {
                    ErrorFiles += fileName + Environment.NewLine;
                }
            }

            if (!string.IsNullOrEmpty(ErrorFiles))
            {
                // The message box must be shown on the UI thread, because this method runs on the
                // worker.
                this.Invoke(new Action(() =>
                {
                    CustomMessageBox.Show(WindowType.WarningMessageBox, HeaderImage.Error,
                        string.Format("An error ocured while uploading following files: {0}{1}", Environment.NewLine, ErrorFiles));
                }));
            }
        }

        /// <summary>
        /// Uses the same error collection as UploadFiles; the names here are device names, so the
        /// message shows them as they appear in the list.
        /// </summary>
        private void DeleteFiles(List<string> fileNames)
        {
            string ErrorFiles = string.Empty;

            foreach (string fileName in fileNames)
            {
                try
                {
                    if (!FtpFileManagement.DeleteFile(DeviceAddress, "cfg:", fileName))
                    {
                        ErrorFiles += fileName + Environment.NewLine;
                    }
                }
                catch
                {
                    ErrorFiles += fileName + Environment.NewLine;
                }
            }

            if (!string.IsNullOrEmpty(ErrorFiles))
            {
                this.Invoke(new Action(() =>
                {
                    CustomMessageBox.Show(WindowType.WarningMessageBox, HeaderImage.Error,
                            string.Format("An error ocured while deleting following files: {0}{1}", Environment.NewLine, ErrorFiles));
                }));
            }
        }

        /// <summary>
        /// Each file is written to the destination folder under its device name; for example,
        /// "D:\save" and "A.CFG" give "D:\save\A.CFG".
        /// </summary>
        private void DownloadFiles(string destination, List<string> fileNames)
        {
            string ErrorFiles = string.Empty;

            foreach(string fileName in fileNames)
            {
                try
                {
                    if (!FtpFileManagement.DownloadFile(DeviceAddress,
                            "cfg:", fileName, Path.Combine(destination, fileName)))
                    {
                        ErrorFiles += fileName + Environment.NewLine;
                    }
                }
                catch
                {
                    ErrorFiles += fileName + Environment.NewLine;
                }
            }

            if (!string.IsNullOrEmpty(ErrorFiles))
            {
                this.Invoke(new Action(() =>
                {
                    CustomMessageBox.Show(WindowType.WarningMessageBox, HeaderImage.Error,
                            string.Format("An error ocured while downloading following files: {0}{1}", Environment.NewLine, ErrorFiles));
                }));
            }
        }

        /// <summary>
        /// Icons are cached per extension, so each extension asks the shell once. Files with the
        /// same extension share one Image.
        /// </summary>
        private Image GetFileIcon(string fileName)
        {
            // Names without an extension all share one entry.
            string extension = Path.GetExtension(fileName);
            Image result;

            if (!FileTypeImages.ContainsKey(extension))
            {
                // This default stays in place if the shell call fails or throws.
                result = NORREFEN.Data.PowerboxManagement.Properties.Resources.document_plain_16;

                try
                {
                    // SHGetFileInfo fills this struct, and only its hIcon field is read below.
                    NativeMethods.SHFILEINFO sh = new NativeMethods.SHFILEINFO();

                    // The shell gets the bare name from the listing, not a local file; a zero
                    // return leaves the default image.
                    if (NativeMethods.SHGetFileInfo(
                        fileName,
                        128u,
                        ref sh,
                        (uint)Marshal.SizeOf(sh),
                        273u) != IntPtr.Zero)
                    {

                        // The bitmap is a copy, so the icon wrapper can be disposed right after
                        // the conversion.
                        using (Icon icon = Icon.FromHandle(sh.hIcon))
                        {
                            result = icon.ToBitmap();
                        }
                    }
                }
                catch
                {

                }

                
                // The default image is cached as well, so a failed lookup is not retried for that
                // extension.
                FileTypeImages.Add(extension, result);
            }
            else
            {
                // The cached image is returned as it is and shared by every item with that
                // extension, so callers must not dispose it.
                result = FileTypeImages[extension];
            }

            return result;
        }

        private void SetProgressBarVisibility(bool visible)
        {
            // When called from the worker, the method re-enters itself on the UI thread through
            // Invoke and then returns.
            if (InvokeRequired)
            {
                // Invoke blocks the worker until the change is done, so the next step starts with
                // the indicator already updated.
                this.Invoke(new Action(() =>
                {
                    SetProgressBarVisibility(visible);
                }));

                return;
            }

            ultraActivityIndicator.Visible = visible;
        }

        private void SetContextMenuEnabled(bool enabled)
        {
            if (InvokeRequired)
            {
                this.Invoke(new Action(() =>
                {
                    SetContextMenuEnabled(enabled);
                }));

                return;
            }

            // Only the popup tool itself changes; the entry states set by PrepareContextMenu stay
            // as they are.
            ContextMenuFiles.SharedProps.Enabled = enabled;
        }

        /// <summary>
        /// ActionInProgress is written by the worker and read by FormClosing to decide whether to
        /// ask before aborting.
        /// </summary>
        private void SetActionRunningState(bool started)
        {
            // The flag is set before the controls change, so a close request during the switch
            // already counts as in progress.
            ActionInProgress = started;
            SetContextMenuEnabled(!started);
            // The menu and the indicator switch in opposite directions: during an action the menu
            // is off and the indicator is shown.
            SetProgressBarVisibility(started);
        }

        private void SetActionStarted()
        {
            SetActionRunningState(true);
        }

        /// <summary>
        /// Every worker lambda calls this last, after ListFiles has refreshed the list.
        /// </summary>
        private void SetActionFinished()
        {
            SetActionRunningState(false);
        }

        /// <summary>
        /// Only the total length of the name is checked: 8 + 1 + 3 = 12 characters at most. For
        /// example, "CONFIG01.CFG" (12) passes and "CONFIG001.CFG" (13) fails.
        /// </summary>
        private static bool Check83Notation(string[] files)
        {
            // Directory parts are stripped before the length check, so only the file name counts,
            // and an empty array returns true.
            foreach (string fileName in files)
            {
                if (Path.GetFileName(fileName).Length > 12)
                {
                    return false;
                }
            }

            return true;
        }

        #endregion

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                // The cached images are released after the components, and only on an explicit
                // Dispose.
                PrivateDispose();
            }

            // The base class releases the window handle and the child controls after the cached
            // images are gone.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates separate ButtonTool instances for the toolbar and the popup under the same keys
        /// "Upload", "Delete" and "Download", with the shortcuts Ctrl+U, Del and Ctrl+D, and
        /// attaches the "ContextMenuFiles" popup to the list view; ToolClick, InitContextMenu and
        /// PrepareContextMenu depend on these keys, and the activity indicator starts hidden.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ButtonTool buttonToolUpload = new ButtonTool("Upload");
            ButtonTool buttonToolDelete = new ButtonTool("Delete");
            ButtonTool buttonToolDownload = new ButtonTool("Download");
            PopupMenuTool popupMenuToolContextMenuFiles = new PopupMenuTool("ContextMenuFiles");
            ButtonTool buttonToolMenuUpload = new ButtonTool("Upload");
            ButtonTool buttonToolMenuDelete = new ButtonTool("Delete");
            ButtonTool buttonToolMenuDownload = new ButtonTool("Download");
            ultraFormManager = new UltraFormManager(components);
            pFill = new Panel();
            ultraActivityIndicator = new Infragistics.Win.UltraActivityIndicator.UltraActivityIndicator();
            ultraListViewDirectoryContent = new UltraListView();
            _pFill_Toolbars_Dock_Area_Left = new UltraToolbarsDockArea();
            ultraToolbarsManager = new UltraToolbarsManager(components);
            _pFill_Toolbars_Dock_Area_Right = new UltraToolbarsDockArea();
            _pFill_Toolbars_Dock_Area_Bottom = new UltraToolbarsDockArea();
            _pFill_Toolbars_Dock_Area_Top = new UltraToolbarsDockArea();
            _FormFtpManager_UltraFormManager_Dock_Area_Left = new UltraFormDockArea();
            _FormFtpManager_UltraFormManager_Dock_Area_Right = new UltraFormDockArea();
            _FormFtpManager_UltraFormManager_Dock_Area_Top = new UltraFormDockArea();
            _FormFtpManager_UltraFormManager_Dock_Area_Bottom = new UltraFormDockArea();
            ((ISupportInitialize)ultraFormManager).BeginInit();
            pFill.SuspendLayout();
            ((ISupportInitialize)ultraListViewDirectoryContent).BeginInit();
            ((ISupportInitialize)ultraToolbarsManager).BeginInit();
            SuspendLayout();
            // 
            // ultraFormManager
            // 
            ultraFormManager.Form = this;
            // 
            // pFill
            // 
            pFill.Controls.Add(ultraActivityIndicator);
            pFill.Controls.Add(ultraListViewDirectoryContent);
            pFill.Controls.Add(_pFill_Toolbars_Dock_Area_Left);
            pFill.Controls.Add(_pFill_Toolbars_Dock_Area_Right);
            pFill.Controls.Add(_pFill_Toolbars_Dock_Area_Bottom);
            pFill.Controls.Add(_pFill_Toolbars_Dock_Area_Top);
            pFill.Cursor = Cursors.Default;
            pFill.Dock = DockStyle.Fill;
            pFill.Location = new Point(8, 31);
            pFill.Name = "pFill";
            pFill.Padding = new Padding(12);
            pFill.Size = new Size(568, 476);
            pFill.TabIndex = 1;
            // 
            // ultraActivityIndicator
            // 
            ultraActivityIndicator.AnimationEnabled = true;
            ultraActivityIndicator.AnimationSpeed = 10;
            ultraActivityIndicator.CausesValidation = true;
            ultraActivityIndicator.Location = new Point(15, 476);
            ultraActivityIndicator.Name = "ultraActivityIndicator";
            ultraActivityIndicator.Size = new Size(554, 23);
            ultraActivityIndicator.TabIndex = 13;
            ultraActivityIndicator.TabStop = true;
            ultraActivityIndicator.Visible = false;
            // 
            // ultraListViewDirectoryContent
            // 
            ultraListViewDirectoryContent.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            ultraToolbarsManager.SetContextMenuUltra(ultraListViewDirectoryContent, "ContextMenuFiles");
            ultraListViewDirectoryContent.Location = new Point(15, 15);
            ultraListViewDirectoryContent.MainColumn.Sorting = Sorting.Ascending;
            ultraListViewDirectoryContent.MainColumn.Text = "Name";
            ultraListViewDirectoryContent.Name = "ultraListViewDirectoryContent";
            ultraListViewDirectoryContent.Size = new Size(538, 446);
            ultraListViewDirectoryContent.TabIndex = 14;
            ultraListViewDirectoryContent.View = UltraListViewStyle.Details;
            ultraListViewDirectoryContent.ViewSettingsDetails.AutoFitColumns = AutoFitColumns.ResizeAllColumns;
            ultraListViewDirectoryContent.ItemSelectionChanged += new ItemSelectionChangedEventHandler(ultraListViewDirectoryContent_ItemSelectionChanged);
            // 
            // _pFill_Toolbars_Dock_Area_Left
            // 
            _pFill_Toolbars_Dock_Area_Left.AccessibleRole = AccessibleRole.Grouping;
            _pFill_Toolbars_Dock_Area_Left.BackColor = SystemColors.Control;
            _pFill_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            _pFill_Toolbars_Dock_Area_Left.ForeColor = SystemColors.ControlText;
            _pFill_Toolbars_Dock_Area_Left.Location = new Point(12, 12);
            _pFill_Toolbars_Dock_Area_Left.Name = "_pFill_Toolbars_Dock_Area_Left";
            _pFill_Toolbars_Dock_Area_Left.Size = new Size(0, 452);
            _pFill_Toolbars_Dock_Area_Left.ToolbarsManager = ultraToolbarsManager;
            // 
            // ultraToolbarsManager
            // 
            ultraToolbarsManager.DesignerFlags = 0;
            ultraToolbarsManager.DockWithinContainer = pFill;
            ultraToolbarsManager.ShowFullMenusDelay = 500;
            buttonToolUpload.SharedPropsInternal.Caption = "Upload";
            buttonToolUpload.SharedPropsInternal.Shortcut = Shortcut.CtrlU;
            buttonToolDelete.SharedPropsInternal.Caption = "Delete";
            buttonToolDelete.SharedPropsInternal.Shortcut = Shortcut.Del;
            buttonToolDownload.SharedPropsInternal.Caption = "Download";
            buttonToolDownload.SharedPropsInternal.Shortcut = Shortcut.CtrlD;
            popupMenuToolContextMenuFiles.SharedPropsInternal.Caption = "ContextMenuFiles";
            popupMenuToolContextMenuFiles.Tools.AddRange(new ToolBase[] { buttonToolMenuUpload, buttonToolMenuDelete, buttonToolMenuDownload });
            ultraToolbarsManager.Tools.AddRange(new ToolBase[] { buttonToolUpload, buttonToolDelete, buttonToolDownload, popupMenuToolContextMenuFiles });
            ultraToolbarsManager.ToolClick += new ToolClickEventHandler(ultraToolbarsManager_ToolClick);
            // 
            // _pFill_Toolbars_Dock_Area_Right
            // 
            _pFill_Toolbars_Dock_Area_Right.AccessibleRole = AccessibleRole.Grouping;
            _pFill_Toolbars_Dock_Area_Right.BackColor = SystemColors.Control;
            _pFill_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            _pFill_Toolbars_Dock_Area_Right.ForeColor = SystemColors.ControlText;
            _pFill_Toolbars_Dock_Area_Right.Location = new Point(556, 12);
            _pFill_Toolbars_Dock_Area_Right.Name = "_pFill_Toolbars_Dock_Area_Right";
            _pFill_Toolbars_Dock_Area_Right.Size = new Size(0, 452);
            _pFill_Toolbars_Dock_Area_Right.ToolbarsManager = ultraToolbarsManager;
            // 
            // _pFill_Toolbars_Dock_Area_Bottom
            // 
            _pFill_Toolbars_Dock_Area_Bottom.AccessibleRole = AccessibleRole.Grouping;
            _pFill_Toolbars_Dock_Area_Bottom.BackColor = SystemColors.Control;
            _pFill_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            _pFill_Toolbars_Dock_Area_Bottom.ForeColor = SystemColors.ControlText;
            _pFill_Toolbars_Dock_Area_Bottom.Location = new Point(12, 464);
            _pFill_Toolbars_Dock_Area_Bottom.Name = "_pFill_Toolbars_Dock_Area_Bottom";
            _pFill_Toolbars_Dock_Area_Bottom.Size = new Size(544, 0);
            _pFill_Toolbars_Dock_Area_Bottom.ToolbarsManager = ultraToolbarsManager;
            // 
            // _pFill_Toolbars_Dock_Area_Top
            // 
            _pFill_Toolbars_Dock_Area_Top.AccessibleRole = AccessibleRole.Grouping;
            _pFill_Toolbars_Dock_Area_Top.BackColor = SystemColors.Control;
            _pFill_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            _pFill_Toolbars_Dock_Area_Top.ForeColor = SystemColors.ControlText;
            _pFill_Toolbars_Dock_Area_Top.Location = new Point(12, 12);
            _pFill_Toolbars_Dock_Area_Top.Name = "_pFill_Toolbars_Dock_Area_Top";
            _pFill_Toolbars_Dock_Area_Top.Size = new Size(544, 0);
            _pFill_Toolbars_Dock_Area_Top.ToolbarsManager = ultraToolbarsManager;
            // 
            // _FormFtpManager_UltraFormManager_Dock_Area_Left
            // 
            _FormFtpManager_UltraFormManager_Dock_Area_Left.AccessibleRole = AccessibleRole.Grouping;
            _FormFtpManager_UltraFormManager_Dock_Area_Left.BackColor = Color.FromArgb(191, 219, 255);
            _FormFtpManager_UltraFormManager_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinForm.DockedPosition.Left;
            _FormFtpManager_UltraFormManager_Dock_Area_Left.ForeColor = SystemColors.ControlText;
            _FormFtpManager_UltraFormManager_Dock_Area_Left.FormManager = ultraFormManager;
            _FormFtpManager_UltraFormManager_Dock_Area_Left.InitialResizeAreaExtent = 8;
            _FormFtpManager_UltraFormManager_Dock_Area_Left.Location = new Point(0, 31);
            _FormFtpManager_UltraFormManager_Dock_Area_Left.Name = "_FormFtpManager_UltraFormManager_Dock_Area_Left";
            _FormFtpManager_UltraFormManager_Dock_Area_Left.Size = new Size(8, 476);
            // 
            // _FormFtpManager_UltraFormManager_Dock_Area_Right
            // 
            _FormFtpManager_UltraFormManager_Dock_Area_Right.AccessibleRole = AccessibleRole.Grouping;
            _FormFtpManager_UltraFormManager_Dock_Area_Right.BackColor = Color.FromArgb(191, 219, 255);
            _FormFtpManager_UltraFormManager_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinForm.DockedPosition.Right;
            _FormFtpManager_UltraFormManager_Dock_Area_Right.ForeColor = SystemColors.ControlText;
            _FormFtpManager_UltraFormManager_Dock_Area_Right.FormManager = ultraFormManager;
            _FormFtpManager_UltraFormManager_Dock_Area_Right.InitialResizeAreaExtent = 8;
            _FormFtpManager_UltraFormManager_Dock_Area_Right.Location = new Point(576, 31);
            _FormFtpManager_UltraFormManager_Dock_Area_Right.Name = "_FormFtpManager_UltraFormManager_Dock_Area_Right";
            _FormFtpManager_UltraFormManager_Dock_Area_Right.Size = new Size(8, 476);
            // 
            // _FormFtpManager_UltraFormManager_Dock_Area_Top
            // 
            _FormFtpManager_UltraFormManager_Dock_Area_Top.AccessibleRole = AccessibleRole.Grouping;
            _FormFtpManager_UltraFormManager_Dock_Area_Top.BackColor = Color.FromArgb(191, 219, 255);
            _FormFtpManager_UltraFormManager_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinForm.DockedPosition.Top;
            _FormFtpManager_UltraFormManager_Dock_Area_Top.ForeColor = SystemColors.ControlText;
            _FormFtpManager_UltraFormManager_Dock_Area_Top.FormManager = ultraFormManager;
            _FormFtpManager_UltraFormManager_Dock_Area_Top.Location = new Point(0, 0);
            _FormFtpManager_UltraFormManager_Dock_Area_Top.Name = "_FormFtpManager_UltraFormManager_Dock_Area_Top";
            _FormFtpManager_UltraFormManager_Dock_Area_Top.Size = new Size(584, 31);
            // 
            // _FormFtpManager_UltraFormManager_Dock_Area_Bottom
            // 
            _FormFtpManager_UltraFormManager_Dock_Area_Bottom.AccessibleRole = AccessibleRole.Grouping;
            _FormFtpManager_UltraFormManager_Dock_Area_Bottom.BackColor = Color.FromArgb(191, 219, 255);
            _FormFtpManager_UltraFormManager_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinForm.DockedPosition.Bottom;
            _FormFtpManager_UltraFormManager_Dock_Area_Bottom.ForeColor = SystemColors.ControlText;
            _FormFtpManager_UltraFormManager_Dock_Area_Bottom.FormManager = ultraFormManager;
            _FormFtpManager_UltraFormManager_Dock_Area_Bottom.InitialResizeAreaExtent = 8;
            _FormFtpManager_UltraFormManager_Dock_Area_Bottom.Location = new Point(0, 507);
            _FormFtpManager_UltraFormManager_Dock_Area_Bottom.Name = "_FormFtpManager_UltraFormManager_Dock_Area_Bottom";
            _FormFtpManager_UltraFormManager_Dock_Area_Bottom.Size = new Size(584, 8);
            // 
            // FormFtpManager
            // 
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(600, 553);
            Controls.Add(pFill);
            Controls.Add(_FormFtpManager_UltraFormManager_Dock_Area_Left);
            Controls.Add(_FormFtpManager_UltraFormManager_Dock_Area_Right);
            Controls.Add(_FormFtpManager_UltraFormManager_Dock_Area_Top);
            Controls.Add(_FormFtpManager_UltraFormManager_Dock_Area_Bottom);
            Name = "FormFtpManager";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "FTP Manager";
            FormClosing += new FormClosingEventHandler(FormFtpManager_FormClosing);
            Load += new EventHandler(FormFtpManager_Load);
            ((ISupportInitialize)ultraFormManager).EndInit();
            pFill.ResumeLayout(false);
            ((ISupportInitialize)ultraListViewDirectoryContent).EndInit();
            ((ISupportInitialize)ultraToolbarsManager).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
