/*
 * Builds the project page of the import wizard, where elements of an external project are dragged
 * from a source tree onto the current project's tree to insert or replace them. The source tree
 * shows the import box's exported roots, and the target tree shows the current project's vehicle;
 * both are filtered by the category combo box, and the source tree also by a name filter that a
 * timer debounces. Drops ask the import manager whether an insert or a replace is possible,
 * register the operation with its import data, and record it in the replacedNodes and
 * insertedNodes dictionaries. Those dictionaries drive target tree rebuilds, removal, navigation
 * and the link state icons and tooltips computed by UpdateTargetTree. Changes made here are
 * followed by a call to the wizard's UpdateWizardUi.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

using GardeVik;

using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;

namespace RaceCon.GuiLayer
{
	/// <summary>
	/// The project page of the ImportConfiguration wizard.
	/// </summary>
	internal sealed class ImportPageProject : UserControl
	{
		/// <summary>
		/// The import manager.
		/// </summary>
		private readonly ImportManager mManager;

		/// <summary>
		/// The wizard form.
		/// </summary>
		private readonly ImportConfigWizard mWizard;

		/// <summary>
		/// The index of the ambiguous links state image.
		/// </summary>
		private readonly int ambiguousLinksIdx;

		/// <summary>
		/// The index of the missing links state image.
		/// </summary>
		private readonly int missingLinksIdx;

		/// <summary>
		/// The index of the resolved links state image.
		/// </summary>
		private readonly int linkResolvedIdx;

		/// <summary>
		/// The root elements of the external project shown in the source tree list.
		/// </summary>
		private IEnumerable<BoxElement> sourceNodes;

		/// <summary>
		/// Designer-created controls and the component container that owns the menus, image list
		/// and timer.
		/// </summary>
		private IContainer components;
		private ImageList ilStates;
		private FlowLayoutPanel pnlMmissing;
		private ExMsTree tlSource;
		private ComboBox cmbCategory;
		private MSRTextBox tbFilter;
		private System.Windows.Forms.Timer timer;
		private ExMsTree tlTarget;
		private ToolStripMenuItem tsmiDelete;
		private DynamicContextMenuStrip cmsTarget;
		private ContextMenuStrip cmsSource;
		private FlowLayoutPanel pnlImport;
		private Button btnImportNext;
		private Button btnImportPrev;
		private Button btnMissNext;
		private Button btnMissPrev;
		private ComboBox cmbFilter;

		/// <summary>
		/// The tree list nodes from the external project containing missing links.
		/// </summary>
		internal readonly HashSet<TreeListNode> NodesWithMissingLinks = new HashSet<TreeListNode>();

		/// <summary>
		/// The list of replaced elements.
		/// </summary>
		internal readonly Dictionary<BoxElement, BoxElement> replacedNodes = new Dictionary<BoxElement, BoxElement>();

		/// <summary>
		/// The list of inserted elements.
		/// </summary>
		internal readonly Dictionary<BoxElement, IList<BoxElement>> insertedNodes = new Dictionary<BoxElement, IList<BoxElement>>();

		/// <summary>
		/// The list of tooltips to be used by the treelist node tooltip controller.
		/// </summary>
		private readonly Dictionary<BoxElement, string> toolTips = new Dictionary<BoxElement, string>();

		/// <summary>
		/// The tick count of the last filter change event.
		/// </summary>
		private ulong filterChanged = ulong.MaxValue;

		/// <summary>
		/// The lastly hovered drop target.
		/// </summary>
		private (TreeListNode node, DragDropEffects effect) DropTarget = (null, DragDropEffects.None);

		/// <summary>
		/// Initializes a new instance of the <see cref="ImportPageProject" /> class.
		/// </summary>
		/// <param name="manager">The import manager.</param>
		/// <param name="wizard">The wizard form.</param>
		public ImportPageProject(ImportManager manager, ImportConfigWizard wizard)
		{
			InitializeComponent();
			// The "next" buttons get the down arrow and the "previous" buttons the up arrow,
			// because navigation walks down the tree in display order.
			btnImportNext.Image = btnMissNext.Image = App.Properties.Resources.PrioArrowDown;
			btnImportPrev.Image = btnMissPrev.Image = App.Properties.Resources.PrioArrowUp;
			this.tsmiDelete.Image = App.Properties.Resources.Delete;
			cmbCategory.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(Category)));
			cmbCategory.SelectedIndex = 0;
			cmbCategory.SelectionChangeCommitted += cmbCategory_SelectionChangeCommitted;
			mManager = manager;
			mWizard = wizard;
			// The tree gets a reference to this same dictionary instance, so entries added or
			// removed here are seen there without further assignment.
			tlTarget.replacedNodes = replacedNodes;
			// Each state image index is read as the current image count just before that image is
			// added, so it matches the image's position in the list.
			missingLinksIdx = ilStates.Images.Count;
			ilStates.Images.Add(App.Properties.Resources.ImportWizardNoLabel);
			ambiguousLinksIdx = ilStates.Images.Count;
			ilStates.Images.Add(App.Properties.Resources.ImportWizardAmbiguity);
			linkResolvedIdx = ilStates.Images.Count;
			ilStates.Images.Add(App.Properties.Resources.ImportWizardLabelOk);
			cmbFilter.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(ChannelFilterUIHelper.SearchMode)));
			// The search mode saved in the settings is restored here and saved again in
			// OnHandleDestroyed; changing the mode goes through the same debounce as typing in the
			// filter box.
			cmbFilter.SelectedItem = EnumDesc.GetDescription((ChannelFilterUIHelper.SearchMode)RcSettings.Default.ImportSearchFilter);
			cmbFilter.SelectionChangeCommitted += tbFilter_Changed;
		}

		/// <summary>
		/// Initializes UI handles and subscribes to events after the control:s handle was created.
		/// </summary>
		/// <param name="e">Event argument.</param>
		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);

			// Initial tree view
			var nodes = mManager.ImportBox.ExportedRootIDs.Select(x => mManager.ImportBox.getBoxElement(x)).Where(x => IsVisible(x)).ToList();
			// When the first exported root is a vehicle, its visible children become the source
			// roots, so the vehicle node itself is not shown.
			if (nodes.FirstOrDefault() is Vehicle v)
			{
				nodes = v.ChildElements.Where(x => IsVisible(x)).ToList();
			}
			sourceNodes = nodes;
			// Builds both trees for the initially selected category.
			cmbCategory_SelectionChangeCommitted(cmbCategory, EventArgs.Empty);

			// Start determine if a text in the filter text box has changed
			timer.Start();

			// Define the tooltip controller
			tlTarget.ToolTipController = new ToolTipController();
			// The tooltip is shown only for a node whose element's parent box is the import box
			// and that UpdateTargetTree gave a tooltip text.
			tlTarget.ToolTipController.GetActiveObjectInfo += (o, f) =>
			{
				var info = tlTarget.CalcHitInfo(f.ControlMousePosition);
				if (info?.Node?.Tag is BoxElement element
					&& element.getParent<Box>() == mManager.ImportBox
					&& toolTips.TryGetValue(element, out var toolTip))
				{
					f.Info = new ToolTipControlInfo(info.Node, toolTip, ToolTipIconType.Information);
					f.Info.Title = element.Name;
				}
			};
		}

		/// <summary>
		/// Stores the selected search mode in the settings when the page's handle goes away.
		/// </summary>
		protected override void OnHandleDestroyed(EventArgs e)
		{
			RcSettings.Default.ImportSearchFilter = (int)EnumDesc.GetValue<ChannelFilterUIHelper.SearchMode>((string)cmbFilter.SelectedItem);
			base.OnHandleDestroyed(e);
		}

		/// <summary>
		/// Creates a tree list node with the specified tag.
		/// </summary>
		/// <param name="element">The BoxElement.</param>
		/// <param name="target">The node to create or replace.</param>
		/// <param name="replace">if set to <c>true</c> [replace].</param>
		/// <param name="recursive">Flag avoiding selection handling on recursive calls.</param>
		private void CreateNode(BoxElement element, TreeListNode target, bool replace = false, bool recursive = false)
		{
			// In replace mode the existing node is reused: its children are cleared and its state
			// image is reset, so UpdateTargetTree can set it again; otherwise a new node is
			// appended under target.
			TreeListNode node;
			if (replace)
			{
				node = target;
				node.Nodes.Clear();
				node.Tag = null;
				node.Tag = element;
				node.StateImageIndex = -1;
			}
			else
			{
				node = tlTarget.AppendNode(null, target, element);
			}

			// Visible children are added sorted with BoxElementSorter; recursive calls pass true,
			// so only the outermost call changes the selection and focus.
			var children = element.ChildElements.Where(x => IsVisible(x)).ToList();
			children.Sort((x, y) => BoxElementSorter.Compare(x, y));
			foreach (var obj in children)
			{
				CreateNode(obj, node, false, true);
			}

			if (recursive)
			{
				return;
			}

			tlTarget.Selection.Clear();
			tlTarget.FocusedNode = node;
			tlTarget.SelectNode(node);
			tlTarget.Focus();
		}

		/// <summary>
		/// Gets the imported nodes.
		/// </summary>
		/// <param name="recursive">if <see langword="true"/> also return all imported children.</param>
		/// <returns>An enumeration containing all imported nodes.</returns>
		internal IEnumerable<TreeListNode> GetImportedNodes(bool recursive = true)
		{
			// Gathers the imported roots, which are every replacement value and every inserted
			// element, and looks each one up by its node tag; roots with no node in the current
			// tree, for example under a category filter, are skipped.
			var nodes = new List<TreeListNode>();
			var elements = new List<BoxElement>();
			elements.AddRange(replacedNodes.Values);
			elements.AddRange(insertedNodes.SelectMany(x => x.Value));
			foreach (var element in elements)
			{
				var node = tlTarget.FindNode(node => node.Tag == element);
				if (node != null)
				{
					if (recursive)
					{
						nodes.AddRange(tlTarget.EnumNodes(node));
					}
					else
					{
						nodes.Add(node);
					}
				}
			}
			return nodes;
		}

		/// <summary>
		/// Updates the target tree list.
		/// </summary>
		internal void UpdateTargetTree()
		{
			// Groups the link resolution data by the element whose node will show it: the link's
			// target element if visible, else its nearest visible ancestor, else the import
			// element. Grouping uses reference identity, so equal but distinct elements stay
			// apart.
			var missingLinksByActualLinkTarget = mManager.ImportData.CompileLinkResolutionData()
			   .GroupBy(x =>
			   {
				   if (IsVisible(x.TargetElement))
				   {
					   return (object)x.TargetElement;
				   }

				   return (object)x.TargetElement.GetAncestors().FirstOrDefault(IsVisible) ?? x.ImportElement;
			   }, ReferenceEqualityComparer<object>.Comparer)
			   .ToDictionary(x => x.Key, x => x.ToList(), ReferenceEqualityComparer<object>.Comparer);

			IEnumerable<ImportManager.LinkResolutionData> GetMissingLinksForTarget(BoxElement target)
			{
				return missingLinksByActualLinkTarget.TryGetValue(target, out var missingLinks)
					? missingLinks
					: Enumerable.Empty<ImportManager.LinkResolutionData>();
			}

			toolTips.Clear();
			NodesWithMissingLinks.Clear();
			// Every imported node, children included, gets its state image and tooltip recomputed
			// from scratch.
			foreach (var node in GetImportedNodes())
			{
				node.StateImageIndex = -1;
				var boxElement = (BoxElement)node.Tag;
				var missingLinks = GetMissingLinksForTarget(boxElement);
				var linSb = new List<string>();
				bool hasAmbigousLinks = false;
				foreach (var link in missingLinks)
				{
					// A link with no candidate is missing; its node shows the missing image, which
					// no later link on the node overrides.
					if (!link.Candidates.Any())
					{
						node.StateImageIndex = missingLinksIdx;
						var parts = link.LinkTarget.Split('/');
						// The tooltip line takes the third and fourth '/'-separated parts of the
						// link target; for "a/b/c/d" it reads "- c (from d)", and a part that is
						// absent is left empty.
						linSb.Add($"- {parts.ElementAtOrDefault(2)} (from {parts.ElementAtOrDefault(3)})");
						NodesWithMissingLinks.Add(node);
					}
					else
					{
						var key = Tuple.Create(link.TargetElement, link.LinkTarget);
						// A link the user has already resolved marks the node as resolved only if
						// no missing or ambiguous state is already shown.
						if (mManager.ImportData.LinkResolutions.ContainsKey(key))
						{
							if (node.StateImageIndex != missingLinksIdx && node.StateImageIndex != ambiguousLinksIdx)
							{
								node.StateImageIndex = linkResolvedIdx;
							}

							continue;
						}

						// An unresolved link with several candidates marks the node ambiguous
						// unless it already shows missing; an unresolved link with one candidate
						// changes nothing.
						if (link.Candidates.Count > 1)
						{
							hasAmbigousLinks = true;
							if (node.StateImageIndex != missingLinksIdx)
							{
								node.StateImageIndex = ambiguousLinksIdx;
							}
						}
					}
				}

				StringBuilder toolTip = new StringBuilder();
				if (linSb.Count > 0)
				{
					// Missing-link lines are sorted and duplicates removed, so a resource
					// referenced several times is listed once.
					var uniqLines = string.Join(Environment.NewLine, linSb.OrderBy(x => x).Distinct());
					toolTip.AppendLine(App.Properties.Resources.strResourcesMissing);
					toolTip.AppendLine(uniqLines);
					toolTip.AppendLine();
				}

				if (hasAmbigousLinks)
				{
					toolTip.AppendLine();
					toolTip.AppendLine(App.Properties.Resources.strImportAmbigousDesc);
				}

				if (toolTip.Length > 0)
				{
					toolTips[(BoxElement)node.Tag] = toolTip.ToString().Trim();
				}
			}

			tlTarget.Invalidate();
			// The import navigation panel is enabled only when imported roots are present in the
			// tree, and the missing-link panel only when a node has a missing link, so the
			// navigation handlers do not run on an empty list.
			pnlImport.Enabled = tlTarget.Nodes.Count > 0 && GetImportedNodes(false).Count() > 0;
			pnlMmissing.Enabled = tlTarget.Nodes.Count > 0 && NodesWithMissingLinks.Any();
		}

		/// <summary>
		/// Determines whether [is visible] [the specified element].
		/// </summary>
		/// <param name="element">The element.</param>
		/// <returns><c>true</c> if [is visible] [the specified element]; otherwise, <c>false</c>.</returns>
		private static bool IsVisible(BoxElement element)
		{
			// An element is shown only when all three checks pass: import GUI visibility, a
			// visibility type other than None, and the license roles check.
			return element.showInImportGui() && element.getVisibilityType() != VisibilityType.None && BoxElement.LicenseRolesController.IsVisible(element);
		}

		private void tlTarget_KeyDown(object sender, KeyEventArgs e)
		{
			// The Delete key runs the same removal as the context menu item.
			if (e.KeyCode == Keys.Delete && tlTarget.Selection.Count > 0)
			{
				tsmiDelete_Click(this, EventArgs.Empty);
				e.Handled = true;
			}
		}

		/// <summary>
		/// Deletes a subtree of an imported root.
		/// </summary>
		private void tsmiDelete_Click(object sender, EventArgs e)
		{
			// Maps the selection to the imported roots to remove: nodes of current-project
			// elements are dropped, selected nodes that are ancestors of another selected node are
			// dropped, and each remaining node is raised to the topmost node whose parent belongs
			// to the current project.
			IEnumerable<TreeListNode> GetImports(IEnumerable<TreeListNode> elements)
			{
				var imports = elements.ToList();
				foreach (var node in elements)
				{
					var e = (BoxElement)node.Tag;
					if (e.getParent<Box>() == BoxElement.mBox)
					{
						imports.RemoveAll(x => x.Tag == e);
					}
					else
					{
						var p = e.Parent;
						while (p != null && !(p is Box))
						{
							imports.RemoveAll(x => x.Tag == p);
							p = p.Parent;
						}
					}
				}
				var topElements = imports.Select(x =>
				{
					var top = x;
					while (top.ParentNode != null && ((BoxElement)top.ParentNode.Tag).getParent<Box>() != BoxElement.mBox)
					{
						top = top.ParentNode;
					}

					return top;
				});
				return topElements;
			}

			var modified = false;
			// A root that comes up twice finds no matching entry in either dictionary the second
			// time and is skipped.
			foreach (var node in GetImports(tlTarget.Selection))
			{
				var element = (BoxElement)node.Tag;
				// A default pair with a null value means the node is not a replacement.
				var replacedElement = replacedNodes.FirstOrDefault(x => ((BoxElement)node.Tag).Equals(x.Value));
				if (replacedElement.Value != null)
				{
					modified = true;
					replacedNodes.Remove(replacedElement.Key);
					// Undoing a replacement puts the original element back into the same node
					// instead of deleting it.
					CreateNode(replacedElement.Key, node, true);
					tlTarget.Refresh();
				}
				else
				{
					var insertedElement = insertedNodes.FirstOrDefault(x => x.Value.FirstOrDefault(y => ((BoxElement)node.Tag).Equals(y)) != null);
					if (insertedElement.Key == null)
					{
						continue;
					}

					modified = true;
					insertedNodes[insertedElement.Key].Remove(element);
					tlTarget.DeleteNode(node);
					tlTarget.Refresh();
				}

				mManager.RemoveImportedElementFrom(element);
				// Link resolutions whose element or chosen target lies among the elements
				// enumerated from the removed element are dropped, compared by reference.
				var deletedElements = BoxElement.enumerate(element).ToHashSet<object>(ReferenceEqualityComparer<object>.Comparer);
				var resolvedElements = mManager.ImportData.LinkResolutions
					.Where(kvp =>
					{
						var (element, _) = kvp.Key;
						var target = kvp.Value;
						return deletedElements.Contains(element) || deletedElements.Contains(target);
					}).ToList();
				foreach (var kvp in resolvedElements)
				{
					mManager.ImportData.LinkResolutions.Remove(kvp.Key);
				}
			}

			if (modified)
			{
				mWizard.UpdateWizardUi();
			}
		}

		/// <summary>
		/// Navigates to the previous or next imported node.
		/// </summary>
		private void btnImportNavigation_Click(object sender, EventArgs e)
		{
			var nodes = new List<TreeListNode>();
			foreach (var node in tlTarget.EnumNodes())
			{
				var tag = (BoxElement)node.Tag;
				// Keeps, in display order, only nodes whose element is a replacement value or an
				// inserted element.
				if (!replacedNodes.ContainsValue(tag) && !insertedNodes.SelectMany(x => x.Value).Any(x => x == tag))
				{
					continue;
				}

				nodes.Add(node);
			}

			if (sender == btnImportPrev)
			{
				// Reversing the list lets NavigateToNode's forward step move upwards.
				nodes.Reverse();
			}

			NavigateToNode(nodes.ToList());
		}

		/// <summary>
		/// Navigates to the previous or next node with missing links.
		/// </summary>
		private void btnMissNavigation_Click(object sender, EventArgs e)
		{
			var nodes = new List<TreeListNode>();
			foreach (var node in tlTarget.EnumNodes())
			{
				if (NodesWithMissingLinks.Contains(node))
				{
					nodes.Add(node);
				}
			}

			if (sender == btnMissPrev)
			{
				nodes.Reverse();
			}

			NavigateToNode(nodes.ToArray());
		}

		/// <summary>
		/// Navigates to the specified node.
		/// </summary>
		/// <param name="nodes">The nodes.</param>
		private void NavigateToNode(IList<TreeListNode> nodes)
		{
			// Moves one step after the first selected node and wraps at the end; with three nodes
			// and the third selected, the index goes 2 to 3 and then back to 0.
			var index = Math.Max(0, nodes.IndexOf(tlTarget.Selection.FirstOrDefault()));
			index += 1;

			if (index >= nodes.Count)
			{
				index = 0;
			}

			var toNode = nodes[index];
			tlTarget.Selection.Clear();
			toNode.Selected = true;
			tlTarget.MakeNodeVisible(toNode);
		}

		/// <summary>
		/// Initializes the treelists.
		/// </summary>
		/// <param name="initTarget">if <c>true</c> the filter changed the target tree.</param>
		private void InitTrees(bool initTarget = true)
		{
			// The category combo box holds enum descriptions, so the text is turned back into a
			// Category value.
			var filter = EnumDesc.GetValue<Category>((string)cmbCategory.SelectedItem);

			IEnumerable<BoxElement> GetFilteredNodes(IEnumerable<BoxElement> srcNodes)
			{
				IEnumerable<BoxElement> nodes = srcNodes;
				switch (filter)
				{
					case Category.All:
						// All keeps the roots themselves; every other category replaces them with
						// the matching containers found under each root, and Recording and Channel
						// join the results of several container types.
						nodes = new List<BoxElement>(srcNodes);
						break;

					case Category.CAN:
						nodes = srcNodes.SelectMany(x => x.getBoxElementList<CanBus>());
						break;

					case Category.Display:
						nodes = srcNodes.SelectMany(x => x.getBoxElementList<GroupDisplay>());
						break;

					case Category.Macro:
						nodes = srcNodes.SelectMany(x => x.getBoxElementList<MacroContainer>());
						break;

					case Category.Measurement:
						nodes = srcNodes.SelectMany(x => x.getBoxElementList<MeasurementFolderContainer>());
						break;

					case Category.Recording:
						nodes = srcNodes.SelectMany(x => x.getBoxElementList<GroupLogger>());
						nodes = nodes.Concat(srcNodes.SelectMany(x => x.getBoxElementList<TelemetryFM40>()));
						break;

					case Category.Channel:
						nodes = srcNodes.SelectMany(x => x.getBoxElementList<InputChannelsContainer>());
						nodes = nodes.Concat(srcNodes.SelectMany(x => x.getBoxElementList<ComputedChannelsContainer>()));
						nodes = nodes.Concat(srcNodes.SelectMany(x => x.getBoxElementList<PinLessSourceContainer>()));
						break;
				}

				// Category results are reduced to visible elements and sorted like the tree
				// children.
				var filtered = nodes.Where(x => IsVisible(x)).ToList();
				filtered.Sort((x, y) => BoxElementSorter.Compare(x, y));
				return filtered;
			}

			InitSourceTree(filter, GetFilteredNodes(sourceNodes));
			// The filter timer passes false, so typing rebuilds only the source tree and the
			// target tree keeps its nodes.
			if (initTarget)
			{
				InitTargetTree(filter, GetFilteredNodes(new[] { BoxElement.mBox.getDirectBoxElement<Vehicle>() }));
			}
		}

		/// <summary>
		/// Event handler when the category changed to re-initialize the treelists.
		/// </summary>
		private void cmbCategory_SelectionChangeCommitted(object sender, EventArgs e)
		{
			InitTrees(true);
		}

		/// <summary>
		/// Initializes the source tree list.
		/// </summary>
		/// <param name="filter">The desired filter.</param>
		/// <param name="nodes">The nodes to shown in the treelist.</param>
		private void InitSourceTree(Category filter, IEnumerable<BoxElement> nodes)
		{
			// Unbound load brackets the rebuild so the tree updates once; SetFilter stores the
			// category the tree's cell drawing uses for the owner prefix.
			tlSource.BeginUnboundLoad();
			tlSource.ClearNodes();
			CreateSrcNodes(nodes);
			tlSource.SetFilter(filter);
			tlSource.BestFitColumns();
			tlSource.OptionsView.AutoWidth = true;
			tlSource.EndUnboundLoad();
		}

		/// <summary>
		/// Creates the source tree node.
		/// </summary>
		/// <param name="elements">The elements to add to the tree list.</param>
		/// <param name="parent">The parent node to add the new node to.</param>
		/// <returns>
		///   <c>true</c> if at least one node was added; otherwise, <c>false</c>.
		/// </returns>
		private bool CreateSrcNodes(IEnumerable<BoxElement> elements, TreeListNode parent = null)
		{
			// The filter text is lowered once for the Contains mode; the other modes compare
			// ignoring case.
			var text = tbFilter.Text.ToLower();
			Regex regEx = null;
			var filterType = EnumDesc.GetValue<ChannelFilterUIHelper.SearchMode>((string)cmbFilter.SelectedItem);

			// Returns true when the element should be hidden: it is invisible, or the text is not
			// empty and its name fails the selected search mode.
			bool isFiltered(BoxElement element)
			{
				if (!IsVisible(element))
				{
					return true;
				}

				if (string.IsNullOrEmpty(text))
				{
					return false;
				}

				var filtered = false;
				var comparison = StringComparison.OrdinalIgnoreCase;

				switch (filterType)
				{
					case ChannelFilterUIHelper.SearchMode.StartsWith:
						filtered = !element.Name.StartsWith(text, comparison);
						break;

					case ChannelFilterUIHelper.SearchMode.EndsWith:
						filtered = !element.Name.EndsWith(text, comparison);
						break;

					case ChannelFilterUIHelper.SearchMode.Exact:
						filtered = !element.Name.Equals(text, comparison);
						break;

					case ChannelFilterUIHelper.SearchMode.Contains:
						filtered = !element.Name.ToLower().Contains(text);
						break;

					case ChannelFilterUIHelper.SearchMode.Regex:
						// When the pattern did not compile, regEx stays null, the comparison
						// yields false, and no element is hidden by name.
						filtered = regEx?.Match(element.Name).Success == false;
						break;
				}

				return filtered;
			}

			if (filterType == ChannelFilterUIHelper.SearchMode.Regex && !string.IsNullOrEmpty(text))
			{
				try
				{
					regEx = new Regex(text, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
				}
				catch { }
			}

			foreach (var e in elements)
			{
				var node = tlSource.AppendNode(null, parent, e);
				var elementChildren = e.ChildElements.ToList();
				elementChildren.Sort((x, y) => BoxElementSorter.Compare(x, y));

				// Children are built first; a node stays when any child node remains or when its
				// own element passes the filter, so matches keep their whole ancestor path.
				if (!CreateSrcNodes(elementChildren, node))
				{
					if (isFiltered(e))
					{
						tlSource.DeleteNode(node);
					}
				}

				// A node with exactly one child node is expanded.
				if (node.Nodes.Count == 1)
				{
					node.Expanded = true;
				}
			}

			// Tells the caller whether anything was added under parent, or at the top level when
			// parent is null.
			return parent != null ? parent.Nodes.Count > 0 : tlSource.Nodes.Count > 0;
		}

		/// <summary>
		/// Event handler when the mouse moved over the source tree list to start the drag and drop.
		/// </summary>
		private void tlSource_MouseMove(object sender, MouseEventArgs e)
		{
			IEnumerable<BoxElement> GetImports(IEnumerable<BoxElement> elements)
			{
				// Removes every selected element that has a selected ancestor below the box, so
				// only the topmost selected elements are dragged; at least one always remains.
				var imports = elements.ToHashSet();
				foreach (var element in elements)
				{
					var parent = element.Parent;
					while (parent != null && !(parent is Box))
					{
						if (imports.Contains(parent))
						{
							imports.Remove(element);
						}

						parent = parent.Parent;
					}
				}

				return imports.ToList();
			}

			if (tlSource.Selection.Count > 0 && e.Button == MouseButtons.Left)
			{
				var imports = GetImports(tlSource.Selection.Select(x => (BoxElement)x.Tag));
				using (var helper = new DragHelper(imports.First()))
				{
					tlSource.GiveFeedback += helper.UpdateCursor;
					// DoDragDrop runs until the drop ends; when nothing was dropped the info panel
					// is reset, clearing a message set during DragOver.
					if (tlSource.DoDragDrop(imports.ToArray(), DragDropEffects.Copy) == DragDropEffects.None)
					{
						mWizard.pnlInfo.SetInfoPanel();
					}

					tlSource.GiveFeedback -= helper.UpdateCursor;
				}
			}
		}

		/// <summary>
		/// Timer event handler to detect changes of the filter text box because the textchanged event is very inefficient.
		/// </summary>
		private void timer_Tick(object sender, EventArgs e)
		{
			// The 200 ms timer rebuilds only when a change is pending and more than 200 ms have
			// passed since it; a change at tick 10000 is seen at 10350 but not at 10150. Setting
			// the sentinel back stops repeats.
			if (filterChanged < ulong.MaxValue && Kernel32Imports.GetTickCount64() - filterChanged > 200)
			{
				filterChanged = ulong.MaxValue;
				InitTrees(false);
			}
		}

		/// <summary>
		/// Event handler when the text in the filter text box changed.
		/// </summary>
		private void tbFilter_Changed(object sender, EventArgs e)
		{
			// Only records the time of the change; timer_Tick does the rebuild.
			filterChanged = Kernel32Imports.GetTickCount64();
		}

		/// <summary>
		/// Creates the target tree list node.
		/// </summary>
		/// <param name="elements">The elements to add to the tree list.</param>
		/// <param name="filter">The desired filter.</param>
		/// <param name="parent">The parent node to add the new node to.</param>
		private void CreateTargetNodes(IEnumerable<BoxElement> elements, Category filter = Category.All, TreeListNode parent = null)
		{
			foreach (var element in elements)
			{
				var replacedElement = element;
				// A replaced element is shown as its replacement.
				if (replacedNodes.TryGetValue(element, out var replacement))
				{
					replacedElement = replacement;
				}

				// With a specific category, elements that match or are isChild of a replaced
				// original are skipped.
				if (filter != Category.All && replacedNodes.Keys.Any(x => replacedElement == x || replacedElement.isChild(x)))
				{
					continue;
				}

				var node = tlTarget.AppendNode(null, parent, replacedElement);
				var elementChildren = replacedElement.ChildElements.Where(x => IsVisible(x)).ToList();
				// Inserted elements are added only under elements that were not replaced, and they
				// are added without the visibility check; the sort below places them among the
				// other children.
				if (replacement == null && insertedNodes.TryGetValue(replacedElement, out var inserted))
				{
					elementChildren.InsertRange(0, inserted);
				}

				if (elementChildren.Count > 0)
				{
					elementChildren.Sort((x, y) => BoxElementSorter.Compare(x, y));
					CreateTargetNodes(elementChildren, filter, node);
				}
			}

			// After the outermost call, link states are recomputed, and when there is a single
			// root every top-level node is expanded; All is used only to visit each node.
			if (parent == null)
			{
				UpdateTargetTree();
				if (elements.Count() == 1)
				{
					tlTarget.Nodes.All(x => { x.Expanded = true; return true; });
				}
			}
		}

		/// <summary>
		/// Initializes the target tree list.
		/// </summary>
		/// <param name="filter">The desired filter.</param>
		/// <param name="elements">The elements to add to the tree list.</param>
		private void InitTargetTree(Category filter, IEnumerable<BoxElement> elements)
		{
			tlTarget.BeginUnboundLoad();
			tlTarget.ClearNodes();

			// In this mode the dictionary is first filled with the import data's replacement
			// operations, keyed by the replaced element, before the tree is built.
			if (mManager.UsedWithGetConfiguration)
			{
				var replacedNodes = mManager.ImportData.GetAllOperationNodes().Where(x => x.OperationNodeType == ImportVisitorData.OperationNodeType.Replacement);
				foreach (var node in replacedNodes)
				{
					this.replacedNodes[node.ReplacedElement] = node.Target;
				}
			}

			CreateTargetNodes(elements, filter);
			tlTarget.SetFilter(filter);
			tlTarget.BestFitColumns();
			tlTarget.OptionsView.AutoWidth = true;
			tlTarget.EndUnboundLoad();
			mWizard.UpdateWizardUi();
		}

		/// <summary>
		/// Event handler when the mouse was moved over the target tree to start the drag and drop.
		/// </summary>
		private void tlTarget_DragOver(object sender, DragEventArgs e)
		{
			e.Effect = DragDropEffects.None;
			var dxe = tlTarget.GetDXDragEventArgs(e);
			// Only BoxElement arrays dropped onto a node can be accepted.
			if (e.Data.GetDataPresent(typeof(BoxElement[])) == false || dxe.TargetNode == null)
			{
				DropTarget = (null, DragDropEffects.None);
				return;
			}

			var node = dxe.TargetNode;
			// The result for the last hovered node is cached, so the import manager is asked again
			// only when the node under the cursor changes.
			if (DropTarget.node == dxe.TargetNode)
			{
				e.Effect = DropTarget.effect;
				return;
			}
			var elements = (BoxElement[])e.Data.GetData(typeof(BoxElement[]));
			var result = mManager.IsImportPossible((BoxElement)node.Tag, elements);
			if (result.IsReplace)
			{
				// A possible replacement is refused unless Alt is held, and the message tells the
				// user to hold it.
				if ((ModifierKeys & Keys.Alt) == 0)
				{
					result.Message = App.Properties.Resources.strImportHoldAlt;
					result.IsSuccess = false;
				}
			}

			DropTarget = (node, result.IsSuccess ? DragDropEffects.Copy : DragDropEffects.None);
			if (result.IsSuccess)
			{
				e.Effect = DropTarget.effect;
				mWizard.pnlInfo.SetInfoPanel();
				return;
			}

			mWizard.pnlInfo.SetInfoPanel(result.Message, App.Properties.Resources.errors);
		}

		/// <summary>
		/// Event handler when the drag and drop was executed. Checks if the target can import the selected elements.
		/// </summary>
		private void tlTarget_DragDrop(object sender, DragEventArgs e)
		{
			// Removes the recorded insertions and replacements keyed by the element or by elements
			// that are isChild of it, since a replacement of the element supersedes them.
			void ClearChilds(BoxElement element)
			{
				foreach (var x in insertedNodes.Keys.ToList())
				{
					if (x == element || x.isChild(element))
					{
						insertedNodes.Remove(x);
					}
				}

				foreach (var x in replacedNodes.Keys.ToList())
				{
					if (x == element || x.isChild(element))
					{
						replacedNodes.Remove(x);
					}
				}
			}

			var elements = (BoxElement[])e.Data.GetData(typeof(BoxElement[]));

			// Create deep copies of all elements except devices, keeping their original parent.
			for (int i = 0; i < elements.Length; i++)
			{
				var element = elements[i];
				if (element is Device)
				{
					continue;
				}

				elements[i] = DeepClone.Make<BoxElement>(element, new object[] { element.Parent });
			}

			var needsUpdate = false;
			tlTarget.Selection.Clear();
			// The drop uses the node cached by the last DragOver call.
			var target = (BoxElement)DropTarget.node.Tag;
			foreach (var element in elements)
			{
				// Insertion is tried first and replacement only when insertion is refused; an
				// element that allows neither is left out.
				var result = mManager.CanInsert(target, element);
				if (result.IsSuccess)
				{
					mManager.ImportData.RegisterInsertion(result, target, element);
					if (!insertedNodes.TryGetValue(target, out var nodes))
					{
						insertedNodes[target] = nodes = new List<BoxElement>();
					}

					nodes.Add(element);
					// CreateNode selects the new node; the selection was cleared before the loop
					// so several drops end up selected together.
					CreateNode(element, DropTarget.node);
					needsUpdate = true;
					continue;
				}

				var replaceResult = mManager.CanReplace(target, element);
				if (replaceResult.IsSuccess)
				{
					mManager.ImportData.RegisterReplacement(replaceResult, element, target);
					ClearChilds(target);
					replacedNodes[target] = element;
					// A replacement reuses the drop node in place, so the tree keeps its position.
					CreateNode(element, DropTarget.node, true);
					needsUpdate = true;
					continue;
				}
			}

			if (needsUpdate)
			{
				mWizard.UpdateWizardUi();
			}
		}

		/// <summary>
		/// Event handler checking for the selector of the highlighted target node.
		/// </summary>
		private void cmsTarget_Opening(object sender, CancelEventArgs e)
		{
			// The menu does not open on an empty tree, and Remove is enabled only when a selected
			// node's element is not isChild of the current project box.
			e.Cancel = tlTarget.Nodes.Count == 0;
			tsmiDelete.Enabled = tlTarget.Selection.Any(x => !((BoxElement)x.Tag).isChild(BoxElement.mBox));
		}
		/// <summary>
		/// The source menu opens only with exactly one selected node.
		/// </summary>
		private void cmsSource_Opening(object sender, CancelEventArgs e)
		{
			e.Cancel = tlSource.Nodes.Count == 0 || tlSource.Selection.Count != 1;
		}

		private void tsmiCollapse_Click(object sender, EventArgs e)
		{
			// The same handlers serve both menus; the owning menu decides which tree is changed.
			var tree = (sender as ToolStripMenuItem).Owner == cmsSource ? tlSource : tlTarget;
			tree.CollapseAll();
		}
		private void tsmiExpand_Click(object sender, EventArgs e)
		{
			var tree = (sender as ToolStripMenuItem).Owner == cmsSource ? tlSource : tlTarget;
			tree.ExpandAll();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout: a five-column table with the source tree spanning the first three
		/// columns and the target tree the last two, plus the 200 ms filter timer.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.pnlImport = new FlowLayoutPanel();
			this.btnImportNext = new Button();
			this.btnImportPrev = new Button();
			this.tlSource = new ExMsTree();
			this.cmsSource = new ContextMenuStrip(this.components);
			this.tlTarget = new ExMsTree();
			this.cmsTarget = new DynamicContextMenuStrip(this.components);
			this.tsmiDelete = new ToolStripMenuItem();
			this.ilStates = new ImageList(this.components);
			this.tbFilter = new MSRTextBox();
			this.cmbCategory = new ComboBox();
			this.pnlMmissing = new FlowLayoutPanel();
			this.btnMissNext = new Button();
			this.btnMissPrev = new Button();
			this.cmbFilter = new ComboBox();
			this.timer = new System.Windows.Forms.Timer(this.components);
			TableLayoutPanel tlpMain = new TableLayoutPanel();
			Label lblImport = new Label();
			ToolStripMenuItem tsmiSourceCollapse = new ToolStripMenuItem();
			ToolStripMenuItem tsmiSourceExpand = new ToolStripMenuItem();
			Label label2 = new Label();
			Label label1 = new Label();
			ToolStripMenuItem tsmiTargetCollapse = new ToolStripMenuItem();
			ToolStripMenuItem tsmiTargetExpand = new ToolStripMenuItem();
			Label label3 = new Label();
			Label lblMissing = new Label();
			Label label4 = new Label();
			tlpMain.SuspendLayout();
			this.pnlImport.SuspendLayout();
			((ISupportInitialize)this.tlSource).BeginInit();
			this.cmsSource.SuspendLayout();
			((ISupportInitialize)this.tlTarget).BeginInit();
			this.cmsTarget.SuspendLayout();
			this.pnlMmissing.SuspendLayout();
			this.SuspendLayout();
			// 
			// tlpMain
			// 
			tlpMain.AutoSize = true;
			tlpMain.ColumnCount = 5;
			tlpMain.ColumnStyles.Add(new ColumnStyle());
			tlpMain.ColumnStyles.Add(new ColumnStyle());
			tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 45F));
			tlpMain.ColumnStyles.Add(new ColumnStyle());
			tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 55F));
			tlpMain.Controls.Add(this.pnlImport, 3, 2);
			tlpMain.Controls.Add(this.tlSource, 0, 3);
			tlpMain.Controls.Add(label2, 0, 2);
			tlpMain.Controls.Add(label1, 0, 0);
			tlpMain.Controls.Add(this.tlTarget, 3, 3);
			tlpMain.Controls.Add(label3, 3, 0);
			tlpMain.Controls.Add(this.tbFilter, 2, 2);
			tlpMain.Controls.Add(this.cmbCategory, 1, 1);
			tlpMain.Controls.Add(this.pnlMmissing, 4, 2);
			tlpMain.Controls.Add(label4, 0, 1);
			tlpMain.Controls.Add(this.cmbFilter, 1, 2);
			tlpMain.Dock = DockStyle.Fill;
			tlpMain.GrowStyle = TableLayoutPanelGrowStyle.FixedSize;
			tlpMain.Location = new Point(0, 0);
			tlpMain.Name = "tlpMain";
			tlpMain.RowCount = 4;
			tlpMain.RowStyles.Add(new RowStyle());
			tlpMain.RowStyles.Add(new RowStyle());
			tlpMain.RowStyles.Add(new RowStyle());
			tlpMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
			tlpMain.Size = new Size(779, 155);
			tlpMain.TabIndex = 0;
			// 
			// pnlImport
			// 
			this.pnlImport.Controls.Add(lblImport);
			this.pnlImport.Controls.Add(this.btnImportNext);
			this.pnlImport.Controls.Add(this.btnImportPrev);
			this.pnlImport.Enabled = false;
			this.pnlImport.Location = new Point(367, 49);
			this.pnlImport.Name = "pnlImport";
			this.pnlImport.Size = new Size(166, 27);
			this.pnlImport.TabIndex = 7;
			// 
			// lblImport
			// 
			lblImport.AutoEllipsis = true;
			lblImport.AutoSize = true;
			lblImport.Dock = DockStyle.Top;
			lblImport.Location = new Point(3, 5);
			lblImport.Margin = new Padding(3, 5, 0, 3);
			lblImport.Name = "lblImport";
			lblImport.Size = new Size(96, 13);
			lblImport.TabIndex = 0;
			lblImport.Text = "Imported elements:";
			// 
			// btnImportNext
			// 
			this.btnImportNext.Location = new Point(102, 3);
			this.btnImportNext.Name = "btnImportNext";
			this.btnImportNext.Size = new Size(23, 21);
			this.btnImportNext.TabIndex = 1;
			this.btnImportNext.UseVisualStyleBackColor = true;
			this.btnImportNext.Click += new EventHandler(this.btnImportNavigation_Click);
			// 
			// btnImportPrev
			// 
			this.btnImportPrev.Location = new Point(131, 3);
			this.btnImportPrev.Name = "btnImportPrev";
			this.btnImportPrev.Size = new Size(23, 21);
			this.btnImportPrev.TabIndex = 2;
			this.btnImportPrev.UseVisualStyleBackColor = true;
			this.btnImportPrev.Click += new EventHandler(this.btnImportNavigation_Click);
			// 
			// tlSource
			// 
			tlpMain.SetColumnSpan(this.tlSource, 3);
			this.tlSource.ContextMenuStrip = this.cmsSource;
			this.tlSource.Dock = DockStyle.Fill;
			this.tlSource.Location = new Point(3, 82);
			this.tlSource.Name = "tlSource";
			this.tlSource.OptionsCustomization.AllowBandMoving = false;
			this.tlSource.OptionsCustomization.AllowBandResizing = false;
			this.tlSource.OptionsCustomization.AllowColumnMoving = false;
			this.tlSource.OptionsCustomization.AllowQuickHideColumns = false;
			this.tlSource.OptionsCustomization.ShowBandsInCustomizationForm = false;
			this.tlSource.OptionsDragAndDrop.DropNodesMode = DropNodesMode.Standard;
			this.tlSource.OptionsFilter.AllowColumnMRUFilterList = false;
			this.tlSource.OptionsFilter.AllowFilterEditor = false;
			this.tlSource.OptionsFilter.AllowMRUFilterList = false;
			this.tlSource.OptionsLayout.AddNewColumns = false;
			this.tlSource.OptionsMenu.EnableColumnMenu = false;
			this.tlSource.OptionsSelection.MultiSelect = true;
			this.tlSource.OptionsView.AnimationType = TreeListAnimationType.AnimateFocusedNode;
			this.tlSource.OptionsView.AutoWidth = false;
			this.tlSource.OptionsView.ShowBandsMode = DefaultBoolean.False;
			this.tlSource.OptionsView.ShowColumns = false;
			this.tlSource.OptionsView.ShowFilterPanelMode = ShowFilterPanelMode.Never;
			this.tlSource.OptionsView.ShowHorzLines = false;
			this.tlSource.OptionsView.ShowIndicator = false;
			this.tlSource.OptionsView.ShowVertLines = false;
			this.tlSource.Size = new Size(358, 70);
			this.tlSource.TabIndex = 9;
			this.tlSource.MouseMove += new MouseEventHandler(this.tlSource_MouseMove);
			// 
			// cmsSource
			// 
			this.cmsSource.Items.AddRange(new ToolStripItem[] { tsmiSourceCollapse, tsmiSourceExpand });
			this.cmsSource.Name = "cmsSource";
			this.cmsSource.Size = new Size(243, 48);
			this.cmsSource.Opening += new CancelEventHandler(this.cmsSource_Opening);
			// 
			// tsmiSourceCollapse
			// 
			tsmiSourceCollapse.Name = "tsmiSourceCollapse";
			tsmiSourceCollapse.ShortcutKeyDisplayString = "NumPad+Subtract";
			tsmiSourceCollapse.Size = new Size(242, 22);
			tsmiSourceCollapse.Text = "Collapse All";
			tsmiSourceCollapse.Click += new EventHandler(this.tsmiCollapse_Click);
			// 
			// tsmiSourceExpand
			// 
			tsmiSourceExpand.Name = "tsmiSourceExpand";
			tsmiSourceExpand.ShortcutKeyDisplayString = "NumPad+Multiply";
			tsmiSourceExpand.Size = new Size(242, 22);
			tsmiSourceExpand.Text = "Expand All";
			tsmiSourceExpand.Click += new EventHandler(this.tsmiExpand_Click);
			// 
			// label2
			// 
			label2.AutoSize = true;
			label2.FlatStyle = FlatStyle.System;
			label2.Location = new Point(3, 51);
			label2.Margin = new Padding(3, 5, 3, 3);
			label2.Name = "label2";
			label2.Size = new Size(32, 13);
			label2.TabIndex = 4;
			label2.Text = "&Filter:";
			// 
			// label1
			// 
			label1.AutoSize = true;
			tlpMain.SetColumnSpan(label1, 3);
			label1.FlatStyle = FlatStyle.System;
			label1.Location = new Point(3, 3);
			label1.Margin = new Padding(3);
			label1.Name = "label1";
			label1.Size = new Size(87, 13);
			label1.TabIndex = 0;
			label1.Text = "Imported Project:";
			// 
			// tlTarget
			// 
			this.tlTarget.AllowDrop = true;
			tlpMain.SetColumnSpan(this.tlTarget, 2);
			this.tlTarget.ContextMenuStrip = this.cmsTarget;
			this.tlTarget.Dock = DockStyle.Fill;
			this.tlTarget.Location = new Point(367, 82);
			this.tlTarget.Name = "tlTarget";
			this.tlTarget.OptionsCustomization.AllowBandMoving = false;
			this.tlTarget.OptionsCustomization.AllowBandResizing = false;
			this.tlTarget.OptionsCustomization.AllowColumnMoving = false;
			this.tlTarget.OptionsCustomization.AllowQuickHideColumns = false;
			this.tlTarget.OptionsCustomization.ShowBandsInCustomizationForm = false;
			this.tlTarget.OptionsDragAndDrop.DropNodesMode = DropNodesMode.Standard;
			this.tlTarget.OptionsFilter.AllowColumnMRUFilterList = false;
			this.tlTarget.OptionsFilter.AllowFilterEditor = false;
			this.tlTarget.OptionsFilter.AllowMRUFilterList = false;
			this.tlTarget.OptionsLayout.AddNewColumns = false;
			this.tlTarget.OptionsMenu.EnableColumnMenu = false;
			this.tlTarget.OptionsSelection.MultiSelect = true;
			this.tlTarget.OptionsView.AnimationType = TreeListAnimationType.AnimateFocusedNode;
			this.tlTarget.OptionsView.AutoWidth = false;
			this.tlTarget.OptionsView.ShowBandsMode = DefaultBoolean.False;
			this.tlTarget.OptionsView.ShowColumns = false;
			this.tlTarget.OptionsView.ShowFilterPanelMode = ShowFilterPanelMode.Never;
			this.tlTarget.OptionsView.ShowHorzLines = false;
			this.tlTarget.OptionsView.ShowIndicator = false;
			this.tlTarget.OptionsView.ShowVertLines = false;
			this.tlTarget.Size = new Size(409, 70);
			this.tlTarget.StateImageList = this.ilStates;
			this.tlTarget.TabIndex = 10;
			this.tlTarget.DragDrop += new DragEventHandler(this.tlTarget_DragDrop);
			this.tlTarget.DragOver += new DragEventHandler(this.tlTarget_DragOver);
			this.tlTarget.KeyDown += new KeyEventHandler(this.tlTarget_KeyDown);
			// 
			// cmsTarget
			// 
			this.cmsTarget.Items.AddRange(new ToolStripItem[] { tsmiTargetCollapse, tsmiTargetExpand, this.tsmiDelete });
			this.cmsTarget.Name = "cmsTarget";
			this.cmsTarget.Size = new Size(243, 70);
			this.cmsTarget.Opening += new CancelEventHandler(this.cmsTarget_Opening);
			// 
			// tsmiTargetCollapse
			// 
			tsmiTargetCollapse.Name = "tsmiTargetCollapse";
			tsmiTargetCollapse.ShortcutKeyDisplayString = "NumPad+Subtract";
			tsmiTargetCollapse.Size = new Size(242, 22);
			tsmiTargetCollapse.Text = "Collapse All";
			tsmiTargetCollapse.Click += new EventHandler(this.tsmiCollapse_Click);
			// 
			// tsmiTargetExpand
			// 
			tsmiTargetExpand.Name = "tsmiTargetExpand";
			tsmiTargetExpand.ShortcutKeyDisplayString = "NumPad+Multiply";
			tsmiTargetExpand.Size = new Size(242, 22);
			tsmiTargetExpand.Text = "Expand All";
			tsmiTargetExpand.Click += new EventHandler(this.tsmiExpand_Click);
			// 
			// tsmiDelete
			// 
			this.tsmiDelete.Name = "tsmiDelete";
			this.tsmiDelete.ShortcutKeyDisplayString = "Delete";
			this.tsmiDelete.Size = new Size(242, 22);
			this.tsmiDelete.Text = "Remove";
			this.tsmiDelete.Click += new EventHandler(this.tsmiDelete_Click);
			// 
			// ilStates
			// 
			this.ilStates.ColorDepth = ColorDepth.Depth32Bit;
			this.ilStates.ImageSize = new Size(16, 16);
			this.ilStates.TransparentColor = Color.Transparent;
			// 
			// label3
			// 
			label3.AutoSize = true;
			tlpMain.SetColumnSpan(label3, 2);
			label3.FlatStyle = FlatStyle.System;
			label3.Location = new Point(367, 5);
			label3.Margin = new Padding(3, 5, 3, 0);
			label3.Name = "label3";
			label3.Size = new Size(80, 13);
			label3.TabIndex = 1;
			label3.Text = "Current Project:";
			// 
			// tbFilter
			// 
			this.tbFilter.Dock = DockStyle.Top;
			this.tbFilter.Location = new Point(169, 49);
			this.tbFilter.Name = "tbFilter";
			this.tbFilter.PromptText = "Type a Name...";
			this.tbFilter.Size = new Size(192, 20);
			this.tbFilter.TabIndex = 6;
			this.tbFilter.TextChanged += new EventHandler(this.tbFilter_Changed);
			// 
			// cmbCategory
			// 
			tlpMain.SetColumnSpan(this.cmbCategory, 4);
			this.cmbCategory.Dock = DockStyle.Top;
			this.cmbCategory.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbCategory.FormattingEnabled = true;
			this.cmbCategory.Location = new Point(61, 22);
			this.cmbCategory.Name = "cmbCategory";
			this.cmbCategory.Size = new Size(715, 21);
			this.cmbCategory.TabIndex = 3;
			// 
			// pnlMmissing
			// 
			this.pnlMmissing.Controls.Add(lblMissing);
			this.pnlMmissing.Controls.Add(this.btnMissNext);
			this.pnlMmissing.Controls.Add(this.btnMissPrev);
			this.pnlMmissing.Enabled = false;
			this.pnlMmissing.Location = new Point(539, 49);
			this.pnlMmissing.Name = "pnlMmissing";
			this.pnlMmissing.Size = new Size(143, 27);
			this.pnlMmissing.TabIndex = 8;
			// 
			// lblMissing
			// 
			lblMissing.AutoEllipsis = true;
			lblMissing.AutoSize = true;
			lblMissing.Location = new Point(3, 5);
			lblMissing.Margin = new Padding(3, 5, 0, 3);
			lblMissing.Name = "lblMissing";
			lblMissing.Size = new Size(73, 13);
			lblMissing.TabIndex = 0;
			lblMissing.Text = "Missing Links:";
			// 
			// btnMissNext
			// 
			this.btnMissNext.Location = new Point(79, 3);
			this.btnMissNext.Name = "btnMissNext";
			this.btnMissNext.Size = new Size(23, 21);
			this.btnMissNext.TabIndex = 1;
			this.btnMissNext.UseVisualStyleBackColor = true;
			this.btnMissNext.Click += new EventHandler(this.btnMissNavigation_Click);
			// 
			// btnMissPrev
			// 
			this.btnMissPrev.Location = new Point(108, 3);
			this.btnMissPrev.Name = "btnMissPrev";
			this.btnMissPrev.Size = new Size(23, 21);
			this.btnMissPrev.TabIndex = 2;
			this.btnMissPrev.UseVisualStyleBackColor = true;
			this.btnMissPrev.Click += new EventHandler(this.btnMissNavigation_Click);
			// 
			// label4
			// 
			label4.AutoSize = true;
			label4.FlatStyle = FlatStyle.System;
			label4.Location = new Point(3, 24);
			label4.Margin = new Padding(3, 5, 3, 3);
			label4.Name = "label4";
			label4.Size = new Size(52, 13);
			label4.TabIndex = 2;
			label4.Text = "&Category:";
			// 
			// cmbFilter
			// 
			this.cmbFilter.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbFilter.FormattingEnabled = true;
			this.cmbFilter.Location = new Point(61, 49);
			this.cmbFilter.Name = "cmbFilter";
			this.cmbFilter.Size = new Size(102, 21);
			this.cmbFilter.TabIndex = 5;
			// 
			// timer
			// 
			this.timer.Interval = 200;
			this.timer.Tick += new EventHandler(this.timer_Tick);
			// 
			// ImportPageProject
			// 
			this.Controls.Add(tlpMain);
			this.Name = "ImportPageProject";
			this.Size = new Size(779, 155);
			tlpMain.ResumeLayout(false);
			tlpMain.PerformLayout();
			this.pnlImport.ResumeLayout(false);
			this.pnlImport.PerformLayout();
			((ISupportInitialize)this.tlSource).EndInit();
			this.cmsSource.ResumeLayout(false);
			((ISupportInitialize)this.tlTarget).EndInit();
			this.cmsTarget.ResumeLayout(false);
			this.pnlMmissing.ResumeLayout(false);
			this.pnlMmissing.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Tree list with one fixed read-only column whose cells are drawn by hand: an icon, then
		/// the element text with an owner prefix in category views.
		/// </summary>
		private sealed class ExMsTree : MsTree
		{
			private Category category;
			internal Dictionary<BoxElement, BoxElement> replacedNodes;
			public ExMsTree()
			{
				CustomDrawNodeCell += new CustomDrawNodeCellEventHandler(customDrawNodeCell);
				var column0 = Columns.Add();
				column0.VisibleIndex = 0;
				column0.OptionsColumn.ReadOnly = column0.OptionsColumn.FixedWidth = true;
				var opt0 = column0.OptionsColumn;
				var opt = column0.OptionsColumn;
				opt0.AllowMove = opt.AllowEdit = opt.AllowSort = opt.AllowSize = false;
			}

			private void customDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
			{
				Brush brushNotVisible = null;
				e.Graphics.FillRectangle(SystemBrushes.Window, e.Bounds);
				var element = (IImageListObject)e.Node.Tag;
				// Selected nodes use highlight text; otherwise protected elements are gray,
				// visible ones normal, and all others red with a brush created here and disposed
				// after drawing.
				var brush = !e.Node.Selected
					? (element.IsProtected ? SystemBrushes.GrayText : (element.IsVisible ? SystemBrushes.WindowText : brushNotVisible = new SolidBrush(Color.Red)))
					: SystemBrushes.HighlightText;
				var r = e.Bounds;
				var boxElement = (BoxElement)element;
				var image = element.SmallImage;
				// A node without a state image takes back that image slot by moving the content
				// left by the icon width plus 2 pixels.
				if (StateImageList != null && e.Node.StateImageIndex < 0)
				{
					r.Offset(-(image.Width + 2), 0);
					r.Width += image.Width + 2;
				}

				Image disabled = null;
				// Elements of the current project are drawn with a greyed copy of their icon,
				// disposed right after drawing.
				if (boxElement.isChild(BoxElement.mBox))
				{
					image = disabled = System.Windows.Forms.ToolStripRenderer.CreateDisabledImage(image);
				}

				e.Graphics.DrawImage(image, new Rectangle(r.X, r.Y, image.Width, image.Height), new Rectangle(Point.Empty, image.Size), GraphicsUnit.Pixel);
				r.X += image.Width + 2;
				r.Width -= image.Width + 2;
				disabled?.Dispose();

				var text = boxElement.ToString();
				// In a category view, root nodes get the name of their nearest Device or
				// MeasurementFolder ancestor as a prefix, such as "Owner/Name", since the
				// container is shown without its owner.
				if (category > 0 && e.Node.ParentNode == null)
				{
					var sb = new StringBuilder(text);
					var owner = boxElement.Parent;
					while (owner != null && !(owner is Device) && !(owner is MeasurementFolder))
					{
						owner = owner.Parent;
					}

					if (owner != null)
					{
						sb.Insert(0, $"{owner.Name}/");
						text = sb.ToString();
					}
				}

				// The highlight covers only the measured text width, darker when the tree has no
				// focus.
				if (e.Node.Selected)
				{
					var size = e.Graphics.MeasureString(text, Font);
					var rr = r;
					rr.Width = (int)Math.Ceiling(size.Width);
					e.Graphics.FillRectangle(Focused ? SystemBrushes.Highlight : SystemBrushes.ControlDarkDark, rr);
				}

				using (var sf = new StringFormat(StringFormatFlags.NoWrap) { LineAlignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter })
				{
					e.Graphics.DrawString(text, Font, brush, r, sf);
					brushNotVisible?.Dispose();
					// Marking the event handled stops the tree's default cell drawing.
					e.Handled = true;
				}
			}

			/// <summary>
			/// Sets the filter.
			/// </summary>
			internal void SetFilter(Category _filter)
			{
				category = _filter;
			}

		}
		/// <summary>
		/// All must stay first: its value 0 is what the cell drawing checks with category &gt; 0 to
		/// mean no category filter.
		/// </summary>
		private enum Category
		{
			All,
			CAN,
			Channel,
			Display,
			Macro,
			Measurement,
			Recording,
		}
	}
}
