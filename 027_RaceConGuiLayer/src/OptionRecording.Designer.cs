namespace RaceCon.GuiLayer
{
    partial class OptionRecording
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox gbRecordingConfiguration;
        private System.Windows.Forms.TextBox tbFilenamePreview;
        private GardeVik.MSRTextBox tbFilenamePattern;
        private GardeVik.MSRTextBox tbRecordingPath;
        private System.Windows.Forms.ComboBox cbRecordingFormat;
        private RaceCon.GuiLayer.MSRListView lvRecordingPattern;
        private System.Windows.Forms.Button bResetToDefault;
        private GardeVik.MSRErrorProvider errorProvider;
        private System.Windows.Forms.TextBox tbComment;
        private GardeVik.MSRNumericUpDown nudRecordingCount;
        private System.Windows.Forms.ComboBox cmbPathWds;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lblFilenamePattern;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btnBrowseRecordingPath;
        private System.Windows.Forms.Label lblDestination;
        private System.Windows.Forms.Label lblWdsSteamUrlPrefix;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblWdsSteamUrlPrefix = new System.Windows.Forms.Label();
            this.tbRecordingPath = new GardeVik.MSRTextBox();
            this.lblDestination = new System.Windows.Forms.Label();
            this.cmbPathWds = new System.Windows.Forms.ComboBox();
            this.nudRecordingCount = new GardeVik.MSRNumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.bResetToDefault = new System.Windows.Forms.Button();
            this.lvRecordingPattern = new RaceCon.GuiLayer.MSRListView();
            this.btnBrowseRecordingPath = new System.Windows.Forms.Button();
            this.tbFilenamePreview = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.lblFilenamePattern = new System.Windows.Forms.Label();
            this.tbFilenamePattern = new GardeVik.MSRTextBox();
            this.gbRecordingConfiguration = new System.Windows.Forms.GroupBox();
            this.tbComment = new System.Windows.Forms.TextBox();
            this.cbRecordingFormat = new System.Windows.Forms.ComboBox();
            this.errorProvider = new GardeVik.MSRErrorProvider(this.components);
            System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
            System.Windows.Forms.GroupBox gbPath = new System.Windows.Forms.GroupBox();
            System.Windows.Forms.ColumnHeader columnHeader1 = new System.Windows.Forms.ColumnHeader();
            System.Windows.Forms.Label label5 = new System.Windows.Forms.Label();
            gbPath.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudRecordingCount)).BeginInit();
            this.gbRecordingConfiguration.SuspendLayout();
            this.SuspendLayout();
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(6, 22);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(34, 13);
            label2.TabIndex = 1;
            label2.Text = "&Type:";
            label2.Visible = false;
            // 
            // gbPath
            // 
            gbPath.Controls.Add(this.lblWdsSteamUrlPrefix);
            gbPath.Controls.Add(this.tbRecordingPath);
            gbPath.Controls.Add(this.lblDestination);
            gbPath.Controls.Add(this.cmbPathWds);
            gbPath.Controls.Add(this.nudRecordingCount);
            gbPath.Controls.Add(this.label6);
            gbPath.Controls.Add(this.label3);
            gbPath.Controls.Add(this.bResetToDefault);
            gbPath.Controls.Add(this.lvRecordingPattern);
            gbPath.Controls.Add(this.btnBrowseRecordingPath);
            gbPath.Controls.Add(this.tbFilenamePreview);
            gbPath.Controls.Add(this.label4);
            gbPath.Controls.Add(this.lblFilenamePattern);
            gbPath.Controls.Add(this.tbFilenamePattern);
            gbPath.Dock = System.Windows.Forms.DockStyle.Fill;
            gbPath.Location = new System.Drawing.Point(0, 52);
            gbPath.Name = "gbPath";
            gbPath.Size = new System.Drawing.Size(450, 296);
            gbPath.TabIndex = 1;
            gbPath.TabStop = false;
            gbPath.Text = "Path && filename pattern";
            // 
            // lblWdsSteamUrlPrefix
            // 
            this.lblWdsSteamUrlPrefix.AutoSize = true;
            this.lblWdsSteamUrlPrefix.Location = new System.Drawing.Point(111, 50);
            this.lblWdsSteamUrlPrefix.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.lblWdsSteamUrlPrefix.Name = "lblWdsSteamUrlPrefix";
            this.lblWdsSteamUrlPrefix.Size = new System.Drawing.Size(39, 13);
            this.lblWdsSteamUrlPrefix.TabIndex = 2;
            this.lblWdsSteamUrlPrefix.Text = "wds://";
            this.lblWdsSteamUrlPrefix.Visible = false;
            // 
            // tbRecordingPath
            // 
            this.tbRecordingPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbRecordingPath.Location = new System.Drawing.Point(153, 47);
            this.tbRecordingPath.Name = "tbRecordingPath";
            this.tbRecordingPath.PromptText = "";
            this.tbRecordingPath.ReadOnly = true;
            this.tbRecordingPath.Size = new System.Drawing.Size(253, 20);
            this.tbRecordingPath.TabIndex = 3;
            this.tbRecordingPath.TabStop = false;
            this.tbRecordingPath.Validating += new System.ComponentModel.CancelEventHandler(this.tbRecordingPath_Validating);
            // 
            // lblDestination
            // 
            this.lblDestination.AutoSize = true;
            this.lblDestination.Location = new System.Drawing.Point(6, 23);
            this.lblDestination.Name = "lblDestination";
            this.lblDestination.Size = new System.Drawing.Size(63, 13);
            this.lblDestination.TabIndex = 0;
            this.lblDestination.Text = "&Destination:";
            // 
            // cmbPathWds
            // 
            this.cmbPathWds.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbPathWds.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPathWds.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmbPathWds.FormattingEnabled = true;
            this.cmbPathWds.Items.AddRange(new object[] {
            "Record as file into a directory",
            "Record as stream to a WDServer instance"});
            this.cmbPathWds.Location = new System.Drawing.Point(114, 20);
            this.cmbPathWds.Name = "cmbPathWds";
            this.cmbPathWds.Size = new System.Drawing.Size(292, 21);
            this.cmbPathWds.TabIndex = 1;
            this.cmbPathWds.SelectionChangeCommitted += new System.EventHandler(this.cmbPathWds_SelectionChangeCommitted);
            // 
            // nudRecordingCount
            // 
            this.nudRecordingCount.GroupMouseWheelNotifications = false;
            this.nudRecordingCount.Location = new System.Drawing.Point(114, 73);
            this.nudRecordingCount.Maximum = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
            this.nudRecordingCount.Name = "nudRecordingCount";
            this.nudRecordingCount.Size = new System.Drawing.Size(89, 20);
            this.nudRecordingCount.TabIndex = 6;
            this.nudRecordingCount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudRecordingCount.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.nudRecordingCount.ValueChanged += new System.EventHandler(this.cbRecordingFormat_SelectionChangeCommitted);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(6, 75);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(99, 13);
            this.label6.TabIndex = 5;
            this.label6.Text = "&Counter start value:";
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.Location = new System.Drawing.Point(114, 169);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(163, 98);
            this.label3.TabIndex = 10;
            this.label3.Text = "You may use drag&&drop or a double click on the pattern specifiers on the right to add them to the filename pattern.";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // bResetToDefault
            // 
            this.bResetToDefault.Enabled = false;
            this.bResetToDefault.Location = new System.Drawing.Point(114, 125);
            this.bResetToDefault.Name = "bResetToDefault";
            this.bResetToDefault.Size = new System.Drawing.Size(89, 23);
            this.bResetToDefault.TabIndex = 9;
            this.bResetToDefault.Text = "&Reset";
            this.bResetToDefault.UseVisualStyleBackColor = true;
            this.bResetToDefault.Click += new System.EventHandler(this.bResetToDefault_Click);
            // 
            // lvRecordingPattern
            // 
            this.lvRecordingPattern.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvRecordingPattern.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            columnHeader1});
            this.lvRecordingPattern.FullRowSelect = true;
            this.lvRecordingPattern.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvRecordingPattern.LabelWrap = false;
            this.lvRecordingPattern.Location = new System.Drawing.Point(283, 73);
            this.lvRecordingPattern.MultiSelect = false;
            this.lvRecordingPattern.Name = "lvRecordingPattern";
            this.lvRecordingPattern.ShowGroups = false;
            this.lvRecordingPattern.Size = new System.Drawing.Size(123, 217);
            this.lvRecordingPattern.TabIndex = 13;
            this.lvRecordingPattern.UseCompatibleStateImageBehavior = false;
            this.lvRecordingPattern.View = System.Windows.Forms.View.Details;
            this.lvRecordingPattern.ItemActivate += new System.EventHandler(this.lvRecordingPattern_ItemActivate);
            this.lvRecordingPattern.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.lvRecordingPattern_ItemDrag);
            // 
            // columnHeader1
            // 
            columnHeader1.Text = "";
            // 
            // btnBrowseRecordingPath
            // 
            this.btnBrowseRecordingPath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowseRecordingPath.Location = new System.Drawing.Point(412, 45);
            this.btnBrowseRecordingPath.Name = "btnBrowseRecordingPath";
            this.btnBrowseRecordingPath.Size = new System.Drawing.Size(23, 23);
            this.btnBrowseRecordingPath.TabIndex = 4;
            this.btnBrowseRecordingPath.Text = "...";
            this.btnBrowseRecordingPath.UseVisualStyleBackColor = true;
            this.btnBrowseRecordingPath.Click += new System.EventHandler(this.btnBrowseRecordingPath_Click);
            // 
            // tbFilenamePreview
            // 
            this.tbFilenamePreview.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbFilenamePreview.Location = new System.Drawing.Point(114, 270);
            this.tbFilenamePreview.Name = "tbFilenamePreview";
            this.tbFilenamePreview.ReadOnly = true;
            this.tbFilenamePreview.Size = new System.Drawing.Size(163, 20);
            this.tbFilenamePreview.TabIndex = 12;
            this.tbFilenamePreview.TabStop = false;
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 273);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(92, 13);
            this.label4.TabIndex = 11;
            this.label4.Text = "Filename preview:";
            // 
            // lblFilenamePattern
            // 
            this.lblFilenamePattern.AutoSize = true;
            this.lblFilenamePattern.Location = new System.Drawing.Point(6, 102);
            this.lblFilenamePattern.Name = "lblFilenamePattern";
            this.lblFilenamePattern.Size = new System.Drawing.Size(88, 13);
            this.lblFilenamePattern.TabIndex = 7;
            this.lblFilenamePattern.Text = "&Filename pattern:";
            // 
            // tbFilenamePattern
            // 
            this.tbFilenamePattern.AcceptsReturn = true;
            this.tbFilenamePattern.AllowDrop = true;
            this.tbFilenamePattern.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbFilenamePattern.Location = new System.Drawing.Point(114, 99);
            this.tbFilenamePattern.MnemonicControl = this.lblFilenamePattern;
            this.tbFilenamePattern.Name = "tbFilenamePattern";
            this.tbFilenamePattern.Size = new System.Drawing.Size(163, 20);
            this.tbFilenamePattern.TabIndex = 8;
            this.tbFilenamePattern.TabStop = false;
            this.tbFilenamePattern.TextChanged += new System.EventHandler(this.tbFilenamePattern_TextChanged);
            this.tbFilenamePattern.DragDrop += new System.Windows.Forms.DragEventHandler(this.tbFilenamePattern_DragDrop);
            this.tbFilenamePattern.DragOver += new System.Windows.Forms.DragEventHandler(this.tbFilenamePattern_DragOver);
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new System.Drawing.Point(6, 22);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(54, 13);
            label5.TabIndex = 0;
            label5.Text = "&Comment:";
            // 
            // gbRecordingConfiguration
            // 
            this.gbRecordingConfiguration.Controls.Add(this.tbComment);
            this.gbRecordingConfiguration.Controls.Add(label5);
            this.gbRecordingConfiguration.Controls.Add(label2);
            this.gbRecordingConfiguration.Controls.Add(this.cbRecordingFormat);
            this.gbRecordingConfiguration.Dock = System.Windows.Forms.DockStyle.Top;
            this.gbRecordingConfiguration.Location = new System.Drawing.Point(0, 0);
            this.gbRecordingConfiguration.Name = "gbRecordingConfiguration";
            this.gbRecordingConfiguration.Size = new System.Drawing.Size(450, 52);
            this.gbRecordingConfiguration.TabIndex = 0;
            this.gbRecordingConfiguration.TabStop = false;
            this.gbRecordingConfiguration.Text = "Configuration";
            // 
            // tbComment
            // 
            this.tbComment.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbComment.Location = new System.Drawing.Point(114, 19);
            this.tbComment.MaxLength = 1000;
            this.tbComment.Name = "tbComment";
            this.tbComment.Size = new System.Drawing.Size(292, 20);
            this.tbComment.TabIndex = 2;
            // 
            // cbRecordingFormat
            // 
            this.cbRecordingFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbRecordingFormat.Enabled = false;
            this.cbRecordingFormat.Location = new System.Drawing.Point(114, 19);
            this.cbRecordingFormat.Name = "cbRecordingFormat";
            this.cbRecordingFormat.Size = new System.Drawing.Size(163, 21);
            this.cbRecordingFormat.TabIndex = 3;
            this.cbRecordingFormat.Visible = false;
            this.cbRecordingFormat.SelectionChangeCommitted += new System.EventHandler(this.cbRecordingFormat_SelectionChangeCommitted);
            // 
            // OptionRecording
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(gbPath);
            this.Controls.Add(this.gbRecordingConfiguration);
            this.Name = "OptionRecording";
            this.Size = new System.Drawing.Size(450, 348);
            gbPath.ResumeLayout(false);
            gbPath.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudRecordingCount)).EndInit();
            this.gbRecordingConfiguration.ResumeLayout(false);
            this.gbRecordingConfiguration.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
