using System.Collections.Generic;
using System.Linq;

using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Signals;

namespace RaceCon.GuiLayer.Excel
{
    /// <summary>
    /// Contains the results of a paste operation.
    /// </summary>
    internal sealed class ClipboardParserResult
    {
        /// <summary>
        /// Result to use if no data was available in the parsing operation.
        /// </summary>
        public static readonly ClipboardParserResult Empty = new ClipboardParserResult(true, string.Empty);
        /// <summary>
        /// True when the parsing operation was successful, false otherwise.
        /// </summary>
        public readonly bool IsSuccess;
        /// <summary>
        /// If the result is not a success, this message may be used to show details
        /// </summary>
        public readonly string Message;
        /// <summary>
        /// All channels that should be added
        /// </summary>
        public readonly List<object[]> ChannelParams;
        /// <summary>
        /// All channels from the parsing that are not added for any reason (available channels only, see LoggingGroup.AvailableChannels).
        /// </summary>
        public readonly List<Channel> NotAddedChannels;
        /// <summary>
        /// Fallback-channels that are defined on other channels and were not found.
        /// </summary>
        public readonly HashSet<Channel> FallbackChannels;
        /// <summary>
        /// Channels that were not found because no device or boolean interface with this name could be found. 
        /// If available channels for logging are evaluated, <see cref="NotAddedChannels"/> contains all channels that were not added because not available.
        /// </summary>
        public readonly List<string> NotFoundChannels;
        /// <summary>
        /// Hints that the user should know about while pasting a single channel.
        /// </summary>
        public readonly Dictionary<Channel, string> AdditionalMessages;

        /// <summary>
        /// Creates a new instance of the class with IsSuccess = false.
        /// </summary>
        /// <param name="message">message to show</param>
        /// <returns>new instance of the class</returns>
        public static ClipboardParserResult Error(string message)
        {
            // A null message becomes empty so that callers can always read Message.
            return new ClipboardParserResult(false, message ?? string.Empty);
        }

        /// <summary>
        /// Creates a new instance of the class with IsSuccess = true.
        /// </summary>
        /// <param name="channelParams">channel log parameter to use for ChannelParams</param>
        /// <param name="notAddedChannels">channels from the parsing that are not added for any reason (available channels only, see LoggingGroup.AvailableChannels).</param>
        /// <param name="fallbackChannels">auto-generated boolean fallback channels</param>
        /// <param name="notFoundChannels">channel names that could not long to any device or boolean interface</param>
        /// <param name="additionalMessages">hints to show to the user for one paste channel</param>
        /// <returns>new instance of the class</returns>
        public static ClipboardParserResult Success(List<object[]> channelParams, HashSet<Channel> notAddedChannels, HashSet<Channel> fallbackChannels, HashSet<string> notFoundChannels, Dictionary<Channel, string> additionalMessages)
        {
            // The hash sets are copied to lists here, so later changes to the sets do not show in
            // this result.
            return new ClipboardParserResult(true, string.Empty, channelParams, notAddedChannels.ToList(), fallbackChannels, notFoundChannels.ToList(), additionalMessages);
        }
        private ClipboardParserResult(bool isSuccess, string message, 
                                      List<object[]> channelParams = null, List<Channel> notAddedChannels = null, 
                                      HashSet<Channel> fallbackChannels = null, List<string> notFoundChannels = null, 
                                      Dictionary<Channel, string> additionalMessages = null)
        {
            IsSuccess = isSuccess;
            Message = message;
            // Every collection is set to an empty one when none is passed, so consumers never see
            // null, including on Empty and Error.
            ChannelParams = channelParams ?? new List<object[]>();
            NotAddedChannels = notAddedChannels?? new List<Channel>();
            FallbackChannels = fallbackChannels?? new HashSet<Channel>();
            NotFoundChannels = notFoundChannels?? new List<string>();
            AdditionalMessages = additionalMessages ?? new Dictionary<Channel, string>();
        }
    }
}
