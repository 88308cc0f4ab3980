/*
 * Shows the project as an owner-drawn tree and keeps it in step with the model. Each registered
 * participator supplies a project node subtree under a given parent, and its TreeChanged event
 * queues it for a rebuild. The rebuild runs from onIdle: it diffs the new subtree against the last
 * one applied and patches TreeNodes, using aliveNodes to map project nodes to TreeNodes. Selection
 * requests from the model are stored and applied on idle. User selections reach the model through
 * tvMain_BeforeSelect only while mInitialized is true, so the code clears it around every
 * selection change it makes itself.
 */
namespace RaceCon.GuiLayer
{
    using System;
    using System.Linq;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using App.Properties;
    using Authority;
    using Common;
    using Core;
    using Model;
    using Model.Signals;
    using Model.Devices;
    using Model.MeasurementElements;
    using GardeVik;
    using LockedSections = RaceCon.DeviceLayer.ProtSections;

    public class ProjectViewCtrl: BaseDataView
    {
        /// <summary>
        /// Depth-first walks built from the child selectors below. They are used to find every map
        /// entry of a removed subtree and to search a subtree for the selected TreeNode.
        /// </summary>
        private static readonly Func<IProjectTreeNode, IEnumerable<IProjectTreeNode>> EnumerateProjectTreeNodes = TreeEnumerator.MakeDepthFirst((IProjectTreeNode x) => x.ChildNodes);
        private static readonly Func<TreeNode, IEnumerable<TreeNode>> EnumerateTreeNodes = TreeEnumerator.MakeDepthFirst((TreeNode x) => x.Nodes.Cast<TreeNode>());

        /// <summary>
        /// Pairs a participator with the project node its subtree hangs under. LastVersion is the
        /// subtree last applied to the tree and is the baseline for the next diff; it stays null
        /// until the first update has run.
        /// </summary>
        private class ParticipatorInfo
        {
            public readonly IProjectTreeParticipator Participator;
            public readonly IProjectTreeNode parent;
            public IProjectTreeNode LastVersion;
            public ParticipatorInfo(IProjectTreeParticipator participator, IProjectTreeNode parent)
            {
                Participator = participator;
                this.parent = parent;
            }
        }

        /// <summary>
        /// Maps each shown project node to its TreeNode, keyed with
        /// ProjectTreeNodeIdentityComparer. UpdateNodeProperties adds entries, and every subtree
        /// removal drops them. Lookups find the parent for added nodes and the target for a
        /// deferred selection.
        /// </summary>
        private readonly Dictionary<IProjectTreeNode, TreeNode> aliveNodes = new Dictionary<IProjectTreeNode, TreeNode>(ProjectTreeNodeIdentityComparer.Comparer);
        private List<ParticipatorInfo> participators = new List<ParticipatorInfo>();
        private readonly TreeNode rootTreeNode = new TreeNode();
        /// <summary>
        /// A set, so several TreeChanged events raised before the next idle call lead to a single
        /// rebuild of that participator.
        /// </summary>
        private HashSet<ParticipatorInfo> participatorsToUpdate = new HashSet<ParticipatorInfo>();

        #region member variables

        private IProjectViewController mController;

        /// <summary>
        /// Set by initialize. It is also cleared briefly around selection changes made in code, so
        /// that tvMain_BeforeSelect does not report them to the model as user clicks.
        /// </summary>
        private bool mInitialized = false;

        /// <summary>
        /// Set when the context menu closed because an item was clicked; onIdle then restores the
        /// saved selection.
        /// </summary>
        private bool mContextOpened = false;

        /// <summary>
        /// The real selection, saved while a right click shows its node as a temporary selection.
        /// </summary>
        private TreeNode mActiveNode = null;

        private bool mUpdateImagesPending = false;

        /// <summary>
        /// The last idle counter; tvMain_DrawNode uses its parity to blink the flashing MIL state.
        /// </summary>
        private UInt32 mFlashCounter = 0;

        /// <summary>
        /// expandRootNode is a deferred expand request that ProcessPendingUpdates carries out.
        /// rootNodeInserted makes sure the root is added to tvMain only once, and Clear does not
        /// reset it.
        /// </summary>
        private bool expandRootNode = false;
        private bool rootNodeInserted = false;

        /// <summary>
        /// True only while ProcessCmdKey runs the base key handling. This lets Select accept
        /// selection changes caused by navigation keys even though the tree already has a
        /// selection.
        /// </summary>
        private bool handleSelection = false;

        /// <summary>
        /// The selection requested by Select. It waits here until ProcessPendingUpdates, by which
        /// time the newly added nodes exist.
        /// </summary>
        private BoxElement elementToSelect = null;

        /// <summary>
        /// Set by RegisterParticipator, so the next batch of updates runs between BeginUpdate and
        /// EndUpdate with a wait cursor. Updates caused only by TreeChanged are applied without
        /// suspending drawing.
        /// </summary>
        private bool suspend = false;

        private IContainer components;

        private MSRTreeView tvMain;

        private ImageList ilState;
        #endregion

