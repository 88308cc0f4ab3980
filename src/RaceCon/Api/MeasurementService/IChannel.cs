/*
 * Identifies a channel by its device name and channel name.
 */
namespace RaceCon.Api.MeasurementService
{
    public interface IChannel
    {
        string DeviceName { get; }
        string ChannelName { get; }

    }
}
