/*
 * Loads A2L, X2L, DCM/PAR, HEX and S19 files into XDataSet objects for the handler's grid, and
 * compares the characteristic and axis values of a master data set against another. The
 * LoadDataSet overloads send files through LoadSimpleFile, which builds a Project from one file
 * and picks one module. They then add the set to DataSets, hook its PropertyChanged event and
 * rebuild the grid data source; the overload that takes an A2L file also lays values from a DCM,
 * PAR, HEX or S19 file onto the module and keeps the parser in DcmParParser or HexS19Parsers under
 * the set's key. Loading failures are logged through WriteLogLine or raised as
 * A2LHandlerException, and the shared UnloadModules flag records that something failed. The
 * comparison helpers walk axis points and function values element by element through
 * CheckDoubleValues, where the first relevant difference wins and an irrelevant difference
 * outranks equality.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using NORREFEN.A2L.Design.Help;
using NORREFEN.A2L.Validation.Settings;
using Infragistics.Win;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;

namespace NORREFEN.A2L.Design
{
    /// <summary>
    /// Control which displays and compares data. It can be embedded in a surface.
    /// </summary>
    public partial class A2LHandler : UserControl, IUIElementCreationFilter, IStructureHandler
    {
        /// <summary>
        /// Logs one warning per output text that occurs in two or more value pairs of the same
        /// verbal conversion table; nothing is changed or removed. Example: pairs 0→"Off", 1→"On",
        /// 2→"Off" group into "Off" with 2 pairs and "On" with 1, so only "Off" is logged.
        /// </summary>
        private void ValidateCompuVTabs(XDataSet dataset)
        {
            foreach (var compuVTab in dataset.Module.VerbalConversionTables.Values)
            {
                var groupedValuePairs = compuVTab.ValuePairs.GroupBy(pair => pair.OutValue);

                foreach (var group in groupedValuePairs.Where(group => group.Count() >= 2))
                {
                    WriteLogLine($"Wrong definition in '{compuVTab.Name}': The OutVal '{group.Key}' is used multiple times.", PrioLevel.Warning);
                }
            }
        }

        #region load

        /// <summary>
        /// Loads each file on its own through LoadSimpleFile and carries on after a failure, so one
        /// bad file among several does not stop the rest. Returns false only for a null or empty
        /// list, and throws A2LHandlerException when no file at all was added. Otherwise it returns
        /// true, and newDataSets holds just the sets added in this call. HEX and S19 files always
        /// fail here because LoadSimpleFile refuses them.
        /// </summary>
        public bool LoadDataSet(bool fromFileSystem, bool readOnly, out XDataSet[] newDataSets, params string[] files)
        {
            newDataSets = null;
            if (files == null || files.Length == 0)
                return false;

            // Reset so that the flag reflects only this call; any file that fails below sets it
            // again.
            UnloadModules = false;

            this.Cursor = Cursors.WaitCursor;
            List<XDataSet> loadedDataSets = new List<XDataSet>();
            // The count before loading is the baseline for detecting that nothing was added.
            int countModulesBeforeImport = DataSets.Count;
            // exceptionHelper is passed to any A2LHandlerException thrown below, so messages left
            // from earlier calls are cleared first.
            exceptionHelper.ClearMessages();

            foreach (string aFile in files)
            {
                XDataSet dataSet = new XDataSet();
                if (LoadSimpleFile(aFile, fromFileSystem, readOnly, out dataSet))
                {
                    DataSets.Add(dataSet);
                    // Each added set is watched for property changes through
                    // dataSet_PropertyChanged.
                    dataSet.PropertyChanged += new PropertyChangedEventHandler(dataSet_PropertyChanged);
                    ReadOutDataAdressArea(dataSet);
                    loadedDataSets.Add(dataSet);

                    WriteLogLine($"File {aFile} was successfully loaded.", PrioLevel.Info);
                }
                else
                {
                    UnloadModules = true;
                    WriteLogLine($"Couldn't load file {aFile}.", PrioLevel.Error);
                }
            }

            // The message box appears only when the control runs as a surface; otherwise the log
            // lines are the only report of the failure.
            if (UnloadModules == true && IsSurface == true)
            {
                NORREFEN.Ixdalin.CustomMessageBox.ShowAsync(NORREFEN.Ixdalin.WindowTypes.Info, NORREFEN.Ixdalin.HeaderImages.Question, "Some modules couldn't be loaded. See the monitor for further details.", string.Empty, false, false);
            }

            // Nothing new was added, for example when both of two files failed; the cursor is
            // restored before throwing because no later step would reset it.
            if (DataSets.Count == countModulesBeforeImport)
            {
                this.Cursor = Cursors.Default;
                throw new A2LHandlerException(exceptionHelper, "Some modules couldn't be loaded. See the log monitor for further details.");
            }

            // The grid data source is rebuilt once after all files, not once per file.
            SetDataSource();
            newDataSets = loadedDataSets.ToArray();
            this.Cursor = Cursors.Default;
            return true;
        }

        /// <summary>
        /// Short form for a single data file that forwards to the overload taking a list of data
        /// files.
        /// </summary>
        public bool LoadDataSet(string dataFile, string a2lFile, bool fromFileSystem, bool readOnly, out XDataSet newDataSet)
        {
            return LoadDataSet(a2lFile, fromFileSystem, readOnly, out newDataSet, new string[] { dataFile });
        }

        /// <summary>
        /// Loads the description file once per data file, so every data file gets its own Project
        /// and XDataSet, and then lays the values of that data file onto it according to its
        /// extension. All paths are checked first, and a missing file returns false before anything
        /// loads. Any later failure throws A2LHandlerException, and sets added for earlier data
        /// files in the same call stay in DataSets. newDataSet ends as the set of the last data
        /// file; an empty dataFile array passes the checks and returns true with newDataSet null.
        /// </summary>
        public bool LoadDataSet(string a2lFile, bool fromFileSystem, bool readOnly, out XDataSet newDataSet, params string[] dataFile)
        {
            newDataSet = null;
            if (string.IsNullOrEmpty(a2lFile) || File.Exists(a2lFile) == false)
                return false;
            // Every data file is checked before the first one loads, so one missing file in the
            // list means none is loaded.
            if (dataFile.Any(string.IsNullOrEmpty) || dataFile.Any(file => File.Exists(file) == false))
                return false;

            this.Cursor = Cursors.WaitCursor;
            foreach (string aDataFile in dataFile)
            {
                string loadFile = aDataFile;

                newDataSet = new XDataSet();
                // The A2L or X2L file supplies the structure and must yield one module; otherwise
                // the else branch below throws.
                if (LoadSimpleFile(a2lFile, fromFileSystem, readOnly, out newDataSet))
                {
                    // The set is named after the data file, not the description file, so two data
                    // files over one A2L appear as separate sets.
                    newDataSet.FullPath = loadFile;
                    newDataSet.DisplayName = Path.GetFileName(loadFile);

                    // The duplicate check uses the Key after FullPath and DisplayName were
                    // replaced.
                    if (IsModulAlreadyLoaded(newDataSet.Key) == true)
                    {
                        this.Cursor = Cursors.Default;
                        throw new A2LHandlerException(exceptionHelper, "Module already loaded.");
                    }

                    // Upper-casing makes the match case-insensitive; for example "calib.Dcm"
                    // matches ".DCM".
                    string extension = Path.GetExtension(loadFile).ToUpperInvariant();
                    switch (extension)
                    {
                        case ".DCM":
                        case ".PAR":
                            try
                            {
                                // The parser dictionary is created on first use.
                                if(DcmParParser == null)
                                    DcmParParser = new Dictionary<string, A2L.Data.Parser.DcmPar>();

                                A2L.Data.Parser.DcmPar tmpDcmParser = new A2L.Data.Parser.DcmPar();

                                // The DCM/PAR values are read into the active module of the
                                // freshly loaded project, and the returned module replaces it.
                                NORREFEN.A2L.Module loaded = tmpDcmParser.LoadFile(newDataSet.Project.Modules[newDataSet.ActiveModule], loadFile);
                                // This throw sits inside the try, so the catch below wraps it once
                                // more as the inner exception of a new A2LHandlerException.
                                if (loaded == null)
                                {
                                    UnloadModules = true;
                                    this.Cursor = Cursors.Default;
                                    throw new A2LHandlerException(exceptionHelper, "Some modules couldn't be loaded. See the log monitor for further details.");
                                }
                                newDataSet.Project.Modules[newDataSet.ActiveModule] = loaded;

                                // Dictionary.Add throws ArgumentException for a key that is
                                // already present; that lands in the catch below and ends the
                                // load.
                                DcmParParser.Add(newDataSet.Key, tmpDcmParser);
                            }
                            catch (Exception ex)
                            {
                                UnloadModules = true;
                                this.Cursor = Cursors.Default;
                                throw new A2LHandlerException(exceptionHelper, "Some modules couldn't be loaded. See the log monitor for further details.", ex);
                            }
                            break;

                        case ".HEX":
                        case ".S19":
                            try
                            {
                                if (HexS19Parsers == null)
                                    HexS19Parsers = new Dictionary<string, A2L.Data.Parser.HexS19>();

                                A2L.Data.Parser.HexS19 tmpHexParser = new A2L.Data.Parser.HexS19();

                                // Same overlay as for DCM/PAR, but through HexS19, whose parser is
                                // kept in HexS19Parsers under the set's key.
                                NORREFEN.A2L.Module loaded = tmpHexParser.LoadFile(newDataSet.Project.Modules[newDataSet.ActiveModule], loadFile, false);
                                if (loaded == null)
                                {
                                    // As in the DCM/PAR case, this throw is caught by the catch
                                    // below and wrapped again.
                                    throw new A2LHandlerException(exceptionHelper, "Some modules couldn't be loaded. See the log monitor for further details.");
                                }
                                newDataSet.Project.Modules[newDataSet.ActiveModule] = loaded;
                                newDataSet.FullPath = loadFile;

                                HexS19Parsers.Add(newDataSet.Key, tmpHexParser);
                            }
                            catch (Exception ex)
                            {
                                UnloadModules = true;
                                // UnloadModules was set on the line above, so only IsSurface
                                // decides whether the box with the exception text is shown.
                                if (UnloadModules == true && IsSurface == true)
                                {
                                    NORREFEN.Ixdalin.CustomMessageBox.ShowAsync(NORREFEN.Ixdalin.WindowTypes.Info, NORREFEN.Ixdalin.HeaderImages.Question, "Some modules couldn't be loaded. See the monitor for further details.", ex.ToString(), false, true);
                                }
                                this.Cursor = Cursors.Default;
                                throw new A2LHandlerException(exceptionHelper, "Some modules couldn't be loaded. See the log monitor for further details.", ex);
                            }
                            break;

                        // Any other extension loads no values; the set carries only what the
                        // description file provided, under the data file's name.
                        default:
                            break;

                    }
                }
                else
                {
                    // LoadSimpleFile returned false, for example after a cancelled module choice
                    // or for a description that is already loaded.
                    UnloadModules = true;
                    this.Cursor = Cursors.Default;
                    throw new A2LHandlerException(exceptionHelper, "Some modules couldn't be loaded. See the log monitor for further details.");
                }

                // These checks guard the set returned by LoadSimpleFile or changed by a parser
                // before it is registered.
                if (newDataSet == null)
                {
                    UnloadModules = true;
                    this.Cursor = Cursors.Default;
                    throw new A2LHandlerException(exceptionHelper, "Some modules couldn't be loaded. See the log monitor for further details.");
                }

                if (newDataSet.Project == null)
                {
                    UnloadModules = true;
                    this.Cursor = Cursors.Default;
                    throw new A2LHandlerException(exceptionHelper, "Some modules couldn't be loaded. See the log monitor for further details.");
                }

                // Registration follows the list overload, except that SetDataSource runs once per
                // data file here.
                newDataSet.FromFileSystem = fromFileSystem;
                DataSets.Add(newDataSet);
                newDataSet.PropertyChanged += new PropertyChangedEventHandler(dataSet_PropertyChanged);
                ReadOutDataAdressArea(newDataSet);

                SetDataSource();

                WriteLogLine($"File {loadFile} was successfully loaded", PrioLevel.Info);
                this.Cursor = Cursors.Default;
            }
            return true;
        }

        /// <summary>
        /// Builds a Project from one file and wraps one chosen module in a new XDataSet. X2L files
        /// go through Project.Load and A2L files through the ValreRex parser plus the default
        /// filters. Every other extension except HEX and S19, which are refused, goes through
        /// DcmPar, whose single module is put into an empty project. Returns false on any failure,
        /// including a cancelled module choice and a module that is already loaded; exceptions from
        /// the readers are logged, not passed on, and every return path restores the default
        /// cursor.
        /// </summary>
        public bool LoadSimpleFile(string file, bool fromFileSystem, bool readOnly, out XDataSet dataSet)
        {
            dataSet = null;
            if (string.IsNullOrEmpty(file))
                return false;

            if (File.Exists(file) == false)
                return false;

            string ext = Path.GetExtension(file).ToUpperInvariant();
            // HEX and S19 files hold values only; they are read through the overload that also
            // takes an A2L file.
            if (ext == ".HEX" || ext == ".S19")
                return false;

            NORREFEN.A2L.Data.Parser.DcmPar dcmParser = null;
            NORREFEN.A2L.Project tmpProject = null;

            this.Cursor = Cursors.WaitCursor;

            if (ext == ".X2L")
            {
                try
                {
                    tmpProject = NORREFEN.A2L.Project.Load(file);
                }
                catch (Exception ex)
                {
                    WriteLogLine(ex.ToString(), PrioLevel.Error);
                    this.Cursor = Cursors.Default;
                    return false;
                }

            }
            else if (ext == ".A2L")
            {
                NORREFEN.A2L.Data.Parser.ValreRex tmpParser = new NORREFEN.A2L.Data.Parser.ValreRex();
                tmpParser.SkipA2MLBlock = true;
                tmpParser.SkipIfDataBlocks = true;
                tmpParser.ValidateA2L = false;
                try
                {
                    tmpProject = tmpParser.Parse(file);
                    // Filters run only on freshly parsed A2L projects; X2L and DCM projects are
                    // not filtered.
                    ApplyFilters(tmpProject);
                }
                catch (Exception ex)
                {
                    WriteLogLine(ex.ToString(), PrioLevel.Error);
                    this.Cursor = Cursors.Default;
                    return false;
                }

            }
            else
            {
                tmpProject = new NORREFEN.A2L.Project();

                NORREFEN.A2L.Module loaded = null;
                try
                {
                    if (DcmParParser == null)
                        DcmParParser = new Dictionary<string, A2L.Data.Parser.DcmPar>();

                    // The parser is kept in dcmParser so that it can be stored in DcmParParser
                    // under the set's key at the end.
                    dcmParser = new A2L.Data.Parser.DcmPar();
                    loaded = dcmParser.LoadFile(file);

                    if (loaded == null)
                    {
                        this.Cursor = Cursors.Default;
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    WriteLogLine(ex.ToString(), PrioLevel.Error);
                    this.Cursor = Cursors.Default;
                    return false;
                }

                if (loaded != null)
                {

                    // The module is keyed by the file name without its extension; for example
                    // "calib.dcm" gives "calib".
                    tmpProject.Modules.Add(Path.GetFileNameWithoutExtension(file), loaded);
                }
                else
                {
                    this.Cursor = Cursors.Default;
                    return false;
                }
            }

            if (tmpProject == null)
            {
                this.Cursor = Cursors.Default;
                return false;
            }

            string moduleName = string.Empty;

            // With several modules the user picks one in ModulChooser, and cancelling leaves
            // moduleName empty, so the method returns false below. With exactly one module its key
            // is taken; with none, moduleName stays empty.
            if (tmpProject.Modules.Count > 1)
            {
                List<string> moduleKeys = new List<string>(tmpProject.Modules.Keys);
                ModulChooser frmMod = new ModulChooser();
                frmMod.cmbModule.DataSource = moduleKeys;
                if (frmMod.ShowDialog() == DialogResult.OK)
                {
                    moduleName = frmMod.cmbModule.SelectedValue.ToString();
                }
            }
            else
            {
                foreach (string item in tmpProject.Modules.Keys)
                {
                    moduleName = item;
                    break;
                }
            }

            // A module without a Name takes its dictionary key, so the duplicate check and the
            // XDataSet below both have a name to use.
            if (!string.IsNullOrEmpty(moduleName) && tmpProject.Modules[moduleName].Name == null)
            {
                tmpProject.Modules[moduleName].Name = moduleName;
            }

            if (string.IsNullOrEmpty(moduleName))
            {
                this.Cursor = Cursors.Default;
                return false;
            }

            // The duplicate key joins file path, project name and module name with no separator;
            // for example "a.a2l", "P" and "M" give "a.a2lPM". A null project name adds nothing to
            // the string.
            if (IsModulAlreadyLoaded(file + tmpProject.Name + tmpProject.Modules[moduleName].Name))
            {
                this.Cursor = Cursors.Default;
                return false;
            }

            NORREFEN.A2L.Module mod = tmpProject.Modules[moduleName];
            dataSet = new XDataSet(tmpProject, mod.Name, file);
            dataSet.FromFileSystem = fromFileSystem;

            // A2L files always count as fully structured and X2L files report it through
            // FullyStructured; other files keep XDataSet's own setting.
            if (ext == ".A2L")
            {
                dataSet.WithA2lStructure = true;
            }

            if (ext == ".X2L")
            {
                dataSet.WithA2lStructure = tmpProject.FullyStructured;
            }

            dataSet.ReadOnly = readOnly;

            // dcmParser is only set in the DCM branch; if an entry with the same key already
            // exists, it is kept and the new parser is not stored.
            if (dcmParser != null)
            {
                if (DcmParParser.ContainsKey(dataSet.Key) == false)
                {
                    DcmParParser.Add(dataSet.Key, dcmParser);
                }
            }

            this.Cursor = Cursors.Default;

            return true;
        }

        /// <summary>
        /// A null project is skipped; otherwise the default filter list is applied.
        /// </summary>
        void ApplyFilters(NORREFEN.A2L.Project project)
        {
            if (project != null)
            {
                IEnumerable<IA2LFilter> filters = GetDefaultFilters();
                ApplyFilters(project, filters);
            }
        }

        /// <summary>
        /// This is an iterator, so a new filter is created each time the sequence is enumerated; it
        /// yields one filter, for the BLOB data type.
        /// </summary>
        IEnumerable<IA2LFilter> GetDefaultFilters()
        {
            yield return new DataTypeFilter(DataTypes.BLOB);
        }

        /// <summary>
        /// The filters run in sequence order, each on the same project instance.
        /// </summary>
        void ApplyFilters(NORREFEN.A2L.Project project, IEnumerable<IA2LFilter> filters)
        {
            foreach (IA2LFilter filter in filters)
            {
                filter.Filter(project);
            }
        }

        #endregion load

        #region private functions

        /// <summary>
        /// Unhides the rows that a node filter hid and returns the toolbar to the "All" state.
        /// MasterDataSet is 1-based here, so DataSets[MasterDataSet - 1] is the master, and its key
        /// picks the "&lt;key&gt;|Characteristic" cell of each row. Rows whose characteristic is
        /// marked ObjectInvisible, or whose cell holds no Characteristic, stay hidden. The buttons
        /// are reset even when MasterDataSet is out of range.
        /// </summary>
        public void ResetFilterCharacteristics()
        {
            if (this.MasterDataSet > 0 && this.MasterDataSet <= DataSets.Count)
            {
                XDataSet ds = DataSets[MasterDataSet - 1];
                if (NodeFilteredRows != null)
                {
                    foreach (UltraGridRow node in NodeFilteredRows)
                    {
                        NORREFEN.A2L.Characteristic rowChar = node.Cells[ds.Key + "|Characteristic"].Value as NORREFEN.A2L.Characteristic;
                        if (rowChar != null && rowChar.Visibility != NORREFEN.A2L.VisibilityState.ObjectInvisible)
                        {
                            node.Hidden = false;
                        }
                    }
                }
            }
            toolBtnAll.Checked = true;
            toolBtnFilterAdded.Checked = false;
            toolBtnFilterMissing.Checked = false;
            toolBtnFilterIrrelevant.Checked = false;
            toolBtnFilterRelevant.Checked = false;
            toolBtnFilterEqual.Checked = false;
            toolBtnFilterUndefined.Checked = false;
        }

        /// <summary>
        /// Empty text or a null image leaves the button's current text or image in place, so either
        /// one can be set alone.
        /// </summary>
        public void SetOpenFromExternalApplicationButton(string text, Image picture)
        {
            if (!string.IsNullOrEmpty(text))
            {
                toolBtnOpenFromExternalApplication.Text = text;
            }

            if (picture != null)
            {
                toolBtnOpenFromExternalApplication.Image = picture;
            }
        }


        /// <summary>
        /// Resizes all columns.
        /// </summary>
        /// <param name="lv">ListView control</param>
        void ResizeListViewColumns(ListView lv)
        {
            // A width of -2 makes the ListView size the column automatically to its header.
            foreach (System.Windows.Forms.ColumnHeader column in lv.Columns)
                column.Width = -2;
        }

        /// <summary>
        /// Marks a dataset as master and compares them with the key dataset
        /// </summary>
        void AssignMaster()
        {
            if (DataSets == null || DataSets.Count == 0)
                return;

            this.Cursor = Cursors.WaitCursor;
            // Group 0 is left as it is; data set i maps to group i + 1, so the grid needs at least
            // DataSets.Count + 1 groups. Rewriting every caption also removes the " (Master)"
            // suffix from the previous master.
            for (int i = 0; i < DataSets.Count; i++)
            {
                uGridA2LData.DisplayLayout.Bands[0].Groups[i + 1].Header.Caption = DataSets[i].DisplayName;
            }

            // A valid MasterDataSet is kept; otherwise the first data set becomes master. Example:
            // 3 data sets give 4 groups, and MasterDataSet 5 fails the test 4 > 5, so group 1 is
            // marked and MasterDataSet becomes 1. MasterDataSet 0 also falls back.
            if (MasterDataSet > 0 && uGridA2LData.DisplayLayout.Bands[0].Groups.Count > MasterDataSet)
            {
                uGridA2LData.DisplayLayout.Bands[0].Groups[MasterDataSet].Header.Caption += " (Master)";
            }
            else if (uGridA2LData.DisplayLayout.Bands[0].Groups.Count > 1)
            {
                uGridA2LData.DisplayLayout.Bands[0].Groups[1].Header.Caption += " (Master)";
                MasterDataSet = 1;
            }

            if (uGridA2LData.DisplayLayout.Bands[0].Groups.Count > 1)
            {
                // Moves the master group directly after group 0, so it shows as the first data
                // group.
                uGridA2LData.DisplayLayout.Bands[0].Groups[MasterDataSet].Header.VisiblePosition = 1;
            }
            // The comparison runs after captions and MasterDataSet are settled, so it uses the new
            // master.
            CompareAndSetRowAppearance();

            if (uGridA2LData.ActiveRow != null)
            {
                // The detail view is rebuilt from the active row's "Label" cell so that it
                // reflects the new master.
                UpdateDetailView(uGridA2LData.ActiveRow.Cells["Label"].Value.ToString());
            }

            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Compares two doubles value.
        /// </summary>
        /// <param name="masterValue">Master dataset</param>
        /// <param name="slaveValue">Slave dataset</param>
        /// <param name="masterFormat">Format of the master dataset</param>
        /// <param name="slaveFormat">Format of the slave dataset</param>
        /// <param name="quantisation">If quantisation should be regarded</param>
        /// <param name="quantDigits">Number of quantisation digits</param>
        /// <returns>RelevantDifferent or Equal; <see cref="NORREFEN.A2L.Design.Compare"/></returns>
        private Compare CheckDoubleValues(double masterValue, double slaveValue, string masterFormat, string slaveFormat, bool quantisation, int quantDigits)
        {
            // mSettings.CompareValueBase decides what counts as equal. In the two formatted modes,
            // values that render the same are Equal. Values that render differently are
            // RelevantDifferent, unless quantisation is on, in which case CompareDigits may rate
            // them IrrelevantDifferent. Value mode ignores formats and quantisation and compares
            // the doubles exactly, and an unknown mode gives Undefined.
            switch (mSettings.CompareValueBase)
            {
                case CompareValue.FormattedValue:
                    // Each value is rendered with its own side's format before the two are
                    // compared.
                    if (GetValue(masterValue, masterFormat) != GetValue(slaveValue, slaveFormat))
                    {
                        if (quantisation == true)
                        {
                            return CompareDigits(slaveValue, quantDigits, masterValue);
                        }
                        else
                        {
                            return Compare.RelevantDifferent;
                        }
                    }
                    else
                    {
                        return Compare.Equal;
                    }
                case CompareValue.CustomFormattedValue:
                    if (A2LHandlerHelper.ToDouble(masterValue, mSettings.CustomFormattedValueDecimalPlaces) != A2LHandlerHelper.ToDouble(slaveValue, mSettings.CustomFormattedValueDecimalPlaces))
                    {
                        if (quantisation == true)
                        {
                            return CompareDigits(slaveValue, quantDigits, masterValue);
                        }
                        else
                        {
                            return Compare.RelevantDifferent;
                        }
                    }
                    else
                    {
                        return Compare.Equal;
                    }
                case CompareValue.Value:
                    // double.Equals treats NaN as equal to NaN, unlike ==, and 0.0 as equal to
                    // -0.0.
                    if (masterValue.Equals(slaveValue))
                    {
                        return Compare.Equal;
                    }
                    else
                    {
                        return Compare.RelevantDifferent;
                    }
                default:
                    break;
            }
            return Compare.Undefined;
        }
        /// <summary>
        /// If a detail view control is set close it.
        /// </summary>
        private void CloseDetailView()
        {
            // Setting the field to null after Dispose makes a second call do nothing.
            if (DetailViewControl == null)
                return;

            DetailViewControl.Dispose();
            DetailViewControl = null;
        }
        /// <summary>
        /// Inverts the color.
        /// </summary>
        /// <param name="color">Color whitch should be inverted</param>
        /// <returns></returns>
        private static Color ColorInvert(Color color)
        {
            // Returns black or white rather than the inverse hue, and keeps the alpha. luma is 1
            // minus the weighted brightness, so bright colours get black and dark ones white.
            // Example: yellow (255,255,0) has brightness 0.886, so luma is 0.114 < 0.5 and the
            // result is black; navy (0,0,128) gives luma of about 0.943, so the result is white.
            double luma = 1 - (0.299 * color.R + 0.587 * color.G + 0.114 * color.B) / 255;
            byte newB = 0;
            if (luma < 0.5)
                newB = 0;
            else
                newB = 255;

            return Color.FromArgb(color.A, newB, newB, newB);
        }
        /// <summary>
        /// Gets the values of the axis and compares it
        /// </summary>
        /// <param name="master">Main characteristic</param>
        /// <param name="slave">Comparable</param>
        /// <param name="withYAxis">Compare axis in the y direction too</param>
        /// <returns></returns>
        private Compare CompareAxesValues(NORREFEN.A2L.Characteristic master, NORREFEN.A2L.Characteristic slave, bool withYAxis, bool masterWithA2L, bool slaveWithA2L)
        {
            // Compares the x axis points, and the y axis points when withYAxis is set. The result
            // ends at once if only one side has the axis, if the point counts differ, or if a
            // point is null or the two points are of different kinds. A string point counts as
            // different only when both texts are non-empty and unequal, and it does not change
            // comp.
            Compare comp = Compare.Equal;
            bool irr = false;
            object[] valueMaster = master.GetXAxisValue();
            object[] valueSlave = slave.GetXAxisValue();
            // Exactly one side missing the axis is a relevant difference; when both are missing,
            // the x axis is skipped.
            if ((valueMaster == null) != (valueSlave == null))
            {
                return Compare.RelevantDifferent;
            }
            if (valueMaster != null && valueSlave != null)
            {
                if (valueMaster.Length != valueSlave.Length)
                {
                    return Compare.RelevantDifferent;
                }
                else
                {
                    // The quantisation digits come from the master's axis description, and the
                    // axis data type from the record layout is passed when there is one.
                    NORREFEN.A2L.RecordLayout rl = master.GetDeposit();
                    int quantDigits;
                    bool quant;
                    if (rl != null && rl.AxisPointsX != null)
                    {
                        quant = GetQuantisationDigits(master.XAxisDescription, master.Name, out quantDigits, rl.AxisPointsX.DataType);
                    }
                    else
                    {
                        quant = GetQuantisationDigits(master.XAxisDescription, master.Name, out quantDigits);
                    }
                    for (int i = 0; i < valueMaster.Length; i++)
                    {
                        if (valueMaster[i] != null && valueSlave[i] != null)
                        {
                            if (valueMaster[i] is double && valueSlave[i] is double)
                            {
                                double rawSlave_X;
                                double dblSlave_X = (double)valueSlave[i];
                                // This runs only when the master has an A2L structure and the
                                // slave does not. The slave value is converted to raw with the
                                // master's conversion method and back to physical, so it gets the
                                // master's quantisation before the comparison. rawSlave_X only
                                // holds the raw intermediate here.
                                if (!slaveWithA2L && masterWithA2L)
                                {
                                    NORREFEN.A2L.CompuMethod cmth = master.XAxisDescription.GetConversion();
                                    if (cmth != null && rl != null && rl.AxisPointsX != null)
                                    {
                                        rawSlave_X = cmth.ToRaw((double)valueSlave[i], NORREFEN.A2L.A2LObject.IsDataTypeFloat(rl.AxisPointsX.DataType));
                                        dblSlave_X = cmth.ToPhysical(rawSlave_X);
                                    }
                                }

                                comp = CheckDoubleValues((double)valueMaster[i], dblSlave_X, master.XAxisDescription.Format, slave.XAxisDescription.Format, quant, quantDigits);
                                // The first relevant difference or undefined point ends the
                                // comparison. An IrrelevantDifferent result is remembered, so a
                                // later Equal point cannot hide it.
                                if (comp == Compare.RelevantDifferent || comp == Compare.Undefined)
                                {
                                    return comp;
                                }
                                else if (comp == Compare.IrrelevantDifferent)
                                {
                                    irr = true;
                                }

                            }
                            else if (valueMaster[i] is string && valueSlave[i] is string)
                            {
                                string masterText = GetValue((string)valueMaster[i]);
                                string slaveText = GetValue((string)valueSlave[i]);
                                // Empty text on either side is not treated as a difference; for
                                // example "" against "On" passes.
                                if (!string.IsNullOrEmpty(masterText) && !string.IsNullOrEmpty(slaveText) && masterText != slaveText)
                                {
                                    return Compare.RelevantDifferent;
                                }
                            }
                            else
                            {
                                // Mixed kinds, such as a double against a string, cannot be
                                // compared and give Undefined.
                                return Compare.Undefined;
                            }
                        }
                        else
                        {
                            return Compare.RelevantDifferent;
                        }
                    }
                }
            }
            // The y axis follows the same rules and shares irr, so an irrelevant x difference
            // still shows in the result when every y point is equal.
            if (withYAxis)
            {
                valueMaster = master.GetYAxisValue();
                valueSlave = slave.GetYAxisValue();
                if ((valueMaster == null) != (valueSlave == null))
                {
                    return Compare.RelevantDifferent;
                }
                if (valueMaster != null && valueSlave != null)
                {
                    if (valueMaster.Length != valueSlave.Length)
                    {
                        return Compare.RelevantDifferent;
                    }
                    else
                    {
                        NORREFEN.A2L.RecordLayout rl = master.GetDeposit();
                        int quantDigits;
                        bool quant;
                        if (rl != null && rl.AxisPointsY != null)
                        {
                            quant = GetQuantisationDigits(master.YAxisDescription, master.Name, out quantDigits, rl.AxisPointsY.DataType);
                        }
                        else
                        {
                            quant = GetQuantisationDigits(master.YAxisDescription, master.Name, out quantDigits);
                        }
                        for (int i = 0; i < valueMaster.Length; i++)
                        {
                            if (valueMaster[i] != null && valueSlave[i] != null)
                            {
                                if (valueMaster[i] is double && valueSlave[i] is double)
                                {
                                    double rawSlave_Y;
                                    double dblSlave_Y = (double)valueSlave[i];
                                    if (!slaveWithA2L && masterWithA2L)
                                    {
                                        NORREFEN.A2L.CompuMethod cmth = master.YAxisDescription.GetConversion();
                                        if (cmth != null && rl != null && rl.AxisPointsY != null)
                                        {
                                            rawSlave_Y = cmth.ToRaw((double)valueSlave[i], NORREFEN.A2L.A2LObject.IsDataTypeFloat(rl.AxisPointsY.DataType));
                                            dblSlave_Y = cmth.ToPhysical(rawSlave_Y);
                                        }
                                    }
                                    comp = CheckDoubleValues((double)valueMaster[i], dblSlave_Y, master.YAxisDescription.Format, slave.YAxisDescription.Format, quant, quantDigits);
                                    if (comp == Compare.RelevantDifferent || comp == Compare.Undefined)
                                    {
                                        return comp;
                                    }
                                    else if (comp == Compare.IrrelevantDifferent)
                                    {
                                        irr = true;
                                    }

                                }
                                else if (valueMaster[i] is string && valueSlave[i] is string)
                                {
                                    string masterText = GetValue((string)valueMaster[i]);
                                    string slaveText = GetValue((string)valueSlave[i]);
                                    if (!string.IsNullOrEmpty(masterText) && !string.IsNullOrEmpty(slaveText) && masterText != slaveText)
                                    {
                                        return Compare.RelevantDifferent;
                                    }
                                }
                                else
                                {
                                    return Compare.Undefined;
                                }
                            }
                            else
                            {
                                return Compare.RelevantDifferent;
                            }
                        }
                    }
                }
            }
            // Only Equal or IrrelevantDifferent can reach this point in comp, so the result is
            // IrrelevantDifferent exactly when some point was, and Equal otherwise.
            return irr ? Compare.IrrelevantDifferent : comp;
        }
        /// <summary>
        /// Gets the value(s) of a characteristic depending on the type and compares it.
        /// </summary>
        /// <param name="master">Main characteristic</param>
        /// <param name="slave">Comparable</param>
        /// <returns><see cref="NORREFEN.A2L.Design.Compare"/></returns>
        private Compare CompareCharacteristicValues(NORREFEN.A2L.Characteristic master, NORREFEN.A2L.Characteristic slave, bool masterWithA2L, bool slaveWithA2L)
        {
            // Compares function values element by element, but only when both values are arrays;
            // anything else, including a null value, gives Undefined. Two double[,,] arrays go
            // through CheckDoubleValues with the master's quantisation digits, and two string[,,]
            // arrays compare their rendered texts. Any other pairing of array types gives
            // Undefined. Differing dimensions, for example 1x8x1 against 1x9x1, are a relevant
            // difference.
            if (master.Value != null && slave.Value != null && master.Value.GetType().IsArray && slave.Value.GetType().IsArray)
            {
                Compare comp = Compare.Equal;
                // The as casts give null for arrays of another element type or rank, which sends
                // the pair to the string branch.
                double[,,] valueMaster = master.Value as double[,,];
                double[,,] valueSlave = slave.Value as double[,,];

                if (valueMaster != null && valueSlave != null)
                {
                    if (valueMaster.GetLength(0) != valueSlave.GetLength(0) || valueMaster.GetLength(1) != valueSlave.GetLength(1) || valueMaster.GetLength(2) != valueSlave.GetLength(2))
                    {
                        return Compare.RelevantDifferent;
                    }
                    else
                    {
                        bool irr = false;
                        NORREFEN.A2L.RecordLayout rl = master.GetDeposit();
                        int quantDigits;
                        bool quant;
                        if (rl != null && rl.FunctionValues != null)
                        {
                            quant = GetQuantisationDigits(master, out quantDigits, rl.FunctionValues.DataType);
                        }
                        else
                        {
                            quant = GetQuantisationDigits(master, out quantDigits);
                        }

                        for (int i = 0; i < valueMaster.GetLength(0); i++)
                        {
                            for (int j = 0; j < valueMaster.GetLength(1); j++)
                            {
                                for (int k = 0; k < valueMaster.GetLength(2); k++)
                                {
                                    double slave_valueA = valueSlave[i, j, k];
                                    // The same raw round trip as for the axes, here using the
                                    // master characteristic's conversion and the data type of the
                                    // function values.
                                    if (!slaveWithA2L && masterWithA2L)
                                    {
                                        NORREFEN.A2L.CompuMethod cmth = master.GetConversion();
                                        if (cmth != null && rl != null && rl.FunctionValues != null)
                                        {
                                            double valueRaw = cmth.ToRaw(valueSlave[i, j, k], NORREFEN.A2L.A2LObject.IsDataTypeFloat(rl.FunctionValues.DataType));
                                            slave_valueA = cmth.ToPhysical(valueRaw);
                                        }
                                    }
                                    comp = CheckDoubleValues(valueMaster[i, j, k], slave_valueA, master.Format, slave.Format, quant, quantDigits);
                                    if (comp == Compare.RelevantDifferent)
                                    {
                                        return comp;
                                    }
                                    else if (comp == Compare.Undefined)
                                    {
                                        return comp;
                                    }
                                    else if (comp == Compare.IrrelevantDifferent)
                                    {
                                        irr = true;
                                    }
                                }
                            }

                        }
                        // Only Equal or IrrelevantDifferent reach this point, so the result is
                        // IrrelevantDifferent if any element was, and Equal otherwise, including
                        // for arrays with zero elements.
                        if (irr == true)
                        {
                            return Compare.IrrelevantDifferent;
                        }
                        else
                        {
                            return comp;
                        }

                    }
                }
                else
                {
                    string[,,] valueMasterStr = master.Value as string[,,];
                    string[,,] valueSlaveStr = slave.Value as string[,,];
                    if (valueMasterStr != null && valueSlaveStr != null)
                    {
                        if (valueMasterStr.GetLength(0) != valueSlaveStr.GetLength(0) || valueMasterStr.GetLength(1) != valueSlaveStr.GetLength(1) || valueMasterStr.GetLength(2) != valueSlaveStr.GetLength(2))
                        {
                            return Compare.RelevantDifferent;
                        }
                        else
                        {
                            for (int i = 0; i < valueMasterStr.GetLength(0); i++)
                            {
                                for (int j = 0; j < valueMasterStr.GetLength(1); j++)
                                {
                                    for (int k = 0; k < valueMasterStr.GetLength(2); k++)
                                    {
                                        string masterText = GetValue(valueMasterStr[i, j, k]);
                                        string slaveText = GetValue(valueSlaveStr[i, j, k]);
                                        // Empty text on either side is not treated as a
                                        // difference.
                                        if (!string.IsNullOrEmpty(masterText) && !string.IsNullOrEmpty(slaveText) && masterText != slaveText)
                                        {
                                            return Compare.RelevantDifferent;
                                        }
                                    }
                                }
                            }
                            // comp is still Equal here, because the string branch never changes
                            // it.
                            return comp;
                        }
                    }
                    else
                    {
                        // Pairs such as double[,,] against string[,,], or arrays of any other
                        // element type, end up here.
                        return Compare.Undefined;
                    }
                }
            }
            else
            {
                return Compare.Undefined;
            }

        }
        /// <summary>
        /// Compares two doubles with another
        /// </summary>
        /// <param name="slaveValue">Value which is compared</param>
        /// <param name="decimalPlaces">Number of allowed digits</param>
        /// <param name="masterValue">Value the slave is compared with</param>
        /// <returns>IrrelevantDifferent if equal; RelevantDifferent if not</returns>
        private static Compare CompareDigits(double slaveValue, int decimalPlaces, double masterValue)
        {
            // Only called after the plain comparison found a difference, so values that round to
            // the same number give IrrelevantDifferent, never Equal. NaN on either side always
            // gives RelevantDifferent, even NaN against NaN.
            if (double.IsNaN(slaveValue) || double.IsNaN(masterValue))
            {
                return Compare.RelevantDifferent;
            }
            // Round(masterValue, decimalPlaces) == Round(slaveValue, decimalPlaces)
            try
            {
                // Example with 3 places: 1.234 and 1.2341 both round to 1.234, giving
                // IrrelevantDifferent, while 1.234 and 1.2346 round to 1.234 and 1.235, giving
                // RelevantDifferent. decimalPlaces must lie between 0 and 28 for Math.Round on
                // decimal; other values throw ArgumentOutOfRangeException, which is not caught
                // here.
                if (Math.Round((decimal)masterValue, decimalPlaces, MidpointRounding.AwayFromZero) ==
                    Math.Round((decimal)slaveValue, decimalPlaces, MidpointRounding.AwayFromZero))
                    return Compare.IrrelevantDifferent;
                else
                    return Compare.RelevantDifferent;
            }
            catch (OverflowException)
            {
                // Converting a double to decimal throws OverflowException for infinities and for
                // magnitudes beyond the decimal range; such values fall back to exact equality, so
                // two positive infinities give IrrelevantDifferent.
                return masterValue.Equals(slaveValue) ? Compare.IrrelevantDifferent : Compare.RelevantDifferent;
            }
        }

        #endregion private functions
    }
}
