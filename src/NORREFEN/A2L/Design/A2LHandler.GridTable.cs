using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;

namespace NORREFEN.A2L.Design
{
    /// <summary>
    /// The grid's table and layout, the row comparison pass, the row filter and the grid's event
    /// handlers. The table holds one row per characteristic name (primary key "Label") with the
    /// overview columns Label, Path and Protected, and for every loaded data set one column per
    /// entry of ColumnCollection, keyed "&lt;data set key&gt;|&lt;column name&gt;". The grid shows the
    /// overview group first and then one group per data set, keyed by the data set key.
    /// </summary>
    public partial class A2LHandler
    {
        #region Table and layout

        private void MakeDataTable()
        {
            this.SourceTable = new DataTable("A2LData") { Locale = CultureInfo.CurrentCulture };
            var label = this.SourceTable.Columns.Add("Label", typeof(string));
            this.SourceTable.Columns.Add("Path", typeof(string));
            this.SourceTable.Columns.Add("Protected", typeof(bool)).DefaultValue = false;
            this.SourceTable.PrimaryKey = new[] { label };

            foreach (XDataSet dataSet in this.DataSets)
            {
                foreach (DataSetColumn col in this.ColumnCollection)
                {
                    var column = this.SourceTable.Columns.Add(dataSet.Key + "|" + col.Name, col.DataType);
                    if (col.DefaultValue != null)
                    {
                        column.DefaultValue = Convert.ChangeType(col.DefaultValue, col.DataType, CultureInfo.InvariantCulture);
                    }
                }
            }

            foreach (XDataSet dataSet in this.DataSets)
            {
                if (dataSet.Module == null)
                {
                    continue;
                }

                foreach (Characteristic characteristic in dataSet.Module.Characteristics.Values)
                {
                    if (characteristic.Deleted)
                    {
                        dataSet.ContainsDeletedRows = true;
                        continue;
                    }

                    DataRow row = this.SourceTable.Rows.Find(characteristic.Name);
                    if (row == null)
                    {
                        row = this.SourceTable.NewRow();
                        row["Label"] = characteristic.Name;
                        row["Path"] = characteristic.Description;
                        row["Protected"] = this.DisabledRows.Contains(characteristic.Name) || characteristic.Protected;
                        this.SourceTable.Rows.Add(row);
                    }

                    FillDataSetCells(row, dataSet.Key, characteristic);
                }
            }
        }

        /// <summary>
        /// Writes the characteristic into the data set's cells of the row, the same way copying
        /// a characteristic into a data set fills them.
        /// </summary>
        private void FillDataSetCells(DataRow row, string key, Characteristic characteristic)
        {
            foreach (DataSetColumn col in this.ColumnCollection)
            {
                if (col.Skip)
                {
                    continue;
                }

                var property = typeof(Characteristic).GetProperty(col.Name);
                object valueOfChar = property?.GetValue(characteristic, null);
                row[key + "|" + col.Name] = valueOfChar is double d ? d.ToString() : valueOfChar ?? DBNull.Value;
            }

            row[key + "|Characteristic"] = characteristic;
            row[key + "|Address"] = "0x" + characteristic.Address.ToString("X8", CultureInfo.CurrentCulture);
            row[key + "|Unit"] = characteristic.GetUnit();
            FillValueCells(row, key, characteristic);

            Dictionary<string, Function> functions = characteristic.GetFunctions();
            if (functions != null && functions.Count > 0)
            {
                row[key + "|Functions"] = string.Concat(functions.Keys.Select(x => "|" + x + "|"));
                row[key + "|IsFunction"] = true;
            }

            Dictionary<string, Group> groups = characteristic.GetGroups();
            if (groups != null && groups.Count > 0)
            {
                row[key + "|Groups"] = string.Concat(groups.Keys.Select(x => "|" + x + "|"));
                row[key + "|IsGroup"] = true;
            }
        }

        /// <summary>
        /// Value, FormattedValue and CustomFormattedValue of the characteristic: curves, maps and
        /// the like show "More..." (a click opens the detail view), a value its number.
        /// </summary>
        private void FillValueCells(DataRow row, string key, Characteristic characteristic)
        {
            if (characteristic.CharacteristicType != CharacteristicTypes.Value &&
                characteristic.CharacteristicType != CharacteristicTypes.ASCII)
            {
                row[key + "|Value"] = row[key + "|FormattedValue"] = row[key + "|CustomFormattedValue"] = "More...";
            }
            else if (characteristic.Value != null)
            {
                if (characteristic.CharacteristicType == CharacteristicTypes.Value &&
                    double.TryParse(characteristic.Value.ToString(), NumberStyles.Number, CultureInfo.CurrentCulture, out double parse))
                {
                    row[key + "|Value"] = characteristic.Value.ToString();
                    row[key + "|FormattedValue"] = characteristic.Format != null ? GetValue(parse, characteristic.Format) : GetValue(characteristic.Value.ToString());
                    row[key + "|CustomFormattedValue"] = A2LHandlerHelper.ToDouble(parse, mSettings.CustomFormattedValueDecimalPlaces);
                }
                else
                {
                    row[key + "|Value"] = row[key + "|FormattedValue"] = row[key + "|CustomFormattedValue"] = GetValue(characteristic.Value.ToString());
                }
            }
        }

