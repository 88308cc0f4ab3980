/*
 * Devices whose channels are set up dynamically; they return lists of available input channels and
 * of recordable channels.
 */
using System.Collections.Generic;

namespace RaceCon.Model.Signals
{
    public interface IDeviceDynConfig : IDevice
    {
        List<BoxElement> getAvailableInputChannels(AvailableChannelsMode mode, bool includeInvisibleObjects, bool includeEngineController, MeasurementSourceBase currentSensor);
        /// <summary>
        /// The recordable list depends on the logging group, the logging channel, sync sampling,
        /// and whether used channels are removed.
        /// </summary>
        List<BoxElement> getAvailableRecordableChannels(bool includeInvisibleObjects, BoxElement loggingGroup, BoxElement loggingChannel, bool samplingModeSynchro,
            bool removeUsedChannels);
    }
}
