/*
 * A wizard that builds or edits a PWM output source on a pin. When no pin is given, the
 * constructor adds a PWM pin-selection panel before the PWM source panel. Otherwise only the
 * source panel appears. The creation override adds the new source under the pin through the undo
 * stack, and the close handler lets the source panel veto a cancel.
 */
using System.Windows.Forms;

using DevExpress.XtraEditors;

using GardeVik;

using RaceCon.Common;

using RaceCon.Model;
using RaceCon.Model.Signals;

using App.Properties;

namespace RaceCon.GuiLayer {
    #region - WizardPWMOutSource -

/// <summary>
/// Implements the Wizard Dialog used for definition of a PWM output implementation.
/// </summary>
    internal sealed class WizardPWMOutSource : WizardMeasurementSourceBase {

        // Panels
        private readonly PanelPWMOutSource mPanel2;

        #region - Construction & Destruction -
        // ===========================

        public WizardPWMOutSource(PWMOutSource pwmOutSource, BoxElement be):
                base(new PWMOutSourceWizardData(pwmOutSource, be)) {
            // The wizard data built for the base constructor is read back here to set the header
            // image and the title.
            WizardData wizardData = mController.WizardData as WizardData;
            HeaderImage = (wizardData as PWMOutSourceWizardData).MeasSource.getImageSmall3D();

            // dialog title setup
            Text = "PWM Out Wizard";
            // Example: when editing "Out1" the title becomes "PWM Out Wizard - Edit Out1"; when
            // adding, it becomes "PWM Out Wizard - Add New".
            Text = Text + (wizardData.IsEditMode() ? " - Edit " + wizardData.MeasSource.Name : " - Add New");

            // create user panels
            mPanel2 = new PanelPWMOutSource();

            // create navigation targets
            if (wizardData.Pin == null) {
                // Unlike the analog wizards, only a missing pin triggers pin selection; a set
                // device alone does not.
                PanelPinPWMOut panel1 = new PanelPinPWMOut();
                // The pin panel is registered before the source panel, which keeps it first in
                // navigation order.
                mController.AddPanel(panel1);

                panel1.NavigateNextTarget = typeof(PanelPWMOutSource).ToString();
                mPanel2.NavigatePreviousTarget = typeof(PanelPinPWMOut).ToString();
            }

            mController.AddPanel(mPanel2);
        }

        #endregion Construction & Destruction


        #region - Specific Methods of the generic WizardMeasurementSourceBase<PanelPWMOutSource> class -
        // ==========================

        // methods required by Template Method Pattern
        private protected override MeasurementSourceBase createSource(string name, string description) {
            PWMOutSourceWizardData wizardData = mController.WizardData as PWMOutSourceWizardData;

            // create transformation
            PWMOutSource pwmOutSource = new PWMOutSource(
                                    wizardData, wizardData.TypeSet, name, description);

            // A single add command is pushed directly, with no action list, because no pin
            // settings change alongside the new source.
            CmdStack.add(new CmdAddNode(GetParentFromMeasurementSource(wizardData), pwmOutSource, -1),
                         true);

            return pwmOutSource;
        }


        /// <summary>
        /// Create a template source.
        /// </summary>
        /// <returns>
        /// The template source.
        /// </returns>
        private protected override MeasurementSourceBase CreateTemplateSource() {
            PWMOutSourceWizardData wizardData = mController.WizardData as PWMOutSourceWizardData;

            // create template transformation
            return new PWMOutSource(wizardData, wizardData.TypeSet);
        }


        // on closing the dialog
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e) {
            // Only Cancel is checked here; an OK close is not asked to confirm by any panel.
            base.OnClosing(e);

            if (e.Cancel) {
                return;
            }

            // The source panel may refuse the cancel, and a refusal keeps the dialog open.
            if (DialogResult == DialogResult.Cancel) {
                e.Cancel = !mPanel2.wantToCancel();
            }
        }

        private protected override BoxElement GetParentFromMeasurementSource(SensorWizardData wizardData)
        {
            // The pin is the parent node, so a pin must be chosen before a source can be created.
            return wizardData.Pin;
        }

        #endregion
    }
	#endregion
}
