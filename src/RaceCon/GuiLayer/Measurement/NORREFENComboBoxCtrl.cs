/*
 * Binds a measurement sheet's combo box to a characteristic whose conversion method is verbal, so
 * the user picks one of the method's named values instead of typing a number. Setup copies layout,
 * limits and the verb list from the numeric up-down element into the control. Cyclic updates and
 * value changes push the characteristic's current value into the control, and the control's
 * selection and value events write back to the characteristic. The
 * NORREFENMeasurementSheet.InEvents flag ties these together: it is raised while the code itself
 * changes the control, and the handlers return early while it is set, so programmatic updates do
 * not loop back as writes. Property edits go through setPropertyMEAS for the stored element and
 * setPropertyCTRL for the live control.
 */
using Common.Logging;
using System;
using System.Collections.Generic;
using RaceCon.A2L;
using RaceCon.Model;
using RaceCon.Model.MeasurementElements;
using App.Properties;
using RaceCon.Model.Signals;
using System.Linq;
using System.Windows.Forms;
using NORREFEN.Ixdalin.Controls;
using System.Drawing;
using NORREFEN.Ixdalin.Designer;
namespace RaceCon.GuiLayer.Measurement
{
    /// <summary>
    /// wrapper for NORREFEN combobox
    /// </summary>
    internal sealed class NORREFENComboBoxCtrl : NORREFENCommonContainer, IACXCharacteristic
    {
        /// <summary>
        /// Properties are applied before any handler is attached, so setting them here cannot reach
        /// the handlers. The control must be a DescribedComboBox, because the cast result is used
        /// without a null check. Dispose detaches the same six handlers.
        /// </summary>
        public NORREFENComboBoxCtrl(MeasurementBaseSheet sheet, MeasurementNumericUpDownElement me, Control norrefenCtrl) : base(sheet, me, norrefenCtrl)
        {
            TrySetPropertiesCtrl();
            var norrefen = mNORREFENControl as DescribedComboBox;
            norrefen.SelectedIndexChanged += new EventHandler<System.ComponentModel.CancelEventArgs>(combobox_SelectedIndexChanged);
            norrefen.ValueChanged += new EventHandler<ObjectValueChangedEventArgs>(ComboBox_ValueChanged);
            norrefen.ResetValue += new EventHandler<ResetValueEventArgs>(combobox_ResetValue);
            norrefen.ConstrainLimitViolation += new EventHandler<LimitEventArgs>(ComboBox_ConstrainLimitViolation);
            norrefen.EditTextValidating += new EventHandler<EditTextEventArgs>(ComboBox_EditTextValidating);
            norrefen.MessageBoxEvent += new EventHandler<MessageBoxEventArgs>(MessageBoxEvent);
        }

        /// <summary>
        /// Restores the linked characteristic to its reference value and passes the optional points
        /// through. It does nothing while InEvents is set, so resets raised during programmatic
        /// updates are ignored, and nothing when the linked source is not a drag-drop
        /// characteristic.
        /// </summary>
        public void resetToReferenceValue(IList<System.Drawing.Point> points = null)
        {
            if (NORREFENMeasurementSheet.InEvents)
            {
                return;
            }
            var characteristic = mCurrentlyLinkedSource as IDragDropCharacteristicType;
            if(characteristic != null)
            {
                characteristic.resetToReferenceValue(points);
            }
        }

