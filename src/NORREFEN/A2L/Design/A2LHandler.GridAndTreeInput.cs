/*
 * Handles mouse, keyboard and drag-and-drop input on the A2L data grid and on the navigation tree.
 * Grid columns are keyed "groupKey|field", where each group key stands for a loaded data set, and
 * the "overview" group is left out of editing, dragging, deleting and copy targets. A left
 * mouse-down on a cell, or a left click on a group header, stores that group key in DragKey.
 * SelectionDrag then starts a drag of the selected rows, DragDrop copies them from the DragKey
 * group to the group under the cursor, and the Delete key removes characteristics from the DragKey
 * data set. A right mouse-up fills the Context* fields and adjusts the context menu items before
 * showing a menu, while choosing a data set in the combo rebuilds the tree from its module.
 */
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;
using NORREFEN.A2L;
using NORREFEN.A2L.Adapters;
using NORREFEN.A2L.Design.Interface;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

// ReSharper disable LocalizableElement

namespace NORREFEN.A2L.Design
{
    /// <summary>
    /// Hauptsteuerelement zum Darstellen und Vergleichen von A2L-Dateien
    /// </summary>
	public partial class A2LHandler : UserControl, IUIElementCreationFilter, IStructureHandler
	{
		#region Private Methods

		/// <summary>
		/// Enters edit mode only for the "Value", "FormattedValue" and "CustomFormattedValue"
		/// columns. The row must have both a type and a characteristic for the column's group, and
		/// neither the data set nor the characteristic may be read-only. The "More..." placeholder
		/// cell and the filter row are ignored.
		/// </summary>
		private void uGridA2LData_DoubleClickCell(object sender, DoubleClickCellEventArgs e)
		{
			if (e.Cell.Text == "More...")
			{
				return;
			}
			if (e.Cell.IsFilterRowCell)
			{
				return;
			}

			// Any column key that does not split into exactly two parts at '|' is skipped.
			var keySplit = e.Cell.Column.Key.Split('|');
			if (keySplit.Length != 2)
			{
				return;
			}
			if (keySplit[1] == "Value" || keySplit[1] == "FormattedValue" || keySplit[1] == "CustomFormattedValue")
			{
				// The type and characteristic cells are looked up under the clicked column's own
				// group key, so every check refers to the data set of that group.
				if (!e.Cell.Row.Cells.Exists(e.Cell.Column.Group.Key + "|CharacteristicType") || !e.Cell.Row.Cells.Exists(e.Cell.Column.Group.Key + "|Characteristic"))
				{
					return;
				}
				if (e.Cell.Row.Cells[e.Cell.Column.Group.Key + "|CharacteristicType"].Value == DBNull.Value)
				{
					return;
				}
				if (e.Cell.Row.Cells[e.Cell.Column.Group.Key + "|Characteristic"].Value == DBNull.Value)
				{
					return;
				}
				if (GetDataSetByKey(e.Cell.Column.Group.Key).ReadOnly)
				{
					return;
				}
				if (((Characteristic)e.Cell.Row.Cells[e.Cell.Column.Group.Key + "|Characteristic"].Value).ReadOnly)
				{
					return;
				}
				// Activating the cell first makes the EnterEditMode action apply to the
				// double-clicked cell rather than to whichever cell was active before.
				e.Cell.Activate();
				uGridA2LData.PerformAction(UltraGridAction.EnterEditMode);
			}
		}

