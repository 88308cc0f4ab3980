using System.Collections.Generic;
using System.Windows.Forms;

namespace GardeVik
{
    /// <summary>
    /// Sends a key press again, to the control that has the focus now, so a key caught by one
    /// control can be handled by the one it hands the focus to.
    /// </summary>
    public static class SendKeyHelper
    {
        private static readonly Dictionary<Keys, string> Codes = new Dictionary<Keys, string>
        {
            { Keys.Back, "{BACKSPACE}" }, { Keys.Left, "{LEFT}" }, { Keys.Right, "{RIGHT}" },
            { Keys.Up, "{UP}" }, { Keys.Down, "{DOWN}" }, { Keys.Prior, "{PGUP}" }, { Keys.Next, "{PGDN}" },
            { Keys.Home, "{HOME}" }, { Keys.End, "{END}" }, { Keys.Enter, "{ENTER}" }, { Keys.Escape, "{ESC}" },
            { Keys.Tab, "{TAB}" }, { Keys.Delete, "{DEL}" }
        };

        /// <summary>Keys without a code here (and modifier combinations) are not sent.</summary>
        public static void send(Keys keyData)
        {
            if (Codes.TryGetValue(keyData, out var code))
                SendKeys.Send(code);
        }
    }
}
