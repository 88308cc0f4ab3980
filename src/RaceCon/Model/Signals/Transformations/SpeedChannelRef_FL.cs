/*
 * References the front-left wheel speed channel, labels it for printing, and also exposes it a
 * second time as an external speed.
 */
using RaceCon.Common;
using System.ComponentModel;
using System.Xml.Serialization;

namespace RaceCon.Model.Signals.Transformations
{
    public sealed class SpeedChannelRef_FL : SpeedChannelRef
    {
        public SpeedChannelRef_FL() { }

        public SpeedChannelRef_FL(Channel channel)
            : base(channel)
        {
        }

        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            get { return "Speed input front left"; }
        }

        /// <summary>
        /// Re-declared only to carry its own XmlIgnore and Print label. The get and set pass
        /// straight through to ChannelRef.
        /// </summary>
        [XmlIgnore]
        [Print("Speed input front left")]
        public override Channel Channel
        {
            get { return base.Channel; }
            set { base.Channel = value; }
        }

        /// <summary>
        /// Read-only alias of Channel, printed under a second label.
        /// </summary>
        [XmlIgnore]
        [Print("External speed")]
        public Channel ExternalSpeed
        {
            get { return base.Channel; }
        }
    }
}
