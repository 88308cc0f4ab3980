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
        /// <summary>Whether the nodes show the state image list's pictures (set in the designer).</summary>
        [DefaultValue(false)]
        public bool UseStateImageList { get; set; }

        /// <summary>
        /// The node and the nodes below it, parents before their children, down to depth levels
        /// below the node (a negative depth means all levels).
        /// </summary>
        public static IEnumerable<TreeNode> enumNodes(TreeNode node, int depth)
        {
            yield return node;
            if (depth == 0)
            {
                yield break;
            }

            foreach (TreeNode child in node.Nodes)
            {
                foreach (TreeNode n in enumNodes(child, depth - 1))
                {
                    yield return n;
                }
            }
        }
    }
}
