using System.Drawing;
using System.Windows.Forms;

namespace GardeVik
{
    /// <summary>
    /// The form that hosts the wizard pages and its navigation buttons.
    /// </summary>
    public interface IWizardForm
    {
        Control NavigatePrevious { get; }
        Control NavigateNext { get; }
        Control NavigateFinish { get; }

        void adjustClientSize(Size size);
    }
}
