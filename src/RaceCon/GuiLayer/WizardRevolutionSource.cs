/*
 * A wizard that builds or edits a revolution input source on a frequency pin. The constructor adds
 * a pin-frequency panel ahead of the revolution panel when the hardware allows pin choice. The
 * creation override then queues one undoable action list. That list adds the source under the pin
 * and, when the pin has a hardware interface, sets that interface's type from the wizard's string.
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
    #region - WizardRevolutionSource -

/// <summary>
/// Implements the Wizard Dialog used for definition of a revolution input implementation.
/// </summary>
    internal sealed class WizardRevolutionSource : WizardMeasurementSourceBase {

        #region - Construction & Destruction -
        // ===========================

        public WizardRevolutionSource(RevolutionSource revolutionSource, BoxElement be):
                base(new RevolutionSourceWizardData(revolutionSource, be)) {
            // The wizard data supplies the device, the pin and the edit mode used in the rest of
            // the constructor.
            WizardData wizardData = mController.WizardData as WizardData;
            HeaderImage = (wizardData as RevolutionSourceWizardData).MeasSource.getImageSmall3D();

            // dialog title setup
            Text = "Revolution Wizard";
            // Example: editing "Rpm" gives the title "Revolution Wizard - Edit Rpm"; adding gives
            // "Revolution Wizard - Add New".
            Text = Text + (wizardData.IsEditMode() ? " - Edit " + wizardData.MeasSource.Name : " - Add New");

            // create user panels
            PanelRevolutionSource panel2 = new PanelRevolutionSource();

            // create navigation targets
            Platform platform = wizardData.Device as Platform;
            // The frequency pin panel appears when the device is a platform that supports pin
            // frequency hardware selection, or when the box element passed in is itself a device.
            // For example, a platform without that support reached through a non-device element
            // shows only the revolution panel.
            if ((platform != null && platform.supportsPinFreqHardwareSelection()) ||
                be is IDevice)
            {
                PanelPinFrequency panel1 = new PanelPinFrequency();

                panel1.NavigateNextTarget = typeof(PanelRevolutionSource).ToString();
                panel2.NavigatePreviousTarget = typeof(PanelPinFrequency).ToString();

                // Registered before the revolution panel so it comes first in navigation.
                mController.AddPanel(panel1);
            }

            mController.AddPanel(panel2);
        }
        #endregion Construction & Destruction


        #region - Specific Methods of the generic WizardMeasurementSourceBase<PanelRevolutionSource> class -
        // ==========================

        // methods required by Template Method Pattern
        private protected override MeasurementSourceBase createSource(string name, string description) {
            RevolutionSourceWizardData wizardData = mController.WizardData as RevolutionSourceWizardData;

            // create transformation
            RevolutionSource revolutionSource = new RevolutionSource(
                                    wizardData, wizardData.TypeSet, name, description);

            // create/update HardwareInterface
            List<ICmd> cmdList = new List<ICmd>();
            // The source is added under the pin, which must be set by now; the pin's log name is
            // also used for the undo label below.
            cmdList.Add(new CmdAddNode(GetParentFromMeasurementSource(wizardData), revolutionSource, -1));

            // Only a hardware interface directly under the pin is considered; when none exists,
            // the source is added without any interface change.
            HardwareInterface hardwareInterface = wizardData.Pin.getDirectBoxElement<HardwareInterface>();

            if (hardwareInterface != null) {
                // The command records both the current interface type and the new one parsed from
                // the wizard's type string, so undo restores the old type.
                cmdList.Add(new CmdValueChanged(hardwareInterface,
                     nameof(HardwareInterface.HardwareInterfaceType),
                      hardwareInterface.HardwareInterfaceType,
                       EnumDesc.GetValue<HardwareInterface.HardwareInterfaceTypes>(wizardData.HardwareInterfaceTypeStr)));
            }
            // Both commands go to the stack as one action list, so a single undo removes the
            // source and reverts the interface type together.
            CmdStack.add(new CmdActionList(cmdList, "Add " + name + " to " + wizardData.Pin.getLogMessageName()),
                         true);

            return revolutionSource;
        }


        /// <summary>
        /// Create a template source.
        /// </summary>
        /// <returns>
        /// The template source.
        /// </returns>
        private protected override MeasurementSourceBase CreateTemplateSource() {
            RevolutionSourceWizardData wizardData = mController.WizardData as RevolutionSourceWizardData;

            // create template transformation
            return new RevolutionSource(wizardData, wizardData.TypeSet);
        }


        private protected override BoxElement GetParentFromMeasurementSource(SensorWizardData wizardData)
        {
            // The pin is the parent of revolution sources.
            return wizardData.Pin;
        }

        #endregion
    }
	#endregion
}
