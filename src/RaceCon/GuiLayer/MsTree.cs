using System.Collections.Generic;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Tree list of the import pages that can list its nodes in display order (top to bottom).
    /// </summary>
    public class MsTree : TreeList
    {
        /// <summary>
        /// All nodes of the tree, each followed by its descendants.
        /// </summary>
        public IEnumerable<TreeListNode> EnumNodes()
        {
            foreach (TreeListNode node in Nodes)
            {
                foreach (var n in EnumNodes(node))
                    yield return n;
            }
        }

        /// <summary>
        /// The node itself followed by its descendants.
        /// </summary>
        public IEnumerable<TreeListNode> EnumNodes(TreeListNode node)
        {
            yield return node;
            foreach (TreeListNode child in node.Nodes)
            {
                foreach (var n in EnumNodes(child))
                    yield return n;
            }
        }
    }
}
