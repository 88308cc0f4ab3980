/*
 * Shows one entry of an array characteristic in a read-only described numeric box.
 * SetPropertiesCtrl copies the element's format, layout and alarm settings to the control,
 * converting alarm limits to raw values through the linked channel unless the format is a
 * percentage. On each cycle the characteristic to update is fetched, the value at ArrayIndex is
 * formatted, and the control is written only when that text changes or an update is forced.
 */
using NORREFEN.Ixdalin.Controls;
using RaceCon.Model;
using RaceCon.Model.MeasurementElements;
using RaceCon.Model.Signals;

namespace RaceCon.GuiLayer.Measurement
{
    internal sealed class NORREFENSingleArrayCell : NORREFENBase
    {
        public NORREFENSingleArrayCell(NORREFENMeasurementSheet sheet, MeasurementSingleArrayCell me, System.Windows.Forms.Control norrefenCtrl) : base(sheet, me, norrefenCtrl)
        {
            SetPropertiesCtrl();
        }

        private protected override void SetPropertiesCtrl()
        {
            DescribedNumericBox ctrl = (DescribedNumericBox)NORREFENControl;
            MeasurementSingleArrayCell me = (MeasurementSingleArrayCell)MeasurementElement;


            ctrl.ReadOnly = true;
            ctrl.DecimalPlaces = (byte)me.DecimalPlaces;
            ctrl.DescriptionTextAlignment = me.TextAlign;
            ctrl.UnitTextAlignment = me.UnitTextAlignment;
            ctrl.TextAlignment = me.TextAlignment;
            ctrl.Format = me.Format;
            ctrl.Description = me.Title;
            ctrl.Unit = me.Unit;
            ctrl.Font = me.Font;

            ctrl.FontAutoSize = me.FontAutoSize;
            // Index 1 holds the unit width and index 0 the description width. Example: a unit
            // width of 40 in a 200-wide element gives a ratio of 0.2; with zero width the ratios
            // are not set and keep their previous values.
            ctrl.UnitWidth = me.AutoCellWidth[1];
            if (me.Size.Width > 0)
                ctrl.UnitWidthRatio = me.AutoCellWidth[1] / (double)me.Size.Width;
            ctrl.DescriptionWidth = me.AutoCellWidth[0];
            if (me.Size.Width > 0)
                ctrl.DescriptionWidthRatio = me.AutoCellWidth[0] / (double)me.Size.Width;
            ctrl.AlarmBlinking = me.AlarmBlinking;
            ctrl.AlarmLowEnabled = me.AlarmLowEnabled;
            ctrl.AlarmHighEnabled = me.AlarmHighEnabled;
            ctrl.AlarmLow = me.AlarmLow;
            ctrl.AlarmHigh = me.AlarmHigh;
            ctrl.AlarmHighColor = me.AlarmHighColor;
            ctrl.AlarmLowColor = me.AlarmLowColor;

            // Except for percentages, the physical alarm limits just written are replaced by their
            // raw equivalents from the linked channel, and only when they differ.
            if (me.Format != ValueObjectType.PERCENTAGE)
            {
                Channel channel = MeasurementElement.getLinkedDragDropElement() as Channel;
                if (channel != null)
                {
                    var alarmLow = channel.toRaw(me.AlarmLow);
                    var alarmHigh = channel.toRaw(me.AlarmHigh);
                    if (!Equals(ctrl.AlarmLow, alarmLow) || !Equals(ctrl.AlarmHigh, alarmHigh))
                    {
                        ctrl.AlarmLow = alarmLow;
                        ctrl.AlarmHigh = alarmHigh;
                    }
                }
            }

            base.SetPropertiesCtrl();
        }

        internal override void updateFromCharacteristicValue(Characteristic characteristic, bool forceUpdate)
        {
            DescribedNumericBox ctrl = (DescribedNumericBox)NORREFENControl;
            // Marked as set before the validity check, so invalid data also counts as a state
            // update.
            IsStateSet = true;

            if (!characteristic.isDataValid())
            {
                // Invalid data shows "---"; it is written only once until a valid value replaces
                // it.
                if (mLastStringSet != "---")
                {
                    ctrl.DisplayValue = mLastStringSet = "---";
                }
                return;
            }

            // get values to display
            double[] values;
            // The physical values are cast to double[]; an ArrayIndex outside the array throws.
            values = (double[])characteristic.CurrentValue.getValues(ValueObjectFormat.PHYSICAL); // this is at the moment any type. Only work with floats!
            MeasurementSingleArrayCell me = MeasurementElement as MeasurementSingleArrayCell;

            toRoundedFormattedString(values[me.ArrayIndex], characteristic.DataType, characteristic.getA2LCompuMethod(), getDisplayFormat(ctrl.Format), ctrl.DecimalPlaces, out double valueNew, out string stringSetNew);

            // exit if value did not change
            if (!forceUpdate && mLastStringSet == stringSetNew)
                return;

            ctrl.DisplayValue = stringSetNew;
            ctrl.Value = valueNew;
            mLastStringSet = stringSetNew;
        }

        internal override void cyclicUpdateData()
        {
            // Without a characteristic to update, only the base update runs.
            Characteristic characteristic = GetCharacteristicToUpdate();
            if(characteristic != null)
                updateFromCharacteristicValue(characteristic, false);
            base.cyclicUpdateData();
        }
    }
}
