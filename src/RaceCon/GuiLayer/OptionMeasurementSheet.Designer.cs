namespace RaceCon.GuiLayer
{
  partial class OptionMeasurementSheet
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
      this.ctrlDefaultBackColor = new DevExpress.XtraEditors.ColorEdit();
      this.lblMaxSheetElements = new System.Windows.Forms.Label();
      this.nudMaxSheetElements = new GardeVik.MSRNumericUpDown();
      this.btnExportDefaults = new System.Windows.Forms.Button();
      this.btnImportDefaults = new System.Windows.Forms.Button();
      this.lblExportDefaults = new System.Windows.Forms.Label();
      this.lblImportDefaults = new System.Windows.Forms.Label();
      this.groupBox2 = new System.Windows.Forms.GroupBox();
      this.nudGridSize = new GardeVik.MSRNumericUpDown();
      System.Windows.Forms.GroupBox groupBox8 = new System.Windows.Forms.GroupBox();
      System.Windows.Forms.Label lblDefaultColor = new System.Windows.Forms.Label();
      System.Windows.Forms.GroupBox groupBox1 = new System.Windows.Forms.GroupBox();
      System.Windows.Forms.Label label3 = new System.Windows.Forms.Label();
      System.Windows.Forms.Label label7 = new System.Windows.Forms.Label();
      groupBox8.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.ctrlDefaultBackColor.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudMaxSheetElements)).BeginInit();
      groupBox1.SuspendLayout();
      this.groupBox2.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.nudGridSize)).BeginInit();
      this.SuspendLayout();
      // 
      // groupBox8
      // 
      groupBox8.Controls.Add(this.ctrlDefaultBackColor);
      groupBox8.Controls.Add(this.lblMaxSheetElements);
      groupBox8.Controls.Add(this.nudMaxSheetElements);
      groupBox8.Controls.Add(lblDefaultColor);
      groupBox8.Dock = System.Windows.Forms.DockStyle.Top;
      groupBox8.Location = new System.Drawing.Point(0, 0);
      groupBox8.Name = "groupBox8";
      groupBox8.Size = new System.Drawing.Size(450, 82);
      groupBox8.TabIndex = 0;
      groupBox8.TabStop = false;
      groupBox8.Text = "Sheet";
      // 
      // ctrlDefaultBackColor
      // 
      this.ctrlDefaultBackColor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.ctrlDefaultBackColor.EditValue = System.Drawing.Color.Empty;
      this.ctrlDefaultBackColor.Location = new System.Drawing.Point(225, 22);
      this.ctrlDefaultBackColor.Name = "ctrlDefaultBackColor";
      this.ctrlDefaultBackColor.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
      this.ctrlDefaultBackColor.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
      this.ctrlDefaultBackColor.Properties.LookAndFeel.UseWindowsXPTheme = true;
      this.ctrlDefaultBackColor.Properties.ShowSystemColors = false;
      this.ctrlDefaultBackColor.Properties.ShowWebColors = false;
      this.ctrlDefaultBackColor.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
      this.ctrlDefaultBackColor.Size = new System.Drawing.Size(219, 20);
      this.ctrlDefaultBackColor.TabIndex = 1;
      // 
      // lblMaxSheetElements
      // 
      this.lblMaxSheetElements.AutoSize = true;
      this.lblMaxSheetElements.Location = new System.Drawing.Point(6, 52);
      this.lblMaxSheetElements.Name = "lblMaxSheetElements";
      this.lblMaxSheetElements.Size = new System.Drawing.Size(213, 13);
      this.lblMaxSheetElements.TabIndex = 2;
      this.lblMaxSheetElements.Text = "&Maximum number of Measurementelements:";
      // 
      // nudMaxSheetElements
      // 
      this.nudMaxSheetElements.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.nudMaxSheetElements.Location = new System.Drawing.Point(225, 50);
      this.nudMaxSheetElements.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
      this.nudMaxSheetElements.Name = "nudMaxSheetElements";
      this.nudMaxSheetElements.Size = new System.Drawing.Size(219, 20);
      this.nudMaxSheetElements.TabIndex = 3;
      this.nudMaxSheetElements.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
      // 
      // lblDefaultColor
      // 
      lblDefaultColor.AutoSize = true;
      lblDefaultColor.Location = new System.Drawing.Point(6, 25);
      lblDefaultColor.Name = "lblDefaultColor";
      lblDefaultColor.Size = new System.Drawing.Size(130, 13);
      lblDefaultColor.TabIndex = 0;
      lblDefaultColor.Text = "&Default background color:";
      // 
      // groupBox1
      // 
      groupBox1.Controls.Add(this.btnExportDefaults);
      groupBox1.Controls.Add(this.btnImportDefaults);
      groupBox1.Controls.Add(this.lblExportDefaults);
      groupBox1.Controls.Add(this.lblImportDefaults);
      groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
      groupBox1.Location = new System.Drawing.Point(0, 82);
      groupBox1.Name = "groupBox1";
      groupBox1.Size = new System.Drawing.Size(450, 80);
      groupBox1.TabIndex = 1;
      groupBox1.TabStop = false;
      groupBox1.Text = "Controls";
      // 
      // btnExportDefaults
      // 
      this.btnExportDefaults.Location = new System.Drawing.Point(139, 48);
      this.btnExportDefaults.Name = "btnExportDefaults";
      this.btnExportDefaults.Size = new System.Drawing.Size(50, 23);
      this.btnExportDefaults.TabIndex = 3;
      this.btnExportDefaults.Text = "...";
      this.btnExportDefaults.UseVisualStyleBackColor = true;
      this.btnExportDefaults.Click += new System.EventHandler(this.btnExportDefaults_Click);
      // 
      // btnImportDefaults
      // 
      this.btnImportDefaults.Location = new System.Drawing.Point(139, 19);
      this.btnImportDefaults.Name = "btnImportDefaults";
      this.btnImportDefaults.Size = new System.Drawing.Size(50, 23);
      this.btnImportDefaults.TabIndex = 1;
      this.btnImportDefaults.Text = "...";
      this.btnImportDefaults.UseVisualStyleBackColor = true;
      this.btnImportDefaults.Click += new System.EventHandler(this.btnImportDefaults_Click);
      // 
      // lblExportDefaults
      // 
      this.lblExportDefaults.AutoSize = true;
      this.lblExportDefaults.Location = new System.Drawing.Point(6, 53);
      this.lblExportDefaults.Name = "lblExportDefaults";
      this.lblExportDefaults.Size = new System.Drawing.Size(96, 13);
      this.lblExportDefaults.TabIndex = 2;
      this.lblExportDefaults.Text = "Export default data";
      // 
      // lblImportDefaults
      // 
      this.lblImportDefaults.AutoSize = true;
      this.lblImportDefaults.Location = new System.Drawing.Point(6, 24);
      this.lblImportDefaults.Name = "lblImportDefaults";
      this.lblImportDefaults.Size = new System.Drawing.Size(95, 13);
      this.lblImportDefaults.TabIndex = 0;
      this.lblImportDefaults.Text = "Import default data";
      // 
      // label3
      // 
      label3.AutoSize = true;
      label3.Location = new System.Drawing.Point(6, 27);
      label3.Name = "label3";
      label3.Size = new System.Drawing.Size(50, 13);
      label3.TabIndex = 0;
      label3.Text = "&Grid size:";
      // 
      // label7
      // 
      label7.AutoSize = true;
      label7.Location = new System.Drawing.Point(196, 27);
      label7.Name = "label7";
      label7.Size = new System.Drawing.Size(28, 13);
      label7.TabIndex = 2;
      label7.Text = "pixel";
      // 
      // groupBox2
      // 
      this.groupBox2.Controls.Add(label7);
      this.groupBox2.Controls.Add(label3);
      this.groupBox2.Controls.Add(this.nudGridSize);
      this.groupBox2.Location = new System.Drawing.Point(0, 163);
      this.groupBox2.Name = "groupBox2";
      this.groupBox2.Size = new System.Drawing.Size(450, 52);
      this.groupBox2.TabIndex = 2;
      this.groupBox2.TabStop = false;
      this.groupBox2.Text = "Appearance";
      // 
      // nudGridSize
      // 
      this.nudGridSize.Location = new System.Drawing.Point(139, 25);
      this.nudGridSize.Maximum = new decimal(new int[] {
            250,
            0,
            0,
            0});
      this.nudGridSize.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
      this.nudGridSize.Name = "nudGridSize";
      this.nudGridSize.Size = new System.Drawing.Size(53, 20);
      this.nudGridSize.TabIndex = 1;
      this.nudGridSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.nudGridSize.Value = new decimal(new int[] {
            8,
            0,
            0,
            0});
      // 
      // OptionMeasurementSheet
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.groupBox2);
      this.Controls.Add(groupBox1);
      this.Controls.Add(groupBox8);
      this.Name = "OptionMeasurementSheet";
      this.Size = new System.Drawing.Size(450, 217);
      groupBox8.ResumeLayout(false);
      groupBox8.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.ctrlDefaultBackColor.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudMaxSheetElements)).EndInit();
      groupBox1.ResumeLayout(false);
      groupBox1.PerformLayout();
      this.groupBox2.ResumeLayout(false);
      this.groupBox2.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.nudGridSize)).EndInit();
      this.ResumeLayout(false);
    }

    private System.Windows.Forms.Label lblExportDefaults;
    private System.Windows.Forms.Label lblImportDefaults;
    private System.Windows.Forms.Button btnImportDefaults;
    private System.Windows.Forms.Button btnExportDefaults;
    private GardeVik.MSRNumericUpDown nudMaxSheetElements;
    private System.Windows.Forms.Label lblMaxSheetElements;
    private System.Windows.Forms.GroupBox groupBox2;
    private GardeVik.MSRNumericUpDown nudGridSize;
    private DevExpress.XtraEditors.ColorEdit ctrlDefaultBackColor;
  }
}
