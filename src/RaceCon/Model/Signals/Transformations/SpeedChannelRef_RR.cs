/*
 * References the rear-right wheel speed channel and gives it its own display name and print label.
 */
using RaceCon.Common;
using System.ComponentModel;
using System.Xml.Serialization;

namespace RaceCon.Model.Signals.Transformations
{
    public sealed class SpeedChannelRef_RR : SpeedChannelRef
    {
        public SpeedChannelRef_RR() { }

        public SpeedChannelRef_RR(Channel channel)
            : base(channel)
        {
        }

        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            get { return "Speed input rear right"; }
        }

        /// <summary>
        /// Exists only for its XmlIgnore and print label attributes. The getter and setter defer to
        /// ChannelRef unchanged.
        /// </summary>
        [XmlIgnore]
        [Print("Speed input rear right")]
        public override Channel Channel
        {
            get { return base.Channel; }
            set { base.Channel = value; }
        }
    }
}
