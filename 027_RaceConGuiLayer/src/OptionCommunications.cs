/*
 * Lets the user view and change device-connection settings: how many CCP status polls to make, the
 * ping time to live, the failsafe detection timeout, and whether to force ECU data upload and
 * preserve datasets. The constructor copies the current values from RcSettings.Default into the
 * controls, and apply writes them back. Nothing is stored until apply runs. The preserve-dataset
 * box can only be used while forced upload is checked.
 */
using GardeVik;
using RaceCon.Common;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
	public sealed class OptionCommunications : UserControl, IOptionView
	{
		private IContainer components;
		private MSRNumericUpDown nudCCPStatusPoll;
		private CheckBox cbPreserveDataset;
		private CheckBox cbForceECUUpload;
		private MSRNumericUpDown nudPingTTL;
		private ToolTip toolTip;
		private MSRInfoPanel pnlInfo;
		private MSRNumericUpDown nudFailsafeTimeout;

		public OptionCommunications()
		{
			InitializeComponent();
			// Values are loaded after InitializeComponent, so the control ranges set there are
			// already in place: polls 1–3, TTL 1–255, timeout 10–360 seconds.
			nudCCPStatusPoll.Value = RcSettings.Default.StatusRetryCount;
			nudPingTTL.Value = RcSettings.Default.PingTTL;
			cbForceECUUpload.Checked = RcSettings.Default.AutoUploadDeviceData;
			// The force-upload box is locked when the license property AutoUploadFromECU is set.
			// Its stored value is still shown, and apply still saves it.
			cbForceECUUpload.Enabled = !LicenseVerifier.LicenseProperties.AutoUploadFromECU;
			cbPreserveDataset.Checked = RcSettings.Default.PreserveDatasets;
			// The preserve box starts enabled only when forced upload is checked. After that,
			// cbForceECUUpload_CheckedChanged keeps the two boxes in step.
			cbPreserveDataset.Enabled = cbForceECUUpload.Checked;
			nudFailsafeTimeout.Value = RcSettings.Default.FailsafeDetectionTimeout;

			pnlInfo.InfoIcon = App.Properties.Resources.info;
			pnlInfo.Text = App.Properties.Resources.strPollingInfo;

			toolTip.SetToolTip(nudPingTTL, App.Properties.Resources.strTTPingTTLDesc);
			toolTip.SetToolTip(nudCCPStatusPoll, App.Properties.Resources.strTTCCPStatusPoll);
			toolTip.SetToolTip(cbForceECUUpload, App.Properties.Resources.strTTForceECUUpload);
			toolTip.SetToolTip(cbPreserveDataset, App.Properties.Resources.strTTPreserveDataset);
			toolTip.SetToolTip(nudFailsafeTimeout, App.Properties.Resources.strTTFailsafeDetectionTimeout);
		}

		public bool canApply()
		{
			return true;
		}

		/// <summary>
		/// The short cast for PingTTL fits, because the control's range ends at 255.
		/// </summary>
		public void apply()
		{
			RcSettings.Default.AutoUploadDeviceData = cbForceECUUpload.Checked;
			RcSettings.Default.PingTTL = (short)nudPingTTL.Value;
			RcSettings.Default.StatusRetryCount = (int)nudCCPStatusPoll.Value;
			RcSettings.Default.PreserveDatasets = cbPreserveDataset.Checked;
			RcSettings.Default.FailsafeDetectionTimeout = nudFailsafeTimeout.Value;
		}

		/// <summary>
		/// Does nothing, so the controls keep any unsaved edits.
		/// </summary>
		public void reset()
		{
		}

		private void cbForceECUUpload_CheckedChanged(object sender, EventArgs e)
		{
			cbPreserveDataset.Enabled = cbForceECUUpload.Checked;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new Container();
			nudFailsafeTimeout = new MSRNumericUpDown();
			pnlInfo = new MSRInfoPanel();
			nudPingTTL = new MSRNumericUpDown();
			nudCCPStatusPoll = new MSRNumericUpDown();
			cbForceECUUpload = new CheckBox();
			cbPreserveDataset = new CheckBox();
			toolTip = new ToolTip(components);
			GroupBox gbPolling = new GroupBox();
			Label label5 = new Label();
			Label label6 = new Label();
			Label label1 = new Label();
			Label label4 = new Label();
			GroupBox gbSynchronisation = new GroupBox();
			gbPolling.SuspendLayout();
			((ISupportInitialize)nudFailsafeTimeout).BeginInit();
			((ISupportInitialize)nudPingTTL).BeginInit();
			((ISupportInitialize)nudCCPStatusPoll).BeginInit();
			gbSynchronisation.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbPolling
			// 
			gbPolling.Controls.Add(label5);
			gbPolling.Controls.Add(nudFailsafeTimeout);
			gbPolling.Controls.Add(label6);
			gbPolling.Controls.Add(pnlInfo);
			gbPolling.Controls.Add(nudPingTTL);
			gbPolling.Controls.Add(label1);
			gbPolling.Controls.Add(label4);
			gbPolling.Controls.Add(nudCCPStatusPoll);
			gbPolling.Dock = DockStyle.Top;
			gbPolling.Location = new Point(0, 65);
			gbPolling.Name = "gbPolling";
			gbPolling.Padding = new Padding(6, 3, 6, 6);
			gbPolling.Size = new Size(306, 176);
			gbPolling.TabIndex = 1;
			gbPolling.TabStop = false;
			gbPolling.Text = "Device connection";
			// 
			// label5
			// 
			label5.AutoSize = true;
			label5.Location = new Point(225, 74);
			label5.Name = "label5";
			label5.Size = new Size(12, 13);
			label5.TabIndex = 10;
			label5.Text = "s";
			// 
			// nudFailsafeTimeout
			// 
			nudFailsafeTimeout.GroupMouseWheelNotifications = false;
			nudFailsafeTimeout.Location = new Point(156, 72);
			nudFailsafeTimeout.Maximum = new decimal(new int[] { 360, 0, 0, 0 });
			nudFailsafeTimeout.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
			nudFailsafeTimeout.Name = "nudFailsafeTimeout";
			nudFailsafeTimeout.Size = new Size(63, 20);
			nudFailsafeTimeout.TabIndex = 9;
			nudFailsafeTimeout.TextAlign = HorizontalAlignment.Right;
			nudFailsafeTimeout.Value = new decimal(new int[] { 10, 0, 0, 0 });
			// 
			// label6
			// 
			label6.AutoSize = true;
			label6.Location = new Point(9, 74);
			label6.Name = "label6";
			label6.Size = new Size(130, 13);
			label6.TabIndex = 8;
			label6.Text = "Fail&safe detection timeout:";
			// 
			// pnlInfo
			// 
			pnlInfo.BackColor = SystemColors.Info;
			pnlInfo.BorderColor = SystemColors.ControlDark;
			pnlInfo.Dock = DockStyle.Bottom;
			pnlInfo.ForeColor = SystemColors.InfoText;
			pnlInfo.Location = new Point(6, 129);
			pnlInfo.Name = "pnlInfo";
			pnlInfo.Padding = new Padding(1);
			pnlInfo.ShowInfoIcon = true;
			pnlInfo.Size = new Size(294, 41);
			pnlInfo.TabIndex = 0;
			pnlInfo.TextPadding = new Padding(3, 5, 8, 2);
			// 
			// nudPingTTL
			// 
			nudPingTTL.GroupMouseWheelNotifications = false;
			nudPingTTL.Location = new Point(174, 46);
			nudPingTTL.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
			nudPingTTL.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			nudPingTTL.Name = "nudPingTTL";
			nudPingTTL.Size = new Size(45, 20);
			nudPingTTL.TabIndex = 4;
			nudPingTTL.TextAlign = HorizontalAlignment.Right;
			nudPingTTL.Value = new decimal(new int[] { 1, 0, 0, 0 });
			// 
			// label1
			// 
			label1.AutoSize = true;
			label1.Location = new Point(9, 48);
			label1.Name = "label1";
			label1.Size = new Size(96, 13);
			label1.TabIndex = 3;
			label1.Text = "Ping Time To &Live:";
			// 
			// label4
			// 
			label4.AutoSize = true;
			label4.Location = new Point(9, 22);
			label4.Name = "label4";
			label4.Size = new Size(154, 13);
			label4.TabIndex = 1;
			label4.Text = "Max. count of &CCP status polls:";
			// 
			// nudCCPStatusPoll
			// 
			nudCCPStatusPoll.GroupMouseWheelNotifications = false;
			nudCCPStatusPoll.Location = new Point(174, 20);
			nudCCPStatusPoll.Maximum = new decimal(new int[] { 3, 0, 0, 0 });
			nudCCPStatusPoll.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			nudCCPStatusPoll.Name = "nudCCPStatusPoll";
			nudCCPStatusPoll.Size = new Size(45, 20);
			nudCCPStatusPoll.TabIndex = 2;
			nudCCPStatusPoll.TextAlign = HorizontalAlignment.Right;
			nudCCPStatusPoll.Value = new decimal(new int[] { 1, 0, 0, 0 });
			// 
			// gbSynchronisation
			// 
			gbSynchronisation.Controls.Add(cbForceECUUpload);
			gbSynchronisation.Controls.Add(cbPreserveDataset);
			gbSynchronisation.Dock = DockStyle.Top;
			gbSynchronisation.Location = new Point(0, 0);
			gbSynchronisation.Name = "gbSynchronisation";
			gbSynchronisation.Size = new Size(306, 65);
			gbSynchronisation.TabIndex = 0;
			gbSynchronisation.TabStop = false;
			gbSynchronisation.Text = "Device synchronisation";
			// 
			// cbForceECUUpload
			// 
			cbForceECUUpload.AutoSize = true;
			cbForceECUUpload.Location = new Point(6, 19);
			cbForceECUUpload.Name = "cbForceECUUpload";
			cbForceECUUpload.Size = new Size(262, 17);
			cbForceECUUpload.TabIndex = 0;
			cbForceECUUpload.Text = "&Force uploading data when synchronizing an ECU";
			cbForceECUUpload.UseVisualStyleBackColor = true;
			cbForceECUUpload.CheckedChanged += new EventHandler(cbForceECUUpload_CheckedChanged);
			// 
			// cbPreserveDataset
			// 
			cbPreserveDataset.AutoSize = true;
			cbPreserveDataset.Location = new Point(6, 42);
			cbPreserveDataset.Name = "cbPreserveDataset";
			cbPreserveDataset.Size = new Size(264, 17);
			cbPreserveDataset.TabIndex = 1;
			cbPreserveDataset.Text = "&Preserve dataset before uploading from the device";
			cbPreserveDataset.UseVisualStyleBackColor = true;
			// 
			// OptionCommunications
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(gbPolling);
			this.Controls.Add(gbSynchronisation);
			this.Name = "OptionCommunications";
			this.Size = new Size(306, 245);
			gbPolling.ResumeLayout(false);
			gbPolling.PerformLayout();
			((ISupportInitialize)nudFailsafeTimeout).EndInit();
			((ISupportInitialize)nudPingTTL).EndInit();
			((ISupportInitialize)nudCCPStatusPoll).EndInit();
			gbSynchronisation.ResumeLayout(false);
			gbSynchronisation.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
