/*
 * Adds a sensor hardware type selector to the PWM-output wizard panel for frequency pins. OnLoad
 * shows the selector only when the wizard's device, cast to Platform, supports frequency hardware
 * selection. InitPanel fills it from the pin's possible interface types only while it is visible,
 * and BeforePanelLeave stores the chosen string under the same condition.
 */
using System;
using System.ComponentModel;

using RaceCon.Model.Devices;
using RaceCon.Model.Signals;

namespace RaceCon.GuiLayer
{
    internal class PanelPinFrequency : PanelPinPWMOut
    {
        private IContainer components;

        public PanelPinFrequency()
        {
            InitializeComponent();
        }

        public override void InitPanel()
        {
            base.InitPanel();

            // A hidden selector is neither filled nor selected, so the stored interface string
            // stays as it is.
            if (!cbSensorType.Visible)
            {
                return;
            }

            cbSensorType.Items.Clear();
            cbSensorType.Items.AddRange(FrequencySourceWizardData.Pin.getPossibleHardwareInterfaceTypes());
            cbSensorType.SelectedItem = FrequencySourceWizardData.HardwareInterfaceTypeStr;
        }

        public override void BeforePanelLeave(GardeVik.LeaveAction action, CancelEventArgs e)
        {
            base.BeforePanelLeave(action, e);

            if (cbSensorType.Visible)
            {
                // With no selection the cast yields null, and null is stored.
                FrequencySourceWizardData.HardwareInterfaceTypeStr = (string)cbSensorType.SelectedItem;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (DesignMode)
            {
                return;
            }

            lblSensorType.Visible = cbSensorType.Visible =
                (FrequencySourceWizardData.Device as Platform).supportsPinFreqHardwareSelection();
        }

        /// <summary>
        /// Null when WizardData is of another type.
        /// </summary>
        internal FrequencySourceWizardData FrequencySourceWizardData
        {
            get { return WizardData as FrequencySourceWizardData; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Description = "Configure the frequency pin properties.";
            Name = "PanelPinFrequency";
            ResumeLayout(false);
        }
    }
}
