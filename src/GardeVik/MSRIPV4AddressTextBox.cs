using System.Windows.Forms;

namespace GardeVik
{
    /// <summary>
    /// Text box for an IPv4 address in dotted form: it takes digits and dots only, up to four
    /// parts of at most three digits and no more than 255 each.
    /// </summary>
    public class MSRIPV4AddressTextBox : MSRTextBox
    {
        public MSRIPV4AddressTextBox()
        {
            MaxLength = 15;
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            var text = TextAfterKey(e.KeyChar);
            if (text != null && !IsPartialAddress(text))
                e.Handled = true;
            base.OnKeyPress(e);
        }

        /// <summary>
        /// True when text is an IPv4 address or the start of one, such as "192.168." or "10".
        /// </summary>
        public static bool IsPartialAddress(string text)
        {
            var parts = text.Split('.');
            if (parts.Length > 4)
                return false;
            for (int i = 0; i < parts.Length; i++)
            {
                var part = parts[i];
                // Only the last part may still be empty; "1..2" has an empty part inside.
                if (part.Length == 0)
                {
                    if (i < parts.Length - 1)
                        return false;
                    continue;
                }
                if (part.Length > 3)
                    return false;
                int value = 0;
                foreach (var c in part)
                {
                    if (c < '0' || c > '9')
                        return false;
                    value = value * 10 + (c - '0');
                }
                if (value > 255)
                    return false;
            }
            return true;
        }
    }
}
