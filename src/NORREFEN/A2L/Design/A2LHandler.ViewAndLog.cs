/*
 * Keeps the data grid, the dataset combo box, the docked detail view and the log list in step with
 * the loaded datasets. SetDataSource rebuilds and rebinds the grid, then refreshes the master
 * assignment, combo box, filters and detail view, keeping the positions of dataset columns.
 * UpdateDetailView shows the master's characteristic beside those of the other datasets, and the
 * master number is used as a 1-based index into DataSets. Trace events and other messages go
 * through WriteLogLine into the log list, and double-clicking a log entry jumps to its grid row.
 * Context menu handlers disable or enable rows and copy values from one dataset group to others.
 */
#region using Namespace
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;
using NORREFEN.A2L;
#endregion

namespace NORREFEN.A2L.Design
{
    /// <summary>
    /// Is used to select and edit characteristic with its Name, Range and (if defined) with its LimitMin and LimitMax
    /// </summary>
    public partial class A2LHandler : UserControl, Infragistics.Win.IUIElementCreationFilter, IStructureHandler
    {
        /// <summary>
        /// Binds the combo box to DataSets and shows only the DisplayName column, with Key as the
        /// value. On a null or empty DataSets it only unbinds, and the catch swallows any exception
        /// from clearing the source.
        /// </summary>
        private void SetComboBoxValues()
        {
            if ((this.DataSets == null) || (this.DataSets.Count == 0))
            {
                try
                {
                    if (this.uCmbDataSetFile.DataSource != null)
                        this.uCmbDataSetFile.DataSource = null;
                }
                catch { }
                return;
            }
            // Taken before rebinding, so the selection can be restored if this same row object is
            // still among the rows; otherwise the first row is selected.
            var sr = uCmbDataSetFile.SelectedRow;
            // Clearing first means the next assignment is a new bind, not an assignment of the
            // reference already set.
            this.uCmbDataSetFile.DataSource = null;
            this.uCmbDataSetFile.DataSource = this.DataSets;
            // All columns are hidden first and DisplayName is shown again, so the dropdown lists
            // only that one column.
            foreach (UltraGridColumn uc in this.uCmbDataSetFile.DisplayLayout.Bands[0].Columns)
            {
                uc.Hidden = true;
            }
            this.uCmbDataSetFile.DisplayLayout.Bands[0].Columns["DisplayName"].Hidden = false;
            this.uCmbDataSetFile.ValueMember = "Key";
            this.uCmbDataSetFile.DisplayMember = "DisplayName";
            if (sr != null && this.uCmbDataSetFile.Rows.Contains(sr))
                this.uCmbDataSetFile.SelectedRow = sr;
            else if (this.uCmbDataSetFile.Rows.Count > 0)
                this.uCmbDataSetFile.Rows[0].Selected = true;
        }
        /// <summary>
        /// IsLoading stays true and grid layout is suspended for the whole rebuild. The order
        /// matters: column positions are saved, the grid is unbound, the table and layout are
        /// rebuilt, the grid is bound only when the table has rows, and only then are the master,
        /// combo box, sizes, filter and detail view refreshed.
        /// </summary>
        private void SetDataSource()
        {
            this.IsLoading = true;
            this.uGridA2LData.SuspendLayout();
            Dictionary<string, int> visCols = new Dictionary<string, int>();
            // Save position of intern columns
            if (this.uGridA2LData.DisplayLayout.Bands[0].Groups.Count > 1)
            {
                // Save positions only for dataset columns
                foreach (UltraGridColumn col in this.uGridA2LData.DisplayLayout.Bands[0].Groups[1].Columns)
                {
                    // Dataset column keys have the form "groupKey|column", and only keys with
                    // exactly one bar are saved, under the part after it; "DS1|Value" at position
                    // 3 is saved as "Value" → 3. Only Groups[1] is read, and these names must be
                    // unique there because Dictionary.Add rejects duplicate keys.
                    string[] keys = col.Key.Split('|');
                    if (keys.Length == 2)
                        visCols.Add(keys[1], col.Header.VisiblePosition);
                }
            }
            // The grid is unbound while the table and layout are rebuilt, and it stays unbound
            // when the new table has no rows.
            this.uGridA2LData.DataSource = null;
            MakeDataTable();
            SetBasisGridLayout();
            ExtendDataGrid();
            if (this.SourceTable.Rows.Count != 0)
            {
                this.uGridA2LData.DataSource = SourceTable;
            }
            AssignMaster();
            this.SetComboBoxValues();
            this.AutoResizeAllColumns();
            ApplyRowFilter();
            ToggleFilterButtons();
            // The active row after filtering decides the detail view: UpdateDetailView(null)
            // reuses the characteristic name stored in the view's Tag, otherwise the view is
            // closed.
            this.ActualRow = this.uGridA2LData.ActiveRow;
            if ((this.DataSets.Count > 0) && (this.ActualRow != null))
                UpdateDetailView(null);
            else
                CloseDetailView();
            // Restore intern columns' positions
            if (this.uGridA2LData.DisplayLayout.Bands[0].Groups.Count > 1)
            {
                // Each saved position is applied to the same-named column in every group except
                // "overview"; saved "Value" → 3 sets both "DS1|Value" and "DS2|Value" to position
                // 3.
                foreach (KeyValuePair<string, int> pair in visCols)
                {
                    foreach (UltraGridGroup ugg in this.uGridA2LData.DisplayLayout.Bands[0].Groups)
                    {
                        if (ugg.Key == "overview")
                            continue;
                        this.uGridA2LData.DisplayLayout.Bands[0].Columns[ugg.Key + "|" + pair.Key].Header.VisiblePosition = pair.Value;
                    }
                }
            }
            this.uGridA2LData.ResumeLayout();
            this.IsLoading = false;
        }
        /// <summary>
        /// Gives the detail view the master's color and the colors of all other datasets in
        /// DataSets order, skipping the master. The array has Count - 1 slots because the master is
        /// one of DataSets; with three datasets and the second as master, it holds the colors of
        /// the first and the third.
        /// </summary>
        private void SetDataSetColorToDetailView()
        {
            if (DetailViewControl == null)
                return;
            DetailView pD = this.DetailViewControl;
            if (pD != null)
            {
                XDataSet master = this.DataSets[this.mMasterDataSet - 1];
                pD.Color = master.Color;
                var additonalcolors = new Color[this.DataSets.Count - 1];
                int i = 0;
                foreach (var ds in DataSets)
                {
                    if (!Object.ReferenceEquals(master, ds))
                    {
                        additonalcolors[i] = ds.Color;
                        i++;
                    }
                }
                pD.AdditionalCharacteristicsColors = additonalcolors;
                pD.Refresh();
            }
        }
        /// <summary>
        /// Colors a dock pane tab after its dataset, with text in the inverted color. The active
        /// tab fades from the fully opaque color to alpha 120 of the same color. If the pane hosts
        /// a DetailView, that view gets the color too. A null pane or dataset changes nothing.
        /// </summary>
        private static void SetPaneColor(DockableControlPane pane, XDataSet dataSet)
        {
            if (pane == null || dataSet == null)
                return;
            pane.Settings.TabAppearance.BackColor = dataSet.Color;
            pane.Settings.TabAppearance.ForeColor = ColorInvert(dataSet.Color);
            pane.Settings.ActiveTabAppearance.BackColor = Color.FromArgb(255, dataSet.Color);
            pane.Settings.ActiveTabAppearance.BackColor2 = Color.FromArgb(120, dataSet.Color);
            pane.Settings.ActiveTabAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.VerticalBump;
            pane.Settings.ActiveTabAppearance.ForeColor = A2LHandler.ColorInvert(dataSet.Color);
            pane.Settings.Appearance.BackColor = dataSet.Color;
            pane.Settings.Appearance.ForeColor = pane.Settings.ActiveTabAppearance.ForeColor;
            DetailView p = pane.Control as DetailView;
            if (p != null)
                p.Color = dataSet.Color;
        }
        /// <summary>
        /// The comparison filter buttons are enabled only when at least two datasets are loaded.
        /// </summary>
        private void ToggleFilterButtons()
        {
            bool state = false;
            if (this.DataSets.Count > 1)
                state = true;
            this.toolBtnAll.Enabled = state;
            this.toolBtnFilterAdded.Enabled = state;
            this.toolBtnFilterIrrelevant.Enabled = state;
            this.toolBtnFilterEqual.Enabled = state;
            this.toolBtnFilterMissing.Enabled = state;
            this.toolBtnFilterRelevant.Enabled = state;
            this.toolBtnFilterUndefined.Enabled = state;
        }

