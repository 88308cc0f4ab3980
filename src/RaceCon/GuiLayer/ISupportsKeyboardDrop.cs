using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Implemented by controls that support being the target of a keyboard-based Drop (e.g. Ctrl+V).
    /// </summary>
    public interface ISupportsKeyboardDrop
    {
        /// <summary>
        /// Called when [keyboard paste] is called, i.e. the user requests to paste the clipboard contents to the element under focus.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="dropObject">The drop object.</param>
        void performKeyboardBasedDropOperationToView(object sender, DragEventArgs dropObject);
    }
}
