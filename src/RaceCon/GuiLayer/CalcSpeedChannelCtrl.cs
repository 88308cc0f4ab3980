using System;
using System.Linq;
using System.Windows.Forms;
using RaceCon.Model;
using RaceCon.Model.Signals;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// The measuring page of a calculated speed: the speed and the source's other channels with
    /// their values while measuring.
    /// </summary>
    public sealed class CalcSpeedChannelCtrl : UserChannelCtrlBase
    {
        private readonly ListView lvChannels = new ListView
        {
            Dock = DockStyle.Fill,
            View = System.Windows.Forms.View.Details,
            FullRowSelect = true,
            HeaderStyle = ColumnHeaderStyle.Nonclickable
        };

        /// <summary>
        /// Null when there is no element or it has no SpeedCalculated ancestor; initGraph then
        /// shows an empty list.
        /// </summary>
        private SpeedCalculated speedCalculated => BoxElement?.getParent<SpeedCalculated>();

        public CalcSpeedChannelCtrl() : base()
        {
            InitializeComponent();
        }

        public CalcSpeedChannelCtrl(BoxElement element) : base(element)
        {
            InitializeComponent();
        }

        public CalcSpeedChannelCtrl(BaseView view, BoxElement element) : base(view, element)
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            lvChannels.Columns.Add(App.Properties.Resources.strChannel, 200);
            lvChannels.Columns.Add(App.Properties.Resources.strValue, 120, HorizontalAlignment.Right);
            lvChannels.Columns.Add("Unit", 80);
            pnlHeader.Controls.Add(lvChannels);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Set only after loading, so ElementUpdate does not rebuild the list before the
            // control exists.
            mInitialized = true;
        }

        public override void ElementUpdate(BoxElement element, BoxElementAction action)
        {
            // Channels that come or go with the source rebuild the list.
            if (mInitialized && element is PinChannelMsi && element.Parent == speedCalculated)
            {
                // The old channels are removed before initGraph clears Measurements; in the other
                // order they could no longer be removed.
                removeMeasurements(Measurements);
                initGraph();
                addMeasurements(Measurements);
            }
            base.ElementUpdate(element, action);
        }

        protected override void initGraph()
        {
            // Cleared before the null check, so a missing source leaves both lists empty rather
            // than stale.
            Measurements.Clear();
            lvChannels.Items.Clear();
            SpeedCalculated source = speedCalculated;
            if (source == null)
            {
                return;
            }
            foreach (PinChannelMsi channel in source.getDirectBoxElementList<PinChannelMsi>())
            {
                Measurements.Add(channel);
                // The value column starts blank until updateValues fills it. Tag holds the channel
                // so updateValues can read it back.
                lvChannels.Items.Add(new ListViewItem(new[] { channel.Name, string.Empty, channel.Unit }) { Tag = channel });
            }
        }

        protected override void updateValues()
        {
            foreach (ListViewItem item in lvChannels.Items)
            {
                var channel = (PinChannelMsi)item.Tag;
                // Decimals come from the channel, e.g. a count of 2 gives "F2" and 12.345 shows as
                // 12.35 in the current culture. An invalid value shows blank.
                item.SubItems[1].Text = channel.isMeasuredValueValid()
                    ? channel.getValue(true).ToString("F" + channel.getFormatValueDecimalCount())
                    : string.Empty;
            }
        }
    }
}
