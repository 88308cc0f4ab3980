/*
 * Shows a property grid for a selected object at a given point.
 */
using System.Windows.Forms;
using System.Drawing;

namespace RaceCon.GuiLayer
{
  public interface IPropertyGrid
  {
    void showPropertyGrid(Point position,object selectedObject);
  }
}
