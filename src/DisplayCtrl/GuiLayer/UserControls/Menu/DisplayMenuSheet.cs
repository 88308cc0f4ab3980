/*
 * Edits a display menu in a user control. The upper table binds five boolean input channels of the
 * menu (show, hide, key up, key down, select), and the lower area shows the menu's pages and items
 * as a tree next to an edit panel for the selected element. User changes go to CmdStack as
 * commands, and the sheet reflects the model again when ElementUpdate reports the result. Tree and
 * combo reloads caused by child-change notifications are only flagged there and carried out in
 * onIdle. Most handlers return early until the handle exists, so OnHandleCreated performs the
 * first fill of panel, combo boxes and tree.
 */
using TorleTo.Display.Menu;
using TorleTo.Display.Menu.Functions;
using DevExpress.Utils;
using GardeVik;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.GuiLayer.Ribbon;
using RaceCon.Model;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace DisplayCtrl.GuiLayer.UserControls.Menu
{
    using Properties = App.Properties;
    using Menu = TorleTo.Display.Menu.Menu;
    using MenuItem = TorleTo.Display.Menu.MenuItem;

    /// <summary>
    /// Sheet to edit <see cref="Menu"/>
    /// </summary>
    public sealed partial class DisplayMenuSheet : BaseSheet
    {
        /// <summary>
        /// Set by ElementUpdate when a menu element below this menu changed or was removed; onIdle
        /// clears it and rebuilds the tree once, however many notifications came in between.
        /// </summary>
        private bool updateTreeviewRequired;
        /// <summary>
        /// Set by ElementUpdate for BaseChannelRef changes; onIdle clears it and reloads the five
        /// channel combo boxes from the menu.
        /// </summary>
        private bool updateContentRequired;

        private Menu menu
        {
            get
            {
                // The sheet's element viewed as Menu; the as-cast gives null for any other element
                // type.
                return BoxElement as Menu;
            }
        }

        private IPlatform platformDevice
        {
            get
            {
                // Null when there is no element or its device does not implement IPlatform;
                // GetInputChannelItems and AddChannelCondition check for that null.
                return (BoxElement?.getDevice() as IPlatform);
            }
        }

        /// <summary>
        /// Private default constructor (is needed for the designer).
        /// </summary>
        private DisplayMenuSheet()
        {
            // Only builds the designer layout; no images, tooltips or element binding are set up
            // on this path.
            InitializeComponent();
        }

        /// <summary>
        /// Public constructor.
        /// </summary>
        /// <param name="view"></param>
        /// <param name="menu"></param>
        public DisplayMenuSheet(BaseView view, Menu menu) : base(view, menu)
        {
            // Must run first, because every statement below sets properties on the controls it
            // creates; the toolbar images it loads from the resource file are then replaced by the
            // application's resources.
            InitializeComponent();

            //
            // resources
            //

            tsbMenuItemAddPage.Image = Properties.Resources.addMenuItem;
            tsbMenuItemAddItem.Image = Properties.Resources.addSubMenuItem;
            tsbMenuItemRemove.Image = Properties.Resources.action_remove_16xLG;
            tsbMenuItemMoveUp.Image = Properties.Resources.menuItemMoveUp;
            tsbMenuItemMoveDown.Image = Properties.Resources.menuItemMoveDown;

            lblOpenChannel.Appearance.Image = Properties.Resources.menu_open;
            lblCloseChannel.Appearance.Image = Properties.Resources.menu_close;
            lblMoveUpchannel.Appearance.Image = Properties.Resources.menu_up;
            lblMoveDownChannel.Appearance.Image = Properties.Resources.menu_down;
            lblChannelSelect.Appearance.Image = Properties.Resources.menu_select;

            // One shared info icon is shown in the global info panel and in each of the five
            // per-channel help picture boxes whose tooltip titles are set below.
            pbxGlobalChannelInfo.Image = Properties.Resources.info;
            pbxInfoOpenChannel.Image = Properties.Resources.info;
            pbxInfoCloseChannel.Image = Properties.Resources.info;
            pbxInfoMoveUpChannel.Image = Properties.Resources.info;
            pbxInfoMoveDownChannel.Image = Properties.Resources.info;
            pbxInfoSelectChannel.Image = Properties.Resources.info;

            // ok...this is a bit ugly, but the Text property of an XtraLabelControl containes also a colon ':' which will look a little bit weird in a tooltip
            tltController.SetTitle(pbxInfoOpenChannel, lblOpenChannel.Text.TrimEnd(':'));
            tltController.SetTitle(pbxInfoCloseChannel, lblCloseChannel.Text.TrimEnd(':'));
            tltController.SetTitle(pbxInfoMoveUpChannel, lblMoveUpchannel.Text.TrimEnd(':'));
            tltController.SetTitle(pbxInfoMoveDownChannel, lblMoveDownChannel.Text.TrimEnd(':'));
            tltController.SetTitle(pbxInfoSelectChannel, lblChannelSelect.Text.TrimEnd(':'));

            // Runs after the titles are set and receives the platform device, which is null when
            // the element has none.
            UpdateToolTips(platformDevice);

            //
            // menu item tree view
            //

            imlMenuItems.Images.Add(Properties.Resources.ddu10_32x32);
            // The order of the Add calls fixes the image indexes: the root node built in
            // UpdateTreeView uses index 0, the first image, while FillRootMenuTree picks page and
            // item images through DisplayMenuCtrlTreeViewImage values, which must match the
            // positions of the two later images.
            imlMenuItems.Images.Add(Properties.Resources.menuPage_16x);
            imlMenuItems.Images.Add(Properties.Resources.menuItem_16x);

            //
            // tif tool strip
            //

            RenderManager.Instance.ApplyFlatRenderer(tlsMenuItem, false);
        }

        /// <inheritdoc/>
        protected override void OnHandleCreated(EventArgs e)
        {
            // Base handling runs first; everything after it needs the handle, which is also why
            // ElementUpdate, ElementSelect and onIdle do nothing until now.
            base.OnHandleCreated(e);

            // The edit panel receives the platform device before any tree selection can reach it.
            pnlMenuItem.Initialize(platformDevice);

            //
            // channel comboboxes
            //

            InitializeChannelComboBoxes();

            //
            // first update content and treeview
            //

            UpdateContent();
            // Content is filled before the tree is built. UpdateTreeView finds no previous nodes
            // here, so it keeps no expansion state, and ExpandAll then opens every page on first
            // display.
            UpdateTreeView();
            tvMenuItems.ExpandAll();
        }

        /// <inheritdoc/>
        public override void OnRibbonProviderVisibility(bool visible)
        {
            // The device comes from the sheet's element; when it is null the ribbon content is
            // neither shown nor hidden, and the base call still runs afterwards.
            RaceCon.Model.BoxElement device = (RaceCon.Model.BoxElement)platformDevice;

            if (visible)
            {
                // since this is kind of a mixture between a sheet and a ribbon provider (= device), this hack is needed
                if (device != null)
                    RibbonContentManager.Instance.ShowContent((IRibbonContentProvider)device);
            }
            else
            {
                // since this is kind of a mixture between a sheet and a ribbon provider (= device), this hack is needed
                if (device != null)
                    RibbonContentManager.Instance.HideContent((IRibbonContentProvider)device);
            }

            base.OnRibbonProviderVisibility(visible);
        }

        /// <inheritdoc/>
        public override void ElementUpdate(BoxElement element, BoxElementAction action)
        {
            //
            // standard processing: collects changes (!= executes changes)
            //

            base.ElementUpdate(element, action);

            // Base processing has already recorded the change; without a handle there is nothing
            // to update, and OnHandleCreated later builds everything from the current model.
            if (!IsHandleCreated)
                return;

            // Only notifications for elements below this sheet's element enter the switch; all
            // others go straight to the channel refresh check at the end.
            if (element.isChild(BoxElement))
            {
                switch (action)
                {
                    case BoxElementAction.New:              // user created a channel (used for the timing filter list, no need here)
                    case BoxElementAction.Loaded:           // channel(s) have been loaded - ok, CAUTION: see below in the section 'standard action processing after cmd execution'
                    case BoxElementAction.Deleted:          // user deleted a channel (used for the timing filter list, no need here)
                    case BoxElementAction.Replaced:         // channel have been replaced
                        {
                            // Only menu elements affect the tree; other child elements with these
                            // actions reach the end without any update.
                            if (element is MenuElement)
                            {
                                try
                                {
                                    // to avoid recursion through handling events
                                    tvMenuItems.AfterSelect -= TvMenuItemsAfterSelect;

                                    // A full rebuild; AfterSelect is detached so clearing and
                                    // refilling the nodes does not run the selection handler, and
                                    // the finally block reattaches it even if the rebuild throws,
                                    // for example from GetRootPage.
                                    UpdateTreeView();
                                }
                                finally
                                {
                                    // to avoid recursion through handling events
                                    tvMenuItems.AfterSelect += TvMenuItemsAfterSelect;
                                }

                                // select elements
                                //
                                // no event raised? so proceed!
                                tvMenuItems.SelectedNode = TryToGetNodeByTag(tvMenuItems.Nodes[0], element as MenuElement);
                            }
                        }
                        break;

                    case BoxElementAction.Renamed:
                        {
                            // rename on menu item level results in a <MenuElement>.Changed event leading to a (hopefully) redundant tree view update
                            //
                            // but rename on menu page level (there is a myTreeViewNodeEdited event for the menu page node - see project dependency view) results here in only a Renamed event
                            //
                            //-       element  {Object}    RaceCon.Model.BoxElement {TorleTo.Display.Menu.MenuPage}   
                            //-       action    Renamed (3) RaceCon.Model.BoxElementAction
                            if (element is MenuElement)
                            {
                                // Stays null if the renamed element has no node in the current
                                // tree, so the selection is cleared after the rebuild.
                                RaceCon.Model.BoxElement selectedMenuElement = null;

                                try
                                {
                                    // to avoid recursion through handling events
                                    tvMenuItems.AfterSelect -= TvMenuItemsAfterSelect;

                                    // The neighbour is taken from the old tree before it is
                                    // rebuilt: previous sibling first, then next sibling, then
                                    // parent. For children A, B, C with B renamed, A is chosen;
                                    // for A it is B; for an only child, its parent.
                                    TreeNode tnActual = TryToGetNodeByTag(tvMenuItems.Nodes[0], element);

                                    if (tnActual != null)
                                    {
                                        // choose previous menu element
                                        selectedMenuElement = tnActual.PrevNode?.Tag as RaceCon.Model.BoxElement;

                                        // choose next element if there is no previous element
                                        if (selectedMenuElement == null)
                                            selectedMenuElement = tnActual.NextNode?.Tag as RaceCon.Model.BoxElement;

                                        // choose parent element if there is neither a previous nor a next element
                                        if (selectedMenuElement == null && tnActual.Parent != null)
                                            selectedMenuElement = tnActual.Parent.Tag as RaceCon.Model.BoxElement;
                                    }

                                    // Rebuilt only after the neighbour lookup, because the old
                                    // nodes are discarded here.
                                    UpdateTreeView();
                                }
                                finally
                                {
                                    // to avoid recursion through handling events
                                    tvMenuItems.AfterSelect += TvMenuItemsAfterSelect;

                                    // select elements
                                    //
                                    // no event raised? so proceed!
                                    tvMenuItems.SelectedNode = TryToGetNodeByTag(tvMenuItems.Nodes[0], selectedMenuElement);
                                    // Called directly so that toolbar button states and the model
                                    // selection follow the new node even when assigning
                                    // SelectedNode raises no AfterSelect event.
                                    TvMenuItemsAfterSelect(this, new TreeViewEventArgs(tvMenuItems.SelectedNode));
                                }
                            }
                        }
                        break;

                    // Every branch of this case returns, so the channel refresh at the end is
                    // reached for ChildElementChanged only when the element is not below this
                    // sheet's element.
                    case BoxElementAction.ChildElementChanged:
                    case BoxElementAction.ChildElementRemoved:

                        // rename a menu item will end up in a child element changed case
                        if (element is MenuElement)
                        {
                            // just plan an update
                            updateTreeviewRequired = true;
                            // Deferred to onIdle, so a series of menu changes causes only one
                            // rebuild.
                            return;
                        }
                        else if (element is ChannelToDisplay)
                        {
                            // Handed to the edit panel only; the tree and combo boxes are left as
                            // they are.
                            pnlMenuItem.ElementUpdate(element, action);
                            return;
                        }
                        else if (element is BaseChannelRef)
                        {
                            // A channel reference change can alter what the combo boxes show as
                            // selected; the reload waits for onIdle.
                            updateContentRequired = true;
                            return;
                        }
                        // Other child elements need no update in this sheet.
                        return;

                    default:
                        break;
                }
            }

            //
            // standard action processing after cmd execution
            //

            if (action == BoxElementAction.ChildElementChanged && element is Channel)
            {
                // a value may have changed
                tlpTop.Refresh();
                // Repainting suffices here; no items are reloaded and no selection changes.
                pnlMenuItem.Refresh();
            }
        }

        /// <inheritdoc/>
        public override void ElementSelect(object sender, BoxElementSet boxElementSet, SelectionChangeMode selectionChangeMode)
        {
            base.ElementSelect(sender, boxElementSet, selectionChangeMode);

            if (!IsHandleCreated)
                return;

            // Only the first element of the set counts, and only when it is a menu element below
            // this sheet's element; tree and edit panel then follow the same selection.
            MenuElement menuElement = boxElementSet.getFirstKey() as MenuElement;
            if (menuElement != null && menuElement.isChild(BoxElement))
            {
                // If the element has no node, TryToGetNodeByTag returns null and the tree
                // selection is cleared.
                tvMenuItems.SelectedNode = TryToGetNodeByTag(tvMenuItems.Nodes[0], menuElement);
                pnlMenuItem.ElementSelect(sender, boxElementSet, selectionChangeMode);
            }
        }

        /// <inheritdoc/>
        public override void onIdle(uint idleCounter)
        {
            base.onIdle(idleCounter);

            if (!IsHandleCreated)
                return;

            // The selection is remembered by its tagged model element, since UpdateTreeView
            // replaces every node; afterwards the node with the same tag is selected again, or
            // none if the element is gone.
            if (updateTreeviewRequired)
            {
                updateTreeviewRequired = false;

                BoxElement tnSelectedMenuElement = tvMenuItems.SelectedNode?.Tag as BoxElement;

                try
                {
                    UpdateTreeView();
                }
                finally
                {
                    // select elements
                    //
                    // no event raised? so proceed!
                    if (tnSelectedMenuElement != null)
                        tvMenuItems.SelectedNode = TryToGetNodeByTag(tvMenuItems.Nodes[0], tnSelectedMenuElement);
                }
            }

            // Handled after the tree update; each flag is cleared before its work runs, so a
            // change reported meanwhile sets it again for the next idle call.
            if (updateContentRequired)
            {
                updateContentRequired = false;
                UpdateContent();
            }

            // The edit panel gets its idle processing on every call, whether or not a flag was
            // set.
            pnlMenuItem.OnIdle();
        }

        private void UpdateTreeView()
        {
            // Drawing stays suspended for the whole rebuild and is resumed in finally, even when
            // GetRootPage throws.
            tvMenuItems.SuspendDrawing();

            // Expansion state is read only when the tree holds exactly one root node, as each
            // earlier rebuild leaves it; on the first build the set is empty.
            try
            {
                // save which elements have been expanded
                var startNodes = tvMenuItems.Nodes.Count == 1 ? GetExpandedElements(tvMenuItems.Nodes[0]) : new HashSet<BoxElement>();

                // fill tree
                MenuPage rootMenu = GetRootPage(BoxElement);
                var rootPageNode = new TreeNode(rootMenu.Name, 0, 0)
                {
                    Tag = rootMenu
                };
                // Old nodes are cleared only after their expansion state and the root page were
                // read, and the root node joins the view before its children are filled, so Expand
                // in FillRootMenuTree acts on nodes already in the view.
                tvMenuItems.Nodes.Clear();
                tvMenuItems.Nodes.Add(rootPageNode);
                FillRootMenuTree(rootPageNode, startNodes);
            }
            finally
            {
                tvMenuItems.ResumeDrawing(true);
            }
        }

        private static MenuPage GetRootPage(RaceCon.Model.BoxElement menu)
        {
            List<MenuPage> allMenuPages = menu.getDirectBoxElementList<MenuPage>();
            // Exactly one direct MenuPage must exist below the menu; with none or with two or more
            // the rebuild stops with an InvalidOperationException.
            if (allMenuPages.Count != 1)
                throw new InvalidOperationException("A single root page does not exist meaning that the Menu migration has failed (or was incorrect) (see Menu.checkProjectLoadState). This should never happen. Please report this error.");
            return allMenuPages[0];
        }

        private static void FillRootMenuTree(TreeNode rootPageNode, ICollection<RaceCon.Model.BoxElement> elementsToExpand)
        {
            // Walks the model depth first with an explicit stack instead of recursion. Each popped
            // node gets one child node per direct menu element of its tag, added in model order,
            // and each child is pushed to be filled later, so sibling order in the tree matches
            // the model although siblings are processed last to first.
            var stack = new Stack<TreeNode>();
            stack.Push(rootPageNode);

            while (stack.Any())
            {
                TreeNode node = stack.Pop();
                RaceCon.Model.BoxElement be = (RaceCon.Model.BoxElement)node.Tag;
                List<MenuElement> children = be.getDirectBoxElementList<MenuElement>();

                foreach (MenuElement child in children)
                {
                    // The element itself is skipped when it appears in its own list of direct menu
                    // elements; otherwise it would get a node for itself and the loop would never
                    // end.
                    if (child == be)
                        continue;
                    int imageIndex = child is MenuPage ? (int)DisplayMenuCtrlTreeViewImage.MenuPage : (int)DisplayMenuCtrlTreeViewImage.MenuItem;
                    var childNode = new TreeNode(child.Name, imageIndex, imageIndex) { Tag = child };
                    node.Nodes.Add(childNode);
                    stack.Push(childNode);
                }

                // Expansion is restored after the children are added, since a node without
                // children cannot show as expanded; matching by model element survives the
                // replacement of every node.
                if (elementsToExpand.Contains(be))
                {
                    node.Expand();
                }
            }
        }

        private HashSet<BoxElement> GetExpandedElements(TreeNode startNode)
        {
            // Every node built by FillRootMenuTree carries a BoxElement tag, which the Cast relies
            // on.
            IEnumerable<BoxElement> nodeList = IterateOverTreeViewNodes(startNode)
                .Where(node => node.IsExpanded)
                .Select(node => node.Tag)
                .Cast<BoxElement>();

            // A set keeps the Contains test cheap while FillRootMenuTree checks every node.
            return new HashSet<BoxElement>(nodeList);
        }

        /// <summary>
        /// Lazy traversal: a node is yielded after its children are pushed, so parents come before
        /// their descendants, while siblings are visited from last to first.
        /// </summary>
        internal static IEnumerable<TreeNode> IterateOverTreeViewNodes(TreeNode root)
        {
            var stack = new Stack<TreeNode>();
            stack.Push(root);

            while (stack.Any())
            {
                TreeNode node = stack.Pop();

                foreach (TreeNode childNode in node.Nodes)
                    stack.Push(childNode);

                yield return node;
            }
        }

        /// <summary>
        /// Recursive depth-first search returning the first node, in pre-order, whose tag equals
        /// the given element.
        /// </summary>
        private TreeNode TryToGetNodeByTag(TreeNode startNode, RaceCon.Model.BoxElement tag)
        {
            if (startNode == null)
                return null;

            // The static Equals also accepts a null tag; since every node built here has a tag,
            // searching for null finds nothing and callers end up clearing the selection.
            if (Equals(startNode.Tag, tag))
                return startNode;

            foreach (TreeNode childNode in startNode.Nodes)
            {
                TreeNode node = TryToGetNodeByTag(childNode, tag);

                if (node != null)
                    return node;
            }

            return null;
        }

        private void UpdateContent()
        {
            // If writing SelectedItem raises ValueChanged, the handlers find the selection equal
            // to the model value and add no command.
            cmbSignalShowMenu.SelectedItem = menu.ShowMenuChannel;
            cmbSignalHideMenu.SelectedItem = menu.HideMenuChannel;
            cmbSignalKeyUp.SelectedItem = menu.KeyUpChannel;
            cmbSignalKeyDown.SelectedItem = menu.KeyDownChannel;
            cmbSignalSelect.SelectedItem = menu.SelectChannel;

            // Protection disables all five selectors together; the tree toolbar is governed
            // separately in TvMenuItemsAfterSelect.
            bool isProtected = BoxElement.IsProtected();
            cmbSignalShowMenu.Enabled = !isProtected;
            cmbSignalHideMenu.Enabled = !isProtected;
            cmbSignalKeyUp.Enabled = !isProtected;
            cmbSignalKeyDown.Enabled = !isProtected;
            cmbSignalSelect.Enabled = !isProtected;
        }

        private void TsbMenuItemAddPageClick(object sender, EventArgs e)
        {
            // The page starts with an empty name; AddNewMenuElement replaces it with one derived
            // from the default page name.
            AddNewMenuElement(new MenuPage(string.Empty), Properties.Resources.strDisplayMenuPageDefaultName);
        }

        private void TsbMenuItemAddItemClick(object sender, EventArgs e)
        {
            // A new item starts with a label function holding the default label text.
            AddNewMenuElement(new MenuItem(string.Empty, new MenuFunctionLabel(Properties.Resources.strFunctionLabelDefaultValue)), Properties.Resources.strDisplayMenuItemDefaultName);
        }

        private void AddNewMenuElement(MenuElement newMenuElement, string desiredName)
        {
            // The edit panel is validated before the command is pushed, as in both move handlers.
            pnlMenuItem.Validate();

            RaceCon.Model.BoxElement node = GetNewMenuElementParent();
            if (node != null)
            {
                // The name is resolved against the chosen parent before the command is created, so
                // the command adds an already named element.
                newMenuElement.Name = newMenuElement.GetValidName(desiredName, node);
                // The tree is not touched here; when ElementUpdate later receives New for a menu
                // element, it rebuilds the tree and selects that element.
                CmdStack.add(new CmdAddNode(node, newMenuElement), true);
            }
        }

        private RaceCon.Model.BoxElement GetNewMenuElementParent()
        {
            // A selected item adds to its page, so the new element becomes its sibling; any other
            // BoxElement tag, including the root page, becomes the parent itself. With no
            // selection nothing is added.
            object selectedTag = tvMenuItems.SelectedNode?.Tag;

            // if selected node is a menu item: return its parent (should be a menu page)
            if (selectedTag is MenuItem menuItem)
                return menuItem.getParent<MenuPage>();
            // if selected node is a menu page then return it
            else if (selectedTag is RaceCon.Model.BoxElement menuPage)
                return menuPage;

            return null;
        }

        private void TsbMenuItemRemoveClick(object sender, EventArgs e)
        {
            // Protected elements are left alone; deletion runs through the element's own delete
            // handler rather than a command built here.
            if (tvMenuItems.SelectedNode?.Tag is MenuElement menuElement && !menuElement.IsProtected())
                menuElement.menuHandlerDelete(this, EventArgs.Empty);
        }

        private void TsbMenuItemMoveUpClick(object sender, EventArgs e)
        {
            // The from-index comes from the parent's full ChildElements list, while currentIndex
            // comes from getParentIndex<MenuElement>. Example: currentIndex 2 formats the
            // description with 3 and 2, the one-based old and new positions.
            MenuElement menuElement = tvMenuItems.SelectedNode.Tag as MenuElement;
            if (menuElement == null)
                return;

            pnlMenuItem.Validate();

            int currentIndex = menuElement.getParentIndex<MenuElement>();
            int newIndex = menuElement.GetPreviousIndex<MenuElement>();

            CmdStack.add(new CmdIndexChanged(menuElement,
                                             menuElement.Parent.ChildElements.IndexOf(menuElement),
                                             newIndex,
                                             string.Format(Properties.Resources.strMenuItemIndexChangedDescription, menuElement, currentIndex + 1, currentIndex)), true);
        }

        private void TsbMenuItemMoveDownClick(object sender, EventArgs e)
        {
            // Same pattern as moving up, with GetNextIndex; for currentIndex 2 the description is
            // formatted with positions 3 and 4.
            MenuElement menuElement = tvMenuItems.SelectedNode.Tag as MenuElement;
            if (menuElement == null)
                return;

            pnlMenuItem.Validate();
            int currentIndex = menuElement.getParentIndex<MenuElement>();
            int newIndex = menuElement.GetNextIndex<MenuElement>();

            CmdStack.add(new CmdIndexChanged(menuElement,
                                             menuElement.Parent.ChildElements.IndexOf(menuElement),
                                             newIndex,
                                             string.Format(Properties.Resources.strMenuItemIndexChangedDescription, menuElement, currentIndex + 1, currentIndex + 2)), true);
        }

        private void TvMenuItemsAfterSelect(object sender, TreeViewEventArgs e)
        {
            // parentIsProtected is computed from the selected element itself; with nothing
            // selected it is false, so both add buttons are enabled.
            MenuElement selectedMenuElement = tvMenuItems.SelectedNode?.Tag as MenuElement;
            bool parentIsProtected = selectedMenuElement?.IsProtected() ?? false;
            tsbMenuItemAddPage.Enabled = !parentIsProtected;
            tsbMenuItemAddItem.Enabled = !parentIsProtected;
            // Remove stays disabled for the root page, whose parent is the Menu.
            tsbMenuItemRemove.Enabled = !parentIsProtected && selectedMenuElement != null && !(selectedMenuElement.Parent is Menu);

            int index = selectedMenuElement?.getParentIndex<MenuElement>() ?? 0;

            // One is subtracted only under a page: a list count of 4 gives maxCount 3, so move
            // down is enabled for indexes 0 and 1 but not 2. For the root page, under the Menu, no
            // subtraction happens.
            int maxCount = selectedMenuElement?.Parent?.getDirectBoxElementList<MenuElement>().Count ?? 0;
            if (selectedMenuElement?.Parent is MenuPage)
                maxCount--;
            tsbMenuItemMoveUp.Enabled = !parentIsProtected && selectedMenuElement != null && index > 0;
            tsbMenuItemMoveDown.Enabled = !parentIsProtected && selectedMenuElement != null && index < (maxCount - 1);

            // falls es zum Selektieren eines nicht mehr vorhandenen
            // Menu Elements kommt, dann wird stattdessen das aktuelle Menu
            // markiert. Wird verwendet im Loop "Selektiertes MenuElement
            // in neues Menu übernehmen".
            BoxElement.selectedBoxElement(this, selectedMenuElement ?? BoxElement);
        }

        private void AddChannelCondition(object sender, ImageItemEventArgs e)
        {
            AddChannelCondition<ConditionSourceEvaluation>(e.Control);
        }

        private void AddChannelConditionCombination(object sender, ImageItemEventArgs e)
        {
            AddChannelCondition<ConditionSourceCombination>(e.Control);
        }

        private void AddChannelCondition<T>(ComboBoxEdit comboBoxEdit) where T : ConditionSourceBase
        {
            // Returns null when no source was created; the combo box is then left unchanged.
            T conditionChannelToDisplay = platformDevice?.addPinlessSource<T>(ParentForm);
            if (conditionChannelToDisplay == null)
                return;

            // Hier wird der Combo-Inhalt neu abgeholt damit der neu erzeugte
            // Test-Source aber auch der Copy-Channel drin sind. Es darf nicht
            // mit hinzufügen gearbeitet werden, weil der neue alte Inhalt
            // wieder weggetan werden muss wenn der User abbricht.
            FillCombobox(comboBoxEdit);
            // The box selects the Channel child of the new source, not the source itself.
            comboBoxEdit.SelectedItem = conditionChannelToDisplay.getDirectBoxElement<Channel>();
        }

        /// <summary>
        /// Both click entries call AddChannelCondition on the clicked combo box, creating an
        /// evaluation source or a combination source.
        /// </summary>
        private void InitializeChannelComboBoxes()
        {
            // buttom (+) to add a channel 'condition' or 'combination' is created; after the combobox items are added these button(s) will appear as virtual entries at the end of the items list
            var virtualItems = new List<ClickListItem>()
            {
                new ClickListItem(Properties.Resources.strAddCondition, AddChannelCondition, Properties.Resources.add_condition_channel),
                new ClickListItem(Properties.Resources.strAddConditionCombination, AddChannelConditionCombination, Properties.Resources.add_condition_channel),
            };

            // One channel list is built and shared by the first fill of all five boxes; each
            // DropDown then refills its own box from a fresh list, so channels added later appear.
            List<object> inputChannelItems = GetInputChannelItems();

            FillCombobox(cmbSignalShowMenu, inputChannelItems, virtualItems);
            cmbSignalShowMenu.DropDown += FillCombobox;

            FillCombobox(cmbSignalHideMenu, inputChannelItems, virtualItems);
            cmbSignalHideMenu.DropDown += FillCombobox;

            FillCombobox(cmbSignalKeyUp, inputChannelItems, virtualItems);
            cmbSignalKeyUp.DropDown += FillCombobox;

            FillCombobox(cmbSignalKeyDown, inputChannelItems, virtualItems);
            cmbSignalKeyDown.DropDown += FillCombobox;

            FillCombobox(cmbSignalSelect, inputChannelItems, virtualItems);
            cmbSignalSelect.DropDown += FillCombobox;
        }

        private void FillCombobox(object sender, EventArgs e)
        {
            // Drop-down refills go through the overload without a click list, so fillItemList is
            // called with the channels alone.
            FillCombobox((ComboBoxEdit)sender);
        }

        private void FillCombobox(ComboBoxEdit comboBoxEdit, List<ClickListItem> clickListItems = null)
        {
            // Fetches a fresh channel list on each call.
            FillCombobox(comboBoxEdit, GetInputChannelItems(), clickListItems);
        }

        private void FillCombobox(ComboBoxEdit comboBoxEdit, List<object> inputChannelItems, List<ClickListItem> clickListItems)
        {
            if (clickListItems == null)
            {
                comboBoxEdit.fillItemList(inputChannelItems);
            }
            else
            {
                comboBoxEdit.fillItemList(inputChannelItems, clickListItems.ToArray());
            }
        }

        private List<object> GetInputChannelItems()
        {
            var availableChannels = new List<object>();

            // Without a platform device the list holds only the leading empty-string entry.
            if (platformDevice != null)
                availableChannels.AddRange(platformDevice.getAvailableInputBooleanChannels(AvailableChannelsMode.SourcesAndChannelsAccepted, false, true, null).ToArray());

            // Inserted after the channels are added, so it is always the first entry.
            availableChannels.Insert(0, string.Empty);

            return availableChannels;

        }

        private void CmbSignalShowMenuValueChanged(object sender, EventArgs e)
        {
            // A command is created only for a real change, which keeps values written back by
            // UpdateContent off the command stack; nameof ties the command to the matching Menu
            // property, and the next four handlers follow the same pattern.
            Channel channel = menu.ShowMenuChannel;
            if (!Equals(channel, cmbSignalShowMenu.SelectedItem))
                CmdStack.add(new CmdValueChanged((BoxElement)menu, nameof(Menu.ShowMenuChannel), channel, cmbSignalShowMenu.SelectedItem), true);
        }

        private void CmbSignalHideMenuValueChanged(object sender, EventArgs e)
        {
            Channel channel = menu.HideMenuChannel;
            if (!Equals(channel, cmbSignalHideMenu.SelectedItem))
                CmdStack.add(new CmdValueChanged((BoxElement)menu, nameof(Menu.HideMenuChannel), channel, cmbSignalHideMenu.SelectedItem), true);
        }

        private void CmbSignalKeyUpValueChanged(object sender, EventArgs e)
        {
            Channel channel = menu.KeyUpChannel;
            if (!Equals(channel, cmbSignalKeyUp.SelectedItem))
                CmdStack.add(new CmdValueChanged((BoxElement)menu, nameof(Menu.KeyUpChannel), channel, cmbSignalKeyUp.SelectedItem), true);
        }

        private void CmbSignalKeyDownValueChanged(object sender, EventArgs e)
        {
            Channel channel = menu.KeyDownChannel;
            if (!Equals(channel, cmbSignalKeyDown.SelectedItem))
                CmdStack.add(new CmdValueChanged((BoxElement)menu, nameof(Menu.KeyDownChannel), channel, cmbSignalKeyDown.SelectedItem), true);
        }

        private void CmbSignalSelectValueChanged(object sender, EventArgs e)
        {
            Channel channel = menu.SelectChannel;
            if (!Equals(channel, cmbSignalSelect.SelectedItem))
                CmdStack.add(new CmdValueChanged((BoxElement)menu, nameof(Menu.SelectChannel), channel, cmbSignalSelect.SelectedItem), true);
        }

        private void CmbEditButtonClicked(object sender, EventArgs e)
        {
            ComboBoxEdit cmbSender = sender as ComboBoxEdit;

            // Only when the selected element reports an edit are the sender and all five boxes
            // repainted, as the same element may be selected in several of them.
            if (cmbSender?.SelectedItem is BoxElement be && be.RequestEditing(sender))
            {
                cmbSender.Refresh();
                cmbSignalShowMenu.Refresh();
                cmbSignalKeyUp.Refresh();
                cmbSignalKeyDown.Refresh();
                cmbSignalSelect.Refresh();
                cmbSignalHideMenu.Refresh();
            }
        }

        private void CmsMenuItemOpening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Items are rebuilt on every opening from the selected element's context items for the
            // sheet page type; with no selected BoxElement the opening is cancelled, so no empty
            // menu appears.
            cmsMenuItem.Items.Clear();

            if (tvMenuItems.SelectedNode?.Tag is RaceCon.Model.BoxElement be)
                cmsMenuItem.Items.AddRange(be.getCMItems(RibbonPageType.Sheet).ToArray());
            else
                e.Cancel = true;
        }

        private void TvMenuItemsNodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Any mouse click, including a right click, selects the node, so the context menu and
            // toolbar act on the clicked node.
            tvMenuItems.SelectedNode = e.Node;
        }

        private void TvMenuItemsKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                if (tvMenuItems.SelectedNode != null)
                {
                    MenuElement menuElement = tvMenuItems.SelectedNode.Tag as MenuElement;

                    // Unlike the toolbar remove button, which checks IsProtected, the Delete key
                    // checks canDelete before calling the same delete handler.
                    if (menuElement != null && menuElement.canDelete())
                        menuElement.menuHandlerDelete(sender, EventArgs.Empty);
                }
            }
        }
    }
}
