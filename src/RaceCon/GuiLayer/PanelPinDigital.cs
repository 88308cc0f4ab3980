/*
 * Adds a pull-up selector to the PWM-output wizard panel and serves as the base of the analog
 * panel. The list comes from the PullUpValue descriptions, trimmed to its first two entries unless
 * the pin is a PinAnalogDual, and it is rebuilt whenever the pin selection changes. Visibility
 * follows getPnlPullUpVisibility, and BeforePanelLeave saves the choice only while the selector is
 * shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using GardeVik;

namespace RaceCon.GuiLayer
{
    internal class PanelPinDigital : PanelPinPWMOut
    {
        private IContainer components;

        internal PanelPinDigital()
        {
            InitializeComponent();

            if (DesignMode)
            {
                return;
            }

            cbiPin.SelectedIndexChanged += cbPin_SelectedIndexChanged;

            lblPullup.Visible = cbPullup.Visible = true;
            cbPullup.Tag = typeof(PinPullUp);
        }

        public override void InitPanel()
        {
            base.InitPanel();

            // Both the visibility and the list contents come from the wizard's current pin.
            lblPullup.Visible = cbPullup.Visible = getPnlPullUpVisibility(PullUpWizardData.Pin);

            setPullupValues(PullUpWizardData.Pin);
        }

        public override void BeforePanelLeave(LeaveAction action, CancelEventArgs e)
        {
            base.BeforePanelLeave(action, e);

            if (cbPullup.Visible)
            {
                // Maps the displayed description back to its PullUpValue.
                PullUpWizardData.PullUpValue = (PullUpValue)EnumDesc.GetValue(typeof(PullUpValue), cbPullup.SelectedItem.ToString());
            }
        }

        /// <summary>
        /// Null when WizardData is of another type.
        /// </summary>
        internal PullUpWizardData PullUpWizardData
        {
            get { return WizardData as PullUpWizardData; }
        }

        /// <summary>
        /// Rebuilds the list and selects by description after EndUpdate. For example, with five
        /// descriptions a non-dual pin runs RemoveRange(2, 3) and keeps only the first two.
        /// </summary>
        private void setPullupValues(Pin pin)
        {
            cbPullup.BeginUpdate();
            cbPullup.Items.Clear();

            List<string> pullUpDescriptions = new List<string>(EnumDesc.GetDescriptionArray(typeof(PullUpValue)));
            if (!(pin is PinAnalogDual))
            {
                pullUpDescriptions.RemoveRange(2, pullUpDescriptions.Count - 2);

                // A stored value above _3010 has no entry left in the short list, so it falls back
                // to _3010 before selection.
                if (PullUpWizardData.PullUpValue > PullUpValue._3010)
                {
                    PullUpWizardData.PullUpValue = PullUpValue._3010;
                }
            }

            cbPullup.Items.AddRange(pullUpDescriptions.ToArray());

            cbPullup.EndUpdate();

            cbPullup.SelectedItem = EnumDesc.GetDescription(PullUpWizardData.PullUpValue);
        }

        /// <summary>
        /// Refills and re-shows the pull-up selector for the newly chosen pin, or for the stored
        /// pin when nothing is selected.
        /// </summary>
        private void cbPin_SelectedIndexChanged(object sender, EventArgs e)
        {
            Pin pin = cbiPin.SelectedItem != null ?
                      (cbiPin.SelectedItem as ImageItem).Tag as Pin :
                      PullUpWizardData.Pin;

            setPullupValues(pin);
            lblPullup.Visible = cbPullup.Visible = getPnlPullUpVisibility(pin);
        }

        /// <summary>
        /// Hides pull-up for LVDT pins unless the wizard is creating a custom sensor, and whenever
        /// the X-axis unit equals the WEGSignal description; in every other case it is shown.
        /// </summary>
        private bool getPnlPullUpVisibility(Pin pin)
        {
            if ((!isWizardCreateCustomSensor()) &&
                (pin is PinLVDT))
            {
                return false;
            }

            if (PullUpWizardData.XAxisUnit == EnumDesc.GetDescription(Common.XAxisUnits.WEGSignal))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Disposes the components container only on an explicit dispose, then defers to the base
        /// panel.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets font scaling and the wizard's description text.
        /// </summary>
        private void InitializeComponent()
        {
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Description = "Configure the digital pin properties.";
            Name = "PanelPinDigital";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
