/*
 * Dialog that collects an ECU A2L file and an optional data file, either to create a new ECU of a
 * given type or to change the files of an existing ECU. Both browse handlers check the picked file
 * against filters and license rules before writing it into its text box, and each change
 * recomputes whether OK is enabled. Pressing OK parses the A2L, checks its ECU name against the
 * supported list, then checks the data file's EPK against the A2L. Any error is shown in the info
 * panel and keeps the dialog open. Callers read A2lFile and DataFile afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using App.Properties;
using Crypt;
using RaceCon.Licensing;
using GardeVik;
using RaceCon.A2L;
using RaceCon.Common;
using RaceCon.Model.Devices;
using RaceCon.Core;
using RaceCon.Core.ProgramArchive;
using RaceCon.FileWriter;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Dialog for entering ECU specification files (A2L, Datafile, ...).
    /// </summary>
    /// <remarks>
    /// <para>
    /// The dialog can be constructed in two different modi:
    ///     - Creation of new ECU
    ///     - Change of an already existing ECU (ECU type is not allowed to change)
    /// </para>
    /// </remarks>
    sealed public class SetEcuFilesDlg : DialogForm
    {
        #region fields

        readonly Type mEcuType;
        /// <summary>
        /// Null in create mode because only the change constructor sets it, so code testing it must
        /// allow null.
        /// </summary>
        readonly Ecu mEcu;
        /// <summary>
        /// Stays empty in create mode. In change mode it holds the EPK and identification text,
        /// which the info panel returns to after edits and which is appended below errors.
        /// </summary>
        readonly string mEPKText = string.Empty;
        readonly string mEcuName;
        /// <summary>
        /// Selects what onTextChanged does with the info panel: hide it when creating, restore the
        /// EPK text when changing.
        /// </summary>
        readonly bool mIsCreateEcuDialog;
        /// <summary>
        /// ECU names from A2L files that count as supported, passed to
        /// Validation.isA2LECUTypeSupported on OK.
        /// </summary>
        readonly List<string> SupportedA2LECUTypes;

        #endregion

#pragma warning disable 1591

        #region constructor

        /// <summary>
        /// Constructor for the "Create new ECU" dialog
        /// - The header image will not be shown
        /// - The InfoPanel will not be shown
        /// </summary>
        /// <param name="ecuType"></param>
        /// <param name="ecuName"></param>
        public SetEcuFilesDlg(Type ecuType, string ecuName, List<string> supportedA2LecuTypes)
        {
            InitializeComponent();
            SupportedA2LECUTypes = supportedA2LecuTypes;

            #region initialize members
            mIsCreateEcuDialog = true;
            mEcuName = ecuName;
            mEcuType = ecuType;
            #endregion

            #region components specific for "Create new ECU" dialog
            Text = string.Format(Resources.strCreateNewDevice, ecuName);
            #endregion


            #region set enable states

            // Both boxes are empty here and File.Exists("") is false, so OK starts disabled.
            setEnableStates();

            #endregion

            txtA2LFile.Focus();
        }

        /// <summary>
        /// Constructor for the "Change ECU files" dialog
        /// - The header image will be shown with the image of the ECU
        /// - The InfoPanel will be shown with EPK  of current File set
        /// </summary>
        /// <param name="ecu"></param>
        /// <param name="supportedA2LecuTypes"></param>
        public SetEcuFilesDlg(Ecu ecu, List<string> supportedA2LecuTypes)
        {
            InitializeComponent();
            SupportedA2LECUTypes = supportedA2LecuTypes;
            #region initialize members
            mEcu = ecu;
            mEcuType = ecu.GetType();
            mIsCreateEcuDialog = false;
            #endregion


            // A missing EPK or a missing device controller is shown as the unknown text in the
            // info panel.
            string epk = (mEcu.GetA2LModule().ModPar.Epk != null) ?
                mEcu.GetA2LModule().ModPar.Epk : Resources.strUnknown;

            string id = (mEcu.DeviceController != null) ? mEcu.DeviceController.Identification : Resources.strUnknown;

            // add the EPK + Identification Text
            pnlInfo.Visible = true; 
            mEPKText = string.Format(Resources.strEPKDescription, epk, id);
            pnlInfo.Text = mEPKText;
            pnlInfo.InfoIcon = null;

            #region components specific for "Change ECU files" dialog
            Text = string.Format(Resources.strChangeECUA2LTtile, mEcu.Name);
            HeaderImage = ecu.getImageSmall3D();
            #endregion
            lblA2lFile.Text = "&A2L file:";
            #region set enable states
            setEnableStates();
            #endregion
        }

        #endregion
#pragma warning restore 1591

        #region properties

        /// <summary>
        /// Get file path of current ECU A2L file
        /// </summary>
        public string A2lFile
        {
            get { return txtA2LFile.Text.Trim(); }
        }

        /// <summary>
        /// Get file path of current ECU Datafile
        /// </summary>
        public string DataFile
        {
            get { return txtDataFile.Text.Trim(); }
        }


        #endregion

#pragma warning disable 1591
        #region EventHandler

        private void btnBrowseA2LFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = ApplicationPaths.GetOpenFileDlg();
            ofd.Title = Resources.strPleaseSelectRequiredFile;
            ofd.InitialDirectory = ApplicationPaths.GetLastConfigFilePath(mEcuType);
            ofd.Filter = LicenseVerifier.computeAllowedDataFileFilter(FileTypeCategory.ProgramArchive_A2L_Only, out int _, RaceCon.Common.FilterIncludes.DefaultFilters);
            ofd.CheckFileExists = true;

            if (ofd.ShowDialog(this) != DialogResult.OK) return;

                // The folder is remembered before the checks below, so it is kept even when the
                // file is then rejected.
                ApplicationPaths.SetLastConfigFilePath(mEcuType, ofd.FileName);

                bool isEncryptedFile = Cryptographer.IsEncrypted(ofd.FileName);

                // With A2L but not A2V an unencrypted file is refused, and with A2V but not A2L an
                // encrypted one is refused. With both flags or neither flag, either kind passes on
                // to parsing.
                var targetCommandLicense = LicenseVerifier.computeAllowedDataFileTypes(FileTypeCategory.ProgramArchive_A2L_Only);

                // A2L file type allows file overwrite but does not allow original (unencrypted) file to be loaded
                // while it allows encrypted files with encryption license
                if (targetCommandLicense.HasFlag(FileExtensions.A2L)
                    && !targetCommandLicense.HasFlag(FileExtensions.A2V)
                    && !isEncryptedFile)
                {
                    TaskDialog.MessageBox(this, Application.ProductName, Resources.strLicensePreventUnencryptedFiles,
                        string.Empty, TaskDialogButtons.Ok, SysIcons.Information, false);
                    return;
                }
                // A2L file type that does not allow file overwrite but does allow encrypted file (original file) access
                else if (targetCommandLicense.HasFlag(FileExtensions.A2V)
                         && !targetCommandLicense.HasFlag(FileExtensions.A2L)
                         && isEncryptedFile)
                {
                    TaskDialog.MessageBox(this, Application.ProductName, Resources.strLicensePreventEncryptedFiles,
                        string.Empty, TaskDialogButtons.Ok, SysIcons.Information, false);
                    return;
                }


                // A broken A2L is refused here, before it reaches the text box. OK parses the file
                // again.
                if (!ValreRexFactory.ValidateA2LFile(ofd.FileName))
                {
                    TaskDialog.MessageBox(this, Application.ProductName,
                                          string.Format(Resources.strFailed2ReadA2LFile, Path.GetFileName(ofd.FileName)), string.Empty,
                                          TaskDialogButtons.Ok, SysIcons.Error, false);
                    return;
                }
                txtA2LFile.Text = ofd.FileName;
            setEnableStates();
        }

        private void btnBrowseDataFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = ApplicationPaths.GetOpenFileDlg();
            ofd.Title = Resources.strPleaseSelectRequiredFile;
            ofd.InitialDirectory = ApplicationPaths.GetLastConfigFilePath(mEcuType);
            ofd.Filter = LicenseVerifier.computeAllowedDataFileFilter(FileTypeCategory.DataFiles, out int _, RaceCon.Common.FilterIncludes.DefaultFilters);
            ofd.CheckFileExists = true;
            
            if (ofd.ShowDialog(this) != DialogResult.OK) return;

                ApplicationPaths.SetLastConfigFilePath(mEcuType, ofd.FileName);

                // On rejection the data file box keeps its previous value.
                if (!LicenseVerifier.isAllowedDataFile(ofd.FileName, true)) return;

                txtDataFile.Text = ofd.FileName;
            setEnableStates();
        }

        private void setEnableStates()
        {
            // OK needs an existing A2L file, and the data file counts only when its trimmed text
            // is non-empty. Example: an existing A2L with a blank data box enables OK, while an
            // existing A2L with a data path that does not exist disables it.
            SetButtonState(ButtonsType.OK, string.IsNullOrEmpty(DataFile) ? File.Exists(A2lFile) :
                (File.Exists(A2lFile) && File.Exists(DataFile)));
        }

        private void SetEcuFilesDlg_ButtonClicked(object sender, EventArgs e)
        {
            // OK button shall be handled only
            DialogForm.ButtonsType btn = (DialogForm.ButtonsType) ((Button)sender).Tag;
            // ButtonClicked fires for every dialog button and each button's Tag holds its type, so
            // all buttons except OK return here.
            if (btn != DialogForm.ButtonsType.OK) return;

            Cursor.Current = Cursors.WaitCursor;
            // Carries the outcome to the finally block. Any non-empty value shows the panel and
            // sets DialogResult to None, while empty leaves DialogResult as it is.
            string errorText = string.Empty; // used as error message
            RaceCon.Model.A2LModule a2l = default;
            try
            {
                // The return still runs the finally block, which shows this message.
                if (!ValreRexFactory.ValidateA2LFile(A2lFile, out a2l))
                {
                    errorText = string.Format(Resources.strFailed2ReadFile, Path.GetFileName(A2lFile));
                    return;
                }

                // Custom ECUs skip the type and data file checks and are accepted once their A2L
                // parses.
                if (mEcuType == typeof(CustomEcu) || mEcu is CustomEcu)
                    return;

                string ecuName = a2l.ModPar.Ecu;

                if (!Validation.isA2LECUTypeSupported(ecuName, SupportedA2LECUTypes))
                {
                    // && binds tighter than ||, so the type is refused when a non-CustomEcu type
                    // is set, or when an existing non-custom ECU is edited without a master
                    // license. Only otherwise is the user asked to accept the unknown ECU.
                    if (mEcuType != null && mEcuType != typeof(CustomEcu) ||
                        (mEcu != null && !(mEcu is CustomEcu) && !LicenseVerifier.LicenseProperties.IsMasterLicense))
                    {
                        errorText = string.Format(Resources.strECUNotSupported, ecuName);
                        return;
                    }

                    // Answering No is handled the same as an unsupported type.
                    if (System.Windows.Forms.DialogResult.Yes != TaskDialog.MessageBox(this, Text,
                                                                                       string.Format(Resources.strAskUnknownECUMain, ecuName),
                                                                                            Resources.strAskUnknownECUContent,                                                                                       TaskDialogButtons.YesNo,
                                                                                       SysIcons.Question,
                                                                                       false))
                    {
                        errorText = string.Format(Resources.strECUNotSupported, ecuName);
                        return;
                    }
                }

                // Without a data file there is nothing to compare, so errorText stays empty and
                // the dialog may close.
                if (string.IsNullOrEmpty(DataFile)) return;

                string epk = a2l.ModPar.Epk;
                IDataFile df = DataFileBase.openDataFile(DataFile);
                if (df == null)
                {
                    errorText = string.Format(Resources.strInvalidDataFile, Path.GetFileName(DataFile));
                    return;
                }
                // A mismatch between the data file and the A2L's EPK at its address stores the
                // incompatibility text. A match clears errorText so the dialog may close.
                errorText = !df.epkCheck(a2l.ModPar.AddrEpk, epk) ? Resources.strIncompatibleFileset : string.Empty;

            }
            catch (Exception ex)
            {
                TaskDialog.MessageBox(this, Application.ProductName, string.Format(Resources.strFailed2ReadFile, Path.GetFileName(DataFile)), ex.Message,
                                      TaskDialogButtons.Ok, 
                                      SysIcons.Error, false);
                // errorText is only assigned right before a return or as the last step, so it is
                // still empty here and the finally block leaves the panel alone. None keeps the
                // dialog open after the message.
                DialogResult = DialogResult.None;
            }
            finally
            {
                // do only if at least one error occured
                if (errorText != string.Empty)
                {
                    // The error goes above the EPK text. In create mode mEPKText is empty, so only
                    // the error followed by blank lines remains.
                    pnlInfo.Text = errorText + "\n\n" + mEPKText;
                    pnlInfo.InfoIcon = Resources.errors;
                    pnlInfo.Visible = true;
                    DialogResult = DialogResult.None;
                }
                // Restored on every path, including the early returns and the exception path.
                Cursor.Current = Cursors.Default;
            }
        }

        private void onTextChanged(object sender, EventArgs e)
        {
            // Any edit clears an earlier error: create mode hides the panel, and change mode
            // returns it to the EPK text without an icon.
            if (mIsCreateEcuDialog)
            {
                pnlInfo.Visible = false;
            }
            else
            {
                pnlInfo.InfoIcon = null;
                pnlInfo.Text = mEPKText;
            }
               
            setEnableStates();
    }

#pragma warning restore 1591
        #endregion

        #region overrides
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }
        #endregion

        #region component designer

        private IContainer components = null;
        private Label lblA2lFile;
        private Label lblDatafile;
        private MSRInfoPanel pnlInfo;
        private FileSelectTextBox txtA2LFile;
        private FileSelectTextBox txtDataFile;

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
#pragma warning disable 1591
        private void InitializeComponent()
        {
            this.lblA2lFile = new System.Windows.Forms.Label();
            this.lblDatafile = new System.Windows.Forms.Label();
            this.pnlInfo = new GardeVik.MSRInfoPanel();
            this.txtA2LFile = new GardeVik.FileSelectTextBox();
            this.txtDataFile = new GardeVik.FileSelectTextBox();
            this.SuspendLayout();
            // 
            // lblA2lFile
            // 
            this.lblA2lFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblA2lFile.AutoEllipsis = true;
            this.lblA2lFile.AutoSize = true;
            this.lblA2lFile.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblA2lFile.Location = new System.Drawing.Point(12, 68);
            this.lblA2lFile.Name = "lblA2lFile";
            this.lblA2lFile.Size = new System.Drawing.Size(45, 13);
            this.lblA2lFile.TabIndex = 1;
            this.lblA2lFile.Text = "&A2L file:";
            this.lblA2lFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblDatafile
            // 
            this.lblDatafile.AutoSize = true;
            this.lblDatafile.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblDatafile.Location = new System.Drawing.Point(12, 111);
            this.lblDatafile.Name = "lblDatafile";
            this.lblDatafile.Size = new System.Drawing.Size(46, 13);
            this.lblDatafile.TabIndex = 3;
            this.lblDatafile.Text = "&Datafile:";
            // 
            // pnlInfo
            // 
            this.pnlInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlInfo.BackColor = System.Drawing.SystemColors.Info;
            this.pnlInfo.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.pnlInfo.ForeColor = System.Drawing.SystemColors.InfoText;
            this.pnlInfo.Location = new System.Drawing.Point(12, 157);
            this.pnlInfo.Name = "pnlInfo";
            this.pnlInfo.ShowInfoIcon = true;
            this.pnlInfo.Size = new System.Drawing.Size(600, 222);
            this.pnlInfo.TabIndex = 5;
            this.pnlInfo.Text = "Error!";
            this.pnlInfo.Visible = false;
            // 
            // txtA2LFile
            // 
            this.txtA2LFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtA2LFile.Location = new System.Drawing.Point(12, 83);
            this.txtA2LFile.Margin = new System.Windows.Forms.Padding(0);
            this.txtA2LFile.Name = "txtA2LFile";
            this.txtA2LFile.PromptText = "Please specify an A2L file...";
            this.txtA2LFile.Size = new System.Drawing.Size(600, 22);
            this.txtA2LFile.TabIndex = 2;
            this.txtA2LFile.TextChanged += new System.EventHandler(this.onTextChanged);
            this.txtA2LFile.ButtonClick += new System.EventHandler(this.btnBrowseA2LFile_Click);
            // 
            // txtDataFile
            // 
            this.txtDataFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDataFile.Location = new System.Drawing.Point(12, 126);
            this.txtDataFile.Margin = new System.Windows.Forms.Padding(0);
            this.txtDataFile.Name = "txtDataFile";
            this.txtDataFile.PromptText = "You may specify a corresponding data file...";
            this.txtDataFile.Size = new System.Drawing.Size(600, 22);
            this.txtDataFile.TabIndex = 4;
            this.txtDataFile.TextChanged += new System.EventHandler(this.onTextChanged);
            this.txtDataFile.ButtonClick += new System.EventHandler(this.btnBrowseDataFile_Click);
            // 
            // SetEcuFilesDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(624, 441);
            this.Controls.Add(this.txtDataFile);
            this.Controls.Add(this.txtA2LFile);
            this.Controls.Add(this.lblDatafile);
            this.Controls.Add(this.pnlInfo);
            this.Controls.Add(this.lblA2lFile);
            this.DescriptionText = "At least you have to select an ECU A2L file. You may select a corresponding data " +
    "file.";
            this.HeaderText = "Specify ECU configuration files";
            this.MinimumSize = new System.Drawing.Size(480, 400);
            this.Name = "SetEcuFilesDlg";
            this.Text = "Create a new ECU";
            this.ButtonClicked += new System.EventHandler(this.SetEcuFilesDlg_ButtonClicked);
            this.Controls.SetChildIndex(this.lblA2lFile, 0);
            this.Controls.SetChildIndex(this.pnlInfo, 0);
            this.Controls.SetChildIndex(this.lblDatafile, 0);
            this.Controls.SetChildIndex(this.txtA2LFile, 0);
            this.Controls.SetChildIndex(this.txtDataFile, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
#pragma warning restore 1591
        #endregion
    }
}
