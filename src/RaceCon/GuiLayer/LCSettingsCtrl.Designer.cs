namespace RaceCon.GuiLayer
{
  partial class LCSettingsCtrl
  {
    private System.ComponentModel.IContainer components;
    private wyDay.Controls.SplitButton btnSBImport;
    private System.Windows.Forms.Label lblSBCfgFile;
    private System.Windows.Forms.CheckBox cbSBUseIni;
    private GardeVik.ComboBoxEdit cmbSC;
    private System.Windows.Forms.CheckBox cbSB;
    private System.Windows.Forms.CheckBox cbSC;
    private GardeVik.MSRNumericUpDown nudPT;
    private System.Windows.Forms.PictureBox pbPW;
    private System.Windows.Forms.Button btnPW;
    private System.Windows.Forms.CheckBox cbPW;
    private GardeVik.MSRInfoPanel lblPWNote;
    private System.Windows.Forms.ToolStripMenuItem cmsImport;
    private System.Windows.Forms.ToolStripMenuItem cmsExport;
    private System.Windows.Forms.ToolStripMenuItem cmsEdit;
    private System.Windows.Forms.ToolStripMenuItem cmsDelete;
    private System.Windows.Forms.ToolTip toolTip;
    private System.Windows.Forms.GroupBox gbSB;
    private System.Windows.Forms.GroupBox gbSC;
    private System.Windows.Forms.GroupBox gbPT;
    private System.Windows.Forms.GroupBox gbPW;
    private System.Windows.Forms.FlowLayoutPanel flpMain;

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.cmsImport = new System.Windows.Forms.ToolStripMenuItem();
      this.cmsExport = new System.Windows.Forms.ToolStripMenuItem();
      this.cmsEdit = new System.Windows.Forms.ToolStripMenuItem();
      this.cmsDelete = new System.Windows.Forms.ToolStripMenuItem();
      this.btnSBImport = new wyDay.Controls.SplitButton();
      this.lblSBCfgFile = new System.Windows.Forms.Label();
      this.cbSBUseIni = new System.Windows.Forms.CheckBox();
      this.cbSB = new System.Windows.Forms.CheckBox();
      this.cmbSC = new GardeVik.ComboBoxEdit();
      this.cbSC = new System.Windows.Forms.CheckBox();
      this.nudPT = new GardeVik.MSRNumericUpDown();
      this.btnPW = new System.Windows.Forms.Button();
      this.pbPW = new System.Windows.Forms.PictureBox();
      this.lblPWNote = new GardeVik.MSRInfoPanel();
      this.cbPW = new System.Windows.Forms.CheckBox();
      this.toolTip = new System.Windows.Forms.ToolTip(this.components);
      this.gbSC = new System.Windows.Forms.GroupBox();
      this.gbSB = new System.Windows.Forms.GroupBox();
      this.gbPT = new System.Windows.Forms.GroupBox();
      this.gbPW = new System.Windows.Forms.GroupBox();
      this.flpMain = new System.Windows.Forms.FlowLayoutPanel();
      System.Windows.Forms.ContextMenuStrip cmsIniFile = new System.Windows.Forms.ContextMenuStrip(this.components);
      System.Windows.Forms.TableLayoutPanel tlp1 = new System.Windows.Forms.TableLayoutPanel();
      System.Windows.Forms.TableLayoutPanel tlp2 = new System.Windows.Forms.TableLayoutPanel();
      System.Windows.Forms.TableLayoutPanel tlp3 = new System.Windows.Forms.TableLayoutPanel();
      System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
      System.Windows.Forms.TableLayoutPanel tlp4 = new System.Windows.Forms.TableLayoutPanel();
      cmsIniFile.SuspendLayout();
      tlp1.SuspendLayout();
      tlp2.SuspendLayout();
      tlp3.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.nudPT)).BeginInit();
      tlp4.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pbPW)).BeginInit();
      this.gbSC.SuspendLayout();
      this.gbSB.SuspendLayout();
      this.gbPT.SuspendLayout();
      this.gbPW.SuspendLayout();
      this.flpMain.SuspendLayout();
      this.SuspendLayout();
      // 
      // cmsIniFile
      // 
      cmsIniFile.ImageScalingSize = new System.Drawing.Size(20, 20);
      cmsIniFile.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmsImport,
            this.cmsExport,
            this.cmsEdit,
            this.cmsDelete});
      cmsIniFile.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.VerticalStackWithOverflow;
      cmsIniFile.Name = "cmsIniFile";
      cmsIniFile.Size = new System.Drawing.Size(120, 92);
      // 
      // cmsImport
      // 
      this.cmsImport.Name = "cmsImport";
      this.cmsImport.Size = new System.Drawing.Size(119, 22);
      this.cmsImport.Text = "&Import...";
      this.cmsImport.Click += new System.EventHandler(this.cmsImport_Click);
      // 
      // cmsExport
      // 
      this.cmsExport.Name = "cmsExport";
      this.cmsExport.Size = new System.Drawing.Size(119, 22);
      this.cmsExport.Text = "&Export...";
      this.cmsExport.Click += new System.EventHandler(this.cmsExport_Click);
      // 
      // cmsEdit
      // 
      this.cmsEdit.Name = "cmsEdit";
      this.cmsEdit.Size = new System.Drawing.Size(119, 22);
      this.cmsEdit.Text = "E&dit...";
      this.cmsEdit.Click += new System.EventHandler(this.cmsEdit_Click);
      // 
      // cmsDelete
      // 
      this.cmsDelete.Name = "cmsDelete";
      this.cmsDelete.Size = new System.Drawing.Size(119, 22);
      this.cmsDelete.Text = "&Delete";
      this.cmsDelete.Click += new System.EventHandler(this.cmsDelete_Click);
      // 
      // tlp1
      // 
      tlp1.AutoSize = true;
      tlp1.ColumnCount = 2;
      tlp1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      tlp1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      tlp1.Controls.Add(this.btnSBImport, 0, 2);
      tlp1.Controls.Add(this.lblSBCfgFile, 1, 2);
      tlp1.Controls.Add(this.cbSBUseIni, 0, 1);
      tlp1.Controls.Add(this.cbSB, 0, 0);
      tlp1.Dock = System.Windows.Forms.DockStyle.Fill;
      tlp1.Location = new System.Drawing.Point(3, 16);
      tlp1.Name = "tlp1";
      tlp1.RowCount = 3;
      tlp1.RowStyles.Add(new System.Windows.Forms.RowStyle());
      tlp1.RowStyles.Add(new System.Windows.Forms.RowStyle());
      tlp1.RowStyles.Add(new System.Windows.Forms.RowStyle());
      tlp1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      tlp1.Size = new System.Drawing.Size(371, 75);
      tlp1.TabIndex = 0;
      // 
      // btnSBImport
      // 
      this.btnSBImport.AutoSize = true;
      this.btnSBImport.ContextMenuStrip = cmsIniFile;
      this.btnSBImport.Location = new System.Drawing.Point(3, 49);
      this.btnSBImport.Name = "btnSBImport";
      this.btnSBImport.Size = new System.Drawing.Size(44, 23);
      this.btnSBImport.SplitMenuStrip = cmsIniFile;
      this.btnSBImport.TabIndex = 2;
      this.btnSBImport.Text = "...";
      this.toolTip.SetToolTip(this.btnSBImport, "Import a Statusblock configuration file");
      this.btnSBImport.Click += new System.EventHandler(this.cmsImport_Click);
      // 
      // lblSBCfgFile
      // 
      this.lblSBCfgFile.BackColor = System.Drawing.SystemColors.Window;
      this.lblSBCfgFile.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.lblSBCfgFile.Location = new System.Drawing.Point(53, 51);
      this.lblSBCfgFile.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
      this.lblSBCfgFile.Name = "lblSBCfgFile";
      this.lblSBCfgFile.Size = new System.Drawing.Size(315, 20);
      this.lblSBCfgFile.TabIndex = 3;
      this.toolTip.SetToolTip(this.lblSBCfgFile, "Dedicated Statusblock\nconfiguration file");
      // 
      // cbSBUseIni
      // 
      this.cbSBUseIni.AutoSize = true;
      tlp1.SetColumnSpan(this.cbSBUseIni, 2);
      this.cbSBUseIni.Location = new System.Drawing.Point(3, 26);
      this.cbSBUseIni.Name = "cbSBUseIni";
      this.cbSBUseIni.Size = new System.Drawing.Size(271, 17);
      this.cbSBUseIni.TabIndex = 1;
      this.cbSBUseIni.Text = "Use the ECU provided Statusblock configuration file";
      this.cbSBUseIni.CheckedChanged += new System.EventHandler(this.updateFromGUI);
      // 
      // cbSB
      // 
      this.cbSB.AutoSize = true;
      tlp1.SetColumnSpan(this.cbSB, 2);
      this.cbSB.Location = new System.Drawing.Point(3, 3);
      this.cbSB.Name = "cbSB";
      this.cbSB.Size = new System.Drawing.Size(80, 17);
      this.cbSB.TabIndex = 0;
      this.cbSB.Text = "Use default";
      this.cbSB.CheckedChanged += new System.EventHandler(this.updateFromGUI);
      // 
      // tlp2
      // 
      tlp2.AutoSize = true;
      tlp2.ColumnCount = 1;
      tlp2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      tlp2.Controls.Add(this.cmbSC, 0, 1);
      tlp2.Controls.Add(this.cbSC, 0, 0);
      tlp2.Dock = System.Windows.Forms.DockStyle.Fill;
      tlp2.Location = new System.Drawing.Point(3, 16);
      tlp2.Name = "tlp2";
      tlp2.RowCount = 2;
      tlp2.RowStyles.Add(new System.Windows.Forms.RowStyle());
      tlp2.RowStyles.Add(new System.Windows.Forms.RowStyle());
      tlp2.Size = new System.Drawing.Size(371, 50);
      tlp2.TabIndex = 0;
      // 
      // cmbSC
      // 
      this.cmbSC.BackColor = System.Drawing.SystemColors.Window;
      this.cmbSC.Location = new System.Drawing.Point(3, 26);
      this.cmbSC.MnemonicControl = null;
      this.cmbSC.Name = "cmbSC";
      this.cmbSC.Size = new System.Drawing.Size(365, 21);
      this.cmbSC.TabIndex = 1;
      this.cmbSC.EditButton_Clicked += new System.EventHandler(this.cmbSC_EditButton_Clicked);
      this.cmbSC.ValueChanged += new System.EventHandler(this.cmbSC_ValueChanged);
      this.cmbSC.DropDown += new System.EventHandler(this.cmbSC_DropDown);
      // 
      // cbSC
      // 
      this.cbSC.AutoSize = true;
      this.cbSC.Location = new System.Drawing.Point(3, 3);
      this.cbSC.Name = "cbSC";
      this.cbSC.Size = new System.Drawing.Size(80, 17);
      this.cbSC.TabIndex = 0;
      this.cbSC.Text = "Use default";
      this.cbSC.CheckedChanged += new System.EventHandler(this.updateFromGUI);
      // 
      // tlp3
      // 
      tlp3.AutoSize = true;
      tlp3.ColumnCount = 2;
      tlp3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      tlp3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      tlp3.Controls.Add(label1, 1, 0);
      tlp3.Controls.Add(this.nudPT, 0, 0);
      tlp3.Dock = System.Windows.Forms.DockStyle.Fill;
      tlp3.Location = new System.Drawing.Point(3, 16);
      tlp3.Name = "tlp3";
      tlp3.RowCount = 1;
      tlp3.RowStyles.Add(new System.Windows.Forms.RowStyle());
      tlp3.Size = new System.Drawing.Size(368, 26);
      tlp3.TabIndex = 0;
      // 
      // label1
      // 
      label1.AutoSize = true;
      label1.Location = new System.Drawing.Point(99, 5);
      label1.Margin = new System.Windows.Forms.Padding(3, 5, 222, 0);
      label1.Name = "label1";
      label1.Size = new System.Drawing.Size(47, 13);
      label1.TabIndex = 1;
      label1.Text = "seconds";
      // 
      // nudPT
      // 
      this.nudPT.DecimalPlaces = 1;
      this.nudPT.GroupMouseWheelNotifications = true;
      this.nudPT.Location = new System.Drawing.Point(3, 3);
      this.nudPT.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
      this.nudPT.Name = "nudPT";
      this.nudPT.Size = new System.Drawing.Size(90, 20);
      this.nudPT.TabIndex = 0;
      this.nudPT.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.nudPT.ValueChanged += new System.EventHandler(this.updateFromGUI);
      // 
      // tlp4
      // 
      tlp4.AutoSize = true;
      tlp4.ColumnCount = 2;
      tlp4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      tlp4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      tlp4.Controls.Add(this.btnPW, 0, 1);
      tlp4.Controls.Add(this.pbPW, 1, 1);
      tlp4.Controls.Add(this.lblPWNote, 0, 2);
      tlp4.Controls.Add(this.cbPW, 0, 0);
      tlp4.Dock = System.Windows.Forms.DockStyle.Fill;
      tlp4.Location = new System.Drawing.Point(3, 16);
      tlp4.Name = "tlp4";
      tlp4.RowCount = 3;
      tlp4.RowStyles.Add(new System.Windows.Forms.RowStyle());
      tlp4.RowStyles.Add(new System.Windows.Forms.RowStyle());
      tlp4.RowStyles.Add(new System.Windows.Forms.RowStyle());
      tlp4.Size = new System.Drawing.Size(371, 83);
      tlp4.TabIndex = 0;
      // 
      // btnPW
      // 
      this.btnPW.AutoSize = true;
      this.btnPW.Location = new System.Drawing.Point(3, 23);
      this.btnPW.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
      this.btnPW.Name = "btnPW";
      this.btnPW.Size = new System.Drawing.Size(111, 23);
      this.btnPW.TabIndex = 1;
      this.btnPW.Text = "Change password...";
      this.btnPW.Click += new System.EventHandler(this.btnPW_Click);
      // 
      // pbPW
      // 
      this.pbPW.Location = new System.Drawing.Point(120, 26);
      this.pbPW.Name = "pbPW";
      this.pbPW.Size = new System.Drawing.Size(21, 21);
      this.pbPW.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.pbPW.TabIndex = 15;
      this.pbPW.TabStop = false;
      // 
      // lblPWNote
      // 
      this.lblPWNote.BackColor = System.Drawing.SystemColors.Info;
      this.lblPWNote.BorderColor = System.Drawing.SystemColors.ControlDark;
      tlp4.SetColumnSpan(this.lblPWNote, 2);
      this.lblPWNote.ForeColor = System.Drawing.SystemColors.InfoText;
      this.lblPWNote.Location = new System.Drawing.Point(3, 53);
      this.lblPWNote.Name = "lblPWNote";
      this.lblPWNote.Padding = new System.Windows.Forms.Padding(2);
      this.lblPWNote.ShowInfoIcon = true;
      this.lblPWNote.Size = new System.Drawing.Size(365, 27);
      this.lblPWNote.TabIndex = 2;
      this.lblPWNote.Text = "Password protected data can only be opened by WinDarab V7!";
      // 
      // cbPW
      // 
      this.cbPW.AutoSize = true;
      tlp4.SetColumnSpan(this.cbPW, 2);
      this.cbPW.Location = new System.Drawing.Point(3, 3);
      this.cbPW.Name = "cbPW";
      this.cbPW.Size = new System.Drawing.Size(80, 17);
      this.cbPW.TabIndex = 0;
      this.cbPW.Text = "Use default";
      this.cbPW.CheckedChanged += new System.EventHandler(this.updateFromGUI);
      // 
      // gbSC
      // 
      this.gbSC.AutoSize = true;
      this.gbSC.Controls.Add(tlp2);
      this.gbSC.Location = new System.Drawing.Point(3, 3);
      this.gbSC.Name = "gbSC";
      this.gbSC.Size = new System.Drawing.Size(377, 69);
      this.gbSC.TabIndex = 0;
      this.gbSC.TabStop = false;
      this.gbSC.Text = "Global Start condition";
      this.toolTip.SetToolTip(this.gbSC, "Record data while selected condition is true");
      // 
      // gbSB
      // 
      this.gbSB.AutoSize = true;
      this.gbSB.Controls.Add(tlp1);
      this.gbSB.Location = new System.Drawing.Point(3, 129);
      this.gbSB.Name = "gbSB";
      this.gbSB.Size = new System.Drawing.Size(377, 94);
      this.gbSB.TabIndex = 2;
      this.gbSB.TabStop = false;
      this.gbSB.Text = "Statusblock configuration file";
      // 
      // gbPT
      // 
      this.gbPT.AutoSize = true;
      this.gbPT.Controls.Add(tlp3);
      this.gbPT.Location = new System.Drawing.Point(3, 78);
      this.gbPT.Name = "gbPT";
      this.gbPT.Size = new System.Drawing.Size(374, 45);
      this.gbPT.TabIndex = 1;
      this.gbPT.TabStop = false;
      this.gbPT.Text = "Pretrigger";
      // 
      // gbPW
      // 
      this.gbPW.AutoSize = true;
      this.gbPW.Controls.Add(tlp4);
      this.gbPW.Location = new System.Drawing.Point(3, 229);
      this.gbPW.Name = "gbPW";
      this.gbPW.Size = new System.Drawing.Size(377, 102);
      this.gbPW.TabIndex = 3;
      this.gbPW.TabStop = false;
      this.gbPW.Text = "Encryption";
      // 
      // flpMain
      // 
      this.flpMain.AutoSize = true;
      this.flpMain.Controls.Add(this.gbSC);
      this.flpMain.Controls.Add(this.gbPT);
      this.flpMain.Controls.Add(this.gbSB);
      this.flpMain.Controls.Add(this.gbPW);
      this.flpMain.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
      this.flpMain.Location = new System.Drawing.Point(0, 0);
      this.flpMain.Name = "flpMain";
      this.flpMain.Size = new System.Drawing.Size(383, 338);
      this.flpMain.TabIndex = 0;
      // 
      // LCSettingsCtrl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoScroll = true;
      this.Controls.Add(this.flpMain);
      this.Name = "LCSettingsCtrl";
      this.Size = new System.Drawing.Size(424, 345);
      cmsIniFile.ResumeLayout(false);
      tlp1.ResumeLayout(false);
      tlp1.PerformLayout();
      tlp2.ResumeLayout(false);
      tlp2.PerformLayout();
      tlp3.ResumeLayout(false);
      tlp3.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.nudPT)).EndInit();
      tlp4.ResumeLayout(false);
      tlp4.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pbPW)).EndInit();
      this.gbSC.ResumeLayout(false);
      this.gbSC.PerformLayout();
      this.gbSB.ResumeLayout(false);
      this.gbSB.PerformLayout();
      this.gbPT.ResumeLayout(false);
      this.gbPT.PerformLayout();
      this.gbPW.ResumeLayout(false);
      this.gbPW.PerformLayout();
      this.flpMain.ResumeLayout(false);
      this.flpMain.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}
