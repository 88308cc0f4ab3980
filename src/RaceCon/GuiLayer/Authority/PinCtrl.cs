using System.Windows.Forms;
using GardeVik;

namespace RaceCon.GuiLayer.Authority
{
    public partial class PinCtrl : UserControl, IMnemonicControl
    {
    }
}
