namespace RaceCon.Model
{
/// <summary>
    /// GUI communication interface for the menu.
    /// </summary>
    public interface IMenuHandlerMessage
    {
        /// <summary>
        /// Gets the message displayed before deletion of a menu element.
        /// </summary>
        string GetDeleteMessage();

    }
}