        /// <summary>
        /// Refreshes the formatted cells of the data set in the row from its characteristic.
        /// </summary>
        private void UpdateFormattedValue(UltraGridRow row, string key)
        {
            if (row == null || !(row.Cells[key + "|Characteristic"].Value is Characteristic characteristic))
            {
                return;
            }

            FillValueCells(this.SourceTable.Rows[row.ListIndex], key, characteristic);
        }

        /// <summary>
        /// The overview group (label and path) and one group per data set, captioned with its
        /// display name; only the value columns can be edited, and only in writable data sets.
        /// </summary>
        private void SetBasisGridLayout()
        {
            UltraGridBand band = this.uGridA2LData.DisplayLayout.Bands[0];
            band.Groups.Clear();
            band.Groups.Add("overview", "Overview");
            foreach (XDataSet dataSet in this.DataSets)
            {
                UltraGridGroup group = band.Groups.Add(dataSet.Key, dataSet.DisplayName);
                group.Header.Appearance.BackColor = dataSet.Color;
            }

            this.uGridA2LData.DisplayLayout.Override.AllowDelete = DefaultableBoolean.False;
        }

        /// <summary>
        /// Puts each table column into its group, hides what the column chooser hides and opens
        /// the value columns of writable data sets for editing.
        /// </summary>
        private void ExtendDataGrid()
        {
            UltraGridBand band = this.uGridA2LData.DisplayLayout.Bands[0];
            foreach (DataColumn dataColumn in this.SourceTable.Columns)
            {
                UltraGridColumn column = band.Columns.Exists(dataColumn.ColumnName)
                    ? band.Columns[dataColumn.ColumnName]
                    : band.Columns.Add(dataColumn.ColumnName);
                string[] keys = dataColumn.ColumnName.Split('|');
                if (keys.Length != 2)
                {
                    column.Group = band.Groups["overview"];
                    column.Hidden = dataColumn.ColumnName == "Protected" || (dataColumn.ColumnName == "Path" && !this.mSettings.ShowPathAsColumn);
                    column.CellActivation = Activation.NoEdit;
                    continue;
                }

                XDataSet dataSet = GetDataSetByKey(keys[0]);
                DataSetColumn setColumn = this.ColumnCollection.FirstOrDefault(x => x.Name == keys[1]);
                column.Group = band.Groups[keys[0]];
                column.Header.Caption = setColumn?.DisplayName ?? keys[1];
                column.Hidden = setColumn == null || !setColumn.Visible;
                bool editable = dataSet != null && !dataSet.ReadOnly &&
                    (keys[1] == "Value" || keys[1] == "FormattedValue" || keys[1] == "CustomFormattedValue");
                column.CellActivation = editable ? Activation.AllowEdit : Activation.NoEdit;
            }
        }

        private void AutoResizeAllColumns()
        {
            foreach (UltraGridColumn column in this.uGridA2LData.DisplayLayout.Bands[0].Columns)
            {
                if (!column.Hidden)
                {
                    column.PerformAutoResize();
                }
            }
        }

        #endregion

        #region Comparison and filter

        /// <summary>
        /// Compares every row against the master data set and colours it; the result lists of the
        /// data sets are filled anew. Nothing happens while events are on (InEvents) or without a
        /// master.
        /// </summary>
        private void CompareAndSetRowAppearance()
        {
            if (this.InEvents || this.DataSets.Count == 0 || this.MasterDataSet < 1)
            {
                return;
            }

            foreach (XDataSet dataSet in this.DataSets)
            {
                dataSet.AddedCharacteristics.Clear();
                dataSet.EqualCharacteristics.Clear();
                dataSet.MissingCharacteristics.Clear();
                dataSet.IrrRelDifferentCharacteristics.Clear();
                dataSet.RelDifferentCharacteristics.Clear();
                dataSet.UndefinedCharacteristics.Clear();
            }

            foreach (UltraGridRow row in this.uGridA2LData.Rows)
            {
                this.CompareValuesOfRow(row);
                this.SetRowAppearance(row);
            }
        }

