/*
 * Devices that list the channels a logger can measure, filtered by mode and by measurement-sheet
 * use.
 */
using RaceCon.Model.Signals;
using System.Collections.Generic;

namespace RaceCon.Model.Devices
{
    public interface ISupportLoggerMeasurableChannels
    {
        List<Channel> GetLoggerMeasurableChannels(AvailableChannelsMode mode, bool elementsForMeasurementSheet);
    }
}
