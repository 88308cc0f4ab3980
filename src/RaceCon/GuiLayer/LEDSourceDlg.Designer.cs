namespace RaceCon.GuiLayer
{
    partial class LEDSourceDlg
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LEDSourceDlg));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tsMain = new System.Windows.Forms.ToolStrip();
            this.tsbAddLEDPattern = new System.Windows.Forms.ToolStripButton();
            this.tsbAddShiftLights = new System.Windows.Forms.ToolStripButton();
            this.tsbEditEntry = new System.Windows.Forms.ToolStripButton();
            this.tsbDeleteEntry = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbMoveUp = new System.Windows.Forms.ToolStripButton();
            this.tsbMoveDown = new System.Windows.Forms.ToolStripButton();
            this.lblPriority = new PriorityLabel();
            this.dgvLEDPatterns = new GardeVik.MSRVirtualDataGridView();
            this.colPriority = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPattern = new GardeVik.DataGridViewLEDPatternColumn();
            this.colCondition = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tmrUpdateState = new System.Windows.Forms.Timer(this.components);
            this.tsMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvLEDPatterns)).BeginInit();
            this.SuspendLayout();
            // 
            // tsMain
            // 
            this.tsMain.AutoSize = false;
            this.tsMain.Dock = System.Windows.Forms.DockStyle.None;
            this.tsMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbAddLEDPattern,
            this.tsbAddShiftLights,
            this.tsbEditEntry,
            this.tsbDeleteEntry,
            this.toolStripSeparator1,
            this.tsbMoveUp,
            this.tsbMoveDown});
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
            // tsbAddShiftLights
            // 
            this.tsbAddShiftLights.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbAddShiftLights.Name = "tsbAddShiftLights";
            this.tsbAddShiftLights.Size = new System.Drawing.Size(107, 22);
            this.tsbAddShiftLights.Text = "Add shift lights";
            this.tsbAddShiftLights.Click += new System.EventHandler(this.tsbAddShiftLights_Click);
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
            // tsbMoveUp
            // 
            this.tsbMoveUp.Image = ((System.Drawing.Image)(resources.GetObject("tsbMoveUp.Image")));
            this.tsbMoveUp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbMoveUp.Name = "tsbMoveUp";
            this.tsbMoveUp.Size = new System.Drawing.Size(74, 22);
            this.tsbMoveUp.Text = "Move up";
            this.tsbMoveUp.Click += new System.EventHandler(this.tsbMoveUp_Click);
            // 
            // tsbMoveDown
            // 
            this.tsbMoveDown.Image = ((System.Drawing.Image)(resources.GetObject("tsbMoveDown.Image")));
            this.tsbMoveDown.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbMoveDown.Name = "tsbMoveDown";
            this.tsbMoveDown.Size = new System.Drawing.Size(90, 22);
            this.tsbMoveDown.Text = "Move down";
            this.tsbMoveDown.Click += new System.EventHandler(this.tsbMoveDown_Click);
            // 
            // lblPriority
            // 
            this.lblPriority.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lblPriority.Location = new System.Drawing.Point(3, 87);
            this.lblPriority.Name = "lblPriority";
            this.lblPriority.Size = new System.Drawing.Size(45, 418);
            this.lblPriority.TabIndex = 2;
            // 
            // dgvLEDPatterns
            // 
            this.dgvLEDPatterns.AllowDrop = true;
            this.dgvLEDPatterns.AllowUserToAddRows = false;
            this.dgvLEDPatterns.AllowUserToDeleteRows = false;
            this.dgvLEDPatterns.AllowUserToResizeRows = false;
            this.dgvLEDPatterns.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvLEDPatterns.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvLEDPatterns.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvLEDPatterns.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(231)))), ((int)(((byte)(231)))));
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvLEDPatterns.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvLEDPatterns.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvLEDPatterns.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colPriority,
            this.colPattern,
            this.colCondition});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(231)))), ((int)(((byte)(231)))));
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvLEDPatterns.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvLEDPatterns.EnableHeadersVisualStyles = false;
            this.dgvLEDPatterns.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(231)))), ((int)(((byte)(231)))));
            this.dgvLEDPatterns.Location = new System.Drawing.Point(49, 87);
            this.dgvLEDPatterns.MultiSelect = false;
            this.dgvLEDPatterns.Name = "dgvLEDPatterns";
            this.dgvLEDPatterns.ReadOnly = true;
            this.dgvLEDPatterns.RowHeadersVisible = false;
            this.dgvLEDPatterns.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvLEDPatterns.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvLEDPatterns.ShowCellErrors = false;
            this.dgvLEDPatterns.ShowCellToolTips = false;
            this.dgvLEDPatterns.ShowEditingIcon = false;
            this.dgvLEDPatterns.ShowRowErrors = false;
            this.dgvLEDPatterns.Size = new System.Drawing.Size(732, 418);
            this.dgvLEDPatterns.TabIndex = 3;
            this.dgvLEDPatterns.VirtualMode = true;
            // 
            // colPriority
            // 
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(231)))), ((int)(((byte)(231)))));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            this.colPriority.DefaultCellStyle = dataGridViewCellStyle3;
            this.colPriority.HeaderText = "Priority";
            this.colPriority.Name = "colPriority";
            this.colPriority.ReadOnly = true;
            this.colPriority.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colPriority.Width = 45;
            // 
            // colPattern
            // 
            this.colPattern.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(231)))), ((int)(((byte)(231)))));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            this.colPattern.DefaultCellStyle = dataGridViewCellStyle4;
            this.colPattern.HeaderText = "Pattern";
            this.colPattern.Name = "colPattern";
            this.colPattern.ReadOnly = true;
            // 
            // colCondition
            // 
            dataGridViewCellStyle5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(231)))), ((int)(((byte)(231)))));
            dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            this.colCondition.DefaultCellStyle = dataGridViewCellStyle5;
            this.colCondition.HeaderText = "Condition";
            this.colCondition.Name = "colCondition";
            this.colCondition.ReadOnly = true;
            this.colCondition.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colCondition.Width = 200;
            // 
            // tmrUpdateState
            // 
            this.tmrUpdateState.Interval = 400;
            this.tmrUpdateState.Tick += new System.EventHandler(this.tmrUpdateState_Tick);
            // 
            // LEDSourceDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 561);
            this.Controls.Add(this.dgvLEDPatterns);
            this.Controls.Add(this.lblPriority);
            this.Controls.Add(this.tsMain);
            this.DescriptionText = "Please add, edit or remove LED patterns and shift lights.";
            this.FocusedButton = GardeVik.DialogForm.ButtonsType.OK;
            this.HeaderText = "Create / Edit LED pattern";
            this.MinimumSize = new System.Drawing.Size(640, 480);
            this.Name = "LEDSourceDlg";
            this.Text = "Create / Edit LED patterns";
            this.Controls.SetChildIndex(this.tsMain, 0);
            this.Controls.SetChildIndex(this.lblPriority, 0);
            this.Controls.SetChildIndex(this.dgvLEDPatterns, 0);
            this.tsMain.ResumeLayout(false);
            this.tsMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvLEDPatterns)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ToolStrip tsMain;
        private PriorityLabel lblPriority;
        private GardeVik.MSRVirtualDataGridView dgvLEDPatterns;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPriority;
        private GardeVik.DataGridViewLEDPatternColumn colPattern;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCondition;
        private System.Windows.Forms.ToolStripButton tsbAddLEDPattern;
        private System.Windows.Forms.ToolStripButton tsbAddShiftLights;
        private System.Windows.Forms.ToolStripButton tsbEditEntry;
        private System.Windows.Forms.ToolStripButton tsbDeleteEntry;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tsbMoveUp;
        private System.Windows.Forms.ToolStripButton tsbMoveDown;
        private System.Windows.Forms.Timer tmrUpdateState;
    }
}
