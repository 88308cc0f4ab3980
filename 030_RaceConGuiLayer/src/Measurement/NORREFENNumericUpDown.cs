using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;
using RaceCon.Framework;
using RaceCon.A2L;
using NORREFEN.Ixdalin.Controls;
using NORREFEN.Ixdalin.Designer;
using RaceCon.Helpers;
using RaceCon.Model;
using RaceCon.Model.MeasurementElements;
using RaceCon.Model.Signals;
using RaceCon.Tools;

using App = RaceCon.Resources;

namespace RaceCon.GuiLayer.Measurement
{
    /// <summary>
    /// NORREFEN NumericUpDown base class for use with <see cref="MeasurementElement"/>.
    /// </summary>
    /// <remarks>
    /// Use the <see cref="NORREFENMeasurementSheet"/> to handle this class.
    /// </remarks>
    internal sealed class NORREFENNumericUpDown : NORREFENBase
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="sheet">Reference to the parent measurement sheet.</param>
        /// <param name="me">Reference to the measurement element.</param>
        /// <param name="norrefenCtrl">Reference to the NORREFEN control.</param>
        public NORREFENNumericUpDown(NORREFENMeasurementSheet sheet, MeasurementNumericUpDownElement me, Control norrefenCtrl)
            : base(sheet, me, norrefenCtrl)
        {
            // Properties are applied before the handlers are attached, so initial setup does not
            // write values back.
            SetPropertiesCtrl();

            // Attach Events

            DescribedNumericUpDown NORREFENCntrl = (DescribedNumericUpDown)NORREFENControl;

            // Every handler attached here is detached in Dispose with a matching delegate.
            NORREFENCntrl.ResetIncrement += new EventHandler<ResetIncrementEventArgs>(mNORREFENControl_ResetIncrement);
            NORREFENCntrl.ValueChanged += new EventHandler<ObjectValueChangedEventArgs>(mNORREFENControl_ValueChanged);
            NORREFENCntrl.ResetValue += new EventHandler<ResetValueEventArgs>(mNORREFENControl_ResetValue);
            NORREFENCntrl.UpButtonClick += new EventHandler(mNORREFENControl_UpButtonClick);
            NORREFENCntrl.DownButtonClick += new EventHandler(mNORREFENControl_DownButtonClick);
            NORREFENCntrl.EditTextValidating += new EventHandler<EditTextEventArgs>(Ctrl_EditTextValidating);
            NORREFENCntrl.ConstrainLimitViolation += ConstrainLimitViolation;
            NORREFENCntrl.MessageBoxEvent += MessageBoxEvent;
        }

        /// <summary>
        /// Gets a list of toolstrip items to change the element type.
        /// </summary>
        /// <returns>List of toolstrip items</returns>
        private protected override IEnumerable<ToolStripMenuItem> getElementAlternatives()
        {
            return new[] {
                CreateChangeTo(typeof(MeasurementKnobElement), App.Properties.Resources.strMuVKnob, App.Properties.Resources.knob_16),
                };
        }

        /// <summary>
        /// Sets the properties of the control.
        /// </summary>
        private protected override void SetPropertiesCtrl()
        {
            DescribedNumericUpDown NORREFENCntrl = (DescribedNumericUpDown)NORREFENControl;
            MeasurementNumericUpDownElement ME = (MeasurementNumericUpDownElement)MeasurementElement;

            NORREFENCntrl.FontAutoSize = ME.FontAutoSize;
            NORREFENCntrl.Description = ME.Title;
            NORREFENCntrl.Font = ME.Font;
            NORREFENCntrl.DescriptionTextAlignment = ME.DescriptionTextAlignment;
            NORREFENCntrl.UnitTextAlignment = ME.UnitTextAlignment;
            NORREFENCntrl.TextAlignment = ME.TextAlignment;
            NORREFENCntrl.Format = ((MeasurementNumericUpDownElement)MeasurementElement).Format;
            NORREFENCntrl.DecimalPlaces = (int)((MeasurementNumericUpDownElement)MeasurementElement).DecimalPlaces;
            NORREFENCntrl.Increment = ME.Increment;
            NORREFENCntrl.Unit = ((MeasurementNumericUpDownElement)MeasurementElement).Unit;
            // The unit is shown only in raw format; the same rule is reapplied on each value
            // update.
            NORREFENCntrl.UnitVisible = NORREFENCntrl.Format == NORREFEN.Ixdalin.Controls.ValueObjectTypes.Raw;

            Characteristic ch = MeasurementElement.getLinkedDragDropElement() as Characteristic;

            if (ch != null)
            {
                double min = 0, max = 0;
                ch.getHardLimits(true, ValueRequestType.Original, ref min, ref max);

                // The characteristic's Min and Max become a yellow, non-blinking alarm band, while
                // the hard limits become the control's Minimum and Maximum.
                NORREFENCntrl.HardLimitBlinking = true;
                NORREFENCntrl.AlarmLow = ch.Min;
                NORREFENCntrl.AlarmHigh = ch.Max;
                NORREFENCntrl.AlarmBlinking = false;
                NORREFENCntrl.AlarmHighColor = Color.Yellow;
                NORREFENCntrl.AlarmLowColor = Color.Yellow;
                NORREFENCntrl.AlarmHighEnabled = true;
                NORREFENCntrl.AlarmLowEnabled = true;

                // The value is loaded before Minimum and Maximum are set; moving these lines
                // changes which range the initial value is checked against.
                updateFromCharacteristicValue(ch, false);

                NORREFENCntrl.Minimum = min;
                NORREFENCntrl.Maximum = max;
            }

            // Cell widths depend on the element's width and auto-width flag and are recalculated
            // on every property refresh.
            SetCellWidths(NORREFENCntrl, ME.Size.Width, ME.AutoCellWidth);
            base.SetPropertiesCtrl();
        }

