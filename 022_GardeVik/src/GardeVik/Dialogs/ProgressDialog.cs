using System;
using System.Drawing;
using System.Windows.Forms;
using RaceCon.Model;

namespace GardeVik.Dialogs
{
    /// <summary>
    /// Shows the progress of a long running device operation while it runs: the notifier's
    /// updates, which may come from any thread, move the bar and replace the message. The one
    /// who started the operation closes the dialog.
    /// </summary>
    public class ProgressDialog : Form
    {
        private readonly ProgressNotifier mNotifier;
        private readonly ProgressBar mProgressBar;
        private readonly Label mMessage;

        public ProgressDialog(ProgressNotifier notifier, string message, string mainInstruction, string caption, Image image)
        {
            mNotifier = notifier;

            Text = caption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(420, 110);

            var picture = new PictureBox { Image = image, Location = new Point(12, 12), Size = new Size(32, 32), SizeMode = PictureBoxSizeMode.Zoom };
            var main = new Label
            {
                Text = mainInstruction,
                Location = new Point(56, 12),
                Size = new Size(352, 32),
                Font = new Font(Font, FontStyle.Bold)
            };
            mProgressBar = new ProgressBar { Location = new Point(56, 50), Size = new Size(352, 18), Style = ProgressBarStyle.Marquee };
            mMessage = new Label { Text = message, Location = new Point(56, 74), Size = new Size(352, 30), AutoEllipsis = true };
            Controls.AddRange(new Control[] { picture, main, mProgressBar, mMessage });
        }

        protected override void OnLoad(EventArgs e)
        {
            if (mNotifier != null)
            {
                mNotifier.ProgressUpdated += onProgressUpdated;
            }
            base.OnLoad(e);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (mNotifier != null)
            {
                mNotifier.ProgressUpdated -= onProgressUpdated;
            }
            base.OnFormClosed(e);
        }

        private void onProgressUpdated(int maxCount, int currentCount, string message)
        {
            if (IsDisposed || !IsHandleCreated)
            {
                return;
            }
            if (InvokeRequired)
            {
                BeginInvoke(new Action<int, int, string>(onProgressUpdated), maxCount, currentCount, message);
                return;
            }

            // Without a maximum the amount of work is unknown, so the bar only shows activity.
            if (maxCount <= 0)
            {
                mProgressBar.Style = ProgressBarStyle.Marquee;
            }
            else
            {
                mProgressBar.Style = ProgressBarStyle.Continuous;
                mProgressBar.Maximum = maxCount;
                mProgressBar.Value = Math.Max(0, Math.Min(currentCount, maxCount));
            }
            if (message != null)
            {
                mMessage.Text = message;
            }
        }
    }
}
