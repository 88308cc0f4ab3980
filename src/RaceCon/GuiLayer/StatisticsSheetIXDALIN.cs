/*
 * Shows a read-only grid of per-device logging channel counts and data rates for one group logger,
 * in a high-speed (HSL) variant or a standard-rate variant chosen at construction. Model
 * notifications and settings changes only set the mRebuildPending or mUpdatePending flags, and
 * onIdle acts on them later, and only while the sheet is visible; a rebuild always runs before an
 * update. rebuildStatisticsTable gathers a RecordingBlockMap per enabled platform logger and lays
 * out a fixed column order: label, one column per rate bit, sync, Total, spacer, one column per
 * logging container, then the overall data rate. updateStatisticsTable refills the rows from those
 * maps, and its helpers find their columns by counting back from the last column, so they depend
 * on that layout. Overall data-rate cells carry a Rates tag that the cell-painting handler draws
 * as a heatmap bar.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Linq;
using RaceCon.Common;
using RaceCon.Model;
using GardeVik;
using App.Properties;
using System.Drawing;
using RaceCon.Model.Devices;


namespace RaceCon.GuiLayer
{
    public sealed class StatisticsSheetIXDALIN : BaseSheet
    {
        /// <summary>
        /// Column header text for the overall data-rate column; its part before the last newline is
        /// reused as a prefix for each logging-container column header.
        /// </summary>
        private static readonly String strDataRateKb = Resources.strDataRateKb;

        // Rate bits removed from the computation base for the HSL sheet and for the standard sheet
        private const Int32 RateBitsRemovedForHsl = 0x000FFC00;
        /// <summary>
        /// Both masks are inverted and ANDed into the rate sets in rebuildStatisticsTable, so a set
        /// bit here hides that rate's column on the matching sheet variant.
        /// </summary>
        private const Int32 RateBitsRemovedForStd = 0x000003FE;

        /// <summary>
        /// Bold, left-aligned style for device header rows and the "Overall" row, with the
        /// column-header background so those rows read as section headings.
        /// </summary>
        private readonly DataGridViewCellStyle mDeviceRowCellStyle;
        /// <summary>
        /// Fixed at construction; chooses HSL or standard counts, limits and data rates throughout,
        /// and hides the sync column when true.
        /// </summary>
        private readonly Boolean forHslRates;

        /// <summary>
        /// Set by change notifications and consumed by onIdle; requests a refill of the rows with
        /// the existing columns.
        /// </summary>
        private Boolean mUpdatePending;
        /// <summary>
        /// Requests a full column rebuild, which also requests a row update when it finishes.
        /// </summary>
        private Boolean mRebuildPending;
        /// <summary>
        /// Row height used for the grid, 20% below the template's original height; computed once
        /// when the handle is created.
        /// </summary>
        private Int32 mRowHeight;

        // the logger depended statistical values. It contains all supported logger values (for visible and available loggers)
        private SamplingRateTypesLog allAvailableRates;
        /// <summary>
        /// Rates offered by every group logger, including loggers with logging disabled. It decides
        /// which rate columns are visible, while allAvailableRates decides which rate columns
        /// receive values.
        /// </summary>
        private SamplingRateTypesLog visibleAllAvailableRates;

        /// <summary>
        /// One RecordingBlockMap per platform logger that has logging enabled and at least one
        /// logging channel. Total rows sum over all of these maps.
        /// </summary>
        private readonly Dictionary<BoxElement, RecordingBlockMap> configuredLoggers;
        /// <summary>
        /// Distinct devices recorded by any configured logger, kept sorted; each one gets its own
        /// block of rows.
        /// </summary>
        private readonly List<Device> allRecordedDevices;

        private IContainer components;
        private HeaderPanel pnlHeader;
        private ExDataGridView dgvData;

        /// <summary>
        /// The constructor only builds controls and styles; no data is read until the handle is
        /// created and onIdle runs.
        /// </summary>
        public StatisticsSheetIXDALIN(BaseView view, GroupLogger dataLogger, Boolean _forHslRates) : base(view, dataLogger)
        {
            mDeviceRowCellStyle = new DataGridViewCellStyle();
            configuredLoggers = new Dictionary<BoxElement, RecordingBlockMap>();
            allRecordedDevices = new List<Device>();
            forHslRates = _forHslRates;

            InitializeComponent();

            // Selection colours are set equal to the normal colours, so a selected cell looks the
            // same as an unselected one in this read-only grid.
            dgvData.DefaultCellStyle.SelectionBackColor = dgvData.DefaultCellStyle.BackColor = SystemColors.Window;
            dgvData.DefaultCellStyle.SelectionForeColor = dgvData.DefaultCellStyle.ForeColor = SystemColors.WindowText;

            mDeviceRowCellStyle.Font = new Font(dgvData.Font, FontStyle.Bold);
            mDeviceRowCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            // Device rows take the column-header background, and their selection colours match it
            // as well.
            mDeviceRowCellStyle.SelectionBackColor = mDeviceRowCellStyle.BackColor = dgvData.ColumnHeadersDefaultCellStyle.BackColor;
            mDeviceRowCellStyle.SelectionForeColor = mDeviceRowCellStyle.ForeColor = SystemColors.WindowText;

            pnlHeader.HeaderImage = dataLogger.Parent.getImageSmall3D();
            pnlHeader.GetContextMenuItems += onGetContextMenuItems;
        }

        /// <summary>
        /// Returns false for every element, whatever it is.
        /// </summary>
        public override Boolean IsSupported(Object element)
        {
            return false;
        }

        public override void onIdle(UInt32 idleCounter)
        {
            // Pending flags stay set while the sheet is hidden, so the work runs on the first idle
            // call after it becomes visible.
            if (!Visible)
                return;
            if( mRebuildPending )
            {
                // Both flags are cleared because the rebuild sets mUpdatePending again at its end,
                // so the update below runs in this same idle call.
                mRebuildPending = mUpdatePending = false;
                rebuildStatisticsTable();
            }
            if (mUpdatePending)
            {
                mUpdatePending = false;
                updateStatisticsTable();
            }
        }

        /// <summary>
        /// Sorts notifications by element kind into a rebuild (the column layout or the device list
        /// may change) or a lighter update (only values change). Element kinds not listed here just
        /// pass to the base class.
        /// </summary>
        public override void ElementUpdate(BoxElement boxElement, BoxElementAction action)
        {
            // List Device (or LoggingGroup) based on full scan so that each list entry represents one logging blueprint
            if (boxElement is Device)
                updateDevice(boxElement, action);
            else if (boxElement is LoggingGroupC60ECU)
                updateLoggingGroupC60ECU(boxElement, action);
            else if (boxElement is LoggingContainer)
            {
                // Creating or deleting a logging container changes the number of container
                // columns, so that needs a rebuild; any other container action only needs a value
                // update.
                if (action == BoxElementAction.ElementCreated || action == BoxElementAction.ElementDeleted)
                    mRebuildPending = true;
                else
                    mUpdatePending = true;
            }
            else if (boxElement is LoggingChannel || boxElement is RaceCon.Model.Devices.LoggingChannelC60.LCConditionRef)
            {
                // e.g. Toggle HSL-rate
                mRebuildPending = true;
            }

            // The base handling runs for every element kind, after the flags above are set.
            base.ElementUpdate(boxElement, action);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            dgvData.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            // For example, a template height of 22 gives 22 - (Int32)(4.4) = 22 - 4 = 18 pixels.
            mRowHeight = dgvData.RowTemplate.Height - (Int32)(dgvData.RowTemplate.Height * 0.2);
            mRebuildPending = true;
            // Forces the first rebuild and update right away when the sheet is already visible;
            // otherwise the pending flag waits for a later idle call.
            onIdle(0);

            // Keeps this subscription until Dispose removes it.
            RcSettings.Default.PropertyChanged += new PropertyChangedEventHandler(Default_PropertyChanged);
        }

        /// <summary>
        /// Read-only view of the HSL/standard choice made at construction.
        /// </summary>
        public bool ForHslRates { get => forHslRates; }

        // --------------------------------------------------------
        // Member Routines
        // --------------------------------------------------------

        private void BuildComputationBase()
        {
            // Rebuilds all computation state from nothing on each call, so loggers that were
            // removed or disabled drop out.
            allAvailableRates = 0;
            visibleAllAvailableRates = 0;
            configuredLoggers.Clear();
            allRecordedDevices.Clear();
            foreach (PlatformLogger platformLogger in BoxElement.getVehicle().getDirectBoxElementList<PlatformLogger>())
            {
                GroupLogger groupLogger = platformLogger.getDirectBoxElement<GroupLogger>();
                if (groupLogger == null) // should not happen anymore after dev. V4.0
                    continue;
                else
                {
                    // Every group logger adds to the visible-column set, even when its logging is
                    // disabled.
                    SamplingRateTypesLog groupLoggerAvailRates = groupLogger.GetAvailableLoggingRates();    // if there was a contol that adds reference to RecordingStructureRate, should think about filtering RC38H which supports HSL only.

                    visibleAllAvailableRates |= groupLoggerAvailRates;

                    // Only loggers that have logging enabled and at least one LoggingChannel
                    // contribute values, a map and devices.
                    if (platformLogger.EnableLogging && groupLogger.getBoxElement<LoggingChannel>() != null)
                    {
                        allAvailableRates |= groupLoggerAvailRates;

                        RecordingBlockMap rbm = new RecordingBlockMap(platformLogger);
                        // Keyed by the platform logger; updateStatisticsTable looks up this
                        // sheet's own logger here.
                        configuredLoggers[platformLogger] = rbm;
                        foreach (Device device in rbm.getDevices())
                        {
                            // The same device can appear under several loggers, and it is listed
                            // once.
                            if (!allRecordedDevices.Contains(device))
                                allRecordedDevices.Add(device);
                        }
                    }
                }
            }
            // Sort the device list once to prevent sorting within every call of updateStatisticsTable()
            allRecordedDevices.Sort();
        }

        private void rebuildStatisticsTable()
        {
            dgvData.SuspendLayout();
            try
            {
                // Rows are cleared before columns, because the update pass adds rows again against
                // the new column set.
                dgvData.Rows.Clear();
                dgvData.Columns.Clear();
                // Column 0 holds the row labels (Channels, Total, Limit, device names) and gets
                // the Fill width.
                dgvData.Columns.Add(null, string.Empty);
                dgvData.Columns[dgvData.ColumnCount - 1].MinimumWidth = 120;

                Int32 normalColumnCount = 0;

                BuildComputationBase();

                // Filter available rates and visibleAllAvailableRates
                SamplingRateTypesLog rateFilter = ~(SamplingRateTypesLog)(forHslRates ? RateBitsRemovedForHsl : RateBitsRemovedForStd);
                // The filter is applied after BuildComputationBase because that method resets both
                // rate sets.
                allAvailableRates &= rateFilter;
                visibleAllAvailableRates &= rateFilter;

                // This makes one column per single rate bit, doubling from Rate_1_us up to
                // Rate_1000_ms. Every bit gets a column, even hidden ones, so later code can find
                // a rate's column from its bit position.
                for (SamplingRateTypesLog rates = SamplingRateTypesLog.Rate_1_us; rates <= SamplingRateTypesLog.Rate_1000_ms; rates = (SamplingRateTypesLog)((Int32)rates << 1))
                {
                    // The rate loop shifts one bit per step, so column k+1 belongs to the k-th
                    // rate bit. UpdateChannelCountCols uses the same loop to place its values.
                    Int32 colIndex = dgvData.Columns.Add(null, SamplingRate.toRateToString(rates));
                    Boolean visible = (visibleAllAvailableRates & rates) != 0;
                    normalColumnCount += visible ? 1 : 0;
                    dgvData.Columns[colIndex].Visible = visible;
                }

                dgvData.Columns.Add(null, "sync");
                // The sync column exists on both variants, so that offsets counted from the end
                // stay the same, but it is shown only on the standard sheet.
                dgvData.Columns[dgvData.ColumnCount - 1].Visible = !forHslRates;
                normalColumnCount += forHslRates ? 0 : 1;

                dgvData.Columns.Add(null, "Total");

                // fix-width (=5) spacer column before LC data-rate columns
                dgvData.Columns.Add(null, null);
                DataGridViewColumn spacerCol = dgvData.Columns[dgvData.ColumnCount - 1];
                // Separates the rate and count columns from the data-rate columns. It is counted
                // in the offsets used by UpdateSyncRateCol and UpdateTotalCol.
                spacerCol.MinimumWidth = spacerCol.Width = 5;

                // One column per logging container of this sheet's element. Their header text is
                // filled in later by updateStatisticsTable.
                foreach( LoggingContainer lc in BoxElement.getDirectBoxElementList<LoggingContainer>() )
                {
                    dgvData.Columns.Add(null, string.Empty);
                    dgvData.Columns[dgvData.ColumnCount - 1].HeaderCell.Style.WrapMode = DataGridViewTriState.True;
                }

                dgvData.Columns.Add(null, strDataRateKb);
                dgvData.Columns[dgvData.ColumnCount - 1].HeaderCell.Style.WrapMode = DataGridViewTriState.True;

                // Every column is made non-sortable, because sorting would break the fixed
                // grouping of rows per device. Column 0 fills the remaining width and is
                // left-aligned; the others size to their contents and are right-aligned.
                foreach (DataGridViewColumn column in dgvData.Columns)
                {
                    column.SortMode = DataGridViewColumnSortMode.NotSortable;
                    column.DefaultCellStyle.Alignment = (column.Index == 0 ? DataGridViewContentAlignment.MiddleLeft : DataGridViewContentAlignment.MiddleRight);
                    column.AutoSizeMode = (column.Index > 0 ? DataGridViewAutoSizeColumnMode.AllCells : DataGridViewAutoSizeColumnMode.Fill);
                }
                dgvData.Columns[0].HeaderCell.Style.Font = new Font(dgvData.Font, FontStyle.Bold);

                dgvData.RowTemplate.Height = mRowHeight;
                // Makes sure new values fill the freshly built columns in the same idle call.
                mUpdatePending = true;
            }
            finally
            {
                dgvData.ResumeLayout();

                // Runs even if the rebuild throws, so updateStatisticsTable is never blocked for
                // good.
                mInitialized = true;
            }
        }

        private void Default_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A change of the sampling-rate unit setting only requests an update pass; any other
            // settings property is ignored.
            if (e.PropertyName == @"SamplingRateUnit")
                mUpdatePending = true;
        }

        /// <summary>
        /// Two decimals each. For example, min 1.5 and max 2.25 give "1.50 - 2.25", and equal
        /// values give one number.
        /// </summary>
        private static String GetDataRateStr(Double min, Double max)
        {
            if( min != max )
                return min.ToString(@"F2") + @" - " + max.ToString(@"F2");
            else
                return min.ToString(@"F2");
        }

        /// <summary>
        /// Fills the sync column for one device block. The Limit row is at rowIndex+2, the Total
        /// row (summed over all configured loggers) at rowIndex+1, and this logger's count at
        /// rowIndex.
        /// </summary>
        private void UpdateSyncRateCol(Int32 lcCnt, Int32 rowIndex, Device device, RecordingBlockMap recordingBlockMap)
        {
            // Example with 2 containers and 5 columns after sync: ColumnCount - 6 lands on sync,
            // because the data-rate, 2 container, spacer and Total columns all follow it.
            Int32 colIdx = dgvData.ColumnCount - (1 + lcCnt + 3); // extra std rate col sync; extra std rate col total; extra spacer col
            DataGridViewCell target = dgvData.Rows[rowIndex + 2].Cells[colIdx];
            Int32 maxVal = device.getDataLoggingSyncChannelsMax();
            target.Value = maxVal;
            // A negative limit means there is no limit. The cell shows "---", and Int32.MaxValue
            // keeps the comparisons below from ever flagging an excess.
            if (maxVal < 0)
            {
                maxVal = Int32.MaxValue;
                target.Value = @"---";
            }
            Int32 totalValue = 0;
            foreach (RecordingBlockMap rbm in configuredLoggers.Values)
                totalValue += rbm.getSyncRateCount(device);
            target = dgvData.Rows[rowIndex + 1].Cells[colIdx];
            target.Value = totalValue;
            // Passes whether the count exceeds the limit; the Total row and this logger's row are
            // both checked against the same device limit.
            FM40StatisticsCtrl.setCellState(target, (totalValue > maxVal));
            target = dgvData.Rows[rowIndex].Cells[colIdx];
            totalValue = recordingBlockMap.getSyncRateCount(device);
            target.Value = totalValue;
            FM40StatisticsCtrl.setCellState(target, (totalValue > maxVal));
        }

        /// <summary>
        /// Same three-row pattern as UpdateSyncRateCol, using channel counts and limits for the
        /// chosen HSL or standard mode.
        /// </summary>
        private void UpdateTotalCol(Int32 lcCnt, Int32 rowIndex, Device device, RecordingBlockMap recordingBlockMap)
        {
            // Counting back from the end, the data-rate column, the container columns and the
            // spacer come after Total, so this lands on Total.
            Int32 colIdx = dgvData.ColumnCount - (1 + lcCnt + 2); // extra std rate col total; extra spacer col
            DataGridViewCell target = dgvData.Rows[rowIndex + 2].Cells[colIdx];
            Int32 maxVal = device.getDataLoggingChannelsMax(forHslRates);
            target.Value = maxVal;
            if (maxVal < 0)
            {
                maxVal = Int32.MaxValue;
                target.Value = @"---";
            }
            Int32 totalValue = 0;
            foreach (RecordingBlockMap rbm in configuredLoggers.Values)
                totalValue += rbm.getChannelsCount(device, forHslRates);
            target = dgvData.Rows[rowIndex + 1].Cells[colIdx];
            target.Value = totalValue;
            FM40StatisticsCtrl.setCellState(target, (totalValue > maxVal));
            target = dgvData.Rows[rowIndex].Cells[colIdx];
            totalValue = recordingBlockMap.getChannelsCount(device, forHslRates);
            target.Value = totalValue;
            FM40StatisticsCtrl.setCellState(target, (totalValue > maxVal));
        }

        /// <summary>
        /// Fills one column per rate bit for a device block, then fills the sync column (standard
        /// sheet only) and the Total column. availableRates holds only this sheet's group logger
        /// rates, while allAvailableRates covers all enabled loggers.
        /// </summary>
        private void UpdateChannelCountCols(Int32 lcCnt, Int32 rowIndex, SamplingRateTypesLog availableRates, Device device, RecordingBlockMap recordingBlockMap)
        {
            Int32 colIdx = 0;
            for( SamplingRateTypesLog currentRate = SamplingRateTypesLog.Rate_1_us; currentRate <= SamplingRateTypesLog.Rate_1000_ms; currentRate = (SamplingRateTypesLog)((Int32)currentRate << 1) )
            {
                if((currentRate & allAvailableRates) != 0)  // Ensures that we will update only columns for rates supported by group logger (rate for rsr100khz will only be supported by rc38/rc32 loggers, for rc7mm it will be 0)
                {
                    // colIdx moves for every rate bit, even skipped ones, so colIdx+1 always
                    // matches the column made in the rebuild loop.
                    DataGridViewCell target = dgvData.Rows[rowIndex + 2].Cells[colIdx + 1];
                    Int32 maxVal = device.getDataLoggingLimit(currentRate);
                    target.Value = maxVal;
                    if (maxVal < 0)
                    {
                        maxVal = Int32.MaxValue;
                        target.Value = @"---";
                    }
                    Int32 totalMin = 0;
                    Int32 totalMax = 0;
                    foreach (RecordingBlockMap rbm in configuredLoggers.Values)
                    {
                        // Each logger reports a min/max range per rate; the ranges are summed
                        // across loggers. For example, ranges 2-4 and 3-3 give "5 - 7".
                        rbm.getRateCount(device, currentRate, out Int32 min, out Int32 max);
                        totalMin += min;
                        totalMax += max;
                    }
                    target = dgvData.Rows[rowIndex + 1].Cells[colIdx + 1];
                    target.Value = totalMin == totalMax ? totalMin.ToString() : string.Format(@"{0} - {1}", totalMin, totalMax);
                    // The cell is flagged if either end of the summed range exceeds the device
                    // limit.
                    FM40StatisticsCtrl.setCellState(target, totalMin > maxVal || totalMax > maxVal);

                    // This logger's own row is filled only for rates its group logger offers;
                    // otherwise the cell stays blank.
                    if ((currentRate & availableRates) != 0)    // Is available only in rc7mm
                    {
                        recordingBlockMap.getRateCount(device, currentRate, out Int32 min, out Int32 max);
                        target = dgvData.Rows[rowIndex].Cells[colIdx + 1];
                        target.Value = min == max ? min.ToString() : string.Format(@"{0} - {1}", min, max);
                        FM40StatisticsCtrl.setCellState(target, min > maxVal || max > maxVal);
                    }
                }
                colIdx++;
            }

            // Sync counts are skipped on the HSL sheet, where the sync column is hidden.
            if(!forHslRates)
                UpdateSyncRateCol(lcCnt, rowIndex, device, recordingBlockMap);

            UpdateTotalCol(lcCnt, rowIndex, device, recordingBlockMap);
        }

        /// <summary>
        /// Writes one data-rate range per logging container into the container columns of a single
        /// row. A null device gives the values for the whole logger (the Overall block).
        /// </summary>
        private void UpdateLcDataRates(Int32 rowIndex, List<LoggingContainer> lcList, RecordingBlockMap recordingBlockMap, Device device = null)
        {
            // The first container column; the container columns sit just before the last column.
            Int32 colIdx = dgvData.ColumnCount - (1 + lcList.Count);
            foreach (LoggingContainer lc in lcList)
            {
                DataGridViewCell target = dgvData.Rows[rowIndex].Cells[colIdx];
                recordingBlockMap.getDataRate(out Double minValue, out Double maxValue, forHslRates ? RateRequestType.Hsl : RateRequestType.Standard, false, device, lc);

                target.Value = GetDataRateStr(minValue, maxValue);

                // Column visibility follows each container's own visibility flag and is set again
                // on every row update.
                dgvData.Columns[colIdx++].Visible = lc.isObjectVisible(true);
            }
        }

        /// <summary>
        /// Fills the last column. For a device block, rowIndex holds this logger's rate, rowIndex+1
        /// the total over all loggers and rowIndex+2 the device limit. For the Overall block
        /// (device null), rowIndex holds the logger's rate and rowIndex+1 the system limit.
        /// </summary>
        private void UpdateOverallDataRate(Int32 rowIndex, RecordingBlockMap recordingBlockMap, Device device = null)
        {
            Int32 colIdx = dgvData.ColumnCount - 1;

            RateRequestType rrt = forHslRates ? RateRequestType.Hsl : RateRequestType.Standard;

            DataGridViewCell target = dgvData.Rows[rowIndex + 1].Cells[colIdx];
            Double systemMaxValue;

            if (device == null)
            {
                target = dgvData.Rows[rowIndex + 1].Cells[colIdx];
                // Without a device, the limit is the system-wide maximum of the platform logger
                // that owns this sheet's element.
                systemMaxValue = ((PlatformLogger)BoxElement.getDevice()).getSystemDataRateMax(forHslRates);
            }
            else
            {
                target = dgvData.Rows[rowIndex + 1].Cells[colIdx];
                systemMaxValue = device.getDataLoggingDataRateMax(forHslRates);

                target.Value = systemMaxValue.ToString(@"F2");
                if (Double.IsNaN(systemMaxValue) || systemMaxValue <= 0)
                {
                    target.Value = @"---";
                    target.Tag = null;
                }

                Double totalMinValue = 0;
                Double totalMaxValue = 0;
                // Sums each configured logger's data rate for this device into a range shown on
                // the Total row.
                foreach (RecordingBlockMap rbm in configuredLoggers.Values)
                {
                    rbm.getDataRate(out Double minValue, out Double maxValue, rrt, false, device);
                    totalMinValue += minValue;
                    totalMaxValue += maxValue;
                }
                String str = GetDataRateStr(totalMinValue, totalMaxValue);
                target.Value = str;
                // The Tag stores percentages of the limit for the heatmap. For example, totals
                // 50-80 with a limit of 200 become 25% and 40%. There is no tag when the limit is
                // zero or less.
                target.Tag = systemMaxValue > 0 ? new Rates(totalMinValue * 100 / systemMaxValue, totalMaxValue * 100 / systemMaxValue, str ) : null;

                // Moves on to the Limit row, which the shared code below fills.
                target = dgvData.Rows[rowIndex + 2].Cells[colIdx];
            }
            target.Value = systemMaxValue.ToString(@"F2");
            // A NaN or non-positive limit is shown as "---", and the cell gets no heatmap tag.
            if (Double.IsNaN(systemMaxValue) || systemMaxValue <= 0)
            {
                target.Value = @"---";
                target.Tag = null;
            }

            // This logger's own data rate for the device, or for the whole logger when device is
            // null, goes into the first row of the block.
            recordingBlockMap.getDataRate(out Double minMemoryDataRate, out Double maxMemoryDataRate, rrt, false, device);
            target = dgvData.Rows[rowIndex].Cells[colIdx];
            String memStr = GetDataRateStr(minMemoryDataRate, maxMemoryDataRate);
            target.Value = memStr;
            target.Tag = systemMaxValue > 0 ? new Rates(minMemoryDataRate * 100 / systemMaxValue, maxMemoryDataRate * 100 / systemMaxValue, memStr) : null;
        }
        /// <summary>
        /// Rebuilds all rows from the maps collected by the last rebuild. It does nothing until a
        /// rebuild has set mInitialized, and it clears the flag while it runs.
        /// </summary>
        private void updateStatisticsTable()
        {
            if(!mInitialized)
                return; // ..we are not ready for this yet

            try
            {
                mInitialized = false;

                dgvData.SuspendLayout();

                dgvData.Rows.Clear();

                GroupLogger groupLogger = (GroupLogger)BoxElement;
                PlatformLogger platformLogger = groupLogger.getParent<PlatformLogger>();
                SamplingRateTypesLog availableRates = groupLogger.GetAvailableLoggingRates();

                pnlHeader.LabelText = string.Format(@"{0} {1}", platformLogger, forHslRates ? Resources.strHSLStats: Resources.strStats);

                // update LC names
                List<LoggingContainer> lcList = groupLogger.getDirectBoxElementList<LoggingContainer>();
                // Container column headers are renamed here, and not in the rebuild, so that
                // renaming a container needs only an update. The data-rate header text must
                // contain a newline, because the prefix is cut at its last one.
                Int32 dgvColIdx = dgvData.ColumnCount - (1 + lcList.Count);
                foreach (LoggingContainer lc in lcList)
                    dgvData.Columns[dgvColIdx++].HeaderText = strDataRateKb.Substring(0, strDataRateKb.LastIndexOf('\n')) + lc.Name;

                // Display configuration entries if there is is at least one logging channel
                if (!configuredLoggers.TryGetValue(platformLogger, out RecordingBlockMap recordingBlockMap) || recordingBlockMap.Count == 0)
                {
                    dgvData.Rows.Add(2);
                    dgvData.Columns[0].HeaderText = string.Empty;
                    return;
                }

                Int32 rowIndex = 0;
                foreach (Device device in allRecordedDevices)
                {
                    // The HSL sheet lists only devices that report HSL channel support; the
                    // standard sheet lists every recorded device.
                    if (forHslRates == false || device.GetSupportedHslChannels(0) > 0)
                    {
                        rowIndex = dgvData.Rows.Count;
                        // The first listed device has no heading row of its own; its name goes
                        // into the column 0 header instead.
                        if (rowIndex == 0)
                            dgvData.Columns[0].HeaderText = device.Name;
                        else
                        {
                            // Add MsrDevice row setting individual style
                            dgvData.Rows.Add();
                            DataGridViewRow deviceRow = dgvData.Rows[rowIndex];
                            deviceRow.DefaultCellStyle = mDeviceRowCellStyle;
                            deviceRow.Cells[0].Value = device.Name;

                            rowIndex++;
                        }

                        // Add 3 rows for distributed channels and limits
                        dgvData.Rows.Add(3);
                        dgvData.Rows[rowIndex+0].Cells[0].Value = Resources.strChannels;
                        dgvData.Rows[rowIndex+1].Cells[0].Value = Resources.strTotal;
                        // With a single configured logger the Total row would repeat the Channels
                        // row, so it stays hidden.
                        dgvData.Rows[rowIndex+1].Visible = configuredLoggers.Count > 1;
                        dgvData.Rows[rowIndex+2].Cells[0].Value = Resources.strLimit;

                        UpdateChannelCountCols(lcList.Count, rowIndex, availableRates, device, recordingBlockMap);

                        UpdateLcDataRates(rowIndex, lcList, recordingBlockMap, device);

                        UpdateOverallDataRate(rowIndex, recordingBlockMap, device);
                    }
                }

                // Add 3 rows for total channels and limits
                rowIndex = dgvData.Rows.Count;
                // The Overall block has a heading row, then Channels and Limit rows. rowIndex is
                // advanced past the heading, so the helpers below write to Channels and Limit.
                dgvData.Rows.Add(3);
                dgvData.Rows[rowIndex].DefaultCellStyle = mDeviceRowCellStyle;
                dgvData.Rows[rowIndex++].Cells[0].Value = Resources.strOverall;
                dgvData.Rows[rowIndex+0].Cells[0].Value = Resources.strChannels;
                dgvData.Rows[rowIndex+1].Cells[0].Value = Resources.strLimit;

                UpdateLcDataRates(rowIndex, lcList, recordingBlockMap);

                UpdateOverallDataRate(rowIndex, recordingBlockMap);
            }
            finally
            {
                dgvData.ResumeLayout();

                mInitialized = true;

                // Runs after layout resumes, so that column widths fit the values just written.
                dgvData.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
            }
        }

        private void dgvData_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Only the last (overall data-rate) column is painted here; every other cell uses
            // default painting.
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || e.ColumnIndex != dgvData.ColumnCount-1)
            {
                e.Handled = false;
                return;
            }

            Rates rates = dgvData[e.ColumnIndex, e.RowIndex].Tag as Rates;

            // Cells without a Rates tag, such as "---" limits and label rows, fall back to default
            // painting.
            if(rates == null)
            {
                e.Handled = false;
                return;
            }

            e.Handled = true;

            Rectangle rect = e.CellBounds;

            // The cell background is cleared first, because default painting is skipped.
            e.Graphics.FillRectangle(System.Drawing.SystemBrushes.Window, rect);

            // Shrinks the area by 2 pixels on the left and right and 1 pixel at the top and
            // bottom, so the bar does not touch neighbouring cells.
            rect.Inflate(-2, -1);

            // Draws the bar from the worst-case and best-case percentages, with the range text at
            // the far edge.
            HeatmapBar.Draw(e.Graphics, rect, rates.WorstCase, false, dgvData.Font, rates.Text, StringAlignment.Far, rates.BestCase, true);
        }
        private void updateDevice(BoxElement boxElement, BoxElementAction action)
        {
            // Triggering changes and new blueprints only change values. Adding or deleting
            // elements can change the device list, so those trigger a rebuild. Other actions are
            // ignored.
            switch (action)
            {
                case BoxElementAction.TriggeringChanged:
                case BoxElementAction.BlueprintCreated:
                    mUpdatePending = true;
                    break;
                case BoxElementAction.ElementAdded:
                case BoxElementAction.ElementDeleted:
                    mRebuildPending = true;
                    break;
            }
        }

        private void updateLoggingGroupC60ECU(BoxElement boxElement, BoxElementAction action)
        {
            // Ignored when an update is already pending or when the group is not under this
            // sheet's element.
            if (mUpdatePending || !boxElement.isChild(BoxElement))
                return;

            switch (action)
            {
                case BoxElementAction.TriggeringChanged:
                    mUpdatePending = true;
                    break;
            }
        }

        private void InitializeComponent()
        {
            dgvData = new ExDataGridView();
            pnlHeader = new HeaderPanel();
            ((ISupportInitialize)dgvData).BeginInit();
            pnlHeader.SuspendLayout();
            SuspendLayout();
            // 
            // dgvData
            // 
            dgvData.AllowUserToAddRows = false;
            dgvData.AllowUserToDeleteRows = false;
            dgvData.AllowUserToResizeColumns = false;
            dgvData.AllowUserToResizeRows = false;
            dgvData.BackgroundColor = Color.White;
            dgvData.BorderStyle = BorderStyle.None;
            dgvData.CausesValidation = false;
            dgvData.CellBorderStyle = DataGridViewCellBorderStyle.None;
            dgvData.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dgvData.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dgvData.Dock = DockStyle.Fill;
            dgvData.EnableHeadersVisualStyles = false;
            dgvData.GridColor = SystemColors.Window;
            dgvData.Location = new Point(0, 20);
            dgvData.MultiSelect = false;
            dgvData.Name = "dgvData";
            dgvData.ReadOnly = true;
            dgvData.RowHeadersVisible = false;
            dgvData.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dgvData.ShowCellErrors = false;
            dgvData.ShowCellToolTips = false;
            dgvData.ShowEditingIcon = false;
            dgvData.ShowRowErrors = false;
            dgvData.Size = new Size(619, 297);
            dgvData.TabIndex = 4;
            dgvData.CellPainting += new DataGridViewCellPaintingEventHandler(dgvData_CellPainting);
            // 
            // pnlHeader
            // 
            pnlHeader.Controls.Add(dgvData);
            pnlHeader.Dock = DockStyle.Fill;
            pnlHeader.Location = new Point(0, 0);
            pnlHeader.Name = "pnlHeader";
            pnlHeader.Size = new Size(619, 317);
            pnlHeader.TabIndex = 2;
            // 
            // StatisticsSheetIXDALIN
            // 
            BackColor = SystemColors.Control;
            Controls.Add(pnlHeader);
            Name = "StatisticsSheetIXDALIN";
            Size = new Size(619, 317);
            ((ISupportInitialize)dgvData).EndInit();
            pnlHeader.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Removes the settings handler added in OnHandleCreated. Removing a newly created delegate
        /// still works, because delegates compare equal by target and method.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            RcSettings.Default.PropertyChanged -= new PropertyChangedEventHandler(Default_PropertyChanged);
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Needed because of Tag conversion to String by DataGridViewCell.
        /// </summary>
        private sealed class Rates
        {
            /// <summary>
            /// Percentage of the limit for the lower end of the range, stored as a float for
            /// HeatmapBar.
            /// </summary>
            public readonly Single BestCase;
            /// <summary>
            /// Percentage of the limit for the upper end of the range; this drives the main bar
            /// length.
            /// </summary>
            public readonly Single WorstCase;
            /// <summary>
            /// Range text shown inside the bar.
            /// </summary>
            public readonly String Text;

            /// <summary>
            /// The first argument is the minimum and the second the maximum, both as percentages;
            /// they are narrowed to Single.
            /// </summary>
            public Rates(Double bestCase, Double worstCase, String text)
            {
                BestCase = Convert.ToSingle(bestCase);
                WorstCase = Convert.ToSingle(worstCase);
                Text = text;
            }
        }
    }
}
