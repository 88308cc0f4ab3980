/*
 * Edits settings shared by several recording channels at once: the telemetry mode and, in flat
 * view, the target group. The channel names are listed read-only. resetControls preselects the
 * mode and group common to the channels, both on construction and on Reset. No input is validated,
 * and callers read TeleMode and Group after the dialog closes.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using GardeVik;
using RaceCon.Model;
using RaceCon.Model.Devices;

namespace RaceCon.GuiLayer
{
  internal sealed class LoggingChannelC40MultiDlg : DialogForm
  {
    #region Fields
    private readonly System.Collections.Generic.IList<LoggingChannelBase> mLoggingChannels;
    private readonly LoggingContainer mLoggingContainer;
    #endregion

    #region Constructor

    internal LoggingChannelC40MultiDlg(System.Collections.Generic.IList<LoggingChannelBase> loggingChannels, bool flatView)
    {
      mLoggingChannels = loggingChannels;
      // The first channel's container stands for all of them, so an empty list throws here.
      mLoggingContainer = loggingChannels[0].getParent<LoggingContainer>();

      InitializeComponent();
      Buttons |= ButtonsType.Reset;
      SetButtonLeftAligned(ButtonsType.Reset);

      // In flat view the selection may mix ECU channels with other channel types. The group combo
      // is then shown but disabled.
      bool hasOtherChannels = flatView && loggingChannels.Any(x => !(x is LoggingChannelC40));

      Text            = HeaderText = App.Properties.Resources.strEditRecChns;
      DescriptionText = flatView && !hasOtherChannels ? App.Properties.Resources.strEditRecChnsDC40FV : App.Properties.Resources.strEditRecChnsDC40;
      lblGroup.Visible = cmbGroup.Visible = flatView;
      // The group combo is enabled only when every channel in a flat-view selection is an ECU
      // channel.
      lblGroup.Enabled = cmbGroup.Enabled = flatView && !hasOtherChannels;

      pnlInfo.Visible = flatView;

      lbxRecordingChannels.Items.AddRange(mLoggingChannels.Select(x => x.Name).ToArray());

      LoggingChannelBaseDlg.InitTeleModes(cmbTeleMode, false);
      TelemetryFM40 telemetry = mLoggingContainer.getParent<PlatformLogger>().GetTelemetry(true);
      lblTeleMode.Text    = telemetry?.Name;
      lblTeleMode.Visible = cmbTeleMode.Visible = telemetry != null;

      System.Collections.Generic.IEnumerable<LoggingGroup> loggingGroups;
      // A selection of only ECU channels offers just ECU groups; a mixed selection lists every
      // group directly in the container.
      if (!hasOtherChannels)
      {
        loggingGroups = mLoggingContainer.getDirectBoxElementList<LoggingGroupC60ECU>().Cast<LoggingGroup>();
      }
      else
      {
        loggingGroups = mLoggingContainer.getDirectBoxElementList<LoggingGroup>();
      }

      // Protected groups are never offered as targets.
      System.Collections.Generic.IEnumerable<LoggingGroup> availableGroups = loggingGroups.Where(x => !x.IsProtected());
      cmbGroup.Items.AddRange(availableGroups.ToArray());

      resetControls();
      lbxRecordingChannels.Focus();
    }

    #endregion

    /// <summary>
    /// Unlike the single-channel dialog, this returns the combo's value without casting it to
    /// TeleModes.
    /// </summary>
    public object TeleMode
    {
      get { return LoggingChannelBaseDlg.GetTeleMode(cmbTeleMode); }
    }

    public LoggingGroupC60ECU Group
    {
      // This is null when the selected group is not an ECU group, which can happen when the combo
      // lists all groups.
      get { return cmbGroup.SelectedItem as LoggingGroupC60ECU; }
    }

    #region Events

    private void LoggingChannelC40MultiDlg_ButtonClicked(object sender, EventArgs e)
    {
      var buttonType = (ButtonsType)(sender as Button).Tag;

      // Only Reset needs handling here, because OK closes the dialog without any check.
      if (buttonType == ButtonsType.Reset)
      {
        resetControls();
      }
    }
    #endregion

    private void resetControls()
    {
      // Values are recomputed from the channels themselves, so Reset discards any choices made in
      // the dialog.
      LoggingChannelBaseDlg.SelectTeleMode(cmbTeleMode, LoggingChannelBase.GetCommonTeleMode(mLoggingChannels));
      cmbGroup.SelectedItem = LoggingChannelBaseDlg.GetCommonGroup(mLoggingChannels);
    }

    private System.ComponentModel.IContainer components;
    private ComboBox cmbTeleMode;
    private ListBox lbxRecordingChannels;
    private ComboBox cmbGroup;
    private Label lblGroup;
    private MSRInfoPanel pnlInfo;
    private Label lblTeleMode;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      cmbTeleMode = new ComboBox();
      pnlInfo     = new MSRInfoPanel();
      lblTeleMode = new Label();
      lbxRecordingChannels = new ListBox();
      cmbGroup    = new ComboBox();
      lblGroup    = new Label();
      Label lblRecordingChannel = new Label();
      TableLayoutPanel tlpMain  = new TableLayoutPanel();
      tlpMain.SuspendLayout();
      SuspendLayout();
      // 
      // pnlBottom
      // 
      pnlBottom.Location = new System.Drawing.Point(0, 317);
      // 
      // lblRecordingChannel
      // 
      lblRecordingChannel.AutoSize = true;
      lblRecordingChannel.ForeColor = System.Drawing.SystemColors.ControlText;
      lblRecordingChannel.Location = new System.Drawing.Point(13, 0);
      lblRecordingChannel.Name = "lblRecordingChannel";
      lblRecordingChannel.Padding = new Padding(0, 10, 0, 0);
      lblRecordingChannel.Size = new System.Drawing.Size(105, 23);
      lblRecordingChannel.TabIndex = 0;
      lblRecordingChannel.Text = "Recording channels:";
      // 
      // tlpMain
      // 
      tlpMain.AutoSize = true;
      tlpMain.ColumnCount = 2;
      tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      tlpMain.ColumnStyles.Add(new ColumnStyle());
      tlpMain.Controls.Add(lblRecordingChannel, 0, 0);
      tlpMain.Controls.Add(cmbTeleMode, 1, 4);
      tlpMain.Controls.Add(pnlInfo, 1, 2);
      tlpMain.Controls.Add(lblTeleMode, 1, 3);
      tlpMain.Controls.Add(lbxRecordingChannels, 0, 1);
      tlpMain.Controls.Add(cmbGroup, 1, 1);
      tlpMain.Controls.Add(lblGroup, 1, 0);
      tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
      tlpMain.GrowStyle = TableLayoutPanelGrowStyle.FixedSize;
      tlpMain.Location = new System.Drawing.Point(0, 59);
      tlpMain.Name = "tlpMain";
      tlpMain.Padding = new Padding(10, 0, 10, 0);
      tlpMain.RowCount = 5;
      tlpMain.RowStyles.Add(new RowStyle());
      tlpMain.RowStyles.Add(new RowStyle());
      tlpMain.RowStyles.Add(new RowStyle());
      tlpMain.RowStyles.Add(new RowStyle());
      tlpMain.RowStyles.Add(new RowStyle());
      tlpMain.Size = new System.Drawing.Size(439, 258);
      tlpMain.TabIndex = 260;
      // 
      // cmbTeleMode
      // 
      cmbTeleMode.DropDownStyle = ComboBoxStyle.DropDownList;
      cmbTeleMode.Location = new System.Drawing.Point(226, 153);
      cmbTeleMode.Margin = new Padding(13, 3, 3, 3);
      cmbTeleMode.Name = "cmbTeleMode";
      cmbTeleMode.Size = new System.Drawing.Size(121, 21);
      cmbTeleMode.TabIndex = 5;
      // 
      // pnlInfo
      // 
      pnlInfo.BackColor = System.Drawing.SystemColors.Info;
      pnlInfo.BorderColor = System.Drawing.SystemColors.ControlDark;
      pnlInfo.Dock = System.Windows.Forms.DockStyle.Top;
      pnlInfo.ForeColor = System.Drawing.SystemColors.InfoText;
      pnlInfo.Location = new System.Drawing.Point(226, 53);
      pnlInfo.Margin = new Padding(13, 3, 3, 3);
      pnlInfo.Name = "pnlInfo";
      pnlInfo.Padding = new Padding(1);
      pnlInfo.ShowInfoIcon = true;
      pnlInfo.Size = new System.Drawing.Size(200, 71);
      pnlInfo.TabIndex = 259;
      pnlInfo.Text = "Rate, true rate and condition of ECU channels are group properties, please edit in group view.";
      pnlInfo.Visible = false;
      // 
      // lblTeleMode
      // 
      lblTeleMode.AutoSize = true;
      lblTeleMode.ForeColor = System.Drawing.SystemColors.ControlText;
      lblTeleMode.Location = new System.Drawing.Point(216, 127);
      lblTeleMode.Name = "lblTeleMode";
      lblTeleMode.Padding = new Padding(10, 10, 0, 0);
      lblTeleMode.Size = new System.Drawing.Size(10, 23);
      lblTeleMode.TabIndex = 4;
      // 
      // lbxRecordingChannels
      // 
      lbxRecordingChannels.Dock = System.Windows.Forms.DockStyle.Fill;
      lbxRecordingChannels.Location = new System.Drawing.Point(13, 26);
      lbxRecordingChannels.Name = "lbxRecordingChannels";
      tlpMain.SetRowSpan(lbxRecordingChannels, 4);
      lbxRecordingChannels.SelectionMode = SelectionMode.None;
      lbxRecordingChannels.Size = new System.Drawing.Size(197, 229);
      lbxRecordingChannels.TabIndex = 1;
      lbxRecordingChannels.UseTabStops = false;
      // 
      // cmbGroup
      // 
      cmbGroup.DropDownStyle = ComboBoxStyle.DropDownList;
      cmbGroup.Location = new System.Drawing.Point(226, 26);
      cmbGroup.Margin = new Padding(13, 3, 3, 3);
      cmbGroup.Name = "cmbGroup";
      cmbGroup.Size = new System.Drawing.Size(200, 21);
      cmbGroup.Sorted = true;
      cmbGroup.TabIndex = 3;
      cmbGroup.Visible = false;
      // 
      // lblGroup
      // 
      lblGroup.AutoSize = true;
      lblGroup.ForeColor = System.Drawing.SystemColors.ControlText;
      lblGroup.Location = new System.Drawing.Point(216, 0);
      lblGroup.Name = "lblGroup";
      lblGroup.Padding = new Padding(10, 10, 0, 0);
      lblGroup.Size = new System.Drawing.Size(49, 23);
      lblGroup.TabIndex = 2;
      lblGroup.Text = "&Group:";
      lblGroup.Visible = false;
      // 
      // LoggingChannelC40MultiDlg
      // 
      AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      ClientSize = new System.Drawing.Size(439, 370);
      Controls.Add(tlpMain);
      MinimumSize = new System.Drawing.Size(455, 409);
      Name = "LoggingChannelC40MultiDlg";
      Text = "Edit Recording Channels";
      ButtonClicked += LoggingChannelC40MultiDlg_ButtonClicked;
      tlpMain.ResumeLayout(false);
      tlpMain.PerformLayout();
      Controls.SetChildIndex(pnlTop, 0);
      Controls.SetChildIndex(pnlBottom, 0);
      Controls.SetChildIndex(tlpMain, 0);
      ResumeLayout(false);
      PerformLayout();
    }
  }
}
