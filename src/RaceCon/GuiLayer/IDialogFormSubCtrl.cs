/*
 * A control hosted in a dialog form that supplies header and description text and handles the
 * form's events.
 */
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
    public interface IDialogFormSubCtrl
    {
        string GetHeader();

        string GetDescription();

        void UpdateOkButton();

        void OnFormClosing(object sender, FormClosingEventArgs e);
        void DialogFormButton_Clicked(object sender, System.EventArgs e);
    }
}
