/*
 * Wizard page for a revolution source: pulses per revolution, output data type, rpm limits and
 * measurement sheet, all held in the wizard's RevolutionSourceWizardData. InitPanel copies the
 * stored values into the controls, and BeforePanelLeave writes them back when the page is left.
 * OnLoad fills the measurement sheet list from the vehicle that owns the device.
 */
using GardeVik;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
    internal partial class PanelRevolutionSource : PanelWizardBase
    {
        /// <summary>
        /// Yields null if the wizard data is of another type, because of the "as" cast.
        /// </summary>
        internal RevolutionSourceWizardData RevolutionSourceWizardData
        {
            get { return WizardData as RevolutionSourceWizardData; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Lets the designer open the panel without reaching the device and its vehicle.
            if (DesignMode)
            {
                return;
            }
            cmbMeasurementSheet.Items.AddRange(RevolutionSourceWizardData.Device.getParent<RaceCon.Model.Vehicles.Vehicle>().GetMeasSheetNamesList().ToArray());
        }

        public PanelRevolutionSource()
        {
            InitializeComponent();
            nudNumIncrements.Tag = typeof(Increments);
            cmbOutputDataType.Tag = typeof(OutputDataType);
            nudMin.Tag = typeof(Saturation);
            // Replaces the designer's 1 to 65535 range for the limits. Stored Min and Max outside
            // 0 to 20000 make InitPanel throw when assigned.
            nudMin.Minimum = nudMax.Minimum = 0;
            nudMin.Maximum = nudMax.Maximum = 20000;
            
        }

        public override void InitPanel()
        {
            base.InitPanel();

            // Clearing first keeps repeated InitPanel calls from adding the descriptions twice.
            cmbOutputDataType.Items.Clear();

            nudNumIncrements.Value = RevolutionSourceWizardData.NumberOfIncrements;
            cmbOutputDataType.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(OutputDataTypes)));
            cmbOutputDataType.SelectedItem = EnumDesc.GetDescription(RevolutionSourceWizardData.OutputType);
            nudMin.Value = (decimal)RevolutionSourceWizardData.Min;
            nudMax.Value = (decimal)RevolutionSourceWizardData.Max;
            // Text is used rather than SelectedItem because this combo is editable, so a sheet
            // name missing from the list is kept.
            cmbMeasurementSheet.Text = RevolutionSourceWizardData.MeasSheet;


        }
        public override void BeforePanelLeave(LeaveAction action, CancelEventArgs e)
        {
            RevolutionSourceWizardData.MeasSheet = cmbMeasurementSheet.Text;
            RevolutionSourceWizardData.Min = (double)nudMin.Value;
            RevolutionSourceWizardData.Max = (double)nudMax.Value;
            RevolutionSourceWizardData.NumberOfIncrements = (int)nudNumIncrements.Value;
            // The selection is a description string, which EnumDesc maps back to the enum value.
            RevolutionSourceWizardData.OutputType = (OutputDataTypes)EnumDesc.GetValue(typeof(OutputDataTypes), cmbOutputDataType.SelectedItem.ToString());
            
            
        }
    }
}
