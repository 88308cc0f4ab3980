namespace GardeVik
{
    /// <summary>
    /// Types shared by the Win32 dialogs.
    /// </summary>
    public static class Win32Types
    {
        /// <summary>
        /// Whether a file dialog opens a file or saves one.
        /// </summary>
        public enum FileDialogType
        {
            FileOpen,
            FileSave
        }
    }
}
