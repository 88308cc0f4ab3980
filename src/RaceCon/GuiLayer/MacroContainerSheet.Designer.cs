namespace RaceCon.GuiLayer {
    public sealed partial class MacroContainerSheet {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                mDisplayedSources?.Clear();
                mSources?.Clear();
            }
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dgvMacros = new GardeVik.MSRVirtualDataGridView();
            this.colName = new GardeVik.FilteredTextBoxColumn();
            this.colDescription = new GardeVik.FilteredTextBoxColumn();
            this.cmsMacro = new GardeVik.DynamicContextMenuStrip(this.components);
            this.tsMain = new GardeVik.MSRToolStrip();
            this.tsbAddMacro = new System.Windows.Forms.ToolStripButton();
            this.tsbEditMacro = new System.Windows.Forms.ToolStripButton();
            this.tsbDeleteMacro = new System.Windows.Forms.ToolStripButton();
            this.pnlHeader = new GardeVik.HeaderPanel();
            System.Windows.Forms.ToolStripContainer tsMainContainer;
            tsMainContainer = new System.Windows.Forms.ToolStripContainer();
            tsMainContainer.ContentPanel.SuspendLayout();
            tsMainContainer.TopToolStripPanel.SuspendLayout();
            tsMainContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMacros)).BeginInit();
            this.tsMain.SuspendLayout();
            this.pnlHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // Create ToolStrip container
            // 
            tsMainContainer.ContentPanel.Controls.Add(this.dgvMacros);
            tsMainContainer.ContentPanel.Size = new System.Drawing.Size(830, 441);
            tsMainContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            tsMainContainer.Location = new System.Drawing.Point(0, 20);
            tsMainContainer.Name = "tscMain";
            tsMainContainer.Size = new System.Drawing.Size(830, 466);
            tsMainContainer.TabIndex = 0;
            tsMainContainer.Text = "toolStripContainer1";
            tsMainContainer.TopToolStripPanel.Controls.Add(this.tsMain);
            // 
            // dgvMacros
            // 
            this.dgvMacros.AllowUserToAddRows = false;
            this.dgvMacros.AllowUserToDeleteRows = false;
            this.dgvMacros.AllowUserToOrderColumns = true;
            this.dgvMacros.AllowUserToResizeRows = false;
            this.dgvMacros.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(207)))), ((int)(((byte)(220)))));
            this.dgvMacros.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvMacros.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dgvMacros.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(231)))), ((int)(((byte)(231)))));
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvMacros.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dgvMacros.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvMacros.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colName,
            this.colDescription});
            this.dgvMacros.ContextMenuStrip = this.cmsMacro;
            this.dgvMacros.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvMacros.EnableHeadersVisualStyles = false;
            this.dgvMacros.Location = new System.Drawing.Point(0, 0);
            this.dgvMacros.Name = "dgvMacros";
            this.dgvMacros.ReadOnly = true;
            this.dgvMacros.RowHeadersVisible = false;
            this.dgvMacros.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgvMacros.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvMacros.ShowCellErrors = false;
            this.dgvMacros.ShowEditingIcon = false;
            this.dgvMacros.ShowRowErrors = false;
            this.dgvMacros.Size = new System.Drawing.Size(830, 441);
            this.dgvMacros.TabIndex = 10;
            this.dgvMacros.VirtualMode = true;
            this.dgvMacros.GetFilterContents += new System.EventHandler<GardeVik.MSRVirtualDataGridView.FilterContentEventArgs>(this.DgvMacrosGetFilterContents);
            this.dgvMacros.FilterUpdate += new System.EventHandler(this.DgvMacrosFilterUpdate);
            this.dgvMacros.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.DgvMacrosCellMouseDoubleClick);
            this.dgvMacros.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.DgvMacrosCellValueNeeded);
            this.dgvMacros.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.DgvMacrosColumnHeaderMouseClick);
            this.dgvMacros.SelectionChanged += new System.EventHandler(this.DgvMacrosSelectionChanged);
            this.dgvMacros.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DgvMacrosKeyDown);
            // 
            // colName
            // 
            this.colName.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
            this.colName.FillWeight = 152.2843F;
            this.colName.HeaderText = "Name";
            this.colName.MinimumWidth = 160;
            this.colName.Name = "colName";
            this.colName.ReadOnly = true;
            this.colName.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.colName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            this.colName.Width = 260;
            // 
            // colDescription
            // 
            this.colDescription.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colDescription.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
            this.colDescription.FillWeight = 73.85786F;
            this.colDescription.HeaderText = "Description";
            this.colDescription.MinimumWidth = 20;
            this.colDescription.Name = "colDescription";
            this.colDescription.ReadOnly = true;
            this.colDescription.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.colDescription.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // cmsMacro
            // 
            this.cmsMacro.Name = "cmsMathSource";
            this.cmsMacro.Size = new System.Drawing.Size(61, 4);
            this.cmsMacro.Opening += new System.ComponentModel.CancelEventHandler(this.CmsMacroOpening);
            // 
            // tsMain
            // 
            this.tsMain.Dock = System.Windows.Forms.DockStyle.None;
            this.tsMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbAddMacro,
            this.tsbEditMacro,
            this.tsbDeleteMacro});
            this.tsMain.Location = new System.Drawing.Point(0, 0);
            this.tsMain.Name = "tsMain";
            this.tsMain.Size = new System.Drawing.Size(830, 25);
            this.tsMain.Stretch = true;
            this.tsMain.TabIndex = 9;
            this.tsMain.Text = "toolStrip1";
            // 
            // tsbAddMacro
            // 
            this.tsbAddMacro.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbAddMacro.Name = "tsbAddMacro";
            this.tsbAddMacro.Size = new System.Drawing.Size(79, 22);
            this.tsbAddMacro.Text = "Add Macro...";
            this.tsbAddMacro.ToolTipText = "Add a new Macro";
            this.tsbAddMacro.Click += new System.EventHandler(this.TsbAddEntryClick);
            // 
            // tsbEditMacro
            // 
            this.tsbEditMacro.Enabled = false;
            this.tsbEditMacro.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbEditMacro.Name = "tsbEditMacro";
            this.tsbEditMacro.Size = new System.Drawing.Size(77, 22);
            this.tsbEditMacro.Text = "Edit Macro...";
            this.tsbEditMacro.ToolTipText = "Edit the selected Macro";
            this.tsbEditMacro.Click += new System.EventHandler(this.TsbEditEntryClick);
            // 
            // tsbDeleteMacro
            // 
            this.tsbDeleteMacro.Enabled = false;
            this.tsbDeleteMacro.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbDeleteMacro.Name = "tsbDeleteMacro";
            this.tsbDeleteMacro.Size = new System.Drawing.Size(90, 22);
            this.tsbDeleteMacro.Text = "Delete Macro...";
            this.tsbDeleteMacro.ToolTipText = "Delete the selected Macro";
            this.tsbDeleteMacro.Click += new System.EventHandler(this.TsbDeleteEntryClick);
            // 
            // pnlHeader
            // 
            this.pnlHeader.Controls.Add(tsMainContainer);
            this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlHeader.Location = new System.Drawing.Point(0, 0);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new System.Drawing.Size(830, 486);
            this.pnlHeader.TabIndex = 11;
            // 
            // MacroContainerSheet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.pnlHeader);
            this.Name = "MacroContainerSheet";
            this.Size = new System.Drawing.Size(830, 486);
            tsMainContainer.ContentPanel.ResumeLayout(false);
            tsMainContainer.TopToolStripPanel.ResumeLayout(false);
            tsMainContainer.TopToolStripPanel.PerformLayout();
            tsMainContainer.ResumeLayout(false);
            tsMainContainer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMacros)).EndInit();
            this.tsMain.ResumeLayout(false);
            this.tsMain.PerformLayout();
            this.pnlHeader.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.ToolStripButton tsbEditMacro;
        private System.Windows.Forms.ToolStripButton tsbDeleteMacro;
        private GardeVik.MSRVirtualDataGridView dgvMacros;
        private GardeVik.HeaderPanel pnlHeader;
        private GardeVik.DynamicContextMenuStrip cmsMacro;
        private GardeVik.MSRToolStrip tsMain;
        private System.Windows.Forms.ToolStripButton tsbAddMacro;
        private GardeVik.FilteredTextBoxColumn colName;
        private GardeVik.FilteredTextBoxColumn colDescription;
        #endregion
    }
}
