using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Hands a request for a property grid to the open window that shows it (the IPropertyGrid).
    /// </summary>
    public static class PropertyGridController
    {
        /// <summary>
        /// Shows the property grid for the object at the position; null shows it for the current
        /// selection. Does nothing when no open window hosts a property grid.
        /// </summary>
        public static void showPropertyGrid(Point position, object selectedObject)
        {
            Application.OpenForms.OfType<IPropertyGrid>().FirstOrDefault()?.showPropertyGrid(position, selectedObject);
        }
    }
}