        public ProjectViewCtrl()
        {
            InitializeComponent();

            // Items are not fixed: cmsMain_Opening rebuilds the menu each time it opens.
            DynamicContextMenuStrip.CreateOrResetContextMenu(tvMain, this.cmsMain_Opening, this.cmsMain_Closed);

            tvMain.ImageList = RCImageList.Instance;

            // The position of each image in the list is its state-image index, so the order
            // matters; indices 0 and 1 both show the no-state image.
            ilState.Images.Add(Resources.device_nostate);
            ilState.Images.Add(Resources.device_nostate);
            ilState.Images.Add(Resources.device_offline);
            ilState.Images.Add(Resources.device_error);
            ilState.Images.Add(Resources.device_warning);
            ilState.Images.Add(Resources.device_online);

            ilState.Images.Add(Resources.device_failsave);
        }

        #region project tree handling

        public TreeNodeCollection Nodes
        {
            get { return tvMain.Nodes; }
        }

        public bool Initialized
        {
            get { return mInitialized; }
        }



        /// <summary>
        /// Builds no nodes yet. The participator is queued for the next ProcessPendingUpdates,
        /// which runs with drawing suspended because suspend is set here.
        /// </summary>
        public void RegisterParticipator(IProjectTreeParticipator participator, IProjectTreeNode parent)
        {
            ParticipatorInfo newParticipator = new ParticipatorInfo(participator, parent);
            participators.Add(newParticipator);

            participator.TreeChanged += new EventHandler(Participator_TreeChanged);
            participatorsToUpdate.Add(newParticipator);

            this.suspend = true;
        }

        /// <summary>
        /// Does nothing for an unknown participator. Otherwise it detaches the shown subtree, drops
        /// its map entries and discards any pending update.
        /// </summary>
        public void UnregisterParticipator(IProjectTreeParticipator participator)
        {
            ParticipatorInfo toUnregister = participators.FirstOrDefault(i => i.Participator == participator);
            if (toUnregister != null)
            {
                if (toUnregister.LastVersion != null && aliveNodes.TryGetValue(toUnregister.LastVersion, out var treeNode))
                    treeNode.Remove();

                foreach (var x in EnumerateProjectTreeNodes(toUnregister.LastVersion))
                    aliveNodes.Remove(x);

                participators.Remove(toUnregister);

                participatorsToUpdate.Remove(toUnregister);
            }
        }

        private void Participator_TreeChanged(object sender, EventArgs e)
        {
            // Matches the sender by reference. Unknown senders are ignored, and the change is only
            // queued, not applied.
            ParticipatorInfo triggeringParticipator = participators.FirstOrDefault(i => i.Participator == sender);
            if (triggeringParticipator != null)
                participatorsToUpdate.Add(triggeringParticipator);
        }

        /// <summary>
        /// Called from onIdle. Participator diffs run first, then the root expand, then the
        /// deferred selection, so a selection can land on nodes added in the same pass.
        /// </summary>
        public void ProcessPendingUpdates()
        {
            if (participatorsToUpdate.Any())
            {
                // Only the first batch after a registration suspends drawing; the finally clears
                // suspend, even when an update throws.
                if (suspend)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    tvMain.BeginUpdate();
                }
                try
                {
                    foreach (var participator in participatorsToUpdate)
                        UpdateParticipatorNode(participator);

                    participatorsToUpdate.Clear();
                    // onIdle sees this flag after this method returns and refreshes the node
                    // images.
                    mUpdateImagesPending = true;
                }
                finally
                {
                    if (suspend)
                    {
                        tvMain.EndUpdate();
                        Cursor.Current = Cursors.Default;
                        suspend = false;
                    }
                }
            }

            if (expandRootNode)
            {
                rootTreeNode.Expand();
                expandRootNode = false;
            }

            if (elementToSelect != null)
            {
                try
                {
                    // If the element itself has no TreeNode, the first of its ancestors from
                    // GetAncestors that has one is selected instead; if none has one, the
                    // selection is left as it is.
                    if (!aliveNodes.TryGetValue(elementToSelect, out var newSelection))
                    {
                        var toSearch = elementToSelect.GetAncestors();

                        foreach (var searchNode in toSearch)
                        {
                            if (aliveNodes.TryGetValue(searchNode, out newSelection))
                                break;
                        }
                    }

                    // Keeps tvMain_BeforeSelect from sending this selection back to the model.
                    mInitialized = false;
                    if (newSelection != null)
                    {
                        this.tvMain.SelectedNode = newSelection;
                        newSelection.EnsureVisible();
                    }
                    mInitialized = true;
                }
                finally
                {
                    // Cleared in the finally, so a request that fails is not retried on every idle
                    // call.
                    elementToSelect = null;
                }
            }
        }

        /// <summary>
        /// Records the mapping and Tag for every call. Text is written only when it differs, so an
        /// unchanged name leaves the node's text untouched.
        /// </summary>
        private void UpdateNodeProperties(TreeNode node, IProjectTreeNode element)
        {
            aliveNodes[element] = node;
            node.Tag = element;
            if (node.Text != element.Name)
                node.Text = element.Name;
        }

