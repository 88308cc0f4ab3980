/*
 * Serves as the base for channels read through a CCP or XCP master device. It packs the platform
 * type, the master type, the master device index and the channel index into the recording address.
 * Each channel also holds a sampling rate index, a timeout and a default value, and shows them as
 * text through the owning device configuration or the logger's characteristics. A change to Rate
 * notifies linked elements. EditConfiguration checks the logger limits, then applies the dialog
 * values to all selected channels of the same master as one command list. GetNearestLogRaster maps
 * the rate's frequency onto a fixed table of log rasters.
 */
using RaceCon.Common;
using RaceCon.Model.Devices;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using App.Properties;
using RaceCon.A2L;
using RaceCon.Common.DLPToXML;
using static RaceCon.Common.DLPToXML.ConfigBase;
using RaceCon.GuiLayer;
using System.Xml.Serialization;
using RaceCon.GuiLayer.Ribbon;

namespace RaceCon.Model.Signals
{
    public abstract class ChannelMasterDevice : ChannelA2L
    {
        /// <summary>
        /// Subclasses supply the value that Address shifts left by 16 bits.
        /// </summary>
        protected internal abstract uint MasterType
        {
            get;
        }

        [Browsable(false)]
        public uint Index { get; set; } = uint.MaxValue;

        /// <summary>
        /// A rate of -1 means not set: IsExport is false, GetNearestLogRaster returns the default
        /// raster, and EditConfiguration relinks the channel when a rate is first assigned. Both
        /// mTimeout and mDefaultValue hold uint.MaxValue while no timeout is used.
        /// </summary>
        int mRate = -1;
        uint mTimeout = uint.MaxValue;
        double mDefaultValue = uint.MaxValue;
        bool mUseTimeout = false;
        private protected ChannelMasterDevice() { }
        private protected ChannelMasterDevice(string a2LName, int a2lIndex) : base(a2LName, a2lIndex) { }

        public sealed override bool CanChangeProtectionState => true;

        [XmlIgnore]
        [Browsable(false)]
        public sealed override uint Address
        {
            get
            {
                // The address is 0 when the channel has no index or its device is not a
                // MasterDeviceBase.
                if (Index == uint.MaxValue || getDevice() is not MasterDeviceBase masterDevice) return 0;

                uint devicePid = (uint)getParent<Platform>()?.MsiType;

                // The layout is platform type << 24, master type << 16, master index << 12,
                // channel index. For example, 2, 1, 3 and 5 give 0x02013005.
                uint address = devicePid << 24;
                address |= MasterType << 16;
                address |= (masterDevice.Index) << 12;
                address |= Index;

                return address;
            }
            // The address is always derived, so assigned values are discarded.
            set
            { }
        }

        public sealed override uint getRecordingAddress()
        {
            return Address;
        }

        public sealed override Device GetMeasuringDevice()
        {
            // With no parent this throws. Otherwise the Device three levels up is returned, or
            // null if that ancestor is not a Device.
            if (Parent is null) throw new NotSupportedException();

            return Parent.Parent.Parent as Device;
        }

        public sealed override bool isMeasuredValueValid()
        {
            IDevice dev = GetMeasuringDevice();

            if (dev is null) return false;

            ConnectionState conState = dev.ConnectionState;

            if (conState != ConnectionState.Connected)
                return false;

            // The rate and history are read under a lock on this channel. A value counts as valid
            // only while the device is connected, a measurement rate is known and at least one
            // history value exists.
            lock (this)
            {
                return -1 != mActualMeasurementRate && mHistoryValues != null && 0 < mHistoryValues.Count;
            }
        }

        [XmlIgnore]
        public sealed override bool IsExport
        {
            // Export status follows the rate alone, and the setter ignores input.
            get => mRate >= 0;
            set
            { }
        }

