/*
 * Shows the measured channels of a sheet grouped under their measuring devices, with one
 * radio-style column per short rate name found across those devices. The constructor fills the
 * tree in unbound mode and checks, for each channel, the column that matches its current rate in
 * the sheet. While the dialog runs, cell drawing blanks rate columns a device does not support.
 * The focus handler allows editing only on the columns that are drawn. The check handler keeps a
 * single rate per row and records the chosen rate index in ChangedChannels, keyed by channel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using GardeVik;
using BoxElement = RaceCon.Model.BoxElement;
using Channel = RaceCon.Model.Signals.Channel;
using Device = RaceCon.Model.Devices.Device;
using ExtendedControlCollection = RaceCon.Model.Elements.ExtendedControlCollection;
using IChannelMeasurement = RaceCon.Model.IChannelMeasurement;
using IMeasurementContainer = RaceCon.Model.IMeasurementContainer;
using sId = RaceCon.Model.sId;
using Properties = global::App.Properties;

namespace RaceCon.GuiLayer
{
    internal sealed class MeasurementRatesOverviewDlg : DialogForm
    {
        /// <summary>
        /// Only the channel-name column at index 0 is fixed; rate columns start at this index, and
        /// every handler skips the columns before it.
        /// </summary>
        private const int FixedColumnCount = 1;
        private System.ComponentModel.IContainer components = null;

        public MeasurementRatesOverviewDlg( NORREFENMeasurementSheet sheet, IEnumerable<IChannelMeasurement> channels ) : this()
        {
            try
            {
                tlMeasuredChannels.BeginUpdate();
                tlMeasuredChannels.StateImageList = new ImageList();
                tlMeasuredChannels.BeginUnboundLoad();
                tlMeasuredChannels.Columns.Add( CreateColumn( Properties.Resources.strMeasuredChannelsColumn, 300 ) );
                // Union of all devices' short rate names, so a name shared by several devices
                // yields just one column.
                var lDeviceRates = new HashSet<string>();
                var lDevices = channels.Select( x => x.GetMeasuringDevice() ).Distinct();
                foreach( var device in lDevices )
                {
                    // A device without a configuration contributes no columns.
                    var rates = device.GetDeviceConfiguration()?.GetMeasurementShortRates( false );
                    if( rates != null )
                    {
                        foreach( var rate in rates ) 
                            lDeviceRates.Add( rate );
                    }
                }

                foreach( var rate in lDeviceRates )
                {
                    var column = CreateColumn( rate, 40 );
                    column.ColumnEdit = CheckEdit;
                    column.OptionsColumn.ReadOnly = false;
                    tlMeasuredChannels.Columns.Add( column );
                }
                // Caches, per device, its parent node and its short-rate array, so each device
                // node is appended once and later channels of the same device reuse it.
                var lDeviceNodes = new Dictionary<Device, Tuple<TreeListNode, string[]>>();
                foreach( Channel channel in channels )
                {
                    var device = ( Device ) channel.GetMeasuringDevice();
                    if( !lDeviceNodes.TryGetValue( device, out Tuple<TreeListNode, string[]> deviceRates ) )
                    {
                        var devConfig = device.GetDeviceConfiguration();
                        // A channel whose device has no configuration gets no row at all.
                        if( devConfig == null )
                            continue;
                        var deviceNode = tlMeasuredChannels.AppendNode( new object[] { device.Name }, null, device );
                        deviceRates = new Tuple<TreeListNode, string[]>( deviceNode, devConfig.GetMeasurementShortRates( false ) );
                        lDeviceNodes[ device ] = deviceRates;
                    }

                    int index = 0;
                    // Row values are the channel name followed by one boolean per rate column. The
                    // sheet returns an index into the device's rate array. For example, rates
                    // ["1ms","10ms"] with index 1 check only the column captioned "10ms".
                    var t = new object[ tlMeasuredChannels.Columns.Count ];
                    t[ index++ ] = channel.Name;
                    var rate = sheet.getMeasurementRateFromExistingMeasurementElement( channel );
                    var rateText = deviceRates.Item2[ rate ];
                    for( ; index < tlMeasuredChannels.Columns.Count; index++ )
                        t[ index ] = tlMeasuredChannels.Columns[ index ].Caption == rateText;
                    var node = tlMeasuredChannels.AppendNode(t, deviceRates.Item1, channel );
                }
            }
            finally
            {
                // Runs even if building throws, so the unbound load and update lock are always
                // ended.
                tlMeasuredChannels.BestFitColumns( false );
                tlMeasuredChannels.ExpandAll();
                tlMeasuredChannels.EndUnboundLoad();
                tlMeasuredChannels.EndUpdate();
            }

            // Sorting by channel name is applied only after the load is complete.
            tlMeasuredChannels.Columns[ 0 ].SortOrder = SortOrder.Ascending;
        }

        /// <summary>
        /// Maps each edited channel to the index of the chosen caption within its own device's
        /// short-rate array. A later change to the same channel overwrites the earlier entry.
        /// </summary>
        public IDictionary<IChannelMeasurement, int> ChangedChannels { get; } = new Dictionary<IChannelMeasurement, int>();

        private MeasurementRatesOverviewDlg()
        {
            InitializeComponent();
            HeaderImage = Properties.Resources.rcfl_calmeas_meas_measuring_rate32px;
        }

        protected override void OnShown( EventArgs e )
        {
            base.OnShown( e );
            tlMeasuredChannels.Focus();
        }

        private static TreeListColumn CreateColumn( string name, int width )
        {
            var column = new TreeListColumn
            {
                Caption = name,
                Visible = true,
                Width = width,
                MinWidth = width
            };
            column.OptionsColumn.ReadOnly = true;
            column.OptionsColumn.AllowEdit = false;
            column.OptionsColumn.AllowMove = false;
            column.OptionsFilter.AllowAutoFilter = false;
            column.OptionsFilter.AllowFilter = false;
            return column;
        }

        private void TlMeasuredChannels_CustomDrawNodeCell( object sender, CustomDrawNodeCellEventArgs e )
        {
            // The channel-name column is drawn normally.
            if( e.Column.AbsoluteIndex < FixedColumnCount ) return;
            // Device rows always have their rate cells blanked. Channel rows keep only the cells
            // whose caption is among their device's rates; any other cell is painted with the row
            // back colour and marked handled, so no check box appears.
            if( !(e.Node.Tag is Device))
            {
                var device = ( Device ) e.Node.ParentNode.Tag;
                var supportedRates = new HashSet<string>( device.GetDeviceConfiguration().GetMeasurementShortRates( false ) );
                if( supportedRates.Contains(e.Column.Caption ) )
                    return;
            }
            e.Graphics.FillRectangle(e.Cache.GetSolidBrush(e.Node.TreeList.Appearance.Row.BackColor ), e.Bounds);
            e.Handled = true;
        }

        private void TlMeasuredChannels_CustomDrawNodeImages( object sender, CustomDrawNodeImagesEventArgs e )
        {
            // Every node tag, device or channel, is cast to BoxElement. Its small image is drawn
            // into the state-image rectangle, shrunk by 2 pixels at top and bottom.
            var image = ( ( BoxElement ) e.Node.Tag ).getImageSmall2D();
            var inflatedRect = e.StateRect;
            inflatedRect.Inflate( 0, -2 );
            e.Cache.Graphics.DrawImage(image, inflatedRect, new Rectangle(Point.Empty, image.Size), GraphicsUnit.Pixel );
        }

        private void CheckEdit_CheckedChanged( object sender, EventArgs e )
        {
            // Commits the pending check edit before the row's values are rewritten below.
            tlMeasuredChannels.EndCurrentEdit();
            tlMeasuredChannels.BeginUpdate();
            for( int i = FixedColumnCount; i < tlMeasuredChannels.Columns.Count; i++ )
            {
                // Compares columns, not nodes. Every rate cell of the focused row becomes false
                // except the focused column, which is how only one rate stays checked per row.
                var sendingNodeIsFocused = tlMeasuredChannels.Columns[ i ] == tlMeasuredChannels.FocusedColumn;
                tlMeasuredChannels.FocusedNode.SetValue( i, sendingNodeIsFocused );
                if( sendingNodeIsFocused )
                {
                    var focusedNode = tlMeasuredChannels.FocusedNode;
                    var device = ( Device ) focusedNode.ParentNode.Tag;
                    var rates = device.GetDeviceConfiguration().GetMeasurementShortRates( false );
                    var newRate = tlMeasuredChannels.FocusedColumn.Caption;
                    // Editing is enabled only for columns in this device's rates, so the caption
                    // is normally found. If it were absent, FindIndex would give -1.
                    var newIndex = Array.FindIndex(rates, x => x == newRate );
                    ChangedChannels[ ( IChannelMeasurement ) focusedNode.Tag ] = newIndex;
                }
            }
            tlMeasuredChannels.EndUpdate();
        }

        private void TlMeasuredChannels_FocusedNodeChanged( object sender, FocusedNodeChangedEventArgs e )
        {
            // A device row has no parent, so rates stays null, every rate column stays
            // non-editable, and device rows cannot be checked.
            var colEnableEdit = false;
            HashSet<string> rates = null;
            if( e.Node.ParentNode != null )
            {
                var device = ( Device ) e.Node.ParentNode.Tag;
                rates = new HashSet<string>( device.GetDeviceConfiguration().GetMeasurementShortRates( false ) );
            }
            for( int i = FixedColumnCount; i < tlMeasuredChannels.Columns.Count; i++ )
            {
                var col = tlMeasuredChannels.Columns[ i ];
                if( rates != null )
                    colEnableEdit = rates.Contains( col.Caption );
                col.OptionsColumn.AllowEdit = colEnableEdit;
            }
        }

        /// <summary>
        /// The ImageList created in the constructor belongs to this dialog, so it is disposed and
        /// detached here, before the designer components and the base form.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            ( tlMeasuredChannels.StateImageList as ImageList )?.Dispose();
            tlMeasuredChannels.StateImageList = null;

            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Configures the tree and the radio-style check editor and wires the event handlers. The
        /// rate columns themselves are added later by the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tlMeasuredChannels = new DevExpress.XtraTreeList.TreeList();
            this.CheckEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.tlMeasuredChannels)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CheckEdit)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Location = new System.Drawing.Point(0, 388);
            // 
            // tlMeasuredChannels
            // 
            this.tlMeasuredChannels.ActiveFilterEnabled = false;
            this.tlMeasuredChannels.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tlMeasuredChannels.Location = new System.Drawing.Point(3, 65);
            this.tlMeasuredChannels.LookAndFeel.UseDefaultLookAndFeel = false;
            this.tlMeasuredChannels.Name = "tlMeasuredChannels";
            this.tlMeasuredChannels.OptionsCustomization.AllowBandMoving = false;
            this.tlMeasuredChannels.OptionsCustomization.AllowBandResizing = false;
            this.tlMeasuredChannels.OptionsCustomization.AllowColumnMoving = false;
            this.tlMeasuredChannels.OptionsCustomization.AllowColumnResizing = false;
            this.tlMeasuredChannels.OptionsCustomization.AllowQuickHideColumns = false;
            this.tlMeasuredChannels.OptionsCustomization.ShowBandsInCustomizationForm = false;
            this.tlMeasuredChannels.OptionsFilter.AllowColumnMRUFilterList = false;
            this.tlMeasuredChannels.OptionsFilter.AllowFilterEditor = false;
            this.tlMeasuredChannels.OptionsFilter.AllowMRUFilterList = false;
            this.tlMeasuredChannels.OptionsLayout.AddNewColumns = false;
            this.tlMeasuredChannels.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.tlMeasuredChannels.OptionsView.AnimationType = DevExpress.XtraTreeList.TreeListAnimationType.AnimateAllContent;
            this.tlMeasuredChannels.OptionsView.FocusRectStyle = DevExpress.XtraTreeList.DrawFocusRectStyle.RowFocus;
            this.tlMeasuredChannels.OptionsView.ShowBandsMode = DevExpress.Utils.DefaultBoolean.False;
            this.tlMeasuredChannels.OptionsView.ShowButtons = false;
            this.tlMeasuredChannels.OptionsView.ShowFilterPanelMode = DevExpress.XtraTreeList.ShowFilterPanelMode.Never;
            this.tlMeasuredChannels.OptionsView.ShowHorzLines = false;
            this.tlMeasuredChannels.OptionsView.ShowIndicator = false;
            this.tlMeasuredChannels.OptionsView.ShowRoot = false;
            this.tlMeasuredChannels.OptionsView.ShowVertLines = false;
            this.tlMeasuredChannels.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.CheckEdit});
            this.tlMeasuredChannels.RowHeight = 24;
            this.tlMeasuredChannels.Size = new System.Drawing.Size(618, 317);
            this.tlMeasuredChannels.TabIndex = 257;
            this.tlMeasuredChannels.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.Percent50;
            this.tlMeasuredChannels.CustomDrawNodeImages += new DevExpress.XtraTreeList.CustomDrawNodeImagesEventHandler(this.TlMeasuredChannels_CustomDrawNodeImages);
            this.tlMeasuredChannels.CustomDrawNodeCell += new DevExpress.XtraTreeList.CustomDrawNodeCellEventHandler(this.TlMeasuredChannels_CustomDrawNodeCell);
            this.tlMeasuredChannels.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.TlMeasuredChannels_FocusedNodeChanged);
            // 
            // CheckEdit
            // 
            this.CheckEdit.AllowFocused = false;
            this.CheckEdit.AutoHeight = false;
            this.CheckEdit.Caption = "";
            this.CheckEdit.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.CheckEdit.LookAndFeel.UseDefaultLookAndFeel = false;
            this.CheckEdit.LookAndFeel.UseWindowsXPTheme = true;
            this.CheckEdit.Name = "CheckEdit";
            this.CheckEdit.CheckedChanged += new System.EventHandler(this.CheckEdit_CheckedChanged);
            // 
            // MeasurementRatesOverviewDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(624, 441);
            this.Controls.Add(this.tlMeasuredChannels);
            this.DescriptionText = "All channels with their measurement rates in the current sheet.";
            this.HeaderText = "Measurement Rates";
            this.MinimumSize = new System.Drawing.Size(640, 480);
            this.Name = "MeasurementRatesOverviewDlg";
            this.Text = "Measurement Rates";
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(this.tlMeasuredChannels, 0);
            ((System.ComponentModel.ISupportInitialize)(this.tlMeasuredChannels)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CheckEdit)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Holds one device node per configured device, with channel rows beneath it.
        /// </summary>
        private DevExpress.XtraTreeList.TreeList tlMeasuredChannels;
        /// <summary>
        /// Shared radio-style editor assigned to every rate column. Its CheckedChanged event
        /// records the user's rate choice.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit CheckEdit;
    }
}
