using System;
using System.Drawing;
using System.Windows.Forms;
using RaceCon.Common;
using RaceCon.DeviceLayer.FlashEcu;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Progress of a KWP firmware flash: the stages the control unit goes through, the current one
    /// in bold, the step within it, a progress bar and the address reached. KWPFwFlash raises its
    /// events on the flash thread; a cancel request is answered on the next event through
    /// CancelWanted.
    /// </summary>
    internal abstract class KWPFlashProgressCtrl : UserControl
    {
        private readonly KWPFwFlash.FlashStatus[] mStages;
        private readonly Label[] mStageLabels;
        private readonly Label mStep = new Label { AutoSize = true };
        private readonly Label mAddress = new Label { AutoSize = true };
        private readonly ProgressBar mProgress = new ProgressBar { Minimum = 0, Maximum = 100, Width = 360 };
        private readonly Font mBoldFont;
        /// <summary>
        /// Volatile because CancelFlash runs on the UI thread while FlashEvent reads the flag on
        /// the flash thread.
        /// </summary>
        private volatile bool mCancelRequested;

        protected KWPFlashProgressCtrl(string ecuName, params KWPFwFlash.FlashStatus[] stages)
        {
            mStages = stages;
            // Owned by this control and disposed in Dispose. The regular Font it is derived from
            // is not.
            mBoldFont = new Font(Font, FontStyle.Bold);
            var layout = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, Padding = new Padding(12) };
            layout.Controls.Add(new Label { AutoSize = true, Font = mBoldFont, Text = ecuName });
            mStageLabels = new Label[stages.Length];
            for (int i = 0; i < stages.Length; i++)
            {
                mStageLabels[i] = new Label { AutoSize = true, Text = EnumDesc.GetDescription(stages[i]) };
                layout.Controls.Add(mStageLabels[i]);
            }
            layout.Controls.Add(mStep);
            layout.Controls.Add(mProgress);
            layout.Controls.Add(mAddress);
            Controls.Add(layout);
        }

        public void CancelFlash()
        {
            mCancelRequested = true;
        }

        public void FlashEvent(object sender, KWPFwFlash.FlashEventArgs e)
        {
            // The cancel request is passed back before the disposed check, so it still reaches the
            // flash after the control is gone.
            if (mCancelRequested)
                e.CancelWanted = true;
            if (IsDisposed)
                return;
            if (InvokeRequired)
            {
                // BeginInvoke does not make the flash thread wait for the UI. The event args are
                // read later on the UI thread.
                BeginInvoke(new Action<KWPFwFlash.FlashEventArgs>(Show), e);
                return;
            }
            Show(e);
        }

        private void Show(KWPFwFlash.FlashEventArgs e)
        {
            if (e.UpdateStatus)
            {
                for (int i = 0; i < mStages.Length; i++)
                    mStageLabels[i].Font = mStages[i] == e.Status ? mBoldFont : Font;
                // A new stage starts with an empty progress bar and no step text.
                mProgress.Value = 0;
                mStep.Text = string.Empty;
            }
            if (e.UpdateStep)
                mStep.Text = EnumDesc.GetDescription(e.Step);
            if (e.UpdateProgress)
                mProgress.Value = Math.Max(0, Math.Min(100, e.Progress));
            if (e.UpdateAddress)
                mAddress.Text = string.Format("0x{0:X8} / 0x{1:X8}", e.CurrentAddress, e.EndAddress);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                mBoldFont.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>Flash of an MS15: the PA, then the internal and the external processor.</summary>
    internal sealed class KWPMS34FlashProgressCtrl : KWPFlashProgressCtrl
    {
        public KWPMS34FlashProgressCtrl(string ecuName)
            : base(ecuName, KWPFwFlash.FlashStatus.STARTING_COMMUNICATION, KWPFwFlash.FlashStatus.FLASHING_PA,
                  KWPFwFlash.FlashStatus.FLASHING_INTERNAL, KWPFwFlash.FlashStatus.FLASHING_EXTERNAL)
        {
        }
    }

    /// <summary>Flash of an MS3.x/MS4.x: communication start, then the internal processor.</summary>
    internal sealed class KWPMS15FlashProgressCtrl : KWPFlashProgressCtrl
    {
        public KWPMS15FlashProgressCtrl(string ecuName)
            : base(ecuName, KWPFwFlash.FlashStatus.STARTING_COMMUNICATION, KWPFwFlash.FlashStatus.FLASHING_INTERNAL)
        {
        }
    }
}
