/*
 * Lists the alarm and alarm icon elements found under the parent of this sheet's box element in a
 * virtual-mode grid, with per-column filters, sorting and context menu actions. mAlarms holds
 * every candidate element, and dgvAlarms_FilterUpdate reduces it through the active column filters
 * into mDisplayedAlarms, sorted by AlarmComparer. Grid row i always shows mDisplayedAlarms[i], and
 * dgvAlarms_CellValueNeeded reads cell text, images and colours from that list on demand.
 * ElementUpdate only raises flags, and onIdle later turns them into a rebuild, a repaint or a
 * column resize. Selection is mirrored both ways with the shared box selection through
 * ElementSelect and dgvAlarms_SelectionChanged.
 */
using RaceCon.Model;
using RaceCon.Model.DisplayElements;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using GardeVik;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
    public sealed partial class DisplayAlarmsSheet : BaseSheet
    {
        /// <summary>
        /// Orders elements by the column currently chosen for sorting and keeps that column's
        /// header sort glyph in step; it starts on column 0 ascending.
        /// </summary>
        class AlarmComparer : IComparer<XmlDisplayElementBase>
        {
            /// <summary>
            /// Grid whose header cells get their sort glyphs from this comparer.
            /// </summary>
            private readonly DataGridView mDGV = null;
            /// <summary>
            /// Column index 0 to 5, matching the cases in Compare and the grid's column order.
            /// </summary>
            private int mSortIndex = 0;
            private bool mIsDescending = false;

            /// <summary>
            /// Marks column 0 as ascending so the glyph matches the initial sort state; the grid
            /// must already have its columns.
            /// </summary>
            public AlarmComparer(DataGridView dgv)
            {
                mDGV = dgv;
                mDGV.Columns[mSortIndex].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
            }

            public int Compare(XmlDisplayElementBase x, XmlDisplayElementBase y)
            {
                // The same instance compares equal without reading any property.
                if (x == y)
                {
                    return 0;
                }

                int result = 0;
                // An index outside 0 to 5 leaves result at 0, so ordering then rests on the name
                // tie-break alone.
                switch (this.mSortIndex)
                {
                    case 0:  // Name
                        result = x.Name.CompareTo(y.Name);
                        break;

                    case 1:  // Page
                        result = x.Parent.Name.CompareTo(y.Parent.Name);
                        break;

                    case 2:  // Text
                        // Elements that are not XmlDisplayAlarmElement, such as icons, compare as
                        // empty text and so come before any non-empty text in ascending order.
                        string textX = (x is XmlDisplayAlarmElement) ? ((XmlDisplayAlarmElement)x).getFormatStringWithPlaceHolder() : string.Empty;
                        string textY = (y is XmlDisplayAlarmElement) ? ((XmlDisplayAlarmElement)y).getFormatStringWithPlaceHolder() : string.Empty;

                        result = textX.CompareTo(textY);
                        break;

                    case 3:  // Condition
                        XmlDisplayAlarmElement alarmX = x as XmlDisplayAlarmElement;
                        XmlDisplayAlarmIconElement alarmIconX = x as XmlDisplayAlarmIconElement;
                        // Each compared element is expected to be an alarm or an alarm icon
                        // element, the only two types kept in the lists this comparer sorts.
                        Channel channelX = ((alarmX != null) ? alarmX.LimitChannel : alarmIconX.LimitChannel);

                        XmlDisplayAlarmElement alarmY = y as XmlDisplayAlarmElement;
                        XmlDisplayAlarmIconElement alarmIconY = y as XmlDisplayAlarmIconElement;
                        Channel channelY = ((alarmY != null) ? alarmY.LimitChannel : alarmIconY.LimitChannel);

                        // An element with a channel sorts after one without: with channelX set and
                        // channelY null the result is 1. If both are null the result stays 0 and
                        // the name tie-break decides.
                        if (channelX != null && channelY != null)
                        {
                            result = channelX.Name.CompareTo(channelY.Name);
                        }
                        else if (channelX != null)
                        {
                            result = 1;
                        }
                        else if (channelY != null)
                        {
                            result = -1;
                        }

                        break;

                    case 4:  // Device
                        Channel limitX = DisplayAlarmsSheet.getLimitChannel(x);
                        Channel limitY = DisplayAlarmsSheet.getLimitChannel(y);
                        // A missing channel or device gives an empty device name, which sorts
                        // first in ascending order.
                        Device deviceX = (limitX != null) ? limitX.getDevice() : null;
                        Device deviceY = (limitY != null) ? limitY.getDevice() : null;
                        string deviceNameX = (deviceX != null) ? deviceX.Name : string.Empty;
                        string deviceNameY = (deviceY != null) ? deviceY.Name : string.Empty;

                        result = deviceNameX.CompareTo(deviceNameY);
                        break;

                    case 5:  // Expression
                        // Compares the same text the Expression column shows: the channel
                        // description or the formula of its MathSource parent.
                        string descriptionX = DisplayAlarmsSheet.getLimitChannelDescription(x);
                        string descriptionY = DisplayAlarmsSheet.getLimitChannelDescription(y);

                        result = descriptionX.CompareTo(descriptionY);
                        break;
                }

                // Equal keys in any column but Name fall back to the element name, so ties get a
                // fixed order; List.Sort alone does not keep equal items in place.
                if (this.mSortIndex != 0 && result == 0)
                {
                    result = x.Name.CompareTo(y.Name);
                }

                if (this.mIsDescending)
                {
                    // Flips the sign after the tie-break, so names reverse as well: ascending puts
                    // A before B, descending puts B before A.
                    result = (result < 0) ? 1 : ((result > 0) ? -1 : 0);
                }

                return result;
            }

            /// <summary>
            /// A click on the current column toggles direction; a click on another column clears
            /// the old glyph and starts the new one ascending. From column 3 ascending, clicking 3
            /// gives descending, then clicking 1 clears column 3 and sets column 1 ascending.
            /// </summary>
            public void setSortIndex(int sortIndex)
            {
                if (this.mSortIndex == sortIndex)
                {
                    this.mIsDescending = !this.mIsDescending;
                    this.mDGV.Columns[this.mSortIndex].HeaderCell.SortGlyphDirection = this.mIsDescending ? SortOrder.Descending : SortOrder.Ascending;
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

        /// <summary>
        /// Created only in the constructor taking a view and a container; the parameterless
        /// constructor leaves it null.
        /// </summary>
        private readonly AlarmComparer mAlarmComparer = null;
        /// <summary>
        /// All alarm and alarm icon elements in scope, before column filters; replaced on each
        /// filter update and patched in between by ElementUpdate.
        /// </summary>
        private List<XmlDisplayElementBase> mAlarms = new List<XmlDisplayElementBase>();
        /// <summary>
        /// Rows of the grid in display order; every grid handler maps a row index straight into
        /// this list, so it is only cleared and refilled, never replaced.
        /// </summary>
        private readonly List<XmlDisplayElementBase> mDisplayedAlarms = new List<XmlDisplayElementBase>();
        /// <summary>
        /// Set by ElementUpdate and consumed in onIdle, so several updates in a row cause one
        /// resize, rebuild or repaint.
        /// </summary>
        private bool mPendingResize = false;
        private bool mForceFilterUpdate = false;
        private bool mForceInvalidate = false;

        /// <summary>
        /// Returns the LimitChannel of an alarm or an alarm icon element; the argument is expected
        /// to be one of these two types.
        /// </summary>
        static private Channel getLimitChannel(XmlDisplayElementBase displayElement)
        {
            var xmlAlarm = displayElement as XmlDisplayAlarmElement;
            var xmlAlarmIcon = displayElement as XmlDisplayAlarmIconElement;
            // the property itself is accessible after cast
            return (xmlAlarm != null) ? xmlAlarm.LimitChannel : xmlAlarmIcon.LimitChannel;
        }

        /// <summary>
        /// Finds the element's limit channel the same way and passes it to the channel overload.
        /// </summary>
        static private string getLimitChannelDescription(XmlDisplayElementBase displayElement)
        {
            var xmlAlarm = displayElement as XmlDisplayAlarmElement;
            var xmlAlarmIcon = displayElement as XmlDisplayAlarmIconElement;

            var channel = (xmlAlarm != null) ? xmlAlarm.LimitChannel : xmlAlarmIcon.LimitChannel;
            return getLimitChannelDescription(channel);
        }

        /// <summary>
        /// A null channel gives an empty string. An empty description falls back to the Formula of
        /// the channel's MathSource parent; otherwise the channel's own Description is returned as
        /// it is.
        /// </summary>
        static private string getLimitChannelDescription(Channel channel)
        {
            if (channel == null)
            {
                return string.Empty;
            }

            string description = channel.Description;
            if (string.IsNullOrEmpty(description))
            {
                MathSource mathSource = channel.getParent<MathSource>();
                if (mathSource != null)
                {
                    description = mathSource.Formula;
                }
            }

            return description;
        }

        /// <summary>
        /// InitializeComponent must run first because the header panel and the grid used below are
        /// created there, and the comparer needs the grid's columns to set its initial glyph.
        /// </summary>
        public DisplayAlarmsSheet(BaseView view, DisplayAlarmContainer alarmContainer)
            : base(view, alarmContainer)
        {
            InitializeComponent();
            this.Dock = DockStyle.Fill;

            // The header title uses the device name of the sheet's box element.
            this.pnlHeader.LabelText = string.Format("{0} Alarm overview", this.BoxElement.getDevice().Name);
            this.pnlHeader.HeaderImage = this.BoxElement.getImageSmall3D();

            this.mAlarmComparer = new AlarmComparer(this.dgvAlarms);
        }

        /// <summary>
        /// Builds only the controls; no header text, no comparer.
        /// </summary>
        public DisplayAlarmsSheet()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Changes inside this sheet's parent can add, remove or alter rows; a Channel or Device
        /// changed elsewhere can still alter columns 3 to 5, so it only triggers a repaint. No grid
        /// work happens here; onIdle carries out what the flags request.
        /// </summary>
        public override void ElementUpdate(BoxElement element, BoxElementAction action)
        {
            if (element.isChild(this.BoxElement.Parent) == true)
            {
                switch (action)
                {
                    case BoxElementAction.Property:
                        this.mForceInvalidate = true;
                        break;

                    case BoxElementAction.PostRemove:
                        int count = this.mAlarms.Count;
                        // Walks backwards so RemoveAt does not shift entries still to be visited;
                        // the removed element and any of its descendants leave the list.
                        for (int curIndex = this.mAlarms.Count - 1; curIndex >= 0; curIndex--)
                        {
                            XmlDisplayElementBase alarm = this.mAlarms[curIndex];
                            if (alarm == element || alarm.isChild(element) == true)
                            {
                                this.mAlarms.RemoveAt(curIndex);
                            }
                        }

                        // Only a real change in the count schedules a rebuild and a column resize.
                        if (count != this.mAlarms.Count)
                        {
                            this.mForceFilterUpdate = true;
                            this.mPendingResize = true;
                        }

                        break;

                    case BoxElementAction.PostCreate:
                    case BoxElementAction.PostClone:
                        {
                            // Only direct children of the new element are checked, and of those
                            // only alarm and alarm icon elements are added; their order in mAlarms
                            // does not matter because the displayed list is sorted.
                            List<XmlDisplayElementBase> alarms = element.getDirectBoxElementList<XmlDisplayElementBase>();

                            count = this.mAlarms.Count;
                            for (int curIndex = alarms.Count - 1; curIndex >= 0; curIndex--)
                            {
                                XmlDisplayElementBase curAlarm = alarms[curIndex];
                                if (curAlarm is XmlDisplayAlarmElement)
                                {
                                    this.mAlarms.Add((XmlDisplayElementBase)curAlarm);
                                }
                                else if (curAlarm is XmlDisplayAlarmIconElement)
                                {
                                    this.mAlarms.Add((XmlDisplayElementBase)curAlarm);
                                }
                            }

                            if (count != this.mAlarms.Count)
                            {
                                this.mForceFilterUpdate = true;
                                this.mPendingResize = true;
                            }
                        }
                        break;

                    case BoxElementAction.PreRemove:
                        this.mForceInvalidate = true;
                        break;
                }
            }
            else if (element is Channel || element is Device)
            {
                this.mForceInvalidate = true;
            }

            // A PreRemove from any source, inside the parent or not, also schedules a full
            // rebuild.
            if (action == BoxElementAction.PreRemove)
            {
                this.mForceFilterUpdate = true;
            }

            base.ElementUpdate(element, action);
        }

        /// <summary>
        /// A pending rebuild wins and clears the repaint flag too, since the rebuild reloads all
        /// rows. Its early return skips the reset of mPendingResize, so a requested resize runs on
        /// the next idle call after the rebuild.
        /// </summary>
        public override void onIdle(uint idleCounter)
        {
            if (this.mForceFilterUpdate == true)
            {
                this.mForceFilterUpdate = this.mForceInvalidate = false;
                this.dgvAlarms_FilterUpdate(this, EventArgs.Empty);
                return;
            }
            else if (this.mForceInvalidate == true)
            {
                this.mForceInvalidate = false;
                this.dgvAlarms.Invalidate();
            }

            if (this.mPendingResize == true)
            {
                this.dgvAlarms.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
            }

            this.mPendingResize = false;
        }

        /// <summary>
        /// Mirrors a selection made elsewhere; calls where this sheet is the sender are ignored,
        /// since dgvAlarms_SelectionChanged publishes with this sheet as sender. Elements hidden by
        /// filters or not in the list are left unselected.
        /// </summary>
        public override void ElementSelect(object sender, BoxElementSet boxElementSet, SelectionChangeMode selectionChangeMode)
        {
            if (sender != this)
            {
                this.dgvAlarms.ClearSelection();

                List<XmlDisplayElementBase> matches = new List<XmlDisplayElementBase>();
                foreach (KeyValuePair<BoxElement, object> kvp in boxElementSet)
                {
                    if (kvp.Key is XmlDisplayElementBase elem)
                    {
                        int index = this.mDisplayedAlarms.IndexOf(elem);
                        if (index != -1)
                        {
                            matches.Add(elem);
                        }
                    }
                }

                this.dgvAlarms.setSelectedItems(this.mDisplayedAlarms, matches, 0);
            }
        }

        /// <summary>
        /// Returning false for Ctrl+C, Ctrl+V and Ctrl+X skips the base handling and leaves those
        /// keys to normal key processing. Delete acts only on the element at SelectedRows[0] and is
        /// consumed even when no row is selected.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            XmlDisplayElementBase alarmElement = null;
            if (this.dgvAlarms.SelectedRows.Count > 0)
            {
                alarmElement = this.mDisplayedAlarms[this.dgvAlarms.SelectedRows[0].Index];
            }

            switch (keyData)
            {
                case (Keys.Control | Keys.C):
                case (Keys.Control | Keys.V):
                case (Keys.Control | Keys.X):
                    {
                        return false;
                    }

                case Keys.Delete:
                    {
                        if (alarmElement != null)
                        {
                            alarmElement.menuHandlerDelete(this, EventArgs.Empty);
                        }
                        return true;
                    }

                default:
                    break;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Nothing is loaded in design mode. The rows are built, sized and deselected before
        /// mInitialized is set, so the header-click and selection handlers ignore events raised by
        /// this setup.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (this.DesignMode == true)
            {
                return;
            }

            this.dgvAlarms_FilterUpdate(this, EventArgs.Empty);
            this.dgvAlarms.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
            this.dgvAlarms.Invalidate();
            this.dgvAlarms.ClearSelection();

            this.mInitialized = true;
        }

        /// <summary>
        /// Gives the grid focus when the sheet is shown, which dgvAlarms_SelectionChanged needs
        /// before it publishes a selection.
        /// </summary>
        protected override void onVisibilityChanged(bool visible)
        {
            base.onVisibilityChanged(visible);

            if (visible == true)
            {
                this.dgvAlarms.Focus();
            }
        }

        /// <summary>
        /// Virtual mode asks for each visible cell; the row index points into mDisplayedAlarms, and
        /// indexes outside it get no value.
        /// </summary>
        private void dgvAlarms_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= this.mDisplayedAlarms.Count)
            {
                return;
            }

            XmlDisplayElementBase element = this.mDisplayedAlarms[e.RowIndex];
            FilteredTextBoxCell filteredTextBoxCell = this.dgvAlarms.Rows[e.RowIndex].Cells[e.ColumnIndex] as FilteredTextBoxCell;

            // Handle visibility per column
            bool isVisible = false;
            Channel limitChannel = null;
            Color color = SystemColors.WindowText;
            // Columns 0 to 2 use the element's own visibility and colour; columns 3 to 5 use those
            // of its limit channel, and without a channel they count as not visible and keep the
            // default colour.
            if (e.ColumnIndex < 3)
            {
                isVisible = element.isDataVisible(false);
                color = element.GetForegroundColor(true);
            }
            else
            {
                limitChannel = getLimitChannel(element);
                if (limitChannel != null)
                {
                    isVisible = limitChannel.isDataVisible(true) && limitChannel.isObjectVisible(true);
                    color = limitChannel.GetForegroundColor(true);
                }
            }

            // Only columns 4 and 5 are blanked for a hidden channel; column 3 still shows the
            // channel name and image.
            if (e.ColumnIndex > 3 && isVisible == false)
            {
                if (filteredTextBoxCell != null)
                {
                    filteredTextBoxCell.Images = null;
                }
                e.Value = string.Empty;
                return;
            }

            // Set text color
            DataGridViewCell cell = this.dgvAlarms[e.ColumnIndex, e.RowIndex];
            // The colour goes on this cell's own style, so each cell keeps the colour of the
            // element or channel it shows.
            cell.Style.ForeColor = color;

            switch (e.ColumnIndex)
            {
                case 0:
                    filteredTextBoxCell.Images = new Image[] { element.getImageSmall2D() };
                    e.Value = element.Name;
                    break;

                case 1:
                    BoxElement page = element.Parent;
                    filteredTextBoxCell.Images = (page != null) ? new Image[] { page.getImageSmall2D() } : null;
                    // An element without a parent shows an empty Page cell with no image.
                    e.Value = (page != null) ? page.Name : null;
                    break;

                case 2:
                    XmlDisplayAlarmElement alarm = element as XmlDisplayAlarmElement;
                    e.Value = (alarm != null) ? alarm.getFormatStringWithPlaceHolder() : null;
                    break;

                case 3:
                    filteredTextBoxCell.Images = (limitChannel != null) ? new Image[] { limitChannel.getImageSmall2D() } : null;
                    e.Value = (limitChannel != null) ? limitChannel.Name : null;
                    break;

                case 4:
                    // Device name and image are taken from the limit channel's device; without a
                    // channel or device the cell stays empty.
                    Device device = (limitChannel != null) ? limitChannel.getDevice() : null;
                    filteredTextBoxCell.Images = (device != null) ? new Image[] { device.getImageSmall2D() } : null;
                    e.Value = (device != null) ? device.Name : null;
                    break;

                case 5:
                    e.Value = getLimitChannelDescription(limitChannel);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Ignored before loading, with no rows, or for any button but the left one.
        /// </summary>
        private void dgvAlarms_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (this.mInitialized == false || this.mDisplayedAlarms.Count <= 0 || e.Button != MouseButtons.Left)
            {
                return;
            }

            DataGridViewColumn dgvColumn = this.dgvAlarms.Columns[e.ColumnIndex];
            // A strip at the right edge of the header, as wide as the header is tall, does not
            // sort: with width 120 and height 20, clicks at X above 100 are skipped.
            if (e.X > (dgvColumn.Width - dgvColumn.HeaderCell.Size.Height))
            {
                return;
            }

            // The selection is read before sorting and restored afterwards, so the same elements
            // stay selected although their rows move.
            IList<XmlDisplayElementBase> selectedItems = this.dgvAlarms.getSelectedItems(this.mDisplayedAlarms, out int selectedIndex);
            this.mAlarmComparer.setSortIndex(e.ColumnIndex);
            this.mDisplayedAlarms.Sort(this.mAlarmComparer);
            this.dgvAlarms.setSelectedItems(this.mDisplayedAlarms, selectedItems, selectedIndex);
            this.dgvAlarms.Invalidate();
        }

        /// <summary>
        /// A double click on a data row acts like Edit entry; header clicks carry row index -1 and
        /// are skipped.
        /// </summary>
        private void dgvAlarms_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= mDisplayedAlarms.Count)
            {
                return;
            }

            tsmiEditEntries_Click(sender, e);
        }

        private void dgvAlarms_SelectionChanged(object sender, EventArgs e)
        {
            // Only changes made while the sheet is loaded, visible and the grid has focus are
            // published to the shared selection.
            if (this.mInitialized == false || this.Visible == false || this.dgvAlarms.Focused == false)
            {
                return;
            }

            IList<XmlDisplayElementBase> selectedAlarms = this.dgvAlarms.getSelectedItems(this.mDisplayedAlarms, out int selectedIndex);
            if (selectedAlarms != null)
            {
                BoxElement.mBox.selectedBoxElementSet(this, new BoxElementSet(selectedAlarms.ToArray()));
            }
        }

        /// <summary>
        /// Fills the value list offered by a column's filter from every element in mAlarms, not
        /// just the displayed ones. Values are keyed by themselves, so duplicates collapse into one
        /// entry.
        /// </summary>
        private void dgvAlarms_GetFilterContents(object sender, MSRVirtualDataGridView.FilterContentEventArgs e)
        {
            for (int curIndex = 0; curIndex < this.mAlarms.Count; curIndex++)
            {
                XmlDisplayElementBase element = this.mAlarms[curIndex];
                Channel limitChannel = getLimitChannel(element);

                string value;
                switch (e.ColIndex)
                {
                    case 0:
                        e.FilterContents[element.Name] = element.Name;
                        break;

                    case 1:
                        e.FilterContents[element.Parent.Name] = element.Parent.Name;
                        break;

                    case 2:
                        XmlDisplayAlarmElement alarm = element as XmlDisplayAlarmElement;
                        value = (alarm != null) ? alarm.getFormatStringWithPlaceHolder() : string.Empty;
                        e.FilterContents[value] = value;
                        break;

                    case 3:
                        value = (limitChannel != null) ? limitChannel.Name : string.Empty;
                        e.FilterContents[value] = value;
                        break;

                    case 4:
                        // A channel without a device would fail here, while the grid cell shows an
                        // empty value for that case.
                        value = (limitChannel != null) ? limitChannel.getDevice().Name : string.Empty;
                        e.FilterContents[value] = value;
                        break;

                    case 5:
                        value = getLimitChannelDescription(element);
                        e.FilterContents[value] = value;
                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Rebuilds mAlarms from all elements under the parent that are visible for the data view,
        /// then applies the column filters, sorts and reloads the grid rows.
        /// </summary>
        private void dgvAlarms_FilterUpdate(object sender, EventArgs e)
        {
            this.mAlarms = BoxElement.removeInvisibleObjectsForGUI(VisibilityType.DataView, this.BoxElement.Parent.getBoxElementList<XmlDisplayElementBase>());

            // The page might contain XmlDisplayRangeElements, which are children of the
            // XmlDisplayAlarmElement and thus have been added by the previous code.
            // Remove them.
            for(int curIndex = this.mAlarms.Count - 1; curIndex >= 0; --curIndex)
            {
                XmlDisplayElementBase curElement = this.mAlarms[curIndex];
                if(!(curElement is XmlDisplayAlarmElement || curElement is XmlDisplayAlarmIconElement))
                {
                    this.mAlarms.RemoveAt(curIndex);
                }
            }

            // Selection is read against the old rows before mDisplayedAlarms is refilled, so
            // setSelectedItems can reselect the same elements in their new rows.
            IList<XmlDisplayElementBase> selectedItems = this.dgvAlarms.getSelectedItems(this.mDisplayedAlarms, out int selectedIndex);

            // Each active column removes the elements it filters from this copy, so an element
            // must pass every active column to be shown: with 10 alarms, a Name filter hiding 3
            // and a Page filter hiding 2 others leaves 5.
            List<XmlDisplayElementBase> local = new List<XmlDisplayElementBase>(this.mAlarms);
            for (int curColumn = 0; curColumn < this.dgvAlarms.Columns.Count; curColumn++)
            {
                FilteredTextBoxColumn column = this.dgvAlarms.Columns[curColumn] as FilteredTextBoxColumn;

                // Only FilteredTextBoxColumn columns with a non-null Tag are applied; the others
                // let every element through.
                if (column != null && column.Tag != null)
                {
                    // Walks backwards so RemoveAt does not skip the next element.
                    for (int curIndex = local.Count - 1; curIndex >= 0; curIndex--)
                    {
                        XmlDisplayElementBase element = local[curIndex];
                        Channel limitChannel = getLimitChannel(element);

                        string filterText;
                        switch (column.Index)
                        {
                            case 0:
                                if (column.isFiltered(element.Name) == true)
                                {
                                    local.RemoveAt(curIndex);
                                }
                                break;

                            case 1:
                                if (column.isFiltered(element.Parent.Name) == true)
                                {
                                    local.RemoveAt(curIndex);
                                }
                                break;

                            case 2:
                                XmlDisplayAlarmElement alarm = element as XmlDisplayAlarmElement;

                                filterText = (alarm != null) ? alarm.getFormatStringWithPlaceHolder() : string.Empty;
                                if (column.isFiltered(filterText) == true)
                                {
                                    local.RemoveAt(curIndex);
                                }
                                break;

                            case 3:
                                filterText = (limitChannel != null) ? limitChannel.Name : string.Empty;
                                if (column.isFiltered(filterText) == true)
                                {
                                    local.RemoveAt(curIndex);
                                }
                                break;

                            case 4:
                                // Uses the same text as the Device column's filter list, so a
                                // filter value picked there matches here.
                                filterText = (limitChannel != null) ? limitChannel.getDevice().Name : string.Empty;
                                if (column.isFiltered(filterText) == true)
                                {
                                    local.RemoveAt(curIndex);
                                }
                                break;

                            case 5:
                                filterText = getLimitChannelDescription(element);
                                if (column.isFiltered(filterText) == true)
                                {
                                    local.RemoveAt(curIndex);
                                }
                                break;

                            default:
                                break;

                        }
                    }
                }
            }

            // Refilled in place and sorted with the shared comparer, so the chosen sort column and
            // direction survive each rebuild.
            this.mDisplayedAlarms.Clear();
            this.mDisplayedAlarms.AddRange(local);
            this.mDisplayedAlarms.Sort(this.mAlarmComparer);

            // Clear DGV and reload results
            this.dgvAlarms.Rows.Clear();
            // Setting RowCount makes the grid fetch the new rows through
            // dgvAlarms_CellValueNeeded.
            this.dgvAlarms.RowCount = this.mDisplayedAlarms.Count;
            this.dgvAlarms.setSelectedItems(this.mDisplayedAlarms, selectedItems, selectedIndex);
        }

        /// <summary>
        /// With no selected row the menu does not open; Edit needs exactly one selected row, Delete
        /// at least one.
        /// </summary>
        private void cmsAlarms_Opening(object sender, CancelEventArgs e)
        {
            e.Cancel = this.dgvAlarms.Rows.GetFirstRow(DataGridViewElementStates.Selected) == -1;
            if (e.Cancel == false)
            {
                this.tsmiEditEntries.Enabled = (this.dgvAlarms.SelectedRows.Count == 1);
                this.tsmiDeleteEntries.Enabled = (this.dgvAlarms.SelectedRows.Count > 0);
            }
        }

        private void tsmiCopyToExcel_Click(object sender, EventArgs e)
        {
            // Passes the grid's clipboard content for the current selection, with this sheet as
            // the second argument.
            SafeClipboard.SetDataObject(this.dgvAlarms.GetClipboardContent(), this);
        }

        /// <summary>
        /// Edits the selected row with the lowest index; a protected element or one whose data is
        /// hidden is not edited.
        /// </summary>
        private void tsmiEditEntries_Click(object sender, EventArgs e)
        {
            int selectedIndex = this.dgvAlarms.Rows.GetFirstRow(DataGridViewElementStates.Selected);
            if (selectedIndex < 0)
            {
                return;
            }

            XmlDisplayElementBase alarmElement = this.mDisplayedAlarms[selectedIndex];
            if (alarmElement.IsProtected(false) || alarmElement.isDataVisible(true) == false)
            {
                return;
            }

            // Opens the wizard matching the element type modally over the main form and disposes
            // it when closed.
            if (alarmElement is XmlDisplayAlarmElement)
            {
                using (DDUXMLAlarmWizard alarmWizard = new DDUXMLAlarmWizard(alarmElement as XmlDisplayAlarmElement))
                {
                    alarmWizard.ShowDialog(TaskDialog.MainFormHandle);
                }
            }
            else if (alarmElement is XmlDisplayAlarmIconElement)
            {
                using (DDUXMLAlarmIconWizard alarmWizard = new DDUXMLAlarmIconWizard(alarmElement as XmlDisplayAlarmIconElement))
                {
                    alarmWizard.ShowDialog(TaskDialog.MainFormHandle);
                }
            }
        }

        private void tsmiDeleteEntries_Click(object sender, EventArgs e)
        {
            // Stops when no row is selected or the selected row lies beyond the displayed list.
            if (this.dgvAlarms.SelectedRows.Count == 0 || this.dgvAlarms.SelectedRows[0].Index >= this.mDisplayedAlarms.Count)
            {
                return;
            }

            // Only the element at SelectedRows[0] is passed to menuHandlerDelete.
            XmlDisplayElementBase alarmElement = (this.dgvAlarms.SelectedRows.Count > 0) ? this.mDisplayedAlarms[this.dgvAlarms.SelectedRows[0].Index] : null;
            if (alarmElement != null)
            {
                alarmElement.menuHandlerDelete(this, EventArgs.Empty);
            }
        }
    }
}
