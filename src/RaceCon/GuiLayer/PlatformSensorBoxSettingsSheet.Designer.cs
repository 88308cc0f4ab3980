namespace RaceCon.GuiLayer
{
    partial class PlatformSensorBoxSettingsSheet
    {
        private System.ComponentModel.IContainer components;
        private GardeVik.HeaderPanel pnlHeader;
        private System.Windows.Forms.ComboBox cmbPowerSupply2;
        private System.Windows.Forms.ComboBox cmbPowerSupply1;
        private System.Windows.Forms.ToolTip toolTip;
        private SettingSheetDeviceCtrl ctrlSettings;
        private System.Windows.Forms.GroupBox grpMSI60Settings;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ctrlSettings = new SettingSheetDeviceCtrl();
            this.grpMSI60Settings = new System.Windows.Forms.GroupBox();
            this.cmbPowerSupply2 = new System.Windows.Forms.ComboBox();
            this.cmbPowerSupply1 = new System.Windows.Forms.ComboBox();
            this.pnlHeader = new GardeVik.HeaderPanel();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            System.Windows.Forms.Label lblPowerSupply1 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label lblPowerSupply2 = new System.Windows.Forms.Label();
            System.Windows.Forms.TableLayoutPanel tlpMain = new System.Windows.Forms.TableLayoutPanel();
            System.Windows.Forms.TableLayoutPanel tlpMSI60 = new System.Windows.Forms.TableLayoutPanel();
            tlpMain.SuspendLayout();
            this.grpMSI60Settings.SuspendLayout();
            tlpMSI60.SuspendLayout();
            this.pnlHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblPowerSupply1
            // 
            lblPowerSupply1.AutoSize = true;
            lblPowerSupply1.Location = new System.Drawing.Point(3, 6);
            lblPowerSupply1.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            lblPowerSupply1.Name = "lblPowerSupply1";
            lblPowerSupply1.Size = new System.Drawing.Size(83, 13);
            lblPowerSupply1.TabIndex = 0;
            lblPowerSupply1.Text = "Power supply &A:";
            // 
            // lblPowerSupply2
            // 
            lblPowerSupply2.AutoSize = true;
            lblPowerSupply2.Location = new System.Drawing.Point(333, 6);
            lblPowerSupply2.Margin = new System.Windows.Forms.Padding(30, 6, 3, 0);
            lblPowerSupply2.Name = "lblPowerSupply2";
            lblPowerSupply2.Size = new System.Drawing.Size(83, 13);
            lblPowerSupply2.TabIndex = 2;
            lblPowerSupply2.Text = "Power supply &B:";
            // 
            // tlpMain
            // 
            tlpMain.AutoSize = true;
            tlpMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            tlpMain.ColumnCount = 1;
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpMain.Controls.Add(this.ctrlSettings, 0, 0);
            tlpMain.Controls.Add(this.grpMSI60Settings, 0, 1);
            tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            tlpMain.Location = new System.Drawing.Point(0, 20);
            tlpMain.Name = "tlpMain";
            tlpMain.RowCount = 2;
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.Size = new System.Drawing.Size(652, 311);
            tlpMain.TabIndex = 0;
            // 
            // ctrlSettings
            // 
            this.ctrlSettings.AutoSize = true;
            this.ctrlSettings.BackColor = System.Drawing.Color.FromArgb(231, 231, 231);
            this.ctrlSettings.Dock = System.Windows.Forms.DockStyle.Top;
            this.ctrlSettings.Location = new System.Drawing.Point(10, 10);
            this.ctrlSettings.Margin = new System.Windows.Forms.Padding(10);
            this.ctrlSettings.Name = "ctrlSettings";
            this.ctrlSettings.Size = new System.Drawing.Size(632, 233);
            this.ctrlSettings.TabIndex = 0;
            // 
            // grpMSI60Settings
            // 
            this.grpMSI60Settings.AutoSize = true;
            this.grpMSI60Settings.Controls.Add(tlpMSI60);
            this.grpMSI60Settings.Dock = System.Windows.Forms.DockStyle.Top;
            this.grpMSI60Settings.Location = new System.Drawing.Point(3, 256);
            this.grpMSI60Settings.Name = "grpMSI60Settings";
            this.grpMSI60Settings.Padding = new System.Windows.Forms.Padding(6);
            this.grpMSI60Settings.Size = new System.Drawing.Size(646, 52);
            this.grpMSI60Settings.TabIndex = 1;
            this.grpMSI60Settings.TabStop = false;
            this.grpMSI60Settings.Text = "MSI60 Settings";
            // 
            // tlpMSI60
            // 
            tlpMSI60.AutoSize = true;
            tlpMSI60.ColumnCount = 4;
            tlpMSI60.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpMSI60.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tlpMSI60.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpMSI60.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tlpMSI60.Controls.Add(this.cmbPowerSupply2, 3, 0);
            tlpMSI60.Controls.Add(lblPowerSupply1, 0, 0);
            tlpMSI60.Controls.Add(this.cmbPowerSupply1, 1, 0);
            tlpMSI60.Controls.Add(lblPowerSupply2, 2, 0);
            tlpMSI60.Dock = System.Windows.Forms.DockStyle.Top;
            tlpMSI60.Location = new System.Drawing.Point(6, 19);
            tlpMSI60.Name = "tlpMSI60";
            tlpMSI60.RowCount = 1;
            tlpMSI60.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpMSI60.Size = new System.Drawing.Size(634, 27);
            tlpMSI60.TabIndex = 0;
            // 
            // cmbPowerSupply2
            // 
            this.cmbPowerSupply2.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbPowerSupply2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPowerSupply2.Location = new System.Drawing.Point(422, 3);
            this.cmbPowerSupply2.Name = "cmbPowerSupply2";
            this.cmbPowerSupply2.Size = new System.Drawing.Size(209, 21);
            this.cmbPowerSupply2.TabIndex = 3;
            // 
            // cmbPowerSupply1
            // 
            this.cmbPowerSupply1.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbPowerSupply1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPowerSupply1.Location = new System.Drawing.Point(92, 3);
            this.cmbPowerSupply1.Name = "cmbPowerSupply1";
            this.cmbPowerSupply1.Size = new System.Drawing.Size(208, 21);
            this.cmbPowerSupply1.TabIndex = 1;
            // 
            // pnlHeader
            // 
            this.pnlHeader.AutoSize = true;
            this.pnlHeader.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlHeader.Controls.Add(tlpMain);
            this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlHeader.Location = new System.Drawing.Point(0, 0);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new System.Drawing.Size(652, 331);
            this.pnlHeader.TabIndex = 0;
            // 
            // PlatformSensorBoxSettingsSheet
            // 
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.pnlHeader);
            this.Name = "PlatformSensorBoxSettingsSheet";
            this.Size = new System.Drawing.Size(652, 331);
            tlpMain.ResumeLayout(false);
            tlpMain.PerformLayout();
            this.grpMSI60Settings.ResumeLayout(false);
            this.grpMSI60Settings.PerformLayout();
            tlpMSI60.ResumeLayout(false);
            tlpMSI60.PerformLayout();
            this.pnlHeader.ResumeLayout(false);
            this.pnlHeader.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
