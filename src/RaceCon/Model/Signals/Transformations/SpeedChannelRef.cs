/*
 * Common base for the four per-wheel speed channel references. It adds no members to ChannelRef.
 */
using RaceCon.Common;
using System.Xml.Serialization;


namespace RaceCon.Model.Signals.Transformations
{
    public class SpeedChannelRef : ChannelRef
    {
        public SpeedChannelRef() { }

        public SpeedChannelRef(Channel channel)
            : base(channel)
        {
        }
    }
}
