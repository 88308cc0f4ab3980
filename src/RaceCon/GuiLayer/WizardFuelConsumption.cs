/*
 * Wizard form for adding a FuelConsumption vehicle measurement source through one
 * PanelFuelConsumption page. It overrides createMeasurementSource outright, which skips the base
 * pin and channel-name dialogs. The source gets a fixed name and description from resources, and
 * AddMeasurementSource adds it to the vehicle and links it to the wizard's device as an Ecu.
 */
using GardeVik;
using App.Properties;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;

namespace RaceCon.GuiLayer
{
    internal sealed class WizardFuelConsumption : WizardMeasurementSourceBase
    {
        public WizardFuelConsumption(RaceCon.Model.Signals.FuelConsumption fuelConsumption, BoxElement be) :
            base(new FuelConsumptionWizardData(fuelConsumption, be))
        {
            this.Text = Resources.strFuelConsAddNew;
            this.HeaderImage = (Controller.WizardData as SensorWizardData).MeasSource.getImageSmall3D();

            mController.AddPanel(new PanelFuelConsumption());
            // Starts the form at its minimum size.
            this.ClientSize = MinimumSize;
        }

        private protected override MeasurementSourceBase createMeasurementSource()
        {
            FuelConsumptionWizardData wizardData = Controller.WizardData as FuelConsumptionWizardData;
            RaceCon.Model.Signals.FuelConsumption vehMeasSource = new RaceCon.Model.Signals.FuelConsumption(wizardData, Resources.strFuelConsumption, Resources.strFuelConsumptionDesc);
            this.AddMeasurementSource(vehMeasSource, wizardData.Device as Ecu);
            return vehMeasSource;
        }
    }
}