		private void uGridA2LData_DragDrop(object sender, DragEventArgs e)
		{
			// ReSharper disable once InconsistentNaming
			if (!(e.Data.GetDataPresent(typeof(SelectedRowsCollection)) == true || e.Data.GetDataPresent(typeof(UltraGridRow[])) == true))
			{
				return;
			}

			// The event gives screen coordinates, so they are converted to client coordinates
			// before hit-testing. The drop target is the cell whose CellUIElement contains the hit
			// element.
			var elementAtDragPoint = uGridA2LData.DisplayLayout.UIElement.ElementFromPoint(uGridA2LData.PointToClient(new Point(e.X, e.Y)));
			if (elementAtDragPoint == null)
			{
				return;
			}
			var cellUIElementAtDragPoint = (CellUIElement)elementAtDragPoint.GetAncestor(typeof(CellUIElement));
			if (cellUIElementAtDragPoint == null)
			{
				return;
			}
			var cellAtDragPoint = (UltraGridCell)cellUIElementAtDragPoint.GetContext(typeof(UltraGridCell));
			if (cellAtDragPoint == null)
			{
				return;
			}

			// Dropping on the overview group, or back onto the group the drag started from, does
			// nothing, so rows are copied only between two different data sets.
			if (cellAtDragPoint.Column.Group.Key == "overview")
			{
				return;
			}

			if (cellAtDragPoint.Column.Group.Key == DragKey)
			{
				return;
			}

			List<UltraGridRow> rows = new List<UltraGridRow>();

			// Two payloads are accepted: an array of rows, or the SelectedRowsCollection that
			// SelectionDrag hands to DoDragDrop.
			var draggedRows = e.Data.GetData(typeof(UltraGridRow[])) as UltraGridRow[];
			if (draggedRows != null)
			{
				rows.AddRange((UltraGridRow[])e.Data.GetData(typeof(UltraGridRow[])));
			}
			else
			{
				foreach (UltraGridRow row in (SelectedRowsCollection)e.Data.GetData(typeof(SelectedRowsCollection)))
				{
					rows.Add(row);
				}
			}

			if (rows.Count > 0)
			{
				// For example, dragging rows of group "A" onto any cell of group "B" calls
				// CopyRows(rows, "A", "B").
				CopyRows(rows, DragKey, cellAtDragPoint.Column.Group.Key);
			}
		}

		/// <summary>
		/// Shows the copy cursor only for the two row payload types that DragDrop accepts.
		/// </summary>
		private void uGridA2LData_DragEnter(object sender, DragEventArgs e)
		{
			// ReSharper disable once InconsistentNaming
			if (!(e.Data.GetDataPresent(typeof(SelectedRowsCollection)) == true || e.Data.GetDataPresent(typeof(UltraGridRow[])) == true))
			{
				e.Effect = DragDropEffects.None;
				return;
			}
			e.Effect = DragDropEffects.Copy;
		}

		/// <summary>
		/// Auto-scrolls one line per DragOver event while the pointer is within 20 pixels of an
		/// edge. Vertical edges are tested first, so a point at (5, 10) scrolls up and not left.
		/// </summary>
		private void uGridA2LData_DragOver(object sender, DragEventArgs e)
		{
			e.Effect = DragDropEffects.Copy;
			var ultraGrid = sender as UltraGrid;
			var p = ultraGrid.PointToClient(new Point(e.X, e.Y));
			if (p.Y < 20)
			{
				uGridA2LData.ActiveRowScrollRegion.Scroll(RowScrollAction.LineUp);
			}
			else if (p.Y > ultraGrid.Height - 20)
			{
				uGridA2LData.ActiveRowScrollRegion.Scroll(RowScrollAction.LineDown);
			}
			else if (p.X > ultraGrid.Width - 20)
			{
				uGridA2LData.ActiveColScrollRegion.Scroll(ColScrollAction.LineRight);
			}
			else if (p.X < 20)
			{
				uGridA2LData.ActiveColScrollRegion.Scroll(ColScrollAction.LineLeft);
			}
		}

