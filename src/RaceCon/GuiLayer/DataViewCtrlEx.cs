/*
 * Shows the data-panel elements supplied by an IDataViewController in a virtual grid. Around the
 * grid are a search box, a search-mode combo, a function combo, a device filter strip, a type
 * filter strip, per-column header filters and a channel info pane in a split container. Update,
 * Select, SetPageType and the handlers mostly set force flags, and onIdle acts on them: it reloads
 * Elements from the controller when a base reload is due, then calls RedrawData. RedrawData
 * filters Elements into the sorted DisplayedElements list, which painting, tooltips and width
 * measuring index by row number. Initialize must run before any of this, because nearly every
 * method goes through the controller and comparer it creates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using App.Properties;
using GardeVik;
using RaceCon.Common;
using RaceCon.Core.DataPanel;
using RaceCon.GuiLayer.DataView;
using RaceCon.Model;
using static RaceCon.Model.Reflection;
using static RaceCon.Model.ChannelFilterUIHelper;
using RaceCon.GuiLayer.Ribbon;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Implements IDataView on top of BaseDataView. The grid runs in virtual mode and keeps no cell
    /// values of its own, so grid row n always stands for DisplayedElements[n].
    /// </summary>
    public sealed class DataViewCtrlEx : BaseDataView, IDataView
    {
        #region Private Fields

        /// <summary>
        /// Quiet time in GetTickCount64 milliseconds that must pass after the last change to the
        /// search text or mode before onIdle runs the search. It is read from the settings once,
        /// when the class is first used.
        /// </summary>
        private static readonly int DataViewSearchFieldTimer = RcSettings.Default.DataViewSearchFieldTimer;
        /// <summary>
        /// Menu text used to find the properties entry and remove it from the context menu on pages
        /// other than page 0.
        /// </summary>
        private static readonly string strMenuProperties = Resources.strMenuProperties;

        /// <summary>
        /// Tooltip text and icon for each single-bit FilterElementType. The constructor looks up
        /// every bit from Channel to MenuChannel here to build the type filter buttons.
        /// </summary>
        private static Dictionary<FilterElementType, (string name, Image bitmap)> FilterTypes =
            new Dictionary<FilterElementType, (string name, Image bitmap)> {
                {
                    FilterElementType.Channel, (Resources.strDisplayTypeChannelECU,
                                                Resources.messlabel)
                }, {
                    FilterElementType.ChannelCANIN, (Resources.strDisplayTypeChannelCan,
                                                     Resources.channel_canin_16)
                }, {
                    FilterElementType.CANMessage, (Resources.strDisplayTypeCanMsg,
                                                   Resources.canMsg)
                }, {
                    FilterElementType.PinChannelMsi, (Resources.strDisplayTypeChannelPinMsi,
                                                      Resources.messkanal)
                }, {
                    FilterElementType.CharacteristicSINGLE, (Resources.strMuVValue,
                                                             Resources.charcteristicvalue)
                }, {
                    FilterElementType.CharacteristicASCII, (Resources.strDisplayTypeCharactAscii,
                                                            Resources.ASCII)
                }, {
                    FilterElementType.CharacteristicVALBLK, (Resources.strDisplayTypeCharactValBlk,
                                                             Resources.characteristic_value_block)
                }, {
                    FilterElementType.CharacteristicCURVE, (Resources.strDisplayTypeCharactCurve,
                                                            Resources.kennlinie)
                }, {
                    FilterElementType.CharacteristicMAP, (Resources.strDisplayTypeCharactMap,
                                                          Resources.kennfeld)
                }, {
                    FilterElementType.SensorAnalog, (Resources.strDisplayTypeSensorAnalog,
                                                     Resources.sensor_analog_16)
                }, {
                    FilterElementType.SensorFrequency, (Resources.strDisplayTypeSensorFrequency,
                                                        Resources.sensor_digital_16)
                }, {
                    FilterElementType.SensorComputed, (Resources.strDisplayTypeSensorComputed,
                                                       Resources.rcfl_cs_carcurve_16px)
                }, {
                    FilterElementType.Macro, (Resources.strDisplayTypeMacro,
                                              Resources.macro_action_16x16)
                }, {
                    FilterElementType.DisplayElement, (Resources.strDisplayTypeDisplay,
                                                       Resources.numeric_16)
                }, {
                    FilterElementType.MeasurementElement, (Resources.strDisplayTypeMeasurement,
                                                           Resources.measurementElemente_16)
                }, {
                    FilterElementType.LoggingChannel, (Resources.strDisplayTypeLoggingChannel,
                                                       Resources.logging_channel)
                }, {
                    FilterElementType.TelemetryChannel, (Resources.strDisplayTypeTelemetryChannel,
                                                         Resources.channel_tele_16)
                }, {
                    FilterElementType.MenuChannel, (Resources.strMenuChannel,
                                                    Resources.MenuChannel_16x)
                }, {
                    FilterElementType.Event, (Resources.strDisplayTypeEvent, Resources.event_16)
                }, {
                    FilterElementType.EventChannel, (Resources.strChannel, Resources.event_channel)
                }
            };

        /// <summary>
        /// Trailing "show all" button of the device strip. It is created once and added again at
        /// the end after each rebuild, and ClearDeviceFilter depends on it being the last item.
        /// </summary>
        private readonly ToolStripButton _tsbShowAllDevice;
        /// <summary>
        /// Sorts DisplayedElements by the chosen column and caches compared values, which are reset
        /// whenever the model changes. It also supplies the separator used to cut multi-part
        /// property strings down to their first part.
        /// </summary>
        private ElementComparer _elementComparer;
        private IDataViewController _dataViewController;
        /// <summary>
        /// Asks onIdle to rebuild the function combo from the controller. It starts as true, so the
        /// first idle pass fills the combo.
        /// </summary>
        private bool _funcFilterUpdate = true;
        /// <summary>
        /// Gate for SelectionChanged. It stays false until the constructor has finished and is
        /// false again while RedrawData resets the rows.
        /// </summary>
        private bool _initialized;
        /// <summary>
        /// Set when the user drags the splitter; only then is the splitter ratio saved in
        /// OnHandleDestroyed.
        /// </summary>
        private bool _movedByUser;
        /// <summary>
        /// True from TryRenameItem until the edit ends or a value is pushed. While it is set,
        /// ProcessCmdKey leaves Enter to the grid editor.
        /// </summary>
        private bool _inCellEdit;
        /// <summary>
        /// Asks the next idle pass to re-filter and redraw the rows.
        /// </summary>
        private bool _forceUpdate;
        /// <summary>
        /// Asks the next idle pass to fetch Elements from the controller again before redrawing.
        /// </summary>
        private bool _forceUpdateBase;
        /// <summary>
        /// Asks the next idle pass to refresh the info pane from the current grid selection.
        /// </summary>
        private bool _forceSetInfo;
        /// <summary>
        /// Tick of the last search text or mode change. long.MaxValue means no search is pending,
        /// because the current tick minus this value is then negative. Example with a 300 ms timer:
        /// a change at tick 10000 and an idle pass at 10200 give 200, so no search runs; a pass at
        /// 10400 gives 400, which exceeds 300, so the search runs and the field is reset.
        /// </summary>
        private long _searchTextUpdate = long.MaxValue;
        /// <summary>
        /// OR of the bits of the checked type buttons. Unfiltered, or 0, shows every type.
        /// </summary>
        private FilterElementType _currentFilter;
        /// <summary>
        /// Ribbon page the view serves. Page 0 hides the device strip, and there Enter goes to the
        /// search box and a double-click opens the element. On any other page Enter and a
        /// double-click drop the selection through the controller.
        /// </summary>
        private RibbonPageType _pageType;
        /// <summary>
        /// Unfiltered list last fetched from the controller for the current page type.
        /// </summary>
        private readonly List<DataPanelModel> Elements = new List<DataPanelModel>();
        /// <summary>
        /// Filtered and sorted rows; the index in this list equals the grid row index.
        /// </summary>
        private readonly List<DataPanelModel> DisplayedElements = new List<DataPanelModel>();
        /// <summary>
        /// Devices whose filter buttons are checked. An empty set means no device filter applies.
        /// </summary>
        private readonly HashSet<DataPanelModel> SelectedDevices = new HashSet<DataPanelModel>();

        #endregion Private Fields

        #region Constants

        private const TextFormatFlags MTfLeftFlags = TextFormatFlags.VerticalCenter;
        private const TextFormatFlags MTfCenterFlags = TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter;
        private const TextFormatFlags MTfRightFlags = TextFormatFlags.Right | TextFormatFlags.VerticalCenter;

        #endregion Constants

        #region Private Properties

        /// <summary>
        /// Display name as supplied by the controller. It is used for painting, width measuring,
        /// header filters and selecting the search match.
        /// </summary>
        private string GetName(DataPanelModel element) => _dataViewController.GetName(element);

        /// <summary>
        /// Only the first segment of the description, up to the comparer's separator, is shown; a
        /// null description gives an empty string.
        /// </summary>
        private string GetDesc(DataPanelModel element) =>
            _dataViewController.GetPropertyString(element, @"Description")?
                               .Split(_elementComparer.StringSplit)?
                               .FirstOrDefault() ??
            string.Empty;

        #endregion Private Properties

        /// <summary>
        /// Search mode last chosen in cmbMode. It is only saved to the settings, while RedrawData
        /// reads the combo index directly.
        /// </summary>
        private SearchMode _searchMode;

        #region Public Methods

        public void SetPageType(RibbonPageType pageType)
        {
            // Changing the page type forces a full reload on the next idle pass; setting the same
            // value again does nothing.
            if (_pageType == pageType)
                return;
            _pageType = pageType;
            _forceUpdate = _forceUpdateBase = true;
        }

        #endregion Public Methods

        #region Constructor

        /// <summary>
        /// Builds the filter strips and restores the saved column layout. Initialize has not run
        /// yet at this point, so nothing here may go through the controller.
        /// </summary>
        public DataViewCtrlEx()
        {
            InitializeComponent();
            cmbMode.Items.AddRange(ChannelFilterUIHelper.GetSearchTypeNames().ToArray());
            // Setting the index raises cmbMode_SelectedIndexChanged, which sets _searchMode and
            // stamps the search time, so a first redraw follows on an idle pass once the quiet
            // time has passed. A saved index outside the item range throws here.
            cmbMode.SelectedIndex = RcSettings.Default.DataPanelSearchMode;
            var showAll = Resources.strShowAll;
            // The show-all type button carries Unfiltered as its Tag, like the type buttons carry
            // their bit.
            tsbDVShowAll.Tag  = FilterElementType.Unfiltered;
            tsbDVShowAll.Text = showAll;
            // Shares tsbDevice_Click with the device buttons. Its Tag is null, so the handler
            // takes the branch that clears the whole device filter.
            _tsbShowAllDevice = new ToolStripButton(showAll, null, tsbDevice_Click) {
                Padding       = new Padding(left: 0, top: 0, right: 0, bottom: 1),
                CheckOnClick  = true,
                AutoToolTip   = false
            };
            // These two fixed items give index 0 something to select until onIdle replaces the
            // list with the controller's device functions.
            cmbFunction.Items.Add(Resources.strNoFunctionFilter);
            cmbFunction.Items.Add(Resources.strVariablesWithoutFunctionReference);
            cmbFunction.SelectedIndex = 0;
            dgvDataView.CreateOrResetContextMenu(cmsMain_Opening);
            RenderManager.Instance.ApplyFlatRenderer(tlpTop);
            // Enter is handled in ProcessCmdKey, so the grid is not allowed to turn it into a
            // double-click.
            dgvDataView.MapReturnToDoubleClick = false;
            (dgvDataView.Columns[3] as FilteredTextBoxColumn).FilterEnabled = false;
            tsTypeFilter.SuspendLayout();
            // The type buttons are created for each single-bit flag from Channel up to
            // MenuChannel, doubling the value each step. Every flag in that range needs an entry
            // in FilterTypes, or the indexer throws. Buttons start hidden, and makeTypeFilter
            // shows only the types present in the current data.
            for (var filterType = FilterElementType.Channel;
                (int)filterType <= (int)FilterElementType.MenuChannel;
                filterType = (FilterElementType)((int)filterType << 1))
            {
                var (name, bitmap) = FilterTypes[filterType];
                // A type button click unchecks "show all", rebuilds _currentFilter from the
                // checked buttons, and redraws without rebuilding the device strip. It then
                // returns focus to the search box.
                var tsb = new ToolStripButton(text: null, bitmap, (sender, e) =>
                {
                    tsbDVShowAll.Checked = false;
                    _currentFilter       = tsTypeFilter.GetTypeFilter();
                    RedrawData(redrawFilter: false);
                    setFocusToSearchBox();
                }) {
                    Tag          = filterType,
                    Visible      = false,
                    CheckOnClick = true,
                    ToolTipText  = name
                };
                tsTypeFilter.Items.Add(tsb);
            }
            // "Show all" and the count label are added again after the type buttons so that they
            // end up behind them in the strip.
            tsTypeFilter.Items.AddRange(new ToolStripItem[] {
                tsbDVShowAll,
                tslCount
            });
            tsTypeFilter.ResumeLayout();
            dgvDataView.SuspendLayout();
            try
            {
                // Maps each restored column to its saved display index. The indexes are applied
                // only after the loop.
                var visibleItems = new Dictionary<DataGridViewColumn, int>();
                var info         = RcSettings.Default.DataViewColumns;
                if (!string.IsNullOrEmpty(info))
                {
                    var args = info.Split(';');
                    var x    = dgvDataView.Columns.Cast<DataGridViewColumn>();
                    // Each saved column takes five ';'-separated fields: name, visible, width,
                    // display index, sort order. The loop reads a group only while index i+4 still
                    // exists, so a trailing partial group is skipped; any parse error aborts the
                    // rest of the restore through the empty catch below.
                    for (var i = 0; i < args.Length - 4;)
                    {
                        // Example: the group "colName;True;200;0;None" restores the name column as
                        // visible, 200 px wide, first in display order and without a sort glyph.
                        var cs = new ColumnSettings(args[i],
                                                    bool.Parse(args[i + 1]),
                                                    int.Parse(args[i + 2]),
                                                    int.Parse(args[i + 3]),
                                                    (SortOrder)Enum.Parse(typeof(SortOrder), args[i + 4]));
                        i += 5;
                        // Saved entries are matched to the designer columns by Name.
                        DataGridViewColumn dataGridView = x.FirstOrDefault(x => x.Name == cs.Name);
                        if (dataGridView is not null)
                        {
                            dataGridView.Visible = cs.Visible;
                            dataGridView.Width   = cs.Width;
                            dataGridView.HeaderCell.SortGlyphDirection = cs.Order;
                            visibleItems[dataGridView]                 = cs.VisibleIndex;
                        }
                        else
                        {
                            // A saved column not present in the designer is rebuilt as a property
                            // column. The name minus its three-letter prefix is the property key
                            // that is kept in the header Tag and later passed to
                            // GetPropertyString.
                            var key = cs.Name.Substring(3); // remove the col prefix
                            // Example: a saved name "colUnit" gives the key "Unit". If PropCache
                            // has no entry for the key, the key itself becomes the header text.
                            dataGridView = new FilteredTextBoxColumn(true) {
                                Name        = cs.Name,
                                Width       = cs.Width,
                                SortMode    = DataGridViewColumnSortMode.Programmatic,
                                HeaderText  = PropCache.TryGetValue(key, out var infos)
                                                  ? infos.Values.FirstOrDefault(x => !string.IsNullOrEmpty(x.DisplayName))
                                                         .DisplayName
                                                  : key
                            };
                            dataGridView.HeaderCell.Tag                = key;
                            // Every rebuilt property column uses the name header's menu, which
                            // dgvDataView_HeaderContectMenuOpening extends when it opens.
                            dataGridView.HeaderCell.ContextMenuStrip   = colName.HeaderCell.ContextMenuStrip;
                            dgvDataView.Columns.Add(dataGridView);
                            dataGridView.HeaderCell.SortGlyphDirection = cs.Order;
                            visibleItems[dataGridView]                 = cs.VisibleIndex;
                        }
                    }
                    // Display indexes are applied only after every column exists. Assigning them
                    // while columns are still being added would let later additions shift the
                    // earlier positions.
                    foreach (var kv in visibleItems)
                        kv.Key.DisplayIndex = kv.Value;
                }
            }
            catch
            {
                // ignored
            }

            // This foreach casts each column, so every column in the grid must be a
            // FilteredTextBoxColumn. The width handler measures the text that painting would draw,
            // because the virtual grid has no values to measure.
            foreach (FilteredTextBoxColumn col in dgvDataView.Columns)
                col.GetPreferredWidthNeeded += col_GetPreferredWidthNeeded;

            dgvDataView.ResumeLayout();
            // Only now may SelectionChanged reach the controller; selection events raised during
            // setup are ignored.
            _initialized = true;

            // Subscribed here rather than in the designer code. The handler draws data cells
            // itself and marks them handled.
            dgvDataView.CellPainting += dgvDataView_CellPainting;
        }

        #endregion Constructor

        #region Overrides

        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(factor, specified);
            // The row height is scaled together with the control; otherwise the rows would keep
            // the 18 px designer height at higher DPI.
            if (dgvDataView != null)
                dgvDataView.RowTemplate.Height = (int)Math.Round(dgvDataView.RowTemplate.Height * factor.Height, 0);
        }

        /// <summary>
        /// Handles keys for the whole control before the focused child sees them; returning true
        /// consumes the key. While a cell is being edited, every key goes to the base so the editor
        /// receives it.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (dgvDataView.IsCurrentCellInEditMode)
                return base.ProcessCmdKey(ref msg, keyData);

            switch (keyData)
            {
                case Keys.F2:
                    // F2 starts a rename only for a single selected element whose name can be
                    // edited; otherwise the key continues to the base.
                    if (TryRenameItem())
                        return true;
                    break;

                case Keys.Control | Keys.Space:
                    // Ctrl+Space drops the selection through the controller on every page, unlike
                    // Enter, which does so only on pages other than 0.
                    PerformDragDropCommand();
                    return true;

                case Keys.Control | Keys.V:
                    // Pastes into the controller's selected parent. A false result lets the key
                    // continue to the base.
                    var r = _dataViewController.Paste(_dataViewController.SelectedParent, this);
                    if (r)
                        return true;
                    break;

                case Keys.Escape:
                    if (tbSearch.Focused)
                    {
                        // Escape in the search box moves focus back to the grid instead of being
                        // handled elsewhere.
                        dgvDataView.Focus();
                        return true;
                    }
                    break;

                case Keys.Prior:
                case Keys.Next:
                case Keys.Up:
                case Keys.Down:
                // These odd combinations are matched as raw Keys values and passed to
                // MoveOrExpandSelection together with the paging and arrow keys.
                case Keys.Space | Keys.MButton | Keys.RButton | Keys.Shift:
                case Keys.Shift | Keys.Space | Keys.Back:
                    // When the grid has focus it handles these keys itself; from any other focused
                    // control they move or expand the grid selection.
                    if (!dgvDataView.Focused)
                        if (dgvDataView.MoveOrExpandSelection(keyData))
                            return true;
                    break;

                case Keys.Delete:
                    if (!tbSearch.Focused)
                        if (dgvDataView.SelectedRows.Count > 0)
                        {
                            // Only the element of SelectedRows[0] is passed to the controller,
                            // whatever else is selected.
                            var element = DisplayedElements[dgvDataView.SelectedRows[0].Index];
                            _dataViewController.Delete(element, this);
                            return true;
                        }
                    break;

                case Keys.Enter:
                    if (!_inCellEdit)
                    {
                        // A _pageType other than 0 means dropping elements into the current page;
                        // on page 0 Enter only returns to the search box.
                        if (_pageType != 0)
                            PerformDragDropCommand();
                        else
                            setFocusToSearchBox();

                        return true;
                    }

                    break;

                // A letter or digit typed while the grid has focus starts a search, with that key
                // as the first character and the caret placed at its end.
                default:
                    if (!tbSearch.Focused)
                        // Values from 48 to 57 are the numeric keys
                        // Values from 65 to 90 are the alpha key
                        // Values from 96 to 105 are the keypad numeric
                        if (keyData >= Keys.A && keyData <= Keys.Z
                            || keyData >= Keys.D0 && keyData <= Keys.D9
                            || keyData >= Keys.NumPad0 && keyData <= Keys.NumPad9)
                        {
                            tbSearch.Focus();
                            // Examples: NumPad5 gives "5", D7 gives "7" and Keys.A gives "a". A
                            // key with Shift or Ctrl held falls outside these ranges and is not
                            // caught. The new text replaces any earlier search, and TextChanged
                            // then starts the quiet timer.
                            tbSearch.Text           = keyData >= Keys.NumPad0 && keyData <= Keys.NumPad9
                                                          ? (keyData - Keys.NumPad0).ToString()
                                                          : keyData >= Keys.D0 && keyData <= Keys.D9
                                                              ? (keyData - Keys.D0).ToString()
                                                              : keyData.ToString().ToLower();
                            tbSearch.SelectionStart = tbSearch.Text.Length;
                            return true;
                        }

                    break;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            // Builds the column layout string that the constructor parses back on the next start.
            var sb = new System.Text.StringBuilder();

            // The last column is left out of the saved layout. Painting, tooltips and width
            // measuring also treat the last column as having no property text.
            for (var i = 0; i < dgvDataView.Columns.Count - 1; i++)
            {
                // Columns that are not text box columns are not saved.
                var cs = dgvDataView.Columns[i] as DataGridViewTextBoxColumn;
                if (cs != null)
                {
                    var filter = new ColumnSettings(cs);
                    sb.Append(filter);
                }
            }

            // This drops the trailing separator that ColumnSettings appends. The check is always
            // true, so it relies on at least one column having been written; with no columns,
            // Remove(-1, 1) would throw.
            if (sb.Length >= 0)
                sb.Remove(sb.Length - 1, 1);
            RcSettings.Default.DataViewColumns     = sb.ToString();
            // The search mode is saved as its combo index, which the constructor restores through
            // cmbMode.SelectedIndex.
            RcSettings.Default.DataPanelSearchMode = (int)_searchMode;
            if (_movedByUser)
                switch (scMain.Orientation)
                {
                    case Orientation.Horizontal:
                        // The splitter position is stored as a fraction of the container size so
                        // it can be restored at another size. For example, 319 / 452 gives about
                        // 0.706, and OnSizeChanged multiplies that back by the current height or
                        // width.
                        RcSettings.Default.DataInfoSplitterHori = (double)scMain.SplitterDistance / scMain.Height;
                        break;

                    case Orientation.Vertical:
                        RcSettings.Default.DataInfoSplitterVert = (double)scMain.SplitterDistance / scMain.Width;
                        break;
                }

            base.OnHandleDestroyed(e);
        }

        #endregion Overrides

        #region Interface IDataView

        /// <summary>
        /// Must run before the control is used. It stores the controller and creates the comparer,
        /// which works on this grid and this controller.
        /// </summary>
        public void Initialize(IDataViewController dataViewController)
        {
            _dataViewController = dataViewController;
            _elementComparer    = new ElementComparer(dgvDataView, _dataViewController);
        }

        /// <summary>
        /// Reacts to a batch of elements that share one action. After the per-element steps, the
        /// comparer's cached values are reset, and a reload, a redraw and a function-list rebuild
        /// are requested for the next idle pass.
        /// </summary>
        public void Update(IEnumerable<DataPanelModel> elements, BoxElementAction action)
        {
            // Actions other than Removed, Added, Imported and NameChanged have no per-element
            // step.
            foreach (var element in elements) // Enumerable
                switch (action)
                {
                    case BoxElementAction.Removed:
                        dgvDataView.CreateOrResetContextMenu(cmsMain_Opening);
                        switch (element.Type)
                        {
                            case ModelType.Device:
                                SelectedDevices.Remove(element);
                                // Removing a device drops its filter button and clears it from the
                                // selection so that rows are not filtered by a device that no
                                // longer exists.
                                ClearDeviceFilter(deleteButtons: true, device: element);
                                break;

                            case ModelType.Vehicle:
                                tbSearch.Text = string.Empty;
                                _elementComparer.ResetValueCache();
                                tlpTop.SuspendDrawing();
                                dgvDataView.Rows.Clear();
                                dgvDataView.RowCount = 0;
                                _dataViewController.Clear();
                                Elements.Clear();
                                DisplayedElements.Clear();
                                cmbFunction.BeginUpdate();
                                cmbFunction.Items.Clear();
                                cmbFunction.EndUpdate();
                                ClearDeviceFilter(deleteButtons: true);
                                ctrlInfo.UpdateChannelInfo(null);
                                tlpTop.ResumeDrawing(redraw: true);
                                // No search is pending after the reset, so onIdle does not select
                                // a match in the emptied list.
                                _searchTextUpdate = long.MaxValue;
                                _currentFilter    = FilterElementType.Unfiltered;
                                // Removing the vehicle clears everything and returns immediately,
                                // so the forced-update flags below are not set for this batch.
                                return;
                        }

                        // Every removed element except a vehicle, devices included, is dropped
                        // from the controller's tracked members.
                        _dataViewController.ClearTrackedMembers(element);
                        break;

                    case BoxElementAction.Added:
                    case BoxElementAction.Imported:
                        if (element.Type == ModelType.Vehicle)
                        {
                            // Clear on new project load to prevent noticeable lag when switching between
                            // old and new project...
                            _dataViewController.SelectedParent    = null;
                            _dataViewController.SelectedLoggingGroup = null;
                        }
                        break;

                    case BoxElementAction.NameChanged:
                        _forceUpdate = _forceSetInfo = true;
                        // A rename only needs a repaint and an info refresh, not a reload of the
                        // element list, so the method returns early.
                        return;
                }

            _elementComparer.ResetValueCache();
            _forceUpdate = _forceUpdateBase = _funcFilterUpdate = true;
            switch (action)
            {
                // Visibility changes also refresh the info pane for the current selection.
                case BoxElementAction.ATurnedInvisible:
                case BoxElementAction.ATurnedVisible:
                    _forceSetInfo = true;
                    break;
            }
        }

        /// <summary>
        /// Handles a selection made elsewhere. A call whose sender is this control returns at once,
        /// so selections raised here are not processed again.
        /// </summary>
        public void Select(object sender, DataPanelModel model, DataPanelModel loggingGroup)
        {
            if (sender == this)
                return;

            // The logging-group switch counts as a group change only when the ECU kind changes.
            // Only then must the base element list be reloaded.
            var selectionChanging = loggingGroup != null && _dataViewController.SelectedLoggingGroup != loggingGroup;
            // Example: moving from a non-ECU logging group to an ECU group sets this flag and
            // reloads Elements on the LoggingStatus page; moving between two ECU groups only
            // redraws.
            var loggingGroupChanging = false;
            if (loggingGroup != null && _dataViewController.SelectedLoggingGroup != null)
                loggingGroupChanging = loggingGroup.IsLoggingGroupECU && !_dataViewController.SelectedLoggingGroup.IsLoggingGroupECU ||
                                       _dataViewController.SelectedLoggingGroup.IsLoggingGroupECU && !loggingGroup.IsLoggingGroupECU;
            switch (_pageType)
            {
                case 0:
                    // On page 0 every outside selection forces a reload, a redraw and an info
                    // refresh.
                    _forceUpdate = _forceUpdateBase = _forceSetInfo = true;
                    break;

                case RibbonPageType.LoggingStatus:
                    if (selectionChanging)
                    {
                        _forceUpdate = _forceSetInfo = true;
                        if (loggingGroupChanging)
                            _forceUpdateBase = true;
                    }
                    break;
            }

            if (selectionChanging)
                _dataViewController.SelectedLoggingGroup = loggingGroup;

            switch (model.VisibilityType)
            {
                case VisibilityType.ProjectView:
                case VisibilityType.ProjectAndDataView:
                    // The selected parent follows the model only when the sender is the project
                    // tree or tree syncing is on. It is also set whenever no parent is selected
                    // yet.
                    if (_dataViewController.SelectedParent != model &&
                        (sender is ProjectViewCtrl || RcSettings.Default.SynchronizedTree))
                        _dataViewController.SelectedParent = model;
                    if (_dataViewController.SelectedParent == null)
                        _dataViewController.SelectedParent = model;
                    _forceSetInfo = true;
                    break;

                case VisibilityType.DataView:
                    // A data-only element that is not listed in the grid is shown in the info pane
                    // directly, in white, since it cannot be selected in the grid.
                    if (_pageType != 0 && !DisplayedElements.Contains(model))
                        SetInfo(model, Color.White);
                    else
                        _forceSetInfo = false;
                    break;
            }
        }

        /// <summary>
        /// Selecting all the text lets the next keystroke replace the old search.
        /// </summary>
        public void setFocusToSearchBox()
        {
            tbSearch.Focus();
            tbSearch.SelectAll();
        }

        /// <summary>
        /// Does all deferred work in a fixed order: the function combo, then the info pane, then
        /// the search timer with reload and redraw, and finally the selection of the search match.
        /// With no flag set and no search pending it changes nothing.
        /// </summary>
        public void onIdle()
        {
            if (_funcFilterUpdate)
            {
                _funcFilterUpdate = false;
                // The handler is detached while the items are rebuilt so that restoring the
                // previous selection does not itself request another redraw.
                cmbFunction.SelectedIndexChanged -= cmbFunction_SelectedIndexChanged;
                // The previous text is kept so the same function stays selected after the rebuild.
                // It is matched with Equals, and index 0 is selected when there is no match.
                var deviceFunction = cmbFunction.Text;
                cmbFunction.BeginUpdate();
                cmbFunction.Items.Clear();
                cmbFunction.Items.AddRange(_dataViewController.GetDeviceFunctions().ToArray());
                if (string.IsNullOrEmpty(deviceFunction))
                {
                    cmbFunction.SelectedIndex = 0;
                }
                else
                {
                    foreach (var func in cmbFunction.Items)
                        if (func.Equals(deviceFunction))
                        {
                            cmbFunction.SelectedItem = func;
                            break;
                        }

                    if (cmbFunction.SelectedItem == null) cmbFunction.SelectedIndex = 0;
                }
                cmbFunction.EndUpdate();
                // The handler is attached again, so only later user choices set _forceUpdate.
                cmbFunction.SelectedIndexChanged += cmbFunction_SelectedIndexChanged;
            }

            if (_forceSetInfo)
            {
                _forceSetInfo = false;
                // The info pane shows the first selected element on the Info background, which
                // sets it apart from the white used for elements that are not listed in the grid.
                if (GetSelection(out var selectedElements))
                    SetInfo(selectedElements.First(), SystemColors.Info);
            }

            // Sofortiges Suchen sobald neuer Text 'ruhig' ist
            var forceSearch = (long)Kernel32Imports.GetTickCount64() - _searchTextUpdate > DataViewSearchFieldTimer;

            if (forceSearch)
                _searchTextUpdate = long.MaxValue;

            // A settled search triggers the same full redraw as any other forced update.
            // Afterwards the row whose name equals the search text is selected, falling back to
            // the first row.
            _forceUpdate |= forceSearch;
            if (_forceUpdate)
            {
                _forceUpdate = false;
                // The device strip is shown only on pages other than 0. Switching to page 0 also
                // clears the device selection, so hidden buttons cannot filter any rows.
                var deviceFilterVisibility = _pageType != 0;
                if (tsDeviceFilter.Visible != deviceFilterVisibility)
                {
                    tlpTop.SuspendDrawing();
                    tsDeviceFilter.Visible = deviceFilterVisibility;
                    if (_pageType == 0)
                        ClearDeviceFilter();
                    tlpTop.ResumeDrawing(redraw: true);
                }

                // The element list is fetched again from the controller only when the page type or
                // the model changed; other updates just re-filter the cached Elements.
                if (_forceUpdateBase)
                {
                    _forceUpdateBase = false;
                    // Both controller dictionaries are emptied before the list is fetched again.
                    _dataViewController.BoxModelDictionary.Clear();
                    _dataViewController.ModelBoxDictionary.Clear();
                    Elements.Clear();
                    Elements.AddRange(_dataViewController
                        .GetAvailableDataViewChannels(_pageType));
                }

                RedrawData();
            }

            if (forceSearch)
            {
                // With no rows, the info pane is emptied and onIdle returns before the selection
                // step.
                if (DisplayedElements.Count == 0)
                {
                    ctrlInfo.UpdateChannelInfo(null);
                    return;
                }
                // string.Equals is ordinal and case-sensitive. For example, a search for "rpm"
                // does not pick a row named "RPM", so the first sorted row is selected instead.
                var first = DisplayedElements.FirstOrDefault(x => GetName(x).Equals(tbSearch.Text))
                            ?? DisplayedElements.First();
                dgvDataView.setSelectedItems(DisplayedElements, new[] { first }, -1);
            }
        }

        #endregion Interface IDataView

        #region Handler

        /// <summary>
        /// Returns the width a column needs, measured from the same text that painting draws. The
        /// mode setting picks both the header padding and the row range: AllCells and the modes
        /// without a case scan every row, and the displayed modes scan only the visible rows.
        /// </summary>
        internal int col_GetPreferredWidthNeeded(object sender, EventArgs e)
        {
            var column                     = (DataGridViewColumn)sender;
            var actLargestIndex            = DisplayedElements.Count - 1;
            var actSmallestIndex           = 0;
            var actLargestDisplayedCellStr = default(string);
            // Starts at int.MinValue so that the first measured row always becomes the widest so
            // far.
            var curPreferredWitdh          = int.MinValue;
            switch ((DataGridViewAutoSizeColumnMode)RcSettings.Default.DataGridViewPrefferedSizeMode)
            {
                case DataGridViewAutoSizeColumnMode.AllCells:
                    // In this mode the header text plus padding sets the starting width, so the
                    // column is never narrower than its header.
                    actLargestDisplayedCellStr = column.HeaderCell.Value + "WWW";
                    curPreferredWitdh = TextRenderer.MeasureText(actLargestDisplayedCellStr, dgvDataView.Font).Width;
                    break;

                case DataGridViewAutoSizeColumnMode.DisplayedCells:
                    actLargestDisplayedCellStr = column.HeaderCell.Value + "W";
                    curPreferredWitdh = TextRenderer.MeasureText(actLargestDisplayedCellStr, dgvDataView.Font).Width;
                    goto case DataGridViewAutoSizeColumnMode.DisplayedCellsExceptHeader;

                case DataGridViewAutoSizeColumnMode.DisplayedCellsExceptHeader:
                    actSmallestIndex = dgvDataView.Rows.GetFirstRow(DataGridViewElementStates.Displayed);
                    // GetFirstRow and GetLastRow return -1 when no row is displayed, which skips
                    // the scan below.
                    actLargestIndex  = dgvDataView.Rows.GetLastRow(DataGridViewElementStates.Displayed);
                    break;
            }

            // Rows are scanned from the last to the first in the chosen range. In the
            // displayed-cell modes only the visible rows are measured, which keeps this cheap on
            // large lists.
            if (actLargestIndex >= 0)
                for (var j = actLargestIndex; j >= actSmallestIndex; j--)
                {
                    var element = DisplayedElements[j];
                    var str     = string.Empty;
                    switch (column.Index)
                    {
                        case 0:
                            str = "WW" + GetName(element);
                            break;

                        case 1:
                            var parent = _dataViewController.GetSource(element);
                            if (parent != null)
                                str = GetName(parent) + "WW";
                            break;

                        case 2:
                            str = GetDesc(element);
                            break;

                        case 3:
                            var sb = new StringBuilder();
                            // Adds one "WW" for each device icon. For example, three using devices
                            // give "WWWWWW".
                            foreach (var bmp in GetCombinedBitmaps(_dataViewController.GetUsingDevices(element)))
                                sb.Append("WW");
                            str = sb.ToString();
                            break;

                        default:
                            // The last column is measured as empty, as it is in painting.
                            if (column.Index < dgvDataView.Columns.Count - 1)
                                str = _dataViewController.GetPropertyString(element, dgvDataView.Columns[column.Index].HeaderCell.Tag as string)
                                    .Split(_elementComparer.StringSplit)[0];
                            break;
                    }

                    var fontSize = TextRenderer.MeasureText(str, dgvDataView.Font);
                    if (fontSize.Width > curPreferredWitdh)
                    {
                        curPreferredWitdh          = fontSize.Width;
                        actLargestDisplayedCellStr = str;
                    }
                }

            var finalSize = TextRenderer.MeasureText(actLargestDisplayedCellStr, dgvDataView.Font);
            // The name column also holds an icon as wide as a row is high, so that width is added.
            // The "W" padding in the measured strings adds slack for the glyphs.
            return column.Index == 0 ? finalSize.Width + dgvDataView.RowTemplate.Height : finalSize.Width;
        }

        /// <summary>
        /// Ends the rename state, so Enter is handled by ProcessCmdKey again.
        /// </summary>
        private void dgvDataView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            _inCellEdit = false;
        }

        /// <summary>
        /// Draws every data cell itself from controller data and sets Handled, so the grid's own
        /// painting runs only for cells this method skips.
        /// </summary>
        private void dgvDataView_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            const TextFormatFlags MTfLeftFlags = TextFormatFlags.VerticalCenter;
            const TextFormatFlags MTfCenterFlags = TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter;
            const TextFormatFlags MTfRightFlags = TextFormatFlags.VerticalCenter | TextFormatFlags.Right;

            // Header cells (row -1) and row indexes outside DisplayedElements keep the grid's
            // default painting.
            if (e.RowIndex < 0
                || e.RowIndex >= DisplayedElements.Count
                || e.ColumnIndex < 0
                || (e.State & DataGridViewElementStates.Displayed) == 0
                || (e.State & DataGridViewElementStates.Visible) == 0)
                return; // No space to draw

            var grd       = (DataGridView)sender;
            var column    = grd.Columns[e.ColumnIndex];
            // Selected rows use Highlight only while the grid has focus, and ControlLight
            // otherwise.
            var isFocused = (e.State & DataGridViewElementStates.Selected) > 0;
            var bkColor = isFocused
                              ? grd.Focused ? SystemColors.Highlight : SystemColors.ControlLight
                              : column.DefaultCellStyle.BackColor;
            using (var brush = new SolidBrush(bkColor))
            {
                e.Graphics.FillRectangle(brush, e.CellBounds);

                var element = DisplayedElements[e.RowIndex];
                var isElementVisible = element.IsDataVisible;
                // Columns beyond index 4 are left blank for elements whose data is not visible;
                // only the background is filled.
                if (e.ColumnIndex > 4 && !isElementVisible)
                    return;

                var fgColor = BoxElement.MapBoxElementForegroundColor(element.ForegroundColor);
                // Selected rows in a focused grid use the highlight text colour; all other rows
                // use the element's mapped foreground colour.
                var elementColor = isFocused && grd.Focused ? SystemColors.HighlightText : fgColor;

                // Draw element string
                var  str       = default(string);
                Image[] bmps    = null;
                switch (e.ColumnIndex)
                {
                    case 0:
                        // The name column draws the element's icon followed by its name.
                        bmps = new[] { _dataViewController.GetImage(element) };
                        str  = GetName(element);
                        break;

                    case 1:
                        var parent = _dataViewController.GetSource(element);
                        if (parent != null)
                        {
                            bmps = new[] { _dataViewController.GetImage(parent) };
                            str  = GetName(parent);
                        }
                        break;

                    case 2:
                        str = GetDesc(element);
                        break;

                    case 3:
                        // One icon is drawn for each device that uses the element.
                        bmps = GetCombinedBitmaps(_dataViewController.GetUsingDevices(element)).ToArray();
                        break;

                    default:
                        // The last column never draws property text.
                        if (e.ColumnIndex < grd.Columns.Count - 1)
                            if (column.HeaderCell.Tag is string propName)
                                str = _dataViewController.GetPropertyString(element, propName)
                                                         .Split(_elementComparer.StringSplit)[0];
                        break;
                }

                var cellBounds = e.CellBounds;
                var sBounds    = cellBounds;
                if (bmps != null)
                {
                    // Example: with an 18 px row, each icon is drawn 16x16 inside an 18 px square
                    // that starts 1 px in, and the next icon starts 18 px further right.
                    var offset = new Size(sBounds.Height, sBounds.Height);
                    sBounds.Width = sBounds.Height;
                    sBounds.Inflate(-1, -1);
                    foreach (var img in bmps)
                    {
                        e.Graphics.DrawImage(img, sBounds);
                        sBounds.Offset(offset.Width, 0);
                    }

                    // The text area is shifted right by the total width of the drawn icons.
                    // sBounds.Width here is the icon size after Inflate, so each icon takes its
                    // height minus 2 px.
                    cellBounds.Offset(sBounds.Width * bmps.Length, 0);
                    cellBounds.Width -= sBounds.Width * bmps.Length;
                }

                if (!string.IsNullOrEmpty(str))
                {
                    // Text is left-aligned unless the column's default style asks for centre or
                    // right alignment.
                    var textAlignment = MTfLeftFlags;
                    switch (column.DefaultCellStyle.Alignment)
                    {
                        case DataGridViewContentAlignment.TopCenter:
                        case DataGridViewContentAlignment.MiddleCenter:
                        case DataGridViewContentAlignment.BottomCenter:
                            textAlignment = MTfCenterFlags;
                            break;

                        case DataGridViewContentAlignment.TopRight:
                        case DataGridViewContentAlignment.MiddleRight:
                        case DataGridViewContentAlignment.BottomRight:
                            textAlignment = MTfRightFlags;
                            break;
                    }

                    e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                    TextRenderer.DrawText(e.Graphics, str, grd.Font, cellBounds, elementColor, bkColor, textAlignment);
                }

                // Handled is set even when there is no text, so the grid never paints over the
                // filled background.
                e.Handled = true;
            }
        }

        private void dgvDataView_CellToolTipTextNeeded(object sender, DataGridViewCellToolTipTextNeededEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= DisplayedElements.Count)
                return;
            switch (e.ColumnIndex)
            {
                case 0:
                    // The name column shows the link tooltip when the setting is on or Ctrl or
                    // Shift is held.
                    var forceLink = RcSettings.Default.AppShowChannelTooltipsAlways ||
                                    (Control.ModifierKeys & Keys.Control) > 0 ||
                                    (Control.ModifierKeys & Keys.Shift) > 0;
                    if (forceLink)
                    {
                        var element = DisplayedElements[e.RowIndex];
                        e.ToolTipText = _dataViewController.GetLinkToolTipString(element);
                        break;
                    }
                    goto case 1;

                case 1:
                case 2:
                case 3:
                    var arg = new DataGridViewCellValueEventArgs(e.ColumnIndex, e.RowIndex);
                    e.ToolTipText = arg.Value != null ? arg.Value.ToString() : null;
                    break;

                default:
                    // Property columns show the full property string as the tooltip, while the
                    // cell shows only the part before the separator.
                    if (e.ColumnIndex < dgvDataView.Columns.Count - 1)
                    {
                        var element = DisplayedElements[e.RowIndex];
                        if (dgvDataView.Columns[e.ColumnIndex].HeaderCell.Tag is string col)
                            e.ToolTipText = _dataViewController.GetPropertyString(element, col);
                    }
                    break;
            }
        }

        /// <summary>
        /// Sorts by the clicked column and keeps the same elements selected at their new rows. Only
        /// a left click sorts.
        /// </summary>
        private void dgvDataView_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;
            // The selection is captured as elements before sorting, so it can be restored after
            // the rows move.
            var list = dgvDataView.getSelectedItems(DisplayedElements, out var curItem);
            var clickedColumn = dgvDataView.Columns[e.ColumnIndex];
            // A click on the right part of the header, as wide as the header is high, is left to
            // the header's filter button instead of sorting.
            if (e.X > clickedColumn.Width - clickedColumn.HeaderCell.Size.Height)
                return;

            _elementComparer.SetSortIndex(e.ColumnIndex);
            DisplayedElements.Sort(_elementComparer);
            dgvDataView.setSelectedItems(DisplayedElements, list, curItem);
            dgvDataView.Invalidate();
        }

        private void dgvDataView_SelectionChanged(object sender, EventArgs e)
        {
            if (!_initialized)
                return;

            // Selection changes without grid or search focus come from code, for example from
            // setSelectedItems, and are not passed back to the controller.
            if ((!dgvDataView.Focused && !tbSearch.Focused) ||
                !GetSelection(out var selectedElements))
                return;

            // The rename flag is used up once: the selection change that follows a rename is not
            // forwarded to the controller.
            if (_dataViewController.IsRenamingCurrentSelection)
            {
                _dataViewController.IsRenamingCurrentSelection = false;
                return;
            }

            // The selection is forwarded as a set, and the info pane is refreshed on the next idle
            // pass.
            _dataViewController.SelectedDataPanelModelSet(new DataPanelModelSet(selectedElements), this);
            _forceSetInfo = true;
        }

        /// <summary>
        /// Rebuilds DisplayedElements and the virtual row count from Elements. The type strip is
        /// updated on every call. Callers that come from a filter button pass false, which leaves
        /// the device strip as it is.
        /// </summary>
        private void RedrawData(bool redrawFilter = true)
        {
#nullable disable
            // Filtering runs in stages: devices first, then removal of the selected parent, then
            // per-column header filters, then type, search and function through the controller.
            // The result is sorted and becomes the virtual row source.
            var srcSets = new List<DataPanelModel>(ApplyDeviceFilter());
#nullable restore

            // Elements with no device are always kept. Example: A on dev1, B on dev2 and C with no
            // device, with dev1 selected, keep A and C.
            IEnumerable<DataPanelModel> ApplyDeviceFilter()
            {
                if (SelectedDevices.Count == 0)
                    return Elements;
                var ret = new List<DataPanelModel>(Elements);
                for (var i = ret.Count - 1; i >= 0; i--)
                {
                    var dev = _dataViewController.GetDevice(ret[i]);
                    if (dev != null && !SelectedDevices.Contains(dev))
                        ret.RemoveAt(i);
                }

                return ret;
            }

            // Creates one button per distinct device found in Elements, in order of Id, checked
            // when the device is selected. The show-all button goes last.
            void RebuildDeviceFilter()
            {
                tsDeviceFilter.SuspendLayout();
                tsDeviceFilter.Items.Clear();
                var deviceList = new HashSet<DataPanelModel>();
                for (var i = Elements.Count - 1; i >= 0; i--)
                {
                    var element = Elements[i];
                    var dev     = _dataViewController.GetDevice(element);
                    if (dev != null)
                        deviceList.Add(dev);
                }

                foreach (var dev in deviceList.OrderBy(x => x.Id))
                {
                    var tsb = CreateDeviceFilterButton(dev);
                    tsb.Checked = SelectedDevices.Contains(dev);
                    tsDeviceFilter.Items.Add(tsb);
                }

                _tsbShowAllDevice.Checked = SelectedDevices.Count == 0;
                tsDeviceFilter.Items.Add(_tsbShowAllDevice);
                tsDeviceFilter.ResumeLayout();
            }

            ElementFilter.Builder makeTypeFilter()
            {
                var filterMask                         = FilterElementType.Unfiltered;
                // All() with a lambda that always returns true just visits every element and
                // builds the OR of their filter types.
                _ = srcSets.All(x =>
                {
                    filterMask |= x.FilterType;
                    return true;
                });
                var showAllChecked = _currentFilter == 0 || filterMask == FilterElementType.Unfiltered;
                for (var i = tsTypeFilter.Items.Count - 1; i >= 0; i--)
                    if (tsTypeFilter.Items[i] is ToolStripButton item)
                    {
                        if (item == tsbDVShowAll)
                        {
                            item.Checked = showAllChecked;
                        }
                        else
                        {
                            var filterType = (FilterElementType)item.Tag;
                            // Example: with only Channel and Macro elements present, and the Macro
                            // and CANMessage buttons checked, the CANMessage button is hidden and
                            // its bit cleared, so only Macro still filters.
                            if ((filterType & filterMask) > 0)
                            {
                                item.Visible = true;
                                item.Checked = !showAllChecked && (_currentFilter & filterType) > 0;
                            }
                            else
                            {
                                item.Visible = item.Checked = false;
                                // Type bits that no current element has are dropped from the
                                // active filter, so a hidden button can never keep filtering rows.
                                _currentFilter              &= ~filterType;
                            }
                        }
                    }

                // Type bits, search text and search mode go to the controller; the caller adds the
                // function filter.
                return new ElementFilter.Builder {
                    ElementType = _currentFilter,
                    Search      = tbSearch.Text,
                    SearchMode  = (SearchMode)cmbMode.SelectedIndex
                };
            }

            // The selected parent itself is never shown as a row.
            var sel = _dataViewController.SelectedParent;
            if (sel != null)
                srcSets.Remove(sel);
            // Only columns with a non-null Tag take part in header filtering. Elements are removed
            // in place, walking backwards so that indexes stay valid.
            foreach (var item in dgvDataView.Columns)
                if (item is FilteredTextBoxColumn { Tag: { } } col)
                    for (var i = srcSets.Count - 1; i >= 0; i--)
                    {
                        var element = srcSets[i];
                        switch (col.Index)
                        {
                            case 0:
                                if (col.isFiltered(GetName(element)))
                                    srcSets.RemoveAt(i);
                                break;

                            case 1:
                                var parent = _dataViewController.GetSource(element);
                                // When the source column filters, elements without a source are
                                // removed as well.
                                if (parent == null || col.isFiltered(GetName(parent)))
                                    srcSets.RemoveAt(i);
                                break;

                            case 2:
                                if (col.isFiltered(GetDesc(element)))
                                    srcSets.RemoveAt(i);
                                break;

                            default:
                                if (col.isFiltered(_dataViewController.GetPropertyString(element, col.HeaderCell.Tag as string)))
                                    srcSets.RemoveAt(i);
                                break;
                        }
                    }

            var filter = makeTypeFilter()
                         .WithFunctionFilter(cmbFunction.SelectedItem?.ToString());
            // The controller applies the type, search and function filters to the survivors of the
            // device and header filters.
            srcSets = _dataViewController.FilterPredicate(srcSets, filter).ToList();
            // The selection is captured by element Id before the rows are rebuilt and is restored
            // by Id afterwards, so it survives re-filtering and re-sorting.
            var lstItems = dgvDataView.getSelectedItems(DisplayedElements.Select(x => x.Id).ToList(), out var iCurItem);

            DisplayedElements.Clear();
            DisplayedElements.AddRange(srcSets);
            DisplayedElements.Sort(_elementComparer);
            // _initialized is false while the rows are reset so that the SelectionChanged events
            // raised in between are ignored and not sent to the controller.
            _initialized         = false;
            // The rows are reset and RowCount sets the virtual row count; painting then reads
            // DisplayedElements by index.
            dgvDataView.Rows.Clear();
            dgvDataView.RowCount = DisplayedElements.Count;
            // The selection captured before the rebuild is restored by element Id.
            dgvDataView.setSelectedItems(DisplayedElements.Select(x => x.Id).ToList(), lstItems, iCurItem);

            // Device buttons share tsbDevice_Click. Their Tag holds the device, which tells the
            // handler that this is not the show-all button.
            ToolStripButton CreateDeviceFilterButton(DataPanelModel device)
            {
                return new ToolStripButton(null, image: _dataViewController.GetImage(device),
                                           onClick: tsbDevice_Click) {
                    CheckOnClick       = true,
                    Tag                = device,
                    DisplayStyle       = ToolStripItemDisplayStyle.Image,
                    ToolTipText        = GetName(device)
                };
            }

            // Red search text signals that the current filters match nothing.
            tbSearch.ForeColor = srcSets.Count > 0 ? SystemColors.ControlText : Color.Red;
            // The device strip is rebuilt only on pages other than 0, where it is visible.
            if (_pageType != 0 && redrawFilter)
                RebuildDeviceFilter();
            // From here on, selection changes reach the controller again.
            _initialized = true;
        }

        // Called from column headers
        private void dgvDataView_FilterUpdate(object sender, EventArgs e)
        {
            // A change to a header filter redraws the rows and, on pages other than 0, rebuilds
            // the device strip.
            RedrawData();
        }

        /// <summary>
        /// Fills a header's drop-down with the distinct values of that column. The keys of the
        /// sorted dictionary merge duplicates and sort them; for example, three elements with the
        /// same description add one entry.
        /// </summary>
        private void dgvDataView_GetFilterContents(object sender, MSRVirtualDataGridView.FilterContentEventArgs e)
        {
            void BuildSourceList(SortedDictionary<string, object> filterDict)
            {
                foreach (var item in Elements.Select(x => _dataViewController.GetSource(x)))
                {
                    var name = item == null ? string.Empty : GetName(item);
                    filterDict[name] = item;
                }
            }

            switch (e.ColIndex)
            {
                case 1:
                    // The source list covers every element, hidden ones included, and lists
                    // elements without a source under an empty name.
                    BuildSourceList(e.FilterContents);
                    break;

                default:
                    for (var i = Elements.Count - 1; i >= 0; i--)
                    {
                        var element          = Elements[i];
                        var isElementVisible = element.IsDataVisible;
                        // For the other columns, elements whose data is not visible contribute no
                        // values.
                        if (!isElementVisible) continue;
                        switch (e.ColIndex)
                        {
                            case 0:
                                var name = GetName(element);
                                e.FilterContents[name] = name;
                                break;

                            case 2:
                                var desc = GetDesc(element);
                                e.FilterContents[desc] = desc;
                                break;

                            default:
                                var propName = dgvDataView.Columns[e.ColIndex].HeaderCell.Tag as string;
                                var display  = _dataViewController.GetPropertyString(element, propName);
                                e.FilterContents[display] = display;
                                break;
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// A double-click on a header row does nothing. On pages other than 0 it drops the
        /// selection; on page 0 it opens the element or requests editing.
        /// </summary>
        private void dgvDataView_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex < 0)
                return;
            if (_pageType != 0)
            {
                PerformDragDropCommand();
            }
            else
            {
                OpenOrEditElement(true);
            }
        }

        /// <summary>
        /// When the grid gains focus, the selection is pushed to the controller only if its first
        /// element is not already part of the controller's selection.
        /// </summary>
        private void dgvDataView_Enter(object sender, EventArgs e)
        {
            if (!GetSelection(out var selectedElements))
                return;

            DataPanelModel first = selectedElements.First();
            if (!_dataViewController.IsInCurrentSelection(first))
            {
                var model = new DataPanelModelSet(selectedElements);
                _dataViewController.SelectedDataPanelModelSet(model, this);
            }
        }

        /// <summary>
        /// Drags the whole grid selection as one set.
        /// </summary>
        private void dgvDataView_onDragItem(object sender, ItemDragEventArgs e)
        {
            if (GetSelection(out var selectedElements))
                _dataViewController.DoDragDrop(dgvDataView, new DataPanelModelSet(selectedElements));
        }

        /// <summary>
        /// Adds the column chooser at the top of the header menu each time it opens. The separator
        /// is inserted first, so it ends up below the new entry.
        /// </summary>
        private void dgvDataView_HeaderContectMenuOpening(object sender, CancelEventArgs e)
        {
            var cms = sender as ContextMenuStrip;
            cms!.Items.Insert(index: 0, new ToolStripSeparator());
            var tsmiHeaderProperties = new ToolStripMenuItem("Select column properties...",
                                                             Resources.Properties,
                                                             (c, d) =>
            {
                using (var dlgDataView = new DataViewCtrlSelectColumnDlg(dgvDataView))
                    dlgDataView.ShowDialog(this);
            });
            cms.Items.Insert(index: 0, tsmiHeaderProperties);
        }

        /// <summary>
        /// A device button adds its device to the filter or removes it. "Show all" is checked
        /// exactly when no device remains selected, and the show-all button itself clears the
        /// filter.
        /// </summary>
        private void tsbDevice_Click(object sender, EventArgs e)
        {
            var tsb = (ToolStripButton)sender;
            if (tsb.Tag is DataPanelModel dev)
            {
                if (tsb.Checked)
                {
                    SelectedDevices.Add(dev);
                    _tsbShowAllDevice.Checked = false;
                }
                else
                {
                    SelectedDevices.Remove(dev);
                    if (SelectedDevices.Count == 0)
                        _tsbShowAllDevice.Checked = true;
                }
            }
            else
            {
                ClearDeviceFilter();
            }

            RedrawData(redrawFilter: false);
        }

        /// <summary>
        /// "Show all" stays checked after a click and resets the type filter to Unfiltered.
        /// </summary>
        private void tsbDVShowAll_Click(object sender, EventArgs e)
        {
            tsbDVShowAll.Checked = true;
            _currentFilter       = FilterElementType.Unfiltered;
            RedrawData(redrawFilter: false);
        }

        private void tbSearch_TextChanged(object sender, EventArgs e)
        {
            // Only stamps the time; onIdle runs the search after the quiet period.
            _searchTextUpdate = (long)Kernel32Imports.GetTickCount64();
        }

        /// <summary>
        /// Builds the grid's context menu from the controller each time it opens, for the current
        /// selection. Opening is cancelled when nothing is selected.
        /// </summary>
        private void cmsMain_Opening(object sender, CancelEventArgs e)
        {
            if (!GetSelection(out var selectedElements))
            {
                e.Cancel = true;
                return;
            }
                
            var cms = ContextMenuStrip;
            // The control's own menu is detached while this one is being built and reattached
            // later, so the two never open together.
            ContextMenuStrip = null;

            var ctx = (DynamicContextMenuStrip)sender;
            ctx.SuspendLayout();
            dgvDataView.CreateOrResetContextMenu(cmsMain_Opening);
            // The selection is handed to the controller before the items are requested. The check
            // near the end compares against the controller's selection to detect a change made
            // while the menu was being built.
            _dataViewController.SelectedDataPanelModelSet(new DataPanelModelSet(selectedElements), this);
            var visiblePrimaryElement = selectedElements.First();
            // The first selected element supplies the starting entries; the other elements can
            // only remove entries.
            var containersToolStripItems = _dataViewController.GetSelectedToolStripItems(visiblePrimaryElement, _pageType);
            using (var suspendSeparators = DynamicContextMenuStrip.SuspendRemoveDuplicateSeparators())
            {
                // With several elements selected, the entries flagged NotMultiSelect are removed
                // and only the entries that every selected element offers, matched by Name, are
                // kept.
                if (selectedElements.Count > 1)
                    for (var i = containersToolStripItems.Count - 1; i >= 0; i--)
                    {
                        var item = containersToolStripItems[i];
                        if (item.Tag is TaskCapability && (TaskCapability)item.Tag == TaskCapability.NotMultiSelect)
                            containersToolStripItems.RemoveAt(i);
                    }

                var hasOpen = false;
                // "Open" is offered only on page 0, for a single element that has a document. It
                // is bold like a default action and followed by a separator.
                if (visiblePrimaryElement.HasDocument && _pageType == 0 && selectedElements.Count == 1)
                {
                    containersToolStripItems.Insert(index: 0, new ToolStripSeparator());

                    containersToolStripItems.Insert(
                        index: 0, new ToolStripMenuItem(Resources.strOpen, Resources.OpenFile, (s, ev) =>
                    {
                        OpenOrEditElement();
                    }) {
                        Font = new Font(Font, FontStyle.Bold)
                    });

                    hasOpen = true;
                }

                using (ClipboardData.SuppressElementCloning())
                {
                    var dicRem = new Dictionary<string, ToolStripItem>();
                    // Example: if the first element offers Copy, Delete and Rename and the second
                    // offers Copy and Delete, Rename is removed. Separators are not affected.
                    for (var j = 1; j < selectedElements.Count; j++)
                    {
                        var element2                 = selectedElements[j];
                        var toolStripItem = _dataViewController.GetSelectedToolStripItems(element2, _pageType);
                        dicRem.Clear();
                        for (var i = 0; i < toolStripItem.Count; i++)
                        {
                            var item = toolStripItem[i];
                            if (item is not ToolStripSeparator)
                                dicRem[item.Name] = item;
                        }

                        for (var i = containersToolStripItems.Count - 1; i >= 0; i--)
                        {
                            var item = containersToolStripItems[i];
                            if (item is not ToolStripSeparator && !dicRem.ContainsKey(item.Name))
                                containersToolStripItems.RemoveAt(i);
                        }
                    }

                    // A separator divides entries already in the menu from the controller's
                    // entries.
                    if (ctx.Items.Count > 0)
                        ctx.Items.Add(new ToolStripSeparator());
                    ctx.Items.AddRange(containersToolStripItems.ToArray());

                    ToolStripItem tsmRemove = null;
                    // On pages other than 0, the entry whose text matches the properties text is
                    // removed; if several match, the last one is removed.
                    if (_pageType != 0)
                    {
                        foreach (ToolStripItem item in ctx.Items)
                            if (item.Text == strMenuProperties)
                                tsmRemove = item;
                    }

                    // Remove(null) does nothing, so this is harmless when no properties entry was
                    // found.
                    ctx.Items.Remove(tsmRemove);

                    if (selectedElements.Count == 1)
                    {
                        var element = selectedElements[0];
                        // The links submenu is filled only when it opens. With "Open" present the
                        // order becomes Open, separator, links; without it, links then separator.
                        if (element.LinkType > LinkType.None)
                            if (element.IsDataVisible && _dataViewController.GetLinkToolStripMenu(element, tsmiOpenLinkedElement_Click).Any())
                            {
                                var menutext = element.LinkType
                                               == LinkType.Source
                                                   ? Resources.strUsedIn
                                                   : Resources.strUses;
                                var tsmiLinks = new ToolStripMenuItem(menutext, Resources.UsedByArrow) { Tag = element };
                                tsmiLinks.DropDownOpening += tsmiUse_DropDownOpening;
                                ctx.Items.Insert(hasOpen ? 1 : 0, tsmiLinks);
                                ctx.Items.Insert(index: 1, new ToolStripSeparator());
                            }

                        // The rename entry is added at the end for a single element whose name can
                        // be edited.
                        if (element.IsNameEditable)
                            ctx.Items.Add(
                                new ToolStripMenuItem(Resources.strButtonRename, Resources.RenameFolderHS,
                                                      tsmiRename_Click));
                    }

                    suspendSeparators.Dispose();
                    // Duplicate separators are merged only after every insert has been made.
                    ctx.removeDuplicateSeparators();

                    // Allow the system to actually paint the context menu (workaround to prevent flashing menu in certain scenarios)
                    Application.DoEvents();

                    // The control's own menu is restored before the cancel decision is made.
                    ContextMenuStrip = cms;

                    var cancel = !(selectedElements ?? Enumerable.Empty<DataPanelModel>())
                        .SequenceEqual(_dataViewController.GetSelectedModels()); // Abort, if another model has been selected in the meantime
                    ctx.ResumeLayout();
                    // An empty menu, or a selection that changed while the menu was being built,
                    // cancels the opening.
                    e.Cancel = cancel || ctx.Items.Count == 0;
                    if (!e.Cancel)
                        dgvDataView.Focus();
                }
            }
        }

        /// <summary>
        /// The submenu is rebuilt on each opening from the element stored in its Tag.
        /// </summary>
        private void tsmiUse_DropDownOpening(object sender, EventArgs e)
        {
            dgvDataView.ContextMenuStrip.SuspendLayout();
            var tsmi    = (ToolStripMenuItem)sender;
            var element = (DataPanelModel)tsmi.Tag;
            tsmi.DropDownItems.Clear();
            var menuItems = _dataViewController.GetLinkToolStripMenu(element, tsmiOpenLinkedElement_Click);
            tsmi.DropDownItems.AddRange(menuItems.ToArray());
            dgvDataView.ContextMenuStrip.ResumeLayout();
        }

        private void tsmiOpenLinkedElement_Click(object sender, EventArgs e)
        {
            _dataViewController.OpenLinkedElement(sender);
        }

        /// <summary>
        /// Acts only on a single selection. An element with a document is opened; otherwise editing
        /// is requested only when allowEdit is set, as it is for a double-click but not for the
        /// "Open" menu entry.
        /// </summary>
        private void OpenOrEditElement(bool allowEdit = false)
        {
            if (GetSelection(out var selectedItems) && selectedItems.Count == 1)
            {
                // Enter is detached while opening so that focus returning to the grid does not
                // select the element again.
                dgvDataView.Enter -= dgvDataView_Enter;
                var element = selectedItems.First();
                if (element.HasDocument)
                    _dataViewController.OpenDataPanelModel(element);
                else if (allowEdit)
                    _dataViewController.RequestEditing(element, this);
                dgvDataView.Enter += dgvDataView_Enter;
            }
        }

        /// <summary>
        /// Puts the name cell of the selected row into edit mode and clears the grid's ReadOnly so
        /// the edit can start. It returns false, so F2 continues to the base, when the selection is
        /// not a single element whose name can be edited.
        /// </summary>
        bool TryRenameItem()
        {
            if (GetSelection(out var selectedElements))
                if (selectedElements.Count == 1 && selectedElements.First().IsNameEditable)
                {
                    // Edit item name
                    var row = dgvDataView.Rows[dgvDataView.SelectedRows[0].Index];
                    dgvDataView.CurrentCell = row.Cells[colName.Index];
                    dgvDataView.ReadOnly    = false;
                    _inCellEdit             = true;
                    dgvDataView.BeginEdit(selectAll: true);
                    return true;
                }
            return false;
        }

        private void tsmiRename_Click(object sender, EventArgs e)
        {
            TryRenameItem();
        }

        /// <summary>
        /// In virtual mode the edited value arrives here rather than in a cell. The name is passed
        /// to the controller as a value-changed command.
        /// </summary>
        private void dgvDataView_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            _inCellEdit = false;
            // An empty name cancels the edit and is never sent to the controller.
            if (dgvDataView.CurrentCell.EditedFormattedValue as string == string.Empty)
            {
                // Rename to empty string
                dgvDataView.CancelEdit();
                return;
            }
            var model   = DisplayedElements[e.RowIndex];
            var newName = dgvDataView.CurrentCell.EditedFormattedValue as string;
            _dataViewController.AddValueChangedCommand(model, newName, this);
        }

        /// <summary>
        /// Runs the layout once the handle exists, since the size helper does nothing without a
        /// handle.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            OnSizeChanged();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            OnSizeChanged();
        }

        /// <summary>
        /// Example with the designer sizes (mode 82, function minimum 188): a 300 px header is
        /// below 82+188+60=330, so the search box gets 300-82-20=198 and the function combo 280. At
        /// 500 px the function combo keeps 188 and the search box gets 500-82-188-20=210.
        /// </summary>
        private void OnSizeChanged()
        {
            if (!IsHandleCreated || Width == 0 || Height == 0)
                return;
            SuspendLayout();

            // In a narrow header, the function combo gets the full row and the search box shares a
            // row with the mode combo; otherwise all three sit on one line.
            if (flpTop.Width < cmbMode.Width + cmbFunction.MinimumSize.Width + 60)
            {
                tbSearch.Width    = flpTop.Width - cmbMode.Width - 20;
                cmbFunction.Width = flpTop.Width - 20;
            }
            else
            {
                cmbFunction.Width = cmbFunction.MinimumSize.Width;
                tbSearch.Width = flpTop.Width - cmbMode.Width -
                                 cmbFunction.Width - 20;
            }

            // The info pane goes beside the grid when the control is wider than it is tall, and
            // below it otherwise. The saved ratio is applied again after each orientation change;
            // invalid distances are ignored.
            var orientation = scMain.Width > scMain.Height ? Orientation.Vertical : Orientation.Horizontal;
            if (scMain.Orientation != orientation)
                try
                {
                    scMain.Orientation = orientation;
                    scMain.SplitterDistance = scMain.Orientation == Orientation.Horizontal
                                                  ? Convert.ToInt32(RcSettings.Default.DataInfoSplitterHori * scMain.Height)
                                                  : Convert.ToInt32(RcSettings.Default.DataInfoSplitterVert * scMain.Width);
                }
                catch
                {
                    // ignored
                }

            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Focusing the info pane takes focus from the grid, so selected rows are then painted in
        /// ControlLight instead of Highlight.
        /// </summary>
        private void scMain_Panel2_MouseEnter(object sender, EventArgs e)
        {
            scMain.Panel2.Focus();
        }

        private void scMain_SplitterMoving(object sender, SplitterCancelEventArgs e)
        {
            // Only a drag by the user raises this event; setting SplitterDistance in code does not
            // mark the ratio for saving.
            _movedByUser = true;
        }

        private void cmbMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            _searchMode       = (SearchMode)cmbMode.SelectedIndex;
            // A mode change restarts the quiet timer, so the rows are filtered again with the new
            // mode after the delay, even when the search text is empty.
            _searchTextUpdate = (long)Kernel32Imports.GetTickCount64();
        }

        private void cmbFunction_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A function change redraws on the next idle pass without reloading Elements.
            _forceUpdate = true;
        }

        #endregion Handler

        #region Private Methods

        private bool GetSelection(out IList<DataPanelModel> list)
        {
            // null from getSelectedItems means nothing is selected; only then does this return
            // false.
            return (list = dgvDataView.getSelectedItems(DisplayedElements, out _)) != null;
        }

        /// <summary>
        /// Drops the selection through the controller, then returns focus to the search box for the
        /// next search.
        /// </summary>
        private void PerformDragDropCommand()
        {
            if (GetSelection(out var selectedElements))
            {
                _dataViewController.DropBoxElement(new DataPanelModelSet(selectedElements));
                setFocusToSearchBox();
            }
        }

        /// <summary>
        /// With no device, the whole selection is cleared; with a device, only that one is removed.
        /// deleteButtons removes the matching buttons, or all of them when no device is given.
        /// Every button that is kept is unchecked, and "show all" is checked.
        /// </summary>
        private void ClearDeviceFilter(bool deleteButtons = false, DataPanelModel device = null)
        {
            if (device == null)
                SelectedDevices.Clear();
            else
                SelectedDevices.Remove(device);
            tsDeviceFilter.SuspendLayout();
            // Counting starts at Count - 2 so that the trailing "show all" button is never touched
            // or removed; every other item is assumed to be a ToolStripButton.
            for (var i = tsDeviceFilter.Items.Count - 2; i >= 0; i--)
            {
                var item = (ToolStripButton)tsDeviceFilter.Items[i];
                if (deleteButtons)
                {
                    if (device == null || item.Tag is DataPanelModel model && model.Equals(device))
                    {
                        tsDeviceFilter.Items.RemoveAt(i);
                        continue;
                    }
                }
                item.Checked = false;
            }
            _tsbShowAllDevice.Checked = true;
            tsDeviceFilter.ResumeLayout();
        }

        /// <summary>
        /// The colour marks where the element came from: Info for a grid selection, and white for
        /// an element selected elsewhere that is not listed in the grid.
        /// </summary>
        private void SetInfo(DataPanelModel element, Color color)
        {
            var info = _dataViewController.GetInfos(element);

            ctrlInfo.BackColor = color;
            ctrlInfo.UpdateChannelInfo(info);
        }

        /// <summary>
        /// Lazy: each enumeration asks the controller for the images again.
        /// </summary>
        private IEnumerable<Image> GetCombinedBitmaps(IEnumerable<DataPanelModel> devices)
        {
            return devices.Select(x => _dataViewController.GetImage(x));
        }

        protected override void Dispose(bool disposing) 
        {
            // The grid's context menu is disposed even when called from the finalizer, and cleared
            // so that it cannot be used afterwards.
            dgvDataView.ContextMenuStrip?.Dispose();
            dgvDataView.ContextMenuStrip = null;

            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        #endregion Private Methods

        #region Designer

        private IContainer components;
        private SplitContainer scMain;
        private ChannelInfoCtrl ctrlInfo;
        private ToolStrip tsDeviceFilter;
        private ToolStrip tsTypeFilter;
        private MSRVirtualDataGridView dgvDataView;
        private ToolStripButton tsbDVShowAll;
        private ToolStripLabel tslCount;
        private ComboBox cmbFunction;
        private ComboBox cmbMode;
        private TextBox tbSearch;
        private FilteredTextBoxColumn colName;
        private FlowLayoutPanel flpTop;
        private TableLayoutPanel tlpTop;

        /// <summary>
        /// Designer layout: tlpTop is docked at the top with three rows (search row, device strip,
        /// type strip), and the split container fills the rest with the grid above or beside the
        /// info pane. The column order Name, Source, Description, Used gives the indexes 0 to 3 on
        /// which the painting, tooltip, width and filter code switch.
        /// </summary>
        private void InitializeComponent()
        {
            dgvDataView    = new MSRVirtualDataGridView();
            colName        = new FilteredTextBoxColumn();
            cmbMode        = new ComboBox();
            tbSearch       = new TextBox();
            cmbFunction    = new ComboBox();
            tsDeviceFilter = new ToolStrip();
            tsTypeFilter   = new ToolStrip();
            tsbDVShowAll   = new ToolStripButton();
            tslCount       = new ToolStripLabel();
            scMain         = new SplitContainer();
            ctrlInfo       = new ChannelInfoCtrl();
            flpTop         = new FlowLayoutPanel();
            tlpTop         = new TableLayoutPanel();
            var colSource      = new FilteredTextBoxColumn();
            var colDescription = new FilteredTextBoxColumn();
            var colUsed        = new FilteredTextBoxColumn();
            ((ISupportInitialize)dgvDataView).BeginInit();
            tsTypeFilter.SuspendLayout();
            ((ISupportInitialize)scMain).BeginInit();
            scMain.Panel1.SuspendLayout();
            scMain.Panel2.SuspendLayout();
            scMain.SuspendLayout();
            flpTop.SuspendLayout();
            tlpTop.SuspendLayout();
            SuspendLayout();
            //
            // colSource
            //
            colSource.DefaultHeaderCellType = typeof(FilteredHeaderCell);
            colSource.HeaderText            = "Source";
            colSource.Name                  = "colSource";
            colSource.ReadOnly              = true;
            colSource.SortMode              = DataGridViewColumnSortMode.Programmatic;
            colSource.Width                 = 140;
            //
            // colDescription
            //
            colDescription.DefaultHeaderCellType = typeof(FilteredHeaderCell);
            colDescription.HeaderText            = "Description";
            colDescription.Name                  = "colDescription";
            colDescription.ReadOnly              = true;
            colDescription.SortMode              = DataGridViewColumnSortMode.Programmatic;
            colDescription.Width                 = 200;
            //
            // colUsed
            //
            colUsed.DefaultHeaderCellType = typeof(FilteredHeaderCell);
            colUsed.HeaderText            = "Used";
            colUsed.Name                  = "colUsed";
            colUsed.ReadOnly              = true;
            colUsed.Width                 = 60;
            //
            // dgvDataView
            //
            dgvDataView.AllowUserToAddRows          = false;
            dgvDataView.AllowUserToDeleteRows       = false;
            dgvDataView.AllowUserToOrderColumns     = true;
            dgvDataView.AllowUserToResizeRows       = false;
            dgvDataView.BackgroundColor             = SystemColors.Window;
            dgvDataView.BorderStyle                 = BorderStyle.None;
            dgvDataView.CellBorderStyle             = DataGridViewCellBorderStyle.None;
            dgvDataView.ClipboardCopyMode           = DataGridViewClipboardCopyMode.Disable;
            dgvDataView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dgvDataView.Columns.AddRange(new DataGridViewColumn[] { colName, colSource, colDescription, colUsed });
            dgvDataView.Dock                     = DockStyle.Fill;
            dgvDataView.EditMode                 = DataGridViewEditMode.EditProgrammatically;
            dgvDataView.EnableHeadersVisualStyles = false;
            dgvDataView.Location                 = new Point(0, 0);
            dgvDataView.Name                     = "dgvDataView";
            dgvDataView.ReadOnly                 = true;
            dgvDataView.RowHeadersVisible        = false;
            dgvDataView.RowHeadersWidthSizeMode  = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dgvDataView.RowTemplate.Height       = 18;
            dgvDataView.SelectionMode            = DataGridViewSelectionMode.FullRowSelect;
            dgvDataView.ShowCellErrors           = false;
            dgvDataView.ShowEditingIcon          = false;
            dgvDataView.ShowRowErrors            = false;
            dgvDataView.Size                     = new Size(464, 319);
            dgvDataView.StandardTab              = true;
            dgvDataView.TabIndex                 = 3;
            dgvDataView.VirtualMode              = true;
            dgvDataView.GetFilterContents        += dgvDataView_GetFilterContents;
            dgvDataView.FilterUpdate             += dgvDataView_FilterUpdate;
            dgvDataView.HeaderContectMenuOpening += dgvDataView_HeaderContectMenuOpening;
            dgvDataView.onDragItem               += dgvDataView_onDragItem;
            dgvDataView.CellEndEdit              += dgvDataView_CellEndEdit;
            dgvDataView.CellMouseDoubleClick     += dgvDataView_CellMouseDoubleClick;
            dgvDataView.CellToolTipTextNeeded    += dgvDataView_CellToolTipTextNeeded;
            dgvDataView.CellValuePushed          += dgvDataView_CellValuePushed;
            dgvDataView.ColumnHeaderMouseClick   += dgvDataView_ColumnHeaderMouseClick;
            dgvDataView.SelectionChanged         += dgvDataView_SelectionChanged;
            dgvDataView.Enter                    += dgvDataView_Enter;
            //
            // colName
            //
            colName.DefaultHeaderCellType = typeof(FilteredHeaderCell);
            colName.HeaderText            = "Name";
            colName.Name                  = "colName";
            colName.ReadOnly              = true;
            colName.SortMode              = DataGridViewColumnSortMode.Programmatic;
            colName.Width                 = 200;
            //
            // cmbMode
            //
            cmbMode.DropDownStyle         =  ComboBoxStyle.DropDownList;
            cmbMode.Location              =  new Point(3, 3);
            cmbMode.Name                  =  "cmbMode";
            cmbMode.Size                  =  new Size(82, 21);
            cmbMode.TabIndex              =  1;
            cmbMode.SelectedIndexChanged  += cmbMode_SelectedIndexChanged;
            //
            // tbSearch
            //
            tbSearch.BorderStyle  =  BorderStyle.FixedSingle;
            tbSearch.Location     =  new Point(91, 4);
            tbSearch.Margin       =  new Padding(3, 4, 3, 3);
            tbSearch.Name         =  "tbSearch";
            tbSearch.Size         =  new Size(90, 20);
            tbSearch.TabIndex     =  2;
            tbSearch.TextChanged  += tbSearch_TextChanged;
            //
            // cmbFunction
            //
            cmbFunction.DropDownStyle        =  ComboBoxStyle.DropDownList;
            cmbFunction.Location             =  new Point(187, 3);
            cmbFunction.MinimumSize          =  new Size(188, 0);
            cmbFunction.Name                 =  "cmbFunction";
            cmbFunction.Size                 =  new Size(188, 21);
            cmbFunction.TabIndex             =  4;
            cmbFunction.SelectedIndexChanged += cmbFunction_SelectedIndexChanged;
            //
            // tsDeviceFilter
            //
            tsDeviceFilter.Dock        = DockStyle.None;
            tsDeviceFilter.GripStyle   = ToolStripGripStyle.Hidden;
            tsDeviceFilter.LayoutStyle = ToolStripLayoutStyle.Flow;
            tsDeviceFilter.Location    = new Point(0, 33);
            tsDeviceFilter.Name        = "tsDeviceFilter";
            tsDeviceFilter.Size        = new Size(1, 0);
            tsDeviceFilter.TabIndex    = 5;
            tsDeviceFilter.TabStop     = true;
            //
            // tsTypeFilter
            //
            tsTypeFilter.GripStyle = ToolStripGripStyle.Hidden;
            tsTypeFilter.Items.AddRange(new ToolStripItem[] { tsbDVShowAll, tslCount });
            tsTypeFilter.LayoutStyle = ToolStripLayoutStyle.Flow;
            tsTypeFilter.Location    = new Point(0, 33);
            tsTypeFilter.Name        = "tsTypeFilter";
            tsTypeFilter.Size        = new Size(464, 8);
            tsTypeFilter.TabIndex    = 6;
            tsTypeFilter.TabStop     = true;
            //
            // tsbDVShowAll
            //
            tsbDVShowAll.AutoToolTip =  false;
            tsbDVShowAll.Name        =  "tsbDVShowAll";
            tsbDVShowAll.Padding     =  new Padding(0, 0, 0, 1);
            tsbDVShowAll.Size        =  new Size(23, 5);
            tsbDVShowAll.Click       += tsbDVShowAll_Click;
            //
            // tslCount
            //
            tslCount.Alignment    = ToolStripItemAlignment.Right;
            tslCount.DisplayStyle = ToolStripItemDisplayStyle.Text;
            tslCount.Margin       = new Padding(0, 3, 0, 2);
            tslCount.Name         = "tslCount";
            tslCount.Size         = new Size(86, 15);
            tslCount.Text         = "toolStripLabel1";
            tslCount.Visible      = false;
            //
            // scMain
            //
            scMain.Dock        = DockStyle.Fill;
            scMain.Location    = new Point(0, 41);
            scMain.Name        = "scMain";
            scMain.Orientation = Orientation.Horizontal;
            scMain.Panel1.Controls.Add(dgvDataView);
            scMain.Panel1.RightToLeft = RightToLeft.No;
            scMain.Panel2.Controls.Add(ctrlInfo);
            scMain.Panel2.RightToLeft =  RightToLeft.No;
            scMain.Panel2.MouseEnter  += scMain_Panel2_MouseEnter;
            scMain.Size               =  new Size(464, 452);
            scMain.SplitterDistance   =  319;
            scMain.TabIndex           =  0;
            scMain.TabStop            =  false;
            scMain.SplitterMoving     += scMain_SplitterMoving;
            //
            // ctrlInfo
            //
            ctrlInfo.AutoScroll = true;
            ctrlInfo.BackColor  = Color.White;
            ctrlInfo.Dock       = DockStyle.Fill;
            ctrlInfo.Location   = new Point(0, 0);
            ctrlInfo.Name       = "ctrlInfo";
            ctrlInfo.Size       = new Size(464, 129);
            ctrlInfo.TabIndex   = 0;
            ctrlInfo.TabStop    = false;
            //
            // flpTop
            //
            flpTop.AutoSize     = true;
            flpTop.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            flpTop.Controls.Add(cmbMode);
            flpTop.Controls.Add(tbSearch);
            flpTop.Controls.Add(cmbFunction);
            flpTop.Dock     = DockStyle.Fill;
            flpTop.Location = new Point(3, 3);
            flpTop.Name     = "flpTop";
            flpTop.Size     = new Size(458, 27);
            flpTop.TabIndex = 8;
            //
            // tlpTop
            //
            tlpTop.AutoSize    = true;
            tlpTop.ColumnCount = 1;
            tlpTop.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tlpTop.Controls.Add(flpTop, 0, 0);
            tlpTop.Controls.Add(tsDeviceFilter, 0, 1);
            tlpTop.Controls.Add(tsTypeFilter, 0, 2);
            tlpTop.Dock     = DockStyle.Top;
            tlpTop.Location = new Point(0, 0);
            tlpTop.Name     = "tlpTop";
            tlpTop.RowCount = 3;
            tlpTop.RowStyles.Add(new RowStyle());
            tlpTop.RowStyles.Add(new RowStyle());
            tlpTop.RowStyles.Add(new RowStyle());
            tlpTop.Size     = new Size(464, 41);
            tlpTop.TabIndex = 7;
            //
            // DataViewCtrlEx
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode       = AutoScaleMode.Font;
            Controls.Add(scMain);
            Controls.Add(tlpTop);
            Name = "DataViewCtrlEx";
            Size = new Size(464, 493);
            ((ISupportInitialize)dgvDataView).EndInit();
            tsTypeFilter.ResumeLayout(false);
            tsTypeFilter.PerformLayout();
            scMain.Panel1.ResumeLayout(false);
            scMain.Panel2.ResumeLayout(false);
            ((ISupportInitialize)scMain).EndInit();
            scMain.ResumeLayout(false);
            flpTop.ResumeLayout(false);
            flpTop.PerformLayout();
            tlpTop.ResumeLayout(false);
            tlpTop.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion Designer
    }
}
