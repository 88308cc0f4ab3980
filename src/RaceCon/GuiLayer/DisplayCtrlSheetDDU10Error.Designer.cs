namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Class definition of BaseSheet for DDU10Error items
    /// </summary>
    public sealed class DisplayCtrlSheetDDU10Error : BaseSheet
    {
        #region Constructors and destructor

        /// <summary>
        /// Initializes a new instance of the DisplayCtrlSheetDDU10Error class
        /// </summary>
        public DisplayCtrlSheetDDU10Error()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the DisplayCtrlSheetDDU10Error class
        /// </summary>
        /// <param name="view">Reference to base view</param>
        /// <param name="displayPage">Reference to display page</param>
        /// <param name="errorMsg">Error string</param>
        public DisplayCtrlSheetDDU10Error(BaseView view, RaceCon.Model.BoxElement displayPage, string errorMsg) : base(view, displayPage)
        {
            this.InitializeComponent();
            this.Dock = System.Windows.Forms.DockStyle.Fill;

            this.errPanel.InfoIcon = App.Properties.Resources.fail;
            this.errPanel.ShowInfoIcon = true;
            this.errPanel.Text = errorMsg;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.errPanel = new GardeVik.MSRInfoPanel();
            this.SuspendLayout();
            // 
            // errPanel
            // 
            this.errPanel.BackColor = System.Drawing.SystemColors.Info;
            this.errPanel.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.errPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.errPanel.ForeColor = System.Drawing.SystemColors.InfoText;
            this.errPanel.Location = new System.Drawing.Point(100, 200);
            this.errPanel.Name = "errPanel";
            this.errPanel.Size = new System.Drawing.Size(440, 80);
            this.errPanel.TabIndex = 0;
            this.errPanel.Text = "Detailed error message...";
            this.errPanel.TextPadding = new System.Windows.Forms.Padding(10);
            // 
            // DisplayCtrlSheetDDU10Error
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.errPanel);
            this.MinimumSize = new System.Drawing.Size(640, 480);
            this.Name = "DisplayCtrlSheetDDU10Error";
            this.Padding = new System.Windows.Forms.Padding(100, 200, 100, 200);
            this.Size = new System.Drawing.Size(640, 480);
            this.ResumeLayout(false);
        }

        #endregion

        #region Fields

        /// <summary>
        /// Container for all designer/GUI objects
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Dynamic info panel
        /// </summary>
        private GardeVik.MSRInfoPanel errPanel;

        #endregion
    }
}
