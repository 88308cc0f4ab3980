/*
 * A modal wait form with a marquee progress bar, no buttons and no control box, which the user
 * cannot close through the system close command while code still can. The window procedure marks a
 * system close request only for the duration of its own processing of that message. The closing
 * handler cancels a user close only while that mark is set, because a programmatic Close also
 * reports UserClosing.
 */
using System.Windows.Forms;

namespace Common.GuiLayer {
    public class FrmWait : GardeVik.DialogForm {
        #region Constructor

        private FrmWait() {
            InitializeComponent();
            // Set after InitializeComponent, which clears Text to an empty string, so the caption
            // shows the product name.
            this.Text = Application.ProductName;
        }

        /// <summary>
        /// The constructor is private, so this factory is the only way to create the form; its Form
        /// return type fits a Func-based dialog factory.
        /// </summary>
        public static Form Instance() {
            return new FrmWait();
        }

        #endregion

        #region ################################## Properties ##################################
        #endregion

        #region ################################## Events ##################################

        #endregion

        #region Event Handler #########################################

        private bool sysCloseRequested;

        protected override void WndProc(ref Message m) {
            const int WM_SYSCOMMAND = 0x0112;
            const int SC_CLOSE = 0xF060;
            // The low four bits of wParam are used by the system, so they are masked off before
            // the comparison with SC_CLOSE. Alt+F4 and the system menu's Close both arrive this
            // way.
            if (m.Msg == WM_SYSCOMMAND && (m.WParam.ToInt64() & 0xFFF0) == SC_CLOSE) {
                sysCloseRequested = true;
            }
            try {
                base.WndProc(ref m);
            } finally {
                // Reset in finally so the mark covers only the closing raised by this one message,
                // even if processing throws.
                sysCloseRequested = false;
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e) {
            // The user must not close the wait dialog; it is closed by the running operation
            if (e.CloseReason == CloseReason.UserClosing && sysCloseRequested) {
                e.Cancel = true;
            }
            base.OnFormClosing(e);
        }

        #endregion


        #region ################################## Public methods ##################################
        #endregion

        #region ################################## Private Methods ##################################
        #endregion

        #region ################################## Implementation ##################################

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.pBarMarquee = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // pBarMarquee
            // 
            this.pBarMarquee.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pBarMarquee.Location = new System.Drawing.Point(13, 74);
            this.pBarMarquee.Name = "pBarMarquee";
            this.pBarMarquee.Size = new System.Drawing.Size(385, 23);
            this.pBarMarquee.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.pBarMarquee.TabIndex = 257;
            // 
            // FrmWait
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Buttons = GardeVik.DialogForm.ButtonsType.None;
            this.ClientSize = new System.Drawing.Size(408, 113);
            this.ControlBox = false;
            this.Controls.Add(this.pBarMarquee);
            this.DescriptionText = "The current operation needs some time to finish. Please be patient...";
            this.DisabledButtons = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.HeaderText = "Please wait...";
            this.MinimumSize = new System.Drawing.Size(410, 115);
            this.Name = "FrmWait";
            this.ShowFooter = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "";
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(this.pBarMarquee, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public const int PeakMessageTimeoutMs = 5000;
        private System.Windows.Forms.ProgressBar pBarMarquee;
        #endregion
    }
}
