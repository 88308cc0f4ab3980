/*
 * Dialog for creating or editing one telemetry channel of an FM40 logging group: the user picks a
 * reference channel, a telemetry mode and, in some views, a target group. The constructor fills
 * the channel list from the parent logger's available telemetry channels, leaving out channels
 * that other telemetry channels already link, and then calls resetControls to load the edited
 * channel's values. OK runs validateInput and keeps the dialog open on failure, while Apply
 * reloads the original values. Callers read the result through the RefChannel, TeleMode and Group
 * properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using App.Properties;
using GardeVik;
using RaceCon.GuiLayer;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;

namespace RaceCon.GuiLayer
{
    sealed class FM40ChannelDlg : DialogForm
    {
        #region Fields
        //***************************************************************
        private readonly TelemetryChannel mTelemetryChannel;
        /// <summary>
        /// Group the channel belongs to or will be added to; it decides which existing links are
        /// excluded from the channel list.
        /// </summary>
        private readonly LoggingGroup mLoggingGroup;

        private IContainer components;
        private Label lblChannel;
        private ComboBox cmbTeleMode;
        private Label lblTeleMode;
        /// <summary>
        /// Shows the "no channel selected" error next to cmbChannel; it is owned by components and
        /// disposed with it.
        /// </summary>
        private MSRErrorProvider msrErrorProvider;
        /// <summary>
        /// Reference-channel picker with an edit button that opens the selected element for
        /// editing.
        /// </summary>
        private ComboBoxEdit cmbChannel;
        private ToolTip toolTip;
        /// <summary>
        /// Target group choices, filled only with unprotected telemetry groups and shown only in
        /// flat view for a non-special channel.
        /// </summary>
        private ComboBox cmbGroup;
        private Label lblGroup;
        #endregion

        #region Construction
        //***************************************************************
        public FM40ChannelDlg(TelemetryChannel telemetryChannel, LoggingGroup loggingGroup, bool flatView)
        {
            mTelemetryChannel = telemetryChannel;
            mLoggingGroup = loggingGroup;

            InitializeComponent();

            Buttons = ButtonsType.OK | ButtonsType.Cancel | ButtonsType.Apply;
            SetButtonLeftAligned(ButtonsType.Apply);

            // The dialog's caption, header and description depend only on whether a channel was
            // passed in.
            if (telemetryChannel == null)
            {
                Text = HeaderText = Resources.strNewTeleChn;
                DescriptionText = Resources.strNewTeleChnD;
            }
            else
            {
                Text = HeaderText = Resources.strEditTeleChn;
                DescriptionText = Resources.strEditTeleChnD;
            }

            // Start from every telemetry channel the FM40's logger offers, then remove the ones
            // that are already in use.
            IEnumerable<object> channels = loggingGroup.getParent<TelemetryFM40>().Logger.getAvailableTeleChannels(false).Cast<object>();


            // Protected groups only exclude channels linked by other special channels directly in
            // this group, while normal groups exclude channels linked by any non-special channel
            // under the parent. The edited channel is always skipped, so its own link stays
            // selectable.
            if (loggingGroup is ProtectedLoggingGroup)
                channels = channels.Except(
                    // Always protect when editing special channel
                    mLoggingGroup.getDirectBoxElementList<TelemetryChannel>()
                    .Where(x => !(x == mTelemetryChannel) && x.IsSpecialChannel)
                    .Select(x => x.LinkedChannel));
            else
                channels = channels.Except(
                    // Check the entire test because we may drag onto another group
                    mLoggingGroup.Parent.getBoxElementList<TelemetryChannel>()
                   .Where(x => !(x == mTelemetryChannel) && !x.IsSpecialChannel).
                    Select(x => x.LinkedChannel));


            cmbChannel.fillItemList(channels.ToList());

            LoggingChannelBaseDlg.InitTeleModes(cmbTeleMode, true);

            toolTip.SetToolTip(cmbChannel.getToolTipControl(), Resources.strTeleRefChn);
            toolTip.SetToolTip(cmbTeleMode, Resources.strTeleSelMode);

            // Protected groups are left out, so a channel can only be moved into an unprotected
            // telemetry group.
            var offGroups = loggingGroup.Parent.getDirectBoxElementList<LoggingGroupTelemetry>()
                .Where(x => !x.IsProtected(false));

            cmbGroup.Items.AddRange(offGroups.ToArray());
            // For a new channel telemetryChannel?.IsSpecialChannel is null and null == false is
            // false, so the group picker stays hidden; it is shown only when flatView is true and
            // an existing non-special channel is edited.
            lblGroup.Visible = cmbGroup.Visible = flatView && telemetryChannel?.IsSpecialChannel == false;

            cmbChannel.EditButton_Clicked += cmbTelemetryChannel_EditButton_Clicked;

            // Select the required data in the controls
            resetControls();

            // Focus on cmbChannels at dialog load
            cmbChannel.Focus();
        }
        #endregion

        #region Public Properties
        //***************************************************************
        public Channel RefChannel => cmbChannel.SelectedItem as Channel;
        /// <summary>
        /// The index from GetTeleMode is cast straight to TeleModes, so the combo's item order must
        /// match the enum.
        /// </summary>
        public TeleModes TeleMode => (TeleModes)LoggingChannelBaseDlg.GetTeleMode(cmbTeleMode);
        public LoggingGroup Group => cmbGroup.SelectedItem as LoggingGroup;
        #endregion

        #region Private EventHandlers
        //***************************************************************
        private void cmbChannel_ValueChanged(object sender, EventArgs e)
        {
            msrErrorProvider.SetError(cmbChannel, string.Empty);
        }

        //***************************************************************
        private void TelemetryChannelDlg_ButtonClicked(object sender, EventArgs e)
        {
            // The button's Tag holds its ButtonsType; Cancel falls through with no action.
            switch ((ButtonsType)(sender as Button).Tag)
            {
                case ButtonsType.OK:
                    // Setting DialogResult to None cancels the close, so the user can correct the
                    // input while the error stays visible.
                    if (!validateInput())
                        DialogResult = DialogResult.None;
                    break;

                // Apply throws away the user's edits and reloads the channel's stored values.
                case ButtonsType.Apply:
                    // Remove any errors
                    msrErrorProvider.Clear();
                    // Restore the values (resetting the dialog)
                    resetControls();
                    break;
            }
        }

        //***************************************************************
        private void cmbTelemetryChannel_EditButton_Clicked(object sender, EventArgs e)
        {
            // The control is refreshed only when the element reports that editing succeeded, so
            // that renamed or changed items are redrawn.
            if (((sender as ComboBoxEdit)?.SelectedItem as BoxElement)?.RequestEditing(sender) == true)
            {
                (sender as Control)?.Refresh();
            }
        }
        #endregion

        #region private methods
        //***************************************************************
        /// <summary>
        /// Select required data in the controls
        /// </summary>
        private void resetControls()
        {
            // An existing channel selects its parent group, linked channel and current mode, while
            // a new channel selects no channel and defaults to Slow. cmbGroup is not cleared in
            // the new-channel case.
            TelemetryChannel tChn = mTelemetryChannel;
            object selectedText = null;
            if (tChn != null)
            {
                cmbGroup.SelectedItem = tChn.Parent as LoggingGroup;
                cmbChannel.SelectedItem = tChn.getLinkedChannel();

                selectedText = tChn.TelemetryMode.GetDescription();
            }
            else
            {
                cmbChannel.SelectedItem = null;
                selectedText = TeleModes.Slow.GetDescription();
            }

            // The mode is chosen by its description text, which is the form in which InitTeleModes
            // lists the modes.
            LoggingChannelBaseDlg.SelectTeleMode(cmbTeleMode, selectedText);
        }

        //***************************************************************
        private bool validateInput()
        {
            // Remove previous error
            msrErrorProvider.Clear();

            Channel refCh = RefChannel;

            // A reference channel is the only required input; the mode and group are not checked.
            if (refCh == null)
            {
                msrErrorProvider.SetError(cmbChannel, Resources.strChannelError);
                return false;
            }

            // Valid Input
            return true;
        }
        #endregion

        #region Designer
        //***************************************************************
        protected override void Dispose(bool disposing)
        {
            // The components container owns the error provider and the tooltip, so disposing it
            // releases both.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        //***************************************************************
        private void InitializeComponent()
        {
            components = new Container();
            lblChannel = new Label();
            cmbTeleMode = new ComboBox();
            lblTeleMode = new Label();
            msrErrorProvider = new MSRErrorProvider(components);
            cmbChannel = new ComboBoxEdit();
            toolTip = new ToolTip(components);
            cmbGroup = new ComboBox();
            lblGroup = new Label();
            SuspendLayout();
            // 
            // pnlBottom
            // 
            pnlBottom.Location = new Point(0, 346);
            // 
            // lblChannel
            // 
            lblChannel.AutoSize = true;
            lblChannel.ForeColor = SystemColors.ControlText;
            lblChannel.Location = new Point(12, 70);
            lblChannel.Name = "lblChannel";
            lblChannel.Size = new Size(49, 13);
            lblChannel.TabIndex = 0;
            lblChannel.Text = "&Channel:";
            // 
            // cmbTeleMode
            // 
            cmbTeleMode.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbTeleMode.Location = new Point(15, 158);
            cmbTeleMode.Name = "cmbTeleMode";
            cmbTeleMode.Size = new Size(121, 21);
            cmbTeleMode.TabIndex = 5;
            // 
            // lblTeleMode
            // 
            lblTeleMode.AutoSize = true;
            lblTeleMode.ForeColor = SystemColors.ControlText;
            lblTeleMode.Location = new Point(12, 142);
            lblTeleMode.Name = "lblTeleMode";
            lblTeleMode.Size = new Size(85, 13);
            lblTeleMode.TabIndex = 4;
            lblTeleMode.Text = "&Telemetry mode:";
            // 
            // cmbChannel
            // 
            cmbChannel.BackColor = SystemColors.Window;
            cmbChannel.Location = new Point(15, 86);
            cmbChannel.MnemonicControl = lblChannel;
            cmbChannel.Name = "cmbChannel";
            cmbChannel.Size = new Size(243, 21);
            cmbChannel.TabIndex = 1;
            cmbChannel.ValueChanged += cmbChannel_ValueChanged;
            // 
            // cmbGroup
            // 
            cmbGroup.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbGroup.Location = new Point(279, 86);
            cmbGroup.Name = "cmbGroup";
            cmbGroup.Size = new Size(243, 21);
            cmbGroup.Sorted = true;
            cmbGroup.TabIndex = 3;
            cmbGroup.Visible = false;
            // 
            // lblGroup
            // 
            lblGroup.AutoSize = true;
            lblGroup.ForeColor = SystemColors.ControlText;
            lblGroup.Location = new Point(276, 70);
            lblGroup.Name = "lblGroup";
            lblGroup.Size = new Size(39, 13);
            lblGroup.TabIndex = 2;
            lblGroup.Text = "&Group:";
            lblGroup.Visible = false;
            // 
            // FM40ChannelDlg
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(532, 399);
            Controls.Add(cmbGroup);
            Controls.Add(lblGroup);
            Controls.Add(cmbChannel);
            Controls.Add(cmbTeleMode);
            Controls.Add(lblTeleMode);
            Controls.Add(lblChannel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimumSize = new Size(538, 427);
            Name = "FM40ChannelDlg";
            Text = "Edit Telemetry Channel";
            ButtonClicked += TelemetryChannelDlg_ButtonClicked;
            Controls.SetChildIndex(pnlTop, 0);
            Controls.SetChildIndex(pnlBottom, 0);
            Controls.SetChildIndex(lblChannel, 0);
            Controls.SetChildIndex(lblTeleMode, 0);
            Controls.SetChildIndex(cmbTeleMode, 0);
            Controls.SetChildIndex(cmbChannel, 0);
            Controls.SetChildIndex(lblGroup, 0);
            Controls.SetChildIndex(cmbGroup, 0);
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
