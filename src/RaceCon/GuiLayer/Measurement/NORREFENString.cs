/*
 * Binds a string measurement element to a DescribedTextBox on a measurement sheet and keeps the
 * element, the control and a linked characteristic in step. The constructor copies the element's
 * properties onto the control and subscribes to the box's ValueChanged and ResetValue events. Text
 * the user edits is written to the linked characteristic, and reset requests are forwarded to it.
 * In the other direction, cyclicUpdateData and updateFromCharacteristicValue push the
 * characteristic's value into the box, caching the last shown string to skip redundant writes. The
 * static NORREFENMeasurementSheet.InEvents flag is raised during those pushes so the control's own
 * change events are not echoed back as writes.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using NORREFEN.Ixdalin.Controls;
using RaceCon.Model;
using RaceCon.Model.MeasurementElements;
using RaceCon.Model.Signals;

namespace RaceCon.GuiLayer.Measurement
{
    internal sealed class NORREFENString : NORREFENCommonContainer, IACXCharacteristic
    {
        public NORREFENString(MeasurementBaseSheet sheet, MeasurementStringElement me, Control norrefenCtrl)
            : base(sheet, me, norrefenCtrl)
        {
            // Runs before the handlers below are attached, so control changes made while applying
            // the initial properties cannot reach them.
            TrySetPropertiesCtrl();

            // register for text box events

            var ctrl = norrefenCtrl as DescribedTextBox;
            // norrefenCtrl must be a DescribedTextBox, because the cast result is dereferenced
            // here without a null check.
            ctrl.ValueChanged += NORREFENTextBoxCtrl_ValueChanged;
            ctrl.ResetValue += NORREFENTextBoxCtrl_ResetValue;
        }

        /// <summary>
        /// IACXChracteristic.resetToReferenceValue
        /// </summary>
        /// <param name="points">a list with the startpoints of the drags, it is used for the marking</param>
        public void resetToReferenceValue(IList<Point> points = null)
        {
            // InEvents is true while updateFromCharacteristicValue is pushing values into the
            // control, and reset requests are ignored during that time.
            if (NORREFENMeasurementSheet.InEvents)
            {
                // if we are updating the values return...
                return;
            }

            (mCurrentlyLinkedSource as IDragDropCharacteristicType)?.resetToReferenceValue(points);
        }

        /// <summary>
        /// copy all control relevant properties from Element to NORREFEN Control
        /// </summary>
        protected override void SetPropertiesCtrl()
        {
            // Base properties are applied first; if the control or element has an unexpected type,
            // only those base properties are set.
            base.SetPropertiesCtrl();

            var ctrl = mNORREFENControl as DescribedTextBox;
            var element = mMeasurementElement as MeasurementStringElement;
            if (ctrl == null || element == null)
            {
                return;
            }

            // fontAutoSize
            ctrl.FontAutoSize = element.FontAutoSize;

            // Description
            ctrl.Description = element.Title;

            // TextAlign
            ctrl.TextAlignment = element.TextAlignment;

            // DescriptionTextAlign
            ctrl.DescriptionTextAlignment = element.TextAlign;

            // Font
            ctrl.Font = element.Font;

            // DescriptionWidth
            ctrl.DescriptionWidth = element.AutoCellWidth[0];
            if (element.Size.Width > 0)
            {
                // The width check avoids dividing by zero, and the cast to double avoids integer
                // division; for example, a first cell width of 60 and an element width of 240 give
                // a ratio of 0.25.
                ctrl.DescriptionWidthRatio = (double)element.AutoCellWidth[0] / element.Size.Width;
            }

            // link stuff ------------------------------------

            var characteristic = mMeasurementElement.getLinkedDragDropElement() as IDragDropCharacteristicType;
            // Only a linked characteristic supplies MaxLength, which is truncated from Number to
            // int, and the current value; forceUpdate false means the value is skipped if it
            // equals the cached string.
            if (characteristic != null)
            {
                // MaxLength
                ctrl.MaxLength = (int)characteristic.Number;

                // Set value
                updateFromCharacteristicValue(characteristic, false);
            }
        }

        /// <summary>
        /// Applies a named property to the model element and stores the previous value in valueOld;
        /// returns true only when this class or its base handled the name.
        /// </summary>
        protected override bool setPropertyMEAS(MeasurementElement element, string name, object valueNew, ref object valueOld)
        {
            if (base.setPropertyMEAS(element, name, valueNew, ref valueOld))
            {
                return true;
            }

            var stringElement = this.mMeasurementElement as MeasurementStringElement;
            if (stringElement == null)
            {
                return false;
            }

            switch (name)
            {
                // The casts assume valueNew has the property's type; a mismatched object throws
                // InvalidCastException.
                case "FontAutoSize":
                    valueOld = stringElement.FontAutoSize;
                    stringElement.FontAutoSize = (bool)valueNew;
                    return true;

                // Two names map to one property here so that either the control's name or the
                // element's name is accepted.
                case "Description":
                case "Title":
                    valueOld = stringElement.Title;
                    stringElement.Title = (string)valueNew;
                    return true;

                case "TextAlignment":
                    valueOld = stringElement.TextAlignment;
                    stringElement.TextAlignment = (HorizontalAlignment)valueNew;
                    return true;

                case "DescriptionTextAlignment":
                case "TextAlign":
                    valueOld = stringElement.TextAlign;
                    stringElement.TextAlign = (ContentAlignment)valueNew;
                    return true;

                case "Font":
                    valueOld = stringElement.Font;
                    stringElement.Font = (Font)valueNew;
                    return true;

                case "DescriptionWidth":
                case "AutoCellWidth[0]":
                    valueOld = stringElement.AutoCellWidth[0];
                    // The whole array is replaced by a one-entry array, so valueOld captures only
                    // the first entry, and any later entries are dropped.
                    stringElement.AutoCellWidth = new int[] { (int)valueNew };
                    return true;
            }

            // Names not listed here and not handled by the base return false.
            return false;
        }

        /// <summary>
        /// Mirrors setPropertyMEAS on the text box, using the control's property names for
        /// valueOld; MaxLength is handled only on this control side.
        /// </summary>
        protected override bool setPropertyCTRL(Control ctrl, string name, object valueNew, ref object valueOld)
        {
            if (base.setPropertyCTRL(ctrl, name, valueNew, ref valueOld))
            {
                return true;
            }

            var textBox = this.mNORREFENControl as DescribedTextBox;
            if (textBox == null)
            {
                return false;
            }

            switch (name)
            {
                case "FontAutoSize":
                    valueOld = textBox.FontAutoSize;
                    textBox.FontAutoSize = (bool)valueNew;
                    return true;

                case "Description":
                case "Title":
                    valueOld = textBox.Description;
                    textBox.Description = (string)valueNew;
                    return true;

                case "TextAlignment":
                    valueOld = textBox.TextAlignment;
                    textBox.TextAlignment = (HorizontalAlignment)valueNew;
                    return true;

                case "DescriptionTextAlignment":
                case "TextAlign":
                    valueOld = textBox.DescriptionTextAlignment;
                    textBox.DescriptionTextAlignment = (ContentAlignment)valueNew;
                    return true;

                case "Font":
                    valueOld = textBox.Font;
                    textBox.Font = (Font)valueNew;
                    return true;

                case "DescriptionWidth":
                case "AutoCellWidth[0]":
                    valueOld = textBox.DescriptionWidth;
                    textBox.DescriptionWidth = (int)valueNew;
                    return true;

                case "MaxLength":
                    valueOld = textBox.MaxLength;
                    textBox.MaxLength = (int)valueNew;
                    return true;
            }

            return false;
        }

        /// <summary>
        /// update the Element, called in handler of Drag&Drop or link of Element
        /// </summary>
        /// <param name="characteristic"></param>
        /// <param name="forceUpdate"></param>
        internal override void updateFromCharacteristicValue(IDragDropCharacteristicType characteristic, bool forceUpdate)
        {
            // Raised before the control is touched so that the ValueChanged raised by assigning
            // ctrl.Value is not written back to the characteristic.
            NORREFENMeasurementSheet.InEvents = true;

            try
            {
                var ctrl = NORREFENControl as DescribedTextBox;
                bool ctrlIsReadOnly = ctrl.ReadOnly;

                // The box is read-only if the characteristic is read-only or the element reports
                // protection, and both flags are changed only when they differ from the current
                // state.
                bool readOnly = characteristic.isReadOnly() || (MeasurementElement != null && MeasurementElement.IsProtected(false));
                if (ctrlIsReadOnly != readOnly)
                {
                    ctrl.ReadOnly = readOnly;
                    ctrl.DescriptionReadOnly = readOnly;
                }

                // Invalid data shows the no-entry resource string; because it is cached in
                // mLastStringSet, repeated invalid cycles do not reassign the control.
                if (characteristic.isDataValid() == false)
                {
                    if (mLastStringSet != App.Properties.Resources.strNoEntry)
                    {
                        ctrl.Value = mLastStringSet = App.Properties.Resources.strNoEntry;
                    }

                    return;
                }

                string valueString = characteristic.CurrentValue.ToString();
                // For example, if the cached string is "12" and the current value is "12" with
                // forceUpdate false, the method returns without touching the control.
                if (!forceUpdate && mLastStringSet == valueString)
                {
                    return;
                }

                ctrl.Value = valueString;

                mLastStringSet = valueString;
            }
            finally
            {
                // The finally block clears the flag on every exit path, including the early
                // returns above and exceptions.
                NORREFENMeasurementSheet.InEvents = false;
            }
        }

        /// <summary>
        /// override the function cyclicUpdateData
        /// </summary>
        internal override void cyclicUpdateData()
        {
            // Any exception from the update is swallowed so that base.cyclicUpdateData still runs
            // each cycle.
            try
            {
                var calMon = mCurrentlyLinkedSource as ICharacteristicMeasurement;

                // Polling happens only for sources that implement ICharacteristicMeasurement with
                // a supported mode and a valid measured value.
                if (mCurrentlyLinkedSource != null && calMon != null && calMon.getMode() != MeasurementStartMode.NotSupported)
                {
                    if (mCurrentlyLinkedSource.isMeasuredValueValid())
                    {
                        updateFromCharacteristicValue(mCurrentlyLinkedSource as IDragDropCharacteristicType, false);
                    }
                }
            }
            catch
            {
            }

            base.cyclicUpdateData();
        }

        private void NORREFENTextBoxCtrl_ResetValue(object sender, ResetValueEventArgs e)
        {
            resetToReferenceValue();
        }

        private void NORREFENTextBoxCtrl_ValueChanged(object sender, StringValueChangedEventArgs e)
        {
            if (NORREFENMeasurementSheet.InEvents)
            {
                // if we are updating the values return...
                return;
            }

            var control = sender as DescribedTextBox;
            // An event whose old and new text are equal produces no write.
            if (control == null || e.OldValue == e.NewValue)
            {
                return;
            }

            var linkedDD = mCurrentlyLinkedSource as IDragDropCharacteristicType;
            if (linkedDD == null)
            {
                return;
            }

            // The typed text goes to the characteristic unchanged, and any display update comes
            // back later through updateFromCharacteristicValue.
            linkedDD.writeValue(e.NewValue);
        }
        protected override void Dispose()
        {
            // Both handlers are detached before base disposal, so the control no longer calls into
            // this instance afterwards.
            var ctrl = mNORREFENControl as DescribedTextBox;
            if(ctrl != null)
            {
                ctrl.ValueChanged -= NORREFENTextBoxCtrl_ValueChanged;
                ctrl.ResetValue -= NORREFENTextBoxCtrl_ResetValue;
            }

            base.Dispose();
        }
    }
}
