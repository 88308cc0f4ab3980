/*
 * Wizard form for editing an existing custom sensor, which is either a characteristic-curve source
 * or a sensor-offset source. On load it chains a digital pin panel, the matching sensor panel and
 * an SDF file panel in edit mode, linking them through type-name navigation targets. It then
 * starts at the first added panel and focuses the sensor panel's preferred control. Frequency-type
 * characteristic curves skip the digital pin panel: it is never added, and the sensor panel gets
 * no previous target.
 */
using GardeVik;
using App.Properties;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
    internal sealed class WizardEditCustomSensor : WizardForm
    {
        private System.ComponentModel.IContainer components;

        //__constructor__start
        internal WizardEditCustomSensor(SensorWizardData sensorWizardData): base(sensorWizardData)
        {
            InitializeComponent();
        }
        //__constructor__end

        //__methods__start
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            PanelPinDigital panelPinDigital = new PanelPinDigital();
            PanelWizardBase sensorPanel = null;
            PanelSdfFile panelSdf = new PanelSdfFile(PanelSdfFile.CreateCustomSensorMode.Edit);
            // The wizard data must be one of these two types; sensorPanel is assigned only in
            // these branches.
            if (WizardData is CharCurveSourceWizardData)
            {
                sensorPanel = new PanelCharCurveSource();
                // Navigation targets are matched by the panel type's full name, so the pin panel
                // leads to whichever sensor panel was chosen here.
                panelPinDigital.NavigateNextTarget = typeof(PanelCharCurveSource).ToString();
                panelSdf.NavigatePreviousTarget = typeof(PanelCharCurveSource).ToString();
            }
            else if (WizardData is SensOffsetSourceWizardData)
            {
                sensorPanel = new PanelSensOffsetSource();
                panelPinDigital.NavigateNextTarget = typeof(PanelSensOffsetSource).ToString();
                panelSdf.NavigatePreviousTarget = typeof(PanelSensOffsetSource).ToString();
            }
            sensorPanel.NavigatePreviousTarget = typeof(PanelPinDigital).ToString();
            sensorPanel.NavigateNextTarget = typeof(PanelSdfFile).ToString();
            // Hide Digital Pin Panel if type is Frequency
            if(WizardData is CharCurveSourceWizardData &&(WizardData as CharCurveSourceWizardData).IsFrequencyType)
            {
                // An empty previous target leaves the sensor panel with no back step, which
                // matches the pin panel not being added in this case.
                sensorPanel.NavigatePreviousTarget = string.Empty;
            }
            else
            {
                mController.AddPanel(panelPinDigital);
            }

            // Panels are added in navigation order, so index 0 is the pin panel when it is present
            // and the sensor panel otherwise.
            mController.AddPanel(sensorPanel);
            mController.AddPanel(panelSdf);

            mController.StartWizard(0);
            // Select and Focus run after StartWizard, so they act on the panel that is now shown.
            if (sensorPanel.FocusedControl != null)
            {
                sensorPanel.FocusedControl.Select();
                sensorPanel.FocusedControl.Focus();
            }
        }
        protected override void Dispose(Boolean disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // WizardEditCustomSensor
            // 
            this.AcceptButton = null;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = null;
            this.ClientSize = new System.Drawing.Size(590, 444);
            this.MinimumSize = new System.Drawing.Size(540, 429);
            this.Name = "WizardEditCustomSensor";
            this.Text = "Customized Sensor Wizard";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        //__methods__end

    }
}
