using System.Windows.Forms;

namespace NORREFEN.Ixdalin
{
    /// <summary>
    /// The kind of window a <see cref="CustomMessageBox"/> shows, which gives its buttons.
    /// </summary>
    public enum WindowTypes
    {
        OK,
        Ok,
        Info,
        Informational,
        InformationNoIconConfirm,
        Warning,
        Alert,
        Error,
        ConfirmError,
        A2L,
        YesNo,
        YesNoCancel
    }

    /// <summary>
    /// The image in the header of a <see cref="CustomMessageBox"/>.
    /// </summary>
    public enum HeaderImages
    {
        None,
        Info,
        Information,
        Question,
        Warning,
        Alert,
        Error,
        ExclamationRed
    }

    /// <summary>
    /// Shows a message with a main instruction and a content text and returns the answer.
    /// </summary>
    public static class CustomMessageBox
    {
        /// <summary>
        /// Runs synchronously like ShowSync and blocks until the box is closed.
        /// </summary>
        public static DialogResult ShowAsync(WindowTypes type, HeaderImages image, string mainInstruction, string content, bool expandContent, bool showContent)
        {
            return ShowSync(type, image, mainInstruction, content, expandContent, showContent);
        }

        public static DialogResult ShowSync(WindowTypes type, HeaderImages image, string mainInstruction, string content, bool expandContent, bool showContent)
        {
            // Null or empty content shows the main instruction alone; otherwise a blank line
            // separates the two. The caption is Application.ProductName.
            string text = string.IsNullOrEmpty(content) ? mainInstruction : mainInstruction + "\n\n" + content;
            return MessageBox.Show(text, Application.ProductName, GetButtons(type), GetIcon(image));
        }

        private static MessageBoxButtons GetButtons(WindowTypes type)
        {
            switch (type)
            {
                case WindowTypes.YesNo:
                // This type gives Yes and No; the icon comes only from the image argument.
                case WindowTypes.InformationNoIconConfirm:
                    return MessageBoxButtons.YesNo;
                case WindowTypes.YesNoCancel:
                    return MessageBoxButtons.YesNoCancel;
                case WindowTypes.ConfirmError:
                    return MessageBoxButtons.OKCancel;
                // Every other type, Warning and Error included, gets a single OK button.
                default:
                    return MessageBoxButtons.OK;
            }
        }

        private static MessageBoxIcon GetIcon(HeaderImages image)
        {
            switch (image)
            {
                case HeaderImages.None:
                    return MessageBoxIcon.None;
                case HeaderImages.Question:
                    return MessageBoxIcon.Question;
                case HeaderImages.Warning:
                case HeaderImages.Alert:
                    return MessageBoxIcon.Warning;
                case HeaderImages.Error:
                case HeaderImages.ExclamationRed:
                    return MessageBoxIcon.Error;
                // Info and Information land here.
                default:
                    return MessageBoxIcon.Information;
            }
        }
    }
}
