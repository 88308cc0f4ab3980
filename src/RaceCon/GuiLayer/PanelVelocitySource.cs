/*
 * A wizard page for the velocity settings of a frequency input: number of increments, wheel
 * circumference, output data type, limit minimum and maximum, and measurement sheet. The
 * constructor widens the limit ranges, OnLoad fills the sheet list and the limit values, and
 * InitPanel fills the other controls from the shared wizard data. BeforePanelLeave writes every
 * control back into that same object, so the values survive moving between pages.
 */
using GardeVik;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using RaceCon.Model.Vehicles;

namespace RaceCon.GuiLayer
{
    internal sealed partial class PanelVelocitySource : PanelWizardBase
    {
        /// <summary>
        /// Initializes a new instance of <see cref="PanelVelocitySource"/>.
        /// </summary>
        public PanelVelocitySource()
        {
            InitializeComponent();

            nudNumIncrements.Tag = typeof(Increments);
            nudWheelCircumference.Tag = typeof(WheelCircumference);
            cmbOutputDataType.Tag = typeof(OutputDataType);
            nudMin.Tag = typeof(Saturation);

            // This replaces the 1 to 65535 range set in InitializeComponent, so the limits accept
            // zero and any larger stored value.
            nudMin.Minimum = nudMax.Minimum = 0;
            nudMin.Maximum = nudMax.Maximum = decimal.MaxValue;
        }

        #region implemented abstract members of WizardPanel
        /// <summary>
        /// <see cref="mWizardData"/>の値を画面コントロールへセットする。
        /// </summary>
        public override void InitPanel()
        {
            // Clearing first keeps repeated calls from adding the description list a second time.
            cmbOutputDataType.Items.Clear();
            nudNumIncrements.Value = VelocitySourceWizardData.NumberOfIncrements;
            nudWheelCircumference.Value = VelocitySourceWizardData.WheelCircumferenceValue;
            cmbOutputDataType.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(OutputDataTypes)));
            // The enum value is shown as its description text, so selection works only after the
            // descriptions are added above.
            cmbOutputDataType.SelectedItem = EnumDesc.GetDescription(VelocitySourceWizardData.OutputType);
            cmbMeasurementSheet.Text = VelocitySourceWizardData.MeasSheet;
        }

        /// <summary>
        /// 画面コントロールの値をクラス変数へ保持する。
        /// </summary>
        /// <param name="action">遷移先方向が進むまたは戻るのアクション</param>
        /// <param name="e">CancelEventArgs</param>
        public override void BeforePanelLeave(GardeVik.LeaveAction action, CancelEventArgs e)
        {
            VelocitySourceWizardData.MeasSheet = cmbMeasurementSheet.Text;
            // The limits go back as double, and OnLoad casts them to decimal when the page loads.
            VelocitySourceWizardData.Min = (double)nudMin.Value;
            VelocitySourceWizardData.Max = (double)nudMax.Value;
            // These casts drop any fraction; the designer ranges keep both values within int.
            VelocitySourceWizardData.NumberOfIncrements = (int)nudNumIncrements.Value;
            VelocitySourceWizardData.WheelCircumferenceValue = (int)nudWheelCircumference.Value;
            // This reverses the mapping in InitPanel, turning the selected description text back
            // into an OutputDataTypes value.
            VelocitySourceWizardData.OutputType = (OutputDataTypes)EnumDesc.GetValue(typeof(OutputDataTypes), cmbOutputDataType.SelectedItem.ToString());
        }
        #endregion implemented abstract members of WizardPanel

        #region protected methods
        /// <summary>
        /// Raises the Load event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Returning here keeps the designer from reading wizard data, which the runtime steps
            // below need.
            if (DesignMode)
            {
               return;
            }
            // The sheet names come from the vehicle that owns the configured device.
            cmbMeasurementSheet.Items.AddRange(VelocitySourceWizardData.Device.getParent<Vehicle>().GetMeasSheetNamesList().ToArray());
            nudMin.Value = (decimal)VelocitySourceWizardData.Min;
            nudMax.Value = (decimal)VelocitySourceWizardData.Max;
        }
        #endregion protected methods

        #region private
        
        private VelocitySourceWizardData VelocitySourceWizardData
        {
            // The as cast yields null when the wizard data is of another type.
            get { return WizardData as VelocitySourceWizardData; }
        }
        
        #endregion private

    }
}
