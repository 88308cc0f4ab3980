/*
 * Lists measured channels grouped under their measuring device, with one check-box column per
 * measurement rate, so one rate can be picked per channel. The constructor builds the columns from
 * the union of all devices' short rate names. It adds a row for each channel whose current rate
 * index is valid and checks the column with that rate. Drawing and focus handlers blank and lock
 * the rate columns a channel's device does not offer. Checking a box records the chosen rate in
 * ChangedChannels as an index into that device's own rate list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using GardeVik;
using RaceCon.A2L;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;

namespace RaceCon.GuiLayer
{
    public sealed partial class MeasurementRatesOverviewDlg : DialogForm
    {
        /// <summary>
        /// Number of leading non-rate columns; only the channel name column comes before the rate
        /// columns.
        /// </summary>
        private const int FixedColumnCount = 1;

        public MeasurementRatesOverviewDlg(NORREFENMeasurementSheet sheet, IEnumerable<IChannelMeasurement> channels) : this()
        {
            try
            {
                tlMeasuredChannels.BeginUpdate();
                // Empty image list; per-node images are drawn by
                // TlMeasuredChannels_CustomDrawNodeImages into the state image rectangle.
                tlMeasuredChannels.StateImageList = new ImageList();
                tlMeasuredChannels.BeginUnboundLoad();

                tlMeasuredChannels.Columns.Add(CreateColumn(App.Properties.Resources.strMeasuredChannelsColumn, 300));

                // Collect all measurement rates of all measuring devices.
                HashSet<string> rates = new HashSet<string>();
                // Devices are de-duplicated so a shared device adds its rates once; the HashSet
                // also merges equal rate names from different devices into one column.
                IEnumerable<IDevice> measuringDevices = channels.Select(x => x.GetMeasuringDevice()).Distinct();
                foreach (var device in measuringDevices)
                {
                    if (device == null)
                    {
                        continue;
                    }
                    string[] deviceRates = (device as Device)?.GetDeviceConfiguration()?.GetMeasurementShortRates(false)?.ToArray();
                    if (deviceRates != null && deviceRates.Length != 0)
                    {
                        foreach (var rate in deviceRates)
                        {
                            rates.Add(rate);
                        }
                    }
                }

                // Prepare columns for each unique rate which can be used.
                foreach (var rate in rates)
                {
                    // Rate columns are made writable here, but CreateColumn left AllowEdit off; it
                    // is switched on per row in TlMeasuredChannels_FocusedNodeChanged.
                    TreeListColumn column = CreateColumn(rate, 40);
                    column.ColumnEdit = CheckEdit;
                    column.OptionsColumn.ReadOnly = false;
                    tlMeasuredChannels.Columns.Add(column);
                }

                // Prepare rows for each channel grouped by its measuring device. 
                Dictionary<Model.Devices.Device, Tuple<DevExpress.XtraTreeList.Nodes.TreeListNode, string[]>> deviceNodes = 
                    new Dictionary<Model.Devices.Device, Tuple<DevExpress.XtraTreeList.Nodes.TreeListNode, string[]>>();
                foreach (Channel channel in channels)
                {
                    Model.Devices.Device device = channel.GetMeasuringDevice();
                    if (device == null)
                    {
                        continue;
                    }
                    // The device node and its rate array are built once, on the device's first
                    // channel. A device skipped for lacking a configuration or having fewer than
                    // two rates is not cached, so the check repeats for its later channels, which
                    // are skipped as well.
                    if (deviceNodes.TryGetValue(device, out Tuple<DevExpress.XtraTreeList.Nodes.TreeListNode, string[]> deviceItem) == false)
                    {
                        DeviceConfiguration config = device.GetDeviceConfiguration();
                        if (config == null)
                        {
                            continue; // We can not set a rate without a measuring device device configuration.
                        }
                        string[] deviceRates = config.GetMeasurementShortRates(false).ToArray();
                        if (deviceRates.Length <= 1)
                        {
                            continue; // For a measuring device configuration with max. 1 rate there is no real selection possible.
                        }
                        // Add parent node for device.
                        DevExpress.XtraTreeList.Nodes.TreeListNode deviceNode = tlMeasuredChannels.AppendNode(
                            new object[] { device.Name }, null, device);
                        deviceItem = new Tuple<DevExpress.XtraTreeList.Nodes.TreeListNode, string[]>(deviceNode, deviceRates);
                        deviceNodes[device] = deviceItem;
                    }

                    // Add a row for the channel.
                    int i = 0;
                    // Row values line up with the columns: index 0 holds the channel name, the
                    // rest hold one boolean per rate column.
                    object[] rowValues = new object[tlMeasuredChannels.Columns.Count];
                    rowValues[i++] = channel.Name;

                    int currentRateIndex = sheet.getMeasurementRateFromExistingMeasurementElement(channel);
                    // The sheet gives the rate as an index into the device's own rate list. E.g.
                    // with device rates [1ms, 10ms, 100ms] and index 1, only the column captioned
                    // "10ms" is true; channels with -1 or an out-of-range index get no row.
                    if (currentRateIndex != -1 && currentRateIndex < deviceItem.Item2.Length) // Check if rate setting exists for channel.
                    {
                        string currentRate = deviceItem.Item2[currentRateIndex];
                        for (; i < tlMeasuredChannels.Columns.Count; i++) // Mark existing setting for the channel.
                        {
                            rowValues[i] = tlMeasuredChannels.Columns[i].Caption == currentRate;
                        }
                        DevExpress.XtraTreeList.Nodes.TreeListNode node = tlMeasuredChannels.AppendNode(rowValues, deviceItem.Item1, channel);
                    }
                }
            }
            finally
            {
                // Runs even if building fails, closing the unbound load and the update opened
                // above.
                tlMeasuredChannels.BestFitColumns(false);
                tlMeasuredChannels.ExpandAll();
                tlMeasuredChannels.EndUnboundLoad();
                tlMeasuredChannels.EndUpdate();
            }

            tlMeasuredChannels.Columns[0].SortOrder = SortOrder.Ascending;
        }

        /// <summary>
        /// Maps each channel to the index of its newly chosen rate in its device's rate list; only
        /// channels changed in the dialog appear, each with its last choice.
        /// </summary>
        public IDictionary<IChannelMeasurement, int> ChangedChannels { get; } = new Dictionary<IChannelMeasurement, int>();

        private MeasurementRatesOverviewDlg()
        {
            InitializeComponent();
            HeaderImage = App.Properties.Resources.rcfl_calmeas_meas_measuring_rate32px;
        }

        // Focus the tree list after the dialog is opened.
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            tlMeasuredChannels.Focus();
        }

        /// <summary>
        /// Every column starts read-only, not editable, fixed in place and without filtering; the
        /// caller loosens this for rate columns.
        /// </summary>
        private static TreeListColumn CreateColumn(string name, int width)
        {
            TreeListColumn column = new TreeListColumn()
            {
                Caption = name,
                Visible = true,
                Width = width,
                MinWidth = width,
            };
            column.OptionsColumn.ReadOnly = true;
            column.OptionsColumn.AllowEdit = false;
            column.OptionsColumn.AllowMove = false;

            // Disable search.
            column.OptionsFilter.AllowAutoFilter = false;
            column.OptionsFilter.AllowFilter = false;

            return column;
        }

        private void TlMeasuredChannels_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
        {
            if (e.Column.AbsoluteIndex < FixedColumnCount)
            {
                return;
            }

            // Unsupported measuring rates are painted blank. Grouped measuring device node has no rate so its cell should be filled too.
            if (!(e.Node.Tag is Device)) // Check if this is a channel measuring element show not a device node.
            {
                // Channel rows sit under a device node whose Tag holds the device; a rate that
                // device offers keeps the default check-box drawing.
                Device mDevice = (Device) e.Node.ParentNode.Tag;
                HashSet<string> rates = new HashSet<string>(mDevice.GetDeviceConfiguration().GetMeasurementShortRates(false));
                if (rates.Contains(e.Column.Caption))
                {
                    return;
                }
            }

            // Fill the cell with the row background color.
            e.Graphics.FillRectangle(e.Cache.GetSolidBrush(e.Node.TreeList.Appearance.Row.BackColor), e.Bounds);
            // Marking the event handled suppresses the default drawing, so no check box appears in
            // device rows or in rate columns the channel's device lacks.
            e.Handled = true;
        }

        private void TlMeasuredChannels_CustomDrawNodeImages(object sender, CustomDrawNodeImagesEventArgs e)
        {
            // Tags of both device and channel nodes are cast to BoxElement; the small image is
            // scaled into the state rectangle shrunk by 2 pixels at top and bottom.
            Image image = ((BoxElement)e.Node.Tag).getImageSmall2D();
            Rectangle rect = e.StateRect;
            rect.Inflate(0, -2);
            e.Cache.Graphics.DrawImage(image, rect,
                new Rectangle(Point.Empty, image.Size), GraphicsUnit.Pixel);
        }

        private void CheckEdit_CheckedChanged(object sender, EventArgs e)
        {
            // Commits the clicked check box before the row is rewritten.
            tlMeasuredChannels.EndCurrentEdit();
            tlMeasuredChannels.BeginUpdate();
            for (int i = FixedColumnCount; i < tlMeasuredChannels.Columns.Count; i++)
            {
                // Only the focused column ends up checked, so the rate boxes act like radio
                // buttons and clicking an already checked box leaves it checked.
                bool check = tlMeasuredChannels.Columns[i] == tlMeasuredChannels.FocusedColumn;
                tlMeasuredChannels.FocusedNode.SetValue(i, check);
                if (check)
                {
                    TreeListNode node = tlMeasuredChannels.FocusedNode;
                    Device device = (Device)node.ParentNode.Tag;
                    var deviceRates = device.GetDeviceConfiguration().GetMeasurementShortRates(false).ToList();
                    string newRate = tlMeasuredChannels.FocusedColumn.Caption;
                    // The caption is turned back into an index into the parent device's rate list;
                    // e.g. clicking "100ms" with rates [1ms, 10ms, 100ms] stores 2.
                    int index = deviceRates.FindIndex(x => x == newRate);
                    ChangedChannels[(IChannelMeasurement)node.Tag] = index;
                }
            }
            tlMeasuredChannels.EndUpdate();
        }

        private void TlMeasuredChannels_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            bool visible = false;
            HashSet<string> rates = null;
            // Device nodes have no parent, so rates stays null, visible stays false and every rate
            // column is locked; channel rows unlock only the rates their device offers.
            if (e.Node.ParentNode != null)
            {
                Device device = (Device)e.Node.ParentNode.Tag;
                rates = new HashSet<string>(device.GetDeviceConfiguration().GetMeasurementShortRates(false));
            }
            for (int i = FixedColumnCount; i < tlMeasuredChannels.Columns.Count; i++)
            {
                TreeListColumn column = tlMeasuredChannels.Columns[i];
                if (rates != null)
                {
                    visible = rates.Contains(column.Caption);
                }
                column.OptionsColumn.AllowEdit = visible;
            }

        }

        protected override void Dispose(bool disposing)
        {
            (tlMeasuredChannels.StateImageList as ImageList)?.Dispose();
            // The image list created in the constructor is not held by components, so it is
            // disposed here and detached before the base disposal.
            tlMeasuredChannels.StateImageList = null;

            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
