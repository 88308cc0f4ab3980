namespace RaceCon.GuiLayer.Measurement
{
    using System.Windows.Forms;

    using RaceCon.Common;
    using RaceCon.Licensing;

    /// <summary>
    /// Implemented by displayed objects that can be replaced through a menu of alternative objects.
    /// </summary>
    internal interface ISupportsElementChanging
    {
        /// <summary>
        /// Liefert die ToolStripMenuItems um das angezeigt Object gegen ein neues zu ersetzen.
        /// </summary>
        /// <returns>Array mit mindest. einem Objekt.</returns>
        ToolStripMenuItem[] getElementAlternatives();
    }
}
