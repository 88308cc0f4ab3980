using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
    sealed class LEDPatternVerticalDataGridView : LEDPatternDataGridView
    {
        #region Methods

        /// <summary>
        /// Check the key code and modifier key press at the same time.
        /// </summary>
        /// <param name="keyData">It is modifier key code.</param>
        /// <returns>False for left and right keys; otherwise the base result.</returns>
        protected override bool IsKeyCodeHandled(Keys keyData)
        {

            // Without modifiers, keyData already equals the bare key code, so no masking is
            // needed.
            if (Control.ModifierKeys == Keys.None)
            {
                // If this key only pressed, return. That is doing default.
                if (keyData == Keys.Left
                    || keyData == Keys.Right)
                {
                    return false;
                }
                return base.IsKeyCodeHandled(keyData);
            }

            // Stripping the held modifiers leaves only the key code, e.g. Shift+Left becomes Left,
            // so modified left and right arrows are also left unhandled.
            Keys key = keyData & ~Control.ModifierKeys;
            if (key == Keys.Left
                || key == Keys.Right)
            {
                // When Shift or Ctrl or Alt key is pressed at the same time with left or right key, return.
                // It avoid failure by adding cell up and down keys operation.
                return false;
            }

            return base.IsKeyCodeHandled(keyData);
        }

        #endregion Methods
    }
}
