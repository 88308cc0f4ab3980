using System.ComponentModel;
using System.Drawing;

namespace GardeVik
{
    /// <summary>
    /// A page of a wizard. Pages are found by NavigateName; the targets name the neighbours.
    /// </summary>
    public interface IWizardPanel
    {
        WizardController WizardController { set; }
        string NavigateName { get; }
        string NavigatePreviousTarget { get; set; }
        string NavigateNextTarget { get; set; }
        bool ShowNavigatePrevious { get; }
        bool ShowNavigateNext { get; }
        bool ShowNavigateFinish { get; }
        bool ShowNavigateCancel { get; }
        string Headline { get; set; }
        string Description { get; set; }
        Size Size { get; }

        void InitPanel();
        bool IsInputValid(LeaveAction action);
        void BeforePanelLeave(LeaveAction action, CancelEventArgs e);
    }
}
