/*
 * A modal "please wait" dialog with a marquee progress bar, created through Instance(). The close
 * button and Alt+F4 cannot close it, but Close() from code still can. WndProc raises a flag while
 * the base class handles a system close command, and OnFormClosing cancels a user close only while
 * that flag is set.
 */
using System.Windows.Forms;

namespace Common.GuiLayer
{
    public class FrmWait : GardeVik.DialogForm
    {
        public const int PeakMessageTimeoutMs = 5000;

        private FrmWait()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which sets Text to an empty string.
            Text = Application.ProductName;
        }

        public static Form Instance()
        {
            return new FrmWait();
        }

        /// <summary>
        /// Set only while base.WndProc handles WM_SYSCOMMAND/SC_CLOSE; the finally block clears it
        /// even if that handling throws.
        /// </summary>
        private bool systemCloseRequested;

        protected override void WndProc(ref Message m)
        {
            // WM_SYSCOMMAND with SC_CLOSE comes from the close button or Alt+F4, not from Close().
            bool isSystemClose = m.Msg == 0x0112 && (m.WParam.ToInt64() & 0xFFF0) == 0xF060;
            if (isSystemClose)
            {
                systemCloseRequested = true;
            }
            try
            {
                base.WndProc(ref m);
            }
            finally
            {
                if (isSystemClose)
                {
                    systemCloseRequested = false;
                }
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Close() from code also reports UserClosing, but the flag is false then, so only
            // system close commands are cancelled.
            if (e.CloseReason == CloseReason.UserClosing && systemCloseRequested)
            {
                e.Cancel = true;
            }
            base.OnFormClosing(e);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pBarMarquee = new ProgressBar();
            this.SuspendLayout();
            //
            // pBarMarquee
            //
            this.pBarMarquee.Anchor = ((AnchorStyles.Top | AnchorStyles.Left)
                                       | AnchorStyles.Right);
            this.pBarMarquee.Location = new System.Drawing.Point(13, 74);
            this.pBarMarquee.Name = "pBarMarquee";
            this.pBarMarquee.Size = new System.Drawing.Size(385, 23);
            this.pBarMarquee.Style = ProgressBarStyle.Marquee;
            this.pBarMarquee.TabIndex = 257;
            //
            // FrmWait
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            Buttons = ButtonsType.None;
            ClientSize = new System.Drawing.Size(408, 113);
            ControlBox = false;
            this.Controls.Add(pBarMarquee);
            DescriptionText = "The current operation needs some time to finish. Please be patient...";
            DisabledButtons = true;
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            HeaderText = "Please wait...";
            this.MinimumSize = new System.Drawing.Size(410, 115);
            this.Name = "FrmWait";
            ShowFooter = false;
            SizeGripStyle = SizeGripStyle.Hide;
            Text = "";
            this.Controls.SetChildIndex(pnlBottom, 0);
            this.Controls.SetChildIndex(pBarMarquee, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.ComponentModel.IContainer components;
        private ProgressBar pBarMarquee;
    }
}
