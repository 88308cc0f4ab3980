/*
 * Wizard form for adding a LapTrigger vehicle measurement source with one PanelLapTrigger page. It
 * overrides createMeasurementSource, so no pin or channel-name dialog is shown. The source gets a
 * fixed name and description from resources, and AddMeasurementSource adds it to the vehicle and
 * links it to the device as an Ecu.
 */
using GardeVik;
using App.Properties;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;

namespace RaceCon.GuiLayer
{
    internal sealed class WizardLapTrigger : WizardMeasurementSourceBase
    {
        public WizardLapTrigger(LapTrigger lapTrigger, BoxElement be) :
            base(new LapTriggerWizardData(lapTrigger, be))
        {
            this.Text = Resources.strLapTriggerAddNew;
            this.HeaderImage = (Controller.WizardData as LapTriggerWizardData).MeasSource.getImageSmall3D();

            mController.AddPanel(new PanelLapTrigger());
        }

        private protected override MeasurementSourceBase createMeasurementSource()
        {
            LapTriggerWizardData wizardData = Controller.WizardData as LapTriggerWizardData;
            // The name and description come from resources, not from user input.
            LapTrigger vehMeasSource = new LapTrigger(wizardData, Resources.strLapTrigger, Resources.strLapTriggerDesc);
            this.AddMeasurementSource(vehMeasSource, wizardData.Device as Ecu);
            return vehMeasSource;
        }
    }
}
