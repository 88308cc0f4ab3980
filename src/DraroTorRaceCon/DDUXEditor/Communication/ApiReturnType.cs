/*
 * Carries an operation's outcome as a success flag and a message; callers use the shared Success
 * value or Error(message), since the constructor is private and a success carries an empty
 * message.
 */
namespace DraroTorRaceCon.DDUXEditor.Communication
{
    /// <summary>
    /// easy return type for API methods
    /// </summary>
    public struct ApiReturnType
    {
        public static readonly ApiReturnType Success = new ApiReturnType(true);

        public static ApiReturnType Error(string message) => new ApiReturnType(false, message);

        private ApiReturnType(bool success, string message = "") : this()
        {
            this.IsSuccess = success;
            this.Message = message;
        }

        public bool IsSuccess { get; }
        public string Message { get; }
    }
}
