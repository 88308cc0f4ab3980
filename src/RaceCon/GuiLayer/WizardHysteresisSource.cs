/*
 * Wizard form for adding or editing a HysteresisSource, a computed channel kept in the device's
 * ComputedChannelsContainer. The constructor sets the header image and a title with an edit or
 * add-new suffix. It then creates an input panel and an output panel that both get the controller,
 * with the output panel also holding the input panel, and links them in order. createSource builds
 * the source under the container and pushes an undoable add command, and CreateTemplateSource
 * supplies the base class's channel dialog preview.
 */
using GardeVik;
using App.Properties;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Signals;
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
    internal sealed class WizardHysteresisSource : WizardMeasurementSourceBase
    {
        public WizardHysteresisSource(HysteresisSource hysteresisSource, BoxElement be) :
            base(new HysteresisSourceWizardData(hysteresisSource, be))
        {
            WizardData wizardData = Controller.WizardData as WizardData;
            base.HeaderImage = (wizardData as HysteresisSourceWizardData).MeasSource.getImageSmall3D();
            this.Text = "Hysteresis Wizard";
            this.Text += wizardData.IsEditMode() ? (" - Edit " + wizardData.MeasSource.Name) : " - Add New";

            PanelHysteresisInput inputPanel = new PanelHysteresisInput(Controller);
            // The output panel takes the input panel instance, so it must be built after the input
            // panel.
            PanelHysteresisOutput outputPanel = new PanelHysteresisOutput(Controller, inputPanel);

            inputPanel.NavigateNextTarget = typeof(PanelHysteresisOutput).ToString();
            outputPanel.NavigatePreviousTarget = typeof(PanelHysteresisInput).ToString();

            // Add order matches navigation, so index 0, where an add-mode wizard starts, is the
            // input panel.
            mController.AddPanel(inputPanel);
            mController.AddPanel(outputPanel);
        }

        private protected override MeasurementSourceBase createSource(string name, string description)
        {
            HysteresisSourceWizardData wizardData = Controller.WizardData as HysteresisSourceWizardData;
            ComputedChannelsContainer ccc = GetParentFromMeasurementSource(wizardData) as ComputedChannelsContainer;

            if (ccc != null)
            {
                HysteresisSource hysteresisSource = new HysteresisSource(wizardData, name, description);
                CmdStack.add(new CmdAddNode(ccc, hysteresisSource, -1), true);
                return hysteresisSource;
            }
            // Null means the device has no ComputedChannelsContainer; nothing is added.
            return null;
        }

        private protected override MeasurementSourceBase CreateTemplateSource()
        {
            HysteresisSourceWizardData wizardData = Controller.WizardData as HysteresisSourceWizardData;
            return new HysteresisSource(wizardData);
        }

        private protected override BoxElement GetParentFromMeasurementSource(SensorWizardData wizardData)
        {
            return wizardData.Device.getDirectBoxElement<ComputedChannelsContainer>();
        }
    }
}