        /// <summary>
        /// Updates the value of the linked characteristic in the NORREFEN control if neccessary.
        /// </summary>
        internal override void updateFromCharacteristicValue(Characteristic characteristic, bool forceUpdate)
        {
            if (characteristic.Type != A2LCharacteristicType.Value) // this ctrl is only for value
            {
                removeNotFittingSource(characteristic);
                return;
            }

            DescribedNumericUpDown NORREFENCntrl = (DescribedNumericUpDown)NORREFENControl;
            NORREFENCntrl.UnitVisible = NORREFENCntrl.Format == NORREFEN.Ixdalin.Controls.ValueObjectTypes.Raw;

            var curReadOnly = NORREFENCntrl.ReadOnly;
            var readOnlyNew = characteristic.isReadOnly() || (MeasurementElement != null && ((BoxElement)MeasurementElement).IsProtected(false));

            // ReadOnly is only assigned when it changes, which keeps the cyclic update from
            // resetting the control each cycle.
            if (curReadOnly != readOnlyNew)
            {
                NORREFENCntrl.ReadOnly = readOnlyNew;
                NORREFENCntrl.DescriptionReadOnly = readOnlyNew; // inherit it to the description as well
            }

            if (!characteristic.isDataValid())
            {
                // Invalid data shows "---", written only once until a valid value or a write
                // resets mLastStringSet.
                if (mLastStringSet != "---")
                {
                    mLastStringSet = NORREFENCntrl.DisplayValue = "---";
                }

                return;
            }

            // The raw value is rounded and formatted in the control's display format and decimal
            // places, giving both the shown text and the numeric value.
            var value = characteristic.CurrentValue.getValues(ValueObjectFormat.Raw, ValueRequestType.Original, true, null);
            NORREFENBase.toRoundedFormattedString((double)value, characteristic.DataType, characteristic.getA2LCompuMethod(),
                NORREFENBase.getDisplayFormat(NORREFENCntrl.Format), NORREFENCntrl.DecimalPlaces, out double val, out string format);

            NORREFENCntrl.DisplayValue = format;
            NORREFENCntrl.Value = val;

            mLastStringSet = format;

            IsStateSet = true;

            NORREFENCntrl.Increment = characteristic.StepSize;

            var inactiveRawValue = characteristic.InactiveValue.getValues(ValueObjectFormat.Raw, ValueRequestType.Original, true, null);
            NORREFENBase.toRoundedFormattedString((double)inactiveRawValue, characteristic.DataType, characteristic.getA2LCompuMethod(),
                NORREFENBase.getDisplayFormat(NORREFENCntrl.Format), NORREFENCntrl.DecimalPlaces, out double inactiveRawValueRounded, out string rpFormat);

            // The reference value is rounded the same way as the current one, so only a visible
            // difference shows an arrow; Down means the reference lies below the current value...
            // rather, the arrow points Down when the reference is greater than the current value
            // and Up when it is smaller.
            if (inactiveRawValueRounded == val)
                NORREFENCntrl.ReferenceIndicator = ReferenceIndicator.None;
            else
                NORREFENCntrl.ReferenceIndicator = inactiveRawValueRounded > val ? ReferenceIndicator.Down : ReferenceIndicator.Up;

        }

