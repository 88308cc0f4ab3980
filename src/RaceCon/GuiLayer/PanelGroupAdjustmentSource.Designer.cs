namespace RaceCon.GuiLayer {
    partial class PanelGroupAdjustmentSource : RaceCon.GuiLayer.PanelWizardBase {
        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.cmbThresholdLevel = new System.Windows.Forms.ComboBox();
            this.lblThresholdLevel = new System.Windows.Forms.Label();
            this.lblDetectionTimeUnit = new System.Windows.Forms.Label();
            this.lblDetectionTime = new System.Windows.Forms.Label();
            this.nudDetectionTime = new GardeVik.MSRNumericUpDown();
            this.lblRetriggerLockTimeUnit = new System.Windows.Forms.Label();
            this.lblRetriggerLockTime = new System.Windows.Forms.Label();
            this.nudRetriggerLockTime = new GardeVik.MSRNumericUpDown();
            this.cmbMeasurementSheet = new System.Windows.Forms.ComboBox();
            this.lblMeasurementSheet = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.nudDetectionTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRetriggerLockTime)).BeginInit();
            this.SuspendLayout();
            // 
            // cmbThresholdLevel
            // 
            this.cmbThresholdLevel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbThresholdLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbThresholdLevel.Location = new System.Drawing.Point(145, 26);
            this.cmbThresholdLevel.Name = "cmbThresholdLevel";
            this.cmbThresholdLevel.Size = new System.Drawing.Size(416, 21);
            this.cmbThresholdLevel.TabIndex = 1;
            // 
            // lblThresholdLevel
            // 
            this.lblThresholdLevel.AutoSize = true;
            this.lblThresholdLevel.Location = new System.Drawing.Point(13, 28);
            this.lblThresholdLevel.Name = "lblThresholdLevel";
            this.lblThresholdLevel.Size = new System.Drawing.Size(82, 13);
            this.lblThresholdLevel.TabIndex = 0;
            this.lblThresholdLevel.Text = "&Threshold level:";
            // 
            // lblDetectionTimeUnit
            // 
            this.lblDetectionTimeUnit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDetectionTimeUnit.AutoSize = true;
            this.lblDetectionTimeUnit.Location = new System.Drawing.Point(564, 78);
            this.lblDetectionTimeUnit.Name = "lblDetectionTimeUnit";
            this.lblDetectionTimeUnit.Size = new System.Drawing.Size(20, 13);
            this.lblDetectionTimeUnit.TabIndex = 4;
            this.lblDetectionTimeUnit.Text = "ms";
            // 
            // lblDetectionTime
            // 
            this.lblDetectionTime.AutoSize = true;
            this.lblDetectionTime.Location = new System.Drawing.Point(13, 78);
            this.lblDetectionTime.Name = "lblDetectionTime";
            this.lblDetectionTime.Size = new System.Drawing.Size(78, 13);
            this.lblDetectionTime.TabIndex = 2;
            this.lblDetectionTime.Text = "&Detection time:";
            // 
            // nudDetectionTime
            // 
            this.nudDetectionTime.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.nudDetectionTime.Location = new System.Drawing.Point(145, 76);
            this.nudDetectionTime.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
            this.nudDetectionTime.Name = "nudDetectionTime";
            this.nudDetectionTime.Size = new System.Drawing.Size(416, 20);
            this.nudDetectionTime.TabIndex = 3;
            this.nudDetectionTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudDetectionTime.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // lblRetriggerLockTimeUnit
            // 
            this.lblRetriggerLockTimeUnit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblRetriggerLockTimeUnit.AutoSize = true;
            this.lblRetriggerLockTimeUnit.Location = new System.Drawing.Point(564, 128);
            this.lblRetriggerLockTimeUnit.Name = "lblRetriggerLockTimeUnit";
            this.lblRetriggerLockTimeUnit.Size = new System.Drawing.Size(20, 13);
            this.lblRetriggerLockTimeUnit.TabIndex = 7;
            this.lblRetriggerLockTimeUnit.Text = "ms";
            // 
            // lblRetriggerLockTime
            // 
            this.lblRetriggerLockTime.AutoSize = true;
            this.lblRetriggerLockTime.Location = new System.Drawing.Point(13, 128);
            this.lblRetriggerLockTime.Name = "lblRetriggerLockTime";
            this.lblRetriggerLockTime.Size = new System.Drawing.Size(98, 13);
            this.lblRetriggerLockTime.TabIndex = 5;
            this.lblRetriggerLockTime.Text = "&Retrigger lock time:";
            // 
            // nudRetriggerLockTime
            // 
            this.nudRetriggerLockTime.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.nudRetriggerLockTime.Location = new System.Drawing.Point(145, 126);
            this.nudRetriggerLockTime.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
            this.nudRetriggerLockTime.Name = "nudRetriggerLockTime";
            this.nudRetriggerLockTime.Size = new System.Drawing.Size(416, 20);
            this.nudRetriggerLockTime.TabIndex = 6;
            this.nudRetriggerLockTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudRetriggerLockTime.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // cmbMeasurementSheet
            // 
            this.cmbMeasurementSheet.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbMeasurementSheet.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cmbMeasurementSheet.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cmbMeasurementSheet.Location = new System.Drawing.Point(145, 226);
            this.cmbMeasurementSheet.Name = "cmbMeasurementSheet";
            this.cmbMeasurementSheet.Size = new System.Drawing.Size(416, 21);
            this.cmbMeasurementSheet.TabIndex = 9;
            this.cmbMeasurementSheet.Visible = false;
            // 
            // lblMeasurementSheet
            // 
            this.lblMeasurementSheet.AutoSize = true;
            this.lblMeasurementSheet.Location = new System.Drawing.Point(13, 228);
            this.lblMeasurementSheet.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblMeasurementSheet.Name = "lblMeasurementSheet";
            this.lblMeasurementSheet.Size = new System.Drawing.Size(103, 13);
            this.lblMeasurementSheet.TabIndex = 8;
            this.lblMeasurementSheet.Text = "&Measurement sheet:";
            this.lblMeasurementSheet.Visible = false;
            // 
            // PanelGroupAdjustmentSource
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cmbMeasurementSheet);
            this.Controls.Add(this.lblMeasurementSheet);
            this.Controls.Add(this.lblRetriggerLockTimeUnit);
            this.Controls.Add(this.lblRetriggerLockTime);
            this.Controls.Add(this.nudRetriggerLockTime);
            this.Controls.Add(this.lblDetectionTimeUnit);
            this.Controls.Add(this.lblDetectionTime);
            this.Controls.Add(this.nudDetectionTime);
            this.Controls.Add(this.cmbThresholdLevel);
            this.Controls.Add(this.lblThresholdLevel);
            this.Description = "Configure the group adjustment source properties.";
            this.FocusedControl = this.cmbThresholdLevel;
            this.Headline = "Group Adjustment Channel Properties";
            this.Name = "PanelGroupAdjustmentSource";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.Size = new System.Drawing.Size(600, 341);
            ((System.ComponentModel.ISupportInitialize)(this.nudDetectionTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRetriggerLockTime)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ComboBox cmbThresholdLevel;
        private System.Windows.Forms.Label lblThresholdLevel;
        private System.Windows.Forms.Label lblDetectionTimeUnit;
        private System.Windows.Forms.Label lblDetectionTime;
        private System.Windows.Forms.Label lblRetriggerLockTimeUnit;
        private System.Windows.Forms.Label lblRetriggerLockTime;
        private GardeVik.MSRNumericUpDown nudDetectionTime;
        private GardeVik.MSRNumericUpDown nudRetriggerLockTime;
        protected System.Windows.Forms.ComboBox cmbMeasurementSheet;
        protected System.Windows.Forms.Label lblMeasurementSheet;
    }
}
