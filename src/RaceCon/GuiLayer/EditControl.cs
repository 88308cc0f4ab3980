using System.Windows.Forms;

using static RaceCon.Common.MS6DeviceDescription;
using RaceCon.Model;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// This class represents a container for single control elements in different dialogs like channel
    /// editor or channel browser.
    /// </summary>
    internal class EditControl : UserControl
    {
        private protected MenuElement element = null;
        /// <summary>
        /// Null until Initialize runs, and also null when the element is not a MenuItem; derived
        /// classes must check before use.
        /// </summary>
        private protected RaceCon.Model.MenuItem item => element as RaceCon.Model.MenuItem;

        /// <summary>
        /// Initializes the control with the given menu element; derived classes may extend this.
        /// </summary>
        /// <param name="_element"></param>
        /// <param name="uim"></param>
        internal virtual void Initialize(MenuElement _element, UIM uim)
        {
            // Overrides should call this base so the shared element field is set before they read
            // it.
            this.element = _element;
        }
    }
}
