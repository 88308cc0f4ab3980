using System.Drawing;
using System.Windows.Forms;
using Devices = RaceCon.Model.Devices;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Edits the name, creator and description under which a save-dataset action stores the
    /// control unit's dataset. A name is required.
    /// </summary>
    internal sealed class ActionSaveDataSetDlg : ActionDialog
    {
        private readonly TextBox txtName = new TextBox();
        private readonly TextBox txtCreator = new TextBox();
        private readonly TextBox txtDescription = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical };

        /// <summary>
        /// Opens the dialog for one save-dataset action; cancelling leaves all three fields as they
        /// were.
        /// </summary>
        public static DialogResult CreateAndShow(Devices.Macro parentMacro, Devices.MacroActionRepresentationSaveDataSet action, Devices.Device parentDevice)
        {
            using (var dlg = new ActionSaveDataSetDlg(parentMacro, action))
            {
                dlg.txtName.Text = action.DatasetName ?? string.Empty;
                dlg.txtCreator.Text = action.DatasetCreator ?? string.Empty;
                dlg.txtDescription.Text = action.DatasetDescription ?? string.Empty;
                DialogResult result = dlg.ShowDialog(TaskDialog.MainFormHandle);
                if (result == DialogResult.OK)
                {
                    // Only the name is trimmed, matching the OK check below; creator and
                    // description are stored as typed.
                    action.DatasetName = dlg.txtName.Text.Trim();
                    action.DatasetCreator = dlg.txtCreator.Text;
                    action.DatasetDescription = dlg.txtDescription.Text;
                }
                return result;
            }
        }

        private ActionSaveDataSetDlg(Devices.Macro parentMacro, Devices.MacroActionRepresentationSaveDataSet action)
            : base(parentMacro, action)
        {
            ClientSize = new Size(484, 361);
            MinimumSize = new Size(400, 300);
            DescriptionText = "Enter the name, creator and description of the dataset to save.";
            int y = 68;
            // Each entry is label text, input box and box height. Each box sits 16 below its
            // label, and the next row starts height+26 lower: name at 68 (box 84), creator at 114
            // (box 130), description at 160 (box 176, ending at 256).
            foreach (var (text, box, height) in new[] { ("&Name:", txtName, 20), ("&Creator:", txtCreator, 20), ("&Description:", txtDescription, 80) })
            {
                var label = new Label { AutoSize = true, Location = new Point(10, y), Text = text };
                box.Location = new Point(13, y + 16);
                box.Size = new Size(455, height);
                box.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                Controls.Add(label);
                Controls.Add(box);
                Controls.SetChildIndex(label, 0);
                Controls.SetChildIndex(box, 0);
                y += height + 26;
            }
            DisabledButtons = false;
            // OK follows the trimmed name, so a name of spaces only counts as empty.
            txtName.TextChanged += (s, e) => SetButtonState(ButtonsType.Ok, txtName.Text.Trim().Length > 0);
        }
    }
}
