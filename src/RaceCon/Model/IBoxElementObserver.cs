using System.Collections.Generic;

namespace RaceCon.Model
{
    /// <summary>
    /// Interface providing notification on changes in the box element container.
    /// </summary>
    public interface IBoxElementObserver
    {
        /// <summary>
        /// Receives notification of change in box element container.
        /// </summary>
        /// <param name="element">Box element that has changed.</param>
        /// <param name="action">Action specifying the change.</param>
        void Update(BoxElement element, BoxElementAction action);

        /// <summary>
        /// Receives notification of multiple box element changes in a non-propagating manner.
        /// </summary>
        /// <param name="elements">List of changed box elements, the effect of the change is identical for every element.</param>
        /// <param name="action">Action specifying the change.</param>
        void Update(BoxElement[] elements, BoxElementAction action);

        /// <summary>
        /// Updates the specified sender.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="boxElementSet">The box elements.</param>
        /// <param name="selectionChangeMode">The selection change mode.</param>
        void Select(object sender, BoxElementSet boxElementSet, SelectionChangeMode selectionChangeMode);
    }
}
