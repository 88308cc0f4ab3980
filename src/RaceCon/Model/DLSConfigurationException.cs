using System;
using App.Properties;
using RaceCon.Common;
using RaceCon.GuiLayer;

namespace RaceCon.Model
{
    /// <summary>
    /// An exception that can (but not necessarily has to) get handled by RC by showing an error dialog and
    /// that has additional information for its own handling.
    /// </summary>
    public sealed class DLSConfigurationException : ApplicationException
    {
        /// <summary>
        /// May be null.
        /// </summary>
        private readonly BoxElement mBoxElement;

        public DLSConfigurationException(string exceptionMessage, BoxElement element)
            : base(exceptionMessage)
        {
            mBoxElement = element;
        }

        public DLSConfigurationException(string exceptionMessage, BoxElement element, Exception innerEx)
            : base(exceptionMessage, innerEx)
        {
            mBoxElement = element;
        }

        public BoxElement BoxElement
        {
            get { return mBoxElement; }
        }

        /// <summary>
        /// The log entry is always written; the dialog is optional, so callers can log silently and
        /// show one dialog for several errors.
        /// </summary>
        internal void HandleException(bool openErrorDialog)
        {
            // add entry to the log
            string errorMsg = Message + (InnerException != null ? " (" + InnerException.Message + ")" : string.Empty);
            // The inner message is appended in parentheses so the log keeps the cause even without
            // the dialog.
            MessageModel.AddLogMessage(LogLevel.Error, errorMsg, mBoxElement, false);

            if (openErrorDialog)
            {
                // display error dialog
                TaskDialog.MessageBox(
                    TaskDialog.MainFormHandle,
                    System.Windows.Forms.Application.ProductName,
                    string.Format(Resources.strFailedToCreateLoggerConfigMsg, mBoxElement != null ? mBoxElement.Name : string.Empty),
                    Message,
                    InnerException != null ? InnerException.Message : string.Empty,
                    string.Empty,
                    string.Empty,
                    TaskDialogButtons.OK,
                    SysIcons.Error,
                    SysIcons.Error);
            }
        }
    }
}
