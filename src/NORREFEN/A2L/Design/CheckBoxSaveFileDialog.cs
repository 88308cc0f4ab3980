using System;
using System.Windows.Forms;
using FileDialogExtenders;
using GardeVik;

namespace NORREFEN.A2L.Design
{
    /// <summary>
    /// A file dialog with a check box beside it: the check box is shown with OK and Cancel
    /// first, then the open or save dialog for the file.
    /// </summary>
    public class CheckBoxSaveFileDialog : FileDialogControlBase
    {
        private readonly CheckBox checkBox = new CheckBox { Dock = DockStyle.Fill, AutoSize = true };

        public CheckBoxSaveFileDialog()
        {
            Controls.Add(checkBox);
            // The panel is the check box's preferred height plus 8 pixels, e.g. 17 gives 25.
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

        public DialogResult ShowDialog(IWin32Window owner)
        {
            // Releases any dialog the base still holds from an earlier call before a new one is
            // built.
            MSDialog?.Dispose();
            // Only FileSave gives a save dialog; every other type gives an open dialog.
            var dialog = FileDlgType == Win32Types.FileDialogType.FileSave ? new SaveFileDialog() : (System.Windows.Forms.FileDialog)new OpenFileDialog();
            dialog.Title = FileDlgCaption;
            dialog.Filter = FileDlgFilter;
            dialog.FilterIndex = FileDlgFilterIndex;
            dialog.DefaultExt = FileDlgDefaultExt;
            dialog.CheckFileExists = FileDlgCheckFileExists;
            dialog.InitialDirectory = FileDlgInitialDirectory;
            dialog.FileName = FileDlgFileName;
            // Passing this control to the extender shows the check box alongside the file dialog.
            DialogResult fileResult = dialog.ShowDialog(this, owner);
            if (fileResult == DialogResult.OK)
            {
                // The name is taken back only on OK. On Cancel the earlier name stays and is
                // offered again next time.
                FileDlgFileName = dialog.FileName;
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
