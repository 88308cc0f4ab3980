/*
 * Names the pages of the licensing flow: welcome, activation, reactivation and request.
 */
namespace RaceCon.GuiLayer
{
  public enum LicenseStateMachine
  {
    WelcomePageNew,
    ActivationPage,
    ReActivationPage,
    RequestPage
  }
}
