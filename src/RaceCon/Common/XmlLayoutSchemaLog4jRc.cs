/*
 * Writes each log4net event as a log4j-style XML event element. The element carries logger,
 * timestamp, level and thread attributes, an escaped message, the exception text when present and,
 * when location info is on, the source class, method, file and line.
 */
using System;
using System.Xml;
using log4net.Core;
using log4net.Layout;
using log4net.Util;

namespace RaceCon.Common
{
    internal sealed class XmlLayoutSchemaLog4jRc : XmlLayoutSchemaLog4j
    {
        public XmlLayoutSchemaLog4jRc(bool locationInfo) : base(locationInfo)
        {
        }


        protected override void FormatXml(XmlWriter writer, LoggingEvent loggingEvent)
        {
            writer.WriteStartElement("log4j:event");
            writer.WriteAttributeString("logger", loggingEvent.LoggerName);
            // Whole milliseconds since the Unix epoch in UTC, truncated: an event 1.5 seconds past
            // the epoch gives 1500, and 1.0009 seconds gives 1000.
            var timeSpan = (loggingEvent.TimeStamp.ToUniversalTime() - date1970);
            writer.WriteAttributeString("timestamp", XmlConvert.ToString((long) timeSpan.TotalMilliseconds));
            writer.WriteAttributeString("level", loggingEvent.Level.DisplayName);
            writer.WriteAttributeString("thread", loggingEvent.ThreadName);

            // filter out home path, making renders context insensitive, useful if dubugging help requested w/o the need to manually review and take out home path from logs
            var messageString = loggingEvent.RenderedMessage.Replace(HomePath, "%userprofile%");

            writer.WriteStartElement("log4j:message");
            // Characters that XML does not allow are replaced with the base layout's
            // InvalidCharReplacement, so the write does not fail on them.
            Transform.WriteEscapedXmlString(writer, messageString, InvalidCharReplacement);
            // filtered message
            writer.WriteEndElement();

            // The throwable element is written only for non-empty exception text, and that text is
            // written without the home-path filtering applied to the message.
            var exceptionStr = loggingEvent.GetExceptionString();
            if (!string.IsNullOrEmpty(exceptionStr))
            {
                writer.WriteStartElement("log4j:throwable");
                Transform.WriteEscapedXmlString(writer, exceptionStr, InvalidCharReplacement);
                writer.WriteEndElement();
            }

            if (LocationInfo)
            {
                var locInfo = loggingEvent.LocationInformation;
                writer.WriteStartElement("log4j:locationInfo");
                writer.WriteAttributeString("class", locInfo.ClassName);
                writer.WriteAttributeString("method", locInfo.MethodName);
                writer.WriteAttributeString("file", locInfo.FileName);
                writer.WriteAttributeString("line", locInfo.LineNumber);
                writer.WriteEndElement();
            }

            // Closes the event element opened first; each start above has a matching end, so every
            // event forms one balanced element.
            writer.WriteEndElement();
        }

        private static readonly DateTime date1970 = new DateTime(1970, 1, 1);

        /// <summary>
        /// Read once, when the class is initialized. The Replace in FormatXml is case-sensitive, so
        /// a path written with different casing stays in the message.
        /// </summary>
        private static readonly string HomePath = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
    }
}
