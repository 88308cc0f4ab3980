using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Tree view whose check boxes act on whole branches: checking or unchecking a node does the
    /// same to all nodes below it, and a parent stays checked while any of its children is
    /// checked (a partly checked branch counts as checked).
    /// </summary>
    public class TriStateTreeView : TreeView
    {
        private bool mUpdating;

        protected override void OnAfterCheck(TreeViewEventArgs e)
        {
            base.OnAfterCheck(e);
            if (mUpdating || e.Node == null)
                return;

            mUpdating = true;
            try
            {
                setChildren(e.Node, e.Node.Checked);
                for (var parent = e.Node.Parent; parent != null; parent = parent.Parent)
                {
                    var anyChecked = false;
                    foreach (TreeNode child in parent.Nodes)
                        anyChecked |= child.Checked;
                    parent.Checked = anyChecked;
                }
            }
            finally
            {
                mUpdating = false;
            }
        }

        private static void setChildren(TreeNode node, bool state)
        {
            foreach (TreeNode child in node.Nodes)
            {
                child.Checked = state;
                setChildren(child, state);
            }
        }
    }
}
