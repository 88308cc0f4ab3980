using System;
using System.Drawing;
using System.Windows.Forms;
using RaceCon.DeviceLayer;
using RaceCon.DeviceLayer.FlashEcu;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Progress control of the firmware flash that shows the device's remote shell output as it
    /// arrives, one line per message, instead of the step list of <see cref="FlashProgressCtrl"/>.
    /// </summary>
    internal sealed class FlashProgressConsoleCtrl : FlashProgressCtrlBase
    {
        private readonly TextBox mConsole;
        private FlashFirmware.StatusId mLastStatus;

        public FlashProgressConsoleCtrl()
        {
            mConsole = new TextBox
            {
                Multiline = true,
                ReadOnly = true,
                WordWrap = false,
                ScrollBars = ScrollBars.Both,
                Dock = DockStyle.Fill,
                BackColor = Color.Black,
                ForeColor = Color.LightGray,
                Font = new Font(FontFamily.GenericMonospace, 9f),
            };
            Controls.Add(mConsole);
        }

        /// <summary>
        /// When set, raw shell lines (those that carry no function) are left out and only the
        /// flash tool's own status messages are shown.
        /// </summary>
        public bool FilterRawMessages { get; set; } = true;

        public override bool CanCancel => !IsCancelled && mLastStatus < FlashFirmware.StatusId.FINISHED;

        public override void Reset(string deviceName)
        {
            base.Reset(deviceName);
            mLastStatus = default(FlashFirmware.StatusId);
            mConsole.Clear();
        }

        public override void FlashEvent(FlashFirmware.FlashEventArgs e)
        {
            mLastStatus = e.Status;
            if (!string.IsNullOrEmpty(e.ErrorMessage))
                AppendLine(e.ErrorTitle + ": " + e.ErrorMessage);
        }

        protected override void RemoteShellMessageInternal(object sender, RemoteShellEventArgs e)
        {
            if (FilterRawMessages && e.Function == null)
                return;
            AppendLine(e.Message);
        }

        private void AppendLine(string text)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string>(AppendLine), text);
                return;
            }
            mConsole.AppendText(text + Environment.NewLine);
        }
    }
}