        /// <summary>
        /// Cyclic call for general cyclic update of e.g. measurement state and monitoring value or similar.
        /// </summary>
        internal override void cyclicUpdateData()
        {

            var cUpdate = GetCharacteristicToUpdate();
            if (cUpdate != null)
                updateFromCharacteristicValue(cUpdate, false);

            base.cyclicUpdateData();
        }

        /// <summary>
        /// Round to the qualified count of decimal places regarding the increment
        /// </summary>
        /// <param name="value">Value to round</param>
        /// <param name="increment">Increment</param>
        /// <returns>Rounded value</returns>
        private double RoundToQualifiedDecimalPlaces(double value, double increment)
        {
            DescribedNumericUpDown NORREFENCntrl = (DescribedNumericUpDown)NORREFENControl;
            // F15 with trailing zeros trimmed leaves only the significant decimals: 0.25 becomes
            // "0.25" and gives 2 places, while 1.0 becomes "1." and gives 0.
            string incString = increment.ToString("F15", CultureInfo.InvariantCulture).TrimEnd('0');
            // change is here: take the max of incString and displayed decimal count, because one increment needs no more decimal places than
            // displayed (can happen when switching to a2l units with less increment count)!
            int decimals = Math.Max(NORREFENCntrl.DecimalPlaces, incString.Substring(incString.IndexOf(".")).Length - 1);

            //decimals could be out of range for a double (decimals are equal to the trailing zeros of your double)
            if (decimals > 15)
            {
                decimals = 15;
            }
            else if (decimals < 0)
            {
                decimals = 0;
            }

            return Math.Round(value, decimals);
        }

        //----------------------------------------------------------------------
        // Events
        //----------------------------------------------------------------------

        /// <summary>
        /// NumericUpDown's Validated Event
        /// </summary>
        /// <param name="sender">Event Sender</param>
        /// <param name="e">Event Arguments</param>
        private void Ctrl_EditTextValidating(object sender, EditTextEventArgs e)
        {
            if (NORREFENMeasurementSheet.InEvents)
                return;

            Characteristic characteristic = mCurrentlyLinkedSource as Characteristic;
            if (characteristic == null)
                return;

            DescribedNumericUpDown NORREFENCntrl = (DescribedNumericUpDown)NORREFENControl;
            // Parsing of typed text is skipped while the sheet is setting values and when no
            // characteristic is linked.
            ParseEditedText(characteristic, e, NORREFENCntrl.DecimalPlaces);
        }

        private void mNORREFENControl_ValueChanged(object sender, ObjectValueChangedEventArgs e)
        {
            if (NORREFENMeasurementSheet.InEvents)
                return;

            try
            {
                // Only double values are written; any other payload is ignored.
                if (e.NewValue is double)
                    writeValue((double)e.NewValue);
                // DANGER: this value has to be already 100% rounded (i.e. to characteristic steps) because else the AL control will change it's value, emitting another event which hasn't the old value stored and overwrite the value in the LCM!
            }
            catch (System.ApplicationException)
            {
            }
        }

        private void mNORREFENControl_ResetValue(object sender, ResetValueEventArgs e)
        {
            ResetSingleValueToRP();
            // The increment is refreshed only when the reset runs during sheet events; a reset
            // from the user leaves the increment as it is.
            if (NORREFENMeasurementSheet.InEvents)
            {
                Characteristic ch = mCurrentlyLinkedSource as Characteristic;
                if (ch != null)
                {
                    ((DescribedNumericUpDown)NORREFENControl).Increment = ch.getIncrements();
                }
            }
        }

        private void mNORREFENControl_UpButtonClick(object sender, EventArgs e)
        {
            incrementValue();
        }

        private void mNORREFENControl_DownButtonClick(object sender, EventArgs e)
        {
            decrementValue();
        }

        private bool writeValue(double newValue)
        {
            Characteristic characteristic = mCurrentlyLinkedSource as Characteristic;
            if (characteristic == null)
                return false;

            // Clearing the last string makes the next update redraw even if the formatted text is
            // unchanged.
            mLastStringSet = null; // force refresh

            var success = characteristic.writeValue(newValue, ValueObjectFormat.Physical);

            return success;
        }