        /// <summary>
        /// A disabled or protected row is shown grey and cannot be edited; any other row follows
        /// the master characteristic's protection (set by the comparison).
        /// </summary>
        private void SetRowAppearance(UltraGridRow row)
        {
            if (row == null || !row.Cells.Exists("Label"))
            {
                return;
            }

            bool disabled = this.DisabledRows.Contains(row.Cells["Label"].Text) ||
                (row.Cells.Exists("Protected") && row.Cells["Protected"].Value is bool isProtected && isProtected);
            if (disabled)
            {
                row.CellAppearance.ForeColor = Color.Gray;
                row.Activation = Activation.Disabled;
            }
            else
            {
                row.CellAppearance.ResetForeColor();
            }
        }

        /// <summary>
        /// Shows the rows of the node chosen in the navigation tree (all, one function or one
        /// group of the selected data set) and then applies the compare filter of the toolbar.
        /// </summary>
        private void ApplyRowFilter()
        {
            string key = this.uCmbDataSetFile.Value as string;
            UltraTreeNode node = this.uTreeNavigation.ActiveNode;
            string column = null;
            if (key != null && node?.Tag is Function)
            {
                column = key + "|Functions";
            }
            else if (key != null && node?.Tag is Group)
            {
                column = key + "|Groups";
            }

            foreach (UltraGridRow row in this.uGridA2LData.Rows)
            {
                row.Hidden = column != null && row.Cells.Exists(column) &&
                    !(row.Cells[column].Value?.ToString() ?? string.Empty).Contains("|" + node.Text + "|");
            }

            this.NodeFilteredRows = this.uGridA2LData.Rows.Cast<UltraGridRow>().Where(x => !x.Hidden).ToList();
            if (!this.toolBtnAll.Checked && this.DataSets.Count > 1 && this.MasterDataSet >= 1)
            {
                this.FilterCharacteristics(this.globalCompare);
            }
        }

        /// <summary>
        /// Whether the characteristic's address lies inside one of the data set's memory areas.
        /// </summary>
        private static bool CharacteristicInMemoryDataArea(Characteristic characteristic, XDataSet dataSet)
        {
            long address = characteristic.Address;
            return dataSet.MemorySegmentAddresses.Concat(dataSet.MemoryLayoutAddresses)
                .Any(x => address >= x.AreaAddress && address < (long)x.AreaAddress + x.AreaSize);
        }

        #endregion

        #region Detail view

        /// <summary>
        /// Opens the detail view (docked beside the grid) on the characteristic.
        /// </summary>
        private void MoreText_Click(string characteristicName)
        {
            if (this.DetailViewControl == null)
            {
                this.DetailViewControl = new DetailView();
                this.DetailViewControl.CompareRequired += detailView_CompareRequired;
                this.DetailViewControl.CompareGroupAxisRequired += detailViewGroupAxis_CompareRequired;
                this.uDockMan.DockControls(new Control[] { this.DetailViewControl }, DockedLocation.DockedRight);
            }

            this.UpdateDetailView(characteristicName);
        }

        /// <summary>
        /// A value edited in the detail view: the row is refilled from the characteristics and
        /// compared again.
        /// </summary>
        private void detailView_CompareRequired(object sender, CompareRequiredEventArgs e)
        {
            this.RefreshRowOfDetailView();
        }

        /// <summary>
        /// An axis shared by a group was edited in the detail view: every row is compared again.
        /// </summary>
        private void detailViewGroupAxis_CompareRequired(object sender, CompareRequiredEventArgs e)
        {
            this.RefreshRowOfDetailView();
            this.CompareAndSetRowAppearance();
        }

        private void RefreshRowOfDetailView()
        {
            if (!(this.DetailViewControl?.Tag is string name) || this.SourceTable.Rows.Find(name) is not DataRow row)
            {
                return;
            }

            UltraGridRow uRow = this.uGridA2LData.Rows.GetRowWithListIndex(this.SourceTable.Rows.IndexOf(row));
            foreach (XDataSet dataSet in this.DataSets)
            {
                if (row[dataSet.Key + "|Characteristic"] is Characteristic characteristic)
                {
                    dataSet.Dirty = true;
                    FillValueCells(row, dataSet.Key, characteristic);
                }
            }
            this.CompareValuesOfRow(uRow);
            uRow?.Refresh(RefreshRow.RefreshDisplay, false);
        }

        #endregion

        #region Data set events

        /// <summary>
        /// A data set's name, colour or state changed: the combo box, the group headers and the
        /// detail view follow it.
        /// </summary>
        private void dataSet_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!(sender is XDataSet dataSet) || this.IsLoading)
            {
                return;
            }

