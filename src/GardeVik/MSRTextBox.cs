using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GardeVik
{
    /// <summary>
    /// Text box with a describing label for errors and a grey prompt shown while it is empty
    /// and has no focus.
    /// </summary>
    [ToolboxItem(true)]
    public class MSRTextBox : TextBox, IMnemonicControl
    {
        private const int WM_PAINT = 0x000F;
        private string mPromptText = string.Empty;

        [DefaultValue(null), Category("DORROVIK Gui Appearance"),
         Description("The coresponding description label for this control. Used for Mnemonic and Error Handler")]
        public Label MnemonicControl { get; set; }

        [DefaultValue(""), Category("Appearance"), Description("The text shown while the box is empty.")]
        public string PromptText
        {
            get { return mPromptText; }
            set
            {
                mPromptText = value ?? string.Empty;
                Invalidate();
            }
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (m.Msg == WM_PAINT && mPromptText.Length > 0 && TextLength == 0 && !Focused)
            {
                using (var g = CreateGraphics())
                {
                    TextRenderer.DrawText(g, mPromptText, Font, ClientRectangle, SystemColors.GrayText, BackColor,
                                          TextFormatFlags.Left | TextFormatFlags.Top | TextFormatFlags.EndEllipsis);
                }
            }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            if (mPromptText.Length > 0)
                Invalidate();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            if (mPromptText.Length > 0)
                Invalidate();
        }

        /// <summary>
        /// The text as it would stand after the typed character replaced the selection; null
        /// for control keys (backspace and the like), which are always let through.
        /// </summary>
        protected string TextAfterKey(char keyChar)
        {
            if (char.IsControl(keyChar))
                return null;
            var text = Text ?? string.Empty;
            int start = Math.Min(SelectionStart, text.Length);
            int length = Math.Min(SelectionLength, text.Length - start);
            return text.Substring(0, start) + keyChar + text.Substring(start + length);
        }
    }
}
