/*
 * Lets the user edit several telemetry channels at once. Their names show in a read-only list, and
 * two controls offer a telemetry mode (Fast or Slow) and, when allowed, a logging group. Both
 * controls start at the values the channels share, and the Reset button restores those values. The
 * caller reads the choice through TeleMode and Group once the dialog closes.
 */
using System.Collections.Generic;
using System.Linq;
using GardeVik;
using RaceCon.Model;
using RaceCon.Model.Devices;
using App.Properties;

namespace RaceCon.GuiLayer
{
	// ReSharper disable once UnusedMember.Global
	internal sealed class FM40ChannelMultiDlg : DialogForm
	{
		#region Construction

		public FM40ChannelMultiDlg(IList<LoggingChannelBase> telemetryChannels, bool flatView)
		{
			// Cast is lazy, so each enumeration re-casts the items and fails if any channel is not
			// a TelemetryChannel.
			mTelemetryChannels = telemetryChannels.Cast<TelemetryChannel>();

			InitializeComponent();
			Buttons = Buttons = ButtonsType.Reset | ButtonsType.OK | ButtonsType.Cancel;
			SetButtonLeftAligned(ButtonsType.Reset);
			HeaderText = Text = Resources.strEditTeleChns;
			DescriptionText = Resources.strEditTeleChnsD;

			lbxTelemetryChannels.Items.AddRange(mTelemetryChannels.Select(x => x.Name).ToArray());
			
			LoggingChannelBaseDlg.InitTeleModes(cmbTeleMode, true);

			// Reads the first entry, so the list must hold at least one channel.
			var telemetryFM40 = telemetryChannels[0].getParent<TelemetryFM40>();
			// Offers only groups that are not protected and are not ProtectedLoggingGroup.
			var groups = telemetryFM40.getDirectBoxElementList<LoggingGroup>().Where(c => !c.IsProtected(false) && !(c is ProtectedLoggingGroup));
			cmbGroup.Items.AddRange(groups.ToArray());
			// The group controls appear only in flat view and only when none of the channels is
			// special.
			lblGroup.Visible = cmbGroup.Visible = flatView && mTelemetryChannels.All(c => !c.IsSpecialChannel);

			resetControls();
			lbxTelemetryChannels.Focus();
			toolTip.SetToolTip(cmbTeleMode, Resources.strTeleSelMode);
		}

		#endregion

		#region Propreties

		public object TeleMode
		{
			// Null when no mode is selected; otherwise the shown description is mapped back to its
			// TeleModes value.
			get { return LoggingChannelBaseDlg.GetTeleMode(cmbTeleMode); }
		}

		public LoggingGroup Group
		{
			// Null when no group is selected, for example when the channels sit in different
			// groups.
			get { return cmbGroup.SelectedItem as LoggingGroup; }
		}

		#endregion

		#region EventHandlers

		private void Dlg_ButtonClicked(object sender, System.EventArgs e)
		{
			ButtonsType button = (ButtonsType)(sender as System.Windows.Forms.Button).Tag;
			switch (button)
			{
				case ButtonsType.Reset:
					resetControls();
					break;
			}
		}

		#endregion

		#region Private functions

		private void resetControls()
		{
			LoggingChannelBaseDlg.SelectTeleMode(cmbTeleMode, LoggingChannelBase.GetCommonTeleMode(mTelemetryChannels));
			// GetCommonGroup returns null unless all channels share one parent, which leaves the
			// combo empty.
			cmbGroup.SelectedItem = LoggingChannelBaseDlg.GetCommonGroup(mTelemetryChannels);
		}

		#endregion

		#region Dispose

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region private auto-generated

