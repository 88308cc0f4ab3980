using System;
using System.Collections.Generic;
using System.IO;
using log4net;
using log4net.Core;
using log4net.Repository.Hierarchy;
using log4net.Layout;
using log4net.Appender;
using log4net.Util;
using RaceCon.Common;

namespace Common.Logging
{
    /// <summary>
    /// Static class use for configuration of RaceCon logging utility based on log4net package
    /// </summary>
    public static class LogConfiguration
    {
        /// <summary>
        /// Returns filename form log4net rolling file appender
        /// </summary>
        public static string LogFileName
        {
            get
            {
                // Both parts are read on every access, so a settings change takes effect the next
                // time the appender is built.
                return Path.Combine(ApplicationPaths.LogFilePath, RcSettings.Default.LogFileName);
            }
        }

        /// <summary>
        /// Reconfigure log4net's appender according to the supplied log level
        /// </summary>
        /// <param name="logLevel">log level in integer: -1 = Debug; 1 = Warn; 2 = Error; otherwise it defaults to "Info"</param>
        public static void ReconfigureLog4NetLogging(int logLevel)
        {
            // Changes the root logger in code and replaces any appenders set up from configuration
            // files.
            Logger root = ((Hierarchy)LogManager.GetRepository()).Root;

            if (root != null)
            {
                // All appenders are removed first so that calling this again does not write every
                // entry twice.
                root.RemoveAllAppenders();
                root.AddAppender(GetRollingFileAppender());

                // Default is listed with case 0, so any value not handled, such as 5 or -3, gives
                // Info.
                switch (logLevel)
                {
                    default:
                    case 0:
                        root.Level = Level.Info;
                        break;

                    case -1:
                        root.Level = Level.Debug;
                        break;

                    case 1:
                        root.Level = Level.Warn;
                        break;

                    case 2:
                        root.Level = Level.Error;
                        break;
                }

                // Marks the repository as configured so log4net accepts it without a configuration
                // file.
                root.Repository.Configured = true;
            }
        }

        /// <summary>
        /// Shutdown all log4net.ILog instances
        /// </summary>
        public static void ShutdownRepository()
        {
            // Flushes and closes the appenders; entries logged after this are not written until
            // the logging is set up again.
            LogManager.ShutdownRepository();
        }

        /// <summary>
        /// Shutdown all log4net.ILog instances. Same as ShutdownRepository().
        /// </summary>
        public static void Shutdown()
        {
            // Identical to ShutdownRepository and kept as a second name for the same call.
            LogManager.ShutdownRepository();
        }

        /// <summary>
        /// Returns rollingFileAppender
        /// </summary>
        /// <returns>IAppender - rolling Flie Appender</returns>
        private static IAppender GetRollingFileAppender()
        {
            // Rolls over at 4194304 bytes (4 x 1024 x 1024) and keeps 20 backups, so at most about
            // 84 MB of log across 21 files.
            RollingFileAppender rollingFileAppender = new RollingFileAppender()
            {
                Name = "RaceCon File Appender",
                AppendToFile = true,
                Layout = new XmlLayoutSchemaLog4jRc(false),
                File = LogFileName,
                LockingModel = new FileAppender.MinimalLock() { },
                MaxFileSize = 4194304, //4Mb
                MaxSizeRollBackups = 20,
                RollingStyle = RollingFileAppender.RollingMode.Size
            };

            // log4net appenders created in code must have ActivateOptions called before use, or
            // the file is not opened.
            rollingFileAppender.ActivateOptions();


            return rollingFileAppender;
        }
    }

    /// <summary>
    /// Provides named methods for logging events with various log levels
    /// Logging is performed as writing text to a log file using log4net package.
    /// </summary>
    /// <remarks>
    /// Methods with suffix 'Format' accept string formatting of the messge, ie, 'RcLogger.DebugFormat(this, "Myclass Command {0}", myMessage);'
    /// </remarks>
    public static class RcLogger
    {
        /// <summary>
        /// Trace entries need this flag and also Debug level, since they are written as debug
        /// entries.
        /// </summary>
        public static bool IsTraceEnabled { get; set; }


        /// <summary>
        /// Caches one ILog per type; access to the dictionary is guarded by the lock so that
        /// callers from many threads do not corrupt it.
        /// </summary>
        private static readonly Dictionary<Type, ILog> mLoggers = new Dictionary<Type, ILog>();
        private static readonly Object mSync = new Object();

