/*
 * Copies characteristic values between data set columns of the A2L grid and handles the grid, tree
 * and group-header menu actions around them. CopyRows reads the Characteristic objects held in
 * cells keyed "<dataSetKey>|Characteristic" for each row. It either copies into the destination's
 * existing characteristic or clones one into the destination module. It then writes the results
 * into SourceTable at the row's ListIndex and re-applies whichever filter button is checked. The
 * header handlers (close, save, export, colour) find their data set through the clicked
 * GroupHeader's group key and GetDataSetByKey. ContextColumn, ContextCell and ContextTreeNode hold
 * the element a menu was opened on and are set to null once a handler has acted on them.
 */
using NORREFEN.A2L.Design.Properties;
using NORREFEN.Ixdalin;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinDock;
using System.Text;

namespace NORREFEN.A2L.Design
{
    public partial class A2LHandler : UserControl, IStructureHandler, IUIElementCreationFilter
    {
        /// <summary> CopyMessageType to PrioLevel </summary>
        private static PrioLevel CopyMessageTypeToPrioLevel(CopyMessageTypes copyMessageType)
        {
            if (copyMessageType == CopyMessageTypes.Information) return PrioLevel.Info;
            if (copyMessageType == CopyMessageTypes.Warning) return PrioLevel.Warning;
            if (copyMessageType == CopyMessageTypes.Error) return PrioLevel.Error;

            // Any other message type falls back to Info, so CopyRows only counts it and does not
            // log it.
            return PrioLevel.Info;
        }

