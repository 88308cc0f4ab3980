/*
 * Runs a five-panel wizard for adding a customized sensor on the inherited controller. OnLoad
 * builds the panels and links them by type name for next and previous navigation. It then
 * registers them, starts the wizard at the first panel, and moves focus into that panel's
 * preferred control.
 */
using System.Windows.Forms;
using RaceCon.Model;
using RaceCon.Model.Signals;
using GardeVik;

namespace RaceCon.GuiLayer
{
    internal sealed partial class WizardAddCustomSensor : WizardForm
    {
        internal WizardAddCustomSensor(WizardData wizardData)
            : base(wizardData)
        {
            InitializeComponent();
        }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);

            PanelCustomSensorType customTypePanel = new PanelCustomSensorType();
            PanelPinDigital pinDigitalPanel = new PanelPinDigital();
            PanelCharCurveSource charCurveSrcPanel = new PanelCharCurveSource();
            PanelSensOffsetSource sensOffsetSrcPanel = new PanelSensOffsetSource();

            // Navigation targets are type-name strings. Type choice leads to the digital pin
            // panel, which leads to the characteristic curve panel. Both source panels lead back
            // to the pin panel and forward to the SDF file panel.
            customTypePanel.NavigateNextTarget = typeof(PanelPinDigital).ToString();
            pinDigitalPanel.NavigatePreviousTarget = typeof(PanelCustomSensorType).ToString();
            pinDigitalPanel.NavigateNextTarget = typeof(PanelCharCurveSource).ToString();
            charCurveSrcPanel.NavigatePreviousTarget = typeof(PanelPinDigital).ToString();
            sensOffsetSrcPanel.NavigatePreviousTarget = typeof(PanelPinDigital).ToString();

            // The SDF file panel runs in Add mode.
            PanelSdfFile sdfFilePanel = new PanelSdfFile(PanelSdfFile.CreateCustomSensorMode.Add);
            charCurveSrcPanel.NavigateNextTarget = typeof(PanelSdfFile).ToString();
            sensOffsetSrcPanel.NavigateNextTarget = typeof(PanelSdfFile).ToString();

            mController.AddPanel(customTypePanel);
            mController.AddPanel(pinDigitalPanel);
            mController.AddPanel(charCurveSrcPanel);
            mController.AddPanel(sensOffsetSrcPanel);
            mController.AddPanel(sdfFilePanel);
            // StartWizard(0) opens customTypePanel, the first panel added, so every panel must be
            // added before this call.
            mController.StartWizard(0);

            // Focus moves only when the first panel names a control to focus.
            if (customTypePanel.FocusedControl != null)
            {
                customTypePanel.FocusedControl.Select();
                customTypePanel.FocusedControl.Focus();
            }
        }
    }
}
