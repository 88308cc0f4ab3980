/*
 * Represents an XCP master device whose connection and DAQ settings come from an A2L file, and
 * writes them into a shared configuration matrix. GetDeviceConfiguration picks, from the A2L data
 * provider built in RebuildA2LRefs, the XCP configuration whose media matches Media and whose
 * position among those matches is TransportLayerIdx. It caches the result in mDevCon.
 * CheckMasterDeviceChannels validates the channel rates against that configuration's DAQ sources
 * and counts channels and distinct rates. CreateConfiguration then fills the device,
 * time-correlation, trigger, channel and DAQ columns of cfgValues. The ref indices it advances let
 * the next master device continue in the same matrix.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using RaceCon.A2L;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;
using App.Properties;

namespace RaceCon.Model.Devices
{
    /// <summary>
    /// Defines the <see cref="XCPMasterDevice" />
    /// </summary>
    public sealed class XCPMasterDevice : MasterDeviceBase
    {
        #region consts

        // Do not change
        private const string UDP_ADDRESS = "UDP_ADDRESS";
        private const string UDP_PORT = "UDP_PORT";
        /// <summary>
        /// These names are the keys that CreateConfiguration indexes cfgValues with directly,
        /// except TransportLayer, which it looks up with TryGetValue. The static constructor also
        /// adds each of them to SupportedCommands.
        /// </summary>
        private const string Cond_Adr = "Cond_Adr";
        private const string Cond_size = "Cond_size";
        private const string Cond_Val = "Cond_Val";
        private const string Cond_Op = "Cond_Op";
        private const string TIMESTAMP_TICKS = "TIMESTAMP_TICKS";
        private const string TIMESTAMP_SIZE = "TIMESTAMP_SIZE";
        private const string TIMESTAMP_RESOLUTION = "TIMESTAMP_RESOLUTION";
        private const string TC_RELATE_TOTICKS = "TC_RELATE_TOTICKS";
        private const string TC_CLOCK_UUID = "TC_CLOCK_UUID";
        private const string TC_CLOCK_RELATED = "TC_CLOCK_RELATED";
        private const string TC_CLOCK_READABLE = "TC_CLOCK_READABLE";
        private const string TC_CLOCK_SYN = "TC_CLOCK_SYN";
        private const string TC_TIMESTAMP_TICKS = "TC_TIMESTAMP_TICKS";
        private const string TC_TIMESTAMP_RESOLUTION = "TC_TIMESTAMP_RESOLUTION";
        private const string TC_TIMESTAMP_SIZE = "TC_TIMESTAMP_SIZE";
        private const string TC_TIMESTAMP_WRAP = "TC_TIMESTAMP_WRAP";
        private const string TC_EPOCH = "TC_EPOCH";
        private const string TransportLayer = "TransportLayer";
        private const string CANINTF = "CANINTF";
        #endregion
        /// <summary>
        /// Built once in the static constructor from BaseCmds plus every XCP-specific name; it is a
        /// HashSet, so a name that appears twice is held only once.
        /// </summary>
        internal static readonly HashSet<string> SupportedCommands;
        /// <summary>
        /// Cached result of GetDeviceConfiguration. It is cleared only in RebuildA2LRefs, when a
        /// new A2L data provider is created, so it never refers to a configuration from an older
        /// A2L file.
        /// </summary>
        private XCPConfiguration mDevCon;

        static XCPMasterDevice()
        {
            SupportedCommands = new HashSet<string>(BaseCmds);
            SupportedCommands.Add(Cond_Adr);
            SupportedCommands.Add(Cond_Val);
            SupportedCommands.Add(Cond_size);
            SupportedCommands.Add(Cond_Op);
            SupportedCommands.Add(TIMESTAMP_TICKS);
            SupportedCommands.Add(TIMESTAMP_SIZE);
            SupportedCommands.Add(TIMESTAMP_RESOLUTION);
            // time correlation
            SupportedCommands.Add(TC_RELATE_TOTICKS);
            // Adds TC_CLOCK_UUID_1 through TC_CLOCK_UUID_8, the same one-based "{name}_{n}" format
            // that CreateConfiguration uses for each clock UUID entry.
            for (int i = 1; i <= 8; i++)
                SupportedCommands.Add(string.Format("{0}_{1}", TC_CLOCK_UUID, i));
            SupportedCommands.Add(TC_CLOCK_RELATED);
            SupportedCommands.Add(TC_CLOCK_READABLE);
            SupportedCommands.Add(TC_CLOCK_SYN);
            SupportedCommands.Add(TC_TIMESTAMP_TICKS);
            SupportedCommands.Add(TC_TIMESTAMP_RESOLUTION);
            SupportedCommands.Add(TC_TIMESTAMP_SIZE);
            SupportedCommands.Add(TC_TIMESTAMP_WRAP);
            SupportedCommands.Add(TC_EPOCH);
            // UDP only
            SupportedCommands.Add(UDP_ADDRESS);
            SupportedCommands.Add(UDP_PORT);
            SupportedCommands.Add(TransportLayer);
            SupportedCommands.Add(CANINTF);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XCPMasterDevice" /> class.
        /// </summary>
        public XCPMasterDevice()
        {
            // The parameterless constructor is the one XML deserialization uses; it defaults the
            // media to XCP on UDP, and the transport layer index stays 0.
            mMedia = MediaTypes.XCPonUDP;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XCPMasterDevice" /> class.
        /// </summary>
        /// <param name="name">The name<see cref="string" /></param>
        /// <param name="a2lFilename">The a2lFilename<see cref="string" /></param>
        /// <param name="media">The media<see cref="MediaTypes" /></param>
        /// <param name="tlIdx">The tlIdx<see cref="int" /></param>
        internal XCPMasterDevice(string name, string a2lFilename, MediaTypes media, int tlIdx)
            : base(name, a2lFilename)
        {
            mMedia = media;
            // A zero-based position among the A2L configurations that share this media. For
            // example, 1 selects the second XCPonCAN configuration in the file.
            TransportLayerIdx = tlIdx;
        }

        /// <summary>
        /// Gets or sets the TransportLayerIdx
        /// </summary>
        [XmlAttribute]
        [Browsable(false)]
        [System.ComponentModel.DefaultValue(0)]
        public int TransportLayerIdx { get; set; }

        /// <summary>
        /// The getImageSmall2D
        /// </summary>
        /// <returns>The <see cref="Image" /></returns>
        public override Image getImageSmall2D()
        {
            return App.Properties.Resources.mst_dev_xcp;
        }

        /// <summary>
        /// Gets the DefaultCharName
        /// </summary>
        public override string DefaultCharName
        {
            get { return "CfgMat_XcpMr_CHAN_DEFAULT"; }
        }

        /// <summary>
        /// Gets the TimeoutCharName
        /// </summary>
        public override string TimeoutCharName
        {
            get { return "CfgMat_XcpMr_CHAN_TIMEOUT"; }
        }

        /// <see cref="MasterDeviceBase.GetDeviceConfiguration()" />
        public override A2L.DeviceConfiguration GetDeviceConfiguration()
        {
            // this device configuration is exactly dependent on master device (ipaddress, transportlayer,...)
            return mDevCon ?? (mDevCon = mA2LDataProvider.DeviceConfigurations.Cast<XCPConfiguration>().FirstOrDefault(x => x.Media == Media && x.TransportLayerIdx == TransportLayerIdx));
        }

        /// <see cref="MasterDeviceBase.CheckMasterDeviceChannels(bool, bool, List{ChannelMasterDevice}, string, out int, out int)" />
        public override bool CheckMasterDeviceChannels(bool returnOnFirstError, bool logErrors, List<ChannelMasterDevice> changedChannels, string newRate, out int numCHNs, out int numDAQs)
        {
            // numCHNs counts only channels whose rate is a valid DAQ source index; numDAQs counts
            // the distinct rates among them.
            numCHNs = numDAQs = 0;
            var rates = new HashSet<int>();
            var xcpChans = getDirectBoxElementList<ChannelMasterDevice>();
            var devCon = GetDeviceConfiguration() as XCPConfiguration;
            // The proposed rate is resolved once and applies only to channels listed in
            // changedChannels; every other channel keeps its stored Rate.
            int newRateIdx = devCon.GetIndexFromMeasurementRateShortName(newRate);
            foreach (var chn in xcpChans)
            {
                int rate = chn.Rate;
                // A channel found in changedChannels is checked with the proposed rate instead of
                // its stored one, so a rate change can be validated before it is applied.
                if (changedChannels != null && -1 != changedChannels.IndexOf(chn))
                    rate = newRateIdx;
                // A negative rate means the channel is skipped: it is neither counted nor reported
                // as an error.
                if (rate < 0) continue;

                // A rate is an index into the configuration's DAQSources, so any value at or
                // beyond the count is invalid. It is logged if logErrors is set, and it stops the
                // check only when returnOnFirstError is set.
                if (rate >= devCon.DAQSources.Count)
                {
                    if (logErrors)
                        MessageModel.AddLogMessage(LogLevel.Error, Resources.strInvalidMeasRate, chn);
                    if (returnOnFirstError) return false;
                    continue;
                }
                // To display them at the next levels we increment after the "continue"
                numCHNs++;
                // Each rate is counted once however many channels use it. For example, channels
                // with rates 0, 0 and 2 give numCHNs 3 and numDAQs 2.
                rates.Add(rate);
            }

            // if no channels are present, of course no DAQs are available
            numDAQs += rates.Count;
            // Returns true even after invalid rates were logged when returnOnFirstError is false;
            // the caller must then rely on the log or the counts.
            return true;
        }

        /// <summary>
        /// The CreateConfiguration
        /// </summary>
        /// <param name="channels">The channels<see cref="IList{ChannelMasterDevice}" /></param>
        /// <param name="cfgValues">The cfgValues<see cref="IDictionary{string, CfgMatData}" /></param>
        /// <param name="deviceIdx">The deviceIdx<see cref="uint" /></param>
        /// <param name="daqIdx">The daqIdx<see cref="uint" /></param>
        /// <param name="chnIdx">The chnIdx<see cref="uint" /></param>
        protected internal override void CreateConfiguration(IList<ChannelMasterDevice> channels, IDictionary<string, CfgMatData> cfgValues, ref uint deviceIdx, ref uint daqIdx, ref uint chnIdx)
        {
            // Every device-level value below is written into column deviceIdx, the slot this
            // device occupies in the shared matrix.
            var xcpDev = GetDeviceConfiguration() as XCPConfiguration;

            // device configuration
            if (cfgValues.TryGetValue(TransportLayer, out var data))
                data.Values[deviceIdx] = Media == MediaTypes.XCPonCAN ? 1 : 0;
            // UDP writes the address and port, CAN writes the command and response CAN IDs and the
            // interface index, and any other media writes neither. TransportLayer becomes 1 for
            // CAN and 0 otherwise, and only if that key exists.
            switch (Media)
            {
                case MediaTypes.XCPonUDP:
                    cfgValues[UDP_ADDRESS].Values[deviceIdx] = xcpDev.IPAddress.ToUInt32Address();
                    cfgValues[UDP_PORT].Values[deviceIdx] = xcpDev.Port;
                    break;
                case MediaTypes.XCPonCAN:
                    cfgValues[CMD_CANID].Values[deviceIdx] = xcpDev.CANIdCmd;
                    cfgValues[CMDRET_CANID].Values[deviceIdx] = xcpDev.CANIdRsp;
                    cfgValues[CANINTF].Values[deviceIdx] = InterfaceIndex;
                    break;
            }
            // The byte order and Active flag are stored as 1 or 0.
            cfgValues[BIGENDIAN].Values[deviceIdx] = xcpDev.ByteOrder == ByteOrders.BigEndian ? 1u : 0u;
            cfgValues[ACTIVE].Values[deviceIdx] = Active ? 1u : 0u;
            cfgValues[STARTDELAY].Values[deviceIdx] = StartDelayTime;

            // deviceTimestampConfig
            cfgValues[TIMESTAMP_TICKS].Values[deviceIdx] = xcpDev.TimestampTicks;
            cfgValues[TIMESTAMP_SIZE].Values[deviceIdx] = (uint)xcpDev.TimestampSize;
            cfgValues[TIMESTAMP_RESOLUTION].Values[deviceIdx] = (uint)xcpDev.TimestampResolution;

            // deviceTimecorrelationConfig
            var tc = xcpDev.TimeCorrelation;
            // Without time-correlation data, the TC_ slots for this device are left untouched
            // rather than zeroed, and the same holds for the clock slots when Clock is null.
            if (tc != null)
            {
                cfgValues[TC_RELATE_TOTICKS].Values[deviceIdx] = (uint)tc.RelateTo;

                var clock = tc.Clock;
                if (clock != null)
                {
                    // Each UUID element goes into its own key with a one-based suffix: element 0
                    // goes to TC_CLOCK_UUID_1.
                    for (var i = 0; i < clock.Uuid.Length; i++)
                        cfgValues[string.Format("{0}_{1}", TC_CLOCK_UUID, (i + 1))].Values[deviceIdx] = clock.Uuid[i];
                    cfgValues[TC_CLOCK_RELATED].Values[deviceIdx] = (uint)clock.Clock;
                    cfgValues[TC_CLOCK_READABLE].Values[deviceIdx] = (uint)clock.Readability;
                    cfgValues[TC_CLOCK_SYN].Values[deviceIdx] = (uint)clock.Features;
                    cfgValues[TC_TIMESTAMP_TICKS].Values[deviceIdx] = clock.Characterization.Ticks;
                    cfgValues[TC_TIMESTAMP_RESOLUTION].Values[deviceIdx] = (uint)clock.Characterization.Resolution;
                    cfgValues[TC_TIMESTAMP_SIZE].Values[deviceIdx] = (uint)clock.Characterization.Size;
                    cfgValues[TC_TIMESTAMP_WRAP].Values[deviceIdx] = clock.MaxTsBeforeWrapAround;
                    cfgValues[TC_EPOCH].Values[deviceIdx] = (uint)clock.Epoch;
                }
            }

            // conditional trigger
            var condChannel = LinkedConditionChannel;
            // With a linked condition channel, its address and data width are written with
            // operator 2. Without one, all three are 0. The compare value is always 0.
            cfgValues[Cond_Adr].Values[deviceIdx] = condChannel != null ? condChannel.Address : 0;
            cfgValues[Cond_size].Values[deviceIdx] = condChannel != null ? condChannel.getDataWidthInBytes() : 0;
            cfgValues[Cond_Op].Values[deviceIdx] = condChannel != null ? 2u : 0u;
            cfgValues[Cond_Val].Values[deviceIdx] = 0;

            // daqConfiguration
            var curDaqIdx = daqIdx;
            // Maps a channel rate to a device-local DAQ number, assigned in the order the rates
            // are first met; the starting daqIdx kept in curDaqIdx turns that local number into a
            // matrix slot.
            var xcpRates = new Dictionary<int, ushort>();
            // Channels are walked from last to first. For example, with [A rate 3, B rate 1, C
            // rate 3] and daqIdx 5, C creates DAQ slot 5 and B creates slot 6, while A reuses slot
            // 5. CHAN_DAQ for C, B and A is therefore 5, 6 and 5, and daqIdx ends at 7.
            for (int i = channels.Count - 1; i >= 0; i--)
            {
                var chn = channels[i];

                // channelConfigurationAmendment
                cfgValues[CHAN_ADR].Values[chnIdx] = chn.GetA2LAddress();
                cfgValues[CHAN_ADEXTR].Values[chnIdx] = chn.GetAddressExtension();
                // With timeout disabled, the timeout is written as 0 and the default value as
                // uint.MaxValue instead of a converted raw value.
                cfgValues[CHAN_TIMEOUT].Values[chnIdx] = chn.UseTimeout ? chn.Timeout : 0;
                cfgValues[CHAN_DEFAULT].Values[chnIdx] = chn.UseTimeout ? chn.toRaw(chn.DefaultValue) : uint.MaxValue;
                cfgValues[CHAN_SIZE].Values[chnIdx] = chn.getDataWidthInBytes();

                // daqCfgMat
                ushort tlDaqIdx;
                if (!xcpRates.TryGetValue(chn.Rate, out tlDaqIdx))
                {
                    // chn.Rate is used directly as an index into DAQSources, the same range
                    // CheckMasterDeviceChannels validates.
                    var daqInfo = xcpDev.DAQSources[chn.Rate];
                    xcpRates[chn.Rate] = tlDaqIdx = (ushort)xcpRates.Count;
                    cfgValues[DAQ_MRID].Values[daqIdx] = deviceIdx;
                    // A fixed DAQ keeps the number the A2L file gives it; any other DAQ gets its
                    // local index, 0, 1, 2 and so on, for this device.
                    cfgValues[DAQ_ID].Values[daqIdx] = (daqInfo.IsFixed ? daqInfo.DaqNumber : tlDaqIdx);
                    cfgValues[DAQ_ODT_NUM].Values[daqIdx] = daqInfo.MaxODTs;
                    cfgValues[DAQ_EVT_CHAN].Values[daqIdx] = daqInfo.EventChannelNumber;
                    cfgValues[DAQ_EVT_PRESC].Values[daqIdx] = 1;
                    // DAQ_CANID is written only for XCP on CAN; UDP devices leave it unset.
                    if (Media == MediaTypes.XCPonCAN)
                        cfgValues[DAQ_CANID].Values[daqIdx] = daqInfo.CANId;
                    daqIdx++;
                }
                // create data entry
                cfgValues[CHAN_DAQ].Values[chnIdx] = tlDaqIdx + curDaqIdx;
                // Index records the matrix slot given to each channel and to the device, and the
                // ref counters are advanced so the next master device writes after them.
                chn.Index = chnIdx++;
            }
            Index = deviceIdx++;
        }

        /// <see cref="MasterDeviceBase.IsA2LSupported(string)" />
        protected internal override bool IsA2LSupported(string fileName)
        {
            try
            {
                // Both XCP and XCPplus configurations count.
                var devType = DeviceConfigurationType.XCP | DeviceConfigurationType.XCPplus;
                var a2l = A2L.ValreRexFactory.Create(fileName, devType, A2LContent.Interfaces, false);
                // The file must hold at least TransportLayerIdx + 1 configurations of the current
                // media. For example, index 1 needs two, otherwise GetDeviceConfiguration would
                // find no match.
                if (a2l.DeviceConfigurations.Cast<XCPConfiguration>().Where(x => x.Media == Media).Count() < TransportLayerIdx + 1)
                {
                    TaskDialog.MessageBox(TaskDialog.MainFormHandle, Application.ProductName, Resources.strUpdateMasterDeviceFailed,
                                                   string.Format(Resources.strMissingMasterDeviceConfig, Path.GetFileName(fileName), MediaStr),
                                                   TaskDialogButtons.OK,
                                                   SysIcons.Error, false);
                    return false;
                }
                return true;
            }
            catch
            {
                TaskDialog.MessageBox(TaskDialog.MainFormHandle, Application.ProductName,
                                               Resources.strUpdateMasterDeviceFailed,
                                               String.Format(Resources.strFailed2ReadA2LFile, Path.GetFileName(fileName)),
                                               TaskDialogButtons.OK,
                                               SysIcons.Error, false);
                return false;
            }
        }

        /// <see cref="MasterDeviceBase.RebuildA2LRefs(bool, DevicePids, string)" />
        protected internal override void RebuildA2LRefs(bool deserializing, DevicePids pid, string a2LFilename)
        {
            // The proxy is rebuilt only when none exists; clearing mDevCon makes
            // GetDeviceConfiguration resolve the configuration again against the new provider.
            if (mA2LDataProvider == null)
            {
                // Is necessary because the a2l file can be changed after load of a new one
                mDevCon = null;
                var devType = DeviceConfigurationType.XCP | DeviceConfigurationType.XCPplus;
                mA2LDataProvider = CreateA2LProxy(a2LFilename, devType, Name, A2LContent.Interfaces, true);
            }
        }

        /// <see cref="MasterDeviceBase.CreateResourcesFromA2L" />
        protected internal override void CreateResourcesFromA2L(DevicePids pid)
        {
            // Master channels of this device are created as ChannelXCP.
            CreateMasterChannels<ChannelXCP>(pid);
        }

        /// <summary>
        /// The IsXCPOnCanAvailable
        /// </summary>
        /// <param name="platform">The platform<see cref="Platform" /></param>
        /// <returns>The <see cref="bool" /></returns>
        internal static bool IsXCPOnCanAvailable(Platform platform)
        {
            // XCP on CAN counts as available only when the platform's calibration items contain
            // this characteristic; a null platform, container or child list gives false.
            const string path = "CfgMat_XcpMr_TransportLayer";
            var container = platform?.getDirectBoxElement<CalibrationItemsContainer>();
            return container?.ChildElements?.find<CharacteristicECU>(path, false) != null;
        }

        /// <see cref="BoxElement.Accept{T}(IImportVisitor{T})" />
        public override T Accept<T>(IImportVisitor<T> visitor)
        {
            // Double dispatch: the visitor's overload for XCPMasterDevice handles the import.
            return visitor.Visit(this);
        }
    }
}
