using System.Drawing;
using System.Windows.Forms;

namespace NORREFEN.A2L.Design
{
    /// <summary>
    /// Asks the name and the description of a new, empty data set.
    /// </summary>
    internal sealed class NewDialog : Form
    {
        /// <summary>
        /// The caller reads these boxes after OK. Nothing here checks them, so an empty name or
        /// description is returned as it is.
        /// </summary>
        internal readonly TextBox txtName = new TextBox { Dock = DockStyle.Fill };
        internal readonly TextBox txtDescription = new TextBox { Dock = DockStyle.Fill };

        public NewDialog()
        {
            Text = "New data set";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(360, 120);

            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 2, Padding = new Padding(8) };
            // The label column shrinks to the longer label, and the text boxes take the rest of
            // the width.
            table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            table.Controls.Add(new Label { Text = "Name", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
            table.Controls.Add(txtName, 1, 0);
            table.Controls.Add(new Label { Text = "Description", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 1);
            table.Controls.Add(txtDescription, 1, 1);

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            // OK needs no handler: its DialogResult alone closes the form.
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = cancel;

            // The table is added before the bottom panel so the buttons are docked first and the
            // table fills what remains.
            Controls.Add(table);
            Controls.Add(buttons);
        }
    }
}
