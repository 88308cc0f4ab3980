/*
 * Shows the running log of a clone action. A status update marks the newest row done with a
 * success icon and appends a row with an arrow and bold text. Progress updates add a percentage or
 * cycling dots to the newest row and drive the bar. Init clears the rows and cancel message for a
 * run under a given ECU name.
 */
using App.Properties;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
    internal sealed partial class CloneEcuProgressCtrl : UserControl
    {
        private readonly Font mBaseFont;
        private readonly Font mBoldFont;

        private string EcuName;

        private int counter;

        public CloneEcuProgressCtrl()
        {
            InitializeComponent();
            lblCancelMsg.Text = Resources.strFlashCancel;

            mBaseFont = new Font(Font.FontFamily, 12F, FontStyle.Regular);
            mBoldFont = new Font(mBaseFont, FontStyle.Bold);
        }

        /// <summary>
        /// Zero gives dots in turn: counter 0 gives none, 1 one dot, 3 three, 4 none again; any
        /// other value gives, for 37, "...37%".
        /// </summary>
        private string GetProgressText(int progress)
        {
            return progress == 0 ? new string(Enumerable.Repeat('.', counter++ % 4).ToArray())
                                 : string.Format("...{0}%", progress);
        }

        private void EnsureLastActionFinished()
        {
            var lastEntry = flpProgress.Controls.Cast<ActionEntry>().LastOrDefault();
            lastEntry?.SetImage(Resources.success_16);
        }

        public void CloneEcuEvent(CloneEcuBase.CloneEcuEventArgs e)
        {
            if (e.UpdateStatus)
            {
                EnsureLastActionFinished();

                var actionEntry = new ActionEntry(EnumDesc.GetDescription(e.Status) + " " + EcuName, flpProgress.Width, mBaseFont, mBoldFont);
                flpProgress.Controls.Add(actionEntry);
            }

            if (e.UpdateProgress)
            {
                var lastEntry = flpProgress.Controls.Cast<ActionEntry>().LastOrDefault();
                lastEntry?.AddText(GetProgressText(e.Progress));
                // Zero switches the bar to marquee, as no percentage is known yet.
                pbProgress.Style = e.Progress > 0 ? ProgressBarStyle.Continuous
                                                  : ProgressBarStyle.Marquee;
                pbProgress.Value = e.Progress;
            }
        }

        public void Init(string ecuName)
        {
            EcuName = ecuName;

            lblCancelMsg.Visible = false;

            if (flpProgress.Controls.Count > 0)
            {
                // All serves only to call Dispose on the rows before the panel is cleared; the
                // predicate returns true so it doesn't stop early.
                flpProgress.Controls.Cast<Control>().All(x =>
                {
                    x.Dispose();
                    return true;
                });
                flpProgress.Controls.Clear();
            }
        }

        /// <summary>
        /// One log row: an image label docked left and a text label filling the rest, with the
        /// panel's Text keeping the original caption.
        /// </summary>
        private sealed class ActionEntry : Panel
        {
            private readonly Font mBaseFont;
            private readonly Label ImageLabel;
            private readonly Label TextLabel;

            public ActionEntry(string text, int width, Font baseFont, Font boldFont)
            {
                mBaseFont = baseFont;
                Text = text;

                TextLabel = new Label
                {
                    Dock = DockStyle.Fill,
                    Text = text,
                    TextAlign = System.Drawing.ContentAlignment.MiddleLeft,
                    Font = boldFont
                };
                Controls.Add(TextLabel);

                var img = Resources.arrow;
                ImageLabel = new Label
                {
                    ImageAlign = System.Drawing.ContentAlignment.MiddleCenter,
                    Dock = DockStyle.Left,
                    Image = img,
                    Width = img.Width + 4
                };
                Controls.Add(ImageLabel);

                Width = width;
                Height = img.Height + 4;

                DoubleBuffered = true;
            }

            public void SetImage(Image img)
            {
                // The regular font and new image mark the row as no longer the current step.
                TextLabel.Font = mBaseFont;
                ImageLabel.Image = img;

                ImageLabel.Invalidate();
            }

            public void AddText(string text)
            {
                // Built from the kept caption, not the label's current text, so each progress
                // update replaces the suffix instead of piling up.
                TextLabel.Text = Text + text;

                TextLabel.Invalidate();
            }
        }
    }
}