        /// <summary>
        /// Each entry shows Inkwell on odd counts and OldColor on even counts, so counts 0 to 6
        /// flash Inkwell three times (at 1, 3 and 5). When the count reaches 7 the old color is
        /// restored and the entry is removed. The timer stops itself on the first tick that finds
        /// the list empty.
        /// </summary>
        private void twinkleTimer_Tick(object sender, EventArgs e)
        {
            if (this.TwinkleCellList.Count == 0)
            {
                this.TwinkleTimer.Stop();
                return;
            }
            for (int i = 0; i < this.TwinkleCellList.Count; i++)
            {
                if (this.TwinkleCellList[i].TwinkleCount % 2 == 1)
                    this.TwinkleCellList[i].Cell.Appearance.BackColor = this.TwinkleCellList[i].Inkwell;
                else
                    this.TwinkleCellList[i].Cell.Appearance.BackColor = TwinkleCellList[i].OldColor;
                this.TwinkleCellList[i].TwinkleCount++;
                if (this.TwinkleCellList[i].TwinkleCount == 7)
                {
                    this.TwinkleCellList[i].Cell.Appearance.BackColor = TwinkleCellList[i].OldColor;
                    this.TwinkleCellList.Remove(TwinkleCellList[i]);
                }
            }
        }
        /// <summary>
        /// Only the Close button of the pane hosting DetailViewControl closes the detail view;
        /// panes are compared by Key.
        /// </summary>
        private void uDockMan_AfterPaneButtonClick(object sender, PaneButtonEventArgs e)
        {
            if (e == null || e.Pane == null)
                return;
            if (DetailViewControl == null || this.uDockMan.PaneFromControl(DetailViewControl) == null)
                return;
            if ((e.Button == PaneButton.Close) && (e.Pane.Key == this.uDockMan.PaneFromControl(DetailViewControl).Key))
                CloseDetailView();
        }
        /// <summary>
        /// Closing the pane that hosts the log list is recorded in the settings as ShowMonitor =
        /// false.
        /// </summary>
        private void uDockMan_AfterCloseMonitorClick(object sender, PaneButtonEventArgs e)
        {
            if (e.Button != PaneButton.Close)
                return;
            if (!object.ReferenceEquals(e.Pane, uDockMan.PaneFromControl(listLogging)))
                return;
            mSettings.ShowMonitor = false;
        }
        /// <summary>
        /// Fills the detail view for one characteristic. A null or empty name falls back to the
        /// name stored in the view's Tag by an earlier call, and the name is then stored again and
        /// shown as the pane caption.
        /// </summary>
        private void UpdateDetailView(string characteristicName)
        {
            if (DetailViewControl == null)
                return;
            if (DetailViewControl == null)
                return;
            if (this.DataSets.Count == 0)
                return;
            if (string.IsNullOrEmpty(characteristicName))
                characteristicName = DetailViewControl.Tag as string;
            // Without a name there is nothing to show, so the view is closed and the method ends.
            if (string.IsNullOrEmpty(characteristicName))
            {
                CloseDetailView();
                return;
            }
            DetailViewControl.Tag = characteristicName;
            DockableWindow p = DetailViewControl.Parent as DockableWindow;
            if (p != null && p.Pane != null)
                p.Pane.Text = characteristicName;
            // TryGetValue leaves the characteristic null when the master module lacks that name.
            XDataSet master = this.DataSets[this.MasterDataSet - 1];
            Characteristic characteristic;
            master.Module.Characteristics.TryGetValue(characteristicName, out characteristic);
            DetailViewControl.Characteristic = characteristic;
            DetailViewControl.Color = master.Color;
            DetailViewControl.ReadOnly = master.ReadOnly;
            // A characteristic counts as protected here when its label is in DisabledRows.
            DetailViewControl.Protected = this.DisabledRows.Contains(characteristicName);
            DetailViewControl.CopyMode = mSettings.CopyOption;
            // Formatted values are used for every compare base except Value, and decimal places
            // are given only for CustomFormattedValue; -1 is passed otherwise.
            DetailViewControl.FormattedValue = mSettings.CompareValueBase != Design.CompareValue.Value;
            if (mSettings.CompareValueBase == NORREFEN.A2L.Design.CompareValue.CustomFormattedValue)
                DetailViewControl.FormattedValueDecimalPlaces = mSettings.CustomFormattedValueDecimalPlaces;
            else
                DetailViewControl.FormattedValueDecimalPlaces = -1;
            // The three arrays line up by index, one slot per non-master dataset in DataSets
            // order. A slot's characteristic is null when that dataset's module lacks the name.
            Characteristic[] characteristics = new Characteristic[this.DataSets.Count - 1];
            Color[] characteristicsColors = new Color[this.DataSets.Count - 1];
            bool[] characteristicsReadOnly = new bool[this.DataSets.Count - 1];
            Characteristic chara;
            int i = 0;
            foreach (var ds in DataSets)
            {
                if (!Object.ReferenceEquals(master, ds))
                {
                    ds.Module.Characteristics.TryGetValue(characteristicName, out chara);
                    characteristics[i] = chara;
                    characteristicsColors[i] = ds.Color;
                    characteristicsReadOnly[i] = ds.ReadOnly;
                    i++;
                }
            }
            DetailViewControl.AdditionalCharacteristics = characteristics;
            DetailViewControl.AdditionalCharacteristicsColors = characteristicsColors;
            DetailViewControl.AdditionalCharacteristicsReadOnly = characteristicsReadOnly;
            DetailViewControl.Refresh();
        }
        /// <summary>
        /// Creates default settings when none exist yet, then stores the dock layout as a string.
        /// </summary>
        private void WriteSettingClass()
        {
            if (mSettings == null)
                mSettings = new A2LHandlerSettings();
            SaveUltraDockManagerLayoutToString();
        }
        /// <summary>
        /// Acts on a double-click of exactly one log entry while the grid has rows. On the first
        /// use it looks for a visible row whose Label matches the entry's characteristic name, so
        /// rows hidden by a filter are not found. It selects and activates that row and keeps it in
        /// the entry's Tag.
        /// </summary>
        private void listLogging_DoubleClick(object sender, EventArgs e)
        {
            if (this.listLogging.SelectedItems == null)
                return;
            if (this.listLogging.SelectedItems.Count != 1)
                return;
            if (this.uGridA2LData.Rows.Count == 0)
                return;
            if (listLogging.SelectedItems[0] != null)
            {
                if (listLogging.SelectedItems[0].Tag == null)
                {
                    if (string.IsNullOrEmpty(listLogging.SelectedItems[0].SubItems[1].Text))
                        return;
                    var cName = listLogging.SelectedItems[0].SubItems[1].Text;

                    foreach (var ugr in this.uGridA2LData.Rows)
                    {
                        if (!ugr.Hidden && ugr.Cells.Exists("Label"))
                        {
                            if (ugr.Cells["Label"].Text == cName)
                            {
                                this.uGridA2LData.Selected.Rows.Clear();
                                ugr.Activate();
                                ugr.Selected = true;
                                listLogging.SelectedItems[0].Tag = ugr;
                                return;
                            }
                        }
                    }
                }
                else if (this.listLogging.SelectedItems[0].Tag is UltraGridRow)
                {
                    var ugr = (UltraGridRow)this.listLogging.SelectedItems[0].Tag;
                    if (ugr != null && this.uGridA2LData.Rows.Contains(ugr))
                    {
                        this.uGridA2LData.Selected.Rows.Clear();
                        ugr.Selected = true;
                        ugr.Activate();
                        return;
                    }
                    else
                    {
                        ugr.Dispose();
                        listLogging.SelectedItems[0].Tag = null;
                        listLogging.SelectedItems[0].SubItems[1].Text = null;
                    }
                }
            }
        }
        private void listLogging_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Ctrl alone counts: Ctrl+C copies the selected log lines and Ctrl+A selects all
            // of them.
            if (e.Control && !e.Shift && !e.Alt)
            {
                if (e.KeyCode == Keys.C)
                {
                    CopySelectedLoggingItemsToClipboard();
                }
                else if (e.KeyCode == Keys.A)
                {
                    SelectAllLoggingItems();
                }
            }
        }
        private void CopySelectedLoggingItemsToClipboard()
        {
            var sb = new StringBuilder();
            foreach (var item in this.listLogging.SelectedItems)
            {
                // The item image key is used to get a text repesentation of the image.
                sb.AppendLine(string.Format("{0}\t{1}\t{2}",
                    ((ListViewItem)item).ImageKey, 
                    ((ListViewItem)item).SubItems[ListLoggingColumnTime].Text,  
                    ((ListViewItem)item).SubItems[ListLoggingColumnMessage].Text));
            }

            // With no selection nothing is copied, since Clipboard.SetText rejects an empty
            // string.
            if (sb.Length == 0)
                return;
            System.Windows.Forms.Clipboard.SetText(sb.ToString(), System.Windows.Forms.TextDataFormat.UnicodeText);
        }
        private void SelectAllLoggingItems()
        {
            // BeginUpdate/EndUpdate stop the list from redrawing once for each selected item.
            this.listLogging.BeginUpdate();
            foreach (ListViewItem item in this.listLogging.Items)
                {
                    item.Selected = true;
                }
            this.listLogging.EndUpdate();
        }

