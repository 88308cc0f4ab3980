using System.Linq;
using System.Windows.Forms;

using GardeVik;

using RaceCon.Model.Devices;
using RaceCon.Model.Signals;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Edits the shift light pattern of an LED source's view model: the existing one, or a new
    /// one (all LEDs off) that is appended to the view model's patterns when the dialog ends with OK.
    /// Its channel is the one that drives the shift lights.
    /// </summary>
    internal sealed class ShiftLightPatternEditorDlg : DialogForm
    {
        private readonly LEDPatternEditorCtrl mEditor = new LEDPatternEditorCtrl();

        private readonly LedSourceViewModel mViewModel;

        private readonly PatternViewModel mPattern;

        public ShiftLightPatternEditorDlg(LEDSource ledSource, LedSourceViewModel viewModel, Platform logger, string title)
        {
            mViewModel = viewModel;
            mPattern = viewModel.Patterns.FirstOrDefault(p => p.IsShiftLED)
                       ?? new PatternViewModel(ledSource, LEDSource.LEDPattern.GetEmptyLedPattern(ledSource.NumLeds)) { IsShiftLED = true };
            Text = title;
            HeaderText = title;
            Buttons = ButtonsType.Ok | ButtonsType.Cancel;
            mEditor.Dock = DockStyle.Fill;
            Controls.Add(mEditor);
            mEditor.BringToFront();
            mEditor.Init(ledSource, mPattern, logger);
            LEDPatternEditorDlg.ShowWholeEditor(this, mEditor);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                if (!mEditor.validateInput())
                {
                    e.Cancel = true;
                }
                else if (!mViewModel.Patterns.Contains(mPattern))
                {
                    mViewModel.Patterns.Add(mPattern);
                }
            }
            base.OnFormClosing(e);
        }
    }
}
