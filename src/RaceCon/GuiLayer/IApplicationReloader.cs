/*
 * Declares a single method that restarts the application and takes no arguments.
 */
namespace RaceCon.GuiLayer
{
    public interface IApplicationReloader
    {
        void ReStartApplication();
    }
}
