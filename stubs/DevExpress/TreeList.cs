// Stand-in for the outside DevExpress WinForms suite (not the suite's code): only what RaceCon calls.
// The tree list holds nodes with a value per column and shows them in a Windows Forms TreeView, one
// cell per visible column; the custom draw events let the caller paint a cell or a state image. A
// click on a cell whose column edits with a check box toggles the cell as the edit ends (after CheckedChanged).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public enum ShowFilterPanelMode { Default, ShowAlways, Never }
    public enum TreeListAnimationType { Default, NeverAnimate, AnimateFocusedNode, AnimateAllContent }
    public enum LineStyle { None, Percent50, Solid, Dark, Large, Light, Wide }
    public enum DrawFocusRectStyle { None, CellFocus, RowFocus, RowFullFocus }
    public enum DropNodesMode { Default, Standard, Advanced }

    public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);
    public delegate void BeforeFocusNodeEventHandler(object sender, BeforeFocusNodeEventArgs e);
    public delegate void CustomDrawNodeImagesEventHandler(object sender, CustomDrawNodeImagesEventArgs e);
    public delegate void CustomDrawNodeCellEventHandler(object sender, CustomDrawNodeCellEventArgs e);
    public delegate void NodeEventHandler(object sender, NodeEventArgs e);

    public class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(TreeListNode node) { Node = node; }
        public TreeListNode Node { get; }
    }

    public class FocusedNodeChangedEventArgs : NodeEventArgs
    {
        /// <summary>
        /// This stub drops the old node, so these args have no OldNode, unlike DevExpress, whose
        /// FocusedNodeChangedEventArgs carries it.
        /// </summary>
        public FocusedNodeChangedEventArgs(TreeListNode oldNode, TreeListNode node) : base(node) { }
    }

    public class BeforeFocusNodeEventArgs : NodeEventArgs
    {
        /// <summary>
        /// This stub drops the old node here too, so there is no OldNode, unlike the DevExpress
        /// BeforeFocusNodeEventArgs.
        /// </summary>
        public BeforeFocusNodeEventArgs(TreeListNode oldNode, TreeListNode node) : base(node) { }
        public bool CanFocus { get; set; } = true;
    }

    /// <summary>Brushes and pens for custom drawing.</summary>
    public class GraphicsCache
    {
        private readonly Dictionary<Color, SolidBrush> brushes = new Dictionary<Color, SolidBrush>();
        internal GraphicsCache(Graphics graphics) { Graphics = graphics; }
        public Graphics Graphics { get; }
        public Brush GetSolidBrush(Color color) => brushes.TryGetValue(color, out var b) ? b : (brushes[color] = new SolidBrush(color));
        internal void Dispose() { foreach (var b in brushes.Values) b.Dispose(); }
    }

    public class CustomDrawNodeCellEventArgs : EventArgs
    {
        internal CustomDrawNodeCellEventArgs(GraphicsCache cache, Rectangle bounds, TreeListNode node, TreeListColumn column, string text)
        { Cache = cache; Bounds = bounds; Node = node; Column = column; }
        public GraphicsCache Cache { get; }
        public Graphics Graphics => Cache.Graphics;
        public Rectangle Bounds { get; }
        public TreeListNode Node { get; }
        public TreeListColumn Column { get; }
        public object CellValue => Node.GetValue(Column);
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public bool Handled { get; set; }
        /// <summary>Draws the cell as it would be drawn without the handler.</summary>
        public void DefaultDraw() { DefaultDrawAction?.Invoke(); Handled = true; }
        internal Action DefaultDrawAction;
    }

    public class CustomDrawNodeImagesEventArgs : EventArgs
    {
        internal CustomDrawNodeImagesEventArgs(GraphicsCache cache, TreeListNode node, Rectangle stateRect) { Cache = cache; Node = node; StateRect = stateRect; }
        public GraphicsCache Cache { get; }
        public TreeListNode Node { get; }
        public Rectangle StateRect { get; }
        public int StateImageIndex { get; set; } = -1;
        public bool Handled { get; set; }
    }

    /// <summary>What lies at a point of the tree list.</summary>
    public class TreeListHitInfo
    {
        public TreeListNode Node { get; internal set; }
        public TreeListColumn Column { get; internal set; }
    }

    /// <summary>A drag over the tree list: the node under the mouse.</summary>
    public class DXDragEventArgs : EventArgs
    {
        internal DXDragEventArgs(DragEventArgs args, TreeListNode targetNode) { Args = args; TargetNode = targetNode; }
        public DragEventArgs Args { get; }
        public TreeListNode TargetNode { get; }
    }

    public class TreeListOptionsView
    {
        /// <summary>
        /// This stub only stores AutoWidth and columns keep their own widths, while DevExpress
        /// stretches the columns to fill the control when it is set.
        /// </summary>
        public bool AutoWidth { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
        public ShowFilterPanelMode ShowFilterPanelMode { get; set; }
        public DefaultBoolean ShowBandsMode { get; set; }
        public TreeListAnimationType AnimationType { get; set; }
        public bool ShowVertLines { get; set; } = true;
        public bool ShowHorzLines { get; set; } = true;
        public bool ShowRoot { get; set; } = true;
        public bool ShowColumns { get; set; } = true;
        public bool ShowButtons { get; set; } = true;
        public DrawFocusRectStyle FocusRectStyle { get; set; }
    }

    public class TreeListOptionsLayout { public bool AddNewColumns { get; set; } = true; }
    public class TreeListOptionsFilter
    {
        public bool AllowMRUFilterList { get; set; } = true;
        public bool AllowFilterEditor { get; set; } = true;
        public bool AllowColumnMRUFilterList { get; set; } = true;
    }
    public class TreeListOptionsCustomization
    {
        public bool ShowBandsInCustomizationForm { get; set; } = true;
        public bool AllowQuickHideColumns { get; set; } = true;
        public bool AllowColumnMoving { get; set; } = true;
        public bool AllowBandResizing { get; set; } = true;
        public bool AllowBandMoving { get; set; } = true;
        public bool AllowColumnResizing { get; set; } = true;
    }
    public class TreeListOptionsMenu { public bool EnableColumnMenu { get; set; } = true; }
    public class TreeListOptionsSelection
    {
        public bool MultiSelect { get; set; }
        public bool EnableAppearanceFocusedCell { get; set; } = true;
    }
    public class TreeListOptionsDragAndDrop { public DropNodesMode DropNodesMode { get; set; } }
    public class TreeListOptionsBehavior
    {
        public bool Editable { get; set; } = true;
    }

    public class TreeListAppearanceCollection
    {
        public AppearanceObject Row { get; } = new AppearanceObject();
    }

    /// <summary>The selected nodes.</summary>
    public class TreeListMultiSelection : IEnumerable<TreeListNode>, IEnumerable
    {
        private readonly List<TreeListNode> list = new List<TreeListNode>();
        private readonly TreeList owner;
        internal TreeListMultiSelection(TreeList owner) { this.owner = owner; }
        public int Count => list.Count;
        public TreeListNode this[int index] => list[index];
        public void Clear() { foreach (var n in list) n.selected = false; list.Clear(); owner.Invalidate(true); }
        public void Add(TreeListNode node) { if (node == null || list.Contains(node)) return; list.Add(node); node.selected = true; owner.Invalidate(true); }
        public void Select(TreeListNode node) { Clear(); Add(node); }
        public void Remove(TreeListNode node) { if (list.Remove(node)) node.selected = false; owner.Invalidate(true); }
        public bool Contains(TreeListNode node) => list.Contains(node);
        public IEnumerator<TreeListNode> GetEnumerator() => list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => list.GetEnumerator();
    }

    /// <summary>A tree of nodes with a value per column.</summary>
    public class TreeList : UserControl, ISupportInitialize, DevExpress.LookAndFeel.ISupportLookAndFeel
    {
        private readonly TreeView view = new TreeView
        {
            Dock = DockStyle.Fill, DrawMode = TreeViewDrawMode.OwnerDrawText, HideSelection = false, FullRowSelect = true, ShowLines = true
        };
        private readonly Label header = new Label { Dock = DockStyle.Top, Height = 20 };
        private TreeListNode focusedNode;
        private int updateCount;
        private ToolTipController toolTipController;

        public TreeList()
        {
            Columns = new TreeListColumnCollection(this);
            Nodes = new TreeListNodes(this, null);
            Selection = new TreeListMultiSelection(this);
            view.DrawNode += DrawNode;
            view.BeforeSelect += (s, e) =>
            {
                var node = e.Node?.Tag as TreeListNode;
                var args = new BeforeFocusNodeEventArgs(focusedNode, node);
                BeforeFocusNode?.Invoke(this, args);
                e.Cancel = !args.CanFocus;
            };
            view.AfterSelect += (s, e) => SetFocusedNode(e.Node?.Tag as TreeListNode, false);
            view.AfterExpand += (s, e) => { if (e.Node.Tag is TreeListNode n) n.expanded = true; };
            view.AfterCollapse += (s, e) => { if (e.Node.Tag is TreeListNode n) n.expanded = false; };
            view.NodeMouseClick += (s, e) => OnCellClick(e.Node?.Tag as TreeListNode, e.Location);
            view.MouseDown += (s, e) => OnMouseDown(e);
            view.MouseUp += (s, e) => OnMouseUp(e);
            view.MouseMove += (s, e) => OnMouseMove(e);
            view.MouseDoubleClick += (s, e) => OnMouseDoubleClick(e);
            view.KeyDown += (s, e) => OnKeyDown(e);
            view.ItemDrag += (s, e) => OnItemDrag(e);
            view.DragOver += (s, e) => OnDragOver(e);
            view.DragDrop += (s, e) => OnDragDrop(e);
            view.GiveFeedback += (s, e) => OnGiveFeedback(e);
            header.Paint += PaintHeader;
            Controls.Add(view);
            Controls.Add(header);
        }

        public TreeListColumnCollection Columns { get; }
        public TreeListNodes Nodes { get; }
        public TreeListMultiSelection Selection { get; }
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public TreeListOptionsView OptionsView { get; } = new TreeListOptionsView();
        public TreeListOptionsLayout OptionsLayout { get; } = new TreeListOptionsLayout();
        public TreeListOptionsFilter OptionsFilter { get; } = new TreeListOptionsFilter();
        public TreeListOptionsCustomization OptionsCustomization { get; } = new TreeListOptionsCustomization();
        public TreeListOptionsMenu OptionsMenu { get; } = new TreeListOptionsMenu();
        public TreeListOptionsSelection OptionsSelection { get; } = new TreeListOptionsSelection();
        public TreeListOptionsDragAndDrop OptionsDragAndDrop { get; } = new TreeListOptionsDragAndDrop();
        public TreeListAppearanceCollection Appearance { get; } = new TreeListAppearanceCollection();
        public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new DevExpress.LookAndFeel.UserLookAndFeel();
        public LineStyle TreeLineStyle { get; set; }
        public bool ActiveFilterEnabled { get; set; }
        public TreeListColumn FocusedColumn { get; set; }

        public object StateImageList
        {
            get => view.ImageList;
            set { view.ImageList = value as ImageList ?? (value as ImageCollection)?.ImageList; }
        }

        public int RowHeight { get => view.ItemHeight; set { if (value > 0) view.ItemHeight = value; } }
        public int RowCount => AllNodes.Count(n => n.IsVisibleInTree);

        public ToolTipController ToolTipController
        {
            get => toolTipController;
            set { toolTipController = value; value?.Watch(view); }
        }

        public override ContextMenuStrip ContextMenuStrip { get => view.ContextMenuStrip; set => view.ContextMenuStrip = value; }
        public override bool AllowDrop { get => view.AllowDrop; set => view.AllowDrop = value; }

        public event FocusedNodeChangedEventHandler FocusedNodeChanged;
        public event BeforeFocusNodeEventHandler BeforeFocusNode;
        public event CustomDrawNodeCellEventHandler CustomDrawNodeCell;
        public event CustomDrawNodeImagesEventHandler CustomDrawNodeImages;
        public event ItemDragEventHandler ItemDrag;

        protected virtual void OnItemDrag(ItemDragEventArgs e) => ItemDrag?.Invoke(this, e);

        public TreeListNode FocusedNode
        {
            get => focusedNode;
            set => SetFocusedNode(value, true);
        }

        private void SetFocusedNode(TreeListNode node, bool select)
        {
            if (select && node?.view != null) { view.SelectedNode = node.view; return; }
            if (ReferenceEquals(node, focusedNode)) return;
            var old = focusedNode;
            focusedNode = node;
            if (!OptionsSelection.MultiSelect || (ModifierKeys & (Keys.Control | Keys.Shift)) == 0) Selection.Select(node);
            else Selection.Add(node);
            FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(old, node));
        }

        /// <summary>Every node, depth first.</summary>
        internal IEnumerable<TreeListNode> AllNodes => Nodes.SelectMany(n => new[] { n }.Concat(n.Descendants));

        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode) => AppendNode(nodeData, parentNode, null);

        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode, object tag)
        {
            var node = new TreeListNode(this) { Tag = tag };
            if (nodeData is object[] values)
                for (int i = 0; i < values.Length && i < Columns.Count; i++) node.SetValue(Columns[i], values[i]);
            (parentNode?.Nodes ?? Nodes).AddNode(node);
            return node;
        }

        public TreeListNode AppendNode(object nodeData, int parentNodeId) => AppendNode(nodeData, FindNodeByID(parentNodeId));

        public TreeListNode FindNodeByID(int id) => AllNodes.FirstOrDefault(n => n.Id == id);
        public TreeListNode FindNode(Predicate<TreeListNode> match) => AllNodes.FirstOrDefault(n => match(n));

        public void DeleteNode(TreeListNode node) => node?.ParentNodes?.Remove(node);
        public void ClearNodes() => Nodes.Clear();

        public void ExpandAll() { foreach (var n in AllNodes) n.Expanded = true; }
        public void CollapseAll() { foreach (var n in AllNodes) n.Expanded = false; }
        public void MakeNodeVisible(TreeListNode node) => node?.view?.EnsureVisible();
        public void SelectNode(TreeListNode node) => Selection.Add(node);
        public void BestFitColumns() { foreach (var c in Columns) c.BestFit(); header.Invalidate(); view.Invalidate(); }
        public void BestFitColumns(bool applyAutoWidth) => BestFitColumns();
        private Action pendingEdit;
        /// <summary>Puts the value of the cell's open editor into the cell.</summary>
        public void EndCurrentEdit() { var edit = pendingEdit; pendingEdit = null; edit?.Invoke(); }
        public void BeginUpdate() { updateCount++; view.BeginUpdate(); }
        public void EndUpdate() { if (updateCount > 0) { updateCount--; view.EndUpdate(); view.Invalidate(); } }
        public void BeginUnboundLoad() => BeginUpdate();
        public void EndUnboundLoad() => EndUpdate();
        public void BeginSort() => BeginUpdate();
        public void EndSort() => EndUpdate();
        /// <summary>
        /// Both are empty in this stub, while DevExpress holds back layout updates between
        /// BeginInit and EndInit.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>Tells what lies at a point of the control.</summary>
        public TreeListHitInfo CalcHitInfo(Point point)
        {
            var p = view.PointToClient(PointToScreen(point));
            var tn = view.GetNodeAt(p);
            var hit = new TreeListHitInfo { Node = tn?.Tag as TreeListNode };
            if (hit.Node == null) return hit;
            hit.Column = ColumnAt(tn, p.X);
            return hit;
        }

        /// <summary>The node under the mouse of a drag event.</summary>
        public DXDragEventArgs GetDXDragEventArgs(DragEventArgs e)
            => new DXDragEventArgs(e, view.GetNodeAt(view.PointToClient(new Point(e.X, e.Y)))?.Tag as TreeListNode);

        /// <summary>The column whose cell lies at x in the node's row.</summary>
        private TreeListColumn ColumnAt(TreeNode tn, int x)
        {
            foreach (var (col, bounds) in CellBounds(tn.Bounds))
                if (x >= bounds.Left && x < bounds.Right) return col;
            return null;
        }

        private IEnumerable<(TreeListColumn, Rectangle)> CellBounds(Rectangle row)
        {
            var left = row.Left;
            var visible = Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex < 0 ? int.MaxValue : c.VisibleIndex).ToList();
            for (int i = 0; i < visible.Count; i++)
            {
                var width = i == 0 ? Math.Max(visible[0].Width - row.Left, 20) : visible[i].Width;
                yield return (visible[i], new Rectangle(left, row.Top, width, row.Height));
                left += width;
            }
        }

        private void OnCellClick(TreeListNode node, Point p)
        {
            if (node == null || node.view == null) return;
            var column = ColumnAt(node.view, p.X);
            if (column == null) return;
            FocusedColumn = column;
            if (!(column.ColumnEdit is RepositoryItemCheckEdit check)) return;
            // the row is focused first, as its BeforeFocusNode may allow the edit
            SetFocusedNode(node, true);
            // This stub checks only AllowEdit, while DevExpress also keeps the value from changing
            // when OptionsColumn.ReadOnly is set.
            if (!column.OptionsColumn.AllowEdit) return;
            // the check box's value reaches the cell when the edit ends, after its CheckedChanged
            var value = node.GetValue(column);
            pendingEdit = () => node.SetValue(column, !(value is bool b && b));
            check.RaiseCheckedChanged(this);
            EndCurrentEdit();
        }

        private void DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            if (!(e.Node.Tag is TreeListNode node) || e.Bounds.IsEmpty) return;
            var cache = new GraphicsCache(e.Graphics);
            try
            {
                var selected = node.selected || (e.State & TreeNodeStates.Selected) != 0;
                var back = selected ? SystemColors.Highlight : (Appearance.Row.BackColor.IsEmpty ? view.BackColor : Appearance.Row.BackColor);
                var fore = selected ? SystemColors.HighlightText : (Appearance.Row.ForeColor.IsEmpty ? view.ForeColor : Appearance.Row.ForeColor);
                var rowBounds = new Rectangle(e.Bounds.Left, e.Bounds.Top, Math.Max(view.ClientSize.Width - e.Bounds.Left, e.Bounds.Width), e.Bounds.Height);
                e.Graphics.FillRectangle(cache.GetSolidBrush(back), rowBounds);
                if (CustomDrawNodeImages != null)
                {
                    var stateRect = new Rectangle(e.Bounds.Left - view.ItemHeight, e.Bounds.Top, view.ItemHeight, e.Bounds.Height);
                    CustomDrawNodeImages(this, new CustomDrawNodeImagesEventArgs(cache, node, stateRect));
                }
                foreach (var (col, bounds) in CellBounds(rowBounds))
                {
                    var text = node.GetDisplayText(col);
                    void Default()
                    {
                        if (col.ColumnEdit is RepositoryItemCheckEdit)
                            CheckBoxRenderer.DrawCheckBox(e.Graphics, new Point(bounds.Left + (bounds.Width - 13) / 2, bounds.Top + (bounds.Height - 13) / 2),
                                node.GetValue(col) is bool b && b ? System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal : System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal);
                        else
                            TextRenderer.DrawText(e.Graphics, text, view.Font, bounds, fore, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.Left);
                    }
                    var args = new CustomDrawNodeCellEventArgs(cache, bounds, node, col, text) { DefaultDrawAction = Default };
                    CustomDrawNodeCell?.Invoke(this, args);
                    if (!args.Handled) Default();
                }
            }
            finally { cache.Dispose(); }
        }

        private void PaintHeader(object sender, PaintEventArgs e)
        {
            header.Visible = OptionsView.ShowColumns;
            foreach (var (col, bounds) in CellBounds(new Rectangle(0, 0, header.Width, header.Height)))
            {
                ControlPaint.DrawBorder3D(e.Graphics, bounds, Border3DStyle.Etched);
                TextRenderer.DrawText(e.Graphics, col.Caption, header.Font, bounds, header.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            }
        }

        /// <summary>Shows a node that was added, removed or changed.</summary>
        internal void OnNodeAdded(TreeListNode node, TreeListNode parent, int index)
        {
            var nodes = parent == null ? view.Nodes : parent.view?.Nodes;
            if (nodes == null) return;
            node.view = new TreeNode { Tag = node, Text = node.GetDisplayText(Columns.FirstOrDefault()) ?? string.Empty, StateImageIndex = node.StateImageIndex };
            nodes.Insert(Math.Min(index, nodes.Count), node.view);
            foreach (var child in node.Nodes.ToList()) OnNodeAdded(child, node, node.Nodes.IndexOf(child));
            if (node.expanded) node.view.Expand();
        }

        internal void OnNodeRemoved(TreeListNode node)
        {
            if (ReferenceEquals(node, focusedNode) || (focusedNode != null && focusedNode.Ancestors.Contains(node))) SetFocusedNode(null, false);
            if (Selection.Contains(node)) Selection.Remove(node);
            node.view?.Remove();
            node.view = null;
        }

        internal void OnNodeChanged(TreeListNode node)
        {
            if (node.view == null) return;
            node.view.Text = node.GetDisplayText(Columns.FirstOrDefault()) ?? string.Empty;
            if (node.view.TreeView != null) view.Invalidate(node.view.Bounds.IsEmpty ? view.ClientRectangle : new Rectangle(0, node.view.Bounds.Top, view.ClientSize.Width, node.view.Bounds.Height));
        }

        internal void OnColumnsChanged() { header.Invalidate(); view.Invalidate(); }

        internal int nextId;
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    /// <summary>The child nodes of a node, or the root nodes of a tree list.</summary>
    public class TreeListNodes : IEnumerable<TreeListNode>, IEnumerable
    {
        private readonly List<TreeListNode> list = new List<TreeListNode>();
        private readonly TreeList treeList;
        internal TreeListNodes(TreeList treeList, TreeListNode owner) { this.treeList = treeList; ParentNode = owner; }

        public TreeListNode ParentNode { get; }
        public TreeList TreeList => treeList;
        public int Count => list.Count;
        public TreeListNode this[int index] => list[index];
        public int IndexOf(TreeListNode node) => list.IndexOf(node);
        public bool Contains(TreeListNode node) => list.Contains(node);

        internal void AddNode(TreeListNode node) => InsertNode(list.Count, node);

        internal void InsertNode(int index, TreeListNode node)
        {
            node.ParentNodes?.Remove(node);
            list.Insert(Math.Min(index, list.Count), node);
            node.ParentNodes = this;
            if (ParentNode == null || ParentNode.view != null) treeList.OnNodeAdded(node, ParentNode, list.IndexOf(node));
        }

        public TreeListNode Add(object nodeData) => treeList.AppendNode(nodeData, ParentNode);

        public void Remove(TreeListNode node)
        {
            if (!list.Remove(node)) return;
            treeList.OnNodeRemoved(node);
            node.ParentNodes = null;
        }

        public void Clear() { foreach (var n in list.ToList()) Remove(n); }

        public IEnumerator<TreeListNode> GetEnumerator() => list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => list.GetEnumerator();
    }

    /// <summary>A node: a value per column, a tag and child nodes.</summary>
    public class TreeListNode
    {
        private readonly Dictionary<TreeListColumn, object> values = new Dictionary<TreeListColumn, object>();
        private int stateImageIndex = -1;
        internal bool expanded, selected;
        internal TreeNode view;

        public TreeListNode(TreeList treeList)
        {
            TreeList = treeList;
            Nodes = new TreeListNodes(treeList, this);
            Id = treeList.nextId++;
        }

        public TreeList TreeList { get; }
        public TreeListNodes Nodes { get; }
        public int Id { get; }
        public object Tag { get; set; }
        public bool HasChildren => Nodes.Count > 0;
        internal TreeListNodes ParentNodes { get; set; }
        public TreeListNode ParentNode => ParentNodes?.ParentNode;
        public int Level => ParentNode == null ? 0 : ParentNode.Level + 1;
        public bool Selected { get => selected; set { if (value) TreeList.Selection.Add(this); else TreeList.Selection.Remove(this); } }
        public bool Focused => ReferenceEquals(TreeList.FocusedNode, this);
        /// <summary>
        /// This stub only stores the flag and a hidden node still shows, while DevExpress leaves it
        /// out of the view.
        /// </summary>
        public bool Visible { get; set; } = true;
        internal bool IsVisibleInTree => view != null && (ParentNode == null || ParentNode.Expanded && ParentNode.IsVisibleInTree);

        public bool Expanded
        {
            get => expanded;
            set { expanded = value; if (view != null) { if (value) view.Expand(); else view.Collapse(true); } }
        }

        public int StateImageIndex
        {
            get => stateImageIndex;
            set { stateImageIndex = value; if (view != null) view.StateImageIndex = value; }
        }


        internal IEnumerable<TreeListNode> Descendants => Nodes.SelectMany(n => new[] { n }.Concat(n.Descendants));
        internal IEnumerable<TreeListNode> Ancestors { get { for (var p = ParentNode; p != null; p = p.ParentNode) yield return p; } }

        public object GetValue(TreeListColumn column) => column != null && values.TryGetValue(column, out var v) ? v : null;
        public object GetValue(int columnIndex) => columnIndex >= 0 && columnIndex < TreeList.Columns.Count ? GetValue(TreeList.Columns[columnIndex]) : null;
        public object GetValue(string fieldName) => GetValue(TreeList.Columns[fieldName]);

        public void SetValue(TreeListColumn column, object value) { if (column == null) return; values[column] = value; TreeList.OnNodeChanged(this); }
        public void SetValue(int columnIndex, object value) { if (columnIndex >= 0 && columnIndex < TreeList.Columns.Count) SetValue(TreeList.Columns[columnIndex], value); }
        public void SetValue(string fieldName, object value) => SetValue(TreeList.Columns[fieldName], value);

        public object this[TreeListColumn column] { get => GetValue(column); set => SetValue(column, value); }
        public object this[int columnIndex] { get => GetValue(columnIndex); set => SetValue(columnIndex, value); }
        public object this[string fieldName] { get => GetValue(fieldName); set => SetValue(fieldName, value); }

        public string GetDisplayText(TreeListColumn column) => Convert.ToString(GetValue(column)) ?? string.Empty;
        public string GetDisplayText(int columnIndex) => Convert.ToString(GetValue(columnIndex)) ?? string.Empty;

        public void ExpandAll() { Expanded = true; foreach (var n in Descendants) n.Expanded = true; }
        public void Remove() => ParentNodes?.Remove(this);
    }
}

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListOptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool AllowFocus { get; set; } = true;
        public bool AllowMove { get; set; } = true;
        public bool AllowSort { get; set; } = true;
        public bool AllowSize { get; set; } = true;
        public bool ReadOnly { get; set; }
        public bool FixedWidth { get; set; }
    }

    public class TreeListOptionsColumnFilter
    {
        public bool AllowFilter { get; set; } = true;
        public bool AllowAutoFilter { get; set; } = true;
    }

    /// <summary>A column of a tree list.</summary>
    public class TreeListColumn
    {
        private string caption;
        private int width = 75, visibleIndex = -1;
        private bool visible;
        internal TreeList owner;

        public TreeListColumn() { }

        public string Caption { get => caption ?? FieldName; set { caption = value; owner?.OnColumnsChanged(); } }
        public string FieldName { get; set; }
        public string Name { get; set; }
        public object Tag { get; set; }
        public int MinWidth { get; set; } = 20;
        public int AbsoluteIndex => owner?.Columns.IndexOf(this) ?? -1;
        public TreeList TreeList => owner;
        public RepositoryItem ColumnEdit { get; set; }
        public TreeListOptionsColumn OptionsColumn { get; } = new TreeListOptionsColumn();
        /// <summary>
        /// This stub only stores the order and never sorts nodes, while DevExpress orders the nodes
        /// by this column.
        /// </summary>
        public SortOrder SortOrder { get; set; }
        public TreeListOptionsColumnFilter OptionsFilter { get; } = new TreeListOptionsColumnFilter();

        public int Width { get => width; set { width = Math.Max(value, MinWidth); owner?.OnColumnsChanged(); } }
        public bool Visible { get => visible; set { visible = value; if (value && visibleIndex < 0) visibleIndex = owner?.Columns.Count(c => c.Visible && c != this) ?? 0; owner?.OnColumnsChanged(); } }
        public int VisibleIndex { get => visible ? visibleIndex : -1; set { visibleIndex = value; visible = value >= 0; owner?.OnColumnsChanged(); } }

        internal void BestFit()
        {
            if (owner == null || OptionsColumn.FixedWidth) return;
            var w = TextRenderer.MeasureText(Caption ?? string.Empty, owner.Font).Width;
            foreach (var n in owner.AllNodes) w = Math.Max(w, TextRenderer.MeasureText(n.GetDisplayText(this), owner.Font).Width);
            Width = w + 12;
        }
    }

    public class TreeListColumnCollection : IEnumerable<TreeListColumn>, IEnumerable
    {
        private readonly List<TreeListColumn> list = new List<TreeListColumn>();
        private readonly TreeList owner;
        internal TreeListColumnCollection(TreeList owner) { this.owner = owner; }

        public int Count => list.Count;
        public TreeListColumn this[int index] => list[index];
        public TreeListColumn this[string fieldName] => list.FirstOrDefault(c => c.FieldName == fieldName || c.Name == fieldName);
        public TreeListColumn Add() { var c = new TreeListColumn(); Add(c); return c; }
        public int Add(TreeListColumn column) { column.owner = owner; list.Add(column); owner.OnColumnsChanged(); return list.Count - 1; }
        public void AddRange(TreeListColumn[] columns) { foreach (var c in columns) Add(c); }
        public TreeListColumn AddField(string fieldName) { var c = new TreeListColumn { FieldName = fieldName }; Add(c); return c; }
        public void Remove(TreeListColumn column) { list.Remove(column); owner.OnColumnsChanged(); }
        public void Clear() { list.Clear(); owner.OnColumnsChanged(); }
        public int IndexOf(TreeListColumn column) => list.IndexOf(column);
        public IEnumerator<TreeListColumn> GetEnumerator() => list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => list.GetEnumerator();
    }
}
