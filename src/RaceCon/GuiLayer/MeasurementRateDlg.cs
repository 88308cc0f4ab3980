/*
 * Lets the user pick a desired measurement rate for the channels of a chart element. The
 * constructor lists the chart's non-null measurements sorted by name. Selecting channels rebuilds
 * the rate combo box from their device configurations, and choosing a rate records it for each
 * selected channel in SelectedChannels. Both handlers skip channels that have no measuring device
 * or device configuration.
 */
#region Using directives

using GardeVik;
using RaceCon.DeviceLayer;
using RaceCon.Model;
using RaceCon.Model.Signals;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

#endregion Using directives

namespace RaceCon.GuiLayer
{
    internal sealed partial class MeasurementRateDlg : DialogForm
    {
        /// <summary>
        /// Stored value for the Off choice. Off is appended as the last entry of each rate list
        /// shown in the combo box.
        /// </summary>
        private const int MeasurementRateOff = -2;

        private readonly Model.MeasurementElements.MeasurementZGChartElement Osci;

        /// <summary>
        /// Returns the channel's device configuration, or null when the channel has no measuring
        /// device. Callers treat a non-null result as valid.
        /// </summary>
        private static A2L.DeviceConfiguration IsChannelValid(Channel channel)
        {
            var device = channel.GetMeasuringDevice();
            var deviceConfiguration = device?.GetDeviceConfiguration();
            return deviceConfiguration;
        }

        /// <summary>
        /// Maps each edited channel to the index of its chosen rate in its own rate list, or to
        /// MeasurementRateOff. Channels never edited are absent.
        /// </summary>
        internal readonly Dictionary<Channel, int> SelectedChannels = new Dictionary<Channel, int>();

        public MeasurementRateDlg()
        {
            InitializeComponent();
        }

        internal MeasurementRateDlg(Model.MeasurementElements.MeasurementZGChartElement osci)
           : this()
        {
            Osci = osci;
            lstChannels.Items.AddRange(
                osci.ChartMeasurements
                .Where(x => x.Measurement != null)
                .Select(x => x.Measurement)
                .OrderBy(x => x.Name).ToArray());
        }

        #region System overrides

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (lstChannels.Items.Count > 0)
            {
                // Selecting the first channel fires lstChannels_SelectedIndexChanged, which fills
                // the combo box before the user does anything.
                lstChannels.SelectedIndex = 0;
                lstChannels.Focus();
            }
        }

        #endregion System overrides

        private void lstChannels_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lstChannels.SelectedIndex < 0)
                return;

            cbDesiredRate.Items.Clear();
            cbDesiredRate.SelectedIndex = -1;
            txtActual.Text = string.Empty;

            for (int i = 0; i < lstChannels.SelectedItems.Count; i++)
            {
                Channel channel = (Channel)lstChannels.SelectedItems[i];
                if (IsChannelValid(channel) is A2L.DeviceConfiguration deviceConfiguration)
                {
                    // Off is appended so it takes the last index, which
                    // cbDesiredRate_SelectedIndexChanged relies on.
                    IList<string> rates = deviceConfiguration.GetMeasurementRates();
                    rates.Add(App.Properties.Resources.strOff);
                    string value = string.Empty;

                    // i counts selected items, not valid ones. If the first selected channel has
                    // no configuration, the combo box stays empty for this selection.
                    if (i == 0)
                    {
                        txtActual.Text = deviceConfiguration.GetMeasurementRateName(channel.ActualMeasurementRate);

                        cbDesiredRate.Items.AddRange(rates.ToArray());

                        if (lstChannels.SelectedItems.Count == 1)
                        {
                            if (SelectedChannels.TryGetValue(channel, out int curRate))
                            {
                                // A stored value below -1 means Off; any other value is an index
                                // into this channel's rate list.
                                value = curRate < -1
                                    ? App.Properties.Resources.strOff
                                    : deviceConfiguration.GetMeasurementRateName(curRate);
                            }
                            else
                            {
                                // Unedited channels fall back to the chart's desired rate. The
                                // list items came from these chart measurements, so First finds a
                                // match.
                                int val = Osci.ChartMeasurements.First(x => x.Measurement == channel).DesiredMeasurementRate;
                                value = val == MeasurementRateOff
                                    ? App.Properties.Resources.strOff
                                    : deviceConfiguration.GetMeasurementRateName(val);
                            }
                            // Changing the selection raises cbDesiredRate_SelectedIndexChanged,
                            // which records the shown value for the selected channel.
                            cbDesiredRate.SelectedItem = !string.IsNullOrEmpty(value) ? value : null;
                        }
                    }
                    else
                    {
                        // Later channels narrow the choices to rates that every selected channel
                        // supports. Walking backwards keeps the indexes valid while removing.
                        // Example: A, B, Off against A, Off leaves A and Off.
                        for (int j = cbDesiredRate.Items.Count - 1; j >= 0; j--)
                        {
                            string tag = (string)cbDesiredRate.Items[j];
                            if (!rates.Any(x => x == tag))
                            {
                                cbDesiredRate.Items.RemoveAt(j);
                            }
                        }
                        // With several channels selected, no single actual or desired rate is
                        // shown.
                        txtActual.Text = string.Empty;
                        cbDesiredRate.SelectedItem = null;
                    }
                }
            }
        }

        private void cbDesiredRate_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbDesiredRate.SelectedIndex < 0)
                return;

            int index = cbDesiredRate.SelectedIndex;
            // The last item is Off and maps to -2; any other rate is stored as its index in each
            // channel's own rate list. Example: with three rates plus Off, index 3 stores -2.
            if (index == cbDesiredRate.Items.Count - 1)
                index = MeasurementRateOff;

            // The text is looked up per channel because the same rate can sit at different indexes
            // in different channels' lists.
            string desiredRateText = cbDesiredRate.SelectedItem.ToString();

            for (int i = 0; i < lstChannels.SelectedItems.Count; i++)
            {
                Channel channel = (Channel)lstChannels.SelectedItems[i];
                if (IsChannelValid(channel) is A2L.DeviceConfiguration deviceConfiguration)
                {
                    SelectedChannels[channel] = index == MeasurementRateOff
                        ? MeasurementRateOff
                        : deviceConfiguration.GetMeasurementRates().IndexOf(desiredRateText);
                }
            }
        }
    }
}