        private void mNORREFENControl_ResetIncrement(object sender, ResetIncrementEventArgs e)
        {
            if (!NORREFENMeasurementSheet.InEvents)
            {
                Characteristic ch = mCurrentlyLinkedSource as Characteristic;
                if (ch != null)
                {
                    // Setting 0 resets the step size; the element then stores whatever step size
                    // the characteristic reports.
                    ch.StepSize = 0;
                    MeasurementNumericUpDownElement ME = (MeasurementNumericUpDownElement)MeasurementElement;
                    ME.Increment = ch.StepSize;
                }
            }

        }

        /// <summary>
        /// - method that increments Raw as well as Physical value of the assigned Characteristic.
        /// - rounds value with Qualifier.
        /// </summary>
        private void incrementValue()
        {
            if (NORREFENMeasurementSheet.InEvents)
                return;

            var ch = mCurrentlyLinkedSource as Characteristic;
            if (ch == null)
                return;

            var NORREFENCntrl = NORREFENControl as DescribedNumericUpDown;

            // The local add-and-clamp path is used only in raw format without a verbal conversion;
            // all other cases leave stepping to the characteristic.
            if (NORREFENCntrl.Format == NORREFEN.Ixdalin.Controls.ValueObjectTypes.Raw && !ch.isVerbalConversion())
            {   // this is for the raw value only
                double value = (double)ch.getValueObject(ValueObjectType.Raw);
                // The value is rounded before stepping so float residue does not build up:
                // 0.30000000000000004 with increment 0.1 becomes 0.3, then 0.4.
                value = RoundToQualifiedDecimalPlaces(value, NORREFENCntrl.Increment);
                value += NORREFENCntrl.Increment;

                // The result is clamped to the control Maximum, so stepping near the top lands on
                // the limit rather than past it.
                if (value > NORREFENCntrl.Maximum)
                    value = NORREFENCntrl.Maximum;

                mLastStringSet = null; // force refresh
                ch.writeValue(value, ValueObjectFormat.Raw);
            }
            else // PHYS mode or raw increment
                ch.IncDecRawValueAndWrite(true);

        }

        /// <summary>
        /// - method that decrements Raw as well as Physical value of the assigned Characteristic.
        /// - rounds value with Qualifier.
        /// </summary>
        private void decrementValue()
        {
            if (NORREFENMeasurementSheet.InEvents)
                return;

            var ch = mCurrentlyLinkedSource as Characteristic;
            if (ch == null)
                return;

            var NORREFENCntrl = NORREFENControl as DescribedNumericUpDown;

            if (NORREFENCntrl.Format == NORREFEN.Ixdalin.Controls.ValueObjectTypes.Raw && !ch.isVerbalConversion())
            {   // this is for the raw value only
                double value = (double)ch.getValueObject(ValueObjectType.Raw);
                value = RoundToQualifiedDecimalPlaces(value, NORREFENCntrl.Increment);
                value -= NORREFENCntrl.Increment;

                // The result is clamped to the control Minimum, mirroring the clamp in
                // incrementValue.
                if (value < NORREFENCntrl.Minimum)
                    value = NORREFENCntrl.Minimum;

                mLastStringSet = null; // force refresh
                ch.writeValue(value, ValueObjectFormat.Raw);
            }
            else // PHYS mode or raw increment
                ch.IncDecRawValueAndWrite(false);
        }

        /// <summary>
        /// Detaches every handler attached in the constructor before the base releases the control.
        /// </summary>
        private protected override void Dispose()
        {
            DescribedNumericUpDown NORREFENCntrl = (DescribedNumericUpDown)NORREFENControl;

            NORREFENCntrl.ResetIncrement -= new EventHandler<ResetIncrementEventArgs>(mNORREFENControl_ResetIncrement);
            NORREFENCntrl.ValueChanged -= new EventHandler<ObjectValueChangedEventArgs>(mNORREFENControl_ValueChanged);
            NORREFENCntrl.ResetValue -= new EventHandler<ResetValueEventArgs>(mNORREFENControl_ResetValue);
            NORREFENCntrl.UpButtonClick -= new EventHandler(mNORREFENControl_UpButtonClick);
            NORREFENCntrl.DownButtonClick -= new EventHandler(mNORREFENControl_DownButtonClick);
            NORREFENCntrl.EditTextValidating -= new EventHandler<EditTextEventArgs>(Ctrl_EditTextValidating);
            NORREFENCntrl.ConstrainLimitViolation -= ConstrainLimitViolation;
            NORREFENCntrl.MessageBoxEvent -= MessageBoxEvent;

            base.Dispose();
        }

    }
}