        private void trace_TraceWriteLine(object sender, EventTraceListenerEventArgs e)
        {
            // Critical and Error map to Error, Warning to Warning, and every other event type
            // (Information, Verbose and so on) to Info.
            if (e.EventType == System.Diagnostics.TraceEventType.Critical || e.EventType == System.Diagnostics.TraceEventType.Error)
                WriteLogLine(e.Message, PrioLevel.Error);
            else if (e.EventType == System.Diagnostics.TraceEventType.Warning)
                WriteLogLine(e.Message, PrioLevel.Warning);
            else
                WriteLogLine(e.Message, PrioLevel.Info);
        }

        private void WriteLogLine(string message, PrioLevel level)
        {
            WriteLogLine(message, level, string.Empty, null);
        }

        private void WriteLogLine(string message, PrioLevel level, string charaName)
        {
            WriteLogLine(message, level, charaName, null);
        }

        private void WriteLogLine(string message, PrioLevel level, UltraGridRow correspondingRow)
        {
            // The characteristic name comes from the row's Label cell, so the row must not be
            // null.
            WriteLogLine(message, level, correspondingRow.Cells["Label"].Text, correspondingRow);
        }

        /// <summary>
        /// An empty message is dropped. The whole message, prefixed with the characteristic name,
        /// goes to exceptionHelper once, and the list gets one item per non-empty line. Each item's
        /// image is the level name and its Tag is the row used for navigation.
        /// </summary>
        private void WriteLogLine(string message, PrioLevel level, string charaName, UltraGridRow correspondingRow)
        {
            if (string.IsNullOrEmpty(message))
                return;
            var msgs = message.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            this.exceptionHelper.AddMessage(charaName + "--->" + message, level);
            // Lines are inserted at index 0 from last to first, so "A" and "B" end up with A above
            // B, and the newest message sits above older ones. Every line after the first is
            // indented by three spaces, and each line takes its own DateTime.Now.
            for (int i = msgs.Length - 1; i >= 0; i--)
            {
                ListViewItem item = new ListViewItem(string.Empty, level.ToString());
                item.SubItems.Add(charaName);
                item.SubItems.Add(DateTime.Now.ToString());
                if (i > 0)
                    msgs[i] = "   " + msgs[i];
                item.SubItems.Add(msgs[i]);
                item.Tag = correspondingRow;
                // With no Parent the items are pushed onto stackList instead; B is pushed before
                // A, so A is popped first.
                if (Parent != null)
                    this.listLogging.Items.Insert(0, item);
                else
                    this.stackList.Push(item);
            }
            if (Parent != null)
            {
                this.listLogging.EnsureVisible(0);
            }
        }

