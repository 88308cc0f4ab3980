using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RaceCon.Framework;
using RaceCon.A2L;
using RaceCon.Model;
using RaceCon.Model.Signals;
using RaceCon.Model.MeasurementElements;
using NORREFEN.Ixdalin.Controls;
using RaceCon.Helpers;
using RaceCon.Tools;
using NORREFEN.Ixdalin.Designer;

using App = RaceCon.Resources;

namespace RaceCon.GuiLayer.Measurement
{
    /// <summary>
    /// NORREFEN Knob base class for use with <see cref="MeasurementElement"/>.
    /// </summary>
    /// <remarks>
    /// Use the <see cref="NORREFENMeasurementSheet"/> to handle this class.
    /// </remarks>
    internal sealed class NORREFENKnob : NORREFENBase
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="sheet">Reference to the parent measurement sheet.</param>
        /// <param name="me">Reference to the measurement element.</param>
        /// <param name="norrefenCtrl">Reference to the NORREFEN control.</param>
        public NORREFENKnob(NORREFENMeasurementSheet sheet, MeasurementKnobElement me, Control norrefenCtrl)
            : base(sheet, me, norrefenCtrl)
        {
            // Control properties are pushed before any handler is attached, so the setters used
            // here cannot raise ValueChanged back into the characteristic.
            SetPropertiesCtrl();

            // Attach Events

            Knob NORREFENCntrl = (Knob)NORREFENControl;

            // Every handler attached here is detached in Dispose with a matching delegate; a new
            // event must be added in both places or the control keeps this object alive.
            NORREFENCntrl.ValueChanged += new EventHandler<DoubleValueChangedEventArgs>(knob_ValueChanged);
            NORREFENCntrl.ResetValue += new EventHandler<ResetValueEventArgs>(knob_ResetValue);
            NORREFENCntrl.ResetIncrement += new EventHandler<ResetIncrementEventArgs>(knob_ResetIncrement);
            NORREFENCntrl.ConstrainLimitViolation += ConstrainLimitViolation;

        }

        /// <summary>
        /// Gets a list of toolstrip items to change the element type.
        /// </summary>
        /// <returns>List of toolstrip items</returns>
        private protected override IEnumerable<ToolStripMenuItem> getElementAlternatives()
        {
            // Only the up/down editor is offered as an alternative, so the knob can be switched to
            // exactly one other element type.
            return new[] {
                CreateChangeTo(typeof(MeasurementNumericUpDownElement), App.Properties.Resources.strMuVValue, App.Properties.Resources.muv_element_01_16x16),
                };
        }

        /// <summary>
        /// Handle to set the properties of the NORREFEN control.
        /// </summary>
        internal override void SetPropertyFromCtrl(object norrefenObj, string propertyName, object valueNew, BoxElement target = null)
        {
            // Knob property names are mapped to the element's names so the base class writes the
            // edit to the right element property; names not listed pass through unchanged.
            switch (propertyName)
            {
                case nameof(Knob.ChannelName):
                    propertyName = nameof(MeasurementKnobElement.Name);
                    break;
                case nameof(Knob.ChannelUnit):
                    propertyName = nameof(MeasurementKnobElement.Unit);
                    break;
                case nameof(Knob.HardMin):
                    propertyName = nameof(MeasurementKnobElement.Minimum);
                    break;
                case nameof(Knob.HardMax):
                    propertyName = nameof(MeasurementKnobElement.Maximum);
                    break;
                case nameof(Knob.ValueIncrement):
                    propertyName = nameof(MeasurementKnobElement.Increment);
                    break;
            }
            
            base.SetPropertyFromCtrl(norrefenObj, propertyName, valueNew);
        }

