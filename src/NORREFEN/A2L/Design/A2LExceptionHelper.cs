/*
 * Collects info, warning and error messages as three newline-separated text buffers that callers
 * can read or reset together.
 */
namespace NORREFEN.A2L.Design
{
    public class A2LExceptionHelper
    {
        public string Info { get; set; } = string.Empty;
        public string Warning { get; set; } = string.Empty;
        public string Error { get; set; } = string.Empty;

        public void AddMessage(string message, PrioLevel level)
        {
            switch (level)
            {
                case PrioLevel.Info:
                    // The first message is stored as-is, and later ones are appended after
                    // Environment.NewLine, so adding "a" and then "b" gives "a", a newline, then
                    // "b", with no leading separator.
                    Info = string.IsNullOrEmpty(Info) ? message : Info + System.Environment.NewLine + message;
                    break;

                case PrioLevel.Warning:
                    Warning = string.IsNullOrEmpty(Warning) ? message : Warning + System.Environment.NewLine + message;
                    break;

                case PrioLevel.Error:
                    Error = string.IsNullOrEmpty(Error) ? message : Error + System.Environment.NewLine + message;
                    break;

                // Any PrioLevel value not matched above is recorded as Info.
                default:
                    Info = string.IsNullOrEmpty(Info) ? message : Info + System.Environment.NewLine + message;
                    break;
            }
        }

        /// <summary>
        /// Emptying the buffers makes the next AddMessage start each level fresh, without a leading
        /// newline.
        /// </summary>
        public void ClearMessages()
        {
            Info = string.Empty;
            Warning = string.Empty;
            Error = string.Empty;
        }
    }
}
