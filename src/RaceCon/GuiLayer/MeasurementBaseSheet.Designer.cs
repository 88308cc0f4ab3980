namespace RaceCon.GuiLayer
{
    partial class MeasurementBaseSheet
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // MeasurementBaseSheet
            // 
            this.Name = "MeasurementBaseSheet";
            this.ResumeLayout(false);
        }
    }
}