            UltraGridBand band = this.uGridA2LData.DisplayLayout.Bands[0];
            if (band.Groups.Exists(dataSet.Key))
            {
                band.Groups[dataSet.Key].Header.Caption = dataSet.DisplayName;
                band.Groups[dataSet.Key].Header.Appearance.BackColor = dataSet.Color;
            }

            this.SetComboBoxValues();
            this.SetDataSetColorToDetailView();
        }

        #endregion

        #region Grid events

        /// <summary>
        /// An edited value must read as a number within the characteristic's limits (values that
        /// are no plain numbers are taken as typed); otherwise the edit is refused and logged.
        /// </summary>
        private void uGridA2LData_BeforeCellUpdate(object sender, BeforeCellUpdateEventArgs e)
        {
            string[] keys = e.Cell.Column.Key.Split('|');
            if (keys.Length != 2 || !(e.Cell.Row.Cells[keys[0] + "|Characteristic"].Value is Characteristic characteristic) ||
                characteristic.CharacteristicType != CharacteristicTypes.Value)
            {
                return;
            }

            if (!double.TryParse(Convert.ToString(e.NewValue, CultureInfo.CurrentCulture), NumberStyles.Float, CultureInfo.CurrentCulture, out double value) ||
                value < characteristic.LowerLimit || value > characteristic.UpperLimit)
            {
                e.Cancel = true;
                this.WriteLogLine("Value " + e.NewValue + " is outside the limits [" + characteristic.LowerLimit + ", " + characteristic.UpperLimit + "]", PrioLevel.Error, characteristic.Name);
            }
        }

        /// <summary>
        /// Writes an edited value into the characteristic, marks the data set as changed, lets the
        /// cell blink and compares every row sharing the characteristic's address.
        /// </summary>
        private void uGridA2LData_AfterCellUpdate(object sender, CellEventArgs e)
        {
            string[] keys = e.Cell.Column.Key.Split('|');
            if (this.IsLoading || keys.Length != 2 || !(e.Cell.Row.Cells[keys[0] + "|Characteristic"].Value is Characteristic characteristic))
            {
                return;
            }

            if (double.TryParse(Convert.ToString(e.Cell.Value, CultureInfo.CurrentCulture), NumberStyles.Float, CultureInfo.CurrentCulture, out double value))
            {
                characteristic.Value = value;
            }
            GetDataSetByKey(keys[0]).Dirty = true;

            this.TwinkleCellList.Add(new TwinkleCell(e.Cell, e.Cell.Appearance.BackColor, this.mSettings.ColorOfDifferences));
            this.TwinkleTimer.Start();
            this.CompareValuesOfRowsWithSameAddress(keys[0], characteristic);
            this.UpdateDetailView(null);
        }

        private void uGridA2LData_AfterRowRegionScroll(object sender, RowScrollRegionEventArgs e)
        {
            this.uGridA2LData.Invalidate();
        }

        /// <summary>
        /// The detail view follows the active row.
        /// </summary>
        private void uGridA2LData_AfterSelectChange(object sender, AfterSelectChangeEventArgs e)
        {
            this.ActualRow = this.uGridA2LData.ActiveRow;
            if (this.ActualRow != null && this.ActualRow.Cells.Exists("Label"))
            {
                this.UpdateDetailView(this.ActualRow.Cells["Label"].Text);
            }
        }

        /// <summary>
        /// The overview group stays in front of the data set groups.
        /// </summary>
        private void uGridA2LData_BeforeGroupPosChanged(object sender, BeforeGroupPosChangedEventArgs e)
        {
            this.ColumnGroupPosChangedValidate = true;
        }

        private void uGridA2LData_AfterGroupPosChanged(object sender, AfterGroupPosChangedEventArgs e)
        {
            if (!this.ColumnGroupPosChangedValidate)
            {
                return;
            }

            this.ColumnGroupPosChangedValidate = false;
            UltraGridBand band = this.uGridA2LData.DisplayLayout.Bands[0];
            if (band.Groups.Exists("overview"))
            {
                band.Groups["overview"].Header.VisiblePosition = 0;
            }
        }

        private void uGridA2LData_AfterSortChange(object sender, BandEventArgs e)
        {
            this.NodeFilteredRows = null;
            this.ApplyRowFilter();
        }

        private void uGridA2LData_AfterColPosChanged(object sender, AfterColPosChangedEventArgs e)
        {
            this.AutoResizeAllColumns();
        }

        private void uGridA2LData_AfterRowFilterChanged(object sender, AfterRowFilterChangedEventArgs e)
        {
            this.NodeFilteredRows = null;
            this.ToggleFilterButtons();
        }

        #endregion
    }
}
