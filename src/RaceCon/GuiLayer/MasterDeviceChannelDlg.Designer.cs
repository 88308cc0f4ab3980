namespace RaceCon.GuiLayer
{
  partial class MasterDeviceChannelDlg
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
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.pnlTimeout = new System.Windows.Forms.Panel();
      this.lblDefaultValueUnit = new System.Windows.Forms.Label();
      this.nudTimeout = new GardeVik.MSRNumericUpDownEx();
      this.nudDefaultValue = new GardeVik.MSRNumericUpDownEx();
      this.lblUnitTimeout = new System.Windows.Forms.Label();
      this.cbUseTimeout = new System.Windows.Forms.CheckBox();
      this.cmbGrid = new System.Windows.Forms.ComboBox();
      this.lblGrid = new System.Windows.Forms.Label();
      this.lbChannels = new System.Windows.Forms.ListBox();
      this.pnlProperties = new System.Windows.Forms.Panel();
      System.Windows.Forms.GroupBox gbSettings = new System.Windows.Forms.GroupBox();
      System.Windows.Forms.Label lblTimeout = new System.Windows.Forms.Label();
      System.Windows.Forms.Label lblDefaultValue = new System.Windows.Forms.Label();
      gbSettings.SuspendLayout();
      this.pnlTimeout.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.nudTimeout)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudDefaultValue)).BeginInit();
      this.SuspendLayout();
      // 
      // gbSettings
      // 
      gbSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      gbSettings.Controls.Add(this.pnlTimeout);
      gbSettings.Controls.Add(this.cbUseTimeout);
      gbSettings.Controls.Add(this.cmbGrid);
      gbSettings.Controls.Add(this.lblGrid);
      gbSettings.Location = new System.Drawing.Point(194, 72);
      gbSettings.Name = "gbSettings";
      gbSettings.Size = new System.Drawing.Size(308, 180);
      gbSettings.TabIndex = 2;
      gbSettings.TabStop = false;
      gbSettings.Text = "Configuration";
      // 
      // pnlTimeout
      // 
      this.pnlTimeout.Controls.Add(this.lblDefaultValueUnit);
      this.pnlTimeout.Controls.Add(lblTimeout);
      this.pnlTimeout.Controls.Add(lblDefaultValue);
      this.pnlTimeout.Controls.Add(this.nudTimeout);
      this.pnlTimeout.Controls.Add(this.nudDefaultValue);
      this.pnlTimeout.Controls.Add(this.lblUnitTimeout);
      this.pnlTimeout.Enabled = false;
      this.pnlTimeout.Location = new System.Drawing.Point(9, 89);
      this.pnlTimeout.Name = "pnlTimeout";
      this.pnlTimeout.Size = new System.Drawing.Size(286, 85);
      this.pnlTimeout.TabIndex = 3;
      // 
      // lblDefaultValueUnit
      // 
      this.lblDefaultValueUnit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.lblDefaultValueUnit.AutoSize = true;
      this.lblDefaultValueUnit.Location = new System.Drawing.Point(219, 52);
      this.lblDefaultValueUnit.Name = "lblDefaultValueUnit";
      this.lblDefaultValueUnit.Size = new System.Drawing.Size(20, 13);
      this.lblDefaultValueUnit.TabIndex = 5;
      this.lblDefaultValueUnit.Text = "ms";
      // 
      // lblTimeout
      // 
      lblTimeout.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      lblTimeout.AutoSize = true;
      lblTimeout.Location = new System.Drawing.Point(15, 14);
      lblTimeout.Name = "lblTimeout";
      lblTimeout.Size = new System.Drawing.Size(72, 13);
      lblTimeout.TabIndex = 0;
      lblTimeout.Text = "&Timeout after:";
      // 
      // lblDefaultValue
      // 
      lblDefaultValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      lblDefaultValue.AutoSize = true;
      lblDefaultValue.Location = new System.Drawing.Point(16, 52);
      lblDefaultValue.Name = "lblDefaultValue";
      lblDefaultValue.Size = new System.Drawing.Size(73, 13);
      lblDefaultValue.TabIndex = 3;
      lblDefaultValue.Text = "&Default value:";
      // 
      // nudTimeout
      // 
      this.nudTimeout.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.nudTimeout.DecimalPlaces = 0;
      this.nudTimeout.Disabled = false;
      this.nudTimeout.DisabledText = "-";
      this.nudTimeout.Increment = new decimal(1);
      this.nudTimeout.Location = new System.Drawing.Point(93, 12);
      this.nudTimeout.Maximum = decimal.MaxValue;
      this.nudTimeout.Minimum = decimal.MinValue;
      this.nudTimeout.Name = "nudTimeout";
      this.nudTimeout.Size = new System.Drawing.Size(120, 21);
      this.nudTimeout.TabIndex = 1;
      this.nudTimeout.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.nudTimeout.Value = new decimal(0);
      // 
      // nudDefaultValue
      // 
      this.nudDefaultValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.nudDefaultValue.DecimalPlaces = 0;
      this.nudDefaultValue.Disabled = false;
      this.nudDefaultValue.DisabledText = "-";
      this.nudDefaultValue.Increment = new decimal(1);
      this.nudDefaultValue.Location = new System.Drawing.Point(93, 50);
      this.nudDefaultValue.Maximum = decimal.MaxValue;
      this.nudDefaultValue.Minimum = decimal.MinValue;
      this.nudDefaultValue.Name = "nudDefaultValue";
      this.nudDefaultValue.Size = new System.Drawing.Size(120, 21);
      this.nudDefaultValue.TabIndex = 4;
      this.nudDefaultValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.nudDefaultValue.Value = new decimal(0);
      // 
      // lblUnitTimeout
      // 
      this.lblUnitTimeout.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.lblUnitTimeout.AutoSize = true;
      this.lblUnitTimeout.Location = new System.Drawing.Point(219, 14);
      this.lblUnitTimeout.Name = "lblUnitTimeout";
      this.lblUnitTimeout.Size = new System.Drawing.Size(20, 13);
      this.lblUnitTimeout.TabIndex = 2;
      this.lblUnitTimeout.Text = "ms";
      // 
      // cbUseTimeout
      // 
      this.cbUseTimeout.AutoSize = true;
      this.cbUseTimeout.Location = new System.Drawing.Point(9, 67);
      this.cbUseTimeout.Name = "cbUseTimeout";
      this.cbUseTimeout.Size = new System.Drawing.Size(82, 17);
      this.cbUseTimeout.TabIndex = 2;
      this.cbUseTimeout.Text = "&Use timeout";
      this.cbUseTimeout.UseVisualStyleBackColor = true;
      this.cbUseTimeout.CheckedChanged += new System.EventHandler(this.cbUseTimeout_CheckedChanged);
      // 
      // cmbGrid
      // 
      this.cmbGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.cmbGrid.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbGrid.Location = new System.Drawing.Point(43, 27);
      this.cmbGrid.Name = "cmbGrid";
      this.cmbGrid.Size = new System.Drawing.Size(252, 21);
      this.cmbGrid.TabIndex = 1;
      // 
      // lblGrid
      // 
      this.lblGrid.AutoSize = true;
      this.lblGrid.Location = new System.Drawing.Point(6, 30);
      this.lblGrid.Name = "lblGrid";
      this.lblGrid.Size = new System.Drawing.Size(29, 13);
      this.lblGrid.TabIndex = 0;
      this.lblGrid.Text = "&Grid:";
      // 
      // lbChannels
      // 
      this.lbChannels.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
      this.lbChannels.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lbChannels.IntegralHeight = false;
      this.lbChannels.ItemHeight = 16;
      this.lbChannels.Location = new System.Drawing.Point(12, 72);
      this.lbChannels.Name = "lbChannels";
      this.lbChannels.Size = new System.Drawing.Size(176, 339);
      this.lbChannels.Sorted = true;
      this.lbChannels.TabIndex = 1;
      this.lbChannels.SelectedIndexChanged += new System.EventHandler(this.lbChannels_SelectedIndexChanged);
      // 
      // pnlProperties
      // 
      this.pnlProperties.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.pnlProperties.Location = new System.Drawing.Point(194, 258);
      this.pnlProperties.Name = "pnlProperties";
      this.pnlProperties.Size = new System.Drawing.Size(308, 153);
      this.pnlProperties.TabIndex = 3;
      // 
      // MasterDeviceChannelDlg
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(514, 478);
      this.Controls.Add(this.pnlProperties);
      this.Controls.Add(gbSettings);
      this.Controls.Add(this.lbChannels);
      this.DescriptionText = "Configured channels may be measured online or may be recorded.";
      this.HeaderText = "Configure the displayed list of channels.";
      this.MinimumSize = new System.Drawing.Size(522, 512);
      this.Name = "MasterDeviceChannelDlg";
      this.Controls.SetChildIndex(this.lbChannels, 0);
      this.Controls.SetChildIndex(gbSettings, 0);
      this.Controls.SetChildIndex(this.pnlProperties, 0);
      gbSettings.ResumeLayout(false);
      gbSettings.PerformLayout();
      this.pnlTimeout.ResumeLayout(false);
      this.pnlTimeout.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.nudTimeout)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudDefaultValue)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.ListBox lbChannels;
    private System.Windows.Forms.ComboBox cmbGrid;
    private System.Windows.Forms.Label lblGrid;
    private GardeVik.MSRNumericUpDownEx nudDefaultValue;
    private GardeVik.MSRNumericUpDownEx nudTimeout;
    private System.Windows.Forms.Panel pnlProperties;
    private System.Windows.Forms.CheckBox cbUseTimeout;
    private System.Windows.Forms.Label lblUnitTimeout;
    private System.Windows.Forms.Panel pnlTimeout;
    private System.Windows.Forms.Label lblDefaultValueUnit;
  }
}
