using System.ComponentModel;
using RaceCon.Common;

namespace RaceCon.Model.Signals
{
    /// <summary>
    /// value source type of canout message
    /// </summary>
    public enum CANOutChannelSourceType : byte
    {
        /// <summary>
        /// Defines a source value from any kind of channel
        /// </summary>
        [Description(@"Channel")]
        Linked = 0,

        /// <summary>
        /// Defines a constant source value
        /// </summary>
        Constant = 1,

        /// <summary>
        /// Defines a source value from value of rolling counter
        /// </summary>
        Counter = 3,

        /// <summary>
        /// Defines a source value from value of a checksum
        /// </summary>
        Checksum = 4,
    }
}
