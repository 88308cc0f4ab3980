using System;
using System.Globalization;

namespace GardeVik
{
    /// <summary>
    /// Palikka säikeistä TryParsejä, joissa ei mene rotko erottimen määritelmän kanssa,
    /// jos stringi syntyy eri kulttuurimuodoilla kuin missä ohjelma ajetaan.
    /// </summary>
    public static class Parsers
    {
        /// <summary>
        /// Kokeilee parsia string -> (Double)
        /// </summary>
        /// <param name="strVal">Luku string muodossa</param>
        /// <param name="value">Parsittu arvo.</param>
        /// <returns>Onnistuuko parsiminen vai ei.</returns>
        public static bool TryParse(string strVal, out Double value)
        {
            value = 0.0;
            if (string.IsNullOrEmpty(strVal))
                return false;
            // Every comma becomes a dot, so "1,5" and "1.5" both give 1.5 whatever the regional
            // setting; a string that uses the comma as a thousands separator, such as "1,234.5",
            // then holds two dots and fails.
            string str = strVal.Replace(',', '.');


            // Invariant culture keeps the dot as the only decimal separator; NumberStyles.Float
            // accepts a sign, exponent and surrounding spaces but no thousands separators.
            return Double.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }


        /// <summary>
        /// Kokeilee parsia string -> (Float)
        /// </summary>
        /// <param name="strVal">Luku string muodossa</param>
        /// <param name="value">Parsittu arvo.</param>
        /// <returns>Onnistuuko parsiminen vai ei.</returns>
        public static bool TryParse(string strVal, out float value)
        {
            value = 0.0f;
            if (string.IsNullOrEmpty(strVal))
                return false;
            // Same comma-to-dot rule as the Double overload, so both accept the same input.
            string str = strVal.Replace(',', '.');


            return float.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }


        /// <summary>
        /// Kokeilee parsia string -> (Double)
        /// </summary>
        /// <param name="strVal">Luku string muodossa</param>
        /// <param name="value">Parsittu arvo.</param>
        /// <returns>Onnistuuko parsiminen vai ei.</returns>
        public static bool TryParseDecimal(String strVal, out Double value)
        {
            value = 0.0;
            if (String.IsNullOrEmpty(strVal)) return false;

            long l;
            // Only whole numbers pass; "1.5" or "1,5" fails here and the method returns false with
            // value left at zero.
            if (Int64.TryParse(strVal, NumberStyles.Integer, CultureInfo.InvariantCulture, out l))
            {
                // A long above 2^53 cannot be held exactly by a Double and is rounded.
                value = l;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Kokeilee parsia hex-merkkijonon muotoa 0x3f -> (Double)
        /// </summary>
        /// <param name="strVal">Luku string muodossa</param>
        /// <param name="value">Parsittu arvo.</param>
        /// <returns>Onnistuuko parsiminen vai ei.</returns>
        public static bool TryParseHex(string strVal, out Double value)
        {
            value = 0.0;
            if (string.IsNullOrEmpty(strVal))
                return false;

            long l;
            // Every "0x" is removed after lowering the case, so "0X3F" gives 63; HexNumber allows
            // no sign, so sixteen hex digits with the top bit set, like "ffffffffffffffff", give
            // -1.
            if (Int64.TryParse(strVal.Trim().ToLower().Replace("0x", string.Empty), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out l))
            {
                value = l;
                return true;
            }

            return false;
        }
    }
}
