/*
 * Wraps one log entry as an immutable record of its level, time, text and optional source
 * BoxElement. When an element is given, the constructor copies its Id and log name and builds a
 * display path from its context; otherwise the path is the application's product name.
 * GetBoxElement later resolves the stored Id against a parent element.
 */
using System;
using System.Windows.Forms;
using RaceCon.Common;

namespace RaceCon.Model
{
	/// <summary>
	/// Encapsulation of a log message.
	/// </summary>
	public sealed class LogMessage
	{
		#region Fields
		private readonly LogLevel mLogLevel;
		private readonly DateTime mTimestamp;
		private readonly string mLogMessage;
		private readonly sId mBoxElementId;
		private readonly string mPath;
		private readonly string mLogMessageName;
		private readonly int mId;
		#endregion Fields-------------------------------------------------------------

		#region Properties
		public LogMessage(LogLevel logLevel, DateTime timeStamp, string logMessage, BoxElement boxElement)
		{
			mLogLevel = logLevel;
			mTimestamp = timeStamp;
			mLogMessage = logMessage;
			mBoxElementId = sId.Empty;
			mPath = Application.ProductName;
			mLogMessageName = string.Empty;
			// The Id is this instance's hash code, and MessageModel.GetLogMessageById searches on
			// exactly this value.
			mId = GetHashCode();

			if (boxElement != null)
			{
				mBoxElementId = boxElement.Id;
				mLogMessageName = boxElement.getLogMessageName();

				//Build context path
				System.Text.StringBuilder context = new System.Text.StringBuilder();
				boxElement.GetContextPath(context);

				if (!string.IsNullOrEmpty(boxElement.Name))
				{
					// Replace strips every occurrence of the element's name from the context text,
					// not only the final segment.
					context.Replace(boxElement.Name, string.Empty);
				}

				if (context.Length > 0)
				{
					// Remove trailing '/'
					context.Remove(context.Length - 1, 1);
				}

				// The result reads "Name - context", with an empty name shown as nothing before
				// the dash.
				mPath = string.Format("{0} - {1}", boxElement.Name ?? string.Empty, context);
			}
		}

		public LogLevel LogLevel
		{
			get { return mLogLevel; }
		}

		public DateTime Timestamp
		{
			get { return mTimestamp; }
		}

		public string Message
		{
			get { return mLogMessage; }
		}

		public sId BoxElementId
		{
			get { return mBoxElementId; }
		}

		public string Path
		{
			get { return mPath ?? string.Empty; }
		}

		public int Id
		{
			get { return mId; }
		}
		#endregion Properties---------------------------------------------------------

		public BoxElement GetBoxElement(BoxElement parent)
		{
			// With no parent or an Invalid id the lookup is skipped and null is returned;
			// otherwise the parent resolves the id.
			if (parent != null && mBoxElementId != sId.Invalid)
			{
				return parent.getBoxElement(mBoxElementId);
			}

			return null;
		}

		public string GetLogMessageName()
		{
			return mLogMessageName ?? string.Empty;
		}
	}
}
