/*
 * Extends the digital pin wizard panel with controls for analog pins: LVDT voltage and frequency,
 * signal type with gain and input range for dual analog pins, a diagnostic range monitor and a
 * sensor hardware type. InitPanel fills the combo boxes from enum descriptions and shows only the
 * groups that suit the wizard's current pin. updatePinControls redoes that visibility and enabling
 * whenever the pin or signal type selection changes. BeforePanelLeave copies the visible groups
 * back into the shared wizard data, turning descriptions back into enum values. Both data views
 * used here read the same WizardData object, cast to the analog and pull-up wizard data types.
 */
using System;
using System.ComponentModel;

using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using GardeVik;

namespace RaceCon.GuiLayer
{
    internal class PanelPinAnalog : PanelPinDigital
    {
        /// <summary>
        /// Set once in the constructor; false keeps the range-monitor panel hidden whatever the pin
        /// or platform.
        /// </summary>
        private readonly bool mShowRangeMon;
        private IContainer components;

        public PanelPinAnalog(bool showRangeMon)
        {
            InitializeComponent();

            // When DesignMode reports true, the runtime setup below is skipped and the flag keeps
            // its default of false.
            if (DesignMode)
            {
                return;
            }

            mShowRangeMon = showRangeMon;

            cbiPin.SelectedIndexChanged += cbPin_SelectedIndexChanged;

            cbLVDTFreq.Tag = typeof(LVDTProps);
            cbSignalType.Tag = typeof(InputDual);
            cbInputRange.Tag = typeof(ElectricalOffsetBase);
            cbGain.Tag = typeof(ElectricalGainBase);
            cbSensorType.Tag = typeof(HardwareInterface);
        }

        public override void InitPanel()
        {
            base.InitPanel();

            cbLVDTVoltage.Items.Clear();
            cbLVDTVoltage.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(LVDTProps.LVDTVoltageType)));

