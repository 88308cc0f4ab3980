namespace RaceCon.GuiLayer
{
    partial class CanRoutingSheet
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewTextBoxColumn clmIndex;
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            GardeVik.DataGridViewDisableCheckBoxColumn clmActive;
            System.Windows.Forms.DataGridViewTextBoxColumn clmCanBusIn;
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewTextBoxColumn clmCanIdIn;
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            GardeVik.DataGridViewDisableCheckBoxColumn clmCanExtIn;
            System.Windows.Forms.DataGridViewTextBoxColumn clmCanBusOut;
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewTextBoxColumn clmCanIdOut;
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            GardeVik.DataGridViewDisableCheckBoxColumn clmCanOutExt;
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            this.pnlHeader = new GardeVik.HeaderPanel();
            this.dgvRouting = new GardeVik.MSRVirtualDataGridView();
            this.tsbAddMacro = new System.Windows.Forms.ToolStripButton();
            this.tsbEditMacro = new System.Windows.Forms.ToolStripButton();
            this.tsbDeleteMacro = new System.Windows.Forms.ToolStripButton();
            clmIndex = new System.Windows.Forms.DataGridViewTextBoxColumn();
            clmActive = new GardeVik.DataGridViewDisableCheckBoxColumn();
            clmCanBusIn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            clmCanIdIn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            clmCanExtIn = new GardeVik.DataGridViewDisableCheckBoxColumn();
            clmCanBusOut = new System.Windows.Forms.DataGridViewTextBoxColumn();
            clmCanIdOut = new System.Windows.Forms.DataGridViewTextBoxColumn();
            clmCanOutExt = new GardeVik.DataGridViewDisableCheckBoxColumn();
            GardeVik.MSRToolStrip tsMain = new GardeVik.MSRToolStrip();
            this.pnlHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvRouting)).BeginInit();
            tsMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // clmIndex
            // 
            clmIndex.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            clmIndex.DefaultCellStyle = dataGridViewCellStyle1;
            clmIndex.FillWeight = 12.5F;
            clmIndex.HeaderText = "";
            clmIndex.MinimumWidth = 30;
            clmIndex.Name = "clmIndex";
            clmIndex.ReadOnly = true;
            clmIndex.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            clmIndex.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            clmIndex.Width = 60;
            // 
            // clmActive
            // 
            clmActive.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            clmActive.FillWeight = 12.5F;
            clmActive.HeaderText = "Active";
            clmActive.MinimumWidth = 70;
            clmActive.Name = "clmActive";
            clmActive.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            clmActive.Width = 70;
            // 
            // clmCanBusIn
            // 
            clmCanBusIn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            clmCanBusIn.DefaultCellStyle = dataGridViewCellStyle2;
            clmCanBusIn.FillWeight = 12.5F;
            clmCanBusIn.HeaderText = "CAN Bus In";
            clmCanBusIn.MinimumWidth = 20;
            clmCanBusIn.Name = "clmCanBusIn";
            clmCanBusIn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            clmCanBusIn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // clmCanIdIn
            // 
            clmCanIdIn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            clmCanIdIn.DefaultCellStyle = dataGridViewCellStyle3;
            clmCanIdIn.FillWeight = 12.5F;
            clmCanIdIn.HeaderText = "CAN ID In";
            clmCanIdIn.Name = "clmCanIdIn";
            clmCanIdIn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            clmCanIdIn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // clmCanExtIn
            // 
            clmCanExtIn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            clmCanExtIn.FillWeight = 12.5F;
            clmCanExtIn.HeaderText = "Ext";
            clmCanExtIn.MinimumWidth = 30;
            clmCanExtIn.Name = "clmCanExtIn";
            clmCanExtIn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            clmCanExtIn.Width = 30;
            // 
            // clmCanBusOut
            // 
            clmCanBusOut.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            clmCanBusOut.DefaultCellStyle = dataGridViewCellStyle4;
            clmCanBusOut.FillWeight = 12.5F;
            clmCanBusOut.HeaderText = "CAN Bus Out";
            clmCanBusOut.Name = "clmCanBusOut";
            clmCanBusOut.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            clmCanBusOut.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // clmCanIdOut
            // 
            clmCanIdOut.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            clmCanIdOut.DefaultCellStyle = dataGridViewCellStyle5;
            clmCanIdOut.FillWeight = 12.5F;
            clmCanIdOut.HeaderText = "CAN ID Out";
            clmCanIdOut.Name = "clmCanIdOut";
            clmCanIdOut.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            clmCanIdOut.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // clmCanOutExt
            // 
            clmCanOutExt.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            clmCanOutExt.FillWeight = 12.5F;
            clmCanOutExt.HeaderText = "Ext";
            clmCanOutExt.MinimumWidth = 30;
            clmCanOutExt.Name = "clmCanOutExt";
            clmCanOutExt.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            clmCanOutExt.Width = 30;
            // 
            // pnlHeader
            // 
            this.pnlHeader.Controls.Add(this.dgvRouting);
            this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlHeader.Location = new System.Drawing.Point(0, 0);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new System.Drawing.Size(830, 486);
            this.pnlHeader.TabIndex = 12;
            // 
            // dgvRouting
            // 
            this.dgvRouting.AllowScrollOnDrag = true;
            this.dgvRouting.AllowUserToAddRows = false;
            this.dgvRouting.AllowUserToDeleteRows = false;
            this.dgvRouting.AllowUserToResizeRows = false;
            this.dgvRouting.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvRouting.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvRouting.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle6.BackColor = System.Drawing.Color.FromArgb(231, 231, 231);
            dataGridViewCellStyle6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.Color.FromArgb(231, 231, 231);
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvRouting.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle6;
            this.dgvRouting.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvRouting.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            clmIndex,
            clmActive,
            clmCanBusIn,
            clmCanIdIn,
            clmCanExtIn,
            clmCanBusOut,
            clmCanIdOut,
            clmCanOutExt});
            this.dgvRouting.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvRouting.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgvRouting.EnableHeadersVisualStyles = false;
            this.dgvRouting.Location = new System.Drawing.Point(0, 20);
            this.dgvRouting.MultiSelect = false;
            this.dgvRouting.Name = "dgvRouting";
            this.dgvRouting.RowHeadersVisible = false;
            this.dgvRouting.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgvRouting.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvRouting.ShowCellErrors = false;
            this.dgvRouting.ShowEditingIcon = false;
            this.dgvRouting.ShowRowErrors = false;
            this.dgvRouting.Size = new System.Drawing.Size(830, 466);
            this.dgvRouting.TabIndex = 10;
            this.dgvRouting.VirtualMode = true;
            this.dgvRouting.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.DgvRoutingCellMouseDown);
            this.dgvRouting.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.DgvRoutingCellValueNeeded);
            this.dgvRouting.CellValuePushed += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.DgvRoutingCellValuePushed);
            this.dgvRouting.CurrentCellDirtyStateChanged += new System.EventHandler(this.DgvRoutingCurrentCellDirtyStateChanged);
            this.dgvRouting.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.DgvRoutingDataError);
            // 
            // tsbAddMacro
            // 
            this.tsbAddMacro.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbAddMacro.Name = "tsbAddMacro";
            this.tsbAddMacro.Size = new System.Drawing.Size(79, 22);
            this.tsbAddMacro.Text = "Add Macro...";
            this.tsbAddMacro.ToolTipText = "Add a new Macro";
            // 
            // tsbEditMacro
            // 
            this.tsbEditMacro.Enabled = false;
            this.tsbEditMacro.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbEditMacro.Name = "tsbEditMacro";
            this.tsbEditMacro.Size = new System.Drawing.Size(77, 22);
            this.tsbEditMacro.Text = "Edit Macro...";
            this.tsbEditMacro.ToolTipText = "Edit the selected Macro";
            // 
            // tsbDeleteMacro
            // 
            this.tsbDeleteMacro.Enabled = false;
            this.tsbDeleteMacro.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbDeleteMacro.Name = "tsbDeleteMacro";
            this.tsbDeleteMacro.Size = new System.Drawing.Size(90, 22);
            this.tsbDeleteMacro.Text = "Delete Macro...";
            this.tsbDeleteMacro.ToolTipText = "Delete the selected Macro";
            // 
            // tsMain
            // 
            tsMain.Dock = System.Windows.Forms.DockStyle.None;
            tsMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            tsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbAddMacro,
            this.tsbEditMacro,
            this.tsbDeleteMacro});
            tsMain.Location = new System.Drawing.Point(0, 0);
            tsMain.Name = "tsMain";
            tsMain.Size = new System.Drawing.Size(830, 25);
            tsMain.Stretch = true;
            tsMain.TabIndex = 9;
            tsMain.Text = "toolStrip1";
            // 
            // CanRoutingSheet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.pnlHeader);
            this.Name = "CanRoutingSheet";
            this.Size = new System.Drawing.Size(830, 486);
            this.pnlHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvRouting)).EndInit();
            tsMain.ResumeLayout(false);
            tsMain.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private GardeVik.HeaderPanel pnlHeader;
        private GardeVik.MSRVirtualDataGridView dgvRouting;
        private System.Windows.Forms.ToolStripButton tsbAddMacro;
        private System.Windows.Forms.ToolStripButton tsbEditMacro;
        private System.Windows.Forms.ToolStripButton tsbDeleteMacro;
    }
}
