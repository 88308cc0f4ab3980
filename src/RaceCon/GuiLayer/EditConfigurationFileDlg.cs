using System.Drawing;
using System.Windows.Forms;

using GardeVik;

using RaceCon.Model.Devices;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Edits the status block (configuration file) text of a logging container. The caller stores
    /// ConfigurationFileText when the dialog returns OK and IsChanged is set.
    /// </summary>
    internal sealed class EditConfigurationFileDlg : DialogForm
    {
        private readonly string mOriginalText;

        private readonly TextBox mTextBox = new TextBox
        {
            Multiline = true,
            ScrollBars = ScrollBars.Both,
            WordWrap = false,
            AcceptsReturn = true,
            AcceptsTab = true,
            Dock = DockStyle.Fill,
            Font = new Font(FontFamily.GenericMonospace, 9f),
        };

        public EditConfigurationFileDlg(string configurationFileText, PlatformLogger logger)
        {
            mOriginalText = configurationFileText ?? string.Empty;
            Text = HeaderText = logger?.Name ?? string.Empty;
            Buttons = ButtonsType.Ok | ButtonsType.Cancel;
            Size = new Size(640, 480);
            mTextBox.Text = mOriginalText;
            Controls.Add(mTextBox);
            mTextBox.BringToFront();
        }

        public string ConfigurationFileText => mTextBox.Text;

        public bool IsChanged => ConfigurationFileText != mOriginalText;
    }
}
