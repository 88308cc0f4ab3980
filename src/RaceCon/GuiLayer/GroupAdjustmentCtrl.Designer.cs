namespace RaceCon.GuiLayer
{
	public sealed partial class GroupAdjustmentCtrl
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
		private System.Windows.Forms.DataGridView dgvGroupAdjustment;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
		private GardeVik.HeaderPanel pnlHeader;
		private System.Windows.Forms.DataGridViewTextBoxColumn colName;
		private System.Windows.Forms.DataGridViewTextBoxColumn colSourceDevice;
		private System.Windows.Forms.DataGridViewTextBoxColumn colSourceInput;
		private System.Windows.Forms.DataGridViewCheckBoxColumn colCalibrate;

		private void InitializeComponent()
		{
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			this.dgvGroupAdjustment = new System.Windows.Forms.DataGridView();
			this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.pnlHeader = new GardeVik.HeaderPanel();
			this.colName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colSourceDevice = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colSourceInput = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colCalibrate = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			((System.ComponentModel.ISupportInitialize)(this.dgvGroupAdjustment)).BeginInit();
			this.pnlHeader.SuspendLayout();
			this.SuspendLayout();
			// 
			// dgvGroupAdjustment
			// 
			this.dgvGroupAdjustment.AllowUserToAddRows = false;
			this.dgvGroupAdjustment.AllowUserToDeleteRows = false;
			this.dgvGroupAdjustment.AllowUserToResizeColumns = false;
			this.dgvGroupAdjustment.AllowUserToResizeRows = false;
			this.dgvGroupAdjustment.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.dgvGroupAdjustment.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.dgvGroupAdjustment.BackgroundColor = System.Drawing.SystemColors.Window;
			this.dgvGroupAdjustment.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.dgvGroupAdjustment.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(231)))), ((int)(((byte)(231)))));
			dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.SteelBlue;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			this.dgvGroupAdjustment.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
			this.dgvGroupAdjustment.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			this.dgvGroupAdjustment.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.colName,
			this.colSourceDevice,
			this.colSourceInput,
			this.colCalibrate});
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.SteelBlue;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dgvGroupAdjustment.DefaultCellStyle = dataGridViewCellStyle2;
			this.dgvGroupAdjustment.EnableHeadersVisualStyles = false;
			this.dgvGroupAdjustment.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(231)))), ((int)(((byte)(231)))));
			this.dgvGroupAdjustment.Location = new System.Drawing.Point(10, 58);
			this.dgvGroupAdjustment.Margin = new System.Windows.Forms.Padding(0);
			this.dgvGroupAdjustment.MultiSelect = false;
			this.dgvGroupAdjustment.Name = "dgvGroupAdjustment";
			this.dgvGroupAdjustment.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
			dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(231)))), ((int)(((byte)(231)))));
			dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.SteelBlue;
			dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			this.dgvGroupAdjustment.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
			this.dgvGroupAdjustment.RowHeadersVisible = false;
			this.dgvGroupAdjustment.RowHeadersWidth = 40;
			this.dgvGroupAdjustment.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dgvGroupAdjustment.ShowCellErrors = false;
			this.dgvGroupAdjustment.ShowCellToolTips = false;
			this.dgvGroupAdjustment.ShowEditingIcon = false;
			this.dgvGroupAdjustment.ShowRowErrors = false;
			this.dgvGroupAdjustment.Size = new System.Drawing.Size(523, 409);
			this.dgvGroupAdjustment.TabIndex = 0;
			this.dgvGroupAdjustment.CurrentCellDirtyStateChanged += new System.EventHandler(this.dgvGroupAdjustment_CurrentCellDirtyStateChanged);
			this.dgvGroupAdjustment.SelectionChanged += new System.EventHandler(this.dataGridView1_SelectionChanged);
			// 
			// dataGridViewTextBoxColumn1
			// 
			this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.dataGridViewTextBoxColumn1.FillWeight = 40F;
			this.dataGridViewTextBoxColumn1.HeaderText = "Sensor";
			this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
			// 
			// dataGridViewTextBoxColumn2
			// 
			this.dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.dataGridViewTextBoxColumn2.FillWeight = 40F;
			this.dataGridViewTextBoxColumn2.HeaderText = "Pin";
			this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
			// 
			// dataGridViewTextBoxColumn3
			// 
			this.dataGridViewTextBoxColumn3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.dataGridViewTextBoxColumn3.FillWeight = 40F;
			this.dataGridViewTextBoxColumn3.HeaderText = "Pin";
			this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
			// 
			// pnlHeader
			// 
			this.pnlHeader.Controls.Add(this.dgvGroupAdjustment);
			this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlHeader.LabelText = "Group adjustment sensors";
			this.pnlHeader.Location = new System.Drawing.Point(0, 0);
			this.pnlHeader.Name = "pnlHeader";
			this.pnlHeader.Size = new System.Drawing.Size(545, 478);
			this.pnlHeader.TabIndex = 1;
			// 
			// colName
			// 
			this.colName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.colName.FillWeight = 176.2642F;
			this.colName.HeaderText = "Sensor";
			this.colName.Name = "colName";
			this.colName.ReadOnly = true;
			// 
			// colSourceDevice
			// 
			this.colSourceDevice.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.colSourceDevice.FillWeight = 11.47553F;
			this.colSourceDevice.HeaderText = "Input device";
			this.colSourceDevice.Name = "colSourceDevice";
			this.colSourceDevice.ReadOnly = true;
			this.colSourceDevice.Width = 90;
			// 
			// colSourceInput
			// 
			this.colSourceInput.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.colSourceInput.FillWeight = 7.184161F;
			this.colSourceInput.HeaderText = "Input source";
			this.colSourceInput.Name = "colSourceInput";
			this.colSourceInput.ReadOnly = true;
			this.colSourceInput.Width = 90;
			// 
			// colCalibrate
			// 
			this.colCalibrate.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.colCalibrate.FalseValue = false;
			this.colCalibrate.FillWeight = 5.076142F;
			this.colCalibrate.HeaderText = "Calibrate";
			this.colCalibrate.IndeterminateValue = "";
			this.colCalibrate.Name = "colCalibrate";
			this.colCalibrate.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.colCalibrate.ToolTipText = "Calibrate the sensor within this group?";
			this.colCalibrate.TrueValue = true;
			this.colCalibrate.Width = 53;
			// 
			// GroupAdjustmentCtrl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(231)))), ((int)(((byte)(231)))));
			this.Controls.Add(this.pnlHeader);
			this.Name = "GroupAdjustmentCtrl";
			this.Size = new System.Drawing.Size(545, 478);
			((System.ComponentModel.ISupportInitialize)(this.dgvGroupAdjustment)).EndInit();
			this.pnlHeader.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
