/*
 * Wizard form for adding or editing a GearLookupSource, a computed channel kept in the device's
 * ComputedChannelsContainer. The constructor sets the header image, builds a literal title with an
 * edit or add-new suffix, and registers one PanelGearLookupSource. Creation follows the base class
 * flow: CreateTemplateSource supplies the channel dialog preview, and createSource builds the
 * source with the chosen name and description and pushes an undoable add command.
 */
using GardeVik;
using App.Properties;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Signals;
using DevExpress.XtraTreeList;
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
    internal sealed class WizardGearLookupSource : WizardMeasurementSourceBase
    {
        public WizardGearLookupSource(GearLookupSource gearLookupSource, BoxElement be) :
            base(new GearLookupSourceWizardData(gearLookupSource, be))
        {
            WizardData wizardData = Controller.WizardData as WizardData;
            base.HeaderImage = (wizardData as GearLookupSourceWizardData).MeasSource.getImageSmall3D();
            this.Text = "Gear Lookup Table Wizard";
            // In edit mode the title ends with the existing source's name, for example " - Edit "
            // followed by that name.
            this.Text += wizardData.IsEditMode() ? (" - Edit " + wizardData.MeasSource.Name) : " - Add New";
            mController.AddPanel(new PanelGearLookupSource());
        }

        private protected override MeasurementSourceBase createSource(string name, string description)
        {
            GearLookupSourceWizardData wizardData = Controller.WizardData as GearLookupSourceWizardData;
            ComputedChannelsContainer ccc = GetParentFromMeasurementSource(wizardData) as ComputedChannelsContainer;

            if (ccc != null)
            {
                GearLookupSource gearLookupSource = new GearLookupSource(wizardData, name, description);
                // Unlike the GPS and hysteresis wizards, no position argument is given to
                // CmdAddNode here.
                CmdStack.add(new CmdAddNode(ccc, gearLookupSource), true);
                return gearLookupSource;
            }
            // Null is returned when the device has no ComputedChannelsContainer, and the command
            // stack is left untouched.
            return null;
        }

        private protected override MeasurementSourceBase CreateTemplateSource()
        {
            GearLookupSourceWizardData wizardData = Controller.WizardData as GearLookupSourceWizardData;
            return new GearLookupSource(wizardData);
        }

        private protected override BoxElement GetParentFromMeasurementSource(SensorWizardData wizardData)
        {
            return wizardData.Device.getDirectBoxElement<ComputedChannelsContainer>();
        }
    }
}