        /// <summary>
        /// Asks the participator for its current subtree, lets GetChanges compare it with
        /// LastVersion, and sorts the changes with the visitor into removals, updates and
        /// additions. These are applied in that order, and the new subtree then becomes the
        /// baseline.
        /// </summary>
        private void UpdateParticipatorNode(ParticipatorInfo info)
        {
            // Detaches the TreeNode and drops map entries for the subtree stored in its Tag, which
            // may be an older version than the node passed in.
            void RemoveNode(IProjectTreeNode node)
            {
                if (aliveNodes.TryGetValue(node, out var treeNode))
                {
                    treeNode.Remove();

                    foreach (var x in EnumerateProjectTreeNodes((IProjectTreeNode)treeNode.Tag))
                        aliveNodes.Remove(x);
                }
            }

            var newVersion = info.Participator.GetNode();
            var changes = newVersion.GetChanges(info.LastVersion, info.parent);
            var visitor = new ProjectViewChangeVisitor();
            foreach (var x in changes.Reverse())
                x.Accept(visitor);

            // The Stack constructor pushes ToAdd in enumeration order, so the last addition is
            // popped first.
            var addedParentMap = new Stack<ProjectTreeNodeChange.Added>(visitor.ToAdd);

            foreach (var toRemove in visitor.ToRemove)
                RemoveNode(toRemove);

            try
            {
                // Unhooked so that removing, re-adding and reselecting nodes is not reported to
                // the model; the finally reattaches the handler even if an update throws.
                this.tvMain.BeforeSelect -= new TreeViewCancelEventHandler(this.tvMain_BeforeSelect);

                foreach (var x in visitor.ToUpdate)
                {
                    if (aliveNodes.TryGetValue(x, out var node))
                    {
                        var parent = node.Parent;

                        // Remembers a selected TreeNode inside this subtree so it can be selected
                        // again once the node is back.
                        var selectedNode = EnumerateTreeNodes(node).FirstOrDefault(n => n.IsSelected);
                        var reselect = selectedNode != null;
                        // The pending request captured before Remove is restored before
                        // reselecting, undoing any change made to elementToSelect while the node
                        // was detached.
                        var oldToSelect = elementToSelect;
                        // Removing and re-adding lets the tree's node sorter, set in initialize,
                        // place the node again after its name may have changed.
                        node.Remove();
                        UpdateNodeProperties(node, x);
                        parent.Nodes.Add(node);
                        if (reselect)
                        {
                            elementToSelect = oldToSelect;
                            this.tvMain.SelectedNode = selectedNode;
                        }
                    }
                }
            }
            finally
            {
                this.tvMain.BeforeSelect += new TreeViewCancelEventHandler(this.tvMain_BeforeSelect);
            }

            // A worklist: each addition is created only if its parent is already shown, otherwise
            // it is dropped. Its children are then pushed with it as parent. Example: A added
            // under P with children B and C creates A, then C and B, which find A in the map.
            while (addedParentMap.Any())
            {
                var toAdd = addedParentMap.Pop();
                if (aliveNodes.TryGetValue(toAdd.Parent, out var parent))
                {
                    // Drops any TreeNode already shown for the same project node, so an addition
                    // never yields a duplicate.
                    RemoveNode(toAdd.Node);
                    var node = new TreeNode(toAdd.Node.Name);
                    UpdateNodeProperties(node, toAdd.Node);
                    parent.Nodes.Add(node);

                    foreach (var child in toAdd.Node.ChildNodes)
                        addedParentMap.Push(new ProjectTreeNodeChange.Added(child, toAdd.Node));
                }
            }

            info.LastVersion = newVersion;
        }

        /// <summary>
        /// Name and Tag are refreshed on every call, but the root is inserted into tvMain only
        /// once; the expand waits for ProcessPendingUpdates.
        /// </summary>
        public void UpdateRootNodeProperties(IProjectTreeNode root, bool expand)
        {
            UpdateNodeProperties(rootTreeNode, root);
            expandRootNode = expand;

            if (!rootNodeInserted)
            {
                tvMain.Nodes.Add(rootTreeNode);
                rootNodeInserted = true;
            }
        }

        /// <summary>
        /// Requests are ignored before initialize. With an existing selection, they are also
        /// ignored unless a key is being handled, the sender is another view and synchronized trees
        /// are on. Only the first element of the set is kept, and it is applied on idle.
        /// </summary>
        public void Select(object sender, BoxElementSet boxElementSet, SelectionChangeMode selectionChangeMode)
        {
            if (!mInitialized ||
                (tvMain.SelectedNode != null && !handleSelection &&
                (sender == this || !RcSettings.Default.SynchronizedTree)))
                return;

            BoxElement clickedBoxElement = boxElementSet.getFirstKey();
            if (clickedBoxElement != null)
                elementToSelect = clickedBoxElement;
        }

