/*
 * Keeps a process-wide, size-capped list of LogMessage entries, mirrors each added entry to
 * RcLogger, and pushes error entries to registered INotificationHandler instances. Single and
 * batch adds both append under a lock on Messages and then trim the oldest entries. Handlers are
 * told about new errors, cleared messages and messages removed because their box elements were
 * deleted; a null notification means "refresh/clear". Export2CSV and Copy2Clipboard render the
 * list using BoxElement.mBox to resolve each entry's source element. Setting IgnoreMessages stops
 * every add path before anything is stored or logged.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using GardeVik;
using RaceCon.Common;

namespace RaceCon.Model
{
    public static class MessageModel
    {
        #region Fields---------------------------------------------------------------
        /// <summary>
        /// Checked at the start of each add method; clear, export and Update ignore it.
        /// </summary>
        private static bool mIgnoreMessages;

        /// <summary>
        /// If all messages should be ignored
        /// </summary>
        public static bool IgnoreMessages
        {
            set { mIgnoreMessages = value; }
        }

        /// <summary>
        /// A HashSet, so registering the same handler twice has no extra effect.
        /// </summary>
        private static readonly HashSet<INotificationHandler> mNotificationHandlerWindows = new HashSet<INotificationHandler>();
        private static readonly Type Logger = typeof(MessageModel);
        private const int MAX_COUNT_OF_MESSAGES = 10000;

        /// <summary>
        /// Public and mutable; code here locks on this list itself, so outside readers should take
        /// the same lock.
        /// </summary>
        public static readonly List<LogMessage> Messages = new List<LogMessage>();

        #endregion Fields------------------------------------------------------------

        #region Methods

        /// <summary>
        /// Clear all messages 
        /// </summary>
        public static void clear()
        {
            lock (Messages)
            {
                Messages.Clear();
            }

            foreach (var handler in mNotificationHandlerWindows)
            {
                // Handlers receive null to signal that the whole list was emptied.
                handler.HandleNotification(null);
            }
        }

        public static LogMessage GetLogMessageById(int id)
        {
            lock (Messages)
            {
                return Messages.FirstOrDefault(x => x.Id == id);
            }
        }

        /// <summary>
        /// Add a log message without any BoxElement assigned
        /// </summary>
        /// <param name="logLevel">the log level</param>
        /// <param name="logMessage">message to log (translated into user language)</param>
        public static void AddLogMessage(LogLevel logLevel, string logMessage)
        {
            AddLogMessage(logLevel, logMessage, null);
        }

        public static void AddLogMessage(LogLevel logLevel, string logMessage, BoxElement boxElement, bool checkDuplicates = false)
        {
            if (mIgnoreMessages)
            {
                return;
            }

            var message = new LogMessage(logLevel, DateTime.Now, logMessage, boxElement);

            // The duplicate scan matches level, text and source id, using sId.Empty when no
            // element is given; it runs before the lock is taken.
            if (checkDuplicates && Messages.Any(x => x.LogLevel == logLevel && x.Message == logMessage &&
                                                     x.BoxElementId == (boxElement?.Id ?? sId.Empty)))
            {
                return;
            }

            AddLogMessage(message);
        }


        public static void AddLogMessage(LogMessage message)
        {
            if (mIgnoreMessages)
            {
                return;
            }

            lock (Messages)
            {
                Messages.Add(message);
                // The list may grow to 11000 entries; the next add trims back to 10000, e.g. 11001
                // entries remove the oldest 1001.
                if (Messages.Count > (MAX_COUNT_OF_MESSAGES + 1000))
                {
                    Messages.RemoveRange(0, (Messages.Count - MAX_COUNT_OF_MESSAGES));
                }
            }

            // Inform all registered messaging windows
            if (message.LogLevel == LogLevel.Error)
            {
                // Inform all handlers
                foreach (var handler in mNotificationHandlerWindows)
                {
                    handler.HandleNotification(new[] { message });
                }
            }

            var logMessage = $"{message.LogLevel}: {message.Message} ({message.GetLogMessageName()})";
            // Levels other than Error, Warning and Message are stored but not written to RcLogger.
            switch (message.LogLevel)
            {
                case LogLevel.Error:
                    RcLogger.Error(Logger, logMessage);
                    return;
                case LogLevel.Warning:
                    RcLogger.Warn(Logger, logMessage);
                    return;
                case LogLevel.Message:
                    RcLogger.Info(Logger, logMessage);
                    return;
            }
        }

        public static void AddLogMessages(LogLevel logLevel, IEnumerable<string> messages,
                                          BoxElement boxElement)
        {
            if (mIgnoreMessages)
            {
                return;
            }

            // All messages of the batch share one timestamp.
            var dt = DateTime.Now;
            var newMessages = messages.Select(x => new LogMessage(logLevel, dt, x, boxElement)).ToList();

            lock (Messages)
            {
                Messages.AddRange(newMessages);
                if (Messages.Count > (MAX_COUNT_OF_MESSAGES + 1000))
                {
                    Messages.RemoveRange(0, (Messages.Count - MAX_COUNT_OF_MESSAGES));
                }
            }

            if (newMessages.Any())
            {
                var message = newMessages.First();
                var logMessage = $"{logLevel}: {message.Message} ({boxElement.getLogMessageName()})";
                // Only the first message text goes to RcLogger; the rest are summarised as a
                // count, e.g. "There are 5 similar messages".
                if (newMessages.Count() > 1)
                {
                    logMessage += $"{Environment.NewLine}There are {newMessages.Count()} similar messages";
                }

                switch (logLevel)
                {
                    case LogLevel.Error:
                        RcLogger.Error(Logger, logMessage);
                        break;
                    case LogLevel.Warning:
                        RcLogger.Warn(Logger, logMessage);
                        break;
                    case LogLevel.Message:
                        RcLogger.Info(Logger, logMessage);
                        break;
                }
            }

            // Every message in the batch has the same level, so this holds either all of them or
            // none.
            var errors = newMessages.Where(x => x.LogLevel == LogLevel.Error);
            if (errors.Any())
            {
                foreach (var handler in mNotificationHandlerWindows)
                {
                    // Handlers get the lazily evaluated error sequence over the new batch.
                    handler.HandleNotification(errors);
                }
            }
        }

        /// <summary>
        /// Export all <see cref="LogMessage"/> objects to a CSV file.
        /// </summary>
        /// <param name="fileName">The name of the file in which the measurements should be exported.</param>
        public static bool Export2CSV(string fileName)
        {
            lock (Messages)
            {
                // Each message's stored id is resolved against this root; unresolved ones get no
                // trailing name column.
                var box = BoxElement.mBox;
                using (var sw = new StreamWriter(fileName))
                {
                    foreach (var logMessage in Messages)
                    {
                        BoxElement b_elem;
                        b_elem = logMessage.GetBoxElement(box);
                        // Each row is a quoted invariant-culture date and time, then level and
                        // message separated by semicolons, plus ";name" when the element is found.
                        sw.WriteLine("\"{0} {1}\";{2};{3}{4}{5}",
                            logMessage.Timestamp.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture),
                            logMessage.Timestamp.ToString("HH:mm:ss", CultureInfo.InvariantCulture),
                            logMessage.LogLevel,
                            logMessage.Message,
                            b_elem != null ? ";" : string.Empty,
                            b_elem?.getLogMessageName() ?? string.Empty);
                    }
                }
            }

            // Returns true after a successful write; a failed write surfaces as an exception
            // from StreamWriter.
            return true;
        }

        /// <summary>
        /// Export all <see cref="LogMessage"/> objects to the clipboard.
        /// </summary>
        [CoverageExclude]
        public static void Copy2Clipboard(string delimiter)
        {
            StringBuilder buffer = new StringBuilder();
            lock (Messages)
            {
                var box = BoxElement.mBox;

                foreach (var logMessage in Messages)
                {
                    BoxElement b_elem;
                    b_elem = logMessage.GetBoxElement(box);
                    // Same layout as the CSV export, but with the caller's delimiter and one entry
                    // per line.
                    buffer.AppendFormat("{0} {1}{2}{3}{4}{5}{6}{7}{8}",
                        logMessage.Timestamp.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture),
                        logMessage.Timestamp.ToString("HH:mm:ss", CultureInfo.InvariantCulture),
                        delimiter,
                        logMessage.LogLevel,
                        delimiter,
                        logMessage.Message,
                        b_elem != null ? delimiter : string.Empty,
                        b_elem?.getLogMessageName() ?? string.Empty,
                        Environment.NewLine);
                }
            }

            SafeClipboard.SetText(buffer.ToString());
        }

        /// <summary>
        /// Only the Removed action is handled; other actions leave the list untouched.
        /// </summary>
        public static void Update(BoxElement[] boxElements, BoxElementAction action)
        {
            switch (action)
            {
                case BoxElementAction.Removed:
                    lock (Messages)
                    {
                        // remove all messages from deleted box elements
                        for (int i = Messages.Count - 1; i >= 0; i--)
                        {
                            var message = Messages[i];
                            for (int j = boxElements.Length - 1; j >= 0; j--)
                            {
                                var boxElement = boxElements[j];
                                // A message goes when its id resolves under any removed element,
                                // so messages from their children are dropped too.
                                if (!message.BoxElementId.Equals(sId.Invalid) &&
                                    boxElement.getBoxElement(message.BoxElementId) != null)
                                {
                                    Messages.RemoveAt(i);

                                    foreach (var windowInterface in mNotificationHandlerWindows)
                                    {
                                        // Only handlers currently showing this message are told to
                                        // clear.
                                        if (windowInterface.LogMessageId.Equals(message.Id))
                                        {
                                            windowInterface.HandleNotification(null);
                                        }
                                    }

                                    // Stops after the first match so the same index is not removed
                                    // twice.
                                    break;
                                }
                            }
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Registers a <see cref="INotificationHandler"/>. When an error occurs a <see cref="LogMessage"/>
        /// will be sent.
        /// </summary>
        /// <param name="handler"></param>
        public static void RegisterNotificationHandler(INotificationHandler handler)
        {
            mNotificationHandlerWindows.Add(handler);
        }

        /// <summary>
        /// Unregisters a <see cref="INotificationHandler"/>. No more error messages will be sent.
        /// </summary>
        /// <param name="handler"></param>
        public static void UnregisterNotificationObserver(INotificationHandler handler)
        {
            mNotificationHandlerWindows.Remove(handler);
        }
        #endregion Methods-----------------------------------------------------------
    }
}
