/*
 * Supplies ribbon content, builds and refreshes it from given ribbon resources, and registers or
 * unregisters its ribbon handler with those resources.
 */
namespace RaceCon.GuiLayer.Ribbon
{
  public interface IRibbonContentProvider
  {
    RibbonContent GetContent();
    RibbonContent BuildRibbonContent(RibbonResource resources);
    void RefreshRibbonContent(RibbonResource resources);
    void RegisterRibbonHandler(RibbonResource resources);
    void UnregisterRibbonHandler(RibbonResource resources);
  }
}
