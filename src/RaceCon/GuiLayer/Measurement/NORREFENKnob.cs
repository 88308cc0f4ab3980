/*
 * Binds a knob-type measurement element to a Knob control on a measurement sheet and to whatever
 * characteristic is currently linked to it. Construction applies the element's current values to
 * the control, then subscribes to the control's value, reset and limit events; Dispose removes the
 * same four handlers. Property edits go through setPropertyMEAS for the model and setPropertyCTRL
 * for the control, and each lets the base class try first. Characteristic values reach the control
 * through updateFromCharacteristicValue, which runs from SetPropertiesCtrl and each
 * cyclicUpdateData. User turns flow back through knob_ValueChanged, which writes to the linked
 * source.
 */
using NORREFEN.Ixdalin.Controls;
using RaceCon.A2L;
using RaceCon.Model;
using RaceCon.Model.MeasurementElements;
using RaceCon.Model.Signals;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using RaceCon.GuiLayer.Ribbon;

namespace RaceCon.GuiLayer.Measurement
{
    /// <summary>
    /// Declares no fields of its own: the control, the model element and the linked source all come
    /// from the base container as mNORREFENControl, mMeasurementElement and mCurrentlyLinkedSource.
    /// </summary>
    internal sealed class NORREFENKnob : NORREFENCommonContainer, ISupportsElementChanging, IACXCharacteristic
    {
        #region members

        #endregion

        #region constructors
        public NORREFENKnob(MeasurementBaseSheet sheet, MeasurementKnobElement me, Control norrefenCtrl)
          : base(sheet, me, norrefenCtrl)
        {
            //set the current values to the new created ctrls
            this.TrySetPropertiesCtrl();

            // The event wiring below relies on the control passed in being a Knob.
            Knob knob = mNORREFENControl as Knob;

            // Handlers are attached only after the initial values are applied, so any event raised
            // while those values are set does not reach knob_ValueChanged and is not written back
            // to the source.
            knob.ValueChanged += new EventHandler<DoubleValueChangedEventArgs>(this.knob_ValueChanged);
            knob.ResetValue += new EventHandler<ResetValueEventArgs>(this.knob_ResetValue);
            knob.ResetIncrement += new EventHandler<ResetIncrementEventArgs>(this.knob_ResetIncrement);
            // Limit violations go to NORREFENControl_LimitViolation, which can cancel the change
            // through the event args.
            knob.ConstrainLimitViolation += new EventHandler<LimitEventArgs>(this.NORREFENControl_LimitViolation);
        }
        #endregion

        #region methodes
        #region public

        /// <summary>
        /// Passes the request on to the linked source when it is a drag-drop characteristic; with
        /// no such source, nothing happens. points is handed through unchanged and defaults to
        /// null, which is how the knob's reset event calls it.
        /// </summary>
        public void resetToReferenceValue(IList<Point> points = null)
        {
            IDragDropCharacteristicType source = this.mCurrentlyLinkedSource as IDragDropCharacteristicType;
            if (source != null)
            {
                source.resetToReferenceValue(points);
            }
        }

        /// <summary>
        /// Offers exactly one alternative, a "Value" item that calls onMeasurementElementChange
        /// when clicked; its Tag records MeasurementNumericUpDownElement as the element type for
        /// that item.
        /// </summary>
        public ToolStripMenuItem[] getElementAlternatives ()
        {
            var itemKnob = new ToolStripMenuItem("Value", App.Properties.Resources.muv_element_01_16x16, onMeasurementElementChange);
            itemKnob.Tag = typeof(MeasurementNumericUpDownElement);
            return new ToolStripMenuItem[] { itemKnob };
        }
        #endregion

        #region internal

        #endregion

        #region protected


        /// <summary>
        /// After the base refresh, adds the change-to-value button tied to
        /// MeasurementCharsContainer. The arrangement change-to menu is then enabled only if it
        /// holds at least one item link.
        /// </summary>
        public override void RefreshRibbonContent(RibbonResource resources)
        {
            base.RefreshRibbonContent(resources);

            this.AddChangeToItem(typeof(MeasurementCharsContainer), resources.btnCMChangeToValue);

            resources.btnCMArrangementChangeTo.Enabled =
                    resources.btnCMArrangementChangeTo.ItemLinks.Count > 0;
        }

