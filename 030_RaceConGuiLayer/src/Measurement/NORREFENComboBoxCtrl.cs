/*
 * Binds a DescribedComboBox to a numeric measurement element. SetPropertiesCtrl copies layout
 * settings from the element. When a characteristic is linked, it also loads the characteristic's
 * hard limits and, for a verbal conversion method, the list of verb texts, then pulls the current
 * value through updateFromCharacteristicValue. That same update runs on each cyclic refresh and
 * after each typed value is written. User input flows back the other way: a chosen item is mapped
 * to its raw value and written, and a typed value is written as it is, both only outside
 * NORREFENMeasurementSheet.InEvents. The handlers hooked in the constructor are unhooked in
 * Dispose.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using NORREFEN.Ixdalin.Controls;
using NORREFEN.Ixdalin.Designer;
using App.Properties;
using GardeVik;
using RaceCon.A2L;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.MeasurementElements;
using RaceCon.Model.Signals;

namespace RaceCon.GuiLayer.Measurement
{
    /// <summary>
    /// Norrefen combo box ctrl.
    /// </summary>
    internal sealed class NORREFENComboBoxCtrl : NORREFENBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NORREFENComboBoxCtrl"/> class.
        /// </summary>
        /// <param name="sheet">The sheet.</param>
        /// <param name="me">The me.</param>
        /// <param name="norrefenCtrl">The norrefen ctrl.</param>
        public NORREFENComboBoxCtrl(NORREFENMeasurementSheet sheet, MeasurementNumericUpDownElement me, System.Windows.Forms.Control norrefenCtrl)
          : base(sheet, me, norrefenCtrl)
        {
            // Properties are applied before any handler is attached, so the item and value changes
            // made during setup reach none of the handlers below.
            this.SetPropertiesCtrl();
            var comboBox = (DescribedComboBox)this.NORREFENControl;
            comboBox.SelectedIndexChanged += this.combobox_SelectedIndexChanged;
            comboBox.ValueChanged += ComboBox_ValueChanged;
            comboBox.ResetValue += this.combobox_ResetValue;
            comboBox.ConstrainLimitViolation += this.ConstrainLimitViolation;
            comboBox.EditTextValidating += this.ComboBox_EditTextValidating;
            comboBox.MessageBoxEvent += this.MessageBoxEvent;


        }





        #region Override
        /// <summary>
        /// Gets element alternatives.
        /// </summary>
        /// <returns>A list of toolStripMenuItems.</returns>
        private protected override IEnumerable<System.Windows.Forms.ToolStripMenuItem> getElementAlternatives()
        {
            // The only alternative offered is a change to a knob element.
            return new[] { this.CreateChangeTo(typeof(MeasurementKnobElement), Resources.strMuVKnob, Resources.knob_16) };
        }

        /// <summary>
        /// Sets the properties to the better version of the control.
        /// </summary>
        private protected override void SetPropertiesCtrl()
        {
            var ctrl = (DescribedComboBox)this.NORREFENControl;
            var elementL = (MeasurementNumericUpDownElement)this.MeasurementElement;

            ctrl.Description = elementL.Title;
            ctrl.FontAutoSize = elementL.FontAutoSize;
            ctrl.Font = elementL.Font;
            ctrl.DescriptionTextAlignment = elementL.DescriptionTextAlignment;
            ctrl.UnitTextAlignment = elementL.UnitTextAlignment;
            ctrl.TextAlignment = elementL.TextAlignment;
            ctrl.Format = elementL.Format;

            // Without a linked characteristic the item list is emptied and no limits, alarms or
            // value are set.
            var characteristic = elementL.getLinkedDragDropElement() as Characteristic;

            if (characteristic != null)
            {
                // set hard limit to Min-Max
                double hardLowerLimit = double.MinValue;
                double hardUpperLimit = double.MaxValue;
                characteristic.getHardLimits(true, ValueRequestType.ActivePage, ref hardLowerLimit, ref hardUpperLimit);
                ctrl.HardLimitBlinking = true;
                // The alarm thresholds sit exactly on the hard limits, so the yellow alarm colour
                // marks the hard-limit range without blinking, while the hard-limit indication
                // itself blinks.
                ctrl.AlarmLow = hardLowerLimit;
                ctrl.AlarmHigh = hardUpperLimit;
                ctrl.AlarmBlinking = false;
                ctrl.AlarmHighColor = Color.Yellow;
                ctrl.AlarmLowColor = Color.Yellow;
                ctrl.AlarmHighEnabled = true;
                ctrl.AlarmLowEnabled = true;

                var verbsMethod = characteristic.getA2LCompuMethod() as A2LCompuMethodVerbal;
                if (verbsMethod != null)
                {
                    // Items are the verb texts in the dictionary's enumeration order;
                    // updateFromCharacteristicValue counts positions in that same order, so the
                    // two must stay in step for the selected index to point at the right text.
                    ctrl.Items = new List<string>(verbsMethod.VerbsDict.Values).ToArray();
                    ctrl.ItemsMap = verbsMethod.VerbsDict;
                    ctrl.DefaultValue = verbsMethod.DefaultValue;
                }

                this.updateFromCharacteristicValue(characteristic);

                ctrl.Minimum = hardLowerLimit;
                ctrl.Maximum = hardUpperLimit;
            }
            else
            {
                ctrl.Items = null;
            }

            // Cell widths come from the element's pixel width and its auto-cell-width flag, and
            // are set before the base class applies its shared settings.
            SetCellWidths(ctrl, this.MeasurementElement.Size.Width, elementL.AutoCellWidth);

            base.SetPropertiesCtrl();
        }

        /// <summary>
        /// Updates value property from value read from characteristic.
        /// </summary>
        /// <param name="characteristic">Characteristic</param>
        /// <param name="forceUpdate">if true, forces update in any case; false: update only if value changed</param>
        internal override void updateFromCharacteristicValue( Characteristic characteristic, bool forceUpdate = false )
        {
            // Any exception is logged and swallowed, so a failing read leaves the control showing
            // whatever it showed before.
            try
            {
                var ctrl = (DescribedComboBox)this.NORREFENControl;

                // ignore everything but single values
                if (characteristic.Type != A2LCharacteristicType.Value)
                {
                    // A combo box can only show one scalar, so any characteristic type other than
                    // Value drops the link and nothing else is updated.
                    removeNotFittingSource( characteristic );
                    return;
                }

                // update value
                var isReadOnly = (characteristic.isReadOnly()) || ((this.MeasurementElement != null) && this.MeasurementElement.IsProtected(false));
                ctrl.ReadOnly = isReadOnly;
                ctrl.DescriptionReadOnly = isReadOnly;

                // Without a verbal conversion method only the read-only state is refreshed; value,
                // selection and reference indicator stay as they were.
                if (characteristic.getA2LCompuMethod() is A2LCompuMethodVerbal verbsMethod)
                {
                    var currentValue = characteristic.getValueObject(ValueObjectType.CalibrationValue) as string;
                    var currentIndex = 0;
                    var selectedIndex = -1;

                    // Finds the position of the verb text equal to the current calibration value;
                    // if several verbs share that text the last one wins, and no match leaves -1.
                    foreach (KeyValuePair<long, string> kvp in verbsMethod.VerbsDict)
                    {
                        if (kvp.Value == currentValue)
                        {
                            selectedIndex = currentIndex;
                        }

                        currentIndex++;
                    }

                    // mind: keep the order ! first set the value, then set the selected index
                    // because ComboBox->Value is not changed if the value is not in the Items list
                    
                    var activeCharacteristicValue = characteristic.CurrentValue;
                    // The unconstrained active-page value is rounded and formatted for the
                    // control's display format; the control keeps the rounded number and shows the
                    // formatted string.
                    var ctrlValue = (double)activeCharacteristicValue.getValues(ValueObjectFormat.Unconstrained, ValueRequestType.ActivePage);

                    double rounded;
                    string roundedFormat;
                    toRoundedFormattedString(ctrlValue, characteristic.DataType, characteristic.getA2LCompuMethod(), getDisplayFormat(ctrl.Format), 2, out rounded, out roundedFormat);

                    ctrl.Value = rounded;
                    ctrl.DisplayValue = roundedFormat;
                    this.IsStateSet = true;
                    ctrl.SelectedIndex = selectedIndex;

                    // The inactive value serves as the reference: for example, active 3 against
                    // reference 1 shows the top triangle, 1 against 3 shows the bottom one, and
                    // values equal within double.Epsilon show none.
                    var reference = characteristic.InactiveValue;
                    var referenceValue = (double)reference.getValues(ValueObjectFormat.Unconstrained, ValueRequestType.ActivePage);
                    if (Math.Abs(ctrlValue - referenceValue) < double.Epsilon)
                    {
                        ctrl.ReferenceIndicator = ReferenceIndicator.None;
                    }
                    else if (ctrlValue > referenceValue)
                    {
                        ctrl.ReferenceIndicator = ReferenceIndicator.TopTriangle;
                    }
                    else
                    {
                        ctrl.ReferenceIndicator = ReferenceIndicator.BottomTriangle;
                    }
                }
            }
            catch (Exception ex)
            {
                RcLogger.Error(this, "caught NORREFEN exception", ex);
            }
        }
     
        /// <summary>
        /// Cyclic update.
        /// </summary>
        internal override void cyclicUpdateData()
        {
            // get measurementElement - value
            var characteristicL = this.GetCharacteristicToUpdate();

            // set value to CB
            if (characteristicL != null)
            {
                // The refresh only happens when GetCharacteristicToUpdate returns a
                // characteristic; the base class's cyclic work runs in either case.
                this.updateFromCharacteristicValue(characteristicL);
            }

            base.cyclicUpdateData();
        }

        /// <summary>
        /// Event if Edit text is changed.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">The arguments.</param>
        private void ComboBox_EditTextValidating(object sender, EditTextEventArgs e)
        {
            // Typed text is parsed against the linked characteristic only outside sheet event
            // processing and only when a characteristic is linked.
            if (!NORREFENMeasurementSheet.InEvents)
            {
                if (this.mCurrentlyLinkedSource is Characteristic characteristic)
                {
                    ParseEditedText(characteristic, e);
                }
            }
        }


        /// <summary>
        /// Event if the value is changed.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">The arguments.</param>
        private void ComboBox_ValueChanged(object sender, ObjectValueChangedEventArgs e)
        {
            // Only the ConstrainedUnformatted notification is acted on; notifications in other
            // formats and null values are ignored.
            if (!NORREFENMeasurementSheet.InEvents && e.Format == ValueObjectTypes.ConstrainedUnformatted)
            {
                if (this.mCurrentlyLinkedSource is Characteristic characteristic && e.NewValue != null)
                {
                    characteristic.writeValue((double)e.NewValue, ValueObjectFormat.Unconstrained);
                    // Re-reading after the write refreshes the rounded display, the selected verb
                    // and the reference indicator from what the characteristic now holds.
                    this.updateFromCharacteristicValue(characteristic);
                }
            }
        }

        /// <summary>
        /// Event if a new item is selected.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">The arguments.</param>
        private void combobox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!NORREFENMeasurementSheet.InEvents && this.mCurrentlyLinkedSource is Characteristic characteristic)
            {
                var ctrl = (DescribedComboBox)this.NORREFENControl;
                var verbsMethod = characteristic.getA2LCompuMethod() as A2LCompuMethodVerbal;

                // The index must lie inside the item array; casting to object[] works on the
                // string[] set in SetPropertiesCtrl through array covariance.
                if (verbsMethod != null && ctrl.SelectedIndex >= 0 && ((object[])ctrl.Items).Length > ctrl.SelectedIndex)
                {
                    var str = ((object[])ctrl.Items)[ctrl.SelectedIndex] as string;
                    
                    if(str != null)
                    {
                        // The displayed text is mapped back to its raw number through the verbal
                        // method and written unconstrained; unlike ComboBox_ValueChanged, no
                        // re-read follows.
                        var rawValue = verbsMethod.ToRaw(str);
                        characteristic.writeValue((double)rawValue, ValueObjectFormat.Unconstrained);
                    }
                }
            }
        }

        /// <summary>
        /// Event if reset value.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">The arguments.</param>
        private void combobox_ResetValue(object sender, ResetValueEventArgs e)
        {
            // The reset is handed to the base class's ResetSingleValueToRP.
            this.ResetSingleValueToRP();
        }

        /// <summary>
        /// Disposes.
        /// </summary>
        private protected override void Dispose()
        {
            var ctrl = (DescribedComboBox)this.NORREFENControl;

            // Detaches the six handlers attached in the constructor before the base class
            // disposes.
            ctrl.SelectedIndexChanged -= this.combobox_SelectedIndexChanged;
            ctrl.ResetValue -= this.combobox_ResetValue;
            ctrl.ValueChanged -= ComboBox_ValueChanged;
            ctrl.ConstrainLimitViolation -= this.ConstrainLimitViolation;
            ctrl.EditTextValidating -= this.ComboBox_EditTextValidating;
            ctrl.MessageBoxEvent -= this.MessageBoxEvent;

            base.Dispose();
        }
        #endregion
    }
}
