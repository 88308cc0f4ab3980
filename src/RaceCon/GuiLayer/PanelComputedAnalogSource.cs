/*
 * Edits the quantization settings of a computed analog source inside a wizard: a
 * force-quantization flag, a factor and an offset. InitPanel copies the values from
 * AnalogSourceWizardData into the controls, and BeforePanelLeave copies them back. The checkbox
 * handler keeps the factor and offset inputs enabled only while quantization is forced.
 */
using GardeVik;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using RaceCon;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;

namespace RaceCon.GuiLayer {
    internal sealed class PanelComputedAnalogSource : PanelAnalogSource {

        public PanelComputedAnalogSource() : base() {
        }

        public PanelComputedAnalogSource(WizardController controller)
            : base(controller) {

            // Only the controller constructor hooks this handler, so a panel built with the
            // parameterless constructor does not toggle the inputs.
            chkForceQuantization.CheckedChanged +=
                new EventHandler(chkForceQuantization_CheckedChanged);
        }

        #region IWizardPanel Member
        public override void InitPanel() {
            base.InitPanel();

            chkForceQuantization.Checked = AnalogSourceWizardData.ForceQuantization;
            // NumericUpDown throws if the assigned value lies outside its Minimum and Maximum.
            nudFactor.Value = Convert.ToDecimal(AnalogSourceWizardData.Factor);
            lblFactorUnit.Text = string.Format(App.Properties.Resources.strUnitPerInc, AnalogSourceWizardData.Unit);
            nudOffset.Value = Convert.ToDecimal(AnalogSourceWizardData.Offset);
        }

        public override void BeforePanelLeave(LeaveAction action,
                                              CancelEventArgs e) {

            base.BeforePanelLeave(action, e);

            // The values are written back for every leave action, including cancel.
            AnalogSourceWizardData.ForceQuantization = chkForceQuantization.Checked;
            AnalogSourceWizardData.Factor = Convert.ToDouble(nudFactor.Value);
            AnalogSourceWizardData.Offset = Convert.ToDouble(nudOffset.Value);
        }
        #endregion

        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);
            if (DesignMode)
                return;

            // The adjustment-value controls are hidden and the quantization panel is shown and
            // enabled, except in the designer.
            chkUseAdjustmentValue.Visible = nudAdjustmentValue.Visible = lblAdjValueUnit.Visible = false;
            pnlForceQuant.Visible = pnlForceQuant.Enabled = true;
        }

        private void chkForceQuantization_CheckedChanged(object sender, EventArgs e) {
            nudFactor.Enabled = nudOffset.Enabled = chkForceQuantization.Checked;
        }
    }
}
