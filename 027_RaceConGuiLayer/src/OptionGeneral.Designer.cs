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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionGeneral));
            this.cbStartAction = new System.Windows.Forms.ComboBox();
            this.gbApp = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbAllowMultipleInstances = new System.Windows.Forms.CheckBox();
            this.gbOptionsEmergency = new System.Windows.Forms.GroupBox();
            this.cbEmergencyProjectAction = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.gbMode = new System.Windows.Forms.GroupBox();
            this.cbMeasMode = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.chkIgnore = new System.Windows.Forms.CheckBox();
            this.pnlIgnoreTempHint = new GardeVik.MSRInfoPanel();
            this.pnlIgnorePermHint = new GardeVik.MSRInfoPanel();
            this.rdbNCIgnoreTemp = new System.Windows.Forms.RadioButton();
            this.rdbNCIgnorePerm = new System.Windows.Forms.RadioButton();
            this.grpMiniDump = new System.Windows.Forms.GroupBox();
            this.chkMiniDump = new System.Windows.Forms.CheckBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.cmbLogLevel = new System.Windows.Forms.ComboBox();
            this.gbApp.SuspendLayout();
            this.gbOptionsEmergency.SuspendLayout();
            this.gbMode.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.grpMiniDump.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbStartAction
            // 
            this.cbStartAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbStartAction.Location = new System.Drawing.Point(100, 19);
            this.cbStartAction.Name = "cbStartAction";
            this.cbStartAction.Size = new System.Drawing.Size(224, 21);
            this.cbStartAction.TabIndex = 1;
            // 
            // gbApp
            // 
            this.gbApp.Controls.Add(this.label2);
            this.gbApp.Controls.Add(this.cbStartAction);
            this.gbApp.Controls.Add(this.cbAllowMultipleInstances);
            this.gbApp.Dock = System.Windows.Forms.DockStyle.Top;
            this.gbApp.Location = new System.Drawing.Point(0, 46);
            this.gbApp.Name = "groupBox1";
            this.gbApp.Size = new System.Drawing.Size(335, 71);
            this.gbApp.TabIndex = 1;
            this.gbApp.TabStop = false;
            this.gbApp.Text = "Application startup";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 22);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(40, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Ac&tion:";
            // 
            // cbAllowMultipleInstances
            // 
            this.cbAllowMultipleInstances.AutoSize = true;
            this.cbAllowMultipleInstances.Location = new System.Drawing.Point(100, 46);
            this.cbAllowMultipleInstances.Name = "cbAllowMultipleInstances";
            this.cbAllowMultipleInstances.Size = new System.Drawing.Size(191, 17);
            this.cbAllowMultipleInstances.TabIndex = 3;
            this.cbAllowMultipleInstances.Text = "&Allow multiple application instances";
            this.cbAllowMultipleInstances.UseVisualStyleBackColor = true;
            // 
            // gbOptionsEmergency
            // 
            this.gbOptionsEmergency.Controls.Add(this.cbEmergencyProjectAction);
            this.gbOptionsEmergency.Controls.Add(this.label1);
            this.gbOptionsEmergency.Dock = System.Windows.Forms.DockStyle.Top;
            this.gbOptionsEmergency.Location = new System.Drawing.Point(0, 117);
            this.gbOptionsEmergency.Name = "groupBox7";
            this.gbOptionsEmergency.Size = new System.Drawing.Size(335, 66);
            this.gbOptionsEmergency.TabIndex = 2;
            this.gbOptionsEmergency.TabStop = false;
            this.gbOptionsEmergency.Text = "Emergency project";
            // 
            // cbEmergencyProjectAction
            // 
            this.cbEmergencyProjectAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbEmergencyProjectAction.Location = new System.Drawing.Point(6, 32);
            this.cbEmergencyProjectAction.Name = "cbEmergencyProjectAction";
            this.cbEmergencyProjectAction.Size = new System.Drawing.Size(269, 21);
            this.cbEmergencyProjectAction.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(211, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "&If an emergency project is found on startup:";
            // 
            // gbMode
            // 
            this.gbMode.Controls.Add(this.cbMeasMode);
            this.gbMode.Dock = System.Windows.Forms.DockStyle.Top;
            this.gbMode.Location = new System.Drawing.Point(0, 0);
            this.gbMode.Name = "gbMode";
            this.gbMode.Size = new System.Drawing.Size(335, 46);
            this.gbMode.TabIndex = 0;
            this.gbMode.TabStop = false;
            this.gbMode.Text = "User interface mode";
            // 
            // cbMeasMode
            // 
            this.cbMeasMode.AutoSize = true;
            this.cbMeasMode.Location = new System.Drawing.Point(6, 19);
            this.cbMeasMode.Name = "cbMeasMode";
            this.cbMeasMode.Size = new System.Drawing.Size(56, 17);
            this.cbMeasMode.TabIndex = 0;
            this.cbMeasMode.Text = "E&xpert";
            this.cbMeasMode.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.chkIgnore);
            this.groupBox2.Controls.Add(this.pnlIgnoreTempHint);
            this.groupBox2.Controls.Add(this.pnlIgnorePermHint);
            this.groupBox2.Controls.Add(this.rdbNCIgnoreTemp);
            this.groupBox2.Controls.Add(this.rdbNCIgnorePerm);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox2.Location = new System.Drawing.Point(0, 183);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(335, 185);
            this.groupBox2.TabIndex = 3;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Notifications";
            // 
            // chkIgnore
            // 
            this.chkIgnore.AutoSize = true;
            this.chkIgnore.Location = new System.Drawing.Point(9, 16);
            this.chkIgnore.Name = "chkIgnore";
            this.chkIgnore.Size = new System.Drawing.Size(56, 17);
            this.chkIgnore.TabIndex = 0;
            this.chkIgnore.Text = "Ignore";
            this.chkIgnore.UseVisualStyleBackColor = true;
            this.chkIgnore.CheckedChanged += new System.EventHandler(this.chkIgnore_CheckedChanged);
            // 
            // pnlIgnoreTempHint
            // 
            this.pnlIgnoreTempHint.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.pnlIgnoreTempHint.BackColor = System.Drawing.SystemColors.Info;
            this.pnlIgnoreTempHint.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.pnlIgnoreTempHint.ForeColor = System.Drawing.SystemColors.InfoText;
            this.pnlIgnoreTempHint.Location = new System.Drawing.Point(28, 55);
            this.pnlIgnoreTempHint.Margin = new System.Windows.Forms.Padding(0);
            this.pnlIgnoreTempHint.Name = "pnlIgnoreTempHint";
            this.pnlIgnoreTempHint.ShowInfoIcon = true;
            this.pnlIgnoreTempHint.Size = new System.Drawing.Size(296, 49);
            this.pnlIgnoreTempHint.TabIndex = 2;
            this.pnlIgnoreTempHint.TabStop = false;
            this.pnlIgnoreTempHint.Text = "msrInfoPanel1";
            this.pnlIgnoreTempHint.TextPadding = new System.Windows.Forms.Padding(5, 5, 0, 0);
            // 
            // pnlIgnorePermHint
            // 
            this.pnlIgnorePermHint.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.pnlIgnorePermHint.BackColor = System.Drawing.SystemColors.Info;
            this.pnlIgnorePermHint.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.pnlIgnorePermHint.ForeColor = System.Drawing.SystemColors.InfoText;
            this.pnlIgnorePermHint.Location = new System.Drawing.Point(28, 124);
            this.pnlIgnorePermHint.Margin = new System.Windows.Forms.Padding(0);
            this.pnlIgnorePermHint.Name = "pnlIgnorePermHint";
            this.pnlIgnorePermHint.ShowInfoIcon = true;
            this.pnlIgnorePermHint.Size = new System.Drawing.Size(296, 51);
            this.pnlIgnorePermHint.TabIndex = 4;
            this.pnlIgnorePermHint.TabStop = false;
            this.pnlIgnorePermHint.Text = "msrInfoPanel1";
            this.pnlIgnorePermHint.TextPadding = new System.Windows.Forms.Padding(5, 5, 0, 0);
            // 
            // rdbNCIgnoreTemp
            // 
            this.rdbNCIgnoreTemp.AutoSize = true;
            this.rdbNCIgnoreTemp.Location = new System.Drawing.Point(9, 35);
            this.rdbNCIgnoreTemp.Name = "rdbNCIgnoreTemp";
            this.rdbNCIgnoreTemp.Size = new System.Drawing.Size(163, 17);
            this.rdbNCIgnoreTemp.TabIndex = 1;
            this.rdbNCIgnoreTemp.TabStop = true;
            this.rdbNCIgnoreTemp.Text = "Ignore notifications temporary";
            this.rdbNCIgnoreTemp.UseVisualStyleBackColor = true;
            // 
            // rdbNCIgnorePerm
            // 
            this.rdbNCIgnorePerm.AutoSize = true;
            this.rdbNCIgnorePerm.Location = new System.Drawing.Point(9, 105);
            this.rdbNCIgnorePerm.Name = "rdbNCIgnorePerm";
            this.rdbNCIgnorePerm.Size = new System.Drawing.Size(174, 17);
            this.rdbNCIgnorePerm.TabIndex = 3;
            this.rdbNCIgnorePerm.TabStop = true;
            this.rdbNCIgnorePerm.Text = "Ignore notifications permanently";
            this.rdbNCIgnorePerm.UseVisualStyleBackColor = true;
            // 
            // grpMiniDump
            // 
            this.grpMiniDump.Controls.Add(this.chkMiniDump);
            this.grpMiniDump.Dock = System.Windows.Forms.DockStyle.Top;
            this.grpMiniDump.Location = new System.Drawing.Point(0, 368);
            this.grpMiniDump.Name = "grpMiniDump";
            this.grpMiniDump.Size = new System.Drawing.Size(335, 44);
            this.grpMiniDump.TabIndex = 4;
            this.grpMiniDump.TabStop = false;
            this.grpMiniDump.Text = "Memory Dump";
            // 
            // chkMiniDump
            // 
            this.chkMiniDump.AutoSize = true;
            this.chkMiniDump.Location = new System.Drawing.Point(9, 19);
            this.chkMiniDump.Name = "chkMiniDump";
            this.chkMiniDump.Size = new System.Drawing.Size(287, 17);
            this.chkMiniDump.TabIndex = 0;
            this.chkMiniDump.Text = "Create an additional memory dump if RaceCon crashes.";
            this.chkMiniDump.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.cmbLogLevel);
            this.groupBox3.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox3.Location = new System.Drawing.Point(0, 412);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(335, 44);
            this.groupBox3.TabIndex = 5;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Application Log Level";
            // 
            // cmbLogLevel
            // 
            this.cmbLogLevel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbLogLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLogLevel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmbLogLevel.FormattingEnabled = true;
            this.cmbLogLevel.Items.AddRange(new object[] {
            "Debug",
            "Info",
            "Warning",
            "Error"});
            this.cmbLogLevel.Location = new System.Drawing.Point(9, 17);
            this.cmbLogLevel.Name = "cmbLogLevel";
            this.cmbLogLevel.Size = new System.Drawing.Size(315, 21);
            this.cmbLogLevel.TabIndex = 0;
            // 
            // OptionGeneral
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.grpMiniDump);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.gbOptionsEmergency);
            this.Controls.Add(this.gbApp);
            this.Controls.Add(this.gbMode);
            this.Name = "OptionGeneral";
            this.Size = new System.Drawing.Size(335, 460);
            this.gbApp.ResumeLayout(false);
            this.gbApp.PerformLayout();
            this.gbOptionsEmergency.ResumeLayout(false);
            this.gbOptionsEmergency.PerformLayout();
            this.gbMode.ResumeLayout(false);
            this.gbMode.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.pnlIgnoreTempHint.ResumeLayout(false);
            this.grpMiniDump.ResumeLayout(false);
            this.grpMiniDump.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.CheckBox cbAllowMultipleInstances;
        private System.Windows.Forms.ComboBox cbStartAction;
        private System.Windows.Forms.GroupBox gbApp;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbEmergencyProjectAction;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox gbOptionsEmergency;
        private System.Windows.Forms.GroupBox gbMode;
        private System.Windows.Forms.CheckBox cbMeasMode;
        private System.Windows.Forms.RadioButton rdbNCIgnoreTemp;
        private System.Windows.Forms.RadioButton rdbNCIgnorePerm;
        private GardeVik.MSRInfoPanel pnlIgnorePermHint;
        private GardeVik.MSRInfoPanel pnlIgnoreTempHint;
        private System.Windows.Forms.CheckBox chkIgnore;
        private System.Windows.Forms.GroupBox groupBox2;
        #region CreateMemorydumpOnCrash
        private System.Windows.Forms.GroupBox grpMiniDump;
        private System.Windows.Forms.CheckBox chkMiniDump;
        #endregion
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.ComboBox cmbLogLevel;
    }
}
