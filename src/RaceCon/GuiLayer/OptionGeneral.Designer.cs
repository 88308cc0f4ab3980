namespace RaceCon.GuiLayer
{
    partial class OptionGeneral
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.GroupBox gbApp;
            System.Windows.Forms.TableLayoutPanel tlpApp;
            System.Windows.Forms.Label label4;
            this.cbMeasMode = new System.Windows.Forms.CheckBox();
            System.Windows.Forms.Label label2;
            this.cbStartAction = new System.Windows.Forms.ComboBox();
            System.Windows.Forms.Label label3;
            this.cmbLogLevel = new System.Windows.Forms.ComboBox();
            this.cbAllowMultipleInstances = new System.Windows.Forms.CheckBox();
            this.chkMiniDump = new System.Windows.Forms.CheckBox();
            this.chkEnableAPI = new System.Windows.Forms.CheckBox();
            System.Windows.Forms.GroupBox gbEmergency;
            System.Windows.Forms.TableLayoutPanel tlpEmergency;
            System.Windows.Forms.Label label1;
            this.cbEmergencyAction = new System.Windows.Forms.ComboBox();
            System.Windows.Forms.GroupBox gbNotifications;
            System.Windows.Forms.TableLayoutPanel tlpNotifications;
            this.pnlIgnorePerm = new GardeVik.MSRInfoPanel();
            this.pnlIgnoreTemp = new GardeVik.MSRInfoPanel();
            this.rdbIgnorePerm = new System.Windows.Forms.RadioButton();
            this.chkIgnore = new System.Windows.Forms.CheckBox();
            this.rdbIgnoreTemp = new System.Windows.Forms.RadioButton();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            gbApp = new System.Windows.Forms.GroupBox();
            tlpApp = new System.Windows.Forms.TableLayoutPanel();
            label4 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            gbEmergency = new System.Windows.Forms.GroupBox();
            tlpEmergency = new System.Windows.Forms.TableLayoutPanel();
            label1 = new System.Windows.Forms.Label();
            gbNotifications = new System.Windows.Forms.GroupBox();
            tlpNotifications = new System.Windows.Forms.TableLayoutPanel();
            gbApp.SuspendLayout();
            tlpApp.SuspendLayout();
            gbEmergency.SuspendLayout();
            tlpEmergency.SuspendLayout();
            gbNotifications.SuspendLayout();
            tlpNotifications.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbApp
            // 
            gbApp.AutoSize = true;
            gbApp.Controls.Add(tlpApp);
            gbApp.Dock = System.Windows.Forms.DockStyle.Top;
            gbApp.Location = new System.Drawing.Point(0, 0);
            gbApp.Name = "gbApp";
            gbApp.Size = new System.Drawing.Size(473, 153);
            gbApp.TabIndex = 0;
            gbApp.TabStop = false;
            gbApp.Text = "Application";
            // 
            // tlpApp
            // 
            tlpApp.AutoSize = true;
            tlpApp.ColumnCount = 2;
            tlpApp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpApp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpApp.Controls.Add(label4, 0, 2);
            tlpApp.Controls.Add(this.cbMeasMode, 1, 2);
            tlpApp.Controls.Add(label2, 0, 0);
            tlpApp.Controls.Add(this.cbStartAction, 1, 0);
            tlpApp.Controls.Add(label3, 0, 1);
            tlpApp.Controls.Add(this.cmbLogLevel, 1, 1);
            tlpApp.Controls.Add(this.cbAllowMultipleInstances, 1, 3);
            tlpApp.Controls.Add(this.chkMiniDump, 1, 4);
            tlpApp.Controls.Add(this.chkEnableAPI, 1, 5);
            tlpApp.Dock = System.Windows.Forms.DockStyle.Fill;
            tlpApp.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            tlpApp.Location = new System.Drawing.Point(3, 16);
            tlpApp.Name = "tlpApp";
            tlpApp.RowCount = 6;
            tlpApp.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpApp.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpApp.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpApp.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpApp.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpApp.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpApp.Size = new System.Drawing.Size(467, 134);
            tlpApp.TabIndex = 4;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(3, 57);
            label4.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(105, 13);
            label4.TabIndex = 4;
            label4.Text = "User interface mode:";
            // 
            // cbMeasMode
            // 
            this.cbMeasMode.AutoSize = true;
            this.cbMeasMode.Location = new System.Drawing.Point(114, 57);
            this.cbMeasMode.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.cbMeasMode.Name = "cbMeasMode";
            this.cbMeasMode.Size = new System.Drawing.Size(56, 17);
            this.cbMeasMode.TabIndex = 5;
            this.cbMeasMode.Text = "E&xpert";
            this.cbMeasMode.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(3, 5);
            label2.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(88, 13);
            label2.TabIndex = 0;
            label2.Text = "&Startup behavior:";
            // 
            // cbStartAction
            // 
            this.cbStartAction.Dock = System.Windows.Forms.DockStyle.Top;
            this.cbStartAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbStartAction.Location = new System.Drawing.Point(114, 3);
            this.cbStartAction.Name = "cbStartAction";
            this.cbStartAction.Size = new System.Drawing.Size(350, 21);
            this.cbStartAction.TabIndex = 1;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(3, 32);
            label3.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(57, 13);
            label3.TabIndex = 2;
            label3.Text = "&Log Level:";
            // 
            // cmbLogLevel
            // 
            this.cmbLogLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLogLevel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmbLogLevel.FormattingEnabled = true;
            this.cmbLogLevel.Items.AddRange(new object[] {
            "Debug",
            "Info",
            "Warning",
            "Error"});
            this.cmbLogLevel.Location = new System.Drawing.Point(114, 30);
            this.cmbLogLevel.Name = "cmbLogLevel";
            this.cmbLogLevel.Size = new System.Drawing.Size(97, 21);
            this.cmbLogLevel.TabIndex = 3;
            // 
            // cbAllowMultipleInstances
            // 
            this.cbAllowMultipleInstances.AutoSize = true;
            this.cbAllowMultipleInstances.Location = new System.Drawing.Point(114, 77);
            this.cbAllowMultipleInstances.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.cbAllowMultipleInstances.Name = "cbAllowMultipleInstances";
            this.cbAllowMultipleInstances.Size = new System.Drawing.Size(191, 17);
            this.cbAllowMultipleInstances.TabIndex = 6;
            this.cbAllowMultipleInstances.Text = "&Allow multiple application instances";
            this.cbAllowMultipleInstances.UseVisualStyleBackColor = true;
            // 
            // chkMiniDump
            // 
            this.chkMiniDump.AutoSize = true;
            this.chkMiniDump.Location = new System.Drawing.Point(114, 97);
            this.chkMiniDump.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.chkMiniDump.Name = "chkMiniDump";
            this.chkMiniDump.Size = new System.Drawing.Size(287, 17);
            this.chkMiniDump.TabIndex = 7;
            this.chkMiniDump.Text = "&Create an additional memory dump if RaceCon crashes.";
            this.chkMiniDump.UseVisualStyleBackColor = true;
            // 
            // chkEnableAPI
            // 
            this.chkEnableAPI.AutoSize = true;
            this.chkEnableAPI.Location = new System.Drawing.Point(114, 117);
            this.chkEnableAPI.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.chkEnableAPI.Name = "chkEnableAPI";
            this.chkEnableAPI.Size = new System.Drawing.Size(79, 17);
            this.chkEnableAPI.TabIndex = 8;
            this.chkEnableAPI.Text = "Enable API";
            this.chkEnableAPI.UseVisualStyleBackColor = true;
            // 
            // gbEmergency
            // 
            gbEmergency.AutoSize = true;
            gbEmergency.Controls.Add(tlpEmergency);
            gbEmergency.Dock = System.Windows.Forms.DockStyle.Top;
            gbEmergency.Location = new System.Drawing.Point(0, 153);
            gbEmergency.Name = "gbEmergency";
            gbEmergency.Size = new System.Drawing.Size(473, 46);
            gbEmergency.TabIndex = 1;
            gbEmergency.TabStop = false;
            gbEmergency.Text = "Emergency project";
            // 
            // tlpEmergency
            // 
            tlpEmergency.AutoSize = true;
            tlpEmergency.ColumnCount = 2;
            tlpEmergency.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpEmergency.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpEmergency.Controls.Add(label1, 0, 0);
            tlpEmergency.Controls.Add(this.cbEmergencyAction, 1, 0);
            tlpEmergency.Dock = System.Windows.Forms.DockStyle.Fill;
            tlpEmergency.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            tlpEmergency.Location = new System.Drawing.Point(3, 16);
            tlpEmergency.Name = "tlpEmergency";
            tlpEmergency.RowCount = 1;
            tlpEmergency.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpEmergency.Size = new System.Drawing.Size(467, 27);
            tlpEmergency.TabIndex = 0;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(3, 5);
            label1.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(211, 13);
            label1.TabIndex = 0;
            label1.Text = "&If an emergency project is found on startup:";
            // 
            // cbEmergencyAction
            // 
            this.cbEmergencyAction.Dock = System.Windows.Forms.DockStyle.Top;
            this.cbEmergencyAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbEmergencyAction.Location = new System.Drawing.Point(220, 3);
            this.cbEmergencyAction.Name = "cbEmergencyAction";
            this.cbEmergencyAction.Size = new System.Drawing.Size(244, 21);
            this.cbEmergencyAction.TabIndex = 1;
            // 
            // gbNotifications
            // 
            gbNotifications.AutoSize = true;
            gbNotifications.Controls.Add(tlpNotifications);
            gbNotifications.Dock = System.Windows.Forms.DockStyle.Top;
            gbNotifications.Location = new System.Drawing.Point(0, 199);
            gbNotifications.Name = "gbNotifications";
            gbNotifications.Size = new System.Drawing.Size(473, 182);
            gbNotifications.TabIndex = 2;
            gbNotifications.TabStop = false;
            gbNotifications.Text = "Notifications";
            // 
            // tlpNotifications
            // 
            tlpNotifications.AutoSize = true;
            tlpNotifications.ColumnCount = 2;
            tlpNotifications.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tlpNotifications.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpNotifications.Controls.Add(this.pnlIgnorePerm, 1, 4);
            tlpNotifications.Controls.Add(this.pnlIgnoreTemp, 1, 2);
            tlpNotifications.Controls.Add(this.rdbIgnorePerm, 0, 3);
            tlpNotifications.Controls.Add(this.chkIgnore, 0, 0);
            tlpNotifications.Controls.Add(this.rdbIgnoreTemp, 0, 1);
            tlpNotifications.Dock = System.Windows.Forms.DockStyle.Fill;
            tlpNotifications.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            tlpNotifications.Location = new System.Drawing.Point(3, 16);
            tlpNotifications.Name = "tlpNotifications";
            tlpNotifications.RowCount = 5;
            tlpNotifications.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpNotifications.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpNotifications.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpNotifications.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpNotifications.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpNotifications.Size = new System.Drawing.Size(467, 163);
            tlpNotifications.TabIndex = 0;
            // 
            // pnlIgnorePerm
            // 
            this.pnlIgnorePerm.BackColor = System.Drawing.SystemColors.Info;
            this.pnlIgnorePerm.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.pnlIgnorePerm.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlIgnorePerm.ForeColor = System.Drawing.SystemColors.InfoText;
            this.pnlIgnorePerm.Location = new System.Drawing.Point(23, 109);
            this.pnlIgnorePerm.Name = "pnlIgnorePerm";
            this.pnlIgnorePerm.Padding = new System.Windows.Forms.Padding(1);
            this.pnlIgnorePerm.ShowInfoIcon = true;
            this.pnlIgnorePerm.Size = new System.Drawing.Size(441, 51);
            this.pnlIgnorePerm.TabIndex = 4;
            this.pnlIgnorePerm.TabStop = false;
            this.pnlIgnorePerm.Text = "msrInfoPanel1";
            // 
            // pnlIgnoreTemp
            // 
            this.pnlIgnoreTemp.BackColor = System.Drawing.SystemColors.Info;
            this.pnlIgnoreTemp.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.pnlIgnoreTemp.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlIgnoreTemp.ForeColor = System.Drawing.SystemColors.InfoText;
            this.pnlIgnoreTemp.Location = new System.Drawing.Point(23, 37);
            this.pnlIgnoreTemp.Name = "pnlIgnoreTemp";
            this.pnlIgnoreTemp.Padding = new System.Windows.Forms.Padding(1);
            this.pnlIgnoreTemp.ShowInfoIcon = true;
            this.pnlIgnoreTemp.Size = new System.Drawing.Size(441, 49);
            this.pnlIgnoreTemp.TabIndex = 2;
            this.pnlIgnoreTemp.TabStop = false;
            this.pnlIgnoreTemp.Text = "msrInfoPanel1";
            // 
            // rdbIgnorePerm
            // 
            this.rdbIgnorePerm.AutoSize = true;
            tlpNotifications.SetColumnSpan(this.rdbIgnorePerm, 2);
            this.rdbIgnorePerm.Location = new System.Drawing.Point(3, 89);
            this.rdbIgnorePerm.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.rdbIgnorePerm.Name = "rdbIgnorePerm";
            this.rdbIgnorePerm.Size = new System.Drawing.Size(174, 17);
            this.rdbIgnorePerm.TabIndex = 3;
            this.rdbIgnorePerm.TabStop = true;
            this.rdbIgnorePerm.Text = "Ignore notifications permanently";
            this.rdbIgnorePerm.UseVisualStyleBackColor = true;
            // 
            // chkIgnore
            // 
            this.chkIgnore.AutoSize = true;
            tlpNotifications.SetColumnSpan(this.chkIgnore, 2);
            this.chkIgnore.Location = new System.Drawing.Point(3, 0);
            this.chkIgnore.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.chkIgnore.Name = "chkIgnore";
            this.chkIgnore.Size = new System.Drawing.Size(56, 17);
            this.chkIgnore.TabIndex = 0;
            this.chkIgnore.Text = "Ignore";
            this.chkIgnore.UseVisualStyleBackColor = true;
            this.chkIgnore.CheckedChanged += new System.EventHandler(this.chkIgnore_CheckedChanged);
            // 
            // rdbIgnoreTemp
            // 
            this.rdbIgnoreTemp.AutoSize = true;
            tlpNotifications.SetColumnSpan(this.rdbIgnoreTemp, 2);
            this.rdbIgnoreTemp.Location = new System.Drawing.Point(3, 17);
            this.rdbIgnoreTemp.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.rdbIgnoreTemp.Name = "rdbIgnoreTemp";
            this.rdbIgnoreTemp.Size = new System.Drawing.Size(163, 17);
            this.rdbIgnoreTemp.TabIndex = 1;
            this.rdbIgnoreTemp.TabStop = true;
            this.rdbIgnoreTemp.Text = "Ignore notifications temporary";
            this.rdbIgnoreTemp.UseVisualStyleBackColor = true;
            // 
            // OptionGeneral
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(gbNotifications);
            this.Controls.Add(gbEmergency);
            this.Controls.Add(gbApp);
            this.Name = "OptionGeneral";
            this.Size = new System.Drawing.Size(473, 415);
            gbApp.ResumeLayout(false);
            gbApp.PerformLayout();
            tlpApp.ResumeLayout(false);
            tlpApp.PerformLayout();
            gbEmergency.ResumeLayout(false);
            gbEmergency.PerformLayout();
            tlpEmergency.ResumeLayout(false);
            tlpEmergency.PerformLayout();
            gbNotifications.ResumeLayout(false);
            gbNotifications.PerformLayout();
            tlpNotifications.ResumeLayout(false);
            tlpNotifications.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private System.Windows.Forms.ComboBox cbEmergencyAction;
        private System.Windows.Forms.CheckBox cbMeasMode;
        private System.Windows.Forms.RadioButton rdbIgnoreTemp;
        private System.Windows.Forms.RadioButton rdbIgnorePerm;
        private GardeVik.MSRInfoPanel pnlIgnorePerm;
        private GardeVik.MSRInfoPanel pnlIgnoreTemp;
        private System.Windows.Forms.CheckBox chkIgnore;
        private System.Windows.Forms.CheckBox chkMiniDump;
        private System.Windows.Forms.ComboBox cbStartAction;
        private System.Windows.Forms.ComboBox cmbLogLevel;
        private System.Windows.Forms.CheckBox cbAllowMultipleInstances;
        private System.Windows.Forms.CheckBox chkEnableAPI;
        private System.Windows.Forms.ToolTip toolTip;
    }
}