        /// <summary>
        /// Empties the tree below the root but leaves the root itself inserted. The context menu is
        /// recreated without a Closed handler.
        /// </summary>
        public void Clear()
        {
            DoubleClickManager.Reset(true);

            DynamicContextMenuStrip.CreateOrResetContextMenu(tvMain, this.cmsMain_Opening, null);

            this.rootTreeNode.Nodes.Clear();
            this.rootTreeNode.Tag = null;
            this.participators.Clear();
            participatorsToUpdate.Clear();
            aliveNodes.Clear();
            this.mUpdateImagesPending = false;
        }

        /// <summary>
        /// Installs the node sorter used whenever nodes are added, then enables selection
        /// reporting.
        /// </summary>
        public override void initialize(IProjectViewController controller)
        {
            this.mController = controller;

            tvMain.TreeViewNodeSorter = new BoxElementSorter();

            this.mInitialized = true;
        }
        #endregion

        /// <summary>
        /// During label editing, only Escape is taken, and it cancels the edit. Otherwise the
        /// shortcuts apply only to a selected BoxElement that has a Parent, so the root and
        /// untagged nodes get default handling.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (this.tvMain.LabelEdit)
            {
                if (keyData == Keys.Escape)
                {
                    this.tvMain.SelectedNode?.EndEdit(cancel: true);
                    return true;
                }
                return base.ProcessCmdKey(ref msg, keyData);
            }

            var selectedBoxElement = this.tvMain.SelectedNode?.Tag as BoxElement;
            if (selectedBoxElement?.Parent == null)
                return base.ProcessCmdKey(ref msg, keyData);

            switch (keyData)
            {
                case Keys.Return:
                    {
                        // An element without a document falls through to the base handling below.
                        if (this.TryOpenDocument(selectedBoxElement))
                            return true;
                        break;
                    }

                case Keys.Delete:
                    {
                        // Delete is always consumed for an eligible element, whatever the handler
                        // does.
                        selectedBoxElement?.menuHandlerDelete(this, EventArgs.Empty);
                        return true;
                    }

                case Keys.F2:
                    {
                        if (selectedBoxElement != null && selectedBoxElement.isNameEditable())
                        {
                            // The edit box starts from the element's current name.
                            this.tvMain.SelectedNode.Text = selectedBoxElement.Name;
                            this.tvMain.LabelEdit = true;
                            this.tvMain.SelectedNode.BeginEdit();
                            return true;
                        }
                        break;
                    }

                case Keys.Control | Keys.Up:
                    {
                        if (selectedBoxElement != null && selectedBoxElement.canMoveUp())
                        {
                            selectedBoxElement.menuHandlerMoveUp(this, EventArgs.Empty);
                            return true;
                        }
                        break;
                    }
                case Keys.Control | Keys.Down:
                    {
                        if (selectedBoxElement != null && selectedBoxElement.canMoveDown())
                        {
                            selectedBoxElement.menuHandlerMoveDown(this, EventArgs.Empty);
                            return true;
                        }
                        break;
                    }

                // Block clipboard operations on elements of design-locked measurement pages
                case Keys.Control | Keys.C:
                case Keys.Control | Keys.V:
                case Keys.Control | Keys.X:
                    // Checks the whole selection held by SelectionController, not just the tree
                    // node. Any measurement element on a locked page swallows the key.
                    foreach (var key in SelectionController.SelectedElements.Keys)
                    {
                        if (key is MeasurementElement)
                        {
                            var page = key.getParent<MeasurementPage>();
                            if (page != null && page.isDesignModeLocked(false))
                                return true;
                        }
                    }
                    break;
            }

            // Lets Select accept selection changes that the default key handling makes, such as
            // arrow navigation.
            this.handleSelection = true;
            bool retVal = base.ProcessCmdKey(ref msg, keyData);
            this.handleSelection = false;

