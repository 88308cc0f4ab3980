/*
 * A wizard that builds or edits a sensitivity/offset scaling source on an analog pin. The
 * constructor shows an optional pin panel, then the scaling panel, then the analog panel. In edit
 * mode it appends sensor template details to the title. The creation override adds the source
 * under the pin and appends the analog pin commands to the same list, so the whole change is one
 * undo step.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using DevExpress.XtraEditors;

using GardeVik;

using RaceCon.Common;

using RaceCon.Model;
using RaceCon.Model.Signals;

using App.Properties;

namespace RaceCon.GuiLayer {

    #region - WizardSensOffsetSource -

/// <summary>
/// Implements the Wizard Dialog used for definition of a sensor scaling implementation.
/// </summary>
    internal sealed class WizardSensOffsetSource : WizardMeasurementSourceBase {

        #region - Construction & Destruction -
        // ===========================

        public WizardSensOffsetSource(SensOffsetSource sensOffsetSource, BoxElement be):
                base(new SensOffsetSourceWizardData(sensOffsetSource, be)) {
            // The title and the panel choice use the controller's wizard data, while the header
            // image and the template details come straight from the passed source.
            WizardData wizardData = mController.WizardData as WizardData;
            HeaderImage = sensOffsetSource.getImageSmall3D();

            // dialog title setup
            Text = "Sensitivity / Offset Wizard";
            Text = Text + (wizardData.IsEditMode() ? " - Edit " + wizardData.MeasSource.Name : " - Add New");
            // Template details are shown only when editing and when the template's B-number
            // differs from "---". For example, the title becomes "Sensitivity / Offset Wizard -
            // Edit S1 (Tmpl, Type, Bnr)".
            if (wizardData.IsEditMode() && sensOffsetSource.SensorTemplateBNumber != "---") {
                Text = Text + String.Format(" ({0}, {1}, {2})",
                                                sensOffsetSource.SensorTemplate,
                                                sensOffsetSource.SensorTemplateType,
                                                sensOffsetSource.SensorTemplateBNumber);
            }

            // create user panels
            PanelSensOffsetSource panel2 = new PanelSensOffsetSource();
            // The analog panel receives the controller, unlike the scaling panel, and is always
            // the last step.
            PanelAnalogSource panel3 = new PanelAnalogSource(mController);

            // create navigation targets
            if (wizardData.Device != null || wizardData.Pin == null) {
                // As in the multipoint wizard, this panel is added when a device is set or no pin
                // exists yet, and it precedes the scaling panel.
                PanelPinAnalog panel1 = new PanelPinAnalog(true);
                panel1.NavigateNextTarget = typeof(PanelSensOffsetSource).ToString();
                panel2.NavigatePreviousTarget = typeof(PanelPinAnalog).ToString();
                mController.AddPanel(panel1);
            }

            // The scaling panel always leads on to the analog panel, with or without the pin panel
            // before it.
            panel2.NavigateNextTarget = typeof(PanelAnalogSource).ToString();
            panel3.NavigatePreviousTarget = typeof(PanelSensOffsetSource).ToString();

            // Registration order matches the navigation chain: pin panel first if present, then
            // scaling, then analog.
            mController.AddPanel(panel2);
            mController.AddPanel(panel3);
        }

        #endregion Construction & Destruction


        #region - Specific Methods of the generic WizardMeasurementSourceBase<PanelSensOffsetSource> class -
        // ==========================

        // methods required by Template Method Pattern
        private protected override MeasurementSourceBase createSource(string name, string description) {
            SensOffsetSourceWizardData wizardData = mController.WizardData as SensOffsetSourceWizardData;

            // create transformation
            SensOffsetSource sensOffsetSource = new SensOffsetSource(
                                    wizardData, wizardData.TypeSet, name, description);

            List<ICmd> cmdList = new List<ICmd>();
            // The new node goes under the pin returned by GetParentFromMeasurementSource, so the
            // pin must be set by the time the source is created.
            cmdList.Add(new CmdAddNode(GetParentFromMeasurementSource(wizardData), sensOffsetSource, -1));

            // Pin-related commands share the list, so undoing the add also reverts the pin
            // changes.
            getAnalogPinCommands(wizardData, cmdList);

            // The action list label names the new source and the pin's log name.
            CmdStack.add(new CmdActionList(cmdList, "Add " + name + " to " + wizardData.Pin.getLogMessageName()),
                         true);
            return sensOffsetSource;
        }


        /// <summary>
        /// Create a template source.
        /// </summary>
        /// <returns>
        /// The template source.
        /// </returns>
        private protected override MeasurementSourceBase CreateTemplateSource() {
            SensOffsetSourceWizardData wizardData = mController.WizardData as SensOffsetSourceWizardData;

            // create template transformation
            return new SensOffsetSource(wizardData, wizardData.TypeSet);
        }

        private protected override BoxElement GetParentFromMeasurementSource(SensorWizardData wizardData)
        {
            // Scaling sources hang directly under the pin.
            return wizardData.Pin;
        }

        #endregion
    }
	#endregion
}