        /// <summary>
        /// Must stay paired with UnregisterRibbonHandler: C# events are multicast, so a second +=
        /// without a matching -= would run onChangeTo twice per click on the shared ribbon button.
        /// </summary>
        public override void RegisterRibbonHandler(RibbonResource resources)
        {
            base.RegisterRibbonHandler(resources);

            resources.btnCMChangeToValue.ItemClick += onChangeTo;
        }

        public override void UnregisterRibbonHandler(RibbonResource resources)
        {
            base.UnregisterRibbonHandler(resources);

            resources.btnCMChangeToValue.ItemClick -= onChangeTo;
        }


        /// <summary>
        /// applies the properties of the model element to the control
        /// </summary>
        protected override void SetPropertiesCtrl()
        {
            // The base properties are applied first. All knob-specific ones below are skipped when
            // either the control or the element is not of the knob type.
            base.SetPropertiesCtrl();

            Knob knob = mNORREFENControl as Knob;
            MeasurementKnobElement meKnob = mMeasurementElement as MeasurementKnobElement;
            if (knob == null || meKnob == null)
            {
                return;
            }

            #region channel
            knob.ChannelNameFont = meKnob.ChannelNameFont;
            knob.ChannelNamePositionPercent = meKnob.ChannelNamePositionPercent;
            // The channel label shows the element's Name and the unit label shows its Unit, so
            // renaming the element changes the displayed caption.
            knob.ChannelName = meKnob.Name;
            knob.ChannelNameVisible = meKnob.ChannelNameVisible;

            knob.ChannelUnitFont = meKnob.ChannelUnitFont;
            knob.ChannelUnitPositionPercent = meKnob.ChannelUnitPositionPercent;
            knob.ChannelUnit = meKnob.Unit;
            knob.ChannelUnitVisible = meKnob.ChannelUnitVisible;
            #endregion

            #region knob
            knob.KnobColor = meKnob.KnobColor;

            knob.KnobIndicatorColor = meKnob.KnobIndicatorColor;

            knob.KnobIndicatorStyle = meKnob.KnobIndicatorStyle;
            #endregion

            #region scale
            knob.ScaleColorSegments = meKnob.ScaleColorSegments;
            knob.ScaleColorSegmentsVisible = meKnob.ScaleColorSegmentsVisible;

            knob.ScaleDecimalPlaces = meKnob.ScaleDecimalPlaces;

            knob.ScaleDescriptionColor = meKnob.ScaleDescriptionColor;
            knob.ScaleDescriptionFont = meKnob.ScaleDescriptionFont;

            knob.ScaleFillColor = meKnob.ScaleFillColor;
            knob.ScaleFillColorAlpha = meKnob.ScaleFillColorAlpha;

            // The hard limits first take the stored values. When a characteristic is linked, the
            // apply region below overwrites them with that characteristic's hard limits.
            knob.HardMin = meKnob.Minimum;
            knob.HardMax = meKnob.Maximum;

            knob.ScaleMax = meKnob.ScaleMax;
            knob.ScaleMin = meKnob.ScaleMin;
            knob.ScaleInterval = meKnob.ScaleInterval;

            knob.ScaleLineColor = meKnob.ScaleLineColor;
            #endregion

            #region value
            knob.ValueIncrement = meKnob.Increment;

            knob.ValueTextFont = meKnob.ValueTextFont;
            knob.ValueTextPositionPercent = meKnob.ValueTextPositionPercent;
            knob.ValueTextVisible = meKnob.ValueTextVisible;
            #endregion

            #region apply

            // A linked characteristic's limits replace the stored ones and are written back into
            // the model element as well, so the model keeps the characteristic's range.
            IDragDropCharacteristicType drCharacteristic = meKnob.LinkedDragDropElement as IDragDropCharacteristicType;

            if (drCharacteristic != null)
            {
                double lower = 0;
                double upper = 0;
                // The limits of the function values; both stay 0 unless getHardLimits
                // sets them.
                drCharacteristic.getHardLimits(true, ValueRequestType.FncValues, ref lower, ref upper);
                meKnob.Minimum = lower;
                meKnob.Maximum = upper;
                knob.HardMin = meKnob.Minimum;
                knob.HardMax = meKnob.Maximum;

                // The soft limits come from the characteristic's Min and Max and are kept apart
                // from the hard limits read above.
                knob.SoftMin = drCharacteristic.Min;
                knob.SoftMax = drCharacteristic.Max;

                // Example: with hard limits 0..100, a stored scale of -10..150 is clamped to
                // 0..100, while a stored scale of 10..90 is kept as it is.
                if (meKnob.ScaleMax > upper)
                {
                    meKnob.ScaleMax = upper;
                }

                if (meKnob.ScaleMin < lower)
                {
                    meKnob.ScaleMin = lower;
                }

                knob.ScaleMax = meKnob.ScaleMax;
                knob.ScaleMin = meKnob.ScaleMin;

                // Finally pushes the characteristic's current value into the control without
                // forcing an update.
                updateFromCharacteristicValue(drCharacteristic, false);
            }

            #endregion
        }

