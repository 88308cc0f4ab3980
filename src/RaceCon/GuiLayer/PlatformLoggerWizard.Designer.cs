namespace RaceCon.GuiLayer
{
    partial class PlatformLoggerWizard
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.Windows.Forms.Label lblApplication;
            System.Windows.Forms.Label lblECUProgramArchive;
            System.Windows.Forms.Label lblLoggerProgramArchive;
            this.lblDisplaySwitch = new System.Windows.Forms.Label();
            this.pageEcu = new System.Windows.Forms.Panel();
            this.txtECUProgramArchive = new GardeVik.FileSelectTextBox();
            this.msrInfoPanelECU = new GardeVik.MSRInfoPanel();
            this.pageSettings = new System.Windows.Forms.Panel();
            this.lblOutingCtr = new GardeVik.MSRInfoPanel();
            this.cmbDisplaySwitch = new System.Windows.Forms.ComboBox();
            this.cmbApplication = new System.Windows.Forms.ComboBox();
            this.pageLogger = new System.Windows.Forms.Panel();
            this.txtLoggerProgramArchive = new GardeVik.FileSelectTextBox();
            this.msrInfoPanelLogger = new GardeVik.MSRInfoPanel();
            this.warningPanelECU = new GardeVik.MSRInfoPanel();
            this.warningPanelLogger = new GardeVik.MSRInfoPanel();
            lblApplication = new System.Windows.Forms.Label();
            lblECUProgramArchive = new System.Windows.Forms.Label();
            lblLoggerProgramArchive = new System.Windows.Forms.Label();
            this.pageEcu.SuspendLayout();
            this.pageSettings.SuspendLayout();
            this.pageLogger.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Location = new System.Drawing.Point(0, 388);
            // 
            // lblApplication
            // 
            lblApplication.AutoSize = true;
            lblApplication.FlatStyle = System.Windows.Forms.FlatStyle.System;
            lblApplication.Location = new System.Drawing.Point(12, 9);
            lblApplication.Name = "lblApplication";
            lblApplication.Size = new System.Drawing.Size(62, 13);
            lblApplication.TabIndex = 0;
            lblApplication.Text = "&Application:";
            // 
            // lblECUProgramArchive
            // 
            lblECUProgramArchive.AutoEllipsis = true;
            lblECUProgramArchive.AutoSize = true;
            lblECUProgramArchive.FlatStyle = System.Windows.Forms.FlatStyle.System;
            lblECUProgramArchive.Location = new System.Drawing.Point(12, 9);
            lblECUProgramArchive.Name = "lblECUProgramArchive";
            lblECUProgramArchive.Size = new System.Drawing.Size(111, 13);
            lblECUProgramArchive.TabIndex = 0;
            lblECUProgramArchive.Text = "&ECU program archive:";
            lblECUProgramArchive.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblLoggerProgramArchive
            // 
            lblLoggerProgramArchive.AutoSize = true;
            lblLoggerProgramArchive.FlatStyle = System.Windows.Forms.FlatStyle.System;
            lblLoggerProgramArchive.Location = new System.Drawing.Point(12, 9);
            lblLoggerProgramArchive.Name = "lblLoggerProgramArchive";
            lblLoggerProgramArchive.Size = new System.Drawing.Size(122, 13);
            lblLoggerProgramArchive.TabIndex = 0;
            lblLoggerProgramArchive.Text = "&Logger program archive:";
            // 
            // lblDisplaySwitch
            // 
            this.lblDisplaySwitch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblDisplaySwitch.AutoSize = true;
            this.lblDisplaySwitch.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblDisplaySwitch.Location = new System.Drawing.Point(11, 281);
            this.lblDisplaySwitch.Name = "lblDisplaySwitch";
            this.lblDisplaySwitch.Size = new System.Drawing.Size(68, 13);
            this.lblDisplaySwitch.TabIndex = 3;
            this.lblDisplaySwitch.Text = "&Page switch:";
            this.lblDisplaySwitch.Visible = false;
            // 
            // pageEcu
            // 
            this.pageEcu.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pageEcu.Controls.Add(this.warningPanelECU);
            this.pageEcu.Controls.Add(this.txtECUProgramArchive);
            this.pageEcu.Controls.Add(this.msrInfoPanelECU);
            this.pageEcu.Controls.Add(lblECUProgramArchive);
            this.pageEcu.Location = new System.Drawing.Point(0, 59);
            this.pageEcu.Name = "pageEcu";
            this.pageEcu.Size = new System.Drawing.Size(624, 329);
            this.pageEcu.TabIndex = 2;
            // 
            // txtECUProgramArchive
            // 
            this.txtECUProgramArchive.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtECUProgramArchive.Location = new System.Drawing.Point(13, 24);
            this.txtECUProgramArchive.Margin = new System.Windows.Forms.Padding(0);
            this.txtECUProgramArchive.Name = "txtECUProgramArchive";
            this.txtECUProgramArchive.PromptText = "Please specify the ECU program archive...";
            this.txtECUProgramArchive.Size = new System.Drawing.Size(599, 22);
            this.txtECUProgramArchive.TabIndex = 1;
            this.txtECUProgramArchive.TextChanged += new System.EventHandler(this.tbxECUProgramArchive_TextChanged);
            this.txtECUProgramArchive.ButtonClick += new System.EventHandler(this.btnBrowseECUProgramArchive_Click);
            // 
            // msrInfoPanelECU
            // 
            this.msrInfoPanelECU.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.msrInfoPanelECU.BackColor = System.Drawing.SystemColors.Info;
            this.msrInfoPanelECU.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.msrInfoPanelECU.ForeColor = System.Drawing.SystemColors.InfoText;
            this.msrInfoPanelECU.Location = new System.Drawing.Point(13, 111);
            this.msrInfoPanelECU.Name = "msrInfoPanelECU";
            this.msrInfoPanelECU.Padding = new System.Windows.Forms.Padding(1);
            this.msrInfoPanelECU.ShowInfoIcon = true;
            this.msrInfoPanelECU.Size = new System.Drawing.Size(599, 209);
            this.msrInfoPanelECU.TabIndex = 2;
            // 
            // pageSettings
            // 
            this.pageSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pageSettings.Controls.Add(this.lblOutingCtr);
            this.pageSettings.Controls.Add(this.lblDisplaySwitch);
            this.pageSettings.Controls.Add(this.cmbDisplaySwitch);
            this.pageSettings.Controls.Add(lblApplication);
            this.pageSettings.Controls.Add(this.cmbApplication);
            this.pageSettings.Location = new System.Drawing.Point(0, 59);
            this.pageSettings.Name = "pageSettings";
            this.pageSettings.Size = new System.Drawing.Size(624, 329);
            this.pageSettings.TabIndex = 1;
            // 
            // lblOutingCtr
            // 
            this.lblOutingCtr.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblOutingCtr.BackColor = System.Drawing.SystemColors.Info;
            this.lblOutingCtr.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.lblOutingCtr.ForeColor = System.Drawing.SystemColors.InfoText;
            this.lblOutingCtr.Location = new System.Drawing.Point(13, 52);
            this.lblOutingCtr.Name = "lblOutingCtr";
            this.lblOutingCtr.Padding = new System.Windows.Forms.Padding(1);
            this.lblOutingCtr.ShowInfoIcon = true;
            this.lblOutingCtr.Size = new System.Drawing.Size(599, 226);
            this.lblOutingCtr.TabIndex = 2;
            // 
            // cmbDisplaySwitch
            // 
            this.cmbDisplaySwitch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbDisplaySwitch.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDisplaySwitch.Location = new System.Drawing.Point(12, 297);
            this.cmbDisplaySwitch.Name = "cmbDisplaySwitch";
            this.cmbDisplaySwitch.Size = new System.Drawing.Size(599, 21);
            this.cmbDisplaySwitch.TabIndex = 4;
            this.cmbDisplaySwitch.Visible = false;
            // 
            // cmbApplication
            // 
            this.cmbApplication.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbApplication.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbApplication.Location = new System.Drawing.Point(13, 25);
            this.cmbApplication.Name = "cmbApplication";
            this.cmbApplication.Size = new System.Drawing.Size(599, 21);
            this.cmbApplication.TabIndex = 1;
            // 
            // pageLogger
            // 
            this.pageLogger.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pageLogger.Controls.Add(this.warningPanelLogger);
            this.pageLogger.Controls.Add(this.txtLoggerProgramArchive);
            this.pageLogger.Controls.Add(this.msrInfoPanelLogger);
            this.pageLogger.Controls.Add(lblLoggerProgramArchive);
            this.pageLogger.Location = new System.Drawing.Point(0, 59);
            this.pageLogger.Name = "pageLogger";
            this.pageLogger.Size = new System.Drawing.Size(624, 329);
            this.pageLogger.TabIndex = 3;
            // 
            // txtLoggerProgramArchive
            // 
            this.txtLoggerProgramArchive.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtLoggerProgramArchive.Location = new System.Drawing.Point(13, 24);
            this.txtLoggerProgramArchive.Margin = new System.Windows.Forms.Padding(0);
            this.txtLoggerProgramArchive.Name = "txtLoggerProgramArchive";
            this.txtLoggerProgramArchive.PromptText = "Please specify the logger program archive...";
            this.txtLoggerProgramArchive.Size = new System.Drawing.Size(599, 22);
            this.txtLoggerProgramArchive.TabIndex = 1;
            this.txtLoggerProgramArchive.TextChanged += new System.EventHandler(this.tbxLoggerProgramArchive_TextChanged);
            this.txtLoggerProgramArchive.ButtonClick += new System.EventHandler(this.btnBrowseLoggerArchiveFile_Click);
            // 
            // msrInfoPanelLogger
            // 
            this.msrInfoPanelLogger.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.msrInfoPanelLogger.BackColor = System.Drawing.SystemColors.Info;
            this.msrInfoPanelLogger.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.msrInfoPanelLogger.ForeColor = System.Drawing.SystemColors.InfoText;
            this.msrInfoPanelLogger.Location = new System.Drawing.Point(12, 111);
            this.msrInfoPanelLogger.Name = "msrInfoPanelLogger";
            this.msrInfoPanelLogger.Padding = new System.Windows.Forms.Padding(1);
            this.msrInfoPanelLogger.ShowInfoIcon = true;
            this.msrInfoPanelLogger.Size = new System.Drawing.Size(599, 207);
            this.msrInfoPanelLogger.TabIndex = 2;
            // 
            // warningPanelECU
            // 
            this.warningPanelECU.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.warningPanelECU.BackColor = System.Drawing.SystemColors.Info;
            this.warningPanelECU.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.warningPanelECU.ForeColor = System.Drawing.SystemColors.InfoText;
            this.warningPanelECU.Location = new System.Drawing.Point(12, 55);
            this.warningPanelECU.Name = "warningPanelECU";
            this.warningPanelECU.Padding = new System.Windows.Forms.Padding(1);
            this.warningPanelECU.ShowInfoIcon = true;
            this.warningPanelECU.Size = new System.Drawing.Size(600, 50);
            this.warningPanelECU.TabIndex = 5;
            // 
            // warningPanelLogger
            // 
            this.warningPanelLogger.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.warningPanelLogger.BackColor = System.Drawing.SystemColors.Info;
            this.warningPanelLogger.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.warningPanelLogger.ForeColor = System.Drawing.SystemColors.InfoText;
            this.warningPanelLogger.Location = new System.Drawing.Point(12, 55);
            this.warningPanelLogger.Name = "warningPanelLogger";
            this.warningPanelLogger.Padding = new System.Windows.Forms.Padding(1);
            this.warningPanelLogger.ShowInfoIcon = true;
            this.warningPanelLogger.Size = new System.Drawing.Size(599, 50);
            this.warningPanelLogger.TabIndex = 3;
            // 
            // PlatformLoggerWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Buttons = ButtonsType.Cancel | ButtonsType.Previous | ButtonsType.Next | ButtonsType.Finish;
            this.ClientSize = new System.Drawing.Size(624, 441);
            this.Controls.Add(this.pageSettings);
            this.Controls.Add(this.pageEcu);
            this.Controls.Add(this.pageLogger);
            this.DisabledButtons = true;
            this.MinimumSize = new System.Drawing.Size(480, 400);
            this.Name = "PlatformLoggerWizard";
            this.Text = "PlatformLoggerWizard";
            this.ButtonClicked += new System.EventHandler(this.PlatformLoggerWizard_ButtonClicked);
            this.Controls.SetChildIndex(this.pnlTop, 0);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(this.pageLogger, 0);
            this.Controls.SetChildIndex(this.pageEcu, 0);
            this.Controls.SetChildIndex(this.pageSettings, 0);
            this.pageEcu.ResumeLayout(false);
            this.pageEcu.PerformLayout();
            this.pageSettings.ResumeLayout(false);
            this.pageSettings.PerformLayout();
            this.pageLogger.ResumeLayout(false);
            this.pageLogger.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ComboBox cmbApplication;
        private System.Windows.Forms.Panel pageSettings;
        private System.Windows.Forms.Panel pageLogger;
        private System.Windows.Forms.Panel pageEcu;
        private System.Windows.Forms.ComboBox cmbDisplaySwitch;
        private System.Windows.Forms.Label lblDisplaySwitch;
        private GardeVik.MSRInfoPanel msrInfoPanelLogger;
        private GardeVik.MSRInfoPanel msrInfoPanelECU;
        private GardeVik.FileSelectTextBox txtECUProgramArchive;
        private GardeVik.FileSelectTextBox txtLoggerProgramArchive;
        private GardeVik.MSRInfoPanel lblOutingCtr;
        private GardeVik.MSRInfoPanel warningPanelECU;
        private GardeVik.MSRInfoPanel warningPanelLogger;
    }
}
