using System;
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Generic user control to display progress and validation of flash fw process.
    /// </summary>
    public class FlashProgressCtrlBase : UserControl
    {
        /// <summary>
        /// Flag whether remote shell events should be processed.
        /// </summary>
        public virtual bool InterestedInRemoteShellMessages
        {
            get { return true; }
        }

        /// <summary>
        /// Cancel request done. Actual process cancelation result might still fail and control changed back to not canceled.
        /// </summary>
        public bool IsCancelled { get; protected set; }

        /// <summary>
        /// Cancelling is not possible by default.
        /// </summary>
        public virtual bool CanCancel => false;

        /// <summary>
        /// Universal reset for progress control.
        /// </summary>
        /// <param name="deviceName">Involved device name. Used in some status messages.</param>
        public virtual void Reset(string deviceName)
        {
            // Clears the flag so a reused control starts from a state where nothing is cancelled.
            IsCancelled = false;
        }

        /// <summary>
        /// Flash fw update processing event handler.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        public virtual void FlashEvent(DeviceLayer.FlashEcu.FlashFirmware.FlashEventArgs e)
        {
        }

        /// <summary>
        /// Remote shell processing event handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">Event arguments.</param>
        public void RemoteShellMessage(object sender, RaceCon.DeviceLayer.RemoteShellEventArgs e)
        {
            // No parent form means the control is not displayed. Derived classes can also opt out
            // through InterestedInRemoteShellMessages.
            if ((ParentForm == null) || !InterestedInRemoteShellMessages)
                return;

            // Shell events can arrive on a non-UI thread. BeginInvoke moves the handling to the UI
            // thread without blocking the sender.
            if (InvokeRequired)
                BeginInvoke(new EventHandler<RaceCon.DeviceLayer.RemoteShellEventArgs>(RemoteShellMessageInternal), sender, e);
            else
                RemoteShellMessageInternal(sender, e);
        }

        /// <summary>
        /// Central handler for remote shell messages. Should be overriden in derived classes to process shell output and status.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">Remote shell message data.</param>
        protected virtual void RemoteShellMessageInternal(object sender, RaceCon.DeviceLayer.RemoteShellEventArgs e)
        {
        }

        /// <summary>
        /// Cancel flash firmware upgrade request event handler. Overridden in derived classes.
        /// </summary>
        public virtual void cancelFlash()
        {
            IsCancelled = true;
        }
    }
}
