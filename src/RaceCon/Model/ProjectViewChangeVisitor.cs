using System;
using System.Collections.Generic;
using RaceCon.Common;

namespace RaceCon.Model
{
    /// <summary>
    /// Builds a list of change instructions for the project sidebar. The change instructions contain all the needed 
    /// information to apply them, so the visitor result can be applied in the GUI thread.
    /// </summary>
    internal sealed class ProjectViewChangeVisitor : IProjectTreeNodeChangeVisitor<ProjectViewChangeVisitor>
    {
        /// <summary>
        /// Depth-first enumeration of a node and all its descendants, used to mark whole subtrees
        /// as handled.
        /// </summary>
        private static readonly Func<IProjectTreeNode, IEnumerable<IProjectTreeNode>> Enumerate =
            TreeEnumerator.MakeDepthFirst<IProjectTreeNode>(x => x.ChildNodes);

        /// <summary>
        /// Nodes whose subtree is already covered by an add or a remove; later changes to them are
        /// ignored.
        /// </summary>
        private readonly HashSet<IProjectTreeNode> processed =
            new HashSet<IProjectTreeNode>(ProjectTreeNodeIdentityComparer.Comparer);

        public readonly List<ProjectTreeNodeChange.Added> ToAdd = new List<ProjectTreeNodeChange.Added>();
        public readonly List<IProjectTreeNode> ToRemove = new List<IProjectTreeNode>();
        /// <summary>
        /// Node identity is compared with ProjectTreeNodeIdentityComparer, so TryGetValue can
        /// return the stored instance for an equal node.
        /// </summary>
        public readonly HashSet<IProjectTreeNode> ToUpdate =
            new HashSet<IProjectTreeNode>(ProjectTreeNodeIdentityComparer.Comparer);

        public ProjectViewChangeVisitor Visit(ProjectTreeNodeChange.Added added)
        {
            if (!processed.Contains(added.Node))
            {
                IProjectTreeNode toUpdate;
                // A node first marked for update and then added is sent as one add of the stored
                // instance.
                if (ToUpdate.TryGetValue(added.Node, out toUpdate))
                {
                    ToAdd.Add(new ProjectTreeNodeChange.Added(toUpdate, added.Parent));
                    // It is taken out of the updates because the add already carries its current
                    // values.
                    ToUpdate.Remove(toUpdate);
                    // All the nodes, which were updated or marked for an update, can be dropped from the list.
                    foreach (IProjectTreeNode node in Enumerate(toUpdate))
                    {
                        processed.Add(node);
                    }
                }
                else
                {
                    // Adding a node covers its whole subtree, so later changes inside it produce
                    // nothing further.
                    ToAdd.Add(added);
                    // The tree nodes from the first added node were already added, so they shouldn't be changed or added well.
                    foreach (IProjectTreeNode node in Enumerate(added.Node))
                    {
                        processed.Add(node);
                    }
                }
            }
            return this;
        }

        public ProjectViewChangeVisitor Visit(ProjectTreeNodeChange.Removed removed)
        {
            if (!processed.Contains(removed.Node))
            {
                // Only the subtree root is recorded; removing it takes its descendants with it.
                ToRemove.Add(removed.Node);
                // All the nodes to be removed shouldn't be altered in ToUpdate or ToAdd.
                foreach (IProjectTreeNode node in Enumerate(removed.Node))
                {
                    ToUpdate.Remove(node);
                    processed.Add(node);
                }
            }
            return this;
        }

        public ProjectViewChangeVisitor Visit(ProjectTreeNodeChange.ValuesChanged valuesChanged)
        {
            if (!processed.Contains(valuesChanged.Node))
            {
                // Values changes on already handled nodes are dropped; repeated changes collapse
                // into one entry through the set.
                ToUpdate.Add(valuesChanged.Node);
            }
            return this;
        }
    }
}
