/*
 * Names the channels belonging to one measurement list, keyed by device id and list id.
 */
using System.Collections.Generic;

namespace RaceCon.Api.MeasurementService
{
    public interface IMeasurementListInfo
    {
        uint DeviceId { get; }
        ushort MeasurementListId { get; }

        IEnumerable<IChannel> Channels { get; }
    }
}
