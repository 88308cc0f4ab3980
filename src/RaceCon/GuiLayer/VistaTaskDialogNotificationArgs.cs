namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Provides extended notification message information for TaskDialogNotificationDelegate delegates. 
    /// </summary>
    public class VistaTaskDialogNotificationArgs
    {
        /// <summary>
        /// Plain property bag: each notification fills only the fields it carries, and the others
        /// keep their defaults (0, null or false).
        /// </summary>
        private VistaTaskDialogNotification notification;
        /// <summary>
        /// Gets the identifier of the notification being raised.
        /// </summary>
        public VistaTaskDialogNotification Notification
        {
            get { return notification; }
            set { notification = value; }
        }

        /// <summary>
        /// Stays 0 unless the notification is a button click.
        /// </summary>
        private int buttonId;
        /// <summary>
        /// Identifies the button just clicked for a TDN_BUTTON_CLICKED notification. 
        /// Verify this value is not a common or custom button ID before using it.
        /// </summary>
        public int ButtonId
        {
            get { return buttonId; }
            set { buttonId = value; }
        }

        private string hyperlink;
        /// <summary>
        /// Contains the value of the hyperlink associated with a 
        /// HREF HTML anchor tag specified in the content, expanded information, 
        /// or footer text and any backslashes have been removed. Only for TDN_HYPERLINK_CLICKED notification.
        /// </summary>
        public string Hyperlink
        {
            get { return hyperlink; }
            set { hyperlink = value; }
        }

        /// <summary>
        /// Unsigned milliseconds, so the value is never negative.
        /// </summary>
        private uint timerTickCount;
        /// <summary>
        /// Contains the accumulated time in milliseconds that the task 
        /// dialog has been displayed. Only for TDN_TIMER notification.
        /// </summary>
        public uint TimerTickCount
        {
            get { return timerTickCount; }
            set { timerTickCount = value; }
        }

        private bool verificationFlagChecked;
        /// <summary>
        /// Indicates the current state of the verification checkbox. 
        /// Only for TDN_VERIFICATION_CLICKED notification.
        /// </summary>
        public bool VerificationFlagChecked
        {
            get { return verificationFlagChecked; }
            set { verificationFlagChecked = value; }
        }

        private bool expanded;
        /// <summary>
        /// Indicates whether the Expanded information has been revealed.
        /// </summary>
        public bool Expanded
        {
            get { return expanded; }
            set { expanded = value; }
        }
    }
}
