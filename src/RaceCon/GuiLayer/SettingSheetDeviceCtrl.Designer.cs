namespace RaceCon.GuiLayer
{
    internal sealed partial class SettingSheetDeviceCtrl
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.Label lblCurrMeasuringMedia;
            System.Windows.Forms.Label lblConnectionState;
            System.Windows.Forms.Label lblEpromIdentifier;
            System.Windows.Forms.GroupBox gbxMainSettings;
            this.tlpSettings = new System.Windows.Forms.TableLayoutPanel();
            this.tbxSeedFile = new System.Windows.Forms.TextBox();
            this.txtDcpFileLocation = new System.Windows.Forms.TextBox();
            this.lblProgramArchive = new System.Windows.Forms.Label();
            this.lblFreeConfigSpace = new System.Windows.Forms.Label();
            this.tbxProgramArchive = new System.Windows.Forms.TextBox();
            this.tbxEpromIdentifier = new System.Windows.Forms.TextBox();
            this.tbxFreeConfigSpace = new System.Windows.Forms.TextBox();
            this.tbxConnectionState = new System.Windows.Forms.TextBox();
            this.tbxIPAddress = new GardeVik.MSRIPV4AddressTextBox();
            this.cmbCurrMeasuringMedia = new System.Windows.Forms.ComboBox();
            this.cmbWorkpageAddressCalc = new System.Windows.Forms.ComboBox();
            this.nfoPnlDcpFile = new GardeVik.MSRInfoPanel();
            this.lblSeedFile = new System.Windows.Forms.Label();
            this.lblDcpFileLocation = new System.Windows.Forms.Label();
            this.lblWorkpageAddressCalc = new System.Windows.Forms.Label();
            this.lblIPAddress = new System.Windows.Forms.Label();
            this.lblLocation = new System.Windows.Forms.Label();
            this.cmbLocation = new System.Windows.Forms.ComboBox();
            this.btnSeedFile = new System.Windows.Forms.Button();
            this.btnDcpFileLocation = new System.Windows.Forms.Button();
            this.lblPort = new System.Windows.Forms.Label();
            this.nudPort = new GardeVik.MSRNumericUpDown();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            lblCurrMeasuringMedia = new System.Windows.Forms.Label();
            lblConnectionState = new System.Windows.Forms.Label();
            lblEpromIdentifier = new System.Windows.Forms.Label();
            gbxMainSettings = new System.Windows.Forms.GroupBox();
            gbxMainSettings.SuspendLayout();
            this.tlpSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPort)).BeginInit();
            this.SuspendLayout();
            // 
            // lblCurrMeasuringMedia
            // 
            lblCurrMeasuringMedia.AutoSize = true;
            lblCurrMeasuringMedia.Location = new System.Drawing.Point(3, 133);
            lblCurrMeasuringMedia.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            lblCurrMeasuringMedia.Name = "lblCurrMeasuringMedia";
            lblCurrMeasuringMedia.Size = new System.Drawing.Size(126, 13);
            lblCurrMeasuringMedia.TabIndex = 9;
            lblCurrMeasuringMedia.Text = "Current measuring media:";
            // 
            // lblConnectionState
            // 
            lblConnectionState.AutoSize = true;
            lblConnectionState.Location = new System.Drawing.Point(3, 186);
            lblConnectionState.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            lblConnectionState.Name = "lblConnectionState";
            lblConnectionState.Size = new System.Drawing.Size(90, 13);
            lblConnectionState.TabIndex = 15;
            lblConnectionState.Text = "Connection state:";
            // 
            // lblEpromIdentifier
            // 
            lblEpromIdentifier.AutoSize = true;
            lblEpromIdentifier.Location = new System.Drawing.Point(3, 238);
            lblEpromIdentifier.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            lblEpromIdentifier.Name = "lblEpromIdentifier";
            lblEpromIdentifier.Size = new System.Drawing.Size(91, 13);
            lblEpromIdentifier.TabIndex = 19;
            lblEpromIdentifier.Text = "EPROM identifier:";
            // 
            // gbxMainSettings
            // 
            gbxMainSettings.AutoSize = true;
            gbxMainSettings.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(231)))), ((int)(((byte)(231)))));
            gbxMainSettings.Controls.Add(this.tlpSettings);
            gbxMainSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            gbxMainSettings.Location = new System.Drawing.Point(0, 0);
            gbxMainSettings.Name = "gbxMainSettings";
            gbxMainSettings.Size = new System.Drawing.Size(632, 335);
            gbxMainSettings.TabIndex = 0;
            gbxMainSettings.TabStop = false;
            gbxMainSettings.Text = "General settings";
            // 
            // tlpSettings
            // 
            this.tlpSettings.AutoSize = true;
            this.tlpSettings.ColumnCount = 5;
            this.tlpSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 60F));
            this.tlpSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.tlpSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpSettings.Controls.Add(this.tbxSeedFile, 1, 0);
            this.tlpSettings.Controls.Add(this.txtDcpFileLocation, 1, 1);
            this.tlpSettings.Controls.Add(this.lblProgramArchive, 0, 9);
            this.tlpSettings.Controls.Add(lblEpromIdentifier, 0, 8);
            this.tlpSettings.Controls.Add(this.lblFreeConfigSpace, 0, 7);
            this.tlpSettings.Controls.Add(lblConnectionState, 0, 6);
            this.tlpSettings.Controls.Add(this.tbxProgramArchive, 1, 9);
            this.tlpSettings.Controls.Add(this.tbxEpromIdentifier, 1, 8);
            this.tlpSettings.Controls.Add(this.tbxFreeConfigSpace, 1, 7);
            this.tlpSettings.Controls.Add(this.tbxConnectionState, 1, 6);
            this.tlpSettings.Controls.Add(this.tbxIPAddress, 1, 5);
            this.tlpSettings.Controls.Add(this.cmbCurrMeasuringMedia, 1, 4);
            this.tlpSettings.Controls.Add(this.cmbWorkpageAddressCalc, 1, 3);
            this.tlpSettings.Controls.Add(this.nfoPnlDcpFile, 1, 2);
            this.tlpSettings.Controls.Add(this.lblSeedFile, 0, 0);
            this.tlpSettings.Controls.Add(this.lblDcpFileLocation, 0, 1);
            this.tlpSettings.Controls.Add(this.lblWorkpageAddressCalc, 0, 3);
            this.tlpSettings.Controls.Add(lblCurrMeasuringMedia, 0, 4);
            this.tlpSettings.Controls.Add(this.lblIPAddress, 0, 5);
            this.tlpSettings.Controls.Add(this.lblLocation, 0, 10);
            this.tlpSettings.Controls.Add(this.cmbLocation, 1, 10);
            this.tlpSettings.Controls.Add(this.btnSeedFile, 4, 0);
            this.tlpSettings.Controls.Add(this.btnDcpFileLocation, 4, 1);
            this.tlpSettings.Controls.Add(this.lblPort, 2, 5);
            this.tlpSettings.Controls.Add(this.nudPort, 3, 5);
            this.tlpSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpSettings.Location = new System.Drawing.Point(3, 16);
            this.tlpSettings.Name = "tlpSettings";
            this.tlpSettings.RowCount = 11;
            this.tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSettings.Size = new System.Drawing.Size(626, 316);
            this.tlpSettings.TabIndex = 0;
            // 
            // tbxSeedFile
            // 
            this.tbxSeedFile.BackColor = System.Drawing.SystemColors.Window;
            this.tlpSettings.SetColumnSpan(this.tbxSeedFile, 3);
            this.tbxSeedFile.Dock = System.Windows.Forms.DockStyle.Top;
            this.tbxSeedFile.ForeColor = System.Drawing.SystemColors.GrayText;
            this.tbxSeedFile.Location = new System.Drawing.Point(163, 4);
            this.tbxSeedFile.Margin = new System.Windows.Forms.Padding(3, 4, 3, 3);
            this.tbxSeedFile.Name = "tbxSeedFile";
            this.tbxSeedFile.ReadOnly = true;
            this.tbxSeedFile.Size = new System.Drawing.Size(427, 20);
            this.tbxSeedFile.TabIndex = 1;
            this.toolTip.SetToolTip(this.tbxSeedFile, "Select the seed file");
            // 
            // txtDcpFileLocation
            // 
            this.txtDcpFileLocation.BackColor = System.Drawing.SystemColors.Window;
            this.tlpSettings.SetColumnSpan(this.txtDcpFileLocation, 3);
            this.txtDcpFileLocation.Dock = System.Windows.Forms.DockStyle.Top;
            this.txtDcpFileLocation.ForeColor = System.Drawing.SystemColors.GrayText;
            this.txtDcpFileLocation.Location = new System.Drawing.Point(163, 33);
            this.txtDcpFileLocation.Margin = new System.Windows.Forms.Padding(3, 4, 3, 3);
            this.txtDcpFileLocation.Name = "txtDcpFileLocation";
            this.txtDcpFileLocation.ReadOnly = true;
            this.txtDcpFileLocation.Size = new System.Drawing.Size(427, 20);
            this.txtDcpFileLocation.TabIndex = 4;
            this.toolTip.SetToolTip(this.txtDcpFileLocation, "Select the DCP-File location");
            this.txtDcpFileLocation.Visible = false;
            // 
            // lblProgramArchive
            // 
            this.lblProgramArchive.AutoSize = true;
            this.lblProgramArchive.Location = new System.Drawing.Point(3, 264);
            this.lblProgramArchive.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblProgramArchive.Name = "lblProgramArchive";
            this.lblProgramArchive.Size = new System.Drawing.Size(87, 13);
            this.lblProgramArchive.TabIndex = 21;
            this.lblProgramArchive.Text = "Program archive:";
            // 
            // lblFreeConfigSpace
            // 
            this.lblFreeConfigSpace.AutoSize = true;
            this.lblFreeConfigSpace.Location = new System.Drawing.Point(3, 212);
            this.lblFreeConfigSpace.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblFreeConfigSpace.Name = "lblFreeConfigSpace";
            this.lblFreeConfigSpace.Size = new System.Drawing.Size(127, 13);
            this.lblFreeConfigSpace.TabIndex = 17;
            this.lblFreeConfigSpace.Text = "Free configuration space:";
            this.lblFreeConfigSpace.Visible = false;
            // 
            // tbxProgramArchive
            // 
            this.tbxProgramArchive.BackColor = System.Drawing.SystemColors.Window;
            this.tlpSettings.SetColumnSpan(this.tbxProgramArchive, 3);
            this.tbxProgramArchive.Dock = System.Windows.Forms.DockStyle.Top;
            this.tbxProgramArchive.ForeColor = System.Drawing.SystemColors.GrayText;
            this.tbxProgramArchive.Location = new System.Drawing.Point(163, 261);
            this.tbxProgramArchive.Name = "tbxProgramArchive";
            this.tbxProgramArchive.ReadOnly = true;
            this.tbxProgramArchive.Size = new System.Drawing.Size(427, 20);
            this.tbxProgramArchive.TabIndex = 22;
            // 
            // tbxEpromIdentifier
            // 
            this.tbxEpromIdentifier.BackColor = System.Drawing.SystemColors.Window;
            this.tlpSettings.SetColumnSpan(this.tbxEpromIdentifier, 3);
            this.tbxEpromIdentifier.Dock = System.Windows.Forms.DockStyle.Top;
            this.tbxEpromIdentifier.ForeColor = System.Drawing.SystemColors.GrayText;
            this.tbxEpromIdentifier.Location = new System.Drawing.Point(163, 235);
            this.tbxEpromIdentifier.Name = "tbxEpromIdentifier";
            this.tbxEpromIdentifier.ReadOnly = true;
            this.tbxEpromIdentifier.Size = new System.Drawing.Size(427, 20);
            this.tbxEpromIdentifier.TabIndex = 20;
            // 
            // tbxFreeConfigSpace
            // 
            this.tbxFreeConfigSpace.BackColor = System.Drawing.SystemColors.Window;
            this.tlpSettings.SetColumnSpan(this.tbxFreeConfigSpace, 3);
            this.tbxFreeConfigSpace.Dock = System.Windows.Forms.DockStyle.Top;
            this.tbxFreeConfigSpace.ForeColor = System.Drawing.SystemColors.GrayText;
            this.tbxFreeConfigSpace.Location = new System.Drawing.Point(163, 209);
            this.tbxFreeConfigSpace.Name = "tbxFreeConfigSpace";
            this.tbxFreeConfigSpace.ReadOnly = true;
            this.tbxFreeConfigSpace.Size = new System.Drawing.Size(427, 20);
            this.tbxFreeConfigSpace.TabIndex = 18;
            this.tbxFreeConfigSpace.Visible = false;
            // 
            // tbxConnectionState
            // 
            this.tbxConnectionState.BackColor = System.Drawing.SystemColors.Window;
            this.tlpSettings.SetColumnSpan(this.tbxConnectionState, 3);
            this.tbxConnectionState.Dock = System.Windows.Forms.DockStyle.Top;
            this.tbxConnectionState.ForeColor = System.Drawing.SystemColors.GrayText;
            this.tbxConnectionState.Location = new System.Drawing.Point(163, 183);
            this.tbxConnectionState.Name = "tbxConnectionState";
            this.tbxConnectionState.ReadOnly = true;
            this.tbxConnectionState.Size = new System.Drawing.Size(427, 20);
            this.tbxConnectionState.TabIndex = 16;
            // 
            // tbxIPAddress
            // 
            this.tbxIPAddress.BackColor = System.Drawing.SystemColors.Window;
            this.tbxIPAddress.Dock = System.Windows.Forms.DockStyle.Top;
            this.tbxIPAddress.Location = new System.Drawing.Point(163, 157);
            this.tbxIPAddress.Name = "tbxIPAddress";
            this.tbxIPAddress.Size = new System.Drawing.Size(217, 20);
            this.tbxIPAddress.TabIndex = 12;
            this.tbxIPAddress.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbxIPAddress_KeyDown);
            this.tbxIPAddress.Validating += new System.ComponentModel.CancelEventHandler(this.tbxIPAddress_Validating);
            this.tbxIPAddress.Validated += new System.EventHandler(this.tbxIPAddress_Validated);
            // 
            // cmbCurrMeasuringMedia
            // 
            this.tlpSettings.SetColumnSpan(this.cmbCurrMeasuringMedia, 3);
            this.cmbCurrMeasuringMedia.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbCurrMeasuringMedia.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCurrMeasuringMedia.Location = new System.Drawing.Point(163, 130);
            this.cmbCurrMeasuringMedia.Name = "cmbCurrMeasuringMedia";
            this.cmbCurrMeasuringMedia.Size = new System.Drawing.Size(427, 21);
            this.cmbCurrMeasuringMedia.TabIndex = 10;
            this.toolTip.SetToolTip(this.cmbCurrMeasuringMedia, "Select the current measuring media");
            // 
            // cmbWorkpageAddressCalc
            // 
            this.tlpSettings.SetColumnSpan(this.cmbWorkpageAddressCalc, 3);
            this.cmbWorkpageAddressCalc.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbWorkpageAddressCalc.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbWorkpageAddressCalc.Location = new System.Drawing.Point(163, 103);
            this.cmbWorkpageAddressCalc.Name = "cmbWorkpageAddressCalc";
            this.cmbWorkpageAddressCalc.Size = new System.Drawing.Size(427, 21);
            this.cmbWorkpageAddressCalc.TabIndex = 8;
            this.toolTip.SetToolTip(this.cmbWorkpageAddressCalc, "Select the workpage address calculation");
            this.cmbWorkpageAddressCalc.SelectedIndexChanged += new System.EventHandler(this.cmbWorkpageAddressCalc_SelectedIndexChanged);
            // 
            // nfoPnlDcpFile
            // 
            this.nfoPnlDcpFile.BackColor = System.Drawing.SystemColors.Info;
            this.nfoPnlDcpFile.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.tlpSettings.SetColumnSpan(this.nfoPnlDcpFile, 3);
            this.nfoPnlDcpFile.Dock = System.Windows.Forms.DockStyle.Top;
            this.nfoPnlDcpFile.ForeColor = System.Drawing.SystemColors.InfoText;
            this.nfoPnlDcpFile.Location = new System.Drawing.Point(163, 61);
            this.nfoPnlDcpFile.Name = "nfoPnlDcpFile";
            this.nfoPnlDcpFile.Padding = new System.Windows.Forms.Padding(1);
            this.nfoPnlDcpFile.ShowInfoIcon = true;
            this.nfoPnlDcpFile.Size = new System.Drawing.Size(427, 36);
            this.nfoPnlDcpFile.TabIndex = 6;
            this.nfoPnlDcpFile.TabStop = false;
            this.nfoPnlDcpFile.Text = "The HSTRxAPI folder is used to store the DCP files into. So they can be used by third party software.";
            this.nfoPnlDcpFile.Visible = false;
            // 
            // lblSeedFile
            // 
            this.lblSeedFile.AutoSize = true;
            this.lblSeedFile.Location = new System.Drawing.Point(3, 6);
            this.lblSeedFile.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblSeedFile.Name = "lblSeedFile";
            this.lblSeedFile.Size = new System.Drawing.Size(51, 13);
            this.lblSeedFile.TabIndex = 0;
            this.lblSeedFile.Text = "Seed file:";
            // 
            // lblDcpFileLocation
            // 
            this.lblDcpFileLocation.AutoSize = true;
            this.lblDcpFileLocation.Location = new System.Drawing.Point(3, 35);
            this.lblDcpFileLocation.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblDcpFileLocation.Name = "lblDcpFileLocation";
            this.lblDcpFileLocation.Size = new System.Drawing.Size(91, 13);
            this.lblDcpFileLocation.TabIndex = 3;
            this.lblDcpFileLocation.Text = "HSTRxAPI folder:";
            this.lblDcpFileLocation.Visible = false;
            // 
            // lblWorkpageAddressCalc
            // 
            this.lblWorkpageAddressCalc.AutoSize = true;
            this.lblWorkpageAddressCalc.Location = new System.Drawing.Point(3, 106);
            this.lblWorkpageAddressCalc.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblWorkpageAddressCalc.Name = "lblWorkpageAddressCalc";
            this.lblWorkpageAddressCalc.Size = new System.Drawing.Size(154, 13);
            this.lblWorkpageAddressCalc.TabIndex = 7;
            this.lblWorkpageAddressCalc.Text = "Workpage address calculation:";
            // 
            // lblIPAddress
            // 
            this.lblIPAddress.AutoSize = true;
            this.lblIPAddress.Location = new System.Drawing.Point(3, 160);
            this.lblIPAddress.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblIPAddress.Name = "lblIPAddress";
            this.lblIPAddress.Size = new System.Drawing.Size(60, 13);
            this.lblIPAddress.TabIndex = 11;
            this.lblIPAddress.Text = "IP address:";
            // 
            // lblLocation
            // 
            this.lblLocation.AutoSize = true;
            this.lblLocation.Location = new System.Drawing.Point(3, 290);
            this.lblLocation.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblLocation.Name = "lblLocation";
            this.lblLocation.Size = new System.Drawing.Size(51, 13);
            this.lblLocation.TabIndex = 23;
            this.lblLocation.Text = "Location:";
            // 
            // cmbLocation
            // 
            this.tlpSettings.SetColumnSpan(this.cmbLocation, 3);
            this.cmbLocation.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbLocation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLocation.FormattingEnabled = true;
            this.cmbLocation.Location = new System.Drawing.Point(163, 287);
            this.cmbLocation.Name = "cmbLocation";
            this.cmbLocation.Size = new System.Drawing.Size(427, 21);
            this.cmbLocation.TabIndex = 24;
            this.cmbLocation.SelectionChangeCommitted += new System.EventHandler(this.cmbLocation_SelectionChangeCommitted);
            // 
            // btnSeedFile
            // 
            this.btnSeedFile.AutoSize = true;
            this.btnSeedFile.Location = new System.Drawing.Point(596, 3);
            this.btnSeedFile.Name = "btnSeedFile";
            this.btnSeedFile.Size = new System.Drawing.Size(26, 23);
            this.btnSeedFile.TabIndex = 2;
            this.btnSeedFile.Text = "...";
            this.toolTip.SetToolTip(this.btnSeedFile, "Select the seed file");
            this.btnSeedFile.UseVisualStyleBackColor = true;
            this.btnSeedFile.Click += new System.EventHandler(this.btnSeedFile_Click);
            // 
            // btnDcpFileLocation
            // 
            this.btnDcpFileLocation.AutoSize = true;
            this.btnDcpFileLocation.Location = new System.Drawing.Point(596, 32);
            this.btnDcpFileLocation.Name = "btnDcpFileLocation";
            this.btnDcpFileLocation.Size = new System.Drawing.Size(26, 23);
            this.btnDcpFileLocation.TabIndex = 5;
            this.btnDcpFileLocation.Text = "...";
            this.toolTip.SetToolTip(this.btnDcpFileLocation, "Select the DCP-File location");
            this.btnDcpFileLocation.UseVisualStyleBackColor = true;
            this.btnDcpFileLocation.Visible = false;
            this.btnDcpFileLocation.Click += new System.EventHandler(this.btnDcpFileLocation_Click);
            // 
            // lblPort
            // 
            this.lblPort.AutoSize = true;
            this.lblPort.Location = new System.Drawing.Point(413, 160);
            this.lblPort.Margin = new System.Windows.Forms.Padding(30, 6, 3, 0);
            this.lblPort.Name = "lblPort";
            this.lblPort.Size = new System.Drawing.Size(29, 13);
            this.lblPort.TabIndex = 13;
            this.lblPort.Text = "Port:";
            // 
            // nudPort
            // 
            this.nudPort.Location = new System.Drawing.Point(448, 157);
            this.nudPort.Name = "nudPort";
            this.nudPort.Size = new System.Drawing.Size(142, 20);
            this.nudPort.TabIndex = 14;
            this.nudPort.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbxIPAddress_KeyDown);
            this.nudPort.Validated += new System.EventHandler(this.tbxIPAddress_Validated);
            // 
            // SettingSheetDeviceCtrl
            // 
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(231)))), ((int)(((byte)(231)))));
            this.Controls.Add(gbxMainSettings);
            this.Name = "SettingSheetDeviceCtrl";
            this.Size = new System.Drawing.Size(632, 335);
            gbxMainSettings.ResumeLayout(false);
            gbxMainSettings.PerformLayout();
            this.tlpSettings.ResumeLayout(false);
            this.tlpSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPort)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.TableLayoutPanel tlpSettings;
        private System.Windows.Forms.TextBox tbxSeedFile;
        private System.Windows.Forms.Label lblSeedFile;
        private System.Windows.Forms.Button btnSeedFile;
        private System.Windows.Forms.Label lblWorkpageAddressCalc;
        private System.Windows.Forms.Label lblIPAddress;
        private System.Windows.Forms.Label lblFreeConfigSpace;
        private System.Windows.Forms.Label lblProgramArchive;
        private System.Windows.Forms.ComboBox cmbWorkpageAddressCalc;
        private System.Windows.Forms.ComboBox cmbCurrMeasuringMedia;
        private GardeVik.MSRIPV4AddressTextBox tbxIPAddress;
        private System.Windows.Forms.TextBox tbxConnectionState;
        private System.Windows.Forms.TextBox tbxFreeConfigSpace;
        private System.Windows.Forms.TextBox tbxEpromIdentifier;
        private System.Windows.Forms.TextBox tbxProgramArchive;
        private System.Windows.Forms.Label lblDcpFileLocation;
        private System.Windows.Forms.TextBox txtDcpFileLocation;
        private System.Windows.Forms.Button btnDcpFileLocation;
        private GardeVik.MSRInfoPanel nfoPnlDcpFile;
        private GardeVik.MSRNumericUpDown nudPort;
        private System.Windows.Forms.Label lblPort;
        private System.Windows.Forms.Label lblLocation;
        private System.Windows.Forms.ComboBox cmbLocation;
    }
}
