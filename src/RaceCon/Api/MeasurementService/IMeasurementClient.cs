/*
 * Declares a measurement client with a stream of measurement updates. It can request per-channel
 * measurement cycles and can query all channels or the channels measured on the current sheet,
 * each paired with a uint.
 */
using RaceCon.Common;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RaceCon.Api.MeasurementService
{
    public interface IMeasurementClient
    {
        IObservable<IMeasurementsUpdate> Measurements { get; }

        Task TrySetMeasurementRate(IEnumerable<(string deviceName, string channelName, uint measurementCycle)> channels);
        Task<IEnumerable<(IChannel, uint)>> GetMeasuredChannelsOnCurrentSheet();

        Task<IEnumerable<IChannel>> GetChannels();
    }
}