        /// <summary>
        /// Each filter button passes its own Compare category to FilterCharacteristics, and "All"
        /// resets the filter.
        /// </summary>
        private void toolBtnAll_Click(object sender, EventArgs e)
        {
            ResetFilterCharacteristics();
        }
        private void toolBtnFilterAdded_Click(object sender, EventArgs e)
        {
            FilterCharacteristics(Compare.Added);
        }
        private void toolBtnFilterIrrelevant_Click(object sender, EventArgs e)
        {
            FilterCharacteristics(Compare.IrrelevantDifferent);
        }
        private void toolBtnFilterRelevant_Click(object sender, EventArgs e)
        {
            FilterCharacteristics(Compare.RelevantDifferent);
        }
        private void toolBtnFilterEqual_Click(object sender, EventArgs e)
        {
            FilterCharacteristics(Compare.Equal);
        }
        private void toolBtnFilterMissing_Click(object sender, EventArgs e)
        {
            FilterCharacteristics(Compare.Missing);
        }
        private void toolBtnFilterUndefined_Click(object sender, EventArgs e)
        {
            FilterCharacteristics(Compare.Undefined);
        }
        private void contextGroupHeaderItemAssignMaster_Click(object sender, EventArgs e)
        {
            if (this.ContextGroupHeader == null)
                return;
            // The user confirms first, since reassigning the master rebuilds the comparison. The
            // right-clicked group's index becomes the 1-based master number, so group index 1
            // selects DataSets[0].
            if (NORREFEN.Ixdalin.CustomMessageBox.ShowAsync(NORREFEN.Ixdalin.WindowTypes.InformationNoIconConfirm, NORREFEN.Ixdalin.HeaderImages.Information, "Assigning a new master will take some time." + Environment.NewLine + "Do you really wanna do this?", string.Empty, false, false) == DialogResult.Yes)
            {
                this.MasterDataSet = this.ContextGroupHeader.Group.Index;
                AssignMaster();
            }
        }
        /// <summary>
        /// The menu item's Tag decides the direction: Convert.ToBoolean gives false for a null Tag.
        /// When false, the selected rows are disabled: Protected is set true in the table, the
        /// label is added to DisabledRows, and the row turns gray and locked. When true, the rows
        /// are enabled again, except characteristics whose own Protected flag is set; those are
        /// collected and reported. Rows without a Protected cell are skipped.
        /// </summary>
        private void contextMenuGridItemDisableRow_Click(object sender, EventArgs e)
        {
            if (this.ContextRows == null)
                return;
            if (this.DisabledRows == null)
                this.DisabledRows = new List<string>();
            List<string> protectedChars = new List<string>();
            bool? isTagSet;
            XDataSet dataSet = this.DataSets[this.MasterDataSet - 1];
            foreach (var ugr in this.ContextRows)
            {
                if (ugr.Cells.Exists("Protected"))
                {
                    // The characteristic is read from the master dataset's "key|Characteristic"
                    // column.
                    Characteristic cha = ugr.Cells[dataSet.Key + "|Characteristic"].Value as Characteristic;
                    isTagSet = Convert.ToBoolean(this.ContextItemDisableRow.Tag, CultureInfo.CurrentCulture);
                    if (isTagSet == true && cha.Protected)
                    {
                        protectedChars.Add(cha.Name);
                        continue;
                    }
                    // The table row is reached through the grid row's ListIndex, so the stored
                    // Protected value is the opposite of the Tag.
                    this.SourceTable.Rows[ugr.ListIndex]["Protected"] = !isTagSet.Value;
                    if (isTagSet == false)
                    {
                        this.DisabledRows.Add(ugr.Cells["Label"].Text);
                        ugr.CellAppearance.ForeColor = Color.Gray;
                        ugr.Activation = Activation.Disabled;
                    }
                    else
                    {
                        this.DisabledRows.Remove(ugr.Cells["Label"].Text);
                        ugr.CellAppearance.ResetForeColor();
                        ugr.Activation = Activation.AllowEdit;
                    }
                }
            }
            if (protectedChars.Count > 0)
                NORREFEN.Ixdalin.CustomMessageBox.ShowAsync(NORREFEN.Ixdalin.WindowTypes.ConfirmError, NORREFEN.Ixdalin.HeaderImages.ExclamationRed, Properties.Resources.ProtectedCharErrorMsg, String.Join(", \n", protectedChars), true, true);
            // After the change the detail view is refreshed, and ContextRows is cleared so the
            // next menu action needs a fresh selection.
            UpdateDetailView(null);
            this.ContextRows = null;
        }
        /// <summary>
        /// The target group key comes from the clicked menu item's Tag. A right-clicked group
        /// header makes that group the source and selects every grid row for copying. Otherwise the
        /// source is the group of the context cell's column, and the existing ContextRows are
        /// copied.
        /// </summary>
        private void contextCopy_Click(object sender, EventArgs e)
        {
            if (this.RightClickedGroupHeader == null && this.ContextRows == null && this.ContextCell == null)
                return;
            string copyToKey = (sender as ToolStripItem).Tag.ToString();
            string copyFromKey;
            if (this.RightClickedGroupHeader == null)
                copyFromKey = this.ContextCell.Column.Group.Key;
            else
            {
                copyFromKey = this.RightClickedGroupHeader.Group.Key;
                this.ContextRows = new List<UltraGridRow>();
                UltraGridRow[] ugr = new UltraGridRow[this.uGridA2LData.Rows.Count];
                this.uGridA2LData.Rows.CopyTo(ugr, 0);
                this.ContextRows.AddRange(ugr);
            }
            CopySingleParameterFile(copyFromKey, copyToKey);
        }
        /// <summary>
        /// Copies the current ContextRows from one group key to another.
        /// </summary>
        private void CopySingleParameterFile(string copyFromKey, string copyToKey)
        {
            this.CopyRows(this.ContextRows, copyFromKey, copyToKey);
        }
        /// <summary>
        /// Works like contextCopy_Click, but the Tag holds a list of target groups, and the same
        /// rows are copied from the source to each of them in turn.
        /// </summary>
        private void contextCopyToAll_Click(object sender, EventArgs e)
        {
            if (this.RightClickedGroupHeader == null && this.ContextRows == null && this.ContextCell == null)
                return;
            var copyToGroups = (sender as ToolStripItem).Tag as List<UltraGridGroup>;
            string copyFromKey;
            if (this.RightClickedGroupHeader == null)
                copyFromKey = this.ContextCell.Column.Group.Key;
            else
            {
                copyFromKey = this.RightClickedGroupHeader.Group.Key;
                this.ContextRows = new List<Infragistics.Win.UltraWinGrid.UltraGridRow>();
                UltraGridRow[] ugr = new UltraGridRow[this.uGridA2LData.Rows.Count];
                this.uGridA2LData.Rows.CopyTo(ugr, 0);
                this.ContextRows.AddRange(ugr);
            }
            foreach (var group in copyToGroups)
            {
                string copyToKey = group.Key;
                CopySingleParameterFile(copyFromKey, copyToKey);
            }
        }
    }
}
