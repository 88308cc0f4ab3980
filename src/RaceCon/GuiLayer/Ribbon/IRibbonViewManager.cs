/*
 * Shows or hides the optional dock of the ribbon view.
 */
namespace RaceCon.GuiLayer.Ribbon
{
  public interface IRibbonViewManager
  {
    void showOptionalDock();
    void hideOptionalDock();
  }
}