            return retVal;
        }

        /// <summary>
        /// mController is set only by initialize, so both observer calls need it to have run.
        /// </summary>
        public void registerObserver(IProjectViewObserver observer)
        {
            this.mController.registerObserver(observer);
        }

        public void removeObserver(IProjectViewObserver observer)
        {
            this.mController.removeObserver(observer);
        }

        /// <summary>
        /// Applies queued tree changes first, so the image refresh that follows covers the new
        /// nodes.
        /// </summary>
        public void onIdle(uint idleCounter)
        {
            ProcessPendingUpdates();

            DoubleClickManager.onIdle();

            if (mUpdateImagesPending)
            {
                mUpdateImagesPending = false;
                RCImageList.updateImages(tvMain.Nodes, null);
                tvMain.Refresh();
            }

            this.mFlashCounter = idleCounter;
            // A full repaint every fifth call drives the MIL blink in tvMain_DrawNode. Example:
            // counter 10 repaints with the hatch shown, 15 repaints without it, 20 shows it again.
            if (mFlashCounter % 5 == 0)
            {
                this.tvMain.Refresh();
            }

            // After a menu item click, the saved selection is restored here on the next idle call
            // instead of in cmsMain_Closed.
            if (mContextOpened)
            {
                mContextOpened = false;

                SelectionController.resetTempSelection();

                if (mActiveNode != null)
                {
                    this.mInitialized = false;
                    this.tvMain.SelectedNode = this.mActiveNode;
                    this.mActiveNode = null;
                    this.mInitialized = true;
                }
            }
        }

        #region event handler

        /// <summary>
        /// A right click temporarily selects the clicked node for its context menu. The real
        /// selection is remembered in mActiveNode so it can be restored, and mInitialized is
        /// cleared so the model is not notified. It is done on the press: Mono opens the menu
        /// (cmsMain_Opening) before it raises NodeMouseClick.
        /// </summary>
        private void tvMain_MouseDown(object sender, MouseEventArgs e)
        {
            // Only acts when the tree already has a selection; otherwise nothing is saved, and the
            // right-clicked node is not selected here.
            var node = tvMain.GetNodeAt(e.Location);
            if (e.Button == MouseButtons.Right && node != null && this.tvMain.SelectedNode != null)
            {
                this.mInitialized = false;
                this.mActiveNode = tvMain.SelectedNode;

                SelectionController.setTempSelection(new BoxElementSet(node.Tag as BoxElement));

                this.tvMain.SelectedNode = node;
                this.mInitialized = true;
            }
        }

        /// <summary>
        /// Right clicks are already handled on the press. Any other click first drops a pending
        /// temporary selection and selects the clicked node.
        /// </summary>
        private void tvMain_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button == MouseButtons.Right && this.tvMain.SelectedNode != null)
            {
                // A right click took its node on the press (tvMain_MouseDown).
                return;
            }
            else
            {
                if (this.mActiveNode != null)
                {
                    SelectionController.resetTempSelection();

                    this.tvMain.SelectedNode = e.Node;
                    mActiveNode = null;
                }

                var hit = tvMain.HitTest(e.Location);

                // Clicks on the indent, the expander or the space right of the label do not count
                // as clicks on the node.
                switch (hit.Location)
                {
                    case TreeViewHitTestLocations.Indent:
                    case TreeViewHitTestLocations.PlusMinus:
                    case TreeViewHitTestLocations.RightOfLabel:
                        return;
                }

                // The single-click action is handed to DoubleClickManager, which onIdle also
                // drives, instead of running here.
                DoubleClickManager.flagSingleClick(() => this.onSingleClick(this, e));
            }
        }

        private void tvMain_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            DoubleClickManager.flagDoubleClick(() => this.onDoubleClick(this, e));
        }

        /// <summary>
        /// Reports user selection changes to the model through the element's selectedBoxElement;
        /// changes made in code are skipped while mInitialized is false.
        /// </summary>
        private void tvMain_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            if (!mInitialized || e.Node == null)
                return;

            var clickedBoxElement = e.Node.Tag as BoxElement;
            if (clickedBoxElement != null)
                clickedBoxElement.selectedBoxElement(this, clickedBoxElement);
        }

        /// <summary>
        /// Drag coordinates are in screen space. A drop is allowed only over a node's image, label
        /// or state image, and only if the target element accepts the data; otherwise the effect
        /// stays None.
        /// </summary>
        private void tvMain_DragOver(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.None;

            var position = new Point(e.X, e.Y);
            position = tvMain.PointToClient(position);

            TreeViewHitTestInfo hit = tvMain.HitTest(position);
            if (hit.Node == null)
                return;

            switch (hit.Location)
            {
                case TreeViewHitTestLocations.Image:
                case TreeViewHitTestLocations.Label:
                case TreeViewHitTestLocations.StateImage:
                    {
                        BoxElement targetBoxElement = hit.Node.Tag as BoxElement;
                        if (targetBoxElement == null)
                            return;

                        if (targetBoxElement.CanDropToProjectView(e.AllowedEffect, e.Data))
                            e.Effect = e.AllowedEffect;

                        break;
                    }
            }
        }

        private void tvMain_DragDrop(object sender, DragEventArgs dragArgs)
        {
            var position = new Point(dragArgs.X, dragArgs.Y);
            position = tvMain.PointToClient(position);

            // Selecting the drop target also reports it to the model through tvMain_BeforeSelect.
            tvMain.SelectedNode = tvMain.GetNodeAt(position);
            var targetBoxElement = tvMain.SelectedNode?.Tag as BoxElement;
            if (targetBoxElement == null || (dragArgs.Effect != DragDropEffects.Copy && dragArgs.Effect != DragDropEffects.Move))
                return;

            // The add is posted through BeginInvoke instead of running inside the drop event, and
            // failures are logged rather than thrown. Dropping on a Pin also signals a sensor
            // configuration change.
            ControlsHelper.BeginInvoke(this, dragArgs, (o, e) =>
            {
                try
                {
                    this.mController.addBoxElement(targetBoxElement, e.Data);
                    if (targetBoxElement is Pin)
                    {
                        targetBoxElement.deviceConfigurationChanged(DeviceConfigPart.SensorConfig);
                    }
                }
                catch(Exception ex)
                {
                    RcLogger.Error(this, ex);
                }
            });
        }

        private void tvMain_ItemDrag(object sender, ItemDragEventArgs e)
        {
            // Drags the selected node's element, not e.Item, and only for the element kinds listed
            // below.
            if (e.Button != MouseButtons.Left || this.tvMain.SelectedNode == null)
                return;

            var draggedElement = this.tvMain.SelectedNode.Tag as BoxElement;
            if (draggedElement is MeasurementSourceBase || draggedElement is Channel || draggedElement is Characteristic || draggedElement is Macro || draggedElement is Device || draggedElement is LoggingGroup || draggedElement is MeasurementPage || draggedElement is DisplayPage)
            {
                var elementSet = new BoxElementSet(draggedElement);
                DoDragDrop(elementSet, BoxElement.getPossibleDragDropEffect(elementSet));
            }
        }

        /// <summary>
        /// An empty label ends editing with nothing changed.
        /// </summary>
        private void tvMain_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            if (string.IsNullOrEmpty(e.Label) || e.Node == null)
            {
                e.CancelEdit = true;
                this.tvMain.LabelEdit = false;
                return;
            }

            var target = e.Node.Tag as BoxElement;
            var newValue = e.Label;

            // The tree's own text change is always cancelled. The new name goes to the element
            // through CmdStack, and the node shows it once UpdateNodeProperties writes it.
            e.CancelEdit = true;
            this.tvMain.LabelEdit = false;
            e.Node.EndEdit(true);

            if (target != null && !object.Equals(target.Name, newValue))
            {
                CmdStack.add(new CmdValueChanged(target, "Name", target.Name, newValue, null), true);
                BoxElement.mBox.selectedBoxElement(this, target);
            }
        }

        /// <summary>
        /// Draws each label itself: it clears the row, then draws an optional device-state
        /// background, lock icon and MIL hatch, then the text in selection or plain colours. Nodes
        /// without a BoxElement, or drawn while no context menu is attached, stay blank.
        /// </summary>
        private void tvMain_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

            // clear entire row; needed for wine
            var clearArea = e.Bounds;
            // Widens the cleared area from the node's left edge to the control's right edge.
            clearArea.Width = tvMain.Width - clearArea.Left;
            e.Graphics.FillRectangle(SystemBrushes.Window, clearArea);

            var element = e.Node.Tag as BoxElement;
            if (element == null || tvMain.ContextMenuStrip == null)
                return;

            var textToDraw = element.Name;
            var foreColor = element.GetForegroundColor(true);

            var flagToEvaluate = e.Node.Bounds;
            // The context menu's font is used both to measure and to draw the text.
            var font = tvMain.ContextMenuStrip.Font;
            // One line, as the node's text is: without it Mono wraps the text at the node's bounds (measured in the tree's font).
            var flags = TextFormatFlags.LeftAndRightPadding | TextFormatFlags.SingleLine;
            var size = TextRenderer.MeasureText(e.Graphics, textToDraw, font, flagToEvaluate.Size, flags);
            // Example: text measured at 60 px gives a 60-px selection area. A device with a state
            // colour gets a 72-px background, and an icon 16 px wide grows the text box to 88 px
            // and moves both rectangles 16 px right.
            flagToEvaluate.Width = size.Width;

            Brush backgroundBrush = null;
            Color stateColor = Color.Empty;

            var device = element as Device;
            if (device != null)
            {
                stateColor = device.getStateColor();
                if (stateColor != Color.Empty)
                    backgroundBrush = new SolidBrush(ControlPaint.Light(stateColor));
            }

            var isSelected = e.Node == this.tvMain.SelectedNode;
            var flagToDraw = backgroundBrush != null ? new Rectangle(flagToEvaluate.Location, new Size(flagToEvaluate.Width + 12, flagToEvaluate.Height)) : flagToEvaluate;
            if (backgroundBrush != null)
            {
                e.Graphics.FillRectangle(backgroundBrush, flagToDraw);
                //authority system icons
                AuthoritySystem authSystem = device.getAuthoritySystem();
                // Compares enum values, so every connection state ordered at or after Connected
                // counts.
                if (device.ConnectionState >= ConnectionState.Connected && authSystem != null && authSystem.AtLeastOnePinExists)
                {
                    var img = authSystem.EcuStatus.LockedSections != LockedSections.None ? Resources.DeviceLocked16x16 : Resources.DeviceUnlocked16x16;
                    e.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    e.Graphics.DrawImage(img, new Rectangle(new Point(flagToDraw.Left, flagToDraw.Top), img.Size), new Rectangle(Point.Empty, img.Size), GraphicsUnit.Pixel);

                    flagToDraw.Width += img.Width;
                    flagToDraw.Offset(img.Width, 0);
                    flagToEvaluate.Offset(img.Width, 0);
                }
            }

            var ecu = element as Model.Devices.Ecu;
            if (device != null && device.ConnectionState != ConnectionState.Offline)
            {
                // The pattern fails when the element is not an Ecu or has no MIL state. A flashing
                // MIL is drawn only on even flash counters.
                if (ecu?.MILState is MILStateType state)
                {
                    if (state == MILStateType.on ||
                        (state == MILStateType.flash && mFlashCounter % 2 == 0))
                    {
                        var flagToDrawMil = flagToDraw;
                        flagToDrawMil.Width -= 1;
                        flagToDrawMil.Height -= 1;
                        using (var hatchBrush = new HatchBrush(HatchStyle.BackwardDiagonal, Color.Orange, stateColor))
                            e.Graphics.FillRectangle(hatchBrush, flagToDrawMil);

                        using (Pen pen = new Pen(Color.Orange, 0f))
                            e.Graphics.DrawRectangle(pen, flagToDrawMil);
                    }
                }
            }

            if (isSelected)
            {
                Brush selectionBrush = SystemBrushes.Highlight;
                Brush tempSelectionBrush = SystemBrushes.ControlLight;

                Color selectedColor = SystemColors.HighlightText;
                Color tempSelectedColor = SystemColors.WindowText;

                var backColor = selectionBrush;
                var fontColor = selectedColor;
                // An unfocused tree shows its selection in ControlLight with normal window text.
                if (!tvMain.Focused)
                {
                    backColor = tempSelectionBrush;
                    fontColor = tempSelectedColor;
                }
                // The highlight covers only the text area, which is shifted past any lock icon,
                // not the state background.
                e.Graphics.FillRectangle(backColor, flagToEvaluate);

                TextRenderer.DrawText(e.Graphics, textToDraw, font, flagToDraw, fontColor, flags);
            }
            else
            {
                // Outlines the real selection while a right click shows another node as
                // temporarily selected.
                if (e.Node == mActiveNode)
                {
                    Rectangle r = e.Node.Bounds;
                    r.Height -= 1;
                    using (Pen p = new Pen(SystemBrushes.GrayText))
                        e.Graphics.DrawRectangle(p, r);
                }

                TextRenderer.DrawText(e.Graphics, textToDraw, font, flagToDraw, foreColor, flags);
            }

            // Only a device with a state colour created a brush here.
            backgroundBrush?.Dispose();
        }

        /// <summary>
        /// Rebuilds the menu from the selected node, which a right click has just made the clicked
        /// node. The order is bold Open, the element's items, Rename and the debug entries, with
        /// separators between them and duplicates removed afterwards.
        /// </summary>
        private void cmsMain_Opening(Object sender, CancelEventArgs e)
        {
            var contextMenu = (DynamicContextMenuStrip)sender;

            try
            {
                contextMenu.SuspendLayout();

                DynamicContextMenuStrip.CreateOrResetContextMenu(this.tvMain, this.cmsMain_Opening, null);
                if (tvMain.SelectedNode == null)
                    return;

                var target = tvMain.SelectedNode.Tag as BoxElement;

                var MenuItems = target.getCMItems(RibbonPageType.Undefined);

                if (target.hasDocument())
                {
                    contextMenu.Items.Add(new ToolStripMenuItem(Resources.strOpen, Resources.OpenFile, this.tsmiOpen_Click)
                    {
                        Font = new Font(this.Font, FontStyle.Bold)
                    });

                    if (MenuItems.Count > 0)
                        contextMenu.Items.Add(new ToolStripSeparator());
                }

                contextMenu.Items.AddRange(MenuItems.ToArray());

                if (target.isNameEditable())
                {
                    if (MenuItems.Count > 0)
                        contextMenu.Items.Add(new ToolStripSeparator());

                    contextMenu.Items.Add(new ToolStripMenuItem(Resources.strButtonRename, Resources.RenameFolderHS, this.tsmiRename_Click));
                }

                if (DebugFeatures.Enabled)
                {
                    if (target is Device device)
                    {
                        var debug = new ToolStripMenuItem("Debug");
                        debug.DropDownItems.Add(new ToolStripMenuItem("Save characteristic values to CSV", null, (_, __) => DebugFeatures.SaveCharacteristicValues(device)));

                        contextMenu.Items.Add(new ToolStripSeparator());
                        contextMenu.Items.Add(debug);
                    }
                }

                contextMenu.removeDuplicateSeparators();
            }
            finally
            {
                contextMenu.ResumeLayout();

                // Set in the finally, so the menu is also cancelled after the early return for no
                // selection.
                e.Cancel = contextMenu.Items.Count == 0;
            }
        }

        /// <summary>
        /// A menu closed by an item click leaves restoring to onIdle. Any other close restores the
        /// saved selection at once, which becomes null if none was saved.
        /// </summary>
        private void cmsMain_Closed(Object sender, ToolStripDropDownClosedEventArgs e)
        {
            ToolStripDropDownCloseReason closeReason = e.CloseReason;

            if (closeReason == ToolStripDropDownCloseReason.ItemClicked)
            {
                mContextOpened = true;
            }
            else
            {
                SelectionController.resetTempSelection();
                this.mInitialized = false;
                this.tvMain.SelectedNode = this.mActiveNode;
                this.mActiveNode = null;
                this.mInitialized = true;
            }
        }

        /// <summary>
        /// The same as F2, without the editability check, since the menu offers Rename only for
        /// editable elements.
        /// </summary>
        private void tsmiRename_Click(object sender, EventArgs e)
        {
            if (tvMain.SelectedNode == null)
                return;

            this.tvMain.SelectedNode.Text = (tvMain.SelectedNode.Tag as BoxElement).Name;
            this.tvMain.LabelEdit = true;
            this.tvMain.SelectedNode.BeginEdit();
        }

        #endregion

        /// <summary>
        /// Returns false before initialize, for no element, for the root (no Parent) or for an
        /// element without a document. After an open, or an exception from it, the finally restores
        /// any temporary selection and gives focus back to the control.
        /// </summary>
        private bool TryOpenDocument(BoxElement element)
        {
            if (!mInitialized || element?.Parent == null || (element != null && !element.hasDocument()))
                return false;

            try
            {
                Cursor.Current = Cursors.WaitCursor;
                this.mController.openBoxElement(element);

                return true;
            }
            finally
            {
                if (mActiveNode != null)
                {
                    SelectionController.resetTempSelection();
                    this.mInitialized = false;
                    this.tvMain.SelectedNode = this.mActiveNode;
                    this.mActiveNode = null;
                    this.mInitialized = true;
                }
                this.Focus();
                Cursor.Current = this.DefaultCursor;
            }
        }

        private void tsmiOpen_Click(object sender, EventArgs e)
        {
            TryOpenDocument(tvMain.SelectedNode?.Tag as BoxElement);
        }

        /// <summary>
        /// Sends the clicked element to the model on every left single click, as well as through
        /// tvMain_BeforeSelect.
        /// </summary>
        private void onSingleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button != MouseButtons.Left || !mInitialized)
                return;

            var clickedElement = e.Node?.Tag as BoxElement;
            if (clickedElement == null)
                return;

            clickedElement.selectedBoxElement(this, clickedElement);
        }

        /// <summary>
        /// Shows the clicked element as a temporary selection before opening it; TryOpenDocument
        /// clears that only when a saved selection exists.
        /// </summary>
        private void onDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (!mInitialized || tvMain.SelectedNode == null)
                return;

            var clickedBoxElement = e.Node.Tag as BoxElement;
            if (clickedBoxElement == null)
                return;

            SelectionController.setTempSelection(new BoxElementSet(clickedBoxElement));

            TryOpenDocument(clickedBoxElement);
        }

        #region clean up

        /// <summary>
        /// The context menu is disposed and detached even when disposing is false.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            tvMain.ContextMenuStrip?.Dispose();
            this.tvMain.ContextMenuStrip = null;

            if (disposing && (this.components != null))
                this.components.Dispose();

            base.Dispose(disposing);
        }
        #endregion

        /// <summary>
        /// OwnerDrawText routes every label through tvMain_DrawNode. HideSelection false keeps the
        /// selection drawn without focus, and state images are 8 by 16 pixels.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.tvMain = new MSRTreeView();
            this.ilState = new ImageList(this.components);
            this.SuspendLayout();
            // 
            // tvMain
            // 
            this.tvMain.AllowDrop = true;
            this.tvMain.Dock = DockStyle.Fill;
            this.tvMain.DrawMode = TreeViewDrawMode.OwnerDrawText;
            this.tvMain.HideSelection = false;
            this.tvMain.Location = new Point(0, 0);
            this.tvMain.Name = "tvMain";
            this.tvMain.Size = new Size(150, 150);
            this.tvMain.StateImageList = this.ilState;
            this.tvMain.TabIndex = 0;
            this.tvMain.UseStateImageList = true;
            this.tvMain.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(this.tvMain_NodeMouseDoubleClick);
            this.tvMain.DrawNode += new DrawTreeNodeEventHandler(this.tvMain_DrawNode);
            this.tvMain.AfterLabelEdit += new NodeLabelEditEventHandler(this.tvMain_AfterLabelEdit);
            this.tvMain.DragDrop += new DragEventHandler(this.tvMain_DragDrop);
            this.tvMain.NodeMouseClick += new TreeNodeMouseClickEventHandler(this.tvMain_NodeMouseClick);
            this.tvMain.MouseDown += new MouseEventHandler(this.tvMain_MouseDown);
            this.tvMain.BeforeSelect += new TreeViewCancelEventHandler(this.tvMain_BeforeSelect);
            this.tvMain.ItemDrag += new ItemDragEventHandler(this.tvMain_ItemDrag);
            this.tvMain.DragOver += new DragEventHandler(this.tvMain_DragOver);
            // 
            // ilState
            // 
            this.ilState.ColorDepth = ColorDepth.Depth32Bit;
            this.ilState.ImageSize = new Size(8, 16);
            this.ilState.TransparentColor = Color.Fuchsia;
            // 
            // ProjectViewCtrl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tvMain);
            this.Name = "ProjectViewCtrl";
            this.ResumeLayout(false);
        }

    }
}
