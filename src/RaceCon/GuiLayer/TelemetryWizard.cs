/*
 * Builds a dialog for setting up a new telemetry device for a vehicle, with a
 * TelemetrySettingsCtrl docked to fill the form between the inherited top and bottom panels. The
 * public constructor chains to the private one to build the controls and header, then hands the
 * vehicle to that panel. getNewTelemetry only forwards to the panel, so its result depends on what
 * the user entered there.
 */
using System.Drawing;
using System.Windows.Forms;
using GardeVik;
using App.Properties;
using RaceCon.ConfigurationPostProcessing;
using RaceCon.Model.Vehicles;
using RaceCon.Model.Devices;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Wizard for create settings for the telemetry.
    /// </summary>
    public sealed class TelemetryWizard : DialogForm
    {
        /// <summary>
        /// Standard constructor
        /// </summary>
        private TelemetryWizard()
            : base()
        {
            // Must run first, because it creates pnlTelemetry, which the public constructor uses
            // as soon as this chain returns.
            InitializeComponent();

            HeaderText = Resources.strTeleWizardHdr;
            HeaderImage = Resources.Telemetrie_48x48;
        }

        /// <summary>
        /// Constructor to manage an settings object.
        /// </summary>
        /// <param name="vehicle">Vehicle</param>
        public TelemetryWizard(Vehicle vehicle)
            : this()
        {
            this.pnlTelemetry.Initialize(vehicle, null);
        }


        public TelemetryFM40 getNewTelemetry()
        {
            return this.pnlTelemetry.getNewTelemetry();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base call disposes the form's child controls, pnlTelemetry among them.
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// This method IS required for Windows Forms designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlTelemetry = new TelemetrySettingsCtrl();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Location = new System.Drawing.Point(0, 450);
            // 
            // pnlTelemetry
            // 
            this.pnlTelemetry.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlTelemetry.Location = new System.Drawing.Point(0, 42);
            this.pnlTelemetry.Name = "pnlTelemetry";
            this.pnlTelemetry.Padding = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.pnlTelemetry.Size = new System.Drawing.Size(675, 408);
            this.pnlTelemetry.TabIndex = 257;
            // 
            // TelemetryWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(675, 503);
            this.Controls.Add(this.pnlTelemetry);
            this.DescriptionText = "";
            this.MinimumSize = new System.Drawing.Size(691, 542);
            this.Name = "TelemetryWizard";
            this.Text = "Create a new Telemetry device...";
            this.Controls.SetChildIndex(this.pnlTop, 0);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(this.pnlTelemetry, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
        /// <summary>
        /// The container.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// UI element for setting the telemetry settings (mapping etc)
        /// </summary>
        private TelemetrySettingsCtrl pnlTelemetry;
    }

}