        /// <summary>
        /// Copies the numeric up-down element's settings onto the combo box. If a Characteristic is
        /// linked, it then adds that characteristic's hard limits, verb list and current value. It
        /// returns without changes when the control or the element has another type.
        /// </summary>
        protected override void SetPropertiesCtrl()
        {
            base.SetPropertiesCtrl();

            var ctrlColl  = mNORREFENControl as DescribedComboBox;
            var ec        = mMeasurementElement as MeasurementNumericUpDownElement;

            if(ctrlColl == null || ec == null)
            {
                return;
            }

            ctrlColl.Description            = ec.Name;

            // before font, so font has precedence. This should be applied on startup.
            ctrlColl.FontAutoSize = ec.FontAutoSize;        
            
            ctrlColl.Font                   = ec.Font;
            // before layout specific properties, so font has precedence and layout specific properties have precedence
            // handle this directly, because it is shown without numeric, too

            ctrlColl.UnitWidth              = ec.AutoCellWidth[(int)MeasurementNumericUpDownElement.Cell.Unit];
            // Ratio of the unit cell to the whole element width, e.g. unit width 30 and element
            // width 150 give 0.2. It is skipped unless the width is positive, since otherwise the
            // division would give an infinite or NaN ratio.
            if(ec.Size.Width > 0)
                ctrlColl.UnitWidthRatio     = (double)ec.AutoCellWidth[(int)MeasurementNumericUpDownElement.Cell.Unit]/ (double)ec.Size.Width;

            ctrlColl.DescriptionWidth       = ec.AutoCellWidth[(int)MeasurementNumericUpDownElement.Cell.Description];

            if(ec.Size.Width > 0)
                ctrlColl.DescriptionWidthRatio  = (double)ec.AutoCellWidth[(int)MeasurementNumericUpDownElement.Cell.Description]/ (double)ec.Size.Width;

            ctrlColl.Font                   = ec.Font;
            ctrlColl.DescriptionTextAlignment = ec.DescriptionTextAlignment;
            ctrlColl.UnitTextAlignment      = ec.UnitTextAlignment;
            ctrlColl.TextAlignment          = ec.TextAlignment;
            // The element's format is cast to the control's ValueObjectTypes enum, so the two
            // enums are matched by their numeric value.
            ctrlColl.Format              = (ValueObjectTypes)ec.Format;

            // value specific properties (copied from trackbar)
            Characteristic ch = ec.getLinkedDragDropElement() as Characteristic;
            // Only a linked Characteristic supplies limits and items; any other linked type, or
            // none, leaves the control without items.
            if(ch != null)
            {
                // set hard/soft limits
                double hLowerlimit = Double.MinValue;
                // The limits start at the full double range and are passed by reference, so
                // whatever getHardLimits leaves unchanged stays at that range.
                double hUpperlimit = Double.MaxValue;
                ch.getHardLimits(true, ValueRequestType.FncValues, ref hLowerlimit, ref hUpperlimit);

                // The hard limits also become the low and high alarm thresholds, both enabled,
                // yellow and non-blinking.
                ctrlColl.HardLimitBlinking   = true;
                ctrlColl.AlarmLow            = hLowerlimit;
                ctrlColl.AlarmHigh           = hUpperlimit;
                ctrlColl.AlarmBlinking       = false;
                ctrlColl.AlarmHighColor      = System.Drawing.Color.Yellow;
                ctrlColl.AlarmLowColor       = System.Drawing.Color.Yellow;
                ctrlColl.AlarmHighEnabled    = true;
                ctrlColl.AlarmLowEnabled     = true;


                // set items
                A2LCompuMethodVerbal c = ch.getA2LCompuMethod() as A2LCompuMethodVerbal;


                // Only a verbal conversion method yields items. Items holds the verb texts in the
                // dictionary's enumeration order. updateFromCharacteristicValue enumerates the
                // same dictionary to find the selected index, so the positions line up.
                if(c != null)
                {
                    ctrlColl.Items = new List<string>(c.VerbsDict.Values).ToArray();
                    ctrlColl.ItemsMap = c.VerbsDict;
                }


                // Runs after the items are set, so the selected index it computes points into the
                // new list.
                updateFromCharacteristicValue(ch, false);

                double minimum;
                double maximum;
                // If the characteristic's min/max cannot be read, the user is warned, the error is
                // logged and the characteristic is unlinked. The method then returns before the
                // control range is set.
                try
                {
                    ch.getMinMax(false, ValueRequestType.FncValues, out minimum, out maximum);
                }
                catch(A2LException a2lex)
                {
                    TaskDialog.MessageBox(mSheet, Application.ProductName, Resources.strA2LFormatErrorHeader, a2lex.Message, RaceCon.GuiLayer.SysIcons.Warning);
                    RcLogger.Error(this, a2lex.Message);
                    ch.unlink();
                    return;
                }

                // The control range is taken from the hard limits read above.
                ctrlColl.Minimum             = hLowerlimit;
                ctrlColl.Maximum             = hUpperlimit;
            }
            else
            {
                ctrlColl.Items = null;
            }

        }

