using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using GardeVik;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Page of the timer wizard: the counting mode and time, the trigger, stop and reset inputs
    /// (boolean channels with the edge each reacts to) and whether the timer resets itself when it
    /// expires. The trigger input is required; the others may stay empty.
    /// </summary>
    internal sealed class PanelTimerSource : PanelWizardBase
    {
        /// <summary>
        /// The order fixes each input's index: 0 trigger, 1 stop, 2 reset. It matches the positions
        /// in InChannels and InEdges and sets the layout row to index + 2.
        /// </summary>
        private static readonly string[] InputNames = { "Trigger", "Stop", "Reset" };

        private readonly ComboBox cmbMode = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
        private readonly NumericUpDown nudTime = new NumericUpDown { DecimalPlaces = 1, Minimum = 0, Maximum = 1000000, Width = 120 };
        private readonly ComboBox[] cmbInputs = new ComboBox[InputNames.Length];
        private readonly ComboBox[] cmbEdges = new ComboBox[InputNames.Length];
        private readonly CheckBox chkResetOnExpiration = new CheckBox { Text = "Reset when the time has expired", AutoSize = true };
        private readonly ErrorProvider mErrorProvider = new ErrorProvider();

        public PanelTimerSource()
        {
            var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3, AutoSize = true, Padding = new Padding(12) };
            layout.Controls.Add(new Label { Text = "Mode", AutoSize = true }, 0, 0);
            layout.Controls.Add(cmbMode, 1, 0);
            layout.Controls.Add(new Label { Text = "Time [s]", AutoSize = true }, 0, 1);
            layout.Controls.Add(nudTime, 1, 1);
            for (int i = 0; i < InputNames.Length; i++)
            {
                cmbInputs[i] = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
                cmbEdges[i] = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 100 };
                // The item order carries the meaning: index 0 is falling (false in InEdges), index
                // 1 is rising (true).
                cmbEdges[i].Items.AddRange(new object[] { "Falling", "Rising" });
                layout.Controls.Add(new Label { Text = InputNames[i], AutoSize = true }, 0, i + 2);
                layout.Controls.Add(cmbInputs[i], 1, i + 2);
                layout.Controls.Add(cmbEdges[i], 2, i + 2);
            }
            // This row comes after the three input rows, 2 to 4.
            layout.Controls.Add(chkResetOnExpiration, 1, InputNames.Length + 2);
            Controls.Add(layout);
            // The list holds descriptions, not enum values. BeforePanelLeave maps the selected
            // text back with EnumDesc.GetValue.
            cmbMode.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(TimerMode)));
        }

        private TimerSourceWizardData PanelWizardData => WizardData as TimerSourceWizardData;

        public override void InitPanel()
        {
            base.InitPanel();
            TimerSourceWizardData data = PanelWizardData;
            cmbMode.SelectedItem = EnumDesc.GetDescription(data.Mode);
            // Setting NumericUpDown.Value outside Minimum..Maximum throws, so the time is clamped
            // first: -5 becomes 0 and 2000000 becomes 1000000.
            nudTime.Value = (decimal)Math.Max(0f, Math.Min((float)nudTime.Maximum, data.Time));
            chkResetOnExpiration.Checked = data.UseExpirationToReset;

            object[] channels = ((IDeviceDynConfig)data.Device)
                .getAvailableInputBooleanChannels(AvailableChannelsMode.AllButMasterDeviceChannels, false, false, data.MeasSource)
                .Cast<object>().ToArray();
            for (int i = 0; i < cmbInputs.Length; i++)
            {
                // Cleared first so that showing the page again does not add the channels a second
                // time.
                cmbInputs[i].Items.Clear();
                cmbInputs[i].Items.AddRange(channels);
                // Shorter stored arrays leave the later inputs empty and their edges on falling.
                cmbInputs[i].SelectedItem = i < data.InChannels.Length ? data.InChannels[i] : null;
                cmbEdges[i].SelectedIndex = i < data.InEdges.Length && data.InEdges[i] ? 1 : 0;
            }
        }

        public override bool IsInputValid(LeaveAction action)
        {
            mErrorProvider.Clear();
            // Only moving forward needs a trigger; leaving the page any other way is always
            // allowed.
            if (action == LeaveAction.NextPage && cmbInputs[0].SelectedItem == null)
            {
                mErrorProvider.SetError(cmbInputs[0], App.Properties.Resources.strHdrTriggerChannel);
                return false;
            }
            return true;
        }

        public override void BeforePanelLeave(LeaveAction action, CancelEventArgs e)
        {
            // Values are stored only when moving forward; going back discards the changes on this
            // page.
            if (action != LeaveAction.NextPage)
                return;
            TimerSourceWizardData data = PanelWizardData;
            data.Mode = EnumDesc.GetValue<TimerMode>((string)cmbMode.SelectedItem);
            data.Time = (float)nudTime.Value;
            data.UseExpirationToReset = chkResetOnExpiration.Checked;
            // Empty combos give null, so InChannels always has three entries, with null for an
            // unset stop or reset.
            data.InChannels = cmbInputs.Select(c => c.SelectedItem as Channel).ToArray();
            data.InEdges = cmbEdges.Select(c => c.SelectedIndex == 1).ToArray();
        }
    }
}
