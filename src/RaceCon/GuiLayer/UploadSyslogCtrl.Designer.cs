namespace RaceCon.GuiLayer
{
    partial class UploadSyslogCtrl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ComboBox cmbDatalogger;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.ComponentModel.BackgroundWorker bgwUpload;
        private System.Windows.Forms.CheckBox chbCreateZipFile;
        private GardeVik.FileSelectTextBox tbLocalPath;
        private System.Windows.Forms.Button btnSelectDevice;
        private System.Windows.Forms.Label lblLocation;
        private GardeVik.MSRInfoPanel infoPanel;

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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.infoPanel = new GardeVik.MSRInfoPanel();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.chbCreateZipFile = new System.Windows.Forms.CheckBox();
            this.tbLocalPath = new GardeVik.FileSelectTextBox();
            this.cmbDatalogger = new System.Windows.Forms.ComboBox();
            this.lblLocation = new System.Windows.Forms.Label();
            this.btnSelectDevice = new System.Windows.Forms.Button();
            this.bgwUpload = new System.ComponentModel.BackgroundWorker();
            System.Windows.Forms.Label lblDevice = new System.Windows.Forms.Label();
            System.Windows.Forms.Label lblFolder = new System.Windows.Forms.Label();
            System.Windows.Forms.TableLayoutPanel tlpMain = new System.Windows.Forms.TableLayoutPanel();
            tlpMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblDevice
            // 
            lblDevice.AutoSize = true;
            lblDevice.FlatStyle = System.Windows.Forms.FlatStyle.System;
            lblDevice.Location = new System.Drawing.Point(3, 0);
            lblDevice.Name = "lblDevice";
            lblDevice.Size = new System.Drawing.Size(67, 13);
            lblDevice.TabIndex = 0;
            lblDevice.Text = "&Device type:";
            // 
            // label2
            // 
            lblFolder.AutoSize = true;
            tlpMain.SetColumnSpan(lblFolder, 2);
            lblFolder.FlatStyle = System.Windows.Forms.FlatStyle.System;
            lblFolder.Location = new System.Drawing.Point(3, 48);
            lblFolder.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            lblFolder.Name = "label2";
            lblFolder.Size = new System.Drawing.Size(190, 13);
            lblFolder.TabIndex = 4;
            lblFolder.Text = "&Selected folder to save the syslog files:";
            // 
            // tlpMain
            // 
            tlpMain.AutoSize = true;
            tlpMain.ColumnCount = 2;
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpMain.Controls.Add(this.infoPanel, 0, 6);
            tlpMain.Controls.Add(this.progressBar, 0, 5);
            tlpMain.Controls.Add(this.chbCreateZipFile, 0, 4);
            tlpMain.Controls.Add(this.tbLocalPath, 0, 3);
            tlpMain.Controls.Add(lblDevice, 0, 0);
            tlpMain.Controls.Add(lblFolder, 0, 2);
            tlpMain.Controls.Add(this.cmbDatalogger, 0, 1);
            tlpMain.Controls.Add(this.lblLocation, 1, 0);
            tlpMain.Controls.Add(this.btnSelectDevice, 1, 1);
            tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            tlpMain.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            tlpMain.Location = new System.Drawing.Point(10, 10);
            tlpMain.Name = "tlpMain";
            tlpMain.RowCount = 7;
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.Size = new System.Drawing.Size(433, 204);
            tlpMain.TabIndex = 0;
            // 
            // infoPanel
            // 
            this.infoPanel.BackColor = System.Drawing.SystemColors.Info;
            this.infoPanel.BorderColor = System.Drawing.SystemColors.ControlDark;
            tlpMain.SetColumnSpan(this.infoPanel, 2);
            this.infoPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.infoPanel.ForeColor = System.Drawing.SystemColors.InfoText;
            this.infoPanel.Location = new System.Drawing.Point(3, 143);
            this.infoPanel.Name = "infoPanel";
            this.infoPanel.Padding = new System.Windows.Forms.Padding(1);
            this.infoPanel.ShowInfoIcon = true;
            this.infoPanel.Size = new System.Drawing.Size(427, 60);
            this.infoPanel.TabIndex = 8;
            // 
            // progressBar
            // 
            tlpMain.SetColumnSpan(this.progressBar, 2);
            this.progressBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.progressBar.Location = new System.Drawing.Point(3, 114);
            this.progressBar.MarqueeAnimationSpeed = 50;
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(427, 23);
            this.progressBar.TabIndex = 7;
            this.progressBar.Visible = false;
            // 
            // chbCreateZipFile
            // 
            this.chbCreateZipFile.AutoSize = true;
            tlpMain.SetColumnSpan(this.chbCreateZipFile, 2);
            this.chbCreateZipFile.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chbCreateZipFile.Location = new System.Drawing.Point(3, 90);
            this.chbCreateZipFile.Name = "chbCreateZipFile";
            this.chbCreateZipFile.Size = new System.Drawing.Size(95, 18);
            this.chbCreateZipFile.TabIndex = 6;
            this.chbCreateZipFile.Text = "&Create zip file";
            this.chbCreateZipFile.UseVisualStyleBackColor = true;
            // 
            // tbLocalPath
            // 
            tlpMain.SetColumnSpan(this.tbLocalPath, 2);
            this.tbLocalPath.Dock = System.Windows.Forms.DockStyle.Top;
            this.tbLocalPath.Location = new System.Drawing.Point(3, 64);
            this.tbLocalPath.Name = "tbLocalPath";
            this.tbLocalPath.Size = new System.Drawing.Size(427, 20);
            this.tbLocalPath.TabIndex = 5;
            this.tbLocalPath.ButtonClick += new System.EventHandler(this.BtnSelectFolderClick);
            // 
            // cmbDatalogger
            // 
            this.cmbDatalogger.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbDatalogger.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDatalogger.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmbDatalogger.Location = new System.Drawing.Point(3, 16);
            this.cmbDatalogger.Name = "cmbDatalogger";
            this.cmbDatalogger.Size = new System.Drawing.Size(357, 21);
            this.cmbDatalogger.TabIndex = 2;
            this.cmbDatalogger.SelectedIndexChanged += new System.EventHandler(this.cmbDatalogger_SelectedIndexChanged);
            // 
            // lblLocation
            // 
            this.lblLocation.AutoSize = true;
            this.lblLocation.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblLocation.Location = new System.Drawing.Point(366, 0);
            this.lblLocation.Name = "lblLocation";
            this.lblLocation.Size = new System.Drawing.Size(51, 13);
            this.lblLocation.TabIndex = 1;
            this.lblLocation.Text = "&Location:";
            // 
            // btnSelectDevice
            // 
            this.btnSelectDevice.AutoSize = true;
            this.btnSelectDevice.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnSelectDevice.Location = new System.Drawing.Point(366, 16);
            this.btnSelectDevice.Name = "btnSelectDevice";
            this.btnSelectDevice.Size = new System.Drawing.Size(64, 23);
            this.btnSelectDevice.TabIndex = 3;
            this.btnSelectDevice.UseVisualStyleBackColor = true;
            this.btnSelectDevice.Click += new System.EventHandler(this.BtnSelectDeviceClick);
            // 
            // bgwUpload
            // 
            this.bgwUpload.WorkerReportsProgress = true;
            this.bgwUpload.WorkerSupportsCancellation = true;
            this.bgwUpload.DoWork += new System.ComponentModel.DoWorkEventHandler(this.BgwUploadDoWork);
            this.bgwUpload.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.BgwUploadProgressChanged);
            this.bgwUpload.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.BgwUploadRunWorkerCompleted);
            // 
            // UploadSyslogCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(tlpMain);
            this.Name = "UploadSyslogCtrl";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.Size = new System.Drawing.Size(453, 224);
            tlpMain.ResumeLayout(false);
            tlpMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
