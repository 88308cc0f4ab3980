namespace RaceCon.GuiLayer
{
    internal partial class ActionSaveDlg
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblFilenamePattern;
        private System.Windows.Forms.Label lblFilenamePreview;
        private System.Windows.Forms.Label lblPath;
        private GardeVik.MSRTextBox txtFilenamePreview;
        private GardeVik.MSRTextBox txtSavePath;
        private GardeVik.MSRTextBox txtFilenamePattern;
        private System.Windows.Forms.Button btnBrowsePath;
        private System.Windows.Forms.Label lblSelectPattern;
        private RaceCon.GuiLayer.MSRListView lvSavePattern;
        private System.Windows.Forms.Button btnResetToDefault;
        private System.Windows.Forms.Label lblFileType;
        private System.Windows.Forms.Label lblCounterStart;
        private System.Windows.Forms.NumericUpDown nudCounterStartValue;
        private System.Windows.Forms.ComboBox cmbFileType;
        private System.Windows.Forms.Button btnLoadParameterDefinition;
        private GardeVik.MSRTextBox txtParameterDefinition;
        private System.Windows.Forms.CheckBox chkForceToOverwriteFile;
        private System.Windows.Forms.Label lblParameterFile;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblFilenamePattern = new System.Windows.Forms.Label();
            this.lblFilenamePreview = new System.Windows.Forms.Label();
            this.lblPath = new System.Windows.Forms.Label();
            this.txtFilenamePreview = new GardeVik.MSRTextBox();
            this.txtSavePath = new GardeVik.MSRTextBox();
            this.txtFilenamePattern = new GardeVik.MSRTextBox();
            this.btnBrowsePath = new System.Windows.Forms.Button();
            this.lblSelectPattern = new System.Windows.Forms.Label();
            this.lvSavePattern = new RaceCon.GuiLayer.MSRListView();
            this.btnResetToDefault = new System.Windows.Forms.Button();
            this.lblFileType = new System.Windows.Forms.Label();
            this.lblCounterStart = new System.Windows.Forms.Label();
            this.nudCounterStartValue = new System.Windows.Forms.NumericUpDown();
            this.cmbFileType = new System.Windows.Forms.ComboBox();
            this.btnLoadParameterDefinition = new System.Windows.Forms.Button();
            this.txtParameterDefinition = new GardeVik.MSRTextBox();
            this.lblParameterFile = new System.Windows.Forms.Label();
            this.chkForceToOverwriteFile = new System.Windows.Forms.CheckBox();
            System.Windows.Forms.Label lblToolTip = new System.Windows.Forms.Label();
            System.Windows.Forms.ColumnHeader columnPattern = new System.Windows.Forms.ColumnHeader();
            ((System.ComponentModel.ISupportInitialize)(this.nudCounterStartValue)).BeginInit();
            this.SuspendLayout();
            //
            // lblToolTip
            //
            lblToolTip.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            lblToolTip.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            lblToolTip.Location = new System.Drawing.Point(224, 174);
            lblToolTip.Name = "lblToolTip";
            lblToolTip.Size = new System.Drawing.Size(120, 78);
            lblToolTip.TabIndex = 12;
            lblToolTip.Text = "Use Drag && Drop or a double click on the pattern specifiers on the right, to add them to the filename pattern.";
            //
            // columnPattern
            //
            columnPattern.Text = "";
            //
            // lblFilenamePattern
            //
            this.lblFilenamePattern.AutoSize = true;
            this.lblFilenamePattern.Location = new System.Drawing.Point(10, 113);
            this.lblFilenamePattern.Name = "lblFilenamePattern";
            this.lblFilenamePattern.Size = new System.Drawing.Size(88, 13);
            this.lblFilenamePattern.TabIndex = 4;
            this.lblFilenamePattern.Text = "&Filename pattern:";
            //
            // lblFilenamePreview
            //
            this.lblFilenamePreview.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.lblFilenamePreview.AutoSize = true;
            this.lblFilenamePreview.Location = new System.Drawing.Point(10, 272);
            this.lblFilenamePreview.Name = "lblFilenamePreview";
            this.lblFilenamePreview.Size = new System.Drawing.Size(92, 13);
            this.lblFilenamePreview.TabIndex = 14;
            this.lblFilenamePreview.Text = "Filename pre&view:";
            //
            // lblPath
            //
            this.lblPath.AutoSize = true;
            this.lblPath.Location = new System.Drawing.Point(10, 68);
            this.lblPath.Name = "lblPath";
            this.lblPath.Size = new System.Drawing.Size(32, 13);
            this.lblPath.TabIndex = 1;
            this.lblPath.Text = "&Path:";
            //
            // txtFilenamePreview
            //
            this.txtFilenamePreview.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtFilenamePreview.BackColor = System.Drawing.SystemColors.Window;
            this.txtFilenamePreview.ForeColor = System.Drawing.SystemColors.GrayText;
            this.txtFilenamePreview.Location = new System.Drawing.Point(13, 288);
            this.txtFilenamePreview.MnemonicControl = this.lblFilenamePreview;
            this.txtFilenamePreview.Name = "txtFilenamePreview";
            this.txtFilenamePreview.ReadOnly = true;
            this.txtFilenamePreview.Size = new System.Drawing.Size(331, 20);
            this.txtFilenamePreview.TabIndex = 15;
            //
            // txtSavePath
            //
            this.txtSavePath.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtSavePath.BackColor = System.Drawing.SystemColors.Window;
            this.txtSavePath.ForeColor = System.Drawing.SystemColors.GrayText;
            this.txtSavePath.Location = new System.Drawing.Point(13, 84);
            this.txtSavePath.MnemonicControl = this.lblFilenamePreview;
            this.txtSavePath.Name = "txtSavePath";
            this.txtSavePath.ReadOnly = true;
            this.txtSavePath.Size = new System.Drawing.Size(441, 20);
            this.txtSavePath.TabIndex = 2;
            //
            // txtFilenamePattern
            //
            this.txtFilenamePattern.AllowDrop = true;
            this.txtFilenamePattern.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtFilenamePattern.Location = new System.Drawing.Point(13, 129);
            this.txtFilenamePattern.MnemonicControl = this.lblFilenamePreview;
            this.txtFilenamePattern.Name = "txtFilenamePattern";
            this.txtFilenamePattern.Size = new System.Drawing.Size(265, 20);
            this.txtFilenamePattern.TabIndex = 6;
            this.txtFilenamePattern.TextChanged += new System.EventHandler(this.TxtFilenamePatternTextChanged);
            this.txtFilenamePattern.DragDrop += new System.Windows.Forms.DragEventHandler(this.TxtFilenamePatternDragDrop);
            this.txtFilenamePattern.DragEnter += new System.Windows.Forms.DragEventHandler(this.TxtFilenamePatternDragEnter);
            this.txtFilenamePattern.DragOver += new System.Windows.Forms.DragEventHandler(this.TxtFilenamePatternDragOver);
            this.txtFilenamePattern.DragLeave += new System.EventHandler(this.TxtFilenamePatternDragLeave);
            //
            // btnBrowsePath
            //
            this.btnBrowsePath.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnBrowsePath.Location = new System.Drawing.Point(460, 83);
            this.btnBrowsePath.Name = "btnBrowsePath";
            this.btnBrowsePath.Size = new System.Drawing.Size(30, 22);
            this.btnBrowsePath.TabIndex = 3;
            this.btnBrowsePath.Text = "...";
            this.btnBrowsePath.UseVisualStyleBackColor = true;
            this.btnBrowsePath.Click += new System.EventHandler(this.BtnBrowsePathClick);
            //
            // lblSelectPattern
            //
            this.lblSelectPattern.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblSelectPattern.AutoSize = true;
            this.lblSelectPattern.Location = new System.Drawing.Point(350, 113);
            this.lblSelectPattern.Name = "lblSelectPattern";
            this.lblSelectPattern.Size = new System.Drawing.Size(65, 13);
            this.lblSelectPattern.TabIndex = 5;
            this.lblSelectPattern.Text = "&Add pattern:";
            //
            // lvSavePattern
            //
            this.lvSavePattern.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.lvSavePattern.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { columnPattern });
            this.lvSavePattern.FullRowSelect = true;
            this.lvSavePattern.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvSavePattern.LabelWrap = false;
            this.lvSavePattern.Location = new System.Drawing.Point(350, 129);
            this.lvSavePattern.MultiSelect = false;
            this.lvSavePattern.Name = "lvSavePattern";
            this.lvSavePattern.ShowGroups = false;
            this.lvSavePattern.Size = new System.Drawing.Size(140, 179);
            this.lvSavePattern.TabIndex = 16;
            this.lvSavePattern.UseCompatibleStateImageBehavior = false;
            this.lvSavePattern.View = System.Windows.Forms.View.Details;
            this.lvSavePattern.ItemActivate += new System.EventHandler(this.LvSaveWpPatternItemActivate);
            this.lvSavePattern.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.LvSavePatternItemDrag);
            //
            // btnResetToDefault
            //
            this.btnResetToDefault.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnResetToDefault.Location = new System.Drawing.Point(284, 128);
            this.btnResetToDefault.Name = "btnResetToDefault";
            this.btnResetToDefault.Size = new System.Drawing.Size(60, 22);
            this.btnResetToDefault.TabIndex = 7;
            this.btnResetToDefault.Text = "&Reset";
            this.btnResetToDefault.UseVisualStyleBackColor = true;
            this.btnResetToDefault.Click += new System.EventHandler(this.BtnResetToDefaultClick);
            //
            // lblFileType
            //
            this.lblFileType.AutoSize = true;
            this.lblFileType.Location = new System.Drawing.Point(10, 203);
            this.lblFileType.Name = "lblFileType";
            this.lblFileType.Size = new System.Drawing.Size(49, 13);
            this.lblFileType.TabIndex = 10;
            this.lblFileType.Text = "File &type:";
            //
            // lblCounterStart
            //
            this.lblCounterStart.AutoSize = true;
            this.lblCounterStart.Location = new System.Drawing.Point(10, 158);
            this.lblCounterStart.Name = "lblCounterStart";
            this.lblCounterStart.Size = new System.Drawing.Size(99, 13);
            this.lblCounterStart.TabIndex = 8;
            this.lblCounterStart.Text = "&Counter start value:";
            //
            // nudCounterStartValue
            //
            this.nudCounterStartValue.Location = new System.Drawing.Point(13, 174);
            this.nudCounterStartValue.Name = "nudCounterStartValue";
            this.nudCounterStartValue.Size = new System.Drawing.Size(96, 20);
            this.nudCounterStartValue.TabIndex = 9;
            this.nudCounterStartValue.ValueChanged += new System.EventHandler(this.NudCounterStartValueValueChanged);
            //
            // cmbFileType
            //
            this.cmbFileType.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.cmbFileType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFileType.Location = new System.Drawing.Point(13, 219);
            this.cmbFileType.MaxDropDownItems = 4;
            this.cmbFileType.Name = "cmbFileType";
            this.cmbFileType.Size = new System.Drawing.Size(187, 21);
            this.cmbFileType.TabIndex = 11;
            this.cmbFileType.SelectedIndexChanged += new System.EventHandler(this.CmbFileTypeSelectedIndexChanged);
            //
            // btnLoadParameterDefinition
            //
            this.btnLoadParameterDefinition.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnLoadParameterDefinition.Location = new System.Drawing.Point(460, 332);
            this.btnLoadParameterDefinition.Name = "btnLoadParameterDefinition";
            this.btnLoadParameterDefinition.Size = new System.Drawing.Size(30, 22);
            this.btnLoadParameterDefinition.TabIndex = 19;
            this.btnLoadParameterDefinition.Text = "...";
            this.btnLoadParameterDefinition.UseVisualStyleBackColor = true;
            this.btnLoadParameterDefinition.Click += new System.EventHandler(this.BtnLoadParameterDefinitionClick);
            //
            // txtParameterDefinition
            //
            this.txtParameterDefinition.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtParameterDefinition.BackColor = System.Drawing.SystemColors.Window;
            this.txtParameterDefinition.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtParameterDefinition.Location = new System.Drawing.Point(13, 333);
            this.txtParameterDefinition.MnemonicControl = this.lblParameterFile;
            this.txtParameterDefinition.Name = "txtParameterDefinition";
            this.txtParameterDefinition.Size = new System.Drawing.Size(441, 20);
            this.txtParameterDefinition.TabIndex = 18;
            //
            // lblParameterFile
            //
            this.lblParameterFile.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.lblParameterFile.AutoSize = true;
            this.lblParameterFile.Location = new System.Drawing.Point(10, 317);
            this.lblParameterFile.Name = "lblParameterFile";
            this.lblParameterFile.Size = new System.Drawing.Size(103, 13);
            this.lblParameterFile.TabIndex = 17;
            this.lblParameterFile.Text = "Parameter &definition:";
            //
            // chkForceToOverwriteFile
            //
            this.chkForceToOverwriteFile.AutoSize = true;
            this.chkForceToOverwriteFile.Location = new System.Drawing.Point(13, 246);
            this.chkForceToOverwriteFile.Name = "chkForceToOverwriteFile";
            this.chkForceToOverwriteFile.Size = new System.Drawing.Size(165, 17);
            this.chkForceToOverwriteFile.TabIndex = 13;
            this.chkForceToOverwriteFile.Text = "Force to &overwrite existing file";
            this.chkForceToOverwriteFile.UseVisualStyleBackColor = true;
            this.chkForceToOverwriteFile.CheckedChanged += new System.EventHandler(this.ChkForceToOverwriteFileCheckedChanged);
            //
            // ActionSaveDlg
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(505, 418);
            this.Controls.Add(this.chkForceToOverwriteFile);
            this.Controls.Add(this.lblParameterFile);
            this.Controls.Add(this.btnLoadParameterDefinition);
            this.Controls.Add(this.txtParameterDefinition);
            this.Controls.Add(this.cmbFileType);
            this.Controls.Add(this.nudCounterStartValue);
            this.Controls.Add(this.lblCounterStart);
            this.Controls.Add(this.lblFileType);
            this.Controls.Add(this.btnResetToDefault);
            this.Controls.Add(this.lvSavePattern);
            this.Controls.Add(this.lblSelectPattern);
            this.Controls.Add(this.btnBrowsePath);
            this.Controls.Add(this.txtFilenamePattern);
            this.Controls.Add(this.txtSavePath);
            this.Controls.Add(this.txtFilenamePreview);
            this.Controls.Add(this.lblPath);
            this.Controls.Add(this.lblFilenamePreview);
            this.Controls.Add(this.lblFilenamePattern);
            this.Controls.Add(lblToolTip);
            this.DescriptionText = "Select a path to save the work page to.";
            this.MinimumSize = new System.Drawing.Size(521, 456);
            this.Name = "ActionSaveDlg";
            this.Controls.SetChildIndex(lblToolTip, 0);
            this.Controls.SetChildIndex(this.lblFilenamePattern, 0);
            this.Controls.SetChildIndex(this.lblFilenamePreview, 0);
            this.Controls.SetChildIndex(this.lblPath, 0);
            this.Controls.SetChildIndex(this.txtFilenamePreview, 0);
            this.Controls.SetChildIndex(this.txtSavePath, 0);
            this.Controls.SetChildIndex(this.txtFilenamePattern, 0);
            this.Controls.SetChildIndex(this.btnBrowsePath, 0);
            this.Controls.SetChildIndex(this.lblSelectPattern, 0);
            this.Controls.SetChildIndex(this.lvSavePattern, 0);
            this.Controls.SetChildIndex(this.btnResetToDefault, 0);
            this.Controls.SetChildIndex(this.lblFileType, 0);
            this.Controls.SetChildIndex(this.lblCounterStart, 0);
            this.Controls.SetChildIndex(this.nudCounterStartValue, 0);
            this.Controls.SetChildIndex(this.cmbFileType, 0);
            this.Controls.SetChildIndex(this.txtParameterDefinition, 0);
            this.Controls.SetChildIndex(this.btnLoadParameterDefinition, 0);
            this.Controls.SetChildIndex(this.lblParameterFile, 0);
            this.Controls.SetChildIndex(this.chkForceToOverwriteFile, 0);
            ((System.ComponentModel.ISupportInitialize)(this.nudCounterStartValue)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