        /// <summary>
        /// Sets the properties of the NORREFEN control with the values defined in the measurement element.
        /// </summary>
        /// <remarks>
        /// <para>
        /// There are to types of minimum/maximum, the hard minimum/maximum and the soft minimum/maximum.
        /// Hard limits are intended to define the absolute physical and mechanical limits of the measurement. 
        /// They define the scaling and grid of the measurement element.
        /// Soft limits are intended to verify a value's plausibility. Values that are out of this range or values that are invalid, mis-fitting, or of similar undetermined nature will be filtered out, hereby helping the user to primarily see plausible values. 
        /// They also define the lowest and highest value of the RaceCon scale.
        /// Since the soft limits are contained with the hard limits, it can be declared as follows:
        /// Hard limits: They are the "umbrella limits" or the absolute range in which values are plausible.
        /// Soft limits: They resemble the actual limits which are taken into the scaling of the measurement irregardless of other factors that are to be considered for plausibility checks, like the chosen lowpass frequency.
        /// </para>
        /// </remarks>
        private protected override void SetPropertiesCtrl()
        {
            Knob NORREFENCntrl = (Knob)NORREFENControl;
            MeasurementKnobElement ME = (MeasurementKnobElement)MeasurementElement;

            // Channel Name
            NORREFENCntrl.ChannelNameFont = ME.ChannelNameFont;
            NORREFENCntrl.ChannelNamePositionPercent = ME.ChannelNamePositionPercent;
            NORREFENCntrl.ChannelName = ME.Name;
            NORREFENCntrl.ChannelNameVisible = ME.ChannelNameVisible;
            // Channel Unit
            NORREFENCntrl.ChannelUnitFont = ME.ChannelUnitFont;
            NORREFENCntrl.ChannelUnitPositionPercent = ME.ChannelUnitPositionPercent;
            NORREFENCntrl.ChannelUnit = ME.Unit;
            NORREFENCntrl.ChannelUnitVisible = ME.ChannelUnitVisible;
            // Knob
            NORREFENCntrl.KnobColor = ME.KnobColor;
            NORREFENCntrl.KnobIndicatorColor = ME.KnobIndicatorColor;
            NORREFENCntrl.KnobIndicatorStyle = ME.KnobIndicatorStyle;
            NORREFENCntrl.ScaleColorSegments = ME.ScaleColorSegments;
            NORREFENCntrl.ScaleColorSegmentsVisible = ME.ScaleColorSegmentsVisible;
            NORREFENCntrl.ScaleDecimalPlaces = ME.ScaleDecimalPlaces;
            NORREFENCntrl.ScaleDescriptionColor = ME.ScaleDescriptionColor;
            NORREFENCntrl.ScaleDescriptionFont = ME.ScaleDescriptionFont;
            NORREFENCntrl.ScaleFillColor = ME.ScaleFillColor;
            NORREFENCntrl.ScaleFillColorAlpha = ME.ScaleFillColorAlpha;
            NORREFENCntrl.HardMin = ME.Minimum;
            NORREFENCntrl.HardMax = ME.Maximum;
            NORREFENCntrl.ScaleMax = ME.ScaleMax;
            NORREFENCntrl.ScaleMin = ME.ScaleMin;
            NORREFENCntrl.ScaleInterval = ME.ScaleInterval;
            NORREFENCntrl.ScaleLineColor = ME.ScaleLineColor;
            NORREFENCntrl.ValueIncrement = ME.Increment;
            // Value
            NORREFENCntrl.ValueTextFont = ME.ValueTextFont;
            NORREFENCntrl.ValueTextPositionPercent = ME.ValueTextPositionPercent;
            NORREFENCntrl.ValueTextVisible = ME.ValueTextVisible;

            // Without a linked characteristic the hard and scale limits stay as stored in the
            // element, and no soft limits are set.
            Characteristic ch = null;

            if (ME.LinkedDragDropElement is Characteristic)
                ch = ME.LinkedDragDropElement as Characteristic;
            if (ch != null)
            {
                double min = 0, max = 0;
                // The characteristic's hard limits overwrite the element's stored Minimum and
                // Maximum, so those saved values are replaced whenever a characteristic is linked.
                ch.getHardLimits(true, ValueRequestType.Original, ref min, ref max);

                ME.Minimum = min;
                ME.Maximum = max;

                NORREFENCntrl.HardMin = ME.Minimum;
                NORREFENCntrl.HardMax = ME.Maximum;

                NORREFENCntrl.SoftMin = ch.Min;
                NORREFENCntrl.SoftMax = ch.Max;

                // min/max of sheet setup -> screen setup
                NORREFENCntrl.ScaleMax = Math.Min(max, ME.ScaleMax);
                // The scale is clamped inside the hard limits: with hard limits 0..100 and a sheet
                // scale of -10..80, the knob shows 0..80.
                NORREFENCntrl.ScaleMin = Math.Max(min, ME.ScaleMin);

                // The value is loaded only after limits are in place, so it is judged against the
                // characteristic's range rather than the element's old one.
                updateFromCharacteristicValue(ch, false);
            }

            // The base call comes last so shared settings apply on top of the knob-specific ones.
            base.SetPropertiesCtrl();


        }

