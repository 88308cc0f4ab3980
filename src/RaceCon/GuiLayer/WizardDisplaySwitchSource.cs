/*
 * Wizard form for adding or editing a DisplaySwitchSource kept under the device's
 * ComputedChannelsContainer. The constructor builds the wizard data, sets the header image and a
 * title that depends on add or edit mode, and registers a single PanelDisplaySwitch. When a new
 * channel is created, the base class first calls CreateTemplateSource to get a preview for the
 * channel dialog. It then calls createSource, which gives the source the lowest NvRamValue not
 * used by any DisplaySwitchSource directly in the container and pushes an undoable add command.
 */
using DevExpress.Utils.Frames;
using GardeVik;
using App.Properties;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Signals;
using System.ComponentModel;

namespace RaceCon.GuiLayer
{
    public class WizardDisplaySwitchSource : WizardMeasurementSourceBase
    {
        /// <summary>
        /// Returns the smallest value at or above startValue that no direct DisplaySwitchSource
        /// child uses as NvRamValue, and restarts the scan after each match. For example, with
        /// values 0, 1 and 3 in use, it tries 0, then 1, then 2, and returns 2. Recursion depth
        /// grows with the length of the run of consecutive used values.
        /// </summary>
        static int GetNextFreeNvRamValue(ComputedChannelsContainer container, int startValue = 0)
        {
            foreach (DisplaySwitchSource be in container.getDirectBoxElementList<DisplaySwitchSource>())
            {
                if (be.NvRamValue == startValue)
                {
                    return GetNextFreeNvRamValue(container, ++startValue);
                }
            }
            return startValue;
        }
        public WizardDisplaySwitchSource(DisplaySwitchSource pageSwitchSource, BoxElement be) 
            : base(new DisplaySwitchWizardData(pageSwitchSource, be))
        {
            WizardData wizardData = Controller.WizardData as WizardData;

            base.HeaderImage = wizardData.MeasSource.getImageSmall3D();
            
            base.Text = Resources.strDisplaySwitchWizard;
            // In edit mode the title gets the edit suffix and the existing source's name;
            // otherwise it gets the add-new suffix.
            base.Text += wizardData.IsEditMode() ? (Resources.strDashEdit + wizardData.MeasSource.Name) : Resources.strDashAddNew;

            Controller.AddPanel(new PanelDisplaySwitch());
        }
        
        [Localizable(true)]
        [SettingsBindable(true)]
        public sealed override string Text { get => base.Text; set => base.Text = value; }

        private protected override MeasurementSourceBase createSource(string name, string description)
        {
            DisplaySwitchWizardData wizardData = Controller.WizardData as DisplaySwitchWizardData;

            if (wizardData != null && wizardData.Device != null)
            {
                ComputedChannelsContainer ccc = GetParentFromMeasurementSource(wizardData) as ComputedChannelsContainer;
                if (ccc != null)
                {
                    // The free value is computed before the add command runs, so the new source is
                    // not yet among the children being scanned.
                    DisplaySwitchSource dpSource = new DisplaySwitchSource(wizardData, name, description, GetNextFreeNvRamValue(ccc));

                    CmdStack.add(new CmdAddNode(ccc, dpSource, Resources.strAddPageSwitch), true);
                    return dpSource;
                }
            }
            // Null is returned when there is no wizard data, no device, or no
            // ComputedChannelsContainer under the device; in each case nothing is pushed to the
            // command stack.
            return null;
        }

        private protected override MeasurementSourceBase CreateTemplateSource()
        {
            DisplaySwitchWizardData wizardData = Controller.WizardData as DisplaySwitchWizardData;

            if (wizardData != null && wizardData.Device != null)
            {
                // The template is built only from wizard data and is not added to any container;
                // it exists only for the base class's channel dialog.
                return new DisplaySwitchSource(wizardData);
            }
            return null;
        }

        private protected override BoxElement GetParentFromMeasurementSource(SensorWizardData wizardData)
        {
            return wizardData.Device.getDirectBoxElement<ComputedChannelsContainer>();
        }
    }
}
