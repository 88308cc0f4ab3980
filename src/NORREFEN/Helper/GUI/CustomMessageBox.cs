using System.Windows.Forms;

namespace NORREFEN.Helper.GUI
{
    /// <summary>
    /// The buttons a <see cref="CustomMessageBox"/> offers.
    /// </summary>
    public enum WindowType
    {
        Ok,
        YesNo,
        WarningMessageBox
    }

    /// <summary>
    /// The image in the header of a <see cref="CustomMessageBox"/>.
    /// </summary>
    public enum HeaderImage
    {
        Info,
        Warning,
        Error
    }

    /// <summary>
    /// Asks the user with a message box and returns the answer.
    /// </summary>
    public static class CustomMessageBox
    {
        public static DialogResult Show(WindowType type, HeaderImage image, string text)
        {
            MessageBoxButtons buttons = type == WindowType.YesNo ? MessageBoxButtons.YesNo : MessageBoxButtons.OK;
            MessageBoxIcon icon = image == HeaderImage.Error ? MessageBoxIcon.Error
                : image == HeaderImage.Warning ? MessageBoxIcon.Warning : MessageBoxIcon.Information;
            return MessageBox.Show(text, Application.ProductName, buttons, icon);
        }
    }
}
