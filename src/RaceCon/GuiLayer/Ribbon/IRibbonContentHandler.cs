/*
 * Receives notice when a ribbon content provider becomes visible or hidden.
 */
namespace RaceCon.GuiLayer.Ribbon
{
  public interface IRibbonContentHandler
  {
    void OnRibbonProviderVisibility(bool visible);
  }
}
