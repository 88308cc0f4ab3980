/*
 * Refers to the channel that supplies GPS longitude; ChannelRef does the channel work, and this
 * class adds a fixed name and attributes on Channel.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace RaceCon.Model.Signals.Transformations
{
    public sealed class GpsLongitudeSource : ChannelRef
    {
        public GpsLongitudeSource()
        {
        }

        public GpsLongitudeSource(Channel inputChannel)
            : base(inputChannel)
        {
        }

        [XmlIgnore, Browsable(false)]
        public override string Name
        {
            get
            {
                return "GPS longitude source";
            }
        }

        /// <summary>
        /// Overridden only to add Print and XmlIgnore; both accessors pass straight to the base,
        /// and XmlIgnore keeps the channel out of this property's XML.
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
