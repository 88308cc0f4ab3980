using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace NORREFEN.A2L.Design
{
    /// <summary>
    /// Picks the grid's columns: one check box per column setting of the handler's settings
    /// (ShowColumn..., ShowPathAsColumn). OK writes the choices into the settings, whose change
    /// events show or hide the columns.
    /// </summary>
    internal sealed class HideColumns : Form
    {
        private readonly A2LHandlerSettings mSettings;
        private readonly CheckedListBox lstColumns = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };

        public HideColumns(A2LHandlerSettings settings)
        {
            mSettings = settings;
            Text = "Columns";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(260, 300);

            // Every public bool setting named ShowColumn... gets a check box. A new setting of
            // that form appears here with no change to this class.
            foreach (var property in typeof(A2LHandlerSettings).GetProperties()
                .Where(x => x.PropertyType == typeof(bool) && (x.Name.StartsWith("ShowColumn") || x.Name == "ShowPathAsColumn")))
            {
                // The caption is the name without its prefix, e.g. "ShowColumnAddress" gives
                // "Address". ShowPathAsColumn lacks that prefix and is named explicitly.
                string caption = property.Name == "ShowPathAsColumn" ? "Path" : property.Name.Substring("ShowColumn".Length);
                // Each box starts from the setting's current value.
                lstColumns.Items.Add(new ColumnItem(property.Name, caption), (bool)property.GetValue(settings, null));
            }

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            // Store runs on the OK click, before the form closes; Cancel writes nothing, so the
            // settings stay as they were.
            ok.Click += (s, e) => Store();
            // With right-to-left flow the first control added sits rightmost, so Cancel ends up
            // right of OK.
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = cancel;

            // The filling list is added before the bottom panel: docking is laid out from the last
            // added control, so the buttons claim the bottom first.
            Controls.Add(lstColumns);
            Controls.Add(buttons);
        }

        private void Store()
        {
            for (int i = 0; i < lstColumns.Items.Count; i++)
            {
                var item = (ColumnItem)lstColumns.Items[i];
                // Every item is written, changed or not, and each write goes through the settings'
                // change events.
                typeof(A2LHandlerSettings).GetProperty(item.Property).SetValue(mSettings, lstColumns.GetItemChecked(i), null);
            }
        }

        private sealed class ColumnItem
        {
            internal ColumnItem(string property, string caption)
            {
                Property = property;
                Caption = caption;
            }

            internal string Property { get; }

            internal string Caption { get; }

            public override string ToString() => Caption;
        }
    }
}
