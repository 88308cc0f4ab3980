/*
 * Lets a hosted flash tool enable or disable the host's tab control.
 */
namespace RaceCon.GuiLayer
{
    public interface IFlashToolHost
    {
        void setTabCtrlState(bool enable);
    }
}