        /// <summary>
        /// Returns ILog associated to the type <paramref name="source"/>
        /// </summary>
        /// <param name="source">Type class</param>
        /// <returns>ILog associated to the type <paramref name="source"/></returns>
        public static ILog GetLogger(Type source)
        {
            lock (mSync)
            {
                // Checks the cache first so each type is looked up only once.
                if (mLoggers.ContainsKey(source))
                {
                    return mLoggers[source];
                }

                ILog logger = LogManager.GetLogger(source);
                mLoggers.Add(source, logger);

                return logger;
            }
        }

        /// <summary>
        /// Serializes exception for logging purpose
        /// </summary>
        /// <param name="exception">exception to serialize</param>
        /// <param name="dumpObj">argument <paramref name="dumpObj"/> is unused</param>
        /// <returns>Serialized exception message for logging purposes</returns>
        public static string SerializeException(Exception exception, object dumpObj = null)
        {
            // Calls the private overload with an empty prefix, so the result starts with the outer
            // exception's message.
            return SerializeException(exception, string.Empty);
        }


        /// <summary>
        /// Create trace log entry.
        /// </summary>
        /// <param name="source">Instance object</param>
        /// <param name="message">Message to log</param>
        public static void Trace(object source, object message)
        {
            // Logs under the runtime type of source, so a derived class logs under its own name; a
            // null source throws.
            Trace(source.GetType(), message);
        }

        /// <summary>
        /// Create trace log entry with Format method.
        /// </summary>
        /// <param name="source">Instance object</param>
        /// <param name="message">Message to log</param>
        /// <param name="ps">Array of arguments to be subsittuted in the message</param>
        public static void TraceFormat(object source, string message, params object[] ps)
        {
            // string.Format is called before the level check, so the formatting cost is paid even
            // when the entry is not written.
            Trace(source.GetType(), string.Format(message, ps));
        }

        /// <summary>
        /// Create trace log entry with Format method.
        /// </summary>
        /// <param name="source">Type</param>
        /// <param name="message">Message to log</param>
        /// <param name="ps">Array of arguments to be subsittuted in the message</param>
        public static void TraceFormat(Type source, string message, params object[] ps)
        {
            Trace(source, string.Format(message, ps));
        }

        /// <summary>
        /// Create trace log entry.
        /// </summary>
        /// <param name="source">Type</param>
        /// <param name="message">Message to log</param>
        public static void Trace(Type source, object message)
        {
            var logger = GetLogger(source);
            // Both the flag and Debug level must be on, so either one turned off silences trace
            // output.
            if (IsTraceEnabled && logger.IsDebugEnabled)
            {
                logger.Debug(message);
            }
        }


        /// <summary>
        /// Create debug log entry
        /// </summary>
        /// <param name="source">Instance object</param>
        /// <param name="message">Message to log</param>
        public static void Debug(object source, object message)
        {
            Debug(source.GetType(), message);
        }

        /// <summary>
        /// Create debug log entry with Format method.
        /// </summary>
        /// <param name="source">Instance object</param>
        /// <param name="message">Message to log</param>
        /// <param name="ps">Array of arguments to be subsittuted in the message</param>
        public static void DebugFormat(object source, string message, params object[] ps)
        {
            Debug(source.GetType(), string.Format(message, ps));
        }

        /// <summary>
        /// Create debug log entry with Format method.
        /// </summary>
        /// <param name="source">Type</param>
        /// <param name="message">Message to log</param>
        /// <param name="ps">Array of arguments to be subsittuted in the message</param>
        public static void DebugFormat(Type source, string message, params object[] ps)
        {
            Debug(source, string.Format(message, ps));
        }

        /// <summary>
        /// Create debug log entry
        /// </summary>
        /// <param name="source">Type</param>
        /// <param name="message">Message to log</param>
        public static void Debug(Type source, object message)
        {
            var logger = GetLogger(source);
            if (logger.IsDebugEnabled)
            {
                logger.Debug(message);
            }
        }


        /// <summary>
        /// Create info log entry
        /// </summary>
        /// <param name="source">Instance object</param>
        /// <param name="message">Message to log</param>
        public static void Info(object source, object message)
        {
            Info(source.GetType(), message);
        }

        /// <summary>
        /// Create info log entry with Format method
        /// </summary>
        /// <param name="source">Instance object</param>
        /// <param name="message">Message to log</param>
        /// <param name="ps">Array of arguments to be subsittuted in the message</param>
        public static void InfoFormat(object source, string message, params object[] ps)
        {
            Info(source.GetType(), string.Format(message, ps));
        }

