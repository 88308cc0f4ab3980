using System;
using System.Drawing;
using System.Windows.Forms;
using RaceCon.Model;

namespace GardeVik.Dialogs
{
    /// <summary>
    /// Shows what a progress notifier reports while a long device operation runs: its message and
    /// a bar of the current against the maximum count. It has no buttons; whoever opened it for
    /// the operation closes it when the operation ends.
    /// </summary>
    public class ProgressDialog : DialogForm
    {
        private readonly ProgressNotifier mNotifier;
        private readonly Label mMessage = new Label { Dock = DockStyle.Top, Height = 40, TextAlign = ContentAlignment.MiddleLeft };
        private readonly ProgressBar mProgress = new ProgressBar { Dock = DockStyle.Top };

        /// <param name="notifier">The notifier the operation reports its progress to.</param>
        /// <param name="title">The window title, also the message until the first report.</param>
        /// <param name="description">The header's description.</param>
        /// <param name="header">The header's text.</param>
        /// <param name="image">The header's image.</param>
        public ProgressDialog(ProgressNotifier notifier, string title, string description, string header, Image image)
        {
            Text = title;
            HeaderText = header;
            DescriptionText = description;
            HeaderImage = image;
            Buttons = ButtonsType.None;
            ControlBox = false;
            StartPosition = FormStartPosition.CenterParent;
            mMessage.Text = title;
            var content = new Panel { Dock = DockStyle.Fill, Padding = new Padding(12) };
            content.Controls.Add(mProgress);
            content.Controls.Add(mMessage);
            Controls.Add(content);
            content.BringToFront();

            mNotifier = notifier;
            mNotifier.ProgressUpdated += OnProgressUpdated;
        }

        private void OnProgressUpdated(int maxCount, int currentCount, string message)
        {
            if (IsDisposed)
                return;
            if (InvokeRequired)
            {
                if (IsHandleCreated)
                    BeginInvoke(new Action<int, int, string>(OnProgressUpdated), maxCount, currentCount, message);
                return;
            }
            mProgress.Maximum = Math.Max(maxCount, 0);
            mProgress.Value = Math.Min(Math.Max(currentCount, 0), mProgress.Maximum);
            mMessage.Text = message;
            // The operation usually runs on this thread, so the new state is painted right away.
            Refresh();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                mNotifier.ProgressUpdated -= OnProgressUpdated;
            base.Dispose(disposing);
        }
    }
}
