/*
 * Shows a wait dialog with a marquee progress bar, no buttons and no control box, and Instance
 * builds a fresh one on each call. WndProc marks the time while a system close command is being
 * handled, and OnFormClosing cancels only a close raised during that time.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GardeVik;

namespace RaceCon.GuiLayer
{
    public class FrmWait : DialogForm
    {
        public const int PeakMessageTimeoutMs = 5000;

        private IContainer components;
        private ProgressBar pBarMarquee;

        /// <summary>
        /// The constructor is private, so the form is only made through Instance, which builds a
        /// new dialog on every call.
        /// </summary>
        private FrmWait()
        {
            InitializeComponent();

            // Set after InitializeComponent, because that method sets Text to an empty string and
            // would otherwise overwrite it.
            Text = Application.ProductName;
        }

        public static Form Instance()
        {
            return new FrmWait();
        }

        private bool systemCloseRequested;

        protected override void WndProc(ref Message m)
        {
            // WM_SYSCOMMAND with SC_CLOSE comes from the close button or Alt+F4, not from Close().
            bool isSystemClose = m.Msg == 0x0112 && (m.WParam.ToInt64() & 0xFFF0) == 0xF060;
            if (isSystemClose) systemCloseRequested = true;
            // The flag is true only while base.WndProc handles this message, which is when
            // OnFormClosing runs for it. The finally clears the flag even if handling throws, so a
            // later Close() is not cancelled.
            try
            {
                base.WndProc(ref m);
            }
            finally
            {
                if (isSystemClose) systemCloseRequested = false;
            }
        }

        /// <summary>
        /// Closing by the user (close button, Alt+F4) is cancelled, so the user cannot dismiss the
        /// wait dialog; Close() from code still closes it.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing && systemCloseRequested) e.Cancel = true;

            base.OnFormClosing(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.pBarMarquee = new ProgressBar();
            this.SuspendLayout();
            // 
            // pBarMarquee
            // 
            this.pBarMarquee.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
            this.pBarMarquee.Location = new System.Drawing.Point(13, 74);
            this.pBarMarquee.Name = "pBarMarquee";
            this.pBarMarquee.Size = new System.Drawing.Size(385, 23);
            this.pBarMarquee.Style = ProgressBarStyle.Marquee;
            this.pBarMarquee.TabIndex = 257;
            // 
            // FrmWait
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Buttons = DialogForm.ButtonsType.None;
            this.ClientSize = new System.Drawing.Size(408, 113);
            this.ControlBox = false;
            this.Controls.Add(this.pBarMarquee);
            this.DescriptionText = "The current operation needs some time to finish. Please be patient...";
            this.DisabledButtons = true;
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.HeaderText = "Please wait...";
            this.MinimumSize = new System.Drawing.Size(410, 115);
            this.Name = "FrmWait";
            this.ShowFooter = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.Text = "";
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(this.pBarMarquee, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
