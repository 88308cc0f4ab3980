using System;
using System.ComponentModel;
using System.Globalization;

namespace GardeVik
{
    /// <summary>
    /// Text box for a floating point value: setValue shows it with a given number of decimals,
    /// getValue reads it back. With AllowHexNumbers, "0x..." is read as a hexadecimal number.
    /// </summary>
    public class MSRNumericalTextBox : MSRTextBox
    {
        [DefaultValue(false), Category("Behavior")]
        public bool AllowHexNumbers { get; set; }

        public void setValue(double value, int decimals)
        {
            Text = double.IsNaN(value) ? string.Empty : value.ToString("F" + Math.Max(0, decimals), CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// False, with value NaN, when the text is no number.
        /// </summary>
        public bool getValue(out double value)
        {
            var text = (Text ?? string.Empty).Trim();
            if (AllowHexNumbers && text.StartsWith("0x", StringComparison.OrdinalIgnoreCase)
                && ulong.TryParse(text.Substring(2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out var hex))
            {
                value = hex;
                return true;
            }
            if (double.TryParse(text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out value)
                && !double.IsNaN(value) && !double.IsInfinity(value))
            {
                return true;
            }
            value = double.NaN;
            return false;
        }

        /// <summary>
        /// Reads a whole number (with AllowHexNumbers also "0x..."); false, with value 0, when the
        /// text is no such number or needs more than bitWidth bits.
        /// </summary>
        public bool getValue(out ulong value, int bitWidth)
        {
            var text = (Text ?? string.Empty).Trim();
            bool ok = AllowHexNumbers && text.StartsWith("0x", StringComparison.OrdinalIgnoreCase)
                ? ulong.TryParse(text.Substring(2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out value)
                : ulong.TryParse(text, NumberStyles.Integer, CultureInfo.CurrentCulture, out value);
            if (ok && (bitWidth >= 64 || value < (1UL << bitWidth)))
                return true;
            value = 0;
            return false;
        }
    }
}
