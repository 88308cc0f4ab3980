namespace RaceCon.Model
{
    using static BoxElement;

    /// <summary>
    /// Interface for display. Definition of display type to be used and brightness profile.
    /// </summary>
    public interface IDisplay : IDisplayPageHandler
    {
        /// <summary>
        /// Gets the type of the display.
        /// </summary>
        DisplayTypes DisplayType { get; }

        /// <summary>
        /// Gets or sets the brightness profile
        /// </summary>
        DisplayBrightness[] Brightness { get; set; }
    }
}
