using System.Collections.Generic;

namespace RaceCon.Model
{

	/// <summary>
	/// Controls whether an element reports log messages and handles them.
	/// </summary>
	public interface INotificationHandler
	{
        /// <summary>
        /// When false, notifications from this element are suppressed.
        /// </summary>
        bool NotificationEnabled { get; set; }

        /// <summary>
        /// Returns logged id of this object's creation, for most elements '0'.
        /// </summary>
        int LogMessageId { get; }

        /// <summary>
        /// errors defaults to null; the implementer decides what a null list means.
        /// </summary>
        void HandleNotification(IEnumerable<LogMessage> errors = null);
	}

}
