/*
 * Describes changes in a project tree as three kinds of change record (added, removed, values
 * changed) dispatched through a visitor, plus an equality comparer for nodes. Each record's Accept
 * calls the Visit overload for its own class, so a visitor returns one result per change kind
 * without type checks. The comparer treats two nodes as equal when they share runtime type and
 * Identity.
 */
using System.Collections.Generic;

namespace RaceCon.Model
{
    internal sealed class ProjectTreeNodeIdentityComparer : IEqualityComparer<IProjectTreeNode>
    {
        /// <summary>
        /// Shared instance for dictionaries or sets that should match nodes by identity.
        /// </summary>
        internal static ProjectTreeNodeIdentityComparer Comparer = new ProjectTreeNodeIdentityComparer();
        /// <summary>
        /// Reference-equal nodes, including two nulls, match first; otherwise both must be non-null
        /// with equal Identity and exactly the same runtime type, so a subclass instance with the
        /// same Identity does not match.
        /// </summary>
        public bool Equals(IProjectTreeNode x, IProjectTreeNode y)
        {
            return ReferenceEquals(x, y) 
                || x != null && y != null && x.Identity == y.Identity 
                && x.GetType() == y.GetType();
        }

        /// <summary>
        /// Uses Identity alone, which stays consistent with Equals because equal nodes share
        /// Identity; a null obj throws.
        /// </summary>
        public int GetHashCode(IProjectTreeNode obj)
        {
            return obj.Identity;
        }
    }

    public abstract class ProjectTreeNodeChange
    {
        public abstract T Accept<T>(IProjectTreeNodeChangeVisitor<T> visitor);

        public class Added : ProjectTreeNodeChange
        {
            public readonly IProjectTreeNode Node;
            public readonly IProjectTreeNode Parent;

            /// <summary>
            /// A null node or parent throws ArgumentNullException; Removed and ValuesChanged make
            /// no such check.
            /// </summary>
            public Added(IProjectTreeNode node, IProjectTreeNode parent)
            {
                Node = node ?? throw new System.ArgumentNullException(nameof(node));
                Parent = parent ?? throw new System.ArgumentNullException(nameof(parent));
            }

            /// <summary>
            /// The compile-time type of this selects the Added overload of Visit, which is how the
            /// visitor tells the kinds apart.
            /// </summary>
            public override T Accept<T>(IProjectTreeNodeChangeVisitor<T> visitor)
            {
                return visitor.Visit(this);
            }
        }

        public class Removed : ProjectTreeNodeChange
        {
            public readonly IProjectTreeNode Node;

            public Removed(IProjectTreeNode node)
            {
                Node = node;
            }

            public override T Accept<T>(IProjectTreeNodeChangeVisitor<T> visitor)
            {
                return visitor.Visit(this);
            }
        }

        /// <summary>
        /// Node is still part of the project and its identity hasn't changed, but
        /// this node's data fields' values have changed.
        /// </summary>
        public class ValuesChanged : ProjectTreeNodeChange
        {
            public readonly IProjectTreeNode Node;

            public ValuesChanged(IProjectTreeNode node)
            {
                Node = node;
            }

            public override T Accept<T>(IProjectTreeNodeChangeVisitor<T> visitor)
            {
                return visitor.Visit(this);
            }
        }
    }
}
