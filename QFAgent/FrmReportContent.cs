using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using QFAgent.Helpers.FileEntries;

namespace QFAgent
{
    /// <summary>
    /// Previews the report's files. Its check boxes write IncludeInDumpFile of the same entries the main
    /// form lists.
    /// </summary>
    internal class FrmReportContent : Form
    {
        private readonly ListView lstFiles = new ListView { Dock = DockStyle.Left, Width = 220, View = View.Details, CheckBoxes = true, FullRowSelect = true, HideSelection = false, MultiSelect = false, HeaderStyle = ColumnHeaderStyle.None };
        private readonly TextBox txtPreview = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Font = new Font(FontFamily.GenericMonospace, 9F) };

        public FrmReportContent(List<FileEntry> files)
        {
            Text = "Report contents";
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            ClientSize = new Size(720, 480);

            lstFiles.Columns.Add(string.Empty, 200);
            foreach (FileEntry file in files)
            {
                // directory entries have nothing to preview
                if (!file.FileName.EndsWith("/"))
                {
                    // Checked is set before ItemChecked is hooked, so filling the list writes
                    // nothing back to the entries.
                    lstFiles.Items.Add(new ListViewItem(file.FileName) { Tag = file, Checked = file.IncludeInDumpFile });
                }
            }
            // Writes straight into the shared entries. There is no cancel, so a change stays after
            // the form closes.
            lstFiles.ItemChecked += (s, e) => ((FileEntry)e.Item.Tag).IncludeInDumpFile = e.Item.Checked;
            lstFiles.SelectedIndexChanged += (s, e) => txtPreview.Text = lstFiles.SelectedItems.Count > 0 ? ((FileEntry)lstFiles.SelectedItems[0].Tag).PreviewText : string.Empty;

            Button btnClose = new Button { Text = "&Close", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
            CancelButton = btnClose;
            // Docking runs in reverse order of adding: the button takes the bottom, then the list
            // the left, the splitter sits right of it, and the preview fills the rest.
            Controls.Add(txtPreview);
            Controls.Add(new Splitter { Dock = DockStyle.Left });
            Controls.Add(lstFiles);
            Controls.Add(btnClose);
        }

        public void SelectFileEntry(FileEntry entry)
        {
            foreach (ListViewItem item in lstFiles.Items)
            {
                // Matches by reference; an entry not listed here leaves nothing selected.
                item.Selected = item.Tag == entry;
            }
        }
    }
}
