using System.Collections.Generic;
using System.Linq;
using RaceCon.Model.Signals;

namespace RaceCon.Model.Devices
{
    /// <summary>
    /// The channels a platform offers its sensors, conditions, telemetry and recordings.
    /// </summary>
    public abstract partial class Platform : IDeviceDynConfig
    {
        /// <summary>
        /// The channels of the platform's vehicle (with includeInvisibleObjects, of every vehicle
        /// of the box) that this platform can take as input, each once. Master device channels
        /// are left out in AllButMasterDeviceChannels mode, engine controller channels unless
        /// includeEngineController; AllAddMacrosAndChars adds the platform's characteristics. The
        /// current sensor's own channels are left out, so a sensor never takes its own output.
        /// </summary>
        public virtual List<BoxElement> getAvailableInputChannels(AvailableChannelsMode mode = AvailableChannelsMode.All, bool includeInvisibleObjects = false,
            bool includeEngineController = true, MeasurementSourceBase currentSensor = null)
        {
            BoxElement scope = includeInvisibleObjects && mBox != null ? mBox : (BoxElement)getVehicle() ?? this;
            IEnumerable<BoxElement> channels = scope.getBoxElementList<Channel>().Where(channel =>
            {
                Device device = channel.getDevice();
                if (mode == AvailableChannelsMode.AllButMasterDeviceChannels && device is MasterDeviceBase)
                {
                    return false;
                }
                if (!includeEngineController && device is Ecu && !(device is Platform) && !(device is MasterDeviceBase))
                {
                    return false;
                }
                return currentSensor == null || channel.Parent != currentSensor;
            });
            if (mode == AvailableChannelsMode.AllAddMacrosAndChars)
            {
                channels = channels.Concat(getBoxElementList<Characteristic>());
            }
            return channels.Distinct().ToList();
        }

        /// <summary>
        /// The channels a logging group of this platform can record: every input channel of the
        /// platform. With removeUsedChannels, the channels that another logging channel of the
        /// group's recording already records are left out (the given logging channel keeps its own).
        /// </summary>
        public virtual List<BoxElement> getAvailableRecordableChannels(bool includeInvisibleObjects, BoxElement loggingGroup, BoxElement loggingChannel = null,
            bool samplingModeSynchro = false, bool removeUsedChannels = false)
        {
            List<BoxElement> channels = getAvailableInputChannels(AvailableChannelsMode.All, includeInvisibleObjects, true, null);
            if (removeUsedChannels)
            {
                BoxElement recording = (BoxElement)loggingGroup?.getParent<LoggingContainer>() ?? loggingGroup ?? this;
                var used = new HashSet<Channel>(recording.getBoxElementList<LoggingChannelBase>()
                    .Where(lc => lc != loggingChannel && lc.LinkedChannel != null).Select(lc => lc.LinkedChannel));
                channels.RemoveAll(c => c is Channel channel && used.Contains(channel));
            }
            return channels;
        }
    }
}
