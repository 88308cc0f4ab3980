namespace RaceCon.GuiLayer {
    partial class PanelHysteresisBase : RaceCon.GuiLayer.PanelWizardBase {
        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.zedGraph = new ZedGraph.ZedGraphControl();
            this.SuspendLayout();
            // 
            // zedGraph
            // 
            this.zedGraph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.zedGraph.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.zedGraph.GraphPane.Border.Color = System.Drawing.SystemColors.ControlDark;
            this.zedGraph.Location = new System.Drawing.Point(10, 10);
            this.zedGraph.Name = "zedGraph";
            this.zedGraph.ScrollGrace = 0;
            this.zedGraph.ScrollMaxX = 0;
            this.zedGraph.ScrollMaxY = 0;
            this.zedGraph.ScrollMaxY2 = 0;
            this.zedGraph.ScrollMinX = 0;
            this.zedGraph.ScrollMinY = 0;
            this.zedGraph.ScrollMinY2 = 0;
            this.zedGraph.Size = new System.Drawing.Size(754, 356);
            this.zedGraph.TabIndex = 2;
            // 
            // PanelHysteresisBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.zedGraph);
            this.Description = "Hysteresis function will be defined by thresholds for input signal and two possib" +
                "le states of the output signal.";
            this.Headline = "Hysteresis properties";
            this.Name = "PanelHysteresisBase";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.Size = new System.Drawing.Size(774, 376);
            this.ResumeLayout(false);
        }
        #endregion

        private System.ComponentModel.IContainer components;
        protected ZedGraph.ZedGraphControl zedGraph;
    }
}
