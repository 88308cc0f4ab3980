namespace RaceCon.GuiLayer
{
  partial class FrmCanOutChecksum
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
      this.components = new System.ComponentModel.Container();
      this.txtName = new System.Windows.Forms.TextBox();
      this.cmbChecksumType = new System.Windows.Forms.ComboBox();
      this.bitmaskCtrl = new GardeVik.BitmaskCtrl();
      this.toolTip = new System.Windows.Forms.ToolTip(this.components);
      System.Windows.Forms.Label lblName = new System.Windows.Forms.Label();
      System.Windows.Forms.Label lblChecksumType = new System.Windows.Forms.Label();
      System.Windows.Forms.TableLayoutPanel tlpMain = new System.Windows.Forms.TableLayoutPanel();
      System.Windows.Forms.Panel pnlBitmask = new System.Windows.Forms.Panel();
      tlpMain.SuspendLayout();
      pnlBitmask.SuspendLayout();
      this.SuspendLayout();
      // 
      // lblName
      // 
      lblName.AutoSize = true;
      lblName.Location = new System.Drawing.Point(3, 5);
      lblName.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
      lblName.Name = "lblName";
      lblName.Size = new System.Drawing.Size(38, 13);
      lblName.TabIndex = 0;
      lblName.Text = "&Name:";
      // 
      // lblChecksumType
      // 
      lblChecksumType.AutoSize = true;
      lblChecksumType.Location = new System.Drawing.Point(3, 31);
      lblChecksumType.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
      lblChecksumType.Name = "label1";
      lblChecksumType.Size = new System.Drawing.Size(83, 13);
      lblChecksumType.TabIndex = 2;
      lblChecksumType.Text = "Checksum type:";
      // 
      // tlpMain
      // 
      tlpMain.AutoSize = true;
      tlpMain.ColumnCount = 2;
      tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      tlpMain.Controls.Add(lblName, 0, 0);
      tlpMain.Controls.Add(this.txtName, 1, 0);
      tlpMain.Controls.Add(lblChecksumType, 0, 1);
      tlpMain.Controls.Add(this.cmbChecksumType, 1, 1);
      tlpMain.Controls.Add(pnlBitmask, 0, 2);
      tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
      tlpMain.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
      tlpMain.Location = new System.Drawing.Point(0, 0);
      tlpMain.Name = "tlpMain";
      tlpMain.RowCount = 3;
      tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
      tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
      tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      tlpMain.Size = new System.Drawing.Size(279, 108);
      tlpMain.TabIndex = 0;
      // 
      // txtName
      // 
      this.txtName.Dock = System.Windows.Forms.DockStyle.Top;
      this.txtName.Location = new System.Drawing.Point(92, 3);
      this.txtName.Name = "txtName";
      this.txtName.Size = new System.Drawing.Size(184, 20);
      this.txtName.TabIndex = 1;
      this.txtName.TextChanged += new System.EventHandler(this.UpdateFromUI);
      this.txtName.Leave += new System.EventHandler(this.txtName_Leave);
      // 
      // cmbChecksumType
      // 
      this.cmbChecksumType.Dock = System.Windows.Forms.DockStyle.Top;
      this.cmbChecksumType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbChecksumType.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.cmbChecksumType.FormattingEnabled = true;
      this.cmbChecksumType.Location = new System.Drawing.Point(92, 29);
      this.cmbChecksumType.Name = "cmbChecksumType";
      this.cmbChecksumType.Size = new System.Drawing.Size(184, 21);
      this.cmbChecksumType.TabIndex = 3;
      this.cmbChecksumType.SelectedIndexChanged += new System.EventHandler(this.CmbChecksumType_SelectedIndexChanged);
      // 
      // pnlBitmask
      // 
      pnlBitmask.AutoScroll = true;
      pnlBitmask.AutoSize = true;
      tlpMain.SetColumnSpan(pnlBitmask, 2);
      pnlBitmask.Controls.Add(this.bitmaskCtrl);
      pnlBitmask.Dock = System.Windows.Forms.DockStyle.Fill;
      pnlBitmask.Location = new System.Drawing.Point(3, 56);
      pnlBitmask.Name = "pnlBitmask";
      pnlBitmask.Size = new System.Drawing.Size(273, 49);
      pnlBitmask.TabIndex = 9;
      // 
      // bitmaskCtrl
      // 
      this.bitmaskCtrl.AutoLayout = false;
      this.bitmaskCtrl.BitStartValue = 0;
      this.bitmaskCtrl.BitTextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      this.bitmaskCtrl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.bitmaskCtrl.Cursor = System.Windows.Forms.Cursors.Hand;
      this.bitmaskCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
      this.bitmaskCtrl.Location = new System.Drawing.Point(0, 0);
      this.bitmaskCtrl.Name = "bitmaskCtrl";
      this.bitmaskCtrl.Size = new System.Drawing.Size(273, 49);
      this.bitmaskCtrl.TabIndex = 0;
      this.toolTip.SetToolTip(this.bitmaskCtrl, "The checksum is computed from\r\nthe selected bytes (in green)");
      this.bitmaskCtrl.ValueChanged += new System.EventHandler(this.UpdateFromUI);
      // 
      // FrmCanOutChecksum
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoSize = true;
      this.Controls.Add(tlpMain);
      this.Name = "FrmCanOutChecksum";
      this.Size = new System.Drawing.Size(279, 108);
      tlpMain.ResumeLayout(false);
      tlpMain.PerformLayout();
      pnlBitmask.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.TextBox txtName;
    private System.Windows.Forms.ComboBox cmbChecksumType;
    private GardeVik.BitmaskCtrl bitmaskCtrl;
    private System.Windows.Forms.ToolTip toolTip;
  }
}
