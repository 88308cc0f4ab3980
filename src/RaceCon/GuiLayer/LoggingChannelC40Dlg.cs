/*
 * Creates or edits one recording channel in an ECU logging group. The user picks a source channel,
 * a telemetry mode and, when editing in flat view, a target group. The constructor fills the combo
 * boxes from the platform logger and the container, then calls resetControls to load either the
 * edited channel's values or empty defaults. Reset calls resetControls again. Choosing a channel
 * presets the telemetry mode from the telemetry channel linked to it. Pressing OK with no channel
 * selected keeps the dialog open, and callers read RefChannel, TeleMode and Group afterwards.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using GardeVik;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;

namespace RaceCon.GuiLayer
{
  internal sealed class LoggingChannelC40Dlg : DialogForm
  {
    #region Fields
    /// <summary>
    /// Channel being edited; it is null when the dialog creates a new one, and resetControls then
    /// selects empty defaults.
    /// </summary>
    private readonly LoggingChannelC40 mLoggingChannel;
    private readonly LoggingContainer mLoggingContainer;
    #endregion

    #region Constructor
    internal LoggingChannelC40Dlg(bool flatView, LoggingGroupC60ECU loggingGroup, LoggingChannelC40 loggingChannel = null)
    {
      mLoggingChannel = loggingChannel;
      // The container is reached through the group's parents and is used later to find the
      // platform logger, the selectable groups and the linked telemetry channels.
      mLoggingContainer = loggingGroup.getParent<LoggingContainer>();

      InitializeComponent();
      Buttons |= ButtonsType.Reset;
      SetButtonLeftAligned(ButtonsType.Reset);

      LoggingChannelBaseDlg.InitTeleModes(cmbTeleMode, false);
      TelemetryFM40 telemetry = mLoggingContainer.getParent<PlatformLogger>().GetTelemetry(false);
      lblTeleMode.Text   = telemetry?.Name;
      // The telemetry mode row is shown only when a telemetry sends this logger's data.
      // When it is hidden, TeleMode still returns what SelectTeleMode last put in the combo.
      lblTeleMode.Visible = cmbTeleMode.Visible = telemetry != null;

      // Description text of the mode to preselect: None for a new channel, or the channel's own
      // mode when editing.
      object compareTeleMode = null;
      if (loggingChannel == null)
      {
        // New
        Text          = HeaderText = App.Properties.Resources.strNewRecChn;
        DescriptionText = App.Properties.Resources.strNewRecChnDC40;
        compareTeleMode = EnumDesc.GetDescription(TeleModes.None);
      }
      else
      {
        // Edit
        Text = HeaderText = App.Properties.Resources.strEditRecChn;
        DescriptionText   = flatView ? App.Properties.Resources.strEditRecChnDC40FV : App.Properties.Resources.strEditRecChnDC40;
        // The group selector and the info panel appear only when editing in flat view; for a new
        // channel they stay hidden as set in the designer.
        lblGroup.Visible = cmbGroup.Visible = pnlInfo.Visible = flatView;

        compareTeleMode = EnumDesc.GetDescription(loggingChannel.TeleMode);
      }

      LoggingChannelBaseDlg.SelectTeleMode(cmbTeleMode, compareTeleMode);
      // The channel list is built from the platform logger for this group and the edited channel,
      // which is null for a new one.
      cmbChannel.fillItemList(new System.Collections.Generic.List<object>(
        mLoggingContainer.getParent<PlatformLogger>().getAvailableRecordableChannels(false, loggingGroup, loggingChannel, false, true)));

      // Only unprotected ECU groups directly inside the container are offered as target groups.
      System.Collections.Generic.IEnumerable<LoggingGroupC60ECU> availableGroups = mLoggingContainer.getDirectBoxElementList<LoggingGroupC60ECU>().Where(x => !x.IsProtected());
      cmbGroup.Items.AddRange(availableGroups.ToArray());

      // This must run after the combos are filled, because it selects items that are already in
      // their lists.
      resetControls();
      cmbChannel.Focus();
    }

    #endregion

    public Channel RefChannel
    {
      get { return cmbChannel.SelectedItem as Channel; }
    }

    public TeleModes TeleMode
    {
      get { return (TeleModes)LoggingChannelBaseDlg.GetTeleMode(cmbTeleMode); }
    }

    public LoggingGroupC60ECU Group
    {
      get { return cmbGroup.SelectedItem as LoggingGroupC60ECU; }
    }

    #region Events

    private void cmbChannel_ValueChanged(object sender, EventArgs e)
    {
      // Clears the error that validateInput set once the user changes the channel.
      msrErrorProvider.SetError(cmbChannel, string.Empty);

      // When no linked telemetry channel is returned, the mode falls back to None.
      TelemetryChannel compareTelemetryChannel = mLoggingContainer.getLinkedElement<TelemetryChannel>(RefChannel);
      string compareTeleMode = EnumDesc.GetDescription(compareTelemetryChannel?.TelemetryMode ?? TeleModes.None);
      LoggingChannelBaseDlg.SelectTeleMode(cmbTeleMode, compareTeleMode);
    }

    private void LoggingChannelC40Dlg_ButtonClicked(object sender, EventArgs e)
    {
      var buttonType = (ButtonsType)(sender as Button).Tag;

      if (buttonType == ButtonsType.OK)
      {
        // Validate before this dialog will be closed (DialogResult = OK)!
        if (!validateInput())
        {
          // Setting DialogResult back to None keeps the form open so the missing channel can be
          // chosen.
          DialogResult = DialogResult.None;
        }
      }
      else if (buttonType == ButtonsType.Reset)
      {
        msrErrorProvider.Clear();
        resetControls();
      }
    }

    #endregion

    private void resetControls()
    {
      // The channel is selected before the telemetry mode. If that selection raises ValueChanged,
      // its preset is then replaced by the stored mode.
      if (mLoggingChannel != null)
      {
        cmbChannel.SelectedItem = mLoggingChannel.getLinkedChannel();
        LoggingChannelBaseDlg.SelectTeleMode(cmbTeleMode, EnumDesc.GetDescription(mLoggingChannel.TeleMode));
        // The cast yields null when the parent is not an ECU group, which leaves no group
        // selected.
        cmbGroup.SelectedItem = mLoggingChannel.Parent as LoggingGroupC60ECU;
      }
      else
      {
        cmbChannel.SelectedItem = null;
        LoggingChannelBaseDlg.SelectTeleMode(cmbTeleMode, EnumDesc.GetDescription(TeleModes.None));
        cmbGroup.SelectedItem = null;
      }
    }

    private bool validateInput()
    {
      msrErrorProvider.Clear();

      // Only the channel is checked; the group and the telemetry mode are not validated.
      if (RefChannel == null)
      {
        msrErrorProvider.SetError(cmbChannel, App.Properties.Resources.strChannelError);
        return false;
      }

      return true;
    }

    #region Designer Code

    private System.ComponentModel.IContainer components;
    private ComboBox cmbTeleMode;
    private MSRErrorProvider msrErrorProvider;
    private ComboBoxEdit cmbChannel;
    private ComboBox cmbGroup;
    private Label lblGroup;
    private MSRInfoPanel pnlInfo;
    private Label lblTeleMode;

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

    private void InitializeComponent()
    {
      components = new System.ComponentModel.Container();
      lblGroup   = new Label();
      pnlInfo    = new MSRInfoPanel();
      cmbChannel = new ComboBoxEdit();
      cmbGroup   = new ComboBox();
      cmbTeleMode = new ComboBox();
      lblTeleMode = new Label();
      msrErrorProvider = new MSRErrorProvider(components);
      Label lblChannel = new Label();
      TableLayoutPanel tlpMain = new TableLayoutPanel();
      tlpMain.SuspendLayout();
      SuspendLayout();

      // pnlBottom
      // 
      pnlBottom.Location = new System.Drawing.Point(0, 272);
      // 
      // lblChannel
      // 
      lblChannel.AutoSize = true;
      lblChannel.ForeColor = System.Drawing.SystemColors.ControlText;
      lblChannel.Location = new System.Drawing.Point(13, 0);
      lblChannel.Name = "lblChannel";
      lblChannel.Padding = new Padding(0, 10, 0, 0);
      lblChannel.Size = new System.Drawing.Size(49, 23);
      lblChannel.TabIndex = 0;
      lblChannel.Text = "&Channel:";
      // 
      // tlpMain
      // 
      tlpMain.AutoSize = true;
      tlpMain.ColumnCount = 2;
      tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 200F));
      tlpMain.Controls.Add(lblGroup, 1, 0);
      tlpMain.Controls.Add(pnlInfo, 0, 2);
      tlpMain.Controls.Add(lblChannel, 0, 0);
      tlpMain.Controls.Add(cmbChannel, 0, 1);
      tlpMain.Controls.Add(cmbGroup, 1, 1);
      tlpMain.Controls.Add(cmbTeleMode, 0, 4);
      tlpMain.Controls.Add(lblTeleMode, 0, 3);
      tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
      tlpMain.Location = new System.Drawing.Point(0, 59);
      tlpMain.Name = "tlpMain";
      tlpMain.Padding = new Padding(10, 0, 10, 0);
      tlpMain.RowCount = 5;
      tlpMain.RowStyles.Add(new RowStyle());
      tlpMain.RowStyles.Add(new RowStyle());
      tlpMain.RowStyles.Add(new RowStyle());
      tlpMain.RowStyles.Add(new RowStyle());
      tlpMain.RowStyles.Add(new RowStyle());
      tlpMain.Size = new System.Drawing.Size(507, 213);
      tlpMain.TabIndex = 259;
      // 
      // lblGroup
      // 
      lblGroup.AutoSize = true;
      lblGroup.ForeColor = System.Drawing.SystemColors.ControlText;
      lblGroup.Location = new System.Drawing.Point(300, 0);
      lblGroup.Name = "lblGroup";
      lblGroup.Padding = new Padding(10, 10, 0, 0);
      lblGroup.Size = new System.Drawing.Size(49, 23);
      lblGroup.TabIndex = 4;
      lblGroup.Text = "&Group:";
      lblGroup.Visible = false;
      // 
      // pnlInfo
      // 
      pnlInfo.BackColor = System.Drawing.SystemColors.Info;
      pnlInfo.BorderColor = System.Drawing.SystemColors.ControlDark;
      tlpMain.SetColumnSpan(pnlInfo, 2);
      pnlInfo.Dock = System.Windows.Forms.DockStyle.Top;
      pnlInfo.ForeColor = System.Drawing.SystemColors.InfoText;
      pnlInfo.Location = new System.Drawing.Point(13, 63);
      pnlInfo.Margin = new Padding(3, 13, 3, 3);
      pnlInfo.Name = "pnlInfo";
      pnlInfo.Padding = new Padding(1);
      pnlInfo.ShowInfoIcon = true;
      pnlInfo.Size = new System.Drawing.Size(481, 83);
      pnlInfo.TabIndex = 258;
      pnlInfo.Text = "Rate, true rate and condition of ECU channels are group properties, please edit in group view.";
      pnlInfo.Visible = false;
      // 
      // cmbChannel
      // 
      cmbChannel.BackColor = System.Drawing.SystemColors.Window;
      cmbChannel.Dock = System.Windows.Forms.DockStyle.Top;
      cmbChannel.Location = new System.Drawing.Point(13, 26);
      cmbChannel.MnemonicControl = lblChannel;
      cmbChannel.Name = "cmbChannel";
      cmbChannel.Size = new System.Drawing.Size(281, 21);
      cmbChannel.TabIndex = 1;
      cmbChannel.ValueChanged += new EventHandler(cmbChannel_ValueChanged);
      // 
      // cmbGroup
      // 
      cmbGroup.Dock = System.Windows.Forms.DockStyle.Top;
      cmbGroup.DropDownStyle = ComboBoxStyle.DropDownList;
      cmbGroup.Location = new System.Drawing.Point(310, 26);
      cmbGroup.Margin = new Padding(13, 3, 3, 3);
      cmbGroup.Name = "cmbGroup";
      cmbGroup.Size = new System.Drawing.Size(184, 21);
      cmbGroup.Sorted = true;
      cmbGroup.TabIndex = 5;
      cmbGroup.Visible = false;
      // 
      // cmbTeleMode
      // 
      cmbTeleMode.Dock = System.Windows.Forms.DockStyle.Top;
      cmbTeleMode.DropDownStyle = ComboBoxStyle.DropDownList;
      cmbTeleMode.Location = new System.Drawing.Point(13, 175);
      cmbTeleMode.Name = "cmbTeleMode";
      cmbTeleMode.Size = new System.Drawing.Size(281, 21);
      cmbTeleMode.TabIndex = 3;
      // 
      // lblTeleMode
      // 
      lblTeleMode.AutoSize = true;
      tlpMain.SetColumnSpan(lblTeleMode, 2);
      lblTeleMode.ForeColor = System.Drawing.SystemColors.ControlText;
      lblTeleMode.Location = new System.Drawing.Point(13, 149);
      lblTeleMode.Name = "lblTeleMode";
      lblTeleMode.Padding = new Padding(0, 10, 0, 0);
      lblTeleMode.Size = new System.Drawing.Size(0, 23);
      lblTeleMode.TabIndex = 2;
      // 
      // LoggingChannelC40Dlg
      // 
      AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      ClientSize = new System.Drawing.Size(507, 325);
      Controls.Add(tlpMain);
      MinimumSize = new System.Drawing.Size(523, 364);
      Name = "LoggingChannelC40Dlg";
      Text = "Edit Recording Channel";
      ButtonClicked += LoggingChannelC40Dlg_ButtonClicked;
      tlpMain.ResumeLayout(false);
      tlpMain.PerformLayout();
      Controls.SetChildIndex(pnlTop, 0);
      Controls.SetChildIndex(pnlBottom, 0);
      Controls.SetChildIndex(tlpMain, 0);
      ResumeLayout(false);
      PerformLayout();
    }
    #endregion
  }
}
