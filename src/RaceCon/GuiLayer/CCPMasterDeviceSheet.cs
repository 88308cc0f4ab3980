/*
 * Shows one CCP master device's settings and its CCP channel list in an editor sheet.
 * UpdateFromData copies the device's values into the controls with the GUI events detached, and
 * UpdateFromGui pushes each user change back as a CmdValueChanged on CmdStack. The channel grid
 * runs in virtual mode: dgvChannels_FilterUpdate rebuilds displayedChannels from the device's
 * direct ChannelCCP children, applies the column filters and sorts with ChannelComparer, and
 * CellValueNeeded reads rows straight from that list. ElementUpdate handles model notifications
 * either at once or by setting time-stamp flags, which onIdle later turns into a full rebuild or a
 * re-sort.
 */
using GardeVik;
using RaceCon.Common;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.GuiLayer.Ribbon;
using App.Properties;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RaceCon.GuiLayer {
    /// <summary>
    /// Editor sheet for a CCPMasterDevice with general settings, a condition channel picker and a
    /// filterable, sortable CCP channel grid.
    /// </summary>
    public sealed class CCPMasterDeviceSheet : BaseSheet {

        #region Properties

        /// <summary>
        /// All direct ChannelCCP children of the device as of the last filter update;
        /// dgvChannels_GetFilterContents reads it, so it stays null until dgvChannels_FilterUpdate
        /// has run once.
        /// </summary>
        private List<ChannelCCP> channels;
        /// <summary>
        /// Holds the current sort column and direction and sets the header sort glyphs; it is
        /// shared by every sort of displayedChannels.
        /// </summary>
        private ChannelComparer channelComparer;

        private IContainer components;
        private MSRVirtualDataGridView dgvChannels;
        private ComboBoxEdit cmbCondition;
        private DynamicContextMenuStrip cmsChannels;
        private ToolStripButton tsbEditChannel;
        private MSRToolStrip tsChannels;
        private ComboBox cmbCANBus;
        private MSRNumericUpDown nudStartDelayTime;
        private CheckBox cbActive;
        private HeaderPanel pnlVar;
        private HeaderPanel pnlCondition;
        private FilteredTextBoxColumn ChannelName;
        private FilteredTextBoxColumn DataType;
        private FilteredTextBoxColumn Grid;
        private FilteredTextBoxColumn Timeout;
        private FilteredTextBoxColumn DefaultValue;
        private FilteredTextBoxColumn Description;
        private Panel pnlBack;
        private Label lblCondition;

        /// <summary>
        /// Null when BoxElement is not a CCPMasterDevice, because of the 'as' cast; most methods
        /// return early in that case.
        /// </summary>
        private CCPMasterDevice ccpMasterDevice {
            get {
                return BoxElement as CCPMasterDevice;
            }
        }

        /// <summary>
        /// Nearest IPlatform ancestor of the element, or null when there is no element or no such
        /// parent; the condition combo box and the add-condition handlers depend on it.
        /// </summary>
        private IPlatform parentPlatformDevice {
            get {
                return BoxElement?.getParent<IPlatform>();
            }
        }


        // array to hold displayed items because there may be filters set up 
        private List<ChannelCCP> displayedChannels = new List<ChannelCCP>();

        // message queue
        private DateTime lastRebuildRequest = DateTime.MinValue;
        /// <summary>
        /// Both fields act as flags: only a comparison with DateTime.MinValue is ever made, so the
        /// stored time itself is never read.
        /// </summary>
        private DateTime lastRefreshPending = DateTime.MinValue;

        #endregion

        #region Constructors

        /// <summary>
        /// Builds the controls without applying the flat tool strip renderer; the comparer is
        /// created after InitializeComponent because its constructor sets a glyph on column 0.
        /// </summary>
        public CCPMasterDeviceSheet() {
            InitializeComponent();
            this.channelComparer = new ChannelComparer(this.dgvChannels);           
        }

        /// <summary>
        /// The comparer needs the grid columns, which InitializeComponent creates, so that order
        /// has to stay.
        /// </summary>
        public CCPMasterDeviceSheet(BaseView view, CCPMasterDevice device)
         : base(view, device) {
            InitializeComponent();
            this.channelComparer = new ChannelComparer(this.dgvChannels);
            RenderManager.Instance.ApplyFlatRenderer(this.tsChannels, true);
        }


        #endregion

        #region Methods

        /// <summary>
        /// Sends model notifications down one of four paths. A change to the device itself
        /// refreshes the sheet at once. A value or name change of a child refreshes at once for a
        /// BaseChannelRef and is otherwise deferred to onIdle as a re-sort. A
        /// PinLessMeasurementSource change repaints only the condition box. Any other notification
        /// asks for a full rebuild on the next idle call.
        /// </summary>
        public override void ElementUpdate(BoxElement element, BoxElementAction action) {
            base.ElementUpdate(element, action);
            if (ccpMasterDevice == null) { return; }
            if (element.Equals(this.ccpMasterDevice)) {
                this.UpdateFromData();
                this.dgvChannels.Refresh();
            } else if (element.isChild(this.ccpMasterDevice) && ((action == BoxElementAction.ValueChanged) || (action == BoxElementAction.NameChanged))) {
                // Check if the calibration parameter was changed
                if (element is BaseChannelRef) {
                    // The condition link is held by the device, so the header and the control
                    // values are reloaded right away.
                    this.UpdateFromData();
                } else {
                    // it's a channel so try it later.to prevent flicker, delay a bit
                    this.lastRefreshPending = DateTime.Now;
                }
            } else if (element is PinLessMeasurementSource) {
                // A condition source's name or value may have changed, so the entries shown in the
                // condition box are repainted.
                this.cmbCondition.Refresh();
            } else {
                this.lastRebuildRequest = DateTime.Now;
            }
        }

        /// <summary>
        /// Mirrors a selection made elsewhere into the grid. The handler is detached while rows are
        /// selected so that this programmatic change is not treated as a user selection, and the
        /// finally block reattaches it even if selection throws. Channels that are absent from
        /// displayedChannels, for example because a filter hides them, are skipped.
        /// </summary>
        public override void ElementSelect(object sender, BoxElementSet boxElementSet, SelectionChangeMode selectionChangeMode) {
            base.ElementSelect(sender, boxElementSet, selectionChangeMode);

            try {
                this.dgvChannels.SelectionChanged -= new EventHandler(this.dgvChannels_SelectionChanged);
                this.dgvChannels.SuspendDrawing();
                this.dgvChannels.ClearSelection();
                foreach (KeyValuePair<BoxElement, object> element in boxElementSet) {
                    ChannelCCP channel = element.Key as ChannelCCP;
                    if (channel != null) {
                        // In virtual mode, row indexes equal positions in displayedChannels, so
                        // the list index is the row to select.
                        int index = this.displayedChannels.IndexOf(channel);
                        if (index >= 0) {
                            this.dgvChannels.selectMultipleRows(index);
                        }
                    }
                }
            } finally {
                this.dgvChannels.ResumeDrawing(true); // <-- scrollToFirstSelection
                this.dgvChannels.SelectionChanged += new EventHandler(this.dgvChannels_SelectionChanged);
            }
            // The edit button is enabled when any row is selected; no check for protected channels
            // is made here, unlike in dgvChannels_SelectionChanged.
            this.tsbEditChannel.Enabled = (this.dgvChannels.Rows.GetFirstRow(DataGridViewElementStates.Selected) != -1);
        }
        
        /// <summary>
        /// Runs the deferred work queued by ElementUpdate. A rebuild takes priority and returns at
        /// once, so a refresh that is also pending runs on the next idle call. The rebuild already
        /// re-sorts, but the refresh flag stays set until then.
        /// </summary>
        public override void onIdle(uint idleCounter) {
            // process rebuild request from map
            if (this.lastRebuildRequest != DateTime.MinValue) {
                this.dgvChannels_FilterUpdate(this, EventArgs.Empty);
                this.lastRebuildRequest = DateTime.MinValue;
                return;
            }

            // process refresh request
            if (this.lastRefreshPending != DateTime.MinValue) {
                int idx;
                // The selection is saved as channel objects before sorting, because sorting moves
                // the rows; setSelectedItems then selects the same channels at their new
                // positions.
                List<ChannelCCP> channels = this.dgvChannels.getSelectedItems<ChannelCCP>(this.displayedChannels, out idx);
                this.displayedChannels.Sort(this.channelComparer); // re-sort, the sort criteria has changed!
                this.dgvChannels.Invalidate();
                this.dgvChannels.setSelectedItems(this.displayedChannels, channels, idx);
                this.lastRefreshPending = DateTime.MinValue;
            }
        }

        /// <summary>
        /// Double clicks on a header (row -1) or outside the list are ignored, as are channels that
        /// are protected or whose data is not visible.
        /// </summary>
        private void dgvChannels_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e) {
            if (e.RowIndex < 0 || e.RowIndex >= displayedChannels.Count) {
                return;
            }

            ChannelCCP channel = displayedChannels[e.RowIndex];
            if (channel.IsProtected(false) || !channel.isDataVisible(true)) {
                return;
            }
            this.displayedChannels[e.RowIndex].EditConfiguration(sender, e);
        }


        /// <summary>
        /// Only the first selected row is opened, even when several rows are selected.
        /// </summary>
        private void tsbEditChannel_Click(object sender, EventArgs e) {
            int idx = this.dgvChannels.Rows.GetFirstRow(DataGridViewElementStates.Selected);
            if (idx < 0 || idx >= displayedChannels.Count) {
                return;
            }
            this.displayedChannels[idx].EditConfiguration(sender, e);
        }

        /// <summary>
        /// Returning the current position keeps the sheet from scrolling when a child control
        /// receives focus.
        /// </summary>
        protected override Point ScrollToControl(Control activeControl) {
            //Do not set focus to active control in designer - because this affects the 12 o'clock display in button navigation
            return this.AutoScrollPosition;
        }

        /// <summary>
        /// Layout and data setup that needs BoxElement, so it is skipped in the designer. Its order
        /// matters: the CAN buses must be in the combo box before UpdateFromData looks for the
        /// matching InterfaceIndex, and UpdateFromData sets mInitialized before the first filter
        /// update fills the grid.
        /// </summary>
        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);

            if (this.DesignMode) {
                return;
            }

            if (this.Parent != null) {
                this.Parent.Padding = new Padding(0);
            }
            this.pnlCondition.HeaderImage = this.BoxElement.getImageSmall3D();
            // Makes the collapsed header 16 pixels taller than its image, for example 32 pixels
            // for a 16-pixel image.
            this.pnlCondition.CollapsedHeight = pnlCondition.HeaderImage.Height + 16;

            this.pnlBack.BackColor = IxdalinColors.getDefaultBackgroundColor();

            this.pnlBack.Padding = new Padding(SystemInformation.VerticalScrollBarWidth,
                                               SystemInformation.HorizontalScrollBarHeight,
                                               SystemInformation.VerticalScrollBarWidth,
                                               SystemInformation.HorizontalScrollBarHeight);
            // Padding and scroll minimum both add a scroll bar's width on each side; with 17-pixel
            // scroll bars, AutoScrollMinSize becomes 674 x 514 for the 640 x 480 minimum.
            this.pnlBack.AutoScrollOffset = new Point(SystemInformation.VerticalScrollBarWidth * 2, SystemInformation.HorizontalScrollBarHeight * 2);
            this.pnlBack.MinimumSize = new Size(640, 480);
            this.AutoScrollMinSize = new Size(this.pnlBack.MinimumSize.Width + SystemInformation.VerticalScrollBarWidth * 2,
                                              this.pnlBack.MinimumSize.Height + SystemInformation.HorizontalScrollBarHeight * 2);
            this.AutoScroll = true;
            this.Dock = DockStyle.Fill;


            // populate the comboBox
            var conditionSourceItems = new List<ClickListItem> {
                    new ClickListItem(Resources.strAddCondition, new EventHandler<ImageItemEventArgs>(this.AddCondition), Resources.add_condition_channel),
                    new ClickListItem(Resources.strAddConditionCombination, new EventHandler<ImageItemEventArgs>(this.AddConditionCombination), Resources.add_condition_channel)
                };

            // The first fill includes the two click items that create new condition sources; each
            // later DropDown refill goes through the overload that passes none.
            this.FillConditionCombobox(conditionSourceItems);
            this.cmbCondition.DropDown += FillConditionCombobox;

            



            //CAN-Interface filling
            this.nudStartDelayTime.Maximum = UInt16.MaxValue;
            // The buses come from the device's grandparent; only ccpMasterDevice is null-checked,
            // so a missing Parent or Parent.Parent would throw here.
            var canBusses = ccpMasterDevice?.Parent.Parent.getDirectBoxElementList<CanBus>();
            if (canBusses != null) {
                this.cmbCANBus.Items.AddRange(canBusses.ToArray());
            }

            // Runs before the grid is filled so that mInitialized is set when CellValueNeeded is
            // first called.
            this.UpdateFromData();

            // filling the list using the filter function
            this.dgvChannels_FilterUpdate(this, EventArgs.Empty);
            // Sizes columns from the rows just created; the Description column keeps its Fill
            // mode.
            this.dgvChannels.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
            this.dgvChannels.ClearSelection();
        }

        /// <summary>
        /// Copies the device state into the controls. The GUI events are detached first, so setting
        /// Checked, SelectedItem or Value does not feed the same values back through UpdateFromGui
        /// as new commands. If no bus has the device's InterfaceIndex, the CAN combo box keeps its
        /// earlier selection.
        /// </summary>
        private void UpdateFromData() {
            if (ccpMasterDevice == null) { return; }

            // The description is added in parentheses only when it is not empty, for example "CCP
            // Master device M1 settings (front)".
            this.pnlCondition.LabelText = "CCP Master device " + ccpMasterDevice.Name + " settings " +
                                        (String.IsNullOrEmpty(ccpMasterDevice.Description) ? String.Empty : ("(" + ccpMasterDevice.Description + ")"));

            this.DeactivateGuiEvents();

            this.cbActive.Checked = this.ccpMasterDevice.Active;

            this.cmbCondition.SelectedItem = this.ccpMasterDevice.LinkedConditionChannel;

            this.nudStartDelayTime.Value = this.ccpMasterDevice.StartDelayTime;

            for (int i = 0; i < this.cmbCANBus.Items.Count; i++) {
                CanBus canBus = this.cmbCANBus.Items[i] as CanBus;
                if (canBus.InterfaceIndex == this.ccpMasterDevice.InterfaceIndex) {
                    this.cmbCANBus.SelectedIndex = i;
                    break;
                }
            }
            // This also sets mInitialized, which the grid and menu handlers check before they do
            // anything.
            this.ActivateGuiEvents();
        }

        /// <summary>
        /// Turns one control change into an undoable CmdValueChanged that names the property and
        /// holds the old and new values. A command is pushed only when the value differs from the
        /// device, so re-raised events with equal values add nothing to CmdStack.
        /// </summary>
        private void UpdateFromGui(object sender, EventArgs e) {
            if (ccpMasterDevice == null) { return; }

            if (sender == this.cbActive) {
                bool value = this.cbActive.Checked;
                if (this.ccpMasterDevice.Active != value) {
                    CmdStack.add(new CmdValueChanged(this.ccpMasterDevice, "Active", this.ccpMasterDevice.Active, value, String.Format(Resources.ccpMaserDeviceMeasurementActiveChanged, this.ccpMasterDevice.Name)), true);
                }
            }

            else if (sender == this.nudStartDelayTime) {
                // The decimal is truncated to uint; OnLoad limits the control to UInt16.MaxValue,
                // so the value fits.
                uint value = (uint)this.nudStartDelayTime.Value;
                if (this.ccpMasterDevice.StartDelayTime != value) {
                    CmdStack.add(new CmdValueChanged(this.ccpMasterDevice, "StartDelayTime", this.ccpMasterDevice.StartDelayTime, value, String.Format(Resources.ccpMaserDeviceMeasurementStartDelayChanged, this.ccpMasterDevice.Name)), true);
                }
            }

            else if (sender == this.cmbCANBus) {
                // Every item added in OnLoad is a CanBus; with no selection, the 'as' cast gives
                // null and this line throws.
                int value = (this.cmbCANBus.SelectedItem as CanBus).InterfaceIndex;
                if (this.ccpMasterDevice.InterfaceIndex != value) {
                    CmdStack.add(new CmdValueChanged(this.ccpMasterDevice, "InterfaceIndex", this.ccpMasterDevice.InterfaceIndex, value, String.Format(Resources.ccpMaserDeviceMeasurementCanInterfaceChanged, this.ccpMasterDevice.Name)), true);
                }
            }
            else if (sender == this.cmbCondition) {
                Channel oldValue = this.ccpMasterDevice.LinkedConditionChannel;

                // Compared by reference; selecting the blank first entry passes String.Empty as
                // the new value.
                if (oldValue != this.cmbCondition.SelectedItem) {
                    CmdStack.add(new CmdValueChanged(
                        this.ccpMasterDevice,
                        "LinkedConditionChannel",
                        oldValue,
                        this.cmbCondition.SelectedItem,
                        String.Format(Resources.ccpMaserDeviceMeasurementConditionChannelChanged, this.ccpMasterDevice.Name)
                    ), true);
                }
            }
        }

        /// <summary>
        /// Supplies cell text in virtual mode straight from displayedChannels. The fixed column
        /// indexes 0 to 5 follow the AddRange order in InitializeComponent (Name, Size, Grid,
        /// Timeout, Default value, Description); a column's Index stays the same when the user
        /// drags columns, so only that list fixes the mapping.
        /// </summary>
        private void dgvChannels_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e) {
            if (!this.mInitialized || e.RowIndex < 0 || e.RowIndex >= displayedChannels.Count) {
                return;
            }
            ChannelCCP channel = displayedChannels[e.RowIndex];
            bool isDataVisible = channel.isDataVisible(false);
            bool readOnly = channel.IsProtected(true) || !isDataVisible;
            bool visibilityStateRestricted = (channel.getVisibilityState() == Licensing.VisibilityState.DataInvisible);

            // When data is not visible, only the name column keeps its text and every other cell
            // stays blank.
            if (e.ColumnIndex > 0 && !isDataVisible) {
                e.Value = String.Empty;
                return;
            }

            // The text colour is chosen in this order: grey when protected or not visible, red
            // when the visibility state is DataInvisible, normal text otherwise. It is set on the
            // whole row each time a cell is requested.
            Color backColor = readOnly ? SystemColors.GrayText : visibilityStateRestricted ? Color.Red : SystemColors.WindowText;
            this.dgvChannels.Rows[e.RowIndex].DefaultCellStyle.ForeColor = backColor;
            switch (e.ColumnIndex) {
                case 0:
                    e.Value = channel.Name;
                    break;
                case 1:
                    e.Value = channel.getDataWidthInBytes().ToString();
                    break;
                case 2:
                    e.Value = channel.RateStr;
                    break;
                case 3:
                    e.Value = channel.TimeoutStr;
                    break;
                case 4:
                    e.Value = channel.DefaultValueStr;
                    break;
                case 5:
                    e.Value = channel.Description;
                    break;
            }
        }

        /// <summary>
        /// Sorts by the clicked column while keeping the selected channels selected; BeginUpdate
        /// and EndUpdate in the finally block wrap the change so the grid is redrawn once.
        /// </summary>
        private void dgvChannels_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e) {
            if (!this.mInitialized || e.Button != MouseButtons.Left) {
                return;
            }
            DataGridViewColumn col = this.dgvChannels.Columns[e.ColumnIndex];
            // The filter button takes a square strip at the header's right edge, as wide as the
            // header is high; with a width of 90 and a height of 20, clicks beyond X = 70 are
            // ignored.
            if (e.X > col.Width - col.HeaderCell.Size.Height) {
                return; // don't perform sorting when clicked on the "filtering" button
            }
            try {
                int idx;
                List<ChannelCCP> channels = this.dgvChannels.getSelectedItems<ChannelCCP>(this.displayedChannels, out idx);

                this.dgvChannels.BeginUpdate();
                this.channelComparer.setSortIndex(e.ColumnIndex);
                this.displayedChannels.Sort(this.channelComparer);
                this.dgvChannels.setSelectedItems(this.displayedChannels, channels, idx);
            } finally {
                this.dgvChannels.EndUpdate();
            }
        }

        /// <summary>
        /// Builds the context menu from the first selected channel's own items each time it opens,
        /// and cancels opening when no row is selected.
        /// </summary>
        private void cmsChannels_Opening(object sender, CancelEventArgs e) {
            if (!this.mInitialized) { return; }
            int rowIdx = this.dgvChannels.Rows.GetFirstRow(DataGridViewElementStates.Selected);
            if (rowIdx < 0 || rowIdx >= displayedChannels.Count) {
                e.Cancel = true;
                return;
            }
            this.cmsChannels.SuspendLayout();
            this.cmsChannels.Items.Clear();
            this.cmsChannels.Items.AddRange(displayedChannels[rowIdx].getCMItems(RibbonPageType.Device).ToArray());
            this.cmsChannels.removeDuplicateSeparators();
            this.cmsChannels.ResumeLayout();
            e.Cancel = false;
        }

        /// <summary>
        /// Enables editing only when every selected channel is unprotected and has visible data.
        /// The selection is passed on to the box only while the grid has focus, so programmatic
        /// selection changes such as setSelectedItems after a filter update are not passed on.
        /// </summary>
        private void dgvChannels_SelectionChanged(object sender, EventArgs e) {
            if (!mInitialized) {
                return;
            }

            bool canEditSelectedChannel = true;

            int idx;
            List<ChannelCCP> channels = this.dgvChannels.getSelectedItems<ChannelCCP>(this.displayedChannels, out idx);
            if (channels != null) {
                // Runs backwards and stops at the first channel that cannot be edited; one such
                // channel disables the button.
                for (int i = channels.Count - 1; i >= 0; --i) {
                    ChannelCCP channel = channels[i];
                    if (channel.IsProtected(false) || !channel.isDataVisible(true)) {
                        canEditSelectedChannel = false;
                        break;
                    }
                }
            }

            tsbEditChannel.Enabled = (channels != null && canEditSelectedChannel);

            if (this.dgvChannels.Focused) {
                if (channels != null) {
                    BoxElementSet boxElementSet = new BoxElementSet(channels.ToArray());
                    BoxElement.mBox.selectedBoxElementSet(this, boxElementSet);
                }
            }
        }

        /// <summary>
        /// Rebuilds the grid rows from the model. It saves the selection, reloads every channel,
        /// removes those that fail an active column filter, sorts, resets the virtual row count and
        /// restores the selection. It uses ccpMasterDevice without a null check, so it needs a
        /// device.
        /// </summary>
        private void dgvChannels_FilterUpdate(object sender, EventArgs e) {
            int idx;
            List<ChannelCCP> selectedChannels = this.dgvChannels.getSelectedItems<ChannelCCP>(this.displayedChannels, out idx);

            this.channels = ccpMasterDevice.getDirectBoxElementList<ChannelCCP>();

            List<ChannelCCP> filteredChannels = new List<ChannelCCP>(this.channels);
            ChannelCCP channel = null;
            for (int i = 0; i < dgvChannels.Columns.Count; i++) {
                FilteredTextBoxColumn filterCol = this.dgvChannels.Columns[i] as FilteredTextBoxColumn;
                // Only columns whose Tag is set are filtered, and one column with a match removes
                // the channel even when other columns accept it.
                if ((filterCol != null) && filterCol.Tag != null) {
                    // The loop runs backwards so that RemoveAt does not shift the entries that are
                    // still to be checked.
                    for (int j = filteredChannels.Count - 1; j >= 0; j--) {
                        channel = filteredChannels[j];
                        switch (filterCol.Index) {
                            case 0:
                                if (filterCol.isFiltered(channel.Name)) {
                                    filteredChannels.RemoveAt(j);
                                }
                                break;
                            case 1: // size
                                if (filterCol.isFiltered(channel.getDataWidthInBytes().ToString())) {
                                    filteredChannels.RemoveAt(j);
                                }
                                break;
                            case 2: // grid
                                if (filterCol.isFiltered(channel.RateStr)) {
                                    filteredChannels.RemoveAt(j);
                                }
                                break;
                            case 3: // Timeout
                                if (filterCol.isFiltered(channel.TimeoutStr)) {
                                    filteredChannels.RemoveAt(j);
                                }
                                break;
                            case 4: //Default value
                                if (filterCol.isFiltered(channel.DefaultValueStr)) {
                                    filteredChannels.RemoveAt(j);
                                }
                                break;
                            case 5:
                                if (filterCol.isFiltered(channel.Description)) {
                                    filteredChannels.RemoveAt(j);
                                }
                                break;
                        }
                    }
                }
            }

            this.displayedChannels.Clear();
            this.displayedChannels.AddRange(filteredChannels);

            this.displayedChannels.Sort(this.channelComparer);

            // Clearing before setting RowCount makes the grid create fresh rows, whose values then
            // come through CellValueNeeded.
            this.dgvChannels.Rows.Clear();
            this.dgvChannels.RowCount = displayedChannels.Count; // <-- virtualMode!
            this.dgvChannels.setSelectedItems(this.displayedChannels, selectedChannels, idx);
        }

        /// <summary>
        /// Fills a column's filter choices from all channels, not only the displayed ones, and
        /// skips channels whose data is not visible. Keys are the display strings, so channels with
        /// equal text share one entry and the last one wins; for example, two 4-byte channels give
        /// one "4" entry.
        /// </summary>
        private void dgvChannels_GetFilterContents(object sender, MSRVirtualDataGridView.FilterContentEventArgs e) {
            bool isDataVisible;
            for (int i = 0; i < this.channels.Count; i++) {
                ChannelCCP channel = channels[i];
                isDataVisible = channel.isDataVisible(false);
                if (isDataVisible) {
                    switch (e.ColIndex) {
                        case 0:
                            e.FilterContents[channel.Name] = channel.Name;
                            break;
                        case 1: // size
                            e.FilterContents[channel.getDataWidthInBytes().ToString()] = channel.getDataWidthInBytes();
                            break;
                        case 2: // grid
                            e.FilterContents[channel.RateStr] = channel.Rate;
                            break;
                        case 3: // Timout
                            e.FilterContents[channel.TimeoutStr] = channel.Timeout;
                            break;
                        case 4: // Default value
                            e.FilterContents[channel.DefaultValueStr] = channel.DefaultValue;
                            break;
                        case 5:
                            e.FilterContents[channel.Description] = channel.Description;
                            break;
                    }
                }
            }
        }

        #region Condition channel ComboBox

        /// <summary>
        /// Creates a new evaluation condition source on the parent platform; a null result, when
        /// there is no platform or no source was made, leaves the box unchanged. Otherwise the list
        /// is refilled so the new channel is present before it is selected.
        /// </summary>
        private void AddCondition(object sender, EventArgs e) {
            ConditionSourceBase src = this.parentPlatformDevice?.addPinlessSource<ConditionSourceEvaluation>(ParentForm);

            if (src == null) {
                return;
            }
            this.FillConditionCombobox(null);
            this.cmbCondition.SelectedItem = src.getDirectBoxElement<Channel>();
        }

        /// <summary>
        /// Same flow as AddCondition, but it creates a combination condition source.
        /// </summary>
        private void AddConditionCombination(object sender, EventArgs e) {
            ConditionSourceBase src = this.parentPlatformDevice?.addPinlessSource<ConditionSourceCombination>(ParentForm);
            
            if (src == null) {
                return;
            }
            this.FillConditionCombobox(null);
            this.cmbCondition.SelectedItem = src.getDirectBoxElement<Channel>();
        }

        /// <summary>
        /// Asks the selected element to open its editor and repaints the box only when
        /// RequestEditing returns true; a missing box or a non-BoxElement selection does nothing.
        /// </summary>
        private void cmbCondition_EditButton_Clicked(object sender, EventArgs e) {
            ComboBoxEdit cb = sender as ComboBoxEdit;
            if ((cb?.SelectedItem as BoxElement)?.RequestEditing(sender) ?? false) {
                cb.Refresh();
            }
        }

        private void FillConditionCombobox(object sender, EventArgs e) {
            this.FillConditionCombobox(null);
        }

        /// <summary>
        /// Lists the platform's boolean input channels, excluding master device channels, behind a
        /// blank first entry; with no platform, only the blank entry remains.
        /// </summary>
        private void FillConditionCombobox(List<ClickListItem> clickListItems) {
            var conditions = new List<object>();

            if (this.parentPlatformDevice != null) {
                conditions.AddRange(this.parentPlatformDevice.getAvailableInputBooleanChannels(AvailableChannelsMode.AllButMasterDeviceChannels, false, true, null).ToArray());
            }

            conditions.Insert(0, String.Empty);


            if (clickListItems == null) {
                this.cmbCondition.fillItemList(conditions);
            } else {
                this.cmbCondition.fillItemList(conditions, clickListItems.ToArray());
            }
        }

        #endregion

        /// <summary>
        /// These four subscriptions must match ActivateGuiEvents exactly so that each detach and
        /// reattach pair leaves the same handlers in place.
        /// </summary>
        private void DeactivateGuiEvents() {
            this.cmbCANBus.SelectionChangeCommitted -= this.UpdateFromGui;
            this.nudStartDelayTime.Validated -= this.UpdateFromGui;
            this.cbActive.CheckedChanged -= this.UpdateFromGui;
            this.cmbCondition.ValueChanged -= this.UpdateFromGui;
        }
        /// <summary>
        /// Setting mInitialized here means the grid handlers stay inactive until the first
        /// UpdateFromData has completed.
        /// </summary>
        private void ActivateGuiEvents() {
            this.mInitialized = true;
            
            this.cmbCANBus.SelectionChangeCommitted += this.UpdateFromGui;
            this.nudStartDelayTime.Validated += this.UpdateFromGui;
            this.cbActive.CheckedChanged += this.UpdateFromGui;
            this.cmbCondition.ValueChanged += this.UpdateFromGui;
        }

        /// <summary>
        /// Jumps to the first displayed channel whose name starts with the typed text, ignoring
        /// case; without a match, e.Index is left as it was.
        /// </summary>
        private void OnSearchForItem(object sender, MSRVirtualDataGridView.SearchForItemEventArgs e) {
            for (int i = 0; i < this.displayedChannels.Count; i++) {
                if (this.displayedChannels[i].Name.StartsWith(e.Value, StringComparison.OrdinalIgnoreCase)) {
                    e.Index = i;
                    return;
                }
            }
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Column order in the AddRange call below fixes the indexes 0 to 5 that the cell, filter
        /// and sort code switch on.
        /// </summary>
        private void InitializeComponent() {
            this.components = new Container();
            GroupBox gbGlobal;
            Label lblUse;
            Label lblStartDelayTime;
            Label lblStartDelayUnit;
            ToolStripContainer tscVarPanel;
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CCPMasterDeviceSheet));
            this.cmbCANBus = new ComboBox();
            this.nudStartDelayTime = new MSRNumericUpDown();
            this.cbActive = new CheckBox();
            this.dgvChannels = new MSRVirtualDataGridView();
            this.ChannelName = new FilteredTextBoxColumn();
            this.DataType = new FilteredTextBoxColumn();
            this.Grid = new FilteredTextBoxColumn();
            this.Timeout = new FilteredTextBoxColumn();
            this.DefaultValue = new FilteredTextBoxColumn();
            this.Description = new FilteredTextBoxColumn();
            this.cmsChannels = new DynamicContextMenuStrip(this.components);
            this.tsChannels = new MSRToolStrip();
            this.tsbEditChannel = new ToolStripButton();
            this.cmbCondition = new ComboBoxEdit();
            this.pnlCondition = new HeaderPanel();
            this.lblCondition = new Label();
            this.pnlVar = new HeaderPanel();
            this.pnlBack = new Panel();
            gbGlobal = new GroupBox();
            lblUse = new Label();
            lblStartDelayTime = new Label();
            lblStartDelayUnit = new Label();
            tscVarPanel = new ToolStripContainer();
            gbGlobal.SuspendLayout();
            ((ISupportInitialize)(this.nudStartDelayTime)).BeginInit();
            tscVarPanel.ContentPanel.SuspendLayout();
            tscVarPanel.TopToolStripPanel.SuspendLayout();
            tscVarPanel.SuspendLayout();
            ((ISupportInitialize)(this.dgvChannels)).BeginInit();
            this.tsChannels.SuspendLayout();
            this.pnlCondition.SuspendLayout();
            this.pnlVar.SuspendLayout();
            this.pnlBack.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbGlobal
            // 
            gbGlobal.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            gbGlobal.Controls.Add(this.cmbCANBus);
            gbGlobal.Controls.Add(lblUse);
            gbGlobal.Controls.Add(this.nudStartDelayTime);
            gbGlobal.Controls.Add(lblStartDelayTime);
            gbGlobal.Controls.Add(lblStartDelayUnit);
            gbGlobal.Controls.Add(this.cbActive);
            gbGlobal.Location = new Point(6, 56);
            gbGlobal.Name = "gbGlobal";
            gbGlobal.Size = new Size(628, 51);
            gbGlobal.TabIndex = 1;
            gbGlobal.TabStop = false;
            gbGlobal.Text = "General";
            // 
            // cmbCANBus
            // 
            this.cmbCANBus.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cmbCANBus.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbCANBus.FlatStyle = FlatStyle.System;
            this.cmbCANBus.Location = new Point(205, 20);
            this.cmbCANBus.Name = "cmbCANBus";
            this.cmbCANBus.Size = new Size(121, 21);
            this.cmbCANBus.Sorted = true;
            this.cmbCANBus.TabIndex = 2;
            this.cmbCANBus.SelectionChangeCommitted += new EventHandler(this.UpdateFromGui);
            // 
            // lblUse
            // 
            lblUse.AutoSize = true;
            lblUse.Location = new Point(170, 23);
            lblUse.Name = "lblUse";
            lblUse.Size = new Size(29, 13);
            lblUse.TabIndex = 1;
            lblUse.Text = "Use:";
            // 
            // nudStartDelayTime
            // 
            this.nudStartDelayTime.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.nudStartDelayTime.Increment = new decimal(new int[] { 1000, 0, 0, 0 });
            this.nudStartDelayTime.Location = new Point(481, 21);
            this.nudStartDelayTime.Maximum = new decimal(new int[] { 360000, 0, 0, 0 });
            this.nudStartDelayTime.Name = "nudStartDelayTime";
            this.nudStartDelayTime.Size = new Size(115, 20);
            this.nudStartDelayTime.TabIndex = 4;
            this.nudStartDelayTime.TextAlign = HorizontalAlignment.Right;
            this.nudStartDelayTime.Value = new decimal(new int[] { 0, 0, 0, 0 });
            this.nudStartDelayTime.ValueChanged += new EventHandler(this.UpdateFromGui);
            // 
            // lblStartDelayTime
            // 
            lblStartDelayTime.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblStartDelayTime.AutoSize = true;
            lblStartDelayTime.Location = new Point(393, 23);
            lblStartDelayTime.Name = "lblStartDelayTime";
            lblStartDelayTime.Size = new Size(82, 13);
            lblStartDelayTime.TabIndex = 3;
            lblStartDelayTime.Text = "Start delay time:";
            // 
            // lblStartDelayUnit
            // 
            lblStartDelayUnit.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblStartDelayUnit.AutoSize = true;
            lblStartDelayUnit.Location = new Point(602, 24);
            lblStartDelayUnit.Name = "lblStartDelayUnit";
            lblStartDelayUnit.Size = new Size(20, 13);
            lblStartDelayUnit.TabIndex = 5;
            lblStartDelayUnit.Text = "ms";
            // 
            // cbActive
            // 
            this.cbActive.AutoSize = true;
            this.cbActive.FlatStyle = FlatStyle.System;
            this.cbActive.Location = new Point(20, 23);
            this.cbActive.Name = "cbActive";
            this.cbActive.Size = new Size(113, 18);
            this.cbActive.TabIndex = 0;
            this.cbActive.Text = "Measuring active";
            this.cbActive.CheckedChanged += new EventHandler(this.UpdateFromGui);
            // 
            // tscVarPanel
            // 
            tscVarPanel.ContentPanel.Controls.Add(this.dgvChannels);
            tscVarPanel.ContentPanel.Size = new Size(640, 274);
            tscVarPanel.Dock = DockStyle.Fill;
            tscVarPanel.Location = new Point(0, 20);
            tscVarPanel.Name = "tscVarPanel";
            tscVarPanel.Size = new Size(640, 299);
            tscVarPanel.TabIndex = 0;
            tscVarPanel.Text = "toolStripContainer1";
            tscVarPanel.TopToolStripPanel.Controls.Add(this.tsChannels);
            // 
            // dgvChannels
            // 
            this.dgvChannels.AllowUserToAddRows = false;
            this.dgvChannels.AllowUserToDeleteRows = false;
            this.dgvChannels.AllowUserToOrderColumns = true;
            this.dgvChannels.AllowUserToResizeRows = false;
            this.dgvChannels.BackgroundColor = SystemColors.Window;
            this.dgvChannels.BorderStyle = BorderStyle.None;
            this.dgvChannels.CellBorderStyle = DataGridViewCellBorderStyle.None;
            dataGridViewCellStyle1.BackColor = Color.FromArgb(231, 231, 231);
            dataGridViewCellStyle1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.False;
            this.dgvChannels.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvChannels.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvChannels.Columns.AddRange(new DataGridViewColumn[] {
                this.ChannelName,
                this.DataType,
                this.Grid,
                this.Timeout,
                this.DefaultValue,
                this.Description});
            this.dgvChannels.ContextMenuStrip = this.cmsChannels;
            this.dgvChannels.Dock = DockStyle.Fill;
            this.dgvChannels.EditMode = DataGridViewEditMode.EditProgrammatically;
            this.dgvChannels.EnableHeadersVisualStyles = false;
            this.dgvChannels.Location = new Point(0, 0);
            this.dgvChannels.Name = "dgvChannels";
            this.dgvChannels.ReadOnly = true;
            this.dgvChannels.RowHeadersVisible = false;
            this.dgvChannels.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgvChannels.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvChannels.ShowCellErrors = false;
            this.dgvChannels.ShowEditingIcon = false;
            this.dgvChannels.ShowRowErrors = false;
            this.dgvChannels.Size = new Size(640, 274);
            this.dgvChannels.StandardTab = true;
            this.dgvChannels.TabIndex = 0;
            this.dgvChannels.VirtualMode = true;
            this.dgvChannels.GetFilterContents += new EventHandler<MSRVirtualDataGridView.FilterContentEventArgs>(this.dgvChannels_GetFilterContents);
            this.dgvChannels.FilterUpdate += new EventHandler(this.dgvChannels_FilterUpdate);
            this.dgvChannels.OnSearchForItem += new EventHandler<MSRVirtualDataGridView.SearchForItemEventArgs>(this.OnSearchForItem);
            this.dgvChannels.CellMouseDoubleClick += new DataGridViewCellMouseEventHandler(this.dgvChannels_CellMouseDoubleClick);
            this.dgvChannels.CellValueNeeded += new DataGridViewCellValueEventHandler(this.dgvChannels_CellValueNeeded);
            this.dgvChannels.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(this.dgvChannels_ColumnHeaderMouseClick);
            this.dgvChannels.SelectionChanged += new EventHandler(this.dgvChannels_SelectionChanged);
            // 
            // ChannelName
            // 
            this.ChannelName.DefaultHeaderCellType = typeof(FilteredHeaderCell);
            this.ChannelName.HeaderText = "Name";
            this.ChannelName.MinimumWidth = 90;
            this.ChannelName.Name = "ChannelName";
            this.ChannelName.ReadOnly = true;
            this.ChannelName.SortMode = DataGridViewColumnSortMode.Programmatic;
            this.ChannelName.ToolTipText = "The label name.";
            this.ChannelName.Width = 90;
            // 
            // DataType
            // 
            this.DataType.DefaultHeaderCellType = typeof(FilteredHeaderCell);
            this.DataType.HeaderText = "Size";
            this.DataType.MinimumWidth = 60;
            this.DataType.Name = "DataType";
            this.DataType.ReadOnly = true;
            this.DataType.SortMode = DataGridViewColumnSortMode.Programmatic;
            this.DataType.ToolTipText = "The occupied space when measured in a grid.";
            this.DataType.Width = 60;
            // 
            // Grid
            // 
            this.Grid.DefaultHeaderCellType = typeof(FilteredHeaderCell);
            this.Grid.HeaderText = "Grid";
            this.Grid.MinimumWidth = 80;
            this.Grid.Name = "Grid";
            this.Grid.ReadOnly = true;
            this.Grid.SortMode = DataGridViewColumnSortMode.Programmatic;
            this.Grid.ToolTipText = "The grid's measurement rate.";
            this.Grid.Width = 80;
            // 
            // Timeout
            // 
            this.Timeout.DefaultHeaderCellType = typeof(FilteredHeaderCell);
            this.Timeout.HeaderText = "Timeout";
            this.Timeout.MinimumWidth = 92;
            this.Timeout.Name = "Timeout";
            this.Timeout.ReadOnly = true;
            this.Timeout.SortMode = DataGridViewColumnSortMode.Programmatic;
            this.Timeout.ToolTipText = "When this value is elapsed the default value is set.";
            this.Timeout.Width = 92;
            // 
            // DefaultValue
            // 
            this.DefaultValue.DefaultHeaderCellType = typeof(FilteredHeaderCell);
            this.DefaultValue.HeaderText = "Default value";
            this.DefaultValue.MinimumWidth = 92;
            this.DefaultValue.Name = "DefaultValue";
            this.DefaultValue.ReadOnly = true;
            this.DefaultValue.SortMode = DataGridViewColumnSortMode.Programmatic;
            this.DefaultValue.ToolTipText = "The value to set after the timeout is elapsed.";
            this.DefaultValue.Width = 92;
            // 
            // Description
            // 
            this.Description.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.Description.DefaultHeaderCellType = typeof(FilteredHeaderCell);
            this.Description.HeaderText = "Description";
            this.Description.Name = "Description";
            this.Description.ReadOnly = true;
            this.Description.SortMode = DataGridViewColumnSortMode.Programmatic;
            // 
            // cmsChannels
            // 
            this.cmsChannels.Name = "cmsChannels";
            this.cmsChannels.Size = new Size(61, 4);
            this.cmsChannels.Opening += new CancelEventHandler(this.cmsChannels_Opening);
            // 
            // tsChannels
            // 
            this.tsChannels.Dock = DockStyle.None;
            this.tsChannels.GripStyle = ToolStripGripStyle.Hidden;
            this.tsChannels.Items.AddRange(new ToolStripItem[] {
                this.tsbEditChannel});
            this.tsChannels.Location = new Point(0, 0);
            this.tsChannels.Name = "tsChannels";
            this.tsChannels.RenderMode = ToolStripRenderMode.Professional;
            this.tsChannels.Size = new Size(640, 25);
            this.tsChannels.Stretch = true;
            this.tsChannels.TabIndex = 0;
            this.tsChannels.Text = "toolStrip1";
            // 
            // tsbEditChannel
            // 
            this.tsbEditChannel.Enabled = false;
            this.tsbEditChannel.Image = ((Image)(resources.GetObject("tsbEditChannel.Image")));
            this.tsbEditChannel.ImageTransparentColor = Color.Magenta;
            this.tsbEditChannel.Margin = new Padding(1, 1, 0, 2);
            this.tsbEditChannel.Name = "tsbEditChannel";
            this.tsbEditChannel.Size = new Size(114, 22);
            this.tsbEditChannel.Text = "Edit channel(s)...";
            this.tsbEditChannel.Click += new EventHandler(this.tsbEditChannel_Click);
            // 
            // cmbCondition
            // 
            this.cmbCondition.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cmbCondition.BackColor = SystemColors.Window;
            this.cmbCondition.EditingControlDataGridView = null;
            this.cmbCondition.EditingControlFormattedValue = null;
            this.cmbCondition.EditingControlRowIndex = 0;
            this.cmbCondition.EditingControlValueChanged = false;
            this.cmbCondition.Location = new Point(6, 132);
            this.cmbCondition.MnemonicControl = null;
            this.cmbCondition.Name = "cmbCondition";
            this.cmbCondition.Size = new Size(628, 21);
            this.cmbCondition.TabIndex = 0;
            this.cmbCondition.UseLabelTooltip = true;
            this.cmbCondition.EditButton_Clicked += new EventHandler(this.cmbCondition_EditButton_Clicked);
            this.cmbCondition.ValueChanged += new EventHandler(this.UpdateFromGui);
            // 
            // pnlCondition
            // 
            this.pnlCondition.CollapsedHeight = 27;
            this.pnlCondition.Controls.Add(this.cmbCondition);
            this.pnlCondition.Controls.Add(this.lblCondition);
            this.pnlCondition.Controls.Add(gbGlobal);
            this.pnlCondition.Dock = DockStyle.Top;
            this.pnlCondition.Location = new Point(0, 0);
            this.pnlCondition.Name = "pnlCondition";
            this.pnlCondition.Size = new Size(640, 161);
            this.pnlCondition.TabIndex = 0;
            this.pnlCondition.UseRoundedHeader = false;
            // 
            // lblCondition
            // 
            this.lblCondition.AutoSize = true;
            this.lblCondition.FlatStyle = FlatStyle.System;
            this.lblCondition.Location = new Point(9, 113);
            this.lblCondition.Name = "lblCondition";
            this.lblCondition.Size = new Size(54, 13);
            this.lblCondition.TabIndex = 3;
            this.lblCondition.Text = "Condition:";
            // 
            // pnlVar
            // 
            this.pnlVar.Controls.Add(tscVarPanel);
            this.pnlVar.Dock = DockStyle.Fill;
            this.pnlVar.LabelText = "Available CCP Channels";
            this.pnlVar.Location = new Point(0, 161);
            this.pnlVar.Name = "pnlVar";
            this.pnlVar.Size = new Size(640, 319);
            this.pnlVar.TabIndex = 1;
            this.pnlVar.UseRoundedHeader = false;
            // 
            // pnlBack
            // 
            this.pnlBack.AutoScroll = true;
            this.pnlBack.AutoScrollMinSize = new Size(640, 480);
            this.pnlBack.Controls.Add(this.pnlVar);
            this.pnlBack.Controls.Add(this.pnlCondition);
            this.pnlBack.Dock = DockStyle.Fill;
            this.pnlBack.Location = new Point(0, 0);
            this.pnlBack.Name = "pnlBack";
            this.pnlBack.Size = new Size(640, 480);
            this.pnlBack.TabIndex = 2;
            // 
            // CCPMasterDeviceSheet
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Control;
            this.Controls.Add(this.pnlBack);
            this.Name = "CCPMasterDeviceSheet";
            this.Size = new Size(640, 480);
            gbGlobal.ResumeLayout(false);
            gbGlobal.PerformLayout();
            ((ISupportInitialize)(this.nudStartDelayTime)).EndInit();
            tscVarPanel.ContentPanel.ResumeLayout(false);
            tscVarPanel.TopToolStripPanel.ResumeLayout(false);
            tscVarPanel.TopToolStripPanel.PerformLayout();
            tscVarPanel.ResumeLayout(false);
            tscVarPanel.PerformLayout();
            ((ISupportInitialize)(this.dgvChannels)).EndInit();
            this.tsChannels.ResumeLayout(false);
            this.tsChannels.PerformLayout();
            this.pnlCondition.ResumeLayout(false);
            this.pnlCondition.PerformLayout();
            this.pnlVar.ResumeLayout(false);
            this.pnlBack.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #region Nested Structs and Classes

        /// <summary>
        /// Orders channels by the column in sortIndex, breaks ties by name and reverses the result
        /// for descending order. sortIndex starts at 0, so a new comparer sorts ascending by name.
        /// </summary>
        private sealed class ChannelComparer : IComparer<ChannelCCP> {
            private DataGridView dataGridView;
            private int sortIndex;
            private bool isDescending;

            public ChannelComparer(DataGridView dgv) {
                this.dataGridView = dgv;
                // Shows the ascending glyph on column 0, the default sort column.
                this.dataGridView.Columns[sortIndex].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
            }

            /// <summary>
            /// Clicking the current column toggles the direction; clicking another column clears
            /// the old glyph and starts ascending. For example, Name ascending becomes Name
            /// descending, and a click on Grid then clears Name's glyph and sorts Grid ascending.
            /// </summary>
            public void setSortIndex(Int32 sortIndex) {
                if (this.sortIndex == sortIndex) {
                    this.isDescending = !this.isDescending;
                    this.dataGridView.Columns[this.sortIndex].HeaderCell.SortGlyphDirection = this.isDescending ? SortOrder.Descending : SortOrder.Ascending;
                } else {
                    this.dataGridView.Columns[this.sortIndex].HeaderCell.SortGlyphDirection = SortOrder.None;
                    this.isDescending = false;
                    this.sortIndex = sortIndex;
                    this.dataGridView.Columns[this.sortIndex].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
                }
            }

            public int Compare(ChannelCCP x, ChannelCCP y) {
                // Same reference returns 0 at once; this also keeps the tie-break from running for
                // an item compared with itself.
                if (x == y) {
                    return 0;
                }
                Int32 res = 0;
                switch (this.sortIndex) {
                    case 0: // Name
                        res = x.Name.CompareTo(y.Name);
                        break;
                    case 1: // DataSize
                        UInt32 xSize = x.getDataWidthInBytes();
                        UInt32 ySize = y.getDataWidthInBytes();
                        res = (xSize < ySize ? -1 : (xSize > ySize ? 1 : 0));
                        break;
                    case 2: // Grid
                        Int32 xGrid = x.Rate;
                        Int32 yGrid = y.Rate;
                        res = (xGrid < yGrid ? -1 : (xGrid > yGrid ? 1 : 0));
                        break;
                    case 3: //Timeout
                        // Compares the displayed timeout text with culture-sensitive string rules
                        // rather than a numeric value.
                        res = x.TimeoutStr.CompareTo(y.TimeoutStr);
                        break;
                    case 4: // Default Value
                        // Each default value is cast to the unsigned type of its data width,
                        // widened to UInt64 and compared as a number; data types not listed leave
                        // 0.
                        UInt64 valX = 0;
                        UInt64 valY = 0;
                        switch (x.DataType) {
                            case A2L.DataTypes.SBYTE: valX = (Byte)x.DefaultValue; break;
                            case A2L.DataTypes.BYTE: valX = (Byte)x.DefaultValue; break;
                            case A2L.DataTypes.SWORD: valX = (UInt16)x.DefaultValue; break;
                            case A2L.DataTypes.WORD: valX = (UInt16)x.DefaultValue; break;
                            case A2L.DataTypes.SLONG: valX = (UInt32)x.DefaultValue; break;
                            case A2L.DataTypes.LONG: valX = (UInt32)x.DefaultValue; break;
                            case A2L.DataTypes.FLOAT32: valX = (UInt32)x.DefaultValue; break;
                            case A2L.DataTypes.FLOAT64: valX = (UInt64)x.DefaultValue; break;
                        }
                        switch (y.DataType) {
                            case A2L.DataTypes.SBYTE: valY = (Byte)y.DefaultValue; break;
                            case A2L.DataTypes.BYTE: valY = (Byte)y.DefaultValue; break;
                            case A2L.DataTypes.SWORD: valY = (UInt16)y.DefaultValue; break;
                            case A2L.DataTypes.WORD: valY = (UInt16)y.DefaultValue; break;
                            case A2L.DataTypes.SLONG: valY = (UInt32)y.DefaultValue; break;
                            case A2L.DataTypes.LONG: valY = (UInt32)y.DefaultValue; break;
                            case A2L.DataTypes.FLOAT32: valY = (UInt32)y.DefaultValue; break;
                            case A2L.DataTypes.FLOAT64: valY = (UInt64)y.DefaultValue; break;
                        }
                        res = (valX < valY ? -1 : (valX > valY ? 1 : 0));
                        break;
                    case 5: // Description
                        res = x.Description.CompareTo(y.Description);
                        break;
                }
                // For every column except Name, equal values fall back to the name so the order
                // stays the same from one sort to the next.
                if (this.sortIndex > 0 && res == 0) {
                    res = x.Name.CompareTo(y.Name);
                }
                if (this.isDescending) {
                    // Only the sign is flipped, so -1 becomes 1, 1 becomes -1 and 0 stays 0.
                    res = ((res < 0) ? 1 : (res > 0) ? -1 : 0);
                }
                return res;
            }
        }

        #endregion

        #region Idisposable Support

        /// <summary>
        /// Resetting the flags stops onIdle from rebuilding or re-sorting while the sheet is being
        /// disposed; the lists are cleared before the components are released.
        /// </summary>
        protected override void Dispose(bool disposing) {
            this.lastRebuildRequest = DateTime.MinValue;
            this.lastRefreshPending = DateTime.MinValue;
            
            this.channels?.Clear();
            this.displayedChannels?.Clear();
            
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
