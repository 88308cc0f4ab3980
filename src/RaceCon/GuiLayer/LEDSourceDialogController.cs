using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RaceCon.Common;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Edits the LED source of a CAS-M3 or DDU10 display in its dialog and stores the changed
    /// patterns as one undoable command.
    /// </summary>
    internal static class LEDSourceDialogController
    {
        public static void ShowDialog(LEDSource ledSource)
        {
            // The DDU10's LEDs form one row, so its patterns are shown as columns side by side.
            bool vertical = ledSource.getParent<GroupDisplayDDU10>() != null;
            using (Form dlg = vertical ? new LEDSourceDlgVertical(ledSource) : new LEDSourceDlg(ledSource))
            {
                if (dlg.ShowDialog(Application.OpenForms["MainView"]) != DialogResult.OK)
                {
                    return;
                }
                LedSourceViewModel viewModel = vertical ? ((LEDSourceDlgVertical)dlg).ViewModel : ((LEDSourceDlg)dlg).ViewModel;
                List<ICmd> changeSet = viewModel.GetChangeSet();
                if (changeSet.Any())
                {
                    CmdStack.add(new CmdActionList(changeSet,
                        string.Format(App.Properties.Resources.strEditLEDHeader, ledSource.getDevice().Name, ledSource.LedPos)), true);
                }
            }
        }
    }
}
