/*
 * Shows and edits one XCP master device: its measuring-active flag, start delay and condition
 * channel, plus a read-only virtual grid of its XCP channels that can be filtered, sorted and
 * searched. Edits to the settings are not written to the device directly; each is pushed onto
 * CmdStack as a value-change command. Model changes come back through ElementUpdate, which reloads
 * the controls through UpdateFromData with the control handlers detached, so reloading never
 * creates commands. The grid holds no data of its own: channels holds the device's direct
 * children, displayedChannels holds the filtered and sorted subset, and CellValueNeeded reads rows
 * by index from displayedChannels. Grid selection and the application-wide selection are kept in
 * step in both directions through DgvChannelsSelectionChanged and ElementSelect.
 */
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
    public sealed class XCPMasterDeviceSheet : BaseSheet
    {
        /// <summary>
        /// Compares channels by the grid's sort column. The same instance sorts on header clicks
        /// and re-sorts after every filter update, so the chosen order survives filtering.
        /// </summary>
        private XCPChannelComparer channelComparer;

        #region Components

        /// <summary>
        /// Owns components created with it, such as cmsChannels. It is disposed in Dispose when
        /// disposing is true.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblCondition;
        private GardeVik.HeaderPanel pnlVar;
        private GardeVik.MSRVirtualDataGridView dgvChannels;
        /// <summary>
        /// The six columns sit at indices 0 to 5 in the order Name, Size, Grid, Timeout, Default
        /// value, Description. CellValueNeeded, DgvChannelsFilterUpdate and
        /// DgvChannelsGetFilterContents all switch on these indices, so adding or moving a column
        /// means changing all three switches.
        /// </summary>
        private GardeVik.FilteredTextBoxColumn ChannelName;
        private GardeVik.FilteredTextBoxColumn DataType;
        private GardeVik.FilteredTextBoxColumn Grid;
        private GardeVik.FilteredTextBoxColumn Timeout;
        private GardeVik.FilteredTextBoxColumn DefaultValue;
        private GardeVik.FilteredTextBoxColumn Description;
        private GardeVik.DynamicContextMenuStrip cmsChannels;
        private GardeVik.MSRToolStrip tsChannels;
        private System.Windows.Forms.ToolStripButton tsbEditChannel;
        /// <summary>
        /// Its items are an empty-string entry at index 0 followed by boolean channels of the
        /// parent platform. The selected item is mirrored to LinkedConditionChannel.
        /// </summary>
        private GardeVik.ComboBoxEdit cmbCondition;
        private GardeVik.MSRNumericUpDown nudStartDelayTime;
        private System.Windows.Forms.CheckBox cbActive;
        private System.Windows.Forms.Panel pnlBack;
        private GardeVik.HeaderPanel pnlCondition;

        #endregion
        #region Properties
        /// <summary>
        /// This property gets the XCP master device
        /// </summary>
        private Model.Devices.XCPMasterDevice xcpMasterDevice { get { return BoxElement as Model.Devices.XCPMasterDevice; } }
        /// <summary>
        /// This property gets the parent platform
        /// </summary>
        private Model.Signals.IPlatform parentPlatformDevice { get { return BoxElement?.getParent<Model.Signals.IPlatform>(); } }
        #endregion
        #region Variables
        /// <summary>
        /// The list of all available xcp channels
        /// </summary>
        private List<Model.Signals.ChannelXCP> channels = new List<Model.Signals.ChannelXCP>();
        /// <summary>
        /// The list of all displayed channels
        /// </summary>
        private List<Model.Signals.ChannelXCP> displayedChannels = new List<Model.Signals.ChannelXCP>();
        #endregion
        #region Constructor
        /// <summary>
        /// This constructor gives no device, so xcpMasterDevice is null and the handlers that check
        /// it return early. It also does not apply the flat renderer to the toolbar.
        /// </summary>
        public XCPMasterDeviceSheet()
        {
            InitializeComponent();
            // This must come after InitializeComponent, because dgvChannels is created there.
            channelComparer = new XCPChannelComparer(dgvChannels);
        }

        /// <summary>Constructor.</summary>
        public XCPMasterDeviceSheet(BaseView view
                                     , Model.Devices.XCPMasterDevice device
                                      ): base(view, device)
        {
            InitializeComponent();
            channelComparer = new XCPChannelComparer(dgvChannels);
            // Only this constructor gives the channel toolbar the flat renderer.
            RenderManager.Instance.ApplyFlatRenderer(tsChannels, true);
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Sorts model notifications by source. Any change to the device itself reloads the
        /// settings and redraws the grid. A change to a child XCP channel only repaints. A change
        /// to a child channel reference reloads only for value or name changes.
        /// </summary>
        public override void ElementUpdate(Model.BoxElement element, Model.BoxElementAction action)
        {
            base.ElementUpdate(element, action);

            if (xcpMasterDevice == null)
            { return; }

            if(object.Equals(element, xcpMasterDevice))
            {
                // Refresh runs after the reload so every row is drawn again with the current
                // values.
                UpdateFromData();                
                dgvChannels.Refresh();
            }
            else if(element.isChild(xcpMasterDevice) && element is Model.Signals.ChannelXCP)
            {
                // Invalidate only repaints, which calls CellValueNeeded again. The row count,
                // filtering and sort order stay as they are.
                dgvChannels.Invalidate();
            }
            else if (element.isChild(xcpMasterDevice) && element is Model.Signals.Transformations.BaseChannelRef)
            {
                switch (action)
                {
                    case Model.BoxElementAction.ValueChanged:
                    case Model.BoxElementAction.NameChanged:
                        UpdateFromData();
                        break;
                }
            }
            // This check runs separately from the branches above. It applies to any pin-less
            // measurement source, not only children of this device, and repaints the condition
            // combobox.
            if (element is Model.Signals.PinLessMeasurementSource)
            {
                cmbCondition.Refresh();
            }
        }

        /// <summary>
        /// Returns the current scroll position instead of the focused control's position. This
        /// keeps the sheet from jumping when a child control gets focus.
        /// </summary>
        protected override Point ScrollToControl(Control activeControl)
        {
            return this.AutoScrollPosition;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // In the designer no layout or model access is done.
            if (this.DesignMode)
            { return; }

            if (this.Parent != null)
            {
                this.Parent.Padding = new Padding(0);
            }           
            pnlCondition.HeaderImage = BoxElement.getImageSmall3D();
            // Makes room for the header image plus a 16-pixel margin. For example, a 16-pixel-high
            // image gives a collapsed height of 32.
            pnlCondition.CollapsedHeight = pnlCondition.HeaderImage.Height + 16;
            pnlBack.BackColor = IxdalinColors.getDefaultBackgroundColor();
            // Pads pnlBack by one scrollbar thickness on each side. The sheet's AutoScrollMinSize
            // below adds two thicknesses to pnlBack's 640x480 minimum; with 17-pixel scrollbars
            // that gives 674x514.
            pnlBack.Padding = new Padding(SystemInformation.VerticalScrollBarWidth, SystemInformation.HorizontalScrollBarHeight,
                                       SystemInformation.VerticalScrollBarWidth, SystemInformation.HorizontalScrollBarHeight);
            pnlBack.AutoScrollOffset = new Point(SystemInformation.VerticalScrollBarWidth * 2, SystemInformation.HorizontalScrollBarHeight * 2);
            pnlBack.MinimumSize = new Size(640, 480);
            this.AutoScrollMinSize = new Size(pnlBack.MinimumSize.Width + SystemInformation.VerticalScrollBarWidth * 2,
                                    pnlBack.MinimumSize.Height + SystemInformation.HorizontalScrollBarHeight * 2);
            this.AutoScroll = true;
            this.Dock = DockStyle.Fill;

            // These entries appear in the condition combobox and create a new evaluation source or
            // a new combination source when clicked.
            List<GardeVik.ClickListItem> clickListItems = new List<GardeVik.ClickListItem>()
            {
                new GardeVik.ClickListItem(App.Properties.Resources.strAddCondition, AddCondition, App.Properties.Resources.add_condition_channel),
                new GardeVik.ClickListItem(App.Properties.Resources.strAddConditionCombination, AddConditionCombination, App.Properties.Resources.add_condition_channel)
            };
            // The first fill includes the two creation entries. Every later drop-down refills
            // through the event overload, which passes null and so supplies no creation entries.
            FillConditionCombobox(clickListItems);
            cmbCondition.DropDown += FillConditionCombobox;

            // Lowers the designer's 360000 limit to 65535. It must run before UpdateFromData,
            // because assigning a Value above Maximum makes NumericUpDown throw.
            nudStartDelayTime.Maximum = ushort.MaxValue;
            UpdateFromData();

            // The first call of the filter handler fills channels and displayedChannels and sets
            // the row count. Only after that can the columns be auto-sized to their content.
            DgvChannelsFilterUpdate(this, EventArgs.Empty);
            dgvChannels.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
            dgvChannels.ClearSelection();
        }
        #endregion
        #region EventHandling
        /// <summary>
        /// Scans the displayed rows in their current order and reports the first whose name starts
        /// with the typed text, ignoring case. For example, "ab" matches "ABS_speed". If no row
        /// matches, e.Index is left unchanged.
        /// </summary>
        private void OnSearchForItem(object sender, GardeVik.MSRVirtualDataGridView.SearchForItemEventArgs e)
        {
            for (int i = 0; i < displayedChannels.Count; ++i)
            {   // try to find an item that starts with the search string - matching is not case sensitive
                if (displayedChannels[i].Name.StartsWith(e.Value, StringComparison.OrdinalIgnoreCase))
                {
                    e.Index = i;
                    return;
                }
            }
        }

        private void AddCondition(object sender, EventArgs e)
        {
            // Result is null when there is no parent platform or when addPinlessSource returns
            // null. In both cases nothing else happens.
            Model.Signals.ConditionSourceBase newChannel = parentPlatformDevice?.addPinlessSource<Model.Signals.ConditionSourceEvaluation>(this.ParentForm);
            if (newChannel == null)
            { return; }

            // Refills the combobox without the creation entries so the new source can be selected.
            // The ValueChanged handler stays attached here, unlike in UpdateFromData.
            FillConditionCombobox(null);
            cmbCondition.SelectedItem = newChannel.getDirectBoxElement<Model.Signals.Channel>();
        }

        private void AddConditionCombination(object sender, EventArgs e)
        {
            // Same steps as AddCondition, but it creates a combination source instead of an
            // evaluation source.
            Model.Signals.ConditionSourceBase newChannel = parentPlatformDevice?.addPinlessSource<Model.Signals.ConditionSourceCombination>(this.ParentForm);
            if (newChannel == null)
            { return; }

            FillConditionCombobox(null);
            cmbCondition.SelectedItem = newChannel.getDirectBoxElement<Model.Signals.Channel>();
        }

        private void EditConditionClick(object sender, EventArgs e)
        {
            GardeVik.ComboBoxEdit cmbBox = sender as GardeVik.ComboBoxEdit;
            // The empty-string entry is not a BoxElement, so the edit button does nothing while it
            // is selected. The combobox is repainted only when RequestEditing returns true.
            if (cmbBox?.SelectedItem is BoxElement element && element.RequestEditing(sender))
            {
                cmbBox.Refresh();
            }
        }

        /// <summary>
        /// Builds the context menu again on every opening from the first selected row's measurement
        /// items. If no valid row is selected, the menu is not shown at all.
        /// </summary>
        private void CmsChannelsOpening(object sender, CancelEventArgs e)
        {
            int activeRowIndex = dgvChannels.Rows.GetFirstRow(DataGridViewElementStates.Selected);
            if (activeRowIndex < 0 || activeRowIndex >= displayedChannels.Count)
            {
                e.Cancel = true;
                return;
            }

            try
            {
                // Layout is suspended while the items are replaced and resumed in finally, even if
                // building the items throws.
                cmsChannels.SuspendLayout();
                cmsChannels.Items.Clear();
                cmsChannels.Items.AddRange(displayedChannels[activeRowIndex].getCMItems(RibbonPageType.Measurement).ToArray());
                cmsChannels.removeDuplicateSeparators();
            }
            finally
            {
                cmsChannels.ResumeLayout();
            }
        }

        /// <summary>
        /// Virtual-mode callback that runs once per cell drawn. Requests for rows outside
        /// displayedChannels are ignored.
        /// </summary>
        private void DgvChannelsCellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= displayedChannels.Count)
            { return; }

            Model.Signals.ChannelXCP displayedChannel = displayedChannels[e.RowIndex];
            bool visible = displayedChannel.isDataVisible(false);
            bool readOnly = displayedChannel.IsProtected(true) || !visible;            
            bool useRed = displayedChannel.getVisibilityState() == Licensing.VisibilityState.NotLicensed;

            // When a channel's data is not visible, only the name column shows text; every other
            // column is blank.
            if (e.ColumnIndex > 0 && !visible)
            {
                e.Value = string.Empty;
                return;
            }
            // Grey takes precedence over red. A protected or hidden channel is grey even when
            // unlicensed; otherwise an unlicensed channel is red, and all others use the normal
            // text colour.
            Color textColor = readOnly ? SystemColors.GrayText : (useRed ? Color.Red : SystemColors.WindowText);
            dgvChannels.Rows[e.RowIndex].DefaultCellStyle.ForeColor = textColor;

            switch (e.ColumnIndex)
            {
                case 0:
                    e.Value = displayedChannel.Name;
                    break;
                case 1:
                    // The Size column shows the data width in bytes as text.
                    e.Value = displayedChannel.getDataWidthInBytes().ToString();
                    break;
                case 2:
                    e.Value = displayedChannel.RateStr;
                    break;
                case 3:
                    e.Value = displayedChannel.TimeoutStr;
                    break;
                case 4:
                    e.Value = displayedChannel.DefaultValueStr;
                    break;
                case 5:
                    e.Value = displayedChannel.Description;
                    break;
            }
        }

        /// <summary>Event that gets passed when the user clicks on a header of a column in the variables view</summary>
        /// <param name="sender">Sender of this event</param>
        /// <param name="e">EventArg containing the information which header was clicked</param>
        private void DgvChannelsColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Only left clicks sort.
            if (e.Button != MouseButtons.Left)
            { return; }

            DataGridViewColumn column = dgvChannels.Columns[e.ColumnIndex];
            // Clicks in a square at the right end of the header, as wide as the header is high, do
            // not sort. For example, with a 90-pixel column and a 20-pixel header, clicks at X
            // greater than 70 are ignored.
            if (e.X > column.Width - column.HeaderCell.Size.Height)
            { return; }

            try
            {
                // The selection is saved as items before sorting and restored as items afterwards,
                // so the same channels stay selected even though their rows move.
                IList<Model.Signals.ChannelXCP> previousSelection = dgvChannels.getSelectedItems<Model.Signals.ChannelXCP>(displayedChannels, out int selectedIndex);
                dgvChannels.BeginUpdate();

                channelComparer.SetSortIndex(e.ColumnIndex);
                displayedChannels.Sort(channelComparer);

                dgvChannels.setSelectedItems<Model.Signals.ChannelXCP>(displayedChannels, previousSelection, selectedIndex);
            }
            finally
            {
                dgvChannels.EndUpdate();
            }
        }

        /// <summary>
        /// Enables the edit button only when there is a selection and every selected channel is
        /// unprotected and has visible data. The loop stops at the first channel that fails this
        /// test.
        /// </summary>
        private void DgvChannelsSelectionChanged(object sender, EventArgs e)
        {
            bool isWriteable = true;
            IList<Model.Signals.ChannelXCP> selectedChannels = dgvChannels.getSelectedItems<Model.Signals.ChannelXCP>(displayedChannels, out int selectedIndex);
            if (selectedChannels != null)
            {
                for (int i = selectedChannels.Count - 1; i >= 0; --i)
                {
                    Model.Signals.ChannelXCP channel = selectedChannels[i];
                    if (channel.IsProtected(false) || !channel.isDataVisible(true))
                    {
                        isWriteable = false;
                        break;
                    }
                }
            }

            tsbEditChannel.Enabled = (selectedChannels != null) && isWriteable;

            // Selection changes are published to the application-wide selection only while the
            // grid has focus. Changes made by code while it does not are not passed on.
            if (dgvChannels.Focused && selectedChannels != null)
            {
                BoxElementSet boxElementSet = new BoxElementSet(selectedChannels.ToArray());
                Model.BoxElement.mBox.selectedBoxElementSet(this, boxElementSet);
            }
        }

        /// <summary>
        /// Rebuilds the channel list from the device's direct children, then removes the channels
        /// that any filtered column rejects. The result replaces displayedChannels, is sorted, and
        /// resets the virtual row count. The selection is saved before this and restored by item
        /// afterwards.
        /// </summary>
        private void DgvChannelsFilterUpdate(object sender, EventArgs e)
        {
            IList<Model.Signals.ChannelXCP> previousSelection = dgvChannels.getSelectedItems<Model.Signals.ChannelXCP>(displayedChannels, out int selectedIndex);
            channels = xcpMasterDevice.getDirectBoxElementList<Model.Signals.ChannelXCP>();
            List<Model.Signals.ChannelXCP> filteredChannels = new List<Model.Signals.ChannelXCP>(channels);

            //go through all filters to remove the list entries that are filtered out
            for (int i = 0; i < dgvChannels.Columns.Count; ++i)
            {
                // Columns that are not filter columns, and filter columns whose Tag is null,
                // remove nothing.
                GardeVik.FilteredTextBoxColumn filterColumn = dgvChannels.Columns[i] as GardeVik.FilteredTextBoxColumn;

                if (filterColumn != null)
                {
                    if (filterColumn.Tag != null)
                    {
                        // Runs backwards so that RemoveAt does not shift entries that are still to
                        // be checked.
                        for (int j = filteredChannels.Count - 1; j >= 0; --j)
                        {
                            Model.Signals.ChannelXCP currentChannel = filteredChannels[j];

                            // Index is the column's position in the Columns collection, not its
                            // display position. Columns the user has reordered therefore still map
                            // to the right case.
                            switch (filterColumn.Index)
                            {
                                case 0: //NameColumn
                                    if (filterColumn.isFiltered(currentChannel.Name))
                                    {
                                        filteredChannels.RemoveAt(j);
                                    }
                                    break;

                                case 1: //Size
                                    if (filterColumn.isFiltered(currentChannel.getDataWidthInBytes().ToString()))
                                    {
                                        filteredChannels.RemoveAt(j);
                                    }
                                    break;

                                case 2: //Grid
                                    if (filterColumn.isFiltered(currentChannel.RateStr))
                                    {
                                        filteredChannels.RemoveAt(j);
                                    }
                                    break;

                                case 3: //Timeout
                                    if (filterColumn.isFiltered(currentChannel.TimeoutStr))
                                    {
                                        filteredChannels.RemoveAt(j);
                                    }
                                    break;

                                case 4: //DefaultValue
                                    if (filterColumn.isFiltered(currentChannel.DefaultValueStr))
                                    {
                                        filteredChannels.RemoveAt(j);
                                    }
                                    break;

                                case 5: //Description
                                    if (filterColumn.isFiltered(currentChannel.Description))
                                    {
                                        filteredChannels.RemoveAt(j);
                                    }
                                    break;
                            }
                        }
                    }
                }
            }
            displayedChannels.Clear();
            displayedChannels.AddRange(filteredChannels);
            displayedChannels.Sort(channelComparer);
            // Clearing the rows and setting RowCount makes the virtual grid request every cell
            // again through CellValueNeeded.
            dgvChannels.Rows.Clear();
            dgvChannels.RowCount = displayedChannels.Count;

            dgvChannels.setSelectedItems<Model.Signals.ChannelXCP>(displayedChannels, previousSelection, selectedIndex);
        }

        private void TsbEditChannelClick(object sender, EventArgs e)
        {
            int activeRowIndex = dgvChannels.Rows.GetFirstRow(DataGridViewElementStates.Selected);
            if (activeRowIndex < 0 || activeRowIndex >= displayedChannels.Count)
            { return; }

            // Collects the selected channels that pass the same protection and visibility test as
            // the selection handler. Only the first one collected, in SelectedRows order, is
            // opened for editing.
            List<Model.Signals.ChannelXCP> selectedChannels = new List<Model.Signals.ChannelXCP>();
            foreach (DataGridViewRow row in dgvChannels.SelectedRows)
            {
                if (row.Index >= 0 && row.Index <= displayedChannels.Count && !displayedChannels[row.Index].IsProtected(false) && displayedChannels[row.Index].isDataVisible(true))
                {
                    selectedChannels.Add(displayedChannels[row.Index]);
                }
            }
            if (selectedChannels.Count > 0)
            {
                selectedChannels[0].EditConfiguration(this, EventArgs.Empty);
            }
        }

        private void DgvChannelsCellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // A double click on the header row, at index -1, is ignored.
            if (e.RowIndex < 0 || e.RowIndex >= displayedChannels.Count)
            { return; }

            Model.Signals.ChannelXCP displayedChannel = displayedChannels[e.RowIndex];
            // Protected channels and channels with hidden data are not opened.
            if (displayedChannel.IsProtected(false) || !displayedChannel.isDataVisible(true))
            { return; }

            displayedChannel.EditConfiguration(this, EventArgs.Empty);
        }

        private void DgvChannelsGetFilterContents(object sender, GardeVik.MSRVirtualDataGridView.FilterContentEventArgs e)
        {
            // Choices come from all channels, not just the displayed ones, so a column's filter
            // still lists values that other filters have hidden. Channels with hidden data add
            // nothing.
            for (int i = 0; i < channels.Count; i++)
            {
                Model.Signals.ChannelXCP channel = channels[i];
                bool visible = channel.isDataVisible(false);

                if (visible)
                {
                    switch (e.ColIndex)
                    {
                        case 0: //NameColumn
                            // Each entry is keyed by the text the column shows, so channels with
                            // the same text set the same key again.
                            e.FilterContents[channel.Name] = channel.Name;
                            break;

                        case 1: //Size
                            e.FilterContents[channel.getDataWidthInBytes().ToString()] = channel.getDataWidthInBytes();
                            break;

                        case 2: //Grid
                            e.FilterContents[channel.RateStr] = channel.Rate;
                            break;

                        case 3: //Timeout
                            e.FilterContents[channel.TimeoutStr] = channel.Timeout;
                            break;

                        case 4: //DefaultValue
                            e.FilterContents[channel.DefaultValueStr] = channel.DefaultValue;
                            break;

                        case 5: //Description
                            e.FilterContents[channel.Description] = channel.Description;
                            break;
                    }
                }
            }
        }

        private void CbActiveCheckedChanged(object sender, EventArgs e)
        {
            if (xcpMasterDevice == null)
            { return; }

            // A command is added only when the checkbox differs from the stored value. Reloads in
            // UpdateFromData run with this handler detached.
            if (cbActive.Checked != xcpMasterDevice.Active)
            {
                CmdStack.add(new Model.CmdValueChanged(xcpMasterDevice,
                                                       nameof(Model.Devices.XCPMasterDevice.Active),
                                                       xcpMasterDevice.Active,
                                                       cbActive.Checked,
                                                       string.Format(App.Properties.Resources.xcpMaserDeviceMeasurementActiveChanged, xcpMasterDevice.Name)),
                             true);
            }
        }

        /// <summary>
        /// Copies the application-wide selection into the grid. Only XCP channels that are
        /// currently displayed get selected; channels removed by a filter are skipped.
        /// </summary>
        public override void ElementSelect(object sender, Model.BoxElementSet boxElementSet, Model.SelectionChangeMode selectionChangeMode)
        {
            base.ElementSelect(sender, boxElementSet, selectionChangeMode);

            try
            {
                // The selection handler is detached while rows are selected so the selection is
                // not published back. Drawing is suspended during the change; both are restored in
                // finally.
                dgvChannels.SelectionChanged -= DgvChannelsSelectionChanged;
                dgvChannels.SuspendDrawing();

                dgvChannels.ClearSelection();

                foreach (var element in boxElementSet)
                {
                    if (element.Key is Model.Signals.ChannelXCP viewElement)
                    {
                        int index = displayedChannels.IndexOf(viewElement);
                        if (index >= 0) { dgvChannels.selectMultipleRows(index); }
                    }
                }
            }
            finally
            {
                dgvChannels.ResumeDrawing(true);
                dgvChannels.SelectionChanged += DgvChannelsSelectionChanged;
            }
            // The edit button is enabled when at least one row ends up selected.
            tsbEditChannel.Enabled = (dgvChannels.Rows.GetFirstRow(DataGridViewElementStates.Selected) != -1);
        }
        private void CmbConditionValueChanged(object sender, EventArgs e)
        {
            if (xcpMasterDevice == null)
            { return; }

            var oldChannel = xcpMasterDevice.LinkedConditionChannel;
            // Both sides are typed as object, so != compares references.
            if (cmbCondition.SelectedItem != oldChannel)
            {
                CmdStack.add(new Model.CmdValueChanged(xcpMasterDevice,
                                                       nameof(Model.Devices.XCPMasterDevice.LinkedConditionChannel),
                                                       oldChannel,
                                                       cmbCondition.SelectedItem,
                                                       string.Format(App.Properties.Resources.xcpMaserDeviceMeasurementConditionChannelChanged, xcpMasterDevice.Name)),
                             true);
            }
        }

        private void NudStartDelayTimeValidated(object sender, EventArgs e)
        {
            if (xcpMasterDevice == null)
            { return; }

            // The cast from decimal to uint drops any fraction. Minimum stays at its default of 0
            // and Maximum is 65535, so the value always fits.
            uint newDelayTime = (uint)nudStartDelayTime.Value;
            var oldDelayTime = xcpMasterDevice.StartDelayTime;
            if (oldDelayTime != newDelayTime)
            {
                CmdStack.add(new Model.CmdValueChanged(xcpMasterDevice,
                                                       nameof(Model.Devices.XCPMasterDevice.StartDelayTime),
                                                       oldDelayTime,
                                                       newDelayTime,
                                                       string.Format(App.Properties.Resources.xcpMaserDeviceMeasurementStartDelayChanged, xcpMasterDevice.Name)),
                             true);
            }
        }
        #endregion
        #region Methods

        /// <summary>
        /// Copies the device's values into the header and the three setting controls. The title
        /// adds the description in parentheses only when it is not empty; for example, a
        /// description of "front" adds "(front)".
        /// </summary>
        private void UpdateFromData()
        {
            if (xcpMasterDevice == null)
            { return; }

            pnlCondition.LabelText = string.Format(App.Properties.Resources.strXCPMasterSheetTitle, xcpMasterDevice.Name, string.IsNullOrEmpty(xcpMasterDevice.Description) ? string.Empty : "(" + xcpMasterDevice.Description + ")");

            // The handlers are detached while the controls are assigned so that loading values
            // does not add undo commands. They are attached again straight after.
            DeactivateGuiEvents();
            cbActive.Checked = xcpMasterDevice.Active;
            nudStartDelayTime.Value = xcpMasterDevice.StartDelayTime;
            cmbCondition.SelectedItem = xcpMasterDevice.LinkedConditionChannel;
            ActivateGuiEvents();
        }

        /// <summary>
        /// Adapter for the combobox DropDown event. It refills the list without the creation
        /// entries.
        /// </summary>
        private void FillConditionCombobox(object sender, EventArgs e)
        {
            FillConditionCombobox(null);
        }

        private void FillConditionCombobox(List<GardeVik.ClickListItem> clickListItems)
        {
            // Without a parent platform the list contains only the empty entry.
            List<object> allChannels = new List<object>();
            if (parentPlatformDevice != null)
            {
                // Asks for every input boolean channel except master-device channels.
                allChannels.AddRange(parentPlatformDevice.getAvailableInputBooleanChannels(Model.Signals.AvailableChannelsMode.AllButMasterDeviceChannels, false, true, null).ToArray());
            }
            // Inserted at the front so the empty choice is always the first item.
            allChannels.Insert(0, string.Empty);

            if (clickListItems == null)
            {
                cmbCondition.fillItemList(allChannels);
            }
            else
            {
                cmbCondition.fillItemList(allChannels, clickListItems.ToArray());
            }
        }

        /// <summary>
        /// Must be paired with ActivateGuiEvents. Attaching without detaching first would add each
        /// handler twice, and each would then run twice per event.
        /// </summary>
        private void DeactivateGuiEvents()
        {
            nudStartDelayTime.Validated -= NudStartDelayTimeValidated;
            cbActive.CheckedChanged -= CbActiveCheckedChanged;
            cmbCondition.ValueChanged -= CmbConditionValueChanged;
        }

        private void ActivateGuiEvents()
        {
            nudStartDelayTime.Validated += NudStartDelayTimeValidated;
            cbActive.CheckedChanged += CbActiveCheckedChanged;
            cmbCondition.ValueChanged += CmbConditionValueChanged;
        }

        #endregion
        #region free resources
        /// <summary>
        /// Destroys this instance. It must call Dispose for any contained object.
        /// </summary>
        /// <param name="disposing">True if managed objects should be disposed;
        ///   otherwise false.</param>
        protected override void Dispose(bool disposing)
        {
            // Both channel lists are emptied before the components are disposed.
            channels?.Clear();
            displayedChannels?.Clear();

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region InitializeComponent
        /// <summary>This method is required for Windows Forms designer support.
        ///   Do not change the method contents inside the source code editor. The Forms designer
        ///   might not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(XCPMasterDeviceSheet));
            System.Windows.Forms.ToolStripContainer tscVarPanel;
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle11 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.Label lblStartDelayTime;
            System.Windows.Forms.Label lblStartDelayUnit;
            System.Windows.Forms.GroupBox gbGlobal;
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
            this.nudStartDelayTime = new GardeVik.MSRNumericUpDown();
            this.cbActive = new System.Windows.Forms.CheckBox();
            this.lblCondition = new System.Windows.Forms.Label();
            this.pnlVar = new GardeVik.HeaderPanel();
            this.cmbCondition = new GardeVik.ComboBoxEdit();
            this.pnlBack = new System.Windows.Forms.Panel();
            this.pnlCondition = new GardeVik.HeaderPanel();
            tscVarPanel = new System.Windows.Forms.ToolStripContainer();
            lblStartDelayTime = new System.Windows.Forms.Label();
            lblStartDelayUnit = new System.Windows.Forms.Label();
            gbGlobal = new System.Windows.Forms.GroupBox();
            tscVarPanel.ContentPanel.SuspendLayout();
            tscVarPanel.TopToolStripPanel.SuspendLayout();
            tscVarPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvChannels)).BeginInit();
            this.tsChannels.SuspendLayout();
            gbGlobal.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudStartDelayTime)).BeginInit();
            this.pnlVar.SuspendLayout();
            this.pnlBack.SuspendLayout();
            this.pnlCondition.SuspendLayout();
            this.SuspendLayout();
            // 
            // tscVarPanel
            // 
            // 
            // tscVarPanel.ContentPanel
            // 
            tscVarPanel.ContentPanel.Controls.Add(this.dgvChannels);
            tscVarPanel.ContentPanel.Size = new System.Drawing.Size(640, 274);
            tscVarPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            tscVarPanel.Location = new System.Drawing.Point(0, 20);
            tscVarPanel.Name = "tscVarPanel";
            tscVarPanel.Size = new System.Drawing.Size(640, 299);
            tscVarPanel.TabIndex = 0;
            tscVarPanel.Text = "toolStripContainer1";
            // 
            // tscVarPanel.TopToolStripPanel
            // 
            tscVarPanel.TopToolStripPanel.Controls.Add(this.tsChannels);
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
            dataGridViewCellStyle11.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(231)))), ((int)(((byte)(231)))));
            dataGridViewCellStyle11.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle11.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle11.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle11.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle11.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvChannels.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle11;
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
            this.dgvChannels.Size = new System.Drawing.Size(640, 274);
            this.dgvChannels.StandardTab = true;
            this.dgvChannels.TabIndex = 0;
            this.dgvChannels.VirtualMode = true;
            this.dgvChannels.GetFilterContents += new System.EventHandler<GardeVik.MSRVirtualDataGridView.FilterContentEventArgs>(this.DgvChannelsGetFilterContents);
            this.dgvChannels.FilterUpdate += new System.EventHandler(this.DgvChannelsFilterUpdate);
            this.dgvChannels.OnSearchForItem += new System.EventHandler<GardeVik.MSRVirtualDataGridView.SearchForItemEventArgs>(this.OnSearchForItem);
            this.dgvChannels.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.DgvChannelsCellMouseDoubleClick);
            this.dgvChannels.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.DgvChannelsCellValueNeeded);
            this.dgvChannels.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.DgvChannelsColumnHeaderMouseClick);
            this.dgvChannels.SelectionChanged += new System.EventHandler(this.DgvChannelsSelectionChanged);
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
            this.Grid.ToolTipText = "The grid's measurement rate.";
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
            this.cmsChannels.Opening += new System.ComponentModel.CancelEventHandler(this.CmsChannelsOpening);
            // 
            // tsChannels
            // 
            this.tsChannels.Dock = System.Windows.Forms.DockStyle.None;
            this.tsChannels.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsChannels.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbEditChannel});
            this.tsChannels.Location = new System.Drawing.Point(0, 0);
            this.tsChannels.Name = "tsChannels";
            this.tsChannels.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.tsChannels.Size = new System.Drawing.Size(640, 25);
            this.tsChannels.Stretch = true;
            this.tsChannels.TabIndex = 0;
            this.tsChannels.Text = "toolStrip1";
            // 
            // tsbEditChannel
            // 
            this.tsbEditChannel.Enabled = false;
            this.tsbEditChannel.Image = ((System.Drawing.Image)(resources.GetObject("tsbEditChannel.Image")));
            this.tsbEditChannel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbEditChannel.Margin = new System.Windows.Forms.Padding(1, 1, 0, 2);
            this.tsbEditChannel.Name = "tsbEditChannel";
            this.tsbEditChannel.Size = new System.Drawing.Size(114, 22);
            this.tsbEditChannel.Text = "Edit channel(s)...";
            this.tsbEditChannel.Click += new System.EventHandler(this.TsbEditChannelClick);
            // 
            // lblStartDelayTime
            // 
            lblStartDelayTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            lblStartDelayTime.AutoSize = true;
            lblStartDelayTime.Location = new System.Drawing.Point(393, 23);
            lblStartDelayTime.Name = "lblStartDelayTime";
            lblStartDelayTime.Size = new System.Drawing.Size(82, 13);
            lblStartDelayTime.TabIndex = 3;
            lblStartDelayTime.Text = "Start delay time:";
            // 
            // lblStartDelayUnit
            // 
            lblStartDelayUnit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            lblStartDelayUnit.AutoSize = true;
            lblStartDelayUnit.Location = new System.Drawing.Point(602, 24);
            lblStartDelayUnit.Name = "lblStartDelayUnit";
            lblStartDelayUnit.Size = new System.Drawing.Size(20, 13);
            lblStartDelayUnit.TabIndex = 5;
            lblStartDelayUnit.Text = "ms";
            // 
            // gbGlobal
            // 
            gbGlobal.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            gbGlobal.Controls.Add(this.nudStartDelayTime);
            gbGlobal.Controls.Add(lblStartDelayTime);
            gbGlobal.Controls.Add(lblStartDelayUnit);
            gbGlobal.Controls.Add(this.cbActive);
            gbGlobal.Location = new System.Drawing.Point(6, 56);
            gbGlobal.Name = "gbGlobal";
            gbGlobal.Size = new System.Drawing.Size(628, 51);
            gbGlobal.TabIndex = 1;
            gbGlobal.TabStop = false;
            gbGlobal.Text = "General";
            // 
            // nudStartDelayTime
            // 
            this.nudStartDelayTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.nudStartDelayTime.Increment = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudStartDelayTime.Location = new System.Drawing.Point(481, 21);
            this.nudStartDelayTime.Maximum = new decimal(new int[] {
            360000,
            0,
            0,
            0});
            this.nudStartDelayTime.Name = "nudStartDelayTime";
            this.nudStartDelayTime.Size = new System.Drawing.Size(115, 20);
            this.nudStartDelayTime.TabIndex = 4;
            this.nudStartDelayTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudStartDelayTime.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.nudStartDelayTime.Validated += new System.EventHandler(this.NudStartDelayTimeValidated);
            // 
            // cbActive
            // 
            this.cbActive.AutoSize = true;
            this.cbActive.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cbActive.Location = new System.Drawing.Point(20, 23);
            this.cbActive.Name = "cbActive";
            this.cbActive.Size = new System.Drawing.Size(113, 18);
            this.cbActive.TabIndex = 0;
            this.cbActive.Text = "Measuring active";
            this.cbActive.CheckedChanged += new System.EventHandler(this.CbActiveCheckedChanged);
            // 
            // lblCondition
            // 
            this.lblCondition.AutoSize = true;
            this.lblCondition.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblCondition.Location = new System.Drawing.Point(9, 113);
            this.lblCondition.Name = "lblCondition";
            this.lblCondition.Size = new System.Drawing.Size(54, 13);
            this.lblCondition.TabIndex = 3;
            this.lblCondition.Text = "Condition:";
            // 
            // pnlVar
            // 
            this.pnlVar.Controls.Add(tscVarPanel);
            this.pnlVar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlVar.LabelText = "Available XCP Channels";
            this.pnlVar.Location = new System.Drawing.Point(0, 161);
            this.pnlVar.Name = "pnlVar";
            this.pnlVar.Size = new System.Drawing.Size(640, 319);
            this.pnlVar.TabIndex = 1;
            this.pnlVar.UseRoundedHeader = false;
            // 
            // cmbCondition
            // 
            this.cmbCondition.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbCondition.BackColor = System.Drawing.SystemColors.Window;
            this.cmbCondition.EditingControlDataGridView = null;
            this.cmbCondition.EditingControlFormattedValue = null;
            this.cmbCondition.EditingControlRowIndex = 0;
            this.cmbCondition.EditingControlValueChanged = false;
            this.cmbCondition.Location = new System.Drawing.Point(6, 132);
            this.cmbCondition.MnemonicControl = null;
            this.cmbCondition.Name = "cmbCondition";
            this.cmbCondition.Size = new System.Drawing.Size(628, 21);
            this.cmbCondition.TabIndex = 0;
            this.cmbCondition.UseLabelTooltip = true;
            this.cmbCondition.EditButton_Clicked += new System.EventHandler(this.EditConditionClick);
            this.cmbCondition.ValueChanged += new System.EventHandler(this.CmbConditionValueChanged);
            // 
            // pnlBack
            // 
            this.pnlBack.AutoScroll = true;
            this.pnlBack.AutoScrollMinSize = new System.Drawing.Size(640, 480);
            this.pnlBack.Controls.Add(this.pnlVar);
            this.pnlBack.Controls.Add(this.pnlCondition);
            this.pnlBack.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBack.Location = new System.Drawing.Point(0, 0);
            this.pnlBack.Name = "pnlBack";
            this.pnlBack.Size = new System.Drawing.Size(640, 480);
            this.pnlBack.TabIndex = 3;
            // 
            // pnlCondition
            // 
            this.pnlCondition.CollapsedHeight = 27;
            this.pnlCondition.Controls.Add(gbGlobal);
            this.pnlCondition.Controls.Add(this.lblCondition);
            this.pnlCondition.Controls.Add(this.cmbCondition);
            this.pnlCondition.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlCondition.Location = new System.Drawing.Point(0, 0);
            this.pnlCondition.Name = "pnlCondition";
            this.pnlCondition.Size = new System.Drawing.Size(640, 161);
            this.pnlCondition.TabIndex = 0;
            this.pnlCondition.UseRoundedHeader = false;
            // 
            // XCPMasterDeviceSheet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.pnlBack);
            this.Name = "XCPMasterDeviceSheet";
            this.Size = new System.Drawing.Size(640, 480);
            tscVarPanel.ContentPanel.ResumeLayout(false);
            tscVarPanel.TopToolStripPanel.ResumeLayout(false);
            tscVarPanel.TopToolStripPanel.PerformLayout();
            tscVarPanel.ResumeLayout(false);
            tscVarPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvChannels)).EndInit();
            this.tsChannels.ResumeLayout(false);
            this.tsChannels.PerformLayout();
            gbGlobal.ResumeLayout(false);
            gbGlobal.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudStartDelayTime)).EndInit();
            this.pnlVar.ResumeLayout(false);
            this.pnlBack.ResumeLayout(false);
            this.pnlCondition.ResumeLayout(false);
            this.pnlCondition.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
