/*
 * Wizard page that edits the adjustment-source settings held in a
 * PLGroupAdjustmentSourceChannelWizardData object. OnLoad fills the controls from the wizard data
 * and from the platform's channels, variables and the vehicle's measurement sheets.
 * BeforePanelLeave writes the input channel, adjust value, output type, sheet, quantization flag,
 * factor and offset back to that data. Picking a channel refreshes the unit labels and proposes an
 * output type. Picking FLOAT output turns off the quantization controls.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using GardeVik;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using App.Properties;
using RaceCon.Core.Variables;
using RaceCon.Common;
using RaceCon.Model.Vehicles;

namespace RaceCon.GuiLayer
{
    //used to create Wizardscreen with given content
    internal sealed partial class PanelPLGroupAdjustmentSourceChannel : PanelWizardBase
    {
        /// <summary>
        /// The cast throws if the wizard's device is not a Platform.
        /// </summary>
        private Platform platform => (Platform)this.SourceWizardData.Device;
        
        public PanelPLGroupAdjustmentSourceChannel(WizardController controller)
        {
            InitializeComponent();

            // Non-expert users never see the quantization controls. Their values are still loaded
            // in OnLoad and written back on leave, so the stored settings pass through unchanged.
            if (!RcSettings.Default.UserInterfaceExpert)
            {
                this.cbForceQuantization.Visible = this.pnlForceQuantisationValues.Visible = false;
            }
            this.cmbInputChannel.Tag = typeof(InputChannelRef);
            this.cmbOutputType.Tag = typeof(OutputDataType);
            // The list holds description strings rather than enum values. Selecting and reading
            // back both convert through EnumDesc, so the descriptions must map one-to-one to
            // OutputDataTypeMath members.
            this.cmbOutputType.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(OutputDataTypeMath)));
            this.nudAdjustValue.Tag = typeof(AdjustmentOffset);
        }

        public override void InitPanel()
        {
        }
        public override bool IsInputValid(LeaveAction action)
        {
            // Going back skips validation, so the user can leave without choosing a channel.
            if (action == LeaveAction.Back)
                return true;

            // The error is set or cleared on every call, so a marker from an earlier failed
            // attempt disappears once a channel is chosen.
            if (this.cmbInputChannel.SelectedItem == null)
                this.err.SetError(this.cmbInputChannel, Resources.strPlsSelectInputChannel);
            else
                this.err.SetError(this.cmbInputChannel, null);

            return this.cmbInputChannel.SelectedItem != null;
        }
        public override void BeforePanelLeave(LeaveAction action, CancelEventArgs e)
        {
            // This runs for every leave action, including Back. The as-cast stores null when the
            // selection is not a Channel.
            SourceWizardData.InputChannel = cmbInputChannel.SelectedItem as Channel;
            SourceWizardData.AdjustValue = nudAdjustValue.ItemValue.ToValueOrVariableReference();
            SourceWizardData.OutputDataType = (OutputDataTypeMath)EnumDesc.GetValue(typeof(OutputDataTypeMath), cmbOutputType.SelectedItem.ToString());
            SourceWizardData.MeasSheet = cmbMeasurementSheet.Text;
            SourceWizardData.ForceQuantization = cbForceQuantization.Checked;
            SourceWizardData.Factor = (double)nudFactor.Value;
            SourceWizardData.Offset = (double)nudOffset.Value;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            var measSource = this.SourceWizardData.MeasSource;
            // Channels of the master device are excluded from the choices.
            List<object> result = new List<object>(platform.getAvailableGearInputChannels(AvailableChannelsMode.AllButMasterDeviceChannels, false, measSource).ToArray());

            cmbInputChannel.fillItemList(result);
            // If setting the channel raises ValueChanged, the output type it proposes is
            // overwritten further down by the stored output type.
            cmbInputChannel.SelectedItem = this.SourceWizardData.InputChannel;

            if (SourceWizardData.InputChannel != null)
            {
                // A unit equal to the default-unit setting is shown as blank next to the values.
                // The factor label always formats the raw unit.
                string unit = SourceWizardData.InputChannel.Unit == RcSettings.Default.strDefUnitDefault ? string.Empty : SourceWizardData.InputChannel.Unit;
                lblUnit1.Text = lblUnit2.Text = unit;
                lblUnitFactor.Text = String.Format(Resources.strUnitPerInc, SourceWizardData.InputChannel.Unit);
            }

            // Without variable support, the adjust value accepts only plain numbers.
            if (this.platform.SupportsVariables())
            {
                var items = this.platform.GetAvailableVariables(false).Cast<Object>();
                nudAdjustValue.Initialize(items, ChannelVariable.AddVariable(this.platform), ChannelVariable.EditVariable(this.platform), null);
            }
            // A null AdjustValue leaves the adjust field empty.
            nudAdjustValue.ItemValue = SourceWizardData?.AdjustValue?.GetExplicitValueOrChannelVariable();
            cmbOutputType.SelectedItem = EnumDesc.GetDescription(this.SourceWizardData.OutputDataType);
            cmbMeasurementSheet.Items.AddRange(this.SourceWizardData.Device.getParent<Vehicle>().GetMeasSheetNamesList().ToArray());
            cmbMeasurementSheet.Text = SourceWizardData.MeasSheet;
            cbForceQuantization.Checked = SourceWizardData.ForceQuantization;
            // Casting double to decimal throws OverflowException for NaN, infinity or magnitudes
            // beyond decimal's range.
            nudFactor.Value = (decimal)this.SourceWizardData.Factor;
            nudOffset.Value = (decimal)this.SourceWizardData.Offset;
        }

        internal PLGroupAdjustmentSourceChannelWizardData SourceWizardData => base.WizardData as PLGroupAdjustmentSourceChannelWizardData;

        private void cmbInputChannel_ValueChanged(object sender, EventArgs e)
        {
            if (cmbInputChannel.SelectedItem is Channel selectedChannel)
            {
                this.err.SetError(this.cmbInputChannel, null);

                string unit = selectedChannel.Unit == RcSettings.Default.strDefUnitDefault ? string.Empty : selectedChannel.Unit;
                lblUnit1.Text = lblUnit2.Text = unit;
                lblUnitFactor.Text = String.Format(Resources.strUnitPerInc, selectedChannel.Unit);

                // Proposes the signed form of the channel's data type, replacing any output type
                // the user chose earlier.
                cmbOutputType.SelectedItem = EnumDesc.GetDescription(MeasurementSourceBase.fromDataTypeToSigned(selectedChannel.DataType));
            }
            else
            {
                lblUnit1.Text = lblUnit2.Text = String.Empty;
                lblUnitFactor.Text = String.Empty;
            }
        }

        private void cmbInputChannel_EditButton_Clicked(object sender, EventArgs e)
        {
            var ctrl = sender as ComboBoxEdit;
            if (ctrl?.SelectedItem is BoxElement be)
            {
                // The control is repainted only when the element reports that editing took place.
                if (be.RequestEditing(sender))
                {
                    ctrl.Refresh();
                }
            }
        }

        private void cbForceQuantization_CheckedChanged(object sender, EventArgs e)
        {
            // The output type handler also sets this panel's Enabled, so the enabled state comes
            // from whichever handler ran last.
            this.pnlForceQuantisationValues.Enabled = cbForceQuantization.Checked;
        }

        private void cmbOutputType_SelectedIndexChanged(object sender, EventArgs e)
        {
            OutputDataTypeMath selectedDataType = (OutputDataTypeMath)EnumDesc.GetValue(typeof(OutputDataTypeMath), cmbOutputType.SelectedItem.ToString());
            
            // FLOAT disables both the checkbox and the panel. Any other type enables both,
            // whatever the checkbox state.
            this.cbForceQuantization.Enabled = this.pnlForceQuantisationValues.Enabled = !(selectedDataType == OutputDataTypeMath.FLOAT);
        }
    }
}
