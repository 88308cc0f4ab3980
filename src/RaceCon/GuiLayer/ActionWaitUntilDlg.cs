using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GardeVik;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using DeviceConfiguration = RaceCon.A2L.DeviceConfiguration;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// This class implements a dialog for the Wait Until action.
    /// </summary>
    internal partial class ActionWaitUntilDlg : ActionDialog
    {
        /// <summary>
        /// Static function to create a dialog and show it.
        /// </summary>
        /// <param name="parentMacro">The parent macro.</param>
        /// <param name="action">The action to be edited.</param>
        /// <param name="parentDevice">The parent device.</param>
        /// <returns>Dialog result.</returns>
        internal static DialogResult CreateAndShow(Macro parentMacro, MacroActionRepresentationWaitUntil action, Device parentDevice)
        {
            using (ActionWaitUntilDlg dlg = new ActionWaitUntilDlg(parentMacro, action, parentDevice))
            {
                DialogResult result = dlg.ShowDialog(TaskDialog.MainFormHandle);
                if (result == DialogResult.OK)
                {
                    // The action is changed only on OK; a cancelled dialog leaves it untouched.
                    action.InputChannel = dlg.InputChannel;
                    action.DesiredMeasRate = dlg.DesiredMeasruementRate;
                    // The operator is stored as the selected index, so the combo items must stay
                    // in the same order as the Operator enum values that fill them.
                    action.ConditionOperator = (ActionWaitUntil.Condition.Operator)dlg.cmbOperator.SelectedIndex;
                    action.ConditionValue = dlg.ConditionValue;
                    action.ConditionChannel = dlg.ConditionChannel;
                    action.Timeout = dlg.Timeout;
                }

                return result;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionWaitUntilDlg"/> class.
        /// </summary>
        /// <param name="parentMacro">The parent macro.</param>
        /// <param name="action">The action to be edited.</param>
        /// <param name="parentDevice">The parent device.</param>
        internal ActionWaitUntilDlg(Macro parentMacro, MacroActionRepresentationWaitUntil action, Device parentDevice)
            : base(parentMacro, action)
        {
            this.InitializeComponent();
            // The designer sets a decimal maximum far above int.MaxValue; capping it here keeps
            // the (int) cast in Timeout from overflowing.
            this.nudTimeout.Maximum = int.MaxValue;

            // initialize controls
            this.rbConstantValue.Checked = !Equals(action.ConditionValue, double.NaN);
            // Exactly one of the two radio buttons is checked from here on, so
            // TbValueCheckedChanged shows and enables exactly one of the constant text box and the
            // compare channel combo.
            this.rbMeasuredValue.Checked = !this.rbConstantValue.Checked;

            this.cmbOperator.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(ActionWaitUntil.Condition.Operator)));
            // Items are added in enum declaration order, so this index matches only while the
            // Operator values run 0, 1, 2, ... without gaps.
            this.cmbOperator.SelectedIndex = (int)action.ConditionOperator;

            // Both channel combos get the same list of the device's channels.
            List<object> channels = new List<object>(parentDevice.getBoxElementList<Channel>().ToArray());
            this.cmbInputChannel.fillItemList(channels);
            this.cmbCompareChannel.fillItemList(channels);

            // update available measurement rates of the input channel
            this.UpdateDesiredMeasurementRate(action.InputChannel, action.DesiredMeasRate);

            // The rate list is filled before the channel is selected, so when selecting it raises
            // ValueChanged, the refill there finds the prepared rate already selected and keeps
            // it.
            this.cmbInputChannel.SelectedItem = action.InputChannel;
            this.cmbCompareChannel.SelectedItem = action.ConditionChannel;
            // Timeout is set after the maximum was lowered, so values above int.MaxValue would
            // throw here.
            this.nudTimeout.Value = action.Timeout;

            if (this.rbConstantValue.Checked)
            {
                this.tbConstantValue.Enabled = true;
                this.tbConstantValue.Visible = true;
                this.tbConstantValue.setValue(action.ConditionValue, 3);
            }
            else
            {
                this.cmbCompareChannel.Enabled = true;
                this.cmbCompareChannel.Visible = true;
                this.cmbCompareChannel.SelectedItem = action.ConditionChannel;
            }

            this.UpdateOkButton();
        }

        /// <summary>
        /// Gets the input channel.
        /// </summary>
        public Channel InputChannel => this.cmbInputChannel.SelectedItem as Channel;

        /// <summary>
        /// Gets the desired measurement rate.
        /// </summary>
        public string DesiredMeasruementRate => this.cmbDesiredMeasRate.SelectedItem?.ToString() ?? string.Empty;

        /// <summary>
        /// Gets the condition value.
        /// </summary>
        public double ConditionValue 
        {
            // NaN marks "compare against a channel": it is returned when the measured value option
            // is selected or the text does not parse, and the constructor reads a NaN
            // ConditionValue back as the measured value option.
            get => this.rbConstantValue.Checked && this.tbConstantValue.getValue(out double temp) ? temp : double.NaN;
        }

        /// <summary>
        /// Gets the condition channel.
        /// </summary>
        public Channel ConditionChannel => this.rbConstantValue.Checked ? null : this.cmbCompareChannel.SelectedItem as Channel;

        /// <summary>
        /// Gets the timeout.
        /// </summary>
        public int Timeout => (int)this.nudTimeout.Value;

        #region Private

        /// <summary>
        /// Handles the ValueChanged event of the CmbInputChannel control.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Parameter describing the event.</param>
        private void cmbInputChannel_ValueChanged(object sender, EventArgs e)
        {
            this.UpdateDesiredMeasurementRate(this.cmbInputChannel.SelectedItem as Channel);
            this.UpdateOkButton();
        }

        /// <summary>
        /// Updates the desired measurement rate.
        /// </summary>
        /// <param name="channel">Channel.</param>
        /// <param name="preferedValue">Value which should be used if posible.</param>
        private void UpdateDesiredMeasurementRate(Channel channel, string preferedValue = null)
        {
            // cache selected item
            object item = preferedValue ?? this.cmbDesiredMeasRate.SelectedItem;
            
            // The previous selection is read before this clear, because clearing the list also
            // drops SelectedItem.
            this.cmbDesiredMeasRate.Items.Clear();

            if (channel != null)
            {
                // fill available measurement rates in dropdown
                DeviceConfiguration config = channel.GetDeviceConfiguration();
                if (config != null)
                {
                    this.cmbDesiredMeasRate.Items.AddRange(config.GetMeasurementRates().ToArray());
                }

                if (this.cmbDesiredMeasRate.Items.Count > 0)
                {
                    // Keeps the preferred or previous rate only if the new channel offers it;
                    // otherwise it falls back to the channel's own rate string. For example, a
                    // previous "10 Hz" survives only if "10 Hz" is in the new list.
                    this.cmbDesiredMeasRate.SelectedItem =
                        item != null && this.cmbDesiredMeasRate.Items.Contains(item)
                            ? item
                            : channel.DesiredMeasurementRateStr;
                }
            }

            // With no channel, no configuration or no rates, the combo is left empty and disabled,
            // and DesiredMeasruementRate then yields an empty string.
            this.cmbDesiredMeasRate.Enabled = this.cmbDesiredMeasRate.Items.Count > 0;
        }

        /// <summary>
        /// Handles the ValueChanged event of the CmbCompareChannel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void CmbCompareChannelValueChanged(object sender, EventArgs e)
        {
            this.UpdateOkButton();
        }

        /// <summary>
        /// Handles the EditButton_Clicked event of the CmbInputChannel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void CmbInputChannelEditButtonClicked(object sender, EventArgs e)
        {
            ComboBoxEdit combo = sender as ComboBoxEdit;
            // The same handler serves both channel combos; after a successful edit both are
            // refreshed, since they share one channel list and may show the same channel.
            if (combo?.SelectedItem is BoxElement be && be.RequestEditing(sender))
            {
                combo.Refresh();
                this.cmbCompareChannel.Refresh();
                this.cmbInputChannel.Refresh();
            }
        }

        /// <summary>
        /// Update OK button depending on input.
        /// </summary>
        private void UpdateOkButton()
        {
            Button btn = this.getButton(GardeVik.DialogForm.ButtonsType.OK);

            // OK needs an input channel plus the selected comparison target: constant text that
            // parses as a number, or a compare channel.
            btn.Enabled = this.cmbInputChannel.SelectedItem != null &&
                            (this.rbConstantValue.Checked && this.tbConstantValue.getValue(out double _)
                            || !this.rbConstantValue.Checked && this.cmbCompareChannel.SelectedItem != null);
        }

        /// <summary>
        /// Handles the CheckedChanged event of the TbValue control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void TbValueCheckedChanged(object sender, EventArgs e)
        {
            // Both controls are hidden first so that only the branch below decides which one
            // shows; the handler runs for both radio buttons on every switch.
            this.cmbCompareChannel.Enabled = false;
            this.cmbCompareChannel.Visible = false;
            this.tbConstantValue.Enabled = false;
            this.tbConstantValue.Visible = false;

            if (this.rbConstantValue.Checked)
            {
                this.tbConstantValue.Enabled = true;
                this.tbConstantValue.Visible = true;
            }
            else
            {
                this.cmbCompareChannel.Enabled = true;
                this.cmbCompareChannel.Visible = true;
            }    

            this.UpdateOkButton();
        }

        /// <summary>
        /// Handles the TextChanged event of the TbConstantValue control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void TbConstantValueTextChanged(object sender, EventArgs e)
        {
            this.UpdateOkButton();
        }

        #endregion
    }
}