        /// <summary>
        /// Create info log entry with Format method
        /// </summary>
        /// <param name="source">Type</param>
        /// <param name="message">Message to log</param>
        /// <param name="ps">Array of arguments to be subsittuted in the message</param>
        public static void InfoFormat(Type source, string message, params object[] ps)
        {
            Info(source, string.Format(message, ps));
        }

        /// <summary>
        /// Create info log entry
        /// </summary>
        /// <param name="source">Type</param>
        /// <param name="message">Message to log</param>
        public static void Info(Type source, object message)
        {
            var logger = GetLogger(source);
            if (logger.IsInfoEnabled)
            {
                logger.Info(message);
            }
        }


        /// <summary>
        /// Create warning log entry 
        /// </summary>
        /// <param name="source">Instance object</param>
        /// <param name="message">Message to log</param>
        public static void Warn(object source, object message)
        {
            Warn(source.GetType(), message);
        }

        /// <summary>
        /// Create warning log entry with Format method
        /// </summary>
        /// <param name="source">Instance object</param>
        /// <param name="message">Message to log</param>
        /// <param name="ps">Array of arguments to be subsittuted in the message</param>
        public static void WarnFormat(object source, string message, params object[] ps)
        {
            Warn(source.GetType(), string.Format(message, ps));
        }

        /// <summary>
        /// Create warning log entry with Format method
        /// </summary>
        /// <param name="source">Type</param>
        /// <param name="message">Message to log</param>
        /// <param name="ps">Array of arguments to be subsittuted in the message</param>
        public static void WarnFormat(Type source, string message, params object[] ps)
        {
            Warn(source, string.Format(message, ps));
        }

        /// <summary>
        /// Create warning log entry
        /// </summary>
        /// <param name="source">Type</param>
        /// <param name="message">Message to log</param>
        public static void Warn(Type source, object message)
        {
            var logger = GetLogger(source);
            if (logger.IsWarnEnabled)
            {
                logger.Warn(message);
            }
        }


        /// <summary>
        /// Create error log entry 
        /// </summary>
        /// <param name="source">Instance object</param>
        /// <param name="message">Message to log</param>
        public static void Error(object source, object message)
        {
            Error(source.GetType(), message);
        }

        /// <summary>
        /// Create error log entry with Format method
        /// </summary>
        /// <param name="source">Instance object</param>
        /// <param name="message">Message to log</param>
        /// <param name="ps">Array of arguments to be subsittuted in the message</param>
        public static void ErrorFormat(object source, string message, params object[] ps)
        {
            Error(source.GetType(), string.Format(message, ps));
        }

        /// <summary>
        /// Create error log entry with Format method
        /// </summary>
        /// <param name="source">Type</param>
        /// <param name="message">Message to log</param>
        /// <param name="ps">Array of arguments to be subsittuted in the message</param>
        public static void ErrorFormat(Type source, string message, params object[] ps)
        {
            Error(source, string.Format(message, ps));
        }

        /// <summary>
        /// Create error log entry
        /// </summary>
        /// <param name="source">Type</param>
        /// <param name="message">Message to log</param>
        public static void Error(Type source, object message)
        {
            var logger = GetLogger(source);
            if (logger.IsErrorEnabled)
            {
                logger.Error(message);
            }
        }


        /// <summary>
        /// Create fatal log entry 
        /// </summary>
        /// <param name="source">Instance object</param>
        /// <param name="message">Message to log</param>
        public static void Fatal(object source, object message)
        {
            Fatal(source.GetType(), message);
        }

        /// <summary>
        /// Create fatal log entry with Format method
        /// </summary>
        /// <param name="source">Instance object</param>
        /// <param name="message">Message to log</param>
        /// <param name="ps">Array of arguments to be subsittuted in the message</param>
        public static void FatalFormat(object source, string message, params object[] ps)
        {
            Fatal(source.GetType(), string.Format(message, ps));
        }

        /// <summary>
        /// Create fatal log entry with Format method
        /// </summary>
        /// <param name="source">Type</param>
        /// <param name="message">Message to log</param>
        /// <param name="ps">Array of arguments to be subsittuted in the message</param>
        public static void FatalFormat(Type source, string message, params object[] ps)
        {
            Fatal(source, string.Format(message, ps));
        }