		/// <summary>
		/// On Delete, removes the selected rows' characteristics from the data set named by
		/// DragKey. This works only if that data set's file has the extension ".X2L", compared
		/// case-insensitively; for any other data set an info line is logged instead.
		/// </summary>
		private void uGridA2LData_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				if (e.KeyCode != Keys.Delete)
				{
					return;
				}
				if (string.IsNullOrEmpty(DragKey))
				{
					return;
				}
				if (DragKey == "overview")
				{
					return;
				}
				if (uGridA2LData.Selected.Rows.Count < 1)
				{
					return;
				}
				var xDataSetRow = GetDataSetByKey(DragKey);
				if (xDataSetRow == null)
				{
					return;
				}
				if (xDataSetRow.FullPath == null || Path.GetExtension(xDataSetRow.FullPath).ToUpperInvariant() != ".X2L") // "only X2L files can be deleted.
				{
					WriteLogLine("Only characteristics of X2L files can be deleted.", PrioLevel.Info);
					return;
				}
				// The data set is marked dirty before any row is examined, even if every selected
				// row is then skipped.
				xDataSetRow.Dirty = true;
				// Walking from the last selected index down to zero means removing the row at
				// index i cannot shift any index still to be visited.
				for (int i = uGridA2LData.Selected.Rows.Count - 1; i >= 0; i--)
				{
					var selectedRow = uGridA2LData.Selected.Rows[i];
					if (!selectedRow.Cells.Exists(DragKey + "|Characteristic"))
					{
						continue;
					}
					if (selectedRow.Cells[DragKey + "|Characteristic"].Value == DBNull.Value)
					{
						continue;
					}
					(selectedRow.Cells[DragKey + "|Characteristic"].Value as Characteristic).Deleted = true;
					UpdateDetailView(null);
					// With other than exactly one data set, the grid row is shared by several
					// groups. Only this group's columns are cleared, one per ColumnCollection
					// entry. With exactly one data set, the whole source row is deleted.
					if (DataSets.Count != 1)
					{
						foreach (DataSetColumn cc in ColumnCollection)
						{
							SourceTable.Rows[selectedRow.ListIndex][DragKey + "|" + cc.Name] = DBNull.Value;
						}
						// After the clear, a row whose characteristic cells are all empty is deleted;
						// otherwise its remaining values are compared again.
						if (selectedRow.Cells.Exists(DragKey + "|Characteristic"))
						{
							if (selectedRow.Cells.Cast<UltraGridCell>().Any(c => c.Column.Key.EndsWith("|Characteristic", StringComparison.Ordinal) && c.Value != DBNull.Value))
							{
								CompareValuesOfRow(selectedRow);
							}
							else
							{
								SourceTable.Rows[selectedRow.ListIndex].Delete();
							}
						}
					}
					else
					{
						SourceTable.Rows[selectedRow.ListIndex].Delete();
					}
				}
				// Resetting DragKey and the selection means a second Delete press does nothing
				// until a group is picked again.
				DragKey = string.Empty;
				uGridA2LData.Selected.Rows.Clear();
			}
			catch (Exception ex)
			{
				// An exception ends the loop and is only logged, so rows handled before it stay
				// changed.
				WriteLogLine("Error while deleting rows - " + ex.Message, PrioLevel.Error);
			}
		}

		/// <summary>
		/// Acts only while a cell is being edited and its row has both a type and a characteristic
		/// for the active column's group.
		/// </summary>
		private void uGridA2LData_KeyPress(object sender, KeyPressEventArgs e)
		{
			if ((uGridA2LData.CurrentState & UltraGridState.InEdit) != UltraGridState.InEdit)
			{
				return;
			}
			if (!uGridA2LData.ActiveRow.Cells.Exists(uGridA2LData.ActiveCell.Column.Group.Key + "|CharacteristicType") ||
				!uGridA2LData.ActiveRow.Cells.Exists(uGridA2LData.ActiveCell.Column.Group.Key + "|Characteristic"))
			{
				return;
			}
			if (uGridA2LData.ActiveRow.IsFilterRow)
			{
				return;
			}
			if (uGridA2LData.ActiveRow.Cells[uGridA2LData.ActiveCell.Column.Group.Key + "|CharacteristicType"].Value == DBNull.Value)
			{
				return;
			}
			if (uGridA2LData.ActiveRow.Cells[uGridA2LData.ActiveCell.Column.Group.Key + "|Characteristic"].Value == DBNull.Value)
			{
				return;
			}
			if ((CharacteristicTypes)Enum.Parse(typeof(CharacteristicTypes), uGridA2LData.ActiveRow.Cells[uGridA2LData.ActiveCell.Column.Group.Key + "|CharacteristicType"].Text) == CharacteristicTypes.ASCII)
			{
				// For ASCII characteristics we have to check if more characters would be entered
				// as specified in the characteristic. In such case the characters up from specification
				// would be cut off silently during applying the new value.

				string editText = uGridA2LData.ActiveCell.Text;
				var charac = uGridA2LData.ActiveRow.Cells[uGridA2LData.ActiveCell.Column.Group.Key + "|Characteristic"].Value as Characteristic;
				// The limit is the characteristic's Number if that is nonzero, else its matrix
				// dimension's value count, else 0. Example: with Number 0 and NumberOfValues 8,
				// the text "ABCDEFGH" blocks a further letter but lets Backspace through. With
				// neither value set, every printable key is blocked.
				int maxValueLength = 0;
				if (charac.Number != 0)
				{
					maxValueLength = charac.Number;
				}
				else
				{
					if (charac.MatrixDimension != null)
					{
						maxValueLength = (int)charac.MatrixDimension.NumberOfValues;
					}
				}
				// The check runs on the text before the pressed key is added, so a printable key
				// is blocked once the text has reached the limit; control keys always pass.
				if (!char.IsControl(e.KeyChar) && editText.Length >= maxValueLength)
				{
					WriteLogLine("You can't enter a value against number of characters for the characteristic " + charac.Name + ".", PrioLevel.Warning);
					e.Handled = true;
				}
			}

			// Enter resets CellChangeValidated to false before edit mode is left, so the flag is
			// false while the edit ends.
			if (e.KeyChar == '\r' && (uGridA2LData.CurrentState & UltraGridState.InEdit) == UltraGridState.InEdit)
			{
				CellChangeValidated = false;
				uGridA2LData.PerformAction(UltraGridAction.ExitEditMode);
			}
		}

		/// <summary>
		/// Only Ctrl alone counts as the modifier, so Ctrl+Shift+A is ignored. Every row in the
		/// grid's Rows collection is selected.
		/// </summary>
		private void uGridA2LData_KeyUp(object sender, KeyEventArgs e)
		{
			// Ctrl + A
			if (e.Modifiers != Keys.Control || e.KeyCode != Keys.A)
			{
				return;
			}
			uGridA2LData.Selected.Rows.Clear();
			// The rows are first copied into an array, which is the form Selected.Rows.AddRange
			// takes.
			UltraGridRow[] allRows = new UltraGridRow[uGridA2LData.Rows.Count];
			uGridA2LData.Rows.CopyTo(allRows, 0);
			uGridA2LData.Selected.Rows.AddRange(allRows);
		}

		/// <summary>
		/// A left click on a non-overview group header makes that group the DragKey and selects all
		/// its column headers. Row and cell selection and the active row are cleared first. The
		/// header is kept in RightClickedGroupHeader.
		/// </summary>
		private void uGridA2LData_MouseClick(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left)
			{
				return;
			}
			var elem = uGridA2LData.DisplayLayout.UIElement.ElementFromPoint(new Point(e.X, e.Y));
			RightClickedGroupHeader = elem.GetContext(typeof(GroupHeader)) as GroupHeader;
			if (RightClickedGroupHeader == null)
			{
				return;
			}
			if (RightClickedGroupHeader.Group.Key == "overview")
			{
				return;
			}
			DragKey = RightClickedGroupHeader.Group.Key;
			uGridA2LData.Selected.Rows.Clear();
			uGridA2LData.Selected.Columns.Clear();
			uGridA2LData.Selected.Cells.Clear();
			uGridA2LData.ActiveRow = null;
			var columnHeaders = new Infragistics.Win.UltraWinGrid.ColumnHeader[RightClickedGroupHeader.Group.Columns.Count];
			for (int cols = 0; cols < RightClickedGroupHeader.Group.Columns.Count; cols++)
			{
				columnHeaders[cols] = RightClickedGroupHeader.Group.Columns[cols].Header;
			}
			uGridA2LData.Selected.Columns.AddRange(columnHeaders);
		}

		private void uGridA2LData_MouseDown(object sender, MouseEventArgs e)
		{
			var hit = uGridA2LData.DisplayLayout.UIElement.ElementFromPoint(new Point(e.X, e.Y));
			if (hit == null)
			{
				return;
			}
			var cellUIElement = (CellUIElement)hit.GetAncestor(typeof(CellUIElement));
			if (cellUIElement == null)
			{
				return;
			}
			var cell = (UltraGridCell)cellUIElement.GetContext(typeof(UltraGridCell));
			if (cell == null)
			{
				return;
			}
			if (e.Button == MouseButtons.Left)
			{
				// Recording the group on mouse-down means DragKey already names the source group
				// when SelectionDrag fires.
				DragKey = cell.Column.Group.Key.ToString(CultureInfo.CurrentCulture);

				if (cell.Text == "More...")
				{
					// The "More..." cell passes the row's "Label" value to MoreText_Click.
					MoreText_Click(cell.Row.Cells["Label"].Value.ToString());
				}
			}

			// A right click on an unselected data row replaces the selection with that row. A
			// right click on an already selected row keeps the selection, so the context menu acts
			// on all selected rows.
			if (e.Button == MouseButtons.Right)
			{
				var row = (UltraGridRow)hit.GetContext(typeof(UltraGridRow));
				if (row == null)
				{
					return;
				}
				if (row.IsDataRow)
				{
					if (!uGridA2LData.Selected.Rows.Contains(row))
					{
						uGridA2LData.Selected.Rows.Clear();
					}
					row.Selected = true;
				}
			}
		}

		private void uGridA2LData_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Right)
			{
				return;
			}
			var element = uGridA2LData.DisplayLayout.UIElement.ElementFromPoint(new Point(e.X, e.Y));
			if (element == null)
			{
				return;
			}
			// All context fields are cleared first so that nothing from an earlier right click
			// carries over into this menu.
			ContextRows = null;
			ContextCell = null;
			ContextColumn = null;
			RightClickedGroupHeader = null;
			bool insertSeparator = true;
			RightClickedGroupHeader = element.GetContext(typeof(GroupHeader)) as GroupHeader;
			if (RightClickedGroupHeader != null)
			{
				if (RightClickedGroupHeader.Group.Key != "overview")
				{
					ContextGroupHeader = RightClickedGroupHeader;

					AddCopyToContext(RightClickedGroupHeader.Group.Key, true);

					// The assign-master item is offered only for groups whose caption does not
					// already contain "(Master)".
					if (RightClickedGroupHeader.Caption.Contains("(Master)"))
					{
						ContextMenuGroupHeader.Items.Remove(ContextItemAssignMaster);
					}
					else
					{
						ContextMenuGroupHeader.Items.Add(ContextItemAssignMaster);
					}

					ContextMenuGroupHeader.Show(uGridA2LData, e.X, e.Y);
				}
				return;
			}
			// A column header sets ContextColumn, unless it belongs to the overview group, and
			// turns off the copy item by clearing insertSeparator.
			var columnHeader = element.GetContext(typeof(Infragistics.Win.UltraWinGrid.ColumnHeader)) as Infragistics.Win.UltraWinGrid.ColumnHeader;
			if (columnHeader != null)
			{
				if (columnHeader.Group.Key != "overview")
				{
					ContextColumn = columnHeader.Column;
				}
				insertSeparator = false;
			}
			ContextCell = element.GetContext(typeof(UltraGridCell)) as UltraGridCell;
			if (ContextCell != null && ContextCell.IsDataCell)
			{
				if (ContextCell.Column.Group.Key != "overview")
				{
					ContextColumn = ContextCell.Column;
				}

				// Example: with three rows selected, a right click on one of them gives three
				// ContextRows. On an unselected row, MouseDown has already reduced the selection
				// to that row, so there is only one.
				ContextRows = new List<UltraGridRow>();

				if (uGridA2LData.Selected.Rows.Count > 1 && uGridA2LData.Selected.Rows.Contains(ContextCell.Row))
				{
					UltraGridRow[] allRows = new UltraGridRow[uGridA2LData.Selected.Rows.Count];
					uGridA2LData.Selected.Rows.CopyTo(allRows, 0);
					ContextRows.AddRange(allRows);
				}
				else
				{
					ContextRows.Add(ContextCell.Row);
				}
			}
			// A header or other non-data cell is dropped, so only data cells reach the menu logic.
			if (ContextCell != null && !ContextCell.IsDataCell)
			{
				ContextCell = null;
			}
			// No menu is shown when the click hit no data cell, column or row.
			if (ContextCell == null && ContextColumn == null && ContextRows == null)
			{
				return;
			}

			// The disable item's text and Tag follow the clicked row's "Protected" cell, with Tag
			// holding the row's current protected state. A protected row turns off the copy item.
			if (ContextRows != null && ContextRows.Count != 0)
			{
				ContextMenuGrid.Items.Add(ContextItemDisableRow);

				if (ContextCell != null && ContextCell.Row.Cells.Exists("Protected"))
				{
					if (Convert.ToBoolean(ContextCell.Row.Cells["Protected"].Value, CultureInfo.CurrentCulture) == false)
					{
						ContextItemDisableRow.Text = @"Disable row";
						ContextItemDisableRow.Tag = false;
					}
					else
					{
						ContextItemDisableRow.Text = @"Enable row";
						ContextItemDisableRow.Tag = true;
						insertSeparator = false;
					}
				}
				// For several rows the details item is removed. Any unprotected row among them
				// turns the copy item back on.
				if (ContextRows.Count != 1)
				{
					ContextMenuGrid.Items.Remove(ContextItemShowDetails);
					for (int r = 0; r < ContextRows.Count; r++)
					{
						if ((bool)ContextRows[r].Cells["Protected"].Value == false)
						{
							insertSeparator = true;
							break;
						}
					}
				}
			}
			else
			{
				ContextMenuGrid.Items.Remove(ContextItemDisableRow);
			}

			// Hiding is offered for any context column except those whose key contains
			// "CompareResult". The item's text quotes the column caption.
			if (ContextColumn != null && !ContextColumn.Key.Contains("CompareResult"))
			{
				ContextMenuGrid.Items.Add(ContextItemHideColumn);
				ContextItemHideColumn.Text = "Hide column \"" + ContextColumn.Header.Caption + "\"";
			}
			else
			{
				ContextMenuGrid.Items.Remove(ContextItemHideColumn);
			}

			// Details are offered only when the ShowDetails setting is on and the cell is outside
			// the overview group.
			if (ContextCell != null && mSettings.ShowDetails)
			{
				if (ContextCell.Column.Group.Key == "overview")
				{
					ContextMenuGrid.Items.Remove(ContextItemShowDetails);
					insertSeparator = false;
				}
				else
				{
					ContextMenuGrid.Items.Add(ContextItemShowDetails);
				}
			}
			else
			{
				ContextMenuGrid.Items.Remove(ContextItemShowDetails);
			}

			// The copy item is added through AddCopyToContext only when insertSeparator is still
			// true and a column is known; otherwise it is removed.
			if (insertSeparator && ContextColumn != null)
			{
				AddCopyToContext(ContextColumn.Group.Key, false);
			}
			else
			{
				ContextMenuGrid.Items.Remove(ContextItemCopy);
			}

			ContextMenuGrid.Show(uGridA2LData, e.X, e.Y);
		}

		/// <summary>
		/// Starts a drag only when DragKey names a non-overview group and rows are selected. The
		/// payload is Selected.Rows, which DragDrop reads as a SelectedRowsCollection.
		/// </summary>
		private void uGridA2LData_SelectionDrag(object sender, CancelEventArgs e)
		{
			if (string.IsNullOrEmpty(DragKey))
			{
				return;
			}
			if (DragKey == "overview")
			{
				return;
			}
			if (uGridA2LData.Selected.Rows.Count == 0)
			{
				return;
			}
			uGridA2LData.DoDragDrop(uGridA2LData.Selected.Rows, DragDropEffects.Copy);
		}

		/// <summary>
		/// Rebuilds the tree from the data set's module. "All Characteristics" comes first, then
		/// "Function" and "Groups", each added only when the module has entries of that kind. A
		/// shared counter is appended to node keys, so a group "X" and a function "X" get the keys
		/// "X0" and "X1".
		/// </summary>
		private void ReadModuleIntoTree(string dataSetKey)
		{
			if (string.IsNullOrEmpty(dataSetKey))
			{
				return;
			}
			uTreeNavigation.SuspendLayout();
			uTreeNavigation.BeginUpdate();

			// The previously active node is found again by key after the rebuild. Because keys
			// include the counter, this works only if a node with that name lands at the same
			// position in the order.
			var selectedBefore = uTreeNavigation.ActiveNode;
			uTreeNavigation.Nodes.Clear();
			var xDataSetRow = GetDataSetByKey(dataSetKey);
			if (xDataSetRow == null || xDataSetRow.Module == null)
			{
				uTreeNavigation.EndUpdate();
				return;
			}
			var nodes = new List<UltraTreeNode>();

			// Main node

			var allCharaNode = new UltraTreeNode("allCharas", "All Characteristics");
			allCharaNode.Override.NodeAppearance.FontData.Bold = DefaultableBoolean.True;

			// Node "Function"
			var funcNode = new UltraTreeNode("Function", "Function");

			// Node "Groups"
			var groupsNode = new UltraTreeNode("Groups", "Groups");

			nodes.Add(allCharaNode);

			var cached = 0;
			UltraTreeNode uNode;

			if (xDataSetRow.Module.Groups.Count > 0)
			{
				foreach (var pair in xDataSetRow.Module.Groups)
				{
					uNode = new UltraTreeNode(pair.Value.Name + cached++, pair.Value.Name) { Tag = pair.Value };
					groupsNode.Nodes.Add(uNode);
				}
				nodes.Add(groupsNode);
			}

			if (xDataSetRow.Module.Functions.Count > 0)
			{
				foreach (var pair in xDataSetRow.Module.Functions)
				{
					uNode = new UltraTreeNode(pair.Value.Name + cached++, pair.Value.Name) { Tag = pair.Value };
					funcNode.Nodes.Add(uNode);
				}
				// Inserting at index 1 places "Function" between "All Characteristics" and
				// "Groups", even though it is built after "Groups".
				nodes.Insert(1, funcNode);
				funcNode.Expanded = true;
			}

			uTreeNavigation.Nodes.AddRange(nodes.ToArray());
			if (selectedBefore != null && uTreeNavigation.GetNodeByKey(selectedBefore.Key) != null)
			{
				uTreeNavigation.ActiveNode = uTreeNavigation.GetNodeByKey(selectedBefore.Key);
				uTreeNavigation.ActiveNode.Selected = true;
			}
			uTreeNavigation.EndUpdate();
			uTreeNavigation.ResumeLayout();
		}

		#endregion Private Methods

		#region Event-Handling

		/// <summary>
		/// Rebuilds the tree for the chosen data set, or clears it when no value is chosen and no
		/// data sets remain. It then selects the first node and calls AfterSelect directly, so the
		/// row filter is applied again.
		/// </summary>
		private void uCmbDataSetFile_ValueChanged(object sender, EventArgs e)
		{
			if (uCmbDataSetFile.Value != null)
			{
				ReadModuleIntoTree((string)uCmbDataSetFile.Value);
			}
			else
			{
				if (DataSets.Count == 0)
				{
					uTreeNavigation.Nodes.Clear();
				}
			}
			if (uTreeNavigation.Nodes.Count > 0)
			{
				uTreeNavigation.Nodes[0].Selected = true;
				uTreeNavigation_AfterSelect(null, new SelectEventArgs(uTreeNavigation.SelectedNodes));
			}
		}

		/// <summary>
		/// Only a selection of exactly one node applies the filter. The status bar shows the node
		/// path with " --&gt; " in place of each backslash.
		/// </summary>
		private void uTreeNavigation_AfterSelect(object sender, SelectEventArgs e)
		{
			if (e.NewSelections.Count != 1)
			{
				return;
			}
			ApplyRowFilter();
			if (uTreeNavigation.ActiveNode != null)
			{
				statusLabelNavigation.Text = uTreeNavigation.ActiveNode.FullPath.Replace("\\", " --> ");
				statusLabelPath.Text = String.Empty;
			}
		}

		/// <summary>
		/// No menu is shown for empty space or for the "Function" and "Groups" container nodes. The
		/// lock item reads "Unlock" for disabled nodes.
		/// </summary>
		private void uTreeNavigation_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Right)
			{
				return;
			}
			ContextTreeNode = uTreeNavigation.GetNodeFromPoint(e.X, e.Y);
			if (ContextTreeNode == null || ContextTreeNode.Key == "Function" || ContextTreeNode.Key == "Groups")
			{
				return;
			}
			if (!ContextTreeNode.Enabled)
			{
				ContextItemLock.Text = @"Unlock";
			}
			else
			{
				ContextItemLock.Text = @"Lock";
			}
			ContextMenuTree.Show(uTreeNavigation, e.X, e.Y);
		}

		/// <summary>
		/// Stores the toolbar toggle in mSettings.CopyWithAxes whenever the button is clicked.
		/// </summary>
		private void toolBtnCopyAxes_Click(object sender, EventArgs e)
		{
			mSettings.CopyWithAxes = toolBtnCopyAxes.Checked;
		}

		#endregion Event-Handling
	}
}
