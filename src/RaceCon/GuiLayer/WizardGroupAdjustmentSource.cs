/*
 * Wizard form for adding or editing a GroupAdjustmentSource whose parent is the wizard's pin
 * rather than a computed container. It chains an analog pin panel to the group-adjustment settings
 * panel. createSource collects the pin's setting changes from the wizard data and appends the add
 * of the new source under the pin. It pushes all of them as one CmdActionList, so a single undo
 * reverts the pin settings and the new channel together.
 */
using GardeVik;
using App.Properties;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using System.Windows.Forms;
using System.Collections.Generic;

namespace RaceCon.GuiLayer
{
    internal sealed class WizardGroupAdjustmentSource : WizardMeasurementSourceBase
    {
        public WizardGroupAdjustmentSource(GroupAdjustmentSource groupAdjustmentSource, BoxElement be) :
            base(new GroupAdjustmentSourceWizardData(groupAdjustmentSource, be))
        {
            WizardData wizardData = Controller.WizardData as WizardData;
            base.HeaderImage = (wizardData as GroupAdjustmentSourceWizardData).MeasSource.getImageSmall3D();

            this.Text = "Group Adjustment Channel Wizard";
            this.Text += wizardData.IsEditMode() ? (" - Edit " + wizardData.MeasSource.Name) : " - Add New";

            // The analog pin panel is built with a true flag; the panels are linked by type full
            // names and added in navigation order.
            PanelWizardBase anaPanel = new PanelPinAnalog(true);
            PanelGroupAdjustmentSource groupAdjPanel = new PanelGroupAdjustmentSource();

            anaPanel.NavigateNextTarget = typeof(PanelGroupAdjustmentSource).ToString();
            groupAdjPanel.NavigatePreviousTarget = typeof(PanelPinAnalog).ToString();

            mController.AddPanel(anaPanel);
            mController.AddPanel(groupAdjPanel);
        }

        private protected override MeasurementSourceBase createSource(string name, string description)
        {
            var wizData = Controller.WizardData as GroupAdjustmentSourceWizardData;

            var commandList = new List<ICmd>();
            // Pin.getCommands appends the pin changes to commandList, placing them before the add
            // command in the combined action.
            wizData.Pin.getCommands(wizData, commandList);

            // The source is built with both the wizard data and its TypeSet, matching the template
            // below.
            var aidsum = new GroupAdjustmentSource(wizData, wizData.TypeSet, name, description);

            commandList.Add(new CmdAddNode(GetParentFromMeasurementSource(wizData), aidsum));

            // The undo description reads Add, the source's type name, then the quoted channel
            // name.
            var aidCmd = new CmdActionList(commandList, "Add " + aidsum.getTypeName() + " \"" + name + "\"");
            CmdStack.add(aidCmd, true);

            return aidsum;
        }

        private protected override MeasurementSourceBase CreateTemplateSource()
        {
            var wizData = Controller.WizardData as GroupAdjustmentSourceWizardData;
            return new GroupAdjustmentSource(wizData, wizData.TypeSet);
        }

        private protected override BoxElement GetParentFromMeasurementSource(SensorWizardData wizardData)
        {
            // Returning the pin makes the channel dialog and CmdAddNode place the source under
            // that pin.
            return wizardData.Pin;
        }
    }
}
