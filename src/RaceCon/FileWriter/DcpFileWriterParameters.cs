namespace RaceCon.FileWriter
{
    using System.Collections.Generic;
    using RaceCon.Core.RemoteFileConfiguration;
    using RaceCon.Model.Devices;

    /// <summary>
    /// What a DCP writer needs for one recording: its blocks, the recording, whether only the
    /// checksum is wanted, and the channel names the user let through although they are longer
    /// than the format takes. The writer leaves the written file in LocationToolInfo.
    /// </summary>
    internal sealed class DcpFileWriterParameters
    {
        internal readonly List<BlockInfoConverter> BlockInfoList;
        internal readonly LoggingContainer Recording;
        internal readonly bool OnlyForChecksums;
        internal readonly List<string> ChannelNamesTooLong;

        internal IConfigurationFileBuilder.LocationInfo LocationToolInfo { get; set; }

        internal DcpFileWriterParameters(List<BlockInfoConverter> blockInfoList, LoggingContainer recording, bool onlyForChecksums, List<string> channelNamesTooLong)
        {
            BlockInfoList = blockInfoList;
            Recording = recording;
            OnlyForChecksums = onlyForChecksums;
            ChannelNamesTooLong = channelNamesTooLong ?? new List<string>();
        }
    }
}
