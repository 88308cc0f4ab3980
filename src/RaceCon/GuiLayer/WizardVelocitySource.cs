/*
 * A wizard that builds or edits a velocity input source on a frequency pin, following the same
 * steps as the revolution wizard. It adds a pin-frequency panel when the platform supports that
 * choice or the element is a device. On creation it adds the source under the pin. When the pin
 * has a hardware interface, it also sets that interface's type from the wizard's string, and both
 * changes go into one undoable action list.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using DevExpress.XtraEditors;

using GardeVik;

using RaceCon.Common;

using RaceCon.Model;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using RaceCon.Model.Devices;

using App.Properties;

namespace RaceCon.GuiLayer {
    #region - WizardVelocitySource -
    /// <summary>
    /// Implements the Wizard Dialog used for definition of a velocity input implementation.
    /// </summary>
    internal sealed class WizardVelocitySource : WizardMeasurementSourceBase {

        #region - Construction & Destruction -
        // ===========================

        public WizardVelocitySource(VelocitySource velocitySource, BoxElement be):
                base(new VelocitySourceWizardData(velocitySource, be)) {
            // The wizard data gives the device, the pin and the edit mode used in the rest of the
            // constructor.
            WizardData wizardData = mController.WizardData as WizardData;
            HeaderImage = (wizardData as VelocitySourceWizardData).MeasSource.getImageSmall3D();

            // dialog title setup
            Text = "Velocity Wizard";
            // Example: editing "Speed" gives "Velocity Wizard - Edit Speed"; adding gives
            // "Velocity Wizard - Add New".
            Text = Text + (wizardData.IsEditMode() ? " - Edit " + wizardData.MeasSource.Name : " - Add New");

            // create user panels
            PanelVelocitySource panel2 = new PanelVelocitySource();

            // create navigation targets
            Platform platform = wizardData.Device as Platform;
            // A platform without pin frequency hardware selection, reached through an element that
            // is not a device, gets only the velocity panel.
            if ((platform != null && platform.supportsPinFreqHardwareSelection()) ||
                be is IDevice)
            {
                PanelPinFrequency panel1 = new PanelPinFrequency();

                panel1.NavigateNextTarget = typeof(PanelVelocitySource).ToString();
                panel2.NavigatePreviousTarget = typeof(PanelPinFrequency).ToString();

                // The pin panel is registered first so it comes first in navigation order.
                mController.AddPanel(panel1);
            }

            mController.AddPanel(panel2);
        }

        #endregion Construction & Destruction


        #region - Specific Methods of the generic WizardMeasurementSourceBase<PanelVelocitySource> class -
        // ==========================

        // methods required by Template Method Pattern
        private protected override MeasurementSourceBase createSource(string name, string description) {
            VelocitySourceWizardData wizardData = mController.WizardData as VelocitySourceWizardData;

            // create transformation
            VelocitySource velocitySource = new VelocitySource(
                                    wizardData, wizardData.TypeSet, name, description);

            // create/update HardwareInterface
            List<ICmd> cmdList = new List<ICmd>();
            // The source is attached to the pin, which must be set by now.
            cmdList.Add(new CmdAddNode(GetParentFromMeasurementSource(wizardData), velocitySource, -1));

            // Only a hardware interface directly beneath the pin is updated; if there is none,
            // only the add command is queued.
            HardwareInterface hardwareInterface = wizardData.Pin.getDirectBoxElement<HardwareInterface>();

            if (hardwareInterface != null) {
                // The old and new interface types are both recorded, with the new one parsed from
                // the wizard's type string, so undo can restore the old type.
                cmdList.Add(new CmdValueChanged(hardwareInterface,
                     nameof(HardwareInterface.HardwareInterfaceType),
                      hardwareInterface.HardwareInterfaceType,
                       EnumDesc.GetValue<HardwareInterface.HardwareInterfaceTypes>(wizardData.HardwareInterfaceTypeStr)));
            }
            // One action list makes adding the source and changing the interface a single undo
            // step.
            CmdStack.add(new CmdActionList(cmdList, "Add " + name + " to " + wizardData.Pin.getLogMessageName()),
                         true);

            return velocitySource;
        }


        /// <summary>
        /// Create a template source.
        /// </summary>
        /// <returns>
        /// The template source.
        /// </returns>
        private protected override MeasurementSourceBase CreateTemplateSource() {
            VelocitySourceWizardData wizardData = mController.WizardData as VelocitySourceWizardData;

            // create template transformation
            return new VelocitySource(wizardData, wizardData.TypeSet);
        }

        private protected override BoxElement GetParentFromMeasurementSource(SensorWizardData wizardData)
        {
            // Velocity sources are children of the pin.
            return wizardData.Pin;
        }

        #endregion
    }
	#endregion
}
