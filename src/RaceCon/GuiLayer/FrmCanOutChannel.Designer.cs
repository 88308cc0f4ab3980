namespace RaceCon.GuiLayer
{
  partial class FrmCanOutChannel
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

    #region Component Designer generated code

    private void InitializeComponent()
    {
      this.cmbChannel = new GardeVik.ComboBoxEdit();
      this.nudRightShift = new System.Windows.Forms.NumericUpDown();
      this.gbQuant = new GardeVik.CheckGroupBox();
      this.cmbType = new System.Windows.Forms.ComboBox();
      this.nudFactor = new GardeVik.MSRNumericUpDown();
      this.nudOffset = new GardeVik.MSRNumericUpDown();
      System.Windows.Forms.Label lblChannel = new System.Windows.Forms.Label();
      System.Windows.Forms.Label lblRightShift = new System.Windows.Forms.Label();
      System.Windows.Forms.Label lblOffset = new System.Windows.Forms.Label();
      System.Windows.Forms.Label lblFactor = new System.Windows.Forms.Label();
      System.Windows.Forms.Label lblType = new System.Windows.Forms.Label();
      System.Windows.Forms.TableLayoutPanel tlpMain = new System.Windows.Forms.TableLayoutPanel();
      System.Windows.Forms.TableLayoutPanel tlpQuant = new System.Windows.Forms.TableLayoutPanel();
      tlpMain.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.nudRightShift)).BeginInit();
      this.gbQuant.SuspendLayout();
      tlpQuant.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.nudFactor)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudOffset)).BeginInit();
      this.SuspendLayout();
      // 
      // lblChannel
      // 
      lblChannel.AutoSize = true;
      lblChannel.Location = new System.Drawing.Point(3, 5);
      lblChannel.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
      lblChannel.Name = "lblChannel";
      lblChannel.Size = new System.Drawing.Size(49, 13);
      lblChannel.TabIndex = 0;
      lblChannel.Text = "&Channel:";
      // 
      // lblRightShift
      // 
      lblRightShift.AutoSize = true;
      lblRightShift.Location = new System.Drawing.Point(3, 32);
      lblRightShift.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
      lblRightShift.Name = "lblRightShift";
      lblRightShift.Size = new System.Drawing.Size(57, 13);
      lblRightShift.TabIndex = 2;
      lblRightShift.Text = "Right shift:";
      // 
      // lblOffset
      // 
      lblOffset.AutoSize = true;
      lblOffset.ForeColor = System.Drawing.SystemColors.ControlText;
      lblOffset.Location = new System.Drawing.Point(3, 58);
      lblOffset.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
      lblOffset.Name = "lblOffset";
      lblOffset.Size = new System.Drawing.Size(38, 13);
      lblOffset.TabIndex = 4;
      lblOffset.Text = "Offset:";
      // 
      // lblFactor
      // 
      lblFactor.AutoSize = true;
      lblFactor.ForeColor = System.Drawing.SystemColors.ControlText;
      lblFactor.Location = new System.Drawing.Point(3, 32);
      lblFactor.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
      lblFactor.Name = "lblFactor";
      lblFactor.Size = new System.Drawing.Size(40, 13);
      lblFactor.TabIndex = 2;
      lblFactor.Text = "Factor:";
      // 
      // lblType
      // 
      lblType.AutoSize = true;
      lblType.ForeColor = System.Drawing.SystemColors.ControlText;
      lblType.Location = new System.Drawing.Point(3, 5);
      lblType.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
      lblType.Name = "lblType";
      lblType.Size = new System.Drawing.Size(34, 13);
      lblType.TabIndex = 0;
      lblType.Text = "Type:";
      // 
      // tlpMain
      // 
      tlpMain.AutoSize = true;
      tlpMain.ColumnCount = 2;
      tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      tlpMain.Controls.Add(lblChannel, 0, 0);
      tlpMain.Controls.Add(this.cmbChannel, 1, 0);
      tlpMain.Controls.Add(this.nudRightShift, 1, 1);
      tlpMain.Controls.Add(lblRightShift, 0, 1);
      tlpMain.Controls.Add(this.gbQuant, 0, 2);
      tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
      tlpMain.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
      tlpMain.Location = new System.Drawing.Point(0, 0);
      tlpMain.Name = "tlpMain";
      tlpMain.RowCount = 3;
      tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
      tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
      tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
      tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      tlpMain.Size = new System.Drawing.Size(327, 163);
      tlpMain.TabIndex = 0;
      // 
      // cmbChannel
      // 
      this.cmbChannel.BackColor = System.Drawing.SystemColors.Window;
      this.cmbChannel.Dock = System.Windows.Forms.DockStyle.Top;
      this.cmbChannel.Location = new System.Drawing.Point(66, 3);
      this.cmbChannel.MnemonicControl = lblChannel;
      this.cmbChannel.Name = "cmbChannel";
      this.cmbChannel.Size = new System.Drawing.Size(258, 21);
      this.cmbChannel.TabIndex = 1;
      this.cmbChannel.EditButton_Clicked += new System.EventHandler(this.cmbChannel_EditButton_Clicked);
      this.cmbChannel.ValueChanged += new System.EventHandler(this.cmbChannel_ValueChanged);
      // 
      // nudRightShift
      // 
      this.nudRightShift.Location = new System.Drawing.Point(66, 30);
      this.nudRightShift.Name = "nudRightShift";
      this.nudRightShift.Size = new System.Drawing.Size(110, 20);
      this.nudRightShift.TabIndex = 3;
      this.nudRightShift.ValueChanged += new System.EventHandler(this.UpdateFromUI);
      // 
      // gbQuant
      // 
      this.gbQuant.AutoSize = true;
      this.gbQuant.Checked = false;
      tlpMain.SetColumnSpan(this.gbQuant, 2);
      this.gbQuant.Controls.Add(tlpQuant);
      this.gbQuant.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.gbQuant.Location = new System.Drawing.Point(3, 56);
      this.gbQuant.Name = "gbQuant";
      this.gbQuant.Size = new System.Drawing.Size(172, 98);
      this.gbQuant.TabIndex = 4;
      this.gbQuant.TabStop = false;
      this.gbQuant.Text = "Force &quantization";
      this.gbQuant.CheckedChanged += new System.EventHandler(this.gbQuant_CheckedChanged);
      // 
      // tlpQuant
      // 
      tlpQuant.AutoSize = true;
      tlpQuant.ColumnCount = 2;
      tlpQuant.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      tlpQuant.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      tlpQuant.Controls.Add(lblType, 0, 0);
      tlpQuant.Controls.Add(this.cmbType, 1, 0);
      tlpQuant.Controls.Add(lblFactor, 0, 1);
      tlpQuant.Controls.Add(this.nudFactor, 1, 1);
      tlpQuant.Controls.Add(lblOffset, 0, 2);
      tlpQuant.Controls.Add(this.nudOffset, 1, 2);
      tlpQuant.Dock = System.Windows.Forms.DockStyle.Fill;
      tlpQuant.Location = new System.Drawing.Point(3, 16);
      tlpQuant.Name = "tlpQuant";
      tlpQuant.RowCount = 3;
      tlpQuant.RowStyles.Add(new System.Windows.Forms.RowStyle());
      tlpQuant.RowStyles.Add(new System.Windows.Forms.RowStyle());
      tlpQuant.RowStyles.Add(new System.Windows.Forms.RowStyle());
      tlpQuant.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      tlpQuant.Size = new System.Drawing.Size(166, 79);
      tlpQuant.TabIndex = 0;
      // 
      // cmbType
      // 
      this.cmbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbType.Enabled = false;
      this.cmbType.Location = new System.Drawing.Point(49, 3);
      this.cmbType.Name = "cmbType";
      this.cmbType.Size = new System.Drawing.Size(114, 21);
      this.cmbType.TabIndex = 1;
      this.cmbType.SelectionChangeCommitted += new System.EventHandler(this.UpdateFromUI);
      // 
      // nudFactor
      // 
      this.nudFactor.AutoDecimalPlaces = true;
      this.nudFactor.Enabled = false;
      this.nudFactor.Location = new System.Drawing.Point(49, 30);
      this.nudFactor.Maximum = new decimal(new int[] {
            2147483647,
            0,
            0,
            0});
      this.nudFactor.Minimum = new decimal(new int[] {
            -2147483648,
            0,
            0,
            -2147483648});
      this.nudFactor.Name = "nudFactor";
      this.nudFactor.Size = new System.Drawing.Size(114, 20);
      this.nudFactor.TabIndex = 3;
      this.nudFactor.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.nudFactor.ValueChanged += new System.EventHandler(this.UpdateFromUI);
      // 
      // nudOffset
      // 
      this.nudOffset.AutoDecimalPlaces = true;
      this.nudOffset.Enabled = false;
      this.nudOffset.Location = new System.Drawing.Point(49, 56);
      this.nudOffset.Maximum = new decimal(new int[] {
            2147483647,
            0,
            0,
            0});
      this.nudOffset.Minimum = new decimal(new int[] {
            -2147483648,
            0,
            0,
            -2147483648});
      this.nudOffset.Name = "nudOffset";
      this.nudOffset.Size = new System.Drawing.Size(114, 20);
      this.nudOffset.TabIndex = 5;
      this.nudOffset.ValueChanged += new System.EventHandler(this.UpdateFromUI);
      // 
      // FrmCanOutChannel
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoSize = true;
      this.Controls.Add(tlpMain);
      this.Name = "FrmCanOutChannel";
      this.Size = new System.Drawing.Size(327, 163);
      tlpMain.ResumeLayout(false);
      tlpMain.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.nudRightShift)).EndInit();
      this.gbQuant.ResumeLayout(false);
      this.gbQuant.PerformLayout();
      tlpQuant.ResumeLayout(false);
      tlpQuant.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.nudFactor)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudOffset)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private GardeVik.ComboBoxEdit cmbChannel;
    private System.Windows.Forms.NumericUpDown nudRightShift;
    private GardeVik.MSRNumericUpDown nudOffset;
    private GardeVik.MSRNumericUpDown nudFactor;
    private System.Windows.Forms.ComboBox cmbType;
    private GardeVik.CheckGroupBox gbQuant;
  }
}
