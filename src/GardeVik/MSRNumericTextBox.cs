using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace GardeVik
{
    /// <summary>
    /// Text box that takes only a number of its NumType. Whole numbers must stay within
    /// DecimalMin and DecimalMax; hexadecimal numbers are digits 0-9 and A-F without prefix.
    /// </summary>
    public class MSRNumericTextBox : MSRTextBox
    {
        public enum NumberType
        {
            Integer,
            Float,
            Double,
            Hex
        }

        [DefaultValue(NumberType.Integer), Category("Behavior")]
        public NumberType NumType { get; set; } = NumberType.Integer;

        [DefaultValue(long.MinValue), Category("Behavior")]
        public long DecimalMin { get; set; } = long.MinValue;

        [DefaultValue(long.MaxValue), Category("Behavior")]
        public long DecimalMax { get; set; } = long.MaxValue;

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            var text = TextAfterKey(e.KeyChar);
            if (text != null && !IsAcceptable(text))
                e.Handled = true;
            base.OnKeyPress(e);
        }

        /// <summary>
        /// True when text is a number of NumType, or the start of one (such as "-" or "1.").
        /// </summary>
        public bool IsAcceptable(string text)
        {
            if (string.IsNullOrEmpty(text))
                return true;
            switch (NumType)
            {
                case NumberType.Hex:
                    return long.TryParse(text, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out _) && text.Length <= 16;
                case NumberType.Float:
                case NumberType.Double:
                {
                    var format = CultureInfo.CurrentCulture.NumberFormat;
                    if (text == format.NegativeSign || text == format.NumberDecimalSeparator || text == format.NegativeSign + format.NumberDecimalSeparator)
                        return true;
                    // An exponent may be typed step by step ("1e", "1e-").
                    var probe = text.EndsWith("e") || text.EndsWith("E") ? text + "0"
                              : text.EndsWith("e" + format.NegativeSign) || text.EndsWith("E" + format.NegativeSign) ? text + "0" : text;
                    if (!double.TryParse(probe, NumberStyles.Float, CultureInfo.CurrentCulture, out var number))
                        return false;
                    return NumType == NumberType.Double || (number >= float.MinValue && number <= float.MaxValue);
                }
                default:
                {
                    if (text == CultureInfo.CurrentCulture.NumberFormat.NegativeSign)
                        return DecimalMin < 0;
                    if (!long.TryParse(text, NumberStyles.AllowLeadingSign, CultureInfo.CurrentCulture, out var number))
                        return false;
                    // Digits typed later only move a number away from zero, so a value beyond the
                    // limit on its own side can't come back; one short of the other limit can.
                    return number >= 0 ? number <= DecimalMax : number >= DecimalMin;
                }
            }
        }
    }
}