        /// <summary>
        /// Applies a named property change to the stored element and returns the previous value
        /// through valueOld. The base class gets the first chance, and false means no case handles
        /// the name. Unboxing casts such as (double)valueNew throw when the boxed type differs, for
        /// example a boxed int for Increment. DecimalPlaces instead goes through Convert, so any
        /// convertible number is accepted.
        /// </summary>
        protected override bool setPropertyMEAS(MeasurementElement element, string name, object valueNew, ref object valueOld)
        {
            if(base.setPropertyMEAS(element, name, valueNew, ref valueOld))
                return true;

            var ec = mMeasurementElement as MeasurementNumericUpDownElement;
            if(ec == null)
                return false;

            switch(name)
            {
                case "Description":
                    valueOld                                 = ec.Description;
                    ec.Description                           = (string)valueNew;
                    break;
                case "FontAutoSize":
                    valueOld                                 = ec.FontAutoSize;
                    ec.FontAutoSize                          = (bool)valueNew;
                    break;
                case "Font":
                    valueOld                                 = ec.Font;
                    ec.Font                                  = (System.Drawing.Font)valueNew;
                    break;
                case "UnitWidth":
                case "AutoCellWidth[1]":
                    valueOld                                 = ec.AutoCellWidth[(int)MeasurementNumericUpDownElement.Cell.Unit];
                    // AutoCellWidth is replaced by a new two-element array, ordered description
                    // then unit, rather than changed in place, so the element's setter sees the
                    // change. For example, widths {80, 30} with a new unit width of 40 become {80,
                    // 40}.
                    ec.AutoCellWidth                         = new int[] { ec.AutoCellWidth[(int)MeasurementNumericUpDownElement.Cell.Description], (int)valueNew };
                    break;
                case "DescriptionWidth":
                case "AutoCellWidth[0]":
                    valueOld                                 = ec.AutoCellWidth[(int)MeasurementNumericUpDownElement.Cell.Description];
                    // Same replacement with the description width first, e.g. {80, 30} with a
                    // description width of 100 becomes {100, 30}.
                    ec.AutoCellWidth                         = new int[] { (int)valueNew, ec.AutoCellWidth[(int)MeasurementNumericUpDownElement.Cell.Unit] };
                    break;
                case "DescriptionTextAlignment":
                    valueOld                                 = ec.DescriptionTextAlignment;
                    ec.DescriptionTextAlignment              = (ContentAlignment)valueNew;
                    break;
                case "UnitTextAlignment":
                    valueOld                                 = ec.UnitTextAlignment;
                    ec.UnitTextAlignment                     = (ContentAlignment)valueNew;
                    break;
                case "TextAlignment":
                    valueOld                                 = ec.TextAlignment;
                    ec.TextAlignment                         = (System.Windows.Forms.HorizontalAlignment)valueNew;
                    break;
                case "Format":
                    valueOld                                 = ec.Format;
                    ec.Format                                = (ValueObjectType)valueNew;
                    break;
                case "DecimalPlaces":
                    valueOld                                 = ec.DecimalPlaces;
                    ec.DecimalPlaces                          = Convert.ToUInt32(valueNew);
                    break;
                case "Increment":
                    valueOld                                 = ec.Increment;
                    ec.Increment                             = (double)valueNew;
                    break;
                case "Unit":
                    valueOld                                 = ec.Unit;
                    ec.Unit                                  = (string)valueNew;
                    break;
                default:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Mirrors setPropertyMEAS for the live combo box, adding names for the items, the range
        /// and the alarm settings. The base class is tried first, and false means the name is not
        /// handled.
        /// </summary>
        protected override bool setPropertyCTRL(Control ctrl, string name, object valueNew, ref object valueOld)
        {
            if(base.setPropertyCTRL(ctrl, name, valueNew, ref valueOld))
                return true;

            var ctrlCMB = mNORREFENControl as DescribedComboBox;
            if(ctrlCMB == null)
                return false;

            switch(name)
            {
                case "Description":
                    valueOld                                 = ctrlCMB.Description;
                    ctrlCMB.Description                      = (string)valueNew;
                    break;
                case "FontAutoSize":
                    valueOld                                 = ctrlCMB.FontAutoSize;
                    ctrlCMB.FontAutoSize                     = (bool)valueNew;
                    break;
                case "Font":
                    valueOld                                 = ctrlCMB.Font;
                    ctrlCMB.Font                             = (System.Drawing.Font)valueNew;
                    break;
                case "Items":
                    valueOld                                 = ctrlCMB.Items;
                    ctrlCMB.Items                            = (object[])valueNew;
                break;
                case "DescriptionWidth":
                    valueOld                                 = ctrlCMB.DescriptionWidth;
                    ctrlCMB.DescriptionWidth                 = (int)valueNew;
                    break;
                case "UnitWidth":
                    valueOld                                 = ctrlCMB.UnitWidth;
                    ctrlCMB.UnitWidth                        = (int)valueNew;
                    break;
                case "DescriptionTextAlignment":
                    valueOld                                 = ctrlCMB.DescriptionTextAlignment;
                    ctrlCMB.DescriptionTextAlignment         = (ContentAlignment)valueNew;
                    break;
                case "UnitTextAlignment":
                    valueOld                                 = ctrlCMB.UnitTextAlignment;
                    ctrlCMB.UnitTextAlignment                = (ContentAlignment)valueNew;
                    break;
                case "TextAlignment":
                    valueOld                                 = ctrlCMB.TextAlignment;
                    ctrlCMB.TextAlignment                    = (System.Windows.Forms.HorizontalAlignment)valueNew;
                    break;
                case "Format":
                    valueOld                                 = ctrlCMB.Format;
                    ctrlCMB.Format                           = (ValueObjectTypes)valueNew;
                    break;
                case "Unit":
                    valueOld                                 = ctrlCMB.Unit;
                    ctrlCMB.Unit                             = (string)valueNew;
                    break;
                case "HardLimitBlinking":
                    valueOld                                 = ctrlCMB.HardLimitBlinking;
                    ctrlCMB.HardLimitBlinking                = (bool)valueNew;
                    break;
                case "Minimum":
                    valueOld                                 = ctrlCMB.Minimum;
                    ctrlCMB.Minimum                          = (double)(valueNew);
                    break;
                case "Maximum":
                    valueOld                                 = ctrlCMB.Maximum;
                    ctrlCMB.Maximum                          = (double)valueNew;
                    break;
                case "AlarmLow":
                    valueOld                                 = ctrlCMB.AlarmLow;
                    ctrlCMB.AlarmLow                         = (double)valueNew;
                    break;
                case "AlarmHigh":
                    valueOld                                 = ctrlCMB.AlarmHigh;
                    ctrlCMB.AlarmHigh                        = (double)(valueNew);
                    break;
                case "AlarmBlinking":
                    valueOld                                 = ctrlCMB.AlarmBlinking;
                    ctrlCMB.AlarmBlinking                    = (bool)valueNew;
                    break;
                case "AlarmHighColor":
                    valueOld                                 = ctrlCMB.AlarmHighColor;
                    ctrlCMB.AlarmHighColor                   = (System.Drawing.Color)valueNew;
                    break;
                case "AlarmLowColor":
                    valueOld                                 = ctrlCMB.AlarmLowColor;
                    ctrlCMB.AlarmLowColor                    = (System.Drawing.Color)valueNew;
                    break;
                case "AlarmHighEnabled":
                    valueOld                                 = ctrlCMB.AlarmHighEnabled;
                    ctrlCMB.AlarmHighEnabled                 = (bool)valueNew;
                    break;
                case "AlarmLowEnabled":
                    valueOld                                 = ctrlCMB.AlarmLowEnabled;
                    ctrlCMB.AlarmLowEnabled                  = (bool)valueNew;
                    break;
                default:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// called from measurements every CycleMaximum
        /// </summary>
        internal override void updateFromCharacteristicValue(IDragDropCharacteristicType characteristic,
            bool forceUpdate)
        {
            // Raised for the whole refresh so the Value and SelectedIndex assignments below do not
            // write back through the control's handlers. The finally block lowers it on every
            // exit, including the early return and exceptions.
            NORREFENMeasurementSheet.InEvents = true; //event suppression
            try
            {
                var cmb = mNORREFENControl as DescribedComboBox;

                // A characteristic without a verbal conversion method cannot be shown as a list,
                // so its link is removed with a logged warning and the refresh stops. If the
                // characteristic is not a BoxElement, the cast throws, and the catch below logs
                // that.
                switch(characteristic.getA2LCompuMethod() is A2LCompuMethodVerbal)
                {
                    case true:
                        break;
                    case false:
                    default:
                        //remove items and the source, as it does not match
                        removeNotFittingSource((BoxElement)characteristic);
                        return;
                }

                A2LCompuMethodVerbal cm = characteristic.getA2LCompuMethod() as A2LCompuMethodVerbal;

                //combine ReadOnly
                bool isReadOnly = characteristic.isReadOnly() ||
                                  (MeasurementElement != null &&
                                  MeasurementElement.IsProtected(false));

                cmb.ReadOnly = isReadOnly;
                cmb.DescriptionReadOnly = isReadOnly;

                if(cm != null)
                {
                    string valueStr = characteristic.getValueObject(ValueObjectType.Physical) as string;
                    int index = 0;
                    int selectedIndex = -1;
                    // Finds the position of the current physical text among the verbs, e.g. values
                    // Off, On, Auto with current text On give 1. With no match the index stays -1,
                    // and with duplicate texts the last match wins.
                    foreach(var element in cm.VerbsDict)
                    {
                        if(element.Value == valueStr)
                        {
                            selectedIndex = index;
                        }
                        index++;
                    }

                    //write the value and select the item
                    Characteristic.CharacteristicValue cc = characteristic.CurrentValue;
                    // The raw value, not the physical text, is formatted for display and compared
                    // with the reference below.
                    double fDoubleVal = (double)cc.getValues(ValueObjectFormat.Raw, ValueRequestType.FncValues);

                    string strDisplayVal;
                    double fDisplayVal;
                    Characteristic.CharacteristicValue.toRoundedFormattedString(fDoubleVal, characteristic.DataType, 
                        characteristic.getA2LCompuMethod(), getDisplayFormat(cmb.Format), 2, out fDisplayVal, out strDisplayVal);

                    cmb.Value = fDisplayVal;
                    cmb.DisplayValue = strDisplayVal;

                    cmb.SelectedIndex = selectedIndex;

                    Characteristic.CharacteristicValue refValue = characteristic.RefValue;
                    double fRefDoubleVal = (double)refValue.getValues(ValueObjectFormat.Raw,
                        ValueRequestType.FncValues);

                    // The absolute difference is below Double.Epsilon only when the two raw values
                    // are exactly equal.
                    if(Math.Abs(fDoubleVal - fRefDoubleVal) < Double.Epsilon)//characteristic is equal to ref value
                    {
                        cmb.ReferenceIndicator = ReferenceIndicator.NoIndicator;// no indicator
                    }
                    else
                    {
                        // For example, raw 3 with reference 1 shows the top arrow, and raw 1 with
                        // reference 3 shows the bottom arrow.
                        cmb.ReferenceIndicator =  fDoubleVal > fRefDoubleVal ? ReferenceIndicator.TopArrow : ReferenceIndicator.BottomArrow;
                    }

                }
                //else --> use simple numeric control!

            }
            catch(Exception e)
            {
                // Any failure during the refresh is logged and not rethrown, so a cyclic update
                // does not break its caller.
                RcLogger.Error(this, "caught NORREFEN exception", e);
            }
            finally
            {
                NORREFENMeasurementSheet.InEvents = false;//event suppression
            }
        }

        /// <summary>
        /// Refreshes only when a source is linked, its measured value is valid, and it is a
        /// characteristic measurement whose mode is supported. Exceptions from the check or the
        /// refresh are swallowed, so the base update below still runs.
        /// </summary>
        internal override void cyclicUpdateData()
        {
            try
            {
                //match pattern for ICharacteristicMeasurement
                ICharacteristicMeasurement icmeas = mCurrentlyLinkedSource as ICharacteristicMeasurement;
                if(mCurrentlyLinkedSource != null && mCurrentlyLinkedSource.isMeasuredValueValid() &&
                    icmeas != null && icmeas.getMode() != MeasurementStartMode.NotSupported)
                {
                    updateFromCharacteristicValue(mCurrentlyLinkedSource as IDragDropCharacteristicType, false);
                }
            }
            catch
            {
                // nothing to do here...
            }
            base.cyclicUpdateData();
        }

        private void ComboBox_EditTextValidating(object sender, EditTextEventArgs e)
        {
            var c = mCurrentlyLinkedSource as Characteristic;
            var cmb = sender as DescribedComboBox;
            if (c != null && cmb!= null)
            {
                // Parsing of the typed text is handed to the shared ParseEditedText together with
                // the linked characteristic; nothing happens when no Characteristic is linked.
                this.ParseEditedText(c, e, 0);
            }
        }


        private void ComboBox_ConstrainLimitViolation(object sender, LimitEventArgs e)
        {
            // A false result from the shared limit rules cancels the change that violated a limit.
            if(!ApplyLimitViolationConstraints(e))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Writes a user-entered physical value to the element's linked characteristic, then
        /// refreshes the control so it shows the value the characteristic now holds. Changes in
        /// other formats are ignored, and a null value only triggers the refresh.
        /// </summary>
        private void ComboBox_ValueChanged(object sender, ObjectValueChangedEventArgs e)
        {
            if(NORREFENMeasurementSheet.InEvents)
            {
                return;
            }

            MeasurementNumericUpDownElement me   = mMeasurementElement as MeasurementNumericUpDownElement;
            Characteristic ch = me.getLinkedDragDropElement() as Characteristic;
            {
                if(e.Format == ValueObjectTypes.Physical)
                {
                    if(e.NewValue != null)
                    {
                        ch.writeValue((double)e.NewValue, ValueObjectFormat.Physical);
                    }
                    updateFromCharacteristicValue(ch, false);
                }
            }
        }

        /// <summary>
        /// Writes a physical value to the linked source and returns the characteristic's own
        /// result, or false when nothing is linked.
        /// </summary>
        private bool writeValue(double newValue)
        {
            var ec = NORREFENControl as DescribedNumericUpDown;
            var ch = mCurrentlyLinkedSource as IDragDropCharacteristicType;
            if (ch == null)
            {
                return false;
            }
            return ch.writeValue(newValue, RaceCon.Model.ValueObjectFormat.Physical);
        }

        /// <summary>
        /// Turns the chosen item back into a raw value through the verbal conversion method and
        /// writes it. This is skipped while InEvents is set, so selections made by
        /// updateFromCharacteristicValue are not written back. It is also skipped when the index is
        /// out of range or the item is not a string.
        /// </summary>
        private void combobox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if(!NORREFENMeasurementSheet.InEvents)
            {
                Characteristic ch = mCurrentlyLinkedSource as Characteristic;
                if(ch == null)
                    return;
                A2LCompuMethodVerbal cm = ch.getA2LCompuMethod() as A2LCompuMethodVerbal;
                if(cm == null)
                    return;
                DescribedComboBox norrefen = mNORREFENControl as DescribedComboBox;
                if(norrefen != null && norrefen.SelectedIndex >= 0 && norrefen.Items.Length > norrefen.SelectedIndex)
                {
                    string strVal = norrefen.Items[norrefen.SelectedIndex] as string;
                    if(strVal != null)
                    {
                        ch.writeValue((double)cm.ToRaw(strVal), ValueObjectFormat.Raw);
                    }
                }
            }
        }

        private void combobox_ResetValue(object sender, ResetValueEventArgs e)
        {
            // The event data is ignored and no points are passed.
            resetToReferenceValue(null);
        }

        /// <summary>
        /// Detaches every handler the constructor attached. Removing with a new delegate works
        /// because delegates with the same target and method compare equal. Base disposal runs
        /// last.
        /// </summary>
        protected override void Dispose()
        {
            var norrefen = mNORREFENControl as DescribedComboBox;
            if(norrefen != null)
            {
                norrefen.SelectedIndexChanged -= new EventHandler<System.ComponentModel.CancelEventArgs>(combobox_SelectedIndexChanged);
                norrefen.ResetValue -= new EventHandler<ResetValueEventArgs>(combobox_ResetValue);
                norrefen.ValueChanged -= new EventHandler<ObjectValueChangedEventArgs>(ComboBox_ValueChanged);
                norrefen.ConstrainLimitViolation -= new EventHandler<LimitEventArgs>(ComboBox_ConstrainLimitViolation);
                norrefen.EditTextValidating -= new EventHandler<EditTextEventArgs>(ComboBox_EditTextValidating);
                norrefen.MessageBoxEvent -= new EventHandler<MessageBoxEventArgs>(MessageBoxEvent);
            }

        
            base.Dispose();
        }
    }


    /// <summary>
    /// Shared base of the combo box and container wrappers; it exposes the linked source as the
    /// active channel and can drop a link that does not fit the control.
    /// </summary>
    internal abstract class NORREFENCommonContainer : NORREFENBase
    {
        protected NORREFENCommonContainer(MeasurementBaseSheet sheet, MeasurementElement measurementElement, Control norrefenControl) : base(sheet, measurementElement, norrefenControl)
        {
        }

        /// <summary>
        /// Virtual so a derived wrapper can report a different channel; by default it returns the
        /// currently linked source.
        /// </summary>
        public virtual RaceCon.Model.Signals.IDragDropType getActiveChannel() { return mCurrentlyLinkedSource; }

        /// <summary>
        /// Logs a warning that names the linked element, then removes that element's link to this
        /// measurement element through the shared box.
        /// </summary>
        protected void removeNotFittingSource(BoxElement linkedElement)
        {
            MessageModel.AddLogMessage(LogLevel.Warning, String.Format(Resources.strRemoveSourceCharMsg, linkedElement.getLogMessageName()), mMeasurementElement);
            BoxElement.mBox.removeLink(linkedElement, mMeasurementElement);
        }
    }
} //end namespace
