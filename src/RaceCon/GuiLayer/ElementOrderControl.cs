/*
 * Lists the child elements of one display page in a virtual-mode grid and lets the user reorder
 * them, toggle their visibility and open their context menus. The page to show arrives through
 * Reselect(sender, device, elements) or ElementUpdate, and both end in SetPage, which rebuilds the
 * rows. The grid lists elements in reverse order, so row 0 is the last child; every handler maps a
 * row with Count - 1 - RowIndex. Grid selection is pushed to the shared selection model, and
 * incoming selection is mirrored back with the SelectionChanged handler unhooked so the two do not
 * echo each other.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GardeVik;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.DisplayElements;

namespace RaceCon.GuiLayer
{
	internal sealed partial class ElementOrderControl : UserControl
	{
		/// <summary>
		/// Page whose children are listed; null means the grid shows no columns or rows and every
		/// path except ElementUpdate's early return stops.
		/// </summary>
		private DisplayPageBase Page;

		/// <summary>
		/// Swaps the designer's toolbar images for the application's resource images and applies
		/// the flat renderer to the toolbar.
		/// </summary>
		public ElementOrderControl()
		{
			InitializeComponent();
			Dock = DockStyle.Fill;
			RenderManager.Instance.ApplyFlatRenderer(tsElements);

			tsbBringToFront.Image = App.Properties.Resources.BringToFront;
			tsbBringForward.Image = App.Properties.Resources.ddux_forward;
			tsbSendBackward.Image = App.Properties.Resources.ddux_backward;
			tsbSendToBack.Image   = App.Properties.Resources.SendToBack;
			tsbVisible.Image      = App.Properties.Resources.ddux_visible;
			tsbInvisible.Image    = App.Properties.Resources.ddux_visibility_off;
		}

		/// <summary>
		/// 	Do only if page asked the question
		/// </summary>
		public void Reselect(object sender, BoxElement device, IEnumerable<BoxElement> elements)
		{
			// Pages in the incoming set switch the listed page, while element entries become the
			// rows to select; a foreign page, an alarm page or an alarm element aborts without
			// touching the grid.
			var newSelection = new List<BoxElement>();
			foreach (BoxElement element in elements)
			{
				switch (element)
				{
					case DisplayPageBase page:
						if (!page.isChild(device) || page is DisplayAlarmPage)
							return;

						if (Page == page)
							continue;

						SetPage(page, sender);

						break;
					case DDUXAlarmElement _:
						return;
					case DDUXElement ddux:
						// An element can only be selected once a page is known, so an element that
						// precedes any page in the sequence aborts when no page was set before.
						if (Page == null)
							return;

						if (Page != null && ddux.isChild(Page))
							newSelection.Add(ddux);

						break;
				}
			}

			if (Page == null)
				return;

			Reselect(newSelection);
		}

		public void ElementUpdate(BoxElement element, BoxElementAction action)
		{
			// Ignores changes to anything that is neither the listed page nor one of its children.
			if (Page == null || element != Page && !element.isChild(Page))
				return;

			switch (element)
			{
				case DisplayPageBase _:
					if (action == BoxElementAction.Deleted)
						SetPage(null);

					return;
				case DDUXElement _:
					break;
				default:
					return;
			}

			switch (action)
			{
				case BoxElementAction.LocationChanged:
				case BoxElementAction.Added:
				case BoxElementAction.Deleted:
					// Structural changes rebuild the rows from the page's current child list.
					SetPage(Page);
					break;
				case BoxElementAction.OrderChanged:
					SetPage(Page);
					// After a reorder the rows are rebuilt and the selection is re-applied to the
					// new row positions, limited to selected elements still on this page.
					Reselect(SelectionController.SelectedElements.Keys.Where(x => Page.ChildElements.IndexOf(x) >= 0).ToList());
					break;
				case BoxElementAction.TemplateAllocationUpdate:
					dgvDisplayElements.Invalidate();
					break;
				case BoxElementAction.SelectionToggled:
					dgvDisplayElements.Invalidate();
					UpdateCommandButtons(SelectionController.SelectedElements.Keys.ToList());
					break;
				default:
					return;
			}
		}

		private void SetPage(DisplayPageBase page, object sender = null)
		{
			Page = page;

			// Unhooked while the grid is cleared and resized so these programmatic changes are not
			// reported to the selection model as user picks.
			dgvDisplayElements.SelectionChanged -= DgvDisplayElementsSelectionChanged;
			dgvDisplayElements.SuspendLayout();
			dgvDisplayElements.ClearSelection();
			dgvDisplayElements.ResumeLayout();

			// Key presses in the grid are forwarded to the sheet control, which is either the
			// sender itself or a child control of it.
			if (sender != null)
				dgvDisplayElements.DesignerControl =
					sender as DisplayCtrlSheetDDU10
					?? (sender as Control).getChild<DisplayCtrlSheetDDU10>();

			EnableColumns();
			dgvDisplayElements.SelectionChanged += DgvDisplayElementsSelectionChanged;
			dgvDisplayElements.Invalidate();
		}

		/// <summary>
		/// One row per element of the page; without a page the grid shows no columns and no rows.
		/// </summary>
		private void EnableColumns()
		{
			clmName.Visible = clmVisible.Visible = Page != null;
			dgvDisplayElements.RowCount = Page?.ChildElements.Count ?? 0;
		}

		private void Reselect(IList<BoxElement> elements)
		{
			dgvDisplayElements.SelectionChanged -= DgvDisplayElementsSelectionChanged;
			dgvDisplayElements.ClearSelection();
			// Row count is refreshed first so the row indexes computed below exist. Example with 3
			// children: the element at index 0 selects row 2.
			dgvDisplayElements.RowCount = Page.ChildElements.Count;
			foreach (BoxElement be in elements)
				dgvDisplayElements.Rows[Page.ChildElements.Count - 1 - Page.ChildElements.IndexOf(be)].Selected = true;

			dgvDisplayElements.SelectionChanged += DgvDisplayElementsSelectionChanged;
			UpdateCommandButtons(elements);
		}

		#region dgv Events

		private void dgvDisplayElementsCellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
		{
			if (Page == null || e.RowIndex < 0 || e.RowIndex >= Page.ChildElements.Count)
				return;

			// Example with 5 children: row 0 shows index 4 and row 4 shows index 0.
			var index = Page.ChildElements.Count - 1 - e.RowIndex;
			switch (e.ColumnIndex)
			{
				case 0:
					e.Value = Page.ChildElements[index].DisplayName;  
					break;
				case 1:
					// Column 1 shows one image for visible elements and another for invisible
					// ones.
					e.Value = ((DDUXElement)Page.ChildElements[index]).Visible ? App.Properties.Resources.ddux_visible : App.Properties.Resources.ddux_invisible;
					break;
			}
		}

		private void DgvDisplayElementsSelectionChanged(object sender, EventArgs e)
		{
			// An empty selection, as produced by clearing, is not forwarded, so the model keeps
			// its previous selection.
			if (dgvDisplayElements.SelectedRows.Count == 0)
				return;

			var newSelectionSet = new List<BoxElement>();
			foreach (DataGridViewRow row in dgvDisplayElements.SelectedRows)
			{
				newSelectionSet.Add(Page.ChildElements[Page.ChildElements.Count - 1 - row.Index]);
			}

			BoxElement.mBox.selectedBoxElementSet(this, new BoxElementSet(newSelectionSet));
		}

		private void UpdateCommandButtons(IList<BoxElement> newSelectionSet)
		{
			var enableFront = false;
			var enableBack = false;
			// The last child is shown on top, so "front" stays enabled only while the selection
			// excludes it and "back" while it excludes the first child. With no selection or a
			// single child, all four order buttons are disabled.
			if (newSelectionSet.Count > 0 && Page.ChildElements.Count > 1)
			{
				enableFront = !newSelectionSet.Contains(Page.ChildElements.Last());
				enableBack = !newSelectionSet.Contains(Page.ChildElements.First());
			}

			tsbBringToFront.Enabled = tsbBringForward.Enabled = enableFront;
			tsbSendToBack.Enabled = tsbSendBackward.Enabled = enableBack;

			// True only when the Visible button is available and some selected element is visible;
			// the two visibility buttons are then enabled opposite to each other.
			var enableVisible = tsbVisible.Available
			                    && newSelectionSet.FirstOrDefault(x =>
				                    x is DDUXElement xf && xf.Visible
			                    ) != null;

			tsbVisible.Enabled = !enableVisible;
			tsbInvisible.Enabled = enableVisible;
		}

		private void DgvDisplayElementsCellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			if (Page == null || e.RowIndex < 0 || e.RowIndex >= Page.ChildElements.Count)
				return;
			var index = Page.ChildElements.Count -1 - e.RowIndex;

			// A left click on the image column toggles Visible through an undoable command on
			// CmdStack instead of setting the property directly.
			if (e.Button == MouseButtons.Left && e.ColumnIndex == 1)
			{
				var ddux = Page.ChildElements[index] as DDUXElement;
				if (ddux != null)
					CmdStack.add(new CmdValueChanged(ddux, "Visible", ddux.Visible, !ddux.Visible, string.Format(App.Properties.Resources.strToggleVisibilityCmd, 1)));
			}
			else if (e.Button == MouseButtons.Right && e.ColumnIndex == 0)
			{
				var cm = new ContextMenuStrip();
				// The menu is shown at the cursor only when the element supplies at least one
				// item.
				cm.Items.AddRange(Page.ChildElements[index].getCMItems(RibbonPageType.DisplayEditor).ToArray());
				if (cm.Items.Count > 0)
					cm.Show(this, PointToClient(Cursor.Position));
			}
		}

		#region command buttons

		private void TsbBringToFrontClick(object sender, EventArgs e)
		{
			// Each toolbar handler acts on the first selected element only and does nothing when
			// none is selected.
			SelectionController.SelectedElements.getElements<DDUXElement>().FirstOrDefault()?.OnBringToFrontClicked(sender, e);
		}

		private void TsbSendToBackClick(object sender, EventArgs e)
		{
			SelectionController.SelectedElements.getElements<DDUXElement>().FirstOrDefault()?.OnSendToBackClicked(sender, e);
		}

		private void TsbBringForwardClick(object sender, EventArgs e)
		{
			SelectionController.SelectedElements.getElements<DDUXElement>().FirstOrDefault()?.OnBringForwardClicked(sender, e);
		}

		private void TsbSendBackwardClick(object sender, EventArgs e)
		{
			SelectionController.SelectedElements.getElements<DDUXElement>().FirstOrDefault()?.OnSendBackwardClicked(sender, e);
		}

		private void TsbVisibleClick(object sender, EventArgs e)
		{
			SelectionController.SelectedElements.getElements<DDUXElement>().FirstOrDefault()?.OnVisibleClicked(sender, e);
		}

		private void TsbInvisibleClick(object sender, EventArgs e)
		{
			SelectionController.SelectedElements.getElements<DDUXElement>().FirstOrDefault()?.OnInvisibleClicked(sender, e);
		}

		#endregion

		#region CmdKeyDataGridView class

		internal sealed class CmdKeyDataGridView : DataGridView
		{
			public CmdKeyDataGridView()
			{
				DoubleBuffered = true;
			}

			internal DisplayCtrlSheetDDU10 DesignerControl { get; set; }

			protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
			{
				// The sheet control's answer takes precedence; the grid's own key handling runs
				// only when no sheet control is assigned.
				return DesignerControl?.ProcessCmdKeyOnElement(SelectionController.SelectedElements.getElements<DDUXElement>(), keyData)
					?? base.ProcessCmdKey(ref msg, keyData);
			}
		}

		#endregion

		#endregion
	}
}
