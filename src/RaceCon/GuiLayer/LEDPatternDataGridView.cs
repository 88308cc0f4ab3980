using GardeVik;
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// LEDPatternDataGridView class controls the common functionalities.
    /// </summary>
    class LEDPatternDataGridView : MSRVirtualDataGridView
    {

        #region Methods

        /// <summary>
        /// Check the key code and modifier key press at the same time.
        /// </summary>
        /// <param name="keyData">It is modifier key code.</param>
        /// <returns>False for Return and Escape; otherwise the base result.</returns>
        protected override bool IsKeyCodeHandled(Keys keyData)
        {
            // Only a plain Return or Escape matches here, since keyData includes modifier bits, so
            // Shift+Return or Ctrl+Escape go to the base check.
            switch (keyData)
            {
                case Keys.Return:
                    if (this.FindForm() is DialogForm dialogForm)
                    {
                        // Return confirms the surrounding dialog by clicking its accept button, so
                        // Enter acts as OK instead of moving between cells.
                        dialogForm.AcceptButton.PerformClick();
                    }
                    return false;
                // Escape is reported as not handled, so the grid leaves it alone.
                case Keys.Escape:
                    return false;
                default:
                    return base.IsKeyCodeHandled(keyData);
            }
        }

        #endregion Methods

    }
}
