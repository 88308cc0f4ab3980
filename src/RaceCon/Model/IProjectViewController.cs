using System.Windows.Forms;

namespace RaceCon.Model
{
    using RaceCon.GuiLayer;

    /// <summary>
    /// Controller for the project tree view.
    /// </summary>
    public interface IProjectViewController
    {
        /// <summary>
        /// Registers the observer.
        /// </summary>
        /// <param name="observer">Observer.</param>
        void registerObserver(IProjectViewObserver observer);

        /// <summary>
        /// Removes the observer.
        /// </summary>
        /// <param name="observer">Observer.</param>
        void removeObserver(IProjectViewObserver observer);

        /// <summary>
        /// Selects the box element.
        /// </summary>
        /// <param name="boxElement">Box element.</param>
        void selectBoxElement(BoxElement boxElement);

        /// <summary>
        /// Opens the box element.
        /// </summary>
        /// <param name="boxElement">Box element.</param>
        void openBoxElement(BoxElement boxElement);

        /// <summary>
        /// Adds the box element.
        /// </summary>
        /// <param name="boxElement">Box element.</param>
        /// <param name="data">Drag and drop data object.</param>
        void addBoxElement(BoxElement boxElement, IDataObject data);

        /// <summary>
        /// Drops the box element.
        /// </summary>
        /// <param name="boxElements">Box elements.</param>
        void dropBoxElement(BoxElementSet boxElements);
    }
}