		System.ComponentModel.IContainer components = null;
		System.Windows.Forms.Label lblTelemetryChannel;
		System.Windows.Forms.ComboBox cmbTeleMode;
		System.Windows.Forms.Label lblTeleMode;
		System.Windows.Forms.ListBox lbxTelemetryChannels;
		System.Windows.Forms.ToolTip toolTip;
		readonly IEnumerable<TelemetryChannel> mTelemetryChannels;
		System.Windows.Forms.ComboBox cmbGroup;
		System.Windows.Forms.Label lblGroup;

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			lblTelemetryChannel = new System.Windows.Forms.Label();
			lblTeleMode = new System.Windows.Forms.Label();
			lbxTelemetryChannels = new System.Windows.Forms.ListBox();
			cmbTeleMode = new System.Windows.Forms.ComboBox();
			toolTip = new System.Windows.Forms.ToolTip(components);
			cmbGroup = new System.Windows.Forms.ComboBox();
			lblGroup = new System.Windows.Forms.Label();
			SuspendLayout();
			// 
			// pnlBottom
			// 
			this.pnlBottom.Location = new System.Drawing.Point(0, 346);
			// 
			// lblTelemetryChannel
			// 
			this.lblTelemetryChannel.AutoSize = true;
			this.lblTelemetryChannel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblTelemetryChannel.Location = new System.Drawing.Point(12, 70);
			this.lblTelemetryChannel.Name = "lblTelemetryChannel";
			this.lblTelemetryChannel.Size = new System.Drawing.Size(102, 13);
			this.lblTelemetryChannel.TabIndex = 1;
			this.lblTelemetryChannel.Text = "Telemetry channels:";
			// 
			// lblTeleMode
			// 
			this.lblTeleMode.AutoSize = true;
			this.lblTeleMode.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblTeleMode.Location = new System.Drawing.Point(273, 286);
			this.lblTeleMode.Name = "lblTeleMode";
			this.lblTeleMode.Size = new System.Drawing.Size(85, 13);
			this.lblTeleMode.TabIndex = 3;
			this.lblTeleMode.Text = "&Telemetry mode:";
			// 
			// lbxTelemetryChannels
			// 
			this.lbxTelemetryChannels.IntegralHeight = false;
			this.lbxTelemetryChannels.Location = new System.Drawing.Point(15, 86);
			this.lbxTelemetryChannels.Name = "lbxTelemetryChannels";
			this.lbxTelemetryChannels.SelectionMode = System.Windows.Forms.SelectionMode.None;
			this.lbxTelemetryChannels.Size = new System.Drawing.Size(243, 238);
			this.lbxTelemetryChannels.TabIndex = 2;
			this.lbxTelemetryChannels.UseTabStops = false;
			// 
			// cmbTeleMode
			// 
			this.cmbTeleMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbTeleMode.Location = new System.Drawing.Point(276, 302);
			this.cmbTeleMode.Name = "cmbTeleMode";
			this.cmbTeleMode.Size = new System.Drawing.Size(121, 21);
			this.cmbTeleMode.TabIndex = 4;
			// 
			// cmbGroup
			// 
			this.cmbGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbGroup.Location = new System.Drawing.Point(276, 86);
			this.cmbGroup.Name = "cmbGroup";
			this.cmbGroup.Size = new System.Drawing.Size(243, 21);
			this.cmbGroup.Sorted = true;
			this.cmbGroup.TabIndex = 258;
			this.cmbGroup.Visible = false;
			// 
			// lblGroup
			// 
			this.lblGroup.AutoSize = true;
			this.lblGroup.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblGroup.Location = new System.Drawing.Point(273, 70);
			this.lblGroup.Name = "lblGroup";
			this.lblGroup.Size = new System.Drawing.Size(39, 13);
			this.lblGroup.TabIndex = 257;
			this.lblGroup.Text = "&Group:";
			this.lblGroup.Visible = false;
			// 
			// FM40ChannelMultiDlg
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(532, 399);
			Controls.Add(cmbGroup);
			Controls.Add(lblGroup);
			Controls.Add(lbxTelemetryChannels);
			Controls.Add(cmbTeleMode);
			Controls.Add(lblTeleMode);
			Controls.Add(lblTelemetryChannel);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			MinimumSize = new System.Drawing.Size(538, 427);
			Name = "FM40ChannelMultiDlg";
			Text = "Edit Recording Channels";
			ButtonClicked += Dlg_ButtonClicked;
			Controls.SetChildIndex(pnlTop, 0);
			Controls.SetChildIndex(pnlBottom, 0);
			Controls.SetChildIndex(lblTelemetryChannel, 0);
			Controls.SetChildIndex(lblTeleMode, 0);
			Controls.SetChildIndex(cmbTeleMode, 0);
			Controls.SetChildIndex(lbxTelemetryChannels, 0);
			Controls.SetChildIndex(lblGroup, 0);
			Controls.SetChildIndex(cmbGroup, 0);
			ResumeLayout(false);
			PerformLayout();
		}

		#endregion
	}
}
