namespace RaceCon.GuiLayer
{
    partial class DataManagerSheet
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                RaceCon.Common.RcSettings.Default.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(Default_PropertyChanged);

                mDatasets?.Clear();
                mDisplayedDatasets?.Clear();
                dgvDatasets.RowCount = 0;

                mLastRebuildRequest = System.DateTime.MinValue;
            }

            if (disposing && (components != null))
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
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.ContextMenuStrip mContextMenu;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataManagerSheet));
            System.Windows.Forms.ToolStripSeparator tsmiDatasetOpSep;
            System.Windows.Forms.ToolStripSeparator tsmiDatasetSortSep;
            System.Windows.Forms.ToolStripSeparator tsmiDatasetEditSep;
            System.Windows.Forms.ToolStripSeparator tsDatasetSep1;
            System.Windows.Forms.ToolStripSeparator tsDatasetSep2;
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dgvdatasetNameCell = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dgvdatasetCreationTimeCell = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dgvdatasetCreatorCell = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dgvdatasetDeviceCell = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dgvdatasetEpkCell = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dgvDatasetDescriptionCell = new System.Windows.Forms.DataGridViewCellStyle();
            this.tsmiDatasetCreate = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDatasetActivate = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDatasetExportToFile = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDatasetExortHEXS19 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDatasetExortDCM = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDatasetExortPAR = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDatasetExortREX = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDatasetMerge = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiWP2 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiRP2 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiWPRP2 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDatasetEditDescription = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDatasetDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.dgvDatasets = new GardeVik.MSRVirtualDataGridView();
            this.colDatasetName = new GardeVik.FilteredTextBoxColumn();
            this.colCreationTime = new GardeVik.FilteredTextBoxColumn();
            this.colCreator = new GardeVik.FilteredTextBoxColumn();
            this.colDevice = new GardeVik.FilteredTextBoxColumn();
            this.colEPK = new GardeVik.FilteredTextBoxColumn();
            this.colDescription = new GardeVik.FilteredTextBoxColumn();
            this.tsDatasets = new System.Windows.Forms.ToolStrip();
            this.tsbDatasetCreate = new System.Windows.Forms.ToolStripButton();
            this.tsbDatasetActivate = new System.Windows.Forms.ToolStripButton();
            this.tsddbDatasetExportToFile = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsbDatasetExportHEXs19 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbDatasetExportDCM = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbDatasetExportPAR = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbDatasetExportREX = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbDatasetMerge = new System.Windows.Forms.ToolStripButton();
            this.tsddbDatasetMerge = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsmiWP1 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiRP1 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiWPRP1 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbDatasetDelete = new System.Windows.Forms.ToolStripButton();
            this.pnlHeader = new GardeVik.HeaderPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.pnlBack = new System.Windows.Forms.Panel();
            mContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            tsmiDatasetOpSep = new System.Windows.Forms.ToolStripSeparator();
            tsmiDatasetSortSep = new System.Windows.Forms.ToolStripSeparator();
            tsmiDatasetEditSep = new System.Windows.Forms.ToolStripSeparator();
            tsDatasetSep1 = new System.Windows.Forms.ToolStripSeparator();
            tsDatasetSep2 = new System.Windows.Forms.ToolStripSeparator();
            mContextMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvDatasets)).BeginInit();
            this.tsDatasets.SuspendLayout();
            this.pnlHeader.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.pnlBack.SuspendLayout();
            this.SuspendLayout();
            // 
            // mContextMenu
            // 
            mContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiDatasetCreate,
            tsmiDatasetOpSep,
            this.tsmiDatasetActivate,
            this.tsmiDatasetExportToFile,
            this.tsmiDatasetMerge,
            tsmiDatasetSortSep,
            this.tsmiDatasetEditDescription,
            tsmiDatasetEditSep,
            this.tsmiDatasetDelete});
            mContextMenu.Name = "cmsDatasets";
            mContextMenu.Size = new System.Drawing.Size(172, 154);
            // 
            // tsmiDatasetCreate
            // 
            this.tsmiDatasetCreate.Image = ((System.Drawing.Image)(resources.GetObject("tsmiDatasetCreate.Image")));
            this.tsmiDatasetCreate.Name = "tsmiDatasetCreate";
            this.tsmiDatasetCreate.Size = new System.Drawing.Size(171, 22);
            this.tsmiDatasetCreate.Text = "Create new...";
            this.tsmiDatasetCreate.Visible = false;
            this.tsmiDatasetCreate.Click += new System.EventHandler(this.tsmiDatasetCreate_Click);
            // 
            // tsmiDatasetOpSep
            // 
            tsmiDatasetOpSep.Name = "tss3";
            tsmiDatasetOpSep.Size = new System.Drawing.Size(168, 6);
            tsmiDatasetOpSep.Visible = false;
            // 
            // tsmiDatasetActivate
            // 
            this.tsmiDatasetActivate.Image = ((System.Drawing.Image)(resources.GetObject("tsmiDatasetActivate.Image")));
            this.tsmiDatasetActivate.Name = "tsmiDatasetActivate";
            this.tsmiDatasetActivate.Size = new System.Drawing.Size(171, 22);
            this.tsmiDatasetActivate.Text = "Activate...";
            this.tsmiDatasetActivate.Click += new System.EventHandler(this.tsmiDatasetActivate_Click);
            // 
            // tsmiDatasetExportToFile
            // 
            this.tsmiDatasetExportToFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiDatasetExortHEXS19,
            this.tsmiDatasetExortDCM,
            this.tsmiDatasetExortPAR,
            this.tsmiDatasetExortREX});
            this.tsmiDatasetExportToFile.Name = "tsmiDatasetExportToFile";
            this.tsmiDatasetExportToFile.Size = new System.Drawing.Size(171, 22);
            this.tsmiDatasetExportToFile.Text = "Export to file";
            // 
            // tsmiDatasetExortHEXS19
            // 
            this.tsmiDatasetExortHEXS19.Name = "tsmiDatasetExortHEXS19";
            this.tsmiDatasetExortHEXS19.Size = new System.Drawing.Size(205, 22);
            this.tsmiDatasetExortHEXS19.Text = "HEX/S19...";
            this.tsmiDatasetExortHEXS19.Click += new System.EventHandler(this.tsbDatasetExportHEXS19_Click);
            // 
            // tsmiDatasetExortDCM
            // 
            this.tsmiDatasetExortDCM.Name = "tsmiDatasetExortDCM";
            this.tsmiDatasetExortDCM.Size = new System.Drawing.Size(205, 22);
            this.tsmiDatasetExortDCM.Text = "DCM 2.0...";
            this.tsmiDatasetExortDCM.Click += new System.EventHandler(this.tsbDatasetExportToCharFile_Click);
            // 
            // tsmiDatasetExortPAR
            // 
            this.tsmiDatasetExortPAR.Name = "tsmiDatasetExortPAR";
            this.tsmiDatasetExortPAR.Size = new System.Drawing.Size(205, 22);
            this.tsmiDatasetExortPAR.Text = "PAR...";
            this.tsmiDatasetExortPAR.Click += new System.EventHandler(this.tsbDatasetExportToCharFile_Click);
            // 
            // tsmiDatasetExortREX
            // 
            this.tsmiDatasetExortREX.Name = "tsmiDatasetExortREX";
            this.tsmiDatasetExortREX.Size = new System.Drawing.Size(205, 22);
            this.tsmiDatasetExortREX.Text = "RaceCon export format...";
            this.tsmiDatasetExortREX.Click += new System.EventHandler(this.tsbDatasetExportREX_Click);
            // 
            // tsmiDatasetMerge
            // 
            this.tsmiDatasetMerge.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiWP2,
            this.tsmiRP2,
            this.tsmiWPRP2});
            this.tsmiDatasetMerge.Image = ((System.Drawing.Image)(resources.GetObject("tsmiDatasetMerge.Image")));
            this.tsmiDatasetMerge.Name = "tsmiDatasetMerge";
            this.tsmiDatasetMerge.Size = new System.Drawing.Size(171, 22);
            this.tsmiDatasetMerge.Text = "Merge/Compare...";
            this.tsmiDatasetMerge.Click += new System.EventHandler(this.tsmiDatasetMerge_Click);
            // 
            // tsmiWP2
            // 
            this.tsmiWP2.Image = ((System.Drawing.Image)(resources.GetObject("tsmiWP2.Image")));
            this.tsmiWP2.Name = "tsmiWP2";
            this.tsmiWP2.Size = new System.Drawing.Size(111, 22);
            this.tsmiWP2.Text = "WP";
            this.tsmiWP2.Click += new System.EventHandler(this.tsmiDatasetMerge_Click);
            // 
            // tsmiRP2
            // 
            this.tsmiRP2.Image = ((System.Drawing.Image)(resources.GetObject("tsmiRP2.Image")));
            this.tsmiRP2.Name = "tsmiRP2";
            this.tsmiRP2.Size = new System.Drawing.Size(111, 22);
            this.tsmiRP2.Text = "RP";
            this.tsmiRP2.Click += new System.EventHandler(this.tsmiDatasetMerge_Click);
            // 
            // tsmiWPRP2
            // 
            this.tsmiWPRP2.Image = ((System.Drawing.Image)(resources.GetObject("tsmiWPRP2.Image")));
            this.tsmiWPRP2.Name = "tsmiWPRP2";
            this.tsmiWPRP2.Size = new System.Drawing.Size(111, 22);
            this.tsmiWPRP2.Text = "WP/RP";
            this.tsmiWPRP2.Click += new System.EventHandler(this.tsmiDatasetMerge_Click);
            // 
            // tsmiDatasetSortSep
            // 
            tsmiDatasetSortSep.Name = "tss1";
            tsmiDatasetSortSep.Size = new System.Drawing.Size(168, 6);
            // 
            // tsmiDatasetEditDescription
            // 
            this.tsmiDatasetEditDescription.Image = ((System.Drawing.Image)(resources.GetObject("tsmiDatasetEditDescription.Image")));
            this.tsmiDatasetEditDescription.Name = "tsmiDatasetEditDescription";
            this.tsmiDatasetEditDescription.Size = new System.Drawing.Size(171, 22);
            this.tsmiDatasetEditDescription.Text = "Edit description...";
            this.tsmiDatasetEditDescription.Click += new System.EventHandler(this.tsmiDatasetEditDescription_Click);
            // 
            // tsmiDatasetEditSep
            // 
            tsmiDatasetEditSep.Name = "tss5";
            tsmiDatasetEditSep.Size = new System.Drawing.Size(168, 6);
            // 
            // tsmiDatasetDelete
            // 
            this.tsmiDatasetDelete.Name = "tsmiDatasetDelete";
            this.tsmiDatasetDelete.Size = new System.Drawing.Size(171, 22);
            this.tsmiDatasetDelete.Text = "Delete...";
            this.tsmiDatasetDelete.Click += new System.EventHandler(this.tsmiDatasetDelete_Click);
            // 
            // tsDatasetSep1
            // 
            tsDatasetSep1.Name = "tss4";
            tsDatasetSep1.Size = new System.Drawing.Size(6, 25);
            // 
            // tsDatasetSep2
            // 
            tsDatasetSep2.Name = "tss2";
            tsDatasetSep2.Size = new System.Drawing.Size(6, 25);
            // 
            // dgvDatasets
            // 
            this.dgvDatasets.AllowUserToAddRows = false;
            this.dgvDatasets.AllowUserToDeleteRows = false;
            this.dgvDatasets.AllowUserToOrderColumns = true;
            this.dgvDatasets.AllowUserToResizeRows = false;
            this.dgvDatasets.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvDatasets.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridViewCellStyle7.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(231)))), ((int)(((byte)(231)))));
            dataGridViewCellStyle7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle7.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle7.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle7.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle7.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvDatasets.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle7;
            this.dgvDatasets.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvDatasets.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colDatasetName,
            this.colCreationTime,
            this.colCreator,
            this.colDevice,
            this.colEPK,
            this.colDescription});
            this.dgvDatasets.ContextMenuStrip = mContextMenu;
            this.dgvDatasets.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvDatasets.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnF2;
            this.dgvDatasets.EnableHeadersVisualStyles = false;
            this.dgvDatasets.Location = new System.Drawing.Point(0, 25);
            this.dgvDatasets.Margin = new System.Windows.Forms.Padding(0);
            this.dgvDatasets.Name = "dgvDatasets";
            this.dgvDatasets.RowHeadersVisible = false;
            this.dgvDatasets.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgvDatasets.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvDatasets.ShowCellErrors = false;
            this.dgvDatasets.ShowEditingIcon = false;
            this.dgvDatasets.ShowRowErrors = false;
            this.dgvDatasets.Size = new System.Drawing.Size(835, 377);
            this.dgvDatasets.StandardTab = true;
            this.dgvDatasets.TabIndex = 1;
            this.dgvDatasets.VirtualMode = true;
            this.dgvDatasets.GetFilterContents += new System.EventHandler<GardeVik.MSRVirtualDataGridView.FilterContentEventArgs>(this.dgvDatasets_GetFilterContents);
            this.dgvDatasets.FilterUpdate += new System.EventHandler(this.dgvDatasets_FilterUpdate);
            this.dgvDatasets.OnSearchForItem += new System.EventHandler<GardeVik.MSRVirtualDataGridView.SearchForItemEventArgs>(this.OnSearchForItem);
            this.dgvDatasets.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dgvDatasets_CellBeginEdit);
            this.dgvDatasets.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvDatasets_CellMouseDoubleClick);
            this.dgvDatasets.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.dgvDatasets_CellValueNeeded);
            this.dgvDatasets.CellValuePushed += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.dgvDatasets_CellValuePushed);
            this.dgvDatasets.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvDatasets_ColumnHeaderMouseClick);
            this.dgvDatasets.SelectionChanged += new System.EventHandler(this.dgvDatasets_SelectionChanged);
            // 
            // colDatasetName
            // 
            this.colDatasetName.ContextMenuStrip = mContextMenu;
            dgvdatasetNameCell.BackColor = System.Drawing.SystemColors.Window;
            this.colDatasetName.DefaultCellStyle = dgvdatasetNameCell;
            this.colDatasetName.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
            this.colDatasetName.HeaderText = "Name";
            this.colDatasetName.MinimumWidth = 100;
            this.colDatasetName.Name = "colDatasetName";
            this.colDatasetName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            this.colDatasetName.Width = 150;
            // 
            // colCreationTime
            // 
            this.colCreationTime.ContextMenuStrip = mContextMenu;
            dgvdatasetCreationTimeCell.BackColor = System.Drawing.SystemColors.Window;
            this.colCreationTime.DefaultCellStyle = dgvdatasetCreationTimeCell;
            this.colCreationTime.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
            this.colCreationTime.HeaderText = "Date/Time";
            this.colCreationTime.MinimumWidth = 100;
            this.colCreationTime.Name = "colCreationTime";
            this.colCreationTime.ReadOnly = true;
            this.colCreationTime.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            this.colCreationTime.Width = 150;
            // 
            // colCreator
            // 
            this.colCreator.ContextMenuStrip = mContextMenu;
            dgvdatasetCreatorCell.BackColor = System.Drawing.SystemColors.Window;
            this.colCreator.DefaultCellStyle = dgvdatasetCreatorCell;
            this.colCreator.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
            this.colCreator.HeaderText = "Creator";
            this.colCreator.MinimumWidth = 100;
            this.colCreator.Name = "colCreator";
            this.colCreator.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            this.colCreator.Width = 150;
            // 
            // colDevice
            // 
            this.colDevice.ContextMenuStrip = mContextMenu;
            dgvdatasetDeviceCell.BackColor = System.Drawing.SystemColors.Window;
            this.colDevice.DefaultCellStyle = dgvdatasetDeviceCell;
            this.colDevice.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
            this.colDevice.HeaderText = "Device";
            this.colDevice.MinimumWidth = 100;
            this.colDevice.Name = "colDevice";
            this.colDevice.ReadOnly = true;
            this.colDevice.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            this.colDevice.Width = 150;
            // 
            // colEPK
            // 
            this.colEPK.ContextMenuStrip = mContextMenu;
            dgvdatasetEpkCell.BackColor = System.Drawing.SystemColors.Window;
            this.colEPK.DefaultCellStyle = dgvdatasetEpkCell;
            this.colEPK.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
            this.colEPK.HeaderText = "EPK";
            this.colEPK.MinimumWidth = 100;
            this.colEPK.Name = "colEPK";
            this.colEPK.ReadOnly = true;
            this.colEPK.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            this.colEPK.Width = 200;
            // 
            // colDescription
            // 
            this.colDescription.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colDescription.ContextMenuStrip = mContextMenu;
            dgvDatasetDescriptionCell.BackColor = System.Drawing.SystemColors.Window;
            dgvDatasetDescriptionCell.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.colDescription.DefaultCellStyle = dgvDatasetDescriptionCell;
            this.colDescription.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
            this.colDescription.HeaderText = "Description";
            this.colDescription.MinimumWidth = 100;
            this.colDescription.Name = "colDescription";
            this.colDescription.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // tsDatasets
            // 
            this.tsDatasets.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsDatasets.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbDatasetCreate,
            tsDatasetSep1,
            this.tsbDatasetActivate,
            this.tsddbDatasetExportToFile,
            this.tsbDatasetMerge,
            this.tsddbDatasetMerge,
            tsDatasetSep2,
            this.tsbDatasetDelete});
            this.tsDatasets.Location = new System.Drawing.Point(0, 0);
            this.tsDatasets.Name = "tsDatasets";
            this.tsDatasets.Size = new System.Drawing.Size(835, 25);
            this.tsDatasets.Stretch = true;
            this.tsDatasets.TabIndex = 0;
            this.tsDatasets.Text = "toolStrip1";
            // 
            // tsbDatasetCreate
            // 
            this.tsbDatasetCreate.Image = ((System.Drawing.Image)(resources.GetObject("tsbDatasetCreate.Image")));
            this.tsbDatasetCreate.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbDatasetCreate.Margin = new System.Windows.Forms.Padding(1, 1, 0, 2);
            this.tsbDatasetCreate.Name = "tsbDatasetCreate";
            this.tsbDatasetCreate.Size = new System.Drawing.Size(95, 22);
            this.tsbDatasetCreate.Text = "&Create new...";
            this.tsbDatasetCreate.Click += new System.EventHandler(this.tsmiDatasetCreate_Click);
            // 
            // tsbDatasetActivate
            // 
            this.tsbDatasetActivate.Image = ((System.Drawing.Image)(resources.GetObject("tsbDatasetActivate.Image")));
            this.tsbDatasetActivate.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbDatasetActivate.Name = "tsbDatasetActivate";
            this.tsbDatasetActivate.Size = new System.Drawing.Size(79, 22);
            this.tsbDatasetActivate.Text = "&Activate...";
            this.tsbDatasetActivate.Click += new System.EventHandler(this.tsmiDatasetActivate_Click);
            // 
            // tsddbDatasetExportToFile
            // 
            this.tsddbDatasetExportToFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbDatasetExportHEXs19,
            this.tsbDatasetExportDCM,
            this.tsbDatasetExportPAR,
            this.tsbDatasetExportREX});
            this.tsddbDatasetExportToFile.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsddbDatasetExportToFile.Name = "tsddbDatasetExportToFile";
            this.tsddbDatasetExportToFile.Size = new System.Drawing.Size(86, 22);
            this.tsddbDatasetExportToFile.Text = "&Export to file";
            // 
            // tsbDatasetExportHEXs19
            // 
            this.tsbDatasetExportHEXs19.Name = "tsbDatasetExportHEXs19";
            this.tsbDatasetExportHEXs19.Size = new System.Drawing.Size(205, 22);
            this.tsbDatasetExportHEXs19.Text = "HEX/S19...";
            this.tsbDatasetExportHEXs19.Click += new System.EventHandler(this.tsbDatasetExportHEXS19_Click);
            // 
            // tsbDatasetExportDCM
            // 
            this.tsbDatasetExportDCM.Name = "tsbDatasetExportDCM";
            this.tsbDatasetExportDCM.Size = new System.Drawing.Size(205, 22);
            this.tsbDatasetExportDCM.Text = "DCM 2.0...";
            this.tsbDatasetExportDCM.Click += new System.EventHandler(this.tsbDatasetExportToCharFile_Click);
            // 
            // tsbDatasetExportPAR
            // 
            this.tsbDatasetExportPAR.Name = "tsbDatasetExportPAR";
            this.tsbDatasetExportPAR.Size = new System.Drawing.Size(205, 22);
            this.tsbDatasetExportPAR.Text = "PAR...";
            this.tsbDatasetExportPAR.Click += new System.EventHandler(this.tsbDatasetExportToCharFile_Click);
            // 
            // tsbDatasetExportREX
            // 
            this.tsbDatasetExportREX.Name = "tsbDatasetExportREX";
            this.tsbDatasetExportREX.Size = new System.Drawing.Size(205, 22);
            this.tsbDatasetExportREX.Text = "RaceCon export format...";
            this.tsbDatasetExportREX.Click += new System.EventHandler(this.tsbDatasetExportREX_Click);
            // 
            // tsbDatasetMerge
            // 
            this.tsbDatasetMerge.Image = ((System.Drawing.Image)(resources.GetObject("tsbDatasetMerge.Image")));
            this.tsbDatasetMerge.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbDatasetMerge.Name = "tsbDatasetMerge";
            this.tsbDatasetMerge.Size = new System.Drawing.Size(124, 22);
            this.tsbDatasetMerge.Text = "&Merge/Compare...";
            this.tsbDatasetMerge.Click += new System.EventHandler(this.tsmiDatasetMerge_Click);
            // 
            // tsddbDatasetMerge
            // 
            this.tsddbDatasetMerge.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiWP1,
            this.tsmiRP1,
            this.tsmiWPRP1});
            this.tsddbDatasetMerge.Image = ((System.Drawing.Image)(resources.GetObject("tsddbDatasetMerge.Image")));
            this.tsddbDatasetMerge.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsddbDatasetMerge.Name = "tsddbDatasetMerge";
            this.tsddbDatasetMerge.Size = new System.Drawing.Size(133, 22);
            this.tsddbDatasetMerge.Text = "&Merge/Compare...";
            // 
            // tsmiWP1
            // 
            this.tsmiWP1.Image = ((System.Drawing.Image)(resources.GetObject("tsmiWP1.Image")));
            this.tsmiWP1.Name = "tsmiWP1";
            this.tsmiWP1.Size = new System.Drawing.Size(111, 22);
            this.tsmiWP1.Text = "WP";
            this.tsmiWP1.Click += new System.EventHandler(this.tsmiDatasetMerge_Click);
            // 
            // tsmiRP1
            // 
            this.tsmiRP1.Image = ((System.Drawing.Image)(resources.GetObject("tsmiRP1.Image")));
            this.tsmiRP1.Name = "tsmiRP1";
            this.tsmiRP1.Size = new System.Drawing.Size(111, 22);
            this.tsmiRP1.Text = "RP";
            this.tsmiRP1.Click += new System.EventHandler(this.tsmiDatasetMerge_Click);
            // 
            // tsmiWPRP1
            // 
            this.tsmiWPRP1.Image = ((System.Drawing.Image)(resources.GetObject("tsmiWPRP1.Image")));
            this.tsmiWPRP1.Name = "tsmiWPRP1";
            this.tsmiWPRP1.Size = new System.Drawing.Size(111, 22);
            this.tsmiWPRP1.Text = "WP/RP";
            this.tsmiWPRP1.Click += new System.EventHandler(this.tsmiDatasetMerge_Click);
            // 
            // tsbDatasetDelete
            // 
            this.tsbDatasetDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbDatasetDelete.Name = "tsbDatasetDelete";
            this.tsbDatasetDelete.Size = new System.Drawing.Size(53, 22);
            this.tsbDatasetDelete.Text = "&Delete...";
            this.tsbDatasetDelete.Click += new System.EventHandler(this.tsmiDatasetDelete_Click);
            // 
            // pnlHeader
            // 
            this.pnlHeader.Controls.Add(this.tableLayoutPanel1);
            this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlHeader.LabelText = "Available datasets";
            this.pnlHeader.Location = new System.Drawing.Point(0, 0);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new System.Drawing.Size(835, 422);
            this.pnlHeader.TabIndex = 0;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.dgvDatasets, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.tsDatasets, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 20);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(835, 402);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // pnlBack
            // 
            this.pnlBack.Controls.Add(this.pnlHeader);
            this.pnlBack.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBack.Location = new System.Drawing.Point(0, 0);
            this.pnlBack.Name = "pnlBack";
            this.pnlBack.Size = new System.Drawing.Size(835, 422);
            this.pnlBack.TabIndex = 0;
            // 
            // DataManagerSheet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.pnlBack);
            this.Name = "DataManagerSheet";
            this.Size = new System.Drawing.Size(835, 422);
            mContextMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvDatasets)).EndInit();
            this.tsDatasets.ResumeLayout(false);
            this.tsDatasets.PerformLayout();
            this.pnlHeader.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.pnlBack.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ToolStripMenuItem tsmiDatasetCreate;
        private System.Windows.Forms.ToolStripMenuItem tsmiDatasetEditDescription;
        private System.Windows.Forms.ToolStripMenuItem tsmiDatasetDelete;
        private System.Windows.Forms.ToolStripMenuItem tsmiDatasetExportToFile;
        private System.Windows.Forms.ToolStripMenuItem tsmiDatasetActivate;
        private System.Windows.Forms.ToolStripMenuItem tsmiDatasetMerge;
        private System.Windows.Forms.ToolStripMenuItem tsmiDatasetExortHEXS19;
        private System.Windows.Forms.ToolStripMenuItem tsmiDatasetExortDCM;
        private System.Windows.Forms.ToolStripMenuItem tsmiDatasetExortPAR;
        private System.Windows.Forms.ToolStripMenuItem tsmiDatasetExortREX;
        private System.Windows.Forms.ToolStripMenuItem tsmiWP2;
        private System.Windows.Forms.ToolStripMenuItem tsmiRP2;
        private System.Windows.Forms.ToolStripMenuItem tsmiWPRP2;
        private GardeVik.MSRVirtualDataGridView dgvDatasets;
        private System.Windows.Forms.ToolStrip tsDatasets;
        private System.Windows.Forms.ToolStripButton tsbDatasetCreate;
        private System.Windows.Forms.ToolStripButton tsbDatasetActivate;
        private System.Windows.Forms.ToolStripDropDownButton tsddbDatasetExportToFile;
        private System.Windows.Forms.ToolStripMenuItem tsbDatasetExportHEXs19;
        private System.Windows.Forms.ToolStripMenuItem tsbDatasetExportDCM;
        private System.Windows.Forms.ToolStripMenuItem tsbDatasetExportPAR;
        private System.Windows.Forms.ToolStripMenuItem tsbDatasetExportREX;
        private System.Windows.Forms.ToolStripButton tsbDatasetMerge;
        private System.Windows.Forms.ToolStripDropDownButton tsddbDatasetMerge;
        private System.Windows.Forms.ToolStripMenuItem tsmiWP1;
        private System.Windows.Forms.ToolStripMenuItem tsmiRP1;
        private System.Windows.Forms.ToolStripMenuItem tsmiWPRP1;
        private System.Windows.Forms.ToolStripButton tsbDatasetDelete;
        private GardeVik.FilteredTextBoxColumn colDatasetName;
        private GardeVik.FilteredTextBoxColumn colCreationTime;
        private GardeVik.FilteredTextBoxColumn colCreator;
        private GardeVik.FilteredTextBoxColumn colDevice;
        private GardeVik.FilteredTextBoxColumn colEPK;
        private GardeVik.FilteredTextBoxColumn colDescription;
        private GardeVik.HeaderPanel pnlHeader;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel pnlBack;
    }
}
