/*
 * Binds a DescribedComboBox to a numeric up-down measurement element and to the characteristic
 * linked to it, and lists the characteristic's verbal text values as combo items.
 * SetPropertiesCtrl copies layout, limits and items from the element. The two set-property methods
 * route named property edits to either the element or the control. updateFromCharacteristicValue
 * pushes the characteristic's current value into the control, while the event handlers write user
 * actions (picking an item, entering a value, resetting) back to the characteristic. The static
 * NORREFENMeasurementSheet.InEvents flag is raised during programmatic updates so those handlers
 * ignore the changes the update itself causes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using NORREFEN.Ixdalin.Controls;
using RaceCon.A2L;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.MeasurementElements;
using RaceCon.Model.Signals;

namespace RaceCon.GuiLayer.Measurement
{
    internal sealed class NORREFENComboBoxCtrl : NORREFENCommonContainer
    {
        public NORREFENComboBoxCtrl(NORREFENMeasurementSheet sheet, MeasurementNumericUpDownElement me, Control norrefenCtrl) : base(sheet, me, norrefenCtrl)
        {
            // Properties are applied before any handler is attached, so control events raised
            // during this first setup do not reach the handlers below.
            TrySetPropertiesCtrl();
            DescribedComboBox norrefenCtrlSpecific = (DescribedComboBox)mNORREFENControl;
            // Each handler attached here is detached again in Dispose, so a handler added here
            // must also be removed there.
            norrefenCtrlSpecific.SelectedIndexChanged += combobox_SelectedIndexChanged;
            norrefenCtrlSpecific.ValueChanged += ComboBox_ValueChanged;
            norrefenCtrlSpecific.ResetValue += combobox_ResetValue;
            norrefenCtrlSpecific.ConstrainLimitViolation += ConstrainLimitViolation;
            norrefenCtrlSpecific.EditTextValidating += ComboBox_EditTextValidating;
            norrefenCtrlSpecific.MessageBoxEvent += MessageBoxEvent;
        }

        /// <summary>
        /// Offers a single alternative: changing this element into a knob element.
        /// </summary>
        private protected override IEnumerable<ToolStripMenuItem> getElementAlternatives()
        {
            return new[] { CreateChangeTo(typeof(MeasurementKnobElement), App.Properties.Resources.strMuVKnob, App.Properties.Resources.knob_16)};
        }

        protected override void SetPropertiesCtrl()
        {
            base.SetPropertiesCtrl();

            DescribedComboBox norrefenCtrlSpecific = (DescribedComboBox)mNORREFENControl;
            MeasurementNumericUpDownElement norrefenMeElement = (MeasurementNumericUpDownElement)mMeasurementElement;


            norrefenCtrlSpecific.Description = norrefenMeElement.Title;
            norrefenCtrlSpecific.FontAutoSize = norrefenMeElement.FontAutoSize;
            norrefenCtrlSpecific.Font = norrefenMeElement.Font;
            // AutoCellWidth holds two cells: index 0 is the description text width and index 1 is
            // the number field width.
            norrefenCtrlSpecific.UnitWidth = norrefenMeElement.AutoCellWidth[1]; //number field
            // Ratios are stored relative to the element width and are skipped when the width is
            // zero, to avoid dividing by it. The cast to double keeps the division from
            // truncating; for example, a number cell of 40 in an element 200 wide gives
            // UnitWidthRatio 0.2.
            if (norrefenMeElement.Size.Width > 0)
            {
                norrefenCtrlSpecific.UnitWidthRatio = (double)norrefenMeElement.AutoCellWidth[1] / norrefenMeElement.Size.Width;
            }
            norrefenCtrlSpecific.DescriptionWidth = norrefenMeElement.AutoCellWidth[0]; //text field
            if (norrefenMeElement.Size.Width > 0)
            {
                norrefenCtrlSpecific.DescriptionWidthRatio = (double)norrefenMeElement.AutoCellWidth[0] / norrefenMeElement.Size.Width;
            }

            norrefenCtrlSpecific.Font = norrefenMeElement.Font;
            norrefenCtrlSpecific.DescriptionTextAlignment = norrefenMeElement.DescriptionTextAlignment;
            norrefenCtrlSpecific.UnitTextAlignment = norrefenMeElement.UnitTextAlignment;
            norrefenCtrlSpecific.TextAlignment = norrefenMeElement.TextAlignment;
            norrefenCtrlSpecific.Format = norrefenMeElement.Format;

            // Limits, alarms and items come only from a linked characteristic; without one, the
            // item list is cleared.
            Characteristic linkedChar = norrefenMeElement.getLinkedDragDropElement() as Characteristic;
            if (linkedChar != null)
            {
                // Start from the full double range; getHardLimits fills both values through ref,
                // so any bound it leaves untouched stays unbounded.
                double lowerLimit = Double.MinValue;
                double upperLimit = Double.MaxValue;
                linkedChar.getHardLimits(true, ValueRequestType.RawValue, ref lowerLimit, ref upperLimit);
                norrefenCtrlSpecific.HardLimitBlinking = true;
                // The alarm thresholds equal the hard limits and are shown as steady yellow on
                // both sides.
                norrefenCtrlSpecific.AlarmLow = lowerLimit;
                norrefenCtrlSpecific.AlarmHigh = upperLimit;
                norrefenCtrlSpecific.AlarmBlinking = false;
                norrefenCtrlSpecific.AlarmHighColor = Color.Yellow;
                norrefenCtrlSpecific.AlarmLowColor = Color.Yellow;
                norrefenCtrlSpecific.AlarmHighEnabled = true;
                norrefenCtrlSpecific.AlarmLowEnabled = true;

                A2LCompuMethodVerbal verbal = linkedChar.getA2LCompuMethod() as A2LCompuMethodVerbal;
                if (verbal != null)
                {
                    // Items follow the enumeration order of VerbsDict.Values.
                    // updateFromCharacteristicValue derives SelectedIndex from the same order, so
                    // both must keep using this dictionary.
                    norrefenCtrlSpecific.Items = new List<string>(verbal.VerbsDict.Values).ToArray();
                    norrefenCtrlSpecific.ItemsMap = verbal.VerbsDict;
                    norrefenCtrlSpecific.DefaultValue = verbal.DefaultValue;
                }

                // The current value is loaded before Minimum and Maximum are set from the fetched
                // limits.
                updateFromCharacteristicValue(linkedChar, false);
                norrefenCtrlSpecific.Minimum = lowerLimit;
                norrefenCtrlSpecific.Maximum = upperLimit;
            }
            else
            {
                norrefenCtrlSpecific.Items = null;
            }
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        protected override bool setPropertyMEAS(MeasurementElement element, string name, object valueNew, ref object valueOld)
        {
            // Base properties are handled first, and only names the base does not claim fall
            // through to this switch. Each case stores the previous value in valueOld before
            // assigning and returns true; an unknown name returns false and leaves valueOld
            // untouched.
            if (base.setPropertyMEAS(element, name, valueNew, ref valueOld))
            {
                return true;
            }

            // A cast such as (double) on a boxed value needs exactly that boxed type; for example,
            // a boxed int passed for Increment throws InvalidCastException.
            var norrefenMeElement = (MeasurementNumericUpDownElement)mMeasurementElement;

            switch (name)
            {
                //Composite format properties
                case "Description":
                    valueOld = norrefenMeElement.Description;
                    norrefenMeElement.Description = (string)valueNew;
                    return true;

                case "FontAutoSize":
                    valueOld = norrefenMeElement.FontAutoSize;
                    norrefenMeElement.FontAutoSize = (bool)valueNew;
                    return true;

                case "Font":
                    valueOld = norrefenMeElement.Font;
                    norrefenMeElement.Font = (Font)valueNew;
                    return true;

                // Both names edit the same cell. A new two-element array replaces AutoCellWidth so
                // that its setter runs; for example, with {80, 40} and valueNew 50, the result is
                // {80, 50} and valueOld is 40.
                case "UnitWidth":
                case "AutoCellWidth[1]":
                    valueOld = norrefenMeElement.AutoCellWidth[1];
                    norrefenMeElement.AutoCellWidth = new[] { norrefenMeElement.AutoCellWidth[0], (int)valueNew };
                    return true;

                case "DescriptionWidth":
                case "AutoCellWidth[0]":
                    valueOld = norrefenMeElement.AutoCellWidth[0];
                    norrefenMeElement.AutoCellWidth = new[] { (int)valueNew, norrefenMeElement.AutoCellWidth[1] };
                    return true;

                case "DescriptionTextAlignment":
                    valueOld = norrefenMeElement.DescriptionTextAlignment;
                    norrefenMeElement.DescriptionTextAlignment = (ContentAlignment)valueNew;
                    return true;

                case "UnitTextAlignment":
                    valueOld = norrefenMeElement.UnitTextAlignment;
                    norrefenMeElement.UnitTextAlignment = (ContentAlignment)valueNew;
                    return true;

                case "TextAlignment":
                    valueOld = norrefenMeElement.TextAlignment;
                    norrefenMeElement.TextAlignment = (HorizontalAlignment)valueNew;
                    return true;

                case "Format":
                    valueOld = norrefenMeElement.Format;
                    norrefenMeElement.Format = (ValueObjectTypes)valueNew;
                    return true;

                // The property name DecimalPlaces maps to the element's DecimalCount.
                // Convert.ToUInt32 accepts any convertible numeric type, but a negative value
                // throws OverflowException.
                case "DecimalPlaces":
                    valueOld = norrefenMeElement.DecimalCount;
                    norrefenMeElement.DecimalCount = Convert.ToUInt32(valueNew);
                    return true;

                case "Unit":
                    valueOld = norrefenMeElement.Unit;
                    norrefenMeElement.Unit = (string)valueNew;
                    return true;

                case "Increment":
                    valueOld = norrefenMeElement.Increment;
                    norrefenMeElement.Increment = (double)valueNew;
                    return true;

                default:
                    return false;
            }
        }

        protected override bool setPropertyCTRL(Control ctrl, string name, object valueNew, ref object valueOld)
        {
            // Mirrors setPropertyMEAS but applies the value to the combo control itself, which
            // also carries the limit and alarm settings handled below.
            if (base.setPropertyCTRL(ctrl, name, valueNew, ref valueOld))
            {
                return true;
            }

            var norrefen = (DescribedComboBox)mNORREFENControl;

            switch (name)
            {
                case "Description":
                    valueOld = norrefen.Description;
                    norrefen.Description = (string)valueNew;
                    return true;

                case "FontAutoSize":
                    valueOld = norrefen.FontAutoSize;
                    norrefen.FontAutoSize = (bool)valueNew;
                    return true;

                case "Font":
                    valueOld = norrefen.Font;
                    norrefen.Font = (Font)valueNew;
                    return true;

                case "Items":
                    // Items is read and written as an object array; a string array, as built in
                    // SetPropertiesCtrl, also passes this cast through array covariance.
                    valueOld = (object[])norrefen.Items;
                    norrefen.Items = (object[])valueNew;
                    return true;

                case "DescriptionWidth":
                    valueOld = norrefen.DescriptionWidth;
                    norrefen.DescriptionWidth = (int)valueNew;
                    return true;

                case "UnitWidth":
                    valueOld = norrefen.UnitWidth;
                    norrefen.UnitWidth = (int)valueNew;
                    return true;

                case "DescriptionTextAlignment":
                    valueOld = norrefen.DescriptionTextAlignment;
                    norrefen.DescriptionTextAlignment = (ContentAlignment)valueNew;
                    return true;

                case "UnitTextAlignment":
                    valueOld = norrefen.UnitTextAlignment;
                    norrefen.UnitTextAlignment = (ContentAlignment)valueNew;
                    return true;

                case "TextAlignment":
                    valueOld = norrefen.TextAlignment;
                    norrefen.TextAlignment = (HorizontalAlignment)valueNew;
                    return true;

                case "Format":
                    valueOld = norrefen.Format;
                    norrefen.Format = (ValueObjectTypes)valueNew;
                    return true;

                case "Unit":
                    valueOld = norrefen.Unit;
                    norrefen.Unit = (string)valueNew;
                    return true;

                case "HardLimitBlinking":
                    valueOld = norrefen.HardLimitBlinking;
                    norrefen.HardLimitBlinking = (bool)valueNew;
                    return true;

                case "Minimum":
                    valueOld = norrefen.Minimum;
                    norrefen.Minimum = (double)valueNew;
                    return true;

                case "Maximum":
                    valueOld = norrefen.Maximum;
                    norrefen.Maximum = (double)valueNew;
                    return true;

                case "AlarmLow":
                    valueOld = norrefen.AlarmLow;
                    norrefen.AlarmLow = (double)valueNew;
                    return true;

                case "AlarmHigh":
                    valueOld = norrefen.AlarmHigh;
                    norrefen.AlarmHigh = (double)valueNew;
                    return true;

                case "AlarmBlinking":
                    valueOld = norrefen.AlarmBlinking;
                    norrefen.AlarmBlinking = (bool)valueNew;
                    return true;

                case "AlarmHighColor":
                    valueOld = norrefen.AlarmHighColor;
                    norrefen.AlarmHighColor = (Color)valueNew;
                    return true;

                case "AlarmLowColor":
                    valueOld = norrefen.AlarmLowColor;
                    norrefen.AlarmLowColor = (Color)valueNew;
                    return true;

                case "AlarmHighEnabled":
                    valueOld = norrefen.AlarmHighEnabled;
                    norrefen.AlarmHighEnabled = (bool)valueNew;
                    return true;

                case "AlarmLowEnabled":
                    valueOld = norrefen.AlarmLowEnabled;
                    norrefen.AlarmLowEnabled = (bool)valueNew;
                    return true;

                default:
                    return false;
            }
        }

      internal override void updateFromCharacteristicValue(Characteristic characteristic, bool forceUpdate)
        {
            // Raising InEvents first makes ComboBox_ValueChanged and combobox_SelectedIndexChanged
            // return early while the control is being set. The finally block clears the flag even
            // on the early return below or after an exception.
            NORREFENMeasurementSheet.InEvents = true;
            try
            {
                var norrefenCtrlSpecific = (DescribedComboBox)mNORREFENControl;
                // Only a single fixed value characteristic fits this control; any other type is
                // logged and unlinked, and nothing is shown.
                if (characteristic.Type != A2LCharacteristicType.ValueFixAxisNoCurve)
                {
                    removeNotFittingSource(characteristic);
                    return;
                }

                // The control and its description become read-only when the characteristic is
                // read-only or the element is protected.
                bool readonlyChar = characteristic.isReadOnly() || (MeasurementElement != null && MeasurementElement.IsProtected(false));
                norrefenCtrlSpecific.ReadOnly = readonlyChar;
                norrefenCtrlSpecific.DescriptionReadOnly = readonlyChar;

                A2LCompuMethodVerbal verbal = characteristic.getA2LCompuMethod() as A2LCompuMethodVerbal;
                if (verbal != null)
                {
                    string str = characteristic.getValueObject(ValueObjectType.raw) as string;
                    // Finds the position of the current text in VerbsDict, which matches the Items
                    // order. With no match, indexNew stays -1; if the text appears twice, the
                    // later position wins because the loop does not stop. For example, {0:"Off",
                    // 1:"On"} with "On" gives 1.
                    int index = 0;
                    int indexNew = -1;
                    foreach (KeyValuePair<long, string> ky in verbal.VerbsDict)
                    {
                        if (ky.Value == str)
                        {
                            indexNew = index;
                        }
                        index++;
                    }

                    var value = characteristic.CurrentValue;
                    // The raw numeric value is rounded and formatted in the control's display
                    // format, and the control receives both the number and its text.
                    double dblVal = (double)value.getValues(ValueObjectFormat.raw, ValueRequestType.RawValue, true, null);
                    double valOut;
                    string strOut;
                    toRoundedFormattedString(dblVal, characteristic.DataType, characteristic.getA2LCompuMethod(), getDisplayFormat(norrefenCtrlSpecific.Format), 2, out valOut, out strOut);
                    norrefenCtrlSpecific.Value = valOut;
                    norrefenCtrlSpecific.DisplayValue = strOut;
                    norrefenCtrlSpecific.SelectedIndex = indexNew;

                    var refValue = characteristic.RefValue;
                    double dblRefVal = (double)refValue.getValues(ValueObjectFormat.raw, ValueRequestType.RawValue, true, null);

                    // Because double.Epsilon is the smallest positive double, only practically
                    // identical values count as equal here. For example, a value of 3 against a
                    // reference of 2 shows HasRisen, and 2 against 3 shows HasFallen.
                    if (Math.Abs(dblVal - dblRefVal) < double.Epsilon)
                    {
                        norrefenCtrlSpecific.ReferenceIndicator = ReferenceIndicator.NoIndication;
                    }
                    else
                    {
                        if (dblVal > dblRefVal)
                        {
                            norrefenCtrlSpecific.ReferenceIndicator = ReferenceIndicator.HasRisen;
                        }
                        else
                        {
                            norrefenCtrlSpecific.ReferenceIndicator = ReferenceIndicator.HasFallen;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged rather than rethrown, so a failing update does not
                // propagate to the caller.
                RcLogger.Error(this, "caught NORREFEN exception", ex);
            }
            finally
            {
                NORREFENMeasurementSheet.InEvents = false;
            }
        }

      /// <summary>
      /// Refreshes from the characteristic only while its mode is not Off and its measured value is
      /// valid; the base update runs in every case.
      /// </summary>
      internal override void cyclicUpdateData()
        {
            Characteristic linkedCharacteristic = mCurrentlyLinkedSource as Characteristic;
            if (linkedCharacteristic != null && linkedCharacteristic.getMode() != MeasurementStartMode.Off)
            {
                // the currently linked source was a characteristic
                if (linkedCharacteristic.isMeasuredValueValid())
                {
                    // in case the value is valid update the control
                    updateFromCharacteristicValue(linkedCharacteristic, false);
                }
            }
            base.cyclicUpdateData();
        }

      private void ComboBox_EditTextValidating(object sender, EditTextEventArgs e)
        {
            // Typed text is parsed against the linked characteristic as a raw value; without a
            // linked characteristic or a combo box sender, nothing is parsed.
            Characteristic linkedChar = mCurrentlyLinkedSource as Characteristic;
            DescribedComboBox comboBox = sender as DescribedComboBox;
            if (linkedChar != null && comboBox != null)
            {
                ParseEditedText(linkedChar, e, ValueObjectType.raw);
            }
        }

      private void ComboBox_ValueChanged(object sender, ObjectValueChangedEventArgs e)
        {
            // Changes made by updateFromCharacteristicValue arrive with InEvents set and are
            // ignored, so they are not written back.
            if (NORREFENMeasurementSheet.InEvents)
            {
                return;
            }

            var norrefenMeElement = (MeasurementNumericUpDownElement)mMeasurementElement;

            // Only raw-format changes are written. After the write, the control is reloaded from
            // the characteristic so it shows the value the characteristic actually holds; a null
            // NewValue skips the write but still reloads.
            if (e.Format == ValueObjectTypes.Raw)
            {
                Characteristic linkedChar = norrefenMeElement.getLinkedDragDropElement() as Characteristic;
                if (linkedChar != null)
                {
                    if (e.NewValue != null)
                    {
                        linkedChar.writeValue((double)e.NewValue, ValueObjectFormat.raw);
                    }
                    updateFromCharacteristicValue(linkedChar, false);
                }
            }
        }

      // ReSharper disable UnusedParameter.Local
      private void combobox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Converts the selected item text back to its raw number through the verbal compu
            // method and writes it. A negative index, or one past the end of the item list, writes
            // nothing.
            if (!NORREFENMeasurementSheet.InEvents)
            {
                // ReSharper restore UnusedParameter.Local
                var linkedChar = mCurrentlyLinkedSource as Characteristic;
                if (linkedChar == null)
                {
                    return;
                }

                var norrefenCtrlSpecific = (DescribedComboBox)mNORREFENControl;
                var verbal = linkedChar.getA2LCompuMethod() as A2LCompuMethodVerbal;
                if (verbal != null && norrefenCtrlSpecific.SelectedIndex >= 0 && ((object[])norrefenCtrlSpecific.Items).Length > norrefenCtrlSpecific.SelectedIndex)
                {
                    string strVal = ((object[])norrefenCtrlSpecific.Items)[norrefenCtrlSpecific.SelectedIndex] as string;
                    if (strVal != null)
                    {
                        linkedChar.writeValue((double)verbal.ToRaw(strVal), ValueObjectFormat.raw);
                    }
                }
            }
        }

      // ReSharper disable UnusedParameter.Local
      private void combobox_ResetValue(object sender, ResetValueEventArgs e)
        {
            // ReSharper restore UnusedParameter.Local
            ResetSingleValueToRP();
        }

      /// <summary>
      /// Detaches every handler the constructor attached before the base cleanup, so the control no
      /// longer calls into this object.
      /// </summary>
      protected override void Dispose()
        {
            var norrefenCtrlSpecific = (DescribedComboBox)mNORREFENControl;
            norrefenCtrlSpecific.SelectedIndexChanged -= combobox_SelectedIndexChanged;
            norrefenCtrlSpecific.ResetValue -= combobox_ResetValue;
            norrefenCtrlSpecific.ValueChanged -= ComboBox_ValueChanged;
            norrefenCtrlSpecific.ConstrainLimitViolation -= ConstrainLimitViolation;
            norrefenCtrlSpecific.EditTextValidating -= ComboBox_EditTextValidating;
            norrefenCtrlSpecific.MessageBoxEvent -= MessageBoxEvent;

            base.Dispose();
        }
    }
}
