/*
 * Shows and edits one master device's measurement settings above a grid of the device's channels:
 * an active flag, a start delay, a boolean condition channel, and a CAN bus unless the device uses
 * XCP on UDP. Control changes go through UpdateFromGui, which wraps each real change in a
 * CmdValueChanged on the command stack. UpdateFromData and ElementUpdate copy model state back
 * into the controls. The shared mInitialized flag is cleared around every programmatic update, so
 * the change events those updates raise don't become commands. The virtual-mode grid reads rows
 * from displayedChannels, which dgvChannels_FilterUpdate rebuilds by filtering and then sorting
 * with ChannelComparer. Child changes only set rebuildRequest, and onIdle runs the rebuild later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using GardeVik;
using RaceCon.A2L;
using global::App.Properties;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Property sheet for a MasterDeviceBase element. The device and platform properties derive
    /// from BoxElement on each access, and every handler bails out while mInitialized is false.
    /// </summary>
    sealed class MasterDeviceSheet : BaseSheet
    {
        #region Class ChannelComparer
        // Comparer class for the channel grid's column sorting
        sealed class ChannelComparer : IComparer<ChannelMasterDevice>
        {
            /// <summary>
            /// The grid whose header glyphs this comparer keeps in step with its sort state.
            /// </summary>
            private DataGridView dataGridView;
            /// <summary>
            /// Grid column index being sorted on; it starts at 0, so a fresh comparer sorts by name
            /// ascending.
            /// </summary>
            private int sortIndex;
            private bool isDescending;

            /// <summary>
            /// Marks column 0 with an ascending glyph to match the default sort index of 0.
            /// </summary>
            public ChannelComparer(DataGridView dgv)
            {
                dataGridView = dgv;
                dataGridView.Columns[sortIndex].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
            }

            /// <summary>
            /// Clicking the current sort column again flips its direction. Clicking another column
            /// clears the old glyph and starts the new one ascending. For example, sorting by
            /// Timeout (3), then clicking Timeout again gives descending, and then clicking Name
            /// (0) gives Name ascending.
            /// </summary>
            public void setSortIndex(int sortIndex)
            {
                if (this.sortIndex == sortIndex)
                {
                    isDescending = !isDescending;
                    dataGridView.Columns[this.sortIndex].HeaderCell.SortGlyphDirection =
                                              isDescending ? SortOrder.Descending : SortOrder.Ascending;
                }
                else
                {
                    dataGridView.Columns[  this.sortIndex].HeaderCell.SortGlyphDirection = SortOrder.None;
                    isDescending = false;
                    this.sortIndex = sortIndex;
                    dataGridView.Columns[sortIndex].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
                }
            }

            /// <summary>
            /// Orders two channels by the current sort column, breaks ties by name, and then
            /// applies the direction.
            /// </summary>
            public int Compare(ChannelMasterDevice x, ChannelMasterDevice y)
            {
                // The same instance is always equal; this also skips the work when List.Sort
                // compares an item with itself.
                if (x == y) { return 0; }
                int result = 0;
                switch (sortIndex)
                {
                    case 0:   // Name
                        result = x.Name.CompareTo(y.Name);
                        break;
                    case 1:   // Size in bytes
                        // Compares channels by their data width in bytes as unsigned numbers, not
                        // as the text the grid shows.
                        uint xwd = x.getDataWidthInBytes();
                        uint ywd = y.getDataWidthInBytes();
                        result = xwd < ywd ? -1 : xwd > ywd ? 1 : 0;
                        break;
                    case 2:   // Measure rate
                        int xRate = x.Rate;
                        int yRate = y.Rate;
                        result = xRate < yRate ? -1 : xRate > yRate ? 1 : 0;
                        break;
                    case 3:   // Timeout
                        // Timeouts are compared as their display text, not as numbers.
                        result = x.TimeoutStr.CompareTo(y.TimeoutStr);
                        break;
                    case 4:   // Default value
                        // Each side is converted to an unsigned value of the width its DataType
                        // names and then compared as ulong. Data types not listed here leave the
                        // value at 0.
                        ulong dvx = 0;
                        ulong dvy = 0;
                        switch (x.DataType)
                        {
                            case DataTypes.BYTE: dvx = (byte  )x.DefaultValue; break;
                            case DataTypes.SBYTE: dvx = (byte  )x.DefaultValue; break;
                            case DataTypes.WORD: dvx = (ushort)x.DefaultValue; break;
                            case DataTypes.SWORD: dvx = (ushort)x.DefaultValue; break;
                            case DataTypes.LONG: dvx = (uint  )x.DefaultValue; break;
                            case DataTypes.SLONG: dvx = (uint  )x.DefaultValue; break;
                            case DataTypes.FLOAT32: dvx = (uint  )x.DefaultValue; break;
                            case DataTypes.A_UINT64:dvx = (ulong )x.DefaultValue; break;
                        }
                        switch (y.DataType)
                        {
                            case DataTypes.BYTE: dvy = (byte  )y.DefaultValue; break;
                            case DataTypes.SBYTE: dvy = (byte  )y.DefaultValue; break;
                            case DataTypes.WORD: dvy = (ushort)y.DefaultValue; break;
                            case DataTypes.SWORD: dvy = (ushort)y.DefaultValue; break;
                            case DataTypes.LONG: dvy = (uint  )y.DefaultValue; break;
                            case DataTypes.SLONG: dvy = (uint  )y.DefaultValue; break;
                            case DataTypes.FLOAT32: dvy = (uint  )y.DefaultValue; break;
                            case DataTypes.A_UINT64:dvy = (ulong )y.DefaultValue; break;
                        }
                        result = dvx < dvy ? -1 : dvx > dvy ? 1 : 0;
                        break;
                    case 5:   // Description
                        result = x.Description.CompareTo(y.Description);
                        break;
                }

                // Ties on any column other than Name fall back to name order, so rows with equal
                // values keep a stable, readable order between sorts.
                if (sortIndex > 0 && result == 0)
                {   // On same value sort by name and not by index
                    result = x.Name.CompareTo(y.Name);
                }

                // The direction is applied after the tie-break, so name ties are reversed too. For
                // example, a result of -1 becomes 1.
                if (isDescending)
                {
                    result = result < 0 ? 1 : result > 0 ? -1 : 0;
                }

                return result;
            }
        }
        #endregion

        #region Members

        /// <summary>
        /// All direct ChannelMasterDevice children of the device, reloaded on every filter update
        /// and used to offer filter choices.
        /// </summary>
        private List<ChannelMasterDevice> channels;
        /// <summary>
        /// The filtered and sorted channels behind the virtual grid: row i shows
        /// displayedChannels[i]. Selection and edit handlers index into this list.
        /// </summary>
        private List<ChannelMasterDevice> displayedChannels = new List<ChannelMasterDevice>();
        private ChannelComparer channelComparer;
        /// <summary>
        /// Set when a child element changes. onIdle performs one filter rebuild for any number of
        /// such events.
        /// </summary>
        private bool rebuildRequest;
        /// <summary>
        /// Extra entries appended to the condition combo's list that create a new condition source.
        /// </summary>
        private ClickListItem[] clickListItems;

        #region WindowsFormsDesigner-Controls

        private System.ComponentModel.IContainer components = null;
        private GardeVik.MSRVirtualDataGridView dgvChannels;
        private GardeVik.ComboBoxEdit cmbCondition;
        private GardeVik.DynamicContextMenuStrip cmsChannels;
        private System.Windows.Forms.ToolStripButton tsbEditChannel;
        private System.Windows.Forms.ComboBox cmbCANBus;
        private GardeVik.MSRNumericUpDown nudStartDelayTime;
        private System.Windows.Forms.CheckBox cbActive;
        private GardeVik.HeaderPanel pnlChannels;
        private GardeVik.HeaderPanel pnlHeader;
        private GardeVik.FilteredTextBoxColumn ChannelName;
        private GardeVik.FilteredTextBoxColumn DataType;
        private GardeVik.FilteredTextBoxColumn Grid;
        private GardeVik.FilteredTextBoxColumn Timeout;
        private GardeVik.FilteredTextBoxColumn DefaultValue;
        private GardeVik.FilteredTextBoxColumn Description;
        private System.Windows.Forms.ToolStripLabel tslBusUnavailable;
        private System.Windows.Forms.Label lblCANBus;
        private GardeVik.MSRToolStrip tsChannels;

        #endregion

        /// <summary>
        /// Null when the sheet's element is not a MasterDeviceBase.
        /// </summary>
        private MasterDeviceBase device { get { return BoxElement as MasterDeviceBase; } }
        private Platform platform { get { return BoxElement?.getParent<Platform>(); } }

        #endregion

        #region Methods

        /// <summary>
        /// Builds the controls only, without the device wiring done by the public constructor.
        /// </summary>
        private MasterDeviceSheet()
        {
            InitializeComponent();
        }

        public MasterDeviceSheet(BaseView view, MasterDeviceBase device) : base(view, device)
        {
            InitializeComponent();

            Dock = DockStyle.Fill;
            BackColor = IxdalinColors.getDefaultBackgroundColor();
            tsbEditChannel.Image = Resources.canChnEdit;

            // The comparer must exist before dgvChannels_FilterUpdate, which sorts with it.
            channelComparer = new ChannelComparer(dgvChannels);

            RenderManager.Instance.ApplyFlatRenderer(tsChannels, true);

            clickListItems = new List<ClickListItem>
            {
                new ClickListItem(Resources.strAddCondition,
                                  AddCondition, Resources.AddCondition, null),
                new ClickListItem(Resources.strAddConditionCombination,
                                  AddConditionCombination, Resources.AddCondition, null)
            }.ToArray();

            // Refills the condition list each time it drops down, so newly added boolean channels
            // appear.
            cmbCondition.DropDown += FillConditionCombobox;
                
            // Replaces the designer's maximum with ushort.MaxValue.
            nudStartDelayTime.Maximum = ushort.MaxValue;

            // The CAN bus combo holds the platform's CanBus objects themselves. UpdateFromData
            // matches them to the device by InterfaceIndex.
            cmbCANBus.Items.AddRange(platform.getDirectBoxElementList<CanBus>().ToArray());

            pnlHeader.HeaderImage = BoxElement.getImageSmall3D();

            // hide unused controls when media is DAQ
            if (device.Media == MediaTypes.XCPonUDP)
            {
                lblCANBus.Visible = cmbCANBus.Visible = false;
            }

            // mInitialized is still false here, so the control changes made while loading data
            // raise no commands. It becomes true only at the end.
            UpdateFromData();
            dgvChannels_FilterUpdate(this, EventArgs.Empty);
            dgvChannels.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);

            mInitialized = true;
        }

        /// <summary>
        /// Refreshes the whole sheet when the device, one of the platform's CAN buses, or any
        /// pinless measurement source changes. Other changes below the device only request a grid
        /// rebuild, except for BaseChannelRef additions and removals, which refresh the sheet data.
        /// </summary>
        public override void ElementUpdate(BoxElement element, BoxElementAction action)
        {
            base.ElementUpdate(element, action);
            try
            {
                // Suppresses UpdateFromGui while UpdateFromData writes to the controls, so loading
                // model values doesn't push them back as commands. The finally block restores the
                // flag even if the update throws.
                mInitialized = false;
                // Update if...
                // ...current device is updated
                if (Equals(element, BoxElement) ||
                    // ...CAN buses are modified
                    ((element is CanBus && element.isChild(platform)) ||
                    // ...a measured source is added or removed
                     element is PinLessMeasurementSource))
                {
                    UpdateFromData();
                }
                else if (element.isChild(BoxElement))
                {
                    // Update filter by events of child device channels
                    switch (action)
                    {
                        case BoxElementAction.Added:
                        case BoxElementAction.Removed:
                            if (element is BaseChannelRef)
                            {   // Rebuild only name of device
                                UpdateFromData();
                            }
                            else
                            {   // Rebuild device
                                rebuildRequest = true;
                            }
                            break;
                        default:
                            // Rebuild device
                            rebuildRequest = true;
                            break;
                    }
                }
            }
            finally
            {
                mInitialized = true;
            }
        }

        /// <summary>
        /// Mirrors the model's selection into the grid. Only ChannelMasterDevice elements under
        /// this device that are currently displayed get selected; filtered-out channels are
        /// skipped.
        /// </summary>
        public override void ElementSelect(Object sender, BoxElementSet boxElementSet, SelectionChangeMode selectionChangeMode)
        {
            base.ElementSelect(sender, boxElementSet, selectionChangeMode);
            try
            {
                // Keeps dgvChannels_SelectionChanged from running while the grid is changed here,
                // so the selection isn't echoed back to the model.
                mInitialized = false;

                dgvChannels.ClearSelection();
                foreach (var elem in boxElementSet.Keys)
                {
                    if (elem.isChild(device))
                    {
                        int index;
                        ChannelMasterDevice channel = elem as ChannelMasterDevice;
                        if (channel != null)
                        {
                            if ((index = displayedChannels.IndexOf(channel)) >= 0)
                            {
                                dgvChannels.selectMultipleRows(index);
                            }
                        }
                    }
                }

                int lastSelection = 0;
                IList<ChannelMasterDevice> selectedChannels = dgvChannels.getSelectedItems(displayedChannels, out lastSelection);
                // CanEdit returns true for an empty selection, so the button can be enabled with
                // no rows selected. tsbEditChannel_Click then returns early on the missing row.
                tsbEditChannel.Enabled = CanEdit(selectedChannels);
            }
            finally
            {
                mInitialized = true;
            }
        }

        /// <summary>
        /// Runs a requested rebuild only when no update is in progress, and clears the request
        /// first so one rebuild serves all events gathered since the last idle.
        /// </summary>
        public override void onIdle(uint idleCounter)
        {
            if (mInitialized && rebuildRequest)
            {
                rebuildRequest = false;
                mInitialized = false;
                dgvChannels_FilterUpdate(this, EventArgs.Empty);
                mInitialized = true;
            }
        }

        private void dgvChannels_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Clicks on the header row (-1) or past the displayed rows are ignored.
            if (e.RowIndex < 0 || e.RowIndex >= displayedChannels.Count) { return; }

            int lastSelection = 0;
            IList<ChannelMasterDevice> selectedChannels = dgvChannels.getSelectedItems(displayedChannels, out lastSelection);
            if (selectedChannels.Count == 0 ||
                !CanEdit(selectedChannels)) { return; }

            // Edits the channel under the cursor, provided the whole current selection is
            // editable.
            displayedChannels[e.RowIndex].EditConfiguration(sender, e);
        }

        private void tsbEditChannel_Click(object sender, EventArgs e)
        {
            // Uses the first selected row in grid order.
            int index = dgvChannels.Rows.GetFirstRow(DataGridViewElementStates.Selected);
            if (index < 0 || index >= displayedChannels.Count) { return; }

            displayedChannels[index].EditConfiguration(sender, e);
        }

        /// <summary>
        /// Copies the device's state into the controls. The header text is MediaStr plus ", " and
        /// the description when there is one; for a description "front" it reads "&lt;MediaStr&gt;,
        /// front".
        /// </summary>
        private void UpdateFromData()
        {
            // Update the header text
            string descriptionStr = string.IsNullOrEmpty(device.Description)
                            ? string.Empty
                            : ", " + device.Description;
            pnlHeader.LabelText = device.MediaStr + descriptionStr;

            //  Update the measure active flag
            cbActive.Checked = device.Active;

            // Update the group condition
            cmbCondition.SelectedItem = device.LinkedConditionChannel;

            // Update start-delay time
            nudStartDelayTime.Value = device.StartDelayTime;

            // Update also if used CAN bus exists in list
            for (int i = 0; i < cmbCANBus.Items.Count; i++)
            {
                CanBus bus = cmbCANBus.Items[i] as CanBus;
                if (bus.InterfaceIndex == device.InterfaceIndex)
                {
                    cmbCANBus.SelectedIndex = i;
                    tslBusUnavailable.Text = bus.IsDisabled
                                           ? Resources.strCANBusDisabled
                                           : string.Empty;
                    return;
                }
            }
        }

        /// <summary>
        /// Shared change handler for the four editable controls. It identifies the sender by
        /// reference and only creates a command when the new value differs from the model, so
        /// re-setting the same value adds nothing to the undo stack.
        /// </summary>
        private void UpdateFromGui(object sender, EventArgs e)
        {
            if (!mInitialized) { return; }

            CmdValueChanged cmd = null;
            if (ReferenceEquals(sender, cbActive))
            {
                bool isMeasureActive = cbActive.Checked;
                if (device.Active != isMeasureActive)
                {
                    cmd = new CmdValueChanged(device, "Active", device.Active, isMeasureActive,
                                              string.Format(Resources.ccpMaserDeviceMeasurementActiveChanged, device.Name));
                }
            }
            else if (ReferenceEquals(sender, nudStartDelayTime))
            {
                // The control's maximum is ushort.MaxValue, so the decimal value always fits in
                // uint.
                uint startDelayTime = (uint)nudStartDelayTime.Value;
                if (device.StartDelayTime != startDelayTime)
                {
                    cmd = new CmdValueChanged(device, "StartDelayTime", device.StartDelayTime, startDelayTime,
                                              string.Format(Resources.ccpMaserDeviceMeasurementStartDelayChanged, device.Name));
                }
            }
            else if (ReferenceEquals(sender, cmbCANBus))
            {
                int interfaceIndex = (cmbCANBus.SelectedItem as CanBus).InterfaceIndex;
                if (device.InterfaceIndex != interfaceIndex)
                {
                    cmd = new CmdValueChanged(device, "InterfaceIndex", device.InterfaceIndex, interfaceIndex,
                                              string.Format(Resources.ccpMaserDeviceMeasurementCanInterfaceChanged, device.Name));
                }
            }
            else if (ReferenceEquals(sender, cmbCondition))
            {
                Channel conditionChannel = device.LinkedConditionChannel;
                // Compared by reference, because the combo holds the model's channel objects plus
                // an empty string at index 0.
                if (ReferenceEquals(conditionChannel, cmbCondition.SelectedItem) == false)
                {
                    cmd = new CmdValueChanged(device, "LinkedConditionChannel",
                                                      conditionChannel, cmbCondition.SelectedItem,
                                              string.Format(Resources.ccpMaserDeviceMeasurementConditionChannelChanged, device.Name));
                }
            }

            if (cmd == null) { return; }

            CmdStack.add(cmd, true);
        }

        /// <summary>
        /// Supplies cell text on demand for the virtual grid. Channels whose data is not visible
        /// still show their name, but the other columns stay blank.
        /// </summary>
        private void dgvChannels_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            if (!mInitialized || e.RowIndex < 0 || e.RowIndex >= displayedChannels.Count) { return; }

            ChannelMasterDevice channel = displayedChannels[e.RowIndex];
            bool isDataValVisible = channel.isDataVisible(false);
            if (e.ColumnIndex > 0 && !isDataValVisible)
            {
                e.Value = string.Empty;
                return;
            }
            
            System.Drawing.Color foreColor = channel.GetForegroundColor(true);
            // The row colour is reapplied on each cell request, so a change in channel state shows
            // up on the next repaint.
            dgvChannels.Rows[e.RowIndex].DefaultCellStyle.ForeColor = foreColor;

            switch (e.ColumnIndex)
            {
                case 0:    // Name
                    e.Value = channel.Name;
                    break;
                case 1:    // Size in bytes
                    e.Value = channel.getDataWidthInBytes().ToString();
                    break;
                case 2:    // Measure rate
                    e.Value = channel.RateStr;
                    break;
                case 3:   // Timeout
                    e.Value = channel.TimeoutStr;
                    break;
                case 4:   // Default value
                    e.Value = channel.DefaultValueStr;
                    break;
                case 5:   // Description
                    e.Value = channel.Description;
                    break;
            }
        }

        /// <summary>
        /// Sorts by the clicked column with a left click. The selection is captured as channel
        /// objects before sorting and restored afterwards, because the same row indices then hold
        /// different channels.
        /// </summary>
        private void dgvChannels_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (!mInitialized || e.Button != MouseButtons.Left) { return; }

            DataGridViewColumn column = dgvChannels.Columns[e.ColumnIndex];
            // A square at the header's right edge, as wide as the header is tall, doesn't sort.
            // For example, with width 90 and height 20, clicks at X above 70 are ignored.
            if (e.X > column.Width - column.HeaderCell.Size.Height) { return; }

            int lastSelection;
            IList<ChannelMasterDevice> selectedChannels
                                     = dgvChannels.getSelectedItems(displayedChannels, out lastSelection);

            channelComparer.setSortIndex(e.ColumnIndex);
            displayedChannels.Sort(channelComparer);

            dgvChannels.setSelectedItems(displayedChannels, selectedChannels, lastSelection);
        }

        /// <summary>
        /// Builds the context menu from the first selected channel's Home-page items each time it
        /// opens. The menu is cancelled when nothing is selected or any selected channel can't be
        /// edited.
        /// </summary>
        private void cmsChannels_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!mInitialized) { return; }

            int lastSelection = 0;
            IList<ChannelMasterDevice> selectedChannels = dgvChannels.getSelectedItems(displayedChannels, out lastSelection);
            if (selectedChannels.Count == 0 || !CanEdit(selectedChannels))
            {
                e.Cancel = true;
                return;
            }

            cmsChannels.SuspendLayout();
            cmsChannels.Items.Clear();
            cmsChannels.Items.AddRange(selectedChannels[0].getCMItems(RibbonPageType.Home).ToArray());
            cmsChannels.removeDuplicateSeparators();
            cmsChannels.ResumeLayout();

            e.Cancel = false;
        }

        private void dgvChannels_SelectionChanged(object sender, EventArgs e)
        {
            if (!mInitialized) { return; }

            int lastSelection;
            IList<ChannelMasterDevice> selectedChannels = dgvChannels.getSelectedItems(displayedChannels, out lastSelection);

            tsbEditChannel.Enabled = CanEdit(selectedChannels);

            // Update model in case of manual selection only
            if (dgvChannels.Focused && selectedChannels != null)
            {
                var selectedBoxElementSet = new BoxElementSet(selectedChannels.ToArray());
                BoxElement.mBox.selectedBoxElementSet(this, selectedBoxElementSet);
            }
        }

        /// <summary>
        /// True only when every channel is unprotected and its data is visible. All() also returns
        /// true for an empty sequence.
        /// </summary>
        private static bool CanEdit(IEnumerable<BoxElement> selectedChannels)
        {
            if (selectedChannels == null) { return false; }

            // All conditions must be true
            return selectedChannels.All(x => !x.IsProtected(false) && x.isDataVisible(true));
        }

        /// <summary>
        /// Rebuilds displayedChannels from the device's current children. The selection is read
        /// first, because Rows.Clear drops it. Then, for each column with a filter set (Tag not
        /// null), channels whose column text the filter rejects are removed, and the result is
        /// sorted and restored into the grid.
        /// </summary>
        private void dgvChannels_FilterUpdate(object sender, EventArgs e)
        {
            int lastSelection;
            IList<ChannelMasterDevice> selectedChannels = dgvChannels.getSelectedItems(displayedChannels, out lastSelection);

            channels = device.getDirectBoxElementList<ChannelMasterDevice>();
            List<ChannelMasterDevice> filteredChannels = new List<ChannelMasterDevice>(channels);

            for (int i = 0; i < dgvChannels.Columns.Count; i++)
            {
                FilteredTextBoxColumn ftb = dgvChannels.Columns[i] as FilteredTextBoxColumn;

                if (ftb != null && ftb.Tag != null)
                {
                    // Walks backwards so RemoveAt doesn't shift the items that are still to be
                    // visited.
                    for (int j = filteredChannels.Count - 1; j >= 0; j--)
                    {
                        ChannelMasterDevice channel = filteredChannels[j];
                        // Switches on Index, which stays the same when the user drags columns into
                        // a new display order.
                        switch (ftb.Index)
                        {
                            case 0:
                                if (ftb.isFiltered(channel.Name)) { filteredChannels.RemoveAt(j); }
                                break;
                            case 1:
                                if (ftb.isFiltered(channel.getDataWidthInBytes().ToString())) { filteredChannels.RemoveAt(j); }
                                break;
                            case 2:
                                if (ftb.isFiltered(channel.RateStr)) { filteredChannels.RemoveAt(j); }
                                break;
                            case 3:
                                if (ftb.isFiltered(channel.TimeoutStr)) { filteredChannels.RemoveAt(j); }
                                break;
                            case 4:
                                if (ftb.isFiltered(channel.DefaultValueStr)) { filteredChannels.RemoveAt(j); }
                                break;
                            case 5:
                                if (ftb.isFiltered(channel.Description)) { filteredChannels.RemoveAt(j); }
                                break;
                        }
                    }
                }
            }

            displayedChannels.Clear();
            displayedChannels.AddRange(filteredChannels);
            displayedChannels.Sort(channelComparer);

            dgvChannels.Rows.Clear();
            // Setting RowCount in virtual mode makes the grid ask dgvChannels_CellValueNeeded for
            // the contents of each row.
            dgvChannels.RowCount = displayedChannels.Count;

            dgvChannels.setSelectedItems(displayedChannels, selectedChannels, lastSelection);
        }

        /// <summary>
        /// Offers filter choices for a column from all of the device's channels, not just the
        /// displayed ones, so values that are filtered out can be picked again. Channels whose data
        /// is hidden contribute nothing. Each entry maps the shown text to the underlying value.
        /// </summary>
        private void dgvChannels_GetFilterContents(object sender, GardeVik.MSRVirtualDataGridView.FilterContentEventArgs e)
        {
            for (int i = 0; i < channels.Count; i++)
            {
                ChannelMasterDevice channel = channels[i];
                if (channel.isDataVisible(false))
                {
                    switch (e.ColIndex)
                    {
                        case 0:
                            e.FilterContents[channel.Name] = channel.Name;
                            break;
                        case 1:
                            e.FilterContents[channel.getDataWidthInBytes().ToString()] = channel.getDataWidthInBytes();
                            break;
                        case 2:
                            e.FilterContents[channel.RateStr] = channel.Rate;
                            break;
                        case 3:
                            e.FilterContents[channel.TimeoutStr] = channel.Timeout;
                            break;
                        case 4:
                            e.FilterContents[channel.DefaultValueStr] = channel.DefaultValue;
                            break;
                        case 5:
                            e.FilterContents[channel.Description] = channel.Description;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Creates a new condition evaluation source on the platform and selects its channel as
        /// this device's condition. A null return ends the method without changing anything.
        /// </summary>
        private void AddCondition(object sender, EventArgs e)
        {
            ConditionSourceEvaluation source = platform.addPinlessSource<ConditionSourceEvaluation>(ParentForm);
            if (source == null) { return; }

            // Important to fill combo box then other way around
            FillConditionCombobox(this, EventArgs.Empty);
            cmbCondition.SelectedItem = source.getDirectBoxElement<Channel>();
        }

        private void AddConditionCombination(object sender, EventArgs e)
        {
            ConditionSourceCombination source = platform.addPinlessSource<ConditionSourceCombination>(ParentForm);
            if (source == null) { return; }

            // Important to fill combo box then other way around
            FillConditionCombobox(this, EventArgs.Empty);
            cmbCondition.SelectedItem = source.getDirectBoxElement<Channel>();
        }

        /// <summary>
        /// Opens the selected condition element for editing and repaints the combo only when
        /// RequestEditing returns true. With no selection, or an item that isn't a BoxElement, the
        /// null result falls through to true and the method returns.
        /// </summary>
        private void cmbCondition_EditButton_Clicked(object sender, System.EventArgs e)
        {
            ComboBoxEdit cmbCondition = sender as ComboBoxEdit;
            if (!(cmbCondition?.SelectedItem as BoxElement)?.RequestEditing(sender) ?? true) { return; }

            cmbCondition.Refresh();
        }
        #region FillConditionCombobox

        private void FillConditionCombobox(object sender, EventArgs e)
        {
            // Index 0 holds an empty string as the "no condition" entry, followed by the
            // platform's available input boolean channels.
            var boolinput = new List<object>(platform.getAvailableInputBooleanChannels(AvailableChannelsMode.All).Cast<object>());
            boolinput.Insert(0, string.Empty);

            cmbCondition.fillItemList(boolinput, clickListItems.ToArray());
        }

        #endregion
        #region Search in DataGridView

        /// <summary>
        /// Jumps to the first displayed row whose name starts with the typed text, ignoring case.
        /// When nothing matches, e.Index is left unchanged.
        /// </summary>
        private void OnSearchForItem(object sender, MSRVirtualDataGridView.SearchForItemEventArgs e)
        {
            for (int i = 0; i < displayedChannels.Count; i++)
            {
                if (displayedChannels[i].Name.StartsWith(e.Value, StringComparison.OrdinalIgnoreCase))
                {
                    e.Index = i;
                    return;
                }
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            // Cleared first so events raised while controls are torn down return early instead of
            // reaching the device.
            mInitialized = false;
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the nested layout: a header panel holding a seven-column table, with the settings
        /// controls in the first two rows and the channel panel spanning the third. It also wires
        /// the grid, menu and settings events to the handlers above, including UpdateFromGui for
        /// the four editable controls.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.Windows.Forms.TableLayoutPanel tlpMain;
            System.Windows.Forms.Label lblStartDelayTime;
            System.Windows.Forms.Label lblCondition;
            System.Windows.Forms.ToolStripContainer tsContainer;
            System.Windows.Forms.Label lblStartDelayUnit;
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.pnlChannels = new GardeVik.HeaderPanel();
            this.dgvChannels = new GardeVik.MSRVirtualDataGridView();
            this.ChannelName = new GardeVik.FilteredTextBoxColumn();
            this.DataType = new GardeVik.FilteredTextBoxColumn();
            this.Grid = new GardeVik.FilteredTextBoxColumn();
            this.Timeout = new GardeVik.FilteredTextBoxColumn();
            this.DefaultValue = new GardeVik.FilteredTextBoxColumn();
            this.Description = new GardeVik.FilteredTextBoxColumn();
            this.cmsChannels = new GardeVik.DynamicContextMenuStrip(this.components);
            this.tsChannels = new GardeVik.MSRToolStrip();
            this.tsbEditChannel = new System.Windows.Forms.ToolStripButton();
            this.tslBusUnavailable = new System.Windows.Forms.ToolStripLabel();
            this.cbActive = new System.Windows.Forms.CheckBox();
            this.cmbCondition = new GardeVik.ComboBoxEdit();
            this.nudStartDelayTime = new GardeVik.MSRNumericUpDown();
            this.lblCANBus = new System.Windows.Forms.Label();
            this.cmbCANBus = new System.Windows.Forms.ComboBox();
            this.pnlHeader = new GardeVik.HeaderPanel();
            tlpMain = new System.Windows.Forms.TableLayoutPanel();
            lblStartDelayTime = new System.Windows.Forms.Label();
            lblCondition = new System.Windows.Forms.Label();
            tsContainer = new System.Windows.Forms.ToolStripContainer();
            lblStartDelayUnit = new System.Windows.Forms.Label();
            tlpMain.SuspendLayout();
            this.pnlChannels.SuspendLayout();
            tsContainer.ContentPanel.SuspendLayout();
            tsContainer.TopToolStripPanel.SuspendLayout();
            tsContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvChannels)).BeginInit();
            this.tsChannels.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudStartDelayTime)).BeginInit();
            this.pnlHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlpMain
            // 
            tlpMain.AutoSize = true;
            tlpMain.ColumnCount = 7;
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpMain.Controls.Add(this.pnlChannels, 0, 2);
            tlpMain.Controls.Add(this.cbActive, 0, 0);
            tlpMain.Controls.Add(this.cmbCondition, 1, 1);
            tlpMain.Controls.Add(lblStartDelayTime, 1, 0);
            tlpMain.Controls.Add(lblCondition, 0, 1);
            tlpMain.Controls.Add(lblStartDelayUnit, 3, 0);
            tlpMain.Controls.Add(this.nudStartDelayTime, 2, 0);
            tlpMain.Controls.Add(this.lblCANBus, 4, 0);
            tlpMain.Controls.Add(this.cmbCANBus, 5, 0);
            tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            tlpMain.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            tlpMain.Location = new System.Drawing.Point(0, 20);
            tlpMain.Name = "tlpMain";
            tlpMain.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
            tlpMain.RowCount = 3;
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tlpMain.Size = new System.Drawing.Size(558, 206);
            tlpMain.TabIndex = 4;
            // 
            // pnlChannels
            // 
            tlpMain.SetColumnSpan(this.pnlChannels, 7);
            this.pnlChannels.Controls.Add(tsContainer);
            this.pnlChannels.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlChannels.LabelText = "Available Channels";
            this.pnlChannels.Location = new System.Drawing.Point(3, 74);
            this.pnlChannels.Name = "pnlChannels";
            this.pnlChannels.Size = new System.Drawing.Size(552, 129);
            this.pnlChannels.TabIndex = 1;
            this.pnlChannels.UseRoundedHeader = false;
            // 
            // tsContainer
            // 
            tsContainer.BottomToolStripPanelVisible = false;
            // 
            // tsContainer.ContentPanel
            // 
            tsContainer.ContentPanel.Controls.Add(this.dgvChannels);
            tsContainer.ContentPanel.Size = new System.Drawing.Size(552, 84);
            tsContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            tsContainer.LeftToolStripPanelVisible = false;
            tsContainer.Location = new System.Drawing.Point(0, 20);
            tsContainer.Name = "tsContainer";
            tsContainer.RightToolStripPanelVisible = false;
            tsContainer.Size = new System.Drawing.Size(552, 109);
            tsContainer.TabIndex = 1;
            tsContainer.Text = "toolStripContainer1";
            tsContainer.TopToolStripPanel.Controls.Add(this.tsChannels);
            // 
            // dgvChannels
            // 
            this.dgvChannels.AllowUserToAddRows = false;
            this.dgvChannels.AllowUserToDeleteRows = false;
            this.dgvChannels.AllowUserToOrderColumns = true;
            this.dgvChannels.AllowUserToResizeRows = false;
            this.dgvChannels.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvChannels.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvChannels.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(231)))), ((int)(((byte)(231)))));
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvChannels.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvChannels.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvChannels.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ChannelName,
            this.DataType,
            this.Grid,
            this.Timeout,
            this.DefaultValue,
            this.Description});
            this.dgvChannels.ContextMenuStrip = this.cmsChannels;
            this.dgvChannels.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvChannels.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgvChannels.EnableHeadersVisualStyles = false;
            this.dgvChannels.Location = new System.Drawing.Point(0, 0);
            this.dgvChannels.Name = "dgvChannels";
            this.dgvChannels.ReadOnly = true;
            this.dgvChannels.RowHeadersVisible = false;
            this.dgvChannels.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgvChannels.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvChannels.ShowCellErrors = false;
            this.dgvChannels.ShowEditingIcon = false;
            this.dgvChannels.ShowRowErrors = false;
            this.dgvChannels.Size = new System.Drawing.Size(552, 84);
            this.dgvChannels.StandardTab = true;
            this.dgvChannels.TabIndex = 0;
            this.dgvChannels.VirtualMode = true;
            this.dgvChannels.GetFilterContents += new System.EventHandler<GardeVik.MSRVirtualDataGridView.FilterContentEventArgs>(this.dgvChannels_GetFilterContents);
            this.dgvChannels.FilterUpdate += new System.EventHandler(this.dgvChannels_FilterUpdate);
            this.dgvChannels.OnSearchForItem += new System.EventHandler<GardeVik.MSRVirtualDataGridView.SearchForItemEventArgs>(this.OnSearchForItem);
            this.dgvChannels.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvChannels_CellMouseDoubleClick);
            this.dgvChannels.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.dgvChannels_CellValueNeeded);
            this.dgvChannels.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvChannels_ColumnHeaderMouseClick);
            this.dgvChannels.SelectionChanged += new System.EventHandler(this.dgvChannels_SelectionChanged);
            // 
            // ChannelName
            // 
            this.ChannelName.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
            this.ChannelName.HeaderText = "Name";
            this.ChannelName.MinimumWidth = 90;
            this.ChannelName.Name = "ChannelName";
            this.ChannelName.ReadOnly = true;
            this.ChannelName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            this.ChannelName.ToolTipText = "The label name.";
            this.ChannelName.Width = 90;
            // 
            // DataType
            // 
            this.DataType.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
            this.DataType.HeaderText = "Size";
            this.DataType.MinimumWidth = 60;
            this.DataType.Name = "DataType";
            this.DataType.ReadOnly = true;
            this.DataType.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            this.DataType.ToolTipText = "The occupied space when measured in a grid.";
            this.DataType.Width = 60;
            // 
            // Grid
            // 
            this.Grid.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
            this.Grid.HeaderText = "Grid";
            this.Grid.MinimumWidth = 80;
            this.Grid.Name = "Grid";
            this.Grid.ReadOnly = true;
            this.Grid.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            this.Grid.ToolTipText = "The grid\'s measurement rate.";
            this.Grid.Width = 80;
            // 
            // Timeout
            // 
            this.Timeout.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
            this.Timeout.HeaderText = "Timeout";
            this.Timeout.MinimumWidth = 92;
            this.Timeout.Name = "Timeout";
            this.Timeout.ReadOnly = true;
            this.Timeout.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            this.Timeout.ToolTipText = "When this value is elapsed the default value is set.";
            this.Timeout.Width = 92;
            // 
            // DefaultValue
            // 
            this.DefaultValue.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
            this.DefaultValue.HeaderText = "Default value";
            this.DefaultValue.MinimumWidth = 92;
            this.DefaultValue.Name = "DefaultValue";
            this.DefaultValue.ReadOnly = true;
            this.DefaultValue.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            this.DefaultValue.ToolTipText = "The value to set after the timeout is elapsed.";
            this.DefaultValue.Width = 92;
            // 
            // Description
            // 
            this.Description.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Description.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
            this.Description.HeaderText = "Description";
            this.Description.Name = "Description";
            this.Description.ReadOnly = true;
            this.Description.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // cmsChannels
            // 
            this.cmsChannels.Name = "cmsChannels";
            this.cmsChannels.Size = new System.Drawing.Size(61, 4);
            this.cmsChannels.Opening += new System.ComponentModel.CancelEventHandler(this.cmsChannels_Opening);
            // 
            // tsChannels
            // 
            this.tsChannels.Dock = System.Windows.Forms.DockStyle.None;
            this.tsChannels.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsChannels.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbEditChannel,
            this.tslBusUnavailable});
            this.tsChannels.Location = new System.Drawing.Point(0, 0);
            this.tsChannels.Name = "tsChannels";
            this.tsChannels.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.tsChannels.Size = new System.Drawing.Size(552, 25);
            this.tsChannels.Stretch = true;
            this.tsChannels.TabIndex = 0;
            // 
            // tsbEditChannel
            // 
            this.tsbEditChannel.Enabled = false;
            this.tsbEditChannel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbEditChannel.Margin = new System.Windows.Forms.Padding(1, 1, 0, 2);
            this.tsbEditChannel.Name = "tsbEditChannel";
            this.tsbEditChannel.Size = new System.Drawing.Size(98, 22);
            this.tsbEditChannel.Text = "Edit channel(s)...";
            this.tsbEditChannel.Click += new System.EventHandler(this.tsbEditChannel_Click);
            // 
            // tslBusUnavailable
            // 
            this.tslBusUnavailable.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tslBusUnavailable.ForeColor = System.Drawing.Color.Red;
            this.tslBusUnavailable.Name = "tslBusUnavailable";
            this.tslBusUnavailable.Size = new System.Drawing.Size(0, 22);
            // 
            // cbActive
            // 
            this.cbActive.AutoSize = true;
            this.cbActive.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cbActive.Location = new System.Drawing.Point(13, 14);
            this.cbActive.Margin = new System.Windows.Forms.Padding(13, 4, 0, 0);
            this.cbActive.Name = "cbActive";
            this.cbActive.Size = new System.Drawing.Size(113, 18);
            this.cbActive.TabIndex = 0;
            this.cbActive.Text = "Measuring &active";
            this.cbActive.CheckedChanged += new System.EventHandler(this.UpdateFromGui);
            // 
            // cmbCondition
            // 
            this.cmbCondition.BackColor = System.Drawing.SystemColors.Window;
            tlpMain.SetColumnSpan(this.cmbCondition, 5);
            this.cmbCondition.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbCondition.Location = new System.Drawing.Point(129, 40);
            this.cmbCondition.Margin = new System.Windows.Forms.Padding(3, 3, 3, 10);
            this.cmbCondition.MnemonicControl = null;
            this.cmbCondition.Name = "cmbCondition";
            this.cmbCondition.Size = new System.Drawing.Size(414, 21);
            this.cmbCondition.TabIndex = 0;
            this.cmbCondition.EditButton_Clicked += new System.EventHandler(this.cmbCondition_EditButton_Clicked);
            this.cmbCondition.ValueChanged += new System.EventHandler(this.UpdateFromGui);
            // 
            // lblStartDelayTime
            // 
            lblStartDelayTime.AutoSize = true;
            lblStartDelayTime.Location = new System.Drawing.Point(156, 16);
            lblStartDelayTime.Margin = new System.Windows.Forms.Padding(30, 6, 3, 0);
            lblStartDelayTime.Name = "lblStartDelayTime";
            lblStartDelayTime.Size = new System.Drawing.Size(82, 13);
            lblStartDelayTime.TabIndex = 3;
            lblStartDelayTime.Text = "&Start delay time:";
            // 
            // lblCondition
            // 
            lblCondition.AutoSize = true;
            lblCondition.FlatStyle = System.Windows.Forms.FlatStyle.System;
            lblCondition.Location = new System.Drawing.Point(13, 43);
            lblCondition.Margin = new System.Windows.Forms.Padding(13, 6, 3, 3);
            lblCondition.Name = "lblCondition";
            lblCondition.Size = new System.Drawing.Size(54, 13);
            lblCondition.TabIndex = 3;
            lblCondition.Text = "&Condition:";
            // 
            // lblStartDelayUnit
            // 
            lblStartDelayUnit.AutoSize = true;
            lblStartDelayUnit.Location = new System.Drawing.Point(346, 16);
            lblStartDelayUnit.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            lblStartDelayUnit.Name = "lblStartDelayUnit";
            lblStartDelayUnit.Size = new System.Drawing.Size(20, 13);
            lblStartDelayUnit.TabIndex = 5;
            lblStartDelayUnit.Text = "ms";
            // 
            // nudStartDelayTime
            // 
            this.nudStartDelayTime.Increment = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudStartDelayTime.Location = new System.Drawing.Point(244, 13);
            this.nudStartDelayTime.Maximum = new decimal(new int[] {
            360000,
            0,
            0,
            0});
            this.nudStartDelayTime.Name = "nudStartDelayTime";
            this.nudStartDelayTime.Size = new System.Drawing.Size(96, 20);
            this.nudStartDelayTime.TabIndex = 4;
            this.nudStartDelayTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudStartDelayTime.ValueChanged += new System.EventHandler(this.UpdateFromGui);
            // 
            // lblCANBus
            // 
            this.lblCANBus.AutoSize = true;
            this.lblCANBus.Location = new System.Drawing.Point(399, 16);
            this.lblCANBus.Margin = new System.Windows.Forms.Padding(30, 6, 3, 3);
            this.lblCANBus.Name = "lblCANBus";
            this.lblCANBus.Size = new System.Drawing.Size(29, 13);
            this.lblCANBus.TabIndex = 1;
            this.lblCANBus.Text = "&Use:";
            // 
            // cmbCANBus
            // 
            this.cmbCANBus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCANBus.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmbCANBus.Location = new System.Drawing.Point(434, 13);
            this.cmbCANBus.Name = "cmbCANBus";
            this.cmbCANBus.Size = new System.Drawing.Size(109, 21);
            this.cmbCANBus.Sorted = true;
            this.cmbCANBus.TabIndex = 2;
            this.cmbCANBus.SelectionChangeCommitted += new System.EventHandler(this.UpdateFromGui);
            // 
            // pnlHeader
            // 
            this.pnlHeader.CollapsedHeight = 27;
            this.pnlHeader.Controls.Add(tlpMain);
            this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlHeader.Location = new System.Drawing.Point(0, 0);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new System.Drawing.Size(558, 226);
            this.pnlHeader.TabIndex = 0;
            this.pnlHeader.UseRoundedHeader = false;
            // 
            // MasterDeviceSheet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.pnlHeader);
            this.Name = "MasterDeviceSheet";
            this.Size = new System.Drawing.Size(558, 226);
            tlpMain.ResumeLayout(false);
            tlpMain.PerformLayout();
            this.pnlChannels.ResumeLayout(false);
            tsContainer.ContentPanel.ResumeLayout(false);
            tsContainer.TopToolStripPanel.ResumeLayout(false);
            tsContainer.TopToolStripPanel.PerformLayout();
            tsContainer.ResumeLayout(false);
            tsContainer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvChannels)).EndInit();
            this.tsChannels.ResumeLayout(false);
            this.tsChannels.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudStartDelayTime)).EndInit();
            this.pnlHeader.ResumeLayout(false);
            this.pnlHeader.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
