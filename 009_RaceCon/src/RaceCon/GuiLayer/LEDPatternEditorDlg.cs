using System.Linq;
using System.Windows.Forms;

using GardeVik;

using RaceCon.Model.Devices;
using RaceCon.Model.Signals;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Dialog around LEDPatternEditorCtrl: OK takes the edits over into the pattern's view model
    /// once the editor's input is valid; Cancel leaves the view model as it was.
    /// </summary>
    internal class LEDPatternEditorDlg : DialogForm
    {
        private protected readonly LEDPatternEditorCtrl mEditor = new LEDPatternEditorCtrl();

        public LEDPatternEditorDlg(LEDSource ledSource, PatternViewModel pattern, Platform logger, string title)
        {
            Text = title;
            HeaderText = title;
            Buttons = ButtonsType.Ok | ButtonsType.Cancel;
            mEditor.Dock = DockStyle.Fill;
            Controls.Add(mEditor);
            mEditor.BringToFront();
            mEditor.Init(ledSource, pattern, logger);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK && !mEditor.validateInput())
            {
                e.Cancel = true;
            }
            base.OnFormClosing(e);
        }
    }

    /// <summary>The pattern editor for an LED source whose LEDs stand in a column.</summary>
    internal sealed class LEDPatternEditorVerticalDlg : LEDPatternEditorDlg
    {
        public LEDPatternEditorVerticalDlg(LEDSource ledSource, PatternViewModel pattern, Platform logger, string title)
            : base(ledSource, pattern, logger, title)
        {
            foreach (LEDPatternCtrl ledCtrl in mEditor.Controls.Find("ctrlPattern", true).OfType<LEDPatternCtrl>())
            {
                ledCtrl.Orientation = Orientation.Vertical;
            }
        }
    }
}
