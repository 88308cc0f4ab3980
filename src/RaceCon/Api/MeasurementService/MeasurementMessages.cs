using System;
using System.Collections.Generic;
using System.Linq;
using Google.Protobuf.WellKnownTypes;

namespace RaceCon.Api.MeasurementService
{
    // The messages of measurement_service.proto as the API interfaces see them.

    public sealed partial class Channel : IChannel
    {
        /// <summary>
        /// Only the two names are copied into the message.
        /// </summary>
        public Channel(IChannel channel) : this()
        {
            DeviceName = channel.DeviceName;
            ChannelName = channel.ChannelName;
        }
    }

    public sealed partial class MeasurementsUpdate : IMeasurementsUpdate
    {
        /// <summary>Copies any update into the message form the stream carries.</summary>
        public MeasurementsUpdate(IMeasurementsUpdate update) : this()
        {
            // A null part leaves its field unset, so an update carries only the parts it was
            // given.
            if (update.Metadata != null)
            {
                Metadata = new Types.MeasurementsMetadata
                {
                    MeasurementListInfos =
                    {
                        update.Metadata.MeasurementListInfos.Select(info => new Types.MeasurementListInfo
                        {
                            DeviceId = info.DeviceId,
                            MeasurementListId = info.MeasurementListId,
                            Channels = { info.Channels.Select(c => new Channel(c)) },
                        })
                    },
                };
            }
            if (update.MeasurementList != null)
            {
                // Timestamp.FromDateTime accepts only UTC times, hence ToUniversalTime. A time of
                // unspecified kind is treated as local before conversion.
                MeasurementList = new Types.MeasurementList
                {
                    DeviceId = update.MeasurementList.DeviceId,
                    MeasurementListId = update.MeasurementList.MeasurementListId,
                    Timestamp = Timestamp.FromDateTime(update.MeasurementList.Timestamp.ToUniversalTime()),
                    Measurements = { update.MeasurementList.Measurements },
                };
            }
        }

        IMeasurementsMetadata IMeasurementsUpdate.Metadata => Metadata;

        IMeasurementList IMeasurementsUpdate.MeasurementList => MeasurementList;

        public static partial class Types
        {
            public sealed partial class MeasurementListInfo : IMeasurementListInfo
            {
                /// <summary>
                /// Narrowed to 16 bits; unless checked arithmetic is on, an id of 65537 reads as 1.
                /// </summary>
                ushort IMeasurementListInfo.MeasurementListId => (ushort)MeasurementListId;

                IEnumerable<IChannel> IMeasurementListInfo.Channels => Channels;
            }

            public sealed partial class MeasurementsMetadata : IMeasurementsMetadata
            {
                IEnumerable<IMeasurementListInfo> IMeasurementsMetadata.MeasurementListInfos => MeasurementListInfos;
            }

            public sealed partial class MeasurementList : IMeasurementList
            {
                /// <summary>
                /// Narrowed in the same way as the list info id.
                /// </summary>
                ushort IMeasurementList.MeasurementListId => (ushort)MeasurementListId;

                /// <summary>
                /// A missing timestamp reads as DateTime.MinValue; a present one comes back as UTC.
                /// </summary>
                DateTime IMeasurementList.Timestamp => Timestamp?.ToDateTime() ?? DateTime.MinValue;

                IEnumerable<double> IMeasurementList.Measurements => Measurements;
            }
        }
    }
}
