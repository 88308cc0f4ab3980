using System.Windows.Forms;

namespace GardeVik
{
    /// <summary>
    /// A control with a describing label. The error provider marks errors on that label.
    /// </summary>
    public interface IMnemonicControl
    {
        Label MnemonicControl { get; set; }
    }
}
