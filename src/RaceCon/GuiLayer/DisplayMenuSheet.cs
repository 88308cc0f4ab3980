/*
 * Edits one Menu element through three linked parts: a tree of its pages, items and ABS entries,
 * an edit panel for the selected node, and five combos that bind the menu's signal channels. Model
 * notifications arrive in ElementUpdate. Adds and deletes rebuild the tree at once so that the new
 * or neighbouring node can be selected; other changes only set a flag that onIdle handles later.
 * The tree's AfterSelect handler sets which toolbar buttons are enabled, feeds the edit panel and,
 * while the tree has focus, passes the selection on to the model. Tree work waits until the
 * control handle exists, and OnHandleCreated forces the first rebuild.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraEditors;

using GardeVik;

using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;

using ComboBoxEdit = GardeVik.ComboBoxEdit;
using Menu = RaceCon.Model.Menu;
using MenuItem = RaceCon.Model.MenuItem;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Sheet for the driver menu of a DDU10 display. It shows the menu pages, items and ABS entry
    /// as a tree and edits the five signals that drive the menu. Every edit goes through CmdStack,
    /// and tree and combo refreshes are queued in flags and run in onIdle.
    /// </summary>
    public sealed class DisplayMenuSheet : BaseSheet
    {
        /// <summary>
        /// Set when the tree must be rebuilt. onIdle clears it and calls RebuildTreeAndSelection,
        /// which keeps the current selection if its element still has a node.
        /// </summary>
        private bool updateTreeviewRequired;

        /// <summary>
        /// Set when a channel reference changed. onIdle clears it and reloads the five combos from
        /// the menu through UpdateContent.
        /// </summary>
        private bool updateContentRequired;

        /// <summary>
        /// Set when a channel lost a child. onIdle clears it and repaints the signal table and the
        /// edit panel.
        /// </summary>
        private bool refreshRequired;

        /// <summary>
        /// Passed to fillItemList together with the channel list each time FillCombobox fills a
        /// combo.
        /// </summary>
        private readonly ClickListItem[] clickListItems;

        /// <summary>
        /// Owns the context menu, image list and tooltip controller created in InitializeComponent;
        /// Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Each of the five signal combos pushes a CmdValueChanged for its own menu property when
        /// its selection differs from the model, and UpdateContent writes the model's values back
        /// into them.
        /// </summary>
        private GardeVik.ComboBoxEdit cmbSignalShowMenu;
        private GardeVik.ComboBoxEdit cmbSignalHideMenu;
        private GardeVik.ComboBoxEdit cmbSignalKeyUp;
        private GardeVik.ComboBoxEdit cmbSignalKeyDown;
        private GardeVik.ComboBoxEdit cmbSignalSelect;
        /// <summary>
        /// InitializeComponent creates all toolbar buttons disabled. TvMenuItemsAfterSelect
        /// recomputes their Enabled state on every tree selection, and also the Visible state of
        /// tsbAddABS.
        /// </summary>
        private System.Windows.Forms.ToolStripButton tsbAddPage;
        private System.Windows.Forms.ToolStripButton tsbAddABS;
        private System.Windows.Forms.ToolStripButton tsbRemove;
        private System.Windows.Forms.ToolStripButton tsbMoveUp;
        private System.Windows.Forms.ToolStripButton tsbMoveDown;
        private DevExpress.XtraEditors.LabelControl lblChannelSelect;
        private DevExpress.XtraEditors.LabelControl lblCloseChannel;
        private DevExpress.XtraEditors.LabelControl lblMoveUpchannel;
        private DevExpress.XtraEditors.LabelControl lblMoveDownChannel;
        private DevExpress.XtraEditors.LabelControl lblOpenChannel;
        private System.Windows.Forms.ImageList imlMenuItems;
        /// <summary>
        /// The root node carries the menu's direct MenuPage. Every node's Tag holds its
        /// MenuElement, which TryGetNodeByTag, the toolbar handlers and the context menu read back.
        /// </summary>
        private GardeVik.SystemTreeView tvMenuItems;
        /// <summary>
        /// Gets the selected element, property changes of menu elements and an OnIdle call on every
        /// idle pass. Validate is called on it before adds and moves.
        /// </summary>
        private MenuItemEditPanel pnlMenuItem;
        private System.Windows.Forms.ToolStripButton tsbAddItem;
        private System.Windows.Forms.ContextMenuStrip cmsMenuItem;
        private System.Windows.Forms.PictureBox pbxGlobalChannelInfo;
        private DevExpress.XtraEditors.LabelControl lblGlobalChannelInfo;
        private System.Windows.Forms.PictureBox pbxInfoOpenChannel;
        private System.Windows.Forms.PictureBox pbxInfoSelectChannel;
        private System.Windows.Forms.PictureBox pbxInfoMoveDownChannel;
        private System.Windows.Forms.PictureBox pbxInfoMoveUpChannel;
        private System.Windows.Forms.PictureBox pbxInfoCloseChannel;
        private DevExpress.Utils.ToolTipController tltController;
        private System.Windows.Forms.TableLayoutPanel tlpTop;

        /// <summary>
        /// Null when BoxElement is not a Menu.
        /// </summary>
        private Menu menu { get { return BoxElement as Menu; } }

        /// <summary>
        /// Looked up from the sheet's element on every use, not cached.
        /// </summary>
        private DDU10 Ddu10 { get { return BoxElement?.getDevice() as DDU10; } }

        /// <summary>
        /// Empty at first. Cleared and refilled from MenuABS.GetUsedCANIds whenever a property of
        /// the owning DDU10 changes.
        /// </summary>
        private readonly List<uint> UsedABSCANIDs = new List<uint>();

        /// <summary>
        /// Builds only the controls. Without a BoxElement, both menu and Ddu10 are null.
        /// </summary>
        private DisplayMenuSheet()
        {
            InitializeComponent();
        }

        /// <summary>The menu editor of a DDU10 display, as its display view opens it.</summary>
        public DisplayMenuSheet(BaseView view, Menu menu) : base(view, menu)
        {
            // Builds only the controls. The tree stays empty until OnHandleCreated runs the first
            // rebuild.
            InitializeComponent();
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            updateTreeviewRequired = true;

            // Runs the pending rebuild right away so the tree has its root node before Nodes[0] is
            // used below. Without it, Nodes[0] on the empty collection would throw.
            onIdle(0);

            // BeginUpdate and EndUpdate suppress redrawing while all nodes expand and the root is
            // scrolled into view.
            tvMenuItems.BeginUpdate();
            tvMenuItems.ExpandAll();
            tvMenuItems.Nodes[0].EnsureVisible();
            tvMenuItems.EndUpdate();
        }

        #region Implementation of IElementListener

        public override void ElementUpdate(BoxElement element, BoxElementAction action)
        {
            base.ElementUpdate(element, action);

            // Notifications that arrive before the handle exists are dropped. The first rebuild in
            // OnHandleCreated reads the model as it is at that time.
            if (!IsHandleCreated)
                return;

            // Only two outside events matter here: deletion of a channel's child, and property
            // changes on the DDU10 itself.
            if (!element.isChild(BoxElement))
            {
                // Refresh the panel if a child of a channel has been deleted
                if (action == BoxElementAction.DeleteChild && element is Channel)
                    refreshRequired = true;

                // Update the list of used ABS CANIDs when the device has changed
                if (element == Ddu10 && action == BoxElementAction.PropertyChanged)
                {
                    // The list is cleared before refilling. If GetUsedCANIds returns null, it
                    // stays empty and the tooltip is not refreshed.
                    this.UsedABSCANIDs.Clear();
                    IEnumerable<uint> ids = MenuABS.GetUsedCANIds(Ddu10.DLP);
                    if (ids != null)
                    {
                        this.UsedABSCANIDs.AddRange(ids);
                        pnlMenuItem.UpdateToolTip();
                    }
                    // A device property change may change ABS availability, so the tree must be
                    // rebuilt.
                    updateTreeviewRequired = true;
                }

                // Elements outside this menu never reach the switch below.
                return;
            }

            // Adds and deletes rebuild at once so the affected node can be selected; other changes
            // are deferred to onIdle.
            switch (action)
            {
                // For New, CreateChild and Paste the tree is rebuilt first so that the added
                // element has a node to select. An element without a node, such as an ABS entry
                // the DLP doesn't support, leaves the selection empty.
                case BoxElementAction.New:
                case BoxElementAction.CreateChild:
                case BoxElementAction.Paste:
                    if (element is MenuElement elemAdded)
                    {
                        this.RebuildTree();
                        tvMenuItems.SelectedNode = TryGetNodeByTag(elemAdded);
                    }
                    break;

                // The node is looked up before the rebuild, while the old tree still holds it, so
                // its siblings and parent can still be read.
                case BoxElementAction.Delete:
                    if (element is MenuElement elemRemoved)
                        this.RebuildTreeAndSelection(TryGetNodeByTag(elemRemoved));
                    break;

                case BoxElementAction.DeleteChild:
                    // Rebuild is deferred to onIdle.
                    if (element is MenuElement)
                        updateTreeviewRequired = true;
                    break;

                // Changes to ChannelToDisplay and MenuElement go straight to the edit panel; the
                // tree is not rebuilt for them.
                case BoxElementAction.PropertyChanged:
                    // Channel references only refresh the combos, on the next idle pass.
                    if (element is ChannelToDisplay || element is MenuElement)
                        pnlMenuItem.ElementUpdate(element);
                    else if (element is BaseChannelRef)
                        updateContentRequired = true;

                    break;
            }
        }

        public override void ElementSelect(object sender, BoxElementSet boxElementSet, SelectionChangeMode selectionChangeMode)
        {
            base.ElementSelect(sender, boxElementSet, selectionChangeMode);

            // Ignores selections that are not menu elements or that belong to another menu.
            if (!IsHandleCreated || !(boxElementSet.getFirstKey() is MenuElement menuElement) || !menuElement.isChild(BoxElement))
                return;

            // This assignment raises AfterSelect. That handler only passes the selection back to
            // the model while the tree has focus, so a selection made elsewhere does not echo.
            tvMenuItems.SelectedNode = TryGetNodeByTag(menuElement);
        }

        /// <summary>
        /// Runs on every idle pass. The tree is rebuilt before the combos are reloaded, and
        /// pnlMenuItem.OnIdle runs on every pass whether or not a flag was set.
        /// </summary>
        public override void onIdle(uint idleCounter)
        {
            base.onIdle(idleCounter);

            if (!IsHandleCreated)
                return;

            // Each flag is reset before its work runs, so a flag set again during that work
            // survives to the next idle pass.
            if (updateTreeviewRequired)
            {
                updateTreeviewRequired = false;
                this.RebuildTreeAndSelection();
            }

            if (updateContentRequired)
            {
                updateContentRequired = false;
                UpdateContent();
            }

            if (refreshRequired)
            {
                refreshRequired = false;
                tlpTop.Refresh();
                pnlMenuItem.Refresh();
            }

            pnlMenuItem.OnIdle();
        }

        #endregion

        /// <summary>
        /// Searches the whole tree. Returns null for a null tag or an element without a node.
        /// </summary>
        private TreeNode TryGetNodeByTag(MenuElement tag)
        {
            // enumNodes starts at Nodes[0], so this needs the root node to exist. That is why
            // OnHandleCreated rebuilds before anything else searches the tree.
            return tvMenuItems.Nodes[0].enumNodes().FirstOrDefault(x => x.Tag == tag);
        }

        /// <summary>
        /// Copies the menu's five channels into the combos and enables or disables them as a group.
        /// </summary>
        private void UpdateContent()
        {
            cmbSignalShowMenu.SelectedItem = menu.ShowMenuChannel;
            cmbSignalHideMenu.SelectedItem = menu.HideMenuChannel;
            cmbSignalKeyUp.SelectedItem = menu.KeyUpChannel;
            cmbSignalKeyDown.SelectedItem = menu.KeyDownChannel;
            cmbSignalSelect.SelectedItem = menu.SelectChannel;

            // A protected menu locks all five signal combos.
            bool isProtected = BoxElement.IsProtected();
            cmbSignalShowMenu.Enabled = cmbSignalHideMenu.Enabled = cmbSignalKeyUp.Enabled = cmbSignalKeyDown.Enabled = cmbSignalSelect.Enabled = !isProtected;
        }

        private void tsbAddPage_Click(object sender, EventArgs e)
        {
            // The new page starts with an empty name; AddNewMenuElement gives it a valid name
            // derived from the page-name resource.
            AddNewMenuElement(new MenuPage(string.Empty), App.Properties.Resources.strMenuPageName);
        }

        /// <summary>
        /// Checks run in order: a visible CAN bus, then a chosen file, then building the entry. A
        /// failure at any step returns before anything is added.
        /// </summary>
        private void tsbAddABS_Click(object sender, EventArgs e)
        {
            // Only visible CAN buses count. Ordering by InterfaceIndex makes the new ABS entry use
            // the lowest one.
            var canBusses = Ddu10.getDirectBoxElementList<CanBus>().Where(x => x.getVisibilityType(true) != VisibilityType.None).OrderBy(x => x.InterfaceIndex);
            // canBusses is a deferred LINQ query, so Any here and First below each run the filter
            // and sort again.
            if (!canBusses.Any())
            {
                MessageBox.Show(this, App.Properties.Resources.strMenuABSMissingCANBus, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            string fileName = MenuItemEditPanel.QueryABSFile(this);
            // Null or empty means the file dialog was cancelled.
            if (string.IsNullOrEmpty(fileName))
                return;

            try
            {
                // The constructor reads the file; any failure is reported with the file name only
                // and nothing is added.
                var menuABS = new MenuABS(string.Empty, fileName, canBusses.First().InterfaceIndex);
                AddNewMenuElement(menuABS, App.Properties.Resources.strMenuABSName);
            }
            catch (Exception ex)
            {
                // The message shows only the file name, without its folder, together with the
                // exception's message.
                MessageBox.Show(this, string.Format(App.Properties.Resources.strMenuABSFileError, Path.GetFileName(fileName), ex.Message), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void tsbAddItem_Click(object sender, EventArgs e)
        {
            // The new item starts with a label function whose text is the default function
            // resource string.
            AddNewMenuElement(new MenuItem(string.Empty, new MenuFunctionLabel(App.Properties.Resources.strMnuFncDefault)), App.Properties.Resources.strMnuItemName);
        }

        /// <summary>
        /// Validate runs first, then the parent is chosen. The name is made valid within that
        /// parent before the command is built, so the command adds the element under its final
        /// name.
        /// </summary>
        private void AddNewMenuElement(MenuElement newMenuElement, string desiredName)
        {
            // Lets pending edits in the panel commit before the add command goes on the stack.
            pnlMenuItem.Validate();

            var parent = GetNewMenuElementParent();
            if (parent != null)
            {
                newMenuElement.Name = newMenuElement.GetValidName(desiredName, parent);
                CmdStack.add(new CmdAddNode(parent, newMenuElement), true);
            }
        }

        /// <summary>
        /// New elements go into the selected page, or into the parent of a selected item or ABS
        /// entry. With nothing selected this returns null and nothing is added.
        /// </summary>
        private BoxElement GetNewMenuElementParent()
        {
            // Example: with an item selected inside page P the parent is P; with page P itself
            // selected the parent is also P; with the root page selected, new elements go into the
            // root page.
            var parent = tvMenuItems.SelectedNode?.Tag as BoxElement;
            if (!(parent is MenuPage))
                parent = parent?.Parent;

            return parent;
        }

        /// <summary>
        /// Deletion runs through the element's own menuHandlerDelete, with the sheet as sender.
        /// </summary>
        private void TsbMenuItemRemoveClick(object sender, EventArgs e)
        {
            // The toolbar checks IsProtected, while the Delete key checks canDelete.
            if (tvMenuItems.SelectedNode?.Tag is MenuElement selectedMenuElement && !selectedMenuElement.IsProtected())
                selectedMenuElement.menuHandlerDelete(this, EventArgs.Empty);
        }

        /// <summary>
        /// Shared by the Move up and Move down buttons; the sender picks the direction.
        /// </summary>
        private void TsbMenuItemMoveClick(object sender, EventArgs e)
        {
            if (!(tvMenuItems.SelectedNode?.Tag is MenuElement selectedMenuElement))
                return;

            pnlMenuItem.Validate();
            int parentIndex = selectedMenuElement.getParentIndex<MenuElement>();
            // The target index comes from GetPreviousIndex or GetNextIndex, which count only
            // MenuElement siblings.
            int newParentIndex = (sender == tsbMoveUp) ? selectedMenuElement.GetPreviousIndex<MenuElement>() : selectedMenuElement.GetNextIndex<MenuElement>();
            // The old position passed is the index in the full ChildElements list, while
            // parentIndex comes from getParentIndex<MenuElement>.
            CmdStack.add(new CmdIndexChanged(selectedMenuElement, selectedMenuElement.Parent.ChildElements.IndexOf(selectedMenuElement), newParentIndex, string.Format(App.Properties.Resources.strMnuIdxChg, selectedMenuElement, parentIndex + 1, parentIndex)), true);
        }

        /// <summary>
        /// Runs for every selection change, including those made in code by
        /// RebuildTreeAndSelection, ElementUpdate and ElementSelect.
        /// </summary>
        private void TvMenuItemsAfterSelect(object sender, TreeViewEventArgs e)
        {
            MenuElement selectedMenuElement = tvMenuItems.SelectedNode?.Tag as MenuElement;
            // With nothing selected this counts as unprotected, so the add buttons stay enabled.
            // GetNewMenuElementParent then returns null and a click adds nothing.
            bool isProtected = selectedMenuElement?.IsProtected() ?? false;

            tsbAddPage.Enabled = tsbAddItem.Enabled = !isProtected;

            // Visibility depends only on the device's DLP, not on the selection.
            tsbAddABS.Visible = MenuABS.IsAvailable(Ddu10.DLP);
            // At most one MenuABS per menu, and only when a visible CAN bus exists.
            tsbAddABS.Enabled = !isProtected && menu.getBoxElement<MenuABS>() == null && Ddu10.getDirectBoxElementList<CanBus>().Where(x => x.getVisibilityType(true) != VisibilityType.None).Any();
            // The page directly under the Menu cannot be removed.
            tsbRemove.Enabled = !isProtected && selectedMenuElement != null && !(selectedMenuElement.Parent is Menu);

            // With nothing selected both values are 0; the null checks below still disable both
            // move buttons.
            int selectedMenuNodeParentIndex = selectedMenuElement?.getParentIndex<MenuElement>() ?? 0;
            int selectedMenuParentCount = selectedMenuElement?.Parent?.getDirectBoxElementList<MenuElement>().Count ?? 0;
            // Inside a MenuPage one fewer position counts as movable than under the menu root. For
            // example, a page holding 4 menu elements allows Move down only at indices 0 and 1.
            if (selectedMenuElement?.Parent is MenuPage)
                --selectedMenuParentCount;

            // Example: the first sibling (index 0) cannot move up.
            tsbMoveUp.Enabled = !isProtected && selectedMenuElement != null && selectedMenuNodeParentIndex > 0;
            tsbMoveDown.Enabled = !isProtected && selectedMenuElement != null && selectedMenuNodeParentIndex < selectedMenuParentCount - 1;

            // The panel gets the selection even when it is null.
            pnlMenuItem.ElementSelect(selectedMenuElement);

            // Only selections made by the user in the focused tree are broadcast, which keeps
            // ElementSelect from echoing back. With nothing selected, the sheet's own element is
            // selected.
            if (tvMenuItems.Focused)
                BoxElement.selectedBoxElement(this, (BoxElement)selectedMenuElement ?? BoxElement);
        }

        #region Signal event handlers

        private void AddCondition<T>(object sender, ImageItemEventArgs e)
            where T : ConditionSourceBase
        {
            // Try to add a new pinless condition
            T newContion = Ddu10.addPinlessSource<T>(ParentForm);
            // Null means no pinless source was added.
            if (newContion == null)
                return;

            // Update the control and select the new item
            e.Control.fillItemList(new List<object>());
            // The combo's list is refilled before its channel is selected, so the new channel can
            // be found in it.
            e.Control.SelectedItem = newContion.getDirectBoxElement<Channel>();
        }

        /// <summary>
        /// The sender must be a ComboBoxEdit; its list is rebuilt from all boolean input channels
        /// of the device each time.
        /// </summary>
        private void FillCombobox(object sender, EventArgs e)
        {
            var enabledChannels = Ddu10.getAvailableInputBooleanChannels(AvailableChannelsMode.All);
            // The leading empty string lets the user clear the assignment.
            var items = new List<object>() { string.Empty };
            items.AddRange(enabledChannels);
            ((ComboBoxEdit)sender).fillItemList(items, clickListItems);
        }

        private void CmbSignalShowMenuValueChanged(object sender, EventArgs e)
        {
            Channel oldValue = menu.ShowMenuChannel;
            // Setting the same value again, for example from UpdateContent, pushes no command.
            if (!Equals(oldValue, cmbSignalShowMenu.SelectedItem))
                CmdStack.add(new CmdValueChanged(BoxElement, "ShowMenuChannel", oldValue, cmbSignalShowMenu.SelectedItem), true);
        }

        /// <summary>
        /// Same pattern as the show-menu handler, for HideMenuChannel.
        /// </summary>
        private void CmbSignalHideMenuValueChanged(object sender, EventArgs e)
        {
            Channel oldValue = menu.HideMenuChannel;
            if (!Equals(oldValue, cmbSignalHideMenu.SelectedItem))
                CmdStack.add(new CmdValueChanged(BoxElement, "HideMenuChannel", oldValue, cmbSignalHideMenu.SelectedItem), true);
        }

        /// <summary>
        /// Same pattern, for KeyUpChannel.
        /// </summary>
        private void CmbSignalKeyUpValueChanged(object sender, EventArgs e)
        {
            Channel oldValue = menu.KeyUpChannel;
            if (!Equals(oldValue, cmbSignalKeyUp.SelectedItem))
                CmdStack.add(new CmdValueChanged(BoxElement, "KeyUpChannel", oldValue, cmbSignalKeyUp.SelectedItem), true);
        }

        /// <summary>
        /// Same pattern, for KeyDownChannel.
        /// </summary>
        private void CmbSignalKeyDownValueChanged(object sender, EventArgs e)
        {
            Channel oldValue = menu.KeyDownChannel;
            if (!Equals(oldValue, cmbSignalKeyDown.SelectedItem))
                CmdStack.add(new CmdValueChanged(BoxElement, "KeyDownChannel", oldValue, cmbSignalKeyDown.SelectedItem), true);
        }

        /// <summary>
        /// Same pattern, for SelectChannel.
        /// </summary>
        private void CmbSignalSelectValueChanged(object sender, EventArgs e)
        {
            Channel oldValue = menu.SelectChannel;
            if (!Equals(oldValue, cmbSignalSelect.SelectedItem))
                CmdStack.add(new CmdValueChanged(BoxElement, "SelectChannel", oldValue, cmbSignalSelect.SelectedItem), true);
        }

        private void CmbEditButtonClicked(object sender, EventArgs e)
        {
            // RequestEditing returns true when the element was edited. All five combos are redrawn
            // since the edited element may be selected in any of them.
            if ((sender as ComboBoxEdit)?.SelectedItem is BoxElement selectedItem && selectedItem.RequestEditing(sender))
            {
                ((ComboBoxEdit)sender).Refresh();
                // The edited element may be selected in any of these combos, so all of them are
                // repainted.
                cmbSignalShowMenu.Refresh();
                cmbSignalKeyUp.Refresh();
                cmbSignalKeyDown.Refresh();
                cmbSignalSelect.Refresh();
                cmbSignalHideMenu.Refresh();
            }
        }

        #endregion

        #region Context menu event handlers

        private void CmsMenuItemOpening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // With no menu element selected, the context menu is suppressed. Otherwise its items
            // are rebuilt from the selected element on every opening.
            if (!(tvMenuItems.SelectedNode?.Tag is MenuElement selectedMenuElement))
            {
                e.Cancel = true;
                return;
            }
            // SuspendLayout and ResumeLayout bracket the swap of items, so the strip lays itself
            // out once.
            this.cmsMenuItem.SuspendLayout();
            this.cmsMenuItem.Items.Clear();
            this.cmsMenuItem.Items.AddRange(selectedMenuElement.getCMItems(RibbonPageType.View).ToArray());
            this.cmsMenuItem.ResumeLayout();
        }

        /// <summary>
        /// Unlike the toolbar's Remove button, this passes the tree as sender to menuHandlerDelete.
        /// </summary>
        private void TvMenuItemsKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                var selectedMenuElement = tvMenuItems.SelectedNode?.Tag as MenuElement;
                if (selectedMenuElement != null && selectedMenuElement.canDelete())
                    selectedMenuElement.menuHandlerDelete(sender, EventArgs.Empty);
            }
        }

        #endregion

        /// <summary>
        /// With no removed node the current selection is kept. Example: deleting the second of
        /// three siblings selects the first; deleting an only child selects its parent.
        /// </summary>
        private void RebuildTreeAndSelection(TreeNode removedNode = null)
        {
            MenuElement menuElementToSelect = tvMenuItems.SelectedNode?.Tag as MenuElement;
            if (removedNode != null)
            {
                // The fallback target is the previous sibling, then the next one, then the parent.
                // It must be read from the old nodes before RebuildTree discards them.
                menuElementToSelect = removedNode.PrevNode?.Tag as MenuElement ?? removedNode.NextNode?.Tag as MenuElement;
                if (menuElementToSelect == null && removedNode.Parent != null)
                    menuElementToSelect = removedNode.Parent.Tag as MenuElement;
            }

            this.RebuildTree();

            // Lookup happens in the new tree, by element reference.
            var nodeToSelect = TryGetNodeByTag(menuElementToSelect);
            // Falls back to the root when the wanted element has no node.
            this.tvMenuItems.SelectedNode = nodeToSelect ?? this.tvMenuItems.Nodes[0];
        }

        /// <summary>
        /// The top-level call (node null) clears the tree and creates the root from the sheet's
        /// direct MenuPage. Recursive calls only fill the node they are given, so BeginUpdate and
        /// EndUpdate pair up once per rebuild.
        /// </summary>
        private void RebuildTree(HashSet<MenuPage> expanded = null, TreeNode node = null)
        {
            // node is null only for the top-level call; recursive calls pass the page node they
            // should fill.
            TreeNode root = node;
            if (node == null)
            {
                tvMenuItems.BeginUpdate();

                // Expansion state is read from the old tree before it is cleared and is keyed by
                // MenuPage reference, so open pages stay open after the rebuild. Non-page nodes
                // add null, which matches nothing.
                expanded = tvMenuItems.Nodes.Count > 0 ? tvMenuItems.Nodes[0].enumNodes().Where(x => x.IsExpanded).Select(x => x.Tag as MenuPage).ToHashSet() : new HashSet<MenuPage>();
                tvMenuItems.Nodes.Clear();

                // The root comes from the sheet's element, not from the old tree, so a rebuild
                // always starts at the menu's top page.
                MenuPage topMenuElement = this.BoxElement.getDirectBoxElement<MenuPage>();
                root = new TreeNode(topMenuElement.Name, 0, 0) { Tag = topMenuElement };
                tvMenuItems.Nodes.Add(root);
            }

            MenuElement elementRoot = (MenuElement)root.Tag;

            // Child nodes follow the model's order. Image indices into imlMenuItems: 0 for the
            // root, 1 for pages, 2 for items, 3 for ABS entries.
            foreach (BoxElement child in elementRoot.ChildElements)
            {
                TreeNode childNode;
                if (child is MenuPage menuPage)
                {
                    childNode = new TreeNode(menuPage.Name, 1, 1) { Tag = menuPage };
                    // The child page is filled, and expanded if it was expanded before, before it
                    // is added to root.
                    this.RebuildTree(expanded, childNode);
                }
                else if (child is MenuItem menuItem)
                {
                    childNode = new TreeNode(menuItem.Name, 2, 2) { Tag = menuItem };
                }
                else if (child is MenuABS menuABS)
                {
                    // ABS entries stay in the model but get no node when the device's DLP doesn't
                    // support them, so TryGetNodeByTag returns null for them.
                    if (!MenuABS.IsAvailable(Ddu10.DLP))
                        continue;

                    childNode = new TreeNode(menuABS.Name, 3, 3) { Tag = menuABS };
                }
                else
                {
                    // Children of any other type get no node.
                    continue;
                }

                root.Nodes.Add(childNode);
            }

            // Only pages that were expanded before are expanded again; on the first build
            // OnHandleCreated expands all of them.
            if (expanded.Contains(elementRoot))
                root.Expand();

            if (node == null)
                this.tvMenuItems.EndUpdate();
        }

        protected override void Dispose(bool disposing)
        {
            // Only the container's components are released here; the Controls collection handles
            // the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: tlpTop holds one label, combo and info icon per signal row plus an
        /// info panel in its last row, and the split container holds the tree at a fixed 240 pixels
        /// beside the edit panel. The sheet's controls are added as scMenu, tlsMenu, tlpTop;
        /// WinForms docks in reverse order, so tlpTop sits at the top, the toolbar under it, and
        /// scMenu fills the rest.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tvMenuItems = new GardeVik.SystemTreeView();
            this.cmsMenuItem = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.imlMenuItems = new System.Windows.Forms.ImageList(this.components);
            this.pnlMenuItem = new MenuItemEditPanel();
            this.pbxGlobalChannelInfo = new System.Windows.Forms.PictureBox();
            this.lblGlobalChannelInfo = new DevExpress.XtraEditors.LabelControl();
            this.tsbAddPage = new System.Windows.Forms.ToolStripButton();
            this.tsbAddItem = new System.Windows.Forms.ToolStripButton();
            this.tsbAddABS = new System.Windows.Forms.ToolStripButton();
            this.tsbRemove = new System.Windows.Forms.ToolStripButton();
            this.tsbMoveUp = new System.Windows.Forms.ToolStripButton();
            this.tsbMoveDown = new System.Windows.Forms.ToolStripButton();
            this.tlpTop = new System.Windows.Forms.TableLayoutPanel();
            this.pbxInfoSelectChannel = new System.Windows.Forms.PictureBox();
            this.pbxInfoMoveDownChannel = new System.Windows.Forms.PictureBox();
            this.pbxInfoMoveUpChannel = new System.Windows.Forms.PictureBox();
            this.pbxInfoCloseChannel = new System.Windows.Forms.PictureBox();
            this.cmbSignalShowMenu = new GardeVik.ComboBoxEdit();
            this.cmbSignalKeyUp = new GardeVik.ComboBoxEdit();
            this.cmbSignalKeyDown = new GardeVik.ComboBoxEdit();
            this.cmbSignalSelect = new GardeVik.ComboBoxEdit();
            this.cmbSignalHideMenu = new GardeVik.ComboBoxEdit();
            this.lblChannelSelect = new DevExpress.XtraEditors.LabelControl();
            this.lblCloseChannel = new DevExpress.XtraEditors.LabelControl();
            this.lblMoveUpchannel = new DevExpress.XtraEditors.LabelControl();
            this.lblMoveDownChannel = new DevExpress.XtraEditors.LabelControl();
            this.lblOpenChannel = new DevExpress.XtraEditors.LabelControl();
            this.pbxInfoOpenChannel = new System.Windows.Forms.PictureBox();
            this.tltController = new DevExpress.Utils.ToolTipController(this.components);
            System.Windows.Forms.SplitContainer scMenu = new System.Windows.Forms.SplitContainer();
            System.Windows.Forms.TableLayoutPanel tlpGlobal = new System.Windows.Forms.TableLayoutPanel();
            DevExpress.XtraEditors.PanelControl pnlGlobalChannelInfo = new DevExpress.XtraEditors.PanelControl();
            System.Windows.Forms.ToolStripSeparator tss1 = new System.Windows.Forms.ToolStripSeparator();
            System.Windows.Forms.ToolStrip tlsMenu = new System.Windows.Forms.ToolStrip();
            ((System.ComponentModel.ISupportInitialize)(scMenu)).BeginInit();
            scMenu.Panel1.SuspendLayout();
            scMenu.Panel2.SuspendLayout();
            scMenu.SuspendLayout();
            tlpGlobal.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbxGlobalChannelInfo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pnlGlobalChannelInfo)).BeginInit();
            pnlGlobalChannelInfo.SuspendLayout();
            tlsMenu.SuspendLayout();
            this.tlpTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbxInfoSelectChannel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxInfoMoveDownChannel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxInfoMoveUpChannel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxInfoCloseChannel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxInfoOpenChannel)).BeginInit();
            this.SuspendLayout();
            // 
            // scMenu
            // 
            scMenu.Dock = System.Windows.Forms.DockStyle.Fill;
            scMenu.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            scMenu.Location = new System.Drawing.Point(0, 207);
            scMenu.Name = "scMenu";
            scMenu.Panel1.Controls.Add(this.tvMenuItems);
            scMenu.Panel2.Controls.Add(this.pnlMenuItem);
            scMenu.Size = new System.Drawing.Size(606, 463);
            scMenu.SplitterDistance = 240;
            scMenu.TabIndex = 1;
            // 
            // tvMenuItems
            // 
            this.tvMenuItems.ContextMenuStrip = this.cmsMenuItem;
            this.tvMenuItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvMenuItems.HideSelection = false;
            this.tvMenuItems.HotTracking = true;
            this.tvMenuItems.ImageIndex = 0;
            this.tvMenuItems.ImageList = this.imlMenuItems;
            this.tvMenuItems.Location = new System.Drawing.Point(0, 0);
            this.tvMenuItems.Name = "tvMenuItems";
            this.tvMenuItems.SelectedImageIndex = 0;
            this.tvMenuItems.ShowNodeToolTips = true;
            this.tvMenuItems.ShowRootLines = false;
            this.tvMenuItems.Size = new System.Drawing.Size(240, 463);
            this.tvMenuItems.StateImageList = this.imlMenuItems;
            this.tvMenuItems.TabIndex = 0;
            this.tvMenuItems.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.TvMenuItemsAfterSelect);
            this.tvMenuItems.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TvMenuItemsKeyDown);
            // 
            // cmsMenuItem
            // 
            this.cmsMenuItem.Name = "cmsMenuItem";
            this.cmsMenuItem.Size = new System.Drawing.Size(61, 4);
            this.cmsMenuItem.Opening += new System.ComponentModel.CancelEventHandler(this.CmsMenuItemOpening);
            // 
            // imlMenuItems
            // 
            this.imlMenuItems.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imlMenuItems.ImageSize = new System.Drawing.Size(32, 32);
            this.imlMenuItems.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // pnlMenuItem
            // 
            this.pnlMenuItem.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMenuItem.Location = new System.Drawing.Point(0, 0);
            this.pnlMenuItem.MinimumSize = new System.Drawing.Size(0, 290);
            this.pnlMenuItem.Name = "pnlMenuItem";
            this.pnlMenuItem.Size = new System.Drawing.Size(362, 463);
            this.pnlMenuItem.TabIndex = 0;
            // 
            // tlpGlobal
            // 
            tlpGlobal.AutoSize = true;
            tlpGlobal.ColumnCount = 2;
            tlpGlobal.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tlpGlobal.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpGlobal.Controls.Add(this.pbxGlobalChannelInfo, 0, 0);
            tlpGlobal.Controls.Add(this.lblGlobalChannelInfo, 1, 0);
            tlpGlobal.Dock = System.Windows.Forms.DockStyle.Top;
            tlpGlobal.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            tlpGlobal.Location = new System.Drawing.Point(3, 3);
            tlpGlobal.Name = "tlpGlobal";
            tlpGlobal.RowCount = 1;
            tlpGlobal.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpGlobal.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tlpGlobal.Size = new System.Drawing.Size(594, 20);
            tlpGlobal.TabIndex = 0;
            // 
            // pbxGlobalChannelInfo
            // 
            this.pbxGlobalChannelInfo.Location = new System.Drawing.Point(2, 2);
            this.pbxGlobalChannelInfo.Margin = new System.Windows.Forms.Padding(2);
            this.pbxGlobalChannelInfo.Name = "pbxGlobalChannelInfo";
            this.pbxGlobalChannelInfo.Size = new System.Drawing.Size(16, 16);
            this.pbxGlobalChannelInfo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbxGlobalChannelInfo.TabIndex = 0;
            this.pbxGlobalChannelInfo.TabStop = false;
            // 
            // lblGlobalChannelInfo
            // 
            this.lblGlobalChannelInfo.AllowHtmlString = true;
            this.lblGlobalChannelInfo.Appearance.Options.UseTextOptions = true;
            this.lblGlobalChannelInfo.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.lblGlobalChannelInfo.Appearance.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.lblGlobalChannelInfo.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.lblGlobalChannelInfo.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.lblGlobalChannelInfo.AutoEllipsis = true;
            this.lblGlobalChannelInfo.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.lblGlobalChannelInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblGlobalChannelInfo.Location = new System.Drawing.Point(23, 3);
            this.lblGlobalChannelInfo.Name = "lblGlobalChannelInfo";
            this.lblGlobalChannelInfo.Size = new System.Drawing.Size(568, 0);
            this.lblGlobalChannelInfo.TabIndex = 0;
            // 
            // pnlGlobalChannelInfo
            // 
            pnlGlobalChannelInfo.Appearance.BackColor = System.Drawing.SystemColors.Info;
            pnlGlobalChannelInfo.Appearance.Options.UseBackColor = true;
            pnlGlobalChannelInfo.AutoSize = true;
            pnlGlobalChannelInfo.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.tlpTop.SetColumnSpan(pnlGlobalChannelInfo, 3);
            pnlGlobalChannelInfo.Controls.Add(tlpGlobal);
            pnlGlobalChannelInfo.Dock = System.Windows.Forms.DockStyle.Top;
            pnlGlobalChannelInfo.Location = new System.Drawing.Point(3, 153);
            pnlGlobalChannelInfo.LookAndFeel.UseDefaultLookAndFeel = false;
            pnlGlobalChannelInfo.LookAndFeel.UseWindowsXPTheme = true;
            pnlGlobalChannelInfo.Name = "pnlGlobalChannelInfo";
            pnlGlobalChannelInfo.Size = new System.Drawing.Size(600, 26);
            pnlGlobalChannelInfo.TabIndex = 10;
            // 
            // tss1
            // 
            tss1.Name = "tss1";
            tss1.Size = new System.Drawing.Size(6, 25);
            // 
            // tlsMenu
            // 
            tlsMenu.CanOverflow = false;
            tlsMenu.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            tlsMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbAddPage,
            this.tsbAddItem,
            this.tsbAddABS,
            this.tsbRemove,
            tss1,
            this.tsbMoveUp,
            this.tsbMoveDown});
            tlsMenu.Location = new System.Drawing.Point(0, 182);
            tlsMenu.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            tlsMenu.Name = "tlsMenu";
            tlsMenu.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            tlsMenu.Size = new System.Drawing.Size(606, 25);
            tlsMenu.TabIndex = 1;
            // 
            // tsbAddPage
            // 
            this.tsbAddPage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbAddPage.Enabled = false;
            this.tsbAddPage.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbAddPage.Margin = new System.Windows.Forms.Padding(1, 1, 0, 2);
            this.tsbAddPage.Name = "tsbAddPage";
            this.tsbAddPage.Size = new System.Drawing.Size(23, 22);
            this.tsbAddPage.Text = "Add menu page";
            this.tsbAddPage.Click += new System.EventHandler(this.tsbAddPage_Click);
            // 
            // tsbAddItem
            // 
            this.tsbAddItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbAddItem.Enabled = false;
            this.tsbAddItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbAddItem.Name = "tsbAddItem";
            this.tsbAddItem.Size = new System.Drawing.Size(23, 22);
            this.tsbAddItem.Text = "Add menu item";
            this.tsbAddItem.Click += new System.EventHandler(this.tsbAddItem_Click);
            // 
            // tsbAddABS
            // 
            this.tsbAddABS.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbAddABS.Enabled = false;
            this.tsbAddABS.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbAddABS.Margin = new System.Windows.Forms.Padding(1, 1, 0, 2);
            this.tsbAddABS.Name = "tsbAddABS";
            this.tsbAddABS.Size = new System.Drawing.Size(23, 22);
            this.tsbAddABS.Text = "Add ABS diagnostic";
            this.tsbAddABS.Click += new System.EventHandler(this.tsbAddABS_Click);
            // 
            // tsbRemove
            // 
            this.tsbRemove.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbRemove.Enabled = false;
            this.tsbRemove.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbRemove.Name = "tsbRemove";
            this.tsbRemove.Size = new System.Drawing.Size(23, 22);
            this.tsbRemove.Text = "Remove selected menu element";
            this.tsbRemove.Click += new System.EventHandler(this.TsbMenuItemRemoveClick);
            // 
            // tsbMoveUp
            // 
            this.tsbMoveUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbMoveUp.Enabled = false;
            this.tsbMoveUp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbMoveUp.Name = "tsbMoveUp";
            this.tsbMoveUp.Size = new System.Drawing.Size(23, 22);
            this.tsbMoveUp.Text = "Move up";
            this.tsbMoveUp.Click += new System.EventHandler(this.TsbMenuItemMoveClick);
            // 
            // tsbMoveDown
            // 
            this.tsbMoveDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbMoveDown.Enabled = false;
            this.tsbMoveDown.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbMoveDown.Name = "tsbMoveDown";
            this.tsbMoveDown.Size = new System.Drawing.Size(23, 22);
            this.tsbMoveDown.Text = "Move down";
            this.tsbMoveDown.Click += new System.EventHandler(this.TsbMenuItemMoveClick);
            // 
            // tlpTop
            // 
            this.tlpTop.AutoSize = true;
            this.tlpTop.ColumnCount = 3;
            this.tlpTop.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpTop.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpTop.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpTop.Controls.Add(this.pbxInfoSelectChannel, 2, 4);
            this.tlpTop.Controls.Add(this.pbxInfoMoveDownChannel, 2, 3);
            this.tlpTop.Controls.Add(this.pbxInfoMoveUpChannel, 2, 2);
            this.tlpTop.Controls.Add(this.pbxInfoCloseChannel, 2, 1);
            this.tlpTop.Controls.Add(this.cmbSignalShowMenu, 1, 0);
            this.tlpTop.Controls.Add(this.cmbSignalKeyUp, 1, 2);
            this.tlpTop.Controls.Add(this.cmbSignalKeyDown, 1, 3);
            this.tlpTop.Controls.Add(this.cmbSignalSelect, 1, 4);
            this.tlpTop.Controls.Add(this.cmbSignalHideMenu, 1, 1);
            this.tlpTop.Controls.Add(this.lblChannelSelect, 0, 4);
            this.tlpTop.Controls.Add(this.lblCloseChannel, 0, 1);
            this.tlpTop.Controls.Add(this.lblMoveUpchannel, 0, 2);
            this.tlpTop.Controls.Add(this.lblMoveDownChannel, 0, 3);
            this.tlpTop.Controls.Add(this.lblOpenChannel, 0, 0);
            this.tlpTop.Controls.Add(pnlGlobalChannelInfo, 0, 5);
            this.tlpTop.Controls.Add(this.pbxInfoOpenChannel, 2, 0);
            this.tlpTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.tlpTop.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tlpTop.Location = new System.Drawing.Point(0, 0);
            this.tlpTop.Name = "tlpTop";
            this.tlpTop.RowCount = 6;
            this.tlpTop.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpTop.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpTop.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpTop.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpTop.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpTop.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpTop.Size = new System.Drawing.Size(606, 182);
            this.tlpTop.TabIndex = 0;
            // 
            // pbxInfoSelectChannel
            // 
            this.pbxInfoSelectChannel.Cursor = System.Windows.Forms.Cursors.Help;
            this.pbxInfoSelectChannel.Location = new System.Drawing.Point(579, 123);
            this.pbxInfoSelectChannel.Name = "pbxInfoSelectChannel";
            this.pbxInfoSelectChannel.Size = new System.Drawing.Size(24, 24);
            this.pbxInfoSelectChannel.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbxInfoSelectChannel.TabIndex = 15;
            this.pbxInfoSelectChannel.TabStop = false;
            this.tltController.SetToolTipIconType(this.pbxInfoSelectChannel, DevExpress.Utils.ToolTipIconType.Hand);
            // 
            // pbxInfoMoveDownChannel
            // 
            this.pbxInfoMoveDownChannel.Cursor = System.Windows.Forms.Cursors.Help;
            this.pbxInfoMoveDownChannel.Location = new System.Drawing.Point(579, 93);
            this.pbxInfoMoveDownChannel.Name = "pbxInfoMoveDownChannel";
            this.pbxInfoMoveDownChannel.Size = new System.Drawing.Size(24, 24);
            this.pbxInfoMoveDownChannel.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbxInfoMoveDownChannel.TabIndex = 14;
            this.pbxInfoMoveDownChannel.TabStop = false;
            this.tltController.SetToolTipIconType(this.pbxInfoMoveDownChannel, DevExpress.Utils.ToolTipIconType.Hand);
            // 
            // pbxInfoMoveUpChannel
            // 
            this.pbxInfoMoveUpChannel.Cursor = System.Windows.Forms.Cursors.Help;
            this.pbxInfoMoveUpChannel.Location = new System.Drawing.Point(579, 63);
            this.pbxInfoMoveUpChannel.Name = "pbxInfoMoveUpChannel";
            this.pbxInfoMoveUpChannel.Size = new System.Drawing.Size(24, 24);
            this.pbxInfoMoveUpChannel.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbxInfoMoveUpChannel.TabIndex = 13;
            this.pbxInfoMoveUpChannel.TabStop = false;
            this.tltController.SetToolTipIconType(this.pbxInfoMoveUpChannel, DevExpress.Utils.ToolTipIconType.Hand);
            // 
            // pbxInfoCloseChannel
            // 
            this.pbxInfoCloseChannel.Cursor = System.Windows.Forms.Cursors.Help;
            this.pbxInfoCloseChannel.Location = new System.Drawing.Point(579, 33);
            this.pbxInfoCloseChannel.Name = "pbxInfoCloseChannel";
            this.pbxInfoCloseChannel.Size = new System.Drawing.Size(24, 24);
            this.pbxInfoCloseChannel.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbxInfoCloseChannel.TabIndex = 12;
            this.pbxInfoCloseChannel.TabStop = false;
            this.tltController.SetToolTipIconType(this.pbxInfoCloseChannel, DevExpress.Utils.ToolTipIconType.Hand);
            // 
            // cmbSignalShowMenu
            // 
            this.cmbSignalShowMenu.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbSignalShowMenu.Location = new System.Drawing.Point(111, 3);
            this.cmbSignalShowMenu.MnemonicControl = null;
            this.cmbSignalShowMenu.Name = "cmbSignalShowMenu";
            this.cmbSignalShowMenu.Size = new System.Drawing.Size(462, 24);
            this.cmbSignalShowMenu.TabIndex = 1;
            this.cmbSignalShowMenu.EditButton_Clicked += new System.EventHandler(this.CmbEditButtonClicked);
            this.cmbSignalShowMenu.ValueChanged += new System.EventHandler(this.CmbSignalShowMenuValueChanged);
            // 
            // cmbSignalKeyUp
            // 
            this.cmbSignalKeyUp.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbSignalKeyUp.Location = new System.Drawing.Point(111, 63);
            this.cmbSignalKeyUp.MnemonicControl = null;
            this.cmbSignalKeyUp.Name = "cmbSignalKeyUp";
            this.cmbSignalKeyUp.Size = new System.Drawing.Size(462, 24);
            this.cmbSignalKeyUp.TabIndex = 5;
            this.cmbSignalKeyUp.EditButton_Clicked += new System.EventHandler(this.CmbEditButtonClicked);
            this.cmbSignalKeyUp.ValueChanged += new System.EventHandler(this.CmbSignalKeyUpValueChanged);
            // 
            // cmbSignalKeyDown
            // 
            this.cmbSignalKeyDown.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbSignalKeyDown.Location = new System.Drawing.Point(111, 93);
            this.cmbSignalKeyDown.MnemonicControl = null;
            this.cmbSignalKeyDown.Name = "cmbSignalKeyDown";
            this.cmbSignalKeyDown.Size = new System.Drawing.Size(462, 24);
            this.cmbSignalKeyDown.TabIndex = 7;
            this.cmbSignalKeyDown.EditButton_Clicked += new System.EventHandler(this.CmbEditButtonClicked);
            this.cmbSignalKeyDown.ValueChanged += new System.EventHandler(this.CmbSignalKeyDownValueChanged);
            // 
            // cmbSignalSelect
            // 
            this.cmbSignalSelect.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbSignalSelect.Location = new System.Drawing.Point(111, 123);
            this.cmbSignalSelect.MnemonicControl = null;
            this.cmbSignalSelect.Name = "cmbSignalSelect";
            this.cmbSignalSelect.Size = new System.Drawing.Size(462, 24);
            this.cmbSignalSelect.TabIndex = 9;
            this.cmbSignalSelect.EditButton_Clicked += new System.EventHandler(this.CmbEditButtonClicked);
            this.cmbSignalSelect.ValueChanged += new System.EventHandler(this.CmbSignalSelectValueChanged);
            // 
            // cmbSignalHideMenu
            // 
            this.cmbSignalHideMenu.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbSignalHideMenu.Location = new System.Drawing.Point(111, 33);
            this.cmbSignalHideMenu.MnemonicControl = null;
            this.cmbSignalHideMenu.Name = "cmbSignalHideMenu";
            this.cmbSignalHideMenu.Size = new System.Drawing.Size(462, 24);
            this.cmbSignalHideMenu.TabIndex = 3;
            this.cmbSignalHideMenu.EditButton_Clicked += new System.EventHandler(this.CmbEditButtonClicked);
            this.cmbSignalHideMenu.ValueChanged += new System.EventHandler(this.CmbSignalHideMenuValueChanged);
            // 
            // lblChannelSelect
            // 
            this.lblChannelSelect.Appearance.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblChannelSelect.Appearance.Options.UseImageAlign = true;
            this.lblChannelSelect.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            this.lblChannelSelect.Location = new System.Drawing.Point(3, 123);
            this.lblChannelSelect.Name = "lblChannelSelect";
            this.lblChannelSelect.Size = new System.Drawing.Size(76, 13);
            this.lblChannelSelect.TabIndex = 8;
            this.lblChannelSelect.Text = " Select channel:";
            // 
            // lblCloseChannel
            // 
            this.lblCloseChannel.Appearance.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblCloseChannel.Appearance.Options.UseImageAlign = true;
            this.lblCloseChannel.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            this.lblCloseChannel.Location = new System.Drawing.Point(3, 33);
            this.lblCloseChannel.Name = "lblCloseChannel";
            this.lblCloseChannel.Size = new System.Drawing.Size(95, 13);
            this.lblCloseChannel.TabIndex = 2;
            this.lblCloseChannel.Text = " Close UIM channel:";
            // 
            // lblMoveUpchannel
            // 
            this.lblMoveUpchannel.Appearance.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblMoveUpchannel.Appearance.Options.UseImageAlign = true;
            this.lblMoveUpchannel.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            this.lblMoveUpchannel.Location = new System.Drawing.Point(3, 63);
            this.lblMoveUpchannel.Name = "lblMoveUpchannel";
            this.lblMoveUpchannel.Size = new System.Drawing.Size(88, 13);
            this.lblMoveUpchannel.TabIndex = 4;
            this.lblMoveUpchannel.Text = " Move up channel:";
            // 
            // lblMoveDownChannel
            // 
            this.lblMoveDownChannel.Appearance.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblMoveDownChannel.Appearance.Options.UseImageAlign = true;
            this.lblMoveDownChannel.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            this.lblMoveDownChannel.Location = new System.Drawing.Point(3, 93);
            this.lblMoveDownChannel.Name = "lblMoveDownChannel";
            this.lblMoveDownChannel.Size = new System.Drawing.Size(102, 13);
            this.lblMoveDownChannel.TabIndex = 6;
            this.lblMoveDownChannel.Text = " Move down channel:";
            // 
            // lblOpenChannel
            // 
            this.lblOpenChannel.Appearance.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblOpenChannel.Appearance.Options.UseImageAlign = true;
            this.lblOpenChannel.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            this.lblOpenChannel.Location = new System.Drawing.Point(3, 3);
            this.lblOpenChannel.Name = "lblOpenChannel";
            this.lblOpenChannel.Size = new System.Drawing.Size(95, 13);
            this.lblOpenChannel.TabIndex = 0;
            this.lblOpenChannel.Text = " Open UIM channel:";
            // 
            // pbxInfoOpenChannel
            // 
            this.pbxInfoOpenChannel.Cursor = System.Windows.Forms.Cursors.Help;
            this.pbxInfoOpenChannel.Location = new System.Drawing.Point(579, 3);
            this.pbxInfoOpenChannel.Name = "pbxInfoOpenChannel";
            this.pbxInfoOpenChannel.Size = new System.Drawing.Size(24, 24);
            this.pbxInfoOpenChannel.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbxInfoOpenChannel.TabIndex = 11;
            this.pbxInfoOpenChannel.TabStop = false;
            this.tltController.SetToolTipIconType(this.pbxInfoOpenChannel, DevExpress.Utils.ToolTipIconType.Hand);
            // 
            // tltController
            // 
            this.tltController.AllowHtmlText = true;
            this.tltController.KeepWhileHovered = true;
            this.tltController.ToolTipType = DevExpress.Utils.ToolTipType.SuperTip;
            // 
            // DisplayMenuSheet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoScrollMinSize = new System.Drawing.Size(0, 670);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(scMenu);
            this.Controls.Add(tlsMenu);
            this.Controls.Add(this.tlpTop);
            this.Name = "DisplayMenuSheet";
            this.Size = new System.Drawing.Size(606, 512);
            scMenu.Panel1.ResumeLayout(false);
            scMenu.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(scMenu)).EndInit();
            scMenu.ResumeLayout(false);
            tlpGlobal.ResumeLayout(false);
            tlpGlobal.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbxGlobalChannelInfo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pnlGlobalChannelInfo)).EndInit();
            pnlGlobalChannelInfo.ResumeLayout(false);
            pnlGlobalChannelInfo.PerformLayout();
            tlsMenu.ResumeLayout(false);
            tlsMenu.PerformLayout();
            this.tlpTop.ResumeLayout(false);
            this.tlpTop.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbxInfoSelectChannel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxInfoMoveDownChannel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxInfoMoveUpChannel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxInfoCloseChannel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxInfoOpenChannel)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