        /// <summary>
        /// Create fatal log entry
        /// </summary>
        /// <param name="source">Type</param>
        /// <param name="message">Message to log</param>
        public static void Fatal(Type source, object message)
        {
            var logger = GetLogger(source);
            if (logger.IsFatalEnabled)
            {
                logger.Fatal(message);
            }
        }


        /// <summary>
        /// Create debug log entry with exception parameter
        /// </summary>
        /// <param name="source">Instance object</param>
        /// <param name="message">Message to log</param>
        /// <param name="exception">Exception to log</param>
        public static void Debug(object source, object message, Exception exception)
        {
            Debug(source.GetType(), message, exception);
        }

        /// <summary>
        /// Create debug log entry with exception parameter
        /// </summary>
        /// <param name="source">Type</param>
        /// <param name="message">Message to log</param>
        /// <param name="exception">Exception to log</param>
        public static void Debug(Type source, object message, Exception exception)
        {
            var logger = GetLogger(source);
            // The exception overloads call log4net straight away without a level check; log4net
            // still filters by level itself.
            logger.Debug(message, exception);
        }


        /// <summary>
        /// Create info log entry with exception parameter
        /// </summary>
        /// <param name="source">Instance object</param>
        /// <param name="message">Message to log</param>
        /// <param name="exception">Exception to log</param>
        public static void Info(object source, object message, Exception exception)
        {
            Info(source.GetType(), message, exception);
        }

        /// <summary>
        /// Create info log entry with exception parameter
        /// </summary>
        /// <param name="source">Type</param>
        /// <param name="message">Message to log</param>
        /// <param name="exception">Exception to log</param>
        public static void Info(Type source, object message, Exception exception)
        {
            var logger = GetLogger(source);
            logger.Info(message, exception);
        }


        /// <summary>
        /// Create warning log entry with exception parameter
        /// </summary>
        /// <param name="source">Instance object</param>
        /// <param name="message">Message to log</param>
        /// <param name="exception">Exception to log</param>
        public static void Warn(object source, object message, Exception exception)
        {
            Warn(source.GetType(), message, exception);
        }

        /// <summary>
        /// Create warning log entry with exception parameter
        /// </summary>
        /// <param name="source">Type</param>
        /// <param name="message">Message to log</param>
        /// <param name="exception">Exception to log</param>
        public static void Warn(Type source, object message, Exception exception)
        {
            var logger = GetLogger(source);
            logger.Warn(message, exception);
        }


        /// <summary>
        /// Create error log entry with exception parameter
        /// </summary>
        /// <param name="source">Instance object</param>
        /// <param name="message">Message to log</param>
        /// <param name="exception">Exception to log</param>
        public static void Error(object source, object message, Exception exception)
        {
            Error(source.GetType(), message, exception);
        }

        /// <summary>
        /// Create error log entry with exception parameter
        /// </summary>
        /// <param name="source">Type</param>
        /// <param name="message">Message to log</param>
        /// <param name="exception">Exception to log</param>
        public static void Error(Type source, object message, Exception exception)
        {
            var logger = GetLogger(source);
            logger.Error(message, exception);
        }


        /// <summary>
        /// Create fatal log entry with exception parameter
        /// </summary>
        /// <param name="source">Instance object</param>
        /// <param name="message">Message to log</param>
        /// <param name="exception">Exception to log</param>
        public static void Fatal(object source, object message, Exception exception)
        {
            Fatal(source.GetType(), message, exception);
        }

        /// <summary>
        /// Create fatal log entry with exception parameter
        /// </summary>
        /// <param name="source">Type</param>
        /// <param name="message">Message to log</param>
        /// <param name="exception">Exception to log</param>
        public static void Fatal(Type source, object message, Exception exception)
        {
            var logger = GetLogger(source);
            logger.Fatal(message, exception);
        }

        /// <summary>
        /// Serialize exception to a string for logging purposes
        /// </summary>
        /// <param name="e">Exeption</param>
        /// <param name="exceptionMessage">Extra exception message to be pre-pended before exception information</param>
        /// <returns>Exception characteristics such as message, inner exception, stack trace</returns>
        private static string SerializeException(Exception e, string exceptionMessage)
        {
            // A null exception gives an empty string, which also ends the recursion through
            // InnerException.
            if (e == null)
            {
                return string.Empty;
            }
                

            // The placeholders are reordered: prefix, blank-line separator, message, newline,
            // stack trace; the separator is only added after earlier text exists.
            exceptionMessage = string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "{0}{1}{2}{4}{3}",
                exceptionMessage,
                string.IsNullOrEmpty(exceptionMessage) ? string.Empty : string.Format("{0}{0}", Environment.NewLine),
                e.Message,
                e.StackTrace,
                Environment.NewLine);

