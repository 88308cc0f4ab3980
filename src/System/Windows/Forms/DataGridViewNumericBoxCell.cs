using System.ComponentModel;
using System.Globalization;

namespace System.Windows.Forms
{
    /// <summary>
    /// Text box cell for a number within limits: it holds a double, shows it with DecimalPlaces
    /// decimals and clamps what is typed to Minimum and Maximum.
    /// </summary>
    public class DataGridViewNumericBoxCell : DataGridViewTextBoxCell
    {
        public int DecimalPlaces { get; set; } = 2;

        public double Minimum { get; set; } = double.MinValue;

        public double Maximum { get; set; } = double.MaxValue;

        public override Type ValueType => typeof(double);

        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle,
            TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            if (value is double d)
                return d.ToString("F" + DecimalPlaces, CultureInfo.CurrentCulture);
            return base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
        }

        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle,
            TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
        {
            double value = Convert.ToDouble(base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter), CultureInfo.CurrentCulture);
            // Clamps first, then rounds. With Minimum 0, Maximum 10 and 2 places, 12.345 gives 10
            // and 3.14159 gives 3.14. Math.Round throws unless DecimalPlaces is between 0 and 15.
            return Math.Round(Math.Max(Minimum, Math.Min(Maximum, value)), DecimalPlaces);
        }

        public override object Clone()
        {
            // The base clone does not know these properties, so they are copied here; otherwise
            // cloned cells would fall back to the defaults.
            var cell = (DataGridViewNumericBoxCell)base.Clone();
            cell.DecimalPlaces = DecimalPlaces;
            cell.Minimum = Minimum;
            cell.Maximum = Maximum;
            return cell;
        }
    }
}
