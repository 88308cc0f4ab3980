/*
 * Shows a read-only virtual grid of a device's measurement channels, with the device voltage and
 * current readings in a collapsible header. dgvChannels_FilterUpdate rebuilds mChannels from this
 * element's PinChannelMsi descendants, keeping only Physical, PhysicalFiltered and Other channels
 * whose parent is a MeasurementSourceBase outside the listed source kinds. It then applies the
 * active column filters and the current sort to fill mDisplayedChannels, whose count sets the
 * grid's RowCount. In virtual mode the grid asks for each cell through
 * dgvChannels_CellValueNeeded, which indexes mDisplayedChannels by row. Model notifications only
 * set flags that onIdle consumes later, a timer refreshes readings, and no handler does work until
 * OnLoad sets mInitialized.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using NORREFEN.Ixdalin.Designer.Common;
using Common;
using GardeVik;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using ToolStripButton = System.Windows.Forms.ToolStripButton;

namespace RaceCon.GuiLayer
{
    /// <summary>
    ///     Displays the Sensor Information Sheet for Platform and Logger Devices
    /// </summary>
    public sealed partial class PlatformLoggerSensorInfoSheet : MeasurementBaseSheet
    {
        #region Constants

        /// <summary>
        /// Name looked up among the CalibrationItemsContainer's children in OnLoad; updateValues
        /// also matches channels against this exact Name to pick the voltage label, so both uses
        /// depend on this one constant.
        /// </summary>
        private const string strChannelDeviceVoltageC60 = "ub";

        /// <summary>
        /// Same role as the voltage constant, but for the current label; updateValues formats this
        /// reading with plain ToString instead of one decimal.
        /// </summary>
        private const string strChannelDeviceCurrencyC60 = "iecu_unit";

        #endregion

        #region Columns

        /// <summary>
        /// Member order must match the order colName..colUnit are added to dgvChannels in
        /// InitializeComponent, because column indexes are cast to and from this enum; for example
        /// (int)Columns.Value is 6, the seventh column colValue. Reordering either side scrambles
        /// cell contents, filtering and sorting.
        /// </summary>
        private enum Columns
        {
            Name,
            Pin,
            Connector,
            ChannelType,
            RangeMonType,
            EvalModule,
            Value,
            Unit
        }

        #endregion

        #region Field definitions

        /// <summary>
        /// Keeps the current sort column and direction between sorts and rebuilds; it also writes
        /// the sort glyphs into dgvChannels' header cells.
        /// </summary>
        private readonly ChannelComparer mChannelComparer;

        /// <summary>
        /// Every channel that passed the type and parent rule in the last rebuild, before column
        /// filters; filter choices are listed from here, so one column's filter does not narrow the
        /// choices offered by another.
        /// </summary>
        private readonly List<PinChannelMsi> mChannels = new List<PinChannelMsi>();

        /// <summary>
        /// The grid rows in display order: mChannels after column filters, sorted by
        /// mChannelComparer. Grid row i is element i here, which CellValueNeeded, selection,
        /// type-ahead search and double-click all rely on.
        /// </summary>
        private readonly List<PinChannelMsi> mDisplayedChannels = new List<PinChannelMsi>();

        /// <summary>
        /// Filled in OnLoad with at most two channels, the voltage and current readings found by
        /// name; when neither exists it stays empty and the header labels keep their empty text.
        /// </summary>
        private readonly List<Channel> mC60Values = new List<Channel>();

        /// <summary>
        /// Set by ElementUpdate for adds, removes, hides and source renames; onIdle clears it and
        /// runs one full rebuild, so a burst of notifications costs only one rebuild.
        /// </summary>
        private bool mForceFilterUpdate;

        /// <summary>
        /// Set by any Hide notification; onIdle repaints the grid only when no full rebuild is
        /// pending.
        /// </summary>
        private bool mForceInvalidate;

        #endregion

        #region Constructor/Destructor

        /// <summary>
        /// InitializeComponent must run before the comparer is built, because ChannelComparer's
        /// constructor reads dgvChannels.Columns[0]; swapping the two lines would hand it a null
        /// grid.
        /// </summary>
        public PlatformLoggerSensorInfoSheet(BaseView view, BoxElement c60)
            : base(view, c60)
        {
            this.InitializeComponent();
            this.mChannelComparer = new ChannelComparer(this.dgvChannels);
        }

        /// <summary>
        /// Needs the same ordering as the public constructor; it passes no view or element to the
        /// base.
        /// </summary>
        private PlatformLoggerSensorInfoSheet()
        {
            this.InitializeComponent();
            this.mChannelComparer = new ChannelComparer(this.dgvChannels);
        }
        #endregion

        #region Event handling

        /// <summary>
        /// Consumes the flags set by ElementUpdate outside the notification itself. Example: an Add
        /// and a Hide in the same idle period set both flags, and only the rebuild branch runs.
        /// </summary>
        public override void onIdle(uint idleCounter)
        {
            base.onIdle(idleCounter);

            if (this.mForceFilterUpdate)
            {
                // Both flags are cleared here because the rebuild resets the rows, which repaints
                // the grid anyway.
                this.mForceFilterUpdate = this.mForceInvalidate = false;
                this.dgvChannels_FilterUpdate(this, EventArgs.Empty);
            }
            else if (this.mForceInvalidate)
            {
                this.mForceInvalidate = false;
                this.dgvChannels.Invalidate();
            }
        }

        /// <summary>
        /// Acts only while the project model is dirty and OnLoad has finished. For changes under
        /// this sheet's element it gathers the affected channels, drops those the grid would never
        /// show, and hands the rest to addMeasurements or removeMeasurements while scheduling a
        /// rebuild. A rename of the element itself refreshes the header texts, any Hide schedules a
        /// repaint, and base.ElementUpdate runs in every case, outside the dirty check.
        /// </summary>
        public override void ElementUpdate(BoxElement element, BoxElementAction action)
        {
            Box project = BoxElement.mBox as Box;

            if (project.Model.IsDirty && this.mInitialized)
            {
                // Only descendants of this sheet's element count here; the rename-of-self and Hide
                // checks further down do not depend on this test.
                if (element.isChild(this.BoxElement))
                {
                    switch (action)
                    {
                        case BoxElementAction.Add:
                        case BoxElementAction.AddRange:
                        case BoxElementAction.Change:
                        {
                            if (element is PinChannelMsi || element is MeasurementSourceBase)
                            {
                                // Collects the PinChannelMsi elements of the changed element,
                                // which may be a single channel or a whole measurement source.
                                List<PinChannelMsi> tList = element.getBoxElementList<PinChannelMsi>();

                                // Walks backwards so RemoveAt(i) never shifts entries still to be
                                // visited; continue keeps a channel, RemoveAt drops it. Example:
                                // for [A, B, C] with B rejected, i=2 keeps C, i=1 removes B, i=0
                                // keeps A.
                                for (int i = tList.Count - 1; i >= 0; --i)
                                {
                                    PinChannelMsi tChannel = tList[i];
                                    MeasurementSourceBase tParent = tChannel.Parent as MeasurementSourceBase;

                                    // Same keep rule as dgvChannels_FilterUpdate: only Physical,
                                    // PhysicalFiltered and Other channels whose parent is a
                                    // MeasurementSourceBase outside the listed kinds; the Remove
                                    // branch repeats it, so a change must be made in all three
                                    // places.
                                    switch (tChannel.Type)
                                    {
                                        case ChannelType.Physical:
                                        case ChannelType.PhysicalFiltered:
                                        case ChannelType.Other:
                                        {
                                            //exclude virtual channels
                                            if (!(tParent == null || tParent is VehicleMeasurementSource
                                                                  || tParent is ConditionSourceBase
                                                                  || tParent is ConditionalSourceFunction
                                                                  || tParent is MathSource
                                                                  || tParent is LEDSource))
                                                continue;

                                            tList.RemoveAt(i);
                                            break;
                                        }
                                        default:
                                        {
                                            //exclude special channel type none and special
                                            tList.RemoveAt(i);
                                            break;
                                        }
                                    }
                                }
                                // When every channel was rejected, neither the base call nor the
                                // rebuild happens.
                                if (tList.Count > 0)
                                {
                                    this.addMeasurements(tList);
                                    // The grid itself is rebuilt later in onIdle, not here.
                                    this.mForceFilterUpdate = true;
                                }
                            }
                            break;
                        }
                        case BoxElementAction.Remove:
                        {
                            // Unlike Add and Change, a Pin is accepted here as well, so channels
                            // collected from a removed pin are also taken off.
                            if (element is PinChannelMsi || element is MeasurementSourceBase || element is Pin)
                            {
                                List<PinChannelMsi> tList = element.getBoxElementList<PinChannelMsi>();

                                // Same backward filter as the Add branch, with the same keep rule.
                                for (int i = tList.Count - 1; i >= 0; --i)
                                {
                                    PinChannelMsi tChannel = tList[i];
                                    MeasurementSourceBase tParent = tChannel.Parent as MeasurementSourceBase;

                                    switch (tChannel.Type)
                                    {
                                        case ChannelType.Physical:
                                        case ChannelType.PhysicalFiltered:
                                        case ChannelType.Other:
                                        {
                                            //exclude virtual channels
                                            if (!(tParent == null || tParent is VehicleMeasurementSource
                                                                  || tParent is ConditionSourceBase
                                                                  || tParent is ConditionalSourceFunction
                                                                  || tParent is MathSource
                                                                  || tParent is LEDSource))
                                                continue;

                                            tList.RemoveAt(i);
                                            break;
                                        }
                                        default:
                                        {
                                            //exclude special channel type none and special
                                            tList.RemoveAt(i);
                                            break;
                                        }
                                    }
                                }
                                if (tList.Count > 0)
                                {
                                    // Only channels that would have been shown are passed on; the
                                    // rebuild is again deferred to onIdle.
                                    this.removeMeasurements(tList);
                                    this.mForceFilterUpdate = true;
                                }
                            }
                            break;
                        }
                        case BoxElementAction.Hide:
                        {
                            // No channels are collected for Hide; the deferred rebuild drops
                            // hidden channels through removeInvisibleObjectsForGUI.
                            if (element is PinChannelMsi || element is MeasurementSourceBase || element is Pin)
                            {
                                this.mForceFilterUpdate = true;
                            }
                            break;
                        }
                        case BoxElementAction.Rename:
                        {
                            // Only a rename of a MeasurementSourceBase under this element
                            // schedules a rebuild; renamed channels or pins are not handled in
                            // this branch.
                            if (element is MeasurementSourceBase)
                            {
                                this.mForceFilterUpdate = true;
                            }
                            break;
                        }
                    }
                }
                // Both header texts include the element's string form, so a rename of this sheet's
                // own element rewrites them.
                if (element == this.BoxElement)
                {
                    if (action == BoxElementAction.Rename)
                    {
                        updateDeviceInfo();
                    }
                }
                // Applies to Hide of any element in the project, not only those under this sheet's
                // element.
                if (action == BoxElementAction.Hide)
                {
                    this.mForceInvalidate = true;
                }
            }
            // Non-visible elements still need to do this -> see comment in method
            base.ElementUpdate(element, action);
        }

        /// <summary>
        /// Mirrors a selection made elsewhere into the grid: from the selected elements it keeps
        /// channels under this element that are currently displayed and selects them.
        /// dgvChannels_SelectionChanged raises selections with this sheet as sender, which is how
        /// the early return recognizes them.
        /// </summary>
        public override void ElementSelect(object sender,
                                           BoxElementSet boxElementSet,
                                           SelectionChangeMode selectionChangeMode)
        {
            // Avoid reverse action when we select the BoxElement from this Window.
            if (sender == this)
                return;

            List<PinChannelMsi> tList = new List<PinChannelMsi>();

            foreach (BoxElement element in boxElementSet.Keys)
            {
                // Channels that are filtered out or hidden are skipped, so setSelectedItems only
                // gets items that have a row; IndexOf is a linear scan per selected element.
                if (element is PinChannelMsi tChannel && tChannel.isChild(this.BoxElement)
                    && this.mDisplayedChannels.IndexOf(tChannel) != -1)
                {
                    tList.Add(tChannel);
                }
            }

            this.dgvChannels.setSelectedItems(this.mDisplayedChannels, tList, 0);

            base.ElementSelect(sender, boxElementSet, selectionChangeMode);
        }

        /// <summary>
        ///     Population of the already created Window with data.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            //Gui events should not occur, should InitializeComponents fail
            void ReportObjectNull(string message)
            {
                // Writes a fatal log entry with the given text and adds a user-facing error to
                // MessageModel; the helpers only report, and each caller decides whether to
                // return.
                RcLogger.Fatal(this, message + " This is likely the cause of issue #15542.");
                MessageModel.AddLogMessage(LogLevel.Error, App.Properties.Resources.strErrInfoSheet);
            }

            void ReportFieldNull(string field)
            {
                // Builds text such as "PlatformLoggerSensorInfoSheet.pnlFixedHeader is null in
                // OnLoad." with nameof, so renaming a field keeps the message in step.
                ReportObjectNull($"{nameof(PlatformLoggerSensorInfoSheet)}.{field} is null in OnLoad.");
            }

            base.OnLoad(e);

            // Everything after this needs live model data, so in the designer only the base OnLoad
            // runs.
            if (this.DesignMode)
                return;

            // Each early return here leaves mInitialized false, so every handler that tests it
            // stays inactive for the life of the sheet.
            if (this.pnlFixedHeader == null)
            {
                ReportFieldNull(nameof(this.pnlFixedHeader));
                return;
            }
            if (this.BoxElement == null)
            {
                ReportFieldNull(nameof(this.BoxElement));
                return;
            }

            try
            {
                // Update header panel
                this.pnlFixedHeader.HeaderImage = this.BoxElement.getImageSmall3D();
                this.pnlFixedHeader.GetContextMenuItems += this.onGetContextMenuItems;
                // The collapsed header is as tall as its image, or 16 pixels when there is no
                // image.
                this.pnlFixedHeader.CollapsedHeight = this.pnlFixedHeader.HeaderImage?.Height ?? 16;

                // Initialize device info
                this.updateDeviceInfo();

                //Cast the BoxElement to platform to get the context object Logger or Platform
                if (!(this.BoxElement is Platform))
                {
                    // At this point the header image and texts are already set; only the channel
                    // part stays unloaded.
                    ReportObjectNull($"{nameof(PlatformLoggerSensorInfoSheet)}.{nameof(BoxElement)} is not a Platform.");
                    return;
                }

                // The two device readings are looked up among this container's children.
                CalibrationItemsContainer tContainer = this.BoxElement.getDirectBoxElement<CalibrationItemsContainer>();

                if (tContainer == null)
                {
                    ReportObjectNull(
                        $"{nameof(PlatformLoggerSensorInfoSheet)}.{nameof(BoxElement)}'s {nameof(CalibrationItemsContainer)} is null.");
                    return;
                }

                // Collect device voltage and current values
                this.mC60Values.Clear();
                // A reading that is not found is simply not added; its label then stays empty
                // because updateValues never writes it.
                ChannelECU tC60Value = tContainer.ChildElements.find<ChannelECU>(strChannelDeviceVoltageC60, false);
                if (tC60Value != null)
                {
                    this.mC60Values.Add(tC60Value);
                }
                tC60Value = tContainer.ChildElements.find<ChannelECU>(strChannelDeviceCurrencyC60, false);
                if (tC60Value != null)
                {
                    this.mC60Values.Add(tC60Value);
                }

                // Prepare columns
                if (this.colRangeMonType == null)
                {
                    ReportFieldNull(nameof(this.colRangeMonType));
                }
                else
                {
                    // The Diagnosis column is only shown when the platform supports range
                    // monitoring; its values are still computed for filtering and sorting.
                    this.colRangeMonType.Visible = ((Platform)this.BoxElement).supportsDiagRangeMonitoring();
                }

                // Add new data and initialize contents
                this.dgvChannels_FilterUpdate(this, EventArgs.Empty);
                // The rebuild just above filled mChannels, so the later
                // addMeasurements(this.mChannels) receives the eligible channels; run before the
                // rebuild, that call would get an empty list.
                this.addMeasurements(this.mC60Values);
                this.addMeasurements(this.mChannels);

                if (this.dgvChannels == null)
                {
                    ReportFieldNull(nameof(this.dgvChannels));
                }
                else
                {
                    // Leaves the freshly created rows with nothing selected.
                    this.dgvChannels.ClearSelection();
                }

                // Set last, only after all steps succeeded; until then ElementUpdate,
                // CellValueNeeded, the update timer and header clicks do nothing.
                this.mInitialized = true;
            }
            catch (NullReferenceException nullReferenceException)
            {
                // A NullReferenceException anywhere in the try block is reported instead of
                // propagating, and mInitialized stays false.
                ReportObjectNull(nullReferenceException.Message);
            }
        }

        /// <summary>
        ///     Updating all widgets on update timer event
        /// </summary>
        protected sealed override void onUpdateTimer()
        {
            // updateValues has its own guards; after that the Value column is invalidated each
            // tick so CellValueNeeded re-reads the measured values.
            this.updateValues();

            if (this.mInitialized)
            {
                this.dgvChannels.InvalidateColumn((int) Columns.Value);
            }
        }

        private void OnSearchForItem(object sender, MSRVirtualDataGridView.SearchForItemEventArgs e)
        {
            // Type-ahead search: picks the first displayed row, in the current sort order, whose
            // Name starts with the typed text ignoring case; with no match e.Index is left as it
            // was.
            for (int i = 0; i < this.mDisplayedChannels.Count; ++i)
            {
                if (this.mDisplayedChannels[i].Name.StartsWith(e.Value, StringComparison.OrdinalIgnoreCase))
                {
                    e.Index = i;
                    break;
                }
            }
        }

        private void updateValues()
        {
            // No work while not initialized, hidden, or while the form holding the sheet is
            // minimized.
            if (!this.mInitialized || !this.Visible || (this.TopLevelControl != null && (this.TopLevelControl as Form).WindowState == FormWindowState.Minimized))
                return;

            // Column index 5 only exists when the grid has at least six columns, so this check
            // guards the invalidate.
            if (this.dgvChannels.Columns.Count > (int) Columns.EvalModule)
            {
                this.dgvChannels.InvalidateColumn((int) Columns.EvalModule);
            }

            foreach (Channel channel in this.mC60Values)
            {
                if (channel.Name == strChannelDeviceVoltageC60)
                {
                    // One decimal in the current culture, for example 13.84 becomes "13.8"; "---"
                    // while the measurement is not valid.
                    this.tbxDeviceVoltage.Text = channel.isMeasuredValueValid()
                                                     ? channel.getValue(true).ToString("f1")
                                                     : "---";
                }
                else if (channel.Name == strChannelDeviceCurrencyC60)
                {
                    // Plain ToString of the double, for example 125.5 stays "125.5", again "---"
                    // while invalid.
                    this.tbxDeviceCurrency.Text = channel.isMeasuredValueValid()
                                                     ? channel.getValue(true).ToString()
                                                     : "---";
                }
            }
        }

        /// <summary>
        /// Virtual-mode value provider: row index maps directly into mDisplayedChannels; requests
        /// before initialization or for rows outside the list get no value.
        /// </summary>
        private void dgvChannels_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            if (!this.mInitialized || e.RowIndex < 0 || e.RowIndex >= this.mDisplayedChannels.Count)
                return;

            PinChannelMsi tChannel = this.mDisplayedChannels[e.RowIndex];

            DataGridViewRow row = this.dgvChannels.Rows[e.RowIndex];
            FilteredTextBoxCell cell = row.Cells[e.ColumnIndex] as FilteredTextBoxCell;

            // A channel whose data is not visible shows only its Name; every other column of that
            // row gets a null value.
            bool isDataVisible = tChannel.isDataVisible(false);

            if (!isDataVisible && e.ColumnIndex > (int) Columns.Name)
            {
                cell = null;
                e.Value = null;
                return;
            }

            // The row's text color is taken from the channel on every cell request, so color
            // changes show at the next repaint.
            Color rowColor = tChannel.GetForegroundColor(true);
            row.DefaultCellStyle.ForeColor = rowColor;

            Pin parent = tChannel.getParent<Pin>();

            switch ((Columns) e.ColumnIndex)
            {
                case Columns.Name:
                {
                    e.Value = tChannel.Name;
                    break;
                }
                case Columns.Pin:
                {
                    // The Pin cell shows the parent Pin's image when the channel sits under a Pin,
                    // and no image otherwise.
                    cell.Images = parent != null ? new[] {parent.getImageSmall2D()} : null;
                    e.Value = tChannel.Pin;
                    break;
                }
                case Columns.Connector:
                {
                    e.Value = tChannel.getConnectorName();
                    break;
                }
                case Columns.ChannelType:
                {
                    // get the enum description for gui
                    e.Value = EnumDesc.GetDescription(tChannel.Type);
                    break;
                }
                case Columns.RangeMonType:
                {
                    PinAnalogBase ch = tChannel.getParent<PinAnalogBase>();
                    // "enabled" when the channel has an analog pin parent with range monitoring
                    // on, otherwise empty; the filter and filter-content code build the same
                    // string, so the three must stay identical.
                    string value = ch != null && ch.RangeMon.State ? "enabled" : string.Empty;

                    e.Value = value;
                    break;
                }
                case Columns.EvalModule:
                {
                    MeasurementSourceBase measuremtSource = tChannel.getParent<MeasurementSourceBase>();
                    cell.Images = new[] {measuremtSource.getImageSmall2D()};

                    e.Value = tChannel.EvalModuleType;
                    break;
                }
                case Columns.Value:
                {
                    // Default shown while the measurement is not valid: text "---" with the
                    // offline image.
                    e.Value = "---";
                    cell.Images = new[] { App.Properties.CachedResources.condition_offline };

                    if (tChannel.isMeasuredValueValid())
                    {
                        double value = tChannel.getValue(true);
                        // For verbal conversion the value is cast to long and used as the
                        // dictionary key, for example 1.0 becomes key 1; the image is
                        // condition_false for exactly 0 and condition_true for anything else.
                        if (tChannel.isVerbalConversion())
                        {
                            e.Value = tChannel.getVerbalDict()[(long)value];
                            cell.Images = new[] { value == 0 ? App.Properties.CachedResources.condition_false : App.Properties.CachedResources.condition_true };
                        }
                        else
                        {
                            // "N" gives group separators and two decimals in the current culture,
                            // for example 1234.5 becomes "1,234.50" in an English culture; the
                            // filter code uses the same format so filter entries match the shown
                            // text.
                            e.Value = value.ToString(@"N");
                        }
                    }
                    break;
                }
                case Columns.Unit:
                {
                    e.Value = tChannel.Unit;
                    break;
                }
            }
        }

        /// <summary>
        /// Sorts on a left click in a column header once the sheet is initialized; the selection is
        /// carried over to the rows' new positions.
        /// </summary>
        private void dgvChannels_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (!this.mInitialized || e.Button != MouseButtons.Left)
                return;

            DataGridViewColumn column = this.dgvChannels.Columns[e.ColumnIndex];

            // Clicks in the rightmost square of the header, as wide as the header is high, are not
            // sorts; with width 100 and height 20, any X above 80 returns here.
            if (e.X > column.Width - column.HeaderCell.Size.Height)
                return;

            // Get selected items from last sorting
            List<PinChannelMsi> tSelectedItems = new List<PinChannelMsi>(this.dgvChannels.SelectedRows.Count);
            // Captures the selected channels before sorting, because the sort changes which
            // channel sits at each row index.
            for (int i = this.dgvChannels.SelectedRows.Count - 1; i >= 0; --i)
            {
                int index = this.dgvChannels.SelectedRows[i].Index;
                if (index <= this.mDisplayedChannels.Count)
                {
                    tSelectedItems.Add(this.mDisplayedChannels[index]);
                }
            }

            // Sort all channels
            this.mChannelComparer.setSortIndex(e.ColumnIndex);
            // setSortIndex has just flipped the direction (same column) or switched to the new
            // column ascending.
            this.mDisplayedChannels.Sort(this.mChannelComparer);

            // Select items from last sorting
            if (tSelectedItems.Count > 0)
            {
                // The first restored item replaces the selection through selectSingleRow; every
                // further item is added to it.
                for (int i = 0; i < tSelectedItems.Count; i++)
                {
                    int index = this.mDisplayedChannels.IndexOf(tSelectedItems[i]);
                    if (i == 0)
                    {
                        this.dgvChannels.selectSingleRow(index, true);
                    }
                    else
                    {
                        this.dgvChannels.selectMultipleRows(index);
                    }
                }
            }

            // Repaints so the virtual grid requests all cells again in the new order.
            this.dgvChannels.Refresh();
        }

        private void dgvChannels_SelectionChanged(object sender, EventArgs e)
        {
            // Selection changes made while the grid lacks focus, such as those from ElementSelect,
            // are not sent back to the project.
            if (!this.Visible || !this.dgvChannels.Focused)
                return;

            IList<PinChannelMsi> tSelectedItems = this.dgvChannels.getSelectedItems(this.mDisplayedChannels, out int _);
            if (tSelectedItems == null)
                return;

            // Passes this sheet as sender, which makes ElementSelect skip the echo.
            BoxElement.mBox.selectedBoxElementSet(this,
                                                  new BoxElementSet(tSelectedItems.ToArray()));
        }

        /// <summary>
        /// Full rebuild in three steps: collect the visible, eligible channels into mChannels,
        /// remove those rejected by any active column filter, then sort into mDisplayedChannels and
        /// reset the grid's row count. onIdle and OnLoad call it directly, and the grid raises it
        /// when a filter changes.
        /// </summary>
        private void dgvChannels_FilterUpdate(object sender, EventArgs e)
        {
            // Update displayed channels
            List<PinChannelMsi> tChannels = BoxElement.removeInvisibleObjectsForGUI(VisibilityType.ProjectAndDataView,
                                                                                    this.BoxElement
                                                                                    .getBoxElementList<PinChannelMsi>());
            // Rebuilt from scratch each time, so channels that vanished from the model also vanish
            // here.
            this.mChannels.Clear();

            // Walking backwards leaves mChannels in reverse model order, which is harmless because
            // the displayed list is sorted afterwards; channel types not listed fall through the
            // switch and are dropped.
            for (int i = tChannels.Count - 1; i >= 0; --i)
            {
                PinChannelMsi tChannel = tChannels[i];
                switch (tChannel.Type)
                {
                    case ChannelType.Physical:
                    case ChannelType.PhysicalFiltered:
                    case ChannelType.Other:
                    {
                        //exclude virtual channels
                        MeasurementSourceBase tParent = tChannel.Parent as MeasurementSourceBase;
                        if (!(tParent == null || tParent is VehicleMeasurementSource
                                              || tParent is ConditionSourceBase
                                              || tParent is ConditionalSourceFunction
                                              || tParent is MathSource
                                              || tParent is LEDSource))
                            this.mChannels.Add(tChannel);

                        break;
                    }
                }
            }

            // Filters work on a copy so mChannels keeps every eligible channel for the filter
            // choice lists.
            List<PinChannelMsi> tFilteredChannels = new List<PinChannelMsi>(this.mChannels);

            //Filter Channels
            for (int i = 0; i < this.dgvChannels.Columns.Count; ++i)
            {
                // Only FilteredTextBoxColumns with a Tag take part; a channel is dropped as soon
                // as any one active column filters it, so filters combine as AND.
                if (!(this.dgvChannels.Columns[i] is FilteredTextBoxColumn tColumn) || tColumn.Tag == null)
                    continue;

                for (int j = tFilteredChannels.Count - 1; j >= 0; --j)
                {
                    PinChannelMsi tChannel = tFilteredChannels[j];

                    // Each case builds the text the same way CellValueNeeded displays it, so a
                    // filter entry chosen from the shown values matches.
                    switch (tColumn.Index)
                    {
                        case (int) Columns.Name:
                        {
                            if (!tColumn.isFiltered(tChannel.Name))
                                continue;

                            tFilteredChannels.RemoveAt(j);
                            break;
                        }
                        case (int) Columns.Pin:
                        {
                            if (!tColumn.isFiltered(tChannel.Pin))
                                continue;

                            tFilteredChannels.RemoveAt(j);
                            break;
                        }
                        case (int) Columns.Connector:
                        {
                            if (!tColumn.isFiltered(tChannel.getConnectorName()))
                                continue;

                            tFilteredChannels.RemoveAt(j);
                            break;
                        }
                        case (int) Columns.ChannelType:
                        {
                            if (!tColumn.isFiltered(EnumDesc.GetDescription(tChannel.Type)))
                                continue;

                            tFilteredChannels.RemoveAt(j);
                            break;
                        }
                        case (int) Columns.RangeMonType:
                        {
                            PinAnalogBase ch = tChannel.getParent<PinAnalogBase>();
                            string value = ch != null && ch.RangeMon.State
                                               ? "enabled"
                                               : string.Empty;

                            if (!tColumn.isFiltered(value))
                                continue;

                            tFilteredChannels.RemoveAt(j);
                            break;
                        }
                        case (int) Columns.EvalModule:
                        {
                            if (!tColumn.isFiltered(tChannel.EvalModuleType))
                                continue;

                            tFilteredChannels.RemoveAt(j);
                            break;
                        }
                        case (int) Columns.Value:
                        {
                            if (!tColumn.isFiltered(
                                    tChannel.isMeasuredValueValid()
                                        ? tChannel.getValue(true).ToString("N")
                                        : "---"))
                                continue;

                            tFilteredChannels.RemoveAt(j);
                            break;
                        }
                        case (int) Columns.Unit:
                        {
                            if (!tColumn.isFiltered(tChannel.Unit))
                                continue;

                            tFilteredChannels.RemoveAt(j);
                            break;
                        }
                    }
                }
            }

            // The readonly list is refilled in place and sorted with the comparer's current column
            // and direction, so the user's sort survives every rebuild.
            this.mDisplayedChannels.Clear();
            this.mDisplayedChannels.AddRange(tFilteredChannels);
            this.mDisplayedChannels.Sort(this.mChannelComparer);

            // init after clearing/resetting the list
            this.dgvChannels.Rows.Clear();
            // After clearing, the virtual grid gets exactly one row per displayed channel; with no
            // channels it is empty.
            this.dgvChannels.RowCount = this.mDisplayedChannels.Count;
        }

        /// <summary>
        /// Fills the filter choice dictionary for the requested column from mChannels, all eligible
        /// channels rather than only those displayed. Keys are the shown texts, so duplicate values
        /// collapse into one entry; for ChannelType the entry holds the enum value instead of its
        /// text.
        /// </summary>
        private void dgvChannels_GetFilterContents(object sender,
                                                   MSRVirtualDataGridView.FilterContentEventArgs e)
        {
            for (int i = 0; i < this.mChannels.Count; ++i)
            {
                PinChannelMsi tChannel = this.mChannels[i];
                switch (e.ColIndex)
                {
                    case (int)Columns.Name:
                    {
                        e.FilterContents[tChannel.Name] = tChannel.Name;
                        break;
                    }
                    case (int)Columns.Pin:
                    {
                        e.FilterContents[tChannel.Pin] = tChannel.Pin;
                        break;
                    }
                    case (int)Columns.Connector:
                    {
                        e.FilterContents[tChannel.getConnectorName()] = tChannel.getConnectorName();
                        break;
                    }
                    case (int)Columns.ChannelType:
                    {
                        e.FilterContents[EnumDesc.GetDescription(tChannel.Type)] = tChannel.Type;
                        break;
                    }
                    case (int)Columns.RangeMonType:
                    {
                        PinAnalogBase ch = tChannel.getParent<PinAnalogBase>();
                        string value = ch != null && ch.RangeMon.State
                            ? "enabled"
                            : string.Empty;

                        e.FilterContents[value] = value;
                        break;
                    }
                    case (int)Columns.EvalModule:
                    {
                        e.FilterContents[tChannel.EvalModuleType] = tChannel.EvalModuleType;
                        break;
                    }
                    case (int)Columns.Value:
                    {
                        string value = tChannel.isMeasuredValueValid()
                            ? tChannel.getValue(true).ToString("N")
                            : "---";
                        e.FilterContents[value] = value;
                        break;
                    }
                    case (int)Columns.Unit:
                    {
                        e.FilterContents[tChannel.Unit] = tChannel.Unit;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Opens the row's measurement source in the main view, but only when a main view
        /// controller exists and the source's data is visible.
        /// </summary>
        private void dgvChannels_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= this.mDisplayedChannels.Count)
                return;

            IMainViewController tMainViewController = this.GetView<BaseView>().MainViewController;
            if (tMainViewController == null)
                return;

            //only visible - with open permission - non visible are removed by contex menu event
            MeasurementSourceBase tSource = this.mDisplayedChannels[e.RowIndex].getParent<MeasurementSourceBase>();
            if (!tSource.isDataVisible(true))
                return;

            tMainViewController.open(this.mDisplayedChannels[e.RowIndex].getParent<MeasurementSourceBase>());
        }

        #endregion

        #region Helpers

        private void updateDeviceInfo()
        {
            // Both texts start with the element's string form, which is why a rename of the
            // element calls this method again.
            this.pnlFixedHeader.LabelText = $@"{this.BoxElement} {App.Properties.Resources.strDevInfo}";
            this.pnlVarHeader.LabelText = $@"{this.BoxElement} {App.Properties.Resources.strChannels}";
        }

        /// <summary>
        /// The designer container is only disposed when disposing is true; the base always runs
        /// afterwards.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.components?.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Comparer

        /// <summary>
        /// Orders channels by one grid column at a time, ascending or descending; ties in any
        /// column except Name fall back to Name.
        /// </summary>
        private sealed class ChannelComparer : IComparer<PinChannelMsi>
        {
            private readonly DataGridView mDGV;

            /// <summary>
            /// Starts at 0, Name ascending, matching the glyph the constructor sets.
            /// </summary>
            private int mSortIndex;

            private bool mIsDescending;

            public ChannelComparer(DataGridView dgv)
            {
                this.mDGV = dgv;
                // Shows the ascending glyph on the Name column from the start, before any click.
                this.mDGV.Columns[this.mSortIndex].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
            }

            public int Compare(PinChannelMsi x, PinChannelMsi y)
            {
                // Same reference returns equal without reading any property.
                if (x == y)
                    return 0;

                int tResult = 0;

                switch (this.mSortIndex)
                {
                    case (int) Columns.Name:
                    {
                        // String CompareTo is culture-sensitive, so the order follows the current
                        // culture's rules.
                        tResult = x.Name.CompareTo(y.Name);
                        break;
                    }
                    case (int) Columns.Pin:
                    {
                        tResult = x.Pin.CompareTo(y.Pin);
                        break;
                    }
                    case (int) Columns.Connector:
                    {
                        tResult = x.getConnectorName().CompareTo(y.getConnectorName());
                        break;
                    }
                    case (int) Columns.ChannelType:
                    {
                        tResult = EnumDesc.GetDescription(x.Type).CompareTo(EnumDesc.GetDescription(y.Type));
                        break;
                    }
                    case (int) Columns.RangeMonType:
                    {
                        // Channels without an analog pin parent sort before those with one; these
                        // early returns skip both the Name tie-break and the descending flip
                        // below, so such channels stay first in either direction.
                        PinAnalogBase x1 = x.getParent<PinAnalogBase>();
                        PinAnalogBase y1 = y.getParent<PinAnalogBase>();

                        // compare null objects
                        if (x1 == null)
                            return y1 == null ? 0 : -1;
                        else if (y1 == null)
                            return 1;

                        bool isRangeMonAvailableX = x1.RangeMon.State;
                        bool isRangeMonAvailableY = y1.RangeMon.State;

                        // Bool CompareTo puts false before true, so in ascending order enabled
                        // channels come after those without range monitoring.
                        tResult = isRangeMonAvailableX.CompareTo(isRangeMonAvailableY);
                        break;
                    }
                    case (int) Columns.EvalModule:
                    {
                        tResult = x.EvalModuleType.CompareTo(y.EvalModuleType);
                        break;
                    }
                    case (int) Columns.Value:
                    {
                        // Invalid measurements compare as 0 and mix with real zeros; for example
                        // an invalid value against 2.5 gives -1.
                        double xValue = x.isMeasuredValueValid() ? x.getValue(true) : 0;
                        double yValue = y.isMeasuredValueValid() ? y.getValue(true) : 0;
                        tResult = xValue < yValue ? -1 : xValue > yValue ? 1 : 0;

                        break;
                    }
                    case (int) Columns.Unit:
                    {
                        tResult = x.Unit.CompareTo(y.Unit);
                        break;
                    }
                }

                // if we had result 0 for all other columns compare the items directly - for the other columns there is already a stable sort
                if (this.mSortIndex > (int) Columns.Name && tResult == 0)
                {
                    // Equal values in any other column are ordered by Name, for example two
                    // channels with unit "V".
                    tResult = x.Name.CompareTo(y.Name);
                }

                if (this.mIsDescending)
                {
                    // Flipped after the Name tie-break, so ties reverse too; mapping to -1, 1 or 0
                    // avoids negating whatever magnitude CompareTo returned.
                    tResult = tResult < 0 ? 1 : tResult > 0 ? -1 : 0;
                }

                return tResult;
            }

            /// <summary>
            /// Clicking the current column again toggles the direction; another column resets to
            /// ascending and moves the glyph. Example: Name ascending, click Name gives descending,
            /// then click Unit gives Unit ascending and clears Name's glyph.
            /// </summary>
            public void setSortIndex(int sortIndex)
            {
                if (this.mSortIndex == sortIndex)
                {
                    this.mIsDescending = !this.mIsDescending;
                    this.mDGV.Columns[this.mSortIndex].HeaderCell.SortGlyphDirection =
                        this.mIsDescending ? SortOrder.Descending : SortOrder.Ascending;
                }
                else
                {
                    this.mDGV.Columns[this.mSortIndex].HeaderCell.SortGlyphDirection = SortOrder.None;
                    this.mIsDescending = false;
                    this.mSortIndex = sortIndex;
                    this.mDGV.Columns[this.mSortIndex].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
                }
            }
        }
    #endregion
    }
}