            cbLVDTFreq.Items.Clear();
            cbLVDTFreq.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(LVDTProps.LVDTFreqType)));

            // Selections are made by description string, so a stored enum value is matched against
            // the entries GetDescriptionArray produced for the same enum type.
            cbLVDTVoltage.SelectedItem = EnumDesc.GetDescription(AnalogSourceWizardData.LVDTVoltage);
            cbLVDTFreq.SelectedItem = EnumDesc.GetDescription(AnalogSourceWizardData.LVDTFreq);

            cbGain.Items.Clear();
            cbInputRange.Items.Clear();

            cbGain.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(ElectricalGainPL.GainTypePL)));
            cbInputRange.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(ElectricalOffsetPL.ElectricalOffsetTypePL)));

            // Gain and offset are held as strings and selected directly, with no enum lookup.
            cbGain.SelectedItem = AnalogSourceWizardData.ElectricalGainStr;
            cbInputRange.SelectedItem = AnalogSourceWizardData.ElectricalOffsetStr;

            cbSignalType.Items.Clear();
            cbSignalType.Items.AddRange(SortedEnumDesc.GetSortedDescriptionArray(typeof(InputSignal), null));

            cbSignalType.SelectedItem = EnumDesc.GetDescription(AnalogSourceWizardData.SignalType);

            // LVDT controls show only for PinLVDT pins, and the signal-type, gain and input-range
            // group only for PinAnalogDual pins; BeforePanelLeave tests these visibilities to
            // decide what to save.
            lblLVDTVoltage.Visible = cbLVDTVoltage.Visible =
            lblLVDTFreq.Visible = cbLVDTFreq.Visible = (PullUpWizardData.Pin is PinLVDT);

            lblSignalType.Visible = cbSignalType.Visible =
            lblGain.Visible = cbGain.Visible =
            lblInputRange.Visible = cbInputRange.Visible = PullUpWizardData.Pin is PinAnalogDual;

            // The range-monitor panel needs all three conditions: an analog pin, the constructor
            // flag and a platform that supports range monitoring; the cast expects the wizard's
            // device to be a Platform.
            pnlDiagRangeMon.Visible = (PullUpWizardData.Pin is PinAnalogBase) &&
                                      mShowRangeMon &&
                                      ((Platform)AnalogSourceWizardData.Device).supportsDiagRangeMonitoring();

            // NumericUpDown rejects a Value outside its Minimum and Maximum, so the stored Min and
            // Max must fit the controls' ranges.
            nudDiagRangeMonMin.Value = AnalogSourceWizardData.RangeMon.Min;
            nudDiagRangeMonMax.Value = AnalogSourceWizardData.RangeMon.Max;
            cbDiagEnabled.Checked = AnalogSourceWizardData.RangeMon.State;

            cbSensorType.BeginUpdate();
            cbSensorType.Items.Clear();
            // With no pin, or a pin that returns no interface types, the sensor list stays empty
            // and nothing is selected; BeginUpdate and EndUpdate bracket the refill.
            string[] ifTypes = PullUpWizardData.Pin?.getPossibleHardwareInterfaceTypes();
            if (ifTypes != null)
            {
                cbSensorType.Items.AddRange(ifTypes);
                cbSensorType.SelectedItem = AnalogSourceWizardData.HardwareInterfaceTypeStr;
            }

            cbSensorType.EndUpdate();
        }

        public override void BeforePanelLeave(LeaveAction action, CancelEventArgs e)
        {
            base.BeforePanelLeave(action, e);

            // Only visible groups are saved, so hidden controls leave the values already in the
            // wizard data untouched.
            if (lblLVDTFreq.Visible)
            {
                AnalogSourceWizardData.LVDTVoltage = (LVDTProps.LVDTVoltageType)EnumDesc.GetValue(typeof(LVDTProps.LVDTVoltageType), cbLVDTVoltage.SelectedItem.ToString());
                AnalogSourceWizardData.LVDTFreq = (LVDTProps.LVDTFreqType)EnumDesc.GetValue(typeof(LVDTProps.LVDTFreqType), cbLVDTFreq.SelectedItem.ToString());
            }

            // Range-monitor values are written whatever the panel's visibility; the int cast
            // truncates the decimal, so 12.9 becomes 12.
            PinAnalogBase.RangeMonType mon = AnalogSourceWizardData.RangeMon;
            mon.State = cbDiagEnabled.Checked;
            mon.Min = (int)nudDiagRangeMonMin.Value;
            mon.Max = (int)nudDiagRangeMonMax.Value;

            if (lblSignalType.Visible)
            {
                AnalogSourceWizardData.ElectricalGainStr = (string)cbGain.SelectedItem;
                AnalogSourceWizardData.ElectricalOffsetStr = (string)cbInputRange.SelectedItem;
                AnalogSourceWizardData.SignalType = (InputSignal)EnumDesc.GetValue(typeof(InputSignal), cbSignalType.SelectedItem.ToString());
            }

            // With no sensor selection the stored hardware interface string is left as it was.
            if (cbSensorType.Visible && cbSensorType.SelectedItem != null)
            {
                AnalogSourceWizardData.HardwareInterfaceTypeStr = cbSensorType.SelectedItem.ToString();
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (DesignMode)
            {
                return;
            }

            cbDiagEnabled.CheckedChanged += cbDiagEnabled_CheckedChanged;
            cbSignalType.SelectedIndexChanged += cbiSignalType_SelectedIndexChanged;
            cbiPin.SelectedIndexChanged += cbPin_SelectedIndexChanged;
        }

        /// <summary>
        /// Null when WizardData is of another type.
        /// </summary>
        internal AnalogSourceWizardData AnalogSourceWizardData
        {
            get { return WizardData as AnalogSourceWizardData; }
        }

        /// <summary>
        /// Reads the pin from the selected image item's Tag, falling back to the wizard's stored
        /// pin when nothing is selected.
        /// </summary>
        private void cbPin_SelectedIndexChanged(object sender, EventArgs e)
        {
            Pin pin = cbiPin.SelectedItem != null ?
                      (cbiPin.SelectedItem as ImageItem).Tag as Pin :
                      AnalogSourceWizardData.Pin;
            updatePinControls(pin);
        }

        /// <summary>
        /// A signal type change reruns the same pin lookup so that pull-up enabling follows the new
        /// signal.
        /// </summary>
        private void cbiSignalType_SelectedIndexChanged(object sender, EventArgs e)
        {
            Pin pin = cbiPin.SelectedItem != null ?
                      (cbiPin.SelectedItem as ImageItem).Tag as Pin :
                      AnalogSourceWizardData.Pin;

            updatePinControls(pin);
        }

        /// <summary>
        /// Recomputes every pin-dependent control. Pull-up is hidden for LVDT and frequency pins,
        /// and the sensor type shows only for frequency pins on platforms that allow hardware
        /// selection. Range-monitor controls are reset from the stored wizard data, so unsaved
        /// checkbox and value edits are replaced on each call.
        /// </summary>
        private void updatePinControls(Pin pin)
        {
            lblPullup.Visible = cbPullup.Visible = !(pin is PinLVDT) && !(pin is PinFrequency);

            lblLVDTVoltage.Visible = cbLVDTVoltage.Visible = 
            lblLVDTFreq.Visible = cbLVDTFreq.Visible = pin is PinLVDT;

            pnlDiagRangeMon.Visible = (pin is PinAnalogBase) &&
                                       mShowRangeMon &&
                                       ((Platform)AnalogSourceWizardData.Device).supportsDiagRangeMonitoring();

            PinAnalogBase.RangeMonType rangeMon = AnalogSourceWizardData.RangeMon;
            pnlDiagRangeMonValues.Enabled = cbDiagEnabled.Checked = rangeMon.State;
            nudDiagRangeMonMin.Value = rangeMon.Min;
            nudDiagRangeMonMax.Value = rangeMon.Max;

            lblSensorType.Visible = cbSensorType.Visible =
                pin is PinFrequency && (PullUpWizardData.Device as Platform).supportsPinFreqHardwareSelection();

            PinAnalogDual aDual = pin as PinAnalogDual;

            // A null pin gives false and disables pull-up; for a dual pin this is overridden below
            // once signal types are listed.
            lblPullup.Enabled = cbPullup.Enabled = pin?.PinPropertiesEditable() ?? false;

            if (aDual == null)
            {
                lblSignalType.Visible = cbSignalType.Visible =
                lblGain.Visible = cbGain.Visible =
                lblInputRange.Visible = cbInputRange.Visible = false;

                return;
            }

            // The dual-pin group is shown only when the signal-type list has entries; with an
            // empty list its visibility is left as it was.
            if (cbSignalType.Items.Count > 0)
            {
                lblSignalType.Visible = cbSignalType.Visible =
                lblGain.Visible = cbGain.Visible =
                lblInputRange.Visible = cbInputRange.Visible = true;

                // Pull-up is enabled only for SingleEnded; any other InputSignal value disables it
                // even when the pin allows editing.
                InputSignal signal = (InputSignal)EnumDesc.GetValue(typeof(InputSignal), cbSignalType.SelectedItem.ToString());

                lblPullup.Enabled = cbPullup.Enabled = signal == InputSignal.SingleEnded;

                lblInputRange.Enabled = cbInputRange.Enabled =
                lblGain.Enabled = cbGain.Enabled = true;
            }
        }

        /// <summary>
        /// Keeps the min and max value controls usable only while monitoring is ticked.
        /// </summary>
        private void cbDiagEnabled_CheckedChanged(object sender, EventArgs e)
        {
            pnlDiagRangeMonValues.Enabled = cbDiagEnabled.Checked;
        }

        /// <summary>
        /// Disposes the components container only on an explicit dispose, then lets the base panel
        /// release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets scaling, size and the wizard description; the numeric controls are wrapped in
        /// BeginInit and EndInit and layout is suspended while properties change.
        /// </summary>
        private void InitializeComponent()
        {
            ((ISupportInitialize)nudDiagRangeMonMax).BeginInit();
            ((ISupportInitialize)nudDiagRangeMonMin).BeginInit();
            SuspendLayout();
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Description = "Configure the analog pin properties.";
            Name = "PanelPinAnalog";
            Size = new System.Drawing.Size(600, 405);
            ((ISupportInitialize)nudDiagRangeMonMax).EndInit();
            ((ISupportInitialize)nudDiagRangeMonMin).EndInit();
            ResumeLayout(false);
        }
    }
}
