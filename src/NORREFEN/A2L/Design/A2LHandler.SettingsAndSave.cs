/*
 * Applies display settings to the docking panes, toolbar, footer and the A2L data grid, and saves
 * a dataset to disk in a format chosen by its file extension. Setting changes arrive through
 * mSettings_PropertyChanged. ReadSettingClass copies a whole settings object into mSettings, and
 * most of those assignments are then handled by that same handler. SaveDataSet keeps one HexS19 or
 * DcmPar parser per dataset key and reuses it on later saves. SaveDialog and its filter callback
 * share the static SaveFilteredView flag with SaveDataSet, which decides whether DCM and PAR
 * exports hold only the filtered characteristics.
 */
using NORREFEN.A2L.Data.Parser;
using NORREFEN.A2L.Design.DetailViews;
using NORREFEN.A2L.Design.Properties;
using NORREFEN.Ixdalin;
using FileDialogExtenders;
using Infragistics.Win;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using static RaceCon.FileWriter.CharFile;
using RaceCon.Structures.Data;
using RaceCon.Structures.Manager;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace NORREFEN.A2L.Design
{
    /// <summary>
    /// A2L Handler.
    /// </summary>
    public partial class A2LHandler : UserControl, IUIElementCreationFilter, IStructureHandler
    {
        #region eventhandlers

        /// <summary>
        /// Turns one changed setting into a UI change. For grid columns it updates the shared
        /// column description in ColumnCollection and also every per-dataset grid column that
        /// exists. Property names that no case lists are ignored.
        /// </summary>
        private void mSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "ShowMonitor":
                    // A pane that is not closed stays open, so ShowMonitor false closes the
                    // monitor pane and true reopens it.
                    this.uDockMan.PaneFromControl(this.listLogging).Closed = !this.mSettings.ShowMonitor;
                    break;
                case "ShowToolBar":
                    this.toolStrip.Visible = this.mSettings.ShowToolBar;
                    break;
                case "ShowNavigation":
                    // Navigation is only pinned or unpinned here, never closed, so the pane stays
                    // reachable when ShowNavigation is false.
                    this.uDockMan.PaneFromControl(this.panelNavigation).Pinned = this.mSettings.ShowNavigation;
                    break;
                case "ShowFooter":
                    this.status.Visible = this.mSettings.ShowFooter;
                    break;
                case "ShowPathAsColumn":
                    // The Path column is optional in band 0, so it is toggled only when it exists;
                    // otherwise nothing happens.
                    if (this.uGridA2LData.DisplayLayout.Bands[0].Columns.Exists("Path"))
                    {
                        this.uGridA2LData.DisplayLayout.Bands[0].Columns["Path"].Hidden = !this.mSettings.ShowPathAsColumn;
                    }

                    break;
                case "ShowColumnValue":
                    // Only one value column is toggled, the one matching CompareValueBase. For
                    // example, CustomFormattedValue leaves the Value and FormattedValue columns as
                    // they are.
                    string strValue = null;
                    if (this.mSettings.CompareValueBase == CompareValue.FormattedValue)
                    {
                        strValue = "FormattedValue";
                    }
                    else if (this.mSettings.CompareValueBase == CompareValue.CustomFormattedValue)
                    {
                        strValue = "CustomFormattedValue";
                    }
                    else
                    {
                        strValue = "Value";
                    }

                    // The loop stops at the first column with a matching name, so a later
                    // duplicate name would keep its old visibility.
                    foreach (DataSetColumn curCol in this.ColumnCollection)
                    {
                        if (curCol.Name == strValue)
                        {
                            curCol.Visible = this.mSettings.ShowColumnValue;
                            break;
                        }
                    }

                    // Grid columns for each dataset are keyed as the dataset key, a pipe, then the
                    // column name. With key "A" and FormattedValue as the base, the column
                    // "A|FormattedValue" is toggled.
                    if (this.DataSets != null)
                    {
                        foreach (XDataSet curDat in this.DataSets)
                        {
                            if (this.uGridA2LData.DisplayLayout.Bands[0].Columns.Exists(curDat.Key + "|" + strValue))
                            {
                                this.uGridA2LData.DisplayLayout.Bands[0].Columns[curDat.Key + "|" + strValue].Hidden = !this.mSettings.ShowColumnValue;
                            }
                        }
                    }

                    break;
                case "ShowColumnFormat":
                    // Same two steps as the value column: set the shared column description, then
                    // the "Key|Format" grid column of each loaded dataset.
                    foreach (DataSetColumn curCol in this.ColumnCollection)
                    {
                        if (curCol.Name == "Format")
                        {
                            curCol.Visible = this.mSettings.ShowColumnFormat;
                            break;
                        }
                    }

                    if (this.DataSets != null)
                    {
                        foreach (XDataSet curDat in this.DataSets)
                        {
                            if (this.uGridA2LData.DisplayLayout.Bands[0].Columns.Exists(curDat.Key + "|Format"))
                            {
                                this.uGridA2LData.DisplayLayout.Bands[0].Columns[curDat.Key + "|Format"].Hidden = !this.mSettings.ShowColumnFormat;
                            }
                        }
                    }

                    break;
                case "ShowColumnType":
                    // The ShowColumnType setting drives the column named CharacteristicType, not
                    // one named Type.
                    foreach (DataSetColumn curCol in this.ColumnCollection)
                    {
                        if (curCol.Name == "CharacteristicType")
                        {
                            curCol.Visible = this.mSettings.ShowColumnType;
                            break;
                        }
                    }

                    if (this.DataSets != null)
                    {
                        foreach (XDataSet curDat in this.DataSets)
                        {
                            if (this.uGridA2LData.DisplayLayout.Bands[0].Columns.Exists(curDat.Key + "|CharacteristicType"))
                            {
                                this.uGridA2LData.DisplayLayout.Bands[0].Columns[curDat.Key + "|CharacteristicType"].Hidden = !this.mSettings.ShowColumnType;
                            }
                        }
                    }

                    break;
                case "ShowColumnAddress":
                    // The remaining column settings follow the same pattern, each with a column
                    // name equal to its setting name minus the ShowColumn prefix.
                    foreach (DataSetColumn curCol in this.ColumnCollection)
                    {
                        if (curCol.Name == "Address")
                        {
                            curCol.Visible = this.mSettings.ShowColumnAddress;
                            break;
                        }
                    }

                    if (this.DataSets != null)
                    {
                        foreach (XDataSet curDat in this.DataSets)
                        {
                            if (this.uGridA2LData.DisplayLayout.Bands[0].Columns.Exists(curDat.Key + "|Address"))
                            {
                                this.uGridA2LData.DisplayLayout.Bands[0].Columns[curDat.Key + "|Address"].Hidden = !this.mSettings.ShowColumnAddress;
                            }
                        }
                    }

                    break;
                case "ShowColumnConversion":
                    foreach (DataSetColumn curCol in this.ColumnCollection)
                    {
                        if (curCol.Name == "Conversion")
                        {
                            curCol.Visible = this.mSettings.ShowColumnConversion;
                            break;
                        }
                    }

                    if (this.DataSets != null)
                    {
                        foreach (XDataSet curDat in this.DataSets)
                        {
                            if (this.uGridA2LData.DisplayLayout.Bands[0].Columns.Exists(curDat.Key + "|Conversion"))
                            {
                                this.uGridA2LData.DisplayLayout.Bands[0].Columns[curDat.Key + "|Conversion"].Hidden = !this.mSettings.ShowColumnConversion;
                            }
                        }
                    }

                    break;
                case "ShowColumnReadOnly":
                    foreach (DataSetColumn curCol in this.ColumnCollection)
                    {
                        if (curCol.Name == "ReadOnly")
                        {
                            curCol.Visible = this.mSettings.ShowColumnReadOnly;
                            break;
                        }
                    }

                    if (this.DataSets != null)
                    {
                        foreach (XDataSet curDat in this.DataSets)
                        {
                            if (this.uGridA2LData.DisplayLayout.Bands[0].Columns.Exists(curDat.Key + "|ReadOnly"))
                            {
                                this.uGridA2LData.DisplayLayout.Bands[0].Columns[curDat.Key + "|ReadOnly"].Hidden = !this.mSettings.ShowColumnReadOnly;
                            }
                        }
                    }

                    break;
                case "ShowColumnUnit":
                    foreach (DataSetColumn curCol in this.ColumnCollection)
                    {
                        if (curCol.Name == "Unit")
                        {
                            curCol.Visible = this.mSettings.ShowColumnUnit;
                            break;
                        }
                    }

                    if (this.DataSets != null)
                    {
                        foreach (XDataSet curDat in this.DataSets)
                        {
                            if (this.uGridA2LData.DisplayLayout.Bands[0].Columns.Exists(curDat.Key + "|Unit"))
                            {
                                this.uGridA2LData.DisplayLayout.Bands[0].Columns[curDat.Key + "|Unit"].Hidden = !this.mSettings.ShowColumnUnit;
                            }
                        }
                    }

                    break;
                case "ShowColumnMaxDiff":
                    foreach (DataSetColumn curCol in this.ColumnCollection)
                    {
                        if (curCol.Name == "MaxDiff")
                        {
                            curCol.Visible = this.mSettings.ShowColumnMaxDiff;
                            break;
                        }
                    }

                    if (this.DataSets != null)
                    {
                        foreach (XDataSet curDat in this.DataSets)
                        {
                            if (this.uGridA2LData.DisplayLayout.Bands[0].Columns.Exists(curDat.Key + "|MaxDiff"))
                            {
                                this.uGridA2LData.DisplayLayout.Bands[0].Columns[curDat.Key + "|MaxDiff"].Hidden = !this.mSettings.ShowColumnMaxDiff;
                            }
                        }
                    }

                    break;
                case "ShowColumnUpperLimit":
                    foreach (DataSetColumn curCol in this.ColumnCollection)
                    {
                        if (curCol.Name == "UpperLimit")
                        {
                            curCol.Visible = this.mSettings.ShowColumnUpperLimit;
                            break;
                        }
                    }

                    if (this.DataSets != null)
                    {
                        foreach (XDataSet curDat in this.DataSets)
                        {
                            if (this.uGridA2LData.DisplayLayout.Bands[0].Columns.Exists(curDat.Key + "|UpperLimit"))
                            {
                                this.uGridA2LData.DisplayLayout.Bands[0].Columns[curDat.Key + "|UpperLimit"].Hidden = !this.mSettings.ShowColumnUpperLimit;
                            }
                        }
                    }

                    break;
                case "ShowColumnLowerLimit":
                    foreach (DataSetColumn curCol in this.ColumnCollection)
                    {
                        if (curCol.Name == "LowerLimit")
                        {
                            curCol.Visible = this.mSettings.ShowColumnLowerLimit;
                            break;
                        }
                    }

                    if (this.DataSets != null)
                    {
                        foreach (XDataSet curDat in this.DataSets)
                        {
                            if (this.uGridA2LData.DisplayLayout.Bands[0].Columns.Exists(curDat.Key + "|LowerLimit"))
                            {
                                this.uGridA2LData.DisplayLayout.Bands[0].Columns[curDat.Key + "|LowerLimit"].Hidden = !this.mSettings.ShowColumnLowerLimit;
                            }
                        }
                    }

                    break;
                case "CopyWithAxes":
                    // Only the toolbar button's checked state is synchronised; copying itself
                    // reads the setting elsewhere.
                    this.toolBtnCopyAxes.Checked = this.mSettings.CopyWithAxes;
                    break;
                case "ShowDetails":
                    // Only rows currently visible in the first scroll region are restyled, so rows
                    // scrolled out of view keep their current appearance until they are styled
                    // again.
                    Infragistics.Win.UltraWinGrid.VisibleRowsCollection rows = this.uGridA2LData.DisplayLayout.RowScrollRegions[0].VisibleRows;
                    foreach (Infragistics.Win.UltraWinGrid.VisibleRow curRow in rows)
                    {
                        // Rows with a negative ListIndex are skipped, so only rows with a list
                        // index of zero or more get an appearance.
                        if (curRow.Row.ListIndex >= 0)
                        {
                            this.SetRowAppearance(curRow.Row);
                        }
                    }

                    break;
                case "ShowButtonOpenFromExternalApplication":
                    this.toolBtnOpenFromExternalApplication.Visible = this.mSettings.ShowButtonOpenFromExternalApplication;
                    break;

                // Listed so the change is accepted with no UI work in this handler.
                case "BindTooltipToShortCut":
                    break;

                case "CompareFormat":
                // Any change to a comparison rule or colour re-runs the comparison, but only while
                // mInEvents is set, so changes made outside that window leave the row colours as
                // they were.
                case "CompareNumber":
                case "ColorOfAdded":
                case "ColorOfDifferences":
                case "ColorOfMissing":
                case "CompareType":
                case "CompareUnit":
                case "CompareInputQuantity":
                case "CompareMatrixDim":
                case "CompareValueBase":
                    if (this.mInEvents)
                    {
                        this.CompareAndSetRowAppearance();
                    }

                    break;
                case "ControlLayout":
                    // The layout string already lives in mSettings.ControlLayout, and the loader
                    // reads it from there.
                    this.LoadUltraDockManagerLayoutFromString();
                    break;
            }
        }

        #endregion

        #region Eventhandlers

        /// <summary>
        /// Raises the <see cref="UserControl.ParentChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnParentChanged(EventArgs e)
        {
            // The base call comes first so handlers of ParentChanged run before the buffered
            // entries are moved.
            base.OnParentChanged(e);

            // Log entries collected in stackList are appended after any entries already in the
            // monitor.
            if (this.stackList.Count > 0)
            {
                this.listLogging.Items.AddRange(this.stackList.ToArray());
            }

            // Index 0 is brought into view when the monitor list holds at least one item.
            if (this.listLogging.Items.Count > 0)
            {
                // With an empty list, EnsureVisible is skipped because index 0 would not exist.
                this.listLogging.EnsureVisible(0);
            }
            this.ResizeListViewColumns(this.listLogging);

            // Clearing after the copy makes each buffered entry show once, even if the parent
            // changes again.
            this.stackList.Clear();
        }

        /// <summary>
        /// Raises the <see cref="UserControl.Load"/> event.
        /// </summary>
        /// <param name="e">An EvenntArgs that contains the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The flag is reset after the message, so the warning about modules that failed to
            // load is shown at most once per flag set.
            if (this.UnloadModules)
            {
                CustomMessageBox.ShowAsync(WindowTypes.Ok, HeaderImages.Info, "Some modules couldn't be loaded. See the monitor for further details.", string.Empty, false, false);
                this.UnloadModules = false;
            }

            this.IsSurface = true;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Saves a dataset to the given path.
        /// </summary>
        /// <param name="dataSet">The dataset.</param>
        /// <param name="path">The path to the file to save.</param>
        /// <returns>Returns a value indicating whether save process was success.</returns>
        public bool SaveDataSet(XDataSet dataSet, string path)
        {
            // A null dataset returns false without logging, unlike the empty-path case below.
            if (dataSet == null)
            {
                return false;
            }

            if (string.IsNullOrEmpty(path))
            {
                this.WriteLogLine("Couldn't save DataSet " + dataSet.DisplayName, PrioLevel.Error);
                return false;
            }

            // The EPK is passed to the DCM and PAR writers and stays null when the module has no
            // Par data.
            string epk = null;
            if (dataSet.Module.Par != null)
            {
                epk = dataSet.Module.Par.EPK;
            }

            bool res = false;
            // The extension is upper-cased, so ".dcm" and ".DCM" take the same branch; a path
            // without an extension gives an empty string and ends in the default case.
            switch (Path.GetExtension(path).ToUpperInvariant())
            {
                case ".X2L":
                    try
                    {
                        // X2L saves the whole project, not only this dataset's module, and the
                        // filtered-view flag does not apply.
                        res = dataSet.Project.Save(path);
                    }
                    catch (Exception exp)
                    {
                        this.WriteLogLine(exp.ToString(), PrioLevel.Error);
                        this.WriteLogLine("Can't save x2l file!", PrioLevel.Error);
                    }

                    break;
                case ".HEX":
                    try
                    {
                        // A parser cached for this dataset key is reused. Otherwise a new one is
                        // created and cached only after it saves, so a failed first save leaves
                        // nothing cached.
                        if (this.HexS19Parsers != null && this.HexS19Parsers.ContainsKey(dataSet.Key))
                        {
                            res = this.HexS19Parsers[dataSet.Key].SaveFile(dataSet.Module, HexS19.FileType.HEX, path);
                        }
                        else
                        {
                            var parser = new HexS19();
                            if (parser.SaveFile(dataSet.Module, HexS19.FileType.HEX, path))
                            {
                                this.HexS19Parsers.Add(dataSet.Key, parser);
                                res = true;
                            }
                        }
                    }
                    catch
                    {
                        this.WriteLogLine("Can't save hex file!", PrioLevel.Error);
                    }

                    break;
                case ".S19":
                    try
                    {
                        // Same parser caching as the HEX branch, with the S19 file type.
                        if (this.HexS19Parsers != null && this.HexS19Parsers.ContainsKey(dataSet.Key))
                        {
                            res = this.HexS19Parsers[dataSet.Key].SaveFile(dataSet.Module, HexS19.FileType.S19, path);
                        }
                        else
                        {
                            var parser = new HexS19();
                            if (parser.SaveFile(dataSet.Module, HexS19.FileType.S19, path))
                            {
                                this.HexS19Parsers.Add(dataSet.Key, parser);
                                res = true;
                            }
                        }
                    }
                    catch
                    {
                        this.WriteLogLine("Can't save s19 file!", PrioLevel.Error);
                    }

                    break;
                case ".DCM":
                    try
                    {
                        // With the filtered view on, only the characteristics that pass the grid
                        // filter are written; otherwise the whole module is written.
                        List<NORREFEN.A2L.Characteristic> filteredList = null;
                        if (A2LHandler.SaveFilteredView)
                        {
                            filteredList = this.GetFilteredCharacteristics(dataSet);
                            // A null filtered list stops the save. The break leaves the switch,
                            // res stays false, and the failure line below is logged.
                            if (filteredList == null)
                            {
                                res = false;
                                break;
                            }
                        }

                        // DcmPar parsers share one cache for DCM and PAR, so a parser created by a
                        // DCM save is reused for a later PAR save of the same dataset.
                        if (this.DcmParParser != null && this.DcmParParser.ContainsKey(dataSet.Key))
                        {
                            if (A2LHandler.SaveFilteredView)
                            {
                                res = this.DcmParParser[dataSet.Key].SaveFile(filteredList, FileType.DCM, path, epk, dataSet.DisplayName);
                            }
                            else
                            {
                                res = this.DcmParParser[dataSet.Key].SaveFile(dataSet.Module, FileType.DCM, path, epk, dataSet.DisplayName);
                            }
                        }
                        else
                        {
                            var parser = new DcmPar();
                            if (A2LHandler.SaveFilteredView)
                            {
                                if (parser.SaveFile(filteredList, FileType.DCM, path, epk, dataSet.DisplayName))
                                {
                                    this.DcmParParser.Add(dataSet.Key, parser);
                                    res = true;
                                }
                            }
                            else
                            {
                                if (parser.SaveFile(dataSet.Module, FileType.DCM, path, epk, dataSet.DisplayName))
                                {
                                    this.DcmParParser.Add(dataSet.Key, parser);
                                    res = true;
                                }
                            }
                        }
                    }
                    catch (Exception exp)
                    {
                        this.WriteLogLine(exp.ToString(), PrioLevel.Error);
                        this.WriteLogLine("Can't save dcm file!", PrioLevel.Error);
                    }

                    break;
                case ".PAR":
                    try
                    {
                        // Same flow as the DCM branch, with FileType.PAR passed to the writer.
                        List<NORREFEN.A2L.Characteristic> filteredList = null;
                        if (A2LHandler.SaveFilteredView)
                        {
                            filteredList = this.GetFilteredCharacteristics(dataSet);
                            if (filteredList == null)
                            {
                                res = false;
                                break;
                            }
                        }

                        if (this.DcmParParser != null && this.DcmParParser.ContainsKey(dataSet.Key))
                        {
                            if (A2LHandler.SaveFilteredView)
                            {
                                res = this.DcmParParser[dataSet.Key].SaveFile(filteredList, FileType.PAR, path, epk, dataSet.DisplayName);
                            }
                            else
                            {
                                res = this.DcmParParser[dataSet.Key].SaveFile(dataSet.Module, FileType.PAR, path, epk, dataSet.DisplayName);
                            }
                        }
                        else
                        {
                            var parser = new DcmPar();
                            if (A2LHandler.SaveFilteredView)
                            {
                                if (parser.SaveFile(filteredList, FileType.PAR, path, epk, dataSet.DisplayName))
                                {
                                    this.DcmParParser.Add(dataSet.Key, parser);
                                    res = true;
                                }
                            }
                            else
                            {
                                if (parser.SaveFile(dataSet.Module, FileType.PAR, path, epk, dataSet.DisplayName))
                                {
                                    this.DcmParParser.Add(dataSet.Key, parser);
                                    res = true;
                                }
                            }
                        }
                    }
                    catch (Exception exp)
                    {
                        this.WriteLogLine(exp.ToString(), PrioLevel.Error);
                        this.WriteLogLine("Can't save par file!", PrioLevel.Error);
                    }

                    break;
                case ".A2L":
                    // A2L files are never written; the method returns here, so the generic failure
                    // line below is not logged.
                    this.WriteLogLine("Can't save a2l file! Use save copy instead.", PrioLevel.Warning);
                    return false;
                default:
                    this.WriteLogLine("File format not supported.", PrioLevel.Warning);
                    return false;
            }

            if (res)
            {
                // Only a successful save clears Dirty, so a failed save leaves the dataset marked
                // as changed for SavingPrompt.
                dataSet.Dirty = false;
                // For every format except X2L, a dataset with deleted rows gets an extra notice
                // that its deleted characteristics are restored.
                if (Path.GetExtension(path).ToUpperInvariant() != ".X2L" && dataSet.ContainsDeletedRows)
                {
                    this.WriteLogLine("The deleted characteristics of " + dataSet.DisplayName + " are restored.", PrioLevel.Info);
                }

                this.WriteLogLine("Saved DataSet " + dataSet.DisplayName + " to " + path, PrioLevel.Info);
            }
            else
            {
                this.WriteLogLine("Couldn't save DataSet " + dataSet.DisplayName + " to " + path, PrioLevel.Error);
            }

            return res;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Collects the address ranges of the data areas of a dataset's A2L structure. Datasets
        /// without A2L structure, module or Par data are left unchanged. Ranges are appended;
        /// existing entries are not cleared, so each call adds its ranges again.
        /// </summary>
        private static void ReadOutDataAdressArea(XDataSet dataSet)
        {
            if (dataSet == null)
            {
                return;
            }

            if (!dataSet.WithA2lStructure)
            {
                return;
            }

            if (dataSet.Module == null || dataSet.Module.Par == null)
            {
                return;
            }

            foreach (var curSeg in dataSet.Module.Par.MemorySegments)
            {
                // Zero-size segments and segments whose program type is not Data are skipped; the
                // same filter applies to memory layouts below.
                if (curSeg.Value.Size != 0 && curSeg.Value.ProgramType == NORREFEN.A2L.MemorySegmentProgramTypes.Data)
                {
                    dataSet.MemorySegmentAddresses.Add(new AdressAreas(curSeg.Value.Address, curSeg.Value.Size));
                }
            }

            foreach (var curSeg in dataSet.Module.Par.MemoryLayouts)
            {
                if (curSeg.Size != 0 && curSeg.ProgramType == NORREFEN.A2L.MemoryLayoutProgramTypes.Data)
                {
                    dataSet.MemoryLayoutAddresses.Add(new AdressAreas(curSeg.Address, curSeg.Size));
                }
            }
        }

        /// <summary>
        /// Read out the setting class.
        /// </summary>
        /// <param name="settings">The settings.</param>
        private void ReadSettingClass(A2LHandlerSettings settings)
        {
            // Only the settings held in mSettings are updated. Without that object nothing is
            // applied, including the layout and row styling below.
            if (this.mSettings == null)
            {
                return;
            }

            // The handler is detached while the comparison settings are copied, so each assignment
            // does not start its own comparison. A single comparison runs at the end instead.
            this.mSettings.PropertyChanged -= this.mSettings_PropertyChanged;

            this.mSettings.ColorOfAdded = settings.ColorOfAdded;
            this.mSettings.ColorOfDifferences = settings.ColorOfDifferences;
            this.mSettings.ColorOfMissing = settings.ColorOfMissing;
            this.mSettings.CompareFormat = settings.CompareFormat;
            this.mSettings.CompareMatrixDim = settings.CompareMatrixDim;
            this.mSettings.CompareNumber = settings.CompareNumber;
            this.mSettings.CompareType = settings.CompareType;
            this.mSettings.CompareUnit = settings.CompareUnit;
            this.mSettings.CompareInputQuantity = settings.CompareInputQuantity;
            this.mSettings.CompareValueBase = settings.CompareValueBase;
            this.mSettings.CustomFormattedValueDecimalPlaces = settings.CustomFormattedValueDecimalPlaces;

            // From here on the handler is attached again, so each Show setting copied below is
            // applied to panes and grid columns through mSettings_PropertyChanged.
            this.mSettings.PropertyChanged += this.mSettings_PropertyChanged;

            this.mSettings.CopyOption = settings.CopyOption;
            this.mSettings.ShowDetails = settings.ShowDetails;
            this.mSettings.ShowMonitor = settings.ShowMonitor;
            this.mSettings.ShowPathAsColumn = settings.ShowPathAsColumn;
            this.mSettings.ShowToolBar = settings.ShowToolBar;
            this.mSettings.ShowNavigation = settings.ShowNavigation;
            this.mSettings.ShowFooter = settings.ShowFooter;
            this.mSettings.ShowColumnAddress = settings.ShowColumnAddress;
            this.mSettings.ShowColumnConversion = settings.ShowColumnConversion;
            this.mSettings.ShowColumnFormat = settings.ShowColumnFormat;
            this.mSettings.ShowColumnLowerLimit = settings.ShowColumnLowerLimit;
            this.mSettings.ShowColumnMaxDiff = settings.ShowColumnMaxDiff;
            this.mSettings.ShowColumnReadOnly = settings.ShowColumnReadOnly;
            this.mSettings.ShowColumnType = settings.ShowColumnType;
            this.mSettings.ShowColumnUnit = settings.ShowColumnUnit;
            this.mSettings.ShowColumnUpperLimit = settings.ShowColumnUpperLimit;
            this.mSettings.ShowColumnValue = settings.ShowColumnValue;
            this.mSettings.CopyWithAxes = settings.CopyWithAxes;
            this.mSettings.BindTooltipToShortCut = settings.BindTooltipToShortCut;
            this.mSettings.ControlLayout = settings.ControlLayout;

            // The layout is loaded explicitly so it is applied even when ControlLayout did not
            // change and so raised no event.
            this.LoadUltraDockManagerLayoutFromString();

            if (this.DataSets.Count > 0)
            {
                // A single dataset has nothing to compare with, so only its visible rows are
                // styled; with two or more, the full comparison sets the row colours.
                if (this.DataSets.Count == 1)
                {
                    var rows = this.uGridA2LData.DisplayLayout.RowScrollRegions[0].VisibleRows;
                    foreach (Infragistics.Win.UltraWinGrid.VisibleRow curRow in rows)
                    {
                        if (curRow.Row.ListIndex >= 0)
                        {
                            this.SetRowAppearance(curRow.Row);
                        }
                    }
                }
                else
                {
                    this.CompareAndSetRowAppearance();
                }
            }
        }

        public void ParentForm_Closing()
        {
            // Only the monitor entries are cleared; stackList and the datasets stay as they are.
            this.listLogging.Items.Clear();
        }

        /// <summary>
        /// Shows the save dialog.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <param name="dat">The dat.</param>
        /// <returns>Returns the file path, if the user provided a file path, otherwise null.</returns>
        private static string SaveDialog(string file, XDataSet dat)
        {
            // Returns the chosen export path, or null when the user declines or cancels. The
            // dialog's checkbox controls the static SaveFilteredView flag.
            string ext = Path.GetExtension(file).ToUpperInvariant();
            if (ext == ".A2L")
            {
                // An A2L source can only be exported, so any answer other than Yes, including
                // Cancel, ends with null before a dialog opens.
                if (CustomMessageBox.ShowAsync(WindowTypes.YesNoCancel, HeaderImages.Warning, "You can not save an A2L file. You must save it as X2l! Do you want to do it?", string.Empty, false, false) != DialogResult.Yes)
                {
                    return null;
                }
            }

            string res = string.Empty;
            using (var curDlg = new CheckBoxSaveFileDialog())
            {
                // The callback enables the checkbox only for DCM and PAR filters, since only those
                // writers take a filtered list.
                curDlg.EventFilterChanged += new FileDialogControlBase.FilterChangedEventHandler(custSaveDlg_SaveDialogEventFilterChanged);

                // The checkbox starts with the last saved choice, so the flag carries over from
                // one export to the next.
                curDlg.CheckBoxChecked = SaveFilteredView;
                curDlg.CheckBoxText = "Save current filtered view";

                var dlg = new SaveFileDialog()
                {
                    RestoreDirectory = true,
                    AddExtension = true,
                    Filter = "X2L-Files (*.x2l)|*.x2l|PAR-Files (*.par)|*.par|DCM-Files (*.dcm)|*.dcm",
                    FilterIndex = 3
                };

                // Enabled from the start because the preselected DCM filter supports filtered
                // saving and the filter callback may not run before the user changes the filter.
                curDlg.CheckBoxEnabled = true;

                if (ext == ".S19" || ext == ".HEX")
                {
                    // HEX and S19 targets are offered only when the source is itself HEX or S19;
                    // they become filter indexes 4 and 5.
                    dlg.Filter += "|S19-Files (*.s19)|*.s19|HEX-Files (*.hex)|*.hex";
                }

                // The suggested name has no extension; AddExtension appends the one of the chosen
                // filter.
                dlg.FileName = Path.GetFileNameWithoutExtension(file);
                dlg.Title = "Export to...";

                if (dlg.ShowDialog(curDlg, null) == DialogResult.OK)
                {
                    // The checkbox choice is stored only on OK, so cancelling keeps the previous
                    // SaveFilteredView value.
                    SaveFilteredView = curDlg.CheckBoxChecked;
                    res = dlg.FileName;
                }
                else
                {
                    res = null;
                }
            }

            return res;
        }

        /// <summary>
        /// Enables the filtered-view checkbox only for filters whose pattern is DCM or PAR.
        /// </summary>
        private static void custSaveDlg_SaveDialogEventFilterChanged(IWin32Window sender, int index)
        {
            // The filter string alternates description and pattern, so filter n (one-based) has
            // its pattern at array index (n - 1) * 2 + 1. For example, n = 2 gives index 3, which
            // is "*.par", so the checkbox is enabled; n = 1 gives "*.x2l" and disables it.
            var test = (sender as CheckBoxSaveFileDialog).MSDialog.Filter.Split('|');
            var dlgfilter = test[((index - 1) * 2) + 1];
            dlgfilter = dlgfilter.ToUpperInvariant();

            if (dlgfilter == "*.DCM" || dlgfilter == "*.PAR")
            {
                (sender as CheckBoxSaveFileDialog).CheckBoxEnabled = true;
            }
            else
            {
                (sender as CheckBoxSaveFileDialog).CheckBoxEnabled = false;
            }
        }

        /// <summary>
        /// Saves the ultra dock manager layout to a linebreaked string.
        /// </summary>
        private void SaveUltraDockManagerLayoutToString()
        {
            // Stores the current dock layout as text in mSettings.ControlLayout, the same string
            // that LoadUltraDockManagerLayoutFromString reads back.
            if (this.mSettings == null)
            {
                return;
            }

            byte[] ba;
            using (System.IO.Stream m = new System.IO.MemoryStream())
            {
                this.uDockMan.SaveAsXML(m);
                ba = new byte[m.Length];
                // SaveAsXML leaves the stream at its end, so the position is reset to 0 before
                // reading; otherwise Read would return no bytes and the array would stay zeroed.
                m.Position = 0;
                m.Read(ba, 0, ba.Length);
            }

            // The bytes are decoded as ASCII text.
            this.mSettings.ControlLayout = Encoding.ASCII.GetString(ba);
        }

        /// <summary>
        /// Asks what to do with unsaved changes before a dataset is closed. Null gives None and a
        /// clean dataset gives No. Cancel tells the caller to stop, and Yes or No are passed back
        /// for the caller to act on.
        /// </summary>
        private DialogResult SavingPrompt(XDataSet xDataSet)
        {
            if (xDataSet == null)
            {
                return DialogResult.None;
            }

            if (xDataSet.Dirty)
            {
                // The prompt appears for every dataset loaded from the file system, and for other
                // datasets only when PromptSaveDialog is on.
                if ((this.mSettings.PromptSaveDialog && !xDataSet.FromFileSystem) ||
                   xDataSet.FromFileSystem)
                {
                    DialogResult res = CustomMessageBox.ShowAsync(WindowTypes.YesNoCancel, HeaderImages.Question, "This DataSet " + xDataSet.DisplayName + " has changes, do you want to save it?", string.Empty, false, false);

                    // A dataset not loaded from the file system is handed to
                    // SaveToExternalApplication along with the user's answer. A handler that sets
                    // Cancel wins; otherwise its DialogResult is returned, which may differ from
                    // the user's answer.
                    if (!xDataSet.FromFileSystem)
                    {
                        var args = new SaveDataSetEventArgs(xDataSet, res);
                        this.OnSaveToExternalApplication(args);
                        if (args.Cancel)
                        {
                            return DialogResult.Cancel;
                        }
                        else
                        {
                            return args.DialogResult;
                        }
                    }

                    return res;
                }
                else if (!xDataSet.FromFileSystem)
                {
                    // Without a prompt, the external application is still notified with None. Only
                    // Cancel is honoured; any other outcome falls through to No.
                    var args = new SaveDataSetEventArgs(xDataSet, DialogResult.None);
                    this.OnSaveToExternalApplication(args);
                    if (args.Cancel)
                    {
                        return DialogResult.Cancel;
                    }
                }
                else
                {
                    return DialogResult.No;
                }
            }

            // Clean datasets, and dirty ones whose notification was not cancelled, end here with
            // No.
            return DialogResult.No;
        }

        #endregion
    }
}
