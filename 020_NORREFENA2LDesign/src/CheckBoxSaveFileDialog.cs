using System;
using System.Windows.Forms;
using GardeVik;

namespace NORREFEN.A2L.Design
{
    /// <summary>
    /// A file dialog with a check box beside it: the check box is shown with OK and Cancel
    /// first, then the open or save dialog for the file.
    /// </summary>
    public class CheckBoxSaveFileDialog : UserControl
    {
        private readonly CheckBox checkBox = new CheckBox { Dock = DockStyle.Fill, AutoSize = true };

        public CheckBoxSaveFileDialog()
        {
            Controls.Add(checkBox);
            Height = checkBox.PreferredSize.Height + 8;
        }

        public string CheckBoxText { get => checkBox.Text; set => checkBox.Text = value; }

        public bool CheckBoxEnabled { get => checkBox.Enabled; set => checkBox.Enabled = value; }

        public bool CheckBoxChecked { get => checkBox.Checked; set => checkBox.Checked = value; }

        public string FileDlgCaption { get; set; }

        public string FileDlgFilter { get; set; }

        public int FileDlgFilterIndex { get; set; }

        public string FileDlgDefaultExt { get; set; }

        public Win32Types.FileDialogType FileDlgType { get; set; }

        public bool FileDlgCheckFileExists { get; set; }

        public string FileDlgInitialDirectory { get; set; }

        public string FileDlgFileName { get; set; }

        /// <summary>
        /// The file dialog last shown.
        /// </summary>
        public System.Windows.Forms.FileDialog MSDialog { get; private set; }

        public DialogResult ShowDialog(IWin32Window owner)
        {
            using (var host = new Form { Text = FileDlgCaption, FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent, MinimizeBox = false, MaximizeBox = false, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink })
            {
                var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
                buttons.Controls.AddRange(new Control[] { cancel, ok });
                Dock = DockStyle.Top;
                host.Controls.Add(this);
                host.Controls.Add(buttons);
                host.AcceptButton = ok;
                host.CancelButton = cancel;
                DialogResult result = host.ShowDialog(owner);
                host.Controls.Remove(this);
                if (result != DialogResult.OK)
                {
                    return result;
                }
            }

            MSDialog?.Dispose();
            MSDialog = FileDlgType == Win32Types.FileDialogType.FileSave ? new SaveFileDialog() : (System.Windows.Forms.FileDialog)new OpenFileDialog();
            MSDialog.Title = FileDlgCaption;
            MSDialog.Filter = FileDlgFilter;
            MSDialog.FilterIndex = FileDlgFilterIndex;
            MSDialog.DefaultExt = FileDlgDefaultExt;
            MSDialog.CheckFileExists = FileDlgCheckFileExists;
            MSDialog.InitialDirectory = FileDlgInitialDirectory;
            MSDialog.FileName = FileDlgFileName;
            DialogResult fileResult = MSDialog.ShowDialog(owner);
            if (fileResult == DialogResult.OK)
            {
                FileDlgFileName = MSDialog.FileName;
            }
            return fileResult;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                MSDialog?.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
