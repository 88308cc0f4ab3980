using System.Drawing;
using System.Windows.Forms;
using GardeVik;
using RaceCon.Common;
using RaceCon.Model;
using Resources = App.Properties.Resources;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Asks for the name and description of a channel to be created (or renamed) under a parent
    /// element. The name is checked as the template element checks its names within the parent
    /// before the dialog closes with OK.
    /// </summary>
    public sealed class CreateChannelDlg : DialogForm
    {
        private readonly BoxElement mTemplate;
        private readonly BoxElement mParent;
        private readonly TextBox txtName = new TextBox { Width = 320 };
        private readonly TextBox txtDescription = new TextBox { Width = 320 };

        public CreateChannelDlg(BoxElement template, BoxElement parent, string name = null, string description = null)
        {
            mTemplate = template;
            mParent = parent;
            Buttons = ButtonsType.OkCancel;
            ClientSize = new Size(420, 260);
            var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(12) };
            layout.Controls.Add(new Label { Text = Resources.strName, AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
            layout.Controls.Add(txtName, 1, 0);
            layout.Controls.Add(new Label { Text = Resources.strDescription, AutoSize = true, Anchor = AnchorStyles.Left }, 0, 1);
            layout.Controls.Add(txtDescription, 1, 1);
            Controls.Add(layout);
            layout.BringToFront();
            txtName.Text = name ?? string.Empty;
            txtDescription.Text = description ?? string.Empty;
        }

        /// <summary>
        /// Trimmed, so a name of spaces only is treated as empty.
        /// </summary>
        public string ChannelName => txtName.Text.Trim();

        public string ChannelDescription => txtDescription.Text;

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Only OK is checked, and only a name that differs from the template's own name.
            // Keeping the current name when renaming closes without validation.
            if (DialogResult == DialogResult.OK && !Equals(ChannelName, mTemplate?.Name))
            {
                string error = null;
                if (ChannelName.Length == 0)
                {
                    error = Resources.strNameEmpty;
                }
                else
                {
                    try
                    {
                        // With no template, only the empty-name check applies.
                        mTemplate?.ValidateName(ChannelName, mParent);
                    }
                    catch (NameValidationException ex)
                    {
                        error = ex.Message;
                    }
                }
                if (error != null)
                {
                    TaskDialog.MessageBox(this, Application.ProductName, error, string.Empty, TaskDialogButtons.OK, SysIcons.Warning);
                    // Cancelling the close keeps the dialog open and puts the cursor back in the
                    // name.
                    e.Cancel = true;
                    txtName.Focus();
                }
            }
            // The base runs even when closing was cancelled, so its handlers still see e.Cancel.
            base.OnFormClosing(e);
        }
    }
}
