namespace RaceCon.GuiLayer
{
    partial class FormatUSBStickDlg
    {
        private global::System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                if (mBFSDevice != null)
                    mBFSDevice.removeObserver(this);
                mBFSDevice.Dispose();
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
            this.components = new System.ComponentModel.Container();
            this.timerUSBStick = new System.Windows.Forms.Timer(this.components);
            this.msrInfoPanel = new GardeVik.MSRInfoPanel();
            this.gbUSBStickInfo = new System.Windows.Forms.GroupBox();
            this.pnlSystemLogger = new System.Windows.Forms.Panel();
            this.cmbMaxFileCnt = new System.Windows.Forms.ComboBox();
            var lblRecFilesMax = new System.Windows.Forms.Label();
            this.lStatus = new System.Windows.Forms.Label();
            this.lFormat = new System.Windows.Forms.Label();
            this.pbFormatting = new System.Windows.Forms.ProgressBar();
            this.label2 = new System.Windows.Forms.Label();
            this.lSize = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.lblSystemLogger = new System.Windows.Forms.Label();
            this.gbUSBStickInfo.SuspendLayout();
            this.pnlSystemLogger.SuspendLayout();
            this.SuspendLayout();
            //
            // lblRecFilesMax
            //
            lblRecFilesMax.AutoSize = true;
            lblRecFilesMax.Location = new System.Drawing.Point(0, 3);
            lblRecFilesMax.Name = "label3";
            lblRecFilesMax.Size = new System.Drawing.Size(106, 13);
            lblRecFilesMax.TabIndex = 8;
            lblRecFilesMax.Text = "Recorded files (max):";
            lblRecFilesMax.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // timerUSBStick
            // 
            this.timerUSBStick.Enabled = true;
            this.timerUSBStick.Interval = 200;
            this.timerUSBStick.Tick += new System.EventHandler(this.timerUSBStick_Tick);
            // 
            // msrInfoPanel
            // 
            this.msrInfoPanel.BackColor = System.Drawing.SystemColors.Info;
            this.msrInfoPanel.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.msrInfoPanel.ForeColor = System.Drawing.SystemColors.InfoText;
            this.msrInfoPanel.Location = new System.Drawing.Point(12, 283);
            this.msrInfoPanel.Name = "msrInfoPanel";
            this.msrInfoPanel.ShowInfoIcon = true;
            this.msrInfoPanel.Size = new System.Drawing.Size(510, 62);
            this.msrInfoPanel.TabIndex = 2;
            // 
            // gbUSBStickInfo
            // 
            this.gbUSBStickInfo.Anchor = ((System.Windows.Forms.AnchorStyles.Top
                        | System.Windows.Forms.AnchorStyles.Bottom
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right);
            this.gbUSBStickInfo.Controls.Add(this.pnlSystemLogger);
            this.gbUSBStickInfo.Controls.Add(this.lStatus);
            this.gbUSBStickInfo.Controls.Add(this.lFormat);
            this.gbUSBStickInfo.Controls.Add(this.pbFormatting);
            this.gbUSBStickInfo.Controls.Add(this.label2);
            this.gbUSBStickInfo.Controls.Add(this.lSize);
            this.gbUSBStickInfo.Controls.Add(this.label1);
            this.gbUSBStickInfo.Location = new System.Drawing.Point(12, 68);
            this.gbUSBStickInfo.Name = "gbUSBStickInfo";
            this.gbUSBStickInfo.Size = new System.Drawing.Size(510, 181);
            this.gbUSBStickInfo.TabIndex = 1;
            this.gbUSBStickInfo.TabStop = false;
            this.gbUSBStickInfo.Text = "USB stick info";
            // 
            // pnlSystemLogger
            //
            this.pnlSystemLogger.Controls.Add(this.lblSystemLogger);
            this.pnlSystemLogger.Controls.Add(this.cmbMaxFileCnt);
            this.pnlSystemLogger.Controls.Add(lblRecFilesMax);
            this.pnlSystemLogger.Location = new System.Drawing.Point(6, 80);
            this.pnlSystemLogger.Name = "pnlSystemLogger";
            this.pnlSystemLogger.Size = new System.Drawing.Size(495, 28);
            this.pnlSystemLogger.TabIndex = 7;
            // 
            // cmbMaxFileCnt
            // 
            this.cmbMaxFileCnt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMaxFileCnt.FormattingEnabled = true;
            this.cmbMaxFileCnt.Location = new System.Drawing.Point(108, 0);
            this.cmbMaxFileCnt.Name = "cmbMaxFileCnt";
            this.cmbMaxFileCnt.Size = new System.Drawing.Size(60, 21);
            this.cmbMaxFileCnt.TabIndex = 6;
            //
            // lStatus
            // 
            this.lStatus.AutoSize = true;
            this.lStatus.Location = new System.Drawing.Point(3, 136);
            this.lStatus.Name = "lStatus";
            this.lStatus.Size = new System.Drawing.Size(153, 13);
            this.lStatus.TabIndex = 4;
            this.lStatus.Text = "Status: Waiting for USB stick...";
            // 
            // lFormat
            // 
            this.lFormat.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lFormat.AutoSize = true;
            this.lFormat.Location = new System.Drawing.Point(114, 51);
            this.lFormat.Name = "lFormat";
            this.lFormat.Size = new System.Drawing.Size(60, 13);
            this.lFormat.TabIndex = 3;
            this.lFormat.Text = "unknown...";
            this.lFormat.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pbFormatting
            // 
            this.pbFormatting.Location = new System.Drawing.Point(6, 152);
            this.pbFormatting.Name = "pbFormatting";
            this.pbFormatting.Size = new System.Drawing.Size(498, 23);
            this.pbFormatting.TabIndex = 6;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 51);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(42, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Format:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lSize
            // 
            this.lSize.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lSize.AutoSize = true;
            this.lSize.Location = new System.Drawing.Point(114, 21);
            this.lSize.Name = "lSize";
            this.lSize.Size = new System.Drawing.Size(60, 13);
            this.lSize.TabIndex = 1;
            this.lSize.Text = "unknown...";
            this.lSize.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(18, 21);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(30, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Size:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblSystemLogger
            //
            this.lblSystemLogger.AutoSize = true;
            this.lblSystemLogger.Location = new System.Drawing.Point(174, 3);
            this.lblSystemLogger.Name = "lblSystemLogger";
            this.lblSystemLogger.Size = new System.Drawing.Size(74, 13);
            this.lblSystemLogger.TabIndex = 9;
            this.lblSystemLogger.Text = "SystemLogger";
            //
            // FormatUSBStickDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(534, 404);
            this.Controls.Add(this.gbUSBStickInfo);
            this.Controls.Add(this.msrInfoPanel);
            this.DescriptionText = "Please insert a USB stick to start formatting.";
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HeaderText = "Format USB stick";
            this.MinimumSize = new System.Drawing.Size(201, 100);
            this.Name = "FormatUSBStickDlg";
            this.Text = "Format USB Stick";
            this.ButtonClicked += new System.EventHandler(this.FormatUSBStickDlg_ButtonClicked);
            this.Controls.SetChildIndex(this.msrInfoPanel, 0);
            this.Controls.SetChildIndex(this.gbUSBStickInfo, 0);
            this.gbUSBStickInfo.ResumeLayout(false);
            this.gbUSBStickInfo.PerformLayout();
            this.pnlSystemLogger.ResumeLayout(false);
            this.pnlSystemLogger.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.GroupBox gbUSBStickInfo;
        private System.Windows.Forms.ProgressBar pbFormatting;
        private System.Windows.Forms.Label lFormat;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lSize;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Timer timerUSBStick;
        private GardeVik.MSRInfoPanel msrInfoPanel;
        private System.Windows.Forms.Label lStatus;
        private System.Windows.Forms.ComboBox cmbMaxFileCnt;
        private System.Windows.Forms.Panel pnlSystemLogger;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Label lblSystemLogger;
    }
}
