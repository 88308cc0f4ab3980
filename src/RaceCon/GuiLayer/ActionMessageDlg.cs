using System.Drawing;
using System.Windows.Forms;
using Devices = RaceCon.Model.Devices;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Edits the text that a message action shows when the macro runs.
    /// </summary>
    internal sealed class ActionMessageDlg : ActionDialog
    {
        private readonly TextBox txtMessage;

        /// <summary>
        /// Opens the dialog for one message action and writes the edited text back only when the
        /// user confirms with OK.
        /// </summary>
        public static DialogResult CreateAndShow(Devices.Macro parentMacro, Devices.MacroActionRepresentationMessage action)
        {
            using (var dlg = new ActionMessageDlg(parentMacro, action))
            {
                dlg.txtMessage.Text = action.Message ?? string.Empty;
                DialogResult result = dlg.ShowDialog(TaskDialog.MainFormHandle);
                if (result == DialogResult.OK)
                {
                    // A null message that was left untouched is stored as an empty string after
                    // OK.
                    action.Message = dlg.txtMessage.Text;
                }
                return result;
            }
        }

        private ActionMessageDlg(Devices.Macro parentMacro, Devices.MacroActionRepresentationMessage action)
            : base(parentMacro, action)
        {
            var label = new Label { AutoSize = true, Location = new Point(10, 68), Text = "&Message:" };
            // The box is anchored on all four sides, so it grows with the dialog past its 455x180
            // start size.
            txtMessage = new TextBox
            {
                Multiline = true,
                ScrollBars = ScrollBars.Vertical,
                AcceptsReturn = true,
                Location = new Point(13, 84),
                Size = new Size(455, 180),
                Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom,
            };
            ClientSize = new Size(484, 361);
            MinimumSize = new Size(400, 300);
            DescriptionText = "Enter the message to show.";
            Controls.Add(label);
            Controls.Add(txtMessage);
            // Index 0 is the top of the z-order, so the label and box sit above the base dialog's
            // own controls.
            Controls.SetChildIndex(label, 0);
            Controls.SetChildIndex(txtMessage, 0);
            DisabledButtons = false;
        }
    }
}