        /// <summary>
        /// Updates the value of the linked characteristic in the NORREFEN control if neccessary.
        /// </summary>
        internal override void updateFromCharacteristicValue(RaceCon.Model.Signals.Characteristic characteristic, bool forceUpdate)
        {
            Knob NORREFENCntrl = (Knob)NORREFENControl;

            // A characteristic that is not a single value is unlinked and nothing is shown for it.
            if (characteristic.Type != A2LCharacteristicType.Value) // this ctrl is only for value
            {
                removeNotFittingSource(characteristic);
                return;
            }

            IsStateSet = true;
            var compuMethod = characteristic.getA2LCompuMethod();

            // For a verbal conversion the raw value comes as text and is turned back into its
            // numeric raw code for the knob.
            if (compuMethod is A2LCompuMethodVerbal)
            {
                var conversion = compuMethod as A2LCompuMethodVerbal;
                var rawvalue = conversion.ToRaw((string)characteristic.getValueObject(ValueObjectType.Raw));

                NORREFENCntrl.Value = rawvalue;
            }
            else
            {
                var value = (double)characteristic.getValueObject(ValueObjectType.Raw); // randomly chose raw, doesn't matter here
                NORREFENCntrl.Value = value;
            }

            NORREFENCntrl.ValueIncrement = characteristic.StepSize;
            // The knob is read-only if either the characteristic is read-only or the element is
            // protected.
            NORREFENCntrl.ReadOnly = characteristic.isReadOnly() || (MeasurementElement != null && ((BoxElement)MeasurementElement).IsProtected(false));
        }

        /// <summary>
        /// Cyclic call for general cyclic update of e.g. measurement state and monitoring value or similar.
        /// </summary>
        internal override void cyclicUpdateData()
        {
            // Only a characteristic returned for update is refreshed; a null result leaves the
            // knob as it is.
            var cUpdate = GetCharacteristicToUpdate();
            if (cUpdate != null)
                updateFromCharacteristicValue(cUpdate, false);

            base.cyclicUpdateData();
        }

        //----------------------------------------------------------------------
        // Events
        //----------------------------------------------------------------------

        private void knob_ValueChanged(object sender, DoubleValueChangedEventArgs e)
        {
            // Writes are suppressed while the sheet itself is setting values and when the value
            // did not change, so a programmatic update is not written back.
            if (NORREFENMeasurementSheet.InEvents || e.OldValue == e.NewValue)
                return;

            var ch = mCurrentlyLinkedSource as Characteristic;
            if (ch == null)
                return;

            // if choosen source is a conversion, just set the raw value
            if (ch.isVerbalConversion())
            {
                // With a verbal conversion the knob holds the raw code, so it is written as raw;
                // otherwise the value is written as physical.
                ch.writeValue(e.NewValue, ValueObjectFormat.Raw);
                return;
            }

            ch.writeValue((double)e.NewValue, ValueObjectFormat.Physical);
        }

        private void knob_ResetValue(object sender, ResetValueEventArgs e)
        {
            ResetSingleValueToRP();
        }

        private void knob_ResetIncrement(object sender, ResetIncrementEventArgs e)
        {
            var ME = (MeasurementKnobElement)MeasurementElement;
            if (!NORREFENMeasurementSheet.InEvents)
            {
                Characteristic ch = mCurrentlyLinkedSource as Characteristic;
                if (ch != null)
                {
                    // Setting the step size to 0 resets it, and the element copies the step size
                    // the characteristic then reports rather than assuming 0.
                    ch.StepSize = 0;
                    ME.Increment = ch.StepSize;
                }
            }

        }

        /// <summary>
        /// Detaches the handlers attached in the constructor before the base releases the control.
        /// </summary>
        private protected override void Dispose()
        {
            Knob NORREFENCntrl = (Knob)NORREFENControl;

            NORREFENCntrl.ValueChanged -= new EventHandler<DoubleValueChangedEventArgs>(knob_ValueChanged);
            NORREFENCntrl.ResetValue -= new EventHandler<ResetValueEventArgs>(knob_ResetValue);
            NORREFENCntrl.ResetIncrement -= new EventHandler<ResetIncrementEventArgs>(knob_ResetIncrement);
            NORREFENCntrl.ConstrainLimitViolation -= ConstrainLimitViolation;

            base.Dispose();
        }

    }
}