        [Filter]
        [ReadOnly(true)]
        [DisplayName("Grid")]
        [DefaultValue("Not set")]
        [Description("The desired rate the logger requests data from the channel. If the value is \"Not set\" the value won't be usable for measuring.")]
        public virtual string RateStr
        {
            get
            {
                DeviceConfiguration devConfig = (getDevice() as MasterDeviceBase)?.GetDeviceConfiguration();

                // Without a device configuration the grid shows the not-set text. Otherwise the
                // configuration turns the rate index into its short name.
                return devConfig is null ? Resources.strNotSet : devConfig.GetDesiredMeasurementRateShortName(mRate, true);
            }
            set
            {
                DeviceConfiguration devConfig = (getDevice() as MasterDeviceBase)?.GetDeviceConfiguration();

                if (devConfig != null)
                {
                    // The short name is turned back into a rate index through the device
                    // configuration. Without a configuration, the assignment is dropped.
                    Rate = devConfig.GetIndexFromMeasurementRateShortName(value);
                }
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public virtual int Rate
        {
            get => mRate;
            set
            {
                // A real change is recorded against the master configuration part. Outside
                // deserialization, every linked element then receives a Changed notification,
                // walked from the last entry to the first.
                if (SetValue(ref mRate, value, DeviceConfigPart.MasterConfig) && !IsDeserializing)
                {
                    var linkedElements = getLinkedElements();
                    for (int i = linkedElements.Count - 1; i >= 0; --i)
                    {
                        linkedElements[i].linkChanged(this, LinkAction.Changed);
                    }
                }
            }
        }

        [Browsable(false)]
        [DefaultValue(false)]
        public bool UseTimeout
        {
            get => mUseTimeout;
            set => SetValue(ref mUseTimeout, value, DeviceConfigPart.None);
        }

        [Filter]
        [DisplayName("Timeout")]
        [DefaultValue("Not set")]
        public virtual string TimeoutStr
        {
            get
            {
                // The timeout shows as empty while unused. Otherwise the raw mTimeout is converted
                // with the compute method of the logger characteristic named by the master's
                // TimeoutCharName.
                if (!mUseTimeout) return string.Empty;

                string timeoutCharName = (getDevice() as MasterDeviceBase)?.TimeoutCharName ?? string.Empty;

                var timeoutCharacteristic = GetLoggerInstance()?.ChildElements.find<CharacteristicECU>(timeoutCharName, true);

                // Formatting uses the invariant culture. A missing device, logger or
                // characteristic yields an empty string.
                return timeoutCharacteristic?.getA2LCompuMethod().ToPhysical(mTimeout).ToString(CultureInfo.InvariantCulture) ?? string.Empty;
            }
        }

        [Browsable(false)]
        [DefaultValue(uint.MaxValue)]
        public uint Timeout
        {
            get => mTimeout;

            set => SetValue(ref mTimeout, value, DeviceConfigPart.None);
        }

        [Browsable(false)]
        [DefaultValue(uint.MaxValue)]
        public double DefaultValue
        {
            get => mDefaultValue;

            set => SetValue(ref mDefaultValue, value, DeviceConfigPart.None);
        }

        [Filter]
        [DisplayName("Default value")]
        [Description("The channel's value to record if the timeout is elapsed.")]
        public virtual string DefaultValueStr
        {
            get
            {
                if (!mUseTimeout) return string.Empty;

                string defaultCharName = (getDevice() as MasterDeviceBase)?.DefaultCharName ?? string.Empty;

                var defaultCharacteristic = GetLoggerInstance()?.ChildElements.find<CharacteristicECU>(defaultCharName, true);

                // The default value follows the same lookup through DefaultCharName but is
                // formatted with the current culture.
                return defaultCharacteristic?.getA2LCompuMethod().ToPhysical(mDefaultValue).ToString() ?? string.Empty;
            }
        }

        public uint GetA2LAddress()
        {
            // A missing A2L measurement gives a base of 0. For an A2LIndex above 0 the element
            // width is added per preceding element; for example, width 2 and A2LIndex 3 give base
            // + 4.
            uint address = getA2LMeasurement()?.Address ?? 0;

            if (A2LIndex > 0)
            {
                address += getDataWidthInBytes() * ((uint)A2LIndex - 1); // the address of the nth element of the array
            }

            return address;
        }

        public sealed override List<ToolStripItem> getCMItems(RibbonPageType ribbonView)
        {
            var list = new List<ToolStripItem>();

            // Properties appear only in the Logging ribbon. In other views the list may be empty.
            getBasicCMItems(ribbonView == RibbonPageType.Logging ? BasicBoxElementTasks.Properties : 0, list);

            if (!IsProtected(false) && isDataVisible(true) && ribbonView == RibbonPageType.Logging)
            {
                list.Insert(0, new ToolStripSeparator());
                // The edit entry is prepended with a separator, and only for unprotected, visible
                // channels in the Logging view.
                list.Insert(0, new ToolStripMenuItem(Resources.strChannelCCPEditConfiguration, null, EditConfiguration));
            }

            return list;
        }

        public void EditConfiguration(object sender, EventArgs e)
        {
            MasterDeviceBase master = (MasterDeviceBase)(Parent);
            // Only selected master-device channels under this channel's own master are edited
            // together. With none selected, nothing happens.
            List<ChannelMasterDevice> channels = SelectionController.SelectedElements.Keys.Where(x => x is ChannelMasterDevice && x.Parent == master).Cast<ChannelMasterDevice>().ToList();

            if (channels.Count == 0) return;

            string protocol = master is CCPMasterDevice ? Resources.strCCP : Resources.strXCP;

            using (MasterDeviceChannelDlg dlg = new MasterDeviceChannelDlg(channels))
            {
                // The loop body runs once, and every early exit is a return.
                do
                {
                    if (DialogResult.OK != dlg.ShowDialog(RaceCon.GuiLayer.TaskDialog.MainFormHandle)) return;

                    string desiredRate = dlg.DesiredMeasurementRate;
                    bool useTimeout = dlg.UseTimeout;
                    // With the timeout disabled, both values are reset to the uint.MaxValue
                    // sentinel.
                    double defaultValue = useTimeout ? dlg.DefaultValue : uint.MaxValue;
                    uint timeout = useTimeout ? dlg.TimeOut : uint.MaxValue;
                    List<ICmd> commands = new List<ICmd>();
                    Platform logger = GetLoggerInstance();
                    // The limit check covers all selected channels at the new rate. If it fails, a
                    // warning is shown and no channel changes.
                    if (!logger.CheckMasterDeviceChannels(desiredRate, channels))
                    {
                        TaskDialog.MessageBox(TaskDialog.MainFormHandle, Application.ProductName, Resources.strMrCfgError, string.Format(Resources.strMasterDeviceLimitsExceeded, protocol), TaskDialogButtons.OK, SysIcons.Warning, false);
                        return;
                    }

                    for (int i = channels.Count - 1; i >= 0; --i)
                    {
                        ChannelMasterDevice channel = channels[i];
                        if (channel.RateStr != desiredRate)
                        {
                            commands.Add(new CmdValueChanged(channel, "RateStr", channel.RateStr, desiredRate));
                            if (desiredRate == Resources.strNotSet)
                            {
                                // Links are walked in reverse. Each linked element records the
                                // channel as a missing link right away, and only the link removal
                                // becomes a command.
                                List<BoxElement> links = channel.getLinkedElements();

                                for (int j = links.Count - 1; j >= 0; --j)
                                {
                                    BoxElement element = links[j];
                                    element.add2MissingLinkLabels(channel);
                                    commands.Add(new CmdRemoveLink(channel, element));
                                }
                            }
                            else
                            {
                                // A channel that had no rate scans every element under mBox. Each
                                // element that accepts the link loses its missing-link entry and
                                // gains a link command.
                                if (channel.Rate == -1)
                                {
                                    foreach (BoxElement element in BoxElement.enumerate(BoxElement.mBox))
                                    {
                                        if (element.tryLinkWith(channel))
                                        {
                                            commands.AddRange(element.RemoveLinkFromMissingLinkList(channel));
                                            commands.Add(new CmdAddLink(channel, element));
                                        }
                                    }
                                }
                            }
                        }

                        if (channel.UseTimeout != useTimeout)
                        {
                            commands.Add(new CmdValueChanged(channel, "UseTimeout", channel.UseTimeout, useTimeout));
                        }

                        // Default values are compared with an epsilon tolerance rather than exact
                        // equality.
                        if (Math.Abs(channel.DefaultValue - defaultValue) > double.Epsilon)
                        {
                            commands.Add(new CmdValueChanged(channel, "DefaultValue", channel.DefaultValue, defaultValue));
                        }

                        if (channel.Timeout != timeout)
                        {
                            commands.Add(new CmdValueChanged(channel, "Timeout", channel.Timeout, timeout));
                        }
                    }

                    if (commands.Count == 0) return;

                    // All changes are pushed as one action list whose description includes the
                    // command count and the protocol name.
                    CmdStack.add(new CmdActionList(commands, string.Format(Resources.strConfiguredChannels, commands.Count, protocol)), true);
                } while (false);
            }
        }

        protected internal Platform GetLoggerInstance()
        {
            // The logger is the Platform owning this channel's device, or null when there is no
            // device or the owner is not a Platform.
            return getDevice()?.Parent.getDevice() as Platform;
        }

        /// <summary>
        /// Cycle times are in seconds and listed in descending order. The final 0.0 entry matches
        /// any non-negative cycle, which makes it the fallback to TR_trigger.
        /// </summary>
        private static readonly IEnumerable<(double time, PLRasters raster)> RasterConverter = new List<(double time, PLRasters raster)> {
            (1,      PLRasters.TR_1_s),
            (0.5,    PLRasters.TR_500_ms),
            (0.2,    PLRasters.TR_200_ms),
            (0.1,    PLRasters.TR_100_ms),
            (0.05,   PLRasters.TR_50_ms),
            (0.02,   PLRasters.TR_20_ms),
            (0.01,   PLRasters.TR_10_ms),
            (0.005,  PLRasters.TR_5_ms),
            (0.002,  PLRasters.TR_2_ms),
            (0.001,  PLRasters.TR_1_ms),
            (0.0005, PLRasters.TR_500_us),
            (0.0002, PLRasters.TR_200_us),
            (0.0001, PLRasters.TR_100_us),
            (0.00005,PLRasters.TR_50_us),
            (0.00002,PLRasters.TR_20_us),
            (0.00001,PLRasters.TR_10_us),
            (0.000005, PLRasters.TR_5_us),
            (0.000002, PLRasters.TR_2_us),
            (0.0, PLRasters.TR_trigger)};

        internal PLRasters GetNearestLogRaster()
        {
            if (mRate < 0)
            {
                return default(PLRasters);
            }

            uint? rasterFrequency = (this.getDevice() as MasterDeviceBase)?.GetDeviceConfiguration()?.GetRasterFrequency(mRate);

            // A configured frequency of 0 maps to the unused raster.
            if (rasterFrequency == 0)
            {
                return PLRasters.TR_unused;
            }

            double factor = 1.0;
            // The cycle is the reciprocal of the frequency, and the first table entry not larger
            // than it wins, rounding toward the faster raster. For example, 100 gives 0.01 and
            // TR_10_ms, while 300 gives about 0.00333 and TR_2_ms.
            double? cycle = rasterFrequency is null ? null : factor / rasterFrequency;

            // Without a device configuration the cycle is null, no comparison is true, and the
            // default raster is returned.
            return RasterConverter.FirstOrDefault(x => cycle >= x.time).raster;
        }
    }
}
