namespace RaceCon.GuiLayer
{
	partial class ParFileManagerDlg
	{
		private System.ComponentModel.IContainer components;

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.ColumnHeader chDeviceName;
			System.Windows.Forms.ColumnHeader chDeviceDescription;
			System.Windows.Forms.Label lblTargetFile;
			System.Windows.Forms.TableLayoutPanel tlpMain;
			System.Windows.Forms.GroupBox gbxParDef;
			System.Windows.Forms.ColumnHeader chFileName;
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			this.cmbSearchMode = new System.Windows.Forms.ComboBox();
			this.cmbFunctionFilter = new System.Windows.Forms.ComboBox();
			this.tbSearch = new GardeVik.MSRTextBox();
			this.btnRemoveAllFromFile = new System.Windows.Forms.Button();
			this.btnRemoveSelectedFromFile = new System.Windows.Forms.Button();
			this.btnCopySelected2File = new System.Windows.Forms.Button();
			this.btnCopyAll2File = new System.Windows.Forms.Button();
			this.btnLoadParameterFile = new System.Windows.Forms.Button();
			this.cmbRecentDcmFiles = new GardeVik.ComboBoxCustomEvent();
			this.tsFilter = new System.Windows.Forms.ToolStrip();
			this.tsbShowAll = new System.Windows.Forms.ToolStripButton();
			this.lvDeviceChars = new MSRListView();
			this.ilChars = new System.Windows.Forms.ImageList(this.components);
			this.lvFileChars = new MSRListView();
			this.dgvValue = new System.Windows.Forms.DataGridView();
			this.propGrid = new FilteredPropertyGrid();
			this.pnlInfo = new GardeVik.MSRInfoPanel();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			chDeviceName = new System.Windows.Forms.ColumnHeader();
			chDeviceDescription = new System.Windows.Forms.ColumnHeader();
			lblTargetFile = new System.Windows.Forms.Label();
			tlpMain = new System.Windows.Forms.TableLayoutPanel();
			gbxParDef = new System.Windows.Forms.GroupBox();
			chFileName = new System.Windows.Forms.ColumnHeader();
			tlpMain.SuspendLayout();
			gbxParDef.SuspendLayout();
			this.tsFilter.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvValue)).BeginInit();
			this.SuspendLayout();
			// 
			// pnlBottom
			// 
			this.pnlBottom.Location = new System.Drawing.Point(0, 608);
			this.pnlBottom.Margin = new System.Windows.Forms.Padding(4);
			this.pnlBottom.Padding = new System.Windows.Forms.Padding(20, 18, 20, 0);
			// 
			// chDeviceName
			// 
			chDeviceName.Text = "Calibration Variable";
			chDeviceName.Width = 120;
			// 
			// chDeviceDescription
			// 
			chDeviceDescription.Text = "Description";
			chDeviceDescription.Width = 155;
			// 
			// lblTargetFile
			// 
			lblTargetFile.AutoSize = true;
			lblTargetFile.Dock = System.Windows.Forms.DockStyle.Right;
			lblTargetFile.Location = new System.Drawing.Point(418, 83);
			lblTargetFile.Margin = new System.Windows.Forms.Padding(3, 10, 3, 0);
			lblTargetFile.Name = "lblTargetFile";
			lblTargetFile.Size = new System.Drawing.Size(57, 13);
			lblTargetFile.TabIndex = 7;
			lblTargetFile.Text = "Target file:";
			// 
			// tlpMain
			// 
			tlpMain.ColumnCount = 4;
			tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			tlpMain.Controls.Add(this.cmbSearchMode, 0, 0);
			tlpMain.Controls.Add(this.cmbFunctionFilter, 1, 1);
			tlpMain.Controls.Add(this.tbSearch, 1, 0);
			tlpMain.Controls.Add(lblTargetFile, 2, 2);
			tlpMain.Controls.Add(this.btnRemoveAllFromFile, 2, 6);
			tlpMain.Controls.Add(this.btnRemoveSelectedFromFile, 2, 5);
			tlpMain.Controls.Add(this.btnCopySelected2File, 2, 3);
			tlpMain.Controls.Add(this.btnCopyAll2File, 2, 4);
			tlpMain.Controls.Add(gbxParDef, 3, 0);
			tlpMain.Controls.Add(this.tsFilter, 0, 1);
			tlpMain.Controls.Add(this.lvDeviceChars, 0, 2);
			tlpMain.Controls.Add(this.lvFileChars, 3, 2);
			tlpMain.Controls.Add(this.dgvValue, 2, 7);
			tlpMain.Controls.Add(this.propGrid, 0, 7);
			tlpMain.Controls.Add(this.pnlInfo, 0, 8);
			tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
			tlpMain.Location = new System.Drawing.Point(0, 59);
			tlpMain.Name = "tlpMain";
			tlpMain.Padding = new System.Windows.Forms.Padding(6);
			tlpMain.RowCount = 9;
			tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			tlpMain.Size = new System.Drawing.Size(776, 549);
			tlpMain.TabIndex = 0;
			// 
			// cmbSearchMode
			// 
			this.cmbSearchMode.Dock = System.Windows.Forms.DockStyle.Top;
			this.cmbSearchMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbSearchMode.FormattingEnabled = true;
			this.cmbSearchMode.Location = new System.Drawing.Point(9, 9);
			this.cmbSearchMode.Margin = new System.Windows.Forms.Padding(3, 3, 1, 3);
			this.cmbSearchMode.Name = "cmbSearchMode";
			this.cmbSearchMode.Size = new System.Drawing.Size(83, 21);
			this.cmbSearchMode.TabIndex = 0;
			this.cmbSearchMode.SelectionChangeCommitted += new System.EventHandler(this.updateFromFilter);
			// 
			// cmbFunctionFilter
			// 
			this.cmbFunctionFilter.Dock = System.Windows.Forms.DockStyle.Top;
			this.cmbFunctionFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbFunctionFilter.FormattingEnabled = true;
			this.cmbFunctionFilter.Location = new System.Drawing.Point(96, 36);
			this.cmbFunctionFilter.Name = "cmbFunctionFilter";
			this.cmbFunctionFilter.Size = new System.Drawing.Size(286, 21);
			this.cmbFunctionFilter.TabIndex = 3;
			this.cmbFunctionFilter.SelectionChangeCommitted += new System.EventHandler(this.updateFromFilter);
			// 
			// tbSearch
			// 
			this.tbSearch.Dock = System.Windows.Forms.DockStyle.Top;
			this.tbSearch.Location = new System.Drawing.Point(96, 9);
			this.tbSearch.Name = "tbSearch";
			this.tbSearch.PromptText = "Enter a search string...";
			this.tbSearch.Size = new System.Drawing.Size(286, 20);
			this.tbSearch.TabIndex = 1;
			this.toolTip.SetToolTip(this.tbSearch, "Enter a search string to select variables.");
			this.tbSearch.TextChanged += new System.EventHandler(this.UpdateFilterState);
			// 
			// btnRemoveAllFromFile
			// 
			this.btnRemoveAllFromFile.Enabled = false;
			this.btnRemoveAllFromFile.Location = new System.Drawing.Point(388, 210);
			this.btnRemoveAllFromFile.Name = "btnRemoveAllFromFile";
			this.btnRemoveAllFromFile.Size = new System.Drawing.Size(87, 23);
			this.btnRemoveAllFromFile.TabIndex = 11;
			this.btnRemoveAllFromFile.Text = "Re&move all";
			this.toolTip.SetToolTip(this.btnRemoveAllFromFile, "Remove all variables from the target file.");
			this.btnRemoveAllFromFile.UseVisualStyleBackColor = true;
			this.btnRemoveAllFromFile.Click += new System.EventHandler(this.btnRemoveAllFromFile_Click);
			// 
			// btnRemoveSelectedFromFile
			// 
			this.btnRemoveSelectedFromFile.Enabled = false;
			this.btnRemoveSelectedFromFile.Location = new System.Drawing.Point(388, 181);
			this.btnRemoveSelectedFromFile.Margin = new System.Windows.Forms.Padding(3, 15, 3, 3);
			this.btnRemoveSelectedFromFile.Name = "btnRemoveSelectedFromFile";
			this.btnRemoveSelectedFromFile.Size = new System.Drawing.Size(87, 23);
			this.btnRemoveSelectedFromFile.TabIndex = 10;
			this.btnRemoveSelectedFromFile.Text = "<- &Remove";
			this.toolTip.SetToolTip(this.btnRemoveSelectedFromFile, "Remove the selected variables from the target file.");
			this.btnRemoveSelectedFromFile.UseVisualStyleBackColor = true;
			this.btnRemoveSelectedFromFile.Click += new System.EventHandler(this.btnRemoveSelectedFromFile_Click);
			// 
			// btnCopySelected2File
			// 
			this.btnCopySelected2File.Enabled = false;
			this.btnCopySelected2File.Location = new System.Drawing.Point(388, 111);
			this.btnCopySelected2File.Margin = new System.Windows.Forms.Padding(3, 15, 3, 3);
			this.btnCopySelected2File.Name = "btnCopySelected2File";
			this.btnCopySelected2File.Size = new System.Drawing.Size(87, 23);
			this.btnCopySelected2File.TabIndex = 8;
			this.btnCopySelected2File.Text = "&Add ->";
			this.toolTip.SetToolTip(this.btnCopySelected2File, "Add selected variables to the target file.");
			this.btnCopySelected2File.UseVisualStyleBackColor = true;
			this.btnCopySelected2File.Click += new System.EventHandler(this.btnCopySelected2File_Click);
			// 
			// btnCopyAll2File
			// 
			this.btnCopyAll2File.Enabled = false;
			this.btnCopyAll2File.Location = new System.Drawing.Point(388, 140);
			this.btnCopyAll2File.Name = "btnCopyAll2File";
			this.btnCopyAll2File.Size = new System.Drawing.Size(87, 23);
			this.btnCopyAll2File.TabIndex = 9;
			this.btnCopyAll2File.Text = "A&dd all";
			this.toolTip.SetToolTip(this.btnCopyAll2File, "Add all variables to the target file.");
			this.btnCopyAll2File.UseVisualStyleBackColor = true;
			this.btnCopyAll2File.Click += new System.EventHandler(this.btnCopyAll2File_Click);
			// 
			// gbxParDef
			// 
			gbxParDef.AutoSize = true;
			gbxParDef.Controls.Add(this.btnLoadParameterFile);
			gbxParDef.Controls.Add(this.cmbRecentDcmFiles);
			gbxParDef.Dock = System.Windows.Forms.DockStyle.Fill;
			gbxParDef.Location = new System.Drawing.Point(481, 9);
			gbxParDef.Name = "gbxParDef";
			tlpMain.SetRowSpan(gbxParDef, 2);
			gbxParDef.Size = new System.Drawing.Size(286, 61);
			gbxParDef.TabIndex = 4;
			gbxParDef.TabStop = false;
			gbxParDef.Text = "Parameter definition";
			// 
			// btnLoadParameterFile
			// 
			this.btnLoadParameterFile.Dock = System.Windows.Forms.DockStyle.Top;
			this.btnLoadParameterFile.Location = new System.Drawing.Point(3, 37);
			this.btnLoadParameterFile.Name = "btnLoadParameterFile";
			this.btnLoadParameterFile.Size = new System.Drawing.Size(280, 21);
			this.btnLoadParameterFile.TabIndex = 1;
			this.toolTip.SetToolTip(this.btnLoadParameterFile, "Load an existing parameter file to filter the variables.");
			this.btnLoadParameterFile.UseVisualStyleBackColor = true;
			this.btnLoadParameterFile.Click += new System.EventHandler(this.btnLoadParameterFile_Click);
			// 
			// cmbRecentDcmFiles
			// 
			this.cmbRecentDcmFiles.Dock = System.Windows.Forms.DockStyle.Top;
			this.cmbRecentDcmFiles.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbRecentDcmFiles.FormattingEnabled = true;
			this.cmbRecentDcmFiles.Location = new System.Drawing.Point(3, 16);
			this.cmbRecentDcmFiles.Name = "cmbRecentDcmFiles";
			this.cmbRecentDcmFiles.Size = new System.Drawing.Size(280, 21);
			this.cmbRecentDcmFiles.TabIndex = 0;
			this.cmbRecentDcmFiles.ListItemSelectionChanged += new System.EventHandler<GardeVik.ComboBoxCustomEvent.ListItemSelectionChangedEventArgs>(this.cmbRecentDcmFiles_ListItemSelectionChanged);
			this.cmbRecentDcmFiles.SelectedIndexChanged += new System.EventHandler(this.cmbRecentDcmFiles_SelectedIndexChanged);
			this.cmbRecentDcmFiles.DropDownClosed += new System.EventHandler(this.cmbRecentDcmFiles_DropDownClosed);
			this.cmbRecentDcmFiles.MouseHover += new System.EventHandler(this.cmbRecentDcmFiles_MouseHover);
			// 
			// tsFilter
			// 
			this.tsFilter.CanOverflow = false;
			this.tsFilter.Dock = System.Windows.Forms.DockStyle.None;
			this.tsFilter.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.tsFilter.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tsbShowAll});
			this.tsFilter.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
			this.tsFilter.Location = new System.Drawing.Point(6, 33);
			this.tsFilter.Name = "tsFilter";
			this.tsFilter.Size = new System.Drawing.Size(56, 23);
			this.tsFilter.Stretch = true;
			this.tsFilter.TabIndex = 2;
			// 
			// tsbShowAll
			// 
			this.tsbShowAll.AutoToolTip = false;
			this.tsbShowAll.CheckOnClick = true;
			this.tsbShowAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.tsbShowAll.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbShowAll.Margin = new System.Windows.Forms.Padding(0, 2, 0, 2);
			this.tsbShowAll.Name = "tsbShowAll";
			this.tsbShowAll.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this.tsbShowAll.Size = new System.Drawing.Size(55, 19);
			this.tsbShowAll.Text = "Show all";
			this.tsbShowAll.Click += new System.EventHandler(this.tsbShowAll_Click);
			// 
			// lvDeviceChars
			// 
			this.lvDeviceChars.AllowColumnReorder = true;
			this.lvDeviceChars.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			chDeviceName,
			chDeviceDescription});
			tlpMain.SetColumnSpan(this.lvDeviceChars, 2);
			this.lvDeviceChars.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvDeviceChars.FullRowSelect = true;
			this.lvDeviceChars.GridLines = true;
			this.lvDeviceChars.HideSelection = false;
			this.lvDeviceChars.LabelWrap = false;
			this.lvDeviceChars.Location = new System.Drawing.Point(9, 76);
			this.lvDeviceChars.Name = "lvDeviceChars";
			tlpMain.SetRowSpan(this.lvDeviceChars, 5);
			this.lvDeviceChars.ShowGroups = false;
			this.lvDeviceChars.ShowItemToolTips = true;
			this.lvDeviceChars.Size = new System.Drawing.Size(373, 273);
			this.lvDeviceChars.SmallImageList = this.ilChars;
			this.lvDeviceChars.TabIndex = 5;
			this.toolTip.SetToolTip(this.lvDeviceChars, "The existing calibration variables.");
			this.lvDeviceChars.UseCompatibleStateImageBehavior = false;
			this.lvDeviceChars.View = System.Windows.Forms.View.Details;
			this.lvDeviceChars.VirtualMode = true;
			this.lvDeviceChars.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.lv_ItemSelectionChanged);
			this.lvDeviceChars.RetrieveVirtualItem += new System.Windows.Forms.RetrieveVirtualItemEventHandler(this.lvChars_RetrieveVirtualItem);
			this.lvDeviceChars.DoubleClick += new System.EventHandler(this.btnCopySelected2File_Click);
			// 
			// ilChars
			// 
			this.ilChars.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.ilChars.ImageSize = new System.Drawing.Size(20, 20);
			this.ilChars.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// lvFileChars
			// 
			this.lvFileChars.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			chFileName});
			this.lvFileChars.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvFileChars.FullRowSelect = true;
			this.lvFileChars.GridLines = true;
			this.lvFileChars.HideSelection = false;
			this.lvFileChars.LabelWrap = false;
			this.lvFileChars.Location = new System.Drawing.Point(481, 76);
			this.lvFileChars.Name = "lvFileChars";
			tlpMain.SetRowSpan(this.lvFileChars, 5);
			this.lvFileChars.ShowItemToolTips = true;
			this.lvFileChars.Size = new System.Drawing.Size(286, 273);
			this.lvFileChars.SmallImageList = this.ilChars;
			this.lvFileChars.TabIndex = 6;
			this.toolTip.SetToolTip(this.lvFileChars, "The selected calibration variables for the parameter file.");
			this.lvFileChars.UseCompatibleStateImageBehavior = false;
			this.lvFileChars.View = System.Windows.Forms.View.Details;
			this.lvFileChars.VirtualMode = true;
			this.lvFileChars.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.lv_ItemSelectionChanged);
			this.lvFileChars.RetrieveVirtualItem += new System.Windows.Forms.RetrieveVirtualItemEventHandler(this.lvChars_RetrieveVirtualItem);
			this.lvFileChars.DoubleClick += new System.EventHandler(this.btnRemoveSelectedFromFile_Click);
			// 
			// chFileName
			// 
			chFileName.Text = "Calibration Variable";
			chFileName.Width = 160;
			// 
			// dgvValue
			// 
			this.dgvValue.AllowUserToAddRows = false;
			this.dgvValue.AllowUserToDeleteRows = false;
			this.dgvValue.AllowUserToResizeColumns = false;
			this.dgvValue.AllowUserToResizeRows = false;
			this.dgvValue.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
			this.dgvValue.BackgroundColor = System.Drawing.SystemColors.Control;
			this.dgvValue.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.dgvValue.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.Disable;
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
			dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dgvValue.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
			this.dgvValue.ColumnHeadersHeight = 29;
			this.dgvValue.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			tlpMain.SetColumnSpan(this.dgvValue, 2);
			this.dgvValue.DefaultCellStyle = dataGridViewCellStyle1;
			this.dgvValue.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgvValue.Location = new System.Drawing.Point(388, 355);
			this.dgvValue.MultiSelect = false;
			this.dgvValue.Name = "dgvValue";
			this.dgvValue.ReadOnly = true;
			this.dgvValue.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
			this.dgvValue.RowsDefaultCellStyle = dataGridViewCellStyle1;
			this.dgvValue.ShowCellErrors = false;
			this.dgvValue.ShowCellToolTips = false;
			this.dgvValue.ShowEditingIcon = false;
			this.dgvValue.ShowRowErrors = false;
			this.dgvValue.Size = new System.Drawing.Size(379, 139);
			this.dgvValue.TabIndex = 0;
			this.dgvValue.TabStop = false;
			this.dgvValue.ColumnAdded += new System.Windows.Forms.DataGridViewColumnEventHandler(this.DgvValueColumnAdded);
			// 
			// propGrid
			// 
			tlpMain.SetColumnSpan(this.propGrid, 2);
			this.propGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.propGrid.HelpVisible = false;
			this.propGrid.Location = new System.Drawing.Point(9, 355);
			this.propGrid.Name = "propGrid";
			this.propGrid.Size = new System.Drawing.Size(373, 139);
			this.propGrid.TabIndex = 0;
			this.propGrid.ToolbarVisible = false;
			// 
			// pnlInfo
			// 
			this.pnlInfo.BackColor = System.Drawing.SystemColors.Info;
			this.pnlInfo.BorderColor = System.Drawing.SystemColors.ControlDark;
			tlpMain.SetColumnSpan(this.pnlInfo, 4);
			this.pnlInfo.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlInfo.Location = new System.Drawing.Point(9, 500);
			this.pnlInfo.Name = "pnlInfo";
			this.pnlInfo.Padding = new System.Windows.Forms.Padding(1);
			this.pnlInfo.ShowInfoIcon = true;
			this.pnlInfo.Size = new System.Drawing.Size(758, 40);
			this.pnlInfo.TabIndex = 12;
			this.pnlInfo.Visible = false;
			// 
			// ParFileManagerDlg
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(776, 661);
			this.Controls.Add(tlpMain);
			this.DescriptionText = "Select the characteristics to export and click 'Export' to save to a parameter file.";
			this.DisabledButtons = true;
			this.Margin = new System.Windows.Forms.Padding(4);
			this.MaximizeBox = true;
			this.MinimumSize = new System.Drawing.Size(792, 700);
			this.Name = "ParFileManagerDlg";
			this.Text = "Export parameter file...";
			this.ButtonClicked += new System.EventHandler(this.ParFileManagerDlg_ButtonClicked);
			this.Controls.SetChildIndex(this.pnlTop, 0);
			this.Controls.SetChildIndex(this.pnlBottom, 0);
			this.Controls.SetChildIndex(tlpMain, 0);
			tlpMain.ResumeLayout(false);
			tlpMain.PerformLayout();
			gbxParDef.ResumeLayout(false);
			this.tsFilter.ResumeLayout(false);
			this.tsFilter.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvValue)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private MSRListView lvDeviceChars;
		private System.Windows.Forms.Button btnCopyAll2File;
		private System.Windows.Forms.Button btnRemoveAllFromFile;
		private System.Windows.Forms.Button btnRemoveSelectedFromFile;
		private System.Windows.Forms.ImageList ilChars;
		private System.Windows.Forms.Button btnCopySelected2File;
		private GardeVik.MSRTextBox tbSearch;
		private System.Windows.Forms.DataGridView dgvValue;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.ComboBox cmbSearchMode;
		private System.Windows.Forms.ToolStrip tsFilter;
		private FilteredPropertyGrid propGrid;
		private System.Windows.Forms.ToolStripButton tsbShowAll;
		private System.Windows.Forms.ComboBox cmbFunctionFilter;
		private GardeVik.MSRInfoPanel pnlInfo;
		private System.Windows.Forms.Button btnLoadParameterFile;
		private GardeVik.ComboBoxCustomEvent cmbRecentDcmFiles;
		private MSRListView lvFileChars;
	}
}
