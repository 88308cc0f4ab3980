// Stand-in for the outside FileDialogExtenders library (not its code): only what RaceCon calls. A control
// that extends a Windows Forms file dialog is shown in a small window with OK and Cancel before the file
// dialog itself; it hears of the dialog's filter before and after the file is chosen.
using System.Drawing;
using System.Windows.Forms;

namespace FileDialogExtenders
{
    /// <summary>Base of a control shown with a file dialog.</summary>
    public class FileDialogControlBase : UserControl
    {
        public delegate void FilterChangedEventHandler(IWin32Window sender, int index);

        /// <summary>Raised with the dialog's 1-based filter index.</summary>
        public event FilterChangedEventHandler EventFilterChanged;

        /// <summary>The file dialog the control is shown with.</summary>
        public FileDialog MSDialog { get; internal set; }

        internal void OnFilterChanged(int index) => EventFilterChanged?.Invoke(this, index);

        /// <summary>Shows the control with OK and Cancel; the control is handed back afterwards.</summary>
        internal DialogResult ShowControl(IWin32Window owner)
        {
            using (var host = new Form { Text = MSDialog?.Title, FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent, MinimizeBox = false, MaximizeBox = false, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, MinimumSize = new Size(300, 0) })
            {
                var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
                buttons.Controls.AddRange(new Control[] { cancel, ok });
                var dock = Dock;
                Dock = DockStyle.Top;
                host.Controls.Add(this);
                host.Controls.Add(buttons);
                host.AcceptButton = ok;
                host.CancelButton = cancel;
                DialogResult result = host.ShowDialog(owner);
                host.Controls.Remove(this);
                Dock = dock;
                return result;
            }
        }
    }

    public static class FileDialogExtensions
    {
        /// <summary>
        /// Shows the control, then the file dialog; the control hears of the dialog's filter before
        /// and after the file is chosen.
        /// </summary>
        public static DialogResult ShowDialog(this FileDialog dialog, FileDialogControlBase control, IWin32Window owner)
        {
            control.MSDialog = dialog;
            control.OnFilterChanged(dialog.FilterIndex);
            DialogResult result = control.ShowControl(owner);
            if (result != DialogResult.OK)
            {
                return result;
            }

            result = dialog.ShowDialog(owner);
            control.OnFilterChanged(dialog.FilterIndex);
            return result;
        }
    }
}
