/*
 * References the rear-left wheel speed channel and gives it its own display name and print label.
 */
using RaceCon.Common;
using System.ComponentModel;
using System.Xml.Serialization;

namespace RaceCon.Model.Signals.Transformations
{
    public sealed class SpeedChannelRef_RL : SpeedChannelRef
    {
        public SpeedChannelRef_RL() { }

        public SpeedChannelRef_RL(Channel channel)
            : base(channel)
        {
        }

        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            get { return "Speed input rear left"; }
        }

        /// <summary>
        /// Overridden only so it can carry XmlIgnore and this print label. Reads and writes reach
        /// the base channel as they are.
        /// </summary>
        [XmlIgnore]
        [Print("Speed input rear left")]
        public override Channel Channel
        {
            get { return base.Channel; }
            set { base.Channel = value; }
        }
    }
}
