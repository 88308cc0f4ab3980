/*
 * Builds error text from a caller's message and an exception. The message gets the error template
 * appended and is formatted with a newline, the messages of the whole inner-exception chain, and
 * the outer exception's stack trace.
 */
using System;

namespace NORREFEN.Common.Assistant
{
    public static class MessageAssistant
    {
        /// <summary>
        /// Recurses down InnerException, so an outer "A" with inner "B" gives "A", the separator,
        /// then "B".
        /// </summary>
        static string JoinExceptionMessages(this Exception x) { return x.InnerException == null ? x.Message : x.Message + InnerExceptionSeparator + JoinExceptionMessages(x.InnerException); }
        static string AppendErrorTemplate(this string x) { return x + ResourceStrings.ErrorMessage; }
        static readonly string InnerExceptionSeparator = Environment.NewLine + Environment.NewLine + "----------------" + Environment.NewLine + "Begin Inner Exception";
        public static string ToErrorMessage(this string message, Exception ex) { return string.Format(message.AppendErrorTemplate(), Environment.NewLine, ex.JoinExceptionMessages(), ex.StackTrace); }
        /// <summary>
        /// Adds the caller's data through a second template after the full error message.
        /// </summary>
        public static string ToErrorMessage(this string message, Exception ex, string data) { return ToErrorMessage(message, ex) + string.Format(ResourceStrings.ErrorData, Environment.NewLine, data); }
    }
}
