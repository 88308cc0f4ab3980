using ObmeTor.GuiLayer;
using RaceCon.Model.Devices;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// The page editor of a CASM3's display (DisplayViewCASM3): its one page, whose elements are
    /// placed and drawn as on the other displays the program draws itself.
    /// </summary>
    public sealed class DisplayCtrlSheetCASM3 : DisplayCtrlSheetDDU8
    {
        public DisplayCtrlSheetCASM3(BaseView view, DisplayPageBase page, Toolbox toolBox)
            : base(view, page, toolBox)
        {
        }
    }
}
