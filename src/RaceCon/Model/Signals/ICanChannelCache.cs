using System.Collections.Generic;

namespace RaceCon.Model.Signals
{
    /// <summary>
    /// Class for caching CAN-Channels for faster access
    /// </summary>
    public interface ICANChannelCache
    {
        /// <summary>
        /// Create internal can input channels cache
        /// </summary>
        void updateCANInChannelsCache();

        /// <summary>
        /// Create or update internal can output templates cache
        /// </summary>
        void updateCANOutMsgCache();

        /// <summary>
        /// Get CAN-Channels of platform sorted by LXCAN-Channel-IDs
        /// </summary>
        /// <returns>CAN-Channel list</returns>
        List<ChannelCan> getCanChannelsSorted();

        /// <summary>
        /// Return the CAN-input version
        /// </summary>
        /// <returns>Input version</returns>
        int getCanInVersion();

        /// <summary>
        /// Return the CAN-input channel count
        /// </summary>
        /// <returns>Input range</returns>
        int getCanInChannelsCount();

        /// <summary>
        /// Return the CAN-output id count
        /// </summary>
        /// <returns>Id range</returns>
        int getCanOutIdsCount();
    }
}
