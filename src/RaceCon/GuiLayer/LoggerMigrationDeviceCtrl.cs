/*
 * Lets the user pick a program archive for one logger type and reports whether it is usable. The
 * Browse button opens a file dialog filtered by the license's FileExtensions flags. It rejects
 * encrypted or unencrypted files that the flags do not allow, and writes the chosen path into the
 * read-only text box. That text change triggers validation through a fresh instance of the ECU
 * device type, which sets IsValid and the info icon. The owner's change handler is then called so
 * it can re-check its pages.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Crypt;
using RaceCon.Common;
using RaceCon.Licensing;
using RaceCon.Model;
using RaceCon.Model.Devices;
using GardeVik;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// LoggerMigrationDeviceCtrl
    /// </summary>
    internal class LoggerMigrationDeviceCtrl : UserControl
    {
        /// <summary>
        /// Used for the control's Name, the text box prompt and the file dialog title, each through
        /// its Description attribute.
        /// </summary>
        private readonly LoggerMigratonDlg.LoggerTypesToMigrate mLoggerType;
        /// <summary>
        /// Must be a Device subclass with a public parameterless constructor, because the
        /// text-change handler creates it with Activator to validate archives.
        /// </summary>
        private readonly Type mECUType;
        private RaceCon.Model.DevicePids mType;
        /// <summary>
        /// Supplied by the owning dialog and invoked after each validation pass that runs to its
        /// end, including when the text is empty.
        /// </summary>
        private readonly EventHandler mOnChangedHandler;
        private System.ComponentModel.IContainer components;
        private GardeVik.MSRTextBox tbxProgramArchive;
        private System.Windows.Forms.Label lblProgramArchive;
        private GardeVik.MSRInfoPanel msrInfoPanelLogger;
        /// <summary>
        /// False until an archive passes validation; reset at the start of each text change.
        /// </summary>
        private bool mValid;
        /// <summary>
        /// License flags that decide both the file dialog filter and which archives, encrypted or
        /// not, are accepted.
        /// </summary>
        private readonly RaceCon.Licensing.FileExtensions fileUsage;

        /// <summary>
        /// Constructor
        /// </summary>
        protected LoggerMigrationDeviceCtrl()
        {
            //required for Windows.Forms Class Composition Designer support
            InitializeComponent();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="loggerType"></param>
        /// <param name="ecuType"></param>
        /// <param name="type"></param>
        /// <param name="onChangedHandler"></param>
        /// <param name="fileUsage"></param>
        internal LoggerMigrationDeviceCtrl(LoggerMigratonDlg.LoggerTypesToMigrate loggerType, Type ecuType, RaceCon.Model.DevicePids type, EventHandler onChangedHandler, RaceCon.Licensing.FileExtensions fileUsage)
            : this()
        {
            mLoggerType = loggerType;
            mECUType = ecuType;
            this.fileUsage = fileUsage;
            mType = type;
            mOnChangedHandler = onChangedHandler;
            // Name doubles as the page caption, because the owning dialog reads it into its
            // description text, e.g. "M60" for LoggerTypesToMigrate.M60.
            Name = EnumDesc.GetDescription(loggerType);
            Dock = DockStyle.Fill;
            // Replaces the designer's generic prompt with one naming the logger type.
            tbxProgramArchive.PromptText = string.Format(App.Properties.Resources.strSpecifyLoggerPSTTitle, EnumDesc.GetDescription(loggerType));
        }

        /// <summary>
        /// ProgramArchive
        /// </summary>
        internal string ProgramArchive
        {
            get { return tbxProgramArchive.Text; }
        }

        /// <summary>
        /// IsValid
        /// </summary>
        internal bool IsValid
        {
            get { return mValid; }
        }

        /// <summary>
        /// Button Browse
        /// </summary>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog openDlg = ApplicationPaths.GetOpenFileDlg();
            openDlg.Title = string.Format(App.Properties.Resources.strSpecifyLoggerPSTTitle, EnumDesc.GetDescription(mLoggerType));
            openDlg.InitialDirectory = ApplicationPaths.AppLastConfigFilePath;

            // Filter choice: PST and PSV together give the combined filter, and a single flag
            // gives its own filter; with neither flag, the filter from GetOpenFileDlg is kept.
            if (fileUsage.HasFlag(FileExtensions.PST) && fileUsage.HasFlag(FileExtensions.PSV))
                // Filter PST and PSTV
                openDlg.Filter = App.Properties.Resources.strPSTPSVFileFilter;
            else if (fileUsage.HasFlag(FileExtensions.PST))
                // Filter PST
                openDlg.Filter = App.Properties.Resources.strPSTFileFilter;
            else if (fileUsage.HasFlag(FileExtensions.PSV))
                // Filter PSTV
                openDlg.Filter = App.Properties.Resources.strPSVFileFilter;

            // Check if file exists
            openDlg.CheckFileExists = true;

            if (openDlg.ShowDialog(this) != DialogResult.OK) { return; }
            // Captured so the license message boxes stay on top when the parent form is top-most.
            bool topMost = ParentForm != null && ParentForm.TopMost;
            // The last path is stored before the license checks, so the next dialog starts here
            // even if this file is then rejected.
            ApplicationPaths.AppLastConfigFilePath = openDlg.FileName;

            // Check if aquired file is encrypted and if license allows that
            bool encrypted = Cryptographer.IsEncrypted(openDlg.FileName);

            // Check if file is not encrypted and license allows unencrypted files
            if (!encrypted && !fileUsage.HasFlag(FileExtensions.PST) &&
                !fileUsage.HasFlag(FileExtensions.PRG) && !fileUsage.HasFlag(FileExtensions.PST))
            {
                // Failure message "unencrypted archives not allowed"
                TaskDialog.MessageBox(this, Application.ProductName, App.Properties.Resources.strLicensePreventUnencryptedFiles, String.Empty,
                    TaskDialogButtons.OK, 0, topMost);
                // Reached for an unencrypted file when the flags contain neither PST nor PRG; the
                // text box keeps its previous path.
                return;
            }
            // Check if file is encrypted and license is restricted
            if (encrypted && !fileUsage.HasFlag(FileExtensions.PSV) &&
                !fileUsage.HasFlag(FileExtensions.PRV) && !fileUsage.HasFlag(FileExtensions.PSV))
            {
                // Reached for an encrypted file when the flags contain neither PSV nor PRV; the
                // message is shown and the previous path is kept.
                TaskDialog.MessageBox(this, Application.ProductName, App.Properties.Resources.strLicensePreventEncryptedFiles, String.Empty,
                    TaskDialogButtons.OK, 0, topMost);
                return;
            }
            // Assigning Text raises TextChanged, which runs validation; the box is read-only, so
            // within this control this is how a path gets in.
            tbxProgramArchive.Text = openDlg.FileName;
            // Moves the caret to the end of the new path.
            tbxProgramArchive.SelectionStart = tbxProgramArchive.Text.Length;
        }

        /// <summary>
        /// Check ProgramArchive and set internal variables
        /// </summary>
        private void tbxProgramArchive_TextChanged(object sender, EventArgs e)
        {
            // Starts invalid, so every early return below leaves the page marked invalid.
            mValid = false;
            if (!string.IsNullOrEmpty(tbxProgramArchive.Text))
            {
                try
                {
                    // A throwaway device instance is created only to call its archive validation.
                    Device parentDevice = Activator.CreateInstance(mECUType) as Device;
                    if (parentDevice == null)
                    {
                        RcLogger.Error(this, string.Format("Unable to create a new {0} device instance.", mECUType));
                        // Returning here skips the change handler, so the owner does not
                        // re-evaluate its pages for this edit.
                        return;
                    }
                    var result = parentDevice.ValidateProgramArchive(this, tbxProgramArchive.Text, true);
                    if (result.IsValid)
                    {
                        // The info panel icon switches between the messages and errors resource
                        // images to show the outcome.
                        msrInfoPanelLogger.InfoIcon = App.Properties.Resources.messages;
                        mValid = true;
                    }
                    else
                    {
                        msrInfoPanelLogger.InfoIcon = App.Properties.Resources.errors;
                    }
                }
                catch (Exception ex)
                {
                    RcLogger.Error(this, App.Properties.Resources.strInvalidPST, ex);
                    // A thrown validation is logged as an invalid PST, and as above the change
                    // handler is not called.
                    return;
                }
            }
            // Also reached for an empty path, so clearing the box still makes the owner re-check
            // its pages.
            mOnChangedHandler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows.Forms Designer generated code

        /// <summary>
        /// Designer layout: the label sits on top, the path box has the Browse button to its right,
        /// and the info panel fills the rest; btnBrowse exists only as a local, reachable through
        /// its Click handler.
        /// </summary>
        private void InitializeComponent()
        {
            tbxProgramArchive = new MSRTextBox();
            lblProgramArchive = new Label();
            msrInfoPanelLogger = new MSRInfoPanel();
            var btnBrowse = new Button();
            SuspendLayout();
            //
            // btnBrowse
            //
            btnBrowse.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            btnBrowse.Location = new System.Drawing.Point(365, 15);
            btnBrowse.Name = "btnBrowse";
            btnBrowse.Size = new System.Drawing.Size(24, 23);
            btnBrowse.TabIndex = 3;
            btnBrowse.Text = "...";
            btnBrowse.UseVisualStyleBackColor = true;
            btnBrowse.Click += new System.EventHandler(btnBrowse_Click);
            //
            // tbxProgramArchive
            //
            tbxProgramArchive.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            tbxProgramArchive.BackColor = System.Drawing.SystemColors.Window;
            tbxProgramArchive.Location = new System.Drawing.Point(0, 17);
            tbxProgramArchive.Name = "tbxProgramArchive";
            tbxProgramArchive.PromptText = "Please specify a program archive...";
            tbxProgramArchive.ReadOnly = true;
            tbxProgramArchive.Size = new System.Drawing.Size(359, 20);
            tbxProgramArchive.TabIndex = 5;
            tbxProgramArchive.TextChanged += new System.EventHandler(tbxProgramArchive_TextChanged);
            //
            // lblProgramArchive
            //
            lblProgramArchive.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            lblProgramArchive.AutoSize = true;
            lblProgramArchive.Location = new System.Drawing.Point(0, 0);
            lblProgramArchive.Name = "lblProgramArchive";
            lblProgramArchive.Size = new System.Drawing.Size(87, 13);
            lblProgramArchive.TabIndex = 4;
            lblProgramArchive.Text = "&Program archive:";
            //
            // msrInfoPanelLogger
            //
            msrInfoPanelLogger.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            msrInfoPanelLogger.BackColor = System.Drawing.SystemColors.Info;
            msrInfoPanelLogger.BorderColor = System.Drawing.SystemColors.ControlDark;
            msrInfoPanelLogger.ForeColor = System.Drawing.SystemColors.InfoText;
            msrInfoPanelLogger.Location = new System.Drawing.Point(0, 43);
            msrInfoPanelLogger.Name = "msrInfoPanelLogger";
            msrInfoPanelLogger.ShowInfoIcon = true;
            msrInfoPanelLogger.Size = new System.Drawing.Size(359, 160);
            msrInfoPanelLogger.TabIndex = 7;
            //
            // LoggerMigrationDeviceCtrl
            //
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(msrInfoPanelLogger);
            Controls.Add(tbxProgramArchive);
            Controls.Add(btnBrowse);
            Controls.Add(lblProgramArchive);
            Name = "LoggerMigrationDeviceCtrl";
            Size = new System.Drawing.Size(389, 203);
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion Windows.Forms Designer generated code
    }
}
