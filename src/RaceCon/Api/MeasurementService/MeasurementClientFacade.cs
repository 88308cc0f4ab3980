/*
 * Wraps an IMeasurementClient and forwards its calls. It also offers a public Measurements stream
 * that pairs each measurement list with the latest metadata for the same device id and list id.
 * Metadata is cached, never emitted on its own, and a list whose ids have no cached metadata yet
 * is dropped. The interface's Measurements is implemented explicitly and passes the raw stream
 * through. So callers holding the facade type get pairs, while callers holding IMeasurementClient
 * get raw updates.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Threading.Tasks;
using RaceCon.Common;
using static RaceCon.Common.Extensions;

namespace RaceCon.Api.MeasurementService
{
    public class MeasurementClientFacade : IMeasurementClient
    {
        private IMeasurementClient Client;


        public MeasurementClientFacade(IMeasurementClient Client)
        {
            this.Client = Client;
        }


        public IObservable<(IMeasurementListInfo, IMeasurementList)> Measurements
        {
            get
            {
                // Observable.Create runs this body for each subscriber, so every subscription gets
                // its own empty metadata cache.
                return Observable.Create<(IMeasurementListInfo metadata, IMeasurementList measurementList)>(observer =>
                {
                    var metadata = new Dictionary<(uint DeviceId, uint MeasurementListId), IMeasurementListInfo>();

                    return Client.Measurements
                        .Select(update =>
                        {
                            var metadataUpdate = update.Metadata;
                            // Metadata is stored before the measurement list is looked up, so a
                            // list can use metadata sent in the same update.
                            if (metadataUpdate != null)
                                foreach (var metadataItem in metadataUpdate.MeasurementListInfos)
                                {
                                    var key = (metadataItem.DeviceId, metadataItem.MeasurementListId);
                                    // Newer metadata for the same ids overwrites the cached entry.
                                    metadata[(key.DeviceId, key.MeasurementListId)] = metadataItem;
                                }

                            var measurementList = update.MeasurementList;
                            if(measurementList != null)
                            {
                                var key = (measurementList.DeviceId, measurementList.MeasurementListId);

                                // The ushort list id is widened to uint to match the key. For
                                // example, device 3 with list 7 matches only if metadata for (3,
                                // 7) has already arrived.
                                if (metadata.TryGetValue((key.DeviceId, (uint)key.MeasurementListId), out var info))
                                    return (info, measurementList);
                                else
                                    return(null, null);
                            }
                            else
                            {
                                // (null, null) marks updates with nothing to emit; the Where below
                                // removes them by testing the info part.
                                return (null, null);
                            }
                        })
                        .Where(u => u.Item1 != null)
                        .Subscribe(observer);
                });
            }
        }

        /// <summary>
        /// The explicit implementation exposes the unjoined stream to callers using the interface
        /// type.
        /// </summary>
        IObservable<IMeasurementsUpdate> IMeasurementClient.Measurements => Client.Measurements;

        public Task TrySetMeasurementRate(IEnumerable<(string deviceName, string channelName, uint measurementCycle)> channels) => Client.TrySetMeasurementRate(channels);

        public Task<IEnumerable<(IChannel, uint)>> GetMeasuredChannelsOnCurrentSheet() => Client.GetMeasuredChannelsOnCurrentSheet();

        public Task<IEnumerable<IChannel>> GetChannels() => Client.GetChannels();
    }
}
