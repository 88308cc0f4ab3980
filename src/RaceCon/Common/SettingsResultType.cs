namespace RaceCon.Common
{
    /// <summary>
    /// The outcome of saving or upgrading the user settings: success, or the reason it failed.
    /// </summary>
    public sealed class SettingsResultType
    {
        public static readonly SettingsResultType Success = new SettingsResultType(true, string.Empty);

        public SettingsResultType(bool isSuccess, string message)
        {
            IsSuccess = isSuccess;
            Message = message;
        }

        public bool IsSuccess { get; }

        public string Message { get; }
    }
}
