using System;

namespace RaceCon.Model
{
    /// <summary>
    /// An interface for objects participating in the project tree.
    /// </summary>
    public interface IProjectTreeParticipator
    {
        /// <summary>
        /// Occurs when a change in this element requires a rebuild of the project tree.
        /// </summary>
        event EventHandler TreeChanged;

        /// <summary>
        /// Gets the node representing this element in the tree.
        /// </summary>
        IProjectTreeNode GetNode();
    }
}
