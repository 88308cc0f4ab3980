/*
 * Edit controls are initialized with a MenuItem through Initialize.
 */
namespace TorleTo.Display.Menu.Controls
{
  public interface IEditControl
  {
    void Initialize(MenuItem menuItem);
  }
}
