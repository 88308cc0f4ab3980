/*
 * Wizard form for adding or editing a GPSTriggerSource, a computed channel kept in the device's
 * ComputedChannelsContainer. The constructor sets the header image and a title with an edit or
 * add-new suffix. It then chains two panels, inputs first and trigger settings second, through
 * their navigation targets. On creation, the base class previews the channel through
 * CreateTemplateSource, and createSource then builds the real source and pushes an undoable add
 * command.
 */
using GardeVik;
using App.Properties;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Signals;
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
    internal sealed class WizardGPSTriggerSource : WizardMeasurementSourceBase
    {
        public WizardGPSTriggerSource(GPSTriggerSource gpsTriggerSource, BoxElement be) :
            base(new GPSTriggerSourceWizardData(gpsTriggerSource, be))
        {
            WizardData wizardData = Controller.WizardData as WizardData;
            
            base.HeaderImage = wizardData.MeasSource.getImageSmall3D();

            this.Text = Resources.strGpsTriggerWizard;
            this.Text += wizardData.IsEditMode() ? (Resources.strDashEdit + wizardData.MeasSource.Name) : Resources.strDashAddNew;

            PanelWizardBase gpsPanel = new PanelGPSTriggerSourceInputs();
            PanelGPSTriggerSource triggerPanel = new PanelGPSTriggerSource();

            // The targets are type full names and link the two panels in both directions; AddPanel
            // order puts the inputs panel at index 0, where an add-mode wizard starts.
            gpsPanel.NavigateNextTarget = typeof(PanelGPSTriggerSource).ToString();
            triggerPanel.NavigatePreviousTarget = typeof(PanelGPSTriggerSourceInputs).ToString();

            mController.AddPanel(gpsPanel);
            mController.AddPanel(triggerPanel);
        }

        private protected override MeasurementSourceBase createSource(string name, string description)
        {
            GPSTriggerSourceWizardData wizardData = Controller.WizardData as GPSTriggerSourceWizardData;
            // The parent is looked up from the wizard data's device at creation time, not when the
            // wizard is constructed.
            ComputedChannelsContainer ccc = GetParentFromMeasurementSource(wizardData) as ComputedChannelsContainer;

            if (ccc != null)
            {
                GPSTriggerSource gpsTriggerSource = new GPSTriggerSource(wizardData, name, description);
                CmdStack.add(new CmdAddNode(ccc, gpsTriggerSource, -1), true);
                return gpsTriggerSource;
            }
            // Null means the device has no ComputedChannelsContainer; nothing is added in that
            // case.
            return null;
        }

        private protected override MeasurementSourceBase CreateTemplateSource()
        {
            GPSTriggerSourceWizardData wizardData = Controller.WizardData as GPSTriggerSourceWizardData;
            // Unlike the display-switch wizard, this template has no null or device check and is
            // always built from the wizard data.
            return new GPSTriggerSource(wizardData);
        }

        private protected override BoxElement GetParentFromMeasurementSource(SensorWizardData wizardData)
        {
            return wizardData.Device.getDirectBoxElement<ComputedChannelsContainer>();
        }
    }
}
