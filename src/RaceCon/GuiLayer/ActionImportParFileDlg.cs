/*
 * Configures an import-parameter-file action: a file path or a wildcard pattern, plus a flag to
 * continue the macro when no file is found. CreateAndShow shows the dialog modally and, on OK,
 * copies back the trimmed ImportFileName and the checkbox state. When OK is clicked, the path must
 * either name an existing file or combine an existing directory with a wildcard file name.
 * Otherwise the error is logged, the text box is marked and the dialog stays open. The split
 * button offers a file browser, whose filters come from the license check, and a folder browser
 * that produces a "<dir>\*.par" pattern.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using Common.Logging;
using RaceCon.Common;
using App.Properties;
using RaceCon.Licensing;
using GardeVik;
using Devices = RaceCon.Model.Devices;
using wyDay.Controls;

namespace RaceCon.GuiLayer
{
    internal class ActionImportParFileDlg : ActionDialog
    {
        private System.ComponentModel.IContainer components = null;
        private readonly Devices.Device mParentDevice;

        private System.Windows.Forms.Label lblPathFileName;
        private GardeVik.MSRTextBox txtSavePath;
        private wyDay.Controls.SplitButton btnBrowse;
        private System.Windows.Forms.ContextMenuStrip mnuSplitButton;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem directoryToolStripMenuItem;
        private System.Windows.Forms.CheckBox chkContinueIfFileNotFound;

        internal static DialogResult CreateAndShow(Model.Devices.Macro parentMacro, Model.Devices.MacroActionRepresentationImportParFile action, Model.BoxElement parentDevice)
        {
            // A parentDevice that is not a Device arrives as null; the description then falls back
            // to "ecu" and browsing uses the standard file usage.
            using (var actionImportDlg = new ActionImportParFileDlg(parentMacro, action, parentDevice as Devices.Device))
            {
                DialogResult result = actionImportDlg.ShowDialog(TaskDialog.MainFormHandle);
                if (result == DialogResult.OK)
                {
                    action.ImportFileName = actionImportDlg.ImportFileName;
                    action.ContinueIfNotfound = actionImportDlg.ContinueIfFileNotFound;
                }

                return result;
            }
        }

        internal ActionImportParFileDlg(Model.Devices.Macro parentMacro, Model.Devices.MacroActionRepresentationImportParFile action, Model.Devices.Device parentDevice)
            : base(parentMacro, action)
        {
            this.InitializeComponent();
            mParentDevice = parentDevice;
            mToolTip.SetToolTip(btnBrowse, Resources.strActionImportParFileToolTip);

            this.DescriptionText = string.Format(Resources.strActionImportParFileDesc,
                parentDevice != null ? parentDevice.Name : "ecu");

            // With no stored name, the default is a *.par pattern in the last export-par-file
            // directory.
            txtSavePath.Text = string.IsNullOrEmpty(action.ImportFileName)
                ? ApplicationPaths.AppLastActionExportParFilePath + "\\*.par"
                : action.ImportFileName;

            // Puts the caret at the end so the file name part stays visible in a long path.
            txtSavePath.SelectionStart = txtSavePath.Text.Length;
            chkContinueIfFileNotFound.Checked = action.ContinueIfNotfound;

            // Enables OK at once, overriding the disabled start state set by the base dialog.
            this.SetButtonState(ButtonsType.OK, true);
        }

        protected override void ActionDialogButtonClicked(object sender, System.EventArgs e)
        {
            mErrorProvider.Clear();

            var button = (ButtonsType)((System.Windows.Forms.Button)sender).Tag;
            if (button == ButtonsType.OK && !File.Exists(txtSavePath.Text))
            {
                try
                {
                    // Example: "C:\data\*.par" gives directory "C:\data" and pattern "*.par",
                    // which passes if C:\data exists; "C:\data\run.par" that does not exist fails
                    // because its name has no ? or *. Exceptions from these path calls land in the
                    // same catch as the thrown one.
                    string path = System.IO.Path.GetDirectoryName(txtSavePath.Text);
                    string filepattern = System.IO.Path.GetFileName(txtSavePath.Text);

                    if (!Directory.Exists(path) ||
                        string.IsNullOrEmpty(filepattern) ||
                        !Regex.IsMatch(filepattern, @"[\?|\*]+"))
                    {
                        throw new Exception(
                            @"Invalid path or file pattern specified");
                    }
                }
                catch (Exception ex)
                {
                    RcLogger.Error(this,
                        string.Format("An error occurred while determining directory or filename of selected par file(s): {0} ({1})", ex, txtSavePath.Text));

                    mErrorProvider.SetError(
                        txtSavePath,
                        Resources.strActionImportParFileToolTip);

                    // Resetting the result to None keeps the dialog from being accepted as OK.
                    DialogResult = DialogResult.None;
                    // Returning early skips the base handler, which would clear the error mark
                    // just set.
                    return;
                }
            }

            base.ActionDialogButtonClicked(sender, e);
        }

        public string ImportFileName
        {
            get { return txtSavePath.Text.Trim(); }
        }

        public bool ContinueIfFileNotFound
        {
            get { return chkContinueIfFileNotFound.Checked; }
        }

        private void BtnBrowseFileClick(object sender, EventArgs e)
        {
            using (OpenFileDialog saveFileDlg = ApplicationPaths.GetOpenFileDlg())
            {
                // Name here is the form's own Name property.
                saveFileDlg.Title = string.Format(Resources.strImportParameterFileInto, Name);
                saveFileDlg.InitialDirectory = ApplicationPaths.AppLastExportFilePath;
                saveFileDlg.CheckFileExists = true;

                // The device's runtime type selects the file usage; with no device the standard
                // archive category's usage applies. That usage drives both the filter list and the
                // license check below.
                FileUsageType fut = Model.Devices.PaExtractor.GetFileUsageForDevice(mParentDevice?.GetType());
                int index;
                
                saveFileDlg.Filter = LicenseVerifier.computeAllowedDataFileFilter(false, LicenseVerifier.LicenseProperties.ParFileUsage, out index, RaceCon.Common.FilterIncludes.DataSets, fut);
                // The setting is compared against the index returned by the filter computation and
                // shifted by one for the 1-based FilterIndex. Example: a stored 2 with index 3
                // selects filter 3, while a stored 5 falls back to filter 1.
                saveFileDlg.FilterIndex = RcSettings.Default.ParameterFileFilterIndex <= index
                    ? RcSettings.Default.ParameterFileFilterIndex + 1
                    : 1;

                if (saveFileDlg.ShowDialog(this) == DialogResult.OK)
                {
                    // A file rejected by the license check leaves the current path unchanged.
                    if(!LicenseVerifier.isAllowedDataFile(saveFileDlg.FileName, true, fut))
                    {
                        return;
                    }
                    txtSavePath.Text = saveFileDlg.FileName;
                    txtSavePath.SelectionStart = txtSavePath.Text.Length;

                    // Picking a valid file removes any earlier validation mark.
                    mErrorProvider.Clear();
                }
            }
        }

        private void BtnBrowseFolderClick(object sender, EventArgs e)
        {
            using (var folderBrowserDlg = new FolderBrowserDialog())
            {
                // The folder browser opens at the directory of the current entry; for
                // "C:\data\*.par" that is C:\data.
                folderBrowserDlg.SelectedPath = string.IsNullOrEmpty(ImportFileName) ? string.Empty : Path.GetDirectoryName(ImportFileName);
                if (folderBrowserDlg.ShowDialog(this) == DialogResult.OK)
                {
                    // Appending the wildcard ensures the result passes the directory-plus-pattern
                    // check on OK.
                    txtSavePath.Text = folderBrowserDlg.SelectedPath + "\\*.par";
                    txtSavePath.SelectionStart = txtSavePath.Text.Length;

                    mErrorProvider.Clear();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblPathFileName = new System.Windows.Forms.Label();
            this.txtSavePath = new GardeVik.MSRTextBox();
            this.btnBrowse = new wyDay.Controls.SplitButton();
            this.mnuSplitButton = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.directoryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.chkContinueIfFileNotFound = new System.Windows.Forms.CheckBox();
            this.mnuSplitButton.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlTop
            // 
            this.pnlTop.TabIndex = 0;
            // 
            // pnlBottom
            // 
            this.pnlBottom.Location = new System.Drawing.Point(0, 309);
            this.pnlBottom.TabIndex = 5;
            // 
            // lblPathFileName
            // 
            this.lblPathFileName.AutoSize = true;
            this.lblPathFileName.Location = new System.Drawing.Point(10, 68);
            this.lblPathFileName.Name = "lblPathFileName";
            this.lblPathFileName.Size = new System.Drawing.Size(85, 13);
            this.lblPathFileName.TabIndex = 1;
            this.lblPathFileName.Text = "&Parameter file(s):";
            // 
            // txtSavePath
            // 
            this.txtSavePath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSavePath.BackColor = System.Drawing.SystemColors.Window;
            this.txtSavePath.Location = new System.Drawing.Point(13, 84);
            this.txtSavePath.MnemonicControl = this.lblPathFileName;
            this.txtSavePath.Name = "txtSavePath";
            this.txtSavePath.Size = new System.Drawing.Size(410, 20);
            this.txtSavePath.TabIndex = 2;
            // 
            // btnBrowse
            // 
            this.btnBrowse.AutoSize = true;
            this.btnBrowse.ContextMenuStrip = this.mnuSplitButton;
            this.btnBrowse.Location = new System.Drawing.Point(429, 82);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(66, 24);
            this.btnBrowse.SplitMenuStrip = this.mnuSplitButton;
            this.btnBrowse.TabIndex = 3;
            this.btnBrowse.Text = "File...";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.BtnBrowseFileClick);
            // 
            // mnuSplitButton
            // 
            this.mnuSplitButton.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.directoryToolStripMenuItem});
            this.mnuSplitButton.Name = "mnuSplitButton";
            this.mnuSplitButton.Size = new System.Drawing.Size(132, 48);
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(131, 22);
            this.fileToolStripMenuItem.Text = "File...";
            this.fileToolStripMenuItem.Click += new System.EventHandler(this.BtnBrowseFileClick);
            // 
            // directoryToolStripMenuItem
            // 
            this.directoryToolStripMenuItem.Name = "directoryToolStripMenuItem";
            this.directoryToolStripMenuItem.Size = new System.Drawing.Size(131, 22);
            this.directoryToolStripMenuItem.Text = "Directory...";
            this.directoryToolStripMenuItem.Click += new System.EventHandler(this.BtnBrowseFolderClick);
            // 
            // chkContinueIfFileNotFound
            // 
            this.chkContinueIfFileNotFound.AutoSize = true;
            this.chkContinueIfFileNotFound.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkContinueIfFileNotFound.Location = new System.Drawing.Point(13, 110);
            this.chkContinueIfFileNotFound.Name = "chkContinueIfFileNotFound";
            this.chkContinueIfFileNotFound.Size = new System.Drawing.Size(324, 18);
            this.chkContinueIfFileNotFound.TabIndex = 4;
            this.chkContinueIfFileNotFound.Text = "Continue &macro execution if parameter file(s) cannot be found.";
            this.chkContinueIfFileNotFound.UseVisualStyleBackColor = true;
            // 
            // ActionImportParFileDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(505, 362);
            this.Controls.Add(this.chkContinueIfFileNotFound);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.txtSavePath);
            this.Controls.Add(this.lblPathFileName);
            this.DescriptionText = "Select a path to save the work page to.";
            this.MinimumSize = new System.Drawing.Size(462, 350);
            this.Name = "ActionImportParFileDlg";
            this.Controls.SetChildIndex(this.pnlTop, 0);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(this.lblPathFileName, 0);
            this.Controls.SetChildIndex(this.txtSavePath, 0);
            this.Controls.SetChildIndex(this.btnBrowse, 0);
            this.Controls.SetChildIndex(this.chkContinueIfFileNotFound, 0);
            this.mnuSplitButton.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
