/*
 * A wizard page edits the group adjustment source settings: threshold level, detection time,
 * retrigger lock time and measurement sheet name. InitPanel copies the values from the wizard data
 * into the controls, and BeforePanelLeave writes them back. OnLoad shows the hidden measurement
 * sheet field and fills its list from the vehicle that owns the device. All three methods reach
 * the data through the GroupAdjustmentSourceWizardData property, which casts the base WizardData.
 */
using System;
using System.ComponentModel;
using Unity;
using RaceCon.ConfigurationPostProcessing;
using RaceCon.Model.Vehicles;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;

using GardeVik;

#pragma warning disable 1591

namespace RaceCon.GuiLayer
{
    partial class PanelGroupAdjustmentSource : PanelWizardBase
    {
        public PanelGroupAdjustmentSource()
        {
            this.InitializeComponent();
            this.cmbThresholdLevel.Tag = typeof(ThresholdLevel);
            this.nudDetectionTime.Tag = typeof(DetectionTime);
            this.nudRetriggerLockTime.Tag = typeof(RetriggerLockTime);
        }

        #region PanelWizard Overrides

        public override void InitPanel()
        {
            base.InitPanel();

            this.cmbThresholdLevel.Items.Clear();
            // The combo holds enum description strings rather than enum values, so the current
            // value is selected by its description text. BeforePanelLeave maps the text back with
            // EnumDesc.GetValue.
            this.cmbThresholdLevel.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(ThresholdLevels)));
            this.cmbThresholdLevel.SelectedItem =
                EnumDesc.GetDescription(GroupAdjustmentSourceWizardData.ThresholdLevel);
            // NumericUpDown.Value throws if the value falls outside Minimum..Maximum. The designer
            // sets Maximum to 100000000 for both time fields.
            this.nudDetectionTime.Value = GroupAdjustmentSourceWizardData.DetectionTime;
            this.nudRetriggerLockTime.Value = GroupAdjustmentSourceWizardData.RetriggerLockTime;
            this.cmbMeasurementSheet.Text = GroupAdjustmentSourceWizardData.MeasSheet;
        }

        public override void BeforePanelLeave(LeaveAction action, CancelEventArgs e)
        {
            GroupAdjustmentSourceWizardData.ThresholdLevel = (ThresholdLevels)EnumDesc.GetValue(
                typeof(ThresholdLevels), this.cmbThresholdLevel.SelectedItem.ToString());
            // The decimal-to-int cast drops any fractional part before the value is stored.
            GroupAdjustmentSourceWizardData.DetectionTime = (int)this.nudDetectionTime.Value;
            GroupAdjustmentSourceWizardData.RetriggerLockTime = (int)this.nudRetriggerLockTime.Value;
            // The combo is not DropDownList, so the text is free input and need not match a listed
            // sheet name.
            GroupAdjustmentSourceWizardData.MeasSheet = this.cmbMeasurementSheet.Text;
        }
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.lblMeasurementSheet.Visible = true;
            this.cmbMeasurementSheet.Visible = true;
            // AddRange appends to the list, so suggestions accumulate if OnLoad runs again on the
            // same instance.
            this.cmbMeasurementSheet.Items.AddRange(GroupAdjustmentSourceWizardData.Device.getParent<Vehicle>().GetMeasSheetNamesList().ToArray());
        }
        #endregion

        internal GroupAdjustmentSourceWizardData GroupAdjustmentSourceWizardData
        {
            get { return this.WizardData as GroupAdjustmentSourceWizardData; }
        }
    }
}
