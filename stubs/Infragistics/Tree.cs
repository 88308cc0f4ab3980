// Stand-in for Infragistics.Win.UltraWinTree: UltraTree on the Windows Forms TreeView, its nodes on
// TreeNode, with keyed lookup, the selection event and mouse-enter element events.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTree
{
    public class NodeOverride
    {
        public Appearance NodeAppearance { get; set; } = new Appearance();
        public Appearance SelectedNodeAppearance { get; set; } = new Appearance();
    }

    public class UltraTreeNode : TreeNode, IDisposable
    {
        private bool enabled = true;

        public UltraTreeNode() { }

        public UltraTreeNode(string key) : this(key, key) { }

        public UltraTreeNode(string key, string text) : base(text)
        {
            Key = key;
            Name = key ?? string.Empty;
        }

        public string Key { get; set; }

        public void Dispose() => Remove();

        public NodeOverride Override { get; } = new NodeOverride();
        public new UltraTreeNodesCollection Nodes => new UltraTreeNodesCollection(base.Nodes);
        public new UltraTreeNode Parent => base.Parent as UltraTreeNode;
        public UltraTree Control => TreeView as UltraTree;
        /// <summary>
        /// Visible is only stored here: a node set to false still shows in this stub, unlike
        /// UltraTree, which hides it.
        /// </summary>
        public bool Visible { get; set; } = true;

        public bool Enabled
        {
            get => enabled;
            set
            {
                enabled = value;
                ForeColor = value ? Color.Empty : SystemColors.GrayText;
            }
        }

        public bool Selected
        {
            get => TreeView != null && TreeView.SelectedNode == this;
            // Setting false does nothing in this stub, while UltraTree deselects the node.
            set
            {
                if (TreeView != null && value)
                    TreeView.SelectedNode = this;
            }
        }

        public bool Expanded
        {
            get => IsExpanded;
            set
            {
                if (value) Expand(); else Collapse();
            }
        }

    }

    /// <summary>A typed view on a TreeNodeCollection.</summary>
    public class UltraTreeNodesCollection : IEnumerable<UltraTreeNode>
    {
        private readonly TreeNodeCollection nodes;

        internal UltraTreeNodesCollection(TreeNodeCollection nodes) { this.nodes = nodes; }

        public int Count => nodes.Count;
        public UltraTreeNode this[int index] => nodes[index] as UltraTreeNode;
        public UltraTreeNode this[string key]
        {
            get
            {
                foreach (UltraTreeNode n in this)
                    if (n.Key == key)
                        return n;
                return null;
            }
        }

        public UltraTreeNode Add(string key, string text)
        {
            var node = new UltraTreeNode(key, text);
            nodes.Add(node);
            return node;
        }

        public UltraTreeNode Add(string key) => Add(key, key);

        public void Add(UltraTreeNode node) => nodes.Add(node);

        public void AddRange(UltraTreeNode[] range) => nodes.AddRange(range);

        public void Remove(UltraTreeNode node) => nodes.Remove(node);

        public void Clear() => nodes.Clear();

        public bool Exists(string key) => this[key] != null;

        public IEnumerator<UltraTreeNode> GetEnumerator()
        {
            foreach (TreeNode n in nodes)
                if (n is UltraTreeNode u)
                    yield return u;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class SelectedNodesCollection : List<UltraTreeNode>
    {
        public SelectedNodesCollection() { }
        public SelectedNodesCollection(IEnumerable<UltraTreeNode> nodes) : base(nodes) { }
    }

    public class SelectEventArgs : EventArgs
    {
        public SelectEventArgs(SelectedNodesCollection newSelections) { NewSelections = newSelections; }
        public SelectedNodesCollection NewSelections { get; }
    }

    public delegate void AfterNodeSelectEventHandler(object sender, SelectEventArgs e);

    /// <summary>The element the pointer is over when it is over a node.</summary>
    public class TreeNodeUIElement : UIElement
    {
        internal TreeNodeUIElement(UltraTree tree, UltraTreeNode node) : base(tree, node.Bounds, node) { }

        public UltraTreeNode Node => (UltraTreeNode)Context;
    }

    public class UltraTree : TreeView, ISupportInitialize
    {
        private UltraTreeNode hovered;

        public new UltraTreeNodesCollection Nodes => new UltraTreeNodesCollection(base.Nodes);
        public NodeOverride Override { get; } = new NodeOverride();

        public UltraTreeNode ActiveNode
        {
            get => SelectedNode as UltraTreeNode;
            set => SelectedNode = value;
        }

        /// <summary>
        /// This holds at most the one selected node, unlike UltraTree, which can select several.
        /// </summary>
        public SelectedNodesCollection SelectedNodes => SelectedNode is UltraTreeNode n ? new SelectedNodesCollection(new[] { n }) : new SelectedNodesCollection();

        public new event AfterNodeSelectEventHandler AfterSelect;
        public event UIElementEventHandler MouseEnterElement;
        public event UIElementEventHandler MouseLeaveElement;

        public UltraTreeNode GetNodeFromPoint(int x, int y) => GetNodeAt(x, y) as UltraTreeNode;

        public UltraTreeNode GetNodeFromPoint(Point point) => GetNodeFromPoint(point.X, point.Y);

        public UltraTreeNode GetNodeByKey(string key) => Find(base.Nodes, key);

        private static UltraTreeNode Find(TreeNodeCollection nodes, string key)
        {
            foreach (TreeNode n in nodes)
            {
                if (n is UltraTreeNode u && u.Key == key)
                    return u;
                UltraTreeNode found = Find(n.Nodes, key);
                if (found != null)
                    return found;
            }
            return null;
        }

        protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
        {
            if (e.Node is UltraTreeNode n && !n.Enabled)
                e.Cancel = true;
            base.OnBeforeSelect(e);
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            AfterSelect?.Invoke(this, new SelectEventArgs(SelectedNodes));
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            UltraTreeNode node = GetNodeFromPoint(e.X, e.Y);
            if (node == hovered)
                return;
            if (hovered != null)
                MouseLeaveElement?.Invoke(this, new UIElementEventArgs(new TreeNodeUIElement(this, hovered)));
            hovered = node;
            if (node != null)
                MouseEnterElement?.Invoke(this, new UIElementEventArgs(new TreeNodeUIElement(this, node)));
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
