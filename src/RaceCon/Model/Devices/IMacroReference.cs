/*
 * Anything that can hand back the Macro it refers to.
 */
namespace RaceCon.Model.Devices
{
    public interface IMacroReference
    {
        Macro GetMacro();
    }
}
