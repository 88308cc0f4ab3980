/*
 * A wizard panel for the output side of a hysteresis signal. InitPanel copies the output type,
 * quantization factor and offset, and measurement sheet from HysteresisSourceWizardData into the
 * controls and redraws the graph. BeforePanelLeave writes the control values back to the same
 * object. OnLoad fills the measurement sheet list from the vehicle that owns the device.
 */
using GardeVik;
using RaceCon.Common;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
    internal partial class PanelHysteresisOutput : PanelHysteresisBase
    {
        public PanelHysteresisOutput(WizardController controller, PanelHysteresisInput prevPanel)
        {
            InitializeComponent();

            cmbOutputType.Tag = typeof(HysteresisOutput);
            cmbOutputType.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(OutputDataTypeMath)));
        }

        public override void InitPanel()
        {
            var inputChannel = HysteresisSourceWizardData.InputChannel;
            var inputUnit = inputChannel != null ? inputChannel.Unit : string.Empty;
            var outputUnit = HysteresisSourceWizardData.Unit.Name;

            zedGraph.GraphPane.XAxis.Title.Text = inputUnit;
            zedGraph.GraphPane.YAxis.Title.Text = outputUnit;

            cmbOutputType.SelectedItem = EnumDesc.GetDescription(HysteresisSourceWizardData.MathOutputType);
            chkForceQuantization.Checked = HysteresisSourceWizardData.ForceQuantization;
            // Factor and offset can only be edited while forced quantization is on; the
            // CheckedChanged handler keeps this in step afterwards.
            nudFactor.Enabled = nudOffset.Enabled = HysteresisSourceWizardData.ForceQuantization;
            nudFactor.Value = Convert.ToDecimal(HysteresisSourceWizardData.Factor);
            nudOffset.Value = Convert.ToDecimal(HysteresisSourceWizardData.Offset);
            lblUnitFactor.Text = string.Format(App.Properties.Resources.strUnitPerInc, outputUnit);

            // Setting Text rather than SelectedItem lets a stored sheet name show even when it is
            // not among the listed items.
            cmbMeasurementSheet.Text = HysteresisSourceWizardData.MeasSheet;
            drawZedGraph();
        }

        public override bool IsInputValid(LeaveAction action)
        {
            // This panel never blocks navigation.
            return true;
        }

        public override void BeforePanelLeave(LeaveAction action, CancelEventArgs e)
        {
            HysteresisSourceWizardData.MathOutputType = (OutputDataTypeMath)EnumDesc.GetValue(
                typeof(OutputDataTypeMath), cmbOutputType.SelectedItem.ToString());

            HysteresisSourceWizardData.ForceQuantization = chkForceQuantization.Checked;
            // With quantization off, the factor and offset are stored as 1 and 0 whatever the
            // spinners show.
            HysteresisSourceWizardData.Factor = chkForceQuantization.Checked ? (double)nudFactor.Value : 1;
            HysteresisSourceWizardData.Offset = chkForceQuantization.Checked ? (double)nudOffset.Value : 0;

            HysteresisSourceWizardData.MeasSheet = cmbMeasurementSheet.Text;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            cmbMeasurementSheet.Items.AddRange(
                HysteresisSourceWizardData.Device.getParent<Model.Vehicles.Vehicle>().GetMeasSheetNamesList().ToArray());
        }

        private void chkForceQuantization_CheckedChanged(object sender, EventArgs e)
        {
            nudFactor.Enabled = nudOffset.Enabled = chkForceQuantization.Checked;
        }

        private void drawZedGraph()
        {
            var inputChannel = HysteresisSourceWizardData.InputChannel;
            // Without an input channel there is no input unit for the X axis, so the graph is left
            // undrawn.
            if (inputChannel == null) return;
            // Thresholds and outputs are rounded to 8 decimal places before plotting, so
            // 0.1000000001 is drawn as 0.1.
            drawState(
                Conversion.round(HysteresisSourceWizardData.ThresholdBA, 8),
                Conversion.round(HysteresisSourceWizardData.OutputA, 8),
                Conversion.round(HysteresisSourceWizardData.ThresholdAB, 8),
                Conversion.round(HysteresisSourceWizardData.OutputB, 8),
                inputChannel.Unit,
                HysteresisSourceWizardData.Unit.Name,
                (DefaultStates)HysteresisSourceWizardData.DefaultState);
        }
    }
}
