namespace RaceCon.GuiLayer
{
    using System.ComponentModel;
    using System.Windows.Forms;

    internal sealed class EditControlLabel : EditControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        private GardeVik.MSRInfoPanel pnlLabelToDisplay;

        /// <summary>
        /// Initializes a new instance of the <see cref="EditControlLabel" /> class.
        /// </summary>
        public EditControlLabel()
        {
            this.InitializeComponent();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            this.pnlLabelToDisplay = new GardeVik.MSRInfoPanel();
            TableLayoutPanel tlpMain = new TableLayoutPanel();

            tlpMain.SuspendLayout();
            this.SuspendLayout();

            // pnlLabelToDisplay
            this.pnlLabelToDisplay.AutoSize = true;
            this.pnlLabelToDisplay.BackColor = System.Drawing.SystemColors.Info;
            this.pnlLabelToDisplay.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.pnlLabelToDisplay.Dock = DockStyle.Top;
            this.pnlLabelToDisplay.ForeColor = System.Drawing.SystemColors.InfoText;
            this.pnlLabelToDisplay.Location = new System.Drawing.Point(3, 3);
            this.pnlLabelToDisplay.MinimumSize = new System.Drawing.Size(0, 60);
            this.pnlLabelToDisplay.Name = "pnlLabelToDisplay";
            this.pnlLabelToDisplay.Padding = new Padding(1);
            this.pnlLabelToDisplay.ShowInfoIcon = true;
            this.pnlLabelToDisplay.Size = new System.Drawing.Size(184, 60);
            this.pnlLabelToDisplay.TabIndex = 2;
            this.pnlLabelToDisplay.Text = "Defines a customizable text in the menu. A typical use case is to display a measurement value next to this label.";

            // tlpMain
            tlpMain.AutoSize = true;
            tlpMain.ColumnCount = 1;
            tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            tlpMain.Controls.Add(this.pnlLabelToDisplay, 0, 0);
            tlpMain.Dock = DockStyle.Fill;
            tlpMain.GrowStyle = TableLayoutPanelGrowStyle.FixedSize;
            tlpMain.Location = new System.Drawing.Point(0, 0);
            tlpMain.Name = "tlpMain";
            tlpMain.RowCount = 1;
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 20f));
            tlpMain.Size = new System.Drawing.Size(190, 74);
            tlpMain.TabIndex = 3;

            // EditControlLabel
            this.Controls.Add(tlpMain);
            this.Name = "EditControlLabel";
            this.Size = new System.Drawing.Size(190, 74);

            tlpMain.ResumeLayout(false);
            tlpMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
