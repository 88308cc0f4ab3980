using System.Collections.Generic;
using RaceCon.GuiLayer;

namespace RaceCon.Model
{
    /// <summary>
    /// Interface for elements in the project view.
    /// </summary>
    public interface IProjectTreeNode : IImageProvider
    {
        /// <summary>
        /// Gets the name of the tree element.
        /// </summary>
        /// <value>The name of the tree element.</value>
        string Name { get; }
        /// <summary>
        /// Gets the identity (unqiue id) for this tree node.
        /// </summary>
        /// <value>The identity.</value>
        int Identity { get; }
        /// <summary>
        /// Gets the child nodes.
        /// </summary>
        /// <value>The child nodes.</value>
        IEnumerable<IProjectTreeNode> ChildNodes { get; }
        /// <summary>
        /// Gets the sort level.
        /// </summary>
        /// <value>The sort level.</value>
        int SortLevel { get; }

        /// <summary>
        /// Gets the changes for this node in comparison to the specified node.
        /// </summary>
        /// <param name="since">The node to compare this node with.</param>
        /// <param name="parentNode">The parent node.</param>
        /// <returns>The changes that will lead to equality between these nodes.</returns>
        IEnumerable<ProjectTreeNodeChange> GetChanges(IProjectTreeNode since, IProjectTreeNode parentNode);
    }
}
