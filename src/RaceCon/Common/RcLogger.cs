/*
 * Static logging front end over log4net with two routes. Overloads that take a logger name ask
 * LogManager for that logger on every call, while overloads that take a source object or Type
 * resolve a logger through a per-type cache. Object overloads use the runtime type of the source,
 * and the Format variants build the text with string.Format before logging. Trace messages go out
 * at Debug level only when IsTraceEnabled is on, and SerializeException flattens an exception
 * chain into one string.
 */
using System;
using System.Collections.Generic;
using log4net;

namespace RaceCon.Common
{
    public static class RcLogger
    {
        #region Check

        /// <summary>
        /// Cache from source type to its logger. Only GetLogger reads or writes it, always under
        /// mSync, because Dictionary is not safe with concurrent writers.
        /// </summary>
        private static readonly Dictionary<Type, ILog> mLoggers = new Dictionary<Type, ILog>();
        private static readonly object mSync = new object();

        #endregion

        /// <summary>
        /// The name-based overloads skip the type cache and pass the optional exception, null by
        /// default, straight to log4net.
        /// </summary>
        public static void Debug(string logger, string message, Exception ex = null)
        {
            LogManager.GetLogger(logger).Debug(message, ex);
        }

        public static void Info(string logger, string message, Exception ex = null)
        {
            LogManager.GetLogger(logger).Info(message, ex);
        }

        public static void Warn(string logger, string message, Exception ex = null)
        {
            LogManager.GetLogger(logger).Warn(message, ex);
        }

        public static void Error(string logger, string message, Exception ex = null)
        {
            LogManager.GetLogger(logger).Error(message, ex);
        }

        public static void Fatal(string logger, string message, Exception ex = null)
        {
            LogManager.GetLogger(logger).Fatal(message, ex);
        }

        /// <summary>
        /// Get-or-add under the lock: the first call for a type creates and stores its logger, and
        /// later calls return that same instance.
        /// </summary>
        public static ILog GetLogger(Type source)
        {
            lock (mSync)
            {
                if (!mLoggers.TryGetValue(source, out var value))
                {
                    mLoggers[source] = value = LogManager.GetLogger(source);
                }

                return value;
            }
        }

        /// <summary>
        /// Uses source.GetType(), so a derived class logs under its own type rather than the
        /// declaring one; a null source throws before anything is logged.
        /// </summary>
        public static void Debug(object source, object message) => Debug(source.GetType(), message);

        /// <summary>
        /// string.Format uses the thread's current culture, so numbers and dates in ps follow
        /// whatever culture is active, for example one set through CultureSwitch.
        /// </summary>
        public static void DebugFormat(object source, string message, params object[] ps) =>
            Debug(source.GetType(), string.Format(message, ps));

        public static void DebugFormat(Type source, string message, params object[] ps) =>
            Debug(source, string.Format(message, ps));

        public static void Debug(Type source, object message) => GetLogger(source).Debug(message);

        public static void Info(object source, object message) => Info(source.GetType(), message);

        public static void InfoFormat(object source, string message, params object[] ps) =>
            Info(source.GetType(), string.Format(message, ps));

        public static void InfoFormat(Type source, string message, params object[] ps) =>
            Info(source, string.Format(message, ps));

        public static void Info(Type source, object message) => GetLogger(source).Info(message);

        public static void Warn(object source, object message) => Warn(source.GetType(), message);

        public static void WarnFormat(object source, string message, params object[] ps) =>
            Warn(source.GetType(), string.Format(message, ps));

        public static void WarnFormat(Type source, string message, params object[] ps) =>
            Warn(source, string.Format(message, ps));

        public static void Warn(Type source, object message) => GetLogger(source).Warn(message);

        public static void Error(object source, object message) => Error(source.GetType(), message);

        public static void ErrorFormat(object source, string message, params object[] ps) =>
            Error(source.GetType(), string.Format(message, ps));

        public static void ErrorFormat(Type source, string message, params object[] ps) =>
            Error(source, string.Format(message, ps));

        public static void Error(Type source, object message) => GetLogger(source).Error(message);

        public static void Fatal(object source, object message) => Fatal(source.GetType(), message);

        public static void FatalFormat(object source, string message, params object[] ps) =>
            Fatal(source.GetType(), string.Format(message, ps));

        public static void FatalFormat(Type source, string message, params object[] ps) =>
            Fatal(source, string.Format(message, ps));

        public static void Fatal(Type source, object message) => GetLogger(source).Fatal(message);

        public static void Debug(object source, object message, Exception exception) =>

            Debug(source.GetType(), message, exception);

        public static void Debug(Type source, object message, Exception exception) =>
            GetLogger(source).Debug(message, exception);

        public static void Info(object source, object message, Exception exception) =>
            Info(source.GetType(), message, exception);

        public static void Info(Type source, object message, Exception exception) =>
            GetLogger(source).Info(message, exception);

        public static void Warn(object source, object message, Exception exception) =>
            Warn(source.GetType(), message, exception);

        public static void Warn(Type source, object message, Exception exception) =>
            GetLogger(source).Warn(message, exception);

        public static void Error(object source, object message, Exception exception) =>
            Error(source.GetType(), message, exception);

        public static void Error(Type source, object message, Exception exception) =>
            GetLogger(source).Error(message, exception);

        public static void Fatal(object source, object message, Exception exception) =>
            Fatal(source.GetType(), message, exception);

        public static void Fatal(Type source, object message, Exception exception) =>
            GetLogger(source).Fatal(message, exception);

        #region Trace and exception text (as Common.Logging.RcLogger has them)

        /// <summary>
        /// A plain static switch with no synchronization; it starts false, so Trace writes nothing
        /// until it is set.
        /// </summary>
        public static bool IsTraceEnabled { get; set; }

        public static void Trace(object source, object message) => Trace(source.GetType(), message);

        /// <summary>
        /// The logger is fetched and cached even when tracing is off; the message is written at
        /// Debug level only when both the switch and the logger's Debug level are on.
        /// </summary>
        public static void Trace(Type source, object message)
        {
            var logger = GetLogger(source);
            if (IsTraceEnabled && logger.IsDebugEnabled)
            {
                logger.Debug(message);
            }
        }

        public static void TraceFormat(object source, string message, params object[] ps) =>
            Trace(source.GetType(), string.Format(message, ps));

        public static void TraceFormat(Type source, string message, params object[] ps) =>
            Trace(source, string.Format(message, ps));

        /// <summary>
        /// The messages and stack traces of the exception and its inner exceptions, outermost
        /// first.
        /// </summary>
        public static string SerializeException(Exception exception, object dumpObj = null) =>
            SerializeException(exception, string.Empty);

        /// <summary>
        /// Builds the text from the outer exception inward, passing the text so far into the call
        /// for the inner exception; a null exception yields an empty string.
        /// </summary>
        private static string SerializeException(Exception e, string exceptionMessage)
        {
            if (e == null)
            {
                return string.Empty;
            }
            // Order is previous text, then a blank-line separator (two newlines, left out for the
            // first exception), message, newline and stack trace. For an outer A wrapping B the
            // result is A, newline, A's trace, two newlines, B, newline, B's trace.
            exceptionMessage = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}{1}{2}{4}{3}",
                exceptionMessage,
                string.IsNullOrEmpty(exceptionMessage) ? string.Empty : string.Format("{0}{0}", Environment.NewLine),
                e.Message, e.StackTrace, Environment.NewLine);
            return e.InnerException != null ? SerializeException(e.InnerException, exceptionMessage) : exceptionMessage;
        }

        #endregion
    }
}
