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
            ShowWholeEditor(this, mEditor);
        }

        /// <summary>
        /// Makes the dialog as large as the editor's groups need. The groups keep the size they
        /// were laid out at: Mono measures a group that sizes itself by its filling content's
        /// bounds, so each layout pass would grow it by its padding and push the condition down.
        /// </summary>
        internal static void ShowWholeEditor(DialogForm dialog, LEDPatternEditorCtrl editor)
        {
            foreach (GroupBox group in editor.Controls.Find("tlpMain", false).SelectMany(t => t.Controls.OfType<GroupBox>()))
            {
                group.AutoSize = false;
            }
            dialog.adjustClientSize(new System.Drawing.Size(editor.Width, editor.Controls["tlpMain"].PreferredSize.Height + editor.Padding.Vertical));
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
