namespace RaceCon.GuiLayer
{
    sealed partial class WizardAddCustomSensor
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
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
            // WizardAddCustomSensor
            // 
            this.AcceptButton = null;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = null;
            this.ClientSize = new System.Drawing.Size(590, 444);
            this.MinimumSize = new System.Drawing.Size(540, 429);
            this.Name = "WizardAddCustomSensor";
            this.Text = "Customized Sensor Wizard";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
