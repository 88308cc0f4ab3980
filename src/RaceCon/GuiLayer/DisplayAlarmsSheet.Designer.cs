namespace RaceCon.GuiLayer
{
    partial class DisplayAlarmsSheet
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            this.mAlarms?.Clear();
            this.mDisplayedAlarms?.Clear();

            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Code, der vom Komponenten-Designer generiert wurde

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DisplayAlarmsSheet));
            this.dgvAlarms = new GardeVik.MSRVirtualDataGridView();
            this.colName = new GardeVik.FilteredTextBoxColumn();
            this.colPage = new GardeVik.FilteredTextBoxColumn();
            this.colText = new GardeVik.FilteredTextBoxColumn();
            this.colChannel = new GardeVik.FilteredTextBoxColumn();
            this.colSource = new GardeVik.FilteredTextBoxColumn();
            this.colExpression = new GardeVik.FilteredTextBoxColumn();
            this.cmsAlarms = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiCopyToExcel = new System.Windows.Forms.ToolStripMenuItem();
            this.pnlHeader = new GardeVik.HeaderPanel();
            this.tsmiEditEntries = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDeleteEntries = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            ((System.ComponentModel.ISupportInitialize)(this.dgvAlarms)).BeginInit();
            this.cmsAlarms.SuspendLayout();
            this.pnlHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgvAlarms
            // 
            this.dgvAlarms.AllowUserToAddRows = false;
            this.dgvAlarms.AllowUserToDeleteRows = false;
            this.dgvAlarms.AllowUserToResizeRows = false;
            this.dgvAlarms.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvAlarms.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvAlarms.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(231)))), ((int)(((byte)(231)))));
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvAlarms.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvAlarms.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvAlarms.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colName,
            this.colPage,
            this.colText,
            this.colChannel,
            this.colSource,
            this.colExpression});
            this.dgvAlarms.ContextMenuStrip = this.cmsAlarms;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(231)))), ((int)(((byte)(231)))));
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvAlarms.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvAlarms.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvAlarms.EnableHeadersVisualStyles = false;
            this.dgvAlarms.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(231)))), ((int)(((byte)(231)))));
            this.dgvAlarms.Location = new System.Drawing.Point(0, 20);
            this.dgvAlarms.Name = "dgvAlarms";
            this.dgvAlarms.RowHeadersVisible = false;
            this.dgvAlarms.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvAlarms.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvAlarms.ShowCellErrors = false;
            this.dgvAlarms.ShowCellToolTips = false;
            this.dgvAlarms.ShowEditingIcon = false;
            this.dgvAlarms.ShowRowErrors = false;
            this.dgvAlarms.Size = new System.Drawing.Size(847, 499);
            this.dgvAlarms.StandardTab = true;
            this.dgvAlarms.TabIndex = 0;
            this.dgvAlarms.VirtualMode = true;
            this.dgvAlarms.GetFilterContents += new System.EventHandler<GardeVik.MSRVirtualDataGridView.FilterContentEventArgs>(this.dgvAlarms_GetFilterContents);
            this.dgvAlarms.FilterUpdate += new System.EventHandler(this.dgvAlarms_FilterUpdate);
            this.dgvAlarms.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvAlarms_CellMouseDoubleClick);
            this.dgvAlarms.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.dgvAlarms_CellValueNeeded);
            this.dgvAlarms.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvAlarms_ColumnHeaderMouseClick);
            this.dgvAlarms.SelectionChanged += new System.EventHandler(this.dgvAlarms_SelectionChanged);
            // 
            // colName
            // 
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(231)))), ((int)(((byte)(231)))));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            this.colName.DefaultCellStyle = dataGridViewCellStyle3;
            this.colName.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
            this.colName.HeaderText = "Name";
            this.colName.Name = "colName";
            this.colName.ReadOnly = true;
            this.colName.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.colName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            this.colName.Width = 120;
            // 
            // colPage
            // 
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(231)))), ((int)(((byte)(231)))));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            this.colPage.DefaultCellStyle = dataGridViewCellStyle4;
            this.colPage.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
            this.colPage.HeaderText = "Page";
            this.colPage.Name = "colPage";
            this.colPage.ReadOnly = true;
            this.colPage.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.colPage.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            this.colPage.Width = 120;
            // 
            // colText
            // 
            dataGridViewCellStyle5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(231)))), ((int)(((byte)(231)))));
            dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            this.colText.DefaultCellStyle = dataGridViewCellStyle5;
            this.colText.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
            this.colText.HeaderText = "Text";
            this.colText.Name = "colText";
            this.colText.ReadOnly = true;
            this.colText.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.colText.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            this.colText.Width = 160;
            // 
            // colChannel
            // 
            dataGridViewCellStyle6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(231)))), ((int)(((byte)(231)))));
            dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            this.colChannel.DefaultCellStyle = dataGridViewCellStyle6;
            this.colChannel.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
            this.colChannel.HeaderText = "Condition";
            this.colChannel.Name = "colChannel";
            this.colChannel.ReadOnly = true;
            this.colChannel.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.colChannel.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            this.colChannel.Width = 120;
            // 
            // colSource
            // 
            dataGridViewCellStyle7.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(231)))), ((int)(((byte)(231)))));
            dataGridViewCellStyle7.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle7.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle7.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            this.colSource.DefaultCellStyle = dataGridViewCellStyle7;
            this.colSource.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
            this.colSource.HeaderText = "Source";
            this.colSource.Name = "colSource";
            this.colSource.ReadOnly = true;
            this.colSource.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.colSource.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // colExpression
            // 
            this.colExpression.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(231)))), ((int)(((byte)(231)))));
            dataGridViewCellStyle8.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle8.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle8.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            this.colExpression.DefaultCellStyle = dataGridViewCellStyle8;
            this.colExpression.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
            this.colExpression.HeaderText = "Expression";
            this.colExpression.Name = "colExpression";
            this.colExpression.ReadOnly = true;
            this.colExpression.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.colExpression.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // cmsAlarms
            // 
            this.cmsAlarms.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiEditEntries,
            this.tsmiDeleteEntries,
            this.toolStripMenuItem1,
            this.tsmiCopyToExcel});
            this.cmsAlarms.Name = "cmsAlarms";
            this.cmsAlarms.Size = new System.Drawing.Size(153, 98);
            this.cmsAlarms.Opening += new System.ComponentModel.CancelEventHandler(this.cmsAlarms_Opening);
            // 
            // tsmiCopyToExcel
            // 
            this.tsmiCopyToExcel.Image = ((System.Drawing.Image)(resources.GetObject("tsmiCopyToExcel.Image")));
            this.tsmiCopyToExcel.Name = "tsmiCopyToExcel";
            this.tsmiCopyToExcel.Size = new System.Drawing.Size(152, 22);
            this.tsmiCopyToExcel.Text = "Copy to Excel";
            this.tsmiCopyToExcel.Click += new System.EventHandler(this.tsmiCopyToExcel_Click);
            // 
            // pnlHeader
            // 
            this.pnlHeader.Controls.Add(this.dgvAlarms);
            this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlHeader.Location = new System.Drawing.Point(0, 0);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new System.Drawing.Size(847, 519);
            this.pnlHeader.TabIndex = 9;
            // 
            // tsmiEditEntries
            // 
            this.tsmiEditEntries.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tsmiEditEntries.Name = "tsmiEditEntries";
            this.tsmiEditEntries.Size = new System.Drawing.Size(152, 22);
            this.tsmiEditEntries.Text = "Edit entry...";
            this.tsmiEditEntries.Click += new System.EventHandler(this.tsmiEditEntries_Click);
            // 
            // tsmiDeleteEntries
            // 
            this.tsmiDeleteEntries.Name = "tsmiDeleteEntries";
            this.tsmiDeleteEntries.Size = new System.Drawing.Size(152, 22);
            this.tsmiDeleteEntries.Text = "Delete entry(s)";
            this.tsmiDeleteEntries.Click += new System.EventHandler(this.tsmiDeleteEntries_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(149, 6);
            // 
            // DisplayAlarmsSheet
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.pnlHeader);
            this.MinimumSize = new System.Drawing.Size(400, 200);
            this.Name = "DisplayAlarmsSheet";
            this.Size = new System.Drawing.Size(847, 519);
            ((System.ComponentModel.ISupportInitialize)(this.dgvAlarms)).EndInit();
            this.cmsAlarms.ResumeLayout(false);
            this.pnlHeader.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private GardeVik.MSRVirtualDataGridView dgvAlarms;
        private GardeVik.HeaderPanel pnlHeader;
        private System.Windows.Forms.ContextMenuStrip cmsAlarms;
        private GardeVik.FilteredTextBoxColumn colPage;
        private GardeVik.FilteredTextBoxColumn colName;
        private GardeVik.FilteredTextBoxColumn colText;
        private GardeVik.FilteredTextBoxColumn colChannel;
        private GardeVik.FilteredTextBoxColumn colSource;
        private GardeVik.FilteredTextBoxColumn colExpression;
        private System.Windows.Forms.ToolStripMenuItem tsmiCopyToExcel;
        private System.Windows.Forms.ToolStripMenuItem tsmiEditEntries;
        private System.Windows.Forms.ToolStripMenuItem tsmiDeleteEntries;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
    }
}
