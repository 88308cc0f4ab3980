namespace RaceCon.GuiLayer
{
	using System.ComponentModel;
	using System.Windows.Forms;

	using App.Properties;

	using GardeVik;

	partial class DataManagerSheet
	{
		#region Fields (4)

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		

		private MSRVirtualDataGridView dgvDatasets;
		private System.Windows.Forms.ToolStripButton tsbDatasetDelete;
		private System.Windows.Forms.ToolStripMenuItem tsmiDatasetDelete;
		private System.Windows.Forms.ToolStripMenuItem tsmiDatasetExportToFile;
		private System.Windows.Forms.ToolStripMenuItem tsmiDatasetActivate;
		private System.Windows.Forms.ToolStripButton tsbDatasetActivate;
		private System.Windows.Forms.ToolStripMenuItem tsmiDatasetMerge;
		private System.Windows.Forms.ToolStripButton tsbDatasetMerge;
		private System.Windows.Forms.ToolStripDropDownButton tsddbDatasetExportToFile;
		private System.Windows.Forms.ToolStripMenuItem tsmiDatasetExortHEXS19;
		private System.Windows.Forms.ToolStripMenuItem tsbDatasetExportHEXs19;
		private System.Windows.Forms.ToolStripMenuItem tsmiDatasetExortREX;
		private System.Windows.Forms.ToolStripMenuItem tsbDatasetExportREX;
		private System.Windows.Forms.ToolStripButton tsbDatasetCreate;
		private System.Windows.Forms.ToolStripMenuItem tsmiDatasetCreate;
		private System.Windows.Forms.ToolStripMenuItem tsmiDatasetEditDescription;
		private System.Windows.Forms.ToolStripDropDownButton tsddbDatasetMerge;
		private System.Windows.Forms.ToolStrip tsDatasets;
		private System.Windows.Forms.ToolStripMenuItem tsmiWP1;
		private System.Windows.Forms.ToolStripMenuItem tsmiRP1;
		private System.Windows.Forms.ToolStripMenuItem tsmiWP2;
		private System.Windows.Forms.ToolStripMenuItem tsmiRP2;
		private System.Windows.Forms.ToolStripMenuItem tsmiWPRP1;
		private System.Windows.Forms.ToolStripMenuItem tsmiWPRP2;
		private FilteredTextBoxColumn colDatasetName;
		private FilteredTextBoxColumn colCreationTime;
		private FilteredTextBoxColumn colCreator;
		private FilteredTextBoxColumn colDevice;
		private FilteredTextBoxColumn colEPK;
		private FilteredTextBoxColumn colDescription;
		private HeaderPanel pnlHeader;
		private TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.Panel pnlBack;
		#endregion Fields

		#region Methods (1)

		// Private Methods (1) 

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.ContextMenuStrip cmsDatasets;
			System.Windows.Forms.ToolStripSeparator tss3;
			System.Windows.Forms.ToolStripSeparator tss1;
			System.Windows.Forms.ToolStripSeparator tss5;
			System.Windows.Forms.ToolStripSeparator tss4;
			System.Windows.Forms.ToolStripSeparator tss2;
			System.Windows.Forms.DataGridViewCellStyle descStyle = new System.Windows.Forms.DataGridViewCellStyle();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(DataManagerSheet));
			this.tsmiDatasetCreate = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmiDatasetActivate = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmiDatasetExportToFile = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmiDatasetExortHEXS19 = new System.Windows.Forms.ToolStripMenuItem();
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
			cmsDatasets = new System.Windows.Forms.ContextMenuStrip(this.components);
			tss3 = new System.Windows.Forms.ToolStripSeparator();
			tss1 = new System.Windows.Forms.ToolStripSeparator();
			tss5 = new System.Windows.Forms.ToolStripSeparator();
			tss4 = new System.Windows.Forms.ToolStripSeparator();
			tss2 = new System.Windows.Forms.ToolStripSeparator();
			cmsDatasets.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvDatasets)).BeginInit();
			this.tsDatasets.SuspendLayout();
			this.pnlHeader.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.pnlBack.SuspendLayout();
			this.SuspendLayout();
			// 
			// cmsDatasets
			// 
			cmsDatasets.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiDatasetCreate,
            tss3,
            this.tsmiDatasetActivate,
            this.tsmiDatasetExportToFile,
            this.tsmiDatasetMerge,
            tss1,
            this.tsmiDatasetEditDescription,
            tss5,
            this.tsmiDatasetDelete});
			cmsDatasets.Name = "cmsDatasets";
			cmsDatasets.Size = new System.Drawing.Size(172, 154);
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
			// tss3
			// 
			tss3.Name = "tss3";
			tss3.Size = new System.Drawing.Size(168, 6);
			tss3.Visible = false;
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
			// tss1
			// 
			tss1.Name = "tss1";
			tss1.Size = new System.Drawing.Size(168, 6);
			// 
			// tsmiDatasetEditDescription
			// 
			this.tsmiDatasetEditDescription.Image = ((System.Drawing.Image)(resources.GetObject("tsmiDatasetEditDescription.Image")));
			this.tsmiDatasetEditDescription.Name = "tsmiDatasetEditDescription";
			this.tsmiDatasetEditDescription.Size = new System.Drawing.Size(171, 22);
			this.tsmiDatasetEditDescription.Text = "Edit description...";
			this.tsmiDatasetEditDescription.Click += new System.EventHandler(this.tsmiDatasetEditDescription_Click);
			// 
			// tss5
			// 
			tss5.Name = "tss5";
			tss5.Size = new System.Drawing.Size(168, 6);
			// 
			// tsmiDatasetDelete
			// 
			this.tsmiDatasetDelete.Name = "tsmiDatasetDelete";
			this.tsmiDatasetDelete.Size = new System.Drawing.Size(171, 22);
			this.tsmiDatasetDelete.Text = "Delete...";
			this.tsmiDatasetDelete.Click += new System.EventHandler(this.tsmiDatasetDelete_Click);
			// 
			// tss4
			// 
			tss4.Name = "tss4";
			tss4.Size = new System.Drawing.Size(6, 25);
			// 
			// tss2
			// 
			tss2.Name = "tss2";
			tss2.Size = new System.Drawing.Size(6, 25);
			// 
			// dgvDatasets
			// 
			this.dgvDatasets.AllowUserToAddRows = false;
			this.dgvDatasets.AllowUserToDeleteRows = false;
			this.dgvDatasets.AllowUserToOrderColumns = true;
			this.dgvDatasets.AllowUserToResizeRows = false;
			this.dgvDatasets.BackgroundColor = System.Drawing.SystemColors.Window;
			this.dgvDatasets.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.dgvDatasets.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			this.dgvDatasets.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colDatasetName,
            this.colCreationTime,
            this.colCreator,
            this.colDevice,
            this.colEPK,
            this.colDescription});
			this.dgvDatasets.ContextMenuStrip = cmsDatasets;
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
			this.colDatasetName.ContextMenuStrip = cmsDatasets;
			this.colDatasetName.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
			this.colDatasetName.HeaderText = "Name";
			this.colDatasetName.MinimumWidth = 100;
			this.colDatasetName.Name = "colDatasetName";
			this.colDatasetName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
			this.colDatasetName.Width = 150;
			// 
			// colCreationTime
			// 
			this.colCreationTime.ContextMenuStrip = cmsDatasets;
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
			this.colCreator.ContextMenuStrip = cmsDatasets;
			this.colCreator.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
			this.colCreator.HeaderText = "Creator";
			this.colCreator.MinimumWidth = 100;
			this.colCreator.Name = "colCreator";
			this.colCreator.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
			this.colCreator.Width = 150;
			// 
			// colDevice
			// 
			this.colDevice.ContextMenuStrip = cmsDatasets;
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
			this.colEPK.ContextMenuStrip = cmsDatasets;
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
			this.colDescription.ContextMenuStrip = cmsDatasets;
			descStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.colDescription.DefaultCellStyle = descStyle;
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
            tss4,
            this.tsbDatasetActivate,
            this.tsddbDatasetExportToFile,
            this.tsbDatasetMerge,
            this.tsddbDatasetMerge,
            tss2,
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
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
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
			cmsDatasets.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgvDatasets)).EndInit();
			this.tsDatasets.ResumeLayout(false);
			this.tsDatasets.PerformLayout();
			this.pnlHeader.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.pnlBack.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion Methods
	}
}
