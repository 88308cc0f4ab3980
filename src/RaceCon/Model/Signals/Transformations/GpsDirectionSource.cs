/*
 * Refers to the channel that supplies GPS direction; channel handling comes from ChannelRef, and
 * this class adds only a fixed name and attributes on Channel.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace RaceCon.Model.Signals.Transformations
{
    public sealed class GpsDirectionSource : ChannelRef
    {
        public GpsDirectionSource()
        {
        }

        public GpsDirectionSource(Channel inputChannel)
            : base(inputChannel)
        {
        }

        [XmlIgnore, Browsable(false)]
        public override string Name
        {
            get
            {
                return "GPS direction source";
            }
        }

        /// <summary>
        /// Overridden only to attach Print and XmlIgnore; get and set defer to the base, and
        /// XmlIgnore keeps this property out of XML.
        /// </summary>
        [Print, XmlIgnore]
        public override Channel Channel
        {
            get
            {
                return base.Channel;
            }
            set
            {
                base.Channel = value;
            }
        }
    }
}
