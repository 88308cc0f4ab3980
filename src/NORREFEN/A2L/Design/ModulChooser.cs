using System.Drawing;
using System.Windows.Forms;

namespace NORREFEN.A2L.Design
{
    /// <summary>
    /// Asks which module of a project with several modules is loaded; the caller fills the combo
    /// box with the module names and reads the chosen one after OK.
    /// </summary>
    internal sealed class ModulChooser : Form
    {
        internal readonly ComboBox cmbModule = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Top };

        public ModulChooser()
        {
            Text = "Choose module";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(320, 90);
            Padding = new Padding(10);

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = cancel;

            Controls.Add(cmbModule);
            Controls.Add(buttons);
        }
    }
}
