using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace GardeVik
{
    /// <summary>
    /// The program's tree view.
    /// </summary>
    [ToolboxItem(true)]
    public class MSRTreeView : TreeView
    {
        /// <summary>The node and the nodes under it, depth first, down to the given depth (-1: all levels).</summary>
        public static IEnumerable<TreeNode> enumNodes(TreeNode node, int depth)
        {
            yield return node;
            if (depth == 0)
            {
                yield break;
            }
            foreach (TreeNode child in node.Nodes)
            {
                foreach (TreeNode descendant in enumNodes(child, depth - 1))
                {
                    yield return descendant;
                }
            }
        }
    }
}
