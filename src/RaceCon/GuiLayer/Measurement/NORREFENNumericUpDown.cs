/*
 * Binds a numeric up-down control on a measurement sheet to a linked characteristic, keeping three
 * things in step: the control, the stored measurement element settings and the characteristic
 * value. The constructor applies the stored settings through TrySetPropertiesCtrl and then
 * subscribes to the control's events, and Dispose removes the same subscriptions. Values flow into
 * the control through updateFromCharacteristicValue, which runs during setup and from
 * cyclicUpdateData. User edits, step clicks and resets flow back through writeValue or the
 * characteristic's own methods. The static NORREFENMeasurementSheet.InEvents flag is shared by
 * both directions, so a value pushed into the control is not treated as a user edit.
 */
namespace RaceCon.GuiLayer.Measurement
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;
    using NORREFEN.Ixdalin.Controls;
    using NORREFEN.Ixdalin.Designer;
    using global::App.Properties;
    using RaceCon.Common;
    using RaceCon.A2L;
    using RaceCon.GuiLayer.Ribbon;
    using RaceCon.Model;
    using RaceCon.Model.MeasurementElements;
    using RaceCon.Model.Signals;
    using static RaceCon.Model.Signals.Characteristic;

    /// <summary>
    /// Several members cast mNORREFENControl directly to DescribedNumericUpDown, so the control
    /// passed in must be of that type or those casts throw InvalidCastException.
    /// </summary>
    internal sealed class NORREFENNumericUpDown : NORREFENCommonContainer, ISupportsElementChanging, IACXCharacteristic
    {
        public NORREFENNumericUpDown(
           MeasurementBaseSheet sheet, MeasurementNumericUpDownElement me, Control norrefenCtrl)
           : base(sheet, me, norrefenCtrl)
        {
            // The stored settings are applied before any handler below is attached, so values set
            // on the control during setup do not reach this class's ValueChanged or click
            // handlers.
            this.TrySetPropertiesCtrl();

            // The direct cast throws here if the base was given a control of another type, before
            // any event is subscribed.
            DescribedNumericUpDown ctrl = ((DescribedNumericUpDown)this.mNORREFENControl);
            ctrl.ResetIncrement += this.mNORREFENControl_ResetIncrement;
            ctrl.ValueChanged += this.mNORREFENControl_ValueChanged;
            ctrl.ResetValue += this.mNORREFENControl_ResetValue;
            ctrl.UpButtonClick += this.mNORREFENControl_UpButtonClick;
            ctrl.DownButtonClick += this.mNORREFENControl_DownButtonClick;
            ctrl.EditTextValidating += this.Ctrl_EditTextValidating;
            ctrl.ConstrainLimitViolation += this.NORREFENControl_HardLimitViolation;
            // Each subscription here has a matching removal in Dispose; a handler added here
            // without a removal there would keep this object reachable from the control.
            ctrl.MessageBoxEvent += this.MessageBoxEvent;
        }

        /// <summary>
        /// Does nothing when the linked source is not an IDragDropCharacteristicType. The optional
        /// points list is passed to the characteristic unchanged, together with the default request
        /// type.
        /// </summary>
        public void resetToReferenceValue(IList<Point> points = null)
        {
            IDragDropCharacteristicType IDragDroc = this.mCurrentlyLinkedSource as IDragDropCharacteristicType;
            if (IDragDroc != null)
            {
                // After the reset the control's increment is taken again from the characteristic.
                IDragDroc.resetToReferenceValue(points, default(A2LRequestType));
                (this.mNORREFENControl as DescribedNumericUpDown).Increment = IDragDroc.getIncrements();
            }
        }

        public ToolStripMenuItem[] getElementAlternatives()
        {
            // The item's click goes to onMeasurementElementChange, and its Tag, set below, carries
            // the element type to switch to.
            ToolStripMenuItem item = new ToolStripMenuItem(App.Properties.Resources.strMuVKnob, Resources.knob_16, this.onMeasurementElementChange);

            // Read-only controls offer no alternatives, so the switch to a knob is not available.
            if ((this.mNORREFENControl is DescribedNumericUpDown && (this.mNORREFENControl as DescribedNumericUpDown).ReadOnly) ||
                (this.mNORREFENControl is DescribedComboBox && (this.mNORREFENControl as DescribedComboBox).ReadOnly))
            {
                // An empty array rather than null is returned, so callers can enumerate the result
                // without a null check.
                return new ToolStripMenuItem[] { };
            }

            item.Tag = typeof(MeasurementKnobElement);
            return new ToolStripMenuItem[] { item };
        }

        /// <summary>
        /// The base fills the shared ribbon first, and the knob entry is then added as a change-to
        /// target for this element.
        /// </summary>
        public override void RefreshRibbonContent(RibbonResource resources)
        {
            base.RefreshRibbonContent(resources);
            this.AddChangeToItem(typeof(MeasurementKnobElement), resources.btnCMChangeToKnob);
            // The change-to menu is enabled only when at least one alternative was added.
            resources.btnCMArrangementChangeTo.Enabled = resources.btnCMArrangementChangeTo.ItemLinks.Count > 0;
        }

        /// <summary>
        /// Register and unregister must be called in pairs, because each extra registration adds
        /// the same onChangeTo handler again and a click would then run it more than once.
        /// </summary>
        public override void RegisterRibbonHandler(RibbonResource resources)
        {
            base.RegisterRibbonHandler(resources);
            resources.btnCMChangeToKnob.ItemClick += this.onChangeTo;
        }

        public override void UnregisterRibbonHandler(RibbonResource resources)
        {
            base.UnregisterRibbonHandler(resources);
            resources.btnCMChangeToKnob.ItemClick -= this.onChangeTo;
        }

        /// <summary>
        /// Copies the element's stored display settings onto the control and then, when a
        /// characteristic is linked, sets limits, alarms and the current value. If the element is
        /// not a MeasurementNumericUpDownElement, only the base settings are applied.
        /// </summary>
        protected override void SetPropertiesCtrl()
        {
            base.SetPropertiesCtrl();

            // The cast runs before the element check, so a control of another type throws even
            // when the element check would return.
            DescribedNumericUpDown norrefenCtrl = (DescribedNumericUpDown)this.mNORREFENControl;
            MeasurementNumericUpDownElement me = this.mMeasurementElement as MeasurementNumericUpDownElement;

            if (me == null)
            {
                return;
            }

            norrefenCtrl.FontAutoSize = me.FontAutoSize;
            // AutoCellWidth holds the description width at index 0 and the unit width at index 1.
            // Ratios are only computed for a positive width to avoid dividing by zero.
            norrefenCtrl.UnitWidth = me.AutoCellWidth[1];

            if (me.Size.Width > 0)
            {
                // Example: a unit width of 40 in an element 200 wide gives a ratio of 0.2. When
                // the width is 0, the previous ratio on the control stays as it was.
                norrefenCtrl.UnitWidthRatio = (double)me.AutoCellWidth[1] / me.Size.Width;
            }

            norrefenCtrl.DescriptionWidth = me.AutoCellWidth[0];

            if (me.Size.Width > 0)
            {
                norrefenCtrl.DescriptionWidthRatio = (double)me.AutoCellWidth[0] / me.Size.Width;
            }

            norrefenCtrl.Description = me.Title;
            norrefenCtrl.Font = me.Font;
            norrefenCtrl.DescriptionTextAlignment = me.DescriptionTextAlignment;
            norrefenCtrl.UnitTextAlignment = me.UnitTextAlignment;
            norrefenCtrl.TextAlignment = me.TextAlignment;
            // ValueObjectType on the element and ValueObjectTypes on the control are converted by
            // their underlying numeric value, so their members must correspond value for value.
            norrefenCtrl.Format = (ValueObjectTypes)me.Format;
            // The element keeps DecimalPlaces as an unsigned value, and it is cast to the
            // control's int here.
            norrefenCtrl.DecimalPlaces = (int)me.DecimalPlaces;
            norrefenCtrl.Increment = me.Increment;
            norrefenCtrl.Unit = me.Unit;
            // The unit is shown only for physical format; updateFromCharacteristicValue reapplies
            // the same rule.
            norrefenCtrl.UnitVisible = (norrefenCtrl.Format == ValueObjectTypes.PHYSICAL);

            // The linked characteristic is taken from the element itself here, whereas the event
            // handlers use mCurrentlyLinkedSource.
            IDragDropCharacteristicType IDragDroc = this.mMeasurementElement.getLinkedDragDropElement() as IDragDropCharacteristicType;
            if (IDragDroc != null)
            {
                double hardLimitValueLow = 0d;
                double hardLimitValueHigh = 0d;
                IDragDroc.getHardLimits(true, default(ValueRequestType), ref hardLimitValueLow, ref hardLimitValueHigh);
                norrefenCtrl.HardLimitBlinking = true;
                // The alarm range comes from the characteristic's Min and Max and is shown in
                // yellow without blinking. It is separate from the hard limits, which become the
                // control's Minimum and Maximum below.
                norrefenCtrl.AlarmLow = IDragDroc.Min;
                norrefenCtrl.AlarmHigh = IDragDroc.Max;
                norrefenCtrl.AlarmBlinking = false;
                norrefenCtrl.AlarmHighColor = Color.Yellow;
                norrefenCtrl.AlarmLowColor = Color.Yellow;
                norrefenCtrl.AlarmHighEnabled = true;
                norrefenCtrl.AlarmLowEnabled = true;

                // The value is shown before Minimum and Maximum are applied, and the hard limits
                // are read first with the low and high defaults both zero when the call leaves
                // them unset.
                this.updateFromCharacteristicValue(IDragDroc, false);
                norrefenCtrl.Minimum = hardLimitValueLow;
                norrefenCtrl.Maximum = hardLimitValueHigh;
            }
        }

        /// <summary>
        /// The base handles shared names first. For a name handled here, the previous element value
        /// goes out through valueOld and true is returned, while an unknown name or a non-matching
        /// element returns false. Each cast is an unboxing or reference cast, so valueNew must
        /// carry the exact type: a boxed int for Increment, for example, throws
        /// InvalidCastException.
        /// </summary>
        protected override bool setPropertyMEAS(MeasurementElement element, string name, object valueNew, ref object valueOld)
        {
            if (base.setPropertyMEAS(element, name, valueNew, ref valueOld))
            {
                return true;
            }

            MeasurementNumericUpDownElement me = this.mMeasurementElement as MeasurementNumericUpDownElement;

            if (me == null)
            {
                return false;
            }

            switch (name)
            {
                case "FontAutoSize":
                    valueOld = me.FontAutoSize;
                    me.FontAutoSize = (bool)valueNew;
                    return true;
                // Example: widths {80, 30} with DescriptionWidth set to 100 give valueOld 80 and
                // the new array {100, 30}.
                case "DescriptionWidth":
                case "AutoCellWidth[0]":
                    valueOld = me.AutoCellWidth[0];
                    // A new array is assigned instead of changing one entry so the element's
                    // setter runs; the other width is carried over unchanged.
                    me.AutoCellWidth = new int[] { (int)valueNew, me.AutoCellWidth[1] };
                    return true;
                case "UnitWidth":
                case "AutoCellWidth[1]":
                    valueOld = me.AutoCellWidth[1];
                    me.AutoCellWidth = new int[] { me.AutoCellWidth[0], (int)valueNew };
                    return true;
                case "Description":
                case "Title":
                    valueOld = me.Title;
                    me.Title = (string)valueNew;
                    return true;
                case "Font":
                    valueOld = me.Font;
                    me.Font = (Font)valueNew;
                    return true;
                case "DescriptionTextAlignment":
                    valueOld = me.DescriptionTextAlignment;
                    me.DescriptionTextAlignment = (ContentAlignment)valueNew;
                    return true;
                case "UnitTextAlignment":
                    valueOld = me.UnitTextAlignment;
                    me.UnitTextAlignment = (ContentAlignment)valueNew;
                    return true;
                case "TextAlignment":
                    valueOld = me.TextAlignment;
                    me.TextAlignment = (HorizontalAlignment)valueNew;
                    return true;
                // The element stores ValueObjectType while the control uses ValueObjectTypes, so
                // the same name expects a different boxed type here than in setPropertyCTRL.
                case "Format":
                    valueOld = me.Format;
                    me.Format = (ValueObjectType)valueNew;
                    return true;
                case "DecimalPlaces":
                    valueOld = me.DecimalPlaces;
                    // Convert.ToUInt32 accepts any numeric boxed type, unlike a direct cast; a
                    // negative value throws.
                    me.DecimalPlaces = Convert.ToUInt32(valueNew);
                    return true;
                case "Increment":
                    valueOld = me.Increment;
                    me.Increment = (double)valueNew;
                    return true;
                case "Unit":
                    valueOld = me.Unit;
                    me.Unit = (string)valueNew;
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Applies a named property to the control only. Besides the element's names, it accepts
        /// the control-only settings for limits and alarms, which setPropertyMEAS does not store on
        /// the element. The previous control value goes out through valueOld, and false is returned
        /// for an unknown name or when the control is not a DescribedNumericUpDown.
        /// </summary>
        protected override bool setPropertyCTRL(Control ctrl, string name, object valueNew, ref object valueOld)
        {
            if (base.setPropertyCTRL(ctrl, name, valueNew, ref valueOld))
            {
                return true;
            }

            DescribedNumericUpDown norrefenCtrl = this.mNORREFENControl as DescribedNumericUpDown;

            if (norrefenCtrl == null)
            {
                return false;
            }

            switch (name)
            {
                case "FontAutoSize":
                    valueOld = norrefenCtrl.FontAutoSize;
                    norrefenCtrl.FontAutoSize = (bool)valueNew;
                    return true;
                case "DescriptionWidth":
                case "AutoCellWidth[0]":
                    valueOld = norrefenCtrl.DescriptionWidth;
                    norrefenCtrl.DescriptionWidth = (int)valueNew;
                    return true;
                case "UnitWidth":
                case "AutoCellWidth[1]":
                    valueOld = norrefenCtrl.UnitWidth;
                    norrefenCtrl.UnitWidth = (int)valueNew;
                    return true;
                case "Description":
                case "Title":
                    valueOld = norrefenCtrl.Description;
                    norrefenCtrl.Description = (string)valueNew;
                    return true;
                case "Font":
                    valueOld = norrefenCtrl.Font;
                    norrefenCtrl.Font = (Font)valueNew;
                    return true;
                case "DescriptionTextAlignment":
                    valueOld = norrefenCtrl.DescriptionTextAlignment;
                    norrefenCtrl.DescriptionTextAlignment = (ContentAlignment)valueNew;
                    return true;
                case "UnitTextAlignment":
                    valueOld = norrefenCtrl.UnitTextAlignment;
                    norrefenCtrl.UnitTextAlignment = (ContentAlignment)valueNew;
                    return true;
                case "TextAlignment":
                    valueOld = norrefenCtrl.TextAlignment;
                    norrefenCtrl.TextAlignment = (HorizontalAlignment)valueNew;
                    return true;
                case "Format":
                    valueOld = norrefenCtrl.Format;
                    norrefenCtrl.Format = (ValueObjectTypes)valueNew;
                    return true;
                case "DecimalPlaces":
                // The control also accepts the element's name DecimalCount for the same property.
                case "DecimalCount":
                    valueOld = norrefenCtrl.DecimalPlaces;
                    // Unlike setPropertyMEAS, which converts the value, this is a direct unboxing
                    // cast, so valueNew must be a boxed int.
                    norrefenCtrl.DecimalPlaces = (int)valueNew;
                    return true;
                case "Increment":
                    valueOld = norrefenCtrl.Increment;
                    norrefenCtrl.Increment = (double)valueNew;
                    return true;
                case "Unit":
                    valueOld = norrefenCtrl.Unit;
                    norrefenCtrl.Unit = (string)valueNew;
                    return true;
                case "HardLimitBlinking":
                    valueOld = norrefenCtrl.HardLimitBlinking;
                    norrefenCtrl.HardLimitBlinking = (bool)valueNew;
                    return true;
                case "Minimum":
                    valueOld = norrefenCtrl.Minimum;
                    norrefenCtrl.Minimum = (double)valueNew;
                    return true;
                case "Maximum":
                    valueOld = norrefenCtrl.Maximum;
                    norrefenCtrl.Maximum = (double)valueNew;
                    return true;
                case "AlarmLow":
                    valueOld = norrefenCtrl.AlarmLow;
                    norrefenCtrl.AlarmLow = (double)valueNew;
                    return true;
                case "AlarmHigh":
                    valueOld = norrefenCtrl.AlarmHigh;
                    norrefenCtrl.AlarmHigh = (double)valueNew;
                    return true;
                case "AlarmBlinking":
                    valueOld = norrefenCtrl.AlarmBlinking;
                    norrefenCtrl.AlarmBlinking = (bool)valueNew;
                    return true;
                case "AlarmHighColor":
                    valueOld = norrefenCtrl.AlarmHighColor;
                    norrefenCtrl.AlarmHighColor = (Color)valueNew;
                    return true;
                case "AlarmLowColor":
                    valueOld = norrefenCtrl.AlarmLowColor;
                    norrefenCtrl.AlarmLowColor = (Color)valueNew;
                    return true;
                case "AlarmHighEnabled":
                    valueOld = norrefenCtrl.AlarmHighEnabled;
                    norrefenCtrl.AlarmHighEnabled = (bool)valueNew;
                    return true;
                case "AlarmLowEnabled":
                    valueOld = norrefenCtrl.AlarmLowEnabled;
                    norrefenCtrl.AlarmLowEnabled = (bool)valueNew;
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Pushes the characteristic's current value, read-only state and reference marker into the
        /// control. Characteristic types other than VALUE lead to the source being detached
        /// instead.
        /// </summary>
        internal override void updateFromCharacteristicValue(IDragDropCharacteristicType characteristic, bool forceUpdate)
        {
            // The flag suppresses the control's event handlers while values are pushed into the
            // control, so setting Value here is not written back to the characteristic. The
            // finally block clears it even if an update throws.
            NORREFENMeasurementSheet.InEvents = true;

            try
            {
                switch (characteristic.Type)
                {
                    case A2LCharacteristicType.VALUE:
                        {
                            DescribedNumericUpDown ctrl = (DescribedNumericUpDown)this.mNORREFENControl;
                            // Unit visibility is recomputed on every update because the format can
                            // change through setPropertyCTRL after setup.
                            ctrl.UnitVisible = ctrl.Format == ValueObjectTypes.PHYSICAL;
                            bool bOldState = ctrl.ReadOnly;
                            // The control is read-only when the characteristic is, or when the
                            // measurement element is protected; the state is only reassigned on
                            // change.
                            bool bNewState = characteristic.isReadOnly() || (this.MeasurementElement != null && this.MeasurementElement.IsProtected(false));
                            if (bOldState != bNewState)
                            {
                                ctrl.ReadOnly = bNewState;
                                ctrl.DescriptionReadOnly = bNewState;
                            }
                            if (characteristic.isDataValid())
                            {
                                CharacteristicValue val = characteristic.CurrentValue;
                                double value = (double)val.getValues(ValueObjectFormat.Physical, default(ValueRequestType), true);
                                double roundedValue;
                                string formattedValue;
                                // The value is rounded and formatted with the control's display
                                // format and decimal places. The rounded number, not the raw one,
                                // goes to Value, so the number the control holds matches the text
                                // it shows.
                                CharacteristicValue.toRoundedFormattedString(value, characteristic.DataType, characteristic.getA2LCompuMethod(), NORREFENBase.getDisplayFormat(ctrl.Format), ctrl.DecimalPlaces, out roundedValue, out formattedValue);
                                ctrl.DisplayValue = formattedValue;
                                ctrl.Value = roundedValue;
                                // Remembering the shown text lets the invalid-data branch below
                                // skip setting the same no-entry text on every cycle.
                                this.mLastStringSet = formattedValue;
                                // The increment follows the characteristic's step size on every
                                // valid update, overriding the element's stored Increment. The
                                // direct cast to Characteristic throws for other
                                // IDragDropCharacteristicType implementations.
                                ctrl.Increment = ((Characteristic)characteristic).StepSize;

                                // referenz vergleich zum string. da die invalids schon vorab abgefangen sind.
                                double roundedRefValue;
                                string formattedRefValue;
                                CharacteristicValue refVal = characteristic.RefValue;
                                double refValue = (double)refVal.getValues(ValueObjectFormat.Physical, default(ValueRequestType), true);
                                // The reference value is rounded with the same format and decimal
                                // places as the current value, so the comparison below works at
                                // display precision.
                                CharacteristicValue.toRoundedFormattedString(refValue, characteristic.DataType, characteristic.getA2LCompuMethod(), NORREFENBase.getDisplayFormat(ctrl.Format), ctrl.DecimalPlaces, out roundedRefValue, out formattedRefValue);
                                // The marker compares the rounded values, so a difference hidden
                                // by the display precision shows no indicator. Down means the
                                // reference is above the current value, Up means it is below.
                                if (roundedRefValue == roundedValue)
                                {
                                    ctrl.ReferenceIndicator = ReferenceIndicator.None;
                                }
                                else
                                {
                                    // Example with one decimal place: a current value of 2.04
                                    // shows as 2.0. A reference of 2.01 also rounds to 2.0, so no
                                    // marker appears, while a reference of 2.16 rounds to 2.2 and
                                    // gives Down.
                                    ctrl.ReferenceIndicator = roundedRefValue > roundedValue ? ReferenceIndicator.Down : ReferenceIndicator.Up;
                                }
                            }
                            else
                            {
                                // On invalid data the no-entry text is set only once;
                                // mLastStringSet is cleared by writeValue so the text is shown
                                // again after a write.
                                if (this.mLastStringSet != Resources.strNoEntry)
                                {
                                    ctrl.DisplayValue = mLastStringSet = Resources.strNoEntry;
                                }
                            }
                            break;
                        }
                    default:
                        // Only VALUE characteristics fit this element; any other linked type is
                        // detached.
                        this.removeNotFittingSource((BoxElement)characteristic);
                        break;
                }
            }
            finally
            {
                NORREFENMeasurementSheet.InEvents = false;
            }
        }

        /// <summary>
        /// Runs on each update cycle. Any exception from the value refresh is swallowed so that
        /// base.cyclicUpdateData still runs on every cycle.
        /// </summary>
        internal override void cyclicUpdateData()
        {
            try
            {
                // A source that is not an ICharacteristicMeasurement is never refreshed here; it
                // gets only the base cycle work.
                ICharacteristicMeasurement measurement = this.mCurrentlyLinkedSource as ICharacteristicMeasurement;
                // Updates run only while a measurement is not stopped and the measured value is
                // valid.
                if (this.mCurrentlyLinkedSource != null && measurement != null)
                {
                    switch (measurement.getMode())
                    {
                        // Sources whose measurement mode is NotSupported are not refreshed on
                        // cycles.
                        case MeasurementStartMode.NotSupported:
                            break;
                        default:
                            if (this.mCurrentlyLinkedSource.isMeasuredValueValid())
                            {
                                this.updateFromCharacteristicValue(this.mCurrentlyLinkedSource as IDragDropCharacteristicType, false);
                            }
                            break;
                    }
                }
            }
            catch
            {
            }

            base.cyclicUpdateData();
        }

        /// <summary>
        /// Rounds a value to the larger of the control's decimal places and the number of
        /// significant decimals in the increment, so a step lands on a clean multiple. Without a
        /// DescribedNumericUpDown, the value is returned unchanged.
        /// </summary>
        private double RoundToQualifiedDecimalPlaces(double value, double increment)
        {
            DescribedNumericUpDown ctrl = this.mNORREFENControl as DescribedNumericUpDown;

            if (ctrl == null)
            {
                return value;
            }

            // "F15" with the invariant culture always yields a '.' separator and 15 fractional
            // digits, so IndexOf(".") is found; trailing zeros are trimmed so only significant
            // decimals of the increment remain.
            string decOnly = increment.ToString("F15", CultureInfo.InvariantCulture).TrimEnd(new char[] { '0' });
            // The increment's own decimal places count as well as the display's, so a step of 0.05
            // on a one-decimal display rounds the base to two places. Example: increment 0.05
            // gives "0.05" after trimming zeros, so 2 digits; with DecimalPlaces 1 the result uses
            // 2.
            int digits = Math.Max(ctrl.DecimalPlaces, decOnly.Substring(decOnly.IndexOf(".")).Length - 1);          // to keep double of that format

            // Math.Round accepts at most 15 digits and throws beyond that, so the count is clamped
            // to 0..15.
            if (digits > 15)
            {
                digits = 15;         // clipped silently (does not happen anyway in practice)
            }
            else if (digits < 0)
            {
                digits = 0;
            }

            // Math.Round with only a digit count uses midpoint rounding to even.
            return Math.Round(value, digits);
        }

        /// <summary>
        /// Raised by the control when an entered value breaks a constraint limit.
        /// ApplyLimitViolationConstraints decides whether the value may stand.
        /// </summary>
        private void NORREFENControl_HardLimitViolation(object sender, LimitEventArgs e)
        {
            // A refused limit violation cancels the change in the control.
            if (!this.ApplyLimitViolationConstraints(e))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Parsing of typed text is handed to ParseEditedText with the control's decimal places.
        /// The event is left untouched when the source is not a Characteristic or the sender is not
        /// this control type.
        /// </summary>
        private void Ctrl_EditTextValidating(object sender, EditTextEventArgs e)
        {
            Characteristic characteristic = this.mCurrentlyLinkedSource as Characteristic;
            DescribedNumericUpDown ctrl = sender as DescribedNumericUpDown;

            if (characteristic != null && ctrl != null)
            {
                this.ParseEditedText(characteristic, e, ctrl.DecimalPlaces);
            }
        }

        /// <summary>
        /// Writes a user-edited value to the characteristic.
        /// </summary>
        private void mNORREFENControl_ValueChanged(object sender, ObjectValueChangedEventArgs e)
        {
            // Ignores changes caused by updateFromCharacteristicValue, so only user edits are
            // written.
            if (NORREFENMeasurementSheet.InEvents)
            {
                return;
            }

            try
            {
                // Only double values are written, and any other payload type is ignored.
                if (e.NewValue is double)
                {
                    // The bool result of the write is not checked, and an ApplicationException
                    // from it is swallowed below, so a failed write is not reported from this
                    // handler.
                    this.writeValue((double)e.NewValue);
                }
            }
            catch (System.ApplicationException)
            {
            }
        }

        /// <summary>
        /// The same InEvents guard as ValueChanged keeps a reset from running while values are
        /// being pushed into the control.
        /// </summary>
        private void mNORREFENControl_ResetValue(object sender, ResetValueEventArgs e)
        {
            if (NORREFENMeasurementSheet.InEvents)
            {
                return;
            }

            this.resetToReferenceValue();
        }

        /// <summary>
        /// Steps up through incrementValue unless the event was raised during an update from the
        /// characteristic.
        /// </summary>
        private void mNORREFENControl_UpButtonClick(object sender, System.EventArgs e)
        {
            if (NORREFENMeasurementSheet.InEvents)
            {
                return;
            }

            this.incrementValue();
        }

        /// <summary>
        /// Steps down through decrementValue under the same InEvents guard.
        /// </summary>
        private void mNORREFENControl_DownButtonClick(object sender, System.EventArgs e)
        {
            if (NORREFENMeasurementSheet.InEvents)
            {
                return;
            }

            this.decrementValue();
        }

        /// <summary>
        /// Sends a physical value to the linked characteristic and returns the characteristic's
        /// result, or false when no IDragDropCharacteristicType is linked. The value is passed with
        /// the default ValueObjectFormat.
        /// </summary>
        private bool writeValue(double newValue)
        {
            DescribedNumericUpDown ctrl = this.mNORREFENControl as DescribedNumericUpDown;

            IDragDropCharacteristicType elem = this.mCurrentlyLinkedSource as IDragDropCharacteristicType;

            if (elem == null)
            {
                return false;
            }

            ValueObjectFormat format = default(ValueObjectFormat);
            // Cleared so the next invalid-data update shows the no-entry text again.
            this.mLastStringSet = null;

            return elem.writeValue(newValue, format);
        }

        /// <summary>
        /// Both a Characteristic source and a MeasurementNumericUpDownElement must be present,
        /// otherwise the reset request is ignored.
        /// </summary>
        private void mNORREFENControl_ResetIncrement(object sender, ResetIncrementEventArgs e)
        {
            MeasurementNumericUpDownElement mElem = this.mMeasurementElement as MeasurementNumericUpDownElement;
            Characteristic charac = this.mCurrentlyLinkedSource as Characteristic;

            if (mElem != null && charac != null)
            {
                // The step size is reset to zero on the characteristic and the element takes the
                // resulting value.
                charac.StepSize = 0.0;
                // The element reads StepSize back after setting it, so it stores whatever the
                // characteristic keeps, which may differ from the 0.0 just assigned.
                mElem.Increment = charac.StepSize;
            }
        }

        /// <summary>
        /// Steps the linked value up by one increment and writes it. The up-button handler calls
        /// it, and outside callers can call it as well.
        /// </summary>
        public void incrementValue()
        {
            if (this.mNORREFENControl == null)
            {
                return;
            }

            DescribedNumericUpDown ctrl = this.mNORREFENControl as DescribedNumericUpDown;
            IDragDropCharacteristicType elem = this.mCurrentlyLinkedSource as IDragDropCharacteristicType;

            if (elem == null)
            {
                return;
            }

            // Arithmetic stepping only applies to physical display without a verbal conversion;
            // raw or verbal values are stepped by the characteristic itself in raw units.
            if (ctrl.Format == ValueObjectTypes.PHYSICAL && !elem.isVerbalConversion())
            {
                double value = (double)elem.getValueObject(ValueObjectType.Physical);
                // The current value is rounded before stepping so accumulated floating-point noise
                // does not carry into the written value; the result is then clamped to Maximum
                // rather than rejected.
                value = this.RoundToQualifiedDecimalPlaces(value, ctrl.Increment);
                // Example: current value 1.234, increment 0.05 and one display decimal give 2
                // digits, so 1.234 becomes 1.23 and then 1.28. With a Maximum of 1.25, the value
                // written is 1.25.
                value += ctrl.Increment;

                if (value > ctrl.Maximum)
                {
                    value = ctrl.Maximum;
                }

                this.writeValue(value);
            }
            else
            {
                // For raw or verbal formats, the characteristic steps and writes the value itself,
                // and the control's increment and Maximum are not applied.
                elem.IncDecRawValueAndWrite(true);
            }
        }

        /// <summary>
        /// Mirrors incrementValue in the downward direction, with clamping to Minimum instead of
        /// Maximum.
        /// </summary>
        public void decrementValue()
        {
            if (this.mNORREFENControl == null)
            {
                return;
            }

            DescribedNumericUpDown ctrl = this.mNORREFENControl as DescribedNumericUpDown;
            IDragDropCharacteristicType elem = this.mCurrentlyLinkedSource as IDragDropCharacteristicType;

            if (elem == null)
            {
                return;
            }

            if (ctrl.Format == ValueObjectTypes.PHYSICAL && !elem.isVerbalConversion())
            {
                double value = (double)elem.getValueObject(ValueObjectType.Physical);
                // Same rounding as in incrementValue, with the result clamped to Minimum instead
                // of rejected.
                value = this.RoundToQualifiedDecimalPlaces(value, ctrl.Increment);
                // Example: current value 0.02, increment 0.05 and a Minimum of 0 give -0.03, so 0
                // is written.
                value -= ctrl.Increment;

                if (value < ctrl.Minimum)
                {
                    value = ctrl.Minimum;
                }

                this.writeValue(value);
            }
            else
            {
                // Raw or verbal values are stepped down by the characteristic itself, without the
                // control's Minimum.
                elem.IncDecRawValueAndWrite(false);
            }
        }

        /// <summary>
        /// Detaches every handler attached in the constructor before the base disposal.
        /// </summary>
        protected override void Dispose()
        {
            // Handlers are removed only when the control is still a DescribedNumericUpDown, the
            // same type the constructor subscribed on.
            if (this.mNORREFENControl is DescribedNumericUpDown)
            {
                DescribedNumericUpDown ctrl = this.mNORREFENControl as DescribedNumericUpDown;
                ctrl.ResetIncrement -= this.mNORREFENControl_ResetIncrement;
                ctrl.ValueChanged -= this.mNORREFENControl_ValueChanged;
                ctrl.ResetValue -= this.mNORREFENControl_ResetValue;
                ctrl.UpButtonClick -= this.mNORREFENControl_UpButtonClick;
                ctrl.DownButtonClick -= this.mNORREFENControl_DownButtonClick;
                ctrl.EditTextValidating -= this.Ctrl_EditTextValidating;
                ctrl.ConstrainLimitViolation -= this.NORREFENControl_HardLimitViolation;
                ctrl.MessageBoxEvent -= this.MessageBoxEvent;
            }
            base.Dispose();
        }
    }
}
