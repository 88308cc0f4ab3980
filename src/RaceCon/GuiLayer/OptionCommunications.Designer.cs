namespace RaceCon.GuiLayer
{
    partial class OptionCommunications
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

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.GroupBox gbPolling;
            System.Windows.Forms.TableLayoutPanel tlpMain;
            System.Windows.Forms.Label label4;
            System.Windows.Forms.Label label5;
            System.Windows.Forms.Label label1;
            System.Windows.Forms.Label label6;
            System.Windows.Forms.Label lblUdpTimeout;
            System.Windows.Forms.Label label3;
            System.Windows.Forms.GroupBox gbSynchronisation;
            System.Windows.Forms.TableLayoutPanel tlpSynchronisation;
            System.Windows.Forms.Label lblClockSync;
            this.nudCCPStatusPoll = new System.Windows.Forms.NumericUpDown();
            this.nudFailsafeTimeout = new System.Windows.Forms.NumericUpDown();
            this.nudPingTTL = new System.Windows.Forms.NumericUpDown();
            this.pnlInfo = new GardeVik.MSRInfoPanel();
            this.nudUdpTimeout = new GardeVik.MSRNumericUpDown();
            this.cbForceECUUpload = new System.Windows.Forms.CheckBox();
            this.cbPreserveDataset = new System.Windows.Forms.CheckBox();
            this.cmbClockSync = new System.Windows.Forms.ComboBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            gbPolling = new System.Windows.Forms.GroupBox();
            tlpMain = new System.Windows.Forms.TableLayoutPanel();
            label4 = new System.Windows.Forms.Label();
            label5 = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            label6 = new System.Windows.Forms.Label();
            lblUdpTimeout = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            gbSynchronisation = new System.Windows.Forms.GroupBox();
            tlpSynchronisation = new System.Windows.Forms.TableLayoutPanel();
            lblClockSync = new System.Windows.Forms.Label();
            gbPolling.SuspendLayout();
            tlpMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudCCPStatusPoll)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFailsafeTimeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPingTTL)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudUdpTimeout)).BeginInit();
            gbSynchronisation.SuspendLayout();
            tlpSynchronisation.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbPolling
            // 
            gbPolling.Controls.Add(tlpMain);
            gbPolling.Dock = System.Windows.Forms.DockStyle.Top;
            gbPolling.Location = new System.Drawing.Point(0, 92);
            gbPolling.Name = "gbPolling";
            gbPolling.Padding = new System.Windows.Forms.Padding(6, 3, 6, 6);
            gbPolling.Size = new System.Drawing.Size(407, 176);
            gbPolling.TabIndex = 1;
            gbPolling.TabStop = false;
            gbPolling.Text = "Device connection";
            // 
            // tlpMain
            // 
            tlpMain.AutoSize = true;
            tlpMain.ColumnCount = 3;
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpMain.Controls.Add(label4, 0, 0);
            tlpMain.Controls.Add(label5, 2, 2);
            tlpMain.Controls.Add(this.nudCCPStatusPoll, 1, 0);
            tlpMain.Controls.Add(this.nudFailsafeTimeout, 1, 2);
            tlpMain.Controls.Add(label1, 0, 1);
            tlpMain.Controls.Add(label6, 0, 2);
            tlpMain.Controls.Add(this.nudPingTTL, 1, 1);
            tlpMain.Controls.Add(this.pnlInfo, 0, 4);
            tlpMain.Controls.Add(lblUdpTimeout, 0, 3);
            tlpMain.Controls.Add(label3, 2, 3);
            tlpMain.Controls.Add(this.nudUdpTimeout, 1, 3);
            tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            tlpMain.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            tlpMain.Location = new System.Drawing.Point(6, 16);
            tlpMain.Name = "tlpMain";
            tlpMain.RowCount = 5;
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.Size = new System.Drawing.Size(395, 154);
            tlpMain.TabIndex = 0;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(3, 5);
            label4.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(154, 13);
            label4.TabIndex = 0;
            label4.Text = "Max. count of &CCP status polls:";
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new System.Drawing.Point(232, 57);
            label5.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(12, 13);
            label5.TabIndex = 6;
            label5.Text = "s";
            // 
            // nudCCPStatusPoll
            // 
            this.nudCCPStatusPoll.Location = new System.Drawing.Point(163, 3);
            this.nudCCPStatusPoll.Maximum = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.nudCCPStatusPoll.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudCCPStatusPoll.Name = "nudCCPStatusPoll";
            this.nudCCPStatusPoll.Size = new System.Drawing.Size(62, 20);
            this.nudCCPStatusPoll.TabIndex = 1;
            this.nudCCPStatusPoll.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudCCPStatusPoll.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // nudFailsafeTimeout
            // 
            this.nudFailsafeTimeout.Location = new System.Drawing.Point(163, 55);
            this.nudFailsafeTimeout.Maximum = new decimal(new int[] {
            360,
            0,
            0,
            0});
            this.nudFailsafeTimeout.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudFailsafeTimeout.Name = "nudFailsafeTimeout";
            this.nudFailsafeTimeout.Size = new System.Drawing.Size(63, 20);
            this.nudFailsafeTimeout.TabIndex = 5;
            this.nudFailsafeTimeout.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudFailsafeTimeout.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(3, 31);
            label1.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(96, 13);
            label1.TabIndex = 2;
            label1.Text = "Ping Time To &Live:";
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new System.Drawing.Point(3, 57);
            label6.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(130, 13);
            label6.TabIndex = 4;
            label6.Text = "Fail&safe detection timeout:";
            // 
            // nudPingTTL
            // 
            this.nudPingTTL.Location = new System.Drawing.Point(163, 29);
            this.nudPingTTL.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nudPingTTL.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudPingTTL.Name = "nudPingTTL";
            this.nudPingTTL.Size = new System.Drawing.Size(62, 20);
            this.nudPingTTL.TabIndex = 3;
            this.nudPingTTL.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudPingTTL.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // pnlInfo
            // 
            this.pnlInfo.BackColor = System.Drawing.SystemColors.Info;
            this.pnlInfo.BorderColor = System.Drawing.SystemColors.ControlDark;
            tlpMain.SetColumnSpan(this.pnlInfo, 3);
            this.pnlInfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlInfo.ForeColor = System.Drawing.SystemColors.InfoText;
            this.pnlInfo.Location = new System.Drawing.Point(3, 107);
            this.pnlInfo.Name = "pnlInfo";
            this.pnlInfo.Padding = new System.Windows.Forms.Padding(1);
            this.pnlInfo.ShowInfoIcon = true;
            this.pnlInfo.Size = new System.Drawing.Size(389, 44);
            this.pnlInfo.TabIndex = 10;
            // 
            // lblUdpTimeout
            // 
            lblUdpTimeout.AutoSize = true;
            lblUdpTimeout.Location = new System.Drawing.Point(3, 83);
            lblUdpTimeout.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            lblUdpTimeout.Name = "lblUdpTimeout";
            lblUdpTimeout.Size = new System.Drawing.Size(142, 13);
            lblUdpTimeout.TabIndex = 7;
            lblUdpTimeout.Text = "XCP on UDP &Timeout offset:";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(232, 83);
            label3.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(20, 13);
            label3.TabIndex = 9;
            label3.Text = "ms";
            // 
            // nudUdpTimeout
            // 
            this.nudUdpTimeout.Increment = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.nudUdpTimeout.Location = new System.Drawing.Point(163, 81);
            this.nudUdpTimeout.Maximum = new decimal(new int[] {
            2000,
            0,
            0,
            0});
            this.nudUdpTimeout.Name = "nudUdpTimeout";
            this.nudUdpTimeout.Size = new System.Drawing.Size(63, 20);
            this.nudUdpTimeout.TabIndex = 8;
            this.nudUdpTimeout.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // gbSynchronisation
            // 
            gbSynchronisation.AutoSize = true;
            gbSynchronisation.Controls.Add(tlpSynchronisation);
            gbSynchronisation.Dock = System.Windows.Forms.DockStyle.Top;
            gbSynchronisation.Location = new System.Drawing.Point(0, 0);
            gbSynchronisation.Name = "gbSynchronisation";
            gbSynchronisation.Size = new System.Drawing.Size(407, 92);
            gbSynchronisation.TabIndex = 0;
            gbSynchronisation.TabStop = false;
            gbSynchronisation.Text = "Device synchronisation";
            // 
            // tlpSynchronisation
            // 
            tlpSynchronisation.AutoSize = true;
            tlpSynchronisation.ColumnCount = 2;
            tlpSynchronisation.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpSynchronisation.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpSynchronisation.Controls.Add(this.cmbClockSync, 1, 2);
            tlpSynchronisation.Controls.Add(this.cbForceECUUpload, 0, 0);
            tlpSynchronisation.Controls.Add(lblClockSync, 0, 2);
            tlpSynchronisation.Controls.Add(this.cbPreserveDataset, 0, 1);
            tlpSynchronisation.Dock = System.Windows.Forms.DockStyle.Fill;
            tlpSynchronisation.Location = new System.Drawing.Point(3, 16);
            tlpSynchronisation.Name = "tlpSynchronisation";
            tlpSynchronisation.RowCount = 3;
            tlpSynchronisation.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpSynchronisation.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpSynchronisation.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpSynchronisation.Size = new System.Drawing.Size(401, 73);
            tlpSynchronisation.TabIndex = 0;
            // 
            // cbForceECUUpload
            // 
            this.cbForceECUUpload.AutoSize = true;
            tlpSynchronisation.SetColumnSpan(this.cbForceECUUpload, 2);
            this.cbForceECUUpload.Location = new System.Drawing.Point(3, 3);
            this.cbForceECUUpload.Name = "cbForceECUUpload";
            this.cbForceECUUpload.Size = new System.Drawing.Size(262, 17);
            this.cbForceECUUpload.TabIndex = 0;
            this.cbForceECUUpload.Text = "&Force uploading data when synchronizing an ECU";
            this.cbForceECUUpload.UseVisualStyleBackColor = true;
            this.cbForceECUUpload.CheckedChanged += new System.EventHandler(this.cbForceECUUpload_CheckedChanged);
            // 
            // cbPreserveDataset
            // 
            this.cbPreserveDataset.AutoSize = true;
            tlpSynchronisation.SetColumnSpan(this.cbPreserveDataset, 2);
            this.cbPreserveDataset.Location = new System.Drawing.Point(3, 26);
            this.cbPreserveDataset.Name = "cbPreserveDataset";
            this.cbPreserveDataset.Size = new System.Drawing.Size(264, 17);
            this.cbPreserveDataset.TabIndex = 1;
            this.cbPreserveDataset.Text = "&Preserve dataset before uploading from the device";
            this.cbPreserveDataset.UseVisualStyleBackColor = true;
            // 
            // cmbClockSync
            // 
            this.cmbClockSync.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbClockSync.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbClockSync.FormattingEnabled = true;
            this.cmbClockSync.Location = new System.Drawing.Point(179, 49);
            this.cmbClockSync.Name = "cmbClockSync";
            this.cmbClockSync.Size = new System.Drawing.Size(219, 21);
            this.cmbClockSync.TabIndex = 3;
            // 
            // lblClockSync
            // 
            lblClockSync.AutoSize = true;
            lblClockSync.Location = new System.Drawing.Point(3, 51);
            lblClockSync.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            lblClockSync.Name = "lblClockSync";
            lblClockSync.Size = new System.Drawing.Size(170, 13);
            lblClockSync.TabIndex = 2;
            lblClockSync.Text = "Clock s&ynchronization on connect:";
            // 
            // OptionCommunications
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(gbPolling);
            this.Controls.Add(gbSynchronisation);
            this.Name = "OptionCommunications";
            this.Size = new System.Drawing.Size(407, 275);
            gbPolling.ResumeLayout(false);
            gbPolling.PerformLayout();
            tlpMain.ResumeLayout(false);
            tlpMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudCCPStatusPoll)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFailsafeTimeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPingTTL)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudUdpTimeout)).EndInit();
            gbSynchronisation.ResumeLayout(false);
            gbSynchronisation.PerformLayout();
            tlpSynchronisation.ResumeLayout(false);
            tlpSynchronisation.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.NumericUpDown nudCCPStatusPoll;
        private System.Windows.Forms.CheckBox cbPreserveDataset;
        private System.Windows.Forms.CheckBox cbForceECUUpload;
        private System.Windows.Forms.NumericUpDown nudPingTTL;
        private System.Windows.Forms.ToolTip toolTip;
        private GardeVik.MSRInfoPanel pnlInfo;
        private System.Windows.Forms.NumericUpDown nudFailsafeTimeout;
        private GardeVik.MSRNumericUpDown nudUdpTimeout;
        private System.Windows.Forms.ComboBox cmbClockSync;
    }
}
