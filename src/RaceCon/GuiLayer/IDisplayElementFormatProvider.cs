using System.Drawing;

using RaceCon.Model.DisplayElements;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Provider of XmlDisplayElementFormatControl's conversion function.
    /// </summary>
    public interface IDisplayElementFormatProvider
    {
        /// <summary>
        /// Open the corresponding edit UI to display element.
        /// </summary>
        /// <param name="element">Display element.</param>
        /// <param name="screenCtrlRect">Rectangle size of the screen control.</param>
        void OpenElementWizard(XmlDisplayElementBase element, Rectangle screenCtrlRect);
    }
}