        /// <summary>
        /// sets the changed property to the model
        /// to may does some checks the model triggers back
        /// the final news
        /// </summary>
        protected override bool setPropertyMEAS(MeasurementElement element, string name, object valueNew, ref object valueOld)
        {
            // Each case returns the prior model value through valueOld and then writes the cast
            // value. A valueNew of the wrong boxed type throws InvalidCastException.
            if (base.setPropertyMEAS(element, name, valueNew, ref valueOld))
            {
                return true;
            }

            MeasurementKnobElement meKnob = mMeasurementElement as MeasurementKnobElement;

            if (meKnob == null)
            {
                return false;
            }

            // Returns true only for the names handled here. Any other name returns false and
            // leaves valueOld as it was given.
            switch (name)
            {
                case "ChannelNameFont":
                    valueOld = meKnob.ChannelNameFont;
                    meKnob.ChannelNameFont = ((Font)valueNew);
                    break;
                case "ChannelNamePositionPercent":
                    valueOld = meKnob.ChannelNamePositionPercent;
                    meKnob.ChannelNamePositionPercent = ((Point)valueNew);
                    break;
                // ChannelName and Name both rename the element. GetValidName may adjust the
                // requested name against the parent, and when the stored name differs from the one
                // asked for, the adjusted name is pushed to the control so it shows the name
                // actually kept.
                case "ChannelName":
                case "Name":
                    valueOld = meKnob.Name;
                    meKnob.Name = meKnob.GetValidName((string)valueNew, meKnob.Parent);
                    if (!string.Equals(meKnob.Name, (string)valueNew))
                    {
                        object value = null;
                        setPropertyCTRL(NORREFENControl, name, meKnob.Name, ref value);
                    }
                    break;
                case "ChannelNameVisible":
                    valueOld = meKnob.ChannelNameVisible;
                    meKnob.ChannelNameVisible = ((bool)valueNew);
                    break;
                case "ChannelUnitFont":
                    valueOld = meKnob.ChannelUnitFont;
                    meKnob.ChannelUnitFont = ((Font)valueNew);
                    break;
                case "ChannelUnitPositionPercent":
                    valueOld = meKnob.ChannelUnitPositionPercent;
                    meKnob.ChannelUnitPositionPercent = ((Point)valueNew);
                    break;
                case "ChannelUnit":
                // Unit is accepted as an alias of ChannelUnit; both set the element's Unit.
                case "Unit":
                    valueOld = meKnob.Unit;
                    meKnob.Unit = ((string)valueNew);
                    break;
                case "ChannelUnitVisible":
                    valueOld = meKnob.ChannelUnitVisible;
                    meKnob.ChannelUnitVisible = ((bool)valueNew);
                    break;
                case "KnobColor":
                    valueOld = meKnob.KnobColor;
                    meKnob.KnobColor = (Color)valueNew;
                    break;

                case "KnobIndicatorColor":
                    valueOld = meKnob.KnobIndicatorColor;
                    meKnob.KnobIndicatorColor = (Color)valueNew;
                    break;
                case "KnobIndicatorStyle":
                    valueOld = meKnob.KnobIndicatorStyle;
                    meKnob.KnobIndicatorStyle = (KnobIndicatorStyles)valueNew;
                    break;
                case "ScaleColorSegments":
                    valueOld = meKnob.ScaleColorSegments;
                    meKnob.ScaleColorSegments = (KnobColorSegmentCollection)valueNew;
                    break;
                case "ScaleColorSegmentsVisible":
                    valueOld = meKnob.ScaleColorSegmentsVisible;
                    meKnob.ScaleColorSegmentsVisible = ((bool)valueNew);
                    break;
                case "ScaleDecimalPlaces":
                    valueOld = meKnob.ScaleDecimalPlaces;
                    // ScaleDecimalPlaces and ScaleFillColorAlpha must arrive boxed as byte,
                    // because a boxed int fails the unboxing cast.
                    meKnob.ScaleDecimalPlaces = ((byte)valueNew);
                    break;
                case "ScaleDescriptionColor":
                    valueOld = meKnob.ScaleDescriptionColor;
                    meKnob.ScaleDescriptionColor = ((Color)valueNew);
                    break;
                case "ScaleDescriptionFont":
                    valueOld = meKnob.ScaleDescriptionFont;
                    meKnob.ScaleDescriptionFont = ((Font)valueNew);
                    break;
                case "ScaleFillColor":
                    valueOld = meKnob.ScaleFillColor;
                    meKnob.ScaleFillColor = (Color)valueNew;
                    break;
                case "ScaleFillColorAlpha":
                    valueOld = meKnob.ScaleFillColorAlpha;
                    meKnob.ScaleFillColorAlpha = (byte)valueNew;
                    break;

                // Scale limits are stored exactly as given here. Clamping them to the
                // characteristic's hard limits happens only in SetPropertiesCtrl.
                case "ScaleMax":
                    valueOld = meKnob.ScaleMax;
                    meKnob.ScaleMax = ((double)valueNew);
                    break;
                case "ScaleMin":
                    valueOld = meKnob.ScaleMin;
                    meKnob.ScaleMin = ((double)valueNew);
                    break;
                case "ScaleInterval":
                    valueOld = meKnob.ScaleInterval;
                    meKnob.ScaleInterval = ((double)valueNew);
                    break;

                case "ScaleLineColor":
                    valueOld = meKnob.ScaleLineColor;
                    meKnob.ScaleLineColor = ((Color)valueNew);
                    break;

                // The control-side name ValueIncrement maps onto the model's Increment.
                case "ValueIncrement":
                    valueOld = meKnob.Increment;
                    meKnob.Increment = ((double)valueNew);
                    break;
                case "ValueTextFont":
                    valueOld = meKnob.ValueTextFont;
                    meKnob.ValueTextFont = ((Font)valueNew);
                    break;
                case "ValueTextPositionPercent":
                    valueOld = meKnob.ValueTextPositionPercent;
                    meKnob.ValueTextPositionPercent = ((Point)valueNew);
                    break;
                case "ValueTextVisible":
                    valueOld = meKnob.ValueTextVisible;
                    meKnob.ValueTextVisible = ((bool)valueNew);
                    break;
                // Font and TitleFont both set the element's TitleFont, while on the control side
                // the same two names map to the control's Font.
                case "Font":
                case "TitleFont":
                    valueOld = meKnob.TitleFont;
                    meKnob.TitleFont = ((Font)valueNew);
                    break;
                default:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Mirrors setPropertyMEAS for the Knob control: the same names, the same base-first order
        /// and the same false for unknown names. It reads and writes mNORREFENControl rather than
        /// the ctrl argument.
        /// </summary>
        protected override bool setPropertyCTRL(Control ctrl, string name, object valueNew, ref object valueOld)
        {
            if (base.setPropertyCTRL(ctrl, name, valueNew, ref valueOld))
            {
                return true;
            }

            Knob knob = mNORREFENControl as Knob;
            if (knob == null)
            {
                return false;
            }

            switch (name)
            {
                case "ChannelNameFont":
                    valueOld = knob.ChannelNameFont;
                    knob.ChannelNameFont = ((Font)valueNew);
                    break;
                case "ChannelNamePositionPercent":
                    valueOld = knob.ChannelNamePositionPercent;
                    knob.ChannelNamePositionPercent = ((Point)valueNew);
                    break;
                case "ChannelName":
                case "Name":
                    // Names arrive here without validation; only the model side runs GetValidName.
                    valueOld = knob.ChannelName;
                    knob.ChannelName = ((string)valueNew);
                    break;
                case "ChannelNameVisible":
                    valueOld = knob.ChannelNameVisible;
                    knob.ChannelNameVisible = ((bool)valueNew);
                    break;
                case "ChannelUnitFont":
                    valueOld = knob.ChannelUnitFont;
                    knob.ChannelUnitFont = ((Font)valueNew);
                    break;
                case "ChannelUnitPositionPercent":
                    valueOld = knob.ChannelUnitPositionPercent;
                    knob.ChannelUnitPositionPercent = ((Point)valueNew);
                    break;
                case "ChannelUnit":
                case "Unit":
                    valueOld = knob.ChannelUnit;
                    knob.ChannelUnit = ((string)valueNew);
                    break;
                case "ChannelUnitVisible":
                    valueOld = knob.ChannelUnitVisible;
                    knob.ChannelUnitVisible = ((bool)valueNew);
                    break;
                case "KnobColor":
                    valueOld = knob.KnobColor;
                    knob.KnobColor = (Color)valueNew;
                    break;

                case "KnobIndicatorColor":
                    valueOld = knob.KnobIndicatorColor;
                    knob.KnobIndicatorColor = (Color)valueNew;
                    break;
                case "KnobIndicatorStyle":
                    valueOld = knob.KnobIndicatorStyle;
                    knob.KnobIndicatorStyle = (KnobIndicatorStyles)valueNew;
                    break;
                case "ScaleColorSegments":
                    valueOld = knob.ScaleColorSegments;
                    knob.ScaleColorSegments = (KnobColorSegmentCollection)valueNew;
                    break;
                case "ScaleColorSegmentsVisible":
                    valueOld = knob.ScaleColorSegmentsVisible;
                    knob.ScaleColorSegmentsVisible = ((bool)valueNew);
                    break;
                case "ScaleDecimalPlaces":
                    valueOld = knob.ScaleDecimalPlaces;
                    knob.ScaleDecimalPlaces = ((byte)valueNew);
                    break;
                case "ScaleDescriptionColor":
                    valueOld = knob.ScaleDescriptionColor;
                    knob.ScaleDescriptionColor = ((Color)valueNew);
                    break;
                case "ScaleDescriptionFont":
                    valueOld = knob.ScaleDescriptionFont;
                    knob.ScaleDescriptionFont = ((Font)valueNew);
                    break;
                case "ScaleFillColor":
                    valueOld = knob.ScaleFillColor;
                    knob.ScaleFillColor = (Color)valueNew;
                    break;
                case "ScaleFillColorAlpha":
                    valueOld = knob.ScaleFillColorAlpha;
                    knob.ScaleFillColorAlpha = (byte)valueNew;
                    break;

                case "ScaleMax":
                    valueOld = knob.ScaleMax;
                    knob.ScaleMax = ((double)valueNew);
                    break;
                case "ScaleMin":
                    valueOld = knob.ScaleMin;
                    knob.ScaleMin = ((double)valueNew);
                    break;
                case "ScaleInterval":
                    valueOld = knob.ScaleInterval;
                    knob.ScaleInterval = ((double)valueNew);
                    break;

                case "ScaleLineColor":
                    valueOld = knob.ScaleLineColor;
                    knob.ScaleLineColor = ((Color)valueNew);
                    break;

                case "ValueIncrement":
                    valueOld = knob.ValueIncrement;
                    knob.ValueIncrement = ((double)valueNew);
                    break;
                case "ValueTextFont":
                    valueOld = knob.ValueTextFont;
                    knob.ValueTextFont = ((Font)valueNew);
                    break;
                case "ValueTextPositionPercent":
                    valueOld = knob.ValueTextPositionPercent;
                    knob.ValueTextPositionPercent = ((Point)valueNew);
                    break;
                case "ValueTextVisible":
                    valueOld = knob.ValueTextVisible;
                    knob.ValueTextVisible = ((bool)valueNew);
                    break;
                case "Font":
                case "TitleFont":
                    valueOld = knob.Font;
                    knob.Font = ((Font)valueNew);
                    break;
                default:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// method updates the visual element from the underlaying characteristic
        /// </summary>
        internal override void updateFromCharacteristicValue(IDragDropCharacteristicType characteristic, bool forceUpdate)
        {
            NORREFENMeasurementSheet.InEvents = true;
            try
            {
                Knob knob = NORREFENControl as Knob;

                // Only scalar VALUE characteristics fit a knob. Any other type is detached from
                // this element through removeNotFittingSource, and the control is left unchanged.
                if (characteristic.Type != A2LCharacteristicType.VALUE)
                {
                    this.removeNotFittingSource((BoxElement)characteristic);
                    return;
                }

                // With a verbal conversion the physical value is a string, which ToRaw turns into
                // a number for the knob. Otherwise the physical value is unboxed directly as a
                // double.
                A2LCompuMethodVerbal verbCM = characteristic.getA2LCompuMethod() as A2LCompuMethodVerbal;

                if (verbCM != null)
                {
                    double val = verbCM.ToRaw((string)characteristic.getValueObject(ValueObjectType.Physical));
                    knob.Value = (val);
                }
                else
                {
                    var val = (double)characteristic.getValueObject(ValueObjectType.Physical);
                    knob.Value = (val);
                }

                // The increment follows the characteristic's StepSize on every update, replacing
                // the element's Increment that SetPropertiesCtrl set just before.
                knob.ValueIncrement = ((Characteristic)characteristic).StepSize;

                // The control becomes read-only when the characteristic is read-only or when the
                // element reports itself protected.
                knob.ReadOnly = characteristic.isReadOnly() || (MeasurementElement != null && MeasurementElement.IsProtected(false));
            }
            finally
            {
                NORREFENMeasurementSheet.InEvents = false;
            }
        }

        /// <summary>
        /// updates the control from the linked source while it is measured
        /// </summary>
        internal override void cyclicUpdateData()
        {
            // Refreshes only when the linked source exists, has a valid measured value, is an
            // ICharacteristicMeasurement and supports a start mode. Any exception in this path is
            // swallowed, so base.cyclicUpdateData still runs every cycle.
            try
            {
                ICharacteristicMeasurement meas = mCurrentlyLinkedSource as ICharacteristicMeasurement;
                if (mCurrentlyLinkedSource != null && mCurrentlyLinkedSource.isMeasuredValueValid() &&
                    meas != null && meas.getMode() != MeasurementStartMode.NotSupported)
                {
                    updateFromCharacteristicValue(mCurrentlyLinkedSource as IDragDropCharacteristicType, false);
                }
            }
            catch { }

            base.cyclicUpdateData();
        }

        #endregion

        #region private
        #endregion
        #endregion

        #region events
        #region public
        #endregion

        #region internal
        #endregion

        #region protected
        #endregion

        #region private

        /// <summary>
        /// Cancels the limit-crossing change when ApplyLimitViolationConstraints returns false;
        /// otherwise e is left untouched.
        /// </summary>
        private void NORREFENControl_LimitViolation(object sender, LimitEventArgs e)
        {
            if (!ApplyLimitViolationConstraints(e))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Writes back only when the value really changed and a characteristic is linked. The
        /// number is written as Physical for verbal conversions and as Raw otherwise.
        /// </summary>
        private void knob_ValueChanged(object sender, DoubleValueChangedEventArgs e)
        {
            if (e.OldValue != e.NewValue)
            {
                IDragDropCharacteristicType source = this.mCurrentlyLinkedSource as IDragDropCharacteristicType;

                if (source == null)
                {
                    return;
                }

                if (source.isVerbalConversion())
                {
                    source.writeValue(e.NewValue, ValueObjectFormat.Physical);
                }
                else
                {
                    source.writeValue(e.NewValue, ValueObjectFormat.Raw);
                }
            }
        }

        private void knob_ResetValue(object sender, ResetValueEventArgs e)
        {
            // Calls resetToReferenceValue with its default null points.
            resetToReferenceValue();
        }
        /// <summary>
        /// Does nothing unless both the knob element and a linked Characteristic are present.
        /// Otherwise StepSize is set to 0 and the value read back from the characteristic is copied
        /// into the element's Increment.
        /// </summary>
        private void knob_ResetIncrement(object sender, ResetIncrementEventArgs e)
        {
            MeasurementKnobElement meElement = mMeasurementElement as MeasurementKnobElement;
            Characteristic characteristic = mCurrentlyLinkedSource as Characteristic;

            if (meElement != null && characteristic != null)
            {
                characteristic.StepSize = 0;
                meElement.Increment = characteristic.StepSize;
            }
        }

        /// <summary>
        /// Removes the four handlers added in the constructor before base disposal. Delegates built
        /// anew for the same method and target compare equal, so -= removes the originals.
        /// </summary>
        protected override void Dispose()
        {
            Knob knob = this.mNORREFENControl as Knob;

            if (knob != null)
            {
                knob.ValueChanged -= new EventHandler<DoubleValueChangedEventArgs>(this.knob_ValueChanged);
                knob.ResetValue -= new EventHandler<ResetValueEventArgs>(this.knob_ResetValue);
                knob.ResetIncrement -= new EventHandler<ResetIncrementEventArgs>(this.knob_ResetIncrement);
                knob.ConstrainLimitViolation -= new EventHandler<LimitEventArgs>(this.NORREFENControl_LimitViolation);
            }

            base.Dispose();
        }

        #endregion
        #endregion
    }
}
