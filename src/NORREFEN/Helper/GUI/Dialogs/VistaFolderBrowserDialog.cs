using System.Windows.Forms;

namespace NORREFEN.Helper.GUI.Dialogs
{
    /// <summary>
    /// Lets the user choose a folder.
    /// </summary>
    public class VistaFolderBrowserDialog
    {
        public string SelectedPath { get; set; }

        public DialogResult ShowDialog()
        {
            // A null path is given to the dialog as an empty string.
            using (FolderBrowserDialog dialog = new FolderBrowserDialog { SelectedPath = SelectedPath ?? string.Empty })
            {
                DialogResult result = dialog.ShowDialog();
                if (result == DialogResult.OK)
                {
                    // On cancel SelectedPath keeps its earlier value.
                    SelectedPath = dialog.SelectedPath;
                }
                return result;
            }
        }
    }
}