            // Appends each inner exception after the outer one, so the chain reads from outermost
            // to innermost.
            if (e.InnerException != null)
            {
                exceptionMessage = SerializeException(e.InnerException, exceptionMessage);
            }

            return exceptionMessage;
        }
    }

    /// <summary>
    /// In the URL framework, a lot of the rendered log4j attributes are sent
    /// in the namespace log4j ("xmlns:log4j=\"http://jakarta.apache.org/log4j/\"").
    /// You will have to account for this by specifying the namespace log4j.
    /// </summary>
    /// <externalLink>http://ndesk.org/doc/xlinq/HelloWorld/xnamespace.html</externalLink>
    /// <remarks>
    /// Reference here: http://logging.apache.org/log4net/release/sdk/log4net.Layout.XmlLayoutSchemaLog4j_class.html
    /// </remarks>
    public sealed class XmlLayoutSchemaLog4jRc : XmlLayoutSchemaLog4j
    {
        /// <summary>
        /// Unix epoch used as the base of the log4j millisecond timestamp.
        /// </summary>
        private static readonly System.DateTime date1970 = new System.DateTime(1970, 1, 1);
        /// <summary>
        /// Read once per process, so every message made under this profile has its path hidden.
        /// </summary>
        private static readonly string HomePath = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
        public XmlLayoutSchemaLog4jRc(bool locationInfo) : base(locationInfo)
        { }

        /// <summary>
        /// Replace C:\User<username> with %USERPROFILE%
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="loggingEvent"></param>
        protected override void FormatXml(System.Xml.XmlWriter writer, LoggingEvent loggingEvent)
        {
            // Writes the log4j event schema by hand so the message can be changed before it is
            // written.
            writer.WriteStartElement("log4j:event");
            writer.WriteAttributeString("logger", loggingEvent.LoggerName);

            // Calculate the timestamp as the number of milliseconds since 1970-01-01.
            var timeSpan = loggingEvent.TimeStamp.ToUniversalTime() - date1970;
            // The local time is moved to UTC before subtracting, so the value is milliseconds
            // since the Unix epoch in UTC; for example 1970-01-01 00:00:01 UTC gives 1000.
            writer.WriteAttributeString("timestamp", System.Xml.XmlConvert.ToString((long)timeSpan.TotalMilliseconds));

            writer.WriteAttributeString("level", loggingEvent.Level.DisplayName);
            writer.WriteAttributeString("thread", loggingEvent.ThreadName);

            // Replace is case-sensitive, so a profile path written in other letter case is left as
            // it is.
            var rMessage = loggingEvent.RenderedMessage.Replace(HomePath, "%userprofile%");

            writer.WriteStartElement("log4j:message");
            // Escapes the text and swaps characters that are not valid in XML for
            // InvalidCharReplacement so the file stays well-formed.
            Transform.WriteEscapedXmlString(writer, rMessage, InvalidCharReplacement);
            writer.WriteEndElement();

            // The exception text is written without the profile path replaced, so paths in stack
            // traces stay visible.
            string exceptionStr = loggingEvent.GetExceptionString();
            if (!string.IsNullOrEmpty(exceptionStr))
            {
                writer.WriteStartElement("log4j:throwable");
                Transform.WriteEscapedXmlString(writer, exceptionStr, InvalidCharReplacement);
                writer.WriteEndElement();
            }

            // Location output is only added when the layout was built with locationInfo true;
            // GetRollingFileAppender passes false.
            if (LocationInfo)
            {
                LocationInfo locInfo = loggingEvent.LocationInformation;

                writer.WriteStartElement("log4j:locationInfo");
                writer.WriteAttributeString("class", locInfo.ClassName);
                writer.WriteAttributeString("method", locInfo.MethodName);
                writer.WriteAttributeString("file", locInfo.FileName);
                writer.WriteAttributeString("line", locInfo.LineNumber);
                writer.WriteEndElement();
            }

            // Closes the event element opened at the start; any element added above must be closed
            // before this point.
            writer.WriteEndElement();
        }
    }
}
