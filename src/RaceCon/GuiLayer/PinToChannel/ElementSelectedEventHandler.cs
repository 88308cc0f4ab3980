using RaceCon.Model;

namespace RaceCon.GuiLayer.PinToChannel
{
    /// <summary>
    /// Raised by the pin-to-channel controls when the user picks the element a control hosts.
    /// </summary>
    internal delegate void ElementSelectedEventHandler(BoxElement element);
}
