namespace RaceCon.Model
{
    /// <summary>
    /// Interface for elements that receive change and selection notifications.
    /// </summary>
    public interface IElementChanged
    {
        /// <summary>
        /// Gets a value indicating whether the element wants to be notified.
        /// </summary>
        bool WantsToBeNotified { get; }

        /// <summary>
        /// Called on change of a box element when WantsToBeNotified is true.
        /// </summary>
        void ElementUpdate(BoxElement element, BoxElementAction action);

        /// <summary>
        /// Called on selection changes, with the mode telling how the selection changed.
        /// </summary>
        void ElementSelect(object sender, BoxElementSet boxElementSet, SelectionChangeMode selectionChangeMode);
    }
}