        /// <summary> Copys a list of characteristics to an ohter dataset. </summary>
        /// <param name="list">A list of grid rows.</param>
        /// <param name="copyFromKey">The indentification key of the source DataSet.</param>
        /// <param name="copyToKey">The indentification key of the target DataSet.</param>
        private void CopyRows(List<UltraGridRow> list, string copyFromKey, string copyToKey)
        {
            // Both keys are needed to build cell keys such as "<key>|Characteristic"; with either
            // one null the method returns before the cursor or the grid is touched.
            if (copyToKey == null || copyFromKey == null)
                return;

            Cursor = Cursors.WaitCursor;
            // Painting is suspended for the whole copy, and the finally block below always ends
            // the update, even when an exception escapes.
            uGridA2LData.BeginUpdate();
            try // finally
            {
                // The scroll position is saved so the view can be put back where it was after the
                // filter is re-applied.
                int scrollPos = uGridA2LData.ActiveRowScrollRegion.ScrollPosition; // remember scroll position
                int prevIndex = -1;
                if (uGridA2LData.Selected.Rows.Count > 0)
                {
                    // The row just above the topmost selected row is the anchor for restoring the
                    // view; e.g. with selected visible indices 5, 7 and 9, prevIndex is 4. If the
                    // top selected row is at visible index 0, prevIndex is -1 and there is no
                    // anchor.
                    int minVisibleIndex = uGridA2LData.Selected.Rows.All.Min(x => ((UltraGridRow)x).VisibleIndex);
                    prevIndex = minVisibleIndex - 1;               
                }
                UltraGridRow ugr = null;
                if (prevIndex >= 0)
                {
                    ugr = uGridA2LData.Rows.GetRowAtVisibleIndex(prevIndex);
                }

                uGridA2LData.Selected.Rows.Clear();
                uGridA2LData.Selected.Columns.Clear();
                // listcount starts at the number of rows passed in and is reduced for hidden,
                // filtered-out and skipped rows; e.g. 10 rows with 2 filtered out and 1 protected
                // give listcount 7 and skipped 1 in the summary.
                int errors = 0, warnings = 0, infos = 0, skipped = 0;
                int listcount = list.Count;
                bool uncompared = false;


                // The destination data set is resolved once and reused by the clone path. The
                // cursor is reset here because the finally block only ends the grid update.
                XDataSet ds = GetDataSetByKey(copyToKey);
                if (ds == null)
                {
                    WriteLogLine("Destination has no data set.", PrioLevel.Error);
                    errors++;
                    Cursor = Cursors.Default;
                    return;
                }

                foreach (UltraGridRow row in list)
                {
                    // Hidden or filtered-out rows are neither copied nor counted. A visible row
                    // must have Characteristic cells for both keys, otherwise it is logged with
                    // its label and counted as an error.
                    if (row.Hidden || row.IsFilteredOut)
                        listcount--;
                    else if (row.Cells.Exists(copyFromKey + "|Characteristic") && row.Cells.Exists(copyToKey + "|Characteristic"))
                    {
                        Characteristic copyFromChar = row.Cells[copyFromKey + "|Characteristic"].Value as Characteristic;
                        Characteristic copyToChar = row.Cells[copyToKey + "|Characteristic"].Value as Characteristic;
                        // A row is copied only if the source characteristic exists, the row's
                        // Protected cell is false and the destination is not read-only; every
                        // other case is counted as skipped.
                        if (copyFromChar != null && !(bool) row.Cells["Protected"].Value &&
                            !GetDataSetByKey(copyToKey).ReadOnly)
                        {
                            // If the destination already holds this characteristic, the value is
                            // copied into it in place; if not, the else branch clones the source
                            // into the destination module.
                            if (copyToChar != null)
                            {
                                CopyMessage message;
                                // CopyTo follows the copy option and with-axes setting. Only on
                                // success is the new value written into SourceTable, the formatted
                                // value refreshed, the row re-compared and the destination marked
                                // dirty. The message is evaluated even when CopyTo returns false.
                                if (copyFromChar.CopyTo(copyToChar, mSettings.CopyOption, mSettings.CopyWithAxes, out message))
                                {
                                    SourceTable.Rows[row.ListIndex][copyToKey + "|Value"] = copyToChar.Value;
                                    UpdateFormattedValue(row, copyToKey);
                                    CompareValuesOfRow(row);
                                    GetDataSetByKey(copyToKey).Dirty = true;
                                }
                                // Errors and warnings are logged against the row; Info messages
                                // are only counted.
                                if (CopyMessageTypeToPrioLevel(message.Type) == PrioLevel.Error)
                                {
                                    WriteLogLine(copyFromChar.Name + ": " + message.Message, CopyMessageTypeToPrioLevel(message.Type), row);
                                    errors++;
                                }
                                if (CopyMessageTypeToPrioLevel(message.Type) == PrioLevel.Warning)
                                {
                                    WriteLogLine(copyFromChar.Name + ": " + message.Message, CopyMessageTypeToPrioLevel(message.Type), row);
                                    warnings++;
                                }
                                if (CopyMessageTypeToPrioLevel(message.Type) == PrioLevel.Info)
                                    infos++;
                            }
                            else // characteristic doesn't exist in destination DataSet
                            {
                                // The cloned row is not compared here, so this flag makes a full
                                // CompareAndSetRowAppearance run after the loop.
                                uncompared = true;
                                try // catch
                                {
                                    // For a destination with A2L structure, the source
                                    // characteristic must lie in a memory data area of that data
                                    // set. If it does not, the row is logged as an error and the
                                    // loop moves on, because continue leaves the try block.
                                    if (ds.WithA2lStructure && !CharacteristicInMemoryDataArea(copyFromChar, ds))
                                    {
                                        WriteLogLine(copyFromChar.Name + ": The characteristic can't be copied to a non data memory segment.", PrioLevel.Error);
                                        errors++;
                                        continue;
                                    }

                                    // The destination is marked dirty as soon as a clone is
                                    // attempted, before the null and Deleted checks below.
                                    Characteristic newChar = copyFromChar.Clone(ds.Module);
                                    ds.Dirty = true;
                                    
                                    if (newChar == null)
                                    {
                                        WriteLogLine(copyFromChar.Name + ": The Clone method returns nothing.", PrioLevel.Error);
                                        errors++;
                                        continue;
                                    }

                                    // A clone flagged Deleted only sets ContainsDeletedRows; none
                                    // of the row's destination cells are written.
                                    if (newChar.Deleted)
                                    {
                                        ds.ContainsDeletedRows = true;
                                        continue;
                                    }

                                    // Each shown column is filled from the Characteristic property
                                    // of the same name, read by reflection. A column name with no
                                    // such property makes GetProperty return null, and the throw
                                    // that follows is logged by the catch below as a clone error.
                                    foreach (DataSetColumn col in ColumnCollection)
                                    {
                                        if (col.Skip) // don't show column
                                            continue;

                                        object valueOfChar = typeof(Characteristic).GetProperty(col.Name).GetValue(newChar, null);
                                        // Double values are stored as strings formatted in the
                                        // current culture.
                                        if (valueOfChar is double) // column with the datatype double
                                            SourceTable.Rows[row.ListIndex][copyToKey + "|" + col.Name] = ((double)valueOfChar).ToString();
                                        else
                                            SourceTable.Rows[row.ListIndex][copyToKey + "|" + col.Name] = valueOfChar;
                                    }

                                    // value stuff
                                    if (newChar.CharacteristicType != CharacteristicTypes.Value &&
                                        newChar.CharacteristicType != CharacteristicTypes.ASCII)
                                    {
                                        // Types other than Value and ASCII get the placeholder
                                        // "More..." in all three value columns instead of a single
                                        // value.
                                        SourceTable.Rows[row.ListIndex][copyToKey + "|Value"] = "More...";
                                        SourceTable.Rows[row.ListIndex][copyToKey + "|FormattedValue"] = "More...";
                                        SourceTable.Rows[row.ListIndex][copyToKey + "|CustomFormattedValue"] = "More...";
                                    }
                                    else if (newChar.Value != null)
                                    {
                                        if (newChar.CharacteristicType == CharacteristicTypes.Value)
                                        {
                                            double parse;
                                            // The value is parsed in the current culture. On
                                            // success, FormattedValue uses the characteristic's
                                            // Format when there is one, and CustomFormattedValue
                                            // is rounded to the configured number of decimal
                                            // places. If parsing fails, both columns get the raw
                                            // string through GetValue.
                                            if (double.TryParse(newChar.Value.ToString(), NumberStyles.Number,
                                                CultureInfo.CurrentCulture, out parse))
                                            {
                                                if (newChar.Format != null)
                                                    SourceTable.Rows[row.ListIndex][copyToKey + "|FormattedValue"] = GetValue(parse, newChar.Format);
                                                else
                                                    SourceTable.Rows[row.ListIndex][copyToKey + "|FormattedValue"] = GetValue(newChar.Value.ToString());

                                                SourceTable.Rows[row.ListIndex][copyToKey + "|CustomFormattedValue"] = A2LHandlerHelper.ToDouble(parse, mSettings.CustomFormattedValueDecimalPlaces);
                                            }
                                            else // value is beyond the scope of the calculation formula
                                            {
                                                SourceTable.Rows[row.ListIndex][copyToKey + "|CustomFormattedValue"] =
                                                    SourceTable.Rows[row.ListIndex][copyToKey + "|FormattedValue"] = GetValue(newChar.Value.ToString());
                                            }
                                        }
                                        else
                                        {
                                            // ASCII values go unchanged into all three columns;
                                            // the chained assignment evaluates the rightmost one
                                            // first and passes the same value left.
                                            SourceTable.Rows[row.ListIndex][copyToKey + "|CustomFormattedValue"] =
                                                SourceTable.Rows[row.ListIndex][copyToKey + "|FormattedValue"] =
                                                    SourceTable.Rows[row.ListIndex][copyToKey + "|Value"] = GetValue(newChar.Value.ToString());
                                        }
                                    }

                                    // The clone is stored in the row so later copies and hover
                                    // events find the destination characteristic in its cell.
                                    SourceTable.Rows[row.ListIndex][copyToKey + "|Characteristic"] = newChar;
                                    // The address is written as "0x" plus eight uppercase hex
                                    // digits; e.g. 0x1A2B becomes "0x00001A2B".
                                    SourceTable.Rows[row.ListIndex][copyToKey + "|Address"] = "0x" + newChar.Address.ToString("X8", CultureInfo.CurrentCulture);
                                    SourceTable.Rows[row.ListIndex][copyToKey + "|Unit"] = newChar.GetUnit();

                                    Dictionary<string, Group> groups = newChar.GetGroups();
                                    if (groups != null)
                                    {
                                        // Each group name is wrapped in pipes and appended, e.g.
                                        // groups A and B give "|A||B|". Trim removes only
                                        // whitespace, so the pipes stay. An empty dictionary
                                        // leaves the string empty, and then neither Groups nor
                                        // IsGroup is written.
                                        string groupstring = string.Empty;
                                        foreach (string groupname in groups.Keys)
                                            groupstring = groupstring + "|" + groupname.ToString() + "|";

                                        if (!string.IsNullOrEmpty(groupstring))
                                        {
                                            groupstring = groupstring.Trim();
                                            SourceTable.Rows[row.ListIndex][copyToKey + "|Groups"] = groupstring;
                                            SourceTable.Rows[row.ListIndex][copyToKey + "|IsGroup"] = 1;
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Any exception in the clone path is logged against the row
                                    // and counted, and the loop goes on with the next row.
                                    WriteLogLine(copyFromChar.Name + ": Can't clone characteristic. " + ex.Message, PrioLevel.Error, row);
                                    errors++;
                                }
                            }
                        }
                        else
                        {
                            // Rows that failed the check above are dropped from the processed
                            // count and reported as skipped.
                            listcount--;
                            skipped++;
                        }
                    }
                    else
                    {
                        errors++;
                        WriteLogLine("Can't copy characteristic " + row.Cells["Label"].Text, PrioLevel.Error, row);
                    }
                }

                // The summary uses the adjusted listcount, so hidden, filtered-out and skipped
                // rows do not count as processed.
                WriteLogLine(listcount + " rows with " + infos.ToString(CultureInfo.InvariantCulture) + " infos, " + warnings.ToString(CultureInfo.InvariantCulture) +
                             " warnings and " + errors.ToString(CultureInfo.InvariantCulture) + " errors. " + skipped + " Rows were skipped.", PrioLevel.Info);

                UpdateDetailView(null);

                if (uncompared)
                    CompareAndSetRowAppearance();

                // The click handler of the first checked filter button, in this order, is run
                // again so the grid's filtering matches the copied values; at most one handler
                // runs.
                if (toolBtnAll.Checked)
                    toolBtnAll_Click(null, null);
                else if (toolBtnFilterAdded.Checked)
                    toolBtnFilterAdded_Click(null, null);
                else if (toolBtnFilterMissing.Checked)
                    toolBtnFilterMissing_Click(null, null);
                else if (toolBtnFilterIrrelevant.Checked)
                    toolBtnFilterIrrelevant_Click(null, null);
                else if (toolBtnFilterRelevant.Checked)
                    toolBtnFilterRelevant_Click(null, null);
                else if (toolBtnFilterEqual.Checked)
                    toolBtnFilterEqual_Click(null, null);
                else if (toolBtnFilterUndefined.Checked)
                    toolBtnFilterUndefined_Click(null, null);

                //Scroll row to position where it was before copying operation began
                if (ugr != null && !ugr.Hidden)
                {
                    // This runs only if the anchor row is still visible after filtering. The
                    // anchor is scrolled into view, then the saved scroll position is put back,
                    // and any active row is deselected and cleared.
                    uGridA2LData.ActiveRowScrollRegion.ScrollRowIntoView(ugr);
                    uGridA2LData.ActiveRowScrollRegion.ScrollPosition = scrollPos;
                    if (uGridA2LData.ActiveRow != null)
                    {
                        uGridA2LData.ActiveRow.Selected = false;
                        uGridA2LData.ActiveRow = null;
                    }
                }
            }
            finally
            {
                uGridA2LData.EndUpdate();
            }

            Cursor = Cursors.Default;
        }

        /// <summary> Hide context column </summary>
        private void contextMenuGridItemHideColumn_Click(object sender, EventArgs e)
        {
            // The context column key must split on '|' into exactly a data set key and a column
            // name, e.g. "DS1|Unit" gives "Unit"; keys without a single pipe are ignored.
            if (ContextColumn == null) return;

            var splits = ContextColumn.Key.Split('|');
            if (splits.Length != 2)
                return;

            // Only the first column with that name is handled. For CharacteristicType and for the
            // three value columns, only the matching setting is turned off and col.Visible is left
            // as it is.
            foreach (DataSetColumn col in ColumnCollection)
                if (col.Name == splits[1])
                {
                    // Update settings
                    if (col.Name == "CharacteristicType")
                    {
                        mSettings.ShowColumnType = false;
                        break;
                    }
                    if (col.Name == "Value" || col.Name == "FormattedValue" || col.Name == "CustomFormattedValue")
                    {
                        mSettings.ShowColumnValue = false;
                        break;
                    }
                    // Any other column turns off the writable settings property named "ShowColumn"
                    // plus the column name (e.g. ShowColumnUnit for "Unit") and is hidden in the
                    // grid.
                    Type t = mSettings.GetType();
                    PropertyInfo[] infos = t.GetProperties();
                    foreach (var info in infos)
                        if (info.Name == "ShowColumn" + col.Name && info.CanWrite)
                            info.SetValue(mSettings, false, null);
                    // Update Column
                    col.Visible = false;
                    break;
                }
            ContextColumn = null;
        }

        private void contextMenuGridItemShowDetails_Click(object sender, EventArgs e)
        {
            if (ContextCell == null) return;
            // Cells in the "overview" group belong to no data set and open no details; the row's
            // Label value is what is passed on.
            if (ContextCell.Column.Group.Key == "overview") return;

            MoreText_Click(ContextCell.Row.Cells["Label"].Value.ToString());
            ContextCell = null;
        }

        /// <summary> Protect characteristic in the selected data set. </summary>
        private void contextMenuTreeItem_Click(object sender, EventArgs e)
        {
            if (ContextTreeNode == null) return;
            XDataSet dataset;
            // Each click toggles the node: an enabled node is disabled and shows the lock image, a
            // disabled one is re-enabled and the image removed. From here on, Enabled false means
            // protect and true means unprotect.
            if (ContextTreeNode.Enabled)
            {
                ContextTreeNode.Enabled = false;
                ContextTreeNode.Override.NodeAppearance.Image = Resources.lock2;
            }
            else
            {
                ContextTreeNode.Enabled = true;
                ContextTreeNode.Override.NodeAppearance.Image = null;
            }
            // The data set comes from the row selected in uCmbDataSetFile; if nothing is selected,
            // the null-conditional chain passes a null key.
            dataset = GetDataSetByKey((uCmbDataSetFile.SelectedRow?.ListObject as XDataSet)?.Key?.ToString());
            
            List<string> charsNames = new List<string>();
            // "allCharas" collects every characteristic name of the selected data set's module and
            // needs a data set, so it returns without one. Function nodes give both defined and
            // referenced names, Group nodes their characteristics. Any other tag gives an empty
            // list, and no row changes.
            if (ContextTreeNode.Key == "allCharas")
            {
                if (dataset == null) return;
                foreach (KeyValuePair<string, Characteristic> csha in dataset.Module.Characteristics)
                    charsNames.Add(csha.Value.Name);
            }
            else
            {
                if (ContextTreeNode.Tag is Function)
                {
                    var func = (Function)ContextTreeNode.Tag;
                    charsNames.AddRange(func.DefineCharacteristics);
                    charsNames.AddRange(func.ReferenceCharacteristics);
                }

                if (ContextTreeNode.Tag is Group)
                {
                    var grp = (Group)ContextTreeNode.Tag;
                    charsNames.AddRange(grp.Characteristics);
                }
            }

            List<string> problemChars = new List<string>();
            foreach (DataRow row in SourceTable.Rows)
                if (charsNames.Contains(row["Label"].ToString()))
                {
                    if (dataset != null)
                    {
                        // The grid row is found through the row's position in SourceTable, so grid
                        // list index and table index are taken to be the same.
                        var myChar = uGridA2LData.Rows.GetRowWithListIndex(SourceTable.Rows.IndexOf(row)).Cells[dataset.Key + "|Characteristic"].Value as Characteristic;
                        // With a data set selected, a matching row is left unchanged and listed
                        // for the warning when its characteristic there is already protected, or
                        // when the node has just been re-enabled.
                        if ((myChar != null && myChar.Protected) || Convert.ToBoolean(ContextTreeNode.Enabled))
                        {
                            problemChars.Add(myChar != null ? myChar.Name : row["Label"].ToString());
                            continue;
                        }
                    }

                    // Protected is the inverse of the node's Enabled state. Protected rows are
                    // disabled in the grid and unprotected rows become editable again.
                    row["Protected"] =  !Convert.ToBoolean(ContextTreeNode.Enabled);
                    if (!Convert.ToBoolean(ContextTreeNode.Enabled))
                        uGridA2LData.Rows.GetRowWithListIndex(SourceTable.Rows.IndexOf(row)).Activation = Activation.Disabled;
                    else
                        uGridA2LData.Rows.GetRowWithListIndex(SourceTable.Rows.IndexOf(row)).Activation = Activation.AllowEdit;
                }

            // All rows that were left unchanged are named in one asynchronous warning, one name
            // per line.
            if (problemChars.Count > 0)
                CustomMessageBox.ShowAsync(WindowTypes.Warning, HeaderImages.Warning, Resources.ProtectedCharErrorMsg,
                    string.Join(", \n", problemChars), true, true);

            ContextTreeNode = null;
        }

        private void uGridA2LData_MouseEnterElement(object sender, UIElementEventArgs e)
        {
            // Built-in cell tips are hidden on every element enter; the hover event below takes
            // their place.
            uGridA2LData.DisplayLayout.Override.TipStyleCell = TipStyle.Hide;
            if (e.Element is CellUIElement)
            {
                var cell = e.Element.GetContext(typeof (UltraGridCell)) as UltraGridCell;
                if (cell != null)
                {
                    if (cell.IsDataCell == false)
                        return;

                    // While the status bar is shown, it displays the hovered row's Path.
                    if (status.Visible && cell.Row.Cells.Exists("Path"))
                        statusLabelPath.Text = cell.Row.Cells["Path"].Value.ToString();

                    // The hovered column's group key is the data set key. The event needs a
                    // non-null Label and both the Characteristic and Functions cells of that
                    // group.
                    if (cell.Row.Cells.Exists("Label") &&
                        cell.Row.Cells["Label"].Value != DBNull.Value &&
                        cell.Row.Cells.Exists(cell.Column.Group.Key + "|Characteristic") &&
                        cell.Row.Cells.Exists(cell.Column.Group.Key + "|Functions"))
                    {

                        // This reduces to: raise the hover event if tooltips are not bound to the
                        // shortcut, or if Shift or Ctrl is held.
                        if ((mSettings.BindTooltipToShortCut && (Control.ModifierKeys & (Keys.Shift | Keys.Control)) != 0) ||
                            (!mSettings.BindTooltipToShortCut))
                        {
                            OnHoverCharacteristic(new HoverCharacteristicEventArgs(cell.Row.Cells[cell.Column.Group.Key + "|Characteristic"].Value,
                                cell.Row.Cells[cell.Column.Group.Key + "|Functions"].Value.ToString()));
                        }
                    }
                }
            }
        }

        private void uTreeNavigation_MouseEnterElement(object sender, UIElementEventArgs e)
        {
            if (e.Element is TreeNodeUIElement)
            {
                var node = e.Element.GetContext(typeof (UltraTreeNode)) as UltraTreeNode;
                if (node != null)
                {
                    // Only Function and Group nodes raise the hover event. Their tag is passed
                    // with an empty functions text, under the same Shift/Ctrl rule as the grid.
                    if (node.Tag is Function || node.Tag is Group)
                    {
                        if ((mSettings.BindTooltipToShortCut && (Control.ModifierKeys & (Keys.Shift | Keys.Control)) != 0) ||
                            (!mSettings.BindTooltipToShortCut))
                        {
                            OnHoverCharacteristic(new HoverCharacteristicEventArgs(node.Tag, string.Empty));
                        }
                    }
                }
            }
        }

        /// <summary> Event caller for close button. </summary>
        private void OnCloseClick(object sender, UIElementEventArgs e)
        {
            if (e == null)
                return;

            var groupHeader = e.Element.GetContext(typeof (GroupHeader)) as GroupHeader;
            if (groupHeader == null)
                return;

            // Edit mode is left first so no cell editor stays open on the data set being closed.
            if ((uGridA2LData.CurrentState & UltraGridState.InEdit) == UltraGridState.InEdit)
                uGridA2LData.PerformAction(UltraGridAction.ExitEditMode);

            var dataSet = GetDataSetByKey(groupHeader.Group.Key);
            if (dataSet == null)
                return;

            CloseDataSet(new[] { dataSet });
        }

        /// <summary> This method raises the save request event </summary>
        private void OnSaveClick(object sender, UIElementEventArgs e)
        {
            if (e == null)
                return;

            // Edit mode is left before saving so a value still in the editor is written back to
            // the row first.
            if ((uGridA2LData.CurrentState & UltraGridState.InEdit) == UltraGridState.InEdit)
                uGridA2LData.PerformAction(UltraGridAction.ExitEditMode);

            uGridA2LData.Selected.Columns.Clear();

            var groupHeader = e.Element.GetContext(typeof(GroupHeader)) as GroupHeader;
            if (groupHeader == null)
            {
                WriteLogLine("Couldn't save DataSet.", PrioLevel.Error);
                return;
            }

            var dataSet = GetDataSetByKey(groupHeader.Group.Key);
            if (dataSet == null)
            {
                WriteLogLine("The column has no DataSet.", PrioLevel.Error);
                return;
            }

            // Save DataSet, show the SaveFileDialog if necessary
            if (dataSet.FromFileSystem)
            {
                // A data set loaded from the file system asks for a path only if it has none yet.
                // Any other data set is passed to the external application through the save event,
                // with DialogResult.Yes.
                if (string.IsNullOrEmpty(dataSet.SavePath))
                    dataSet.SavePath = SaveDialog(dataSet.DisplayName, dataSet);
                SaveDataSet(dataSet, dataSet.SavePath);
            }
            else
                OnSaveToExternalApplication(new SaveDataSetEventArgs(dataSet, DialogResult.Yes));
        }

        /// <summary> Exports the DataSet to a chosen file. </summary>
        private void OnExportToClick(object sender, UIElementEventArgs e)
        {
            if (e == null)
                return;

            uGridA2LData.Selected.Columns.Clear();

            var groupHeader = e.Element.GetContext(typeof(GroupHeader)) as GroupHeader;
            if (groupHeader == null)
                return;

            var dataSet = GetDataSetByKey(groupHeader.Group.Key);
            if (dataSet == null) 
                return;

            // The dialog is pre-filled with the data set's file name; a cancelled or empty path
            // exports nothing.
            var path = SaveDialog(dataSet.FileName, dataSet);
            if (string.IsNullOrEmpty(path)) 
                return;

            /* Don't save exported DataSets as DataSets */
            var dirty = dataSet.Dirty;
            // The dirty flag is saved and restored around the save, so an export leaves the data
            // set's unsaved state as it was.
            SaveDataSet(dataSet, path);
            dataSet.Dirty = dirty;
        }

        /// <summary> Opens the dialog for choosing the color for a given DataSet. </summary>
        private void OnPickColorClick(object sender, UIElementEventArgs e)
        {
            uGridA2LData.Selected.Columns.Clear();

            // Only clicks raised by the grid on a group header open the dialog, which starts with
            // the data set's current colour.
            if (sender is UltraGrid)
            {
                var gh = e.Element.GetContext(typeof (GroupHeader)) as GroupHeader;
                if (gh != null)
                {
                    var dataSet = GetDataSetByKey(gh.Group.Key);
                    var dialog = new ColorDialog();
                    dialog.Color = dataSet.Color;

                    // A colour already used by another data set is rejected with an alert and
                    // nothing changes, which keeps colours unique across DataSets. An accepted
                    // colour sets the header background, an inverted foreground for contrast, and
                    // the detail view colours.
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        // Check, whether another DataSet has the same color assigned.
                        foreach (var ds in DataSets)
                            if (dataSet != ds)
                                if (ds.Color == dialog.Color)
                                {
                                    CustomMessageBox.ShowAsync(WindowTypes.Alert, HeaderImages.Alert,
                                        "Color exist currently in an other DataSet!", string.Empty, false, false);
                                    return;
                                }

                        dataSet.Color = dialog.Color;
                        gh.Appearance.BackColor = dataSet.Color;
                        gh.Appearance.ForeColor = ColorInvert(dataSet.Color);
                        SetDataSetColorToDetailView();
                    }
                }
            }
        }

        private void AddCopyToContext(string groupKey, bool groupHeader)
        {
            if (string.IsNullOrEmpty(groupKey))
                return;

            // Earlier entries are cleared so that opening the menu again does not pile up
            // duplicate targets.
            if (ContextItemCopy != null && ContextItemCopy.DropDownItems != null)
                ContextItemCopy.DropDownItems.Clear();

            var dataSets = new List<UltraGridGroup>();
            // Each group except "overview" and the source group becomes a "-> caption" target
            // whose Tag is its group key. Only groups whose data set comes from the file system
            // are also collected for the copy-to-all entry.
            foreach (UltraGridGroup group in uGridA2LData.DisplayLayout.Bands[0].Groups)
            {
                if (group.Key == "overview" || group.Key == groupKey)
                    continue;

                foreach (XDataSet dataset in DataSets)
                    if (@group.Key == dataset.Key)
                        if (dataset.FromFileSystem)
                            dataSets.Add(group); // copy from DataSets with a file path

                ToolStripMenuItem itemCopyTo = new ToolStripMenuItem("-> " + group.Header.Caption, null, contextCopy_Click);
                itemCopyTo.Tag = group.Key;
                ContextItemCopy.DropDownItems.Add(itemCopyTo);
            }

            ContextItemCopy.DropDownItems.Add(new ToolStripSeparator());

            // The copy-to-all entry carries the collected list of groups in its Tag instead of a
            // single key.
            ToolStripMenuItem itemCopyToAll = new ToolStripMenuItem("-> All user opened datasets: ", null, contextCopyToAll_Click);
            itemCopyToAll.Tag = dataSets;
            ContextItemCopy.DropDownItems.Add(itemCopyToAll);

            // The copy submenu is added to the group-header menu or the grid menu, depending on
            // where the menu was opened.
            if (ContextItemCopy.DropDownItems.Count > 0)
                if (groupHeader)
                    ContextMenuGroupHeader.Items.Add(ContextItemCopy);
                else
                    ContextMenuGrid.Items.Add(ContextItemCopy);
            else
            {
                ContextMenuGrid.Items.Remove(ContextItemCopy);
                ContextMenuGroupHeader.Items.Remove(ContextItemCopy);
            }
        }
    }
}
