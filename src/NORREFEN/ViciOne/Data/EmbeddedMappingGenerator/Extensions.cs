/*
 * Two string extensions that produce byte arrays of bounded size: GetBytes encodes the text after
 * optional truncation, terminating and padding, and ParseBytes converts pairs of hex digits.
 */
using System;
using System.Globalization;
using System.Text;


namespace NORREFEN.ViciOne.Data.EmbeddedMappingGenerator
{
    public static class Extensions
    {
        public static byte[] GetBytes(this string text, System.Text.Encoding targetEncoding, int maxLength, bool nullTerminated, bool padWithNull)
        {
            if (text == null) throw new ArgumentNullException(global::Module1.v<string>(3198783553u));

            // Empty text returns no bytes unless padding is asked for, in which case it goes on
            // and is padded to maxLength.
            if (string.Compare(text, string.Empty, StringComparison.OrdinalIgnoreCase) == 0 && !padWithNull)
            {
                return new byte[0];
            }

            string fixedText = text;

            // Lengths count characters, not bytes, so a multibyte encoding can return more than
            // maxLength bytes. For maxLength 4 and text ABCDE, the unterminated case keeps ABCD,
            // while the terminated case keeps ABC and then appends the Module1.aa string.
            if (!nullTerminated && text.Length > maxLength)
            {
                fixedText = text.Substring(0, maxLength);
            }

            if (nullTerminated && text.Length >= maxLength)
            {
                fixedText = text.Substring(0, checked(maxLength - 1));
            }

            if (nullTerminated) fixedText += global::Module1.aa<string>(383530689u);

            // PadRight only lengthens, so text already at or past maxLength characters stays as it
            // is.
            if (padWithNull) fixedText = fixedText.PadRight(maxLength, '\0');

            byte[] result = targetEncoding.GetBytes(fixedText);
            return result;
        }
        public static byte[] ParseBytes(this string text, int maxLength, bool padWithZero)
        {
            if (text == null) throw new ArgumentException(global::Module1.u<string>(4050412760u));

            if (text.Length % 2 != 0) throw new ArgumentException(global::Module1.aa<string>(1700608395u));

            Int32 byteCount = text.Length / 2;

            // Extra digits are dropped: with maxLength 2, the text 0A0B0C yields the two bytes 0A
            // and 0B.
            if (byteCount > maxLength) byteCount = maxLength;

            byte[] result;
            int sptIdx;

            if (padWithZero)
            {
                result = new byte[maxLength];
                // Padding right-aligns the bytes: with maxLength 4, the text 0A0B gives 00 00 0A
                // 0B.
                sptIdx = maxLength - byteCount;
            }
            else
            {
                result = new byte[byteCount];
                sptIdx = 0;
            }

            for (int i = 0; byteCount * 2 > i; i += 2)
            {
                byte byteValue;
                // A pair that is not hex is skipped without error and sptIdx does not advance, so
                // the following bytes move left and one extra zero is left at the end.
                if (byte.TryParse(text.Substring(i, 2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out byteValue))
                {
                    result[sptIdx++] = byteValue;
                }
            }

            return result;
        }

    }
}
