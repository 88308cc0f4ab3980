/*
 * Lets the user choose a desired measurement rate for one or several of a chart's channel
 * measurements, and records each choice per channel in NewMeasurementRates. The constructor lists
 * the chart measurements that are not null, sorts them and selects the first. Each change to the
 * list selection rebuilds the rate combo box. The combo starts with the first selected channel's
 * device rates and is cut down to the names every later channel's device also offers. Picking a
 * rate stores, for every selected channel, the index its own device configuration gives that name.
 * The two handlers share mSelectedChannels and the combo contents.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GardeVik;
using RaceCon.Model;
using RaceCon.Model.MeasurementElements;

namespace RaceCon.GuiLayer
{
    internal sealed partial class MeasurementRateDlg : GardeVik.DialogForm
    {
        private readonly List<IChannelMeasurement> mMeasurements = new List<IChannelMeasurement>();
        /// <summary>
        /// Rebuilt on every non-empty list selection, without duplicates; the rate handler writes
        /// to exactly these channels.
        /// </summary>
        private readonly List<IChannelMeasurement> mSelectedChannels = new List<IChannelMeasurement>();
        private readonly MeasurementZGChartElement mChartElement;
        /// <summary>
        /// Maps a channel to a rate index from its device configuration. A later choice overwrites
        /// an earlier one, and channels never given a rate have no entry.
        /// </summary>
        private readonly Dictionary<IChannelMeasurement, int> mNewMeasurementRates = new Dictionary<IChannelMeasurement, int>();

        internal MeasurementRateDlg(MeasurementZGChartElement chartElement)
        {
            InitializeComponent();
            mChartElement = chartElement;
            for (int i = 0; i < chartElement.ChartMeasurements.Count; ++i)
            {
                if (chartElement.ChartMeasurements[i].Measurement != null)
                    mMeasurements.Add(chartElement.ChartMeasurements[i].Measurement);
            }
            // Redrawing stays suspended during the bulk add, and the finally block resumes it even
            // if AddRange throws.
            lstChannels.BeginUpdate();
            try
            {
                lstChannels.Items.AddRange(mMeasurements.ToArray());
                lstChannels.Sorted = true;
            }
            finally
            {
                lstChannels.EndUpdate();
            }
            // Selecting the first item raises SelectedIndexChanged, so the rate combo is already
            // filled when the dialog opens.
            if (lstChannels.Items.Count > 0)
                lstChannels.SelectedItem = lstChannels.Items[0];
        }

        internal Dictionary<IChannelMeasurement, int> NewMeasurementRates
        {
            get { return mNewMeasurementRates; }
        }


        private void lstChannels_SelectedIndexChanged(object sender, EventArgs e)
        {
            // An empty selection returns early and leaves the previous channels and combo contents
            // in place.
            if (lstChannels.SelectedItems == null || lstChannels.SelectedItems.Count == 0)
                return;
            mSelectedChannels.Clear();
            for (int i = 0; i < lstChannels.SelectedItems.Count; ++i)
            {
                if (lstChannels.SelectedItems[i] is IChannelMeasurement)
                {
                    IChannelMeasurement measurment = lstChannels.SelectedItems[i] as IChannelMeasurement;
                    if (!mSelectedChannels.Contains(measurment))
                        mSelectedChannels.Add(measurment);
                }
            }
            cbDesiredRate.Items.Clear();
            cbDesiredRate.Text = txtActual.Text = string.Empty;
            for (int i = 0; i < mSelectedChannels.Count; ++i)
            {
                IChannelMeasurement channel = mSelectedChannels[i];
                IDevice device = channel.GetMeasuringDevice();
                // A channel with no device or configuration is skipped. If it is the first
                // selected channel, nothing seeds the combo, and it stays empty.
                if (device != null)
                {
                    DeviceConfiguration devConfig = device.GetDeviceConfiguration();
                    if (devConfig != null)
                    {
                        var rates = devConfig.GetMeasurementRates();
                        string name = string.Empty;
                        // The seed depends on position 0 in mSelectedChannels, not on the first
                        // channel that has a configuration.
                        if (i == 0)
                        {
                            cbDesiredRate.Items.AddRange(rates);
                            txtActual.Text = devConfig.GetMeasurementRateName(channel.ActualMeasurementRate);
                            // A rate is preselected only for a single channel: a choice already
                            // made in this dialog wins, otherwise the chart's
                            // DesiredMeasurementRate for that channel is used.
                            if (mSelectedChannels.Count == 1)
                            {
                                if (mNewMeasurementRates.ContainsKey(channel))
                                    name = devConfig.GetMeasurementRateName(mNewMeasurementRates[channel]);
                                else
                                {
                                    for (int rate = 0; rate < mChartElement.ChartMeasurements.Count; ++rate)
                                    {
                                        if (mChartElement.ChartMeasurements[rate].Measurement == channel)
                                        {
                                            name = devConfig.GetMeasurementRateName(mChartElement.ChartMeasurements[rate].DesiredMeasurementRate);
                                            break;
                                        }
                                    }
                                }
                                // Setting a matching name raises the combo's SelectedIndexChanged,
                                // so just viewing one channel records its current desired rate in
                                // mNewMeasurementRates.
                                cbDesiredRate.SelectedItem = !String.IsNullOrEmpty(name) ? name : null;
                            }
                        }
                        else
                        {
                            // The loop walks backwards so removals don't shift items not yet
                            // checked. For example, if the combo holds A, B, C and the next
                            // channel offers B, C, D, the combo keeps B and C.
                            for (int r = cbDesiredRate.Items.Count - 1; r >= 0; --r)
                            {
                                bool contains = false;
                                for (int l = 0; l < rates.Length; ++l)
                                {
                                    if (rates[l] == cbDesiredRate.Items[r].ToString())
                                    {
                                        contains = true;
                                        break;
                                    }
                                }
                                if (!contains)
                                    cbDesiredRate.Items.Remove(cbDesiredRate.Items[r]);
                            }
                            // With several channels selected, no actual rate is shown and nothing
                            // is preselected.
                            txtActual.Text = string.Empty;
                            cbDesiredRate.SelectedItem = null;
                        }
                    }
                }
            }
        }

        private void cbDesiredRate_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The null selection that follows a clear or a reset is ignored, so no entry is
            // written.
            if (cbDesiredRate.SelectedItem == null)
                return;
            for (int i = 0; i < mSelectedChannels.Count; ++i)
            {
                IChannelMeasurement channel = mSelectedChannels[i];
                IDevice device = channel.GetMeasuringDevice();
                if (device != null)
                {
                    DeviceConfiguration devconfig = channel.GetMeasuringDevice().GetDeviceConfiguration();
                    if (devconfig != null)
                    {
                        // Each channel resolves the name through its own device, so the same name
                        // can map to different indices on different devices.
                        int index = devconfig.GetIndexFromMeasurementRateName(cbDesiredRate.SelectedItem.ToString());
                        mNewMeasurementRates[channel] = index;
                    }
                }
            }
        }
    }
}
