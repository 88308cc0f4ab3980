namespace RaceCon.GuiLayer
{
	partial class OptionRecording
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Windows.Forms.Label lblType;
			System.Windows.Forms.GroupBox gbPath;
			System.Windows.Forms.TableLayoutPanel tlpPath;
			System.Windows.Forms.ColumnHeader headerResolution;
			System.Windows.Forms.Label label5;
			System.Windows.Forms.GroupBox gbConfig;
			System.Windows.Forms.TableLayoutPanel tlpConfig;
			this.lblDest = new System.Windows.Forms.Label();
			this.tbPreview = new System.Windows.Forms.TextBox();
			this.lblInfo = new System.Windows.Forms.Label();
			this.lblPreview = new System.Windows.Forms.Label();
			this.btnReset = new System.Windows.Forms.Button();
			this.cbType = new System.Windows.Forms.ComboBox();
			this.tbPath = new GardeVik.MSRTextBox();
			this.lblPrefix = new System.Windows.Forms.Label();
			this.cmbDest = new System.Windows.Forms.ComboBox();
			this.tbPattern = new GardeVik.MSRTextBox();
			this.lblPattern = new System.Windows.Forms.Label();
			this.lblCount = new System.Windows.Forms.Label();
			this.nudCount = new GardeVik.MSRNumericUpDown();
			this.lvPattern = new RaceCon.GuiLayer.MSRListView();
			this.btnPath = new System.Windows.Forms.Button();
			this.tbComment = new System.Windows.Forms.TextBox();
			lblType = new System.Windows.Forms.Label();
			gbPath = new System.Windows.Forms.GroupBox();
			tlpPath = new System.Windows.Forms.TableLayoutPanel();
			headerResolution = new System.Windows.Forms.ColumnHeader();
			label5 = new System.Windows.Forms.Label();
			gbConfig = new System.Windows.Forms.GroupBox();
			tlpConfig = new System.Windows.Forms.TableLayoutPanel();
			gbPath.SuspendLayout();
			tlpPath.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudCount)).BeginInit();
			gbConfig.SuspendLayout();
			tlpConfig.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblType
			// 
			lblType.AutoSize = true;
			lblType.Location = new System.Drawing.Point(3, 58);
			lblType.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
			lblType.Name = "lblType";
			lblType.Size = new System.Drawing.Size(34, 13);
			lblType.TabIndex = 5;
			lblType.Text = "&Type:";
			lblType.Visible = false;
			// 
			// gbPath
			// 
			gbPath.Controls.Add(tlpPath);
			gbPath.Dock = System.Windows.Forms.DockStyle.Fill;
			gbPath.Location = new System.Drawing.Point(0, 45);
			gbPath.Name = "gbPath";
			gbPath.Size = new System.Drawing.Size(447, 278);
			gbPath.TabIndex = 1;
			gbPath.TabStop = false;
			gbPath.Text = "Path && filename pattern";
			// 
			// tlpPath
			// 
			tlpPath.ColumnCount = 4;
			tlpPath.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			tlpPath.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			tlpPath.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			tlpPath.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			tlpPath.Controls.Add(this.lblDest, 0, 0);
			tlpPath.Controls.Add(this.tbPreview, 1, 7);
			tlpPath.Controls.Add(this.lblInfo, 1, 6);
			tlpPath.Controls.Add(this.lblPreview, 0, 7);
			tlpPath.Controls.Add(lblType, 0, 2);
			tlpPath.Controls.Add(this.btnReset, 1, 5);
			tlpPath.Controls.Add(this.cbType, 1, 2);
			tlpPath.Controls.Add(this.tbPath, 1, 1);
			tlpPath.Controls.Add(this.lblPrefix, 0, 1);
			tlpPath.Controls.Add(this.cmbDest, 1, 0);
			tlpPath.Controls.Add(this.tbPattern, 1, 4);
			tlpPath.Controls.Add(this.lblPattern, 0, 4);
			tlpPath.Controls.Add(this.lblCount, 0, 3);
			tlpPath.Controls.Add(this.nudCount, 1, 3);
			tlpPath.Controls.Add(this.lvPattern, 2, 3);
			tlpPath.Controls.Add(this.btnPath, 3, 1);
			tlpPath.Dock = System.Windows.Forms.DockStyle.Fill;
			tlpPath.Location = new System.Drawing.Point(3, 16);
			tlpPath.Name = "tlpPath";
			tlpPath.RowCount = 8;
			tlpPath.RowStyles.Add(new System.Windows.Forms.RowStyle());
			tlpPath.RowStyles.Add(new System.Windows.Forms.RowStyle());
			tlpPath.RowStyles.Add(new System.Windows.Forms.RowStyle());
			tlpPath.RowStyles.Add(new System.Windows.Forms.RowStyle());
			tlpPath.RowStyles.Add(new System.Windows.Forms.RowStyle());
			tlpPath.RowStyles.Add(new System.Windows.Forms.RowStyle());
			tlpPath.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			tlpPath.RowStyles.Add(new System.Windows.Forms.RowStyle());
			tlpPath.Size = new System.Drawing.Size(441, 259);
			tlpPath.TabIndex = 0;
			// 
			// lblDest
			// 
			this.lblDest.AutoSize = true;
			this.lblDest.Location = new System.Drawing.Point(3, 5);
			this.lblDest.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
			this.lblDest.Name = "lblDest";
			this.lblDest.Size = new System.Drawing.Size(63, 13);
			this.lblDest.TabIndex = 0;
			this.lblDest.Text = "&Destination:";
			// 
			// tbPreview
			// 
			this.tbPreview.Dock = System.Windows.Forms.DockStyle.Top;
			this.tbPreview.Location = new System.Drawing.Point(108, 236);
			this.tbPreview.Name = "tbPreview";
			this.tbPreview.ReadOnly = true;
			this.tbPreview.Size = new System.Drawing.Size(181, 20);
			this.tbPreview.TabIndex = 14;
			this.tbPreview.TabStop = false;
			// 
			// lblInfo
			// 
			this.lblInfo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblInfo.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			this.lblInfo.Location = new System.Drawing.Point(108, 161);
			this.lblInfo.Name = "lblInfo";
			this.lblInfo.Size = new System.Drawing.Size(181, 72);
			this.lblInfo.TabIndex = 12;
			this.lblInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblPreview
			// 
			this.lblPreview.AutoSize = true;
			this.lblPreview.Location = new System.Drawing.Point(3, 238);
			this.lblPreview.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
			this.lblPreview.Name = "lblPreview";
			this.lblPreview.Size = new System.Drawing.Size(92, 13);
			this.lblPreview.TabIndex = 13;
			this.lblPreview.Text = "Filename preview:";
			// 
			// btnReset
			// 
			this.btnReset.AutoSize = true;
			this.btnReset.Enabled = false;
			this.btnReset.Location = new System.Drawing.Point(108, 135);
			this.btnReset.Name = "btnReset";
			this.btnReset.Size = new System.Drawing.Size(45, 23);
			this.btnReset.TabIndex = 11;
			this.btnReset.Text = "&Reset";
			this.btnReset.UseVisualStyleBackColor = true;
			this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
			// 
			// cbType
			// 
			this.cbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbType.Enabled = false;
			this.cbType.Location = new System.Drawing.Point(108, 56);
			this.cbType.Name = "cbType";
			this.cbType.Size = new System.Drawing.Size(96, 21);
			this.cbType.TabIndex = 6;
			this.cbType.Visible = false;
			this.cbType.SelectionChangeCommitted += new System.EventHandler(this.Pattern_Changed);
			// 
			// tbPath
			// 
			tlpPath.SetColumnSpan(this.tbPath, 2);
			this.tbPath.Dock = System.Windows.Forms.DockStyle.Top;
			this.tbPath.Location = new System.Drawing.Point(108, 30);
			this.tbPath.Name = "tbPath";
			this.tbPath.PromptText = "";
			this.tbPath.ReadOnly = true;
			this.tbPath.Size = new System.Drawing.Size(285, 20);
			this.tbPath.TabIndex = 3;
			this.tbPath.TabStop = false;
			this.tbPath.Validating += new System.ComponentModel.CancelEventHandler(this.tbPath_Validating);
			// 
			// lblPrefix
			// 
			this.lblPrefix.AutoSize = true;
			this.lblPrefix.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblPrefix.Location = new System.Drawing.Point(3, 32);
			this.lblPrefix.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
			this.lblPrefix.Name = "lblPrefix";
			this.lblPrefix.Size = new System.Drawing.Size(99, 13);
			this.lblPrefix.TabIndex = 2;
			this.lblPrefix.Text = "wds://";
			this.lblPrefix.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.lblPrefix.Visible = false;
			// 
			// cmbDest
			// 
			tlpPath.SetColumnSpan(this.cmbDest, 2);
			this.cmbDest.Dock = System.Windows.Forms.DockStyle.Top;
			this.cmbDest.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbDest.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmbDest.FormattingEnabled = true;
			this.cmbDest.Items.AddRange(new object[] {
            "Record as file into a directory",
            "Record as stream to a WDServer instance"});
			this.cmbDest.Location = new System.Drawing.Point(108, 3);
			this.cmbDest.Name = "cmbDest";
			this.cmbDest.Size = new System.Drawing.Size(285, 21);
			this.cmbDest.TabIndex = 1;
			this.cmbDest.SelectionChangeCommitted += new System.EventHandler(this.cmbDest_SelectionChangeCommitted);
			// 
			// tbPattern
			// 
			this.tbPattern.AcceptsReturn = true;
			this.tbPattern.AllowDrop = true;
			this.tbPattern.Dock = System.Windows.Forms.DockStyle.Top;
			this.tbPattern.Location = new System.Drawing.Point(108, 109);
			this.tbPattern.MnemonicControl = this.lblPattern;
			this.tbPattern.Name = "tbPattern";
			this.tbPattern.Size = new System.Drawing.Size(181, 20);
			this.tbPattern.TabIndex = 10;
			this.tbPattern.TabStop = false;
			this.tbPattern.TextChanged += new System.EventHandler(this.Pattern_Changed);
			this.tbPattern.DragDrop += new System.Windows.Forms.DragEventHandler(this.tbPattern_DragDrop);
			this.tbPattern.DragOver += new System.Windows.Forms.DragEventHandler(this.tbPattern_DragOver);
			// 
			// lblPattern
			// 
			this.lblPattern.AutoSize = true;
			this.lblPattern.Location = new System.Drawing.Point(3, 111);
			this.lblPattern.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
			this.lblPattern.Name = "lblPattern";
			this.lblPattern.Size = new System.Drawing.Size(88, 13);
			this.lblPattern.TabIndex = 9;
			this.lblPattern.Text = "&Filename pattern:";
			// 
			// lblCount
			// 
			this.lblCount.AutoSize = true;
			this.lblCount.Location = new System.Drawing.Point(3, 85);
			this.lblCount.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
			this.lblCount.Name = "lblCount";
			this.lblCount.Size = new System.Drawing.Size(99, 13);
			this.lblCount.TabIndex = 7;
			this.lblCount.Text = "&Counter start value:";
			// 
			// nudCount
			// 
			this.nudCount.Location = new System.Drawing.Point(108, 83);
			this.nudCount.Name = "nudCount";
			this.nudCount.Size = new System.Drawing.Size(81, 20);
			this.nudCount.TabIndex = 8;
			this.nudCount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.nudCount.ValueChanged += new System.EventHandler(this.Pattern_Changed);
			// 
			// lvPattern
			// 
			this.lvPattern.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            headerResolution});
			tlpPath.SetColumnSpan(this.lvPattern, 2);
			this.lvPattern.Dock = System.Windows.Forms.DockStyle.Right;
			this.lvPattern.FullRowSelect = true;
			this.lvPattern.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.lvPattern.HideSelection = false;
			this.lvPattern.LabelWrap = false;
			this.lvPattern.Location = new System.Drawing.Point(295, 83);
			this.lvPattern.MultiSelect = false;
			this.lvPattern.Name = "lvPattern";
			tlpPath.SetRowSpan(this.lvPattern, 5);
			this.lvPattern.ShowGroups = false;
			this.lvPattern.Size = new System.Drawing.Size(143, 173);
			this.lvPattern.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.lvPattern.TabIndex = 15;
			this.lvPattern.UseCompatibleStateImageBehavior = false;
			this.lvPattern.View = System.Windows.Forms.View.Details;
			this.lvPattern.ItemActivate += new System.EventHandler(this.lvPattern_ItemActivate);
			this.lvPattern.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.lvPattern_ItemDrag);
			// 
			// headerResolution
			// 
			headerResolution.Text = "";
			// 
			// btnPath
			// 
			this.btnPath.AutoSize = true;
			this.btnPath.Location = new System.Drawing.Point(399, 27);
			this.btnPath.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
			this.btnPath.Name = "btnPath";
			this.btnPath.Size = new System.Drawing.Size(26, 23);
			this.btnPath.TabIndex = 4;
			this.btnPath.Text = "...";
			this.btnPath.UseVisualStyleBackColor = true;
			this.btnPath.Click += new System.EventHandler(this.btnPath_Click);
			// 
			// label5
			// 
			label5.AutoSize = true;
			label5.Location = new System.Drawing.Point(3, 5);
			label5.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
			label5.Name = "label5";
			label5.Size = new System.Drawing.Size(54, 13);
			label5.TabIndex = 0;
			label5.Text = "&Comment:";
			// 
			// gbConfig
			// 
			gbConfig.AutoSize = true;
			gbConfig.Controls.Add(tlpConfig);
			gbConfig.Dock = System.Windows.Forms.DockStyle.Top;
			gbConfig.Location = new System.Drawing.Point(0, 0);
			gbConfig.Name = "gbConfig";
			gbConfig.Size = new System.Drawing.Size(447, 45);
			gbConfig.TabIndex = 0;
			gbConfig.TabStop = false;
			gbConfig.Text = "Configuration";
			// 
			// tlpConfig
			// 
			tlpConfig.AutoSize = true;
			tlpConfig.ColumnCount = 2;
			tlpConfig.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			tlpConfig.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			tlpConfig.Controls.Add(this.tbComment, 1, 0);
			tlpConfig.Controls.Add(label5, 0, 0);
			tlpConfig.Dock = System.Windows.Forms.DockStyle.Fill;
			tlpConfig.Location = new System.Drawing.Point(3, 16);
			tlpConfig.Name = "tlpConfig";
			tlpConfig.RowCount = 1;
			tlpConfig.RowStyles.Add(new System.Windows.Forms.RowStyle());
			tlpConfig.Size = new System.Drawing.Size(441, 26);
			tlpConfig.TabIndex = 0;
			// 
			// tbComment
			// 
			this.tbComment.Dock = System.Windows.Forms.DockStyle.Top;
			this.tbComment.Location = new System.Drawing.Point(63, 3);
			this.tbComment.MaxLength = 1000;
			this.tbComment.Name = "tbComment";
			this.tbComment.Size = new System.Drawing.Size(375, 20);
			this.tbComment.TabIndex = 1;
			// 
			// OptionRecording
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(gbPath);
			this.Controls.Add(gbConfig);
			this.Name = "OptionRecording";
			this.Size = new System.Drawing.Size(447, 323);
			gbPath.ResumeLayout(false);
			tlpPath.ResumeLayout(false);
			tlpPath.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudCount)).EndInit();
			gbConfig.ResumeLayout(false);
			gbConfig.PerformLayout();
			tlpConfig.ResumeLayout(false);
			tlpConfig.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.TextBox tbPreview;
		private GardeVik.MSRTextBox tbPattern;
		private GardeVik.MSRTextBox tbPath;
		private System.Windows.Forms.ComboBox cbType;
		private MSRListView lvPattern;
		private System.Windows.Forms.Button btnReset;
		private System.Windows.Forms.TextBox tbComment;
		private GardeVik.MSRNumericUpDown nudCount;
		private System.Windows.Forms.ComboBox cmbDest;
		private System.Windows.Forms.Label lblPreview;
		private System.Windows.Forms.Label lblPattern;
		private System.Windows.Forms.Label lblCount;
		private System.Windows.Forms.Label lblInfo;
		private System.Windows.Forms.Button btnPath;
		private System.Windows.Forms.Label lblDest;
		private System.Windows.Forms.Label lblPrefix;
	}
}
