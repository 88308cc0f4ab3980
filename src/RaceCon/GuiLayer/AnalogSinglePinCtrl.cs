/*
 * A Windows Forms control that shows one analog pin's pull-up setting and sensor sensitivity and
 * offset, on top of the shared AnalogPinCtrl view. The form designer code builds two header panels
 * inside pnlHeader. Each initGraph call runs the base setup and then updateProps. updateProps
 * shows or hides each panel depending on whether its data is set, fills the labels, runs the base
 * update and finally moves the sensor panel if needed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GardeVik;
using RaceCon.Common;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Shows one analog pin's pull-up and sensor settings. Sections without data are hidden.
    /// </summary>
    public sealed class AnalogSinglePinCtrl : AnalogPinCtrl {

        private IContainer components;
        private Label lblPullupValue;
        private Label lblOffsetValue;
        private Label lblSensitivityValue;
        private HeaderPanel pnlSensorSettings;
        private HeaderPanel pnlPinSettings;

        public AnalogSinglePinCtrl() {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);
            // The flag is set only once base.OnLoad has finished.
            this.mInitialized = true;
        }

        protected override void initGraph() {
            base.initGraph();
            updateProps();
        }

        protected override void updateProps() {
            // A null pullup hides the whole pin settings panel instead of showing an empty value.
            // The sensitivity check below follows the same rule.
            if (this.mPullup != null) {
                this.pnlPinSettings.Visible = true;
                this.lblPullupValue.Text = EnumDesc.GetDescription(this.mPullup.Value);
            } else {
                this.pnlPinSettings.Visible = false;
            }
            if (this.mSensitivity != null) {
                this.pnlSensorSettings.Visible = true;
                // The value reads as x-unit per channel unit. For example, 0.0125 with "mV" and
                // "bar" gives "0.013 mV/bar". A channel unit of "none" drops the "/bar" part,
                // giving "0.013 mV".
                this.lblSensitivityValue.Text = string.Format("{0:F3} {1}{2}{3}", new object[]
                {
                    (float)this.mSensitivity.SensitivityValue,
                    this.mSensitivity.XAxisUnit,
                    "none" == this.mPhysicalChannel.Unit ? string.Empty : "/",
                    "none" == this.mPhysicalChannel.Unit ? string.Empty : this.mPhysicalChannel.Unit
                });
                // The {0:F1} format rounds the offset to one decimal, so 2.46 with "V" shows as
                // "2.5 V".
                this.lblOffsetValue.Text = string.Format("{0:F1} {1}", this.mOffset.OffsetValue, this.mOffset.XAxisUnit);
            } else {
                this.pnlSensorSettings.Visible = false;
            }
            base.updateProps();
            // Runs after base.updateProps. When the adjustment offset is not shown, the sensor
            // panel moves to pnlAdjustment's position so no gap is left.
            if (!this.mAdjustmentOffsetSwitch.VisibleInPinToChannel) {
                this.pnlSensorSettings.Location = pnlAdjustment.Location;
            }

        }

        protected override void Dispose(bool disposing) {
            // The components container is released only on an explicit Dispose, when disposing is
            // true.
            if (disposing && this.components != null) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Setting each panel's child index to 0 in turn leaves pnlPinSettings at the front. The
        /// sensor panel starts hidden until updateProps shows it.
        /// </summary>
        private void InitializeComponent() {
            this.pnlPinSettings = new HeaderPanel();
            this.lblPullupValue = new Label();
            this.pnlSensorSettings = new HeaderPanel();
            this.lblOffsetValue = new Label();
            this.lblSensitivityValue = new Label();
            Label lblPullup = new Label();
            Label lblSensitivity = new Label();
            Label lblOffset = new Label();

            this.pnlHeader.SuspendLayout();
            this.pnlPinSettings.SuspendLayout();
            this.pnlSensorSettings.SuspendLayout();
            this.SuspendLayout();

            this.pnlHeader.Controls.Add(this.pnlPinSettings);
            this.pnlHeader.Controls.Add(this.pnlSensorSettings);
            this.pnlHeader.Controls.SetChildIndex(this.pnlSensorSettings, 0);
            this.pnlHeader.Controls.SetChildIndex(this.pnlPinSettings, 0);
            
            lblPullup.AutoSize = true;
            lblPullup.ForeColor = Color.Black;
            lblPullup.Location = new Point(8, 37);
            lblPullup.Name = "label4";
            lblPullup.Size = new Size(38, 13);
            lblPullup.TabIndex = 28;
            lblPullup.Text = "PullUp";

            lblSensitivity.AutoSize = true;
            lblSensitivity.ForeColor = Color.Black;
            lblSensitivity.Location = new Point(8, 37);
            lblSensitivity.Name = "label2";
            lblSensitivity.Size = new Size(54, 13);
            lblSensitivity.TabIndex = 28;
            lblSensitivity.Text = "Sensitivity";

            lblOffset.AutoSize = true;
            lblOffset.ForeColor = Color.Black;
            lblOffset.Location = new Point(8, 64);
            lblOffset.Name = "label3";
            lblOffset.Size = new Size(35, 13);
            lblOffset.TabIndex = 34;
            lblOffset.Text = "Offset";

            this.pnlPinSettings.Controls.Add(lblPullup);
            this.pnlPinSettings.Controls.Add(this.lblPullupValue);
            this.pnlPinSettings.ForeColor = SystemColors.AppWorkspace;
            this.pnlPinSettings.LabelText = "Pin settings";
            this.pnlPinSettings.Location = new Point(10, 274);
            this.pnlPinSettings.Name = "pnlPinSettings";
            this.pnlPinSettings.Size = new Size(273, 68);
            this.pnlPinSettings.TabIndex = 48;
            
            this.lblPullupValue.AutoSize = true;
            this.lblPullupValue.Location = new Point(71, 37);
            this.lblPullupValue.Name = "lblPullupValue";
            this.lblPullupValue.Size = new Size(63, 13);
            this.lblPullupValue.TabIndex = 33;
            this.lblPullupValue.Text = "Pullup";
            
            this.pnlSensorSettings.Controls.Add(lblSensitivity);
            this.pnlSensorSettings.Controls.Add(this.lblSensitivityValue);
            this.pnlSensorSettings.Controls.Add(lblOffset);
            this.pnlSensorSettings.Controls.Add(this.lblOffsetValue);
            this.pnlSensorSettings.ForeColor = SystemColors.AppWorkspace;
            this.pnlSensorSettings.LabelText = "Sensor settings";
            this.pnlSensorSettings.Location = new Point(10, 348);
            this.pnlSensorSettings.Name = "pnlSensorSettings";
            this.pnlSensorSettings.Size = new Size(273, 98);
            this.pnlSensorSettings.TabIndex = 49;
            this.pnlSensorSettings.Visible = false;

            this.lblOffsetValue.AutoSize = true;
            this.lblOffsetValue.Location = new Point(71, 64);
            this.lblOffsetValue.Name = "lblOffsetValue";
            this.lblOffsetValue.Size = new Size(62, 13);
            this.lblOffsetValue.TabIndex = 35;
            this.lblOffsetValue.Text = "OffsetValue";

            this.lblSensitivityValue.AutoSize = true;
            this.lblSensitivityValue.Location = new Point(71, 37);
            this.lblSensitivityValue.Name = "lblSensitivityValue";
            this.lblSensitivityValue.Size = new Size(81, 13);
            this.lblSensitivityValue.TabIndex = 33;
            this.lblSensitivityValue.Text = "SensitivityValue";

            this.Name = "AnalogSinglePinCtrl";
            this.pnlHeader.ResumeLayout(false);
            this.pnlPinSettings.ResumeLayout(false);
            this.pnlPinSettings.PerformLayout();
            this.pnlSensorSettings.ResumeLayout(false);
            this.pnlSensorSettings.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
