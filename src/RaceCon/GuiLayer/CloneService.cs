namespace RaceCon.GuiLayer
{
    using System.ComponentModel;

    /// <summary>
    /// Definition of clone commands.
    /// </summary>
    public enum CloneAction
    {
        /// <summary>
        /// Clone extract
        /// </summary>
        [Description("Clone Extract")]
        CLONE_EXTRACT,
        /// <summary>
        /// Clone apply
        /// </summary>
        [Description("Clone Apply")]
        CLONE_APPLY
    }

    /// <summary>
    /// Progress states.
    /// </summary>
    public enum CloneStatus
    {
        /// <summary>
        /// Sending files to
        /// </summary>
        [Description("Sending files to")]
        SendFiles,
        /// <summary>
        /// Getting files from
        /// </summary>
        [Description("Get files from")]
        GetFiles,
        /// <summary>
        /// Connecting to
        /// </summary>
        [Description("Connecting to")]
        Connecting,
        /// <summary>
        /// Applying clone
        /// </summary>
        [Description("Applying clone to")]
        Apply,
        /// <summary>
        /// Extracting clone
        /// </summary>
        [Description("Extracting clone from")]
        Extract,
    }
}
