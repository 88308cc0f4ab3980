/*
 * Opens the toolbox category at the given index.
 */
namespace RaceCon.GuiLayer
{
  public interface IToolboxControlSwitch
  {
    void DisplayToolboxCategory(int indexToOpen);
  }
}
