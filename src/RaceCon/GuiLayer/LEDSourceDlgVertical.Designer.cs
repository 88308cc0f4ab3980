namespace RaceCon.GuiLayer
{
    partial class LEDSourceDlgVertical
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LEDSourceDlgVertical));
            System.Windows.Forms.DataGridViewCellStyle columnHeaderStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle defaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.tsMain = new System.Windows.Forms.ToolStrip();
            this.tsbAddLEDPattern = new System.Windows.Forms.ToolStripButton();
            this.tsbEditEntry = new System.Windows.Forms.ToolStripButton();
            this.tsbDeleteEntry = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbMoveLeft = new System.Windows.Forms.ToolStripButton();
            this.tsbMoveRight = new System.Windows.Forms.ToolStripButton();
            this.dgvLEDPatterns = new GardeVik.MSRVirtualDataGridView();
            this.tmrUpdateState = new System.Windows.Forms.Timer(this.components);
            this.tsMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvLEDPatterns)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Location = new System.Drawing.Point(0, 508);
            // 
            // tsMain
            // 
            this.tsMain.AutoSize = false;
            this.tsMain.Dock = System.Windows.Forms.DockStyle.None;
            this.tsMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbAddLEDPattern,
            this.tsbEditEntry,
            this.tsbDeleteEntry,
            this.toolStripSeparator1,
            this.tsbMoveLeft,
            this.tsbMoveRight});
            this.tsMain.Location = new System.Drawing.Point(3, 62);
            this.tsMain.Name = "tsMain";
            this.tsMain.Size = new System.Drawing.Size(778, 25);
            this.tsMain.TabIndex = 1;
            this.tsMain.Text = "toolStrip1";
            // 
            // tsbAddLEDPattern
            // 
            this.tsbAddLEDPattern.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbAddLEDPattern.Name = "tsbAddLEDPattern";
            this.tsbAddLEDPattern.Size = new System.Drawing.Size(90, 22);
            this.tsbAddLEDPattern.Text = "Add pattern";
            this.tsbAddLEDPattern.Click += new System.EventHandler(this.tsbAddLEDPattern_Click);
            // 
            // tsbEditEntry
            // 
            this.tsbEditEntry.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbEditEntry.Name = "tsbEditEntry";
            this.tsbEditEntry.Size = new System.Drawing.Size(77, 22);
            this.tsbEditEntry.Text = "Edit entry";
            this.tsbEditEntry.Click += new System.EventHandler(this.tsbEditEntry_Click);
            // 
            // tsbDeleteEntry
            // 
            this.tsbDeleteEntry.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbDeleteEntry.Name = "tsbDeleteEntry";
            this.tsbDeleteEntry.Size = new System.Drawing.Size(103, 22);
            this.tsbDeleteEntry.Text = "Delete entry(s)";
            this.tsbDeleteEntry.Click += new System.EventHandler(this.tsbDeleteEntry_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbMoveLeft
            // 
            this.tsbMoveLeft.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbMoveLeft.Name = "tsbMoveLeft";
            this.tsbMoveLeft.Size = new System.Drawing.Size(77, 22);
            this.tsbMoveLeft.Text = "Move left";
            this.tsbMoveLeft.Click += new System.EventHandler(this.tsbMoveLeft_Click);
            // 
            // tsbMoveRight
            // 
            this.tsbMoveRight.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbMoveRight.Name = "tsbMoveRight";
            this.tsbMoveRight.Size = new System.Drawing.Size(85, 22);
            this.tsbMoveRight.Text = "Move right";
            this.tsbMoveRight.Click += new System.EventHandler(this.tsbMoveRight_Click);
            // 
            // dgvLEDPatterns
            // 
            this.dgvLEDPatterns.AllowDrop = true;
            this.dgvLEDPatterns.AllowUserToAddRows = false;
            this.dgvLEDPatterns.AllowUserToDeleteRows = false;
            this.dgvLEDPatterns.AllowUserToOrderColumns = true;
            this.dgvLEDPatterns.AllowUserToResizeRows = false;
            this.dgvLEDPatterns.BackgroundColor = System.Drawing.Color.FromArgb(231, 231, 231);
            this.dgvLEDPatterns.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvLEDPatterns.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvLEDPatterns.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvLEDPatterns.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            columnHeaderStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            columnHeaderStyle.BackColor = System.Drawing.Color.FromArgb(231, 231, 231);
            columnHeaderStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            columnHeaderStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            columnHeaderStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            columnHeaderStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            columnHeaderStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvLEDPatterns.ColumnHeadersDefaultCellStyle = columnHeaderStyle;
            this.dgvLEDPatterns.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            defaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = System.Drawing.Color.FromArgb(231, 231, 231);
            defaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            defaultCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            defaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            defaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            defaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvLEDPatterns.DefaultCellStyle = defaultCellStyle;
            this.dgvLEDPatterns.EnableHeadersVisualStyles = false;
            this.dgvLEDPatterns.GridColor = System.Drawing.Color.FromArgb(231, 231, 231);
            this.dgvLEDPatterns.Location = new System.Drawing.Point(3, 87);
            this.dgvLEDPatterns.MultiSelect = false;
            this.dgvLEDPatterns.Name = "dgvLEDPatterns";
            this.dgvLEDPatterns.ReadOnly = true;
            this.dgvLEDPatterns.RowHeadersVisible = false;
            this.dgvLEDPatterns.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvLEDPatterns.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullColumnSelect;
            this.dgvLEDPatterns.ShowCellErrors = false;
            this.dgvLEDPatterns.ShowCellToolTips = false;
            this.dgvLEDPatterns.ShowEditingIcon = false;
            this.dgvLEDPatterns.ShowRowErrors = false;
            this.dgvLEDPatterns.Size = new System.Drawing.Size(778, 415);
            this.dgvLEDPatterns.TabIndex = 3;
            this.dgvLEDPatterns.VirtualMode = true;
            // 
            // tmrUpdateState
            // 
            this.tmrUpdateState.Interval = 400;
            this.tmrUpdateState.Tick += new System.EventHandler(this.tmrUpdateState_Tick);
            // 
            // LEDSourceDlgVertical
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 561);
            this.Controls.Add(this.dgvLEDPatterns);
            this.Controls.Add(this.tsMain);
            this.DescriptionText = "Please add, edit or remove LED patterns.";
            this.FocusedButton = GardeVik.DialogForm.ButtonsType.OK;
            this.HeaderText = "Create / Edit LED pattern";
            this.MinimumSize = new System.Drawing.Size(640, 480);
            this.Name = "LEDSourceDlgVertical";
            this.Text = "Create / Edit LED patterns";
            this.Controls.SetChildIndex(this.pnlTop, 0);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(this.tsMain, 0);
            this.Controls.SetChildIndex(this.dgvLEDPatterns, 0);
            this.tsMain.ResumeLayout(false);
            this.tsMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvLEDPatterns)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ToolStrip tsMain;
        private GardeVik.MSRVirtualDataGridView dgvLEDPatterns;
        private System.Windows.Forms.ToolStripButton tsbAddLEDPattern;
        private System.Windows.Forms.ToolStripButton tsbEditEntry;
        private System.Windows.Forms.ToolStripButton tsbDeleteEntry;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tsbMoveLeft;
        private System.Windows.Forms.ToolStripButton tsbMoveRight;
        private System.Windows.Forms.Timer tmrUpdateState;
    }
}
